/*
 * Nested helper classes of the bill activity hold the state and callbacks for deleting a detail
 * row, laying out one input row, reporting errors, showing save progress and completion, and
 * choosing how a bill is printed. Deleting a row first removes its copies from the SQLite backup
 * tables, then its size rows from GoodsSize_Table, then the row itself from D_DataTable and the
 * list adapter, and last refreshes the totals and calls the bill extension hook. The error and
 * completion helpers each try to dismiss the shared UShowDialog before they act, and they take the
 * exception or save context they need from public fields set by whoever creates them. PrintHelper
 * reaches the activity through its AutoUpdateHelper owner, and creates each of its own dialog
 * handlers once and then reuses it.
 */
using System;
using System.Data;

using Android.App;
using Android.Content;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

using FentaRix;
using static FentaRix.Global_Variables;
using XH_Bill;


namespace MelriVia
{
    public partial class Bill_FZ_Activity : Activity
    {
        #region/*--------------------------------------删除明细行-------------------------------------*/

        private sealed partial class DeleteRowHelper
        {
            /// <summary>
            /// The row at ItemArgs.Position is removed in two independent try blocks: a failure
            /// while clearing the backup tables is swallowed, and the in-memory removal still runs.
            /// Every read of that row, including the copy handed to the extension hook, has to
            /// happen before RemoveAt, because afterwards the same position points at the next row
            /// or past the end.
            /// </summary>
            internal void DeleteSelectedRow(object sender, EventArgs e)
            {
                //更新  临时  --> 单据明细表
                try
                {
                    // A non-empty M_Main_ID means an existing bill is being changed, so the change
                    // backup is used; an empty one means a new bill and the new-bill backup is
                    // used.
                    if (Activity.M_Main_ID != "")
                    {
                        //临时表
                        if (CommonVariable.Temporary_Change_BackUp == true)
                        {
                            // The backup row is keyed by the PDA row number, so that column must
                            // hold a value that converts to an integer, or this whole backup step
                            // is skipped by the empty catch.
                            FunctionSet.Temporary_Sqlite_Change_Delete(Activity, Activity.D_TableName_CE, Convert.ToInt32(Activity.D_DataTable.Rows[ItemArgs.Position][CommonVariable.PDA_RowNum]), LookupStrings.StringLookup.NG7y7jFGA9(11504));

                            // With FZ_Type 1 the size rows are keyed by goods and colour,
                            // otherwise by goods only, so the colour arguments are passed empty.
                            if (SizeColor_Class.FZ_Type == 1)
                            {
                                // Arguments come in value and column-name pairs: goods, then
                                // colour, then an unused empty pair. The PDA row number follows
                                // them, so the backup row can be found again.
                                FunctionSet.Temporary_Sqlite_Change_Delete_Size(Activity, Activity.SizeColor_Privilege.SizeTableName_CE,
                                                                               Activity.D_DataTable.Rows[ItemArgs.Position][Activity.D_GoodsID_ColumnName].ToString(), Activity.D_GoodsID_ColumnName,
                                                                               Activity.D_DataTable.Rows[ItemArgs.Position][Activity.SizeColor_Privilege.ColorColumn_ID].ToString(), Activity.SizeColor_Privilege.ColorColumn_ID,
                                                                               "", "",
                                                                               Convert.ToInt32(Activity.D_DataTable.Rows[ItemArgs.Position][CommonVariable.PDA_RowNum]));
                            }
                            else
                            {
                                // Same call as the colour branch, with the colour pair also left
                                // empty.
                                FunctionSet.Temporary_Sqlite_Change_Delete_Size(Activity, Activity.SizeColor_Privilege.SizeTableName_CE,
                                                                               Activity.D_DataTable.Rows[ItemArgs.Position][Activity.D_GoodsID_ColumnName].ToString(), Activity.D_GoodsID_ColumnName,
                                                                               "", "",
                                                                               "", "",
                                                                               Convert.ToInt32(Activity.D_DataTable.Rows[ItemArgs.Position][CommonVariable.PDA_RowNum]));
                            }
                        }
                    }
                    else
                    {
                        //临时表
                        if (CommonVariable.Temporary_NewBill_BackUp == true)
                        {
                            // The new-bill backup follows the same steps as the change branch,
                            // through its own delete methods and with a different lookup argument.
                            FunctionSet.Temporary_Sqlite_New_Delete(Activity, Activity.D_TableName_CE, Convert.ToInt32(Activity.D_DataTable.Rows[ItemArgs.Position][CommonVariable.PDA_RowNum]), LookupStrings.StringLookup.NG7y7jFGA9(11488));

                            // The same FZ_Type rule as in the change branch picks whether colour
                            // is part of the key.
                            if (SizeColor_Class.FZ_Type == 1)
                            {
                                FunctionSet.Temporary_Sqlite_New_Delete_Size(Activity, Activity.SizeColor_Privilege.SizeTableName_CE,
                                                                            Activity.D_DataTable.Rows[ItemArgs.Position][Activity.D_GoodsID_ColumnName].ToString(), Activity.D_GoodsID_ColumnName,
                                                                            Activity.D_DataTable.Rows[ItemArgs.Position][Activity.SizeColor_Privilege.ColorColumn_ID].ToString(), Activity.SizeColor_Privilege.ColorColumn_ID,
                                                                            "", "",
                                                                            Convert.ToInt32(Activity.D_DataTable.Rows[ItemArgs.Position][CommonVariable.PDA_RowNum]));
                            }
                            else
                            {
                                FunctionSet.Temporary_Sqlite_New_Delete_Size(Activity, Activity.SizeColor_Privilege.SizeTableName_CE,
                                                                          Activity.D_DataTable.Rows[ItemArgs.Position][Activity.D_GoodsID_ColumnName].ToString(), Activity.D_GoodsID_ColumnName,
                                                                          "", "",
                                                                          "", "",
                                                                          Convert.ToInt32(Activity.D_DataTable.Rows[ItemArgs.Position][CommonVariable.PDA_RowNum]));
                            }
                        }
                    }
                }
                catch { }

                //更新  临时  --> 尺码表
                try
                {
                    // The batch value stays empty when there is no batch control or the lookup
                    // throws, so the size-row search then runs without a batch key.
                    String str_Batch = "";
                    // The batch lookup has its own try so that a missing column leaves the batch
                    // empty instead of stopping the size-row removal.
                    try
                    {
                        // 是批次商品
                        if (Activity.Ctrl_D_BatchNo != null)
                        {
                            // The batch control's Ctrl_DataRow holds the name of the D_DataTable
                            // column that stores the batch, so the value is read through that name
                            // and not through a fixed column.
                            str_Batch = Activity.D_DataTable.Rows[ItemArgs.Position][Activity.Ctrl_D_BatchNo.Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(4470)].ToString()].ToString();
                        }
                    }
                    catch { }


                    //礼品
                    Boolean str_IsGift = false;
                    // The gift flag becomes true only when the gift column's text equals one
                    // lookup string; any other text, a missing control or a missing column leaves
                    // it false.
                    try
                    {
                        // 是礼品
                        if ((Activity.Ctrl_D_IsGift != null) && (Activity.D_DataTable.Rows[ItemArgs.Position][Activity.Ctrl_D_IsGift.Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(4558)].ToString()].ToString() == LookupStrings.StringLookup.NG7y7jFGA9(1572)))
                        {
                            str_IsGift = true;
                        }
                    }
                    catch { }

