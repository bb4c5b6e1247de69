// Stand-in for Android.App.AlertDialog and its Builder: a dialog with a title, a message, a list of items, a view
// and up to three buttons. Clicking a button runs its handler and closes the dialog, as Android does.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Content;
using Android.Views;

namespace Android.App
{
    public partial class AlertDialog : Dialog
    {
        public AlertDialog(Context context) : base(context) { }
        protected AlertDialog(Context context, int themeResId) : base(context, themeResId) { }
        protected AlertDialog(Context context, bool cancelable, EventHandler cancelHandler) : base(context, cancelable, cancelHandler) { }

        public string Message { get; private set; }
        public int IconId { get; private set; }
        /// <summary>The view set with SetView (shown under the message).</summary>
        public View CustomView { get; private set; }

        /// <summary>A button of the dialog: its text and what a click does.</summary>
        public sealed class DialogButton
        {
            public DialogButtonType Which;
            public string Text;
            internal EventHandler<DialogClickEventArgs> Handler;
            internal EventHandler PlainHandler;
            internal Android.Widget.Button View;
        }
        readonly SortedDictionary<int, DialogButton> buttons = new SortedDictionary<int, DialogButton>();
        /// <summary>The buttons in Android's order on screen: positive, negative, neutral.</summary>
        public IReadOnlyList<DialogButton> Buttons
        {
            get
            {
                var list = new List<DialogButton>();
                foreach (var which in new[] { DialogButtonType.Positive, DialogButtonType.Negative, DialogButtonType.Neutral })
                    if (buttons.TryGetValue((int)which, out var b) && !string.IsNullOrEmpty(b.Text)) list.Add(b);
                return list;
            }
        }

        /// <summary>The list shown in the dialog (SetItems, SetSingleChoiceItems, SetMultiChoiceItems).</summary>
        public IList<string> Items { get; internal set; }
        public ChoiceMode ItemChoice { get; internal set; }
        public int CheckedItem { get; internal set; } = -1;
        public bool[] CheckedItems { get; internal set; }
        internal EventHandler<DialogClickEventArgs> ItemHandler;
        internal EventHandler<DialogMultiChoiceClickEventArgs> MultiChoiceHandler;
        public enum ChoiceMode { None, Single, Multiple }

        public void SetMessage(string message) => Message = message;
        public void SetIcon(int resId) => IconId = resId;
        public void SetView(View view) => CustomView = view;
        public void SetView(View view, int left, int top, int right, int bottom) => CustomView = view;

        [OverloadResolutionPriority(1)]
        public void SetButton(int whichButton, string text, EventHandler<DialogClickEventArgs> handler) => Put((DialogButtonType)whichButton, text, handler, null);
        [OverloadResolutionPriority(1)]
        public void SetButton(DialogButtonType whichButton, string text, EventHandler<DialogClickEventArgs> handler) => Put(whichButton, text, handler, null);
        public void SetButton(int whichButton, string text, IDialogInterfaceOnClickListener listener) => Put((DialogButtonType)whichButton, text, Listen(listener), null);
        [OverloadResolutionPriority(1)]
        public void SetButton(string text, EventHandler<DialogClickEventArgs> handler) => Put(DialogButtonType.Positive, text, handler, null);
        public void SetButton(string text, EventHandler handler) => Put(DialogButtonType.Positive, text, null, handler);
        [OverloadResolutionPriority(1)]
        public void SetButton2(string text, EventHandler<DialogClickEventArgs> handler) => Put(DialogButtonType.Negative, text, handler, null);
        public void SetButton2(string text, EventHandler handler) => Put(DialogButtonType.Negative, text, null, handler);
        [OverloadResolutionPriority(1)]
        public void SetButton3(string text, EventHandler<DialogClickEventArgs> handler) => Put(DialogButtonType.Neutral, text, handler, null);
        public void SetButton3(string text, EventHandler handler) => Put(DialogButtonType.Neutral, text, null, handler);

        internal void Put(DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler, EventHandler plain)
            => buttons[(int)which] = new DialogButton { Which = which, Text = text, Handler = handler, PlainHandler = plain };

        internal EventHandler<DialogClickEventArgs> Listen(IDialogInterfaceOnClickListener listener)
            => listener == null ? null : (s, e) => listener.OnClick(this, e.Which);

        /// <summary>Android's button view for a button of the dialog; a click on it clicks the dialog button.</summary>
        public Android.Widget.Button GetButton(int whichButton)
        {
            if (!buttons.TryGetValue(whichButton, out var b)) return null;
            b.View ??= MakeButton(b);
            return b.View;
        }
        Android.Widget.Button MakeButton(DialogButton b)
        {
            var view = new Android.Widget.Button(Context) { Text = b.Text };
            view.Click += (s, e) => ClickButton(b.Which);
            return view;
        }

        /// <summary>Clicks a dialog button: its handler runs, then the dialog closes.</summary>
        public void ClickButton(DialogButtonType which)
        {
            if (!buttons.TryGetValue((int)which, out var b)) return;
            if (b.View != null && !b.View.Enabled) return;
            b.Handler?.Invoke(this, new DialogClickEventArgs((int)which));
            b.PlainHandler?.Invoke(this, EventArgs.Empty);
            Dismiss();
        }

