/*
 * Holds the state objects and event handlers that Bill_Activity uses after a goods pick, for a
 * sales-record import dialog, for a searchable combo-box list, and for the clear, today, now, date
 * and time buttons of an edit field. Each object reaches the activity either directly or through a
 * chain (editClosure to ctrlClosure to activity, or owner to activity). Results are written into a
 * control message's ShowText or ReturnID and then copied into the bound EditText, and Text is
 * assigned only when it differs. SalesRecordClosure builds the dialog and hands it to a
 * SalesRecordDialogClosure, whose button handlers share its list view and dialog; the import
 * itself runs on a Task. Most steps sit in empty catch blocks, so a failing step is skipped and
 * the rest of the handler carries on.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Hardware;
using Android.OS;
using Android.Speech;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Mono.Data.Sqlite;
using FentaRix;

namespace XH_Bill
{
	public partial class Bill_Activity : Activity
	{
		/// <summary>
		/// Carries the context and activity that AfterGoodsSelected needs once a goods row has been
		/// picked.
		/// </summary>
		[CompilerGenerated]
		private sealed class BatchSelectClosure
		{
			public Context context;

			public Bill_Activity activity;

			[CompilerGenerated]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public BatchSelectClosure()
			{
			}

			/// <summary>
			/// Refreshes the detail controls, then either opens batch selection and stops, adds the
			/// goods line for barcode mode, or highlights the matching existing line and moves the
			/// cursor to the next field.
			/// </summary>
			[CompilerGenerated]
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void AfterGoodsSelected()
			{
				checked
				{
					try
					{
						// The detail image is shown scaled to 100 by 100; any failure here is
						// ignored so that the field refresh below still runs.
						if (this.activity.IsDCtrl_ShowImage && this.activity.Image_ImageView != null && this.activity.Image_D_Ctrl_Bmp != null)
						{
							Bitmap bmp = Global_Variables.FunctionSet.ZoomBitmap(this.activity.Image_D_Ctrl_Bmp, 100, 100);
							this.activity.Image_ImageView.SetImageBitmap(bmp);
						}
					}
					catch
					{
					}
					// Pushes every detail control's ShowText into its EditText, casting each
					// CtrlName to EditText.
					for (int j = 0; j < this.activity.D_CtrlList.Count; j++)
					{
						if (((EditText)this.activity.D_CtrlList[j].CtrlName).Text != this.activity.D_CtrlList[j].ShowText)
						{
							((EditText)this.activity.D_CtrlList[j].CtrlName).Text = this.activity.D_CtrlList[j].ShowText;
						}
					}
					// Records whether the batch selector was opened; the selector path returns at
					// once.
					bool flag = false;
					if (this.activity.Ctrl_D_BatchNo != null)
					{
						// An empty batch field may trigger the selector; a filled one is looked up
						// in the batch table instead.
						if (this.activity.Ctrl_D_BatchNo.ShowText == "")
						{
							if (this.activity.Ctrl_D_BatchNo.ComBoxDataTable != null)
							{
								bool autoshow = false;
								// The call returns whether batch selection applies for this bill
								// and can set autoshow; SelectRow is passed by reference so the
								// call can read or replace it.
								if (User_ChangeClass.Bill_Selected_AutoShowBatch(this.activity.BillName, false, ref this.activity.SelectRow, ref autoshow))
								{
									// Opens the selector when the batch table has at least one
									// row, or when autoshow is set even with zero rows; with 0
									// rows and autoshow false nothing opens.
									if (this.activity.Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count >= 1)
									{
										flag = true;
									}
									else if (autoshow)
									{
										flag = true;
									}
									if (flag)
									{
										// Simulates a click on the batch button and returns, so
										// the barcode add and the cursor move below are skipped.
										this.activity.Btn_SelectClick(this.activity.Ctrl_D_BatchNo.Ctrl_Button, null);
										return;
									}
								}
							}
						}
						else
						{
							// Finds the first batch-table row whose column matches the typed batch
							// text and copies its stock, production-date and valid-date values
							// into those controls when they exist.
							try
							{
								bool isok = false;
								if (this.activity.Ctrl_D_BatchNo.ComBoxDataTable != null && this.activity.Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count > 0)
								{
									for (int i = 0; i < this.activity.Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count; i++)
									{
										if (this.activity.Ctrl_D_BatchNo.ShowText == this.activity.Ctrl_D_BatchNo.ComBoxDataTable.Rows[i]["ปฐฬ๕วฉ"].ToString())
										{
											isok = true;
											try
											{
												if (this.activity.Ctrl_D_StockNumber != null)
												{
													// ReturnID and ShowText both take the row value, so
													// the stored id and the displayed text stay equal.
													this.activity.Ctrl_D_StockNumber.ReturnID = this.activity.Ctrl_D_BatchNo.ComBoxDataTable.Rows[i]["ฟโดๆฮ๏ฦ๓ถ๎"].ToString();
													this.activity.Ctrl_D_StockNumber.ShowText = this.activity.Ctrl_D_StockNumber.ReturnID;
													if (((EditText)this.activity.Ctrl_D_StockNumber.CtrlName).Text != this.activity.Ctrl_D_StockNumber.ShowText)
													{
														((EditText)this.activity.Ctrl_D_StockNumber.CtrlName).Text = this.activity.Ctrl_D_StockNumber.ShowText;
													}
												}
											}
											catch
											{
											}
											try
											{
												if (this.activity.Ctrl_D_BatchNo_ProductDate != null)
												{
													// The cell is parsed with Convert.ToDateTime and
													// reformatted as yyyy-MM-dd; a cell that cannot be
													// parsed throws into the empty catch and leaves this
													// control unchanged.
													this.activity.Ctrl_D_BatchNo_ProductDate.ReturnID = Convert.ToDateTime(this.activity.Ctrl_D_BatchNo.ComBoxDataTable.Rows[i]["ษ๚ฤ๊ภ๕ศีฦฺ"].ToString()).ToString("yyyy-MM-dd");
													this.activity.Ctrl_D_BatchNo_ProductDate.ShowText = this.activity.Ctrl_D_BatchNo_ProductDate.ReturnID;
													if (((EditText)this.activity.Ctrl_D_BatchNo_ProductDate.CtrlName).Text != this.activity.Ctrl_D_BatchNo_ProductDate.ShowText)
													{
														((EditText)this.activity.Ctrl_D_BatchNo_ProductDate.CtrlName).Text = this.activity.Ctrl_D_BatchNo_ProductDate.ShowText;
													}
												}
											}
											catch
											{
											}
											try
											{
												if (this.activity.Ctrl_D_BatchNo_ValidDate != null)
												{
													this.activity.Ctrl_D_BatchNo_ValidDate.ReturnID = Convert.ToDateTime(this.activity.Ctrl_D_BatchNo.ComBoxDataTable.Rows[i]["ตฝฦฺภ๕ศีฦฺ"].ToString()).ToString("yyyy-MM-dd");
													this.activity.Ctrl_D_BatchNo_ValidDate.ShowText = this.activity.Ctrl_D_BatchNo_ValidDate.ReturnID;
													if (((EditText)this.activity.Ctrl_D_BatchNo_ValidDate.CtrlName).Text != this.activity.Ctrl_D_BatchNo_ValidDate.ShowText)
													{
														((EditText)this.activity.Ctrl_D_BatchNo_ValidDate.CtrlName).Text = this.activity.Ctrl_D_BatchNo_ValidDate.ShowText;
													}
												}
											}
											catch
											{
											}
											// Stores the matched row and its index on the batch
											// control; the break means that on duplicate texts the
											// first row wins.
											this.activity.Ctrl_D_BatchNo.Ctrl_SelectDataRow = this.activity.Ctrl_D_BatchNo.ComBoxDataTable.Rows[i];
											this.activity.Ctrl_D_BatchNo.ComBoxItem_Index = i;
											break;
										}
									}
								}
							}
							catch
							{
							}
						}
					}
					// Every path that set flag to true has already returned, so here flag is false
					// and the branch depends on Check_Barcode.Checked alone.
					if (!flag && this.activity.Check_Barcode.Checked)
					{
						this.activity.AddGoodsList(this.context, null, -1, true, "");
					}
					else
					{
						try
						{
							// Without a selected row nothing is highlighted, but the cursor move
							// below still runs.
							if (this.activity.SelectRow != null)
							{
								try
								{
									if (this.activity.TextView_Check_Number != null)
									{
										try
										{
											// Clears the highlight in whichever list is active,
											// the grid or the plain adapter, before a new one is
											// set.
											if (Global_Variables.Is_DataGridView)
											{
												this.activity.GridView1.Highlight_List.Clear();
												((DataGridView_MultiLine_ItemAdapter)this.activity.GridView1.DataGrid_ListView.Adapter).Highlight_List.Clear();
											}
											else
											{
												this.activity.NewAdapter.Highlight_List.Clear();
											}
										}
										catch
										{
										}
										// Looks up the bill line for the current goods and shows
										// its quantity; if there is none, the counter shows 0.
										DataRow drrr = this.activity.FindGoodsList();
										if (drrr != null)
										{
											this.activity.TextView_Check_Number.Text = (Global_Variables.FunctionSet.DecmailToString(drrr[this.activity.D_Qty_ColumnName].ToString()) ?? "");
											try
											{
												if (Global_Variables.Is_DataGridView)
												{
													// The row's index in D_DataTable is used as the list
													// position, which holds only while the list shows
													// the rows in table order.
													int x = this.activity.D_DataTable.Rows.IndexOf(drrr);
													this.activity.GridView1.DataGrid_ListView.SetSelection(x);
													this.activity.GridView1.Highlight_List.Clear();
													this.activity.GridView1.Highlight_List.Add(x);
													((DataGridView_MultiLine_ItemAdapter)this.activity.GridView1.DataGrid_ListView.Adapter).Highlight_List.Clear();
													((DataGridView_MultiLine_ItemAdapter)this.activity.GridView1.DataGrid_ListView.Adapter).Highlight_List.Add(x);
													((DataGridView_MultiLine_ItemAdapter)this.activity.GridView1.DataGrid_ListView.Adapter).NotifyDataSetInvalidated();
												}
												else
												{
													// The same scroll-and-highlight as the grid branch,
													// applied to Goods_ListView and NewAdapter.
													int m = this.activity.D_DataTable.Rows.IndexOf(drrr);
													this.activity.Goods_ListView.SetSelection(m);
													this.activity.NewAdapter.Highlight_List.Clear();
													this.activity.NewAdapter.Highlight_List.Add(m);
													this.activity.NewAdapter.NotifyDataSetInvalidated();
												}
											}
											catch
											{
											}
										}
										else
										{
											this.activity.TextView_Check_Number.Text = "0";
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
						// GoToCurrsor may clear IsNext, which suppresses the default cursor move
						// below.
						bool IsNext = true;
						if (this.activity.User_Change != null)
						{
							this.activity.User_Change.GoToCurrsor(this.context, ref IsNext);
						}
						if (IsNext)
						{
							// A stored default value chooses the next focused field: one literal
							// sends focus to the goods-number control, the other to the price
							// control, and any other value leaves focus where it is.
							string s = Global_Variables.FunctionSet.Get_DefValue("บๅฬ๕ตฝดๆป๕ธ๑ผฎ๏ฟฝ๒ฝป");
							if (!(s == "บๅฬ๕"))
							{
								if (!(s == "ดๆป๕ธ๑"))
								{
									return;
								}
							}
							else
							{
								this.activity.GoToCurrsors(this.context, ref this.activity.Ctrl_D_GoodsNumber, true);
								return;
							}
							this.activity.GoToCurrsors(this.context, ref this.activity.Ctrl_D_Price, true);
						}
					}
				}
			}
		}

		/// <summary>
		/// Holds the sales-record table to import, the IsGoCtrl flag passed to the import thread,
		/// and the activity.
		/// </summary>
		[CompilerGenerated]
		private sealed class SalesRecordClosure
		{
			public DataTable Sale_Table;

			public bool IsGoCtrl;

			public Bill_Activity activity;

			[CompilerGenerated]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public SalesRecordClosure()
			{
			}

			[CompilerGenerated]
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void ShowSalesRecordDialog()
			{
				// The dialog object receives the list view and the dialog, which its button and
				// column handlers share.
				Bill_Activity.SalesRecordDialogClosure dialogClosure = new Bill_Activity.SalesRecordDialogClosure();
				dialogClosure.owner = this;
				try
				{
					// System_IsDialogState works as a toggle: if it is already set, this call only
					// clears it and shows nothing.
					if (Global_Variables.CommonVariable.System_IsDialogState)
					{
						Global_Variables.CommonVariable.System_IsDialogState = false;
					}
					else
					{
						Global_Variables.CommonVariable.System_IsDialogState = true;
						LinearLayout linearLayout = new LinearLayout(this.activity);
						View view = this.activity.LayoutInflater.Inflate(FentaRix.Resource.Layout.Report_Detail, linearLayout, false);
						LinearLayout line_Test = view.FindViewById<LinearLayout>(FentaRix.Resource.Id.Line_Test);
						// Both the container and the grid get a fixed height of 600, and the
						// grid's width of -1 fills the parent.
						line_Test.LayoutParameters.Height = 600;
						dialogClosure.SalesRecord_ListView = new DataGridView_MultiLine(this.activity);
						line_Test.AddView(dialogClosure.SalesRecord_ListView);
						dialogClosure.SalesRecord_ListView.LayoutParameters.Height = 600;
						dialogClosure.SalesRecord_ListView.LayoutParameters.Width = -1;
						dialogClosure.SalesRecord_ListView.IsShow_RowSN = true;
						dialogClosure.SalesRecord_ListView.SetRowSelect_Format(true, 45, "", false, 30);
						// The column format is read from the login settings; if that is empty, the
						// default is used, and the default itself is filled from D_SqlRow["MBdh"]
						// the first time it is empty.
						Global_Variables.CommonVariable.SalesRecord_Now_Format = Global_Variables.FunctionSet.ReadLoginSetValue(this.activity, "SalesRecord_Format", "");
						if (Global_Variables.CommonVariable.SalesRecord_Def_Format == "")
						{
							Global_Variables.CommonVariable.SalesRecord_Def_Format = this.activity.D_SqlRow["MBdh"].ToString();
						}
						if (Global_Variables.CommonVariable.SalesRecord_Now_Format == "")
						{
							Global_Variables.CommonVariable.SalesRecord_Now_Format = Global_Variables.CommonVariable.SalesRecord_Def_Format;
						}
						// Columns must be set before the table is bound so that the grid lays out
						// the rows with the chosen format.
						dialogClosure.SalesRecord_ListView.SetDataGroidColumn(Global_Variables.CommonVariable.SalesRecord_Now_Format);
						dialogClosure.SalesRecord_ListView.Set_SourceDataTable(this.Sale_Table, false, "", 0, 0, 0, "", "");
						// A column change is persisted, and a column reduction restores the
						// default format.
						dialogClosure.SalesRecord_ListView.ChangedColumnList_Event += dialogClosure.ColumnList_Changed;
						dialogClosure.SalesRecord_ListView.ReductionColumnList_Event += dialogClosure.ColumnList_Reduced;
						string djbh = Global_Variables.FunctionSet.Get_DefValue_ID("ตฅพ๕ฮฐ๚");
						dialogClosure.Dialog_Seting = new User_Dialog(this.activity, FentaRix.Resource.Style.MyDialog);
						dialogClosure.Dialog_Seting.SetMessageView(view);
						dialogClosure.Dialog_Seting.SetTitle("ตฅพ๕ธ๑สฝษ่ึร (" + djbh);
						// The four buttons map to cancel, select all, select none and import.
						dialogClosure.Dialog_Seting.SetButton1("ศ๛ฯ๛", dialogClosure.Btn_Cancel_Click);
						dialogClosure.Dialog_Seting.SetButton2("ศซัก", dialogClosure.Btn_SelectAll_Click);
						dialogClosure.Dialog_Seting.SetButton3("ศซฒ๚", dialogClosure.Btn_SelectNone_Click);
						dialogClosure.Dialog_Seting.SetButton4("ึ๊ตฅตผศ๋", dialogClosure.Btn_Import_Click);
						dialogClosure.Dialog_Seting.Show();
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Shares the sales-record grid and its dialog among the dialog's handlers and reaches the
		/// table and activity through owner.
		/// </summary>
		[CompilerGenerated]
		private sealed class SalesRecordDialogClosure
		{
			public DataGridView_MultiLine SalesRecord_ListView;

			public User_Dialog Dialog_Seting;

			public Bill_Activity.SalesRecordClosure owner;

			[CompilerGenerated]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public SalesRecordDialogClosure()
			{
			}

			[CompilerGenerated]
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void ColumnList_Changed(object e, EventArgs i)
			{
				try
				{
					// Saves the grid's current column layout under SalesRecord_Format so the next
					// dialog opens with it.
					Global_Variables.FunctionSet.SaveLoginSetValue(this.owner.activity, "SalesRecord_Format", this.SalesRecord_ListView.Def_Set_String, true, "");
				}
				catch
				{
				}
			}

			[CompilerGenerated]
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void ColumnList_Reduced(object e, EventArgs i)
			{
				try
				{
					// Resets the stored and current format to the default, then reapplies the
					// columns and rebinds the table so the grid shows that layout at once.
					Global_Variables.FunctionSet.SaveLoginSetValue(this.owner.activity, "SalesRecord_Format", Global_Variables.CommonVariable.SalesRecord_Def_Format, true, "");
					Global_Variables.CommonVariable.SalesRecord_Now_Format = Global_Variables.CommonVariable.SalesRecord_Def_Format;
					this.SalesRecord_ListView.SetDataGroidColumn(Global_Variables.CommonVariable.SalesRecord_Def_Format);
					this.SalesRecord_ListView.Set_SourceDataTable(this.owner.Sale_Table, false, "", 0, 0, 0, "", "");
				}
				catch
				{
				}
			}

			[CompilerGenerated]
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void Btn_Cancel_Click(object e, EventArgs i)
			{
				this.Dialog_Seting.IsColse = true;
			}

			[CompilerGenerated]
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void Btn_SelectAll_Click(object e, EventArgs i)
			{
				checked
				{
					try
					{
						// IsColse is set to false here, while the cancel and import handlers set
						// it to true.
						this.Dialog_Seting.IsColse = false;
						// Indexes the adapter's ListItem by Sale_Table's row count, which assumes
						// one adapter item per table row.
						for (int k = 0; k < this.owner.Sale_Table.Rows.Count; k++)
						{
							((DataGridView_MultiLine_ItemAdapter)this.SalesRecord_ListView.DataGrid_ListView.Adapter).ListItem[k].IsSelect = true;
						}
						((DataGridView_MultiLine_ItemAdapter)this.SalesRecord_ListView.DataGrid_ListView.Adapter).NotifyDataSetChanged();
					}
					catch
					{
					}
				}
			}

			[CompilerGenerated]
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void Btn_SelectNone_Click(object e, EventArgs i)
			{
				checked
				{
					try
					{
						this.Dialog_Seting.IsColse = false;
						for (int k = 0; k < this.owner.Sale_Table.Rows.Count; k++)
						{
							((DataGridView_MultiLine_ItemAdapter)this.SalesRecord_ListView.DataGrid_ListView.Adapter).ListItem[k].IsSelect = false;
						}
						((DataGridView_MultiLine_ItemAdapter)this.SalesRecord_ListView.DataGrid_ListView.Adapter).NotifyDataSetChanged();
					}
					catch
					{
					}
				}
			}

			[CompilerGenerated]
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void Btn_Import_Click(object e, EventArgs i)
			{
				try
				{
					this.Dialog_Seting.IsColse = true;
					// A progress dialog is shown first, then ImportThread runs on a Task so the
					// import does not block the UI thread.
					this.owner.activity.UShowDialog = new User_ProgressBarDialog(this.owner.activity, FentaRix.Resource.Style.MyDialog, "ีฦบลป๒ฤฃฟ้ศีฦฺวๆศ๛ฺๅฺ", "ผ๕บ๚ฮาุฐ๒๚ตฃฟอฝ  รซๆดๅฺฺ.....");
					this.owner.activity.UShowDialog.IsShowBtn = true;
					this.owner.activity.UShowDialog.Show();
					Task.Factory.StartNew(new Action(this.ImportThread));
				}
				catch
				{
				}
			}

			[CompilerGenerated]
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void ImportThread()
			{
				// The adapter is handed over so the thread can read which rows carry IsSelect.
				this.owner.activity.SalesRecord_AddGoodsList_Thread(this.owner.activity, this.owner.IsGoCtrl, this.owner.Sale_Table, (DataGridView_MultiLine_ItemAdapter)this.SalesRecord_ListView.DataGrid_ListView.Adapter);
			}
		}

		[CompilerGenerated]
		private sealed partial class ErrorClosure
		{
			public Exception ex;

			public Bill_Activity activity;
		}

		[CompilerGenerated]
		private sealed partial class ComBoxSearchClosure
		{
			/// <summary>
			/// Hides the soft keyboard, filters the control's items by the trimmed search text and
			/// shows the result.
			/// </summary>
			[CompilerGenerated]
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void Btn_Search_Click(object ss, EventArgs ee)
			{
				checked
				{
					try
					{
						InputMethodManager imm = (InputMethodManager)this.ctrlClosure.activity.GetSystemService("input_method");
						imm.HideSoftInputFromWindow(this.Dialog_Text.WindowToken, HideSoftInputFlags.None);
						imm.Dispose();
						List<string> strlist = new List<string>();
						// An empty or blank search keeps every item; otherwise Contains does a
						// case-sensitive substring match, so for items A1 and B2 and the text " 1
						// " only A1 is kept.
						for (int i = 0; i < this.ctrlClosure._Ctrl.ComBox_Items.Length; i++)
						{
							if (this.Dialog_Text.Text.Trim() != "")
							{
								if (this.ctrlClosure._Ctrl.ComBox_Items[i].ToString().Contains(this.Dialog_Text.Text.Trim()))
								{
									strlist.Add(this.ctrlClosure._Ctrl.ComBox_Items[i].ToString());
								}
							}
							else
							{
								strlist.Add(this.ctrlClosure._Ctrl.ComBox_Items[i].ToString());
							}
						}
						List<ComBoxItemData> ItemList = new List<ComBoxItemData>();
						for (int j = 0; j < strlist.Count; j++)
						{
							ComBoxItemData SelectData = new ComBoxItemData();
							SelectData.ItemText = strlist[j].ToString();
							SelectData.TagString = strlist[j].ToString();
							ItemList.Add(SelectData);
						}
						ComboxItemAdapter adapter = new ComboxItemAdapter(this.ctrlClosure.activity, ItemList);
						// The adapter's text size is raised by the system text size.
						adapter.Text_Size += Global_Variables.CommonVariable.System_TextSize;
						this.Dialog_ListView.Adapter = adapter;
						// With no matches the adapter is removed and a toast is shown, so the list
						// appears empty.
						if (strlist.Count == 0)
						{
							this.Dialog_ListView.Adapter = null;
							Toast.MakeText(this.ctrlClosure.activity, "ว๋ตฅป๗ตุพอะย์ผ ื๗ฝซตคมิ", ToastLength.Short).Show();
						}
					}
					catch
					{
					}
				}
			}

			/// <summary>
			/// Maps the clicked position in the filtered list back to the item's index in the full
			/// ComBox_Items and forwards that index to ComBox_ItemSelected.
			/// </summary>
			[CompilerGenerated]
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void ListView_ItemClick(object ss, Android.Widget.AdapterView.ItemClickEventArgs ee)
			{
				checked
				{
					try
					{
						// If no item text matches, i stays 0 and the first item is selected; on
						// duplicate texts the first match wins.
						int i = 0;
						ComBoxItemData m = ((ComboxItemAdapter)this.Dialog_ListView.Adapter)[ee.Position];
						for (int j = 0; j < this.ctrlClosure._Ctrl.ComBox_Items.Length; j++)
						{
							if (this.ctrlClosure._Ctrl.ComBox_Items[j].ToString() == m.ItemText)
							{
								i = j;
								break;
							}
						}
						object sender = ss;
						Android.Widget.AdapterView.ItemClickEventArgs mm = new Android.Widget.AdapterView.ItemClickEventArgs(ee.Parent, ee.View, i, ee.Id);
						this.ctrlClosure.activity.ComBox_ItemSelected(sender, mm);
					}
					catch (Exception ex)
					{
						Global_Variables.FunctionSet.MessgeError(this.ctrlClosure.activity, ex, "", "ัก๑๑กา๗-", this.ctrlClosure.activity.BillName, true);
					}
					// The list is dismissed whether the selection succeeded or raised an error.
					this.ShowList.Dismiss();
				}
			}
		}

		/// <summary>
		/// Pairs the control message being edited with the activity that owns it.
		/// </summary>
		[CompilerGenerated]
		private sealed class ComBoxCtrlClosure
		{
			public FentaRix.Struct_Class.CtrlMessage _Ctrl;

			public Bill_Activity activity;

			[CompilerGenerated]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public ComBoxCtrlClosure()
			{
			}
		}

		/// <summary>
		/// Binds an EditText to its control so that the clear, today and now buttons can write into
		/// both.
		/// </summary>
		[CompilerGenerated]
		private sealed class EditTextClosure
		{
			public EditText EditText1;

			public Bill_Activity.ComBoxCtrlClosure ctrlClosure;

			[CompilerGenerated]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public EditTextClosure()
			{
			}

			[CompilerGenerated]
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void Btn_Clear_Click(object e, EventArgs i)
			{
				// Clears both the stored text and the visible field.
				this.ctrlClosure._Ctrl.ShowText = "";
				if (this.EditText1.Text != this.ctrlClosure._Ctrl.ShowText)
				{
					this.EditText1.Text = this.ctrlClosure._Ctrl.ShowText;
				}
			}

			[CompilerGenerated]
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void Btn_Today_Click(object e, EventArgs i)
			{
				// Writes today's date as yyyy-MM-dd.
				this.ctrlClosure._Ctrl.ShowText = DateTime.Today.ToString("yyyy-MM-dd");
				if (this.EditText1.Text != this.ctrlClosure._Ctrl.ShowText)
				{
					this.EditText1.Text = this.ctrlClosure._Ctrl.ShowText;
				}
			}

			[CompilerGenerated]
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void Btn_Now_Click(object e, EventArgs i)
			{
				// Builds a zero-padded HH:mm from the current time, so 9 hours and 5 minutes gives
				// 09:05; DateTime.Now is read separately for each part.
				this.ctrlClosure._Ctrl.ShowText = ((DateTime.Now.Hour < 10) ? ("0" + DateTime.Now.Hour.ToString()) : DateTime.Now.Hour.ToString()) + ":" + ((DateTime.Now.Minute < 10) ? ("0" + DateTime.Now.Minute.ToString()) : DateTime.Now.Minute.ToString());
				if (this.EditText1.Text != this.ctrlClosure._Ctrl.ShowText)
				{
					this.EditText1.Text = this.ctrlClosure._Ctrl.ShowText;
				}
			}
		}

		/// <summary>
		/// Holds the date picker and the edit binding that its OK handler writes into.
		/// </summary>
		[CompilerGenerated]
		private sealed class DatePickerClosure
		{
			public DatePicker NewDataPicker;

			public Bill_Activity.EditTextClosure editClosure;

			[CompilerGenerated]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public DatePickerClosure()
			{
			}

			[CompilerGenerated]
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void DatePicker_OK_Click(object e, EventArgs i)
			{
				// When a field of the control's row matches the literal case-insensitively, the
				// current time HH:mm:ss is appended to the picked date; otherwise only yyyy-MM-dd
				// is written.
				if (this.editClosure.ctrlClosure._Ctrl.Ctrl_DataRow["ฟุผ์ฑ๊ืผ"].ToString().ToUpper() == "บอ๒ษ่ัษยะ".ToUpper())
				{
					this.editClosure.ctrlClosure._Ctrl.ShowText = this.NewDataPicker.DateTime.ToString("yyyy-MM-dd") + " " + DateTime.Now.ToString("HH:mm:ss");
					if (this.editClosure.EditText1.Text != this.editClosure.ctrlClosure._Ctrl.ShowText)
					{
						this.editClosure.EditText1.Text = this.editClosure.ctrlClosure._Ctrl.ShowText;
						return;
					}
				}
				else
				{
					this.editClosure.ctrlClosure._Ctrl.ShowText = this.NewDataPicker.DateTime.ToString("yyyy-MM-dd");
					if (this.editClosure.EditText1.Text != this.editClosure.ctrlClosure._Ctrl.ShowText)
					{
						this.editClosure.EditText1.Text = this.editClosure.ctrlClosure._Ctrl.ShowText;
					}
				}
			}
		}

		/// <summary>
		/// Holds the time picker and the edit binding that its OK handler writes into.
		/// </summary>
		[CompilerGenerated]
		private sealed class TimePickerClosure
		{
			public TimePicker NewTimePicker;

			public Bill_Activity.EditTextClosure editClosure;

			[CompilerGenerated]
			[MethodImpl(MethodImplOptions.NoInlining)]
			public TimePickerClosure()
			{
			}

			[CompilerGenerated]
			[MethodImpl(MethodImplOptions.NoInlining)]
			internal void TimePicker_OK_Click(object e, EventArgs i)
			{
				// Hour and minute are zero-padded to two digits, so 7 and 30 give 07:30.
				string hour = this.NewTimePicker.CurrentHour.ToString();
				string minute = this.NewTimePicker.CurrentMinute.ToString();
				if (Convert.ToInt32(this.NewTimePicker.CurrentHour) < 10)
				{
					hour = "0" + hour;
				}
				if (Convert.ToInt32(this.NewTimePicker.CurrentMinute) < 10)
				{
					minute = "0" + minute;
				}
				this.editClosure.ctrlClosure._Ctrl.ShowText = hour + ":" + minute;
				if (this.editClosure.EditText1.Text != this.editClosure.ctrlClosure._Ctrl.ShowText)
				{
					this.editClosure.EditText1.Text = this.editClosure.ctrlClosure._Ctrl.ShowText;
				}
			}
		}
	}
}
