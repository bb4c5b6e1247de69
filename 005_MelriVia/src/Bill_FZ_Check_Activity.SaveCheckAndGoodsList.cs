/*
 * Validates, confirms and saves a check bill, clears inputs, opens bill selection, and loads a
 * goods item's colour and size table for entry. A save starts in OnSaveCheckClick, which runs the
 * field checks, the SaveBeforeCheckControl hook and the pre-save judge. It then reaches
 * ShowCheckConfirmation, whose Yes button hands off to AutoUpdate_Click for new or PDA bills and
 * to StartBackgroundCheck for edits. A goods click shows a progress dialog and starts a task whose
 * colour/size loading aborts by exception once IsThreadGO is false.
 * CommonVariable.System_IsDialogState and isChangeGoodsShowNumber are shared flags that block a
 * second dialog while one is pending.
 */
using System;
using System.Data;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using XH_Bill;

namespace MelriVia
{
	public partial class Bill_FZ_Check_Activity : Activity
	{
		#region 保存前检查数据 =============================================================
		/// <summary>
		/// Overridable hook that does nothing here; an override can set IsRun to false to stop the
		/// save after the built-in checks have passed.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void SaveBeforeCheckControl(Context context, ref bool IsRun)
		{
		}
		#endregion
		#region 函数 2、保存单据 关键函数=====================================================================

