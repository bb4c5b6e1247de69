// The stand-in phone's system side: settings, the activity stack, the UI thread, broadcasts, dialogs and
// toasts. The console program in stubs/AndroidHost and the tests drive the app through this class.
// Two apps of the phone stand in too. The package installer records an install request (ACTION_VIEW of an
// APK) and does nothing else. The camera app answers "android.media.action.IMAGE_CAPTURE" as a camera does,
// writing its picture to the "output" Uri and returning Ok. There is no camera here, so the picture is a blank
// placeholder image.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android.Content;
using Android.OS;

namespace Android.App
{
    public static partial class Host
    {
        /// <summary>The stand-in's external storage and app files (ANDROID_DATA_DIR, default ./data).</summary>
        public static string DataDir { get; set; } = Path.GetFullPath(System.Environment.GetEnvironmentVariable("ANDROID_DATA_DIR") ?? "data");
        public static string FilesDir => Path.Combine(DataDir, "files");
        public static string PackageName { get; set; } = "AndroidSystem.AndroidSystem";
        /// <summary>The app's resources folder (layout/*.axml, values/*.xml).</summary>
        public static string ResourcesDir { get; set; }
        public static Assembly AppAssembly { get; private set; }
        /// <summary>The app's resource class (AndroidSystem.Resource); layouts and ids are looked up there.</summary>
        public static Type ResourceClass { get; private set; }
        public static Context ApplicationContext { get; private set; } = new HostContext();
        public static Android.Content.Res.Resources Resources { get; } = new Android.Content.Res.Resources();
        public static Android.Views.IWindowManager WindowManager { get; } = new Android.Views.HostWindowManager();

        static readonly object gate = new object();
        static readonly List<Activity> stack = new List<Activity>();
        static readonly List<(Context owner, BroadcastReceiver receiver, IntentFilter filter)> receivers = new();
        public static readonly List<Dialog> Dialogs = new List<Dialog>();
        public static readonly List<string> Toasts = new List<string>();
        public static readonly List<Exception> Crashes = new List<Exception>();
        public static bool Killed { get; private set; }
        /// <summary>The stand-in phone has no network: a socket connection fails unless this says that a
        /// stand-in server answers at the host and port. By default the addresses in the setting ANDROID_REACHABLE
        /// answer (comma-separated host:port, or a host for any port; unset: none), for the app's check that its
        /// SQL server (the SqlClient stand-in) can be reached; a test may set its own. Port -1: the host answers
        /// a ping.</summary>
        public static Func<string, int, bool> Reachable { get; set; } = ReachableFromSetting(System.Environment.GetEnvironmentVariable("ANDROID_REACHABLE"));

        static Func<string, int, bool> ReachableFromSetting(string setting)
        {
            var entries = (setting ?? "").Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            if (entries.Length == 0) return null;
            return (host, port) => entries.Any(e =>
            {
                int colon = e.LastIndexOf(':');
                // Port -1 asks for the host itself (ping).
                return colon < 0 ? string.Equals(e, host, StringComparison.OrdinalIgnoreCase)
                    : string.Equals(e.Substring(0, colon), host, StringComparison.OrdinalIgnoreCase) && (port == -1 || e.Substring(colon + 1) == port.ToString());
            });
        }

        static bool loaded;
        /// <summary>Loads the app assembly: its resource class and its resources folder beside it.</summary>
        public static void Load(Assembly app)
        {
            AppAssembly = app;
            ResourceClass = app.GetType("AndroidSystem.Resource");
            ResourcesDir ??= Path.Combine(Path.GetDirectoryName(app.Location), "Resources");
            Directory.CreateDirectory(DataDir);
            Directory.CreateDirectory(FilesDir);
            if (loaded) return;
            loaded = true;
            Looper.UncaughtException += e => { lock (gate) Crashes.Add(e); };
            Android.OS.Process.Killed += () => Killed = true;
            var appType = Types().FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && t.GetCustomAttribute<ApplicationAttribute>() != null);
            if (appType != null)
                Looper.MainLooper.Post(() =>
                {
                    var application = (Application)Activator.CreateInstance(appType, IntPtr.Zero, Android.Runtime.JniHandleOwnership.DoNotTransfer);
                    ApplicationContext = application;
                    application.OnCreate();
                });
        }

