/*
 * Draws one field's value from the detail grid's record set into the control's bound. onDraw finds
 * the field named by DataField and picks the master or the detail data by Ctrl_Local. It then
 * hands the text to drawFit or draw, depending on ShrinkFontToFit. setValue lets the base class
 * see each key/value pair first, then sets name, alignment, field and flags.
 */
using Android.Graphics;
using Android.Text;
using le4viLpgdpvkrbBtOh;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using lanvalia.dorvirio.@base;
using lanvalia.dorvirio.define;
using lanvalia.dorvirio.tag;
using lanvalia.dorvirio.util;
using System;

namespace lanvalia.dorvirio.control
{
	public class GridFieldBox : BaseGridControlItem
	{
		private bool disposed;

		public string DataField;

		public bool EndEllipsis;

		public bool ShrinkFontToFit;

		public GridTextAlign TextAlign;

		public bool WordWrap;

		public override BaseGridItem Item
		{
			set
			{
				base.Item = value;
			}
		}

		public GridFieldBox()
		{
			disposed = false;
			base.ControlType = GridControlType.FieldBox;
			TextAlign = GridTextAlign.MiddleLeft;
		}

		public override void dispose()
		{
			base.dispose();
			if (disposed)
			{
				return;
			}
			// Clears the field reference so that a later onDraw finds no field and draws nothing
			// of its own.
			DataField = null;
			disposed = true;
		}

		protected internal override void onDraw(Canvas canvas, RectF rectF, GridReport @set, JObject _Parameter_DataList, JObject _M_DataList, JToken _D_DataList, Typeface typeface, int n, bool IsMultiColumn)
		{
			base.onDraw(canvas, rectF, set, _Parameter_DataList, _M_DataList, _D_DataList, typeface, n, IsMultiColumn);
			// An unknown or null DataField returns here, after only the base drawing.
			GridField gridField = set.DetailGrid.RecordSet.findFieldByName(DataField);
			string text;
			if (gridField == null)
			{
				return;
			}
			text = "";
			string ctrl_Local = Ctrl_Local;
			// Three Ctrl_Local values read from _M_DataList. An empty value or one other value
			// reads from _D_DataList. Any other value leaves text as "", which still goes on to
			// the draw calls.
			if (ctrl_Local == eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(426) || ctrl_Local == eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(442) || ctrl_Local == eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(634))
			{
				text = GridValueUtil.getValue(gridField, _M_DataList);
			}
			else if (ctrl_Local == "" || ctrl_Local == eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(182))
			{
				text = GridValueUtil.getValue(gridField, _D_DataList);
			}
			// text is null only when getValue returns null; an empty string is still drawn.
			if (text != null)
			{
				// The paint comes from the control's Font, with its size scaled through n.
				TextPaint textPaint = GridDrawUtil.getTextPaint(Font.getTypeface(typeface), Font.Size, n);
				if (ShrinkFontToFit)
				{
					GridDrawTextUtil.drawFit(text, canvas, base.Bound, textPaint, TextAlign);
				}
				else
				{
					GridDrawTextUtil.draw(text, canvas, base.Bound, textPaint, TextAlign);
				}
			}
		}

		public override void setValue(string s, string s2)
		{
			base.setValue(s, s2);
			if (!disposed && !CString.isNullOrEmpty(s))
			{
				if (s.Equals(eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1050)))
				{
					Name = GridValueUtil.getString(s2);
				}
				else if (s.Equals(eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(3470)))
				{
					TextAlign = GridTextAlign.valueOfString(s2);
				}
				else if (s.Equals(eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(1092)))
				{
					DataField = GridValueUtil.getString(s2);
				}
				else if (s.Equals(eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(3534)))
				{
					ShrinkFontToFit = GridValueUtil.getBoolean(s2);
				}
				else if (s.Equals(eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(3568)))
				{
					WordWrap = GridValueUtil.getBoolean(s2);
				}
				else if (s.Equals(eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(3588)))
				{
					EndEllipsis = GridValueUtil.getBoolean(s2);
				}
			}
		}
	}
}