                    // Get_GoodsSizeDataRow fills this array by ref; if it stays null, nothing is
                    // removed from GoodsSize_Table and the goods row is still deleted.
                    DataRow[] removeClildRow = null;
                    // Size rows are matched on the same keys as the backup: goods and colour with
                    // FZ_Type 1, goods only otherwise, plus batch, gift flag and the whole detail
                    // row.
                    if (SizeColor_Class.FZ_Type == 1)
                    {
                        SizeColor_ChangeClass.Get_GoodsSizeDataRow(Activity, Activity.BillName, Activity.D_CtrlList, ref removeClildRow, ref Activity.SizeColor_Privilege.GoodsSize_Table,
                                                                            Activity.D_DataTable.Rows[ItemArgs.Position][Activity.D_GoodsID_ColumnName].ToString(), Activity.D_DataTable.Rows[ItemArgs.Position][Activity.SizeColor_Privilege.ColorColumn_ID].ToString(),
                                                                            str_Batch, str_IsGift,
                                                                            Activity.D_DataTable.Rows[ItemArgs.Position]);
                    }
                    else
                    {
                        SizeColor_ChangeClass.Get_GoodsSizeDataRow(Activity, Activity.BillName, Activity.D_CtrlList, ref removeClildRow, ref Activity.SizeColor_Privilege.GoodsSize_Table,
                                                                    Activity.D_DataTable.Rows[ItemArgs.Position][Activity.D_GoodsID_ColumnName].ToString(), "",
                                                                    str_Batch, str_IsGift,
                                                                    Activity.D_DataTable.Rows[ItemArgs.Position]);
                    }

