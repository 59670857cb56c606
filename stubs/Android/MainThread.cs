// Stands in for Android's main (UI) thread and its Looper: one thread runs the activity lifecycle,
// every tap and typed key, Device.BeginInvokeOnMainThread, Device.StartTimer ticks and the
// continuations of awaits started on it (through its SynchronizationContext).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

namespace SmartSchoolBus.Device
{
    internal sealed class MainThread : SynchronizationContext, IDisposable
    {
        readonly object gate = new object();
        readonly Queue<Action> queue = new Queue<Action>();
        readonly List<Timer> timers = new List<Timer>();
        readonly Thread thread;
        readonly HttpWatch httpWatch = new HttpWatch();
        bool running;
        bool stopped;
        int operations;
        long lastActivity = Stopwatch.GetTimestamp();

        public MainThread()
        {
            thread = new Thread(Loop) { Name = "main", IsBackground = true };
            thread.Start();
        }

        /// <summary>
        /// Runs after each piece of work when nothing else is queued, as the UI's layout pass does.
        /// </summary>
        public Action Idle { get; set; }

        /// <summary>
        /// True while the app waits on the user (an alert is open): its pending async handlers are
        /// then not waited for.
        /// </summary>
        public Func<bool> WaitsOnUser { get; set; }

        /// <summary>
        /// Receives what the app throws on this thread; Android would stop the app.
        /// </summary>
        public Action<Exception> Crash { get; set; }

        public bool IsCurrent => Thread.CurrentThread == thread;

        public override void Post(SendOrPostCallback d, object state)
        {
            Post(() => d(state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            Invoke(() => d(state));
        }

        public override SynchronizationContext CreateCopy()
        {
            return this;
        }

        /// <summary>
        /// An async void method (an event handler, a command) started on this thread.
        /// </summary>
        public override void OperationStarted()
        {
            Interlocked.Increment(ref operations);
        }

        public override void OperationCompleted()
        {
            Interlocked.Decrement(ref operations);
        }

        public void Post(Action action)
        {
            lock (gate)
            {
                if (stopped)
                {
                    return;
                }
                queue.Enqueue(action);
                Monitor.PulseAll(gate);
            }
        }

        /// <summary>
        /// Runs the action on this thread and waits for it, passing on what it throws.
        /// </summary>
        public void Invoke(Action action)
        {
            if (IsCurrent)
            {
                action();
                return;
            }
            Exception thrown = null;
            using (var done = new ManualResetEventSlim())
            {
                Post(() =>
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        thrown = e;
                    }
                    finally
                    {
                        done.Set();
                    }
                });
                while (!done.Wait(100))
                {
                    lock (gate)
                    {
                        if (stopped)
                        {
                            return;
                        }
                    }
                }
            }
            if (thrown != null)
            {
                throw thrown;
            }
        }

        /// <summary>
        /// Device.StartTimer: the callback runs on this thread every interval while it returns true.
        /// </summary>
        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer timer = null;
            timer = new Timer(_ => Post(() =>
            {
                if (!callback())
                {
                    lock (gate)
                    {
                        timers.Remove(timer);
                    }
                    timer.Dispose();
                }
                else
                {
                    timer.Change(interval, Timeout.InfiniteTimeSpan);
                }
            }));
            lock (gate)
            {
                timers.Add(timer);
            }
            timer.Change(interval, Timeout.InfiniteTimeSpan);
        }

        /// <summary>
        /// Waits until the app has nothing left to do: no queued work, no HTTP request open, no
        /// async handler unfinished (for at most operationLimit), and quiet for a short while.
        /// </summary>
        public void Settle(TimeSpan quiet, TimeSpan limit, TimeSpan operationLimit)
        {
            var start = Stopwatch.GetTimestamp();
            var deadline = start + (long)(limit.TotalSeconds * Stopwatch.Frequency);
            var operationDeadline = start + (long)(operationLimit.TotalSeconds * Stopwatch.Frequency);
            var quietTicks = (long)(quiet.TotalSeconds * Stopwatch.Frequency);
            while (Stopwatch.GetTimestamp() < deadline)
            {
                var handlersRunning = Volatile.Read(ref operations) > 0 && Stopwatch.GetTimestamp() < operationDeadline && !(WaitsOnUser?.Invoke() ?? false);
                lock (gate)
                {
                    if (stopped)
                    {
                        return;
                    }
                    var busy = running || queue.Count > 0 || httpWatch.Open > 0 || handlersRunning;
                    var last = Math.Max(lastActivity, httpWatch.LastActivity);
                    if (!busy && Stopwatch.GetTimestamp() - last >= quietTicks)
                    {
                        return;
                    }
                }
                Thread.Sleep(10);
            }
        }

        public void Dispose()
        {
            lock (gate)
            {
                stopped = true;
                queue.Clear();
                foreach (var timer in timers)
                {
                    timer.Dispose();
                }
                timers.Clear();
                Monitor.PulseAll(gate);
            }
            httpWatch.Dispose();
            if (!IsCurrent)
            {
                thread.Join(TimeSpan.FromSeconds(5));
            }
        }

        void Loop()
        {
            SetSynchronizationContext(this);
            while (true)
            {
                Action next;
                lock (gate)
                {
                    while (queue.Count == 0 && !stopped)
                    {
                        Monitor.Wait(gate);
                    }
                    if (stopped)
                    {
                        return;
                    }
                    next = queue.Dequeue();
                    running = true;
                }
                Run(next);
                bool idle;
                lock (gate)
                {
                    idle = queue.Count == 0;
                }
                if (idle && Idle != null)
                {
                    Run(Idle);
                }
                lock (gate)
                {
                    running = false;
                    lastActivity = Stopwatch.GetTimestamp();
                }
            }
        }

        void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Crash?.Invoke(e);
            }
        }

        /// <summary>
        /// Counts the HTTP requests the app has open, from the events .NET's HttpClient reports.
        /// </summary>
        sealed class HttpWatch : IObserver<DiagnosticListener>, IObserver<KeyValuePair<string, object>>, IDisposable
        {
            readonly IDisposable allListeners;
            readonly List<IDisposable> subscriptions = new List<IDisposable>();
            int open;
            long lastActivity = Stopwatch.GetTimestamp();

            public HttpWatch()
            {
                allListeners = DiagnosticListener.AllListeners.Subscribe(this);
            }

            public int Open => Volatile.Read(ref open);

            public long LastActivity => Interlocked.Read(ref lastActivity);

            public void OnNext(DiagnosticListener listener)
            {
                if (listener.Name == "HttpHandlerDiagnosticListener")
                {
                    lock (subscriptions)
                    {
                        subscriptions.Add(listener.Subscribe(this, (name, a, b) => name.StartsWith("System.Net.Http.HttpRequestOut", StringComparison.Ordinal)));
                    }
                }
            }

            public void OnNext(KeyValuePair<string, object> value)
            {
                if (value.Key == "System.Net.Http.HttpRequestOut.Start")
                {
                    Interlocked.Increment(ref open);
                }
                else if (value.Key == "System.Net.Http.HttpRequestOut.Stop")
                {
                    Interlocked.Decrement(ref open);
                }
                Interlocked.Exchange(ref lastActivity, Stopwatch.GetTimestamp());
            }

            public void OnCompleted()
            {
            }

            public void OnError(Exception error)
            {
            }

            public void Dispose()
            {
                allListeners.Dispose();
                lock (subscriptions)
                {
                    foreach (var subscription in subscriptions)
                    {
                        subscription.Dispose();
                    }
                    subscriptions.Clear();
                }
            }
        }
    }
}
