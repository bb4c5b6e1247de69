/*
 * Looks up the goods record for one bill detail line, from a scanned barcode (optionally checked
 * as a serial number against stock) or from a goods ID. It then fills the shared CacheDataSet with
 * the goods table plus per-control unit, price, batch and stock-quantity tables, and keeps the
 * first match in the shared SelectRow field. Every early stop is made by throwing an exception:
 * the outer catch copies its message into Fast_ErrorStr, which is returned, and posts an error
 * dialog through RunOnUiThread. At the end the result goes either to HandleBarcodeSelection on the
 * UI thread or, in fast-barcode mode, to SelectGoodsCheck with Goods_SelectMessageComplete and
 * ResetSelection as callbacks.
 */
using System;

using System.Data;

using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Views;
using Android.Widget;
using Environment = Android.OS.Environment;
using Mono.Data.Sqlite;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using Uri = Android.Net.Uri;
using File = Java.IO.File;
using XH_Bill;

namespace XH_Bill_SN
{
	public partial class Bill_SN_Check_Activity : Activity
	{
		/// : 物流检验查询商品资料－物料引用
		/// <summary>
		/// 物料检验－物料引用
		/// </summary>
		/// <param name="context"></param>
		/// <param name="IsSelectBarCode"></param>
		/// <param name="Select_BarCodeValue"></param>
		/// <param name="Select_GoodsID"></param>
		/// <param name="Select_GoodsNumber"></param>
		public string Goods_SelectMessage(Context context, bool IsSelectBarCode, string Select_BarCodeValue, string Select_GoodsID = "", string Select_GoodsNumber = "1")
		{
			// SelectState carries the caller's options and the error text; its Fast_ErrorStr is
			// the return value, and the same object is handed to the error dialog in the outer
			// catch.
			SelectState 结果 = new SelectState();
			结果.Activity = this;
			 结果.IsSelectBarCode = IsSelectBarCode;
			
			 结果.Select_GoodsNumber = Select_GoodsNumber;

			// Mirrors the flag into an activity field, so the value stays available after this
			// call's local state is gone.
			Select_IsSelectBarCode = 结果.IsSelectBarCode;
			// Starts empty; a non-empty value on return holds the message of whatever stopped or
			// failed the lookup.
			结果.Fast_ErrorStr = "";
			try
			{
				// Owner points back at the SelectState, and later steps read the barcode flag and
				// goods number through 物料参数集.Owner.
				BarCodeRequest 物料参数集 = new BarCodeRequest();
				物料参数集.Owner = 结果;

				// The previous cache is disposed and replaced, so each call rebuilds CacheDataSet
				// from scratch and no table from an earlier lookup survives; the unit rate also
				// resets to 1.
				CacheDataSet.Dispose();
				CacheDataSet = new DataSet();
				_FUnitRate = 1;

				物料参数集.BarCode_String = Select_BarCodeValue;
				#region 检查一物一码物料
				try
				{//检查一物一码物料
				        // Runs only when a barcode was given, barcode mode is on and
				        // autoFillSerial is set. The rule is applied to the current EText_Barcode
				        // text, not to Select_BarCodeValue, and a non-empty BarCodeValue replaces
				        // the search string. The parsed result stays in barCodeMessage, which
				        // later Select_GoodsMessage calls receive by ref.
				        if (物料参数集.BarCode_String != "" && 物料参数集.Owner.IsSelectBarCode == true && autoFillSerial == true)
					{
						barCodeMessage = FunctionSet.Bill_BarCodeRule(this, EText_Barcode.Text.Trim());
						if (barCodeMessage != null && barCodeMessage.BarCodeValue != "")
						{
							物料参数集.BarCode_String = barCodeMessage.BarCodeValue;
							
							RunOnUiThread(new Action(ShowScannedBarcode));
						}
					}
				}
				catch (Exception EX)
				{
					物料参数集.Owner.Fast_ErrorStr = "数据表： '" + Select_BarCodeValue + "' 超过 65001 行.  请联系技术人员.";
					// The thrown message is what the outer catch finally stores in Fast_ErrorStr
					// and shows.
					throw new Exception("物料1有误!");
				}
				#endregion

				// IsGridReady is rechecked between stages; when it is false, the method stops
				// through the outer catch instead of filling the cache further.
				if (!IsGridReady)
				{
					throw new Exception("检查完成！");
				}
				#region 初始物料参数集
				物料参数集.BarCode_Table = new DataTable("物料1");
				// The per-bill setting "<BillName>_SN读取方式" must equal true.ToString(), that is
				// "True", to switch on serial-number stock checking; any other text uses the plain
				// barcode branch.
				string String_SnReadType = FunctionSet.ReadLoginSetValue(this, this.BillName + "_SN读取方式", "").ToString();
				Select_SN_Value = "";
				#endregion
				#region 条码箱查询物料
				if (物料参数集.Owner.IsSelectBarCode == true)
				{
					///单据要有库存
					if (String_SnReadType == true.ToString())
					{
						#region 序列号库存检验
						// Stock preference is the detail-line stock control first, then the
						// bill-header stock control; a blank ReturnID is skipped.
						string SelStockID = "";
						if (Ctrl_D_Stock != null && Ctrl_D_Stock.ReturnID.Trim() != "")
						{
							SelStockID = Ctrl_D_Stock.ReturnID;
						}
						if (SelStockID == "" && Ctrl_Bill_Stock != null && Ctrl_Bill_Stock.ReturnID.Trim() != "")
						{
							SelStockID = Ctrl_Bill_Stock.ReturnID;
						}
						// Returns the goods ID for the serial, or an empty string when there is
						// none, and can rewrite SelStockID by ref, so the empty-stock check below
						// sees the value after this call.
						string SN_IsStock_GoodsID = SN_ChangeClass.Get_SN_IsStock(null, BillName, Select_BarCodeValue, ref SelStockID);

						string SN_IsStock_GoodsIDStr = "";
						if (SN_IsStock_GoodsID != "")
						{
							// The goods ID is quoted, with single quotes doubled, only when the
							// detail goods-ID column is a string; otherwise it is appended
							// unquoted. For example goods ID A'1 in a string column gives " and
							// <column>='A''1'".
							if (D_DataTable.Columns[D_GoodsID_ColumnName].DataType.ToString().ToUpper() == "System.String".ToUpper())
							{

								SN_IsStock_GoodsIDStr = " and " + D_GoodsID_ColumnName + "='" + (SN_IsStock_GoodsID ?? "").Replace("'", "''") + "'";
							}
							else
							{
								SN_IsStock_GoodsIDStr = " and " + D_GoodsID_ColumnName + "=" + SN_IsStock_GoodsID;
							}

							// A row in SN_Table with this serial (and goods) stops the lookup with
							// a barcode error.
							if (SN_Privilege.SN_Table.Select(SN_Privilege.Sn_SerialNumberColumn + "='" + (物料参数集.BarCode_String ?? "").Replace("'", "''") + "'" + SN_IsStock_GoodsIDStr).Length != 0)
							{
								RunOnUiThread(new Action(物料参数集.ShowBarcodeError));
								throw new Exception("检查完成！");
							}
						}

						// When no stock could be resolved, the barcode is reported as not found
						// and the lookup stops.
						if (SelStockID == "")
						{
							RunOnUiThread(new Action(ReportBarcodeNotFound));
							throw new Exception("检查完成！");
						}
						#endregion

						try
						{//单据主仓库无主表可选多仓库时，扫描物料变更主表选项中第一项对应选项
							// Runs only when the detail stock control exists but has no selection:
							// its combo list is built on first use, then the entry matching the
							// resolved stock is selected. Any exception in this block is
							// swallowed, so the lookup goes on.
							if (Ctrl_D_Stock != null && Ctrl_D_Stock.ReturnID.Trim() == "")
							{
								if (Ctrl_D_Stock.ComBoxDataTable == null)
								{
									string SelectSql = User_ChangeClass.Bill_Select_Before_Judge(context, this.BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Ctrl_D_Stock, Ctrl_D_Stock.Ctrl_DataRow[StruckList.检索数据2].ToString(), false, SelectRow);
									Ctrl_D_Stock.ComBoxDataTable = FunctionSet.ExecuteFill(this, SelectSql, null, true);
									// Store_Jurisdiction narrows the list. Its entries are joined
									// as a quoted comma list (S1 and S2 give "'S1','S2'"), used in
									// an IN filter on the second field of 呈现绑定, and the filtered
									// view replaces the table.
									if (CommonVariable.Store_Jurisdiction.Count > 0)
									{
										string Store_Jurisdictionstr = "";
										for (int j = 0; j < CommonVariable.Store_Jurisdiction.Count; j++)
										{
											if (j == 0)
											{
												Store_Jurisdictionstr = "'" + CommonVariable.Store_Jurisdiction[j].ToString() + "'";
											}
											else
											{
												Store_Jurisdictionstr += "," + "'" + CommonVariable.Store_Jurisdiction[j].ToString() + "'";
											}
										}
										// 呈现绑定 holds two comma-separated field names: index 0 is
										// compared with stock IDs below, and index 1 is the
										// display text used for the items.
										Ctrl_D_Stock.ComBoxDataTable.DefaultView.RowFilter = "" + Ctrl_D_Stock.Ctrl_DataRow[StruckList.呈现绑定].ToString().Split(',')[1].ToString() + " in (" + Store_Jurisdictionstr + ")";
										Ctrl_D_Stock.ComBoxDataTable = Ctrl_D_Stock.ComBoxDataTable.DefaultView.ToTable();
									}

									// Items get one slot more than the row count, with the last
									// one left blank. With 3 rows there are 4 items and index 3 is
									// ""; with zero rows there is a single blank item.
									Ctrl_D_Stock.ComBox_Items = new String[1];
									if (Ctrl_D_Stock.ComBoxDataTable.Rows.Count > 0)
									{
										Ctrl_D_Stock.ComBox_Items = new String[Ctrl_D_Stock.ComBoxDataTable.Rows.Count + 1];
									}
									for (int j = 0; j < Ctrl_D_Stock.ComBoxDataTable.Rows.Count; j++)
									{
										Ctrl_D_Stock.ComBox_Items[j] = Ctrl_D_Stock.ComBoxDataTable.Rows[j][Ctrl_D_Stock.Ctrl_DataRow[StruckList.呈现绑定].ToString().Split(',')[1].ToString()].ToString();
									}
									Ctrl_D_Stock.ComBox_Items[Ctrl_D_Stock.ComBoxDataTable.Rows.Count] = "";
								}
								try
								{
									// The resolved stock is preferred; otherwise the stock value
									// in SelectRow is used, which at this point still holds the
									// row kept by the previous lookup.
									string ItemText = "";
									if (SelStockID != "")
									{
										ItemText = SelStockID;
									}
									else
									{
										ItemText = SelectRow[Ctrl_D_Stock.Ctrl_DataRow[StruckList.对应数据列].ToString()].ToString();
									}
									// The comparison ignores case and surrounding spaces, and the
									// loop has no break, so when IDs repeat, the last matching row
									// becomes the selection.
									for (int j = 0; j < Ctrl_D_Stock.ComBoxDataTable.Rows.Count; j++)
									{
										if (ItemText.Trim().ToUpper() == Ctrl_D_Stock.ComBoxDataTable.Rows[j][Ctrl_D_Stock.Ctrl_DataRow[StruckList.呈现绑定].ToString().Split(',')[0].ToString()].ToString().Trim().ToUpper())
										{
											Ctrl_D_Stock.ReturnID = Ctrl_D_Stock.ComBoxDataTable.Rows[j][Ctrl_D_Stock.Ctrl_DataRow[StruckList.呈现绑定].ToString().Split(',')[0].ToString()].ToString();
											Ctrl_D_Stock.ShowText = Ctrl_D_Stock.ComBoxDataTable.Rows[j][Ctrl_D_Stock.Ctrl_DataRow[StruckList.呈现绑定].ToString().Split(',')[1].ToString()].ToString();
											Ctrl_D_Stock.Ctrl_SelectDataRow = Ctrl_D_Stock.ComBoxDataTable.Rows[j];
											Ctrl_D_Stock.ComBoxItem_Index = j;
										}
									}
								}
								catch
								{

								}
							}
						}
						catch
						{
						}

						if (SN_IsStock_GoodsID != "")
						{
							#region 子母件序列号检验
							// An Is_Out of 0 maps to false and any other value to true. When
							// Get_GoodsSN_IsAdd accepts, the serial is checked against SN_Table
							// again, goods are loaded by the goods ID from the stock lookup, and
							// Select_SN_Value keeps the scanned serial; a refusal posts a warning
							// and stops.
							if (SN_ChangeClass.Get_GoodsSN_IsAdd(null,  BillName, SN_Privilege.Is_Out == 0 ? false : true
								, SN_IsStock_GoodsID, SelStockID, Select_BarCodeValue, SelectRow,D_CtrlList))
							{
								if (SN_Privilege.SN_Table.Select(SN_Privilege.Sn_SerialNumberColumn + "='" + (物料参数集.BarCode_String ?? "").Replace("'", "''") + "'" + 
								                                 SN_IsStock_GoodsIDStr) .Length != 0)
								{
									RunOnUiThread(new Action(ReportBarcodeError));
									throw new Exception("检查完成！");
								}
								物料参数集.BarCode_Table = new DataTable();
								物料参数集.BarCode_Table = User_ChangeClass.Select_GoodsMessage(this,  this.BillName, M_CtrlList, CommonVariable.System_IsPDA, false, D_GoodsID_ColumnName,
									"System.String", SN_IsStock_GoodsID, "=", ref barCodeMessage, "", null);
								Select_SN_Value = Select_BarCodeValue;///物料条码
							}
							else
							{
								RunOnUiThread(new Action(ReportBarcodeWarning));
								throw new Exception("检查完成！");
							}
							#endregion
						}
						else
						{
							// "=" is the match operator handed to Select_GoodsMessage. When not in
							// fast-barcode mode, any one of the three combined-search settings set
							// to "True" clears it to "".
							string SN_GoodsIDStr = "=";
							if (this.Is_FastBarcode != true)
							{
								if (FunctionSet.ReadLoginSetValue(this, this.BillName + "_条码和物料编号", "").ToString() == true.ToString())
								{//条码和物料编号
									SN_GoodsIDStr = "";
								}
								else if (FunctionSet.ReadLoginSetValue(this, this.BillName + "_条码和物料规格", "").ToString() == true.ToString())
								{//条码和物料规格
									SN_GoodsIDStr = "";
								}
								else if (FunctionSet.ReadLoginSetValue(this, this.BillName + "_物料编号和物料规格", "").ToString() == true.ToString())
								{//物料编号和物料规格
									SN_GoodsIDStr = "";
								}
							}
							if (物料参数集.BarCode_String != "")
							{
								// After initialisation with a remembered LastSearchText, that text
								// is passed as the columns to match. Otherwise the barcode
								// control's table/column name and data type are used, with the
								// fifth argument true.
								if (isInitialized == true && LastSearchText != "")
								{
									物料参数集.BarCode_Table = User_ChangeClass.Select_GoodsMessage(context,  this.BillName, M_CtrlList, CommonVariable.System_IsPDA, false,
									                                                                                   LastSearchText, "System.String", 物料参数集.BarCode_String, SN_GoodsIDStr, ref barCodeMessage, "", null);
								}
								else
								{
									物料参数集.BarCode_Table = User_ChangeClass.Select_GoodsMessage(context,  this.BillName, M_CtrlList, CommonVariable.System_IsPDA, true,
									                                                                Ctrl_D_BarCode.Ctrl_DataRow[StruckList.控件表名列名].ToString(), Ctrl_D_BarCode.DataType, 物料参数集.BarCode_String, SN_GoodsIDStr, ref barCodeMessage, "", null);
								}
							}
						}
					}
					else
					{///非序列号简单条码检验物料
						// Same lookup as the serial branch's non-stock case, but every
						// Select_GoodsMessage call here passes a null context.
						string SN_GoodsIDStr = "=";
						if (this.Is_FastBarcode != true)
						{
							if (FunctionSet.ReadLoginSetValue(this, this.BillName + "_条码和物料编号", "").ToString() == true.ToString())
							{//条码和物料编号
								SN_GoodsIDStr = "";
							}
							else if (FunctionSet.ReadLoginSetValue(this, this.BillName + "_条码和物料规格", "").ToString() == true.ToString())
							{//条码和物料规格
								SN_GoodsIDStr = "";
							}
							else if (FunctionSet.ReadLoginSetValue(this, this.BillName + "_物料编号和物料规格", "").ToString() == true.ToString())
							{//物料编号和物料规格
								SN_GoodsIDStr = "";
							}
						}
						if (物料参数集.BarCode_String != "")
						{
							if (isInitialized == true && LastSearchText != "")
							{
								物料参数集.BarCode_Table = User_ChangeClass.Select_GoodsMessage(null,  this.BillName, M_CtrlList, CommonVariable.System_IsPDA, false,
								                                                                                   LastSearchText, "System.String", 物料参数集.BarCode_String, SN_GoodsIDStr, ref barCodeMessage, "", null);
							}
							else
							{
								物料参数集.BarCode_Table = User_ChangeClass.Select_GoodsMessage(null,  this.BillName, M_CtrlList, CommonVariable.System_IsPDA, true,
								                                                                Ctrl_D_BarCode.Ctrl_DataRow[StruckList.控件表名列名].ToString(), Ctrl_D_BarCode.DataType, 物料参数集.BarCode_String, SN_GoodsIDStr, ref barCodeMessage, "", null);
							}
						}
					}
				}
				#endregion
				#region 非条码箱查询物料
				else
				{
					// In goods-ID mode, a missing ID falls back to the goods-name control's
					// ReturnID and is matched with "=" on the detail goods-ID column.
					if (Select_GoodsID == "")
					{
						Select_GoodsID = Ctrl_D_GoodsName.ReturnID;
					}
					物料参数集.BarCode_Table = User_ChangeClass.Select_GoodsMessage(this,  this.BillName, M_CtrlList, CommonVariable.System_IsPDA, false, D_GoodsID_ColumnName, "System.String", Select_GoodsID, "=", ref barCodeMessage, "", null);
				}
				#endregion
				#region 物料参数集第一行物料
				// SelectRow is cleared first, so an empty or null result never leaves the previous
				// row selected; only the first returned row is used.
				SelectRow = null;
				if (物料参数集.BarCode_Table != null && 物料参数集.BarCode_Table.Rows.Count > 0)
				{
					SelectRow = 物料参数集.BarCode_Table.Rows[0];
				}
				#endregion
				if (!IsGridReady)
				{
					throw new Exception("检查完成！");
				}
				#region 简单一物一码物料加载
				// When a barcode found nothing and the rule gave no BarCodeValue but a CodeValue,
				// a second query matches CodeValue with "=" against the LastSearchText columns.
				if (物料参数集.Owner.IsSelectBarCode == true && this.barCodeMessage != null && SelectRow == null &&
				    this.barCodeMessage.BarCodeValue == "" && this.barCodeMessage.CodeValue != "")
				{//一物一码,二次取物料
					string SelectMatchingColumns = LastSearchText;
					物料参数集.BarCode_Table = User_ChangeClass.Select_GoodsMessage(null, this.BillName, M_CtrlList, CommonVariable.System_IsPDA, false,
					                                                                SelectMatchingColumns, "System.String", this.barCodeMessage.CodeValue, "=", ref barCodeMessage, "", null);
					SelectRow = null;
					if (物料参数集.BarCode_Table != null && 物料参数集.BarCode_Table.Rows.Count > 0)
					{
						SelectRow = 物料参数集.BarCode_Table.Rows[0];
					}
				}
				#endregion
				if (!IsGridReady)
				{
					throw new Exception("检查完成！");
				}
				#region 物料不存在
				if (SelectRow == null)
				{
					// A null table gives a data-table error text; an empty table gives the barcode
					// text. Off PDA the SQL Server connection is reset. Feedback plays on the UI
					// thread, then the lookup stops.
					ErrorFeedbackContext 提示 = new ErrorFeedbackContext();
					提示.BarcodeState = 物料参数集;
					提示.ErrorStr = "条码：'" + 提示.BarcodeState.BarCode_String + "'物料,读取完成!";
					if (提示.BarcodeState.BarCode_Table == null)
					{
						提示.ErrorStr = "数据表： '" + 提示.BarcodeState.BarCode_String + "' 有误.";
					}
					提示.BarcodeState.Owner.Fast_ErrorStr = 提示.ErrorStr;
					if (!CommonVariable.System_IsPDA)
					{
						FunctionSet.ReSet_SqlServer_Connection();
					}
					RunOnUiThread(new Action(提示.PlayErrorFeedback));
					throw new Exception("检查完成！");
				}
				#endregion
				#region 装载物料
				// SelectRow is non-null here, so the table has at least one row; it is cached as
				// "物料1".
				if (物料参数集.BarCode_Table != null)
				{
					物料参数集.BarCode_Table.TableName = "物料1";
				}
				CacheDataSet.Tables.Add(物料参数集.BarCode_Table);
				if (!IsGridReady)
				{
					throw new Exception("检查完成！");
				}
				#endregion
				#region 扫码即改物料
				// With the multi-barcode selection privilege and more than one matching row, no
				// per-control tables are loaded, and only "物料1" is cached.
				bool 扫码即改物料 = true;
				if (User_Privilege.IsBarCodes_Select == true)
				{
					if (物料参数集.BarCode_Table.Rows.Count > 1)
					{
						扫码即改物料 = false;
					}
				}
				if (扫码即改物料 == true)
				{
					// Each detail control adds at most one table named "<data
					// column>_GoodsMessage", built from SelectRow. Names must stay distinct within
					// CacheDataSet, since DataSet.Tables.Add throws on a duplicate name.
					for (int i = 0; i < D_CtrlList.Count; i++)
					{
						if (!IsGridReady)
						{
							throw new Exception("检查完成！");
						}
						CtrlMessage DataControl_OnD_CtrlList = D_CtrlList[i];
						string D_table_Name = D_CtrlList[i].Ctrl_DataRow[StruckList.对应数据列].ToString();
						DataTable GoodsMessageTable = new System.Data.DataTable(D_table_Name + "_GoodsMessage"); GoodsMessageTable.TableName = D_table_Name + "_GoodsMessage";
						switch (D_CtrlList[i].CtrlType.ToString().Trim())
						{
							case XH_Struct_CtrlType.UnitID:
								{
									switch (D_CtrlList[i].ColumnType.ToString().Trim())
									{
										case XH_Struct_ColumnType.Unit_UOM:
											{//物料计量单位列表/物料所有计量单位列表
												// Unit_UOM controls get the goods' unit list; other
												// unit controls load only when their 检索数据2 query
												// text is non-empty.
												GoodsMessageTable = User_ChangeClass.GoodsUnitList(null, this.BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString());
												GoodsMessageTable.TableName = D_table_Name + "_GoodsMessage";
												CacheDataSet.Tables.Add(GoodsMessageTable);
												break;
											}
										default:
											{
												if (DataControl_OnD_CtrlList.Ctrl_DataRow[StruckList.检索数据2].ToString().Trim() != "")
												{									                	
													string SelectSql = User_ChangeClass.Bill_Select_Before_Judge(this, this.BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref DataControl_OnD_CtrlList,
													                                                             DataControl_OnD_CtrlList.Ctrl_DataRow[StruckList.检索数据2].ToString(), true, SelectRow);
													GoodsMessageTable = FunctionSet.ExecuteFill(this,SelectSql , null, true);
													GoodsMessageTable.TableName = D_table_Name + "_GoodsMessage";
													CacheDataSet.Tables.Add(GoodsMessageTable);
												}
												break;
											}
									}
									break;
								}
							case XH_Struct_CtrlType.Bill_Client:
								{//物料客户价格表/物料供应商价格表///
									CtrlMessage Ctrl_Bill_BansCtrl = null;
									if (Ctrl_Bill_Client != null)
									{
										Ctrl_Bill_BansCtrl = Ctrl_Bill_Client;
									}
									else if (Ctrl_Bill_Supplier != null)
									{//表头供应商
										Ctrl_Bill_BansCtrl = Ctrl_Bill_Supplier;
									}
									CtrlMessage Ctrl_Bill_StockCtrl = null;
									if (Ctrl_D_Stock != null)
									{
										Ctrl_Bill_StockCtrl = Ctrl_D_Stock;
									}
									else if (Ctrl_Bill_Stock != null)
									{//表头仓库
										Ctrl_Bill_StockCtrl = Ctrl_Bill_Stock;
									}

									string Ctrl_Bill_Batchstr = "";
									if (Ctrl_D_BatchNo != null)
									{
										Ctrl_Bill_Batchstr = Ctrl_D_BatchNo.ShowText;
									}

									string Ctrl_Bill_VIPCardstr = "";
									if (Ctrl_Bill_VIPCard != null)
									{
										Ctrl_Bill_VIPCardstr = Ctrl_Bill_VIPCard.ReturnID;
									}
									GoodsMessageTable = User_ChangeClass.PriceFollow(null,  this.BillName,
									                                                 M_TableName, M_TableName_CE, D_TableName, D_TableName_CE, Bill_TypeID, Ctrl_Bill_BansCtrl, SelectRow,
									                                                 SelectRow[D_GoodsID_ColumnName].ToString(), SelectRow[URate_UnitID].ToString(), SelectRow[URate_UnitName].ToString(), Convert.ToDouble(SelectRow[URate_ColumnName]), Ctrl_Bill_StockCtrl, 物料参数集.Owner.IsSelectBarCode, Ctrl_Bill_Batchstr, Ctrl_Bill_VIPCardstr, M_CtrlList, D_CtrlList);
									GoodsMessageTable.TableName = D_table_Name + "_GoodsMessage";
									CacheDataSet.Tables.Add(GoodsMessageTable);
									break;
								}
							case XH_Struct_CtrlType.D_BatchNo:
								{//可选批次跟随
									// The batch list is skipped when the goods are not
									// batch-managed or there is no header stock control; only the
									// header stock and the detail bin are passed.
									if (User_ChangeClass.IsBatchonType(this,  this.BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref DataControl_OnD_CtrlList) == false)
									{
										continue;
									}
									string Ctrl_Bill_Stockstr = "";
									if (Ctrl_Bill_Stock != null)
									{
										Ctrl_Bill_Stockstr = Ctrl_Bill_Stock.ReturnID;
									}
									else
									{
										continue;
									}
									string Ctrl_D_Stock_Bin = "";
									if (Ctrl_D_Stock_Position != null)
									{
										Ctrl_D_Stock_Bin = Ctrl_D_Stock_Position.ReturnID;
									}
									GoodsMessageTable = User_ChangeClass.BatchNoFollow(null,  this.BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), Ctrl_Bill_Stockstr, Ctrl_D_Stock_Bin, D_DataTable, "", "", "", "", "");
									GoodsMessageTable.TableName = D_table_Name + "_GoodsMessage";
									CacheDataSet.Tables.Add(GoodsMessageTable);
									break;
								}
							case XH_Struct_CtrlType.D_Number:
								{
									switch (D_CtrlList[i].ColumnType.ToString().Trim())
									{
										case XH_Struct_ColumnType.Number_IntegerSingle:
											{
												// The stock quantity is read only when the barcode
												// box is unchecked or IsReadStockNum is true, and
												// only with a header stock and no detail stock. The
												// result is stored as a one-row, one-column
												// "StockNumble" table.
												if (Check_Barcode.Checked != true || User_ChangeClass.IsReadStockNum(this.BillName, false) == true)
												{
													if (Ctrl_D_Stock == null && Ctrl_Bill_Stock != null)
													{//读取库存数量、表头仓库有值,明细无仓库
														string Ctrl_Bill_Stockstr = "";
														if (Ctrl_Bill_Stock != null)
														{
															Ctrl_Bill_Stockstr = Ctrl_Bill_Stock.ReturnID;
														}
														string Ctrl_Bill_Batchstr = "";
														if (Ctrl_D_BatchNo != null)
														{
															Ctrl_Bill_Batchstr = Ctrl_D_BatchNo.ShowText;
														}
														string Ctrl_Bill_Binstr = "";
														if (Ctrl_D_Stock_Position != null)
														{
															Ctrl_Bill_Binstr = Ctrl_D_Stock_Position.ReturnID;
														}
														GoodsMessageTable.Columns.Add("StockNumble", typeof(string));
														string StockNumble = User_ChangeClass.SelectStockNum(null, this.BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), Ctrl_Bill_Batchstr,
														                                                                                  Ctrl_Bill_Stockstr, Ctrl_Bill_Binstr, 1, "", "", "", "");
														GoodsMessageTable.Rows.Add(new object[] { StockNumble });
														GoodsMessageTable.TableName = D_table_Name + "_GoodsMessage";
														CacheDataSet.Tables.Add(GoodsMessageTable);
													}
												}
												break;
											}
									}
									break;
								}
							default:
								break;
						}
					}
				}
				#endregion
				#region 非快速物料查询
				// Without fast mode, the choice is finished by HandleBarcodeSelection on the UI
				// thread. In fast mode, when SelectGoodsCheck returns false, the completion is
				// called directly with {IsSelectBarCode, Select_GoodsNumber}, and its failure
				// message becomes the return value.
				if (!Is_FastBarcode)
				{
					RunOnUiThread(new Action(物料参数集.HandleBarcodeSelection));
				}
				else
				{
					if (User_ChangeClass.SelectGoodsCheck(this, BillName, Source_BillName
						, false, Is_FastBarcode, 物料参数集.Owner.IsSelectBarCode, ref SelectRow
						, D_DataTable, SN_Privilege.SN_Table,
						 Ctrl_Bill_Client != null ? Ctrl_Bill_Client : Ctrl_Bill_Supplier,
						Ctrl_D_Stock != null ? Ctrl_D_Stock : Ctrl_Bill_Stock, 物料参数集.Owner.Select_GoodsNumber, new FentaRix.CompleteHandlers(Goods_SelectMessageComplete), new FentaRix.CancelHandlers(ResetSelection)) == false)
					{
						try
						{
							Goods_SelectMessageComplete(new object[] { 物料参数集.Owner.IsSelectBarCode, 物料参数集.Owner.Select_GoodsNumber });
						}
						catch (Exception EX)
						{
							物料参数集.Owner.Fast_ErrorStr = EX.Message;
						}
					}
				}
				#endregion
			}
			catch (Exception EX)
			{
				// Each intentional stop and each failure above ends here; the message is stored
				// and then shown in a dialog on the UI thread.
				ErrorHandlerContext2 错误 = new ErrorHandlerContext2();
				错误.SelectState = 结果;
				错误.Error = EX;
				错误.SelectState.Fast_ErrorStr = 错误.Error.Message;
				RunOnUiThread(new Action(错误.ShowErrorDialog));
			}
			// Empty unless a stop, an error, or a failed fast-mode completion set a message.
			return 结果.Fast_ErrorStr;
		}
	}
}
