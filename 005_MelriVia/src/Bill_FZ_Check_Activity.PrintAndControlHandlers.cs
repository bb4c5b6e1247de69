/*
 * Event handlers and small state holders nested in the activity, used for printing a bill and for
 * a few control behaviours. The print handlers load the bill's master and detail rows into two
 * DataTables and pass both to the Bluetooth bill printer. On a PDA the rows come from local
 * SQLite; otherwise they come from SQL Server, with a SQLite retry when either query returns null.
 * PrintPcState opens a multi-select printer list whose handler joins the chosen numbers into the
 * shared Bill_Print_SN and then tries a custom PC print before the library default. The remaining
 * classes hold the fields a callback closes over: error dialogs that dismiss the owner's progress
 * dialog, clearers that blank an edit box and its CtrlMessage, and a row that changes background
 * on focus.
 */
#region ---------- 命名空间 ----------
using System;
using System.Collections.Generic;
using System.Data;
using Android.App;
using Android.Content;
using Android.Widget;
using Android.Views;

using XH_Bill;
using FentaRix;
#endregion

namespace MelriVia
{
	public partial class Bill_FZ_Check_Activity : Activity
	{
		private sealed partial class PrintDialogHandler
		{
			/// <summary>
			/// Builds the master and detail tables for the current bill and prints them over
			/// Bluetooth. If the device is not a PDA and SeedID is empty, no query runs, and the
			/// printer receives two empty DataTables.
			/// </summary>
			internal void OnPrintBill(object sender, EventArgs e)
			{
				Bill_FZ_Check_Activity owner = Parent.Owner;
				Context context = Parent.context;
				// Both tables start empty so that Bluetooth_Bill_Print always receives non-null
				// tables unless a query returns null.
				DataTable mainTable = new DataTable();
				DataTable detailTable = new DataTable();
				if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
				{
					// The SQL text is read from the configured row under lookup key 9018, for the
					// master and the detail table separately.
					string mainSql = owner.M_SqlRow[LookupStrings.StringLookup.NG7y7jFGA9(9018)].ToString();
					string detailSql = owner.D_SqlRow[LookupStrings.StringLookup.NG7y7jFGA9(9018)].ToString();
					// A blank configured query is replaced by one built from the table name, so
					// the filter appended below always has a base statement.
					if (string.IsNullOrWhiteSpace(mainSql))
					{
						mainSql = LookupStrings.StringLookup.NG7y7jFGA9(9070) + owner.M_TableName_CE + LookupStrings.StringLookup.NG7y7jFGA9(8540);
					}
					if (string.IsNullOrWhiteSpace(detailSql))
					{
						detailSql = LookupStrings.StringLookup.NG7y7jFGA9(9070) + owner.D_TableName_CE + LookupStrings.StringLookup.NG7y7jFGA9(8540);
					}
					// Wraps the base SQL and appends a filter on the ID column, using the bill ID
					// formatted by SetSqliteValue for that column's type. The detail query filters
					// its foreign-key column with the same master ID, so both tables describe one
					// bill.
					string mainQuery = LookupStrings.StringLookup.NG7y7jFGA9(9104) + mainSql + LookupStrings.StringLookup.NG7y7jFGA9(9138) + owner.M_ID_ColumnName + LookupStrings.StringLookup.NG7y7jFGA9(802) + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(owner.M_Main_ID, owner.M_ID_ColumnType);
					string detailQuery = LookupStrings.StringLookup.NG7y7jFGA9(9104) + detailSql + LookupStrings.StringLookup.NG7y7jFGA9(9138) + owner.D_M_ID_ColumnName + LookupStrings.StringLookup.NG7y7jFGA9(802) + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(owner.M_Main_ID, owner.M_ID_ColumnType);
					mainTable = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.OleDbConnection, mainQuery, false, "", 60, false, true);
					detailTable = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.OleDbConnection, detailQuery, false, "", 60, false, true);
				}
				else if (SeedID != "")
				{
					// The server path reads its SQL from key 9174 instead of 9018 and filters by
					// PrintID.
					string mainQuery = LookupStrings.StringLookup.NG7y7jFGA9(9104) + owner.M_SqlRow[LookupStrings.StringLookup.NG7y7jFGA9(9174)].ToString() + LookupStrings.StringLookup.NG7y7jFGA9(9138) + owner.M_ID_ColumnName + LookupStrings.StringLookup.NG7y7jFGA9(802) + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(PrintID, owner.M_ID_ColumnType);
					string detailQuery = LookupStrings.StringLookup.NG7y7jFGA9(9104) + owner.D_SqlRow[LookupStrings.StringLookup.NG7y7jFGA9(9174)].ToString() + LookupStrings.StringLookup.NG7y7jFGA9(9138) + owner.D_M_ID_ColumnName + LookupStrings.StringLookup.NG7y7jFGA9(802) + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(PrintID, owner.M_ID_ColumnType);
					mainTable = FentaRix.Global_Variables.FunctionSet.SqlServer_ExecuteFill(context, null, mainQuery, false, "", 60, false);
					detailTable = FentaRix.Global_Variables.FunctionSet.SqlServer_ExecuteFill(context, null, detailQuery, false, "", 60, false);
					// A null result from either server query rebuilds both queries for local
					// SQLite. This retry filters by M_Main_ID, not PrintID.
					if (mainTable == null || detailTable == null)
					{
						string localMainSql = owner.M_SqlRow[LookupStrings.StringLookup.NG7y7jFGA9(9018)].ToString();
						string localDetailSql = owner.D_SqlRow[LookupStrings.StringLookup.NG7y7jFGA9(9018)].ToString();
						if (string.IsNullOrWhiteSpace(localMainSql))
						{
							localMainSql = LookupStrings.StringLookup.NG7y7jFGA9(9070) + owner.M_TableName_CE + LookupStrings.StringLookup.NG7y7jFGA9(8540);
						}
						if (string.IsNullOrWhiteSpace(localDetailSql))
						{
							localDetailSql = LookupStrings.StringLookup.NG7y7jFGA9(9070) + owner.D_TableName_CE + LookupStrings.StringLookup.NG7y7jFGA9(8540);
						}
						mainQuery = LookupStrings.StringLookup.NG7y7jFGA9(9104) + localMainSql + LookupStrings.StringLookup.NG7y7jFGA9(9138) + owner.M_ID_ColumnName + LookupStrings.StringLookup.NG7y7jFGA9(802) + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(owner.M_Main_ID, owner.M_ID_ColumnType);
						detailQuery = LookupStrings.StringLookup.NG7y7jFGA9(9104) + localDetailSql + LookupStrings.StringLookup.NG7y7jFGA9(9138) + owner.D_M_ID_ColumnName + LookupStrings.StringLookup.NG7y7jFGA9(802) + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(owner.M_Main_ID, owner.M_ID_ColumnType);
						mainTable = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.OleDbConnection, mainQuery, false, "", 60, false, true);
						detailTable = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.OleDbConnection, detailQuery, false, "", 60, false, true);
					}
				}
				FentaRix.Global_Variables.FunctionSet.Bluetooth_Bill_Print(context, owner.BillName, owner.Bill_XMLID, mainTable, detailTable, owner.D_GoodsID_ColumnName, "");
			}
		}

		/// <summary>
		/// Holds the printer dialog, the joined printer numbers and the print state that its
		/// confirm handler reads.
		/// </summary>
		private sealed class PrinterSelectState
		{
			public User_Dialog ShowList_P;
			public string PC_Number_List;
			public PrintDialogHandler PrintState;

			/// <summary>
			/// Joins the numbers of the checked printers and stores them in the shared print
			/// settings, then runs the PC print. Any exception is swallowed, so a failed print
			/// gives no feedback.
			/// </summary>
			internal void OnConfirmSelection(object sender, EventArgs e)
			{
				try
				{
					// Index j of ListItemChecked is matched to PrintNumberList[j], so both arrays
					// are assumed to be the same length and in the same order. For example, if
					// items 0 and 2 are checked and the list is A, B, C, the result is A +
					// separator + C.
					for (int j = 0; j < ShowList_P.ListItemChecked.Length; j++)
					{
						if (ShowList_P.ListItemChecked[j])
						{
							// The first checked number starts the list, and each later one is
							// added after the separator from key 1274. Accumulation starts from
							// the field's current value, not from a local empty string.
							if (PC_Number_List == "")
							{
								PC_Number_List = FentaRix.Global_Variables.CommonVariable.PrintNumberList[j] ?? "";
							}
							else
							{
								PC_Number_List = PC_Number_List + LookupStrings.StringLookup.NG7y7jFGA9(1274) + FentaRix.Global_Variables.CommonVariable.PrintNumberList[j];
							}
						}
					}
					// If no printer is checked, the value previously stored in Bill_Print_SN is
					// left unchanged.
					if (PC_Number_List != "")
					{
						FentaRix.Global_Variables.Struct_Print_Data.Bill_Print_SN = PC_Number_List;
					}
					Bill_FZ_Check_Activity owner = PrintState.Parent.Owner;
					// The custom hook may set this flag to false to show it handled the print. If
					// it stays true, the library's default PC print runs.
					bool IsPrintOutside = true;
					// The same SeedID is passed as both the master ID and the detail ID value.
					User_ChangeClass.Andriod_To_PC_Print_IsDef(owner, owner.BillName, owner.M_ID_ColumnName, PrintState.SeedID, owner.D_M_ID_ColumnName, PrintState.SeedID, owner.Bill_XMLID, PrintState.NewOrder, ref IsPrintOutside);
					if (IsPrintOutside)
					{
						FentaRix.Global_Variables.FunctionSet.Andriod_To_PC_Print(owner, owner.BillName, owner.M_ID_ColumnName, PrintState.SeedID, owner.D_M_ID_ColumnName, PrintState.SeedID, owner.Bill_XMLID, PrintState.NewOrder, true);
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Error display for a failed print. It dismisses the owner's progress dialog and shows the
		/// exception.
		/// </summary>
		private sealed class PrintErrorHandler
		{
			public Exception ex;
			public AutoUpdateHandler Owner;

			internal void ShowPrintError()
			{
				// Dismiss is wrapped so that a failure there still lets the error message appear.
				try
				{
					Owner.Owner.progressDialog.Dismiss();
				}
				catch
				{
				}
				FentaRix.Global_Variables.FunctionSet.MessgeError(Owner.context, ex, ex.Message, LookupStrings.StringLookup.NG7y7jFGA9(2400), Owner.Owner.BillName ?? "", true);
			}
		}

		/// <summary>
		/// Same joining and PC-print logic as PrinterSelectState, but it reads the owner and IDs
		/// from a PrintPcState.
		/// </summary>
		private sealed class PrinterSelectionHandler
		{
			public User_Dialog ShowList_P;
			public string PC_Number_List;
			public PrintPcState SelectionState;

			internal void OnPrinterSelected(object sender, EventArgs e)
			{
				try
				{
					for (int j = 0; j < ShowList_P.ListItemChecked.Length; j++)
					{
						if (ShowList_P.ListItemChecked[j])
						{
							if (PC_Number_List == "")
							{
								PC_Number_List = FentaRix.Global_Variables.CommonVariable.PrintNumberList[j] ?? "";
							}
							else
							{
								PC_Number_List = PC_Number_List + LookupStrings.StringLookup.NG7y7jFGA9(1274) + FentaRix.Global_Variables.CommonVariable.PrintNumberList[j];
							}
						}
					}
					if (PC_Number_List != "")
					{
						FentaRix.Global_Variables.Struct_Print_Data.Bill_Print_SN = PC_Number_List;
					}
					Bill_FZ_Check_Activity owner = SelectionState.Owner;
					bool IsPrintOutside = true;
					User_ChangeClass.Andriod_To_PC_Print_IsDef(owner, owner.BillName, owner.M_ID_ColumnName, SelectionState.SeedID, owner.D_M_ID_ColumnName, SelectionState.SeedID, owner.Bill_XMLID, SelectionState.NewOrder, ref IsPrintOutside);
					if (IsPrintOutside)
					{
						FentaRix.Global_Variables.FunctionSet.Andriod_To_PC_Print(owner, owner.BillName, owner.M_ID_ColumnName, SelectionState.SeedID, owner.D_M_ID_ColumnName, SelectionState.SeedID, owner.Bill_XMLID, SelectionState.NewOrder, true);
					}
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Carries the bill ID, order value and activity that the printer selection dialog needs.
		/// </summary>
		private sealed class PrintPcState
		{
			public string SeedID;
			public string NewOrder;
			public Bill_FZ_Check_Activity Owner;

			/// <summary>
			/// Opens a multi-select list of printers. The selection saved by the library is checked
			/// in advance, and the handler's number list is reset before the dialog shows.
			/// </summary>
			internal void ShowPrinterSelection()
			{
				PrinterSelectionHandler handler = new PrinterSelectionHandler();
				handler.SelectionState = this;
				bool[] printerChecked = FentaRix.Global_Variables.FunctionSet.Get_Printer_Select();
				handler.PC_Number_List = "";
				handler.ShowList_P = new User_Dialog(Owner, Resource.Style.MyDialog);
				handler.ShowList_P.SetTitle(LookupStrings.StringLookup.NG7y7jFGA9(18874));
				// The list's event handler does the joining and printing. The two buttons are
				// wired to shared handlers on ButtonHandlers.Instance.
				handler.ShowList_P.SetListView_Multiselect(FentaRix.Global_Variables.CommonVariable.PrintNumberList, printerChecked, new EventHandler(handler.OnPrinterSelected));
				handler.ShowList_P.SetButton1(LookupStrings.StringLookup.NG7y7jFGA9(2678), new EventHandler(ButtonHandlers.Instance.OnAction16));
				handler.ShowList_P.SetButton2(LookupStrings.StringLookup.NG7y7jFGA9(1010), new EventHandler(ButtonHandlers.Instance.OnAction17));
				handler.ShowList_P.Show();
			}
		}

		/// <summary>
		/// Asks for confirmation before a Bluetooth print of the bill identified by PrintID.
		/// </summary>
		private sealed class ConfirmPrintDialogState
		{
			public Context context;
			public string PrintID;
			public Bill_FZ_Check_Activity Owner;
			public EventHandler OkHandler;

			internal void ShowConfirmDialog()
			{
				User_Dialog dialog = new User_Dialog(context, FentaRix.Resource.Style.MyDialog);
				dialog.SetTitle(Android.Resource.String.DialogAlertTitle);
				dialog.SetMessage(LookupStrings.StringLookup.NG7y7jFGA9(18892));
				dialog.SetButton1(LookupStrings.StringLookup.NG7y7jFGA9(1010), new EventHandler(ButtonHandlers.Instance.OnAction18));
				// The confirm delegate is created on first use and then cached in OkHandler, so
				// later calls reuse the same instance. A caller can also supply its own handler in
				// advance.
				dialog.SetButton2(LookupStrings.StringLookup.NG7y7jFGA9(2678), OkHandler ?? (OkHandler = new EventHandler(OnConfirmPrint)));
				dialog.Show();
			}

			/// <summary>
			/// Same table loading as OnPrintBill, except that every query, the SQLite retry
			/// included, filters by PrintID. The non-PDA branch also has no SeedID guard.
			/// </summary>
			internal void OnConfirmPrint(object sender, EventArgs e)
			{
				DataTable mainTable = new DataTable();
				DataTable detailTable = new DataTable();
				if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
				{
					string mainSql = Owner.M_SqlRow[LookupStrings.StringLookup.NG7y7jFGA9(9018)].ToString();
					string detailSql = Owner.D_SqlRow[LookupStrings.StringLookup.NG7y7jFGA9(9018)].ToString();
					if (string.IsNullOrWhiteSpace(mainSql))
					{
						mainSql = LookupStrings.StringLookup.NG7y7jFGA9(9070) + Owner.M_TableName_CE + LookupStrings.StringLookup.NG7y7jFGA9(8540);
					}
					if (string.IsNullOrWhiteSpace(detailSql))
					{
						detailSql = LookupStrings.StringLookup.NG7y7jFGA9(9070) + Owner.D_TableName_CE + LookupStrings.StringLookup.NG7y7jFGA9(8540);
					}
					string mainQuery = LookupStrings.StringLookup.NG7y7jFGA9(9104) + mainSql + LookupStrings.StringLookup.NG7y7jFGA9(9138) + Owner.M_ID_ColumnName + LookupStrings.StringLookup.NG7y7jFGA9(802) + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(PrintID, Owner.M_ID_ColumnType);
					string detailQuery = LookupStrings.StringLookup.NG7y7jFGA9(9104) + detailSql + LookupStrings.StringLookup.NG7y7jFGA9(9138) + Owner.D_M_ID_ColumnName + LookupStrings.StringLookup.NG7y7jFGA9(802) + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(PrintID, Owner.M_ID_ColumnType);
					mainTable = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.OleDbConnection, mainQuery, false, "", 60, false, true);
					detailTable = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.OleDbConnection, detailQuery, false, "", 60, false, true);
				}
				else
				{
					string mainQuery = LookupStrings.StringLookup.NG7y7jFGA9(9104) + Owner.M_SqlRow[LookupStrings.StringLookup.NG7y7jFGA9(9174)].ToString() + LookupStrings.StringLookup.NG7y7jFGA9(9138) + Owner.M_ID_ColumnName + LookupStrings.StringLookup.NG7y7jFGA9(802) + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(PrintID, Owner.M_ID_ColumnType);
					string detailQuery = LookupStrings.StringLookup.NG7y7jFGA9(9104) + Owner.D_SqlRow[LookupStrings.StringLookup.NG7y7jFGA9(9174)].ToString() + LookupStrings.StringLookup.NG7y7jFGA9(9138) + Owner.D_M_ID_ColumnName + LookupStrings.StringLookup.NG7y7jFGA9(802) + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(PrintID, Owner.M_ID_ColumnType);
					mainTable = FentaRix.Global_Variables.FunctionSet.SqlServer_ExecuteFill(context, null, mainQuery, false, "", 60, false);
					detailTable = FentaRix.Global_Variables.FunctionSet.SqlServer_ExecuteFill(context, null, detailQuery, false, "", 60, false);
					if (mainTable == null || detailTable == null)
					{
						string localMainSql = Owner.M_SqlRow[LookupStrings.StringLookup.NG7y7jFGA9(9018)].ToString();
						string localDetailSql = Owner.D_SqlRow[LookupStrings.StringLookup.NG7y7jFGA9(9018)].ToString();
						if (string.IsNullOrWhiteSpace(localMainSql))
						{
							localMainSql = LookupStrings.StringLookup.NG7y7jFGA9(9070) + Owner.M_TableName_CE + LookupStrings.StringLookup.NG7y7jFGA9(8540);
						}
						if (string.IsNullOrWhiteSpace(localDetailSql))
						{
							localDetailSql = LookupStrings.StringLookup.NG7y7jFGA9(9070) + Owner.D_TableName_CE + LookupStrings.StringLookup.NG7y7jFGA9(8540);
						}
						mainQuery = LookupStrings.StringLookup.NG7y7jFGA9(9104) + localMainSql + LookupStrings.StringLookup.NG7y7jFGA9(9138) + Owner.M_ID_ColumnName + LookupStrings.StringLookup.NG7y7jFGA9(802) + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(PrintID, Owner.M_ID_ColumnType);
						detailQuery = LookupStrings.StringLookup.NG7y7jFGA9(9104) + localDetailSql + LookupStrings.StringLookup.NG7y7jFGA9(9138) + Owner.D_M_ID_ColumnName + LookupStrings.StringLookup.NG7y7jFGA9(802) + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(PrintID, Owner.M_ID_ColumnType);
						mainTable = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.OleDbConnection, mainQuery, false, "", 60, false, true);
						detailTable = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(context, ConnectionType.OleDbConnection, detailQuery, false, "", 60, false, true);
					}
				}
				FentaRix.Global_Variables.FunctionSet.Bluetooth_Bill_Print(context, Owner.BillName, Owner.Bill_XMLID, mainTable, detailTable, Owner.D_GoodsID_ColumnName, "");
			}
		}

		/// <summary>
		/// Context and activity used to start the automatic bill update.
		/// </summary>
		private sealed class AutoUpdateState
		{
			public Context context;
			public Bill_FZ_Check_Activity Owner;

			/// <summary>
			/// The click path and the retry path both run the same update with its flag set to
			/// true.
			/// </summary>
			internal void UpdateBillOnClick()
			{
				Auto_Bill_Class.Auto_UpdateBill(context, true);
			}

			internal void UpdateBillOnRetry()
			{
				Auto_Bill_Class.Auto_UpdateBill(context, true);
			}
		}

		/// <summary>
		/// Error display for a failed automatic update. It also resets the activity's inputs.
		/// </summary>
		private sealed class AutoUpdateErrorState
		{
			public Exception ex;
			public AutoUpdateState State;

			internal void ShowUpdateError()
			{
				try
				{
					State.Owner.progressDialog.Dismiss();
				}
				catch
				{
				}
				// The message is prefixed with the lookup text at key 18910, ahead of the
				// exception message.
				FentaRix.Global_Variables.FunctionSet.MessgeError(State.context, ex, LookupStrings.StringLookup.NG7y7jFGA9(18910) + ex.Message, LookupStrings.StringLookup.NG7y7jFGA9(2400), State.Owner.BillName ?? "", true);
				// The detail values, detail UI, detail message and master controls are cleared in
				// a separate try, so a failure here cannot hide the error message already shown.
				try
				{
					State.Owner.Clear_D_CtrlListText_Value(false, 0);
					State.Owner.Clear_D_CtrlListText_UI(false, 0);
					State.Owner.Clear_D_Message();
					State.Owner.Clear_M_CtrlListText(false);
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Forwards key-up events to the activity's handlers, passing the bound EditText as the
		/// sender and null arguments instead of the original event data.
		/// </summary>
		private sealed class EditHandler
		{
			public EditText N_Edit;
			public Bill_FZ_Check_Activity Owner;

			internal void OnGoodsNumberKeyUp(object sender, EventArgs e)
			{
				Owner.GoodsNumber_KeyUpEvent(N_Edit, null);
			}

			internal void OnSelectTextKeyUp(object sender, EventArgs e)
			{
				Owner.SelectText_KeyUpEvent(N_Edit, null);
			}
		}

		/// <summary>
		/// Blanks one edit box together with its CtrlMessage.
		/// </summary>
		private sealed class ClearControlHandler
		{
			public EditText N_Edit;
			public CtrlMessageHolder CtrlHolder;

			/// <summary>
			/// ShowText and ReturnID are both cleared, so the control's displayed text and its
			/// stored ID stay in step. Exceptions, such as a missing NewCtrl, are ignored.
			/// </summary>
			internal void ClearText(object sender, EventArgs e)
			{
				try
				{
					N_Edit.Text = "";
					CtrlHolder.NewCtrl.ShowText = "";
					CtrlHolder.NewCtrl.ReturnID = "";
				}
				catch
				{
				}
			}
		}

		/// <summary>
		/// Holds the CtrlMessage by reference. ClearText reads NewCtrl when it runs, so it acts on
		/// whatever NewCtrl is stored in the holder at that moment.
		/// </summary>
		private sealed class CtrlMessageHolder
		{
			public FentaRix.Struct_Class.CtrlMessage NewCtrl;
		}

		/// <summary>
		/// Two-field version of ClearControlHandler. Each clear method resets only its own edit box
		/// and CtrlMessage.
		/// </summary>
		private sealed class ClearTwoControlsHandler
		{
			public EditText N_Edit1;
			public FentaRix.Struct_Class.CtrlMessage NewCtrl_1;
			public EditText N_Edit2;
			public FentaRix.Struct_Class.CtrlMessage NewCtrl_2;

			internal void ClearFirstText(object sender, EventArgs e)
			{
				try
				{
					N_Edit1.Text = "";
					NewCtrl_1.ShowText = "";
					NewCtrl_1.ReturnID = "";
				}
				catch
				{
				}
			}

			internal void ClearSecondText(object sender, EventArgs e)
			{
				try
				{
					N_Edit2.Text = "";
					NewCtrl_2.ShowText = "";
					NewCtrl_2.ReturnID = "";
				}
				catch
				{
				}
			}
		}

		private sealed class FocusBackgroundHandler
		{
			public EditText N_Edit_Number;
			public TableRow tableRow_Number;

			/// <summary>
			/// The choice is based on N_Edit_Number.IsFocused rather than on the event arguments,
			/// so it follows the number box's focus whichever view raised the event.
			/// </summary>
			internal void OnNumberFocusChanged(object tabsender, View.FocusChangeEventArgs e)
			{
				try
				{
					if (N_Edit_Number.IsFocused)
					{
						tableRow_Number.SetBackgroundResource(Resource.Drawable.bg_edittext_focused);
					}
					else
					{
						tableRow_Number.SetBackgroundResource(Resource.Drawable.bg_edittext_normal);
					}
				}
				catch
				{
				}
			}
		}

		private sealed partial class DialogState
		{
			/// <summary>
			/// Triangle text views and colour/size context stored for the dialog state declared in
			/// the other part of this class.
			/// </summary>
			public List<FZ_Class.User_Triangle_TextView> EditList;
			public ColorSizeContext Tables;
		}
	}
}
