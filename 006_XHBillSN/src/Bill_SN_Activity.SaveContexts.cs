/*
 * Helper objects for Bill_SN_Activity, each holding a reference to the activity and the state a
 * callback needs, so their methods can be attached as button, dialog, focus or key handlers.
 * Long-press handlers remove a goods row from the activity's D_DataTable and from the adapter list
 * at the same index, either re-adding a copy or deleting it after a confirm dialog. Error, save
 * and progress callbacks share one pattern: dismiss the activity's UShowDialog, ignoring any
 * failure, then report through MessgeError or SaveComplete. ControlBinding resizes an edit row on
 * focus, and PrintActions drives the chain of print dialogs.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Licensing.Core;
using FentaRix;
using static FentaRix.Struct_Class;
using XH_Bill;
namespace XH_Bill_SN
{
    public partial class Bill_SN_Activity : Activity
    {
        //长按复制
        private sealed partial class ItemLongClickHolder
        {
            /// <summary>
            /// Clears IsChangeGoodsRowIng on every exit path, whether a check fails, an exception
            /// is shown or the work finishes.
            /// </summary>
            internal void RemoveGoodsRow(object sender, EventArgs args)
            {
                try
                {
                    // Filled by Add_Goods_Before_Judge with the text shown when the check returns
                    // false.
                    string OutValue = "";
                    //检查是否能相应新增操作
                    if (!XH_Bill.User_ChangeClass.Add_Goods_Before_Judge(ItemOwner, ItemOwner.BillName, ItemOwner.Bill_TypeID, ItemOwner.D_DataTable, ItemOwner.SN_Privilege.SN_Table, null, ItemOwner.SelectRow, ref ItemOwner.M_CtrlList, ref ItemOwner.D_CtrlList, false, true, ref OutValue))
                    {
                        //提示错误并返回刷新界面
                        FentaRix.Global_Variables.FunctionSet.MessgeError(ItemOwner, null, OutValue, "", "", true);
                        // The view is reset before the flag is cleared, so the screen is back in
                        // sync before another row change can start.
                        ItemOwner.ResetBillView();
                        ItemOwner.IsChangeGoodsRowIng = false;
                        return;
                    }
                }
                catch (System.Exception Err_a)
                {
                    //提示错误并返回刷新界面
                    ItemOwner.ResetBillView();
                    ItemOwner.IsChangeGoodsRowIng = false;
                    FentaRix.Global_Variables.FunctionSet.MessgeError(ItemOwner, Err_a, "", ResourceStrings.ReadStoredString(11852), "", true);
                    return;
                }

                // Removes this row from the SQLite backup for an existing bill (non-empty
                // M_Main_ID) or for a new bill, as each backup setting allows; any failure is
                // ignored so the row change still goes ahead.
                try
                {
                    //记录临时备份
                    if (ItemOwner.M_Main_ID != "")
                    {
                        //编辑新增
                        if (FentaRix.Global_Variables.CommonVariable.Temporary_Change_BackUp)
                        {
                            // Convert.ToInt32 on a DBNull PDA_RowNum throws, which the empty catch
                            // below absorbs.
                            FentaRix.Global_Variables.FunctionSet.Temporary_Sqlite_Change_Delete(ItemOwner, ItemOwner.D_TableName_CE, Convert.ToInt32(ItemOwner.D_DataTable.Rows[ClickArgs.Position][FentaRix.Global_Variables.CommonVariable.PDA_RowNum]), ResourceStrings.ReadStoredString(11884));
                        }
                    }
                    else
                    {
                        //新单新增
                        if (FentaRix.Global_Variables.CommonVariable.Temporary_NewBill_BackUp)
                        {
                            FentaRix.Global_Variables.FunctionSet.Temporary_Sqlite_New_Delete(ItemOwner, ItemOwner.D_TableName_CE, Convert.ToInt32(ItemOwner.D_DataTable.Rows[ClickArgs.Position][FentaRix.Global_Variables.CommonVariable.PDA_RowNum]), ResourceStrings.ReadStoredString(11868));
                        }
                    }
                }
                catch { }

                try
                {
                    // Taking the row from a Copy() of the table keeps getRow separate from
                    // D_DataTable while the original row is removed; the copy covers every row,
                    // not just this one.
                    DataRow getRow = ItemOwner.D_DataTable.Copy().Rows[ClickArgs.Position];

                    // D_DataTable and the on-screen list are index-aligned, so the same position
                    // is removed from both.
                    ItemOwner.D_DataTable.Rows.RemoveAt(ClickArgs.Position);

                    //更新屏幕中的数据
                    if (!FentaRix.Global_Variables.Is_DataGridView)
                    { ItemOwner.NewAdapter.GoodsList.RemoveAt(ClickArgs.Position); }
                    else
                    { (ItemOwner.GridView1.DataGrid_ListView.Adapter as FentaRix.DataGridView_MultiLine_ItemAdapter).ListItem.RemoveAt(ClickArgs.Position); }

                    // Hands the copied row back to AddGoodsList at the position it was removed
                    // from.
                    ItemOwner.AddGoodsList(ItemOwner, null, getRow, ClickArgs.Position);

                    ItemOwner.ResetBillView();
                }
                catch (System.Exception ex)
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(ItemOwner, ex, "", "", ItemOwner.BillName + ResourceStrings.ReadStoredString(19232), true);
                }

                ItemOwner.IsChangeGoodsRowIng = false;
            }
        }

        //长按删除
        private sealed class ConfirmDialogContext
        {
            //记录是否单序列号单据
            public bool IsSerialNumber;
            /// <summary>
            /// Supplies the activity and the click position of the long-pressed row.
            /// </summary>
            public ItemLongClickHolder RowContext;

            /// <summary>
            /// Shows a non-cancelable confirm dialog: button two runs DeleteRowAfterConfirm, while
            /// button one's handler is empty and does nothing.
            /// </summary>
            internal void ShowDeleteConfirm(object sender, EventArgs args)
            {
                //普通的弹出确认界面
                FentaRix.User_Dialog ShowList = new FentaRix.User_Dialog(RowContext.ItemOwner, Resource.Style.MyDialog);
                ShowList.SetTitle(ResourceStrings.ReadStoredString(384));
                ShowList.SetMessage(ResourceStrings.ReadStoredString(19246));
                ShowList.SetButton2(ResourceStrings.ReadStoredString(1760), new EventHandler(DeleteRowAfterConfirm));
                ShowList.SetButton1(ResourceStrings.ReadStoredString(1766), new EventHandler((o, e) =>
                {

                }));
                ShowList.SetCancelable(false);
                ShowList.Show();

                // These two lines run as soon as Show returns, before either button is pressed, so
                // the flag is already false while the dialog is open.
                RowContext.ItemOwner.ResetBillView();

                RowContext.ItemOwner.IsChangeGoodsRowIng = false;
            }

            /// <summary>
            /// Runs only from the confirm button. Removes the backup entry, returns scanned serial
            /// numbers when IsSerialNumber is set, drops the row from the table and adapter, then
            /// refreshes the totals line.
            /// </summary>
            internal void DeleteRowAfterConfirm(object sender, EventArgs args)
            {
                Bill_SN_Activity owner = RowContext.ItemOwner;
                // The index comes from the original long-click, so the table and adapter must
                // still hold the same row at that index when the button is pressed.
                int position = RowContext.ClickArgs.Position;

                try
                {
                    //记录临时备份
                    if (owner.M_Main_ID != "")
                    {
                        //编辑新增
                        if (FentaRix.Global_Variables.CommonVariable.Temporary_Change_BackUp)
                        {
                            FentaRix.Global_Variables.FunctionSet.Temporary_Sqlite_Change_Delete(owner, owner.D_TableName_CE, Convert.ToInt32(owner.D_DataTable.Rows[position][FentaRix.Global_Variables.CommonVariable.PDA_RowNum]), ResourceStrings.ReadStoredString(11884));
                        }
                    }
                    else
                    {
                        //新单新增
                        if (FentaRix.Global_Variables.CommonVariable.Temporary_NewBill_BackUp)
                        {
                            FentaRix.Global_Variables.FunctionSet.Temporary_Sqlite_New_Delete(owner, owner.D_TableName_CE, Convert.ToInt32(owner.D_DataTable.Rows[position][FentaRix.Global_Variables.CommonVariable.PDA_RowNum]), ResourceStrings.ReadStoredString(11868));
                        }
                    }
                }
                catch { }

                try
                {
                    //如果单据含有序列号，将序列返回
                    if (IsSerialNumber)
                    {
                        // Serial numbers are removed while the row is still in D_DataTable,
                        // because Del_Goods_SN takes the row itself by ref.
                        DataRow Data_RowTemp = owner.D_DataTable.Rows[position];

                        //删除扫描的序列信息
                        SN_ChangeClass.Del_Goods_SN(owner, owner.BillName, ref owner.SN_Privilege.SN_Table, ref Data_RowTemp, owner.SN_Privilege.SN_TableName_CE, false);
                    }

                    DataRow getRow = owner.D_DataTable.Copy().Rows[position];

                    owner.D_DataTable.Rows.RemoveAt(position);

                    // Both branches call NotifyDataSetChanged here, whereas RemoveGoodsRow calls
                    // ResetBillView instead.
                    if (FentaRix.Global_Variables.Is_DataGridView)
                    {
                        (owner.GridView1.DataGrid_ListView.Adapter as FentaRix.DataGridView_MultiLine_ItemAdapter).ListItem.RemoveAt(position);
                        (owner.GridView1.DataGrid_ListView.Adapter as FentaRix.DataGridView_MultiLine_ItemAdapter).NotifyDataSetChanged();
                    }
                    else
                    {
                        owner.NewAdapter.GoodsList.RemoveAt(position);
                        owner.NewAdapter.NotifyDataSetChanged();
                    }

                    // Rebuilds the summary as row count, then the sum of the quantity column, then
                    // the sum of the column named in M_SqlRow, joined by the same separator
                    // string; the count is read after the removal.
                    owner.GoodsNumTextView.Text = owner.D_DataTable.Rows.Count.ToString() + ResourceStrings.ReadStoredString(2798) + owner.GoodsSumValue(owner.D_Qty_ColumnName, ResourceStrings.ReadStoredString(2804)) + ResourceStrings.ReadStoredString(2798) + owner.GoodsSumValue(owner.M_SqlRow[ResourceStrings.ReadStoredString(1132)].ToString(), ResourceStrings.ReadStoredString(2816));

                    // The extension handler receives the copied row, which stays readable after
                    // the original has gone.
                    if (owner.billHandler != null)
                    {
                        //条形码扩展类
                        owner.billHandler.Del_GoodsRow_Last(owner, owner.BillName, getRow);
                    }
                }
                catch (System.Exception ex)
                {
                    FentaRix.Global_Variables.FunctionSet.MessgeError(owner, ex, "", "", owner.BillName + ResourceStrings.ReadStoredString(19264), true);
                }
            }
        }

        /// <summary>
        /// Controls of one edit row, plus the widths needed to size the edit box when its buttons
        /// appear or hide.
        /// </summary>
        private sealed class ControlBinding
        {
            public EditText N_Edit;
            public FentaRix.Struct_Class.CtrlMessage NewCtrl;
            public TableRow tableRow1;
            public Button N_btn_Enter;
            public Button N_btn_Select;
            public Button N_btn_del;
            public int ReservedWidth;
            public int N_btn_Enter_Width;
            public int N_btn_Select_Width;
            public TextView Label;
            public Bill_SN_Activity Owner;

            /// <summary>
            /// Resets the visible text together with the stored ShowText and ReturnID, so no stale
            /// selected ID is left behind the empty box.
            /// </summary>
            internal void ClearEditText(object sender, EventArgs args)
            {
                try
                {
                    N_Edit.Text = "";
                    NewCtrl.ShowText = "";
                    NewCtrl.ReturnID = "";
                }
                catch { }
            }

            /// <summary>
            /// Forwards the event to the activity with the edit box as sender.
            /// </summary>
            internal void EditKeyUp(object sender, EventArgs args)
            {
                Owner.SelectText_KeyUpEvent(N_Edit, null);
            }

            /// <summary>
            /// On focus, the buttons are shown only when the control's data-row flag (stored-string
            /// column 7614) is false; losing focus always hides them. Any exception, including a
            /// non-int Tag, is swallowed.
            /// </summary>
            internal void EditFocusChanged(object tabsender, View.FocusChangeEventArgs e)
            {
                try
                {
                    int D_Editnum = (int)N_Edit.Tag;

                    if (e.HasFocus)
                    {
                        tableRow1.SetBackgroundResource(Resource.Drawable.bg_edittext_focused);

                        if (!Convert.ToBoolean(NewCtrl.Ctrl_DataRow[ResourceStrings.ReadStoredString(7614)]))
                        {
                            if (NewCtrl.CtrlType.ToUpper() == ResourceStrings.ReadStoredString(7528).ToUpper())
                            {
                                N_btn_Enter.Visibility = ViewStates.Visible;
                                N_btn_Select.Visibility = ViewStates.Visible;
                                N_btn_del.Visibility = ViewStates.Visible;
                                // Example: screen 720, ReservedWidth 200, Enter and Select buttons
                                // 80 each gives 720 - 200 - 80 - 80 - 5 = 355. The delete button's
                                // width is not subtracted.
                                N_Edit.LayoutParameters.Width = FentaRix.Global_Variables.CommonVariable.Android_ScreenWidth - ReservedWidth - N_btn_Enter_Width - N_btn_Select_Width - 5;
                            }
                            else
                            {
                                // Other control types show only the delete button and keep the
                                // full width of screen minus ReservedWidth.
                                N_btn_del.Visibility = ViewStates.Visible;
                                N_Edit.LayoutParameters.Width = FentaRix.Global_Variables.CommonVariable.Android_ScreenWidth - ReservedWidth;
                            }
                        }
                    }
                    else
                    {
                        // Restores the normal background, hides all three buttons with Gone so
                        // they take no space, and returns the edit box to screen minus
                        // ReservedWidth.
                        tableRow1.SetBackgroundResource(Resource.Drawable.bg_edittext_normal);
                        N_btn_Enter.Visibility = ViewStates.Gone;
                        N_btn_Select.Visibility = ViewStates.Gone;
                        N_btn_del.Visibility = ViewStates.Gone;
                        N_Edit.LayoutParameters.Width = FentaRix.Global_Variables.CommonVariable.Android_ScreenWidth - ReservedWidth;
                    }
                }
                catch { }
            }

            /// <summary>
            /// Obtains the input method service by its stored-string name, hides the keyboard for
            /// Label's window, then disposes the managed wrapper.
            /// </summary>
            internal void HideKeyboard(object sender, EventArgs args)
            {
                InputMethodManager imm3 = (InputMethodManager)Owner.GetSystemService(ResourceStrings.ReadStoredString(4938));
                imm3.HideSoftInputFromWindow(Label.WindowToken, 0);
                imm3.Dispose();
            }
        }

        /// <summary>
        /// Carries an exception so it can be reported after the progress dialog is closed.
        /// </summary>
        private sealed class ErrorDialogContext
        {
            public System.Exception Failure;
            public Bill_SN_Activity Owner;

            internal void ShowErrorAfterDismiss()
            {
                try
                {
                    Owner.UShowDialog.Dismiss();
                }
                catch { }
                // A null BillName is passed as an empty string.
                FentaRix.Global_Variables.FunctionSet.MessgeError(Owner, Failure, "", ResourceStrings.ReadStoredString(19278), Owner.BillName ?? "", true);
            }
        }

        private sealed class ConnectionErrorContext
        {
            public System.Exception Exception;
            public Bill_SN_Activity Owner;

            /// <summary>
            /// If Error_RetSetSql accepts the message, rebuilds the shared SqlConn from its own
            /// connection string and swaps the message for stored string 19300. Either way it then
            /// dismisses the progress dialog and shows the message without an exception object.
            /// </summary>
            internal void ReconnectAndShowError()
            {
                string message = Exception.Message;
                //连接中断时重新连接数据库
                if (FentaRix.Global_Variables.FunctionSet.Error_RetSetSql(message))
                {
                    // Read before Close and Dispose, so the new connection uses the same settings.
                    string connectionString = FentaRix.Global_Variables.DataBaseConnection.SqlConn.ConnectionString;
                    try
                    {
                        // Each step has its own try, so a failure in Close or Dispose does not
                        // stop the replacement connection from being created.
                        FentaRix.Global_Variables.DataBaseConnection.SqlConn.Close();
                    }
                    catch { }
                    try
                    {
                        FentaRix.Global_Variables.DataBaseConnection.SqlConn.Dispose();
                        FentaRix.Global_Variables.DataBaseConnection.SqlConn = null;
                    }
                    catch { }
                    try
                    {
                        // If Open fails, SqlConn is left holding a new connection that is not
                        // open; the error is not reported.
                        FentaRix.Global_Variables.DataBaseConnection.SqlConn = new SqlConnection(connectionString);
                        FentaRix.Global_Variables.DataBaseConnection.SqlConn.Open();
                    }
                    catch { }
                    // Replaced whether or not the reconnect succeeded.
                    message = ResourceStrings.ReadStoredString(19300);
                }
                try
                {
                    Owner.UShowDialog.Dismiss();
                }
                catch { }
                FentaRix.Global_Variables.FunctionSet.MessgeError(Owner, null, message, ResourceStrings.ReadStoredString(19278), Owner.BillName ?? "", true);
            }
        }

        private sealed class DetailRowWriter
        {
            public int Index;
            public BillPostJob Parent;

            /// <summary>
            /// Index is zero-based, so row 0 of a 12-row DTable is shown as 1 of 12; failures are
            /// ignored.
            /// </summary>
            internal void UpdateProgressMessage()
            {
                try
                {
                    Parent.SaveState.Owner.UShowDialog.SetMessage(ResourceStrings.ReadStoredString(19318) + (Index + 1).ToString() + ResourceStrings.ReadStoredString(19336) + Parent.SaveState.DTable.Rows.Count.ToString() + ResourceStrings.ReadStoredString(19346));
                }
                catch { }
            }
        }

        /// <summary>
        /// Shared by BillPostJob, DetailRowWriter and SaveErrorContext: DTable supplies the row
        /// count for progress messages and NewNO is passed to SaveComplete.
        /// </summary>
        private sealed class BillSaveState
        {
            public DataTable DTable;
            public string NewNO;
            public Bill_SN_Activity Owner;
        }

        private sealed class BillPostJob
        {
            public bool IsShowMessage;
            public BillSaveState SaveState;

            /// <summary>
            /// Closes the progress dialog, clears IsShowMessage, then calls SaveComplete with
            /// owner, M_Main_ID and NewNO in that order in the object array.
            /// </summary>
            internal void DismissAndSave()
            {
                try
                {
                    SaveState.Owner.UShowDialog.Dismiss();
                }
                catch { }
                IsShowMessage = false;
                SaveState.Owner.SaveComplete(new object[] { SaveState.Owner, SaveState.Owner.M_Main_ID, SaveState.NewNO });
            }
        }

        private sealed class SaveErrorContext
        {
            public System.Exception Exception;
            public BillSaveState SaveState;

            /// <summary>
            /// Same dismiss-then-report sequence as ErrorDialogContext, using stored string 19354
            /// as the caption.
            /// </summary>
            internal void ShowSaveError()
            {
                try
                {
                    SaveState.Owner.UShowDialog.Dismiss();
                }
                catch { }
                FentaRix.Global_Variables.FunctionSet.MessgeError(SaveState.Owner, Exception, "", ResourceStrings.ReadStoredString(19354), SaveState.Owner.BillName ?? "", true);
            }
        }

        private sealed class FailureContext
        {
            public System.Exception FailureException;
            public Bill_SN_Activity Owner;

            /// <summary>
            /// Identical to SaveErrorContext.ShowSaveError but takes the activity directly instead
            /// of through a BillSaveState.
            /// </summary>
            internal void ShowFailureError()
            {
                try
                {
                    Owner.UShowDialog.Dismiss();
                }
                catch { }
                FentaRix.Global_Variables.FunctionSet.MessgeError(Owner, FailureException, "", ResourceStrings.ReadStoredString(19354), Owner.BillName ?? "", true);
            }
        }

        private sealed class AutoUpdateContext
        {
            public Context context;
            public Bill_SN_Activity Owner;

            /// <summary>
            /// Both methods make the same call, Auto_UpdateBill with true.
            /// </summary>
            internal void UpdateBillAutomatically()
            {
                XH_Bill.Auto_Bill_Class.Auto_UpdateBill(context, true);
            }

            internal void UpdateBillAutomaticallyRetry()
            {
                XH_Bill.Auto_Bill_Class.Auto_UpdateBill(context, true);
            }
        }

        private sealed partial class PrintActions
        {
            /// <summary>
            /// SeedID is the ID formatted for the PC print, PrintID the ID used for the PDA print
            /// and for Bill_Check; NewOrder goes to both.
            /// </summary>
            public bool IsShowMessage;
            public string SeedID;
            public string NewOrder;
            public string PrintID;
            public AutoUpdateContext Context;
            public EventHandler OnPrintConfirmHandler;
            public EventHandler OnPrintCancelHandler;
            public EventHandler OnPromptHandler;
            public EventHandler ButtonTwoHandler;

            /// <summary>
            /// Both buttons print; button two first runs Bill_Check. The dialog cannot be
            /// cancelled, so one of the two paths is always taken.
            /// </summary>
            internal void ShowPrintConfirmDialog()
            {
                FentaRix.User_Dialog ShowList = new FentaRix.User_Dialog(Context.context, FentaRix.Resource.Style.MyDialog);
                ShowList.SetTitle(Android.Resource.String.DialogAlertTitle);
                ShowList.SetMessage(ResourceStrings.ReadStoredString(19372));
                // The handler is created on first use and stored, so repeated calls reuse one
                // delegate per PrintActions instance.
                ShowList.SetButton1(ResourceStrings.ReadStoredString(410), OnPrintConfirmHandler ?? (OnPrintConfirmHandler = new EventHandler(PrintBothDocuments)));
                ShowList.SetButton2(ResourceStrings.ReadStoredString(1466), OnPrintCancelHandler ?? (OnPrintCancelHandler = new EventHandler(CheckAndPrint)));
                ShowList.SetCancelable(false);
                ShowList.Show();
            }

            internal void PrintBothDocuments(object sender, EventArgs args)
            {
                // Runs the PC print first, then the PDA print.
                Context.Owner.Print_Bill_PC(Context.Owner, IsShowMessage, SeedID, NewOrder);
                Context.Owner.Print_Bill_PDA(Context.Owner, IsShowMessage, PrintID, NewOrder);
            }

            /// <summary>
            /// Bill_Check may return a new ID through checkedID. An empty result keeps the current
            /// PrintID and SeedID; otherwise both are replaced, SeedID being derived from the new
            /// PrintID with the main ID column type.
            /// </summary>
            internal void CheckAndPrint(object sender, EventArgs args)
            {
                string checkedID = "";
                XH_Bill.User_ChangeClass.Bill_Check(Context.context, Context.Owner.BillName, Context.Owner.M_TableName, Context.Owner.D_TableName, Context.Owner.Bill_TypeID, PrintID, true, ref checkedID);
                if (checkedID != "")
                {
                    PrintID = checkedID;
                    SeedID = FentaRix.Global_Variables.FunctionSet.SetSqliteValue(PrintID, Context.Owner.M_ID_ColumnType);
                }
                Context.Owner.Print_Bill_PC(Context.Owner, IsShowMessage, SeedID, NewOrder);
                Context.Owner.Print_Bill_PDA(Context.Owner, IsShowMessage, PrintID, NewOrder);
            }

            /// <summary>
            /// Builds a NumberSelection tied back to this object with the current printer
            /// selection. It then shows either a two-button dialog, when the Open_Bill row's column
            /// matches stored string 15156, or a multi-select list of PrintNumberList.
            /// </summary>
            internal void ShowPrintDialog()
            {
                NumberSelection selection = new NumberSelection();
                selection.Actions = this;
                selection.ListSelect = FentaRix.Global_Variables.FunctionSet.Get_Printer_Select();
                selection.PC_Number_List = "";

                bool isReprint = false;
                DataRow billRow;
                // An exception or null row from Open_Bill leaves isReprint false, so the list
                // dialog is shown.
                try
                {
                    billRow = FentaRix.Global_Variables.FunctionSet.Open_Bill(ResourceStrings.ReadStoredString(15128));
                    if (billRow != null && billRow[ResourceStrings.ReadStoredString(3618)].ToString() == ResourceStrings.ReadStoredString(15156))
                    {
                        isReprint = true;
                    }
                }
                catch { }

                if (isReprint)
                {
                    FentaRix.User_Dialog ShowList = new FentaRix.User_Dialog(Context.Owner, Resource.Style.MyDialog);
                    ShowList.SetTitle(ResourceStrings.ReadStoredString(384));
                    ShowList.SetMessage(ResourceStrings.ReadStoredString(15162));
                    ShowList.SetButton1(ResourceStrings.ReadStoredString(1766), ButtonHandlers.ClickEvent15 ?? (ButtonHandlers.ClickEvent15 = new EventHandler(ButtonHandlers.Instance.OnAction13)));
                    // Button two goes straight to ExecuteSelectedPrint with the preselected
                    // printers; the method returns without showing the list.
                    ShowList.SetButton2(ResourceStrings.ReadStoredString(1760), new EventHandler(selection.ExecuteSelectedPrint));
                    ShowList.Show();
                    return;
                }

                // PrintListContext keeps the list dialog and selection together, so
                // ConfirmListSelection can read both.
                PrintListContext listContext = new PrintListContext();
                listContext.Selection = selection;
                listContext.ShowList_P = new FentaRix.User_Dialog(Context.Owner, Resource.Style.MyDialog);
                listContext.ShowList_P.SetTitle(ResourceStrings.ReadStoredString(19390));
                // ListSelect both preselects entries and is passed to the confirm callback.
                listContext.ShowList_P.SetListView_Multiselect(FentaRix.Global_Variables.CommonVariable.PrintNumberList, listContext.Selection.ListSelect, new EventHandler(listContext.ConfirmListSelection));
                listContext.ShowList_P.SetButton1(ResourceStrings.ReadStoredString(410), ButtonHandlers.ClickEvent16 ?? (ButtonHandlers.ClickEvent16 = new EventHandler(ButtonHandlers.Instance.OnAction14)));
                listContext.ShowList_P.SetButton2(ResourceStrings.ReadStoredString(1466), ButtonHandlers.ClickEvent17 ?? (ButtonHandlers.ClickEvent17 = new EventHandler(ButtonHandlers.Instance.OnAction15)));
                listContext.ShowList_P.Show();
            }

            /// <summary>
            /// Button one uses a handler stored in ButtonHandlers and button two runs PrintBill,
            /// stored in OnPromptHandler after first use; setting a non-cancelable dialog is not
            /// requested here.
            /// </summary>
            internal void ShowPrintPrompt()
            {
                FentaRix.User_Dialog ShowList = new FentaRix.User_Dialog(Context.context, FentaRix.Resource.Style.MyDialog);
                ShowList.SetTitle(Android.Resource.String.DialogAlertTitle);
                ShowList.SetMessage(ResourceStrings.ReadStoredString(19408));
                ShowList.SetButton1(ResourceStrings.ReadStoredString(410), ButtonHandlers.ClickEvent18 ?? (ButtonHandlers.ClickEvent18 = new EventHandler(ButtonHandlers.Instance.OnAction16)));
                ShowList.SetButton2(ResourceStrings.ReadStoredString(1466), OnPromptHandler ?? (OnPromptHandler = new EventHandler(PrintBill)));
                ShowList.Show();
            }
        }
    }
}
