/*
 * Handles focus changes on the bill-check form's fields and resets its header and detail state
 * between bills. When an edit field loses focus, it hides the soft keyboard and finds the field's
 * CtrlMessage through its Tag. A non-negative Tag indexes M_CtrlList; a negative Tag, after Abs
 * minus 100, indexes D_CtrlList. Clear_M_CtrlListText empties the bill tables and the list
 * display, then reapplies header defaults from each control's Ctrl_DataRow ("Expression", "Clear",
 * "DisplayID") and from FunctionSet defaults. The detail clears reset the D_CtrlList controls, and
 * both the header clear and the detail value clear end in the ClearValue hook.
 */
using System;
using Environment = System.Environment;
using System.Data.SqlClient;
using XH_Bill;
using FentaRix;
using static FentaRix.Struct_Class;
using static FentaRix.Global_Variables;

using Android.App;
using Android.App.Job;
using Android.OS;
using Android.Util;
using Android.Graphics;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Media;
using Android.Text;
using Android.Text.Style;
using Android.Widget;
using Android.Hardware;
using Android.Database;
using Android.Telephony;
using Android.Provider;

namespace MelriVia
{
	public partial class Bill_FZ_Check_Activity : Activity
	{
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void SelectText_FocusChange(object sender, View.FocusChangeEventArgs e)
		{
			// Gaining focus opens the same picker as a click through ComBox_OnClick; losing focus
			// does nothing.
			if (sender != null)
			{
				if (e.HasFocus == true)
				{
					this.ComBox_OnClick(sender, e);
				}
				else
				{
					;
				}

			}
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Edit_FocusChange(object sender, View.FocusChangeEventArgs e)
		{
			
			if (sender != null)
			{
				if (e.HasFocus == true)
				{
					try
					{
						EditText Ed = (EditText)sender;
						// Only editable (InputType not Null), non-empty fields get their whole
						// text selected, so typing replaces the old value.
						if (Ed.InputType != InputTypes.Null && Ed.Text !="")
						{
							Ed.SetCursorVisible(true);
							Ed.SetSelectAllOnFocus(true);
							Ed.SetSelection(0,Ed.Text.Length);
						}
					}
					catch
					{
					}
				}
				else
				{
					try
					{
						EditText View = (EditText)sender;
						// The manager is released right after the keyboard is hidden; it is
						// fetched again on each focus loss.
						InputMethodManager  imm  = (InputMethodManager)GetSystemService(Android.Content.Context.InputMethodService);
						//-隐藏虚拟键盘----------
						imm.HideSoftInputFromWindow(View.WindowToken, HideSoftInputFlags.None);
						
						imm.Dispose();
						// Tag encoding example: Tag 3 gives M_CtrlList[3]; Tag -102 gives Abs 102,
						// minus 100, so D_CtrlList[2]. Convert.ToInt16 returns 0 for a null Tag,
						// and it throws for values outside the short range.
						int ViewTag = Convert.ToInt16(View.Tag);
						CtrlMessage Ctrl;
						if (ViewTag >= 0)
						{
							Ctrl = M_CtrlList[ViewTag];
						}
						else
						{
							ViewTag = System.Math.Abs(ViewTag) - 100;
							Ctrl = D_CtrlList[ViewTag];
						}
						//-------测试验证变动-----
						if (Ctrl.CtrlType.ToUpper() == "ComBox".ToUpper())
						{
							// An emptied combo drops both its text and its ID. A combo without
							// Is_U_Button only accepts picked values, so typed text is reverted to
							// the last ShowText. A U-button combo keeps the typed text as ShowText
							// and leaves ReturnID as it was.
							if (View.Text == "")
							{
								Ctrl.ShowText    = "";
								Ctrl.ReturnID = "";
							}
							else if (!Ctrl.Is_U_Button)
							{
								if (View.Text != Ctrl.ShowText)
								{
									View.Text = Ctrl.ShowText;
								}
							}
							else
							{
								Ctrl.ShowText    = View.Text;
							}
						}
						//--------------------

					}
					catch (Exception ep)
					{
						// Any failure in the lookup or the reconciliation is shown through
						// MessgeError, titled with the bill name.
						FunctionSet.MessgeError(this, ep, "", FentaRix.Language.MessageBox_OK, "验单窗体" + this.BillName, true);
					}
				}

			}
		}
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Clear_M_CtrlListText(bool _IsDef = true)
		{
			//抬头清空
			try
			{
				// These fields mark the form as holding a fresh, unsaved new bill with no main ID.
				Source_BillName = "";

				Add_BarCodeList.Clear();
				isSaveEnabled      = true;

				GoodsNumTextView.Text = "ListView";
				//---订单新建
				IsNewBill        = true;
				IsCheck_IsPDA    = false;
				M_Main_ID           = "";
				//单据源清除
				M_DataTable                          .Rows.Clear();
				D_DataTable                          .Rows.Clear();
				D_DataTable_Source                   .Rows.Clear();
				if (SelectRow != null)
				{
					SelectRow.Table                      .Dispose();
				}
				// The global display mode decides whether grids are rebound to the emptied tables
				// or the list adapters are emptied and refreshed.
				if (Global_Variables.Is_DataGridView == true)
				{
					GridView1                            .Set_SourceDataTable(D_DataTable, false, "", 0, 0, 0, "", "");
					GridView1_Old                        .Set_SourceDataTable(D_DataTable_Source, false, "", 0, 0, 0, "", "");
				}
				else
				{
					NewAdapter                           .GoodsList.Clear();
					NewAdapter                           .NotifyDataSetChanged();
					NewAdapter_Source                    .GoodsList.Clear();
					NewAdapter_Source                    .NotifyDataSetChanged();
				}

				for (int Index = 0; Index < M_CtrlList.Count; Index++)
				{
					CtrlMessage Ctrl = M_CtrlList[Index];
					// For a Text control, "Expression" is the fixed caption it shows; "@All" marks
					// one that is left untouched.
					if (Ctrl.CtrlType.ToUpper() == "Text".ToUpper() && Ctrl.Ctrl_DataRow["Expression"].ToString() != "@All")
					{
						Ctrl.ShowText = Ctrl.Ctrl_DataRow["Expression"].ToString();
						if (((EditText)Ctrl.CtrlName).Text != Ctrl.ShowText)
						{
							((EditText)Ctrl.CtrlName).Text = Ctrl.ShowText;
						}
					}
					if (Ctrl.CtrlType.ToUpper() == "Edit".ToUpper())
					{
						if (Ctrl.ShowText == null)
						{
							Ctrl.ShowText = "";
						}
						if (((EditText)Ctrl.CtrlName).Text != Ctrl.ShowText)
						{
							((EditText)Ctrl.CtrlName).Text = Ctrl.ShowText;
						}
						if (Ctrl.ColumnType == "FPassWord")
						{
							// A default is applied when the field is empty or its "Clear" flag is
							// false. If the default carries an ID, the control is done; otherwise
							// it falls through to the general reset below.
							if (((EditText)Ctrl.CtrlName).Text == "" || !Convert.ToBoolean(Ctrl.Ctrl_DataRow["Clear"]))
							{

							Ctrl.ShowText = FunctionSet.Get_DefValue("FPassWord");
							Ctrl.ReturnID= FunctionSet.Get_DefValue_ID("FPassWord");
							if (((EditText)Ctrl.CtrlName).Text != Ctrl.ShowText)
							{
								((EditText)Ctrl.CtrlName).Text = Ctrl.ShowText;
							}
							if (Ctrl.ReturnID != "")
							{
								continue;
							}

							}
						}
						if (Ctrl.ColumnType == "FEmployee_PDummyID")
						{
							if (((EditText)Ctrl.CtrlName).Text == "" || !Convert.ToBoolean(Ctrl.Ctrl_DataRow["Clear"]))
							{
								Ctrl.ShowText = FunctionSet.Get_DefValue("FEmployee_PDummyID");
								Ctrl.ReturnID = FunctionSet.Get_DefValue_ID("FEmployee_PDummyID");
								if (((EditText)Ctrl.CtrlName).Text != Ctrl.ShowText)
								{
									((EditText)Ctrl.CtrlName).Text = Ctrl.ShowText;
								}
								if (Ctrl.ReturnID != "")
								{
									continue;
								}
							}
						}
						if (Ctrl.ColumnType == "FEmployee_ID")
						{
							if (((EditText)Ctrl.CtrlName).Text == "" || !Convert.ToBoolean(Ctrl.Ctrl_DataRow["Clear"]))
							{
								string LoadStoreID = Global_Variables.FunctionSet.Get_DefValue("FEmployee_ID");

								// The default store ID is used only if no store list is set or the
								// list contains it. Example: with the list S1,S2 and a default of
								// S3, the ID is blanked and the control is reset normally.
								if (Global_Variables.CommonVariable.Store_Jurisdiction.Count > 0 && !Global_Variables.CommonVariable.Store_Jurisdiction.Contains(LoadStoreID))
								{
									LoadStoreID = "";
								}
								if (LoadStoreID != "")
								{
									Ctrl.ShowText = LoadStoreID;
									Ctrl.ReturnID = FunctionSet.Get_DefValue_ID("FEmployee_ID");
									if (((EditText)Ctrl.CtrlName).Text != Ctrl.ShowText)
									{
										((EditText)Ctrl.CtrlName).Text = Ctrl.ShowText;
									}
									if (Ctrl.ReturnID != "")
									{
										continue;
									}
								}
							}
						}
						// A true "Clear" flag means "keep": a control that is non-empty and marked
						// this way keeps its value across bills.
						if (Ctrl.ShowText != "" && Convert.ToBoolean(Ctrl.Ctrl_DataRow["Clear"]))
						{
							continue;
						}
						Ctrl.ReturnID = "";
						Ctrl.ShowText = "";
						Ctrl.ComBoxItem_Index = -1;
						Ctrl.Ctrl_SelectDataRow = null;
						if (((EditText)Ctrl.CtrlName).Text != Ctrl.ShowText)
						{
							((EditText)Ctrl.CtrlName).Text = Ctrl.ShowText;
						}
						// A non-empty "Expression" names a display value to preselect. The lookup
						// table is loaded only once and then cached in ComBoxDataTable.
						if (Ctrl.Ctrl_DataRow["Expression"].ToString() != "" && Ctrl.Ctrl_DataRow["Expression"].ToString() != "@All")
						{
							if (Ctrl.ShowText == "")
							{
								try
								{
									if (Ctrl.ComBoxDataTable == null)
									{
										string SelectStr = XH_Bill.User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Ctrl, Ctrl.Ctrl_DataRow["SelectID"].ToString(), false, SelectRow);
										Ctrl.ComBoxDataTable = FunctionSet.ExecuteFill(this, SelectStr);
										if (Ctrl.ColumnType == "FEmployee_ID" && Global_Variables.CommonVariable.Store_Jurisdiction.Count > 0)
										{
											string DelWhere = "";
											// Builds the opening of the IN list, e.g. S1,S2 gives
											// "('S1','S2'".
											for (int i = 0; i < Global_Variables.CommonVariable.Store_Jurisdiction.Count; i++)
											{
												if (i == 0)
												{
													DelWhere = "('"    + Global_Variables.CommonVariable.Store_Jurisdiction[i].ToString() + "'";
												}
												else
												{
													DelWhere = DelWhere + ",'" + Global_Variables.CommonVariable.Store_Jurisdiction[i].ToString() + "'";
												}
											}
											// DisplayID holds "idColumn,displayColumn". For a
											// jurisdiction list A,B the filter reads
											// "[displayColumn] in ('A','B')", and the closing
											// parenthesis is added here.
											Ctrl.ComBoxDataTable.DefaultView.RowFilter = "["+ Ctrl.Ctrl_DataRow["DisplayID"].ToString().Split(',')[1].ToString() + "]" + " in " + DelWhere + ")";
											// ToTable materializes the filtered view, so the
											// cached table and the match loop below see only the
											// allowed rows.
											Ctrl.ComBoxDataTable = Ctrl.ComBoxDataTable.DefaultView.ToTable();
										}
									}
								}
								catch
								{
								}
								//正常控件
								if (Ctrl.ComBoxDataTable != null)
								{
									
									for (int i = 0; i < Ctrl.ComBoxDataTable.Rows.Count; i++)
									{
										// The match ignores case and is made against the display
										// column (the second part of DisplayID). ReturnID comes
										// from the first part. The loop never breaks, so the last
										// matching row wins.
										if (Ctrl.Ctrl_DataRow["Expression"].ToString().ToUpper() == Ctrl.ComBoxDataTable.Rows[i][Ctrl.Ctrl_DataRow["DisplayID"].ToString().Split(',')[1].ToString()].ToString().ToUpper())
										{
											Ctrl.ShowText    =     Ctrl.ComBoxDataTable.Rows[i][Ctrl.Ctrl_DataRow["DisplayID"].ToString().Split(',')[1].ToString()].ToString();
											Ctrl.ReturnID = Ctrl.ComBoxDataTable.Rows[i][Ctrl.Ctrl_DataRow["DisplayID"].ToString().Split(',')[0].ToString()].ToString();
											if (((EditText)Ctrl.CtrlName).Text != Ctrl.ShowText)
											{
												((EditText)Ctrl.CtrlName).Text = Ctrl.ShowText;
											}
										}
									}
								}
							}
						}
					}
					if (Ctrl.CtrlType.ToUpper() == "ComBox".ToUpper())
					{
						if (Ctrl.ShowText == null)
						{
							Ctrl.ShowText = "";
						}
						if (((EditText)Ctrl.CtrlName).Text != Ctrl.ShowText)
						{
							((EditText)Ctrl.CtrlName).Text = Ctrl.ShowText;
						}
						// FType_ID and FSupplierID get their defaults when empty or not marked to
						// keep. Other combos are blanked only when the "Clear" flag is false.
						if (Ctrl.ColumnType == "FType_ID")
						{
							if (((EditText)Ctrl.CtrlName).Text == "" || !Convert.ToBoolean(Ctrl.Ctrl_DataRow["Clear"]))
							{
								Ctrl.ShowText = FunctionSet.Get_DefValue("FType_ID");
								Ctrl.ReturnID = FunctionSet.Get_DefValue_ID("FType_ID");
								if (((EditText)Ctrl.CtrlName).Text != Ctrl.ShowText)
								{
									((EditText)Ctrl.CtrlName).Text = Ctrl.ShowText;
								}
							}
						}
						else if (Ctrl.ColumnType == "FSupplierID")
						{
							if (((EditText)Ctrl.CtrlName).Text == "" || !Convert.ToBoolean(Ctrl.Ctrl_DataRow["Clear"]))
							{
								Ctrl.ShowText = FunctionSet.Get_DefValue("FSupplierID");
								Ctrl.ReturnID = FunctionSet.Get_DefValue_ID("FSupplierID");
								if (((EditText)Ctrl.CtrlName).Text != Ctrl.ShowText)
								{
									((EditText)Ctrl.CtrlName).Text = Ctrl.ShowText;
								}
							}
						}
						else
						{
							if (!Convert.ToBoolean(Ctrl.Ctrl_DataRow["Clear"]))
							{
								Ctrl.ShowText = "";
								Ctrl.ReturnID = "";
								if (((EditText)Ctrl.CtrlName).Text != Ctrl.ShowText)
								{
									((EditText)Ctrl.CtrlName).Text = Ctrl.ShowText;
								}
							}
						}
					}
					// Date controls not marked to keep are reset and then filled from an
					// "Expression" keyword. Any other keyword leaves them empty.
					if (Ctrl.CtrlType.ToUpper() == "DateEdit".ToUpper())
					{
						if (!Convert.ToBoolean(Ctrl.Ctrl_DataRow["Clear"]))
						{
							Ctrl.ShowText = "";
							Ctrl.ReturnID = "";
							if (Ctrl.Ctrl_DataRow["Expression"].ToString() != "" && Ctrl.Ctrl_DataRow["Expression"].ToString() != "@All")
							{
								switch (Ctrl.Ctrl_DataRow["Expression"].ToString().ToUpper())
								{
									case ("BILLDATE"):
										Ctrl.ShowText = Global_Variables.CommonVariable.Bill_StartDate.ToString("yyyy-MM-dd");
										break;
									// The combined keyword yields two yyyy-MM-dd dates joined by
									// "+", the bill start date first and then DateTime.Now.
									case ("BILLDATE" + "+" + "SERVERDATE"):
										Ctrl.ShowText = Global_Variables.CommonVariable.Bill_StartDate.ToString("yyyy-MM-dd") + "+" + DateTime.Now.ToString("yyyy-MM-dd");
										break;
									case ("SERVERDATE"):
										Ctrl.ShowText = DateTime.Now.ToString("yyyy-MM-dd");
										break;
								}
							}
							if (((EditText)Ctrl.CtrlName).Text != Ctrl.ShowText)
							{
								((EditText)Ctrl.CtrlName).Text = Ctrl.ShowText;
							}
						}
					}
				}
				//----------------------------------------------------
				try
				{
					// Runs after every control is reset, so a subclass sees the cleared header.
					// Its exception is wrapped with a prefix and shown by the outer catch.
					this.ClearValue(true);
				}
				catch (Exception ep)
				{
					throw new Exception("清空头部单据对象" + Environment.NewLine + ep.Message, ep);
				}
			}
			catch (Exception e)
			{
				FunctionSet.MessgeError(this, e, "", FentaRix.Language.MessageBox_OK, "验单窗体" + this.BillName, true);
			}
		}
		/// <summary>
		/// Empty hook for derived forms: called with true after the header clear and with false
		/// after the detail value clear.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		protected virtual void ClearValue(bool IsMater)
		{
			
		}
		//------------------------------------------------------------
		//清除从表对象
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public virtual void Clear_D_Message()
		{
			//商品组合：变动-GridView相关-------
			try
			{
				//修改，查询图片擦除
				Image_D_Ctrl_Bmp                     = null;
				//---------------------
				D_DataTable             .Rows.Clear();
				// The size/color grid is emptied together with the detail rows, so neither is left
				// showing the previous goods.
				SizeColor_Privilege.GoodsSize_Table.Rows.Clear();

				if (Global_Variables.Is_DataGridView == true)
				{
					GridView1.Set_SourceDataTable(this.D_DataTable, false, "", 0, 0, 0, "", "");
				}
				else
				{
					NewAdapter              .GoodsList.Clear();
					GoodsListView           .Clear();
					NewAdapter              .NotifyDataSetChanged();
				}
				
				//查询清空--从表内容
				FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Query, "Delete From " + D_TableName_CE + " where 1=1", false, 60, false, true);
				// Both cached query tables in SQLite lose all their rows. Any failure here, or
				// earlier in this method, is swallowed, which can leave the clear partly done.
				FunctionSet.Sqlite_ExecuteNonQuery(this, ConnectionType.Query, "Delete From " + SizeColor_Privilege.SizeTableName_CE + " where 1=1", false, 60, false, true);
			}
			catch
			{
				;
			}

		}
		/// <summary>
		/// Resets only what the detail controls show and hold as text. IsBarCodeOrName 0 also
		/// forgets BarCodeReturnValue; 1 spares the barcode control; 2 spares the goods-name
		/// control.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Clear_D_CtrlListText_UI(bool _IsDef = true, int IsBarCodeOrName=0)
		{
			//从表清空
			try
			{
				// Clearing the cached bitmap and then setting it on the view blanks the product
				// image; image errors are ignored.
				this.Image_D_Ctrl_Bmp                   = null;
				try
				{
					if(Image_ImageView != null)
					{
						Image_ImageView           .Background = null;
						Image_ImageView           .SetImageBitmap(this.Image_D_Ctrl_Bmp);
					}
				}
				catch
				{
					;
				}
				isSaveEnabled             = true;
				//---------------------------
				if (priceTextView != null)
				{
					// The price label shows "无" until new goods are chosen.
					priceTextView.Text = "无";
				}
				//-------------------------------
				if (IsBarCodeOrName == 0)
				{
				    BarCodeReturnValue = null;
				}
				// The unit rate goes back to 1 so that later quantity math starts unscaled.
				this._FUnitRate = 1;
				for (int Index = 0; Index < D_CtrlList.Count; Index++)
				{
					CtrlMessage Ctrl = D_CtrlList[Index];
					//---条码退出------------------
					if (!Convert.ToBoolean(Ctrl.Ctrl_DataRow["Clear"]))
					{
						if (IsBarCodeOrName == 1)
						{
							try
							{
								if (Ctrl.Equals(this.Ctrl_D_BarCode) == true)
								{
									continue;
								}
							}
							catch
							{
							}
						}
						if (IsBarCodeOrName == 2)
						{
							try
							{
								if (Ctrl.Equals(this.Ctrl_D_GoodsName) == true)
								{
									continue;
								}
							}
							catch
							{
							}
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
			catch (Exception e)
			{
				FunctionSet.MessgeError(this, e, "", FentaRix.Language.MessageBox_OK, this.BillName ?? "", true);
			}
		}
		/// <summary>
		/// Applies the same "Clear"-flag and IsBarCodeOrName filtering as the UI reset, but works
		/// on the stored values. It also disposes each cached lookup table and the table behind the
		/// selected row, then nulls them, so the next lookup reloads.
		/// </summary>
		[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
		public void Clear_D_CtrlListText_Value(bool _IsDef = true, int IsBarCodeOrName=0)
		{
			//从表清空
			try
			{
				if (IsBarCodeOrName == 0)
				{
				    BarCodeReturnValue = null;
				}
				this._FUnitRate = 1;
				for (int Index = 0; Index < D_CtrlList.Count; Index++)
				{
					CtrlMessage Ctrl = D_CtrlList[Index];
					//---条码退出------------------
					if (!Convert.ToBoolean(Ctrl.Ctrl_DataRow["Clear"]))
					{
						if (IsBarCodeOrName == 1)
						{
							try
							{
								if (Ctrl.Equals(this.Ctrl_D_BarCode) == true)
								{
									continue;
								}
							}
							catch
							{
							}
						}
						if (IsBarCodeOrName == 2)
						{
							try
							{
								if (Ctrl.Equals(this.Ctrl_D_GoodsName) == true)
								{
									continue;
								}
							}
							catch
							{
							}
						}
						Ctrl.ReturnID = "";
						Ctrl.ShowText = "";
						// An index of -1 means no combo item is selected.
						Ctrl.ComBoxItem_Index = -1;
						try
						{
							if (Ctrl.ComBoxDataTable != null)
							{
							    Ctrl.ComBoxDataTable.Dispose();
							}
						}
						catch
						{
						}
						try
						{
							if (Ctrl.Ctrl_SelectDataRow != null)
							{
							    Ctrl.Ctrl_SelectDataRow.Table.Dispose();
							}
						}
						catch
						{
						}
						Ctrl.Ctrl_SelectDataRow = null;
						Ctrl.ComBoxDataTable = null;
						// With the items, table and row nulled, the combo is rebuilt from scratch
						// the next time it is opened.
						Ctrl.ComBox_Items = null;
					}
				}
				
				try
				{
					// The detail-side hook call; as in the header clear, its errors are wrapped
					// and then shown by the outer catch.
					this.ClearValue(false);
				}
				catch (Exception ep)
				{
					throw new Exception("清空头部单据对象" + Environment.NewLine + ep.Message, ep);
				}
			}
			catch (Exception e)
			{
				FunctionSet.MessgeError(this, e, "", FentaRix.Language.MessageBox_OK, "验单窗体" + this.BillName, true);
			}
		}
	}
}
