// Part of the stand-in for the Android host: the app's one UI thread, its dispatcher and its timers.
using System.Collections.Concurrent;
using Microsoft.Maui.Dispatching;

namespace Host;

public sealed class UiThread : SynchronizationContext, IDispatcher, IDispatcherProvider
{
    readonly BlockingCollection<Action> queue = new();
    readonly Thread thread;
    int busy;

    public UiThread()
    {
        thread = new Thread(Loop) { IsBackground = true, Name = "UI" };
        thread.Start();
    }

    public bool IsIdle => queue.Count == 0 && busy == 0;

    void Loop()
    {
        SetSynchronizationContext(this);
        foreach (var action in queue.GetConsumingEnumerable())
        {
            Interlocked.Increment(ref busy);
            // An exception thrown by a queued action is written to the error stream and the loop
            // goes on to the next action; on Android an exception left unhandled on the UI thread
            // ends the app instead.
            try { action(); }
            catch (Exception e) { Console.Error.WriteLine($"Unhandled on the UI thread: {e}"); }
            finally { Interlocked.Decrement(ref busy); }
        }
    }

    public override void Post(SendOrPostCallback d, object state) => queue.Add(() => d(state));

    public override void Send(SendOrPostCallback d, object state) => Invoke(() => d(state));

    public void Invoke(Action action) => Invoke<object>(() => { action(); return null; });

    public T Invoke<T>(Func<T> func)
    {
        if (!IsDispatchRequired)
            return func();
        var done = new TaskCompletionSource<T>(TaskCreationOptions.RunContinuationsAsynchronously);
        queue.Add(() =>
        {
            try { done.SetResult(func()); }
            catch (Exception e) { done.SetException(e); }
        });
        return done.Task.GetAwaiter().GetResult();
    }

    public bool IsDispatchRequired => Thread.CurrentThread != thread;

    public bool Dispatch(Action action)
    {
        queue.Add(action);
        return true;
    }

    public bool DispatchDelayed(TimeSpan delay, Action action)
    {
        Task.Delay(delay).ContinueWith(_ => queue.Add(action));
        return true;
    }

    public IDispatcherTimer CreateTimer() => new UiTimer(this);

    public IDispatcher GetForCurrentThread() => this;

    sealed class UiTimer : IDispatcherTimer
    {
        readonly UiThread ui;
        Timer timer;

        public UiTimer(UiThread ui) => this.ui = ui;

        public TimeSpan Interval { get; set; }
        public bool IsRepeating { get; set; } = true;
        public bool IsRunning => timer != null;
        public event EventHandler Tick;

        public void Start()
        {
            Stop();
            timer = new Timer(_ => ui.Dispatch(OnTick), null, Interval, IsRepeating ? Interval : Timeout.InfiniteTimeSpan);
        }

        void OnTick()
        {
            if (!IsRepeating)
                Stop();
            Tick?.Invoke(this, EventArgs.Empty);
        }

        public void Stop()
        {
            timer?.Dispose();
            timer = null;
        }
    }
}
