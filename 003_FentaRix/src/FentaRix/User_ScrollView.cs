/*
 * Mirrors this vertical scroll view's Y offset onto a partner view, keeping the partner's X, so
 * two columns scroll together.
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
    public class User_ScrollView : ScrollView
    {
        public User_ScrollView Synchronous_ScrollView;//需要同步滚动的ScrollView物件

        public User_ScrollView(Context context) : base(context) { }

        protected override void OnScrollChanged(int l, int t, int oldl, int oldt) //ScrollView滚动方式同步
        {
            // Skipping equal offsets stops two views linked to each other from calling ScrollTo
            // back and forth without end.
            if (Synchronous_ScrollView != null && Synchronous_ScrollView.ScrollY != this.ScrollY)
            {
                Synchronous_ScrollView.ScrollTo(Synchronous_ScrollView.ScrollX, this.ScrollY);
            }
            base.OnScrollChanged(l, t, oldl, oldt);
        }
    }
}