		#region 保存单据前检查 ==============================================================
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OnSaveCheckClick(object e, EventArgs i)
		{
			try
			{
				//------------------------------------ 不可为空值检查 --------------------------------------
				if (D_DataTable.Rows.Count == 0)
				{
					// A bill with no detail rows is rejected before any master field is checked.
					FunctionSet.MessgeError(this, null, CommonVariable.LangValue45, "", "", true); //錯誤提示Hint
					return;
				}
				string ErrorStr = "";
				// NotNull_Check fills ErrorStr with the message to show when a required master
				// field is empty.
				if (!FunctionSet.NotNull_Check(this, ref M_CtrlList, BillName, ref ErrorStr))
				{
					FunctionSet.MessgeError(this, null, ErrorStr, "", "", true);
					return;
				}

				// 仓库
				if (Ctrl_Bill_Stock != null && Ctrl_Bill_InOutStock != null && Ctrl_Bill_InOutStock.ShowText == Ctrl_Bill_Stock.ShowText)
				{
					FunctionSet.MessgeError(this, null, CommonVariable.LangValue44, "", "", true); //仓库 不可为同一仓库！
					return;
				}

				bool IsRun = true;
				SaveBeforeCheckControl(this, ref IsRun);
				if (IsRun)
				{
					bool UpdateMainSQlID = true;
					// New bills and PDA checks pass false so the master row's SQL ID is not
					// updated; edits of an existing bill pass true.
					if (IsNewBill || IsCheck_IsPDA) { UpdateMainSQlID = false; }

					if (!FunctionSet.Update_MTable_RowsValue(this, UpdateMainSQlID, BillName, ref M_CtrlList, ref M_DataTable, ref D_DataTable,
						ref M_CtrlRows, billCheckCode)) { return; }

					try
					{
						bool IsThreadFinish = false;
						// Both the confirmation and clear methods are passed as callbacks; a true
						// return means the judge allows an immediate save, so confirmation is
						// shown directly.
						if (XH_Bill.User_ChangeClass.Save_Bill_Before_Judge(this, BillName, Bill_TypeID, ref M_DataTable, ref D_DataTable, ref SizeColor_Privilege.GoodsSize_Table,
							D_DataTable_Source, SizeColor_DataTable_Source, UpdateMainSQlID, true, new CompleteHandler(ShowCheckConfirmation), new CompleteHandler(ClearAllInputs), ref IsThreadFinish))
						{
							ShowCheckConfirmation();
						}
					}
					catch (Exception ex)
					{
						FunctionSet.MessgeError(this, ex, "", CommonVariable.LangValue9, BillName + CommonVariable.LangValue4, true); //保存失败！
					}
				}
			}
			catch (Exception ex)
			{
				// Outer catch for anything thrown before or outside the save step, reported with
				// the generic save error text.
				FunctionSet.MessgeError(this, ex, "", ErrorStr_Save, BillName ?? "", true);
			}
		}
		#endregion
		#region 清空控件数据 ======================================
		/// <summary>
		/// 清空控件数据
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ClearAllInputs()
		{
			// Each clear step runs in order and any exception is swallowed, so a failing step
			// silently skips the ones after it.
			try
			{
				Clear_M_CtrlListText(false);
				Clear_D_CtrlListText_UI(false);
				Clear_D_CtrlListText_Value(false);
				Clear_D_Message();
			}
			catch
			{
			}
		}
		#endregion
		#region 保存单据 =====================================================================
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void ShowCheckConfirmation()
		{
			try
			{
				// New bills and PDA checks take the insert path; everything else is treated as
				// editing an existing bill.
				if (IsNewBill || IsCheck_IsPDA) //新建单据
				{
					#region 用户级别控制

					try
					{
						// In trial mode, saving stops once the saved count reaches the allowed
						// total, e.g. CurrentNumber 10 with ALLNumber 10 is refused.
						if (FentaRix.Global_Variables.Struct_TrialVersion.IsTrial && (FentaRix.Global_Variables.Struct_TrialVersion.CurrentNumber >= FentaRix.Global_Variables.Struct_TrialVersion.ALLNumber))
						{
							FunctionSet.MessgeError(this, null, CommonVariable.LangValue32 + FentaRix.Global_Variables.Struct_TrialVersion.ALLNumber +
								CommonVariable.LangValue33, "", "", true); //您当前使用的版本为试用版！保存单据数量最大：,您已经保存了0张，不可继续保存。
							return;
						}
					}
					catch { }
					#endregion

					// Toggle guard: if a dialog is already flagged, this call only clears the flag
					// and returns, so a repeated trigger does not stack two confirmations.
					if (CommonVariable.System_IsDialogState)
					{
						CommonVariable.System_IsDialogState = false;
						return;
					}
					else
						CommonVariable.System_IsDialogState = true;

					User_Dialog dialog = new User_Dialog(this, Resource.Style.MyDialog);
					dialog.SetMessage(CommonVariable.LangValue46); //是否确定保存单据！
					// Cancel only clears the shared dialog flag so that the next save attempt can
					// open a new confirmation.
					dialog.SetButton2(CommonVariable.LangValue40, (a, e) => { CommonVariable.System_IsDialogState = false; }); //取消
					// Confirming hands off to AutoUpdate_Click, which carries out the actual save.
					dialog.SetButton1(CommonVariable.LangValue39, AutoUpdate_Click);
					dialog.Show();
				}
				else
				{
					#region 验单状态

					// An empty CheckerColumnName means the bill has no verification column and the
					// state check is skipped.
					if (CheckerColumnName != "")
					{
						DataRow SqlRow = M_DataTable.Rows[0];
						// Re-reads the master row from the database by its main ID so the
						// verification state is current; the ID value is formatted by
						// SetSqliteValue according to its column type.
						DataTable Check_DataTable = FunctionSet.ExecuteFill(this, "select * from " + M_TableName + " where " + M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType));
						// A null result keeps the in-memory master row; an empty result makes
						// Rows[0] throw and the outer catch ends the method without a message.
						if (Check_DataTable != null) { SqlRow = Check_DataTable.Rows[0]; }

						// A false result from Check_Bill_State means the bill is already verified
						// and may not be changed.
						if(!XH_Bill.User_ChangeClass.Check_Bill_State(this, SqlRow, BillName, CheckerColumnName))
						{
							FunctionSet.MessgeError(this, null, "單據已驗核，不可修改！", "", "", true); //單據已驗核，不可修改！
							return;
						}
					}
					#endregion

					#region 单据修改权限检查
					if (!IsCheck_IsPDA)
					{
						// Editing an existing bill requires the user's bill-change privilege.
						if (!User_Privilege.IsBill_Change)
						{
							FunctionSet.MessgeError(this, null, CommonVariable.LangValue47, "", "", true); //没有修改权限！系统设置可分配权限。
							return;
						}

						if (CommonVariable.System_IsDialogState)
						{
							CommonVariable.System_IsDialogState = false;
							return;
						}
						else
							CommonVariable.System_IsDialogState = true;

						User_Dialog dialog = new User_Dialog(this, Resource.Style.MyDialog);
						dialog.SetMessage(CommonVariable.LangValue48); //是否确定修改单据！
						dialog.SetButton2(CommonVariable.LangValue40, (a, e) => { CommonVariable.System_IsDialogState = false; }); //取消
						// Confirming an edit runs StartBackgroundCheck instead of
						// AutoUpdate_Click.
						dialog.SetButton1(CommonVariable.LangValue39, StartBackgroundCheck);
						dialog.Show();
					}
					#endregion
				}
			}
			catch
			{
			}
		}
		#endregion
		#region 选择单据
		[MethodImpl(MethodImplOptions.NoInlining)]
		private void OpenBillSelect(object e, EventArgs i)
		{
			try
			{
				// Packs the bill's table and column metadata so the selection activity can query
				// the same tables.
				Intent intent = new Intent(this, typeof(BillSelect_FZ_Activity));
				Bundle data = new Bundle();
				data.PutString("BillName", BillName);
				data.PutString("Bill_XMLID", Bill_XMLID);
				data.PutString("Bill_TypeColumnName", Bill_TypeColumnName);
				data.PutString("Bill_TypeID", Bill_TypeID);
				data.PutString("Bill_TypeID_Type", Bill_TypeID_Type);
				data.PutString("M_TableName", M_TableName);
				data.PutString("M_TableName_CE", M_TableName_CE);
				data.PutString("D_TableName", D_TableName);
				data.PutString("D_TableName_CE", D_TableName_CE);
				data.PutString("D_M_ID_ColumnName", D_M_ID_ColumnName);
				data.PutString("M_ID_ColumnName", M_ID_ColumnName);
				data.PutString("M_ID_ColumnType", M_ID_ColumnType);
				data.PutString("M_BillNo_ColumnName", M_BillNo_ColumnName);
				data.PutString("D_ID_ColumnName", D_ID_ColumnName);
				data.PutString("M_Insert_ColumnList", M_Insert_ColumnList);
				data.PutString("D_Insert_ColumnList", D_Insert_ColumnList);
				data.PutBoolean("M_Identity", M_Identity);
				data.PutBoolean("D_Identity", D_Identity);
				data.PutString("BillData_Column", BillData_Column);

				data.PutBoolean("IsPDANext_NewBill", true);
				// Passes the ID of the currently selected detail row; D_SqlRow must be set or this
				// throws into the catch below.
				data.PutString("ThreadID_Query", D_SqlRow[CommonVariable.BillTempColumn.D_ID_ColumnName].ToString()); //将选中的从表id传出
				data.PutString("D_GoodsID_ColumnName", D_GoodsID_ColumnName);

				bool IsNext = true;
				if (checkHandler != null)
				{
					try
					{
						// Optional hook that can change the bundle or return false to cancel; if
						// it throws, IsNext stays true and the activity still opens.
						IsNext = checkHandler.Goto_SelectBill(this, BillName, ref data);
					}
					catch { }
				}
				if (IsNext)
				{
					intent.PutExtras(data);
					// Request code 1 identifies this result when the selection activity returns.
					StartActivityForResult(intent, 1);
				}
			}
			catch (Exception ex)
			{
				FunctionSet.MessgeError(this, ex, "", CommonVariable.LangValue10, BillName + CommonVariable.LangValue4, true); //选择单据失败！
			}
		}
		#endregion

