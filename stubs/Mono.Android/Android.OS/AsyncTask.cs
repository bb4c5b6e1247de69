// Stand-in for Android.OS.AsyncTask: OnPreExecute on the caller's thread, RunInBackground on a pool thread,
// progress and the result (OnPostExecute, or OnCancelled) on the UI thread.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Android.OS
{
    public enum AsyncTaskStatus { Pending = 0, Running = 1, Finished = 2 }

    public abstract partial class AsyncTask<TParams, TProgress, TResult> : Java.Lang.Object
    {
        protected AsyncTask() { }
        volatile bool cancelled;
        Task<TResult> work;
        public bool IsCancelled => cancelled;
        public AsyncTaskStatus Status { get; private set; } = AsyncTaskStatus.Pending;

        protected abstract TResult RunInBackground(params TParams[] @params);
        protected virtual void OnPreExecute() { }
        protected virtual void OnPostExecute(TResult result) { }
        protected virtual void OnProgressUpdate(params TProgress[] values) { }
        protected virtual void OnCancelled() { }
        protected virtual void OnCancelled(TResult result) => OnCancelled();

        protected void PublishProgress(params TProgress[] values)
        {
            if (!cancelled) Looper.MainLooper.Post(() => OnProgressUpdate(values));
        }

        public AsyncTask<TParams, TProgress, TResult> Execute(params TParams[] @params)
        {
            if (Status != AsyncTaskStatus.Pending) throw new Java.Lang.IllegalStateException("Cannot execute task: the task is already running or has been executed.");
            Status = AsyncTaskStatus.Running;
            OnPreExecute();
            Android.App.Host.BackgroundStarted();
            // Tasks run side by side on the pool here, while Android's Execute queues them one at
            // a time on a serial executor.
            work = Task.Run(() =>
            {
                TResult result = default;
                try { result = RunInBackground(@params); }
                catch (Exception e)
                {
                    Looper.MainLooper.Post(() => throw new Java.Lang.RuntimeException("An error occurred while executing doInBackground()", e));
                    Android.App.Host.BackgroundEnded();
                    throw;
                }
                Looper.MainLooper.Post(() =>
                {
                    try { if (cancelled) OnCancelled(result); else OnPostExecute(result); }
                    finally { Status = AsyncTaskStatus.Finished; Android.App.Host.BackgroundEnded(); }
                });
                return result;
            });
            return this;
        }

        /// <summary>
        /// mayInterruptIfRunning is ignored: only the flag is set, and a running RunInBackground is
        /// not interrupted as Android would do with true.
        /// </summary>
        public bool Cancel(bool mayInterruptIfRunning)
        {
            if (Status == AsyncTaskStatus.Finished || cancelled) return false;
            cancelled = true;
            return true;
        }

        public TResult Get() => work.GetAwaiter().GetResult();
    }
}
