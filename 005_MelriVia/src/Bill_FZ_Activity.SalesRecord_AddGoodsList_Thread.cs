/*
 * Copies the sales-record rows the user ticked in SalesRecord_Adapter into the bill's detail table
 * D_DataTable, then refreshes the goods view on the UI thread. With IsGoCtrl set, each ticked row
 * is first loaded into the detail controls in D_CtrlList, using the goods row found for it (kept
 * in the shared SelectRow field). A detail line is then either built from those controls or merged
 * into the line FindGoodsList returns, and the controls are cleared afterwards. Otherwise each row
 * is copied column by column and merged into an existing line by a filter expression over the
 * required columns, and the whole list is renumbered and rebuilt. Both paths recompute the formula
 * columns held in the shared FormulaList and can mirror changed rows into a local SQLite backup.
 */
using System;
using System.Data;
using System.Runtime.CompilerServices;
using Android.App;
using Android.Content;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using XH_Bill;

namespace MelriVia
{
	public partial class Bill_FZ_Activity : Activity
	{
		#region 销售记录代码块(Bill_FZ_Activity_SalesRecord_AddGoodsList_Thread)
		/// <summary>
		/// Sale_Table and SalesRecord_Adapter must line up row for row, because the tick state of
		/// row n is read from ListItem[n]. Both paths change shared activity state (D_DataTable,
		/// NewAdapter, FormulaList, the controls in D_CtrlList), so only one call should run at a
		/// time. Any exception that escapes is reported on the UI thread rather than thrown.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void SalesRecord_AddGoodsList_Thread(Context context, bool IsGoCtrl, DataTable Sale_Table, DataGridView_MultiLine_ItemAdapter SalesRecord_Adapter)
		{
			try
			{
				// Control path: every ticked row goes through the detail controls, so defaults,
				// unit lists, batches and formulas are applied as if the user had entered the line
				// by hand.
				if (IsGoCtrl)//直接显示控件数据填写界面(不加入清单界面)
				{
					// Each pass handles one sales-record row and, unless no goods row is found,
					// ends with the controls cleared for the next row.
					for (int n = 0; n < Sale_Table.Rows.Count; n++)
					{
						((Activity)context).RunOnUiThread(() =>
						{
							Set_IsEdit_Value(false);
						});

						// Rows the user did not tick are skipped and leave no trace in the detail
						// table.
						if (SalesRecord_Adapter.ListItem[n].IsSelect)
						{
							DataRow SelectSalesRecordDataRow = Sale_Table.Rows[n];
							DataTable BillDataTable = new DataTable();
							// Looks up the goods record by the sale row's goods id column. The ref
							// BarCodeReturnValue argument lets the lookup write back into that
							// shared field.
							BillDataTable = XH_Bill.User_ChangeClass.Select_GoodsMessage(this, BillName, M_CtrlList, FentaRix.Global_Variables.CommonVariable.System_IsPDA, false, D_GoodsID_ColumnName, LookupStrings.StringLookup.NG7y7jFGA9(4808), SelectSalesRecordDataRow[D_GoodsID_ColumnName].ToString(), LookupStrings.StringLookup.NG7y7jFGA9(4824), ref BarCodeReturnValue, "", null);
							// SelectRow is a shared field, so it is reset before every lookup.
							// Without this, a failed lookup would reuse the previous row's goods.
							SelectRow = null;
							if (BillDataTable != null && BillDataTable.Rows.Count > 0)
							{
								SelectRow = BillDataTable.Rows[0];
							}
							// With no goods row the sale row is dropped: no line is added and the
							// controls are not cleared.
							if (SelectRow != null)
							{
								// Fills every detail control for this line. The branch depends on
								// the control's column type, and most values come first from the
								// sale row, with the goods row or configured defaults as
								// fallbacks.
								for (int i = 0; i < D_CtrlList.Count; i++)
								{
									CtrlMessage Ctrl_Item = D_CtrlList[i];
									string str_ColumnType = (D_CtrlList[i].ColumnType).ToString().Trim();
									// These five column types are lookup lists backed by a query.
									// They share one flow: load the list if it is not cached yet,
									// pick a default id, let the sale row's value override it,
									// then select the matching list row.
									if (str_ColumnType == LookupStrings.StringLookup.NG7y7jFGA9(6174)
										|| str_ColumnType == LookupStrings.StringLookup.NG7y7jFGA9(9678)
										|| str_ColumnType == LookupStrings.StringLookup.NG7y7jFGA9(7714)
										|| str_ColumnType == LookupStrings.StringLookup.NG7y7jFGA9(9700)
										|| str_ColumnType == LookupStrings.StringLookup.NG7y7jFGA9(9670))
									{
										//判断是否在详细列里
										string str_Value = "";
										try
										{
											// Reads the sale row's column named by the control
											// definition. A missing column throws and is
											// swallowed, which leaves str_Value empty so the
											// default id is used.
											str_Value = SelectSalesRecordDataRow[D_CtrlList[i].Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(4470)].ToString()].ToString();
										}
										catch { }
										// The list is cached on the control. It is only queried
										// when ComBoxDataTable is null, so later rows in this loop
										// reuse the first result.
										if (D_CtrlList[i].ComBoxDataTable == null)
										{
											// Builds the list query from the bill and the current
											// goods row. M_CtrlList, D_CtrlList and Ctrl_Item are
											// passed by ref, so the call may change them before
											// the query runs.
											string SelectSql = User_ChangeClass.Bill_Select_Before_Judge(context, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Ctrl_Item, D_CtrlList[i].Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(5970)].ToString(), true, SelectRow);
											//使用执行查询，返回DataTable
											D_CtrlList[i].ComBoxDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(null, SelectSql, null, true, false);
											// The items array gets one slot more than the list
											// rows, and the last slot holds a fixed lookup string.
											// With zero rows the array has length 1 and holds only
											// that entry.
											D_CtrlList[i].ComBox_Items = new string[1];
											if (D_CtrlList[i].ComBoxDataTable.Rows.Count > 0)
											{
												D_CtrlList[i].ComBox_Items = new string[D_CtrlList[i].ComBoxDataTable.Rows.Count + 1];
											}
											for (int j = 0; j < D_CtrlList[i].ComBoxDataTable.Rows.Count; j++)
											{
												// The definition field is a comma-separated pair:
												// the part before the comma names the id column and
												// the part after it names the display column. For
												// "A,B", ids come from column A and item text from
												// column B.
												D_CtrlList[i].ComBox_Items[j] = D_CtrlList[i].ComBoxDataTable.Rows[j][D_CtrlList[i].Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(5992)].ToString().Split(',')[1]].ToString();
											}
											D_CtrlList[i].ComBox_Items[D_CtrlList[i].ComBoxDataTable.Rows.Count] = LookupStrings.StringLookup.NG7y7jFGA9(1652);
										}
										string str_Uid = "";
										// The last of the five types gets no default id, so it
										// stays unselected unless the sale row supplies a value or
										// the list is used as a fallback below.
										if (((D_CtrlList[i].ColumnType).ToString().Trim() != LookupStrings.StringLookup.NG7y7jFGA9(9670)))
										{
											if (((D_CtrlList[i].ColumnType).ToString().Trim() == LookupStrings.StringLookup.NG7y7jFGA9(6174) | (D_CtrlList[i].ColumnType).ToString().Trim() == LookupStrings.StringLookup.NG7y7jFGA9(9678)))
											{
												// The first two types start from the global default;
												// the second then takes the id already chosen on the
												// bill-level stock control.
												str_Uid = FentaRix.Global_Variables.FunctionSet.Get_DefValue(LookupStrings.StringLookup.NG7y7jFGA9(6174));
												if ((D_CtrlList[i].ColumnType).ToString().Trim() == LookupStrings.StringLookup.NG7y7jFGA9(9678))
												{
													str_Uid = Ctrl_Bill_Stock.ReturnID;
												}
											}
											else
											{
												// The other two types start from the global default
												// id; the fourth then uses the id chosen on the
												// bill-level in/out control.
												str_Uid = FentaRix.Global_Variables.FunctionSet.Get_DefValue_ID(LookupStrings.StringLookup.NG7y7jFGA9(7714));
												if ((D_CtrlList[i].ColumnType).ToString().Trim() == LookupStrings.StringLookup.NG7y7jFGA9(9700))
												{
													str_Uid = Ctrl_Bill_InOutStock.ReturnID;
												}
											}
										}
										// A non-empty value from the sale row always beats the
										// default id.
										if (str_Value != "")
										{
											str_Uid = str_Value;
										}
										if (str_Uid != "")
										{
											try
											{
												// Linear scan by id column. On a match, the id,
												// text, source row and list index are set together
												// so they stay consistent. With no match the control
												// keeps whatever it held before.
												if (D_CtrlList[i].ComBoxDataTable.Rows.Count > 0)
												{
													for (int j = 0; j < D_CtrlList[i].ComBoxDataTable.Rows.Count; j++)
													{
														if (str_Uid == D_CtrlList[i].ComBoxDataTable.Rows[j][D_CtrlList[i].Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(5992)].ToString().Split(',')[0]].ToString())
														{
															D_CtrlList[i].ReturnID = D_CtrlList[i].ComBoxDataTable.Rows[j][D_CtrlList[i].Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(5992)].ToString().Split(',')[0]].ToString();
															D_CtrlList[i].ShowText = D_CtrlList[i].ComBoxDataTable.Rows[j][D_CtrlList[i].Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(5992)].ToString().Split(',')[1]].ToString();
															D_CtrlList[i].Ctrl_SelectDataRow = D_CtrlList[i].ComBoxDataTable.Rows[j];
															D_CtrlList[i].ComBoxItem_Index = j;
															break;
														}
													}
												}
											}
											catch { }
										}
										else
										{
											try
											{
												// No id at all: the first list row is selected. An
												// empty list leaves the control unchanged.
												if (D_CtrlList[i].ComBoxDataTable.Rows.Count > 0)
												{
													D_CtrlList[i].ReturnID = D_CtrlList[i].ComBoxDataTable.Rows[0][D_CtrlList[i].Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(5992)].ToString().Split(',')[0]].ToString();
													D_CtrlList[i].ShowText = D_CtrlList[i].ComBoxDataTable.Rows[0][D_CtrlList[i].Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(5992)].ToString().Split(',')[1]].ToString();
													D_CtrlList[i].Ctrl_SelectDataRow = D_CtrlList[i].ComBoxDataTable.Rows[0];
													D_CtrlList[i].ComBoxItem_Index = 0;
												}
											}
											catch { }
										}
									}
									else if (str_ColumnType == LookupStrings.StringLookup.NG7y7jFGA9(9626))
									{
										//判断是否在详细列里
										string str_StockID = "";
										try
										{
											// The unit column of the sale row, if present, picks
											// the unit. Otherwise the goods row's unit column
											// (ColorColumnName) is used.
											str_StockID = SelectSalesRecordDataRow[D_CtrlList[i].Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(4470)].ToString()].ToString();
										}
										catch { }
										// Clearing the cache here forces the unit list to be
										// rebuilt from the current goods row.
										D_CtrlList[i].ComBoxDataTable = null;
										if (D_CtrlList[i].ComBoxDataTable == null)
										{
											// The unit list depends on the current product, so it
											// is built again for every line.
											D_CtrlList[i].ComBoxDataTable = XH_Bill.User_ChangeClass.GoodsUnitList(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString());
											// Same item layout as the lookup lists: one item per
											// unit plus a trailing fixed entry.
											D_CtrlList[i].ComBox_Items = new string[1];
											if (D_CtrlList[i].ComBoxDataTable.Rows.Count > 0)
											{
												D_CtrlList[i].ComBox_Items = new string[D_CtrlList[i].ComBoxDataTable.Rows.Count + 1];
											}
											for (int j = 0; j < D_CtrlList[i].ComBoxDataTable.Rows.Count; j++)
											{
												D_CtrlList[i].ComBox_Items[j] = D_CtrlList[i].ComBoxDataTable.Rows[j][D_CtrlList[i].Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(5992)].ToString().Split(',')[1]].ToString();
											}
											D_CtrlList[i].ComBox_Items[D_CtrlList[i].ComBoxDataTable.Rows.Count] = LookupStrings.StringLookup.NG7y7jFGA9(1652);
										}
										try
										{
											// Example: with no unit in the sale row, str_UnitName
											// is the goods row's unit, and the scan selects the
											// list row whose id column equals it.
											string str_UnitName = SelectRow[ColorColumnName].ToString();
											if (str_StockID != "")
											{
												str_UnitName = str_StockID;
											}
											for (int j = 0; j < D_CtrlList[i].ComBoxDataTable.Rows.Count; j++)
											{
												if (str_UnitName == D_CtrlList[i].ComBoxDataTable.Rows[j][D_CtrlList[i].Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(5992)].ToString().Split(',')[0]].ToString())
												{
													D_CtrlList[i].ReturnID = D_CtrlList[i].ComBoxDataTable.Rows[j][D_CtrlList[i].Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(5992)].ToString().Split(',')[0]].ToString();
													D_CtrlList[i].ShowText = D_CtrlList[i].ComBoxDataTable.Rows[j][D_CtrlList[i].Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(5992)].ToString().Split(',')[1]].ToString();
													D_CtrlList[i].Ctrl_SelectDataRow = D_CtrlList[i].ComBoxDataTable.Rows[j];
													D_CtrlList[i].ComBoxItem_Index = j;
													break;
												}
											}
										}
										catch
										{

										}
										try
										{
											// If no unit matched, ShowText can still hold the
											// fixed placeholder string, and then the first unit in
											// the list is taken.
											if (D_CtrlList[i].ShowText == LookupStrings.StringLookup.NG7y7jFGA9(1652) && D_CtrlList[i].ComBoxDataTable.Rows.Count > 0)
											{
												D_CtrlList[i].ReturnID = D_CtrlList[i].ComBoxDataTable.Rows[0][D_CtrlList[i].Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(5992)].ToString().Split(',')[0]].ToString();
												D_CtrlList[i].ShowText = D_CtrlList[i].ComBoxDataTable.Rows[0][D_CtrlList[i].Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(5992)].ToString().Split(',')[1]].ToString();
												D_CtrlList[i].Ctrl_SelectDataRow = D_CtrlList[i].ComBoxDataTable.Rows[0];
												D_CtrlList[i].ComBoxItem_Index = 0;
											}
										}
										catch
										{

										}
										try
										{
											// The unit rate comes from the selected unit row's
											// price column. If no unit row is selected or the
											// value is not numeric, the previous _FUnitRate stays.
											_FUnitRate = Convert.ToDouble(D_CtrlList[i].Ctrl_SelectDataRow[PriceColumnName]);
										}
										catch
										{

										}
									}
									else if (str_ColumnType == LookupStrings.StringLookup.NG7y7jFGA9(9262))
									{
										// Starts from the fixed default string, so an unreadable
										// or empty sale value still yields a formatted value.
										string str_datastr = LookupStrings.StringLookup.NG7y7jFGA9(1652);
										try
										{
											str_datastr = SelectSalesRecordDataRow[D_CtrlList[i].Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(4470)].ToString()].ToString();
										}
										catch { }
										if (str_datastr == "")
										{
											str_datastr = LookupStrings.StringLookup.NG7y7jFGA9(1652);
										}
										// ReturnID and ShowText both get the same DecmailToString
										// result, and the list index is reset to 0.
										D_CtrlList[i].ReturnID = FentaRix.Global_Variables.FunctionSet.DecmailToString(str_datastr);
										D_CtrlList[i].ShowText = FentaRix.Global_Variables.FunctionSet.DecmailToString(str_datastr);
										D_CtrlList[i].ComBoxItem_Index = 0;
									}
									else if (str_ColumnType == LookupStrings.StringLookup.NG7y7jFGA9(9590))
									{
										string str_datastr = LookupStrings.StringLookup.NG7y7jFGA9(1652);
										try
										{
											str_datastr = Convert.ToDouble(SelectSalesRecordDataRow[D_CtrlList[i].Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(4470)].ToString()]).ToString();
										}
										catch { }
										if (str_datastr == "")
										{
											str_datastr = LookupStrings.StringLookup.NG7y7jFGA9(1652);
										}
										D_CtrlList[i].ReturnID = FentaRix.Global_Variables.FunctionSet.DecmailToString(str_datastr);
										D_CtrlList[i].ShowText = FentaRix.Global_Variables.FunctionSet.DecmailToString(str_datastr);
									}
									else
									{
										try
										{
											// Batch handling runs only for a bill that has no main
											// id yet (M_Main_ID empty) and only for the batch
											// column type.
											if (((M_Main_ID == "") && ((D_CtrlList[i].ColumnType).ToString().Trim() == LookupStrings.StringLookup.NG7y7jFGA9(9662))))
											{
												Ctrl_Item.ComBoxDataTable = null;
												// IsBatchonType decides whether this goods item is
												// batch-managed. It gets Ctrl_Item by ref, so it may
												// fill that control.
												if (User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref Ctrl_Item) == true)
												{
													if (D_CtrlList[i].ComBoxDataTable == null)
													{
														string StockID = "";
														// The bill-level stock control wins over the detail
														// stock control. If neither exists, the batch query
														// gets an empty stock id.
														if (Ctrl_Bill_Stock != null)
														{
															StockID = Ctrl_Bill_Stock.ReturnID;
														}
														else if (Ctrl_D_Stock != null)
														{
															StockID = Ctrl_D_Stock.ReturnID;
														}
														string StockPositionID = "";
														if (Ctrl_D_Stock_Position != null)
														{
															StockPositionID = Ctrl_D_Stock_Position.ReturnID;
														}
														D_CtrlList[i].ComBoxDataTable = User_ChangeClass.BatchNoFollow(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), StockID, StockPositionID, D_DataTable, "", "", "", "", "");
														D_CtrlList[i].ComBox_Items = new string[1];
														if (D_CtrlList[i].ComBoxDataTable.Rows.Count > 0)
														{
															// Unlike the other lists, batch items get no
															// trailing placeholder slot: one item per batch row,
															// or a single empty slot when there are none.
															D_CtrlList[i].ComBox_Items = new string[D_CtrlList[i].ComBoxDataTable.Rows.Count];
														}
														for (int j = 0; j < D_CtrlList[i].ComBoxDataTable.Rows.Count; j++)
														{
															D_CtrlList[i].ComBox_Items[j] = D_CtrlList[i].ComBoxDataTable.Rows[j][LookupStrings.StringLookup.NG7y7jFGA9(13412)].ToString();
														}
													}
													try
													{
														if (D_CtrlList[i].ComBoxDataTable.Rows.Count > 0)
														{
															// The first batch row is the default. The product
															// date and valid date controls are filled from it
															// when they exist, and a date that will not parse
															// leaves that control unchanged.
															D_CtrlList[i].ShowText = D_CtrlList[i].ComBoxDataTable.Rows[0][LookupStrings.StringLookup.NG7y7jFGA9(13324)].ToString();
															try
															{
																if (Ctrl_D_BatchNo_ProductDate != null)
																{
																	Ctrl_D_BatchNo_ProductDate.ShowText = Convert.ToDateTime(D_CtrlList[i].ComBoxDataTable.Rows[0][LookupStrings.StringLookup.NG7y7jFGA9(13356)].ToString()).ToString(LookupStrings.StringLookup.NG7y7jFGA9(5924));
																	Ctrl_D_BatchNo_ProductDate.ReturnID = Convert.ToDateTime(D_CtrlList[i].ComBoxDataTable.Rows[0][LookupStrings.StringLookup.NG7y7jFGA9(13356)].ToString()).ToString(LookupStrings.StringLookup.NG7y7jFGA9(5924));
																}
															}
															catch { }
															try
															{
																if (Ctrl_D_BatchNo_ValidDate != null)
																{
																	Ctrl_D_BatchNo_ValidDate.ShowText = Convert.ToDateTime(D_CtrlList[i].ComBoxDataTable.Rows[0][LookupStrings.StringLookup.NG7y7jFGA9(13370)].ToString()).ToString(LookupStrings.StringLookup.NG7y7jFGA9(5924));
																	Ctrl_D_BatchNo_ValidDate.ReturnID = Convert.ToDateTime(D_CtrlList[i].ComBoxDataTable.Rows[0][LookupStrings.StringLookup.NG7y7jFGA9(13370)].ToString()).ToString(LookupStrings.StringLookup.NG7y7jFGA9(5924));
																}
															}
															catch { }
														}
													}
													catch { }
												}
											}
											else if (!((M_Main_ID == "") && (((D_CtrlList[i].ColumnType).ToString().Trim() == LookupStrings.StringLookup.NG7y7jFGA9(9366)) || ((D_CtrlList[i].ColumnType).ToString().Trim() == LookupStrings.StringLookup.NG7y7jFGA9(9378)))))
											{
												// Skips the two excluded column types when M_Main_ID
												// is empty. For everything else the control type
												// decides where the value comes from.
												if ((D_CtrlList[i].CtrlType == LookupStrings.StringLookup.NG7y7jFGA9(7618)))
												{
													string str_DataVlaue = "";
													try
													{
														// This control type takes the sale value when there
														// is one. Otherwise it uses the definition's
														// default, which is matched in upper case against
														// three keywords for start date, start date plus
														// current time, or current time.
														str_DataVlaue = SelectSalesRecordDataRow[D_CtrlList[i].Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(4470)].ToString()].ToString();
													}
													catch { }
													if (str_DataVlaue != "")
													{
														D_CtrlList[i].ShowText = str_DataVlaue;
													}
													else
													{
														if (D_CtrlList[i].Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(11554)].ToString() != "")
														{
															string str_DefValueUpper = D_CtrlList[i].Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(11554)].ToString().ToUpper();
															if (str_DefValueUpper == LookupStrings.StringLookup.NG7y7jFGA9(13578))
															{
																D_CtrlList[i].ShowText = FentaRix.Global_Variables.CommonVariable.Bill_StartDate.ToString(LookupStrings.StringLookup.NG7y7jFGA9(5924));
															}
															else if (str_DefValueUpper == LookupStrings.StringLookup.NG7y7jFGA9(13592))
															{
																D_CtrlList[i].ShowText = FentaRix.Global_Variables.CommonVariable.Bill_StartDate.ToString(LookupStrings.StringLookup.NG7y7jFGA9(5924)) + LookupStrings.StringLookup.NG7y7jFGA9(2514) + DateTime.Now.ToString(LookupStrings.StringLookup.NG7y7jFGA9(5904));
															}
															else if (str_DefValueUpper == LookupStrings.StringLookup.NG7y7jFGA9(13614))
															{
																D_CtrlList[i].ShowText = DateTime.Now.ToString(LookupStrings.StringLookup.NG7y7jFGA9(5904));
															}
														}
													}
												}
												else if (D_CtrlList[i].CtrlType == LookupStrings.StringLookup.NG7y7jFGA9(7598))
												{
													string ReturnID = "";
													string ShowText = "";
													try
													{
														// ReturnID and ShowText come from separate sale
														// columns: the data column and the display half of
														// the comma pair. Each falls back to empty on
														// failure, and both are always written.
														ReturnID = SelectSalesRecordDataRow[D_CtrlList[i].Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(4470)].ToString()].ToString();
													}
													catch { }
													try
													{
														ShowText = SelectSalesRecordDataRow[D_CtrlList[i].Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(5992)].ToString().Split(',')[1]].ToString();
													}
													catch { }
													D_CtrlList[i].ShowText = ShowText;
													D_CtrlList[i].ReturnID = ReturnID;
												}
												else if (D_CtrlList[i].CtrlType == LookupStrings.StringLookup.NG7y7jFGA9(7462))
												{
													try
													{
														// ShowText is read from the column named by the
														// definition's other field. This read is not
														// guarded, so if it fails the outer catch puts the
														// definition's default into ShowText.
														D_CtrlList[i].ReturnID = SelectSalesRecordDataRow[D_CtrlList[i].Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(4470)].ToString()].ToString();
													}
													catch { }
													D_CtrlList[i].ShowText = SelectSalesRecordDataRow[D_CtrlList[i].Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(4558)].ToString()].ToString();
												}
												else if (M_Main_ID != "" || Convert.ToBoolean(D_CtrlList[i].Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(14148)]))
												{
													D_CtrlList[i].ShowText = SelectSalesRecordDataRow[D_CtrlList[i].Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(4470)].ToString()].ToString();
												}
												else
												{
													D_CtrlList[i].ShowText = SelectRow[D_CtrlList[i].Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(4558)].ToString()].ToString();
												}
											}
										}
										catch
										{
											// Any failure in this branch shows the configured
											// default, so the control is never left holding the
											// previous line's text.
											D_CtrlList[i].ShowText = D_CtrlList[i].Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(11554)].ToString();
										}
									}
								}
								// FindGoodsList reads the current control state, so it has to run
								// after every control has been filled. A null result means a new
								// line is built; otherwise quantities are merged into the row it
								// returns.
								DataRow Find_GoodsDataRow = FindGoodsList();
								if (Find_GoodsDataRow == null)
								{
									//填充DataTable数据
									try
									{
										// A scratch table with the same schema, so
										// DataTable.Compute can evaluate formulas against this one
										// row without touching D_DataTable.
										DataTable Temp_DataTable = D_DataTable.Clone();
										DataRow TempDataRow = Temp_DataTable.NewRow();
										DataRow NewDataRow = D_DataTable.NewRow();
										var hasFormula = false;
										// FormulaList is shared across calls. It is filled only
										// while it is empty, so formulas are gathered once and
										// reused for every later line.
										if (FormulaList.Count == 0)
										{
											hasFormula = true;
										}
										//获取控件内容
										for (int j = 0; j < D_CtrlRows.Length; j++)
										{
											string ColumnName_DataRow = D_CtrlRows[j][LookupStrings.StringLookup.NG7y7jFGA9(4470)].ToString();
											string str_DefValueMethod = D_CtrlRows[j][LookupStrings.StringLookup.NG7y7jFGA9(4634)].ToString();
											string str_DefValue = D_CtrlRows[j][LookupStrings.StringLookup.NG7y7jFGA9(11554)].ToString();
											string str_DataValue = "";
											string str_ShowText = "";
											bool is_Ctrl = false;
											if (D_DataTable.Columns.Contains(ColumnName_DataRow))
											{
												// Definitions that have a control type, or whose
												// flag is set, get their value from the matching
												// control. That control is found by reference
												// equality of its definition row.
												if (((D_CtrlRows[j][LookupStrings.StringLookup.NG7y7jFGA9(7220)].ToString() != "") || (Convert.ToBoolean(D_CtrlRows[j][LookupStrings.StringLookup.NG7y7jFGA9(14148)]))))
												{
													for (int i = 0; i < D_CtrlList.Count; i++)
													{
														if (D_CtrlList[i].Ctrl_DataRow == D_CtrlRows[j])
														{
															is_Ctrl = true;
															if (D_CtrlList[i].CtrlType.ToUpper() == LookupStrings.StringLookup.NG7y7jFGA9(7462).ToUpper() || D_CtrlList[i].CtrlType.ToUpper() == LookupStrings.StringLookup.NG7y7jFGA9(11582).ToUpper())
															{
																// For this control type, a U-button control copies
																// its text into ReturnID and leaves str_DataValue
																// empty, so the text path below stores the value.
																// Other controls of the type store their ReturnID
																// directly.
																if (D_CtrlList[i].Is_U_Button == true)
																{
																	try
																	{
																		D_CtrlList[i].ReturnID = D_CtrlList[i].ShowText;
																	}
																	catch { }
																}
																else
																{
																	str_DataValue = D_CtrlList[i].ReturnID;
																}
															}
															str_ShowText = D_CtrlList[i].ShowText;
															break;
														}
													}
													// The unit column type is kept out of the text
													// fallback. It only gets a value here when
													// str_DataValue is non-empty.
													if (((str_DataValue == "") && (D_CtrlRows[j][LookupStrings.StringLookup.NG7y7jFGA9(7490)].ToString() != LookupStrings.StringLookup.NG7y7jFGA9(9626))))
													{
														if (is_Ctrl == true)
														{
															if (D_CtrlRows[j][LookupStrings.StringLookup.NG7y7jFGA9(7220)].ToString() == LookupStrings.StringLookup.NG7y7jFGA9(7618))
															{
																if (str_ShowText != "")
																{
																	//判断DEFVALUE的内容
																	if (str_DefValueMethod.ToLower() == LookupStrings.StringLookup.NG7y7jFGA9(11626) && !string.IsNullOrWhiteSpace(str_DefValue))
																	{
																		string str_Method = str_DefValueMethod.ToLower();
																		if (str_Method == LookupStrings.StringLookup.NG7y7jFGA9(11636))
																		{
																			str_ShowText = Convert.ToDateTime(str_ShowText).ToString(LookupStrings.StringLookup.NG7y7jFGA9(11636));
																		}
																		else if (str_Method == LookupStrings.StringLookup.NG7y7jFGA9(11648))
																		{
																			str_ShowText = Convert.ToDateTime(str_ShowText).ToString(LookupStrings.StringLookup.NG7y7jFGA9(11728));
																		}
																		else if (str_Method == LookupStrings.StringLookup.NG7y7jFGA9(11664))
																		{
																			str_ShowText = Convert.ToDateTime(str_ShowText).ToString(LookupStrings.StringLookup.NG7y7jFGA9(11744));
																		}
																		else if (str_Method == LookupStrings.StringLookup.NG7y7jFGA9(11684))
																		{
																			str_ShowText = Convert.ToDateTime(str_ShowText).ToString(LookupStrings.StringLookup.NG7y7jFGA9(11684));
																		}
																		else if (str_Method == LookupStrings.StringLookup.NG7y7jFGA9(11700))
																		{
																			str_ShowText = Convert.ToDateTime(str_ShowText).ToString(LookupStrings.StringLookup.NG7y7jFGA9(11764));
																		}
																		else if (str_Method == LookupStrings.StringLookup.NG7y7jFGA9(11708))
																		{
																			str_ShowText = Convert.ToDateTime(str_ShowText).ToString(LookupStrings.StringLookup.NG7y7jFGA9(11772));
																		}
																		else if (str_Method == LookupStrings.StringLookup.NG7y7jFGA9(11720))
																		{
																			str_ShowText = Convert.ToDateTime(str_ShowText).ToString(LookupStrings.StringLookup.NG7y7jFGA9(11720));
																		}
																	}

																	// Get_Ctrl_DefValue converts the text using the
																	// definition's method before it is stored.
																	TempDataRow[ColumnName_DataRow] = Get_Ctrl_DefValue(str_DefValueMethod, str_ShowText);
																}
																else if (str_DefValueMethod != LookupStrings.StringLookup.NG7y7jFGA9(11784))
																{
																	// An empty date-type control writes an empty string,
																	// unless the method equals the one excluded lookup
																	// value, in which case the column is left as it is.
																	TempDataRow[ColumnName_DataRow] = "";
																}
															}
															else
															{
																TempDataRow[ColumnName_DataRow] = Get_Ctrl_DefValue(str_DefValueMethod, str_ShowText);
															}
														}
														else
														{
															if (str_ShowText == "")
															{
																// No control exists for this definition, so the
																// configured default is used when there is no text.
																TempDataRow[ColumnName_DataRow] = Get_Ctrl_DefValue(str_DefValueMethod, str_DefValue);
															}
															else
															{
																TempDataRow[ColumnName_DataRow] = Get_Ctrl_DefValue(str_DefValueMethod, str_ShowText);
															}
														}
													}
													else
													{
														TempDataRow[ColumnName_DataRow] = Get_Ctrl_DefValue(str_DefValueMethod, str_DataValue);
													}
													// A definition can name a second column that
													// receives the same text. That column is converted
													// with its own definition's method, found by a
													// case-insensitive name match; if none matches, the
													// current method is kept.
													if (D_CtrlRows[j][LookupStrings.StringLookup.NG7y7jFGA9(11804)].ToString() != "")
													{
														for (int k = 0; k < D_CtrlRows.Length; k++)
														{
															if (D_CtrlRows[j][LookupStrings.StringLookup.NG7y7jFGA9(11804)].ToString().ToUpper() == D_CtrlRows[k][LookupStrings.StringLookup.NG7y7jFGA9(4470)].ToString().ToUpper())
															{
																str_DefValueMethod = D_CtrlRows[k][LookupStrings.StringLookup.NG7y7jFGA9(4634)].ToString();
																break;
															}
														}
														TempDataRow[D_CtrlRows[j][LookupStrings.StringLookup.NG7y7jFGA9(11804)].ToString()] = Get_Ctrl_DefValue(str_DefValueMethod, str_ShowText);
													}
												}
												else
												{
													// Columns without a control take the configured
													// default, except for one source kind and one
													// default value. The branches below can then
													// overwrite it from the goods row or from the
													// selected unit's price.
													if (D_CtrlRows[j][LookupStrings.StringLookup.NG7y7jFGA9(11882)].ToString() != LookupStrings.StringLookup.NG7y7jFGA9(1326) && str_DefValue != LookupStrings.StringLookup.NG7y7jFGA9(5948))
													{
														TempDataRow[ColumnName_DataRow] = Get_Ctrl_DefValue(str_DefValueMethod, str_DefValue);
													}
													if (D_CtrlRows[j][LookupStrings.StringLookup.NG7y7jFGA9(11882)].ToString() == LookupStrings.StringLookup.NG7y7jFGA9(3762))
													{
														if (D_CtrlRows[j][LookupStrings.StringLookup.NG7y7jFGA9(4558)].ToString() != "")
														{
															TempDataRow[ColumnName_DataRow] = Get_Ctrl_DefValue(str_DefValueMethod, SelectRow[D_CtrlRows[j][LookupStrings.StringLookup.NG7y7jFGA9(4558)].ToString()].ToString());
														}
													}
													if (D_CtrlRows[j][LookupStrings.StringLookup.NG7y7jFGA9(7490)].ToString() == LookupStrings.StringLookup.NG7y7jFGA9(9634) && Ctrl_D_UnitName != null)
													{
														// Needs a unit control with a selected row. If
														// Ctrl_D_UnitName has no selection this throws and
														// the outer catch reports the error, so no line is
														// added.
														TempDataRow[ColumnName_DataRow] = Get_Ctrl_DefValue(str_DefValueMethod, Ctrl_D_UnitName.Ctrl_SelectDataRow[PriceColumnName].ToString());
													}
												}

												//公式字段控件处理
												if (hasFormula == true)
												{
													if (D_CtrlRows[j][LookupStrings.StringLookup.NG7y7jFGA9(4654)].ToString() != "")
													{
														// Each formula entry holds the target column, its
														// conversion method and the expression text.
														string[] arr_Formula = new string[3];
														arr_Formula[0] = ColumnName_DataRow;
														arr_Formula[1] = str_DefValueMethod;
														arr_Formula[2] = D_CtrlRows[j][LookupStrings.StringLookup.NG7y7jFGA9(4654)].ToString();

														FormulaList.Add(arr_Formula);
													}
												}

												NewDataRow[ColumnName_DataRow] = TempDataRow[ColumnName_DataRow];
											}
										}

										// The scratch row must be in its table before Compute,
										// which evaluates the expression over the table's rows
										// (here just this one).
										Temp_DataTable.Rows.Add(TempDataRow);
										// Formulas run in list order, and each result is written
										// back into the scratch row, so a later formula can use an
										// earlier formula's result.
										for (int j = 0; j < FormulaList.Count; j++)
										{
											string[] arr_Formula = FormulaList[j];
											object obj_Formula = Temp_DataTable.Compute(arr_Formula[2].ToString(), "");
											if (obj_Formula == null)
											{
												// A null result is stored as DBNull so the DataRow
												// accepts it.
												obj_Formula = DBNull.Value;
											}
											TempDataRow[arr_Formula[0]] = obj_Formula;
											NewDataRow[arr_Formula[0]] = obj_Formula;

										}

										// Row numbers continue from the highest one. If the highest
										// holds 4, the new row gets 5. An empty table starts at 0.
										if (D_DataTable.Rows.Count == 0)
										{
											NewDataRow[CommonVariable.PDA_RowNum] = 0;
										}
										else
										{
											// Starting at -1 lets a table whose rows are all
											// deleted give the new row number 0.
											int maxRowNum = -1;
											foreach (DataRow numRow in D_DataTable.Rows)
											{
												// Fields of a deleted row cannot be read and would
												// throw, so deleted rows are skipped.
												if (numRow.RowState == DataRowState.Deleted) continue;
												maxRowNum = Math.Max(maxRowNum, Convert.ToInt32(numRow[CommonVariable.PDA_RowNum]));
											}
											NewDataRow[CommonVariable.PDA_RowNum] = maxRowNum + 1;
										}
										D_DataTable.Rows.Add(NewDataRow);

										// The scratch table is only needed for Compute and is
										// disposed once the real row has been added.
										Temp_DataTable.Dispose();

										GridViewType Item = new GridViewType();
										Item.SourceRow = NewDataRow;
										Item.CheckedValue = false;
										//更改数据源
										NewAdapter.AddItem(Item);
										if (CommonVariable.Temporary_NewBill_BackUp == true)
										{

											// With backup enabled, the new row is saved to the
											// local table under its row number.
											FentaRix.Global_Variables.FunctionSet.Temporary_Sqlite_New_Save(this, D_TableName_CE, Convert.ToInt32(NewDataRow[CommonVariable.PDA_RowNum]), NewDataRow, LookupStrings.StringLookup.NG7y7jFGA9(11488));
										}
									}
									catch (Exception ex)
									{
										FentaRix.Global_Variables.FunctionSet.MessgeError(context, ex, "", LookupStrings.StringLookup.NG7y7jFGA9(11936), LookupStrings.StringLookup.NG7y7jFGA9(14166) + BillName, true);
									}
								}
								else
								{
									try
									{
										// Converting the current quantity first throws if it is
										// not numeric, so the merge is abandoned before anything
										// is changed.
										Convert.ToDouble(Find_GoodsDataRow[D_Qty_ColumnName]);
										int index_rowId = D_DataTable.Rows.IndexOf(Find_GoodsDataRow);
										// The added quantity comes from the goods-number control,
										// not from the sale row. Example: an existing 3 plus a
										// control value of 2 gives 5.
										Find_GoodsDataRow[D_Qty_ColumnName] = Convert.ToDouble(Find_GoodsDataRow[D_Qty_ColumnName]) + Convert.ToDouble(Ctrl_D_GoodsNumber.ShowText);
										// The adapter is indexed by the row's position in
										// D_DataTable, so the two must stay in the same order.
										NewAdapter[index_rowId].SourceRow[D_Qty_ColumnName] = Find_GoodsDataRow[D_Qty_ColumnName];

										// The merged row's values are copied into a scratch row so
										// formulas such as amount can be recomputed from the new
										// quantity.
										DataTable Temp_DataTable = D_DataTable.Clone();
										DataRow TempDataRow = Temp_DataTable.NewRow();
										int Col_Count = D_DataTable.Columns.Count;
										for (int j = 0; j < Col_Count; j++)
										{
											TempDataRow[j] = Find_GoodsDataRow[j];
										}
										Temp_DataTable.Rows.Add(TempDataRow);

										// Same one-time gathering of formulas as for a new line,
										// for the case where FormulaList is still empty when the
										// first line is merged.
										if (FormulaList.Count == 0)
										{
											//获取控件内容
											for (int j = 0; j < D_CtrlRows.Length; j++)
											{
												string ColumnName_DataRow = D_CtrlRows[j][LookupStrings.StringLookup.NG7y7jFGA9(4470)].ToString();
												string str_DefValueMethod = D_CtrlRows[j][LookupStrings.StringLookup.NG7y7jFGA9(4634)].ToString();

												//公式字段控件处理
												if (D_CtrlRows[j][LookupStrings.StringLookup.NG7y7jFGA9(4654)].ToString() != "")
												{
													string[] arr_Formula = new string[3];
													arr_Formula[0] = ColumnName_DataRow;
													arr_Formula[1] = str_DefValueMethod;
													arr_Formula[2] = D_CtrlRows[j][LookupStrings.StringLookup.NG7y7jFGA9(4654)].ToString();

													FormulaList.Add(arr_Formula);
												}
											}
										}
										for (int j = 0; j < FormulaList.Count; j++)
										{
											string[] arr_Formula = FormulaList[j];
											// Each result is written to the scratch row, the real
											// row and the adapter's row, so all three agree.
											object obj_Formula = Temp_DataTable.Compute(arr_Formula[2].ToString(), "");
											if (obj_Formula == null)
											{
												obj_Formula = DBNull.Value;
											}
											TempDataRow[arr_Formula[0]] = obj_Formula;
											Find_GoodsDataRow[arr_Formula[0]] = obj_Formula;
											NewAdapter[index_rowId].SourceRow[arr_Formula[0]] = obj_Formula;


										}

										Temp_DataTable.Dispose();

										if (CommonVariable.Temporary_NewBill_BackUp == true)
										{
											// The backup row is deleted and saved again under the
											// same row number, replacing the stored copy with the
											// merged values.
											int RowNum = Convert.ToInt32(Find_GoodsDataRow[CommonVariable.PDA_RowNum]);


											FentaRix.Global_Variables.FunctionSet.Temporary_Sqlite_New_Delete(this, D_TableName_CE, RowNum, LookupStrings.StringLookup.NG7y7jFGA9(11488));
											FentaRix.Global_Variables.FunctionSet.Temporary_Sqlite_New_Save(this, D_TableName_CE, Convert.ToInt32(Find_GoodsDataRow[CommonVariable.PDA_RowNum]), Find_GoodsDataRow, LookupStrings.StringLookup.NG7y7jFGA9(11488));
										}
									}
									catch (Exception ex)
									{
										FentaRix.Global_Variables.FunctionSet.MessgeError(context, ex, "", LookupStrings.StringLookup.NG7y7jFGA9(4734), LookupStrings.StringLookup.NG7y7jFGA9(14184) + BillName, true);
									}
								}
								//清空控件样式
								Clear_D_CtrlListText_Value(false, 2);
								if (SelectRow != null)
								{
									SelectRow = null;
								}
							}
						}
					}
				}
				else//加入商品清单界面
				{
					// List path: builds one filter template from every required column, fills it
					// per sale row and uses it to find a line to merge with.
					string str_Req_Warning = "";

					for (int j = 0; j < D_CtrlList.Count; j++)
					{
						CtrlMessage item = D_CtrlList[j];//获取控件属性
						// Only definitions with the required flag join the template. Each is
						// tested for equality with a placeholder made from the upper-cased column
						// name.
						if (Convert.ToBoolean(item.Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(12226)]))
						{
							string str_CtrlPrompt = LookupStrings.StringLookup.NG7y7jFGA9(14192) + item.Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(4470)].ToString().ToUpper() + LookupStrings.StringLookup.NG7y7jFGA9(4628);
							// The data type picks how the placeholder is wrapped in the
							// expression. The first two types compare it as is, while date-type
							// columns of the matching .NET type and all other types use other
							// wrappers.
							if ((item.DataType.ToUpper() == LookupStrings.StringLookup.NG7y7jFGA9(7588).ToUpper()) || (item.DataType.ToUpper() == LookupStrings.StringLookup.NG7y7jFGA9(7572).ToUpper()))
							{
								if (str_Req_Warning == "")
								{
									str_Req_Warning = LookupStrings.StringLookup.NG7y7jFGA9(8226) + item.Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(4470)].ToString() + LookupStrings.StringLookup.NG7y7jFGA9(802) + str_CtrlPrompt;
								}
								else
								{
									// Every term after the first is appended with a joining lookup
									// string, so the result is a single filter expression.
									str_Req_Warning = str_Req_Warning + LookupStrings.StringLookup.NG7y7jFGA9(12328) + item.Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(4470)].ToString() + LookupStrings.StringLookup.NG7y7jFGA9(802) + str_CtrlPrompt;
								}
							}
							else if (item.DataType.ToUpper() == LookupStrings.StringLookup.NG7y7jFGA9(11784).ToUpper() && ((D_DataTable.Columns[item.Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(4470)].ToString()]).DataType).ToString() == LookupStrings.StringLookup.NG7y7jFGA9(12366))
							{
								if (str_Req_Warning == "")
								{
									str_Req_Warning = LookupStrings.StringLookup.NG7y7jFGA9(8226) + item.Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(4470)].ToString() + LookupStrings.StringLookup.NG7y7jFGA9(6080) + str_CtrlPrompt + LookupStrings.StringLookup.NG7y7jFGA9(3792);
								}
								else
								{
									str_Req_Warning = str_Req_Warning + LookupStrings.StringLookup.NG7y7jFGA9(12328) + item.Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(4470)].ToString() + LookupStrings.StringLookup.NG7y7jFGA9(6080) + str_CtrlPrompt + LookupStrings.StringLookup.NG7y7jFGA9(3792);
								}
							}
							else
							{
								if (str_Req_Warning == "")
								{
									str_Req_Warning = LookupStrings.StringLookup.NG7y7jFGA9(12400) + item.Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(4470)].ToString() + LookupStrings.StringLookup.NG7y7jFGA9(12420) + str_CtrlPrompt + LookupStrings.StringLookup.NG7y7jFGA9(3792);
								}
								else
								{
									str_Req_Warning = str_Req_Warning + LookupStrings.StringLookup.NG7y7jFGA9(12438) + item.Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(4470)].ToString() + LookupStrings.StringLookup.NG7y7jFGA9(12420) + str_CtrlPrompt + LookupStrings.StringLookup.NG7y7jFGA9(3792);
								}
							}
						}
					}
					// The row-number column is added if it is missing, because the renumbering at
					// the end writes to it for every row.
					if (!D_DataTable.Columns.Contains(CommonVariable.PDA_RowNum))
					{
						D_DataTable.Columns.Add(CommonVariable.PDA_RowNum, typeof(int));
					}

					for (int j = 0; j < Sale_Table.Rows.Count; j++)
					{
						RunOnUiThread(() =>
						{
							Set_IsEdit_Value(false);
						});
						if (SalesRecord_Adapter.ListItem[j].IsSelect)
						{
							// Each row starts from a fresh copy of the template, so one row's
							// values never leak into the next row's expression.
							string str_Exp = str_Req_Warning;
							DataRow dr_Item = D_DataTable.NewRow();
							for (int i = 0; i < Sale_Table.Columns.Count; i++)
							{
								// A null or DBNull value swaps both placeholder forms for a fixed
								// substitute, so the expression stays valid.
								if (Sale_Table.Rows[j][Sale_Table.Columns[i].ColumnName] == null || Sale_Table.Rows[j][Sale_Table.Columns[i].ColumnName] == System.DBNull.Value)
								{
									str_Exp = str_Exp.Replace(LookupStrings.StringLookup.NG7y7jFGA9(14198) + Sale_Table.Columns[i].ColumnName.ToUpper() + LookupStrings.StringLookup.NG7y7jFGA9(4628), LookupStrings.StringLookup.NG7y7jFGA9(14206));

									str_Exp = str_Exp.Replace(LookupStrings.StringLookup.NG7y7jFGA9(14226) + Sale_Table.Columns[i].ColumnName.ToUpper() + LookupStrings.StringLookup.NG7y7jFGA9(14236), LookupStrings.StringLookup.NG7y7jFGA9(14206));
								}
								else
								{
									// The placeholder is replaced with the raw string form of the
									// value.
									str_Exp = str_Exp.Replace(LookupStrings.StringLookup.NG7y7jFGA9(14192) + Sale_Table.Columns[i].ColumnName.ToUpper() + LookupStrings.StringLookup.NG7y7jFGA9(4628), Sale_Table.Rows[j][Sale_Table.Columns[i].ColumnName].ToString());
								}

								// Only columns that D_DataTable also has are copied, and extra
								// sale columns are ignored.
								if (D_DataTable.Columns.Contains(Sale_Table.Columns[i].ColumnName))
								{
									dr_Item[Sale_Table.Columns[i].ColumnName] = Sale_Table.Rows[j][Sale_Table.Columns[i].ColumnName];
								}
							}

							// With no required columns the expression is empty and Select returns
							// every row, so any existing line is a match and the first row absorbs
							// the quantity.
							DataRow[] result = D_DataTable.Select(str_Exp);
							if (result.Length != 0)//表示合并行了
							{
								int index_rowId = D_DataTable.Rows.IndexOf(result[0]);
								// Quantities are summed. Example: an existing 4 plus a sale row of
								// 1 gives 5, and the adapter row at the same index is updated to
								// match.
								result[0][D_Qty_ColumnName] = Convert.ToDouble(result[0][D_Qty_ColumnName]) + Convert.ToDouble(dr_Item[D_Qty_ColumnName]);
								NewAdapter[index_rowId].SourceRow[D_Qty_ColumnName] = result[0][D_Qty_ColumnName];

								DataTable Temp_DataTable = D_DataTable.Clone();
								DataRow TempDataRow = Temp_DataTable.NewRow();
								for (int i = 0; i < D_DataTable.Columns.Count; i++)
								{
									TempDataRow[i] = result[0][i];
								}
								Temp_DataTable.Rows.Add(TempDataRow);

								if (FormulaList.Count == 0)
								{
									//获取控件内容
									for (int i = 0; i < D_CtrlRows.Length; i++)
									{
										string ColumnName_DataRow = D_CtrlRows[i][LookupStrings.StringLookup.NG7y7jFGA9(4470)].ToString();
										string str_DefValueMethod = D_CtrlRows[i][LookupStrings.StringLookup.NG7y7jFGA9(4634)].ToString();

										//公式字段控件处理
										if (D_CtrlRows[i][LookupStrings.StringLookup.NG7y7jFGA9(4654)].ToString() != "")
										{
											string[] arr_Formula = new string[3];
											arr_Formula[0] = ColumnName_DataRow;
											arr_Formula[1] = str_DefValueMethod;
											arr_Formula[2] = D_CtrlRows[i][LookupStrings.StringLookup.NG7y7jFGA9(4654)].ToString();

											FormulaList.Add(arr_Formula);
										}
									}
								}
								for (int i = 0; i < FormulaList.Count; i++)
								{
									string[] arr_Formula = FormulaList[i];
									// Formulas are recomputed from the merged values, as in the
									// control path, and the results are written to the detail row
									// and its adapter row.
									object obj_Formula = Temp_DataTable.Compute(arr_Formula[2].ToString(), "");
									TempDataRow[arr_Formula[0]] = obj_Formula;
									result[0][arr_Formula[0]] = obj_Formula;
									NewAdapter[index_rowId].SourceRow[arr_Formula[0]] = obj_Formula;

								}

								Temp_DataTable.Dispose();
							}
							else
							{
								// New rows are added without a row number. The renumbering below
								// gives every row one.
								D_DataTable.Rows.Add(dr_Item);
							}
						}
					}

					// The grid is rebuilt from scratch so it matches the merged and appended rows
					// in table order.
					NewAdapter.GoodsList.Clear();
					GoodsListView.Clear();

					if (CommonVariable.Temporary_NewBill_BackUp == true)
					{
						// With backup enabled, two statements are run against the local backup
						// table for this detail table before its rows are saved again.
						FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(context, ConnectionType.SQLite, LookupStrings.StringLookup.NG7y7jFGA9(8914) + D_TableName_CE + LookupStrings.StringLookup.NG7y7jFGA9(8944), false, 60, false, true);
						FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(context, ConnectionType.SQLite, LookupStrings.StringLookup.NG7y7jFGA9(8914) + D_TableName_CE + LookupStrings.StringLookup.NG7y7jFGA9(8964), false, 60, false, true);
					}

					for (int i = 0; i < D_DataTable.Rows.Count; i++)
					{
						// Rows are renumbered 0 to Count-1 in table order. Example: three rows get
						// 0, 1 and 2, whatever numbers they held before.
						D_DataTable.Rows[i][CommonVariable.PDA_RowNum] = i;

						GridViewType Item = new GridViewType();
						Item.SourceRow = D_DataTable.Rows[i];
						Item.CheckedValue = false;
						NewAdapter.AddItem(Item);
						if (CommonVariable.Temporary_NewBill_BackUp == true)
						{
							// Each row is saved to the backup under its new number, so the backup
							// matches the rebuilt list.
							FentaRix.Global_Variables.FunctionSet.Temporary_Sqlite_New_Save(context, D_TableName_CE, Convert.ToInt32(D_DataTable.Rows[i][CommonVariable.PDA_RowNum]), D_DataTable.Rows[i], LookupStrings.StringLookup.NG7y7jFGA9(11488));
						}
					}

				}
				((Activity)context).RunOnUiThread(() =>
				{
					// Both paths end by refreshing the goods view on the UI thread.
					RefreshGoodsView();
				});
			}
			catch (Exception ex)
			{
				((Activity)context).RunOnUiThread(() =>
				{
					// The error is shown on the UI thread, so reporting it works even when this
					// method runs off it.
					FentaRix.Global_Variables.FunctionSet.MessgeError(context, ex, "", String.Format(LookupStrings.StringLookup.NG7y7jFGA9(14278)), String.Format(LookupStrings.StringLookup.NG7y7jFGA9(14166) + BillName + LookupStrings.StringLookup.NG7y7jFGA9(12590)), true);
				});
			}
		}

		#endregion


	}
}
