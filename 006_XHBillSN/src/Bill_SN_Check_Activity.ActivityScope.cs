/*
 * Handles serial-number entry in a bill-checking dialog. A scanned code may hold one or several
 * serial numbers. A numbered range can also be generated. Every path validates each serial against
 * the activity's serial tables, the optional source list, the source-order quantity cap and the
 * stock-aware lookup in SN_ChangeClass. Accepted serials end up as checked items in LView_SN's
 * adapter, where TagObj1 holds the checked flag. ConfirmSerials later gathers the checked items
 * into a DataTable for AddGoodsList. OwnerContext supplies the shared filter suffix, source goods
 * row, accuracy mode and owning activity, and SN_Dialog.IsColse tells whether the dialog may
 * close.
 */
#region Imports

using System;
using System.Data;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Util;
using Android.OS;
using Android.Webkit;
using Android.Media;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Android.Content.PM;

using FentaRix;
using XH_Bill;
using Licensing.Core;
using FunctionSet = FentaRix.Global_Variables.FunctionSet;

#endregion

namespace XH_Bill_SN
{
	public partial class Bill_SN_Check_Activity : Activity
	{
		private sealed partial class ActivityScope
		{
			/// <summary>
			/// Runs on a scan or enter event. The edit text is cleared only at the end of a full
			/// pass. Every early return and every exception leaves the scanned code in the box for
			/// the user to see.
			/// </summary>
			internal void ScanBarcode(object s2, EventArgs e2)
			{
				Bill_SN_Check_Activity activity = OwnerContext.Owner;
				try
				{
					// An empty or whitespace-only entry is ignored without any message.
					if (Edit_Sn_BarCode.Text.Trim() == "")
					{
						return;
					}

					string _Check_Sn = Edit_Sn_BarCode.Text.Trim();
					//检查与处理序列号条码
					if (activity.billCheckHandler != null)
					{
						// The handler gets the code by ref and may rewrite it. The rewritten value
						// is written back to the edit box before any checks run.
						activity.billCheckHandler.SN_Barcode_Handle(activity, activity.BillName, ref _Check_Sn);
					}

					Edit_Sn_BarCode.Text = _Check_Sn;

					// The replacements also turn quotes and slashes into separators for the split
					// below. For example, A1/B2 becomes "A1 B2" and is handled as two serials.
					string Str_Sn = _Check_Sn.Replace("'", " ");//	SQL series Injection
					Str_Sn = Str_Sn.Replace("\"", " ");
					Str_Sn = Str_Sn.Replace("/", " ");

					//如果条码包含多个SN
					if (Str_Sn.Contains(" "))
					{
						// Consecutive spaces produce empty entries from Split, and the loop skips
						// them.
						string[] _Add_Sn_List = Str_Sn.Split(' ');
						SnListState listState = new SnListState();
						listState.Scope = this;
						listState._Add_Sn_List = _Add_Sn_List;
						// Index is set on each pass. Because the loop returns right after posting
						// a callback, the handler is left pointing at the entry that failed.
						SnListErrorHandler listHandler = new SnListErrorHandler();
						listHandler.Outer = listState;
						for (int i = 0; i < _Add_Sn_List.Length; i++)
						{
							listHandler.Index = i;
							if (_Add_Sn_List[i].Trim() == "")
							{
								continue;
							}

							//不能重复
							if (activity.SN_Privilege.SN_Table.Select(activity.SN_Privilege.Sn_SerialNumberColumn + "='" + _Add_Sn_List[i].Trim() + "'" + OwnerContext.SNSelectstr).Length > 0)
							{
								// A match in SN_Table, narrowed by SNSelectstr, means the serial
								// is already recorded. The whole scan stops at the first such
								// entry, and later entries are not processed.
								activity.RunOnUiThread(listHandler.ShowSnListError);
								return;
							}

							// Any AccurateCheck value other than "0" limits serials to SouceList,
							// but only when SouceList has entries. An empty list imposes no limit.
							if (OwnerContext.AccurateCheck != "0")
							{
								if (SouceList.Count > 0)
								{
									if (!SouceList.Contains(_Add_Sn_List[i].Trim()))
									{
										try
										{
											activity.RunOnUiThread(listHandler.ShowSnListAlert);
										}
										catch { }

										return;
									}
								}
							}

							if (OwnerContext.Souce_GoodsRow != null)
							{
								bool bo_True = true;
								// bo_True starts true, and the quantity cap below applies only
								// when this call sets it to false.
								User_ChangeClass.SN_CheckBill_GoodsToSourceNum_IsTrue(activity, activity.BillName, activity.Source_BillName, ref bo_True);
								if (bo_True == false)
								{
									// Counts the serials already checked in the list, since each
									// counts against the source-order quantity.
									int Num_SnCheck = 0;
									SN_ItemAdapter ListAdapter_Sn = (SN_ItemAdapter)LView_SN.Adapter;
									for (int b = 0; b < ListAdapter_Sn.ListItem.Count; b++)
									{
										if (Convert.ToBoolean(ListAdapter_Sn.ListItem[b].TagObj1) == true)
										{
											Num_SnCheck++;
										}
									}

									double Souce_Num = Convert.ToDouble(OwnerContext.Souce_GoodsRow[activity.D_Qty_ColumnName]);
									// The remaining quantity is the other source-row column minus
									// the quantity column. With 10 and 7, 3 remain: two checked
									// serials pass (3 < 1+2 is false), but three checked serials
									// throw (3 < 4).
									if (Convert.ToDouble(OwnerContext.Souce_GoodsRow[ResourceStrings.ReadStoredString(8784)]) - Souce_Num < 1 + Num_SnCheck)
									{
										throw new Exception("超出来源订单的订货数量，无法继续扫描!");
									}
								}
							}

							// The detail stock control takes precedence over the bill stock
							// control. If neither exists, an empty stock is passed on, whereas
							// GenerateSerialRange rejects that case.
							string StockSource = "";
							//序列号关联仓库
							if (activity.Ctrl_D_Stock != null)
							{
								StockSource = activity.Ctrl_D_Stock.ReturnID;
							}
							else
							{
								if (activity.Ctrl_Bill_Stock != null)
								{
									StockSource = activity.Ctrl_Bill_Stock.ReturnID;
								}
							}

							// The direction flag is true whenever Is_Out is nonzero. The lookup
							// decides whether this serial may be added for the goods in SelectRow.
							if (SN_ChangeClass.Get_GoodsSN_IsAdd(activity, activity.BillName, activity.SN_Privilege.Is_Out == 0 ? false : true, activity.SelectRow[activity.D_GoodsID_ColumnName].ToString(), StockSource, _Add_Sn_List[i].Trim(), activity.SelectRow, activity.D_CtrlList) == true)
							{
								SN_ItemAdapter ListAdapter_AddSn = (SN_ItemAdapter)LView_SN.Adapter;
								bool _Isexist = false;
								// If the serial is already listed and checked, it is reported as
								// referenced. If it is listed but unchecked, it is checked instead
								// of being added a second time.
								for (int h = 0; h < ListAdapter_AddSn.ListItem.Count; h++)
								{
									if (_Add_Sn_List[i].Trim() == ListAdapter_AddSn.ListItem[h].ItemText)
									{
										_Isexist = true;
										if (Convert.ToBoolean(ListAdapter_AddSn.ListItem[h].TagObj1) == true)
										{
											FunctionSet.MessgeError(activity, null, "" + _Add_Sn_List[i].Trim() + " 已引用!", "", "", true);
										}
										else
										{
											ListAdapter_AddSn.SetCheckValue(h, true);
											((SN_ItemAdapter)LView_SN.Adapter).NotifyDataSetChanged();
										}

										break;
									}
								}
								// An unlisted serial is appended already checked.
								if (_Isexist == false)
								{
									ComBoxItemData _Sn_Row = new ComBoxItemData();
									_Sn_Row.ItemText = _Add_Sn_List[i].Trim();
									_Sn_Row.TagObj1 = true;
									((SN_ItemAdapter)LView_SN.Adapter).ListItem.Add(_Sn_Row);

									((SN_ItemAdapter)LView_SN.Adapter).NotifyDataSetChanged();
								}
							}
							else
							{
								// The message follows the direction. An inbound bill (Is_Out 0)
								// reports the serial as not registered, and an outbound bill
								// reports it as already used.
								if (activity.SN_Privilege.Is_Out == 0)
								{
									FunctionSet.Play_Error_Sound(activity, "Ding");
									FunctionSet.Start_Vibration(activity);
									FunctionSet.MessgeError(activity, null, "" + _Add_Sn_List[i].Trim() + " 序列号未注册或仓库与单据不符!", "", "", true);
								}
								else
								{
									FunctionSet.Play_Error_Sound(activity, "Ding");
									FunctionSet.Start_Vibration(activity);
									FunctionSet.MessgeError(activity, null, "" + _Add_Sn_List[i].Trim() + " 序列号已被使用或仓库与单据不符!", "", "", true);
								}
							}
						}
					}
					else
					{
						//不能重复
						if (activity.SN_Privilege.SN_Table.Select(activity.SN_Privilege.Sn_SerialNumberColumn + "='" + Edit_Sn_BarCode.Text.Trim() + "'" + OwnerContext.SNSelectstr).Length > 0)
						{
							// Reaching this branch means the code had no spaces, quotes or
							// slashes, so the edit text equals Str_Sn. The same checks as the loop
							// above run once on that text.
							activity.RunOnUiThread(ShowScanError);
							return;
						}

						if (OwnerContext.AccurateCheck != "0")
						{
							if (SouceList.Count > 0)
							{
								if (!SouceList.Contains(Edit_Sn_BarCode.Text.Trim()))
								{
									try
									{
										activity.RunOnUiThread(ShowScanWarning);
									}
									catch { }
									return;
								}
							}
						}

						if (OwnerContext.Souce_GoodsRow != null)
						{
							bool bo_True = true;
							User_ChangeClass.SN_CheckBill_GoodsToSourceNum_IsTrue(activity, activity.BillName, activity.Source_BillName, ref bo_True);
							if (bo_True == false)
							{
								int Num_SnCheck = 0;
								SN_ItemAdapter ListAdapter_Sn = (SN_ItemAdapter)LView_SN.Adapter;
								for (int b = 0; b < ListAdapter_Sn.ListItem.Count; b++)
								{
									if (Convert.ToBoolean(ListAdapter_Sn.ListItem[b].TagObj1) == true)
									{
										Num_SnCheck++;
									}
								}

								double Souce_Num = Convert.ToDouble(OwnerContext.Souce_GoodsRow[activity.D_Qty_ColumnName]);
								if (Convert.ToDouble(OwnerContext.Souce_GoodsRow[ResourceStrings.ReadStoredString(8784)]) - Souce_Num < 1 + Num_SnCheck)
								{
									throw new Exception("超出来源订单的订货数量，无法继续扫描!");
								}
							}
						}


						string StockSource = "";
						//序列号关联仓库
						if (activity.Ctrl_D_Stock != null)
						{
							StockSource = activity.Ctrl_D_Stock.ReturnID;
						}
						else
						{
							if (activity.Ctrl_Bill_Stock != null)
							{
								StockSource = activity.Ctrl_Bill_Stock.ReturnID;
							}
						}

						if (SN_ChangeClass.Get_GoodsSN_IsAdd(activity, activity.BillName, activity.SN_Privilege.Is_Out == 0 ? false : true, activity.SelectRow[activity.D_GoodsID_ColumnName].ToString(), StockSource, Edit_Sn_BarCode.Text.Trim(), activity.SelectRow, activity.D_CtrlList) == true)
						{
							SN_ItemAdapter ListAdapter_AddSn = (SN_ItemAdapter)LView_SN.Adapter;
							bool _Isexist = false;
							for (int h = 0; h < ListAdapter_AddSn.ListItem.Count; h++)
							{
								if (Edit_Sn_BarCode.Text.Trim() == ListAdapter_AddSn.ListItem[h].ItemText)
								{
									_Isexist = true;
									if (Convert.ToBoolean(ListAdapter_AddSn.ListItem[h].TagObj1) == true)
									{
										FunctionSet.MessgeError(activity, null, "" + Edit_Sn_BarCode.Text.Trim() + " 已引用!", "", "", true);
									}
									else
									{
										ListAdapter_AddSn.SetCheckValue(h, true);
										((SN_ItemAdapter)LView_SN.Adapter).NotifyDataSetChanged();
									}

									break;
								}
							}
							if (_Isexist == false)
							{
								ComBoxItemData _Sn_Row = new ComBoxItemData();
								_Sn_Row.ItemText = Edit_Sn_BarCode.Text.Trim();
								_Sn_Row.TagObj1 = true;
								((SN_ItemAdapter)LView_SN.Adapter).ListItem.Add(_Sn_Row);

								((SN_ItemAdapter)LView_SN.Adapter).NotifyDataSetChanged();
							}
						}
						else
						{
							if (activity.SN_Privilege.Is_Out == 0)
							{
								FunctionSet.Play_Error_Sound(activity, "Ding");
								FunctionSet.Start_Vibration(activity);
								FunctionSet.MessgeError(activity, null, "" + Edit_Sn_BarCode.Text.Trim() + " 序列号未注册或仓库与单据不符!", "", "", true);
							}
							else
							{
								FunctionSet.Play_Error_Sound(activity, "Ding");
								FunctionSet.Start_Vibration(activity);
								FunctionSet.MessgeError(activity, null, "" + Edit_Sn_BarCode.Text.Trim() + " 序列号已被使用或仓库与单据不符!", "", "", true);
							}
						}
					}



					// Reached only when no check returned early and nothing threw.
					Edit_Sn_BarCode.Text = "";
				}
				catch (Exception Err)
				{
					// Also shows the quantity-cap exception thrown above, and the scanned text
					// stays in the box.
					FunctionSet.MessgeError(activity, Err, "", "检查错误", activity.BillName + " 验单引用时发生错误!", true);
				}
			}