                    if (removeClildRow != null)
                    {
                        // Rows are removed by reference rather than by index, so removing one does
                        // not shift the others still held in the array.
                        for (int i = 0; i < removeClildRow.Length; i++)
                        {
                            Activity.SizeColor_Privilege.GoodsSize_Table.Rows.Remove(removeClildRow[i]);
                        }
                    }

                    //备份D_DataTable当前该行值，用于给开发给开发提供一个可以订制的函数
                    DataRow N_DataRow = Activity.D_DataTable.Copy().Rows[ItemArgs.Position];

                    // 更新列表
                    Activity.D_DataTable.Rows.RemoveAt(ItemArgs.Position);

                    // The adapter list is trimmed at the same position as D_DataTable, so the
                    // shown rows stay lined up with the table rows by index.
                    if (FentaRix.Global_Variables.Is_DataGridView)
                    {
                        (Activity.GridView1.DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter).ListItem.RemoveAt(ItemArgs.Position);
                        (Activity.GridView1.DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter).NotifyDataSetChanged();
                    }
                    else
                    {
                        // The plain list adapter keeps its own GoodsList, so it must be trimmed
                        // separately and then told to redraw.
                        Activity.NewAdapter.GoodsList.RemoveAt(ItemArgs.Position);
                        Activity.NewAdapter.NotifyDataSetChanged();
                    }

                    // 显示总和
                    Activity.GoodsNumTextView.Text = Activity.D_DataTable.Rows.Count.ToString() + LookupStrings.StringLookup.NG7y7jFGA9(2514)
                                                     + Activity.GoodsSumValue(Activity.D_Qty_ColumnName, LookupStrings.StringLookup.NG7y7jFGA9(2520))
                                                     + LookupStrings.StringLookup.NG7y7jFGA9(2514)
                                                     + Activity.GoodsSumValue(Activity.M_SqlRow[LookupStrings.StringLookup.NG7y7jFGA9(552)].ToString(), LookupStrings.StringLookup.NG7y7jFGA9(2532));

                    // The hook runs last and gets the row from the table copy made before removal,
                    // so the deleted row's values can still be read.
                    if (Activity.billExtension != null)
                    {
                        Activity.billExtension.Del_GoodsRow_Last(Activity, Activity.BillName, N_DataRow);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure after this point may leave the table, adapter and size rows
                    // partly updated, since nothing is rolled back.
                    FunctionSet.MessgeError(Activity, ex, "", "", Activity.BillName + LookupStrings.StringLookup.NG7y7jFGA9(18748), true);
                }
            }
        }

        #endregion

        #region/*--------------------------------------输入控件-------------------------------------*/

