/*
 * Holds the position, size, border, font and data-binding settings of one report control, fills
 * them from name/value pairs through setValue, and draws the control's border. draw and draw2 drop
 * any call that lacks a canvas, target rect or report, then hand off to onDraw or onDraw2. Those
 * convert the stored Left/Top/Width/Height into pixels relative to the target rect, draw the
 * border, and leave Bound as the area inside it for subclasses to paint. setValue and the Item
 * setter ignore calls made after dispose.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Graphics;
using Android.Util;
using Newtonsoft.Json.Linq;
using lanvalia.dorvirio.define;
using lanvalia.dorvirio.tag;
using lanvalia.dorvirio.util;

namespace lanvalia.dorvirio.@base
{
	public abstract class BaseGridControlItem : BaseGridItem
	{
		public string Ctrl_Local;

		public string DataField;

		public List<GridBorderStyle> BorderStyles;

		public float BorderWidth;

		/// <summary>
		/// Set during onDraw to the pixel rectangle inside the border; null until the first draw
		/// and again after dispose.
		/// </summary>
		public RectF Bound;

		public GridControlType ControlType;

		public GridFont Font;

		/// <summary>
		/// Height, Left, Top and Width hold the layout values as read by setValue; the matching Px
		/// fields hold them after GridDrawUtil.toPixel conversion at the last draw.
		/// </summary>
		public float Height;

		public float HeightPx;

		public float Left;

		public float LeftPx;

		public float Top;

		public float TopPx;

		public float Width;

		public float WidthPx;

		public string CtrlType;

		public string SystemVar;

		public string Format;

		public string BarcodeType;

		public string Text;

		/// <summary>
		/// A flag separate from BaseGridItem's, so this class clears its own fields only once even
		/// though base.dispose runs on every call.
		/// </summary>
		private bool isDisposed;

		public string SummaryFun;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public BaseGridControlItem()
		{
			// String fields start empty rather than null, so code that reads them before setValue
			// supplies a value gets an empty string.
			Ctrl_Local = "";
			SummaryFun = "";
			BarcodeType = "";
			Text = "";
			Format = "";
			SystemVar = "";
			CtrlType = "";
			DataField = "";
			isDisposed = false;
			Font = new GridFont();
			Type = GridItemType.Control;
			ControlType = GridControlType.None;
			// Border width defaults to 1, the same fallback setValue uses for a zero or unparsable
			// BorderWidth.
			BorderWidth = 1.0f;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void dispose()
		{
			// The base clears Name and Type under its own flag first; the check below then stops a
			// second dispose from repeating this class's clearing.
			base.dispose();
			if (isDisposed) return;
			Ctrl_Local = null;
			SummaryFun = null;
			BarcodeType = null;
			Text = null;
			Format = null;
			SystemVar = null;
			CtrlType = null;
			DataField = null;
			Type = null;
			Bound = null;
			BorderStyles = null;
			isDisposed = true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void draw(Canvas canvas, RectF rectF, GridReport set, JObject _Parameter_DataList, JObject _M_DataList, JToken _D_DataList, Typeface typeface, int n, bool IsMultiColumn)
		{
			// Nothing is drawn without a canvas, target rect or report, so overrides reached
			// through draw can rely on these three being non-null.
			if (canvas==null||rectF==null||set==null) return;
			onDraw(canvas, rectF, set, _Parameter_DataList, _M_DataList, _D_DataList, typeface, n, IsMultiColumn);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public virtual void draw2(Canvas canvas, RectF rectF, GridReport set, JObject _Parameter_DataList, JObject _M_DataList, JArray _D_DataList, Typeface typeface, int n, bool IsMultiColumn, int stateIndex, int EndIndex)
		{
			// Same guard as draw; stateIndex and EndIndex are passed through unchanged to onDraw2.
			if (canvas==null||rectF==null||set==null) return;
			onDraw2(canvas, rectF, set, _Parameter_DataList, _M_DataList, _D_DataList, typeface, n, IsMultiColumn, stateIndex, EndIndex);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected internal virtual void onDraw(Canvas canvas, RectF rectF, GridReport set, JObject _Parameter_DataList, JObject _M_DataList, JToken _D_DataList, Typeface typeface, int n, bool IsMultiColumn)
		{
			// Converts the stored layout values with scale argument n, then offsets them by the
			// target rect's top-left corner; e.g. with rectF.Left 10 and toPixel giving 20 for
			// Left and 50 for Width, Bound spans x 30 to 80.
			LeftPx = GridDrawUtil.toPixel(Left, n);
			TopPx = GridDrawUtil.toPixel(Top, n);
			WidthPx = GridDrawUtil.toPixel(Width, n);
			HeightPx = GridDrawUtil.toPixel(Height, n);
			// Bound first holds the full outer rectangle for drawing the border, then is replaced
			// by the inner rectangle left inside the border, which is where subclasses place their
			// content.
			GridBorderUtil.draw(canvas, Bound = new RectF(rectF.Left + LeftPx, rectF.Top + TopPx, rectF.Left + LeftPx + WidthPx, rectF.Top + TopPx + HeightPx), BorderStyles, BorderWidth);
			Bound = GridBorderStyle.calculateBoundWithBorder(Bound, BorderStyles, BorderWidth);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected internal virtual void onDraw2(Canvas canvas, RectF rectF, GridReport set, JObject _Parameter_DataList, JObject _M_DataList, JArray _D_DataList, Typeface typeface, int n, bool IsMultiColumn, int stateIndex, int EndIndex)
		{
			// Same layout and border steps as onDraw.
			LeftPx = GridDrawUtil.toPixel(Left, n);
			TopPx = GridDrawUtil.toPixel(Top, n);
			WidthPx = GridDrawUtil.toPixel(Width, n);
			HeightPx = GridDrawUtil.toPixel(Height, n);
			GridBorderUtil.draw(canvas, Bound = new RectF(rectF.Left + LeftPx, rectF.Top + TopPx, rectF.Left + LeftPx + WidthPx, rectF.Top + TopPx + HeightPx), BorderStyles, BorderWidth);
			Bound = GridBorderStyle.calculateBoundWithBorder(Bound, BorderStyles, BorderWidth);
		}

		public override BaseGridItem Item
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				// Only an item whose Type is Font replaces the control's font; other items and
				// nulls are ignored.
				if (isDisposed==false && value != null && value.Type == GridItemType.Font)
				{
					Font = (GridFont) value;
				}
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void setValue(string s, string s2)
		{
			// Key matching is exact and case-sensitive; an empty key, an unknown key or a disposed
			// control leaves every field unchanged.
			if (!isDisposed)
			{
				if (!CString.isNullOrEmpty(s))
				{
					if (s.Equals("Left"))
					{
						// Empty or unparsable numbers become 0 through CFloat.
						Left = CFloat.valueOf(s2);
					}
					else if (s.Equals("Top"))
					{
						Top = CFloat.valueOf(s2);
					}
					else if (s.Equals("Width"))
					{
						Width = CFloat.valueOf(s2);
					}
					else if (s.Equals("Height"))
					{
						Height = CFloat.valueOf(s2);
					}
					else if (s.Equals("BorderStyle"))
					{
						// Both key spellings fill the same border style list.
						BorderStyles = GridBorderStyle.valueOfString(s2);
					}
					else if (s.Equals("Border_Style"))
					{
						BorderStyles = GridBorderStyle.valueOfString(s2);
					}
					else if (s.Equals("BorderWidth"))
					{
						// A value of 0 or an unparsable string falls back to a width of 1.
						BorderWidth = CFloat.valueOf(s2, 1f);
					}
					// This second chain runs independently of the first; its keys store text only
					// after passing through GridValueUtil.getString.
					if (s.Equals("Field_Name"))
					{
						DataField = GridValueUtil.getString(s2);
					}
					else if (s.Equals("Ctrl_Type"))
					{
						CtrlType = GridValueUtil.getString(s2);
					}
					else if (s.Equals("Data_Item"))
					{
						SystemVar = GridValueUtil.getString(s2);
					}
					else if (s.Equals("Value_Format"))
					{
						Format = GridValueUtil.getString(s2);
					}
					else if (s.Equals("Barcode_Code"))
					{
						BarcodeType = GridValueUtil.getString(s2);
					}
					else if (s.Equals("Barcode_Content"))
					{
						Text = GridValueUtil.getString(s2);
					}
					else if (s.Equals("Statistics_Function"))
					{
						SummaryFun = GridValueUtil.getString(s2);
					}
				}
			}
		}
	}
}
