/*
 * Dialog button listener: a click dismisses the dialog, sets a shared cancel flag and notifies
 * every handler added through setCancel.
 */
using System;
using Android.Content;

namespace FentaRix
{
    class UpdateButtonClick : Java.Lang.Object, IDialogInterfaceOnClickListener
    {
        EventHandler CancelEvent;

        /// <summary>
        /// Static, so one click marks cancel for all instances; nothing in this code resets it to
        /// false.
        /// </summary>
        public static bool _Cancel = false;

        public void setCancel(EventHandler _event)
        {
            CancelEvent += _event;
        }

        public void Remove(EventHandler _event)
        {
            CancelEvent -= _event;
        }

        /** 按鈕點選 */
        public void OnClick(IDialogInterface dialog, int which)
        {
            dialog.Dismiss();
            _Cancel = true;
            if (CancelEvent != null)
                CancelEvent(null, null);

        }

    }
}
