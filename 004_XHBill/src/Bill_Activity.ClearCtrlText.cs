using System;
using Environment = System.Environment;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using static FentaRix.Global_Variables;
using System.Runtime.CompilerServices;
using System.Data.SqlClient;
#if MISSING_NAMESPACE // no such library in the project; nothing in this file uses it
using Database.OleDb;
#endif
using System.Security.Cryptography;
using Android;
using Android.Support.V4.App;
using FentaRix;
using static FentaRix.Struct_Class;
using Java.Interop;
using Android.Content.Res;
using Android.Text;
using Android.Graphics.Drawables;

namespace XH_Bill
{
    public partial class Bill_Activity : Activity
    {
		[MethodImpl(MethodImplOptions.NoInlining)]
        public void SelectText_FocusChange(Object sender, View.FocusChangeEventArgs e)//货品档案选择是控件焦点选中事件
        {
			if (sender == null)
			{
				return;
			}
            if (e.HasFocus)//获得焦点
            {
				ComBox_OnClick(sender, e);
			}
        }

		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Edit_FocusChange(Object sender, View.FocusChangeEventArgs e)
		{
			if (sender == null)
			{
				return;
			}
			if (e.HasFocus)//获得焦点
			{
				try
				{
					EditText EditText = (EditText)sender;
					// Select all only on editable, non-empty fields, so typing replaces the old
					// value.
					if (EditText.InputType != InputTypes.Null)//如果不是只读
					{
						if (EditText.Text != "")//并且不为空
						{
							EditText.SetCursorVisible(true);
							EditText.SetSelectAllOnFocus(true);
							EditText.SetSelection(0, EditText.Text.Length);
						}
					}

					// The Tag holds the control index. Zero or more selects M_CtrlList[tag]. A
					// negative tag selects D_CtrlList[|tag| - 100], so -105 maps to detail index
					// 5. The Tag must parse as a 16-bit integer.
					int I = Convert.ToInt16((string)EditText.Tag);
					CtrlMessage Item;
					if (I >= 0)
					{
						Item = M_CtrlList[I];
					}
					else
					{
						I = Math.Abs(I) - 100;
						Item = D_CtrlList[I];
					}
					// The enter button is shown only while IsExistingBill is false.
					if (Item.Ctrl_Button_Enter != null && !IsExistingBill)
					{
						Item.Ctrl_Button_Enter.Visibility = ViewStates.Visible;
					}
				}
				catch
				{ }
				return;
			}
			else//失去焦点
			{
				try
				{
					EditText EditText = (EditText)sender;
					KeyboardHelperClass KeyBBB = new KeyboardHelperClass(this);
					KeyBBB.hideSystemKeyBoard(EditText);

					int I = Convert.ToInt16((string)EditText.Tag);
					CtrlMessage Item;
					if (I >= 0)
					{
						Item = M_CtrlList[I];
					}
					else
					{
						I = Math.Abs(I) - 100;
						Item = D_CtrlList[I];
					}
					if (Item.Ctrl_Button_Enter != null)
					{
						Item.Ctrl_Button_Enter.Visibility = ViewStates.Gone;
					}
					// A select box keeps only values picked from its list. Typed text that differs
					// from the picked ShowText is put back, unless Is_U_Button lets free text
					// stand as ShowText. Empty text clears both ShowText and ReturnID.
					if (Item.CtrlType.ToUpper() == "TextBoxSelect".ToUpper())
					{
						if (EditText.Text == "")
						{
							Item.ShowText = "";
							Item.ReturnID = "";
						}
						else
						{
							if (!Item.Is_U_Button)
							{
								if (EditText.Text != Item.ShowText)
								{
									EditText.Text = Item.ShowText;
								}
							}
							else
							{
								Item.ShowText = EditText.Text;
							}
						}
					}
				}
				catch (System.Exception Er)
				{
					FunctionSet.MessgeError(this, Er, "", "", BillName + "界面中的" + "，Edit_FocusChange" + "方法中的第一个Try(FocusChangeEventArgs e)方法中出错", true);
				}
			}
		}

