/*
 * Builds a text receipt for one bill from the form's main and detail DataTables and prints it on a
 * Bluetooth printer, once per configured copy. The layout comes from three tables queried from the
 * print SQLite database: main head, column head and bottom. Each layout row gives a label, a field
 * key, an indent count, a decimal count and a group key. A change of group key inserts a separator
 * string. The head becomes String_Temporary01, the detail rows become one entry in list_yzd, and
 * the bottom plus the ending lines become String_Temporary03. The print loop then sends titles,
 * bill name and these parts to the printer.
 */
using System;
using System.Data;
using System.Threading;
using Java.IO;
using Java.Text;
using Java.Util;
using Android.App;
using Android.OS;
using Android.Graphics;
using Android.Content;
using Android.Util;
using Android.Widget;
using Android.Bluetooth;
using Android.Views;
using Android.Views.InputMethods;
using Com.Zj.Btsdk;

namespace FentaRix
{
	public partial class BluetoothChat
	{
		/// <summary>
		/// Formats and prints the current bill. Print_BillName is printed centred when
		/// IsPrint_BillName is set. Returns false when there is no bluetoothService, when the main
		/// or detail data is empty, when no layout is found, or when any exception escapes. Returns
		/// true after all copies are sent.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public Boolean ZJ_800_Print(string Print_BillName)
		{

			// This outer catch turns every unhandled failure into a false return, so callers only
			// ever see true or false.
			try
			{
				// With no service there is nothing to send to, so this returns at once and shows
				// no message.
				if (bluetoothService == null)
				{
					return false;
				}
				// Both tables are required. Head and bottom values are read from row 0 of
				// dt_MainData, and the body is built from dt_DetailData.
				if (dt_MainData.Rows.Count == 0 || dt_DetailData.Rows.Count == 0)
				{
					Toast.MakeText(content, Global_Variables.FunctionSet.szs29pLHAL(9118), ToastLength.Short).Show();
					Global_Variables.FunctionSet.MessgeError(null, null, Global_Variables.FunctionSet.szs29pLHAL(9246) ,Global_Variables.FunctionSet.szs29pLHAL(8186),Global_Variables.FunctionSet.szs29pLHAL(9482), false);
					return false;

				}

				// The three layout tables are loaded by concatenating printBillType into the query
				// strings.
				DataTable r_dt_MainHeadData = new DataTable();
				DataTable r_dt_HeadData = new DataTable();
				DataTable r_dt_BottomData = new DataTable();
				r_dt_MainHeadData = Global_Variables.FunctionSet.Sqlite_ExecuteFill(null, ConnectionType.SqliteConnPrint, Global_Variables.FunctionSet.szs29pLHAL(9660) + printBillType + Global_Variables.FunctionSet.szs29pLHAL(9780), false, Global_Variables.FunctionSet.szs29pLHAL(8186), 60, false, true);
				r_dt_HeadData = Global_Variables.FunctionSet.Sqlite_ExecuteFill(null,ConnectionType.SqliteConnPrint, Global_Variables.FunctionSet.szs29pLHAL(9830) + printBillType + Global_Variables.FunctionSet.szs29pLHAL(9780), false, Global_Variables.FunctionSet.szs29pLHAL(8186), 60, false, true);
				r_dt_BottomData = Global_Variables.FunctionSet.Sqlite_ExecuteFill(null,ConnectionType.SqliteConnPrint, Global_Variables.FunctionSet.szs29pLHAL(9894) + printBillType + Global_Variables.FunctionSet.szs29pLHAL(9780), false, Global_Variables.FunctionSet.szs29pLHAL(8186), 60, false, true);

				// A second set of queries is tried only when both head tables came back empty. All
				// three tables are then replaced together.
				if (r_dt_MainHeadData.Rows.Count == 0 && r_dt_HeadData.Rows.Count == 0)
				{
					r_dt_MainHeadData = Global_Variables.FunctionSet.Sqlite_ExecuteFill(null,ConnectionType.SqliteConnPrint, Global_Variables.FunctionSet.szs29pLHAL(9952) + printBillType + Global_Variables.FunctionSet.szs29pLHAL(9780), false, Global_Variables.FunctionSet.szs29pLHAL(8186), 60, false, true);
					r_dt_HeadData = Global_Variables.FunctionSet.Sqlite_ExecuteFill(null,ConnectionType.SqliteConnPrint, Global_Variables.FunctionSet.szs29pLHAL(10204) + printBillType + Global_Variables.FunctionSet.szs29pLHAL(9780), false, Global_Variables.FunctionSet.szs29pLHAL(8186), 60, false, true);
					r_dt_BottomData = Global_Variables.FunctionSet.Sqlite_ExecuteFill(null ,ConnectionType.SqliteConnPrint, Global_Variables.FunctionSet.szs29pLHAL(10344) + printBillType + Global_Variables.FunctionSet.szs29pLHAL(9780), false, Global_Variables.FunctionSet.szs29pLHAL(8186), 60, false, true);

					// An empty bottom layout alone does not stop printing. Only missing main-head
					// and column-head rows abort here.
					if (r_dt_MainHeadData.Rows.Count == 0 && r_dt_HeadData.Rows.Count == 0)
					{
						Toast.MakeText(content, Global_Variables.FunctionSet.szs29pLHAL(10492), ToastLength.Short).Show();
						Global_Variables.FunctionSet.MessgeError(null, null,Global_Variables.FunctionSet.szs29pLHAL(10510) ,Global_Variables.FunctionSet.szs29pLHAL(8186),Global_Variables.FunctionSet.szs29pLHAL(9482), false);
						return false;
					}
				}
				//组织打印单据
				String Get_Data1 = Global_Variables.FunctionSet.szs29pLHAL(10690);
				// Accumulates the head section. Each main-head row adds its indent padding, its
				// label and its value.
				String String_Temporary01 = Global_Variables.FunctionSet.szs29pLHAL(8186);
				// The value for each row is chosen by its field key. A blank key leaves vlstring
				// at its initial value. Two special keys give the current time in two formats. Any
				// other key is mapped to a column of dt_MainData row 0.
				for (int i_pz = 0; i_pz < r_dt_MainHeadData.Rows.Count; i_pz++)
				{
					String vlstring = Global_Variables.FunctionSet.szs29pLHAL(8186);
					// A missing or non-numeric indent falls back to 0 instead of failing the row.
					int i_CharNum31 = 0;
					try { i_CharNum31 = Convert.ToInt32(r_dt_MainHeadData.Rows[i_pz][Global_Variables.FunctionSet.szs29pLHAL(10716)].ToString().Trim()); }
					catch { }
					try
					{
						if (r_dt_MainHeadData.Rows[i_pz][Global_Variables.FunctionSet.szs29pLHAL(10714)].ToString().Trim() != Global_Variables.FunctionSet.szs29pLHAL(8186))
						{
							if (r_dt_MainHeadData.Rows[i_pz][Global_Variables.FunctionSet.szs29pLHAL(10714)].ToString().Trim() == Global_Variables.FunctionSet.szs29pLHAL(10736))
							{ vlstring = System.DateTime.Now.ToString(Global_Variables.FunctionSet.szs29pLHAL(10042)); }
							else if (r_dt_MainHeadData.Rows[i_pz][Global_Variables.FunctionSet.szs29pLHAL(10714)].ToString().Trim() == Global_Variables.FunctionSet.szs29pLHAL(10748))
							{ vlstring = System.DateTime.Now.ToString(Global_Variables.FunctionSet.szs29pLHAL(10760)); }
							else
							{
								// The field key is looked up in the print database to get the real
								// column name in dt_MainData.
								String Detail_ColumnName = Global_Variables.FunctionSet.Sqlite_ExecuteScalar(null,ConnectionType.SqliteConnPrint, Global_Variables.FunctionSet.szs29pLHAL(10788) + printBillType + Global_Variables.FunctionSet.szs29pLHAL(9910) + r_dt_MainHeadData.Rows[i_pz][Global_Variables.FunctionSet.szs29pLHAL(10714)].ToString() + Global_Variables.FunctionSet.szs29pLHAL(9956), false, 60, false, true).ToString();
								Detail_ColumnName = Detail_ColumnName == null ? Global_Variables.FunctionSet.szs29pLHAL(8186) : Detail_ColumnName; if (Detail_ColumnName != Global_Variables.FunctionSet.szs29pLHAL(8186))
								{ vlstring = dt_MainData.Rows[0][Detail_ColumnName].ToString(); }
								try
								{
									// Numeric values are rounded to the row's decimal count and
									// then passed to Double_Zero with the same count. This is
									// skipped when the decimal field holds either of the two
									// excluded strings. A parse failure keeps the unrounded text.
									if (Global_Variables.FunctionSet.IsNumberic(vlstring))
									{
										if (r_dt_MainHeadData.Rows[i_pz][Global_Variables.FunctionSet.szs29pLHAL(10824)].ToString().Trim() != Global_Variables.FunctionSet.szs29pLHAL(8186) && r_dt_MainHeadData.Rows[i_pz][Global_Variables.FunctionSet.szs29pLHAL(10824)].ToString().Trim() != Global_Variables.FunctionSet.szs29pLHAL(9686))
										{
											vlstring = Global_Variables.FunctionSet.Math_Round(Convert.ToDouble(vlstring), Convert.ToInt32(r_dt_MainHeadData.Rows[i_pz][Global_Variables.FunctionSet.szs29pLHAL(10824)].ToString().Trim())).ToString();
											vlstring = Global_Variables.FunctionSet.Double_Zero(vlstring, Convert.ToInt32(r_dt_MainHeadData.Rows[i_pz][Global_Variables.FunctionSet.szs29pLHAL(10824)].ToString().Trim()));
										}
									}
								}
								catch { }
							}
						}
					}
					catch { }
					// Get_Data1 starts at a sentinel string. The first row adopts its own group
					// key, so the first line gets no leading separator.
					if (Get_Data1 == Global_Variables.FunctionSet.szs29pLHAL(10690))
					{ Get_Data1 = r_dt_MainHeadData.Rows[i_pz][Global_Variables.FunctionSet.szs29pLHAL(10840)].ToString(); }
					// Example: rows with group keys A, A, B. Rows 1 and 2 are joined directly, and
					// row 3 is preceded by a separator. Get_Data1 then tracks B.
					if (Get_Data1 != r_dt_MainHeadData.Rows[i_pz][Global_Variables.FunctionSet.szs29pLHAL(10840)].ToString())
					{
						String_Temporary01 = String_Temporary01 + Global_Variables.FunctionSet.szs29pLHAL(8334) + Global_Variables.FunctionSet.CharNum(Global_Variables.FunctionSet.szs29pLHAL(8108), i_CharNum31) + r_dt_MainHeadData.Rows[i_pz][Global_Variables.FunctionSet.szs29pLHAL(10848)].ToString().Trim() + vlstring;
						Get_Data1 = r_dt_MainHeadData.Rows[i_pz][Global_Variables.FunctionSet.szs29pLHAL(10840)].ToString();
					}
					else
					{ String_Temporary01 = String_Temporary01 + Global_Variables.FunctionSet.CharNum(Global_Variables.FunctionSet.szs29pLHAL(8108), i_CharNum31) + r_dt_MainHeadData.Rows[i_pz][Global_Variables.FunctionSet.szs29pLHAL(10848)].ToString().Trim() + vlstring; }
				}
				// The divider string depends on Printer_Width. Three widths have their own
				// divider, and any other width keeps the default.
				String String_Temporary02 = Global_Variables.FunctionSet.szs29pLHAL(10882);
				if (Global_Variables.Struct_Print_Data.Printer_Width == Global_Variables.FunctionSet.szs29pLHAL(10956))
				{ String_Temporary02 = Global_Variables.FunctionSet.szs29pLHAL(10964); }
				else if (Global_Variables.Struct_Print_Data.Printer_Width == Global_Variables.FunctionSet.szs29pLHAL(11200))
				{ String_Temporary02 = Global_Variables.FunctionSet.szs29pLHAL(14978); }
				else if (Global_Variables.Struct_Print_Data.Printer_Width == Global_Variables.FunctionSet.szs29pLHAL(11344))
				{ String_Temporary02 = Global_Variables.FunctionSet.szs29pLHAL(15090); }
				// The divider is framed by separators between the head block and the column heads.
				String_Temporary01 = String_Temporary01 + Global_Variables.FunctionSet.szs29pLHAL(8334) + String_Temporary02 + Global_Variables.FunctionSet.szs29pLHAL(8334);
				Get_Data1 = Global_Variables.FunctionSet.szs29pLHAL(10690);
				// bln1 becomes true once the column-head rows span more than one group. i_LengY is
				// the indent used for the continuation part of each detail row.
				Boolean bln1 = false;
				int i_LengY = 0;
				Get_Data1 = Global_Variables.FunctionSet.szs29pLHAL(10690);
				for (int i_yy = 0; i_yy < r_dt_HeadData.Rows.Count; i_yy++)
				{
					if (Get_Data1 == Global_Variables.FunctionSet.szs29pLHAL(10690))
					{ Get_Data1 = r_dt_HeadData.Rows[i_yy][Global_Variables.FunctionSet.szs29pLHAL(10840)].ToString(); }
					if (Get_Data1 != r_dt_HeadData.Rows[i_yy][Global_Variables.FunctionSet.szs29pLHAL(10840)].ToString())
					{
						Get_Data1 = r_dt_HeadData.Rows[i_yy][Global_Variables.FunctionSet.szs29pLHAL(10840)].ToString();
						// On the first group change, i_LengY is the byte length of the previous
						// label plus that of the one before it plus 2. Example: lengths 6 and 4
						// give 12. If only one earlier row exists, the inner try fails and i_LengY
						// keeps just that length.
						if (bln1 == false)
						{
							try
							{
								i_LengY = Global_Variables.FunctionSet.StringByteLength(r_dt_HeadData.Rows[i_yy - 1][Global_Variables.FunctionSet.szs29pLHAL(10848)].ToString());
								try { i_LengY = i_LengY + Global_Variables.FunctionSet.StringByteLength(r_dt_HeadData.Rows[i_yy - 2][Global_Variables.FunctionSet.szs29pLHAL(10848)].ToString()) + 2; }
								catch { }
							}
							catch { }
						}
						bln1 = true;
					}
					int i_CharNum31 = 0;
					try { i_CharNum31 = Convert.ToInt32(r_dt_HeadData.Rows[i_yy][Global_Variables.FunctionSet.szs29pLHAL(10716)].ToString().Trim()); }
					catch { }
					// Column-head labels are written with their indent padding, forming the header
					// line or lines of the detail table.
					String_Temporary01 = String_Temporary01 + Global_Variables.FunctionSet.CharNum(Global_Variables.FunctionSet.szs29pLHAL(8108), i_CharNum31) + r_dt_HeadData.Rows[i_yy][Global_Variables.FunctionSet.szs29pLHAL(10848)].ToString();
				}
				//明细打印
				String String_Temporary03 = Global_Variables.FunctionSet.szs29pLHAL(8186);
				// Collects the detail block. The loop below adds only one entry, holding every
				// detail row.
				System.Collections.Generic.List<string> list_yzd = new System.Collections.Generic.List<string>();
				String M_TempString03 = Global_Variables.FunctionSet.szs29pLHAL(8186);
				Get_Data1 = Global_Variables.FunctionSet.szs29pLHAL(10690);
				// When filterColumn is set, a detail row is skipped if its trimmed value in that
				// column equals the comparison string. i_mn still counts skipped rows.
				for (int i_mn = 0; i_mn < dt_DetailData.Rows.Count; i_mn++)
				{
					if (filterColumn != Global_Variables.FunctionSet.szs29pLHAL(8186))
					{ if (dt_DetailData.Rows[i_mn][filterColumn].ToString().Trim() == Global_Variables.FunctionSet.szs29pLHAL(8186)) { continue; } }
					Get_Data1 = Global_Variables.FunctionSet.szs29pLHAL(10690);
					// Every printed detail row starts with a separator.
					M_TempString03 = M_TempString03 + Global_Variables.FunctionSet.szs29pLHAL(8334);
					// i_Num44 is the padding owed to the cell after a wrapped cell, and -1 means
					// none is pending. i_NumX counts the group changes seen so far in this row.
					int i_Num44 = -1;
					int i_NumX = 0;
					for (int i_pz = 0; i_pz < r_dt_HeadData.Rows.Count; i_pz++)
					{
						if (Get_Data1 == Global_Variables.FunctionSet.szs29pLHAL(10690))
						{ Get_Data1 = r_dt_HeadData.Rows[i_pz][Global_Variables.FunctionSet.szs29pLHAL(10840)].ToString(); }
						String NewLine_Indent = Global_Variables.FunctionSet.szs29pLHAL(8186);
						// A new column group starts a new segment. In a multi-group layout it gets
						// the i_LengY indent, so continuation cells line up.
						if (Get_Data1 != r_dt_HeadData.Rows[i_pz][Global_Variables.FunctionSet.szs29pLHAL(10840)].ToString())
						{
							Get_Data1 = r_dt_HeadData.Rows[i_pz][Global_Variables.FunctionSet.szs29pLHAL(10840)].ToString();
							M_TempString03 = M_TempString03 + Global_Variables.FunctionSet.szs29pLHAL(8334);
							i_NumX++;
							try { if (bln1) { NewLine_Indent = Global_Variables.FunctionSet.CharNum(Global_Variables.FunctionSet.szs29pLHAL(8108), i_LengY); } }
							catch { }
						}
						int i_CharNum31 = 0;
						try { i_CharNum31 = Convert.ToInt32(r_dt_HeadData.Rows[i_pz][Global_Variables.FunctionSet.szs29pLHAL(10716)].ToString().Trim()); }
						catch { }
						String Cell_Value = Global_Variables.FunctionSet.szs29pLHAL(8186);
						try
						{
							// A special label prints the row number i_mn + 1. Because i_mn is the
							// table index, filtered rows still advance the numbering.
							if (r_dt_HeadData.Rows[i_pz][Global_Variables.FunctionSet.szs29pLHAL(10848)].ToString().Trim() == Global_Variables.FunctionSet.szs29pLHAL(14346))
							{ Cell_Value = (i_mn + 1).ToString(); }
							else if (r_dt_HeadData.Rows[i_pz][Global_Variables.FunctionSet.szs29pLHAL(10714)].ToString().Trim() != Global_Variables.FunctionSet.szs29pLHAL(8186))
							{
								String Detail_ColumnName = Global_Variables.FunctionSet.Sqlite_ExecuteScalar(null,ConnectionType.SqliteConnPrint, Global_Variables.FunctionSet.szs29pLHAL(14354) + printBillType + Global_Variables.FunctionSet.szs29pLHAL(9910) + r_dt_HeadData.Rows[i_pz][Global_Variables.FunctionSet.szs29pLHAL(10714)].ToString() + Global_Variables.FunctionSet.szs29pLHAL(9956), false, 60, false, true).ToString();
								Detail_ColumnName = Detail_ColumnName == null ? Global_Variables.FunctionSet.szs29pLHAL(8186) : Detail_ColumnName; if (Detail_ColumnName != Global_Variables.FunctionSet.szs29pLHAL(8186))
								{ Cell_Value = dt_DetailData.Rows[i_mn][Detail_ColumnName].ToString(); }
							}
						}
						catch { }
						// With a decimal count the value is rounded. Without one, or if conversion
						// fails, for example on text, it goes through DecmailToString instead.
						try
						{ if (r_dt_HeadData.Rows[i_pz][Global_Variables.FunctionSet.szs29pLHAL(10824)].ToString().Trim() != Global_Variables.FunctionSet.szs29pLHAL(8186)) { Cell_Value = Global_Variables.FunctionSet.Math_Round(Convert.ToDouble(Cell_Value), Convert.ToInt32(r_dt_HeadData.Rows[i_pz][Global_Variables.FunctionSet.szs29pLHAL(10824)].ToString().Trim())).ToString(); } else { Cell_Value = Global_Variables.FunctionSet.DecmailToString(Cell_Value.ToString()); } }
						catch { Cell_Value = Global_Variables.FunctionSet.DecmailToString(Cell_Value.ToString()); }
						// Values shorter than 4 characters are padded to 4. Values of length 5 or
						// 6 shrink the indent instead. Example: "12.50" with indent 3 prints with
						// indent 2. Lengths of 4 or 7 and above are left as they are.
						if (Cell_Value.Length < 4)
						{ Cell_Value = Cell_Value + Global_Variables.FunctionSet.CharNum(Global_Variables.FunctionSet.szs29pLHAL(8108), 4 - Cell_Value.Length); }
						else if (Cell_Value.Length == 5 || Cell_Value.Length == 6)
						{ i_CharNum31 = i_CharNum31 - (Cell_Value.Length - 4); }
						// The wrap path applies only to a column marked by the flag field, and
						// only when all column heads share one group (bln1 false).
						if (r_dt_HeadData.Rows[i_pz][Global_Variables.FunctionSet.szs29pLHAL(14416)].ToString().Trim() == Global_Variables.FunctionSet.szs29pLHAL(11764) && !bln1)
						{
							// K_StringRight rebuilds the text to the left of this column. It takes
							// the column's own indent, then the labels and indents of earlier
							// columns from i_pz-1 down to 1; row 0 is not included. Its byte
							// length becomes the hanging indent for continuation lines.
							String K_StringRight = Global_Variables.FunctionSet.CharNum(Global_Variables.FunctionSet.szs29pLHAL(8108), Convert.ToInt32(r_dt_HeadData.Rows[i_pz][Global_Variables.FunctionSet.szs29pLHAL(10716)].ToString().Trim()));
							if (i_pz > 0)
							{
								for (int K_i = i_pz - 1; K_i > 0; K_i--)
								{
									K_StringRight = K_StringRight + r_dt_HeadData.Rows[K_i][Global_Variables.FunctionSet.szs29pLHAL(10848)].ToString();
									K_StringRight = K_StringRight + Global_Variables.FunctionSet.CharNum(Global_Variables.FunctionSet.szs29pLHAL(8108), Convert.ToInt32(r_dt_HeadData.Rows[K_i][Global_Variables.FunctionSet.szs29pLHAL(10716)].ToString().Trim()));
								}
							}
							// The wrap width is this column's label plus the next column's indent,
							// minus 2. For the last column, a fixed fallback string replaces the
							// next indent.
							String Strings_Right1 = r_dt_HeadData.Rows[i_pz][Global_Variables.FunctionSet.szs29pLHAL(10848)].ToString();
							try { Strings_Right1 = Strings_Right1 + Global_Variables.FunctionSet.CharNum(Global_Variables.FunctionSet.szs29pLHAL(8108), Convert.ToInt32(r_dt_HeadData.Rows[i_pz + 1][Global_Variables.FunctionSet.szs29pLHAL(10716)].ToString().Trim())); }
							catch { Strings_Right1 = Strings_Right1 + Global_Variables.FunctionSet.szs29pLHAL(15112); }
							int i_Length1 = Global_Variables.FunctionSet.StringByteLength(K_StringRight);
							int i_Length2 = Global_Variables.FunctionSet.StringByteLength(Strings_Right1) - 2;
							System.Collections.Generic.List<string> listA1 = new System.Collections.Generic.List<string>();
							String Strings11 = Global_Variables.FunctionSet.szs29pLHAL(8186);
							// The value is cut into pieces, closing a piece whenever its byte
							// length equals i_Length2. Example, assuming one byte per character:
							// "ABCDEFGHIJ" at width 4 gives "ABCD", "EFGH", "IJ".
							for (int i_sb = 0; i_sb < Cell_Value.Length; i_sb++)
							{
								Strings11 = Strings11 + Cell_Value[i_sb].ToString();
								int i_Length3 = Global_Variables.FunctionSet.StringByteLength(Strings11);
								if (i_Length2 == i_Length3)
								{
									listA1.Add(Strings11);
									Strings11 = Global_Variables.FunctionSet.szs29pLHAL(8186);
								}
							}
							if (Strings11 != Global_Variables.FunctionSet.szs29pLHAL(8186))
							{ listA1.Add(Strings11); }
							// The first piece goes on the current line with the usual indent.
							// Later pieces go on new segments indented by i_Length1, so they sit
							// under the first.
							for (int ia2 = 0; ia2 < listA1.Count; ia2++)
							{
								if (ia2 == 0)
								{
									M_TempString03 = M_TempString03 + NewLine_Indent + Global_Variables.FunctionSet.CharNum(Global_Variables.FunctionSet.szs29pLHAL(8108), i_CharNum31) + listA1[ia2];
									i_Num44 = Global_Variables.FunctionSet.StringByteLength(NewLine_Indent) + Convert.ToInt32(r_dt_HeadData.Rows[i_pz][Global_Variables.FunctionSet.szs29pLHAL(10716)].ToString().Trim());
								}
								else { M_TempString03 = M_TempString03 + Global_Variables.FunctionSet.szs29pLHAL(8334) + Global_Variables.FunctionSet.CharNum(Global_Variables.FunctionSet.szs29pLHAL(8108), i_Length1) + listA1[ia2]; }
								// After the last piece, i_Num44 records how far the next cell must
								// be pushed. Example: column indent 3, no NewLine_Indent, width 4,
								// last piece "IJ" gives 3 + (4 - 2) + 2 = 7.
								if (ia2 == listA1.Count - 1)
								{ i_Num44 = i_Num44 + (i_Length2 - Global_Variables.FunctionSet.StringByteLength(listA1[ia2])) + 2; }
							}
						}
						else
						{
							// The cell right after a wrapped cell uses i_Num44 as its padding
							// instead of its own indent. One printer width subtracts 6. The
							// pending value is then cleared to -1.
							if (i_Num44 > 0)
							{
								if (Global_Variables.Struct_Print_Data.Printer_Width == Global_Variables.FunctionSet.szs29pLHAL(11344))
								{ M_TempString03 = M_TempString03 + Global_Variables.FunctionSet.CharNum(Global_Variables.FunctionSet.szs29pLHAL(8108), i_Num44 - 6) + Cell_Value; }
								else
								{ M_TempString03 = M_TempString03 + Global_Variables.FunctionSet.CharNum(Global_Variables.FunctionSet.szs29pLHAL(8108), i_Num44) + Cell_Value; }
							}
							else if (i_NumX < 2)
							{ M_TempString03 = M_TempString03 + NewLine_Indent + Global_Variables.FunctionSet.CharNum(Global_Variables.FunctionSet.szs29pLHAL(8108), i_CharNum31) + Cell_Value; }
							else
							{ M_TempString03 = M_TempString03 + Global_Variables.FunctionSet.CharNum(Global_Variables.FunctionSet.szs29pLHAL(8108), i_CharNum31) + Cell_Value; }
							i_Num44 = -1;
						}
					}
				}
				// The whole detail block is added as one list entry, which the print loop places
				// between the head and bottom parts.
				if (M_TempString03 != Global_Variables.FunctionSet.szs29pLHAL(8186))
				{
					list_yzd.Add(M_TempString03);
					M_TempString03 = Global_Variables.FunctionSet.szs29pLHAL(8186);
				}
				// The bottom section opens with the same framed divider used above the column
				// heads.
				String_Temporary03 = String_Temporary03 + Global_Variables.FunctionSet.szs29pLHAL(8334) + String_Temporary02 + Global_Variables.FunctionSet.szs29pLHAL(8334);
				Get_Data1 = Global_Variables.FunctionSet.szs29pLHAL(10690);
				for (int i_docs = 0; i_docs < r_dt_BottomData.Rows.Count; i_docs++)
				{
					String Cell_Value = Global_Variables.FunctionSet.szs29pLHAL(8186);
					//自动计算项目时||字段包含函数
					try
					{
						// A label containing the marker string prints the total detail row count,
						// including rows skipped by filterColumn.
						if (r_dt_BottomData.Rows[i_docs][Global_Variables.FunctionSet.szs29pLHAL(10848)].ToString().Contains(Global_Variables.FunctionSet.szs29pLHAL(14444)))
						{ Cell_Value = dt_DetailData.Rows.Count.ToString(); }
						else if (r_dt_BottomData.Rows[i_docs][Global_Variables.FunctionSet.szs29pLHAL(10714)].ToString().Trim() != Global_Variables.FunctionSet.szs29pLHAL(8186))
						{
							if (r_dt_BottomData.Rows[i_docs][Global_Variables.FunctionSet.szs29pLHAL(10714)].ToString().Trim() == Global_Variables.FunctionSet.szs29pLHAL(10736))
							{ Cell_Value = System.DateTime.Now.ToString(Global_Variables.FunctionSet.szs29pLHAL(10042)); }
							else if (r_dt_BottomData.Rows[i_docs][Global_Variables.FunctionSet.szs29pLHAL(10714)].ToString().Trim() == Global_Variables.FunctionSet.szs29pLHAL(10748))
							{ Cell_Value = System.DateTime.Now.ToString(Global_Variables.FunctionSet.szs29pLHAL(10760)); }
							else if (Convert.ToBoolean(r_dt_BottomData.Rows[i_docs][Global_Variables.FunctionSet.szs29pLHAL(14452)]) == true)
							{
								string Detail_ColumnName = Global_Variables.FunctionSet.Sqlite_ExecuteScalar(null,ConnectionType.SqliteConnPrint, Global_Variables.FunctionSet.szs29pLHAL(14354) + printBillType + Global_Variables.FunctionSet.szs29pLHAL(9910) + r_dt_BottomData.Rows[i_docs][Global_Variables.FunctionSet.szs29pLHAL(10714)].ToString() + Global_Variables.FunctionSet.szs29pLHAL(9956), false, 60, false, true).ToString();
								Detail_ColumnName = Detail_ColumnName == null ? Global_Variables.FunctionSet.szs29pLHAL(8186) : Detail_ColumnName;
								if (Detail_ColumnName != Global_Variables.FunctionSet.szs29pLHAL(8186))
								{
									double Column_Sum = 0;
									for (int K_i = 0; K_i < dt_DetailData.Rows.Count; K_i++)
									{
										try { Column_Sum = Column_Sum + Convert.ToDouble(dt_DetailData.Rows[K_i][Detail_ColumnName]); }
										catch { }
									}
									Cell_Value = Global_Variables.FunctionSet.DecmailToString(Column_Sum.ToString());
									try
									{ if (r_dt_BottomData.Rows[i_docs][Global_Variables.FunctionSet.szs29pLHAL(10824)].ToString().Trim() != Global_Variables.FunctionSet.szs29pLHAL(8186)) { Cell_Value = Global_Variables.FunctionSet.Math_Round(Convert.ToDouble(Cell_Value), Convert.ToInt32(r_dt_BottomData.Rows[i_docs][Global_Variables.FunctionSet.szs29pLHAL(10824)].ToString().Trim())).ToString(); Cell_Value = Global_Variables.FunctionSet.Double_Zero(Cell_Value, Convert.ToInt32(r_dt_BottomData.Rows[i_docs][Global_Variables.FunctionSet.szs29pLHAL(10824)].ToString().Trim())); } }
									catch { }
								}
							}
							else
							{
								// Non-summed fields read row 0 of dt_MainData, handled as in the
								// head. When the decimal count is excluded, numeric values go
								// through DecmailToString instead.
								String Detail_ColumnName = Global_Variables.FunctionSet.Sqlite_ExecuteScalar(null,ConnectionType.SqliteConnPrint, Global_Variables.FunctionSet.szs29pLHAL(10788) + printBillType + Global_Variables.FunctionSet.szs29pLHAL(9910) + r_dt_BottomData.Rows[i_docs][Global_Variables.FunctionSet.szs29pLHAL(10714)].ToString() + Global_Variables.FunctionSet.szs29pLHAL(9956), false, 60, false, true).ToString();
								Detail_ColumnName = Detail_ColumnName == null ? Global_Variables.FunctionSet.szs29pLHAL(8186) : Detail_ColumnName; if (Detail_ColumnName != Global_Variables.FunctionSet.szs29pLHAL(8186))
								{
									Cell_Value = dt_MainData.Rows[0][Detail_ColumnName].ToString();
									try { if (Global_Variables.FunctionSet.IsNumberic(Cell_Value)) { if (r_dt_BottomData.Rows[i_docs][Global_Variables.FunctionSet.szs29pLHAL(10824)].ToString().Trim() != Global_Variables.FunctionSet.szs29pLHAL(8186) && r_dt_BottomData.Rows[i_docs][Global_Variables.FunctionSet.szs29pLHAL(10824)].ToString().Trim() != Global_Variables.FunctionSet.szs29pLHAL(9686)) { Cell_Value = Global_Variables.FunctionSet.Math_Round(Convert.ToDouble(Cell_Value), Convert.ToInt32(r_dt_BottomData.Rows[i_docs][Global_Variables.FunctionSet.szs29pLHAL(10824)].ToString().Trim())).ToString(); Cell_Value = Global_Variables.FunctionSet.Double_Zero(Cell_Value, Convert.ToInt32(r_dt_BottomData.Rows[i_docs][Global_Variables.FunctionSet.szs29pLHAL(10824)].ToString().Trim())); } else { Cell_Value = Global_Variables.FunctionSet.DecmailToString(Cell_Value); } } }
									catch { }
								}
							}
						}
					}
					catch { }
					// Group keys split bottom rows into lines exactly as in the head section.
					if (Get_Data1 == Global_Variables.FunctionSet.szs29pLHAL(10690))
					{ Get_Data1 = r_dt_BottomData.Rows[i_docs][Global_Variables.FunctionSet.szs29pLHAL(10840)].ToString(); }
					if (Get_Data1 != r_dt_BottomData.Rows[i_docs][Global_Variables.FunctionSet.szs29pLHAL(10840)].ToString())
					{
						Get_Data1 = r_dt_BottomData.Rows[i_docs][Global_Variables.FunctionSet.szs29pLHAL(10840)].ToString();
						String_Temporary03 = String_Temporary03 + Global_Variables.FunctionSet.szs29pLHAL(8334);
					}
					int i_CharNum31 = 0;
					try { i_CharNum31 = Convert.ToInt32(r_dt_BottomData.Rows[i_docs][Global_Variables.FunctionSet.szs29pLHAL(10716)].ToString().Trim()); }
					catch { }
					String_Temporary03 = String_Temporary03 + Global_Variables.FunctionSet.CharNum(Global_Variables.FunctionSet.szs29pLHAL(8108), i_CharNum31) + r_dt_BottomData.Rows[i_docs][Global_Variables.FunctionSet.szs29pLHAL(10848)].ToString().Trim() + Cell_Value;
				}
				// Ending1 is added whenever it is set. Ending2 and Ending3 also need their IsPrint
				// flags.
				String_Temporary03 = String_Temporary03 + Global_Variables.FunctionSet.szs29pLHAL(8334);
				if (Global_Variables.Struct_Print_Data.Ending1 != Global_Variables.FunctionSet.szs29pLHAL(8186))
				{
					String_Temporary03 = String_Temporary03 + Global_Variables.Struct_Print_Data.Ending1 + Global_Variables.FunctionSet.szs29pLHAL(8334);
				}
				if (Global_Variables.CommonVariable.IsPrint_Ending2 && Global_Variables.Struct_Print_Data.Ending2 != Global_Variables.FunctionSet.szs29pLHAL(8186))
				{
					String_Temporary03 = String_Temporary03 + Global_Variables.Struct_Print_Data.Ending2 + Global_Variables.FunctionSet.szs29pLHAL(8334);
				}
				if (Global_Variables.CommonVariable.IsPrint_Ending3 && Global_Variables.Struct_Print_Data.Ending3 != Global_Variables.FunctionSet.szs29pLHAL(8186))
				{
					String_Temporary03 = String_Temporary03 + Global_Variables.Struct_Print_Data.Ending3 + Global_Variables.FunctionSet.szs29pLHAL(8334);
				}
				try
				{
					// Adds Printer_GoRowNum extra separators at the end. A non-numeric value is
					// ignored by the catch.
					if (Global_Variables.Struct_Print_Data.Printer_GoRowNum != Global_Variables.FunctionSet.szs29pLHAL(8186) && Global_Variables.Struct_Print_Data.Printer_GoRowNum != Global_Variables.FunctionSet.szs29pLHAL(9686))
					{ for (int i_x = Convert.ToInt32(Global_Variables.Struct_Print_Data.Printer_GoRowNum), i = 0; i < i_x; i++) { String_Temporary03 = String_Temporary03 + Global_Variables.FunctionSet.szs29pLHAL(8334); } }
				}
				catch { }
				// The copy count defaults to 1, and values below 1 are raised to 1.
				int i_P = 1;
				try { i_P = Convert.ToInt32(Global_Variables.Struct_Print_Data.Print_Number); }
				catch { }
				if (i_P < 1) { i_P = 1; }
				Global_Variables.FunctionSet.MessgeError(null, null, Global_Variables.FunctionSet.szs29pLHAL(15174), Global_Variables.FunctionSet.szs29pLHAL(8186),Global_Variables.FunctionSet.szs29pLHAL(9482), false);
				// Each pass prints one full copy. From the second copy on, a 500 ms pause comes
				// first.
				for (int i_xx = 0; i_xx < i_P; i_xx++)
				{
					if (i_xx > 0)
					{ Java.Lang.Thread.Sleep(500); }
					// The printer is reset on every copy, so size and alignment from the previous
					// copy do not carry over.
					ESC_PrinterReset();
					int i_intKK = 0;
					// A TitleSize of 2 maps to 12 and 1 maps to 8. Other values pass through a
					// byte cast, and 0 keeps size 0.
					if (Global_Variables.Struct_Print_Data.TitleSize != 0)
					{
						try { i_intKK = Convert.ToInt32(Global_Variables.Struct_Print_Data.TitleSize); }
						catch { }
						if (i_intKK == 2) { i_intKK = 12; }
						else if (i_intKK == 1) { i_intKK = 8; }
					}
					// The same size is sent to both font-size commands after print mode 0 is
					// selected.
					ZJSelectPrintMode(0);
					ZJSetFontSize((byte)i_intKK);
					ZJSetFontSize_Chinese((byte)i_intKK);
					Java.Lang.String Java_String = new Java.Lang.String(Global_Variables.FunctionSet.szs29pLHAL(8186));
					if (Global_Variables.Struct_Print_Data.Title1 != Global_Variables.FunctionSet.szs29pLHAL(8186))
					{
						// Three position strings map to alignments 1, 0 and 2, and an empty
						// position also gives 0. Any other value leaves the alignment unchanged.
						if (Global_Variables.Struct_Print_Data.SetTitle1_Position == Global_Variables.FunctionSet.szs29pLHAL(15200))
						{ ZJSetAlign(1); }
						else if (Global_Variables.Struct_Print_Data.SetTitle1_Position == Global_Variables.FunctionSet.szs29pLHAL(15208) || Global_Variables.Struct_Print_Data.SetTitle1_Position == Global_Variables.FunctionSet.szs29pLHAL(8186))
						{ ZJSetAlign(0); }
						else if (Global_Variables.Struct_Print_Data.SetTitle1_Position == Global_Variables.FunctionSet.szs29pLHAL(15216))
						{ ZJSetAlign(2); }

						Java_String = new Java.Lang.String(Global_Variables.FunctionSet.szs29pLHAL(8186));
						Java_String = new Java.Lang.String(Global_Variables.Struct_Print_Data.Title1 + Global_Variables.FunctionSet.szs29pLHAL(8334));
						ZJDrawText(Java_String);
					}
					// The bill name is always centred, whatever the title positions are.
					if (Global_Variables.Struct_Print_Data.IsPrint_BillName)
					{
						ZJSetAlign(1);
						Java_String = new Java.Lang.String(Global_Variables.FunctionSet.szs29pLHAL(8186));
						Java_String = new Java.Lang.String(Print_BillName.Trim() + Global_Variables.FunctionSet.szs29pLHAL(8334));
						ZJDrawText(Java_String);
					}
					if (Global_Variables.Struct_Print_Data.Title2 != Global_Variables.FunctionSet.szs29pLHAL(8186))
					{
						if (Global_Variables.Struct_Print_Data.SetTitle2_Position == Global_Variables.FunctionSet.szs29pLHAL(15200))
						{ ZJSetAlign(1); }
						else if (Global_Variables.Struct_Print_Data.SetTitle2_Position == Global_Variables.FunctionSet.szs29pLHAL(15208) || Global_Variables.Struct_Print_Data.SetTitle2_Position == Global_Variables.FunctionSet.szs29pLHAL(8186))
						{ ZJSetAlign(0); }
						else if (Global_Variables.Struct_Print_Data.SetTitle2_Position == Global_Variables.FunctionSet.szs29pLHAL(15216))
						{ ZJSetAlign(2); }
						Java_String = new Java.Lang.String(Global_Variables.FunctionSet.szs29pLHAL(8186));
						Java_String = new Java.Lang.String(Global_Variables.Struct_Print_Data.Title2 + Global_Variables.FunctionSet.szs29pLHAL(8334));
						ZJDrawText(Java_String);
					}
					// Body text is left-aligned. DataSize uses the same 2→12, 1→8 mapping as the
					// title.
					ZJSetAlign(0);
					i_intKK = 0;
					try { i_intKK = Convert.ToInt32(Global_Variables.Struct_Print_Data.DataSize); }
					catch { }
					if (i_intKK == 2) { i_intKK = 12; }
					else if (i_intKK == 1) { i_intKK = 8; }
					ZJSetFontSize((byte)i_intKK);
					ZJSetFontSize_Chinese((byte)i_intKK);
					// With zero or one detail entry, head, detail and bottom go out in one draw
					// call. With more entries, the head rides with the first, the bottom with the
					// last, and middle entries are sent alone.
					if (list_yzd.Count <= 1)
					{
						Java_String = new Java.Lang.String(String_Temporary01 + (list_yzd.Count == 1 ? list_yzd[0] : "") + String_Temporary03);
						this.ZJDrawText(Java_String);
					}
					else
					{
						Java_String = new Java.Lang.String(String_Temporary01 + list_yzd[0]);
						this.ZJDrawText(Java_String);
						for (int i_x1 = 1; i_x1 < list_yzd.Count; i_x1++)
						{
							if (i_x1 == list_yzd.Count - 1)
							{
								Java_String = new Java.Lang.String(list_yzd[i_x1] + String_Temporary03);
								this.ZJDrawText(Java_String);
							}
							else
							{
								Java_String = new Java.Lang.String(list_yzd[i_x1]);
								this.ZJDrawText(Java_String);
							}
						}
					}
					// Extra paper is fed only when the Ending3 flag is set.
					if (Global_Variables.CommonVariable.IsPrint_Ending3)
					{ ZJPaperSkip(100); }

					// printFinished is raised after every copy, not once at the end.
					if (this.printFinished != null)
					{ this.printFinished(null, null); }
				}
				// The final message is shown once, after all copies, before returning true.
				Global_Variables.FunctionSet.MessgeError(null, null, Global_Variables.FunctionSet.szs29pLHAL(15396) ,Global_Variables.FunctionSet.szs29pLHAL(8186),Global_Variables.FunctionSet.szs29pLHAL(9482), false);
				return true;
			}
			catch { return false; }
		}
	}
}
