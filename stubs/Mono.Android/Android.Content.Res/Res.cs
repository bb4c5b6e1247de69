// Stand-in for Android.Content.Res: the app's resources (strings, colours, raw files, display metrics) and its
// assets, read from the app's Resources and Assets folders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.App;

namespace Android.Content.Res
{
    public partial class Resources
    {
        public string GetText(int id) => GetString(id);
        /// <summary>The phone's configuration (its locale); an update changes nothing else here.</summary>
        public Configuration Configuration { get; } = new Configuration();
        /// <summary>
        /// The body is empty, so the configuration and metrics passed in are ignored, whereas
        /// Android applies them to these resources.
        /// </summary>
        public void UpdateConfiguration(Configuration config, Android.Util.DisplayMetrics metrics) { }
        /// <summary>
        /// When GetString(id) gives null, this returns the formatted empty string, whereas Android
        /// throws Resources.NotFoundException for an id with no string.
        /// </summary>
        public string GetString(int id, params object[] formatArgs) => string.Format(GetString(id) ?? "", formatArgs);
        /// <summary>A colour from values/*.xml (`<color name="x">#RRGGBB</color>`); Android throws for an unknown id.</summary>
        public Android.Graphics.Color GetColor(int id)
        {
            var name = Android.Views.LayoutInflater.ResourceName("Color", id);
            var value = name == null ? null : Values.Color(name);
            if (value == null) throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
            return Android.Graphics.Color.ParseColor(value);
        }
        public Android.Util.DisplayMetrics DisplayMetrics
        {
            get
            {
                var m = new Android.Util.DisplayMetrics();
                Host.WindowManager.DefaultDisplay.GetMetrics(m);
                return m;
            }
        }
        /// <summary>A drawable resource: pictures are blank placeholders on this phone; the id must be the app's.</summary>
        public Android.Graphics.Drawables.Drawable GetDrawable(int id)
        {
            if (Android.Views.LayoutInflater.ResourceName("Drawable", id) == null) throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
            return new ResourceDrawable(id);
        }

        /// <summary>A blank placeholder for a drawable resource.</summary>
        sealed class ResourceDrawable : Android.Graphics.Drawables.Drawable
        {
            public ResourceDrawable(int id) { ResourceId = id; }
            public int ResourceId { get; }
        }

        /// <summary>A file of res/raw (Resources/raw/NAME.*).</summary>
        public AssetFileDescriptor OpenRawResourceFd(int id)
        {
            var name = Android.Views.LayoutInflater.ResourceName("Raw", id);
            var dir = Path.Combine(Host.ResourcesDir ?? "", "raw");
            var file = name == null || !Directory.Exists(dir) ? null : Directory.GetFiles(dir, name + ".*").FirstOrDefault();
            if (file == null) throw new NotFoundException("Resource ID #0x" + id.ToString("x"));
            return new AssetFileDescriptor(file);
        }

        public partial class NotFoundException : Java.Lang.RuntimeException
        {
            public NotFoundException(string message) : base(message) { }
        }
    }

    public partial class Configuration : Java.Lang.Object
    {
        public Java.Util.Locale Locale { get; set; } = Java.Util.Locale.Default;
    }

    /// <summary>The app's assets (the Assets folder beside Resources).</summary>
    public partial class AssetManager : Java.Lang.Object
    {
        internal static readonly AssetManager Instance = new AssetManager();
        static string PathOf(string fileName) => Path.Combine(Path.GetDirectoryName(Path.GetFullPath(Host.ResourcesDir ?? "Resources")), "Assets", fileName);
        public AssetFileDescriptor OpenFd(string fileName)
        {
            var path = PathOf(fileName);
            if (!File.Exists(path)) throw new Java.IO.FileNotFoundException(fileName);
            return new AssetFileDescriptor(path);
        }
        public Stream Open(string fileName)
        {
            var path = PathOf(fileName);
            if (!File.Exists(path)) throw new Java.IO.FileNotFoundException(fileName);
            return File.OpenRead(path);
        }
    }

    public partial class AssetFileDescriptor : Java.Lang.Object
    {
        readonly string path;
        internal AssetFileDescriptor(string path) { this.path = path; }
        public long Length => new FileInfo(path).Length;
        public Stream CreateInputStream() => File.OpenRead(path);
        /// <summary>
        /// Close does nothing here because the descriptor holds only a path, whereas Android closes
        /// the underlying file descriptor.
        /// </summary>
        public void Close() { }
    }
}

namespace Android.App
{
    public static partial class Values
    {
        static Dictionary<string, string> colors;
        /// <summary>A colour's value (#RRGGBB or #AARRGGBB) from values/*.xml; a reference to another colour is followed.</summary>
        public static string Color(string name)
        {
            if (colors == null)
            {
                var all = new Dictionary<string, string>();
                var dir = Path.Combine(Host.ResourcesDir ?? "", "values");
                if (Directory.Exists(dir))
                    foreach (var file in Directory.GetFiles(dir, "*.xml"))
                        foreach (var c in XDocument.Load(file).Root.Elements("color"))
                            all[(string)c.Attribute("name")] = c.Value.Trim();
                colors = all;
            }
            var v = colors.TryGetValue(name, out var found) ? found : null;
            return v != null && v.StartsWith("@color/") ? Color(v.Substring(7)) : v;
        }
    }
}
