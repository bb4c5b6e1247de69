// Stand-in for Android.App.Dialog: a window of views over the current activity; the host lists open dialogs.
using System;
using Android.Content;
using Android.Views;

namespace Android.App
{
    public partial class Dialog : Java.Lang.Object, IDialogInterface
    {
        public Dialog(Context context) { Context = context; }
        /// <summary>
        /// The theme id is ignored in this stub, unlike Android, which styles the dialog with it.
        /// </summary>
        public Dialog(Context context, int themeResId) { Context = context; }
        protected Dialog(Context context, bool cancelable, EventHandler cancelHandler) { Context = context; Cancelable = cancelable; if (cancelHandler != null) CancelEvent += cancelHandler; }
        public Context Context { get; }
        /// <summary>The activity the dialog was made for (Android's owner activity).</summary>
        public Activity OwnerActivity { get => Context as Activity; set { } }
        Window window;
        public Window Window => window ??= new Window(Context);
        public bool IsShowing { get; private set; }
        public bool Cancelable { get; private set; } = true;
        public string Title { get; private set; }
        /// <summary>True once the dialog's peer was disposed (Dispose was called).</summary>
        public bool IsDisposed { get; private set; }

        protected override void Dispose(bool disposing)
        {
            IsDisposed = true;
            base.Dispose(disposing);
        }

        public event EventHandler DismissEvent;
        public event EventHandler CancelEvent;
        public event EventHandler<DialogKeyEventArgs> KeyPress;

        protected virtual void OnCreate(Android.OS.Bundle savedInstanceState) { }
        protected virtual void OnStart() { }
        protected virtual void OnStop() { }
        bool created;
        /// <summary>Creates the dialog's views (OnCreate) once, as Android does before the first Show.</summary>
        public void Create()
        {
            if (!created) { created = true; OnCreate(null); }
        }
        public virtual void Show()
        {
            Create();
            if (IsShowing) return;
            IsShowing = true;
            OnStart();
            Host.ShowDialog(this);
        }
        public virtual void Dismiss()
        {
            if (!IsShowing) return;
            IsShowing = false;
            Host.DismissDialog(this);
            OnStop();
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }
        public virtual void Cancel()
        {
            CancelEvent?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }
        /// <summary>
        /// Hide dismisses in this stub, unlike Android, where it only hides the window without
        /// firing the dismiss event.
        /// </summary>
        public void Hide() => Dismiss();
        public void SetCancelable(bool flag) => Cancelable = flag;
        public virtual void SetTitle(string title) => Title = title;
        public virtual void SetTitle(int titleId) => Title = Context?.GetString(titleId);
        public virtual void SetContentView(int layoutResID) => Window.SetContentView(layoutResID);
        public virtual void SetContentView(View view) => Window.SetContentView(view);
        public virtual void SetContentView(View view, ViewGroup.LayoutParams p) => Window.SetContentView(view);
        public View FindViewById(int id) { Create(); return Window.FindViewById(id); }
        public T FindViewById<T>(int id) where T : View => FindViewById(id) as T;
        public bool RequestWindowFeature(int featureId) => true;
        /// <summary>
        /// Each call adds another listener here and null clears none, unlike Android, where a new
        /// listener replaces the last.
        /// </summary>
        public void SetOnKeyListener(IDialogInterfaceOnKeyListener listener) { if (listener != null) KeyPress += (s, e) => e.Handled = listener.OnKey(this, e.KeyCode, e.Event); }
        public virtual void OnBackPressed() { if (Cancelable) Cancel(); }
        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            if (keyCode == Keycode.Back) { OnBackPressed(); return true; }
            return false;
        }
        public virtual bool OnKeyUp(Keycode keyCode, KeyEvent e) => false;
        /// <summary>A key pressed while the dialog is on top: its key listeners first, then the focused view in
        /// its window, then OnKeyDown/OnKeyUp, as Android's.</summary>
        public virtual bool DispatchKeyEvent(KeyEvent e)
        {
            if (KeyPress != null)
            {
                var args = new DialogKeyEventArgs(false, e.KeyCode, e);
                KeyPress(this, args);
                if (args.Handled) return true;
            }
            if (Activity.Find(Window.DecorView, v => v.IsFocused && v.Visibility == ViewStates.Visible) is View focused && focused.DispatchKeyEvent(e)) return true;
            return e.Action == KeyEventActions.Down ? OnKeyDown(e.KeyCode, e) : OnKeyUp(e.KeyCode, e);
        }
    }
}