        /// <summary>Clicks a row of the dialog's list, as Android does: a plain list closes the dialog, a single
        /// choice list checks the row, a multi choice list toggles it.</summary>
        public void ClickItem(int index)
        {
            if (Items == null || index < 0 || index >= Items.Count) return;
            switch (ItemChoice)
            {
                case ChoiceMode.Multiple:
                    CheckedItems[index] = !CheckedItems[index];
                    MultiChoiceHandler?.Invoke(this, new DialogMultiChoiceClickEventArgs(index, CheckedItems[index]));
                    break;
                case ChoiceMode.Single:
                    CheckedItem = index;
                    ItemHandler?.Invoke(this, new DialogClickEventArgs(index));
                    break;
                default:
                    ItemHandler?.Invoke(this, new DialogClickEventArgs(index));
                    Dismiss();
                    break;
            }
        }

        public partial class Builder : Java.Lang.Object
        {
            readonly Context context;
            string title, message;
            int icon;
            View view;
            bool cancelable = true;
            IList<string> items;
            ChoiceMode choice;
            int checkedItem = -1;
            bool[] checkedItems;
            EventHandler<DialogClickEventArgs> itemHandler;
            EventHandler<DialogMultiChoiceClickEventArgs> multiHandler;
            EventHandler cancelHandler, dismissHandler;
            EventHandler<DialogKeyEventArgs> keyHandler;
            readonly List<(DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler)> buttons = new();

            public Builder(Context context) { this.context = context; }
            public Builder(Context context, int themeResId) { this.context = context; }
            public Context Context => context;

            public Builder SetTitle(string title) { this.title = title; return this; }
            public Builder SetTitle(int titleId) { title = context.GetString(titleId); return this; }
            public Builder SetMessage(string message) { this.message = message; return this; }
            public Builder SetMessage(int messageId) { message = context.GetString(messageId); return this; }
            public Builder SetIcon(int iconId) { icon = iconId; return this; }
            public Builder SetView(View view) { this.view = view; return this; }
            public Builder SetView(int layoutResId) { view = LayoutInflater.From(context).Inflate(layoutResId, null); return this; }
            public Builder SetCancelable(bool cancelable) { this.cancelable = cancelable; return this; }

            Builder Button(DialogButtonType which, string text, EventHandler<DialogClickEventArgs> handler) { buttons.RemoveAll(b => b.which == which); buttons.Add((which, text, handler)); return this; }
            static EventHandler<DialogClickEventArgs> Listen(IDialogInterfaceOnClickListener l) => l == null ? null : (s, e) => l.OnClick((IDialogInterface)s, e.Which);
            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Positive, text, handler);
            public Builder SetPositiveButton(int textId, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Positive, context.GetString(textId), handler);
            public Builder SetPositiveButton(string text, IDialogInterfaceOnClickListener listener) => Button(DialogButtonType.Positive, text, Listen(listener));
            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Negative, text, handler);
            public Builder SetNegativeButton(int textId, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Negative, context.GetString(textId), handler);
            public Builder SetNegativeButton(string text, IDialogInterfaceOnClickListener listener) => Button(DialogButtonType.Negative, text, Listen(listener));
            public Builder SetNeutralButton(string text, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Neutral, text, handler);
            public Builder SetNeutralButton(int textId, EventHandler<DialogClickEventArgs> handler) => Button(DialogButtonType.Neutral, context.GetString(textId), handler);
            public Builder SetNeutralButton(string text, IDialogInterfaceOnClickListener listener) => Button(DialogButtonType.Neutral, text, Listen(listener));

            public Builder SetItems(string[] items, EventHandler<DialogClickEventArgs> handler) { this.items = items; choice = ChoiceMode.None; itemHandler = handler; return this; }
            public Builder SetItems(IList<string> items, EventHandler<DialogClickEventArgs> handler) { this.items = items; choice = ChoiceMode.None; itemHandler = handler; return this; }
            public Builder SetSingleChoiceItems(string[] items, int checkedItem, EventHandler<DialogClickEventArgs> handler) { this.items = items; choice = ChoiceMode.Single; this.checkedItem = checkedItem; itemHandler = handler; return this; }
            public Builder SetMultiChoiceItems(string[] items, bool[] checkedItems, EventHandler<DialogMultiChoiceClickEventArgs> handler) { this.items = items; choice = ChoiceMode.Multiple; this.checkedItems = checkedItems ?? new bool[items.Length]; multiHandler = handler; return this; }

            public Builder SetOnCancelListener(IDialogInterfaceOnCancelListener listener) { cancelHandler = (s, e) => listener?.OnCancel((IDialogInterface)s); return this; }
            public Builder SetOnDismissListener(IDialogInterfaceOnDismissListener listener) { dismissHandler = (s, e) => listener?.OnDismiss((IDialogInterface)s); return this; }
            public Builder SetOnKeyListener(IDialogInterfaceOnKeyListener listener) { keyHandler = (s, e) => e.Handled = listener != null && listener.OnKey((IDialogInterface)s, e.KeyCode, e.Event); return this; }

            public AlertDialog Create()
            {
                var d = new AlertDialog(context);
                d.SetTitle(title);
                d.SetMessage(message);
                d.SetIcon(icon);
                d.SetView(view);
                d.SetCancelable(cancelable);
                foreach (var b in buttons) d.Put(b.which, b.text, b.handler, null);
                if (items != null)
                {
                    d.Items = items; d.ItemChoice = choice; d.CheckedItem = checkedItem; d.CheckedItems = checkedItems;
                    d.ItemHandler = itemHandler; d.MultiChoiceHandler = multiHandler;
                }
                if (cancelHandler != null) d.CancelEvent += cancelHandler;
                if (dismissHandler != null) d.DismissEvent += dismissHandler;
                if (keyHandler != null) d.KeyPress += keyHandler;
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
