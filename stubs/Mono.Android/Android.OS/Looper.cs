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

        /// <summary>As Invoke, but gives up after timeoutMillis (the app keeps the UI thread busy, as in an
        /// Android "not responding"); false then, and the work still runs when the UI thread gets to it.</summary>
        public bool TryInvoke(Action work, int timeoutMillis)
        {
            if (IsCurrentThread) { work(); return true; }
            Exception error = null;
            var done = new ManualResetEventSlim();
            Post(() => { try { work(); } catch (Exception e) { error = e; } finally { done.Set(); } }, true);
            if (!done.Wait(timeoutMillis)) return false;
            done.Dispose();
            if (error != null) throw new AggregateException(error);
            return true;
        }

        /// <summary>True while nothing is queued or running on the UI thread.</summary>
        public bool IsIdle => Volatile.Read(ref busy) == 0;
    }

    public partial class Handler : Java.Lang.Object
    {
        public Handler() { }
        public Handler(Looper looper) { }

        public bool Post(Action action) { Looper.MainLooper.Post(action); return true; }
        public virtual void HandleMessage(Message msg) { }
        public bool SendMessage(Message msg) { msg.Target = this; Looper.MainLooper.Post(() => HandleMessage(msg)); return true; }
        public Message ObtainMessage(int what) => new Message { What = what, Target = this };
        public Message ObtainMessage(int what, int arg1, int arg2) => new Message { What = what, Arg1 = arg1, Arg2 = arg2, Target = this };
        public Message ObtainMessage(int what, int arg1, int arg2, Java.Lang.Object obj) => new Message { What = what, Arg1 = arg1, Arg2 = arg2, Obj = obj, Target = this };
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
