/*
 * A list view placed inside a ScrollView that keeps vertical touch scrolling for itself while a
 * gesture is on the list. On Down it asks the parent to stop intercepting if its items overflow
 * its height, and on Cancel it gives interception back; other actions go straight to the base
 * handler.
 */
using System;

using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace FentaRix
{
    public partial class User_ListView : ListView
    {
        public ScrollView ParentScroll { get; set; } = null;
        public string GoodsID_ColumnName;
        int Sy1 = 0;

        /// <summary>
        /// ScrollView1 may be left null, in which case SetParentScrollAble does nothing.
        /// </summary>
        public User_ListView(Context context, ScrollView ScrollView1 = null) : base(context)
        {
            ParentScroll = ScrollView1;
        }

        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            try
            {
                switch (ev.Action)
                {
                    case MotionEventActions.Down:
                        if (this.Adapter != null && Adapter.Count > 0 && this.ChildCount > 0)
                        {
                            int item1Height = this.GetChildAt(0).MeasuredHeight;
                            // Overflow is estimated as the first visible row's height times the
                            // item count: 10 items of 50 pixels give 500, which exceeds a
                            // 400-pixel list, so the parent is blocked.
                            if (this.MeasuredHeight < (Adapter.Count * this.GetChildAt(0).MeasuredHeight))
                            {
                                SetParentScrollAble(false);
                            }
                        }

                        try
                        {
                            Sy1 = 0;
                            var t1 = ParentScroll;
                        }
                        catch { }
                        break;
                    case MotionEventActions.Cancel:
                        if (this.Adapter != null && Adapter.Count > 0 && this.ChildCount > 0)
                        {
                            int item1Height = this.GetChildAt(0).MeasuredHeight;
                            if (this.MeasuredHeight < (Adapter.Count * this.GetChildAt(0).MeasuredHeight))
                            {
                                SetParentScrollAble(true);
                            }
                        }
                        break;
                }
            }
            catch
            {
            }
            // Any exception in the checks above is swallowed, so the base handler still decides
            // interception.
            return base.OnInterceptTouchEvent(ev);
        }

        /// <summary>
        /// Flag true lets the parent scroll again; it is inverted because
        /// RequestDisallowInterceptTouchEvent takes true to block the parent.
        /// </summary>
        public void SetParentScrollAble(bool Flag)//子ListView 设置父ScrolView是否可以滚动
        {
            if (ParentScroll != null)
            {
                ParentScroll.RequestDisallowInterceptTouchEvent(!Flag);
            }
        }
    }
}
