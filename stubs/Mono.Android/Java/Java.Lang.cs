// Stand-in for the Java base types that the app calls (Java.Lang).
using System;
using Android.Runtime;

namespace Java.Lang
{
    public partial class Object : IJavaObject, IDisposable
    {
        public Object() { }
        public Object(IntPtr handle, JniHandleOwnership transfer) { Handle = handle; }
        public IntPtr Handle { get; protected set; }
        public virtual void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
        protected virtual void Dispose(bool disposing) { }
    }

    public partial interface IRunnable : IJavaObject, IDisposable
    {
        void Run();
    }

    public partial class Runnable : Object, IRunnable
    {
        readonly Action action;
        public Runnable(Action action) { this.action = action; }
        public void Run() => action?.Invoke();
    }

    public partial class Thread : Object
    {
        /// <summary>
        /// Millis is cast to int here, so values above int.MaxValue wrap, whereas Java's sleep
        /// takes the full long.
        /// </summary>
        public static void Sleep(long millis) => System.Threading.Thread.Sleep((int)millis);
    }

    public partial class Exception : System.Exception
    {
        public Exception() { }
        public Exception(string message) : base(message) { }
        public Exception(string message, System.Exception inner) : base(message, inner) { }
    }
}

namespace Java.Lang
{
    public partial class IllegalArgumentException : Exception
    {
        public IllegalArgumentException() { }
        public IllegalArgumentException(string message) : base(message) { }
    }
}