        /// <summary>
        /// Holds the views of one labelled input row and handles its events: clearing the value,
        /// passing key-up to the activity, resizing the field and showing buttons on focus, and
        /// hiding the soft keyboard. All public fields have to be set before any of these handlers
        /// is attached.
        /// </summary>
        private sealed class RowViewHelper
        {
            public EditText N_Edit;
            /// <summary>
            /// Its Ctrl_DataRow and CtrlType decide which buttons appear when the field gets focus.
            /// </summary>
            public FentaRix.Struct_Class.CtrlMessage NewCtrl;
            public TableRow tableRow1;
            public Button N_btn_Enter;
            public Button N_btn_Select;
            public Button N_btn_del;
            /// <summary>
            /// LabelWidth and the two button widths below are taken off the screen width to size
            /// the field.
            /// </summary>
            public int LabelWidth;
            public int N_btn_Enter_Width;
            public int N_btn_Select_Width;
            public TextView Label;
            /// <summary>
            /// The activity that receives key-up events and supplies the input method service.
            /// </summary>
            public Bill_FZ_Activity Owner;

            internal void ClearText(object s, EventArgs e)
            {
                try
                {
                    // Clearing only the edit box is not enough; the control's ShowText and
                    // ReturnID are reset too, so no earlier selection is left behind.
                    N_Edit.Text = "";
                    NewCtrl.ShowText = "";
                    NewCtrl.ReturnID = "";
                }
                catch { }
            }

            internal void OnKeyUp(object s, EventArgs e)
            {
                // The edit box itself is passed as the sender, with no event arguments.
                Owner.SelectText_KeyUpEvent(N_Edit, null);
            }

            internal void OnFocusChange(object tabsender, View.FocusChangeEventArgs e)
            {
                try
                {
                    // The tag must hold a boxed int or the cast throws, and the empty catch then
                    // leaves the layout unchanged.
                    int myorder = (int)N_Edit.Tag;
                    // Buttons appear only when the field has focus and the flag in the control's
                    // data row converts to false; a true flag leaves the buttons hidden and the
                    // width as it was.
                    if (N_Edit.IsFocused == true)
                    {
                        tableRow1.SetBackgroundResource(Resource.Drawable.bg_edittext_focused);

                        // 设置为 不为空   且  为可行状态
                        if (!Convert.ToBoolean(NewCtrl.Ctrl_DataRow[LookupStrings.StringLookup.NG7y7jFGA9(7548)]))
                        {
                            // Only the control type equal to this lookup string also gets the
                            // Enter and Select buttons; every other type gets the delete button
                            // alone.
                            if (NewCtrl.CtrlType.ToUpper() == LookupStrings.StringLookup.NG7y7jFGA9(7462).ToUpper())
                            {
                                N_btn_Enter.Visibility = ViewStates.Visible;
                                N_btn_Select.Visibility = ViewStates.Visible;
                                N_btn_del.Visibility = ViewStates.Visible;

                                // The select type shares the row with two extra buttons, so their
                                // widths and 5 more pixels are taken off; for example a 720 screen
                                // with label 200 and buttons 80 and 80 leaves 355.
                                N_Edit.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - LabelWidth - N_btn_Enter_Width - N_btn_Select_Width - 5;
                            }
                            else
                            {
                                N_btn_del.Visibility = ViewStates.Visible;

                                // The delete button's width is not taken off, so for example a 720
                                // screen with a 200 label leaves 520 for the field.
                                N_Edit.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - LabelWidth;
                            }
                        }
                    }
                    else
                    {
                        // On losing focus all buttons are hidden and the field returns to the full
                        // width beside the label.
                        tableRow1.SetBackgroundResource(Resource.Drawable.bg_edittext_normal);

                        //隐藏按钮
                        N_btn_Enter.Visibility = ViewStates.Gone;
                        N_btn_Select.Visibility = ViewStates.Gone;
                        N_btn_del.Visibility = ViewStates.Gone;

                        // The same width as the delete-only case, so the field does not jump when
                        // focus leaves it.
                        N_Edit.LayoutParameters.Width = CommonVariable.Android_ScreenWidth - LabelWidth;
                    }
                }
                catch { }
            }

