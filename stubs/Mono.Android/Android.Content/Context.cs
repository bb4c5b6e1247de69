// Stand-in for Android.Content: Context, Intent, IntentFilter and broadcasts.
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;

namespace Android.Content
{
    public abstract partial class Context : Java.Lang.Object
    {
        public const string TelephonyService = "phone";
        public const string InputMethodService = "input_method";
        public const string LayoutInflaterService = "layout_inflater";
        public const string WindowService = "window";
        public const string VibratorService = "vibrator";
        public const string WifiService = "wifi";
        public const string PowerService = "power";
        public const string ConnectivityService = "connectivity";
        public const string LocationService = "location";
        public const string AudioService = "audio";
        public const string ActivityService = "activity";
        public const string BluetoothService = "bluetooth";
        public const string UsbService = "usb";

        public virtual string PackageName => Host.PackageName;
        public virtual Context ApplicationContext => Host.ApplicationContext;
        public virtual Java.IO.File FilesDir => new Java.IO.File(Host.FilesDir);
        /// <summary>
        /// In this stub the cache folder lies inside FilesDir; Android gives an app separate files
        /// and cache folders.
        /// </summary>
        public virtual Java.IO.File CacheDir => new Java.IO.File(System.IO.Path.Combine(Host.FilesDir, "cache"));

        public virtual Java.Lang.Object GetSystemService(string name) => Host.GetSystemService(this, name);

        public virtual void StartActivity(Intent intent) => Host.StartActivity(this, intent, -1);
        public virtual void StartActivity(Type type) => StartActivity(new Intent(this, type));

        public virtual Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            Host.RegisterReceiver(this, receiver, filter);
            // Always null in this stub; Android returns a sticky broadcast matching the filter, if
            // there is one.
            return null;
        }
        public virtual void UnregisterReceiver(BroadcastReceiver receiver) => Host.UnregisterReceiver(receiver);
        public virtual void SendBroadcast(Intent intent) => Host.SendBroadcast(this, intent);

        public virtual string GetString(int resId) => Host.GetString(resId);
        public virtual Res.Resources Resources => Host.Resources;
    }

    public partial class ContextWrapper : Context
    {
        public ContextWrapper() { }
        /// <summary>
        /// The base context is only kept in this stub; Android's ContextWrapper hands every call on
        /// to it.
        /// </summary>
        public ContextWrapper(Context baseContext) { BaseContext = baseContext; }
        public Context BaseContext { get; }
    }

    public partial class Intent : Java.Lang.Object
    {
        public const string ActionView = "android.intent.action.VIEW";

        public Intent() { }
        public Intent(string action) { Action = action; }
        public Intent(Context context, Type type) { ComponentType = type; }
        public Intent(Intent other)
        {
            Action = other.Action; ComponentType = other.ComponentType; Flags = other.Flags;
            if (other.extras != null) extras = new Bundle(other.extras);
        }

        public string Action { get; set; }
        public Type ComponentType { get; set; }
        public ActivityFlags Flags { get; set; }
        Bundle extras;
        public Bundle Extras => extras;
        Bundle Ensure() => extras ??= new Bundle();

        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetClass(Context context, Type type) { ComponentType = type; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }

        public Intent PutExtra(string name, string value) { Ensure().Put(name, value); return this; }
        public Intent PutExtra(string name, int value) { Ensure().Put(name, value); return this; }
        public Intent PutExtra(string name, long value) { Ensure().Put(name, value); return this; }
        public Intent PutExtra(string name, bool value) { Ensure().Put(name, value); return this; }
        public Intent PutExtra(string name, double value) { Ensure().Put(name, value); return this; }
        public Intent PutExtra(string name, float value) { Ensure().Put(name, value); return this; }
        public Intent PutExtra(string name, byte[] value) { Ensure().Put(name, value); return this; }
        public Intent PutExtra(string name, string[] value) { Ensure().Put(name, value); return this; }
        public Intent PutExtra(string name, Bundle value) { Ensure().Put(name, value); return this; }
        public Intent PutExtras(Bundle extras) { Ensure().PutAll(extras); return this; }

        public string GetStringExtra(string name) => extras?.GetString(name);
        public int GetIntExtra(string name, int defaultValue) => extras == null ? defaultValue : extras.GetInt(name, defaultValue);
        public bool GetBooleanExtra(string name, bool defaultValue) => extras == null ? defaultValue : extras.GetBoolean(name, defaultValue);
        public string[] GetStringArrayExtra(string name) => extras?.GetStringArray(name);
    }

    [Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000,
        ClearTop = 0x04000000,
        ClearTask = 0x00008000,
        SingleTop = 0x20000000,
        NoHistory = 0x40000000,
        ReorderToFront = 0x00020000,
        GrantReadUriPermission = 1,
    }

    public partial class IntentFilter : Java.Lang.Object
    {
        internal readonly List<string> Actions = new List<string>();
        public IntentFilter() { }
        public IntentFilter(string action) { AddAction(action); }
        /// <summary>
        /// A repeated action is added again here, unlike Android, whose IntentFilter keeps each
        /// action once.
        /// </summary>
        public void AddAction(string action) => Actions.Add(action);
    }

    public abstract partial class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }
}

namespace Android.Content.Res
{
    public partial class Resources : Java.Lang.Object
    {
        public string GetString(int id) => Host.GetString(id);
    }
}

namespace Android.Content
{
    public static partial class ContentUris
    {
        public static Android.Net.Uri WithAppendedId(Android.Net.Uri contentUri, long id) => Android.Net.Uri.Parse(contentUri.ToString().TrimEnd('/') + "/" + id);
    }
}
