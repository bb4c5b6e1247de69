// Stand-in for Android.Views.LayoutInflater: builds views from the app's layout files
// (Resources/layout/NAME.axml), mapping @+id/x to Resource.Id.x of the app's resource class.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Widget;

namespace Android.Views
{
    public partial class LayoutInflater : Java.Lang.Object
    {
        static readonly XNamespace AndroidNs = "http://schemas.android.com/apk/res/android";
        public LayoutInflater(Context context) { Context = context; }
        public Context Context { get; }
        public static LayoutInflater From(Context context) => new LayoutInflater(context);

        public View Inflate(int resource, ViewGroup root) => Inflate(resource, root, root != null);
        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            string name = ResourceName("Layout", resource) ?? throw new InvalidOperationException("No layout with id " + resource);
            string path = Path.Combine(Host.ResourcesDir ?? "", "layout", name + ".axml");
            if (!File.Exists(path)) throw new FileNotFoundException("Layout file missing: " + path);
            var view = Build(XDocument.Load(path).Root);
            if (root != null && attachToRoot) { root.AddView(view); return root; }
            return view;
        }

        View Build(XElement e)
        {
            if (e.Name.LocalName == "include")
            {
                var layout = (string)e.Attribute("layout");
                return Inflate(ResourceId("Layout", layout.Substring(layout.IndexOf('/') + 1)), null, false);
            }
            var view = Create(e.Name.LocalName);
            var id = (string)e.Attribute(AndroidNs + "id");
            if (id != null) view.Id = ResourceId("Id", id.Substring(id.IndexOf('/') + 1));
            var visibility = (string)e.Attribute(AndroidNs + "visibility");
            if (visibility == "gone") view.Visibility = ViewStates.Gone;
            else if (visibility == "invisible") view.Visibility = ViewStates.Invisible;
            if ((string)e.Attribute(AndroidNs + "enabled") == "false") view.Enabled = false;
            if (view is TextView tv)
            {
                var text = (string)e.Attribute(AndroidNs + "text");
                if (text != null) tv.Text = Values.Resolve(text);
                var hint = (string)e.Attribute(AndroidNs + "hint");
                if (hint != null) tv.Hint = Values.Resolve(hint);
            }
            if (view is CompoundButton cb && (string)e.Attribute(AndroidNs + "checked") == "true") cb.Checked = true;
            if (view is ViewGroup group)
                foreach (var child in e.Elements()) group.AddView(Build(child));
            return view;
        }

        View Create(string tag)
        {
            Type type = null;
            if (tag.Contains('.'))
                type = Host.AppAssembly?.GetType(tag) ?? typeof(View).Assembly.GetType(tag);
            else
                type = typeof(View).Assembly.GetType("Android.Widget." + tag) ?? typeof(View).Assembly.GetType("Android.Views." + tag);
            if (type == null) return new LinearLayout(Context);
            var ctor = type.GetConstructor(new[] { typeof(Context) });
            if (ctor != null) return (View)ctor.Invoke(new object[] { Context });
            ctor = type.GetConstructor(new[] { typeof(Context), typeof(Android.Util.IAttributeSet) });
            return (View)ctor.Invoke(new object[] { Context, null });
        }

        /// <summary>The field name of a resource id in the app's resource class (kind: Id, Layout, String, ...).</summary>
        public static string ResourceName(string kind, int id)
        {
            var fields = Fields(kind);
            return fields.FirstOrDefault(f => Equals(f.GetValue(null), id))?.Name;
        }

        public static int ResourceId(string kind, string name)
        {
            var f = Fields(kind).FirstOrDefault(x => x.Name == name);
            return f == null ? -1 : Convert.ToInt32(f.GetValue(null));
        }

        static readonly Dictionary<string, FieldInfo[]> cache = new Dictionary<string, FieldInfo[]>();
        static FieldInfo[] Fields(string kind)
        {
            lock (cache)
            {
                if (!cache.TryGetValue(kind, out var fields))
                {
                    var nested = Host.ResourceClass?.GetNestedType(kind);
                    fields = nested == null ? Array.Empty<FieldInfo>() : nested.GetFields(BindingFlags.Public | BindingFlags.Static).Where(f => f.FieldType == typeof(int)).ToArray();
                    cache[kind] = fields;
                }
                return fields;
            }
        }
    }
}

namespace Android.App
{
    /// <summary>The app's values/*.xml resources (strings).</summary>
    public static partial class Values
    {
        static Dictionary<string, string> strings;
        public static string String(string name)
        {
            if (strings == null)
            {
                var all = new Dictionary<string, string>();
                var dir = Path.Combine(Host.ResourcesDir ?? "", "values");
                if (Directory.Exists(dir))
                    foreach (var file in Directory.GetFiles(dir, "*.xml"))
                        foreach (var s in XDocument.Load(file).Root.Elements("string"))
                            all[(string)s.Attribute("name")] = s.Value;
                strings = all;
            }
            return strings.TryGetValue(name, out var v) ? v : null;
        }
        public static string Resolve(string text) => text.StartsWith("@string/") ? String(text.Substring(8)) : text;
    }
}