            internal void HideKeyboard(object s, EventArgs e)
            {
                //隐藏软键盘
                InputMethodManager inputManager0 = (InputMethodManager)Owner.GetSystemService(LookupStrings.StringLookup.NG7y7jFGA9(4752));
                // The window token comes from Label, so the label has to be attached to a window
                // for the keyboard to close.
                inputManager0.HideSoftInputFromWindow(Label.WindowToken, HideSoftInputFlags.None);

                // The manager is disposed after every call, so each hide gets a new instance from
                // GetSystemService.
                inputManager0.Dispose();
            }
        }

        #endregion

        #region/*--------------------------------------错误提示-------------------------------------*/

        /// <summary>
        /// Keeps an exception and the activity so the error can be shown later, once the progress
        /// dialog is gone.
        /// </summary>
        private sealed class ErrorDialogHelper
        {
            public Exception Error;
            public Bill_FZ_Activity Owner;

            internal void ShowErrorAfterDismiss()
            {
                try
                {
                    // The progress dialog may already be closed or never shown, so a failed
                    // Dismiss is ignored and the error is still reported.
                    Owner.UShowDialog.Dismiss();
                }
                catch { }

                // A null BillName is replaced by an empty string before it is passed on.
                FunctionSet.MessgeError(Owner, Error, "", LookupStrings.StringLookup.NG7y7jFGA9(18762), Owner.BillName ?? "", true);
            }
        }

        /// <summary>
        /// Handles a SQL failure during saving: recognised errors rebuild the shared connection,
        /// and every error ends in one message to the user.
        /// </summary>
        private sealed class SaveFailureContext
        {
            public Exception Exception;
            public Bill_FZ_Activity Owner;

            //SQL执行错误
            internal void HandleSqlError()
            {
                // The raw exception message is both the input for Error_RetSetSql and the text
                // shown when the error is not recognised.
                string SetSql = Exception.Message;

                // Only errors recognised by Error_RetSetSql trigger a reconnect; others are shown
                // with their own message.
                if (FunctionSet.Error_RetSetSql(SetSql))
                {
                    // The connection string is saved first because the old connection is disposed
                    // and set to null before a new one is built.
                    string conn1 = DataBaseConnection.SqlConn.ConnectionString;

                    //先关闭时间较长
                    try
                    {
                        // Close and Dispose sit in separate try blocks, so a failed Close still
                        // lets Dispose run, and a failed Dispose still lets the reconnect go
                        // ahead.
                        DataBaseConnection.SqlConn.Close();
                    }
                    catch { }

                    //优先释放可能占用资源
                    try
                    {
                        DataBaseConnection.SqlConn.Dispose();
                        // If Dispose throws, this assignment is skipped and the old object stays
                        // in the field until the next step replaces it.
                        DataBaseConnection.SqlConn = null;
                    }
                    catch { }

                    //在打开连接
                    try
                    {
                        // The new connection replaces the shared DataBaseConnection.SqlConn, so
                        // all later code that uses that field gets it; if Open throws, the field
                        // keeps the new, unopened connection.
                        DataBaseConnection.SqlConn = new System.Data.SqlClient.SqlConnection(conn1);
                        DataBaseConnection.SqlConn.Open();
                    }
                    catch { }

                    // After a reconnect attempt the raw message is replaced, and the user sees
                    // this text whether or not Open succeeded.
                    SetSql = LookupStrings.StringLookup.NG7y7jFGA9(18784);
                }

                try
                {
                    Owner.UShowDialog.Dismiss();
                }
                catch { }

                // No exception object is passed here, only the message text chosen above.
                FunctionSet.MessgeError(Owner, null, SetSql, LookupStrings.StringLookup.NG7y7jFGA9(18762), Owner.BillName ?? "", true);
            }
        }

        #endregion

        #region/*--------------------------------------保存单据-------------------------------------*/

