// Stand-in for more of Android.Views: drag and drop, gestures, the view tree observer and View.Inflate.
using System;
using Android.Content;

namespace Android.Views
{
    public partial class View
    {
        /// <summary>Builds a view from a layout file, as LayoutInflater does.</summary>
        public static View Inflate(Context context, int resource, ViewGroup root) => LayoutInflater.From(context).Inflate(resource, root);

        /// <summary>Drag and drop: there is no pointer on the stand-in screen to drag with, so a drag starts and
        /// nothing is dropped.</summary>
        public bool StartDrag(Android.Content.ClipData data, DragShadowBuilder shadowBuilder, Java.Lang.Object myLocalState, int flags) => true;
        public virtual bool OnDragEvent(DragEvent e) => false;

        public partial class DragShadowBuilder : Java.Lang.Object
        {
                public DragShadowBuilder(View view) { View = view; }
            public View View { get; }
            public virtual void OnProvideShadowMetrics(Android.Graphics.Point shadowSize, Android.Graphics.Point shadowTouchPoint) { }
            public virtual void OnDrawShadow(Android.Graphics.Canvas canvas) { }
        }
    }

    public enum DragAction { Started = 1, Location = 2, Drop = 3, Ended = 4, Entered = 5, Exited = 6 }

    public partial class DragEvent : Java.Lang.Object
    {
        public DragAction Action { get; set; }
        public float X { get; set; }
        public float Y { get; set; }
        public float GetX() => X;
        public float GetY() => Y;
    }

    /// <summary>Gestures from touches: the host sends single taps only, which are no fling or scroll.</summary>
    public partial class GestureDetector : Java.Lang.Object
    {
        public GestureDetector(IOnGestureListener listener) { }
        public GestureDetector(Context context, IOnGestureListener listener) { }
        public bool OnTouchEvent(MotionEvent ev) => false;

        public partial interface IOnGestureListener : Android.Runtime.IJavaObject
        {
            bool OnDown(MotionEvent e);
            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
            void OnLongPress(MotionEvent e);
            bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
            void OnShowPress(MotionEvent e);
            bool OnSingleTapUp(MotionEvent e);
        }
    }

    /// <summary>Layout notifications: the app names the type only (using static).</summary>
    public partial class ViewTreeObserver : Java.Lang.Object
    {
    }

    /// <summary>Key names the app compares key codes with (the values are Android's key codes).</summary>
    public enum Keys { Enter = Keycode.Enter }
}
