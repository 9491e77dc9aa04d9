using System;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.PlatformServices;
using System.Threading;

namespace RxDemo.Tests
{
    /// <summary>
    /// Rx's own timers, except that periodic ones skip their ticks while Held is set, so a test
    /// can hold back Observable.Interval and let Timeout run out. Running counts the periodic ones
    /// not yet disposed, so a test can see that a demo's Interval has ended.
    /// </summary>
    sealed class HeldTimers : IPlatformEnlightenmentProvider, IConcurrencyAbstractionLayer
    {
        public static volatile bool Held;
        public static int Running;
        readonly IPlatformEnlightenmentProvider provider;
        readonly IConcurrencyAbstractionLayer timers;

        public HeldTimers(IPlatformEnlightenmentProvider provider)
        {
            this.provider = provider;
            this.timers = provider.GetService<IConcurrencyAbstractionLayer>();
        }

        public bool SupportsLongRunning => this.timers.SupportsLongRunning;

        public T GetService<T>(params object[] args) where T : class =>
            typeof(T) == typeof(IConcurrencyAbstractionLayer) ? this as T : this.provider.GetService<T>(args);

        public IDisposable StartPeriodicTimer(Action action, TimeSpan period)
        {
            Interlocked.Increment(ref Running);
            var timer = this.timers.StartPeriodicTimer(() => { if (!Held) action(); }, period);
            return Disposable.Create(() =>
            {
                timer.Dispose();
                Interlocked.Decrement(ref Running);
            });
        }

        public IDisposable StartTimer(Action<object> action, object state, TimeSpan dueTime) =>
            this.timers.StartTimer(action, state, dueTime);

        public IDisposable QueueUserWorkItem(Action<object> action, object state) =>
            this.timers.QueueUserWorkItem(action, state);

        public void Sleep(TimeSpan timeout) => this.timers.Sleep(timeout);

        public IStopwatch StartStopwatch() => this.timers.StartStopwatch();

        public void StartThread(Action<object> action, object state) => this.timers.StartThread(action, state);
    }
}
