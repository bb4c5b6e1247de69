/*
 * Draws a string inside a target rectangle on an Android canvas, using GridTextAlign.calculate to
 * turn the measured text bounds and an alignment into a drawing point. Each method measures the
 * text with the paint, asks for that point, then shifts Y from the top of the text to its baseline
 * using the font metrics. drawFit first shrinks the paint's text size when the text is wider than
 * the rectangle. drawForBarcodeCaption can also draw the text turned by 90 degrees for vertical
 * barcodes.
 */
using System;

using Android.Graphics;
using Android.Text;

using lanvalia.dorvirio.define;

namespace lanvalia.dorvirio.util {
public class GridDrawTextUtil {

    public static void draw(String s, Canvas canvas, RectF rectF, TextPaint textPaint, GridTextAlign gridTextAlign) {
        if (s == null) { return; }

        Rect rect = new Rect();            
        textPaint.GetTextBounds(s, 0, s.Length, rect);

        // A null alignment falls back to MiddleLeft here; drawFit and drawForBarcodeCaption do no
        // such fallback.
        if (gridTextAlign == null) { gridTextAlign = GridTextAlign.MiddleLeft; }
        PointF pointF = GridTextAlign.calculate(rectF, new RectF(rect), gridTextAlign);

        Paint.FontMetrics fontMetrics = textPaint.GetFontMetrics();
        // FontMetrics.Top is negative and Bottom positive, so Y + |Top| - |Bottom| moves the point
        // down to a baseline, e.g. Y 10, Top -20, Bottom 5 gives 25.
        canvas.DrawText(s, (float)pointF.X, (float)pointF.Y + Math.Abs(fontMetrics.Top) - Math.Abs(fontMetrics.Bottom), textPaint);
    }

    public static void drawFit(String s, Canvas canvas, RectF rectF, TextPaint textPaint, GridTextAlign gridTextAlign) {
        if (s == null) { return; }

        Rect rect = new Rect();            
        textPaint.GetTextBounds(s, 0, s.Length, rect);

        // Float width over int width: a box 100 wide and text 200 wide gives 0.5. A zero text
        // width gives infinity, which fails the test below, so nothing is scaled.
        double ratio = rectF.Width() / rect.Width();
        if (ratio > 0 && ratio < 1) {
            // Changes the caller's TextPaint in place, so later draws with the same paint keep the
            // smaller size; the bounds are then measured again for the new size.
            textPaint.TextSize = (float)(textPaint.TextSize * ratio);
            textPaint.GetTextBounds(s, 0, s.Length, rect);
        }

        PointF pointF = GridTextAlign.calculate(rectF, new RectF(rect), gridTextAlign);

        Paint.FontMetrics fontMetrics = textPaint.GetFontMetrics();
        canvas.DrawText(s, (float)pointF.X, (float)pointF.Y + Math.Abs(fontMetrics.Top) - Math.Abs(fontMetrics.Bottom), textPaint);
    }

    public static void drawForBarcodeCaption(String s, Canvas canvas, RectF rectF, TextPaint textPaint, GridTextAlign gridTextAlign, GridBarcodeDirection gridBarcodeDirection) {
        if (s != null && gridTextAlign != null) {
            Rect rect = new Rect();
            textPaint.GetTextBounds(s, 0, s.Length, rect);

            PointF pointF = GridTextAlign.calculate(rectF, new RectF(rect), gridTextAlign);

            Paint.FontMetrics fontMetrics = textPaint.GetFontMetrics();
            var Y = pointF.Y + Math.Abs(fontMetrics.Top) - Math.Abs(fontMetrics.Bottom);

            // Any other direction value draws nothing.
            if (gridBarcodeDirection == GridBarcodeDirection.LeftToRight || gridBarcodeDirection == GridBarcodeDirection.RightToLeft) {
                canvas.DrawText(s, pointF.X, Y, textPaint);
            }else if (gridBarcodeDirection == GridBarcodeDirection.TopToBottom || gridBarcodeDirection == GridBarcodeDirection.BottomToTop) {
                // Rotates about the canvas centre and then draws with X and Y swapped, so the
                // point is given in the rotated axes.
                PointF point1 = new PointF(canvas.Width / 2f, canvas.Height / 2f);

                canvas.Translate(point1.X, point1.Y);
                canvas.Rotate(90);
                canvas.Translate(0, 0);

                canvas.DrawText(s,Y, pointF.X, textPaint);

                // Undoes the translate and rotate in reverse order so later drawing on this canvas
                // uses the normal axes again.
                canvas.Translate(0, 0);
                canvas.Rotate(-90);
                canvas.Translate(-point1.X, -point1.Y);
            }
        }
    }
}
}
