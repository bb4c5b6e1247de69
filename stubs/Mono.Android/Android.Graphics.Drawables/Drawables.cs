// Stand-in for Android.Graphics.Drawables: drawables are blank placeholders that keep their bounds, alpha
// and colour filter. A BitmapDrawable draws its bitmap into a Canvas.
using Android.Graphics;

namespace Android.Graphics.Drawables
{
    public abstract partial class Drawable : Java.Lang.Object
    {
        internal Rect Bounds { get; private set; } = new Rect();
        public void SetBounds(int left, int top, int right, int bottom) => Bounds = new Rect(left, top, right, bottom);
        internal int Alpha { get; private set; } = 255;
        public virtual void SetAlpha(int alpha) => Alpha = alpha;
        internal ColorFilter ColorFilter { get; private set; }
        public void SetColorFilter(Color color, PorterDuff.Mode mode) => ColorFilter = new PorterDuffColorFilter(color, mode);
        public virtual void Draw(Canvas canvas) { }
    }

    public partial class BitmapDrawable : Drawable
    {
        public BitmapDrawable(Bitmap bitmap) { this.bitmap = bitmap; }
        readonly Bitmap bitmap;
        public override void Draw(Canvas canvas)
        {
            if (bitmap == null) return;
            var paint = new Paint();
            paint.SetARGB(Alpha, 0, 0, 0);
            var dst = Bounds.IsEmpty ? new RectF(0, 0, bitmap.Width, bitmap.Height) : new RectF(Bounds);
            // Only the alpha reaches the paint here; Android's BitmapDrawable also applies its
            // colour filter.
            canvas.DrawBitmap(bitmap, null, dst, paint);
        }
    }

    public partial class ColorDrawable : Drawable
    {
        public ColorDrawable() { }
        public ColorDrawable(Color color) { this.color = color; }
        /// <summary>
        /// This stub's ColorDrawable draws nothing; Android's fills its bounds with the colour.
        /// </summary>
        readonly Color color;
    }
}

namespace Android.Graphics
{
    public partial class ColorFilter : Java.Lang.Object { }

    public partial class PorterDuffColorFilter : ColorFilter
    {
        public PorterDuffColorFilter(Color color, PorterDuff.Mode mode) { this.color = color; this.mode = mode; }
        readonly Color color;
        readonly PorterDuff.Mode mode;
    }
}
