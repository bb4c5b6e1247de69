// Stand-in for Android.Views.Animations: nothing moves on the stand-in screen, so an animation that is
// started is over at once (AnimationStart, then AnimationEnd unless it repeats for ever).
using System;
using Android.Content;

namespace Android.Views.Animations
{
    public enum Dimension { Absolute = 0, RelativeToSelf = 1, RelativeToParent = 2 }

    public abstract partial class Animation : Java.Lang.Object
    {
        public const int Infinite = -1;
        public long Duration { get; set; }
        public long StartOffset { get; set; }
        public int RepeatCount { get; set; }
        public bool FillAfter { get; set; }
        public bool HasStarted { get; private set; }
        public bool HasEnded { get; private set; }
        /// <summary>
        /// The interpolator resource is neither loaded nor used here.
        /// </summary>
        public void SetInterpolator(Context context, int resID) { }

        public event EventHandler<AnimationStartEventArgs> AnimationStart;
        public event EventHandler<AnimationEndEventArgs> AnimationEnd;
        IAnimationListener listener;
        public void SetAnimationListener(IAnimationListener l) => listener = l;
        public void Cancel() { if (HasStarted && !HasEnded) End(); }

        internal void Run()
        {
            HasStarted = true; HasEnded = false;
            listener?.OnAnimationStart(this);
            AnimationStart?.Invoke(this, new AnimationStartEventArgs(this));
            // OnAnimationRepeat is never called, even with a positive RepeatCount; Android calls
            // it on each repeat.
            if (RepeatCount != Infinite) End();
        }
        void End()
        {
            HasEnded = true;
            listener?.OnAnimationEnd(this);
            AnimationEnd?.Invoke(this, new AnimationEndEventArgs(this));
        }

        public partial interface IAnimationListener : Android.Runtime.IJavaObject
        {
            void OnAnimationEnd(Animation animation);
            void OnAnimationRepeat(Animation animation);
            void OnAnimationStart(Animation animation);
        }
    }

    public partial class AnimationStartEventArgs : EventArgs { public AnimationStartEventArgs(Animation a) { Animation = a; } public Animation Animation { get; } }
    public partial class AnimationEndEventArgs : EventArgs { public AnimationEndEventArgs(Animation a) { Animation = a; } public Animation Animation { get; } }


    public partial class TranslateAnimation : Animation
    {
        /// <summary>
        /// The from and to values are dropped here; Android keeps them to move the view.
        /// </summary>
        public TranslateAnimation(Dimension fromXType, float fromXValue, Dimension toXType, float toXValue,
            Dimension fromYType, float fromYValue, Dimension toYType, float toYValue) { }
    }

    public partial class RotateAnimation : Animation
    {
        public RotateAnimation(float fromDegrees, float toDegrees, float pivotX, float pivotY) { }
    }


}

namespace Android.Animation
{
    /// <summary>Property animations: not played on the stand-in screen.</summary>
    public abstract partial class Animator : Java.Lang.Object { }
}
