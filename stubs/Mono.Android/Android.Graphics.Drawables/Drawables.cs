// Stand-in for Android.Graphics.Drawables: drawables are blank placeholders that keep their bounds, alpha
// and colour filter. A BitmapDrawable draws its bitmap and a ColorDrawable its colour into a Canvas.
using Android.Graphics;

namespace Android.Graphics.Drawables
{
    public abstract partial class Drawable : Java.Lang.Object
    {
        public Rect Bounds { get; set; } = new Rect();
        public void SetBounds(int left, int top, int right, int bottom) => Bounds = new Rect(left, top, right, bottom);
        public void SetBounds(Rect bounds) => Bounds = new Rect(bounds);
        public virtual int IntrinsicWidth => -1;
        public virtual int IntrinsicHeight => -1;
        public virtual int Alpha { get; set; } = 255;
        public virtual void SetAlpha(int alpha) => Alpha = alpha;
        public ColorFilter ColorFilter { get; private set; }
        public virtual void SetColorFilter(ColorFilter filter) => ColorFilter = filter;
        public void SetColorFilter(Color color, PorterDuff.Mode mode) => ColorFilter = new PorterDuffColorFilter(color, mode);
        public void ClearColorFilter() => ColorFilter = null;
        public virtual bool SetVisible(bool visible, bool restart) { var changed = IsVisible != visible; IsVisible = visible; return changed; }
        public bool IsVisible { get; private set; } = true;
        public virtual void Draw(Canvas canvas) { }
        public virtual Drawable Mutate() => this;
    }

    public partial class BitmapDrawable : Drawable
    {
        public BitmapDrawable() { }
        public BitmapDrawable(Bitmap bitmap) { Bitmap = bitmap; }
        public BitmapDrawable(Android.Content.Res.Resources res, Bitmap bitmap) { Bitmap = bitmap; }
        public Bitmap Bitmap { get; }
        public override int IntrinsicWidth => Bitmap?.Width ?? -1;
        public override int IntrinsicHeight => Bitmap?.Height ?? -1;
        public override void Draw(Canvas canvas)
        {
            if (Bitmap == null) return;
            var paint = new Paint();
            paint.Alpha = Alpha;
            var dst = Bounds.IsEmpty ? new RectF(0, 0, Bitmap.Width, Bitmap.Height) : new RectF(Bounds);
            canvas.DrawBitmap(Bitmap, null, dst, paint);
        }
    }

    public partial class ColorDrawable : Drawable
    {
        public ColorDrawable() { }
        public ColorDrawable(Color color) { Color = color; }
        public Color Color { get; set; }
        public override void Draw(Canvas canvas)
        {
            var paint = new Paint { Color = Color };
            canvas.DrawRect(Bounds, paint);
        }
    }
}

namespace Android.Graphics
{
    public partial class ColorFilter : Java.Lang.Object { }

    public partial class PorterDuffColorFilter : ColorFilter
    {
        public PorterDuffColorFilter(Color color, PorterDuff.Mode mode) { Color = color; Mode = mode; }
        internal Color Color { get; }
        internal PorterDuff.Mode Mode { get; }
    }
}