		/// <summary>
		/// Resets the header for a new bill. Fields with Is_Bill_Default true keep a non-empty
		/// value across bills. Others get their configured default or are blanked.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
        public void Clear_M_CtrlListText(Boolean _IsDef = true)
        {
			try
			{
				IsChangeState = true;

				AutoBillNumber = "";                                        //单据号
				Add_BarCodeList.Clear();                                    //已扫描的条形码List
				GoodsNumTextView.Text = " 0 件(0)";

				IsNewBill = true;                                       //新单据

				IsCheck_IsPDA = false;

				#region 刷新控件
				M_Main_ID = "";

				M_DataTable.Rows.Clear();
				D_DataTable.Rows.Clear();
				D_DataTable_old.Rows.Clear();
				if (SelectRow != null)
				{
					// The old selected row's table is disposed along with the cleared data.
					SelectRow.Table.Dispose();
				}
                // Is_DataGridView picks the grid or the list adapter, so only the active one is
                // refreshed.
                if (Global_Variables.Is_DataGridView)
                {
                    GridView1.Set_SourceDataTable(D_DataTable, false, "", 0, 0, 0, "", "");
                }
                else
                {
                    NewAdapter.GoodsList.Clear();                          //清空数据
                    NewAdapter.NotifyDataSetChanged();                     //刷新界面
                }
				#endregion

				#region 清空控件
				for (int I = 0; I < M_CtrlList.Count; I++)                        //清空主表控件
				{
					CtrlMessage Item = M_CtrlList[I];

					// With Bill_Default_BaseType set and not "无", the text itself becomes the
					// value.
					if (Item.CtrlType.ToUpper() == "textboxcheckbox".ToUpper() && Convert.ToBoolean(Item.Ctrl_DataRow["Is_Bill_Default"]) == false && Item.Ctrl_DataRow["Bill_Default_BaseType"].ToString() != "无")
					{
						Item.ShowText = Item.Ctrl_DataRow["Bill_Default_BaseType"].ToString();
						// Text is assigned only when it differs, so text-change listeners do not
						// fire for an unchanged value.
						if (((EditText)Item.CtrlName).Text != Item.ShowText)
						{
							((EditText)Item.CtrlName).Text = Item.ShowText;
						}
					}

					if (Item.CtrlType.ToUpper() == "checkBox".ToUpper())
					{
						if (Item.ShowText == null)
						{
							Item.ShowText = "";
						}
						if (((EditText)Item.CtrlName).Text != Item.ShowText)
						{
							((EditText)Item.CtrlName).Text = Item.ShowText;
						}
						if (Item.ColumnType == "SYS_StoreHouse")
						{
							if (((EditText)Item.CtrlName).Text == "" || Convert.ToBoolean(Item.Ctrl_DataRow["Is_Bill_Default"]) == false)
							{
								Item.ShowText = FunctionSet.Get_DefValue("SYS_StoreHouse");
								Item.ReturnID = FunctionSet.Get_DefValue_ID("SYS_StoreHouse");
								if (((EditText)Item.CtrlName).Text != Item.ShowText)
								{
									((EditText)Item.CtrlName).Text = Item.ShowText;
								}

								// Continue only when a default ID exists. Otherwise the name falls
								// through to the reset below and, unless Is_Bill_Default holds, is
								// cleared.
								if (Item.ReturnID != "")
									continue;
							}
						}
						if (Item.ColumnType == "SYS_Departments")
						{
							if (((EditText)Item.CtrlName).Text == "" || Convert.ToBoolean(Item.Ctrl_DataRow["Is_Bill_Default"]) == false)
							{
								Item.ShowText = FunctionSet.Get_DefValue("SYS_Departments");
								Item.ReturnID = FunctionSet.Get_DefValue_ID("SYS_Departments");
								if (((EditText)Item.CtrlName).Text != Item.ShowText)
								{
									((EditText)Item.CtrlName).Text = Item.ShowText;
								}

								if (Item.ReturnID != "")
									continue;
							}
						}

						if (Item.ColumnType == "SYS_Users")
						{
							if (((EditText)Item.CtrlName).Text == "" || Convert.ToBoolean(Item.Ctrl_DataRow["Is_Bill_Default"]) == false)
							{
								string Users = FunctionSet.Get_DefValue("SYS_Users");
								// With a non-empty Store_Jurisdiction list, the default user is
								// kept only if the list contains it.
								if(Global_Variables.CommonVariable.Store_Jurisdiction.Count > 0 && !Global_Variables.CommonVariable.Store_Jurisdiction.Contains(Users))
								{
									Users = "";
								}

								if (Users != "")
								{
									Item.ShowText = Users;
									Item.ReturnID = FunctionSet.Get_DefValue_ID("SYS_Users");
									if (((EditText)Item.CtrlName).Text != Item.ShowText)
									{
										((EditText)Item.CtrlName).Text = Item.ShowText;
									}

									if (Item.ReturnID != "")
										continue;
								}
							}
						}

						// A filled field flagged Is_Bill_Default is carried over untouched.
						if (Item.ShowText != "")
						{
							if (Convert.ToBoolean(Item.Ctrl_DataRow["Is_Bill_Default"]) == true)
							{
								continue;
							}
						}

						Item.ReturnID = "";
						Item.ShowText = "";
						Item.ComBoxItem_Index = -1;
						Item.Ctrl_SelectDataRow = null;
						if (((EditText)Item.CtrlName).Text != Item.ShowText)
						{
							((EditText)Item.CtrlName).Text = Item.ShowText;
						}

						// Bill_Default_BaseType names an entry to look up in the select list.
						// Empty or "无" means no default.
						if (Item.Ctrl_DataRow["Bill_Default_BaseType"].ToString() != "" &&
							Item.Ctrl_DataRow["Bill_Default_BaseType"].ToString() != "无" &&
							Item.ShowText == "")
						{
							try
							{
								// The list is queried once and cached on the item. A failed query
								// leaves it null and the lookup below is skipped.
								if (Item.ComBoxDataTable == null)
								{
									string SelectSQL = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Item, Item.Ctrl_DataRow["ctrl_SQL"].ToString(), false, SelectRow);
									Item.ComBoxDataTable = FunctionSet.ExecuteFill(this, SelectSQL, null, false, false);

									if (Item.ColumnType == "SYS_Users")
									{
										if (Global_Variables.CommonVariable.Store_Jurisdiction.Count > 0)
										{
											string StrIn = "";
											for(int i = 0;i < Global_Variables.CommonVariable.Store_Jurisdiction.Count;i++)
											{
												if(i == 0)
												{
													StrIn = "'" + Global_Variables.CommonVariable.Store_Jurisdiction[i] + "'";
												}
												else
												{
													StrIn = StrIn + "('" + Global_Variables.CommonVariable.Store_Jurisdiction[i] + "')";
												}
											}

											// ctrl_SQL is split on commas. Part 0 is the ID column
											// and part 1 the display column.
											Item.ComBoxDataTable.DefaultView.RowFilter = "[" + Item.Ctrl_DataRow["ctrl_SQL"].ToString().Split(',')[1] + "] IN " + StrIn + "";
											Item.ComBoxDataTable = Item.ComBoxDataTable.DefaultView.ToTable();
										}
									}
								}

							}
							catch
							{
								
							}

							if (Item.ComBoxDataTable != null)
							{
								for (int j = 0; j < Item.ComBoxDataTable.Rows.Count; j++)
								{
									// The display column is matched ignoring case, and the first
									// matching row wins.
									if (Item.Ctrl_DataRow["Bill_Default_BaseType"].ToString().ToUpper() == Item.ComBoxDataTable.Rows[j][Item.Ctrl_DataRow["ctrl_SQL"].ToString().Split(',')[1]].ToString().ToUpper())
									{
										Item.ShowText = Item.ComBoxDataTable.Rows[j][Item.Ctrl_DataRow["ctrl_SQL"].ToString().Split(',')[1]].ToString();
										Item.ReturnID = Item.ComBoxDataTable.Rows[j][Item.Ctrl_DataRow["ctrl_SQL"].ToString().Split(',')[0]].ToString();
										if (((EditText)Item.CtrlName).Text != Item.ShowText)
										{
											((EditText)Item.CtrlName).Text = Item.ShowText;
										}
										break;
									}
								}
							}
						}
					}

					if (Item.CtrlType.ToUpper() == "textboxbutton".ToUpper())
					{
						if (Item.ShowText == null)
						{
							Item.ShowText = "";
						}
						if (((EditText)Item.CtrlName).Text != Item.ShowText)
						{
							((EditText)Item.CtrlName).Text = Item.ShowText;
						}
						if (Item.ColumnType == "SYS_HandlingState")
						{
							if (((EditText)Item.CtrlName).Text == "" || Convert.ToBoolean(Item.Ctrl_DataRow["Is_Bill_Default"]) == false)
							{
								Item.ShowText = FunctionSet.Get_DefValue("SYS_HandlingState");
								Item.ReturnID = FunctionSet.Get_DefValue_ID("SYS_HandlingState");
								if (((EditText)Item.CtrlName).Text != Item.ShowText)
								{
									((EditText)Item.CtrlName).Text = Item.ShowText;
								}
							}
						}
						else if (Item.ColumnType == "SYS_Sender")
						{
							if (((EditText)Item.CtrlName).Text == "" || Convert.ToBoolean(Item.Ctrl_DataRow["Is_Bill_Default"]) == false)
							{
								Item.ShowText = FunctionSet.Get_DefValue("SYS_Sender");
								Item.ReturnID = FunctionSet.Get_DefValue_ID("SYS_Sender");
								if (((EditText)Item.CtrlName).Text != Item.ShowText)
								{
									((EditText)Item.CtrlName).Text = Item.ShowText;
								}
							}
						}
						else
						{
							if (Convert.ToBoolean(Item.Ctrl_DataRow["Is_Bill_Default"]) == false)
							{
								Item.ShowText = "";
								Item.ReturnID = "";
								if (((EditText)Item.CtrlName).Text != Item.ShowText)
								{
									((EditText)Item.CtrlName).Text = Item.ShowText;
								}
							}
						}
					}

					if (Item.CtrlType.ToUpper() == "textboxdatetime".ToUpper())
					{
						if (Convert.ToBoolean(Item.Ctrl_DataRow["Is_Bill_Default"]) == false)
						{
							Item.ShowText = "";
							Item.ReturnID = "";
							if (((EditText)Item.CtrlName).Text != Item.ShowText)
							{
								((EditText)Item.CtrlName).Text = Item.ShowText;
							}

							if (Item.Ctrl_DataRow["Bill_Default_BaseType"].ToString() != "" && Item.Ctrl_DataRow["Bill_Default_BaseType"].ToString() != "无")
							{
								string Bill_D = Item.Ctrl_DataRow["Bill_Default_BaseType"].ToString().ToUpper();
								switch (Bill_D)
								{
									// "O" gives the round-trip ISO 8601 form of the start date.
									// "G" appends the device's local time in the current culture's
									// format. An unknown keyword leaves the field empty.
									case "BILL_STARTDATE"://以开日期
									{
										Item.ShowText = Global_Variables.CommonVariable.Bill_StartDate.ToString("O");
										break;
									}
									case "BILL_STARTDATETIME"://以开日期加本地时间
									{
										Item.ShowText = Global_Variables.CommonVariable.Bill_StartDate.ToString("O") + " " + System.DateTime.Now.ToString("G");
										break;
									}
									case "LOGINLOCALTIME":
									{
										Item.ShowText = System.DateTime.Now.ToString("G");
										break;
									}
								}
							}

							if (((EditText)Item.CtrlName).Text != Item.ShowText)
							{
								((EditText)Item.CtrlName).Text = Item.ShowText;
							}
						}
					}
				}

				// The hook runs after every header control is reset, so an override sees cleared
				// fields and may set its own values. Its failure is wrapped and reported by the
				// outer catch.
				try
				{
					ClearValue(true);
				}
				catch (System.Exception Er)
				{
					throw new System.Exception("清空主表控件中执行ClearValue(true)方法（可被重写{重写在自己的界面中}）出错" + Environment.NewLine + Er.Message, Er);
				}


				#endregion				
			}
			catch (System.Exception Er)
			{
				FunctionSet.MessgeError(this, Er, "", "Clear_M_CtrlListText方法中出错", BillName ?? "", true);
			}
        }

