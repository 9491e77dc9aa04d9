using System;
using System.Windows.Forms;

namespace RxDemo

{
    /// <summary>
    /// Observe the emitted values and appends them to a TextBox.
    /// </summary>
    /// <remarks>
    /// Sample implementation of the IObserver interface
    /// </remarks>
    public class InventoryObserver : IObserver<long>
    {
        /// <summary>
        /// Stores a reference to the UI thread, so that operations are performed at the output box on the UI thread.
        /// </summary>
        readonly TextBox outputTextBox;

        /// <summary>
        /// Appends to the TextBox directly, so values must arrive on the UI thread. The form
        /// subscribes via ControlScheduler.
        /// </summary>
        public InventoryObserver(string observerName, TextBox textBox)
        {
            this.ObserverName = observerName;
            this.outputTextBox = textBox;
        }

        public string ObserverName { get; private set; }

        public void OnCompleted()
        {
            this.outputTextBox.AppendText("\r\nSequence completed");
        }

        public void OnError(Exception error)
        {
            this.outputTextBox.AppendText($"\r\nException raised. {error.Message}");
        }

        /// <summary>
        /// The observer name prefix tells interleaved output from several observers apart.
        /// </summary>
        public void OnNext(long productNumber)
        {
            this.outputTextBox.AppendText($"\r\n{ObserverName}: Observed {productNumber}");
        }

    }
}