		#region 点击商品后 - 获取 ColorSize - DataGridView UI线程调用
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void Goods_ListView_ItemClick(object send, AdapterView.ItemClickEventArgs e)
		{
			try
			{
				// Same toggle guard as the save dialogs: a click while the flag is set only clears
				// it.
				if (CommonVariable.System_IsDialogState)
				{
					CommonVariable.System_IsDialogState = false;
					return;
				}
				else
					CommonVariable.System_IsDialogState = true;

				progressDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
				// Marks the load as running; the loaders check IsThreadGO between steps and abort
				// once it is false.
				IsThreadGO = true;
				progressDialog.SetTitle(CommonVariable.LangValue49); //请等待...
				progressDialog.SetMessage(CommonVariable.LangValue50); //正在获取商品 颜色/尺码 数量表...
				progressDialog.SetButton(CommonVariable.LangValue39, StopThread_Click); //确定
				progressDialog.SetCancelable(false);
				progressDialog.Show();

				// The global display mode chooses between the grid-based and list-based loader,
				// each run on a background task.
				if (FentaRix.Global_Variables.Is_DataGridView)
				{
					Task.Factory.StartNew(() => ShowColorSizeFromDataGrid(e));
				}
				else
				{
					Task.Factory.StartNew(() => ShowColorSizeFromList(e));
				}
			}
			catch (Exception ex)
			{
				FunctionSet.MessgeError(this, ex, "", CommonVariable.LangValue51, BillName ?? "", true); //打开商品颜色/尺码数量表失败！
			}
		}

