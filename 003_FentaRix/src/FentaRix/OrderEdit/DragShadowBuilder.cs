/*
 * Supplies the drag shadow for DragListView from a bitmap of the dragged row, taken from the row's
 * drawing cache and tinted with a multiply colour filter. The shadow is sized to the row, and each
 * draw paints the base shadow and then the tinted bitmap over it.
 */
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using Android.Graphics.Drawables;

namespace FentaRix.OrderEdit
{
    class DragShadowBuilder : View.DragShadowBuilder
    {
        protected Drawable shadow;

        public DragShadowBuilder(View v):base(v)
        {
            v.DrawingCacheEnabled = true;
            Android.Graphics.Bitmap bm = v.DrawingCache;
            // The bitmap is captured once, when the builder is made, so later changes to the row
            // do not appear in the shadow.
            shadow = new BitmapDrawable(bm);
            shadow.SetColorFilter(Android.Graphics.Color.ParseColor("#55FFFF00"), Android.Graphics.PorterDuff.Mode.Multiply); //为拖拽的项添加外观
        }

        public override void OnProvideShadowMetrics(Android.Graphics.Point shadowSize, Android.Graphics.Point shadowTouchPoint)
        {
            int width = View.Width;
            int height = View.Height;

            // Only the shadow size is set here, to the full row size.
            shadow.SetBounds(0, 0, width, height);
            shadowSize.Set(width, height);
        }

        public override void OnDrawShadow(Android.Graphics.Canvas canvas)
        {
            base.OnDrawShadow(canvas);

            shadow.Draw(canvas);
        }
    }
}