		/// <summary>
		/// Per-screen hook. IsMater is true for the header reset and false for the detail reset.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		protected virtual void ClearValue(Boolean IsMater)
        {

        }

		/// <summary>
		/// Clears detail controls on screen. IsBarCodeOrName 0 also drops BarCodeReturnValue. 1
		/// keeps the barcode control and 2 keeps the goods name control, so a scan or name search
		/// can continue. Controls flagged Is_Bill_Default keep their value.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
        public void Clear_D_CtrlListText_UI(Boolean _IsDef = true, int IsBarCodeOrName = 0)
        {
			try
			{
				Image_D_Ctrl_Bmp = null;
				try
				{
					if (Image_ImageView != null)
					{
						Image_ImageView.Background = null;
						Image_ImageView.SetImageBitmap(null);
					}
				}
				catch
				{
				}

				IsChangeState = true;

				if (TextView_Check_Number != null)
				{
					TextView_Check_Number.Text = " 0.00 ";
				}
				if (IsBarCodeOrName == 0)
				{
					BarCodeReturnValue = null;
				}
				// The unit rate goes back to 1 for the next line.
				_FUnitRate = 1;
				for (int I = 0; I < D_CtrlList.Count; I++)                        //清空明细表控件
				{
					CtrlMessage Item = D_CtrlList[I];

					if (!Convert.ToBoolean(Item.Ctrl_DataRow["Is_Bill_Default"]))
					{
						if (IsBarCodeOrName == 1)
						{
							try
							{
								if (Item.Equals(Ctrl_D_BarCode))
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
								if (Item.Equals(Ctrl_D_GoodsName))
								{
									continue;
								}
							}
							catch
							{
							}
						}
						Item.ReturnID = "";
						Item.ShowText = "";
						if (((EditText)Item.CtrlName).Text != Item.ShowText)
						{
							((EditText)Item.CtrlName).Text = Item.ShowText;
						}
					}
				}
			}
			catch(System.Exception Er)
			{
				Global_Variables.FunctionSet.MessgeError(this, Er, "", "Clear_D_CtrlListText方法中的第一个Try中错误", BillName ?? "", true);
			}
        }

