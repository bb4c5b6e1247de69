// Stand-in for Android's main thread: one UI thread that runs posted work in order (Looper, Handler).
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace Android.OS
{
    public partial class Looper : Java.Lang.Object
    {
        static readonly Lazy<Looper> main = new Lazy<Looper>(() => new Looper());
        readonly BlockingCollection<(Action work, bool always)> queue = new BlockingCollection<(Action, bool)>();
        volatile bool dead;
        readonly System.Threading.Thread thread;
        int busy;

        Looper()
        {
            thread = new System.Threading.Thread(RunLoop) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public static Looper MainLooper => main.Value;
        public static Looper MyLooper() => main.IsValueCreated && main.Value.IsCurrentThread ? main.Value : null;
        public static void Prepare() { }
        public static void Loop() { }
        public bool IsCurrentThread => System.Threading.Thread.CurrentThread == thread;
        public Java.Lang.Thread Thread => new Java.Lang.Thread();

        /// <summary>Errors that escaped the app's own handlers, as Android would crash with them.</summary>
        public static event Action<Exception> UncaughtException;

        void RunLoop()
        {
            foreach (var (work, always) in queue.GetConsumingEnumerable())
            {
                try { if (always || !dead) work(); }
                catch (Exception e) { UncaughtException?.Invoke(e); }
                finally { Interlocked.Decrement(ref busy); }
            }
        }

        internal void Post(Action work) => Post(work, false);
        void Post(Action work, bool always)
        {
            Interlocked.Increment(ref busy);
            queue.Add((work, always));
        }

        /// <summary>After the process is killed the app's posted work no longer runs (the host's still does).</summary>
        internal void Kill() => dead = true;
        internal void Revive() => dead = false;

        /// <summary>Runs the work on the UI thread and waits for it (the host's commands come in this way).</summary>
        public void Invoke(Action work)
        {
            if (IsCurrentThread) { work(); return; }
            Exception error = null;
            using var done = new ManualResetEventSlim();
            Post(() => { try { work(); } catch (Exception e) { error = e; } finally { done.Set(); } }, true);
            done.Wait();
            if (error != null) throw new AggregateException(error);
        }

        /// <summary>True while nothing is queued or running on the UI thread.</summary>
        public bool IsIdle => Volatile.Read(ref busy) == 0;
    }

    public partial class Handler : Java.Lang.Object
    {
        public Handler() { }
        public Handler(Looper looper) { }
        public Handler(Action<Message> handler) { this.handler = handler; }
        readonly Action<Message> handler;

        /// <summary>Work posted and not yet run: its callback (or message) and whether it was removed.</summary>
        sealed class Pending { public Delegate Callback; public Message Msg; public volatile bool Removed; }
        readonly System.Collections.Generic.List<Pending> pending = new System.Collections.Generic.List<Pending>();

        bool Enqueue(Delegate callback, Message msg, Action run, long delayMillis)
        {
            var p = new Pending { Callback = callback, Msg = msg };
            lock (pending) pending.Add(p);
            void Run()
            {
                lock (pending) pending.Remove(p);
                if (!p.Removed) run();
            }
            if (delayMillis <= 0) { Looper.MainLooper.Post(Run); return true; }
            // Delays up to ShortDelayMillis count as the app's pending work for Host.WaitIdle.
            bool counted = delayMillis <= ShortDelayMillis;
            if (counted) Android.App.Host.BackgroundStarted();
            System.Threading.Tasks.Task.Delay((int)System.Math.Min(int.MaxValue, delayMillis)).ContinueWith(_ =>
            {
                Looper.MainLooper.Post(Run);
                if (counted) Android.App.Host.BackgroundEnded();
            });
            return true;
        }
        const long ShortDelayMillis = 3000;

        public bool Post(Action action) => Enqueue(action, null, action, 0);
        public bool Post(Java.Lang.IRunnable r) => Enqueue(null, null, r.Run, 0) && Tag(r);
        public bool PostDelayed(Action action, long delayMillis) => Enqueue(action, null, action, delayMillis);
        public bool PostDelayed(Java.Lang.IRunnable r, long delayMillis) => Enqueue(null, null, r.Run, delayMillis) && Tag(r);
        bool Tag(Java.Lang.IRunnable r) { lock (pending) pending[pending.Count - 1].Msg = new Message { Obj = r as Java.Lang.Object }; return true; }
        public virtual void HandleMessage(Message msg) => handler?.Invoke(msg);
        public bool SendMessage(Message msg) => SendMessageDelayed(msg, 0);
        public bool SendEmptyMessage(int what) => SendMessage(new Message { What = what });
        public bool SendMessageDelayed(Message msg, long delayMillis)
        {
            msg.Target = this;
            return Enqueue(null, msg, () => HandleMessage(msg), delayMillis);
        }
        public bool SendEmptyMessageDelayed(int what, long delayMillis) => SendMessageDelayed(new Message { What = what }, delayMillis);
        public Message ObtainMessage() => new Message { Target = this };
        public Message ObtainMessage(int what) => new Message { What = what, Target = this };
        public Message ObtainMessage(int what, Java.Lang.Object obj) => new Message { What = what, Obj = obj, Target = this };
        public Message ObtainMessage(int what, int arg1, int arg2, Java.Lang.Object obj) => new Message { What = what, Arg1 = arg1, Arg2 = arg2, Obj = obj, Target = this };
        void Remove(Func<Pending, bool> match)
        {
            lock (pending)
                foreach (var p in pending.ToArray())
                    if (match(p)) { p.Removed = true; pending.Remove(p); }
        }
        public void RemoveCallbacks(Action action) => Remove(p => p.Callback != null && p.Callback.Equals(action));
        public void RemoveCallbacks(Java.Lang.IRunnable r) => Remove(p => p.Msg != null && p.Msg.Target == null && ReferenceEquals(p.Msg.Obj, r));
        public void RemoveCallbacksAndMessages(Java.Lang.Object token) => Remove(p => token == null || (p.Msg != null && ReferenceEquals(p.Msg.Obj, token)));
        public void RemoveMessages(int what) => Remove(p => p.Msg != null && p.Msg.Target == this && p.Msg.What == what);
        public bool HasMessages(int what) { lock (pending) return pending.Exists(p => p.Msg != null && p.Msg.Target == this && p.Msg.What == what && !p.Removed); }
    }

    public partial class Message : Java.Lang.Object
    {
        public int What { get; set; }
        public int Arg1 { get; set; }
        public int Arg2 { get; set; }
        public Java.Lang.Object Obj { get; set; }
        public Handler Target { get; set; }
        Bundle data;
        public Bundle Data { get => data ??= new Bundle(); set => data = value; }
        public static Message Obtain() => new Message();
        public void SendToTarget() => Target?.SendMessage(this);
    }

    public static partial class Process
    {
        /// <summary>Ending the process: the host ends its run, since there is no other process here.</summary>
        public static event Action Killed;
        public static int MyPid() => System.Environment.ProcessId;
        public static void KillProcess(int pid) { Looper.MainLooper.Kill(); Killed?.Invoke(); }
    }
}
