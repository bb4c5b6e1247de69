/*
 * Draws optional border lines around an editable text field, each side switched by its own flag
 * and all in one color, before the base EditText paints its text over them. The flags and color
 * come from the full constructor or SetDrawValue; the two shorter constructors leave every flag
 * false, so no border is drawn.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace FentaRix
{
    //自定义 TextView
    public class BorderEditText : EditText
    {
        public bool IsTopDraw { get; set; }
        public bool IsLeftDraw { get; set; }
        public bool IsRightDraw { get; set; }
        public bool IsBottomDraw { get; set; }
        public Color BorderDrawColor { get; set; }

        public BorderEditText(Context context) : base(context) { }

        public BorderEditText(Context context, Color DrawColor, bool TopDraw, bool LeftDraw, bool RightDraw, bool BottomDraw, string LabText = "") : base(context)
        {
            BorderDrawColor = DrawColor;
            IsTopDraw = TopDraw;
            IsLeftDraw = LeftDraw;
            IsRightDraw = RightDraw;
            IsBottomDraw = BottomDraw;
            Text = LabText;
        }
        public BorderEditText(Context context, string LabText = "") : base(context)
        {
            Text = LabText;
        }

        /// <summary>
        /// Stores the values without requesting a redraw, so changes show only when the view is
        /// next drawn.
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
                // The right line sits 10 pixels in from the edge, unlike the other border views;
                // for a measured width of 200 it is drawn at x = 190.
                canvas.DrawLine(this.MeasuredWidth - 10, 0, this.MeasuredWidth - 10, this.MeasuredHeight, p);
            }

            if (IsBottomDraw == true)
            {
                canvas.DrawLine(0, this.MeasuredHeight - 1, this.MeasuredWidth, this.MeasuredHeight - 1, p);//Bottom
            }
            base.OnDraw(canvas);
        }
    }
}
