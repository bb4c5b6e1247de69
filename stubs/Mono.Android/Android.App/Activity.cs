// Stand-in for Android.App.Activity: the lifecycle, the content view and the activity stack, run by Host.
using System;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed partial class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public string Icon { get; set; }
        public string Name { get; set; }
        public Android.Content.PM.ScreenOrientation ScreenOrientation { get; set; }
        public Android.Content.PM.LaunchMode LaunchMode { get; set; }
        public bool NoHistory { get; set; }
    }

    public enum Result { Canceled = 0, Ok = -1, FirstUser = 1 }

    public partial class Activity : ContextThemeWrapper
    {
        public Activity() { }

        public Intent Intent { get; set; }
        public bool IsFinishing { get; internal set; }
        public bool IsDestroyed { get; internal set; }
        public virtual string Title { get; set; }
        public string TitleFormatted { get => Title; set => Title = value; }
        public Android.Content.PM.ScreenOrientation RequestedOrientation { get; set; }
        /// <summary>The app's [Application] object, which the host makes and keeps as the application context; an app
        /// without one has no Application object (null).</summary>
        public Application Application => Host.ApplicationContext as Application;
        internal int RequestCode = -1;
        internal Activity Caller;
        internal Result ResultCode = Result.Canceled;
        internal Intent ResultData;

        Window window;
        public virtual Window Window => window ??= new Window(this);
        public View ContentView => Window.DecorView;
        public virtual LayoutInflater LayoutInflater => LayoutInflater.From(this);
        public IWindowManager WindowManager => Host.WindowManager;
        public Activity Parent => null;

        protected virtual void OnCreate(Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnRestart() { }
        protected virtual void OnResume() { }
        protected virtual void OnPause() { }
        protected virtual void OnStop() { }
        protected virtual void OnDestroy() { }
        protected virtual void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) { }
        protected virtual void OnNewIntent(Intent intent) { }
        protected virtual void OnSaveInstanceState(Bundle outState) { }
        public virtual void OnBackPressed() => Finish();
        /// <summary>
        /// This stub calls OnBackPressed on Back at key down; Android's default only starts
        /// tracking at key down and calls OnBackPressed at key up, which here just returns false.
        /// </summary>
        public virtual bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back) { OnBackPressed(); return true; }
            return false;
        }
        public virtual bool OnKeyUp([GeneratedEnum] Keycode keyCode, KeyEvent e) => false;
        /// <summary>A key goes first to the focused view (its key listeners), then to the activity's OnKeyDown/OnKeyUp.</summary>
        public virtual bool DispatchKeyEvent(KeyEvent e)
        {
            if (CurrentFocus is View focused && focused.DispatchKeyEvent(e)) return true;
            return e.Action == KeyEventActions.Down ? OnKeyDown(e.KeyCode, e) : OnKeyUp(e.KeyCode, e);
        }
        public virtual bool OnCreateOptionsMenu(IMenu menu) => true;
        public virtual bool OnPrepareOptionsMenu(IMenu menu) => true;
        public virtual bool OnOptionsItemSelected(IMenuItem item) => false;
        public virtual bool OnMenuItemSelected(int featureId, IMenuItem item) => OnOptionsItemSelected(item);
        public virtual void OnWindowFocusChanged(bool hasFocus) { }
        public virtual bool OnTouchEvent(MotionEvent e) => false;
        public virtual MenuInflater MenuInflater => new MenuInflater(this);

        internal bool Resumed, Stopped;
        internal void PerformCreate(Bundle b) => OnCreate(b);
        internal void PerformStart() => OnStart();
        internal void PerformRestart() { if (Stopped) { Stopped = false; OnRestart(); } }
        internal void PerformResume() { if (Resumed) return; Resumed = true; OnResume(); }
        internal void PerformPause() { if (!Resumed) return; Resumed = false; OnPause(); }
        internal void PerformStop() { if (Stopped) return; Stopped = true; OnStop(); }
        internal void PerformDestroy() => OnDestroy();
        internal void PerformNewIntent(Intent intent) => OnNewIntent(intent);
        internal void PerformActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);

        /// <summary>The view that has the focus in the activity's window (null if none).</summary>
        public View CurrentFocus => Find(Window.DecorView, v => v.IsFocused && v.Visibility == ViewStates.Visible);

        internal static View Find(View root, Func<View, bool> match)
        {
            if (root == null || root.Visibility == ViewStates.Gone) return null;
            if (match(root)) return root;
            if (root is ViewGroup g)
                for (int i = 0; i < g.ChildCount; i++)
                    if (Find(g.GetChildAt(i), match) is View found) return found;
            return null;
        }

        /// <summary>Android gives the focus to the first field that takes it when an activity comes up.</summary>
        internal void FocusFirstField()
        {
            if (CurrentFocus != null) return;
            var field = Find(Window.DecorView, v => v is Android.Widget.EditText && v.Enabled && v.Focusable && v.Visibility == ViewStates.Visible);
            field?.RequestFocus();
        }

        // The layout goes into the window's content frame, so its root gets the frame's layout parameters, as Android's.
        public virtual void SetContentView(int layoutResID) => Window.SetContentView(LayoutInflater.Inflate(layoutResID, new Android.Widget.FrameLayout(this), false));
        public virtual void SetContentView(View view) => Window.SetContentView(view);
        /// <summary>
        /// The layout parameters are ignored in this stub, whereas Android applies them to the
        /// view.
        /// </summary>
        public virtual void SetContentView(View view, ViewGroup.LayoutParams p) => Window.SetContentView(view);
        public virtual View FindViewById(int id) => Window.DecorView?.FindViewById(id);
        public T FindViewById<T>(int id) where T : View => FindViewById(id) as T;
        /// <summary>
        /// This stub always returns true and applies no feature; Android turns the requested window
        /// feature on and returns whether it is supported.
        /// </summary>
        public bool RequestWindowFeature(WindowFeatures feature) => true;
        public void SetTitle(int resId) => Title = GetString(resId);

        /// <summary>Runs the action now when called on the UI thread, else posts it there, as Android's.</summary>
        public void RunOnUiThread(Action action)
        {
            if (Looper.MainLooper.IsCurrentThread) action(); else Host.RunOnUiThread(action);
        }
        public void RunOnUiThread(Java.Lang.IRunnable action) => RunOnUiThread(action.Run);

        public virtual void StartActivityForResult(Intent intent, int requestCode) => Host.StartActivity(this, intent, requestCode);
        public virtual void StartActivityForResult(Type type, int requestCode) => StartActivityForResult(new Intent(this, type), requestCode);
        public void SetResult(Result resultCode) { ResultCode = resultCode; ResultData = null; }
        public void SetResult(Result resultCode, Intent data) { ResultCode = resultCode; ResultData = data; }
        public virtual void Finish() => Host.Finish(this);
        /// <summary>
        /// Does nothing in this stub; Android uses these animations for the next activity
        /// transition.
        /// </summary>
        public void OverridePendingTransition(int enterAnim, int exitAnim) { }
        /// <summary>
        /// Does nothing in this stub; Android creates the dialog through OnCreateDialog and shows
        /// it.
        /// </summary>
        public void ShowDialog(int id) { }
        /// <summary>
        /// Does nothing in this stub; Android shows or hides the title bar's indeterminate progress
        /// indicator.
        /// </summary>
        public void SetProgressBarIndeterminateVisibility(bool visible) { }
        /// <summary>Shows the options menu (as the Menu key does); the host lists it and picks from it.</summary>
        public void OpenOptionsMenu() => Host.OptionsMenuOf = this;
        public void CloseOptionsMenu() { if (Host.OptionsMenuOf == this) Host.OptionsMenuOf = null; }
    }

}

namespace Android.Views
{
    public partial class ContextThemeWrapper : Android.Content.ContextWrapper
    {
        public ContextThemeWrapper() { }
        public ContextThemeWrapper(Android.Content.Context baseContext, int themeResId) : base(baseContext) { }
    }
}
