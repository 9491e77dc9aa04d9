using System;
using System.Collections.Generic;
using System.Drawing;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Forms;

namespace RxDemo
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Indexed by list box position, so this array, DemoList and FileNameList must keep the
        /// same order.
        /// </summary>
        readonly Action[] Demos = new Action[6];
        /// <summary>
        /// Subscriptions of the running demo. The unsubscribe timer removes from the front, so the
        /// order in which a demo adds them decides who leaves first.
        /// </summary>
        readonly List<IDisposable> disposables = new List<IDisposable>();
        Timer addSubscriberTimer = new Timer();
        Timer unsubscribeTimer = new Timer();
        /// <summary>
        /// The first non-empty selection change only sets this flag and runs nothing. Every later
        /// selection runs the chosen demo.
        /// </summary>
        bool IsRunning;

        public Form1()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Gets or sets the list of demo choices displayed on form
        /// </summary>
        public List<string> DemoList { get; set; }
        /// <summary>
        /// Gets or sets the list of rtf file names containing descriptions of example
        /// </summary>
        public List<string> FileNameList { get; set; }

        /// <summary>
        /// Timers stop before disposing, so a pending tick cannot add a subscriber after the list
        /// is emptied.
        /// </summary>
        void Cleanup()
        {
            this.unsubscribeTimer.Stop();
            this.addSubscriberTimer.Stop();
            foreach (var disposable in this.disposables)
                disposable.Dispose();
            this.disposables.Clear();
            this.StopBton.Enabled = false;
        }

        /// <summary>
        /// Wire up the example methods and text box names
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormLoaded(object sender, EventArgs e)
        {
            this.Demos[0] = this.DemoCold;
            this.Demos[1] = this.DemoHot;
            this.Demos[2] = this.ObserverPatternUsingRandomNumerObservable;
            this.Demos[3] = this.DemoUsingSubject;
            this.Demos[4] = this.EventDemo;
            this.Demos[5] = this.DemoBuffered; //there is a Buffer method

            DemoList = new List<string>
            {
                "Cold Observable",
                "Hot Observerable",
                "Observable Pattern",
                "Observable Pattern using Subject",
                "Using Events with Rx",
                "Buffering Observables with Rx"
            };

            FileNameList = new List<string> { "DemoCold", "DemoHot", "DemoObserver", "DemoUsingSubject", "DemoEvent",
                "DemoBuffered" };

            this.listBox1.DataSource = DemoList;
            // Starts with no selection, so the first demo runs only when the user picks one.
            this.listBox1.ClearSelected();
        }

        /// <summary>
        /// Return if the example list box selection is changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBoxChanged(object sender, EventArgs e)
        {
            var lBox = sender as ListBox;
            // only react to list box selections
            if (lBox.SelectedIndex == -1)
                return;

            if(this.IsRunning)
            {
                this.RunSample(lBox.SelectedIndex);
            }
            else
            {
                this.IsRunning = true;
            }
        }

        /// <summary>
        /// Load the rtf text on the left panel
        /// Run the Demo method
        /// </summary>
        /// <param name="index"></param>
        private void RunSample(int index)
        {
            this.OutputTextBox.Clear();
            // Ends the previous demo's timers and subscriptions before the new one starts writing
            // output.
            this.Cleanup();

            // This path is resolved against the current directory, two folders up. LoadFile throws
            // if the file is not there.
            string FileName = @"..\..\Data\" + FileNameList[index] + ".rtf";
            this.richTextBox1.LoadFile(FileName, RichTextBoxStreamType.RichText);
            this.StopBton.Enabled = true;
            Demos[index].Invoke();
        }

        /// <summary>
        /// Method executed by Stop button
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void StopDemo(object sender, EventArgs e)
        {
            // Under Mono the first -1 moves the bound list's position, and so the selection, to the
            // first row, and the second clears it. ListBoxChanged is detached meanwhile, so no demo
            // restarts.
            this.listBox1.SelectedIndexChanged -= this.ListBoxChanged;
            this.listBox1.SelectedIndex = -1;
            this.listBox1.SelectedIndex = -1;
            this.listBox1.SelectedIndexChanged += this.ListBoxChanged;
            this.Cleanup();
        }

        /// <summary>
        /// Method executed when a new subscriber joins.
        /// Lets the OutputTextBox know when a subscriber joins.
        /// A subscriber starts receiving values from the observable.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void addSubscriberTimer_Tick(object sender, EventArgs e)
        {
            var timer = sender as Timer;
            // One-shot: stopping on the first tick means exactly one extra subscriber joins.
            timer.Stop();
            var args = timer.Tag as AddSubscriberEventArgs;

            // Interval emits on a background thread, and the observer writes to a TextBox, so
            // values are marshalled to the UI thread first.
            var disposable = args.Observable.ObserveOn(new ControlScheduler(this)).Subscribe(args.Observer);
            this.disposables.Add(disposable);
            this.OutputTextBox.AppendText("\r\n***New Subscriber Joined***");
        }

        /// <summary>
        /// Event raised when our timer times out.
        /// A subscriber stops receiving values from the publisher.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void unsubscribeTimerElapsed(object sender, EventArgs e)
        {
            var timer = sender as Timer;
            var args = timer.Tag as UnSubscribeEventArgs;
            // The subject demo holds [first, second, source]. The first tick removes first. The
            // next tick finds 2 left, disposes second and source together, and stops. The
            // observable pattern demo's [first, anonymous, connection, second] ends the same way.
            // Otherwise entries go one per tick until none remain.
            int lastDisposable = args.IsUsingSubject ? 2 : 0;

            if (this.disposables.Count != lastDisposable)
            {
                this.OutputTextBox.AppendText("\r\n ****Removing an Observer***");
                // Oldest subscription leaves first.
                this.disposables[0].Dispose();
                this.disposables.RemoveAt(0);
            }
            else
            {
                if (lastDisposable != 0)
                {
                    this.OutputTextBox.AppendText("\r\n ****Removing an Observer***");
                    foreach (var disposable in this.disposables)
                        disposable.Dispose();
                }

                // Nothing left to remove, so further ticks would do nothing.
                timer.Stop();
            }
        }

        /// <summary>
        /// Starts the timer that removes observers one at a time.
        /// </summary>
        /// <param name="interval"></param>
        /// <param name="isUsingSubject"></param>
        private void SetUnSubscribeTimer(int interval, bool isUsingSubject)
        {
            // A fresh timer per demo. Cleanup has already stopped the previous one.
            this.unsubscribeTimer = new Timer();
            this.unsubscribeTimer.Interval = interval;
            this.unsubscribeTimer.Tick += this.unsubscribeTimerElapsed;
            var args = new UnSubscribeEventArgs { IsUsingSubject = isUsingSubject };
            this.unsubscribeTimer.Tag = args;
            this.unsubscribeTimer.Start();
        }

        /// <summary>
        /// Each observer of a cold observable gets its own sequence.
        /// </summary>
        private void DemoCold()
        {
            this.OutputTextBox.AppendText("\r\n Cold observable demo");
            this.OutputTextBox.AppendText("\r\nWith a cold observable each observer receives its values from a different thread");
            this.OutputTextBox.AppendText("\r\nThe values received are not part of the same sequence");

            // Each Subscribe starts its own two-second counter from 0. The second observer joins
            // at 4 s and first sees 0 at about 6 s, while the first observer sees 2.
            var observable = Observable.Interval(TimeSpan.FromSeconds(2));
            var firstSubscription = observable.ObserveOn(new ControlScheduler(this))
                .Subscribe(new InventoryObserver("First Observer", this.OutputTextBox));
            var secondObserver = new InventoryObserver("Second Observer", this.OutputTextBox);

            this.addSubscriberTimer = new Timer();
            this.addSubscriberTimer.Tag = new AddSubscriberEventArgs { Observable = observable, Observer = secondObserver };
            this.addSubscriberTimer.Tick += this.addSubscriberTimer_Tick;
            this.addSubscriberTimer.Interval = 4000;

            this.disposables.Clear();
            this.disposables.Add(firstSubscription);
            this.addSubscriberTimer.Start();
        }

        /// <summary>
        /// All observers of a hot observable share the same sequence.
        /// </summary>
        private void DemoHot()
        {
            this.OutputTextBox.AppendText("\r\n Hot observable demo");
            this.OutputTextBox.AppendText("\r\nUsing a hot observable");
            this.OutputTextBox.AppendText("\r\nAll subscribers receive the same value");

            var observable = Observable.Interval(TimeSpan.FromSeconds(1));
            // Publish shares one Interval subscription among all observers. Nothing is emitted
            // until Connect.
            var hot = observable.Publish();
            var firstSubscription = hot.ObserveOn(new ControlScheduler(this))
                .Subscribe(new InventoryObserver("First Observer", this.OutputTextBox));
            var secondObserver = new InventoryObserver("Second Observer", this.OutputTextBox);

            this.addSubscriberTimer = new Timer();
            this.addSubscriberTimer.Tag = new AddSubscriberEventArgs { Observable = hot, Observer = secondObserver };
            this.addSubscriberTimer.Tick += this.addSubscriberTimer_Tick;
            this.addSubscriberTimer.Interval = 3000;

            this.disposables.Clear();
            // Connecting after the first subscription lets it receive from 0. The observer joining
            // at 3 s sees the same current counts, not a restart.
            this.disposables.Add(hot.Connect());
            this.disposables.Add(firstSubscription);
            this.addSubscriberTimer.Start();
        }

        /// <summary>
        /// Observers subscribe to a published stream of random numbers and are later removed.
        /// </summary>
        private void ObserverPatternUsingRandomNumerObservable()
        {
            var interval = Observable.Interval(TimeSpan.FromSeconds(1));
            var random = new Random();
            // Values range 1 to 99, since Next excludes its upper bound. Publish keeps one draw
            // per tick for every subscriber.
            var numbers = interval.Select(_ => (long)random.Next(1, 100));
            var published = numbers.Publish();

            var firstSubscription = published.ObserveOn(new ControlScheduler(this))
                .Subscribe(new InventoryObserver("First Observer", this.OutputTextBox));
            var secondObserver = new InventoryObserver("Second Observer", this.OutputTextBox);

            this.addSubscriberTimer = new Timer();
            this.addSubscriberTimer.Tag = new AddSubscriberEventArgs { Observable = published, Observer = secondObserver };
            this.addSubscriberTimer.Tick += this.addSubscriberTimer_Tick;
            this.addSubscriberTimer.Interval = 3000;

            var anonymousSubscription = published.ObserveOn(new ControlScheduler(this))
                .Subscribe(x => this.OutputTextBox.AppendText(string.Format("\r\nAnonymous observed. {0}", x.ToString())));

            // Connecting after both initial subscriptions lets both see the first number.
            var connection = published.Connect();
            this.disposables.Clear();
            this.disposables.Add(firstSubscription);
            this.disposables.Add(anonymousSubscription);
            this.disposables.Add(connection);
            // With the second observer joining at 3 s, one subscription is removed every 6 s,
            // oldest first. As in the subject demo, the last tick disposes the connection with the
            // second observer.
            this.SetUnSubscribeTimer(6000, true);
            this.addSubscriberTimer.Start();
        }

        /// <summary>
        /// A Subject relays a random number stream to its subscribers.
        /// </summary>
        private void DemoUsingSubject()
        {
            this.OutputTextBox.AppendText("\r\n Observer Pattern Using the Subject Class");

            var interval = Observable.Interval(TimeSpan.FromSeconds(1));
            var random = new Random();
            var numbers = interval.Select(_ => (long)random.Next(1, 100));
            var subject = new Subject<long>();

            // This starts the interval now. The subject relays each value only to those subscribed
            // at that moment.
            var sourceSubscription = numbers.Subscribe(subject);
            var firstSubscription = subject.ObserveOn(new ControlScheduler(this))
                .Subscribe(x => this.OutputTextBox.AppendText(string.Format("\r\nFirst Subscriber observed. {0}", x.ToString())));
            var secondSubscription = subject.ObserveOn(new ControlScheduler(this))
                .Subscribe(x => this.OutputTextBox.AppendText(string.Format("\r\nSecond Subscriber observed. {0}", x.ToString())));

            this.disposables.Clear();
            this.disposables.Add(firstSubscription);
            this.disposables.Add(secondSubscription);
            // Source is added last so it is among the final two the subject-mode unsubscribe timer
            // disposes together.
            this.disposables.Add(sourceSubscription);
            this.SetUnSubscribeTimer(6000, true);
        }

        /// <summary>
        /// Turns mouse move events into an observable of points.
        /// </summary>
        public void EventDemo()
        {
            this.OutputTextBox.AppendText("\r\n Event demo");
            this.OutputTextBox.AppendText("\r\n Move the mouse around this box to observe when 10 is a factor of both mouse Point.X and Point.Y ");

            // The event is found by name, so "MouseMove" must match the control's event exactly.
            var mouseMoves = Observable.FromEventPattern<MouseEventArgs>(this.OutputTextBox, "MouseMove");
            var points = mouseMoves.Select(args => args.EventArgs.Location);
            // Both coordinates must be multiples of 10. For example, (30, 120) passes and (30,
            // 125) does not.
            var filtered = points.Where(point => point.X % 10 == 0 && point.Y % 10 == 0);

            var subscription = filtered.ObserveOn(new ControlScheduler(this))
                .Subscribe(point => this.OutputTextBox.AppendText("\r\n" + point.ToString()));
            // No unsubscribe timer here. It runs until Stop or another demo is chosen.
            this.disposables.Add(subscription);
        }

        /// <summary>
        /// Buffers pairs of consecutive values and reports when both exceed 40.
        /// </summary>
        private void DemoBuffered()
        {
            var interval = Observable.Interval(TimeSpan.FromSeconds(1));
            var random = new Random();
            // Published so the "Generated" output and the pair detection see the same numbers.
            var published = interval.Select(_ => (long)random.Next(1, 100)).Publish();

            var generatedSubscription = published.ObserveOn(new ControlScheduler(this))
                .Subscribe(x => this.OutputTextBox.AppendText(string.Format("\r\nGenerated {0}", x.ToString())));

            // Sliding windows of two consecutive values. From 50, 45, 30, 60 come [50,45], [45,30]
            // and [30,60], and only [50,45] passes.
            var pairs = published.Buffer(2, 1)
                .Where(firstLast => firstLast[0] > 40 && firstLast[1] > 40)
                .Select(firstLast => new { First = firstLast[0], Last = firstLast[1] });
            // If no qualifying pair arrives within 10 s of subscribing or of the previous pair,
            // this errors with a timeout.
            var timedPairs = pairs.Timeout(TimeSpan.FromSeconds(10));

            var monitorA = timedPairs.ObserveOn(new ControlScheduler(this))
                .Subscribe(anon => this.OutputTextBox.AppendText(string.Format("\r\nMonitorA observed. {0} {1}", anon.First, anon.Last)),
                    this.TimeOutException);
            var monitorB = timedPairs.ObserveOn(new ControlScheduler(this))
                .Subscribe(anon => this.OutputTextBox.AppendText(string.Format("\r\nMonitorB observed. {0} {1}", anon.First, anon.Last)),
                    this.TimeOutException);

            this.disposables.Clear();
            this.disposables.Add(monitorA);
            this.disposables.Add(monitorB);
            this.disposables.Add(generatedSubscription);
            // Connected last so all three subscribers see the first value.
            this.disposables.Add(published.Connect());
        }

        /// <summary>
        /// OnError handler for both monitors. It ends the whole demo, not just the failing
        /// subscription.
        /// </summary>
        private void TimeOutException(Exception ex)
        {
            this.OutputTextBox.AppendText(string.Format("\r\nException raised: {0}", ex.Message));
            this.Cleanup();
        }
    }
}
