// The stand-in phone: loads the app, starts an activity as `am start` does, shows the screen as text and
// carries out a user's commands (tap, type, pick, back, key, menu, scan). The console program and the tests
// use it.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace AndroidHost
{
    public sealed class Phone
    {
        /// <summary>How long a command waits for its target to come on screen.</summary>
        public static int TargetTimeoutMillis { get; set; } = 10000;
        /// <summary>How long the host waits for the app's UI thread to answer before it reports it as not responding.</summary>
        public static int UiTimeoutMillis { get; set; } = 20000;

        int toastsSeen, crashesSeen;

        /// <summary>True when the run is over: the app killed its process, crashed, or has no activity left.</summary>
        public bool Ended => Host.Killed || Crashed || (started && NoActivityLeft());

        /// <summary>No activity, and none comes within a short while (the app's own background work may still start
        /// one, as when a start screen finishes before the next screen's start comes through).</summary>
        static bool NoActivityLeft()
        {
            var until = DateTime.UtcNow.AddMilliseconds(2000);
            while (Host.Current == null)
            {
                if (DateTime.UtcNow >= until && Host.IsIdle) return true;
                Thread.Sleep(50);
            }
            return false;
        }
        public bool Crashed { get; private set; }
        bool started;

        /// <summary>Loads the app assembly (AndroidSystem) into the stand-in host, with the SQLite library that the
        /// app imports as "libsqlite.so" resolved to the e_sqlite3 library that the SQLite package ships.</summary>
        public static Assembly LoadApp()
        {
            lock (typeof(Phone))
            {
                if (Host.AppAssembly != null) return Host.AppAssembly;
                var app = Assembly.Load("AndroidSystem");
                NativeLibrary.SetDllImportResolver(app, ResolveNative);
                Host.Load(app);
                return app;
            }
        }

        static IntPtr ResolveNative(string name, Assembly assembly, DllImportSearchPath? path)
        {
            if (name != "libsqlite.so") return IntPtr.Zero;
            if (NativeLibrary.TryLoad("e_sqlite3", typeof(Phone).Assembly, DllImportSearchPath.AssemblyDirectory | DllImportSearchPath.ApplicationDirectory, out var handle)) return handle;
            return NativeLibrary.TryLoad("e_sqlite3", typeof(Phone).Assembly, null, out handle) ? handle : IntPtr.Zero;
        }

        /// <summary>Starts an activity (null: the app's MainLauncher activity) with string extras, as
        /// `am start -n ... --es key value` does, and waits until the app is idle.</summary>
        public void Start(string activity = null, IDictionary<string, string> extras = null)
        {
            LoadApp();
            var type = activity == null ? Host.MainLauncher() : Host.ActivityType(activity);
            if (type == null) throw new ArgumentException(activity == null ? "The app has no MainLauncher activity" : "No activity class " + activity);
            Bundle bundle = null;
            if (extras != null && extras.Count > 0)
            {
                bundle = new Bundle();
                foreach (var kv in extras) bundle.PutString(kv.Key, kv.Value);
            }
            Start(type, bundle);
        }

        /// <summary>Starts an activity class with extras of any kind (for tests), and waits until the app is idle.</summary>
        public void Start(Type activity, Bundle extras)
        {
            LoadApp();
            // A new start on a phone that has run before (tests) begins from nothing, as after a reboot.
            if (Host.Stack.Count > 0 || Host.Killed || Host.Crashes.Count > 0 || Host.OpenDialogs.Count > 0 || Host.Toasts.Count > 0) Host.Reset();
            crashesSeen = 0;
            toastsSeen = 0;
            Crashed = false;
            Host.Start(activity, extras);
            started = true;
            Host.WaitIdle();
        }

        /// <summary>The current screen as text: the activity and its views, open dialogs on top, new toasts, and a
        /// crash or the end of the process if that happened.</summary>
        public string Screen()
        {
            var sb = new StringBuilder();
            // Between two screens there may be no activity for a moment: wait a little for the next one.
            bool none = started && Host.Current == null && NoActivityLeft();
            List<string> toasts = null;
            // Read on the UI thread, where the app shows its dialogs and toasts.
            var screen = new StringBuilder();
            if (!Looper.MainLooper.TryInvoke(() =>
            {
                Print(screen);
                toasts = Host.Toasts.Skip(toastsSeen).ToList();
            }, UiTimeoutMillis))
                return "the app is not responding (its UI thread is busy)" + System.Environment.NewLine;
            sb.Append(screen);
            toastsSeen += toasts.Count;
            foreach (var t in toasts) sb.Append("toast: ").AppendLine(Quote(t));
            CheckCrashes(sb);
            if (Host.Killed) sb.AppendLine("process killed");
            else if (none && Host.Current == null) sb.AppendLine("no activity left");
            return sb.ToString();
        }

        void CheckCrashes(StringBuilder sb)
        {
            List<Exception> crashes = null;
            if (!Looper.MainLooper.TryInvoke(() => crashes = Host.Crashes.Skip(crashesSeen).ToList(), UiTimeoutMillis)) return;
            crashesSeen += crashes.Count;
            foreach (var e in crashes)
            {
                Crashed = true;
                var inner = e;
                while ((inner is TargetInvocationException || inner is AggregateException) && inner.InnerException != null) inner = inner.InnerException;
                sb.Append("CRASH: ").Append(inner.GetType().FullName).Append(": ").AppendLine(inner.Message);
                foreach (var line in (inner.StackTrace ?? "").Split('\n').Take(8)) sb.Append("    ").AppendLine(line.Trim());
            }
        }

        void Print(StringBuilder sb)
        {
            var activity = Host.Current;
            if (activity != null)
            {
                var type = activity.GetType();
                sb.Append("== ").Append(type.FullName);
                if (!string.IsNullOrEmpty(activity.Title)) sb.Append(' ').Append(Quote(activity.Title));
                sb.AppendLine();
                // Views are laid out here (lists build their rows from their adapters); an app exception thrown while
                // laying out crashes the app, as on Android.
                try { PrintViews(sb, activity.Window.DecorView, "  "); } catch (Exception e) { Host.Crashes.Add(e); }
                if (Host.OptionsMenuOf == activity) sb.Append("== ").AppendLine(MenuLine(BuildMenu(activity)));
            }
            foreach (var d in Host.OpenDialogs)
            {
                sb.Append("== dialog");
                if (!string.IsNullOrEmpty(d.Title)) sb.Append(' ').Append(Quote(d.Title));
                sb.AppendLine();
                if (d is AlertDialog a)
                {
                    if (!string.IsNullOrEmpty(a.Message)) sb.Append("  message: ").AppendLine(Quote(a.Message));
                    if (d is ProgressDialog p && !p.Indeterminate && p.Progress > 0) sb.Append("  progress: ").Append(p.Progress).Append('/').Append(p.Max).AppendLine();
                    PrintViews(sb, a.ListView, "  ");
                    var buttons = a.Buttons;
                    if (buttons.Count > 0) sb.Append("  buttons: ").AppendLine(string.Join(" ", buttons.Select(b => "[" + b.Text + "]")));
                }
                PrintViews(sb, d.Window.DecorView, "  ");
            }
        }

        static readonly Dictionary<int, string> idNames = new Dictionary<int, string>();
        /// <summary>A view id's name in the app's Resource.Id ("" for none).</summary>
        public static string IdName(int id)
        {
            if (id == -1 || id == 0) return "";
            lock (idNames)
            {
                if (!idNames.TryGetValue(id, out var name))
                    idNames[id] = name = LayoutInflater.ResourceName("Id", id) ?? PlatformIdName(id) ?? id.ToString(CultureInfo.InvariantCulture);
                return name;
            }
        }

        /// <summary>An id of Android's own (Android.Resource.Id), as "android:name".</summary>
        static string PlatformIdName(int id)
        {
            var field = typeof(Android.Resource.Id).GetFields(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(f => f.FieldType == typeof(int) && (int)f.GetValue(null) == id);
            return field == null ? null : "android:" + field.Name;
        }

        static void PrintViews(StringBuilder sb, View view, string indent)
        {
            if (view == null || view.Visibility == ViewStates.Gone) return;
            string id = IdName(view.Id);
            bool rows = view is AdapterView;
            if (id != "" || view is TextView || view is ImageView || view is ProgressBar || rows)
            {
                if (!(view is ViewGroup) || id != "" || rows)
                    sb.Append(indent).AppendLine(Describe(view, id));
            }
            if (!(view is ViewGroup g)) return;
            if (rows)
            {
                for (int i = 0; i < g.ChildCount; i++)
                {
                    var row = g.GetChildAt(i);
                    if (row == null || row.Visibility == ViewStates.Gone) continue;
                    var texts = new List<string>();
                    RowTexts(row, texts);
                    sb.Append(indent).Append("  row ").Append(i).Append(": ").AppendLine(string.Join(" | ", texts).Replace("\r", "").Replace("\n", "\\n"));
                }
                return;
            }
            for (int i = 0; i < g.ChildCount; i++) PrintViews(sb, g.GetChildAt(i), indent);
        }

        static string Describe(View view, string id)
        {
            var sb = new StringBuilder();
            if (id != "") sb.Append('#').Append(id).Append(' ');
            sb.Append(view.GetType().Name);
            if (view is TextView tv)
            {
                if (!string.IsNullOrEmpty(tv.Text) || view is EditText) sb.Append(' ').Append(Quote(tv.DisplayText));
                if (string.IsNullOrEmpty(tv.Text) && !string.IsNullOrEmpty(tv.Hint)) sb.Append(" hint=").Append(Quote(tv.Hint));
            }
            if (view is ProgressBar pb) sb.Append(' ').Append(pb.Progress).Append('/').Append(pb.Max);
            if (view is AdapterView av) sb.Append(" (").Append(av.Count).Append(" rows)");
            if (view is CompoundButton cb && cb.Checked) sb.Append(" [checked]");
            if (!view.Enabled) sb.Append(" [disabled]");
            if (view.Visibility == ViewStates.Invisible) sb.Append(" [invisible]");
            if (view.IsFocused) sb.Append(" [focused]");
            return sb.ToString();
        }

        static void RowTexts(View view, List<string> texts)
        {
            if (view == null || view.Visibility == ViewStates.Gone) return;
            if (view is CompoundButton cb) texts.Add((cb.Checked ? "[x] " : "[ ] ") + cb.Text);
            else if (view is TextView tv && !string.IsNullOrEmpty(tv.Text)) texts.Add(tv.DisplayText);
            if (view is ViewGroup g)
                for (int i = 0; i < g.ChildCount; i++) RowTexts(g.GetChildAt(i), texts);
        }

        static string Quote(string s) => "\"" + (s ?? "").Replace("\r", "").Replace("\n", "\\n") + "\"";

        // ---- commands ----

        /// <summary>Carries out one command line and returns what the phone shows afterwards (a message first if
        /// the command failed). Commands: tap, type, pick, back, key, menu, scan, screen, wait.</summary>
        public string Do(string line)
        {
            line = (line ?? "").Trim();
            if (line.Length == 0 || line.StartsWith("#")) return "";
            int sp = line.IndexOf(' ');
            string cmd = sp < 0 ? line : line.Substring(0, sp);
            string arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
            string message;
            try
            {
                message = cmd.ToLowerInvariant() switch
                {
                    "tap" => Tap(arg),
                    "type" => Type(arg),
                    "pick" => Pick(arg),
                    "back" => Key(Keycode.Back),
                    "key" => Enum.TryParse<Keycode>(arg, true, out var k) ? Key(k) : "unknown key: " + arg,
                    "menu" => Menu(arg),
                    "scan" => Scan(arg),
                    "screen" => null,
                    "wait" => Wait(arg),
                    _ => "unknown command: " + cmd,
                };
            }
            catch (AggregateException e) when (e.InnerException != null)
            {
                message = "error: " + e.InnerException.Message;
            }
            Host.WaitIdle();
            var screen = Screen();
            return message == null ? screen : message + System.Environment.NewLine + screen;
        }

        /// <summary>Reads commands until the end of the input or the end of the run, writing the screen after the
        /// start and after each command.</summary>
        public void Run(TextReader input, TextWriter output)
        {
            output.Write(Screen());
            output.Flush();
            string line;
            while (!Ended && (line = input.ReadLine()) != null)
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                output.WriteLine("> " + line.Trim());
                output.Write(Do(line));
                output.Flush();
            }
        }

        static string Wait(string arg)
        {
            if (!int.TryParse(arg, NumberStyles.Integer, CultureInfo.InvariantCulture, out int ms)) return "wait needs milliseconds";
            Thread.Sleep(ms);
            return null;
        }

        /// <summary>Runs a user action on the UI thread, as a touch or key is delivered there; an exception the app
        /// does not catch crashes it, as on Android.</summary>
        static void Act(Action action) => Host.RunOnUiThread(action);

        /// <summary>Looks for a target on the screen until it is there (up to TargetTimeoutMillis).</summary>
        static T WaitFor<T>(Func<T> find) where T : class
        {
            var until = DateTime.UtcNow.AddMilliseconds(TargetTimeoutMillis);
            while (true)
            {
                T found = null;
                if (!Looper.MainLooper.TryInvoke(() => found = find(), UiTimeoutMillis)) return null;
                if (found != null || DateTime.UtcNow >= until) return found;
                Host.WaitIdle(100, 1000);
                Thread.Sleep(100);
            }
        }

        static Dialog TopDialog() => Host.OpenDialogs.LastOrDefault();

        /// <summary>The views the user can reach now: the top dialog's if one is open (dialogs are modal), else the
        /// current activity's.</summary>
        static IEnumerable<View> Roots()
        {
            var d = TopDialog();
            if (d != null)
            {
                if (d is AlertDialog a && a.ListView != null) yield return a.ListView;
                if (d.Window.DecorView != null) yield return d.Window.DecorView;
                yield break;
            }
            if (Host.Current?.Window.DecorView is View root) yield return root;
        }

        static IEnumerable<View> All(View v)
        {
            if (v == null || v.Visibility != ViewStates.Visible) yield break;
            yield return v;
            if (v is ViewGroup g)
                for (int i = 0; i < g.ChildCount; i++)
                    foreach (var c in All(g.GetChildAt(i))) yield return c;
        }

        static View FindView(string target, Func<View, bool> filter = null)
        {
            var views = Roots().SelectMany(All).Where(v => filter == null || filter(v)).ToList();
            return views.FirstOrDefault(v => IdName(v.Id) == target)
                ?? views.FirstOrDefault(v => v is TextView t && t.Text?.Trim() == target)
                ?? views.FirstOrDefault(v => v is TextView t && string.IsNullOrEmpty(t.Text) && t.Hint?.Trim() == target);
        }

        string Tap(string target)
        {
            if (target == "") return "tap needs a target";
            // An open options menu takes the tap: an item of it is picked, anything else closes it.
            if (Host.OptionsMenuOf is Activity owner && owner == Host.Current)
            {
                HostMenu menu = null;
                if (!Looper.MainLooper.TryInvoke(() => menu = BuildMenu(owner), UiTimeoutMillis)) return "the app is not responding (its UI thread is busy)";
                if (MenuItem(menu, target) != null) return PickMenuItem(owner, menu, target);
                Act(() => owner.CloseOptionsMenu());
            }
            object hit = WaitFor<object>(() =>
            {
                if (TopDialog() is AlertDialog a)
                {
                    var b = a.Buttons.FirstOrDefault(x => x.Text?.Trim() == target);
                    if (b != null) return b;
                }
                return FindView(target);
            });
            switch (hit)
            {
                case null: return "not on screen: " + target;
                case AlertDialog.DialogButton b:
                    var dialog = (AlertDialog)TopDialog();
                    Act(() => dialog.ClickButton(b.Which));
                    return null;
                case View v:
                    if (!v.Enabled) return "disabled: " + target;
                    Act(() =>
                    {
                        // A tap that the view does not take (a label; a button takes it) goes to the nearest parent that
                        // does: a tab's indicator around its title, or a list, where it is the row's item click.
                        if (v.PerformTap() || v is Button) return;
                        for (View child = v; child?.Parent is View parent; child = parent)
                        {
                            if (parent is AdapterView list)
                            {
                                int position = list.IndexOfChild(child);
                                if (position >= 0) list.PerformItemClick(position);
                                return;
                            }
                            if (parent.PerformTap()) return;
                        }
                    });
                    return null;
            }
            return null;
        }

        /// <summary>Gives a view the focus (the view that had it in the same window loses it).</summary>
        static void Focus(View v) => v.RequestFocus();

        string Type(string arg)
        {
            int sp = arg.IndexOf(' ');
            if (sp < 0) return "type needs a field and a text";
            string target = arg.Substring(0, sp), text = arg.Substring(sp + 1);
            var view = WaitFor(() => FindView(target, v => v is EditText) ?? FindView(target, v => v is TextView));
            if (view == null) return "not on screen: " + target;
            if (!view.Enabled) return "disabled: " + target;
            Act(() =>
            {
                Focus(view);
                ((TextView)view).Text = text;
            });
            return null;
        }

        string Pick(string arg)
        {
            var parts = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A list in the top dialog: `pick <row>`.
            if (parts.Length == 1 && int.TryParse(parts[0], out int item))
            {
                // The dialog's own list, or else the first list in its content (the app's dialogs build their own).
                var dialogList = WaitFor(() => (TopDialog() is AlertDialog d && d.ListView != null ? d.ListView : FirstList(TopDialog()?.Window.DecorView)) is AdapterView l && item < l.Count ? l : null);
                if (dialogList == null) return "no list in a dialog with row " + item;
                Act(() => dialogList.PerformItemClick(item));
                return null;
            }
            if (parts.Length != 2 || !int.TryParse(parts[1], out int row)) return "pick needs a list and a row number";
            var list = WaitFor(() => FindView(parts[0], v => v is AdapterView) is AdapterView av && av.Count > row ? av : null);
            if (list == null) return "no list " + parts[0] + " with row " + row;
            if (!list.Enabled) return "disabled: " + parts[0];
            Act(() =>
            {
                if (list is AbsSpinner) list.SetSelection(row);
                else list.PerformItemClick(row);
            });
            return null;
        }

        static AdapterView FirstList(View view)
        {
            if (view == null || view.Visibility == ViewStates.Gone) return null;
            if (view is AdapterView av) return av;
            if (view is ViewGroup g)
                for (int i = 0; i < g.ChildCount; i++)
                    if (FirstList(g.GetChildAt(i)) is AdapterView found) return found;
            return null;
        }

        static string Key(Keycode code)
        {
            Act(() => Press(code));
            return null;
        }

        /// <summary>A key pressed and released: to the top dialog if one is open, else to the current activity
        /// (which hands it to the focused view first).</summary>
        static void Press(Keycode code)
        {
            var down = new KeyEvent(KeyEventActions.Down, code);
            var up = new KeyEvent(KeyEventActions.Up, code);
            if (TopDialog() is Dialog d) { d.DispatchKeyEvent(down); d.DispatchKeyEvent(up); return; }
            var a = Host.Current;
            if (a == null) return;
            if (Host.OptionsMenuOf == a && code == Keycode.Back) { a.CloseOptionsMenu(); return; }
            a.DispatchKeyEvent(down);
            if (!a.IsFinishing) a.DispatchKeyEvent(up);
        }

        /// <summary>The activity's options menu as Android builds it (OnCreateOptionsMenu, OnPrepareOptionsMenu);
        /// null if it shows none. Call on the UI thread.</summary>
        static HostMenu BuildMenu(Activity activity)
        {
            var m = new HostMenu();
            return activity.OnCreateOptionsMenu(m) && activity.OnPrepareOptionsMenu(m) ? m : null;
        }

        static string MenuLine(HostMenu menu)
        {
            var items = menu?.Items.Where(i => i.IsVisible).ToList() ?? new List<HostMenuItem>();
            return items.Count == 0 ? "menu: (none)" : "menu: " + string.Join(" ", items.Select(i => "[" + i.TitleFormatted + "]" + (i.IsEnabled ? "" : "(disabled)") + (i.HasSubMenu ? "(" + string.Join(" ", ((HostMenu)i.SubMenu).Items.Where(x => x.IsVisible).Select(x => "[" + x.TitleFormatted + "]")) + ")" : "")));
        }

        /// <summary>A visible item of the menu by its title, a sub-menu's item included (Android shows the sub-menu
        /// when its item is picked).</summary>
        static HostMenuItem MenuItem(HostMenu menu, string title)
        {
            var items = menu?.Items.Where(i => i.IsVisible).ToList() ?? new List<HostMenuItem>();
            var all = items.Concat(items.Where(i => i.HasSubMenu).SelectMany(i => ((HostMenu)i.SubMenu).Items.Where(x => x.IsVisible)));
            return all.FirstOrDefault(i => i.TitleFormatted?.Trim() == title);
        }

        /// <summary>`menu` opens the options menu, as the Menu key does; `menu <title>` picks an item of it.</summary>
        string Menu(string title)
        {
            var activity = Host.Current;
            if (activity == null) return "no activity";
            HostMenu menu = null;
            if (!Looper.MainLooper.TryInvoke(() =>
            {
                menu = BuildMenu(activity);
                if (title == "" && menu != null) activity.OpenOptionsMenu();
            }, UiTimeoutMillis))
                return "the app is not responding (its UI thread is busy)";
            if (title == "") return menu == null ? "menu: (none)" : null;
            return PickMenuItem(activity, menu, title);
        }

        static string PickMenuItem(Activity activity, HostMenu menu, string title)
        {
            var item = MenuItem(menu, title);
            if (item == null) return "no menu item: " + title;
            if (!item.IsEnabled) return "disabled: " + title;
            Act(() =>
            {
                activity.CloseOptionsMenu();
                activity.OnMenuItemSelected(0, item);
            });
            return null;
        }

        /// <summary>A barcode scanner in keyboard mode: the code is typed into the focused field, then Enter.</summary>
        string Scan(string code)
        {
            if (code == "") return "scan needs a code";
            var field = WaitFor(() =>
                Roots().SelectMany(All).FirstOrDefault(v => v is EditText && v.IsFocused && v.Enabled)
                ?? Roots().SelectMany(All).FirstOrDefault(v => v is EditText && v.Enabled));
            if (field == null) return "no field to scan into";
            Act(() =>
            {
                Focus(field);
                var t = (EditText)field;
                t.Text = (t.Text ?? "") + code;
                Press(Keycode.Enter);
            });
            return null;
        }
    }
}
