// Stand-in for Android.App.Application, PendingIntent, ActivityManager and the fragment types the app names.
using System;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public partial class Application : ContextWrapper
    {
        public Application() { }
        public Application(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) { }
        /// <summary>The app's context (Android's Application.Context).</summary>
        public static Context Context => Host.ApplicationContext;
        public virtual void OnCreate() { }
        public virtual void OnTerminate() { }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly)]
    public sealed partial class ApplicationAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public string Theme { get; set; }
        public bool Debuggable { get; set; }
    }

    /// <summary>An intent to be sent later by someone else. Nothing else on the stand-in phone sends it.</summary>
    public partial class PendingIntent : Java.Lang.Object
    {
        PendingIntent(Intent intent) { Intent = intent; }
        public Intent Intent { get; }
        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(intent);
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent(intent);
        public void Send() => Host.SendBroadcast(Host.ApplicationContext, Intent);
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
        public Activity Activity { get; internal set; }
        public Context Context => Activity;
        public View View { get; internal set; }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnDestroy() { }
    }

    /// <summary>A fragment shown as a dialog: Show makes a Dialog whose content is the fragment's view.</summary>
    public partial class DialogFragment : Fragment
    {
        public Dialog Dialog { get; private set; }
        public bool Cancelable { get; set; } = true;
        public void SetStyle(DialogFragmentStyle style, int theme) { }
        public virtual Dialog OnCreateDialog(Bundle savedInstanceState) => new Dialog(Activity);
        public void Show(FragmentManager manager, string tag)
        {
            Activity = manager.Activity;
            OnCreate(null);
            Dialog = OnCreateDialog(null);
            Dialog.SetCancelable(Cancelable);
            var container = new Android.Widget.FrameLayout(Activity);
            View = OnCreateView(LayoutInflater.From(Activity), container, null);
            Dialog.SetContentView(View ?? container);
            Dialog.Show();
            OnResume();
        }
        public void Dismiss() { Dialog?.Dismiss(); OnPause(); OnDestroy(); }
    }

    public partial class FragmentManager : Java.Lang.Object
    {
        internal FragmentManager(Activity activity) { Activity = activity; }
        internal Activity Activity { get; }
    }

    public partial class Activity
    {
        FragmentManager fragments;
        public FragmentManager FragmentManager => fragments ??= new FragmentManager(this);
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