		private static string EscapeLiteral(string value)
		{
			// Doubles single quotes and maps null to empty, e.g. O'Neil becomes O''Neil, so the
			// value can sit inside a quoted SQL literal; column names are not escaped.
			return (value ?? "").Replace("'", "''");
		}

		// 获取 商品ColorSize 信息 详细函数
		[MethodImpl(MethodImplOptions.NoInlining)]
		public string Get_GoodsDetail_SizeColor(ref DataRow[] ReturnRows, ref DataTable SizeTable, DataRow GoodsRow, string GoodsID, string ColorID)
		{
			// Collects ['column']='value' pairs joined by commas, e.g. batch column B with value 7
			// then gift column G with value 1 gives ['B']='7',['G']='1'.
			string Insert_ColumnName = ""; //录入列

			try
			{
				#region ------- 批次号
				string BatchNo = "";
				string BatchNo_Query = "";
				try
				{
					// Each section has its own try, so a failure drops only that pair and the
					// remaining sections still run.
					if (Ctrl_D_BatchNo != null)
					{
						BatchNo_Query = Ctrl_D_BatchNo.Ctrl_DataRow[CommonVariable.BillTempColumn.ShowRow_BillQuery].ToString(); //批次查询

						// A supplied goods row wins over what is typed in the control; the batch
						// number is also passed on to the size lookup below.
						if (GoodsRow != null) { BatchNo = GoodsRow[Ctrl_D_BatchNo.Ctrl_DataRow[CommonVariable.BillTempColumn.ShowRow_BillQuery].ToString()].ToString(); }
						else if (Ctrl_D_BatchNo.ShowText.ToString() != "") { BatchNo = Ctrl_D_BatchNo.ShowText; }

						// The batch pair is added even when the value is empty.
						if (Insert_ColumnName == "") { Insert_ColumnName = "['" + BatchNo_Query + "']='" + EscapeLiteral(BatchNo) + "'"; }
						else { Insert_ColumnName = Insert_ColumnName + ",['" + BatchNo_Query + "']='" + EscapeLiteral(BatchNo) + "'"; }
					}
				}
				catch { }
				#endregion

				#region ------ 是否 赠品
				string IsGift = "";
				string IsGift_Query = "";
				bool IsGift_Yes = false;
				try
				{
					if (Ctrl_D_IsGift != null)
					{
						IsGift_Query = Ctrl_D_IsGift.Ctrl_DataRow[CommonVariable.BillTempColumn.ShowRow_BillQuery].ToString();
						if (GoodsRow != null)
						{
							IsGift = GoodsRow[Ctrl_D_IsGift.Ctrl_DataRow[CommonVariable.BillTempColumn.ShowRow_BillQuery].ToString()].ToString();

							// The gift flag comes from the row's dictionary column being "1", or
							// from the control's text being "1" when no row is given.
							if (GoodsRow[Ctrl_D_IsGift.Ctrl_DataRow[CommonVariable.BillTempColumn.ShowRow_ODBC_Dictionary].ToString()].ToString() == "1") { IsGift_Yes = true; }
						}
						else if (Ctrl_D_IsGift.ShowText.ToString() == "1")
						{
							IsGift = Ctrl_D_IsGift.ReturnID;
							IsGift_Yes = true;
						}

						if (Insert_ColumnName == "") { Insert_ColumnName = "['" + IsGift_Query + "']='" + EscapeLiteral(IsGift) + "'"; }
						else { Insert_ColumnName = Insert_ColumnName + ",['" + IsGift_Query + "']='" + EscapeLiteral(IsGift) + "'"; }
					}
				}
				catch { }
				#endregion

				#region -------- 单位
				string UnitName = "";
				string UnitName_Query = "";
				try
				{
					if (Ctrl_D_UnitName != null)
					{
						UnitName_Query = Ctrl_D_UnitName.Ctrl_DataRow[CommonVariable.BillTempColumn.ShowRow_BillQuery].ToString();
						if (GoodsRow != null)
						{
							UnitName = GoodsRow[Ctrl_D_UnitName.Ctrl_DataRow[CommonVariable.BillTempColumn.ShowRow_BillQuery].ToString()].ToString();
						}
						else if (Ctrl_D_UnitName.ShowText.ToString() != "")
						{
							UnitName = Ctrl_D_UnitName.ReturnID;
						}

						// Unlike batch and gift, the unit pair is added only when a unit was
						// found.
						if (UnitName != "")
						{
							if (Insert_ColumnName == "") { Insert_ColumnName = "['" + UnitName_Query + "']='" + EscapeLiteral(UnitName) + "'"; }
							else { Insert_ColumnName = Insert_ColumnName + ",['" + UnitName_Query + "']='" + EscapeLiteral(UnitName) + "'"; }
						}
					}
				}
				catch { }
				#endregion

				// FZ_Type 1 passes the colour ID to the size lookup; any other type passes an
				// empty colour.
				if (SizeColor_Class.FZ_Type == 1) //双色双码
				{
					SizeColor_ChangeClass.Get_GoodsSizeDataRow(this, BillName, D_CtrlList, ref ReturnRows, ref SizeTable,
						GoodsID, ColorID, BatchNo, IsGift_Yes, GoodsRow);
				}
				else //双码
				{
					SizeColor_ChangeClass.Get_GoodsSizeDataRow(this, BillName, D_CtrlList, ref ReturnRows, ref SizeTable,
						GoodsID, "", BatchNo, IsGift_Yes, GoodsRow);
				}
			}
			catch
			{
			}

			// The pairs built so far are returned even if the size lookup failed.
			return Insert_ColumnName;
		}

