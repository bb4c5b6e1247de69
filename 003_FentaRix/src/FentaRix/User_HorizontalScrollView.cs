/*
 * Mirrors this horizontal scroll view's X offset onto a partner view, keeping the partner's Y, so
 * two rows scroll sideways together.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;


using Android.Util;

namespace FentaRix
{
    public class User_HorizontalScrollView : HorizontalScrollView
    {
        public User_HorizontalScrollView Synchronous_ScrollView;//需要同步滚动的ScrollView物件

        public User_HorizontalScrollView(Context context) : base(context) { }

        protected override void OnScrollChanged(int l, int t, int oldl, int oldt) //HorizontalScrollView滚动方式同步
        {
            // Skipping equal offsets ends the echo when two views point at each other: the
            // partner's ScrollTo fires its own OnScrollChanged, which finds matching offsets and
            // stops.
            if (Synchronous_ScrollView != null && Synchronous_ScrollView.ScrollX != this.ScrollX)
            {
                Synchronous_ScrollView.ScrollTo(this.ScrollX, Synchronous_ScrollView.ScrollY);
            }
            base.OnScrollChanged(l, t, oldl, oldt);
        }
    }
}
