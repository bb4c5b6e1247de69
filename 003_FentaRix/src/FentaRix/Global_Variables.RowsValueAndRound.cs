/*
 * Fills the single master row of a DataTable from configuration rows and then from UI control
 * values, and supplies rounding and zero-padding helpers for numeric text. Update_MTable_RowsValue
 * makes two passes. The settings pass can replace a value with a sum over a detail table column or
 * with the current date or time. The control pass runs afterwards, so a non-empty control value
 * overwrites a setting written to the same column. The rounding helpers round half away from zero
 * by scaling, flooring and rescaling. The string helpers build on them to round or pad the
 * fraction of numeric text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Android.Content;
using Android.Widget;


namespace FentaRix
{
	public partial class Global_Variables
	{
		public partial class FunctionSet
		{
			/// <summary>
			/// Returns true when both passes finish. An exception that escapes the inner catches is
			/// reported through MessgeError and returns false, and any columns already written stay
			/// written.
			/// </summary>
			public static bool Update_MTable_RowsValue(Context context, bool isChange, string BillName, ref List<Struct_Class.CtrlMessage> MCtrlList, ref DataTable MTable, ref DataTable DTable, ref DataRow[] SetRows, string NotSetValue = "")
			{
				try
				{
					DataRow sRow;
					// An empty master table gets one new row; otherwise row 0 is the target, so
					// this method only ever writes the first master row.
					if (MTable.Rows.Count == 0)
					{
						sRow = MTable.NewRow();
						MTable.Rows.Add(sRow);
					}
					else
					{
						sRow = MTable.Rows[0];
					}
					// 确定不进行 列=列赋值 的列
					List<string> NotSetValue_List = new List<string>();
					// NotSetValue is a comma-separated list of column names matched
					// case-insensitively, so "Qty,Price" yields QTY and PRICE. Entries are not
					// trimmed, so "Qty, Price" yields " PRICE", which matches no column.
					if (NotSetValue != "")
					{
						var tmp_NotSetValue = NotSetValue.Split(',');
						for (int i = 0; i < tmp_NotSetValue.Length; i++)
						{
							NotSetValue_List.Add(tmp_NotSetValue[i].ToString().ToUpper());
						}
					}
					// 通过 【设置项】 填充 主表
					for (int r = 0; r < SetRows.Length; r++)
					{
						string 设置方式 = SetRows[r]["设置方式"].ToString();
						string 设置列 = SetRows[r]["设置列"].ToString();
						string 值类型 = SetRows[r]["值类型"].ToString();
						string 设置值 = SetRows[r]["设置值"].ToString();
						// -------------------------------------------- 判断(不赋值的 列名)
						if (NotSetValue_List.Count > 0 && NotSetValue_List.Contains(设置列.ToUpper()))
							continue;
						// The recalculation flag stays false when the cell is null or DBNull.
						bool 启用重算 = false;
						if (SetRows[r]["启用重算"] != null && SetRows[r]["启用重算"] != DBNull.Value)
						{
							启用重算 = Convert.ToBoolean(SetRows[r]["启用重算"]);
						}
						string 计算列 = SetRows[r]["计算列"].ToString();

						// -------------------------------------------- 重新计算 合计值
						try
						{
							// The value becomes the sum of the named column over every detail row.
							// Cells that fail to convert are skipped, so 2, "x" and 3.5 sum to
							// 5.5.
							if (启用重算 && 计算列 != "")
							{
								double iSum = 0;
								for (int h = 0; h < DTable.Rows.Count; h++)
								{
									try
									{
										iSum = iSum + Convert.ToDouble(DTable.Rows[h][计算列]);
									}
									catch { }
								}
								设置值 = iSum.ToString();
							}
							else
							{
								// Placeholders match after trimming and lowercasing, so "[DATE]"
								// also matches. The start and end variants give the same text as
								// the today variants here. Unrecognised text passes through
								// unchanged.
								switch (设置值.Trim().ToLower())
								{
									case "[date.today]":
										设置值 = DateTime.Now.ToString("yyyy-MM-dd");
										break;
									case "[month.today]":
										设置值 = DateTime.Now.ToString("yyyy-MM");
										break;
									case "[year.today]":
										设置值 = DateTime.Now.ToString("yyyy");
										break;
									case "[month.start]":
										设置值 = DateTime.Now.ToString("yyyy-MM");
										break;
									case "[month.end]":
										设置值 = DateTime.Now.ToString("yyyy-MM");
										break;
									case "[year.start]":
										设置值 = DateTime.Now.ToString("yyyy");
										break;
									case "[year.end]":
										设置值 = DateTime.Now.ToString("yyyy");
										break;
									case "[time.today]":
										设置值 = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
										break;
									case "[now]":
										设置值 = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
										break;

									case "[date]":
										设置值 = DateTime.Now.ToString("yyyy-MM-dd");
										break;
									case "[month]":
										设置值 = DateTime.Now.ToString("yyyy-MM");
										break;
									case "[year]":
										设置值 = DateTime.Now.ToString("yyyy");
										break;
									case "[time]":
										设置值 = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
										break;

								}
							}

							// Settings are written when recalculating or when isChange is false.
							// In change mode only recalculated sums are refreshed, and other
							// columns keep their current content.
							bool isChange_set_if = true;
							if (启用重算 && 计算列 != "")
							{
								isChange_set_if = true;
							}
							else
							{
								if (isChange)
									isChange_set_if = false;
							}
							if (isChange_set_if)
							{
								// The value type picks the conversion: [固定内容] to Int32, [固定值] to
								// trimmed text, [固定数] to double and [固定日期] to DateTime. A
								// conversion failure is swallowed by the per-row catch, so the
								// next setting row still runs.
								switch (值类型)
								{
									case "[固定内容]":
										if (设置值.Trim().ToUpper() == "[ANDROID_NUMBER]" || 设置值.Trim() == "")
											break;
										sRow[设置列] = Convert.ToInt32(设置值.Trim());
										break;
									case "[固定值]":
										if (设置值.Trim().ToUpper() == "[Android_Number]")
											break;
										sRow[设置列] = 设置值.Trim();
										break;
									case "[固定数]":
										if (设置值.Trim().ToUpper() == "[ANDROID_NUMBER]" || 设置值.Trim() == "")
											break;
										sRow[设置列] = Convert.ToDouble(设置值.Trim());
										break;
									case "[固定日期]":
										if (设置值.Trim().ToUpper() == "[ANDROID_NUMBER]" || 设置值.Trim() == "")
											break;
										sRow[设置列] = Convert.ToDateTime(设置值.Trim());
										break;
								}
							}
							// Setting mode [Android_Number] writes the shared device number last,
							// whatever isChange is and whatever the value type wrote.
							if (设置方式 == "[Android_Number]")
							{
								sRow[设置列] = Global_Variables.CommonVariable.Android_Number;
							}
						}
						catch { }
					}
					// 通过 【控件设置的值】 填充 主表
					for (int r = 0; r < MCtrlList.Count; r++)
					{
						// Control pass: each control row names a display column, a linked save
						// column and a value type.
						string Ctrl_DispColumn = MCtrlList[r].Ctrl_DataRow["显示列"].ToString();
						string ReturnID_DispColumn = MCtrlList[r].Ctrl_DataRow["关联保存列"].ToString();
						string Ctrl_ValueType = MCtrlList[r].Ctrl_DataRow["值类型"].ToString();
						string CtrlType = MCtrlList[r].CtrlType;
						// 　基本控件：[文本]
						if (CtrlType == "[文本]")
						{
							// For [文本] controls, ShowText is the source. Null is stored back as
							// "", and empty text skips the column so the value from the settings
							// pass remains.
							if (Ctrl_ValueType == "[固定内容]" || Ctrl_ValueType == "[固定值]")
							{
								// 多层级 [固定内容]类型[非Text]列[不得设置值]
								if (MCtrlList[r].ShowText == null)
									MCtrlList[r].ShowText = "";
								if (MCtrlList[r].ShowText == "")
									continue;
								sRow[Ctrl_DispColumn] = MCtrlList[r].ShowText;
							}
							else if (Ctrl_ValueType == "[固定数]")
							{
								// 多层级 [固定数]类型[非Text]列[不得设置值]
								if (MCtrlList[r].ShowText == null)
									MCtrlList[r].ShowText = "";
								if (MCtrlList[r].ShowText == "")
									continue;
								// There is no inner catch here. Non-numeric text reaches the outer
								// catch, which reports the error and returns false.
								sRow[Ctrl_DispColumn] = Convert.ToDouble(MCtrlList[r].ShowText);
							}
							else if (Ctrl_ValueType == "[固定日期]")
							{
								if (MCtrlList[r].ShowText == null)
									MCtrlList[r].ShowText = "";
								// 多层级 [固定日期]类型[非Text]列[不得设置值]
								if (MCtrlList[r].ShowText == "")
									continue;
								// Int32 date columns receive the date formatted as the eight
								// digits yyyyMMdd and parsed as an integer. A failure to parse is
								// ignored and leaves the column as it was.
								if (MTable.Columns[Ctrl_DispColumn].DataType.ToString().Contains("System.Int32"))
								{
									try
									{
										sRow[Ctrl_DispColumn] = Convert.ToInt64(Convert.ToDateTime(MCtrlList[r].ShowText).ToString("yyyyMMdd"));
									}
									catch { }
								}
								else if (MCtrlList[r].Ctrl_DataRow["关联保存列"].ToString() != "")
								{
									// The lowercased linked save column text picks the stored
									// form. month.start pins day 01, and month.end appends
									// DaysInMonth, so February of a leap year ends in -29.
									// year.start and year.end pin 01-01 and 12-31, and month.today
									// adds the current clock time. An unknown token writes
									// nothing.
									switch (MCtrlList[r].Ctrl_DataRow["关联保存列"].ToString().ToLower())
									{
										case "[date.today]":
											sRow[Ctrl_DispColumn] = Convert.ToDateTime(MCtrlList[r].ShowText).ToString("yyyy-MM-dd");
											break;
										case "[month.today]":
											sRow[Ctrl_DispColumn] = Convert.ToDateTime(MCtrlList[r].ShowText).ToString("yyyy-MM-dd") + " " + DateTime.Now.ToString("HH:mm:ss");
											break;
										case "[year.today]":
											sRow[Ctrl_DispColumn] = Convert.ToDateTime(MCtrlList[r].ShowText).ToString("yyyy-MM-dd HH:mm:ss");
											break;
										case "[month.start]":
											sRow[Ctrl_DispColumn] = Convert.ToDateTime(MCtrlList[r].ShowText).ToString("yyyy-MM") + "-01";
											break;
										case "[month.end]":
											sRow[Ctrl_DispColumn] = Convert.ToDateTime(MCtrlList[r].ShowText).ToString("yyyy-MM") + "-" + DateTime.DaysInMonth(Convert.ToDateTime(MCtrlList[r].ShowText).Year, Convert.ToDateTime(MCtrlList[r].ShowText).Month).ToString("00");
											break;
										case "[year.start]":
											sRow[Ctrl_DispColumn] = Convert.ToDateTime(MCtrlList[r].ShowText).ToString("yyyy") + "-01-01";
											break;
										case "[year.end]":
											sRow[Ctrl_DispColumn] = Convert.ToDateTime(MCtrlList[r].ShowText).ToString("yyyy") + "-12-31";
											break;
										case "[time.today]":
											sRow[Ctrl_DispColumn] = Convert.ToDateTime(MCtrlList[r].ShowText).ToString("yyyy-MM-dd HH:mm:ss");
											break;
										case "[now]":
											sRow[Ctrl_DispColumn] = Convert.ToDateTime(MCtrlList[r].ShowText).ToString("yyyy-MM-dd HH:mm:ss");
											break;
									}
								}
								else
								{
									// With no token, the picked date is stored as yyyy-MM-dd text.
									sRow[Ctrl_DispColumn] = Convert.ToDateTime(MCtrlList[r].ShowText).ToString("yyyy-MM-dd");
								}
							}
						}
						// 基本控件：[编辑框]　[下拉框/树状表] 　[附录控件]　
						else if (CtrlType == "[编辑框]" || CtrlType == "[下拉框/树状表]" || CtrlType == "[附录控件]")
						{
							// When Is_U_Button is set, the EditText text becomes both ShowText and
							// ReturnID. A failed cast is ignored, and the previous values are
							// kept.
							try
							{
								if (MCtrlList[r].Is_U_Button)
								{
									MCtrlList[r].ShowText = ((EditText)MCtrlList[r].CtrlName).Text;
									MCtrlList[r].ReturnID = MCtrlList[r].ShowText;
								}
							}
							catch { }
							// 只在ReturnID 不为空时，才进行重绑
							if (MCtrlList[r].ReturnID != "")
							{
								// 先绑定 保存列
								if (Ctrl_ValueType == "[固定数]" || Ctrl_ValueType == "[固定内容]")
								{
									// These tokens are compared in uppercase on both sides and are
									// replaced with the current date or timestamp text before
									// conversion.
									if (MCtrlList[r].ReturnID.ToUpper() == "[date.today]".ToUpper())
										MCtrlList[r].ReturnID = DateTime.Now.ToString("yyyy-MM-dd");
									if (MCtrlList[r].ReturnID.ToUpper() == "[time.today]".ToUpper())
										MCtrlList[r].ReturnID = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
									// [固定数] stores ReturnID as double and [固定内容] as Int32; every
									// other value type stores ReturnID as text.
									if (Ctrl_ValueType == "[固定数]")
									{
										sRow[Ctrl_DispColumn] = Convert.ToDouble(MCtrlList[r].ReturnID);
									}
									else
									{
										sRow[Ctrl_DispColumn] = Convert.ToInt32(MCtrlList[r].ReturnID);
									}
								}
								else
								{
									sRow[Ctrl_DispColumn] = MCtrlList[r].ReturnID;
								}
								try
								{
									// The display text is copied to the linked save column only
									// when MTable has that column; errors here are ignored.
									if (MTable.Columns.Contains(ReturnID_DispColumn))
									{
										sRow[ReturnID_DispColumn] = MCtrlList[r].ShowText;
									}
								}
								catch { }
							}
						}
					}
					return true;
				}
				catch (Exception err)
				{
					// The error is reported under the bill name with a fixed caption.
					FunctionSet.MessgeError(context, err, "", "复合控件", BillName, true);
					return false;
				}
			}

			/// <summary>
			///  Math.Round 小数是四舍五入取偶数
			/// </summary>
			/// <param name="v"></param>
			/// <param name="x"> 保留小数位数 </param>
			/// <returns></returns>
			public static decimal Math_Round(decimal v, int x)
			{
				// Text with no "." returns v unchanged. A fraction with at most x digits returns
				// the normalised value. Otherwise the magnitude is rounded half away from zero:
				// for -2.345 and x=2, 234.5+0.5 floors to 235, giving 2.35 and then -2.35.
				try
				{
					if (v.ToString().Contains("."))
					{
						string strValue = DecmailToString(v.ToString());
						if (x >= strValue.Split('.')[1].Length)
						{
							return Convert.ToDecimal(strValue);
						}
					}
					else
					{
						return v;
					}

					// The sign is removed first so that Floor rounds the magnitude; the sign is
					// restored afterwards.
					bool isMethod = false;
					if (v < 0)
					{
						isMethod = true;
						v = -v;
					}
					decimal xCount = 1;
					for (int i = 1; i <= x; i++)
					{
						xCount = xCount * 10;
					}
					v = Math.Floor(v * xCount + (decimal)0.5) / xCount;
					if (isMethod)
					{
						v = -v;
					}
				}
				catch { }
				return v;
			}

			public static double Math_Round(double v, int x)
			{
				try
				{
					// Same early returns and sign handling as the decimal overload.
					if (v.ToString().Contains("."))
					{
						string strValue = DecmailToString(v.ToString());
						if (x >= strValue.Split('.')[1].Length)
						{
							return Convert.ToDouble(strValue);
						}
					}
					else
					{
						return v;
					}

					bool isMethod = false;
					if (v < 0)
					{
						isMethod = true;
						v = -v;
					}
					double xCount = 1;
					for (int i = 1; i <= x; i++)
					{
						xCount = xCount * 10;
					}
					// Cutting the text at "." floors the non-negative scaled value. For 3.14159
					// and x=3, 3141.59+0.5 gives "3142.09", which becomes 3142 and then 3.142.
					var v_str = (v * xCount + 0.5).ToString();
					if (v_str.ToString().Contains("."))
						v_str = v_str.Split('.')[0].ToString();
					v = Convert.ToInt64(v_str) / xCount;
					if (isMethod)
					{
						v = -v;
					}
				}
				catch { }
				return v;
			}


			/// <summary>
			/// 四舍五入截取
			/// </summary>
			/// <param name="Value"></param>
			/// <param name="digits"></param>
			/// <returns></returns>
			public static string Double_Round(string Value, int digits)
			{
				try
				{
					// Empty text and text without "." return unchanged. Otherwise the decimal
					// overload rounds the value. On failure, Value is returned as it stood at that
					// moment.
					if (Value == "")
						return Value;
					if (Value.Contains("."))
					{
						Value = DecmailToString(Value);
						Value = Math_Round(Convert.ToDecimal(Value), digits).ToString();
					};
					return Value;
				}
				catch
				{
					return Value;
				}
			}

			/// <summary>
			///  四舍五入截取填充末尾至 0
			/// </summary>
			/// <param name="Value"></param>
			/// <param name="digits"></param>
			/// <returns></returns>
			public static string Double_Zero(string Value, int digits)
			{
				try
				{
					if (Value == "")
						return Value;
					// Non-numeric text is returned unchanged. Numeric text is rounded through the
					// double overload and padded to exactly digits fraction digits: "2.5" with 2
					// gives "2.50" and "7" gives "7.00". With digits 0 no point is added.
					if (!IsNumberic(Value))
						return Value;
					if (Value.Contains("."))
					{
						Value = DecmailToString(Value);
						Value = Math_Round(Convert.ToDouble(Value), digits).ToString();
						if (Value.Contains("."))
						{
							// The loop starts at the current fraction length, so only the missing
							// zeros are appended.
							for (int i = Value.Split('.')[1].Length; i < digits; i++)
							{
								Value = Value + "0";
							}
						}
						else
						{
							for (int i = 0; i < digits; i++)
							{
								if (i == 0)
								{
									Value = Value + ".";
								}
								Value = Value + "0";
							}
						}
					}
					else
					{
						for (int i = 0; i < digits; i++)
						{
							if (i == 0)
							{
								Value = Value + ".";
							}
							Value = Value + "0";
						}
					}
					return Value;
				}
				catch
				{
					return Value;
				}
			}

			/// <summary>
			///  判断是否是数值
			/// </summary>
			/// <param name="value">值</param>
			/// <returns></returns>
			public static bool IsNumberic(object value)
			{
				bool result = false;
				try
				{
					Convert.ToDouble(value);
					result = true;
				}
				catch (Exception)
				{
					result = false;
				}
				return result;
			}


			/// <summary>
			/// 小数点补全0
			/// </summary>
			/// <param name="value"></param>
			/// <param name="bit"></param>
			/// <returns></returns>
			public static string NumberFillZero(string value, int bit = 2)
			{
				try
				{
					// The text is split at the first "." and the fraction is padded right with '0'
					// to at least bit characters. PadRight never truncates, so a longer fraction
					// is kept. "3.1" gives "3.10"; "5" gives "5.00", and with bit 0 it gives
					// "5.0", because the default fraction "0" already has one character.
					value = DecmailToString(value);
					string newValueStr_pre = "";//小数点前的值
					string newValueStr_aftzero = "";//小数点后的值
					if (value.IndexOf(".") != -1)
					{
						newValueStr_pre = value.Substring(0, value.IndexOf("."));
						newValueStr_aftzero = value.Substring(value.IndexOf(".") + 1);
					}
					else
					{
						newValueStr_pre = value;
						newValueStr_aftzero = "0";
					}
					newValueStr_aftzero = newValueStr_aftzero.PadRight(bit, '0');
					return newValueStr_pre + "." + newValueStr_aftzero;
				}
				catch
				{
					return value;
				}
			}



			/// <summary>
			/// 将 Char返还 ASCII 码值
			/// </summary>
			/// <param name="b"></param>
			/// <returns></returns>
			private static int ASCIIFirst(char b)
			{
				// Returns the first UTF-8 byte of the char. That is the code for ASCII characters
				// and the lead byte for any other character.
				return System.Text.Encoding.GetEncoding("UTF-8").GetBytes(b.ToString())[0];
			}
			/// <summary>
			/// 将 Char返还 ASC码值
			/// </summary>
			/// <param name="b"></param>
			/// <returns></returns>
			private static int ASCIISecond(char b)
			{
				// Returns the second UTF-8 byte. An ASCII char encodes to one byte, so index 1
				// throws IndexOutOfRangeException.
				return System.Text.Encoding.GetEncoding("UTF-8").GetBytes(b.ToString())[1];
			}
		}
		
	}

}
