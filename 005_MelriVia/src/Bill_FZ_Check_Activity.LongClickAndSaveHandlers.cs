/*
 * Handles the goods-row long-click delete, the focus and keyboard behaviour of an input row, and
 * the callbacks run when a bill save finishes, fails or leads to printing. A delete goes from the
 * grid row to its size rows, to a matching row in D_DataTable_Source and to the SQLite backup. It
 * then removes the row from the table and the adapter, rebuilds the totals label and notifies
 * checkHandler. Each small class keeps what its callback needs in public fields, which must be set
 * before the method runs. Most callbacks first dismiss Owner.progressDialog, ignoring any failure,
 * and then report through FunctionSet.MessgeError.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using System;
using System.Data;
using System.Data.SqlClient;
using FentaRix;
using static FentaRix.Global_Variables;
using XH_Bill;

namespace MelriVia
{
    public partial class Bill_FZ_Check_Activity : Activity
    {
        private sealed partial class GoodsLongClickState
        {
            /// <summary>
            /// Deletes the goods row at LongClickArgs.Position. Every value read from that row
            /// (batch, gift flag, goods and colour IDs, quantity, PDA row number) must be read
            /// before RemoveAt, because after removal the same position points at the next row. Any
            /// uncaught exception ends in an error message that carries the bill name.
            /// </summary>
            internal void OnLongClickDelete(object sender, EventArgs args)
            {
                try
                {
                    // Stays empty when there is no batch control or the column lookup throws, so
                    // the size lookup below then matches without a batch.
                    string batchNo = "";
                    try
                    {
                        if (Owner.Ctrl_D_BatchNo != null)
                        {
                            batchNo = Owner.D_DataTable.Rows[LongClickArgs.Position][Owner.Ctrl_D_BatchNo.Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(4470)].ToString()].ToString();
                        }
                    }
                    catch
                    {
                    }
                    bool isGift = false;
                    try
                    {
                        // The gift flag is true only when the row's gift column holds exactly the
                        // one lookup string compared here; any other value, or a failed lookup,
                        // leaves it false.
                        if (Owner.Ctrl_D_IsGift != null && Owner.D_DataTable.Rows[LongClickArgs.Position][Owner.Ctrl_D_IsGift.Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(4558)].ToString()].ToString() == LookupStrings.StringLookup.NG7y7jFGA9(1572))
                        {
                            isGift = true;
                        }
                    }
                    catch
                    {
                    }
                    DataRow[] sizeRows = null;
                    // With FZ_Type 1 the row's colour ID narrows the size lookup; any other type
                    // passes an empty colour.
                    if (SizeColor_Class.FZ_Type == 1)
                    {
                        // Fills sizeRows through ref, and it may leave them null, which the check
                        // below skips.
                        SizeColor_ChangeClass.Get_GoodsSizeDataRow(Owner, Owner.BillName, Owner.D_CtrlList, ref sizeRows, ref Owner.SizeColor_Privilege.GoodsSize_Table, Owner.D_DataTable.Rows[LongClickArgs.Position][Owner.D_GoodsID_ColumnName].ToString(), Owner.D_DataTable.Rows[LongClickArgs.Position][Owner.SizeColor_Privilege.ColorColumn_ID].ToString(), batchNo, isGift, Owner.D_DataTable.Rows[LongClickArgs.Position]);
                    }
                    else
                    {
                        SizeColor_ChangeClass.Get_GoodsSizeDataRow(Owner, Owner.BillName, Owner.D_CtrlList, ref sizeRows, ref Owner.SizeColor_Privilege.GoodsSize_Table, Owner.D_DataTable.Rows[LongClickArgs.Position][Owner.D_GoodsID_ColumnName].ToString(), "", batchNo, isGift, Owner.D_DataTable.Rows[LongClickArgs.Position]);
                    }
                    if (sizeRows != null)
                    {
                        for (int k = 0; k < sizeRows.Length; k++)
                        {
                            try
                            {
                                // The backup delete of each size row is keyed by goods, colour and
                                // size values plus the parent row's PDA row number. A failure here
                                // is swallowed, so the in-memory size row is still removed.
                                if (CommonVariable.Temporary_Check_BackUp)
                                {
                                    FunctionSet.Temporary_Sqlite_Check_Delete_Size(Owner, Owner.SizeColor_Privilege.SizeTableName_CE, sizeRows[k][Owner.SizeColor_Privilege.SizeGoodsColumn].ToString(), Owner.SizeColor_Privilege.SizeGoodsColumn, sizeRows[k][Owner.SizeColor_Privilege.ColorColumn_ID].ToString(), Owner.SizeColor_Privilege.ColorColumn_ID, sizeRows[k][Owner.SizeColor_Privilege.SizeColumn_ID].ToString(), Owner.SizeColor_Privilege.SizeColumn_ID, Convert.ToInt32(Owner.D_DataTable.Rows[LongClickArgs.Position][CommonVariable.PDA_RowNum]));
                                }
                            }
                            catch
                            {
                            }
                            // IndexOf returns -1 when the size row is no longer in
                            // GoodsSize_Table, so RemoveAt is skipped instead of throwing.
                            int index = Owner.SizeColor_Privilege.GoodsSize_Table.Rows.IndexOf(sizeRows[k]);
                            if (index >= 0)
                            {
                                Owner.SizeColor_Privilege.GoodsSize_Table.Rows.RemoveAt(index);
                            }
                        }
                    }
                    // The deleted quantity is read now so it can be subtracted from the matching
                    // source row.
                    double quantity = Convert.ToDouble(Owner.D_DataTable.Rows[LongClickArgs.Position][Owner.D_Qty_ColumnName]);
                    DataRow sourceRow = null;
                    try
                    {
                        // The filter joins the PDA_RowNum column name, a lookup-string operator
                        // and this row's number. If nothing matches, [0] throws, the exception is
                        // caught and sourceRow stays null, so no quantity is adjusted.
                        sourceRow = Owner.D_DataTable_Source.Select(CommonVariable.PDA_RowNum + LookupStrings.StringLookup.NG7y7jFGA9(4824) + Owner.D_DataTable.Rows[LongClickArgs.Position][CommonVariable.PDA_RowNum].ToString())[0];
                    }
                    catch
                    {
                    }
                    if (sourceRow != null)
                    {
                        sourceRow.BeginEdit();
                        // Subtracts the deleted quantity from the source row without removing it.
                        // For example, source 10 minus deleted 3 leaves 7, and a result of 0 keeps
                        // the row.
                        sourceRow[Owner.D_Qty_ColumnName] = Convert.ToDouble(sourceRow[Owner.D_Qty_ColumnName]) - quantity;
                        sourceRow.EndEdit();
                    }
                    if (CommonVariable.Temporary_Check_BackUp)
                    {
                        // Removes the deleted row's backup record. The source row's record is then
                        // deleted and saved again, so the backup holds its reduced quantity.
                        FunctionSet.Temporary_Sqlite_Check_Delete(Owner, Owner.D_TableName_CE, Convert.ToInt32(Owner.D_DataTable.Rows[LongClickArgs.Position][CommonVariable.PDA_RowNum]), LookupStrings.StringLookup.NG7y7jFGA9(16500));
                        if (sourceRow != null)
                        {
                            FunctionSet.Temporary_Sqlite_Check_Delete(Owner, Owner.D_TableName_CE, Convert.ToInt32(sourceRow[CommonVariable.PDA_RowNum]), LookupStrings.StringLookup.NG7y7jFGA9(16530));
                            FunctionSet.Temporary_Sqlite_Check_Save(Owner, Owner.D_TableName_CE, Convert.ToInt32(sourceRow[CommonVariable.PDA_RowNum]), sourceRow, LookupStrings.StringLookup.NG7y7jFGA9(16530));
                        }
                    }
                    // Reads the row from a copy of the table so removedRow stays readable after
                    // RemoveAt detaches the original; it is handed to checkHandler at the end.
                    DataRow removedRow = Owner.D_DataTable.Copy().Rows[LongClickArgs.Position];
                    Owner.D_DataTable.Rows.RemoveAt(LongClickArgs.Position);
                    // The adapter list is removed at the same position so the visible list stays
                    // index-aligned with D_DataTable; Is_DataGridView decides which adapter is in
                    // use.
                    if (FentaRix.Global_Variables.Is_DataGridView)
                    {
                        DataGridView_MultiLine_ItemAdapter adapter = (DataGridView_MultiLine_ItemAdapter)Owner.GridView1.DataGrid_ListView.Adapter;
                        adapter.ListItem.RemoveAt(LongClickArgs.Position);
                        adapter.NotifyDataSetChanged();
                    }
                    else
                    {
                        Owner.NewAdapter.GoodsList.RemoveAt(LongClickArgs.Position);
                        Owner.NewAdapter.NotifyDataSetChanged();
                    }
                    // Rebuilds the summary from the remaining row count and three sums from
                    // GoodsSumValue, joined by one lookup-string separator; the second sum's
                    // column name comes from M_SqlRow.
                    Owner.GoodsNumTextView.Text = string.Concat(new string[]
                    {
                        Owner.D_DataTable.Rows.Count.ToString(),
                        LookupStrings.StringLookup.NG7y7jFGA9(2514),
                        Owner.GoodsSumValue(Owner.D_Qty_ColumnName, LookupStrings.StringLookup.NG7y7jFGA9(16014)),
                        LookupStrings.StringLookup.NG7y7jFGA9(2514),
                        Owner.GoodsSumValue(Owner.M_SqlRow[LookupStrings.StringLookup.NG7y7jFGA9(552)].ToString(), LookupStrings.StringLookup.NG7y7jFGA9(16024)),
                        LookupStrings.StringLookup.NG7y7jFGA9(2514),
                        Owner.GoodsSumValue(LookupStrings.StringLookup.NG7y7jFGA9(15074), LookupStrings.StringLookup.NG7y7jFGA9(16034))
                    });
                    // Runs only after the row is gone from both table and adapter, and passes the
                    // copied row.
                    if (Owner.checkHandler != null)
                    {
                        Owner.checkHandler.Del_GoodsRow_Last(Owner, Owner.BillName, removedRow);
                    }
                }
                catch (Exception ex)
                {
                    FunctionSet.MessgeError(Owner, ex, "", LookupStrings.StringLookup.NG7y7jFGA9(19386), LookupStrings.StringLookup.NG7y7jFGA9(14184) + Owner.BillName, true);
                }
            }
        }

        /// <summary>
        /// Holds the views and sizes of one label-plus-edit input row, so the event handlers below
        /// can reach them once attached.
        /// </summary>
        private sealed class RowControlHandlers
        {
            public EditText N_Edit;
            public Struct_Class.CtrlMessage NewCtrl;
            public TableRow tableRow1;
            public Button N_btn_Enter;
            public Button N_btn_Select;
            public Button N_btn_del;
            public int LabelWidth;
            public int N_btn_Enter_Width;
            public int N_btn_Select_Width;
            public TextView LabelView;
            public Bill_FZ_Check_Activity Owner;

            /// <summary>
            /// Clears the shown text and the returned ID together, so no stale ID stays behind
            /// empty text; any failure is ignored.
            /// </summary>
            internal void ClearEditText(object sender, EventArgs e)
            {
                try
                {
                    N_Edit.Text = "";
                    NewCtrl.ShowText = "";
                    NewCtrl.ReturnID = "";
                }
                catch
                {
                }
            }

            /// <summary>
            /// Passes the key-up on to the owner with N_Edit as the sender and null event args.
            /// </summary>
            internal void OnEditKeyUp(object sender, EventArgs e)
            {
                Owner.SelectText_KeyUpEvent(N_Edit, null);
            }

            /// <summary>
            /// Focus highlights the row. Only when the control's data-row flag is false does it
            /// show buttons and narrow the edit. Losing focus hides all three buttons and restores
            /// the edit width to the screen width minus the label.
            /// </summary>
            internal void OnFocusChange(object sender, View.FocusChangeEventArgs e)
            {
                try
                {
                    // Unboxing Tag throws when it is null or not an int, and the catch then leaves
                    // the row as it was.
                    int tagIndex = (int)N_Edit.Tag;
                    if (N_Edit.IsFocused)
                    {
                        tableRow1.SetBackgroundResource(Resource.Drawable.bg_edittext_focused);
                        if (!Convert.ToBoolean(NewCtrl.Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(7548)]))
                        {
                            // A case-insensitive type match shows Enter, Select and Delete. For
                            // example, screen 1080, label 300, Enter 120 and Select 120 give an
                            // edit width of 1080-300-120-120-5 = 535.
                            if (NewCtrl.CtrlType.ToUpper() == LookupStrings.StringLookup.NG7y7jFGA9(7462).ToUpper())
                            {
                                N_btn_Enter.Visibility = ViewStates.Visible;
                                N_btn_Select.Visibility = ViewStates.Visible;
                                N_btn_del.Visibility = ViewStates.Visible;
                                N_Edit.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - LabelWidth - N_btn_Enter_Width - N_btn_Select_Width - 5;
                            }
                            else
                            {
                                // Any other control type gets only the Delete button and the full
                                // width beside the label.
                                N_btn_del.Visibility = ViewStates.Visible;
                                N_Edit.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - LabelWidth;
                            }
                        }
                    }
                    else
                    {
                        tableRow1.SetBackgroundResource(Resource.Drawable.bg_edittext_normal);
                        N_btn_Enter.Visibility = ViewStates.Gone;
                        N_btn_Select.Visibility = ViewStates.Gone;
                        N_btn_del.Visibility = ViewStates.Gone;
                        N_Edit.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - LabelWidth;
                    }
                }
                catch
                {
                }
            }

            /// <summary>
            /// Hides the soft keyboard using LabelView's window token, then disposes the manager
            /// wrapper obtained here.
            /// </summary>
            internal void HideKeyboard(object sender, EventArgs e)
            {
                InputMethodManager inputManager = (InputMethodManager)Owner.GetSystemService(LookupStrings.StringLookup.NG7y7jFGA9(4752));
                inputManager.HideSoftInputFromWindow(LabelView.WindowToken, HideSoftInputFlags.None);
                inputManager.Dispose();
            }
        }

        /// <summary>
        /// Shows an exception from background work on the UI side after closing the progress
        /// dialog.
        /// </summary>
        private sealed class ErrorDismissHandler
        {
            public Exception Error;
            public Bill_FZ_Check_Activity Owner;

            internal void ShowError()
            {
                try
                {
                    Owner.progressDialog.Dismiss();
                }
                catch
                {
                }
                FunctionSet.MessgeError(Owner, Error, "", LookupStrings.StringLookup.NG7y7jFGA9(18762), LookupStrings.StringLookup.NG7y7jFGA9(14184) + Owner.BillName, true);
            }
        }

        private sealed class OuterFailureHandler
        {
            public Exception Error;
            public Bill_FZ_Check_Activity Owner;

            /// <summary>
            /// When Error_RetSetSql accepts the message, the shared SqlConn is rebuilt and the
            /// shown text is replaced. Close, dispose and reopen each have their own try, so a
            /// failed close does not stop the reopen.
            /// </summary>
            internal void HandleSqlError()
            {
                string text = Error.Message;
                if (FunctionSet.Error_RetSetSql(text))
                {
                    // The connection string is captured before Dispose, because the new connection
                    // is built from it.
                    string connectionString = DataBaseConnection.SqlConn.ConnectionString;
                    try
                    {
                        DataBaseConnection.SqlConn.Close();
                    }
                    catch
                    {
                    }
                    try
                    {
                        DataBaseConnection.SqlConn.Dispose();
                        DataBaseConnection.SqlConn = null;
                    }
                    catch
                    {
                    }
                    try
                    {
                        // A failed Open is ignored, so SqlConn may be left as a new but closed
                        // connection.
                        DataBaseConnection.SqlConn = new SqlConnection(connectionString);
                        DataBaseConnection.SqlConn.Open();
                    }
                    catch
                    {
                    }
                    text = LookupStrings.StringLookup.NG7y7jFGA9(18784);
                }
                try
                {
                    Owner.progressDialog.Dismiss();
                }
                catch
                {
                }
                // No exception object is passed here; only the text, either the original message
                // or the replacement, is shown.
                FunctionSet.MessgeError(Owner, null, text, LookupStrings.StringLookup.NG7y7jFGA9(18762), Owner.BillName + LookupStrings.StringLookup.NG7y7jFGA9(19404), true);
            }
        }

        /// <summary>
        /// Index and Holder must be set first. The message reads through Holder.Holder to the
        /// shared DataTableHolder; for example, Index 3 of a 20-row DTable puts 3 and 20 between
        /// the lookup strings.
        /// </summary>
        private sealed class ProgressMessageUpdater
        {
            public int Index;
            public SaveCompleteHandler Holder;

            internal void UpdateProgressMessage()
            {
                try
                {
                    Holder.Holder.Owner.progressDialog.SetMessage(LookupStrings.StringLookup.NG7y7jFGA9(18802) + Index.ToString() + LookupStrings.StringLookup.NG7y7jFGA9(18820) + Holder.Holder.DTable.Rows.Count.ToString() + LookupStrings.StringLookup.NG7y7jFGA9(18830));
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Shared by SaveCompleteHandler and SaveErrorHandler, and by ProgressMessageUpdater
        /// through them, so all of them see the same owner and table.
        /// </summary>
        private sealed class DataTableHolder
        {
            public DataTable DTable;
            public Bill_FZ_Check_Activity Owner;
        }

        private sealed class SaveCompleteHandler
        {
            public bool IsShowMessage;
            public DataTableHolder Holder;

            /// <summary>
            /// After the progress dialog closes, IsShowMessage is reset and SaveComplete gets the
            /// owner, M_Main_ID and an empty string.
            /// </summary>
            internal void OnSaveComplete()
            {
                try
                {
                    Holder.Owner.progressDialog.Dismiss();
                }
                catch
                {
                }
                IsShowMessage = false;
                Holder.Owner.SaveComplete(new object[]
                {
                    Holder.Owner,
                    Holder.Owner.M_Main_ID,
                    ""
                });
            }
        }

        private sealed class SaveErrorHandler
        {
            public Exception Error;
            public DataTableHolder Holder;

            /// <summary>
            /// Same dismiss-then-report pattern, reaching the owner through the shared
            /// DataTableHolder.
            /// </summary>
            internal void ShowSaveError()
            {
                try
                {
                    Holder.Owner.progressDialog.Dismiss();
                }
                catch
                {
                }
                FunctionSet.MessgeError(Holder.Owner, Error, "", LookupStrings.StringLookup.NG7y7jFGA9(19414), LookupStrings.StringLookup.NG7y7jFGA9(14184) + Holder.Owner.BillName, true);
            }
        }

        private sealed class DismissErrorHandler
        {
            public Exception Error;
            public Bill_FZ_Check_Activity Owner;

            /// <summary>
            /// Dismisses the progress dialog and reports the stored exception under its own
            /// lookup-string title.
            /// </summary>
            internal void ShowError()
            {
                try
                {
                    Owner.progressDialog.Dismiss();
                }
                catch
                {
                }
                FunctionSet.MessgeError(Owner, Error, "", LookupStrings.StringLookup.NG7y7jFGA9(19432), LookupStrings.StringLookup.NG7y7jFGA9(14184) + Owner.BillName, true);
            }
        }

        private sealed class AutoUpdateHandler
        {
            public Context context;
            public Bill_FZ_Check_Activity Owner;

            /// <summary>
            /// Both methods make the same Auto_UpdateBill call with the stored context and true.
            /// </summary>
            internal void RunAutoUpdate()
            {
                Auto_Bill_Class.Auto_UpdateBill(context, true);
            }

            internal void RunAutoUpdateOnClick()
            {
                Auto_Bill_Class.Auto_UpdateBill(context, true);
            }
        }

        private sealed partial class PrintDialogHandler
        {
            /// <summary>
            /// Set by the caller before a prompt is shown. SeedID goes to the PC print and PrintID
            /// to the PDA print, and Parent supplies the context and owner.
            /// </summary>
            public bool IsShowMessage;
            public string SeedID;
            public string NewOrder;
            public string PrintID;
            public AutoUpdateHandler Parent;
            public EventHandler ConfirmHandler;
            public EventHandler SkipHandler;
            public EventHandler CloseHandler;

            /// <summary>
            /// The dialog cannot be cancelled, so one of its two buttons must be chosen. The button
            /// handlers are created once and cached in fields, so later prompts reuse the same
            /// delegates.
            /// </summary>
            internal void ShowPrintPrompt()
            {
                User_Dialog dialog = new User_Dialog(Parent.context, FentaRix.Resource.Style.MyDialog);
                dialog.SetTitle(17039380);
                dialog.SetMessage(LookupStrings.StringLookup.NG7y7jFGA9(18856));
                dialog.SetButton1(LookupStrings.StringLookup.NG7y7jFGA9(1010), ConfirmHandler ?? (ConfirmHandler = new EventHandler(PrintBothBills)));
                dialog.SetButton2(LookupStrings.StringLookup.NG7y7jFGA9(2678), SkipHandler ?? (SkipHandler = new EventHandler(CheckAndPrintBill)));
                dialog.SetCancelable(false);
                dialog.Show();
            }

            /// <summary>
            /// Prints both copies with the stored IDs unchanged.
            /// </summary>
            internal void PrintBothBills(object sender, EventArgs e)
            {
                Parent.Owner.Print_Bill_PC(Parent.Owner, IsShowMessage, SeedID, NewOrder);
                Parent.Owner.Print_Bill_PDA(Parent.Owner, IsShowMessage, PrintID, NewOrder);
            }

            /// <summary>
            /// Bill_Check may return a replacement key through Error_Key. PrintID then takes that
            /// key and SeedID is rebuilt from it by SetSqliteValue, using the main ID column type,
            /// so both prints use the new key.
            /// </summary>
            internal void CheckAndPrintBill(object sender, EventArgs e)
            {
                string Error_Key = "";
                User_ChangeClass.Bill_Check(Parent.Owner, Parent.Owner.BillName, Parent.Owner.M_TableName, Parent.Owner.D_TableName, Parent.Owner.Bill_TypeID, PrintID, true, ref Error_Key);
                if (Error_Key != "")
                {
                    PrintID = Error_Key;
                    SeedID = FunctionSet.SetSqliteValue(PrintID, Parent.Owner.M_ID_ColumnType);
                }
                Parent.Owner.Print_Bill_PC(Parent.Owner, IsShowMessage, SeedID, NewOrder);
                Parent.Owner.Print_Bill_PDA(Parent.Owner, IsShowMessage, PrintID, NewOrder);
            }

            /// <summary>
            /// Opens a multi-select list of CommonVariable.PrintNumberList, pre-ticked from
            /// Get_Printer_Select. PC_Number_List starts empty for the selection handler, and both
            /// buttons use lazily created static handlers on ButtonHandlers.
            /// </summary>
            internal void ShowPrinterSelection()
            {
                PrinterSelectState state = new PrinterSelectState();
                state.PrintState = this;
                bool[] printerSelect = FunctionSet.Get_Printer_Select();
                state.PC_Number_List = "";
                state.ShowList_P = new User_Dialog(Parent.Owner, Resource.Style.MyDialog);
                state.ShowList_P.SetTitle(LookupStrings.StringLookup.NG7y7jFGA9(18874));
                state.ShowList_P.SetListView_Multiselect(CommonVariable.PrintNumberList, printerSelect, new EventHandler(state.OnConfirmSelection));
                state.ShowList_P.SetButton1(LookupStrings.StringLookup.NG7y7jFGA9(1010), ButtonHandlers.ActionHandler13 ?? (ButtonHandlers.ActionHandler13 = new EventHandler(ButtonHandlers.Instance.OnAction13)));
                state.ShowList_P.SetButton2(LookupStrings.StringLookup.NG7y7jFGA9(2678), ButtonHandlers.ActionHandler14 ?? (ButtonHandlers.ActionHandler14 = new EventHandler(ButtonHandlers.Instance.OnAction14)));
                state.ShowList_P.Show();
            }

            /// <summary>
            /// Its confirm button uses a shared static handler, while the second button's handler
            /// is cached in CloseHandler on this instance.
            /// </summary>
            internal void ShowPrintConfirm()
            {
                User_Dialog dialog = new User_Dialog(Parent.context, FentaRix.Resource.Style.MyDialog);
                dialog.SetTitle(17039380);
                dialog.SetMessage(LookupStrings.StringLookup.NG7y7jFGA9(18892));
                dialog.SetButton1(LookupStrings.StringLookup.NG7y7jFGA9(1010), ButtonHandlers.ActionHandler15 ?? (ButtonHandlers.ActionHandler15 = new EventHandler(ButtonHandlers.Instance.OnAction15)));
                dialog.SetButton2(LookupStrings.StringLookup.NG7y7jFGA9(2678), CloseHandler ?? (CloseHandler = new EventHandler(OnPrintBill)));
                dialog.Show();
            }
        }
    }
}
