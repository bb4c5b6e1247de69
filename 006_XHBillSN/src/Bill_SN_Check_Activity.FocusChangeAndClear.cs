  /*
   * Handles focus changes and resets for this bill screen. Focus handlers select the text when an
   * edit box is entered; when it is left, they hide the keyboard and match the box's text to its
   * CtrlMessage entry in M_CtrlList or D_CtrlList, found through the view's Tag. The clear methods
   * reset header state, data tables, grids or adapters, and each control's ShowText and ReturnID,
   * filling in defaults for chosen columns. Detail clearing is split into a UI pass and a value
   * pass. The header clear and the detail value clear end by calling the virtual ClearValue hook,
   * passing true and false respectively.
   */
  using System;
  using Android.Content;
  using Android.Graphics;
  using Android.Text;
  using Android.Views;
  using Android.Views.InputMethods;
  using Android.Widget;
  using Licensing.Core;
  using FentaRix;
  using XH_Bill;
  using static FentaRix.Global_Variables;
  using static FentaRix.Struct_Class;
 //引用验单
namespace XH_Bill_SN
{
	public partial class Bill_SN_Check_Activity : Android.App.Activity
	{
		//执行"点击按钮前判断"后的标签文本框
		public void SelectText_FocusChange(object sender, View.FocusChangeEventArgs e)
		{
			if (sender == null) return;
			if (e.HasFocus)
			{
				// Only gaining focus is forwarded, so moving focus onto the box opens its
				// selection the same way a tap would; losing focus does nothing.
				ComBox_OnClick(sender, e);
			}
		}
		//表头文本框获得和失去焦点
		public void Edit_FocusChange(object sender, View.FocusChangeEventArgs e)
		{
			//获得焦点
			if (sender == null) return;
			if (e.HasFocus)
			{
				try
				{
					// If the sender is not an EditText, the cast throws and the empty catch below
					// swallows it, so the focus-gain path never reports errors.
					EditText EditeEnter = (EditText)sender;
					//判断为可输入文本框才为全选
					if (EditeEnter.InputType != InputTypes.Null && EditeEnter.Text != "")
					{
						// Select-all is applied only to boxes that accept input and already hold
						// text; read-only boxes (InputType Null) and empty boxes keep the default
						// cursor.
						EditeEnter.SetCursorVisible(true);
						EditeEnter.SetSelectAllOnFocus(true);
						EditeEnter.SetSelection(0, EditeEnter.Text.Length);
					}
				}
				catch { }
				// Returning here keeps the focus-loss reconciliation below from running when focus
				// is gained.
				return;
			}
			//失去焦点
			try
			{
				EditText EditHand = (EditText)sender;

				InputMethodManager imm = (InputMethodManager)GetSystemService(Android.Content.Context.InputMethodService);
				// The keyboard is hidden before the Tag lookup, so it closes even if the lookup
				// below fails.
				imm.HideSoftInputFromWindow(EditHand.WindowToken, HideSoftInputFlags.None);
				imm.Dispose();

				// The Tag encodes which list owns the control: zero or positive values index
				// M_CtrlList, and negative values index D_CtrlList after removing the offset, e.g.
				// Tag -103 gives Abs 103, minus 100, so D_CtrlList[3].
				int Index = Convert.ToInt16(EditHand.Tag);
				CtrlMessage Ctrl = null;
				if (Index >= 0)
				{
					Ctrl = M_CtrlList[Index];
				}
				else //从100开始的才为表身
				{
					Index = Math.Abs(Index) - 100;
					Ctrl = D_CtrlList[Index];
				}
				// Only EDIT-type controls are reconciled; other types found through the Tag are
				// left untouched.
				if (Ctrl.CtrlType.ToUpper() == "EDIT")
				{
					if (EditHand.Text == "")
					{
						// Clearing the box clears both the shown text and the stored ID, so an
						// emptied field carries no leftover ID.
						Ctrl.ShowText = "";
						Ctrl.ReturnID = "";
					}
					else if (!Ctrl.Is_U_Button)
					{
						if (EditHand.Text != Ctrl.ShowText)
						{
							// For controls without the U button, typed text is discarded and the
							// box reverts to the stored ShowText; their value changes only through
							// code that sets ShowText.
							EditHand.Text = Ctrl.ShowText;
						}
					}
					else //屏蔽返回键也可以检查全部的文本
					{
						// Controls with Is_U_Button instead take the typed text as their new
						// ShowText, leaving ReturnID unchanged.
						Ctrl.ShowText = EditHand.Text;
					}
				}
			}
			catch (Exception ex)
			{
				FunctionSet.MessgeError(this, ex, "", "文本框获得失去焦点", "引用" + BillName, true);
			}
		}
		//清空表头控件文本
		public void Clear_M_CtrlListText(bool _IsDef = true)
		{
			try
			{
				// The reset starts with bill-level state (source bill, serial-number tables,
				// discount flag, new-bill flags, main ID) before the data tables and grids, so the
				// whole screen returns to a new, empty bill.
				Source_BillName = "";
				SNTable_BillNames.Clear();
				IsDiscountEnabled = true;
				GoodsNumTextView.Text = "辅助数量：";
				if (SN_Privilege != null)
				{
					if (SN_Privilege.SN_Table != null)
					{
						SN_Privilege.SN_Table.Clear();
					}
					if (SN_Privilege.SN_Table_Check != null)
					{
						SN_Privilege.SN_Table_Check.Clear();
					}
				}
				IsNewBill = true;
				IsCheck_IsPDA = false;
				M_Main_ID = "";
				M_DataTable.Rows.Clear();
				D_DataTable.Rows.Clear();
				D_DataTable_Source.Rows.Clear();
				SelectRow?.Table.Dispose();
				// Only one of the two display modes is refreshed: grid views are rebound to the
				// emptied tables, while adapters are emptied and notified.
				if (Is_DataGridView)
				{
					GridView1.Set_SourceDataTable(D_DataTable, false);
					GridView1_Old.Set_SourceDataTable(D_DataTable_Source, false);
				}
				else
				{
					NewAdapter.GoodsList.Clear();
					NewAdapter.NotifyDataSetChanged();

					NewAdapter_Source.GoodsList.Clear();
					NewAdapter_Source.NotifyDataSetChanged();
				}
				for (int i = 0; i < M_CtrlList.Count; i++)
				{
					CtrlMessage Ctrl = M_CtrlList[i];
					//单据编号
					if (Ctrl.CtrlType.ToUpper() == ResourceStrings.ReadStoredString(7598).ToUpper() && Ctrl.Ctrl_DataRow["F_Column"].ToString() != "F_BillName")
					{
						// Header controls of this type show the row's F_Column value as their
						// default text; the F_BillName column is excluded.
						Ctrl.ShowText = Ctrl.Ctrl_DataRow["F_Column"].ToString();
						if (((EditText)Ctrl.CtrlName).Text != Ctrl.ShowText)
						{
							((EditText)Ctrl.CtrlName).Text = Ctrl.ShowText;
						}
					}


					//选择按钮 可以编辑
					if (Ctrl.CtrlType.ToUpper() == "SELECT")
					{
						if (Ctrl.ShowText == null) Ctrl.ShowText = "";
						if (((EditText)Ctrl.CtrlName).Text != Ctrl.ShowText)
						{
							((EditText)Ctrl.CtrlName).Text = Ctrl.ShowText;
						}
						//业务类别运用
						if (Ctrl.ColumnType == "F_OperateType")
						{
							if (((EditText)Ctrl.CtrlName).Text == "" || !Convert.ToBoolean(Ctrl.Ctrl_DataRow["F_Enabled"]))
							{
								// Disabled or empty operate-type selectors get the configured
								// default; when that default has an ID, continue skips the
								// clearing below, otherwise the control falls through and is
								// cleared.
								Ctrl.ShowText = FunctionSet.Get_DefValue("F_OperateType");
								Ctrl.ReturnID = FunctionSet.Get_DefValue_ID("F_OperateType");
								if (((EditText)Ctrl.CtrlName).Text != Ctrl.ShowText)
								{
									((EditText)Ctrl.CtrlName).Text = Ctrl.ShowText;
								}
								if (Ctrl.ReturnID != "") continue;
							}
						}
						//供应商
						if (Ctrl.ColumnType == "F_CSID")
						{
							if (((EditText)Ctrl.CtrlName).Text == "" || !Convert.ToBoolean(Ctrl.Ctrl_DataRow["F_Enabled"]))
							{
								Ctrl.ShowText = FunctionSet.Get_DefValue("F_CSID");
								Ctrl.ReturnID = FunctionSet.Get_DefValue_ID("F_CSID");
								if (((EditText)Ctrl.CtrlName).Text != Ctrl.ShowText)
								{
									((EditText)Ctrl.CtrlName).Text = Ctrl.ShowText;
								}
								if (Ctrl.ReturnID != "") continue;
							}
						}
						//--仓库本身有下面参数的判断---
						if (Ctrl.ColumnType == "F_StoreID")
						{
							if (((EditText)Ctrl.CtrlName).Text == "" || !Convert.ToBoolean(Ctrl.Ctrl_DataRow["F_Enabled"]))
							{
								string StoreID = FunctionSet.Get_DefValue("F_StoreID");
								// An empty Store_Jurisdiction list means no restriction; otherwise
								// the default store is dropped unless it is listed, leaving the
								// selector to be cleared below.
								if (CommonVariable.Store_Jurisdiction.Count > 0 && !CommonVariable.Store_Jurisdiction.Contains(StoreID))
								{
									StoreID = "";
								}
								if (StoreID != "")
								{
									Ctrl.ShowText = StoreID;
									Ctrl.ReturnID = FunctionSet.Get_DefValue_ID("F_StoreID");
									if (((EditText)Ctrl.CtrlName).Text != Ctrl.ShowText)
									{
										((EditText)Ctrl.CtrlName).Text = Ctrl.ShowText;
									}
									if (Ctrl.ReturnID != "") continue;
								}
							}
						}
						//不可编辑的，要清空显示值和返回值
						if (Ctrl.ShowText != "" && Convert.ToBoolean(Ctrl.Ctrl_DataRow["F_Enabled"]))
						{
							continue;
						}
						Ctrl.ReturnID = "";
						Ctrl.ShowText = "";
						Ctrl.ComBoxItem_Index = -1;
						Ctrl.Ctrl_SelectDataRow = null;//联动选中的选项
						if (((EditText)Ctrl.CtrlName).Text != Ctrl.ShowText)
						{
							((EditText)Ctrl.CtrlName).Text = Ctrl.ShowText;
						}
						//字典或枚举，且不是按键“引用”的，进行引用选中第一条——带有"_Caption"的列没有返回值存储过程
						if (Ctrl.Ctrl_DataRow["F_Column"].ToString() != ""
							&& Ctrl.Ctrl_DataRow["F_Column"].ToString() != "F_BillName"
							&& Ctrl.ShowText == "")
						{
							#region 枚举行为

							// The option table is loaded only once per control; if building the
							// query or filling it throws, the catch leaves ComBoxDataTable null
							// and the matching step is skipped.
							if (Ctrl.ComBoxDataTable == null)
							{
								try
								{
									string EnumSQL = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Ctrl, Ctrl.Ctrl_DataRow["F_ColumnData"].ToString(), false, SelectRow);
									Ctrl.ComBoxDataTable = FunctionSet.ExecuteFill(this, EnumSQL, null);
									//限制仓库权限-------
									if (Ctrl.ColumnType == "F_StoreID" && CommonVariable.Store_Jurisdiction.Count > 0)
									{
										//人事分类过滤1,'1'; (,)必须这样
										string InStr1 = "";
										// Joins every permitted store ID into a comma-separated
										// list, each value wrapped by the stored delimiter, for
										// use in the row filter's in clause.
										for (int k = 0; k < CommonVariable.Store_Jurisdiction.Count; k++)
										{
											if (k == 0)
											{
												InStr1 = ResourceStrings.ReadStoredString(36) + CommonVariable.Store_Jurisdiction[k] + ResourceStrings.ReadStoredString(36);
											}
											else
											{
												InStr1 = InStr1 + ",'" + CommonVariable.Store_Jurisdiction[k] + ResourceStrings.ReadStoredString(36);
											}
										}
										Ctrl.ComBoxDataTable.DefaultView.RowFilter = ResourceStrings.ReadStoredString(2798) + Ctrl.Ctrl_DataRow["F_Description"].ToString().Split(',')[1] + "] in " + InStr1 + ")";
										// ToTable copies only the filtered rows, so later lookups
										// see just the permitted stores.
										Ctrl.ComBoxDataTable = Ctrl.ComBoxDataTable.DefaultView.ToTable();
									}
								}
								catch { }
							}
							if (Ctrl.ComBoxDataTable != null)
							{
								// F_Description holds "ID column,display column": the row whose
								// display column equals F_Column (case-insensitive) supplies
								// ShowText from index 1 and ReturnID from index 0. There is no
								// break, so if several rows match, the last one wins.
								for (int i1 = 0; i1 < Ctrl.ComBoxDataTable.Rows.Count; i1++)
								{
									if (Ctrl.Ctrl_DataRow["F_Column"].ToString().ToUpper() ==
										Ctrl.ComBoxDataTable.Rows[i1][Ctrl.Ctrl_DataRow["F_Description"].ToString().Split(',')[1]].ToString().ToUpper())
									{
										Ctrl.ShowText =
											Ctrl.ComBoxDataTable.Rows[i1][Ctrl.Ctrl_DataRow["F_Description"].ToString().Split(',')[1]].ToString();
										Ctrl.ReturnID =
											Ctrl.ComBoxDataTable.Rows[i1][Ctrl.Ctrl_DataRow["F_Description"].ToString().Split(',')[0]].ToString();
										if (((EditText)Ctrl.CtrlName).Text != Ctrl.ShowText)
										{
											((EditText)Ctrl.CtrlName).Text = Ctrl.ShowText;
										}
									}
								}
							}
							#endregion
						}
					}
					//可用编辑框
					if (Ctrl.CtrlType.ToUpper() == "EDIT")
					{
						if (Ctrl.ShowText == null) Ctrl.ShowText = "";
						if (((EditText)Ctrl.CtrlName).Text != Ctrl.ShowText)
						{
							((EditText)Ctrl.CtrlName).Text = Ctrl.ShowText;
						}
						if (Ctrl.ColumnType == "F_DeptID")
						{
							if (((EditText)Ctrl.CtrlName).Text == "" || !Convert.ToBoolean(Ctrl.Ctrl_DataRow["F_Enabled"]))
							{
								// Department and person boxes are refilled from defaults when they
								// are empty or disabled; any other disabled edit box is blanked.
								Ctrl.ShowText = FunctionSet.Get_DefValue("F_DeptID");
								Ctrl.ReturnID = FunctionSet.Get_DefValue_ID("F_DeptID");
								if (((EditText)Ctrl.CtrlName).Text != Ctrl.ShowText)
								{
									((EditText)Ctrl.CtrlName).Text = Ctrl.ShowText;
								}
							}
						}
						else if (Ctrl.ColumnType == "F_PersonID")
						{
							if (((EditText)Ctrl.CtrlName).Text == "" || !Convert.ToBoolean(Ctrl.Ctrl_DataRow["F_Enabled"]))
							{
								Ctrl.ShowText = FunctionSet.Get_DefValue("F_PersonID");
								Ctrl.ReturnID = FunctionSet.Get_DefValue_ID("F_PersonID");
								if (((EditText)Ctrl.CtrlName).Text != Ctrl.ShowText)
								{
									((EditText)Ctrl.CtrlName).Text = Ctrl.ShowText;
								}
							}
						}
						else if (!Convert.ToBoolean(Ctrl.Ctrl_DataRow["F_Enabled"]))
						{
							Ctrl.ShowText = "";
							Ctrl.ReturnID = "";
							if (((EditText)Ctrl.CtrlName).Text != Ctrl.ShowText)
							{
								((EditText)Ctrl.CtrlName).Text = Ctrl.ShowText;
							}
						}
					}
					//复选框
					if (Ctrl.CtrlType.ToUpper() == "CHECK" && !Convert.ToBoolean(Ctrl.Ctrl_DataRow["F_Enabled"]))
					{
						// Disabled check-type controls are blanked first; then date-related
						// columns get a fresh value: F_BILLTIME takes Bill_StartDate as
						// yyyy-MM-dd, F_BEGINTIME takes that date, a stored separator and the
						// current HH:mm:ss, and F_ENDTIME takes only the current time.
						Ctrl.ShowText = "";
						Ctrl.ReturnID = "";
						if (Ctrl.Ctrl_DataRow["F_Column"].ToString() != ""
							&& Ctrl.Ctrl_DataRow["F_Column"].ToString() != "F_BillName")
						{
							switch (Ctrl.Ctrl_DataRow["F_Column"].ToString().ToUpper())
							{
								case "F_BILLTIME":
									Ctrl.ShowText = CommonVariable.Bill_StartDate.ToString("yyyy-MM-dd");
									break;
								case "F_BEGINTIME":
									Ctrl.ShowText = CommonVariable.Bill_StartDate.ToString("yyyy-MM-dd") + ResourceStrings.ReadStoredString(2798) + DateTime.Now.ToString("HH:mm:ss");
									break;
								case "F_ENDTIME":
									Ctrl.ShowText = DateTime.Now.ToString("HH:mm:ss");
									break;
							}
						}
						if (((EditText)Ctrl.CtrlName).Text != Ctrl.ShowText)
						{
							((EditText)Ctrl.CtrlName).Text = Ctrl.ShowText;
						}
					}
				}
				try
				{
					// Errors from the subclass hook are rewrapped with a stored message prefix and
					// then reported by the outer catch, so they never escape this method.
					ClearValue(true);
				}
				catch (Exception ex1)
				{
					throw new Exception(ResourceStrings.ReadStoredString(14308) + Environment.NewLine + ex1.Message, ex1);
				}
			}
			catch (Exception ex)
			{
				FunctionSet.MessgeError(this, ex, "", "清空表头控件文本", "引用" + BillName, true);
			}
		}
		//各个单据表头处理
		protected virtual void ClearValue(bool IsMater) { }
		//清空表身表
		public virtual void Clear_D_Message()
		{
			try
			{
				Image_D_Ctrl_Bmp = null;
				D_DataTable.Rows.Clear();
				if (Is_DataGridView)
				{
					GridView1.Set_SourceDataTable(D_DataTable, false);
				}
				else
				{
					NewAdapter.GoodsList.Clear();
					MainGridTypes.Clear();
					NewAdapter.NotifyDataSetChanged();
				}
				// Deletes every row of the detail cache table and the serial-number cache table in
				// the save database; any exception is swallowed, so a failed delete leaves the
				// screen cleared and the cache rows in place.
				FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.DataConnection_SaveDB, "Delete From " + D_TableName_CE + " where 1=1");
				FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.DataConnection_SaveDB, "Delete From " + SN_Privilege.SN_TableName_CE + " where 1=1");
			}
			catch { }
		}
		//清空表身控件文本 ui
		public void Clear_D_CtrlListText_UI(bool _IsDef = true, int IsBarCodeOrName = 0)
		{
			try
			{
				Image_D_Ctrl_Bmp = null;
				try
				{
					if (Image_ImageView != null)
					{
						Image_ImageView.Background = null;
						Image_ImageView.SetImageBitmap(Image_D_Ctrl_Bmp);
					}
				}
				catch { }
				IsDiscountEnabled = true;
				if (amountTextView != null)
				{
					amountTextView.Text = ResourceStrings.ReadStoredString(1672);
				}
				if (IsBarCodeOrName == 0)
				{
					// barCodeMessage is kept when clearing after a barcode (1) or goods-name (2)
					// entry, and dropped only for a full clear (0).
					barCodeMessage = null;
				}
				_FUnitRate = 1;
				for (int i = 0; i < D_CtrlList.Count; i++)
				{
					CtrlMessage Ctrl = D_CtrlList[i];
					// Only disabled detail controls (F_Enabled false) are blanked; in modes 1 and
					// 2, the barcode or goods-name control is skipped so the value just entered
					// survives.
					if (!Convert.ToBoolean(Ctrl.Ctrl_DataRow["F_Enabled"]))
					{
						if (IsBarCodeOrName == 1)//条码
						{
							try
							{
								if (Ctrl.Equals(Ctrl_D_BarCode))
								{
									continue;
								}
							}
							catch { }
						}
						if (IsBarCodeOrName == 2) //物品
						{
							try
							{
								if (Ctrl.Equals(Ctrl_D_GoodsName))
								{
									continue;
								}
							}
							catch { }
						}
						Ctrl.ReturnID = "";
						Ctrl.ShowText = "";
						if (((EditText)Ctrl.CtrlName).Text != Ctrl.ShowText)
						{
							((EditText)Ctrl.CtrlName).Text = Ctrl.ShowText;
						}
					}
				}
			}
			catch (Exception ex)
			{
				FunctionSet.MessgeError(this, ex, "", "清空表身控件文本", BillName ?? "", true);
			}
		}
		//清空表身控件文本 value
		public void Clear_D_CtrlListText_Value(bool _IsDef = true, int IsBarCodeOrName = 0)
		{
			try
			{
				if (IsBarCodeOrName == 0)
				{
					barCodeMessage = null;
				}
				_FUnitRate = 1;
				for (int i = 0; i < D_CtrlList.Count; i++)
				{
					CtrlMessage Ctrl = D_CtrlList[i];
					if (!Convert.ToBoolean(Ctrl.Ctrl_DataRow["F_Enabled"]))
					{
						if (IsBarCodeOrName == 1)//条码
						{
							try
							{
								if (Ctrl.Equals(Ctrl_D_BarCode))
								{
									continue;
								}
							}
							catch { }
						}
						if (IsBarCodeOrName == 2) //物品
						{
							try
							{
								if (Ctrl.Equals(Ctrl_D_GoodsName))
								{
									continue;
								}
							}
							catch { }
						}
						Ctrl.ReturnID = "";
						Ctrl.ShowText = "";
						// Besides the text, the selection state is reset: the option table and the
						// table behind the selected row are disposed and nulled, so no previous
						// choice or list stays attached to the control.
						Ctrl.ComBoxItem_Index = -1;
						try
						{
							Ctrl.ComBoxDataTable?.Dispose();
						}
						catch { }
						try
						{
							Ctrl.Ctrl_SelectDataRow?.Table.Dispose();
						}
						catch { }
						Ctrl.Ctrl_SelectDataRow = null;
						Ctrl.ComBoxDataTable = null;
						Ctrl.ComBox_Items = null;
					}
				}
				try
				{
					// The detail hook receives false to tell subclass code that only body values
					// are being reset.
					ClearValue(false);
				}
				catch (Exception ex1)
				{
					throw new Exception(ResourceStrings.ReadStoredString(14308) + Environment.NewLine + ex1.Message, ex1);
				}
			}
			catch (Exception ex)
			{
				FunctionSet.MessgeError(this, ex, "", ResourceStrings.ReadStoredString(18258), "引用" + BillName, true);
			}
		}

	}
}
