// Stand-in for Android.App.AlertDialog and its Builder: a dialog with a title, a message, a list (an adapter's
// rows in a ListView, as Android's) and up to three buttons. Clicking a button or a row runs its handler and
// closes the dialog, as Android does.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public partial class AlertDialog : Dialog
    {
        public AlertDialog(Context context) : base(context) { }
        protected AlertDialog(Context context, int themeResId) : base(context, themeResId) { }

        public string Message { get; private set; }
        public int IconId { get; private set; }
        /// <summary>The dialog's list (SetAdapter), null if it has none.</summary>
        public ListView ListView { get; private set; }

        /// <summary>A button of the dialog: its text and what a click does.</summary>
        public sealed class DialogButton
        {
            public DialogButtonType Which;
            public string Text;
            internal EventHandler<DialogClickEventArgs> Handler;
            internal EventHandler PlainHandler;
        }
        readonly Dictionary<DialogButtonType, DialogButton> buttons = new Dictionary<DialogButtonType, DialogButton>();
        /// <summary>The buttons in Android's order on screen: positive, negative, neutral.</summary>
        public IReadOnlyList<DialogButton> Buttons
        {
            get
            {
                var list = new List<DialogButton>();
                foreach (var which in new[] { DialogButtonType.Positive, DialogButtonType.Negative, DialogButtonType.Neutral })
                    if (buttons.TryGetValue(which, out var b) && !string.IsNullOrEmpty(b.Text)) list.Add(b);
                return list;
            }
        }

        public void SetMessage(string message) => Message = message;
        public void SetIcon(int resId) => IconId = resId;

        // The legacy SetButton (positive), SetButton2 (negative) and SetButton3 (neutral), with a click handler
        // of either kind; a lambda is taken as the DialogClickEventArgs kind.
        [OverloadResolutionPriority(1)]
        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) => Put(DialogButtonType.Positive, text, handler, null);
        public void SetButton(string text, EventHandler handler) => Put(DialogButtonType.Positive, text, null, handler);
        [OverloadResolutionPriority(1)]
        public void SetButton2(string text, EventHandler<DialogClickEventArgs> handler) => Put(DialogButtonType.Negative, text, handler, null);
        public void SetButton2(string text, EventHandler handler) => Put(DialogButtonType.Negative, text, null, handler);
        [OverloadResolutionPriority(1)]
        public void SetButton3(string text, EventHandler<DialogClickEventArgs> handler) => Put(DialogButtonType.Neutral, text, handler, null);
        public void SetButton3(string text, EventHandler handler) => Put(DialogButtonType.Neutral, text, null, handler);
        public void SetButton(string text, IDialogInterfaceOnClickListener listener) => Put(DialogButtonType.Positive, text, (s, e) => listener.OnClick(this, e.Which), null);

        internal void Put(DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler, EventHandler plain)
            => buttons[which] = new DialogButton { Which = which, Text = text, Handler = handler, PlainHandler = plain };

        /// <summary>Clicks a dialog button: its handler runs, then the dialog closes.</summary>
        public void ClickButton(DialogButtonType which)
        {
            if (!buttons.TryGetValue(which, out var b)) return;
            b.Handler?.Invoke(this, new DialogClickEventArgs((int)which));
            b.PlainHandler?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }

        /// <summary>Shows an adapter's rows as the dialog's list; a row click runs the handler and closes the dialog.</summary>
        internal void SetList(IListAdapter adapter, EventHandler<DialogClickEventArgs> handler)
        {
            ListView = new ListView(Context) { Adapter = adapter };
            ListView.ItemClick += (s, e) =>
            {
                handler?.Invoke(this, new DialogClickEventArgs(e.Position));
                Dismiss();
            };
        }

        public partial class Builder : Java.Lang.Object
        {
            readonly Context context;
            string title, message;
            int icon;
            bool cancelable = true;
            IListAdapter adapter;
            EventHandler<DialogClickEventArgs> adapterHandler;
            IDialogInterfaceOnKeyListener keyListener;
            readonly List<(DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler)> buttons = new();

            public Builder(Context context) { this.context = context; }
            /// <summary>
            /// The theme id is ignored in this stub, unlike Android, where the dialog the builder
            /// makes is styled with that theme.
            /// </summary>
            public Builder(Context context, int themeResId) { this.context = context; }
            public Context Context => context;

            public Builder SetTitle(string title) { this.title = title; return this; }
            public Builder SetTitle(int titleId) { title = context.GetString(titleId); return this; }
            public Builder SetMessage(string message) { this.message = message; return this; }
            public Builder SetMessage(int messageId) { message = context.GetString(messageId); return this; }
            public Builder SetIcon(int iconId) { icon = iconId; return this; }
            public Builder SetCancelable(bool cancelable) { this.cancelable = cancelable; return this; }
            public Builder SetOnKeyListener(IDialogInterfaceOnKeyListener listener) { keyListener = listener; return this; }

            Builder Button(DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler) { buttons.RemoveAll(b => b.which == which); buttons.Add((which, text, handler)); return this; }
            static EventHandler<DialogClickEventArgs> Listen(IDialogInterfaceOnClickListener l) => l == null ? null : (s, e) => l.OnClick((IDialogInterface)s, e.Which);
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Positive, text, handler);
            public Builder SetPositiveButton(string text, IDialogInterfaceOnClickListener listener) => Button(DialogButtonType.Positive, text, Listen(listener));
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Negative, text, handler);
            public Builder SetNegativeButton(string text, IDialogInterfaceOnClickListener listener) => Button(DialogButtonType.Negative, text, Listen(listener));
            public Builder SetAdapter(IListAdapter adapter, EventHandler<DialogClickEventArgs> handler) { this.adapter = adapter; adapterHandler = handler; return this; }

            public AlertDialog Create()
            {
                var d = new AlertDialog(context);
                d.SetTitle(title);
                d.SetMessage(message);
                d.SetIcon(icon);
                d.SetCancelable(cancelable);
                foreach (var b in buttons) d.Put(b.which, b.text, b.handler, null);
                if (adapter != null) d.SetList(adapter, adapterHandler);
                if (keyListener != null) d.SetOnKeyListener(keyListener);
                return d;
            }

            public AlertDialog Show()
            {
                var d = Create();
                d.Show();
                return d;
            }
        }
    }
}