        /// <summary>
        /// Holds the row index being saved and reaches the progress dialog through
        /// Holder.SaveContext.Owner.
        /// </summary>
        private sealed class ProgressHelper
        {
            public int Index;
            public SaveCompleteHelper Holder;

            internal void UpdateProgressMessage()
            {
                try
                {
                    // The progress text shows the current index against the total row count of the
                    // table being saved.
                    Holder.SaveContext.Owner.UShowDialog.SetMessage(LookupStrings.StringLookup.NG7y7jFGA9(18802) + Index.ToString()
                                                                    + LookupStrings.StringLookup.NG7y7jFGA9(18820) + Holder.SaveContext.DTable.Rows.Count.ToString()
                                                                    + LookupStrings.StringLookup.NG7y7jFGA9(18830));
                }
                catch { }
            }
        }

        /// <summary>
        /// Data shared by the completion, progress and error helpers: the table being saved, the
        /// new bill number and the activity.
        /// </summary>
        private sealed class BillSaveContext
        {
            public DataTable DTable;
            public string NewNO;
            public Bill_FZ_Activity Owner;
        }

        /// <summary>
        /// Runs when a save finishes: it closes the progress dialog and passes the result on to the
        /// activity's SaveComplete.
        /// </summary>
        private sealed class SaveCompleteHelper
        {
            public bool IsShowMessage;
            public BillSaveContext SaveContext;

            internal void OnSaveComplete()
            {
                try
                {
                    SaveContext.Owner.UShowDialog.Dismiss();
                }
                catch { }

                // The flag is cleared before SaveComplete runs, so the completion steps see that
                // no message is pending.
                IsShowMessage = false;
                // SaveComplete gets an object array of the activity, M_Main_ID and the new number,
                // in that order.
                SaveContext.Owner.SaveComplete(new object[] { SaveContext.Owner, SaveContext.Owner.M_Main_ID, SaveContext.NewNO });
            }
        }

        /// <summary>
        /// Reports an exception thrown while saving, after closing the progress dialog.
        /// </summary>
        private sealed class SaveErrorContext
        {
            public Exception Exception;
            public BillSaveContext SaveContext;

            internal void ShowSaveError()
            {
                try
                {
                    SaveContext.Owner.UShowDialog.Dismiss();
                }
                catch { }

                // The same lookup title is used here as in DeleteErrorHelper.
                FunctionSet.MessgeError(SaveContext.Owner, Exception, "", LookupStrings.StringLookup.NG7y7jFGA9(18838), SaveContext.Owner.BillName ?? "", true);
            }
        }

        /// <summary>
        /// Reports a failed delete in the same way a failed save is reported.
        /// </summary>
        private sealed class DeleteErrorHelper
        {
            public Exception Exception;
            public Bill_FZ_Activity Owner;

            internal void ShowDeleteError()
            {
                try
                {
                    Owner.UShowDialog.Dismiss();
                }
                catch { }

                FunctionSet.MessgeError(Owner, Exception, "", LookupStrings.StringLookup.NG7y7jFGA9(18838), Owner.BillName ?? "", true);
            }
        }

        #endregion

        #region/*--------------------------------------打印单据-------------------------------------*/

        /// <summary>
        /// Keeps the context used for bill updates and the activity; PrintHelper reaches the
        /// activity through this object as Owner.Owner.
        /// </summary>
        private sealed class AutoUpdateHelper
        {
            public Context context;
            public Bill_FZ_Activity Owner;

            // 更新设置
            internal void UpdateBillOnce()
            {
                // Both update methods make the same call with the flag set to true.
                Auto_Bill_Class.Auto_UpdateBill(context, true);
            }

            internal void UpdateBillAgain()
            {
                Auto_Bill_Class.Auto_UpdateBill(context, true);
            }
        }