		/// <summary>
		/// Drops every goods line, both in memory and in the local cache. The database file, its
		/// journal and the rows of the main and _ReduceMore SQLite tables are all removed.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Clear_D_Message()
        {
			try
			{
				Image_D_Ctrl_Bmp = null;
				D_DataTable.Rows.Clear();
				D_DataTable_old.Clear();
                if (Global_Variables.Is_DataGridView)
                {
                    GridView1.Set_SourceDataTable(D_DataTable, false, "", 0, 0, 0, "", "");
                }
                else
                {
                    NewAdapter.GoodsList.Clear();
                    GoodsListView.Clear(); //清空GoodsListView
                    NewAdapter.NotifyDataSetChanged();                     //刷新界面
                }
				FunctionSet.DeleteFile(D_TableName_CE + ".db", "");
				FunctionSet.DeleteFile(D_TableName_CE + "-journal", "");
				FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.Sqlite_SupperDb, "DELETE FROM " + D_TableName_CE + "", false, 60, false, true);
				FunctionSet.Sqlite_ExecuteNonQuery(null, ConnectionType.Sqlite_SupperDb, "DELETE FROM " + D_TableName_CE + "_ReduceMore", false, 60, false, true);
			}
			catch
			{
			}
        }

		/// <summary>
		/// Like the UI variant, but it also resets cached selection state and leaves the on-screen
		/// text alone.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
        public void Clear_D_CtrlListText_Value(Boolean _IsDef = true, int IsBarCodeOrName = 0)
        {
			try
			{				
				Image_D_Ctrl_Bmp = null;
				if (IsBarCodeOrName == 0)
				{
					BarCodeReturnValue = null;
				}
				_FUnitRate = 1;
				for (int I = 0; I < D_CtrlList.Count; I++)                        //清空明细表控件
				{
					CtrlMessage Item = D_CtrlList[I];

					if (!Convert.ToBoolean(Item.Ctrl_DataRow["Is_Bill_Default"]))
					{
						if (IsBarCodeOrName == 1)
						{
							try
							{
								if (Item.Equals(Ctrl_D_BarCode))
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
								if (Item.Equals(Ctrl_D_GoodsName))
								{
									continue;
								}
							}
							catch
							{
							}
						}
						Item.ReturnID = "";
						Item.ShowText = "";

						Item.ComBoxItem_Index = -1;

						// The cached list and the selected row's table are disposed and set to
						// null. The next selection then reloads them rather than reusing stale
						// rows.
						try
						{
							if (Item.ComBoxDataTable != null)
							{
								Item.ComBoxDataTable.Dispose();
							}
						}
						catch
						{}
						try
						{
							if (Item.Ctrl_SelectDataRow != null)
							{
								Item.Ctrl_SelectDataRow.Table.Dispose();
							}
						}
						catch
						{ }
						Item.Ctrl_SelectDataRow = null;
						Item.ComBoxDataTable = null;
						Item.ComBox_Items = null;
					}
				}
				try
				{
					ClearValue(false);
				}
				catch (System.Exception Er)
				{
					throw new System.Exception("清空主表控件中执行ClearValue(false)方法（可被重写{重写在自己的界面中}）出错" + Environment.NewLine + Er.Message, Er);
				}
			}
			catch (System.Exception Er)
			{
				Global_Variables.FunctionSet.MessgeError(this, Er, "", "Clear_D_CtrlListText_Value方法中出错", BillName ?? "", true);
			}
        }
    }
}
