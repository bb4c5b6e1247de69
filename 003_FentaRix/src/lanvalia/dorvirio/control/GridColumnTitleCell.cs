/*
 * Draws a column title's text onto an Android canvas and fills the title's settings from key/value
 * pairs. setValue first passes each pair to the base class, then stores alignment, group flag,
 * column or text when the key matches one it knows. onDraw later reads Text and TextAlign together
 * with the inherited Font and offsets. When IsMultiColumn is set, the text is centred vertically
 * in rectF and placed by TextAlign; otherwise it is hung from the top-left offsets of rectF.
 */
using Android.Graphics;
using le4viLpgdpvkrbBtOh;
using Newtonsoft.Json.Linq;
using lanvalia.dorvirio.@base;
using lanvalia.dorvirio.define;
using lanvalia.dorvirio.tag;
using lanvalia.dorvirio.util;
using System;

namespace lanvalia.dorvirio.control
{
	public class GridColumnTitleCell : BaseGridControlItem
	{
		/// <summary>
		/// Set once by dispose; while set, setValue ignores every key.
		/// </summary>
		private bool disposed;

		public GridTextAlign TextAlign;

		public string Column;

		public bool GroupTitle;

		public string Text;

		public override BaseGridItem Item
		{
			set
			{
				base.Item = value;
			}
		}

		public GridColumnTitleCell()
		{
			disposed = false;
			base.ControlType = GridControlType.ColumnTitleCell;
			// With no alignment key, onDraw in multi-column mode takes the left-aligned branch.
			TextAlign = GridTextAlign.MiddleLeft;
		}

		/// <summary>
		/// The base class is disposed on every call; only the flag here is guarded.
		/// </summary>
		public override void dispose()
		{
			base.dispose();
			if (disposed)
			{
				return;
			}
			disposed = true;
		}

		protected internal override void onDraw(Canvas canvas, RectF rectF, GridReport @set, JObject _Parameter_DataList, JObject _M_DataList, JToken _D_DataList, Typeface typeface, int n, bool IsMultiColumn)
		{
			float top;
			float bottom;
			int centerBaseline;
			int left;
			Paint.FontMetrics fontMetrics;
			float top2;
			float bottom2;
			float textOffset;
			int rightBaseline;
			Paint.FontMetrics fontMetrics2;
			float top3;
			float bottom3;
			int leftBaseline;
			base.onDraw(canvas, rectF, set, _Parameter_DataList, _M_DataList, _D_DataList, typeface, n, IsMultiColumn);
			Paint defaultPaint = GridDrawUtil.getDefaultPaint(typeface);
			// Scales Font.Size by n/72. For example, Font.Size 10 with n 144 gives a text size of
			// 20.
			defaultPaint.TextSize = Font.Size * (n / 72f);
			if (IsMultiColumn)
			{
				if (TextAlign == GridTextAlign.MiddleCenter)
				{
					defaultPaint.TextAlign = Paint.Align.Center;
					Paint.FontMetrics centerMetrics = defaultPaint.GetFontMetrics();
					top = centerMetrics.Top;
					bottom = centerMetrics.Bottom;
					// Top is negative and Bottom positive, so this puts the text's vertical centre
					// on the rect's centre. With CenterY 50, Top -20 and Bottom 5: 50 + 10 - 2.5 =
					// 57.5, which truncates to 57.
					centerBaseline = (int)(rectF.CenterY() - top / 2f - bottom / 2f);
					// The centred anchor is moved left by half of |Top|. With CenterX 100 and Top
					// -20, the anchor is at x = 90.
					left = (int)(rectF.CenterX() - Math.Abs(defaultPaint.GetFontMetrics().Top) / 2f);
					canvas.DrawText(Text, left, centerBaseline, defaultPaint);
					return;
				}
				if (TextAlign == GridTextAlign.MiddleRight)
				{
					defaultPaint.TextAlign = Paint.Align.Right;
					fontMetrics = defaultPaint.GetFontMetrics();
					top2 = fontMetrics.Top;
					bottom2 = fontMetrics.Bottom;
					// The right-aligned text is inset from rectF.Right by half of the line height
					// (descent minus ascent).
					textOffset = (fontMetrics.Descent - fontMetrics.Ascent) / 2f;
					rightBaseline = (int)(rectF.CenterY() - top2 / 2f - bottom2 / 2f);
					canvas.DrawText(Text, rectF.Right - textOffset, rightBaseline, defaultPaint);
					return;
				}
				// Every alignment other than MiddleCenter and MiddleRight falls through to left
				// alignment at LeftPx.
				defaultPaint.TextAlign = Paint.Align.Left;
				fontMetrics2 = defaultPaint.GetFontMetrics();
				top3 = fontMetrics2.Top;
				bottom3 = fontMetrics2.Bottom;
				leftBaseline = (int)(rectF.CenterY() - top3 / 2f - bottom3 / 2f);
				canvas.DrawText(Text, rectF.Left + base.LeftPx, leftBaseline, defaultPaint);
				return;
			}
			// Single-column mode puts the baseline |Top| below rectF.Top + TopPx, so the tallest
			// glyphs start at that offset.
			canvas.DrawText(Text, rectF.Left + base.LeftPx, rectF.Top + base.TopPx + Math.Abs(defaultPaint.GetFontMetrics().Top), defaultPaint);
		}

		public override void setValue(string s, string s2)
		{
			base.setValue(s, s2);
			if (!disposed && !CString.isNullOrEmpty(s))
			{
				if (s.Equals(eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(3470)))
				{
					TextAlign = GridTextAlign.valueOfString(s2);
				}
				else if (s.Equals(eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(3492)))
				{
					GroupTitle = GridValueUtil.getBoolean(s2);
				}
				else if (s.Equals(eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(634)))
				{
					Column = GridValueUtil.getString(s2);
				}
				else if (s.Equals(eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(3402)))
				{
					Text = GridValueUtil.getString(s2);
					// Every occurrence of one fixed substring is replaced with another before the
					// text is kept.
					Text = Text.Replace(eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(3516), eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(3524));
				}
			}
		}
	}
}
