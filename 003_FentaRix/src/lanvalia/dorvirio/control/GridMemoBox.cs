/*
 * Draws memo text after expanding the placeholder markers inside it. onDraw2 runs the base
 * drawing, then FormatProcessing, then the shared text drawers. FormatProcessing works in two
 * passes. The first replaces parameter markers with values from _Parameter_DataList. The second
 * replaces expression markers with the current time, a column sum, a column average or a value
 * from the first detail row.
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
	public class GridMemoBox : BaseGridControlItem
	{
		private bool disposed;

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

		public GridMemoBox()
		{
			disposed = false;
			base.ControlType = GridControlType.MemoBox;
		}

		public override void dispose()
		{
			base.dispose();
			if (disposed)
			{
				return;
			}
			// The text is dropped so that a disposed memo draws nothing.
			Text = null;
			disposed = true;
		}

		protected internal override void onDraw2(Canvas canvas, RectF rectF, GridReport @set, JObject _Parameter_DataList, JObject _M_DataList, JArray _D_DataList, Typeface typeface, int n, bool IsMultiColumn, int stateIndex, int EndIndex)
		{
			base.onDraw(canvas, rectF, set, _Parameter_DataList, _M_DataList, _D_DataList, typeface, n, IsMultiColumn);
			// Empty text skips both expansion and drawing.
			if (!(Text == ""))
			{
				string text = FormatProcessing(set, Text, _Parameter_DataList, _M_DataList, _D_DataList);
				if (text != null)
				{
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
		}

		/// <summary>
		/// Each pass loops while both its opening and closing markers occur. Every round replaces
		/// all copies of the first marker pair, even with an empty value, so the text shrinks each
		/// time. If the closing marker comes before the opening one, Substring throws, the catch
		/// stops that pass, and the rest of the text is left as it is.
		/// </summary>
		public string FormatProcessing(GridReport set, string text, JObject _Parameter_DataList, JObject _M_DataList, JArray _D_DataList)
		{
			bool flag = true;
			while (flag)
			{
				if (!text.Contains(eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(3614)) || !text.Contains(eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(3624)))
				{
					flag = false;
					continue;
				}
				try
				{
					int start = text.IndexOf(eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(3614));
					int end = text.IndexOf(eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(3624));
					if (start >= 0 && end >= 0)
					{
						// The name is taken from three characters past the opening marker's index
						// up to the closing marker's index.
						string parameterName = text.Substring(start + 3, end - (start + 3));
						string value = "";
						try
						{
							// A missing parameter or key throws, and the error is swallowed. The
							// value stays "", so the marker is removed.
							value = _Parameter_DataList[set.findParameterByName(parameterName).Tag].ToString();
						}
						catch
						{
						}
						text = text.Replace(eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(3614) + parameterName + eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(3624), value);
					}
				}
				catch
				{
					flag = false;
				}
			}
			flag = true;
			while (flag)
			{
				if (!text.Contains(eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(3634)) || !text.Contains(eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(3642)))
				{
					flag = false;
					continue;
				}
				try
				{
					int start = text.IndexOf(eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(3634));
					int end = text.IndexOf(eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(3642));
					if (start >= 0 && end >= 0)
					{
						string value = "";
						// The expression is taken from two characters past the opening marker's
						// index up to the closing marker's index.
						string expression = text.Substring(start + 2, end - (start + 2));
						if (expression.Contains(eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(3650)))
						{
							// Expressions containing this substring become the current time,
							// formatted with a fixed pattern.
							value = DateTime.Now.ToString(eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(3706));
						}
						else if (!expression.Contains(eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(3748)) && !expression.Contains(eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(3792)))
						{
							if (expression.Contains(eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(3838)))
							{
								// Both surrounding substrings are stripped from the expression to
								// get the field name.
								string name = expression.Replace(eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(3838), "").Replace(eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(3850), "");
								GridField gridField = set.DetailGrid.RecordSet.findFieldByName(name);
								if (gridField != null && gridField.DBFieldName != "")
								{
									decimal d = default(decimal);
									try
									{
										for (int i = 0; i < _D_DataList.Count; i++)
										{
											// The field is summed over every detail row; values 2
											// and 3.5 give 5.5. If a row fails to convert, the
											// catch stops the loop and keeps the partial sum.
											d += Convert.ToDecimal(_D_DataList[i][gridField.DBFieldName]);
										}
									}
									catch
									{
									}
									value = d.ToString();
								}
							}
							else if (expression.Contains(eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(3856)))
							{
								string name2 = expression.Replace(eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(3856), "").Replace(eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(3850), "");
								GridField gridField2 = set.DetailGrid.RecordSet.findFieldByName(name2);
								if (gridField2 != null && gridField2.DBFieldName != "")
								{
									decimal total = default(decimal);
									try
									{
										for (int j = 0; j < _D_DataList.Count; j++)
										{
											total += Convert.ToDecimal(_D_DataList[j][gridField2.DBFieldName]);
										}
									}
									catch
									{
									}
									try
									{
										// The sum is divided by the row count and rounded to 4
										// places; 10 over 3 rows gives 3.3333. With no rows,
										// decimal division throws, the error is caught, and the
										// value stays "".
										value = Math.Round(total / _D_DataList.Count, 4).ToString();
									}
									catch
									{
									}
								}
							}
							else
							{
								try
								{
									// Reads the field from the first row only. No rows or an
									// unknown field leave the value as "".
									value = _D_DataList[0][set.DetailGrid.RecordSet.findFieldByName(expression).DBFieldName].ToString();
								}
								catch
								{
								}
							}
						}
						text = text.Replace(eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(3634) + expression + eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(3642), value);
					}
				}
				catch
				{
					flag = false;
				}
			}
			return text;
		}

		public override void setValue(string s, string s2)
		{
			base.setValue(s, s2);
			// Only the Text key is guarded by disposed and the empty check. The keys after it are
			// matched even after dispose.
			if (!disposed && !CString.isNullOrEmpty(s) && s.Equals(eEuLqLX3Xb4PrKUDj7.swSa8eg5Gr(3402)))
			{
				Text = GridValueUtil.getString(s2);
			}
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
		}
	}
}
