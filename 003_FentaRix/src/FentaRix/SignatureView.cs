/*
 * A freehand drawing surface where touch strokes build up in one Path, drawn as a black 5-pixel
 * stroke with round joins on white. Down starts a new subpath. Move and Up add line segments
 * through every batched historical point and then the current point. After that, only the
 * rectangle covering the new segments is invalidated, padded by half the stroke width. lastTouchX
 * and lastTouchY carry the previous point between events so that rectangle starts where the last
 * segment ended. clear() empties the path and redraws.
 */
using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace FentaRix
{
    public class SignatureView : View
    {
        private Paint paint = new Paint();

        private Path path = new Path();

        private static float STROKE_WIDTH = 5f;
        /// <summary>
        /// Half the stroke width (2.5) pads the redraw area so the stroke's outer edge is not
        /// clipped.
        /// </summary>
        private static float HALF_STROKE_WIDTH = STROKE_WIDTH / 2;

        /** 
        * 最后点的X坐标 
        */
        private float lastTouchX;
        /** 
         * 最后点的Y坐标 
         */
        private float lastTouchY;
        private RectF dirtyRect = new RectF();

        public SignatureView(Context context)
                : base(context)
        {
            paint.AntiAlias = true;
            paint.Color = Color.Black;
            paint.SetStyle(Paint.Style.Stroke);
            paint.StrokeJoin = Paint.Join.Round;
            paint.StrokeWidth = STROKE_WIDTH;

            SetBackgroundColor(Color.White);
        }

        public void clear()
        {
            path.Reset();
            Invalidate();
        }

        protected override void OnDraw(Canvas canvas)
        {
            base.OnDraw(canvas);
            canvas.DrawPath(path, paint);
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            float eventX = e.GetX();
            float eventY = e.GetY();
            // Action is not masked, so secondary-pointer actions do not match Down, Move or Up and
            // fall to the default branch.
            MotionEventActions action = e.Action;

            switch (action)
            {
                case MotionEventActions.Down:
                    path.MoveTo(eventX, eventY);
                    lastTouchX = eventX;
                    lastTouchY = eventY;
                    // Returning true on Down is what makes the view receive the following Move and
                    // Up events.
                    return true;

                case MotionEventActions.Move:
                case MotionEventActions.Up:
                    // The redraw area starts as the box spanning the previous point and the
                    // current one.
                    resetDirtyRect(eventX, eventY);

                    int historySize = e.HistorySize;
                    // Android batches intermediate samples into one Move event. Drawing through
                    // each of them keeps fast strokes from turning into straight chords.
                    for (int i = 0; i < historySize; i++)
                    {
                        float historicalX = e.GetHistoricalX(i);
                        float historicalY = e.GetHistoricalY(i);
                        expandDirtyRect(historicalX, historicalY);
                        path.LineTo(historicalX, historicalY);
                    }
                    path.LineTo(eventX, eventY);
                    break;

                default:
                    return false;
            }

            // For example, a previous point (10,20) and a current point (30,15) give the box
            // 10..30 by 15..20. It is padded to 7.5..32.5 by 12.5..22.5, and the int casts
            // truncate that to 7, 32, 12, 22.
            Invalidate((int)(dirtyRect.Left - HALF_STROKE_WIDTH),
                    (int)(dirtyRect.Top - HALF_STROKE_WIDTH),
                    (int)(dirtyRect.Right + HALF_STROKE_WIDTH),
                    (int)(dirtyRect.Bottom + HALF_STROKE_WIDTH));

            lastTouchX = eventX;
            lastTouchY = eventY;

            return true;
        }

        /// <summary>
        /// Since resetDirtyRect leaves Left &lt;= Right and Top &lt;= Bottom, a point can only push
        /// out one side per axis, so else-if is enough.
        /// </summary>
        private void expandDirtyRect(float historicalX, float historicalY)
        {
            if (historicalX < dirtyRect.Left)
            {
                dirtyRect.Left = historicalX;
            }
            else if (historicalX > dirtyRect.Right)
            {
                dirtyRect.Right = historicalX;
            }

            if (historicalY < dirtyRect.Top)
            {
                dirtyRect.Top = historicalY;
            }
            else if (historicalY > dirtyRect.Bottom)
            {
                dirtyRect.Bottom = historicalY;
            }
        }

        private void resetDirtyRect(float eventX, float eventY)
        {
            dirtyRect.Left = Math.Min(lastTouchX, eventX);
            dirtyRect.Right = Math.Max(lastTouchX, eventX);
            dirtyRect.Top = Math.Min(lastTouchY, eventY);
            dirtyRect.Bottom = Math.Max(lastTouchY, eventY);
        }
    }
}
