/*
 * Delegate for key handlers that take a view and key event and return a bool.
 */
using Android.Views;

namespace FentaRix
{
    public delegate bool KeyEventHander(View v, KeyEvent e);
}
