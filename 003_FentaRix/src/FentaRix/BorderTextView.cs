/*
 * Draws optional border lines around a text label, each side switched by its own flag and all in
 * BorderDrawColor, then lets the base TextView draw the text over them. Flags and color come from
 * the full constructor or SetDrawValue; the other constructors leave all flags false, so no border
 * appears until SetDrawValue is called.
 */
using Android.Content;
using Android.Graphics;
using Android.Runtime;
using Android.Widget;

namespace FentaRix
{
    //自定义 TextView
    public class BorderTextView : TextView
    {
        public bool IsTopDraw { get; set; }
        public bool IsLeftDraw { get; set; }
        public bool IsRightDraw { get; set; }
        public bool IsBottomDraw { get; set; }
        public Color BorderDrawColor { get; set; }
        public BorderTextView(Context context) : base(context) { }

        /// <summary>
        /// LabText defaults to an empty string, giving a bordered label with no text.
        /// </summary>
        public BorderTextView(Context context, Color DrawColor, bool TopDraw, bool LeftDraw, bool RightDraw, bool BottomDraw, string LabText = "") : base(context)
        {
            BorderDrawColor = DrawColor;
            IsTopDraw = TopDraw;
            IsLeftDraw = LeftDraw;
            IsRightDraw = RightDraw;
            IsBottomDraw = BottomDraw;
            Text = LabText;
        }

        public BorderTextView(Context context, string LabText = "") : base(context)
        {
            Text = LabText;
        }

        /// <summary>
        /// Stores the values only; they take effect on the next draw since no redraw is requested
        /// here.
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
                // A 120 by 40 label gets its top line along y = 0, its bottom line along y = 39
                // and its right line along x = 119.
                canvas.DrawLine(0, 0, this.MeasuredWidth, 0, p);
            }

            if (IsLeftDraw == true)
            {
                canvas.DrawLine(0, 0, 1, this.MeasuredHeight, p);
            }

            if (IsRightDraw == true)
            {
                canvas.DrawLine(this.MeasuredWidth - 1, 0, this.MeasuredWidth - 1, this.MeasuredHeight, p);//Right
            }

            if (IsBottomDraw == true)
            {
                canvas.DrawLine(0, this.MeasuredHeight - 1, this.MeasuredWidth, this.MeasuredHeight - 1, p);//Bottom
            }
            base.OnDraw(canvas);
        }
    }
}
