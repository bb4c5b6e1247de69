/*
 * Draws one system value: the current time for "Date", or the externally set Print_Value for
 * "Page" and "DataField". Each is passed through NetMessage.Get_FormatValue with the Format
 * setting and then drawn in Bound. setValue loads the layout properties by name.
 */
using System.Runtime.CompilerServices;

using Android.Graphics;
using Android.Text;

using com.garvinor.io;

using Newtonsoft.Json.Linq;

using lanvalia.dorvirio.@base;
using lanvalia.dorvirio.define;
using lanvalia.dorvirio.tag;
using lanvalia.dorvirio.util;

using System;

namespace lanvalia.dorvirio.control
{
	public class GridSystemVarBox : BaseGridControlItem
	{
		public string Print_Value;

		public bool EndEllipsis;

		public bool ShrinkFontToFit;

		public GridTextAlign TextAlign;

		public bool WordWrap;

		private bool mDisposed;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public GridSystemVarBox()
		{
			// Print_Value starts empty; onDraw formats whatever it holds at draw time for "Page"
			// and "DataField".
			Print_Value = "";
			mDisposed = false;
			ControlType = GridControlType.SummaryBox;
			TextAlign = GridTextAlign.MiddleLeft;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void dispose()
		{
			base.dispose();
			if (mDisposed)
			{
				return;
			}
			Print_Value = null;
			DataField = null;
			mDisposed = true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected internal override void onDraw(Canvas canvas, RectF rectF, GridReport @set, JObject _Parameter_DataList, JObject _M_DataList, JToken _D_DataList, Typeface typeface, int n, bool IsMultiColumn)
		{
			base.onDraw(canvas, rectF, @set, _Parameter_DataList, _M_DataList, _D_DataList, typeface, n, IsMultiColumn);

			string text = "";
			try
			{
				// An unset SystemVar is stored as "DataField", so the box then draws Print_Value.
				if (SystemVar == "")
				{
					SystemVar = "DataField";
				}
				// Any name other than these three leaves the text empty.
				if (SystemVar == "Date")
				{
					text = NetMessage.Get_FormatValue(SystemVar, Format, DateTime.Now.ToString());
				}
				else if (SystemVar == "Page" || SystemVar == "DataField")
				{
					text = Print_Value;
					text = NetMessage.Get_FormatValue(SystemVar, Format, text);
				}
			}
			catch
			{
			}

			// Nothing is drawn when the text ends up null; a throw during formatting keeps
			// whatever text was set before it.
			if (text != null)
			{
				TextPaint textPaint = GridDrawUtil.getTextPaint(Font.getTypeface(typeface), Font.Size, n);
				if (ShrinkFontToFit)
				{
					GridDrawTextUtil.drawFit(text, canvas, Bound, textPaint, TextAlign);
					return;
				}

				GridDrawTextUtil.draw(text, canvas, Bound, textPaint, TextAlign);
			}
		}

		public override BaseGridItem Item
		{
			[MethodImpl(MethodImplOptions.NoInlining)]
			set
			{
				base.Item = value;
			}
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public override void setValue(string s, string s2)
		{
			base.setValue(s, s2);
			// The base class handles each property first. A disposed box ignores the rest, and the
			// chain stops at the first matching name.
			if (mDisposed || CString.isNullOrEmpty(s))
			{
				return;
			}
			if (s.Equals("Name"))
			{
				Name = GridValueUtil.getString(s2);
				return;
			}
			if (s.Equals("TextAlign"))
			{
				TextAlign = GridTextAlign.valueOfString(s2);
				return;
			}
			else if (s.Equals("DataField"))
			{
				DataField = GridValueUtil.getString(s2);
				return;
			}
			else if (s.Equals("ShrinkFontToFit"))
			{
				ShrinkFontToFit = GridValueUtil.getBoolean(s2);
				return;
			}
			else if (s.Equals("WordWrap"))
			{
				WordWrap = GridValueUtil.getBoolean(s2);
				return;
			}
			else if (s.Equals("EndEllipsis"))
			{
				EndEllipsis = GridValueUtil.getBoolean(s2);
			}
		}
	}
}