        private sealed partial class PrintHelper
        {
            public bool IsShowMessage;
            /// <summary>
            /// Bill key for the PC print, made from PrintID by SetSqliteValue using the activity's
            /// M_ID_ColumnType.
            /// </summary>
            public string SeedID;
            public string NewOrder;
            /// <summary>
            /// Bill number for the PDA print; CheckAndPrint may replace it with the number that
            /// Bill_Check returns.
            /// </summary>
            public string PrintID;
            public AutoUpdateHelper Owner;
            /// <summary>
            /// The three handlers are cached here after their first use, so showing a dialog again
            /// reuses the same delegate.
            /// </summary>
            public EventHandler PositiveHandler;
            public EventHandler NegativeHandler;
            public EventHandler CancelHandler;

            /// <summary>
            /// Asks how to print. The first button prints to both printers straight away, and the
            /// second runs the bill check before printing.
            /// </summary>
            internal void ShowPrintConfirm()
            {
                User_Dialog dialog = new User_Dialog(Owner.context, FentaRix.Resource.Style.MyDialog);
                dialog.SetTitle(Android.Resource.String.DialogAlertTitle);
                dialog.SetMessage(LookupStrings.StringLookup.NG7y7jFGA9(18856));
                // A handler is created only on first use and then reused, so showing the dialog
                // again does not add a new delegate.
                dialog.SetButton1(LookupStrings.StringLookup.NG7y7jFGA9(1010), PositiveHandler ?? (PositiveHandler = new EventHandler(PrintBoth)));
                dialog.SetButton2(LookupStrings.StringLookup.NG7y7jFGA9(2678), NegativeHandler ?? (NegativeHandler = new EventHandler(CheckAndPrint)));

                // The dialog cannot be cancelled, so it closes only through one of its two
                // buttons.
                dialog.SetCancelable(false);
                dialog.Show();
            }

            /// <summary>
            /// The PC printer gets SeedID and the PDA printer gets PrintID, both with the same
            /// NewOrder and message flag.
            /// </summary>
            internal void PrintBoth(object s, EventArgs e)
            {
                Owner.Owner.Print_Bill_PC(Owner.Owner, IsShowMessage, SeedID, NewOrder);
                Owner.Owner.Print_Bill_PDA(Owner.Owner, IsShowMessage, PrintID, NewOrder);
            }

            /// <summary>
            /// Runs Bill_Check first, and if it returns a different number, updates PrintID and
            /// SeedID before printing to both printers.
            /// </summary>
            internal void CheckAndPrint(object s, EventArgs e)
            {
                String newOrder1 = "";//用于修改单据号
                // Bill_Check may hand back a changed bill number; an empty result keeps the
                // current PrintID and SeedID.
                User_ChangeClass.Bill_Check(Owner.Owner, Owner.Owner.BillName, Owner.Owner.M_TableName, Owner.Owner.D_TableName, Owner.Owner.Bill_TypeID, PrintID, true, ref newOrder1);

                if (newOrder1 != "")
                {
                    // SeedID is rebuilt from the new PrintID, so the PC and PDA prints stay on the
                    // same bill.
                    PrintID = newOrder1;
                    //序号或自定义字段
                    SeedID = FunctionSet.SetSqliteValue(PrintID, Owner.Owner.M_ID_ColumnType);
                }

                // Both printers are always called after the check, with the new number if the
                // check returned one.
                Owner.Owner.Print_Bill_PC(Owner.Owner, IsShowMessage, SeedID, NewOrder);
                Owner.Owner.Print_Bill_PDA(Owner.Owner, IsShowMessage, PrintID, NewOrder);
            }