        static Type[] Types()
        {
            try { return AppAssembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
        }

        /// <summary>The app's activity classes; the MainLauncher one is what the launcher starts.</summary>
        public static IEnumerable<Type> ActivityTypes()
        {
            return Types().Where(t => typeof(Activity).IsAssignableFrom(t) && !t.IsAbstract);
        }

        public static Type MainLauncher() => ActivityTypes().FirstOrDefault(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);

        /// <summary>An activity class of the app by its full name (or its plain name if that is unique).</summary>
        public static Type ActivityType(string name)
        {
            var all = ActivityTypes().ToList();
            return all.FirstOrDefault(t => t.FullName == name)
                ?? (all.Count(t => t.Name == name) == 1 ? all.First(t => t.Name == name) : null);
        }

        /// <summary>Ends every activity and forgets dialogs, toasts, crashes and the kill, for a fresh start
        /// (tests that start several runs in one process).</summary>
        public static void Reset()
        {
            Looper.MainLooper.Invoke(() =>
            {
                List<Activity> all;
                lock (gate) { all = stack.ToList(); stack.Clear(); Dialogs.Clear(); receivers.Clear(); }
                OptionsMenuOf = null;
                for (int i = all.Count - 1; i >= 0; i--)
                {
                    var a = all[i];
                    a.IsFinishing = true;
                    try { a.PerformPause(); a.PerformStop(); a.PerformDestroy(); } catch (Exception e) { lock (gate) Crashes.Add(e); }
                    a.IsDestroyed = true;
                }
            });
            WaitIdle();
            lock (gate) { Toasts.Clear(); Crashes.Clear(); }
            Killed = false;
            Looper.MainLooper.Revive();
        }

        public static Activity Current { get { lock (gate) return stack.LastOrDefault(a => !a.IsFinishing); } }
        public static IReadOnlyList<Activity> Stack { get { lock (gate) return stack.ToList(); } }

        public static void RunOnUiThread(Action action) => Looper.MainLooper.Post(action);

        /// <summary>Starts an activity as `am start` does, with the given extras.</summary>
        public static void Start(Type type, Bundle extras = null)
        {
            var intent = new Intent(ApplicationContext, type);
            if (extras != null) intent.PutExtras(extras);
            StartActivity(null, intent, -1);
        }

        internal static void StartActivity(Context from, Intent intent, int requestCode)
        {
            var type = intent.ComponentType ?? ImplicitActivity(intent) ?? throw new ActivityNotFoundException("No Activity found to handle " + (intent.Action ?? "intent") + (intent.Type != null ? " type=" + intent.Type : ""));
            Looper.MainLooper.Post(() =>
            {
                var previous = Current;
                if ((intent.Flags & ActivityFlags.ClearTop) != 0)
                {
                    Activity existing;
                    lock (gate) existing = stack.LastOrDefault(a => a.GetType() == type && !a.IsFinishing);
                    if (existing != null)
                    {
                        List<Activity> above;
                        lock (gate) above = stack.Skip(stack.IndexOf(existing) + 1).Where(a => !a.IsFinishing).ToList();
                        foreach (var a in above) { a.IsFinishing = true; lock (gate) { stack.Remove(a); Dialogs.RemoveAll(d => d.Context == a); } }
                        if ((intent.Flags & ActivityFlags.SingleTop) != 0)
                        {
                            foreach (var a in above) { a.PerformPause(); a.PerformStop(); a.PerformDestroy(); a.IsDestroyed = true; }
                            existing.Intent = intent;
                            existing.PerformNewIntent(intent);
                            if (above.Count > 0) { existing.PerformRestart(); existing.PerformStart(); existing.PerformResume(); }
                            return;
                        }
                        existing.IsFinishing = true;
                        lock (gate) { stack.Remove(existing); Dialogs.RemoveAll(d => d.Context == existing); }
                        above.Insert(0, existing);
                        foreach (var a in above) { a.PerformPause(); a.PerformStop(); a.PerformDestroy(); a.IsDestroyed = true; }
                        previous = null;
                    }
                }
                else if ((intent.Flags & ActivityFlags.SingleTop) != 0 && previous != null && previous.GetType() == type)
                {
                    previous.Intent = intent;
                    previous.PerformNewIntent(intent);
                    return;
                }
                var activity = (Activity)Activator.CreateInstance(type);
                activity.Intent = intent;
                // The title starts as the activity's label, as Android's.
                activity.Title ??= type.GetCustomAttribute<ActivityAttribute>()?.Label;
                activity.RequestCode = requestCode;
                activity.Caller = from as Activity;
                lock (gate) stack.Add(activity);
                previous?.PerformPause();
                activity.PerformCreate(null);
                if (activity.IsFinishing) return;
                activity.PerformStart();
                activity.PerformResume();
                activity.FocusFirstField();
                previous?.PerformStop();
            });
        }

        internal static void Finish(Activity activity)
        {
            if (activity.IsFinishing) return;
            activity.IsFinishing = true;
            Looper.MainLooper.Post(() =>
            {
                bool wasTop = false;
                lock (gate)
                {
                    wasTop = stack.LastOrDefault() == activity;
                    stack.Remove(activity);
                    Dialogs.RemoveAll(d => d.Context == activity);
                }
                // Android's order: the finishing activity pauses, the one below comes back (restart, start,
                // its result, resume), then the finishing one stops and is destroyed.
                if (activity.Resumed) activity.PerformPause();
                var back = wasTop ? Current : null;
                if (back != null) { back.PerformRestart(); back.PerformStart(); }
                if (activity.RequestCode >= 0 && activity.Caller != null && !activity.Caller.IsFinishing)
                    activity.Caller.PerformActivityResult(activity.RequestCode, activity.ResultCode, activity.ResultData);
                if (back != null) back.PerformResume();
                activity.PerformStop();
                activity.PerformDestroy();
                activity.IsDestroyed = true;
            });
        }

        internal static void RegisterReceiver(Context owner, BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (gate) receivers.Add((owner, receiver, filter));
        }

        internal static void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (gate)
            {
                if (receivers.RemoveAll(r => r.receiver == receiver) == 0)
                    throw new Java.Lang.IllegalArgumentException("Receiver not registered: " + receiver);
            }
        }