			/// <summary>
			/// Reads Edit_Sn_BarCode when the posted callback runs. Because ScanBarcode returns
			/// before clearing the box, the text still holds the rejected code.
			/// </summary>
			internal void ShowScanError()
			{
				Bill_SN_Check_Activity activity = OwnerContext.Owner;
				FunctionSet.Play_Error_Sound(activity, "Ding");
				FunctionSet.Start_Vibration(activity);
				FunctionSet.MessgeError(activity, null, "" + Edit_Sn_BarCode.Text.Trim() + " 已引用!", "", "", true);
			}

			/// <summary>
			/// Used when the code is missing from SouceList. Like ShowScanError, it relies on the
			/// edit text not having been cleared.
			/// </summary>
			internal void ShowScanWarning()
			{
				Bill_SN_Check_Activity activity = OwnerContext.Owner;
				FunctionSet.Play_Error_Sound(activity, "Ding");
				FunctionSet.Start_Vibration(activity);
				FunctionSet.MessgeError(activity, null, "" + Edit_Sn_BarCode.Text.Trim() + "不存在，请核实!", "", "", true);
			}

			internal void CloseDialog(object e, EventArgs i)
			{
				SN_Dialog.IsColse = true;
			}

			/// <summary>
			/// Validates the checked serials, saves the entry settings, and passes the checked
			/// serials to AddGoodsList as a one-column table.
			/// </summary>
			internal void ConfirmSerials(object e, EventArgs i)
			{
				Bill_SN_Check_Activity activity = OwnerContext.Owner;
				SnGridState gridState = new SnGridState();
				gridState.Scope = this;
				gridState.SNList = (SN_ItemAdapter)this.LView_SN.Adapter;
				SN_ItemAdapter SNList = gridState.SNList;
				if (OwnerContext.AccurateCheck != "0")
				{
					// The flag is cleared before validation, so a failing serial leaves the dialog
					// open. It is set true only after every checked item passes.
					SN_Dialog.IsColse = false;

					SnGridErrorHandler gridHandler = new SnGridErrorHandler();
					gridHandler.Outer = gridState;
					// Only checked items are looked up in SN_Table_Check. Single quotes are
					// doubled so each serial stays one literal inside the filter expression.
					for (int n = 0; n < SNList.Count; n++)
					{
						gridHandler.Index = n;
						//选中的序列号需要存在
						if (Convert.ToBoolean(SNList[n].TagObj1) && activity.SN_Privilege.SN_Table_Check.Select(activity.SN_Privilege.Sn_SerialNumberColumn + "='" + SNList[n].ItemText.Trim().Replace("'", "''") + "'" + OwnerContext.SNSelectstr).Length == 0)
						{
							try
							{
								activity.RunOnUiThread(new Action(gridHandler.ShowSnItemError));
							}
							catch { }
							return;
						}
					}
				}

				SN_Dialog.IsColse = true;

				// The entry fields are saved before the empty-selection check, so they persist
				// even when confirmation is refused.
				FunctionSet.SaveLoginSetValue(activity, "SN_KP_SaveConfig_Code", Edit_Sn_In_Code.Text, false);
				FunctionSet.SaveLoginSetValue(activity, ResourceStrings.ReadStoredString(11610), Edit_Sn_No_Number.Text, false);
				FunctionSet.SaveLoginSetValue(activity, "SN_KP_SaveConfig_CSS", Edit_Sn_In_CSS.Text, false);
				FunctionSet.SaveLoginSetValue(activity, "SN_KP_SaveConfig_End", Edit_Sn_In_End.Text, true);


				// The single column is named after the serial-number column of SN_Privilege.
				DataTable Itemdt = new DataTable();////创建扫描SN记录表
				Itemdt.Columns.Add(activity.SN_Privilege.Sn_SerialNumberColumn, typeof(string));


				//将扫描到的SN号添加到表中
				for (int c = 0; c < SNList.Count; c++)
				{
					if (Convert.ToBoolean(SNList[c].TagObj1) == true)
					{
						Itemdt.Rows.Add(SNList[c].ItemText);
					}
				}

				// With nothing checked, the flag set true above is reset to false, which keeps the
				// dialog open.
				if (Itemdt.Rows.Count == 0)
				{
					activity.RunOnUiThread(activity.SignalScanNotice);
					SN_Dialog.IsColse = false;
					FunctionSet.MessgeError(activity, null, "请至少使用一个序列号!", "", "", true);
					return;
				}

				activity.AddGoodsList(activity, Itemdt);
			}

