/*
 * Carried as a timer's tag, so its tick subscribes Observer to Observable on the form's thread.
 */
using System;

namespace RxDemo
{
    public class AddSubscriberEventArgs : EventArgs
    {
        public IObservable<long> Observable { get; set; }

        public IObserver<long> Observer { get; set; }
    }
}