        /// <summary>Delivers a broadcast to the app's own receivers, and to the phone's location app
        /// (Android.Locations.LocationApp). Nothing else on this stand-in phone answers: in particular no licence
        /// or licence companion app is installed.</summary>
        internal static void SendBroadcast(Context from, Intent intent)
        {
            List<(Context owner, BroadcastReceiver receiver, IntentFilter filter)> targets;
            lock (gate) targets = receivers.Where(r => r.filter.Actions.Contains(intent.Action)).ToList();
            foreach (var t in targets)
                Looper.MainLooper.Post(() => t.receiver.OnReceive(t.owner, intent));
            Android.Locations.LocationApp.Hear(from, intent);
        }

        public static void ShowToast(string text) { lock (gate) Toasts.Add(text); }
        internal static void ShowDialog(Dialog d) { lock (gate) { Dialogs.Remove(d); Dialogs.Add(d); } }
        internal static void DismissDialog(Dialog d) { lock (gate) Dialogs.Remove(d); }
        /// <summary>The activity whose options menu is showing (Activity.OpenOptionsMenu), null if none.</summary>
        public static Activity OptionsMenuOf { get; internal set; }
        public static IReadOnlyList<Dialog> OpenDialogs { get { lock (gate) return Dialogs.ToList(); } }

