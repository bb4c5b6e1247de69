/*
 * Lets D-pad and Enter keys fall through to the view's own handling by returning false. Every
 * other key event goes to the wrapped TabHostExt, and the listener returns whether it consumed the
 * event.
 */
using System;
using Android.Views;
using Android.Widget;

namespace FentaRix
{
    /// <summary>
    /// Deriving from Java.Lang.Object lets this instance be handed to Java as a key listener.
    /// </summary>
    public class TabKeyListener : Java.Lang.Object, View.IOnKeyListener
    {
        private TabHostExt _TabHostExt;

        public TabKeyListener(TabHostExt tabhost)
        {
            this._TabHostExt = tabhost;
        }

        public bool OnKey(View v, Keycode keyCode, KeyEvent e)
        {
            switch (keyCode)
            {
                case Keycode.DpadUp:
                case Keycode.DpadDown:
                case Keycode.DpadLeft:
                case Keycode.DpadRight:
                case Keycode.DpadCenter:
                case Keycode.Enter:
                    return false;
            }

            return _TabHostExt.DispatchKeyEvent(e); //交由 TabHost 來處理
        }
    }
}
