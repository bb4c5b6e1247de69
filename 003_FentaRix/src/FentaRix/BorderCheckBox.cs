/*
 * Draws a chosen set of thin border lines around a check box, then lets the base check box paint
 * over them. Each side has its own flag and all sides share one color; both come from the full
 * constructor or from SetDrawValue, and OnDraw reads them each time it runs.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace FentaRix
{
    //自定义 TextView
    public class BorderCheckBox : CheckBox
    {
        public bool IsTopDraw { get; set; }
        public bool IsLeftDraw { get; set; }
        public bool IsRightDraw { get; set; }
        public bool IsBottomDraw { get; set; }
        public Color BorderDrawColor { get; set; }
        public BorderCheckBox(Context context) : base(context) { }

        /// <summary>
        /// CheckedValue defaults to false, so leaving it out gives an unchecked box with the given
        /// borders.
        /// </summary>
        public BorderCheckBox(Context context, Color DrawColor, bool TopDraw, bool LeftDraw, bool RightDraw, bool BottomDraw, bool CheckedValue = false) : base(context)
        {
            BorderDrawColor = DrawColor;
            IsTopDraw = TopDraw;
            IsLeftDraw = LeftDraw;
            IsRightDraw = RightDraw;
            IsBottomDraw = BottomDraw;
            Checked = CheckedValue;
        }

        /// <summary>
        /// Only stores the values; nothing here requests a redraw, so new borders show the next
        /// time the box is drawn.
        /// </summary>
        public void SetDrawValue(Color DrawColor, bool TopDraw, bool LeftDraw, bool RightDraw, bool BottomDraw)
        {
            BorderDrawColor = DrawColor;
            IsTopDraw = TopDraw;
            IsLeftDraw = LeftDraw;
            IsRightDraw = RightDraw;
            IsBottomDraw = BottomDraw;
        }

        protected override void OnDraw(Canvas canvas)
        {
            // Line ends come from MeasuredWidth and MeasuredHeight; for a 200 by 48 box the bottom
            // line runs along y = 47 and the right one along x = 199.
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
                // At width - 1 so the right line stays inside the bounds.
                canvas.DrawLine(this.MeasuredWidth - 1, 0, this.MeasuredWidth - 1, this.MeasuredHeight, p);
            }

            if (IsBottomDraw == true)
            {
                canvas.DrawLine(0, this.MeasuredHeight - 1, this.MeasuredWidth, this.MeasuredHeight - 1, p);//Bottom
            }
            base.OnDraw(canvas);
        }
    }
}