		// 选择颜色尺码
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Goods_ListView_ItemClick_ShowColorSize(Context context, object GoodsRow)
		{
			try
			{
				// Re-entry guard: a second call while loading clears the flag, shows a toast and
				// returns without opening anything.
				if (isChangeGoodsShowNumber)
				{
					isChangeGoodsShowNumber = false;
					// Toast and dialog go through RunOnUiThread so this method can run on a worker
					// task.
					RunOnUiThread(() =>
					{
						Toast.MakeText(this, CommonVariable.LangValue52, ToastLength.Short).Show(); //还在加载商品数据，请稍后再操作...
					});
					return;
				}
				isChangeGoodsShowNumber = true;

				string StockID = "";
				// The detail stock control is preferred over the bill stock control; a null ID
				// becomes empty.
				if (Ctrl_D_Stock != null) { StockID = Ctrl_D_Stock.ReturnID; }
				else if (Ctrl_Bill_Stock != null) { StockID = Ctrl_Bill_Stock.ReturnID; }
				if (StockID == null) { StockID = ""; }

				string AccurateCheck = FunctionSet.ReadLoginSetValue(this, BillName + "Check", "").ToString();
				#region 判断是否可使用精确验单
				try
				{
					// Accurate checking is turned off when there is no source colour/size data; if
					// that table is null, the exception is swallowed and the saved setting stays.
					if (SizeColor_DataTable_Source.Rows.Count == 0) { AccurateCheck = "False"; }
				}
				catch { }
				#endregion

				DataRow Goods_SelectRow = (DataRow)GoodsRow;

				// Each cancellation check throws the user-cancelled message, which the catch below
				// shows after clearing the guard.
				if (!IsThreadGO) { throw new Exception(CommonVariable.LangValue53); }; //用户取消了操作。
				DataTable Curr_SizeTable = SizeColor_ChangeClass.Get_GoodsSizeList(null, Goods_SelectRow, Goods_SelectRow[D_GoodsID_ColumnName].ToString());

				if (!IsThreadGO) { throw new Exception(CommonVariable.LangValue53); }; //用户取消了操作。
				DataTable Curr_ColorTable = new DataTable();
				// For FZ_Type 1 the colour table holds one row, the goods row's own colour;
				// otherwise all colours for the goods ID are loaded.
				if (SizeColor_Class.FZ_Type == 1)
				{
					Curr_ColorTable.Columns.Add(SizeColor_Privilege.ColorColumn_ID, typeof(string));
					Curr_ColorTable.Columns.Add(SizeColor_Class.FZ_ColorName, typeof(string));
					Curr_ColorTable.Rows.Add(
						Goods_SelectRow[SizeColor_Privilege.ColorColumn_ID].ToString(),
						Goods_SelectRow[SizeColor_Class.FZ_ColorName].ToString());
				}
				else
				{
					Curr_ColorTable = SizeColor_ChangeClass.Get_GoodsColorList(null, Goods_SelectRow, Goods_SelectRow[D_GoodsID_ColumnName].ToString());
				}
				if (!IsThreadGO) { throw new Exception(CommonVariable.LangValue53); }; //用户取消了操作。

				RunOnUiThread(() =>
				{
					//显示商品对应颜色、尺码数量界面
					Search_GoodsSizeColorDialog dialog = new Search_GoodsSizeColorDialog(this);
					dialog.Goods_SelectRow = Goods_SelectRow;
					dialog.StockId = StockID;
					dialog.IsAccurateCheck = AccurateCheck;
					dialog.Curr_SizeTable = Curr_SizeTable;
					dialog.Curr_ColorTable = Curr_ColorTable;

					// The guard is cleared before showing the dialog so the next goods click is
					// accepted.
					isChangeGoodsShowNumber = false;
					dialog.Show();
				});
			}
			catch (Exception ex)
			{
				// The guard is reset on failure too, otherwise every later click would be refused.
				isChangeGoodsShowNumber = false;
				RunOnUiThread(() =>
				{
					FunctionSet.MessgeError(this, ex, CommonVariable.LangValue54, CommonVariable.LangValue53, "", false); //商品 颜色/尺码 数量表加载失败！
				});
			}
		}
		#endregion
		#endregion
	}
}
