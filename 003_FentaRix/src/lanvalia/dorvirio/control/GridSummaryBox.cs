/*
 * Draws a summary value computed over one column of the detail rows. onDraw2 finds the field named
 * by DataField in the detail record set and adds up its values under that field's DBFieldName key.
 * SummaryFun picks the mode: average, a sum over a row range, or a plain sum. The result is
 * formatted and drawn in Bound, and setValue loads the layout properties one name at a time.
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

using static FentaRix.Global_Variables;

namespace lanvalia.dorvirio.control
{
	public class GridSummaryBox : BaseGridControlItem
	{
		public string SummaryFun;

		public bool EndEllipsis;

		public bool ShrinkFontToFit;

		public string Text;

		public GridTextAlign TextAlign;

		public bool WordWrap;

		private bool mDisposed;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public GridSummaryBox()
		{
			// With DataField left empty, onDraw2 skips the summary and draws an empty string.
			DataField = "";
			SummaryFun = "";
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
			DataField = null;
			SummaryFun = null;
			Text = null;
			mDisposed = true;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected internal override void onDraw2(Canvas canvas, RectF rectF, GridReport @set, JObject _Parameter_DataList, JObject _M_DataList, JArray _D_DataList, Typeface typeface, int n, bool IsMultiColumn, int stateIndex, int EndIndex)
		{
			base.onDraw(canvas, rectF, @set, _Parameter_DataList, _M_DataList, _D_DataList, typeface, n, IsMultiColumn);

			TextPaint textPaint = GridDrawUtil.getTextPaint(Font.getTypeface(typeface), Font.Size, n);
			string text = "";

			if (DataField != "")
			{
				try
				{
					// Any exception in the lookup or the summing lands in the outer catch and
					// leaves the text empty.
					GridField _field = @set.DetailGrid.RecordSet.findFieldByName(DataField);

					if (_field != null && _field.DBFieldName != "")
					{
						double _value = 0;

						switch (SummaryFun)
						{
							case "AVG":
								{
									// A value that fails to convert is skipped, and the average
									// is taken over the rows that converted.
									int _count = 0;
									// Values 10, "x" and 20 give a sum of 30 over 2 rows, so 15.
									for (int i = 0; i < _D_DataList.Count; i++)
									{
										try
										{
											_value += Convert.ToDouble(_D_DataList[i][_field.DBFieldName]);
											_count++;
										}
										catch
										{
										}
									}

									try
									{
										// With no such rows the average stays 0 instead of
										// dividing by zero.
										if (_count > 0)
										{
											_value = Math.Round(_value / _count, 4);
										}
									}
									catch
									{
									}
								}
								break;

							case "GROUPSUM":
								{
									// Both ends are inclusive, so stateIndex 3 and EndIndex 5 add
									// rows 3, 4 and 5.
									for (int i = stateIndex; i <= EndIndex; i++)
									{
										// EndIndex may run past the last row; those indexes
										// are skipped rather than thrown, as is a value that
										// fails to convert.
										try
										{
											if (i < _D_DataList.Count)
											{
												_value += Convert.ToDouble(_D_DataList[i][_field.DBFieldName]);
											}
										}
										catch
										{
										}
									}
								}
								break;

							// Any other SummaryFun, empty included, sums the column over every
							// row.
							default:
								{
									for (int i = 0; i < _D_DataList.Count; i++)
									{
										try
										{
											_value += Convert.ToDouble(_D_DataList[i][_field.DBFieldName]);
										}
										catch
										{
										}
									}
								}
								break;
						}

						try
						{
							// The total is rounded to 4 places and then passed through the
							// FunctionSet string helpers; if either step throws, the text stays
							// empty.
							var re = FunctionSet.Double_Round(_value.ToString(), 4);
							text = FunctionSet.Double_Zero(FunctionSet.DecmailToString(re.ToString()), 2);
						}
						catch
						{
						}
					}
				}
				catch
				{
				}
			}

			// ShrinkFontToFit picks drawFit over draw; both place the text in Bound with
			// TextAlign.
			if (ShrinkFontToFit)
			{
				GridDrawTextUtil.drawFit(text, canvas, Bound, textPaint, TextAlign);
				return;
			}

			GridDrawTextUtil.draw(text, canvas, Bound, textPaint, TextAlign);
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
			// The base class sees every property first. Only the names below are handled here, and
			// a disposed box ignores them all.
			if (mDisposed || CString.isNullOrEmpty(s))
			{
				return;
			}
			if (s.Equals("Text"))
			{
				Text = GridValueUtil.getString(s2);
				return;
			}
			if (s.Equals("TextAlign"))
			{
				TextAlign = GridTextAlign.valueOfString(s2);
				return;
			}
			if (s.Equals("ShrinkFontToFit"))
			{
				ShrinkFontToFit = GridValueUtil.getBoolean(s2);
				return;
			}
			if (s.Equals("WordWrap"))
			{
				WordWrap = GridValueUtil.getBoolean(s2);
				return;
			}
			// Unlike the earlier branches this one doesn't return, but the checks after it test
			// other names and so don't match.
			if (s.Equals("EndEllipsis"))
			{
				EndEllipsis = GridValueUtil.getBoolean(s2);
			}
			if (s.Equals("SummaryFun"))
			{
				SummaryFun = GridValueUtil.getString(s2);
			}
			if (s.Equals("DataField"))
			{
				DataField = GridValueUtil.getString(s2);
			}
		}
	}
}