			/// <summary>
			/// Builds serial numbers for a numeric range. It adds the ones the stock-aware lookup
			/// accepts as checked items, quietly skipping the rest.
			/// </summary>
			internal void GenerateSerialRange(object s2, EventArgs e2)
			{
				Bill_SN_Check_Activity activity = OwnerContext.Owner;
				try
				{
					if (Edit_Sn_No_Number.Text.Trim() == "")
					{
						activity.RunOnUiThread(activity.SignalScanFailure);
						FunctionSet.MessgeError(activity, null, "请输入扫描的序列号需要固定位数!", "", "", true);
						return;
					}

					if (Edit_Sn_In_Start.Text.Trim() == "" || Edit_Sn_In_End.Text.Trim() == "")
					{
						activity.RunOnUiThread(activity.SignalScanWarning);
						FunctionSet.MessgeError(activity, null, "请按照序列规则输入批量生成序列号的起始位和结束位!", "", "", true);
						return;
					}

					// Non-numeric start or end values make Convert.ToInt32 throw, and the catch at
					// the end reports the error.
					int Int_Index_Start = Convert.ToInt32(Edit_Sn_In_Start.Text.Trim());
					int Int_Index_End = Convert.ToInt32(Edit_Sn_In_End.Text.Trim());

					// Equal start and end values are allowed and produce exactly one serial.
					if (Int_Index_Start > Int_Index_End)
					{
						activity.RunOnUiThread(activity.SignalScanReject);
						FunctionSet.MessgeError(activity, null, "输入的起始位应小于或等于结束位!", "", "", true);
						return;
					}

					string StockBase = "";

					if (activity.Ctrl_D_Stock != null)
					{
						StockBase = activity.Ctrl_D_Stock.ReturnID;
					}
					else
					{
						if (activity.Ctrl_Bill_Stock != null)
						{
							StockBase = activity.Ctrl_Bill_Stock.ReturnID;
						}
					}

					// A range lookup needs a stock. With neither stock control set, or with an
					// empty ReturnID, nothing is generated.
					if (StockBase == "")
					{
						//序列号关联仓库
						activity.RunOnUiThread(activity.SignalScanAlert);
						FunctionSet.MessgeError(activity, null, "请先设置出入库仓库!", "", "", true);
						return;
					}

					string SnCode = "";
					int Int_SnNum = 0;
					for (int i = Int_Index_Start; i <= Int_Index_End; i++)
					{
						// Each serial is the trimmed prefix followed by the number that
						// Get_Auto_Sn_Number builds. That number is built from the CSS field, the
						// index i and the fixed width.
						string _AddCode = Edit_Sn_In_Code.Text.Trim() + SN_ChangeClass.Get_Auto_Sn_Number(activity, activity.BillName, ref activity.SelectRow, Edit_Sn_In_CSS.Text.Trim(), i.ToString(), Convert.ToInt32(Edit_Sn_No_Number.Text.Trim()));

						// Builds a comma-separated list of quoted literals with inner quotes
						// doubled. For example, A01 then A02 gives 'A01','A02'.
						if (SnCode == "")
						{
							SnCode = "'" + _AddCode.Replace("'", "''") + "'";
						}
						else
						{
							SnCode = SnCode + ",'" + _AddCode.Replace("'", "''") + "'";
						}

						Int_SnNum++;
					}


					if (OwnerContext.Souce_GoodsRow != null)
					{
						bool bo_True = true;
						User_ChangeClass.SN_CheckBill_GoodsToSourceNum_IsTrue(activity, activity.BillName, activity.Source_BillName, ref bo_True);
						if (bo_True == false)
						{
							int Num_SnCheck = 0;
							SN_ItemAdapter ListAdapter_Sn = (SN_ItemAdapter)LView_SN.Adapter;
							for (int b = 0; b < ListAdapter_Sn.ListItem.Count; b++)
							{
								if (Convert.ToBoolean(ListAdapter_Sn.ListItem[b].TagObj1) == true)
								{
									Num_SnCheck++;
								}
							}

							double Souce_Num = Convert.ToDouble(OwnerContext.Souce_GoodsRow[activity.D_Qty_ColumnName]);
							// The cap counts the whole range (Int_SnNum) rather than one serial. A
							// range of 5 with 2 already checked therefore needs at least 7
							// remaining.
							if (Convert.ToDouble(OwnerContext.Souce_GoodsRow[ResourceStrings.ReadStoredString(8784)]) - Souce_Num < Int_SnNum + Num_SnCheck)
							{
								throw new Exception("超出来源订单的订货数量，无法继续扫描!");
							}
						}
					}

					// A null result skips the adding loop entirely, and no message is shown.
					List<string> _Sn_List = SN_ChangeClass.Get_GoodsSN_IsAdd_List(activity, activity.BillName, activity.SN_Privilege.Is_Out == 0 ? false : true, activity.SelectRow[activity.D_GoodsID_ColumnName].ToString(), StockBase, SnCode, activity.SelectRow, activity.D_CtrlList);
					if (_Sn_List != null)
					{
						for (int i = 0; i < _Sn_List.Count; i++)
						{
							// Unlike ScanBarcode, serials missing from the source list or already
							// in SN_Table are skipped without a message, and the loop continues.
							if (OwnerContext.AccurateCheck != "0" && SouceList.Count > 0 && SouceList.Contains(_Sn_List[i]) == false)
							{
								continue;
							}

							if (activity.SN_Privilege.SN_Table.Select(activity.SN_Privilege.Sn_SerialNumberColumn + "='" + _Sn_List[i].ToString().Replace("'", "''") + "'" + OwnerContext.SNSelectstr).Length > 0)
							{
								//不能重复
								continue;
							}

							SN_ItemAdapter ListAdapter_AddSn = (SN_ItemAdapter)LView_SN.Adapter;
							bool _Isexist = false;
							for (int h = 0; h < ListAdapter_AddSn.ListItem.Count; h++)
							{
								if (_Sn_List[i] == ListAdapter_AddSn.ListItem[h].ItemText)
								{
									_Isexist = true;
									// An already checked item is left as it is, with no
									// "referenced" message.
									if (Convert.ToBoolean(ListAdapter_AddSn.ListItem[h].TagObj1) == false)
									{
										ListAdapter_AddSn.SetCheckValue(h, true);
										((SN_ItemAdapter)LView_SN.Adapter).NotifyDataSetChanged();
									}

									break;
								}
							}
							if (_Isexist == false)
							{
								ComBoxItemData _Sn_Row = new ComBoxItemData();
								_Sn_Row.ItemText = _Sn_List[i];
								_Sn_Row.TagObj1 = true;
								((SN_ItemAdapter)LView_SN.Adapter).ListItem.Add(_Sn_Row);

								((SN_ItemAdapter)LView_SN.Adapter).NotifyDataSetChanged();
							}
						}
					}
				}
				catch (Exception Err)
				{
					FunctionSet.MessgeError(activity, Err, "", "检查错误", activity.BillName + " 验单引用时发生错误!", true);
				}
			}
		}

		/// <summary>
		/// Holds the per-dialog settings that ActivityScope reads through OwnerContext. SNSelectstr
		/// is appended directly after each serial's closing quote in DataTable.Select filters, so
		/// it must be empty or a clause that can follow an equality test. An AccurateCheck of "0"
		/// disables the source-list checks. Souce_GoodsRow, when not null, enables the source
		/// quantity cap. Owner is the activity every handler works against.
		/// </summary>
		private sealed class SnCheckScope
		{
			public string SNSelectstr;
			public DataRow Souce_GoodsRow;
			public string AccurateCheck;
			public Bill_SN_Check_Activity Owner;
		}
	}
}
