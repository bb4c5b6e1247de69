/*
 * A TabHost whose OnTouchModeChanged override is empty, so the base class's response to entering
 * or leaving touch mode is skipped. Its constructors just pass through, including the JNI handle
 * constructor used to wrap an existing Java instance.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace FentaRix
{
    public class TabHostExt : TabHost
    {
        public TabHostExt(Context context) : base(context)
        { }
        public TabHostExt(Context context, IAttributeSet attrs)
            : base(context, attrs)
        { }

        protected TabHostExt(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        { }

        public override void OnTouchModeChanged(bool isInTouchMode) //忽略觸控模式切換
        {
        }
    }
}