        internal static Java.Lang.Object GetSystemService(Context context, string name) => name switch
        {
            Context.LayoutInflaterService => Android.Views.LayoutInflater.From(context),
            Context.WindowService => (Java.Lang.Object)WindowManager,
            Context.PowerService => new PowerManager(),
            Context.ActivityService => new ActivityManager(),
            _ => SystemServices.TryGetValue(name, out var make) ? make(context) : null,
        };

        /// <summary>Other system services, registered by the stand-in's files that provide them.</summary>
        public static readonly Dictionary<string, Func<Context, Java.Lang.Object>> SystemServices = new();

        internal static string GetString(int resId) => Android.Views.LayoutInflater.ResourceName("String", resId) is string n ? Values.String(n) : null;

        static int background;
        /// <summary>Work of the app's that runs off the UI thread and will come back to it (AsyncTask):
        /// WaitIdle waits for it too.</summary>
        internal static void BackgroundStarted() => System.Threading.Interlocked.Increment(ref background);
        internal static void BackgroundEnded() => System.Threading.Interlocked.Decrement(ref background);
        public static bool IsIdle => Looper.MainLooper.IsIdle && System.Threading.Volatile.Read(ref background) <= 0;

        /// <summary>Waits until the UI thread has had nothing to do, and the app's background work counted above
        /// has ended, for a short while (quietMillis); gives up after timeoutMillis. True if it became idle.</summary>
        public static bool WaitIdle(int quietMillis = 150, int timeoutMillis = 10000)
        {
            var until = DateTime.UtcNow.AddMilliseconds(timeoutMillis);
            var quietSince = DateTime.UtcNow;
            while (DateTime.UtcNow < until)
            {
                if (!IsIdle) quietSince = DateTime.UtcNow;
                else if ((DateTime.UtcNow - quietSince).TotalMilliseconds >= quietMillis) return true;
                System.Threading.Thread.Sleep(10);
            }
            return false;
        }

        /// <summary>The phone's own app for an intent that names no class (the camera and the package installer
        /// here), or null.</summary>
        static System.Type ImplicitActivity(Android.Content.Intent intent) =>
            intent.Action == "android.media.action.IMAGE_CAPTURE" ? typeof(CameraActivity)
            : intent.Action == Android.Content.Intent.ActionView && intent.Type == "application/vnd.android.package-archive" ? typeof(PackageInstallerActivity)
            : null;

        /// <summary>The package files the app asked the phone to install, in order.</summary>
        public static readonly System.Collections.Generic.List<string> InstallRequests = new System.Collections.Generic.List<string>();

        sealed class HostContext : ContextWrapper { }
    }

    public partial class ActivityNotFoundException : Java.Lang.Exception
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }

    /// <summary>The package installer stand-in: installing an APK is the phone's job, so it only records the request
    /// (Host.InstallRequests) and returns.</summary>
    public class PackageInstallerActivity : Activity
    {
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            lock (Host.InstallRequests) Host.InstallRequests.Add(Intent?.Data?.Path);
            Finish();
        }
    }

    /// <summary>The camera stand-in: writes a blank picture where the caller asked, and returns at once.</summary>
    public class CameraActivity : Activity
    {
        public const int PictureWidth = 240, PictureHeight = 320;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            var output = Intent?.GetParcelableExtra("output") as Android.Net.Uri;
            var bitmap = Android.Graphics.Bitmap.CreateBitmap(PictureWidth, PictureHeight, Android.Graphics.Bitmap.Config.Argb8888);
            if (output?.Path == null) { SetResult(Result.Canceled); Finish(); return; }
            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(output.Path));
            using (var file = System.IO.File.Create(output.Path)) bitmap.Compress(Android.Graphics.Bitmap.CompressFormat.Jpeg, 100, file);
            SetResult(Result.Ok);
            Finish();
        }
    }
}
