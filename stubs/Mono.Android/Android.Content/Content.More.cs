// Stand-in for more of Android.Content: intent data and categories, components, the content resolver and the
// package manager. The stand-in phone has only this app: intents for other apps find no activity, content
// URIs find no provider.
// Also Android.Database's cursor and DataSetObserver (what adapters tell the views that show them when their
// data changes).
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;

namespace Android.Content
{
    public abstract partial class Context
    {
        public virtual ContentResolver ContentResolver => ContentResolver.Instance;
        public virtual PM.PackageManager PackageManager => PM.PackageManager.Instance;
        public virtual Res.AssetManager Assets => Res.AssetManager.Instance;
        /// <summary>Starting with options (animations and the like): the options change nothing here.</summary>
        public virtual void StartActivity(Intent intent, Bundle options) => StartActivity(intent);
    }

    public partial class Intent
    {
        public const string ActionGetContent = "android.intent.action.GET_CONTENT";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string CategoryOpenable = "android.intent.category.OPENABLE";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        public Android.Net.Uri Data { get; set; }
        public string Type { get; set; }
        public ComponentName Component { get; private set; }
        readonly List<string> categories = new List<string>();

        public Intent SetType(string type) { Type = type; Data = null; return this; }
        public Intent SetDataAndType(Android.Net.Uri data, string type) { Data = data; Type = type; return this; }
        public Intent AddCategory(string category) { categories.Add(category); return this; }
        /// <summary>A component of this app names its activity class; any other app's is not on this phone.</summary>
        public Intent SetComponent(ComponentName component)
        {
            Component = component;
            ComponentType = component == null ? null : Host.AppAssembly?.GetType(component.ClassName);
            return this;
        }
        public Intent PutExtra(string name, IParcelable value) { Ensure().Put(name, value); return this; }
        public Java.Lang.Object GetParcelableExtra(string name) => extras?.Get(name) as Java.Lang.Object;

        /// <summary>The system's app chooser for an intent: on this phone no app takes it, so starting it fails
        /// as Android does when no activity matches.</summary>
        public static Intent CreateChooser(Intent target, string title)
        {
            var chooser = new Intent(ActionChooser);
            chooser.PutExtra(ExtraIntent, target);
            chooser.PutExtra(ExtraTitle, title);
            return chooser;
        }
        public Intent PutExtra(string name, Intent value) { Ensure().Put(name, value); return this; }
    }

    /// <summary>A set of column values for a content provider; the app only names it in its list helpers.</summary>
    public partial class ContentValues : Java.Lang.Object { }

    /// <summary>Data carried by a drag.</summary>
    public partial class ClipData : Java.Lang.Object { }

    public partial class ComponentName : Java.Lang.Object
    {
        public ComponentName(string pkg, string cls) { PackageName = pkg; ClassName = cls; }
        public ComponentName(Context context, Type type) { PackageName = Host.PackageName; ClassName = type.FullName; }
        public string PackageName { get; }
        public string ClassName { get; }
    }

    /// <summary>Content providers: this phone has none, so a query answers null, as Android does for an unknown
    /// authority.</summary>
    public partial class ContentResolver : Java.Lang.Object
    {
        internal static readonly ContentResolver Instance = new ContentResolver();
        public Android.Database.ICursor Query(Android.Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder) => null;
    }
}

namespace Android.Content.PM
{
    [Flags]
    public enum PackageInfoFlags { Activities = 1, MetaData = 128, MatchDefaultOnly = 0x10000 }

    /// <summary>The package manager of a phone with this app only: other packages are not installed.</summary>
    public partial class PackageManager : Java.Lang.Object
    {
        internal static readonly PackageManager Instance = new PackageManager();
        public IList<ResolveInfo> QueryIntentActivities(Intent intent, PackageInfoFlags flags) => new List<ResolveInfo>();
        /// <summary>Package information read from an APK file: this phone cannot read APKs, so none (Android's
        /// answer for a file it cannot parse).</summary>
        public PackageInfo GetPackageArchiveInfo(string archiveFilePath, PackageInfoFlags flags) => null;
        /// <summary>Only this app is installed; its version is the app assembly's (there is no manifest here).</summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != Host.PackageName) throw new NameNotFoundException(packageName);
            return new PackageInfo { PackageName = packageName, VersionName = Host.AppAssembly?.GetName().Version?.ToString() };
        }

        public partial class NameNotFoundException : Java.Lang.Exception
        {
            public NameNotFoundException(string name) : base(name) { }
        }
    }

    public partial class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string VersionName { get; set; }
    }

    public partial class ResolveInfo : Java.Lang.Object
    {
        public ActivityInfo ActivityInfo { get; set; }
    }

    public partial class ActivityInfo : Java.Lang.Object
    {
        public string Name { get; set; }
        public string PackageName { get; set; }
        public ApplicationInfo ApplicationInfo { get; set; }
    }

    public partial class ApplicationInfo : Java.Lang.Object
    {
        public string ProcessName { get; set; }
        public string PackageName { get; set; }
    }
}

namespace Android.OS
{
    public partial interface IParcelable : Android.Runtime.IJavaObject { }
}

namespace Android.Database
{
    /// <summary>Stand-in for Android.Database.ICursor: rows from a content provider (none on this phone).</summary>
    public partial interface ICursor : Android.Runtime.IJavaObject
    {
        bool MoveToFirst();
        bool MoveToNext();
        int GetColumnIndexOrThrow(string columnName);
        string GetString(int columnIndex);
        void Close();
    }

    /// <summary>Told when an adapter's data changes.</summary>
    public abstract partial class DataSetObserver : Java.Lang.Object
    {
        public virtual void OnChanged() { }
        public virtual void OnInvalidated() { }
    }
}

namespace Android.Database.Sqlite { internal static class NamespaceAnchor { } }
