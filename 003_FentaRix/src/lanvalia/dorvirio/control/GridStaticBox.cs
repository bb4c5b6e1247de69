/*
 * Draws fixed text into the control's bound, or the value of a named report parameter in its
 * place. onDraw uses the parameter's value from _Parameter_DataList when Parameter names a
 * parameter with a non-empty Tag; otherwise it uses Text. The string then goes to drawFit or draw,
 * depending on ShrinkFontToFit. setValue lets the base class see each pair first, then stores
 * text, alignment, flags or the parameter name.
 */
using Android.Graphics;
using Android.Text;
using le4viLpgdpvkrbBtOh;
using Newtonsoft.Json.Linq;
using lanvalia.dorvirio.@base;
using lanvalia.dorvirio.define;
using lanvalia.dorvirio.tag;
using lanvalia.dorvirio.util;
using System;

namespace lanvalia.dorvirio.control
{
	public class GridStaticBox : BaseGridControlItem
	{
		public bool EndEllipsis;

		public bool ShrinkFontToFit;

		public string Text;

		public GridTextAlign TextAlign;

		public bool WordWrap;

		private bool disposed;

		public string Parameter;

		public override BaseGridItem Item
		{
			set
			{
				base.Item = value;
			}
		}

		public GridStaticBox()
		{
			// An empty Parameter means Text is drawn as it stands.
			Parameter = "";
			disposed = false;
			base.ControlType = GridControlType.StaticBox;
			TextAlign = GridTextAlign.MiddleLeft;
		}

		public override void dispose()
		{
			base.dispose();
			if (disposed)
			{
				return;
			}
			Parameter = null;
			Text = null;
			disposed = true;
		}

		protected internal override void onDraw(Canvas canvas, RectF rectF, GridReport @set, JObject _Parameter_DataList, JObject _M_DataList, JToken _D_DataList, Typeface typeface, int n, bool IsMultiColumn)
		{
			base.onDraw(canvas, rectF, set, _Parameter_DataList, _M_DataList, _D_DataList, typeface, n, IsMultiColumn);
			TextPaint textPaint = GridDrawUtil.getTextPaint(Font.getTypeface(typeface), Font.Size, n);
			string str = Text;
			if (Parameter != "")
			{
				try
				{
					GridParameter gridParameter = set.findParameterByName(Parameter);
					// An unknown parameter or an empty Tag keeps Text. If the Tag is not a key in
					// _Parameter_DataList, the JObject indexer gives null, ToString throws, the
					// catch swallows the error, and Text is kept.
					if (gridParameter != null && gridParameter.Tag != "")
					{
						str = _Parameter_DataList[gridParameter.Tag].ToString();
					}
				}
				catch
				{
				}
			}
			if (ShrinkFontToFit)
			{
				GridDrawTextUtil.drawFit(str, canvas, base.Bound, textPaint, TextAlign);
			}
			else
			{
				GridDrawTextUtil.draw(str, canvas, base.Bound, textPaint, TextAlign);
			}
		}

		public override void setValue(string s, string s2)
		{
			base.setValue(s, s2);
			if (!disposed && !CString.isNullOrEmpty(s))
			{
				if (s.Equals(eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(3402)))
				{
					Text = GridValueUtil.getString(s2);
				}
				else if (s.Equals(eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(3470)))
				{
					TextAlign = GridTextAlign.valueOfString(s2);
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
				// Checked apart from the else-if chain above, but under the same disposed and
				// empty-key guard.
				if (s.Equals(eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(684)))
				{
					Parameter = GridValueUtil.getString(s2);
				}
			}
		}
	}
}