            /// <summary>
            /// Builds a PrinterSelection from the saved printer choice, reads one setting, and then
            /// shows either a yes/no question or the multiselect printer list.
            /// </summary>
            internal void ShowPrinterSelect()
            {
                PrinterSelection selection = new PrinterSelection();
                selection.Owner = this;
                // 打印副本数
                selection.ListSelect = FunctionSet.Get_Printer_Select();
                // The PC number list starts empty for each new selection.
                selection.PC_Number_List = "";

                Boolean IsSame = false;     //是否相同模板

                try
                {
                    // A null settings row or a thrown error leaves IsSame false, and the printer
                    // list is shown instead.
                    DataRow PR = FunctionSet.Open_Bill(LookupStrings.StringLookup.NG7y7jFGA9(14610));
                    if ((PR != null) && (PR[LookupStrings.StringLookup.NG7y7jFGA9(3256)].ToString() == LookupStrings.StringLookup.NG7y7jFGA9(14638)))
                    {
                        IsSame = true;
                    }
                }
                catch { }

                #region 相同模板

                // With the same template, a question dialog is shown instead of the printer list,
                // and the return skips the list.
                if (IsSame == true)
                {
                    User_Dialog dialog3 = new User_Dialog(Owner.Owner, Resource.Style.MyDialog);
                    dialog3.SetTitle(LookupStrings.StringLookup.NG7y7jFGA9(984));
                    dialog3.SetMessage(LookupStrings.StringLookup.NG7y7jFGA9(14644));
                    dialog3.SetButton1(LookupStrings.StringLookup.NG7y7jFGA9(1578), DialogHandlers.PlaceholderSlot12 ?? (DialogHandlers.PlaceholderSlot12 = new EventHandler(DialogHandlers.Instance.OnPlaceholder12)));
                    // This button sends the print with the saved selection and skips the list.
                    dialog3.SetButton2(LookupStrings.StringLookup.NG7y7jFGA9(1572), new EventHandler(selection.SendSelectedPrint));

                    dialog3.Show();
                    return;
                }

                #endregion

                #region 小票机列表

                // PrinterListDialog keeps the dialog in ShowList_P and the selection in Owner, so
                // the list callback can reach both.
                PrinterListDialog listDialog = new PrinterListDialog();
                listDialog.Owner = selection;
                listDialog.ShowList_P = new User_Dialog(Owner.Owner, Resource.Style.MyDialog);
                listDialog.ShowList_P.SetTitle(LookupStrings.StringLookup.NG7y7jFGA9(18874));
                // The multiselect list starts from the saved selection in ListSelect.
                listDialog.ShowList_P.SetListView_Multiselect(CommonVariable.PrintNumberList, listDialog.Owner.ListSelect, new EventHandler(listDialog.SendListSelectedPrint));

                // These button handlers are stored in DialogHandlers fields the first time they
                // are used and are shared after that.
                listDialog.ShowList_P.SetButton1(LookupStrings.StringLookup.NG7y7jFGA9(1010), DialogHandlers.PlaceholderSlot13 ?? (DialogHandlers.PlaceholderSlot13 = new EventHandler(DialogHandlers.Instance.OnPlaceholder13)));
                listDialog.ShowList_P.SetButton2(LookupStrings.StringLookup.NG7y7jFGA9(2678), DialogHandlers.PlaceholderSlot14 ?? (DialogHandlers.PlaceholderSlot14 = new EventHandler(DialogHandlers.Instance.OnPlaceholder14)));
                listDialog.ShowList_P.Show();

                #endregion
            }

            /// <summary>
            /// Asks again after a print problem; the second button runs PrintBill through the
            /// cached CancelHandler.
            /// </summary>
            internal void ShowRetryDialog()
            {
                User_Dialog dialog1 = new User_Dialog(Owner.context, FentaRix.Resource.Style.MyDialog);
                dialog1.SetTitle(Android.Resource.String.DialogAlertTitle);
                dialog1.SetMessage(LookupStrings.StringLookup.NG7y7jFGA9(18892));
                dialog1.SetButton1(LookupStrings.StringLookup.NG7y7jFGA9(1010), DialogHandlers.PlaceholderSlot15 ?? (DialogHandlers.PlaceholderSlot15 = new EventHandler(DialogHandlers.Instance.OnPlaceholder15)));
                dialog1.SetButton2(LookupStrings.StringLookup.NG7y7jFGA9(2678), CancelHandler ?? (CancelHandler = new EventHandler(PrintBill)));

                dialog1.Show();
            }
        }

        #endregion
    }
}
