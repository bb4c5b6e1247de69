// Stand-in for Android.App.Application, PendingIntent, ActivityManager and the fragment types the app names.
using System;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    /// <summary>The app's process-wide object: Host makes the app's [Application] class (if it has one) when it
    /// loads the app and calls its OnCreate on the UI thread, before any activity, as Android does.</summary>
    public partial class Application : ContextWrapper
    {
        public Application() { }
        public Application(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) { }
        /// <summary>The app's context (Android's Application.Context).</summary>
        public static Context Context => Host.ApplicationContext;
        public virtual void OnCreate() { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class ApplicationAttribute : Attribute { }

    /// <summary>An intent to be sent later by someone else. Nothing else on the stand-in phone sends it.</summary>
    public partial class PendingIntent : Java.Lang.Object
    {
        PendingIntent(Intent intent) { Intent = intent; }
        public Intent Intent { get; }
        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(intent);
        internal void Send() => Host.SendBroadcast(Host.ApplicationContext, Intent);
    }

    [Flags]
    public enum PendingIntentFlags { OneShot = 0x40000000, NoCreate = 0x20000000, CancelCurrent = 0x10000000, UpdateCurrent = 0x08000000, Immutable = 0x04000000 }

    /// <summary>The system's activity manager: there are no other apps on the stand-in phone, so killing other
    /// apps' background processes does nothing.</summary>
    public partial class ActivityManager : Java.Lang.Object
    {
        public void KillBackgroundProcesses(string packageName) { }
    }

    public enum DialogFragmentStyle { Normal = 0, NoTitle = 1, NoFrame = 2, NoInput = 3 }

    public partial class Fragment : Java.Lang.Object
    {
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnResume() { }
    }

    /// <summary>A fragment shown as a dialog (the app declares one and never shows it).</summary>
    public partial class DialogFragment : Fragment
    {
        public Dialog Dialog { get; internal set; }
        public void SetStyle(DialogFragmentStyle style, int theme) { }
    }
}

namespace Android.App.Admin
{
    /// <summary>Stand-in for the device-administration namespace, which the app names but does not call.</summary>
    internal static class NamespaceAnchor { }
}

namespace Android.App.Job
{
    /// <summary>Stand-in for the job-scheduler namespace, which the app names but does not call.</summary>
    internal static class NamespaceAnchor { }
}

namespace Android.App.Usage
{
    /// <summary>Stand-in for the usage-statistics namespace, which the app names but does not call.</summary>
    internal static class NamespaceAnchor { }
}
