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
            // An id that names no layout throws InvalidOperationException here; Android throws
            // Resources.NotFoundException.
            string name = ResourceName("Layout", resource) ?? throw new InvalidOperationException("No layout with id " + resource);
            string path = Path.Combine(Host.ResourcesDir ?? "", "layout", name + ".axml");
            if (!File.Exists(path)) throw new FileNotFoundException("Layout file missing: " + path);
            var view = Build(XDocument.Load(path).Root, root);
            if (root != null && attachToRoot) { root.AddView(view); return root; }
            return view;
        }

        /// <summary>Builds the view of an element; with the parent it goes in, it gets the parent's kind of layout
        /// parameters from layout_width, layout_height, layout_weight and the margins, as Android's do.</summary>
        View Build(XElement e, ViewGroup parent)
        {
            var view = BuildView(e);
            if (parent != null) view.LayoutParameters = LayoutParamsFor(parent, e);
            return view;
        }

        static ViewGroup.LayoutParams LayoutParamsFor(ViewGroup parent, XElement e)
        {
            string A(string name) => (string)e.Attribute(AndroidNs + name);
            int w = Dimension(A("layout_width")), h = Dimension(A("layout_height"));
            ViewGroup.LayoutParams p;
            // Only sizes, weight and margins are read; layout_gravity, RelativeLayout rules such
            // as layout_below, and TableRow column and span, which Android's parents take, are
            // dropped.
            if (parent is TableRow) p = new TableRow.LayoutParams(w, h);
            else if (parent is TableLayout) p = new TableLayout.LayoutParams(w, h);
            else if (parent is LinearLayout) p = new LinearLayout.LayoutParams(w, h);
            else if (parent is RelativeLayout) p = new RelativeLayout.LayoutParams(w, h);
            else if (parent is AbsListView) return new AbsListView.LayoutParams(w, h);
            else if (parent is FrameLayout) p = new FrameLayout.LayoutParams(w, h);
            else return new ViewGroup.LayoutParams(w, h);
            if (p is LinearLayout.LayoutParams lp && float.TryParse(A("layout_weight"), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var weight)) lp.Weight = weight;
            if (p is ViewGroup.MarginLayoutParams m)
            {
                int all = Dimension(A("layout_margin"));
                m.SetMargins(A("layout_marginLeft") != null ? Dimension(A("layout_marginLeft")) : all, A("layout_marginTop") != null ? Dimension(A("layout_marginTop")) : all,
                    A("layout_marginRight") != null ? Dimension(A("layout_marginRight")) : all, A("layout_marginBottom") != null ? Dimension(A("layout_marginBottom")) : all);
            }
            return p;
        }

        /// <summary>A size in pixels of the stand-in screen (240 dpi: 1dp = 1.5px); match_parent -1, wrap_content -2.</summary>
        static int Dimension(string value)
        {
            // A missing or unmatched size gives 0 here, where Android throws for a missing
            // layout_width or layout_height.
            if (string.IsNullOrEmpty(value)) return 0;
            if (value == "match_parent" || value == "fill_parent") return ViewGroup.LayoutParams.MatchParent;
            if (value == "wrap_content") return ViewGroup.LayoutParams.WrapContent;
            // Units in and mm, and references such as @dimen/x, fail the match and give 0; Android
            // resolves them.
            var m = System.Text.RegularExpressions.Regex.Match(value, @"^(-?[0-9.]+)(dp|dip|sp|px|pt)?$");
            if (!m.Success) return 0;
            float n = float.Parse(m.Groups[1].Value, System.Globalization.CultureInfo.InvariantCulture);
            float scale = m.Groups[2].Value switch { "px" => 1f, "pt" => Display.Dpi / 72f, _ => Display.Dpi / 160f };
            // 0.5 is added even to negative sizes, so at a scale of 1.5, -1dp gives -1 and 0.2dp
            // gives 0; Android rounds away from zero (-2) and keeps a nonzero size at least 1px.
            return (int)(n * scale + 0.5f);
        }

        View BuildView(XElement e)
        {
            if (e.Name.LocalName == "include")
            {
                var layout = (string)e.Attribute("layout");
                // Only the include tag's id is applied; Android also lets its layout_* attributes
                // and visibility replace those of the included layout's root.
                var included = Inflate(ResourceId("Layout", layout.Substring(layout.IndexOf('/') + 1)), null, false);
                var includeId = (string)e.Attribute(AndroidNs + "id");
                if (includeId != null) included.Id = IdOf(includeId);
                return included;
            }
            var tag = e.Name.LocalName == "view" ? (string)e.Attribute("class") ?? "View" : e.Name.LocalName;
            var view = Create(tag);
            string A(string name) => (string)e.Attribute(AndroidNs + name);
            var id = A("id");
            if (id != null) view.Id = IdOf(id);
            var visibility = A("visibility");
            if (visibility == "gone") view.Visibility = ViewStates.Gone;
            else if (visibility == "invisible") view.Visibility = ViewStates.Invisible;
            if (A("enabled") == "false") view.Enabled = false;
            if (A("focusable") == "false") view.Focusable = false;
            if (A("focusableInTouchMode") == "false") view.FocusableInTouchMode = false;
            if (A("clickable") == "false") view.Clickable = false;
            if (view is TextView tv)
            {
                var text = A("text");
                if (text != null) tv.Text = Values.Resolve(text);
                var hint = A("hint");
                if (hint != null) tv.Hint = Values.Resolve(hint);
                var maxLength = A("maxLength");
                if (maxLength != null && int.TryParse(maxLength, out var ml)) tv.MaxLength = ml;
                if (A("singleLine") == "true") tv.SetSingleLine(true);
                if (A("password") == "true") tv.TransformationMethod = Android.Text.Method.PasswordTransformationMethod.Instance;
                var inputType = A("inputType");
                if (inputType != null) tv.InputType = InputTypeOf(inputType);
                if (A("cursorVisible") == "false") tv.SetCursorVisible(false);
                if (A("selectAllOnFocus") == "true") tv.SetSelectAllOnFocus(true);
            }
            if (view is CompoundButton cb && A("checked") == "true") cb.Checked = true;
            if (view is LinearLayout ll && A("orientation") == "vertical") ll.Orientation = Orientation.Vertical;
            if (view is ProgressBar pb && int.TryParse(A("max"), out var max)) pb.Max = max;
            if (view is ViewGroup group)
                foreach (var child in e.Elements()) group.AddView(Build(child, group));
            return view;
        }

        /// <summary>The id of "@+id/x" or "@id/x" in the app's resources, or of "@android:id/x" in the platform's.</summary>
        static int IdOf(string reference)
        {
            var name = reference.Substring(reference.IndexOf('/') + 1);
            if (reference.StartsWith("@android:"))
            {
                var f = typeof(Android.Resource.Id).GetFields().FirstOrDefault(x => string.Equals(x.Name, name.Replace("_", ""), StringComparison.OrdinalIgnoreCase));
                return f == null ? -1 : (int)f.GetValue(null);
            }
            return ResourceId("Id", name);
        }

        static readonly Dictionary<string, Android.Text.InputTypes> inputTypes = new Dictionary<string, Android.Text.InputTypes>
        {
            ["none"] = Android.Text.InputTypes.Null,
            ["text"] = Android.Text.InputTypes.ClassText,
            ["textPassword"] = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationPassword,
            ["textVisiblePassword"] = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextVariationVisiblePassword,
            ["textMultiLine"] = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextFlagMultiLine,
            ["textCapCharacters"] = Android.Text.InputTypes.ClassText | Android.Text.InputTypes.TextFlagCapCharacters,
            ["number"] = Android.Text.InputTypes.ClassNumber,
            ["numberDecimal"] = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagDecimal,
            ["numberSigned"] = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagSigned,
            ["numberPassword"] = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberVariationPassword,
            ["phone"] = Android.Text.InputTypes.ClassPhone,
            ["datetime"] = Android.Text.InputTypes.ClassDatetime,
            ["date"] = Android.Text.InputTypes.ClassDatetime | Android.Text.InputTypes.DatetimeVariationDate,
            ["time"] = Android.Text.InputTypes.ClassDatetime | Android.Text.InputTypes.DatetimeVariationTime,
        };
        static Android.Text.InputTypes InputTypeOf(string value)
        {
            Android.Text.InputTypes t = 0;
            foreach (var part in value.Split('|'))
                if (inputTypes.TryGetValue(part.Trim(), out var v)) t |= v;
            return t;
        }

        View Create(string tag)
        {
            Type type = null;
            if (tag.Contains('.'))
                type = Host.AppAssembly?.GetType(tag) ?? typeof(View).Assembly.GetType(tag)
                    // nested classes, and Java-style lower-case package names
                    ?? Host.AppAssembly?.GetTypes().FirstOrDefault(t => string.Equals(t.FullName?.Replace('+', '.'), tag, StringComparison.OrdinalIgnoreCase));
            else
                type = typeof(View).Assembly.GetType("Android.Widget." + tag) ?? typeof(View).Assembly.GetType("Android.Views." + tag);
            // An unknown or abstract tag, <merge> among them, becomes an empty LinearLayout here;
            // Android throws InflateException for a class it cannot find and adds a merge's
            // children straight to the root.
            if (type == null || type.IsAbstract) return new LinearLayout(Context);
            // Android calls only the (Context, IAttributeSet) constructor, with the element's
            // attributes; here null is passed, with fallbacks to (Context) and then to a
            // constructor whose other parameters have defaults.
            var ctor = type.GetConstructor(new[] { typeof(Context), typeof(Android.Util.IAttributeSet) });
            if (ctor != null) return (View)ctor.Invoke(new object[] { Context, null });
            ctor = type.GetConstructor(new[] { typeof(Context) });
            if (ctor != null) return (View)ctor.Invoke(new object[] { Context });
            // A view of the app whose constructor takes the context and optional arguments.
            ctor = type.GetConstructors().FirstOrDefault(c =>
            {
                var ps = c.GetParameters();
                return ps.Length > 0 && ps[0].ParameterType.IsAssignableFrom(Context.GetType()) && ps.Skip(1).All(x => x.HasDefaultValue);
            }) ?? throw new InvalidOperationException("No constructor (Context) for view " + tag);
            var args = ctor.GetParameters().Select((x, i) => i == 0 ? (object)Context : x.DefaultValue).ToArray();
            return (View)ctor.Invoke(args);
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
                    // AndroidSystem.Resource first; then 006's own designer (XH_Bill_SN.Resource), whose ids and layouts
                    // have the same values and which adds drawables and colours of its own.
                    var list = new List<FieldInfo>();
                    foreach (var cls in new[] { Host.ResourceClass, Host.AppAssembly?.GetType("XH_Bill_SN.Resource") })
                    {
                        var nested = cls?.GetNestedType(kind);
                        if (nested == null) continue;
                        foreach (var f in nested.GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy))
                            if (f.FieldType == typeof(int) && !list.Any(x => x.Name == f.Name)) list.Add(f);
                    }
                    fields = list.ToArray();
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
