/*
 * Lays out children like a LinearLayout while drawing optional border lines on any of its four
 * sides in one shared color. Each side has its own flag, set by the full constructor or
 * SetDrawValue and read each time OnDraw runs. Children are drawn after OnDraw returns, so they
 * cover any line they overlap.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;

namespace FentaRix
{
    //自定义 LinearLayout
    public class BorderLinearLayout : LinearLayout
    {
        public bool IsTopDraw { get; set; }
        public bool IsLeftDraw { get; set; }
        public bool IsRightDraw { get; set; }
        public bool IsBottomDraw { get; set; }
        public Color BorderDrawColor { get; set; }
        public BorderLinearLayout(Context context) : base(context) { SetWillNotDraw(false); }

        public BorderLinearLayout(Context context, Color DrawColor, bool TopDraw, bool LeftDraw, bool RightDraw, bool BottomDraw) : base(context)
        {
            SetWillNotDraw(false);
            BorderDrawColor = DrawColor;
            IsTopDraw = TopDraw;
            IsLeftDraw = LeftDraw;
            IsRightDraw = RightDraw;
            IsBottomDraw = BottomDraw;
        }

        /// <summary>
        /// Only stores the values; nothing here requests a redraw, so the lines change when the
        /// layout is next drawn.
        /// </summary>
        public void SetDrawValue(Color DrawColor, bool TopDraw, bool LeftDraw, bool RightDraw, bool BottomDraw)
        {
            BorderDrawColor = DrawColor;
            IsTopDraw = TopDraw;
            IsLeftDraw = LeftDraw;
            IsRightDraw = RightDraw;
            IsBottomDraw = BottomDraw;
        }

        /// <summary>
        /// A LinearLayout normally skips OnDraw unless it has a background or drawing is enabled,
        /// so the constructors enable drawing.
        /// </summary>
        protected override void OnDraw(Canvas canvas)
        {
            // A new Paint with default settings is made on each draw and only its color is set, so
            // every line uses the default hairline stroke.
            Paint p = new Paint();
            p.Color = this.BorderDrawColor;
            if (IsTopDraw == true)
            {
                canvas.DrawLine(0, 0, this.MeasuredWidth, 0, p);
            }

            if (IsLeftDraw == true)
            {
                canvas.DrawLine(0, 0, 1, this.MeasuredHeight, p);
            }

            if (IsRightDraw == true)
            {
                canvas.DrawLine(this.MeasuredWidth - 1, 0, this.MeasuredWidth - 1, this.MeasuredHeight, p);
            }

            if (IsBottomDraw == true)
            {
                canvas.DrawLine(0, this.MeasuredHeight - 1, this.MeasuredWidth, this.MeasuredHeight - 1, p);
            }
            base.OnDraw(canvas);
        }
    }
}
