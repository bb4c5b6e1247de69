/*
 * Paint helpers and unit conversions: black paints with an optional typeface, and a font size or
 * length turned into pixels for a given dpi.
 */
using Android.Graphics;
using Android.Text;

namespace lanvalia.dorvirio.util {
public class GridDrawUtil {

    public static Paint getDefaultPaint(Typeface typeface) {
        Paint paint = new Paint();
        paint.Color = Color.Black;
        if (typeface != null) {
            paint.SetTypeface(typeface);
        }
        return paint;
    }

    public static TextPaint getTextPaint(Typeface typeface, float n, int n2) {
        TextPaint textPaint = new TextPaint();
        textPaint.Color = Color.Black;
        if (typeface != null) {
            textPaint.SetTypeface(typeface);
        }
        // Points to pixels plus one: 10 pt at 203 dpi gives 203 / 72 × 10 + 1 ≈ 29.2.
        textPaint.TextSize = n2 / 72f * n + 1f;
        return textPaint;
    }

    public static float toPixel(float n, int n2) {
        // Centimetres to pixels: 5 cm at 203 dpi gives 203 / 2.54 × 5 ≈ 399.6.
        return n2 / 2.54f * n;
    }
}
}
