/*
 * Nested helper classes that carry state into the bill check activity's callbacks: print
 * selection, scan payment, label renaming, left-menu saving, the goods colour and size view, and
 * error reporting. Each class holds the fields its callbacks need, such as the owning activity,
 * the dialog it opened or an earlier context object, and those fields must be set before the
 * callback runs. PrintRequest and ListPrintHandler build a "~"-joined list of print numbers and
 * then start printing. PayDialogHandler starts a payment task whose completion event reaches
 * PaymentHandler, which may save the bill. EditButtonHandler opens a rename dialog whose confirm
 * button reaches EditDialogHandler through a back reference.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Database.Sqlite;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Speech.Tts;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using FentaRix;
using XH_Bill;

namespace MelriVia
{
	public partial class Bill_FZ_Check_Activity : Activity
	{
		/// <summary>
		/// Its methods read and write no instance fields, so the shared Instance can serve every
		/// caller.
		/// </summary>
		[Serializable]
		private sealed class ButtonHandlers
		{
			public static readonly Bill_FZ_Check_Activity.ButtonHandlers Instance = new Bill_FZ_Check_Activity.ButtonHandlers();

			public static EventHandler<AdapterView.ItemClickEventArgs> GoodsItemClickHandler;
			public static EventHandler ActionHandler02;
			public static EventHandler ActionHandler03;
			public static EventHandler ActionHandler04;
			public static EventHandler ActionHandler05;
			public static EventHandler ActionHandler06;
			public static EventHandler ActionHandler07;
			public static EventHandler StopAutoBillHandler;
			public static EventHandler ActionHandler09;
			public static EventHandler ActionHandler10;
			public static EventHandler ActionHandler11;
			public static EventHandler ActionHandler12;
			public static EventHandler ActionHandler13;
			public static EventHandler ActionHandler14;
			public static EventHandler ActionHandler15;
			public static EventHandler ActionHandler16;
			public static EventHandler ActionHandler17;
			public static EventHandler ActionHandler18;
			public static EventHandler ActionHandler19;
			public static EventHandler ActionHandler20;
			public static EventHandler<DialogClickEventArgs> DialogClickHandler;
			public static EventHandler ActionHandler22;
			public static EventHandler ActionHandler23;
			public static EventHandler ActionHandler24;
			public static EventHandler ActionHandler25;
			public static EventHandler ActionHandler26;
			public static EventHandler ActionHandler27;

			internal void OnGoodsItemClick(object s5, AdapterView.ItemClickEventArgs e5)
			{
			}

			internal void OnAction02(object e, EventArgs i)
			{
			}

			internal void OnAction03(object e, EventArgs i)
			{
			}

			internal void OnAction04(object e, EventArgs i)
			{
			}

			internal void OnAction05(object e, EventArgs i)
			{
			}

			internal void OnAction06(object e, EventArgs i)
			{
			}

			internal void OnAction07(object e, EventArgs i)
			{
			}

			internal void OnStopAutoBill(object e, EventArgs i)
			{
				// Raises the shared static stop flag on Auto_Bill_Class and does nothing more;
				// this handler never clears the flag.
				Auto_Bill_Class.IsAuto_Bill_Row_IsStop = true;
			}

			internal void OnAction09(object e, EventArgs i)
			{
			}

			internal void OnAction10(object e, EventArgs i)
			{
			}

			internal void OnAction11(object e, EventArgs i)
			{
			}

			internal void OnAction12(object e, EventArgs i)
			{
			}

			internal void OnAction13(object e, EventArgs i)
			{
			}

			internal void OnAction14(object e, EventArgs i)
			{
			}

			internal void OnAction15(object e, EventArgs i)
			{
			}

			internal void OnAction16(object e, EventArgs i)
			{
			}

			internal void OnAction17(object e, EventArgs i)
			{
			}

			internal void OnAction18(object e, EventArgs i)
			{
			}

			internal void OnAction19(object e, EventArgs i)
			{
			}

			internal void OnAction20(object e, EventArgs i)
			{
			}

			internal void OnDialogClick(object e, DialogClickEventArgs i)
			{
			}

			internal void OnAction22(object e, EventArgs i)
			{
			}

			internal void OnAction23(object e, EventArgs i)
			{
			}

			internal void OnAction24(object e, EventArgs i)
			{
			}

			internal void OnAction25(object e, EventArgs i)
			{
			}

			internal void OnAction26(object e, EventArgs i)
			{
			}

			internal void OnAction27(object e, EventArgs i)
			{
			}
		}

		private sealed class PrintRequest
		{
			/// <summary>
			/// Indexed in step with Global_Variables.CommonVariable.PrintNumberList, so a true at
			/// index n selects the n-th print number.
			/// </summary>
			public bool[] ListSelect;

			/// <summary>
			/// Collects the selected numbers: the first one is stored alone and each later one is
			/// appended after a "~", so flags {true, false, true} over numbers A, B, C give "A~C".
			/// </summary>
			public string PC_Number_List;

			public string SeedID;

			/// <summary>
			/// Supplies the bill name, the ID column names, the XML ID and the master table used
			/// when printing.
			/// </summary>
			public Bill_FZ_Check_Activity OwnerActivity;

			/// <summary>
			/// Builds the number list from ListSelect, publishes it, reads the bill number, then
			/// prints; any exception ends the method silently.
			/// </summary>
			internal void SavePrintSelection(object e, EventArgs i)
			{
				try
				{
					for (int num = 0; num < this.ListSelect.Length; num++)
					{
						if (this.ListSelect[num])
						{
							if (this.PC_Number_List == "")
							{
								// A null first number is stored as "", so the list stays empty and
								// the next selected number also takes this branch instead of being
								// prefixed with "~".
								this.PC_Number_List = (Global_Variables.CommonVariable.PrintNumberList[num] ?? "");
							}
							else
							{
								this.PC_Number_List = this.PC_Number_List + "~" + Global_Variables.CommonVariable.PrintNumberList[num];
							}
						}
					}
					// With no selection the earlier Bill_Print_SN value is left as it was.
					if (this.PC_Number_List != "")
					{
						Global_Variables.Struct_Print_Data.Bill_Print_SN = this.PC_Number_List;
					}
					string text = "";
					// The bill number is read from the first master row; an empty table or a
					// missing column is caught here and leaves the text as "".
					try
					{
						if (this.OwnerActivity.M_BillNo_ColumnName != "")
						{
							text = this.OwnerActivity.M_DataTable.Rows[0][this.OwnerActivity.M_BillNo_ColumnName].ToString();
						}
					}
					catch
					{
					}
					// Starts true and is passed by ref, so the default print below runs only if
					// Andriod_To_PC_Print_IsDef leaves it true. SeedID is passed both as the
					// master ID value and as the detail ID value.
					bool flag = true;
					User_ChangeClass.Andriod_To_PC_Print_IsDef(this.OwnerActivity, this.OwnerActivity.BillName, this.OwnerActivity.M_ID_ColumnName, this.SeedID, this.OwnerActivity.D_M_ID_ColumnName, this.SeedID, this.OwnerActivity.Bill_XMLID, text, ref flag);
					if (flag)
					{
						// Passes false as the last argument, where ListPrintHandler passes true.
						Global_Variables.FunctionSet.Andriod_To_PC_Print(this.OwnerActivity, this.OwnerActivity.BillName, this.OwnerActivity.M_ID_ColumnName, this.SeedID, this.OwnerActivity.D_M_ID_ColumnName, this.SeedID, this.OwnerActivity.Bill_XMLID, text, false);
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Performs the same print sequence as PrintRequest, but takes the selection from a
		/// dialog's checked items and keeps the number list in the shared PrintRequest.
		/// </summary>
		private sealed class ListPrintHandler
		{
			public User_Dialog ShowList_P;

			public Bill_FZ_Check_Activity.PrintRequest PrintState;

			internal void PrintSelectedItems(object e, EventArgs i)
			{
				try
				{
					// ListItemChecked indices are matched to PrintNumberList by position.
					// PC_Number_List is not cleared here, so a second call appends to the numbers
					// left by the first.
					for (int num = 0; num < this.ShowList_P.ListItemChecked.Length; num++)
					{
						if (this.ShowList_P.ListItemChecked[num])
						{
							if (this.PrintState.PC_Number_List == "")
							{
								this.PrintState.PC_Number_List = (Global_Variables.CommonVariable.PrintNumberList[num] ?? "");
							}
							else
							{
								this.PrintState.PC_Number_List = this.PrintState.PC_Number_List + "~" + Global_Variables.CommonVariable.PrintNumberList[num];
							}
						}
					}
					if (this.PrintState.PC_Number_List != "")
					{
						Global_Variables.Struct_Print_Data.Bill_Print_SN = this.PrintState.PC_Number_List;
					}
					string text = "";
					try
					{
						if (this.PrintState.OwnerActivity.M_BillNo_ColumnName != "")
						{
							text = this.PrintState.OwnerActivity.M_DataTable.Rows[0][this.PrintState.OwnerActivity.M_BillNo_ColumnName].ToString();
						}
					}
					catch
					{
					}
					bool flag = true;
					User_ChangeClass.Andriod_To_PC_Print_IsDef(this.PrintState.OwnerActivity, this.PrintState.OwnerActivity.BillName, this.PrintState.OwnerActivity.M_ID_ColumnName, this.PrintState.SeedID, this.PrintState.OwnerActivity.D_M_ID_ColumnName, this.PrintState.SeedID, this.PrintState.OwnerActivity.Bill_XMLID, text, ref flag);
					if (flag)
					{
						// The only difference from PrintRequest.SavePrintSelection is the final
						// true argument.
						Global_Variables.FunctionSet.Andriod_To_PC_Print(this.PrintState.OwnerActivity, this.PrintState.OwnerActivity.BillName, this.PrintState.OwnerActivity.M_ID_ColumnName, this.PrintState.SeedID, this.PrintState.OwnerActivity.D_M_ID_ColumnName, this.PrintState.SeedID, this.PrintState.OwnerActivity.Bill_XMLID, text, true);
					}
				}
				catch
				{
				}
			}
		}

		private sealed class PayDialogHandler
		{
			public User_Dialog Pay_Dialog;

			public Bill_FZ_Check_Activity.PaymentHandler PaymentContext;

			internal void CloseDialog(object e, EventArgs i)
			{
				// Marks the pay dialog as closable without starting a payment.
				this.Pay_Dialog.IsColse = true;
			}

			/// <summary>
			/// Checks the input, shows a wait dialog, then starts WX_Pay_Task with the trimmed
			/// amount and pay code; its result arrives later through OnPayComplete.
			/// </summary>
			internal void StartPayment(object e, EventArgs i)
			{
				// Cleared first and set back to true only after the task starts, so the early
				// return on blank input leaves it false.
				this.Pay_Dialog.IsColse = false;
				// Both fields are trimmed, so a value made only of spaces counts as blank and
				// stops the payment with a short toast.
				if (this.PaymentContext.Money_Edit.Text.Trim() == "" || this.PaymentContext.PayCode_Edit.Text.Trim() == "")
				{
					Toast.MakeText(this.PaymentContext.OwnerActivity, LookupStrings.StringLookup.NG7y7jFGA9(18622), ToastLength.Short).Show();
					return;
				}
				// The wait dialog shows no button and is handed to the task through Wat_Dialog.
				User_ProgressBarDialog waitDialog = new User_ProgressBarDialog(this.PaymentContext.OwnerActivity, Resource.Style.MyDialog);
				waitDialog.IsShowBtn = false;
				waitDialog.SetMessage(LookupStrings.StringLookup.NG7y7jFGA9(18644));
				waitDialog.Show();
				WX_Pay_Task payTask = new WX_Pay_Task();
				// Subscribed before Execute so the completion is not missed; the task's result is
				// delivered as the sender argument.
				payTask.Pay_CloseEvent += new EventHandler(this.PaymentContext.OnPayComplete);
				payTask.Wat_Dialog = waitDialog;
				payTask.context = this.PaymentContext.OwnerActivity;
				payTask.Pay_BarCode = this.PaymentContext.PayCode_Edit.Text.Trim();
				payTask.Pay_total = this.PaymentContext.Money_Edit.Text.Trim();
				// Receives no arguments here, because the bar code, amount and context are set as
				// properties above.
				payTask.Execute(new string[0]);
				this.Pay_Dialog.IsColse = true;
			}
		}

		private sealed class PaymentHandler
		{
			public EditText Money_Edit;

			public EditText PayCode_Edit;

			public Bill_FZ_Check_Activity OwnerActivity;

			/// <summary>
			/// The bill is saved only when the task reports "0"; any other result leaves the
			/// bill unsaved with no message, and an exception is reported to the user.
			/// </summary>
			internal void OnPayComplete(object Payobj, EventArgs pay_e)
			{
				try
				{
					// A null result throws when ToString is called here, and the catch below
					// reports that error.
					string text = Payobj.ToString();
					if (text == "0")
					{
						// Passed by ref with "0" as the status text; M_CtrlList is also passed by
						// ref, so the call may replace the activity's control list.
						bool flag = true;
						User_ChangeClass.IsSave_Bill_PayComplete(this.OwnerActivity, ref flag, this.OwnerActivity.BillName, this.Money_Edit.Text.Trim(), text, ref this.OwnerActivity.M_CtrlList, false);
						// The save check runs only when the flag is still true and the detail
						// table has at least one row, so an empty bill is never saved from here.
						if (flag && this.OwnerActivity.D_DataTable.Rows.Count > 0)
						{
							this.OwnerActivity.OnSaveCheckClick(null, null);
						}
					}
				}
				catch (Exception ex)
				{
					Global_Variables.FunctionSet.MessgeError(this.OwnerActivity, ex, "", "OnPayComplete()", this.OwnerActivity.BillName ?? "", true);
				}
			}
		}

		/// <summary>
		/// Shared by an EditButtonHandler: Lab_Text supplies the label shown in the rename dialog's
		/// title.
		/// </summary>
		private sealed class EditTitleContext
		{
			public string Lab_Text;

			public Bill_FZ_Check_Activity OwnerActivity;
		}

		private sealed class EditButtonHandler
		{
			public EditText btn_E;

			public Bill_FZ_Check_Activity.EditTitleContext TitleContext;

			/// <summary>
			/// Closes the right side panel, then opens a one-input rename dialog; cancel goes to
			/// the activity's LabelEdit_Cancel and confirm to ApplyEditedText.
			/// </summary>
			internal void ShowEditDialog(object s1, EventArgs e1)
			{
				try
				{
					Bill_FZ_Check_Activity.EditDialogHandler editHandler = new Bill_FZ_Check_Activity.EditDialogHandler();
					// The back reference lets ApplyEditedText reach btn_E and the owning activity
					// after this method has returned.
					editHandler.ParentContext = this;
					// Resets the container's right-open state and content offset so the panel is
					// shut while the dialog is shown.
					this.TitleContext.OwnerActivity.billContainer.rightOpened = false;
					this.TitleContext.OwnerActivity.billContainer.contentX = 0;
					editHandler.Edit_Dialog = new User_Dialog(this.TitleContext.OwnerActivity, Resource.Style.MyDialog);
					editHandler.Edit_Dialog.SetDialogType(1, true, InputTypes.Null);
					editHandler.Edit_Dialog.IsPassWordType = false;
					editHandler.Edit_Dialog.SetTitle("修改" + this.TitleContext.Lab_Text + "名称");
					editHandler.Edit_Dialog.SetButton1("取消", new EventHandler(this.TitleContext.OwnerActivity.LabelEdit_Cancel));
					editHandler.Edit_Dialog.SetButton2("确定", new EventHandler(editHandler.ApplyEditedText));
					editHandler.Edit_Dialog.SetCancelable(false);
					editHandler.Edit_Dialog.Show();
				}
				catch
				{
				}
			}
		}

		private sealed class EditDialogHandler
		{
			public User_Dialog Edit_Dialog;

			public Bill_FZ_Check_Activity.EditButtonHandler ParentContext;

			internal void ApplyEditedText(object e, EventArgs i)
			{
				// The text is copied before the keyboard call, so a failure there does not lose
				// the edit.
				this.ParentContext.btn_E.Text = this.Edit_Dialog.InputEdit.Text;
				try
				{
					((InputMethodManager)this.ParentContext.TitleContext.OwnerActivity.GetSystemService("input_method")).ToggleSoftInput(ShowFlags.Forced, HideSoftInputFlags.None);
				}
				catch
				{
				}
			}
		}

		private sealed class MenuSaveHandler
		{
			public ListView Menu_Add_ListView1;

			public ListView Menu_Add_ListView2;

			public ListView Menu_Add_ListView3;

			public Bill_FZ_Check_Activity OwnerActivity;

			/// <summary>
			/// Rebuilds the tag table from the checked rows of the three menu lists, swaps it into
			/// spareDataSet, saves it to BillListTag.xml and refreshes the left menu.
			/// </summary>
			internal void SaveMenuSettings(object e, EventArgs i)
			{
				try
				{
					DataTable dataTable = new DataTable();
					dataTable.Columns.Add("TAG_Data", typeof(string));
					dataTable.Columns.Add("TAG_Field", typeof(string));
					dataTable.Columns.Add("TAG_Display", typeof(string));
					dataTable.TableName = LookupStrings.StringLookup.NG7y7jFGA9(3090);
					// Each adapter is cast to ListCheckAdapter; an invalid cast ends the method in
					// the silent catch before anything is saved.
					List<ListCheckData> listCheck = ((ListCheckAdapter)this.Menu_Add_ListView1.Adapter).ListCheck;
					for (int num = 0; num < listCheck.Count; num++)
					{
						if (listCheck[num].CheckedValue)
						{
							// Each checked row stores CheckText as TAG_Data and TagString as
							// TAG_Display. The TAG_Field marker records the source list: "<TAG>"
							// for the first, "<TAG_1>" for the second and "<Document/>" for the
							// third.
							dataTable.Rows.Add(new object[]
							{
								listCheck[num].CheckText,
								"<TAG>",
								listCheck[num].TagString
							});
						}
					}
					List<ListCheckData> listCheck2 = ((ListCheckAdapter)this.Menu_Add_ListView2.Adapter).ListCheck;
					for (int num2 = 0; num2 < listCheck2.Count; num2++)
					{
						if (listCheck2[num2].CheckedValue)
						{
							dataTable.Rows.Add(new object[]
							{
								listCheck2[num2].CheckText,
								"<TAG_1>",
								listCheck2[num2].TagString
							});
						}
					}
					List<ListCheckData> listCheck3 = ((ListCheckAdapter)this.Menu_Add_ListView3.Adapter).ListCheck;
					for (int index = 0; index < listCheck3.Count; index++)
					{
						if (listCheck3[index].CheckedValue)
						{
							dataTable.Rows.Add(new object[]
							{
								listCheck3[index].CheckText,
								"<Document/>",
								listCheck3[index].TagString
							});
						}
					}
					// The first table is removed before the new one is added. Add appends, so with
					// more than one table the new table ends up last. With no tables RemoveAt
					// throws, and nothing is saved and no toast appears.
					this.OwnerActivity.spareDataSet.Tables.RemoveAt(0);
					this.OwnerActivity.spareDataSet.Tables.Add(dataTable);
					Global_Variables.FunctionSet.SaveXML(this.OwnerActivity.spareDataSet, "BillListTag.xml", "");
					Toast.MakeText(this.OwnerActivity, "保存成功！", ToastLength.Short).Show();
					// Runs only after a successful save: the left panel is closed and
					// Left_Menu_Set rebuilds the menu from the updated data.
					this.OwnerActivity.billContainer.leftOpened = false;
					this.OwnerActivity.billContainer.contentX = 0;
					this.OwnerActivity.Left_Menu_Set();
				}
				catch
				{
				}
			}
		}

		private sealed class GoodsClickHandler
		{
			public AdapterView.ItemClickEventArgs ClickArgs;

			public Bill_FZ_Check_Activity OwnerActivity;

			/// <summary>
			/// Maps the clicked position through the old grid's multi-line adapter to its source
			/// row and opens the colour and size view for that goods row.
			/// </summary>
			internal void ShowGoodsColorSizeFromGrid()
			{
				this.OwnerActivity.Goods_ListView_Source_ItemClick_ShowColorSize(this.OwnerActivity, ((DataGridView_MultiLine_ItemAdapter)this.OwnerActivity.GridView1_Old.DataGrid_ListView.Adapter)[this.ClickArgs.Position].SourceRow);
			}

			/// <summary>
			/// Same as ShowGoodsColorSizeFromGrid, but reads the row from the GridViewAdapter of
			/// Goods_ListView_Source.
			/// </summary>
			internal void ShowGoodsColorSizeFromList()
			{
				this.OwnerActivity.Goods_ListView_Source_ItemClick_ShowColorSize(this.OwnerActivity, ((GridViewAdapter)this.OwnerActivity.Goods_ListView_Source.Adapter)[this.ClickArgs.Position].SourceRow);
			}
		}

		private sealed class ColorSizeHandler
		{
			public DataTable Curr_ColorTable;

			public DataTable Curr_SizeTable;

			public DataRow Goods_SelectRow;

			public string AccurateCheck;

			public Bill_FZ_Check_Activity OwnerActivity;

			/// <summary>
			/// Builds four tables (colours, sizes, quantities from GoodsSize_Table and quantities
			/// from SizeColor_DataTable_Source) and passes them to
			/// FZ_Class.Get_ColorSizeView_Check, then shows the returned view in a dialog.
			/// </summary>
			internal void ShowColorSizeDialog()
			{
				// The progress dialog is dismissed first, so it never stays on screen behind the
				// result.
				if (this.OwnerActivity.progressDialog != null)
				{
					this.OwnerActivity.progressDialog.Dismiss();
				}
				DataTable dataTable = new DataTable();
				dataTable.Columns.Add(SizeColor_Class.FZ_ColorIDName, typeof(string));
				dataTable.Columns.Add(SizeColor_Class.FZ_ColorName, typeof(string));
				DataTable dataTable2 = new DataTable();
				dataTable2.Columns.Add(SizeColor_Class.FZ_SizeIDName, typeof(string));
				dataTable2.Columns.Add(SizeColor_Class.FZ_SizeName, typeof(string));
				// Copies ID and name pairs, using the ID column set in SizeColor_Privilege. A null
				// source table leaves its copy with columns but no rows.
				if (this.Curr_ColorTable != null)
				{
					for (int num = 0; num < this.Curr_ColorTable.Rows.Count; num++)
					{
						dataTable.Rows.Add(new object[]
						{
							this.Curr_ColorTable.Rows[num][this.OwnerActivity.SizeColor_Privilege.ColorColumn_ID].ToString(),
							this.Curr_ColorTable.Rows[num][SizeColor_Class.FZ_ColorName].ToString()
						});
					}
				}
				if (this.Curr_SizeTable != null)
				{
					for (int num2 = 0; num2 < this.Curr_SizeTable.Rows.Count; num2++)
					{
						dataTable2.Rows.Add(new object[]
						{
							this.Curr_SizeTable.Rows[num2][this.OwnerActivity.SizeColor_Privilege.SizeColumn_ID].ToString(),
							this.Curr_SizeTable.Rows[num2][SizeColor_Class.FZ_SizeName].ToString()
						});
					}
				}
				List<FZ_Class.User_Triangle_TextView> list = new List<FZ_Class.User_Triangle_TextView>();
				DataTable dataTable3 = new DataTable();
				dataTable3.Columns.Add(SizeColor_Class.FZ_ColorIDName, typeof(string));
				dataTable3.Columns.Add(SizeColor_Class.FZ_SizeIDName, typeof(string));
				dataTable3.Columns.Add(SizeColor_Class.FZ_NumberName, typeof(string));
				DataRow[] array = this.OwnerActivity.D_DataTable.Select(LookupStrings.StringLookup.NG7y7jFGA9(19312) + this.Goods_SelectRow[LookupStrings.StringLookup.NG7y7jFGA9(15942)].ToString());
				for (int i = 0; i < array.Length; i++)
				{
					DataRow[] array2 = null;
					// When FZ_Type is 1 the lookup is narrowed by the selected row's colour ID;
					// otherwise an empty colour is passed and only the goods ID is used.
					if (SizeColor_Class.FZ_Type == 1)
					{
						this.OwnerActivity.Get_GoodsDetail_SizeColor(ref array2, ref this.OwnerActivity.SizeColor_Privilege.GoodsSize_Table, this.Goods_SelectRow, this.Goods_SelectRow[this.OwnerActivity.D_GoodsID_ColumnName].ToString(), this.Goods_SelectRow[this.OwnerActivity.SizeColor_Privilege.ColorColumn_ID].ToString());
					}
					else
					{
						this.OwnerActivity.Get_GoodsDetail_SizeColor(ref array2, ref this.OwnerActivity.SizeColor_Privilege.GoodsSize_Table, this.Goods_SelectRow, this.Goods_SelectRow[this.OwnerActivity.D_GoodsID_ColumnName].ToString(), "");
					}
					if (array2 != null)
					{
						for (int j = 0; j < array2.Length; j++)
						{
							dataTable3.Rows.Add(new object[]
							{
								array2[j][this.OwnerActivity.SizeColor_Privilege.ColorColumn_ID].ToString(),
								array2[j][this.OwnerActivity.SizeColor_Privilege.SizeColumn_ID].ToString(),
								array2[j][this.OwnerActivity.SizeColor_Privilege.SizeQtyColumn].ToString()
							});
						}
					}
				}
				// Declared before the try so the view call always gets a table; if the lookup
				// throws it may have no columns or rows.
				DataTable thisDataTable = new DataTable();
				try
				{
					DataRow[] array3 = null;
					if (SizeColor_Class.FZ_Type == 1)
					{
						this.OwnerActivity.Get_GoodsDetail_SizeColor(ref array3, ref this.OwnerActivity.SizeColor_DataTable_Source, this.Goods_SelectRow, this.Goods_SelectRow[this.OwnerActivity.D_GoodsID_ColumnName].ToString(), this.Goods_SelectRow[this.OwnerActivity.SizeColor_Privilege.ColorColumn_ID].ToString());
					}
					else
					{
						this.OwnerActivity.Get_GoodsDetail_SizeColor(ref array3, ref this.OwnerActivity.SizeColor_DataTable_Source, this.Goods_SelectRow, this.Goods_SelectRow[this.OwnerActivity.D_GoodsID_ColumnName].ToString(), "");
					}
					thisDataTable = new DataTable();
					thisDataTable.Columns.Add(SizeColor_Class.FZ_ColorIDName, typeof(string));
					thisDataTable.Columns.Add(SizeColor_Class.FZ_SizeIDName, typeof(string));
					thisDataTable.Columns.Add(SizeColor_Class.FZ_NumberName, typeof(string));
					if (array3 != null)
					{
						for (int k = 0; k < array3.Length; k++)
						{
							thisDataTable.Rows.Add(new object[]
							{
								array3[k][this.OwnerActivity.SizeColor_Privilege.ColorColumn_ID].ToString(),
								array3[k][this.OwnerActivity.SizeColor_Privilege.SizeColumn_ID].ToString(),
								array3[k][this.OwnerActivity.SizeColor_Privilege.SizeQtyColumn].ToString()
							});
						}
					}
				}
				catch
				{
				}
				// AccurateCheck is passed through unchanged. A null view means no dialog is shown.
				View colorSizeView_Check = FZ_Class.Get_ColorSizeView_Check(this.OwnerActivity, ref list, dataTable, dataTable2, true, dataTable3, thisDataTable, this.AccurateCheck);
				if (colorSizeView_Check != null)
				{
					User_Dialog user_Dialog = new User_Dialog(this.OwnerActivity, Resource.Style.MyDialog);
					user_Dialog.SetTitle("可用量选择");
					user_Dialog.SetMessageView(colorSizeView_Check);
					// The dialog offers only this button, and its handler is empty.
					user_Dialog.SetButton1("取消", new EventHandler((sender, args) =>
					{
					}));
					user_Dialog.SetCancelable(false);
					user_Dialog.Show();
				}
			}
		}

		private sealed class ErrorHandler
		{
			public Exception Error;

			public Bill_FZ_Check_Activity OwnerActivity;

			/// <summary>
			/// Dismisses the progress dialog, then reports Error through MessgeError with the tag
			/// "FZ_Show_Error()".
			/// </summary>
			internal void ReportError()
			{
				if (this.OwnerActivity.progressDialog != null)
				{
					this.OwnerActivity.progressDialog.Dismiss();
				}
				// An exception whose message is exactly "KeyIfExistsAddObj" is suppressed and
				// never shown.
				if (this.Error.Message != "KeyIfExistsAddObj")
				{
					Global_Variables.FunctionSet.MessgeError(this.OwnerActivity, this.Error, "", "FZ_Show_Error()", this.OwnerActivity.BillName ?? "", true);
				}
			}
		}

		private sealed partial class GoodsItemClickState
		{
			/// <summary>
			/// Holds the click arguments and the owning activity together so that a handler run
			/// later can use them.
			/// </summary>
			public AdapterView.ItemClickEventArgs ClickArgs;

			public Bill_FZ_Check_Activity Activity;
		}
	}
}
