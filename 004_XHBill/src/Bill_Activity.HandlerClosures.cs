/*
 * Holds the helper objects that carry captured state into Bill_Activity's event handlers and
 * background callbacks. Each class keeps the views, values or exceptions its methods need as
 * public fields that the caller fills before wiring a method as an EventHandler or a parameterless
 * action. The goods-row handlers keep D_DataTable and whichever list adapter is active in step by
 * removing the same position from both. The send and save reporters each try to dismiss the shared
 * UShowDialog before calling MessgeError. NetworkResetter's wait loop and OutDateTime callbacks
 * share one flag field.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Runtime.CompilerServices;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Net.Wifi;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using FentaRix;
using static FentaRix.Struct_Class;

namespace XH_Bill
{
    public partial class Bill_Activity : Activity
    {
        private sealed partial class EditDialogClosure
        {
            /// <summary>
            /// Copies the dialog's input text onto the target button, then calls ToggleSoftInput
            /// with the Forced flag. Toggle flips the keyboard's current shown state rather than
            /// setting it to a fixed state. A failure to reach the input service is swallowed, so
            /// the text copy above still stands.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void EditDialog_Confirm(object e, EventArgs i)
            {
                ((TextView) target.btn_E).Text = Edit_Dialog.InputEdit.Text;
                try
                {
                    ((InputMethodManager) target.owner.context.GetSystemService("input_method")).
                        ToggleSoftInput(ShowFlags.Forced,
                            HideSoftInputFlags.None);
                }
                catch
                {
                    // ignored
                }
            }
        }

        /// <summary>
        /// The caller must fill the three list views and the activity before SaveMenu_Click runs,
        /// because each list's adapter is cast to ListCheckAdapter.
        /// </summary>
        private sealed class CustomMenuSaver
        {
            /// <summary>
            /// The checked items of this list are saved with the value "1" in Field_Text. The
            /// second list's items get "2" and the third list's items get "3".
            /// </summary>
            public ListView Menu_Add_ListView1;
            public ListView Menu_Add_ListView2;
            public ListView Menu_Add_ListView3;
            /// <summary>
            /// The activity whose Left_Menu_DataSet is replaced and saved, and whose left menu is
            /// reset afterwards.
            /// </summary>
            public Bill_Activity BillActivity;
            [MethodImpl(MethodImplOptions.NoInlining)]
            public CustomMenuSaver()
            {
            }

            /// <summary>
            /// Builds a fresh CustomList table from the checked items of the three lists and swaps
            /// it into Left_Menu_DataSet. It then writes the set through SaveXML, closes the left
            /// drawer and calls Left_Menu_Set. Any exception is swallowed, including a bad adapter
            /// cast or a failed save, so the user gets no toast in that case.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void SaveMenu_Click(object e, EventArgs i)
            {
                try
                {
                    // Each row holds the item's CheckText in Field_Name, its list number in
                    // Field_Text and its TagString in Check. For example, a checked item "Price"
                    // with tag "P1" in the second list becomes the row ("Price", "2", "P1").
                    DataTable dataTable = new DataTable();
                    dataTable.Columns.Add("Field_Name", typeof (string));
                    dataTable.Columns.Add("Field_Text", typeof (string));
                    dataTable.Columns.Add("Check", typeof (string));
                    dataTable.TableName = "CustomList";

                    List<ListCheckData> mEventsList1 =
                        ((ListCheckAdapter) Menu_Add_ListView1.Adapter).ListCheck;
                    // Only checked items are kept. If nothing is checked in any list, the empty
                    // table still replaces the old one and is saved.
                    for (int k = 0; k < mEventsList1.Count; k++)
                    {
                        if (mEventsList1[k].CheckedValue)
                        {
                            dataTable.Rows.Add(mEventsList1[k].CheckText, "1", mEventsList1[k].TagString);
                        }
                    }
                    List<ListCheckData> mEventsList2 =
                        ((ListCheckAdapter) Menu_Add_ListView2.Adapter).ListCheck;
                    for (int k = 0; k < mEventsList2.Count; k++)
                    {
                        if (mEventsList2[k].CheckedValue)
                        {
                            dataTable.Rows.Add(mEventsList2[k].CheckText, "2", mEventsList2[k].TagString);
                        }
                    }

                    List<ListCheckData> mEventsList3 =
                        ((ListCheckAdapter) Menu_Add_ListView3.Adapter).ListCheck;
                    for (int k = 0; k < mEventsList3.Count; k++)
                    {
                        if (mEventsList3[k].CheckedValue)
                        {
                            dataTable.Rows.Add(mEventsList3[k].CheckText, "3", mEventsList3[k].TagString);
                        }
                    }
                    // The table at index 0 is removed and the new one is appended. So the new
                    // table sits at index 0 only when the set held a single table. On an empty
                    // Tables collection, RemoveAt throws and the catch skips the save.
                    BillActivity.Left_Menu_DataSet.Tables.RemoveAt(0);
                    BillActivity.Left_Menu_DataSet.Tables.Add(dataTable);
                    Global_Variables.FunctionSet.SaveXML(BillActivity.Left_Menu_DataSet, "CustomList", "");

                    Toast.MakeText(BillActivity, "菜单设置完成!", ToastLength.Short).Show();
                    // Clears the drawer's open flag and sets its content offset to 0, so the
                    // container is in the closed state before Left_Menu_Set runs.
                    BillActivity.Bill_Container.leftOpened = false;
                    BillActivity.Bill_Container.contentX = 0;
                    BillActivity.Left_Menu_Set();
                }
                catch
                {
                    // ignored
                }
            }
        }

        /// <summary>
        /// OutDateTime1 and OutDateTime2 write isOutTime by reference, and WaitForNetwork reads it.
        /// All three EventHandler methods work through the same _ask task object.
        /// </summary>
        private sealed class NetworkResetter
        {
            /// <summary>
            /// In WaitForNetwork, 1 ends the wait at once and -1 makes each pass also check for a
            /// connection. Any other value just sleeps and loops.
            /// </summary>
            public int isOutTime;
            /// <summary>
            /// Supplies the context, RunMessage1, ErrorStr and RunPublishProgress used by the
            /// handlers below.
            /// </summary>
            public Generic_Int_Task _ask;
            public Bill_Activity BillActivity;
            [MethodImpl(MethodImplOptions.NoInlining)]
            public NetworkResetter()
            {
            }

            /// <summary>
            /// Passes the field by reference, so whatever OutDateTime1 stores is the value
            /// WaitForNetwork sees on its next pass.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void CheckOutDateTime1()
            {
                BillActivity.OutDateTime1(ref isOutTime);
            }

            /// <summary>
            /// Same as CheckOutDateTime1, but calls OutDateTime2.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void CheckOutDateTime2()
            {
                BillActivity.OutDateTime2(ref isOutTime);
            }

            /// <summary>
            /// Blocks the calling thread with Thread.Sleep until isOutTime is 1, or until it is -1
            /// and isNetworkConnected returns true. For that reason it should run off the UI
            /// thread. There is no timeout or pass limit, so the loop keeps running while neither
            /// condition holds.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void WaitForNetwork(object e, EventArgs i)
            {
                while (true)
                {
                    if (isOutTime == 1)
                    {
                        break;
                    }
                    if (isOutTime == -1)
                    {
                        // Progress 1 is published only while RunMessage1 is non-empty.
                        // ResetNetwork empties it, so progress stops being published after a
                        // reset.
                        if (_ask.RunMessage1 != "")
                        {
                            _ask.RunPublishProgress(1);
                        }
                        // A pass with the flag at -1 sleeps 300 ms, checks the connection, then
                        // sleeps 100 ms more, so it takes about 400 ms. A pass with any other
                        // value takes about 100 ms.
                        Thread.Sleep(300);
                        if (Global_Variables.FunctionSet.isNetworkConnected(_ask.context))
                        {
                            break;
                        }
                    }
                    Thread.Sleep(100);
                }
            }

            /// <summary>
            /// Empties RunMessage1 first, so the wait loop stops publishing progress. It then
            /// restarts the active connection path. Any failure, such as a missing permission, is
            /// swallowed.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void ResetNetwork(object e, EventArgs i)
            {
                try
                {
                    _ask.RunMessage1 = "";
                    if (Global_Variables.FunctionSet.IsWifi(_ask.context))
                    {
                        // On Wi-Fi, switches the radio off and back on with 100 ms between the two
                        // calls.
                        WifiManager win = (WifiManager) _ask.context.GetSystemService(Context.WifiService);
                        win.SetWifiEnabled(false);
                        Thread.Sleep(100);
                        win.SetWifiEnabled(true);
                    }
                    else
                    {
                        // On other connections, sends two broadcasts with the action shown, 200 ms
                        // apart. The first carries the extra value and the second carries an empty
                        // one.
                        Intent mIntent = new Intent
                        {
                            Action = "android.provider.Telephony.SECRET_CODE"
                        };
                        mIntent.PutExtra("android.provider.Telephony.SECRET_CODE", "23580");
                        _ask.context.SendBroadcast(mIntent);
                        Thread.Sleep(200);
                        Intent mIntent1 = new Intent
                        {
                            Action = "android.provider.Telephony.SECRET_CODE"
                        };
                        mIntent1.PutExtra("android.provider.Telephony.SECRET_CODE", "");
                        _ask.context.SendBroadcast(mIntent1);
                    }
                }
                catch
                {
                    // ignored
                }
            }

            /// <summary>
            /// An empty ErrorStr selects the first toast text. Any other value selects the second.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void ShowResult(object e, EventArgs i)
            {
                if (_ask.ErrorStr == "")
                {
                    Toast.MakeText(_ask.context, "网络已经恢复！", ToastLength.Short).Show();
                }
                else
                {
                    Toast.MakeText(_ask.context, "重置网络资料完成，正在重新连接", ToastLength.Short).Show();
                }
            }
        }

        /// <summary>
        /// The Position from the long-click args indexes both D_DataTable and the active adapter's
        /// list. Both must hold rows in the same order.
        /// </summary>
        private sealed class GoodsRowRemover
        {
            public AdapterView.ItemLongClickEventArgs e;
            public Bill_Activity BillActivity;
            [MethodImpl(MethodImplOptions.NoInlining)]
            public GoodsRowRemover() { }

            /// <summary>
            /// Moves a goods row back into the entry flow. It runs Add_Goods_Before_Judge, removes
            /// the row's temporary backup, and takes the row out of D_DataTable and the visible
            /// list. It then passes a snapshot of the row, its position and its row number to
            /// AddGoodsList. Every exit path calls GoodsRow_UpdateCount and clears
            /// IsChangeGoodsRowIng, so a later change can start.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void ChangeGoodsRow(object sender, EventArgs args)
            {
                try
                {
                    string message = "";
                    // A false result stops the change and shows the message that the check filled
                    // in. Nothing is removed in that case.
                    if (!User_ChangeClass.Add_Goods_Before_Judge(BillActivity, BillActivity.BillName,
                        BillActivity.Bill_TypeID, BillActivity.D_DataTable, null, null, BillActivity.SelectRow,
                        ref BillActivity.M_CtrlList, ref BillActivity.D_CtrlList, false, true, ref message))
                    {
                        Global_Variables.FunctionSet.MessgeError(BillActivity, (Exception) null, message, "", "", true);
                        BillActivity.GoodsRow_UpdateCount();
                        BillActivity.IsChangeGoodsRowIng = false;
                        return;
                    }
                }
                catch (Exception ex)
                {
                    BillActivity.GoodsRow_UpdateCount();
                    BillActivity.IsChangeGoodsRowIng = false;
                    Global_Variables.FunctionSet.MessgeError(BillActivity, ex, "", "", "", true);
                    return;
                }

                try
                {
                    // A non-empty M_Main_ID selects the change-backup delete and an empty one
                    // selects the new-bill delete, each only when its switch is on. This runs
                    // before RemoveAt because it reads PDA_RowNum from the row still at
                    // e.Position. Errors such as a non-numeric row number are ignored, so the row
                    // is still removed.
                    if (BillActivity.M_Main_ID != "")
                    {
                        if (Global_Variables.CommonVariable.Temporary_Change_BackUp)
                        {
                            Global_Variables.FunctionSet.Temporary_Sqlite_Change_Delete(BillActivity,
                                BillActivity.D_TableName_CE,
                                Convert.ToInt32(BillActivity.D_DataTable.Rows[e.Position][
                                    Global_Variables.CommonVariable.PDA_RowNum]), "");
                        }
                    }
                    else if (Global_Variables.CommonVariable.Temporary_NewBill_BackUp)
                    {
                        Global_Variables.FunctionSet.Temporary_Sqlite_New_Delete(BillActivity,
                            BillActivity.D_TableName_CE,
                            Convert.ToInt32(BillActivity.D_DataTable.Rows[e.Position][
                                Global_Variables.CommonVariable.PDA_RowNum]), "");
                    }
                }
                catch
                {
                    // ignored
                }

                try
                {
                    // Takes the row from a copy of the whole table, so oldRow does not depend on
                    // the live row that RemoveAt takes out of D_DataTable.
                    DataRow oldRow = BillActivity.D_DataTable.Copy().Rows[e.Position];
                    string rowNum = "";
                    try
                    {
                        // rowNum stays empty if the row-number column is missing or cannot be
                        // read.
                        rowNum = oldRow[Global_Variables.CommonVariable.PDA_RowNum].ToString();
                    }
                    catch
                    {
                        // ignored
                    }
                    try
                    {
                        // Ends any pending edit on the live row before it is removed. Failures are
                        // ignored.
                        BillActivity.D_DataTable.Rows[e.Position].EndEdit();
                    }
                    catch
                    {
                        // ignored
                    }
                    BillActivity.D_DataTable.Rows.RemoveAt(e.Position);
                    // Is_DataGridView decides which adapter mirrors the table. In grid mode the
                    // adapter is pointed at the current D_DataTable before its list item at the
                    // same position is removed.
                    if (!Global_Variables.Is_DataGridView)
                    {
                        BillActivity.NewAdapter.GoodsList.RemoveAt(e.Position);
                        BillActivity.NewAdapter.NotifyDataSetChanged();
                    }
                    else
                    {
                        ((DataGridView_MultiLine_ItemAdapter) BillActivity.GridView1.DataGrid_ListView.Adapter)
                            .Grid_DataTable = BillActivity.D_DataTable;
                        ((DataGridView_MultiLine_ItemAdapter) BillActivity.GridView1.DataGrid_ListView.Adapter)
                            .ListItem.RemoveAt(e.Position);
                        ((DataGridView_MultiLine_ItemAdapter) BillActivity.GridView1.DataGrid_ListView.Adapter)
                            .NotifyDataSetChanged();
                    }
                    // Hands AddGoodsList the copied row, its old position and its row number,
                    // after the removal above.
                    BillActivity.AddGoodsList(BillActivity, oldRow, e.Position, true, rowNum);
                    BillActivity.GoodsRow_UpdateCount();
                }
                catch (Exception ex)
                {
                    BillActivity.GoodsRow_UpdateCount();
                    Global_Variables.FunctionSet.MessgeError(BillActivity, ex, "", "", BillActivity.BillName + "", true);
                }
                BillActivity.IsChangeGoodsRowIng = false;
            }

            /// <summary>
            /// Shows a dialog that cannot be cancelled. Its second button runs DeleteGoodsRow and
            /// its first button does nothing. The count refresh and flag reset follow Show directly
            /// in this method, not inside DeleteGoodsRow.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void ConfirmDeleteGoodsRow(object sender, EventArgs args)
            {
                User_Dialog dialog = new User_Dialog(BillActivity, FentaRix.Resource.Style.MyDialog);
                dialog.SetTitle("");
                dialog.SetMessage("");
                dialog.SetButton2("", DeleteGoodsRow);
                dialog.SetButton1("", (o, a) => { });
                dialog.SetCancelable(false);
                dialog.Show();
                BillActivity.GoodsRow_UpdateCount();
                BillActivity.IsChangeGoodsRowIng = false;
            }

            /// <summary>
            /// Deletes the row at e.Position. It removes the temporary backup first, then the row
            /// in D_DataTable and the active adapter. It then lets User_Change react to the removed
            /// row and refreshes the goods summary text. Any exception after the backup step is
            /// reported through MessgeError.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void DeleteGoodsRow(object sender, EventArgs args)
            {
                try
                {
                    // Same backup choice as in ChangeGoodsRow. It must run before RemoveAt, while
                    // e.Position still points at the row being deleted.
                    if (BillActivity.M_Main_ID != "")
                    {
                        if (Global_Variables.CommonVariable.Temporary_Change_BackUp)
                        {
                            Global_Variables.FunctionSet.Temporary_Sqlite_Change_Delete(BillActivity,
                                BillActivity.D_TableName_CE,
                                Convert.ToInt32(BillActivity.D_DataTable.Rows[e.Position][
                                    Global_Variables.CommonVariable.PDA_RowNum]), "");
                        }
                    }
                    else if (Global_Variables.CommonVariable.Temporary_NewBill_BackUp)
                    {
                        Global_Variables.FunctionSet.Temporary_Sqlite_New_Delete(BillActivity,
                            BillActivity.D_TableName_CE,
                            Convert.ToInt32(BillActivity.D_DataTable.Rows[e.Position][
                                Global_Variables.CommonVariable.PDA_RowNum]), "");
                    }
                }
                catch
                {
                    // ignored
                }

                try
                {
                    // The snapshot is taken before removal so Del_GoodsRow_Last receives the
                    // deleted row's values.
                    DataRow deletedRow = BillActivity.D_DataTable.Copy().Rows[e.Position];
                    BillActivity.D_DataTable.Rows.RemoveAt(e.Position);
                    if (Global_Variables.Is_DataGridView)
                    {
                        ((DataGridView_MultiLine_ItemAdapter) BillActivity.GridView1.DataGrid_ListView.Adapter)
                            .ListItem.RemoveAt(e.Position);
                        ((DataGridView_MultiLine_ItemAdapter) BillActivity.GridView1.DataGrid_ListView.Adapter)
                            .NotifyDataSetChanged();
                    }
                    else
                    {
                        BillActivity.NewAdapter.GoodsList.RemoveAt(e.Position);
                        BillActivity.NewAdapter.NotifyDataSetChanged();
                    }
                    // The Del_GoodsRow_Last hook is skipped when no User_Change object is set.
                    if (BillActivity.User_Change != null)
                    {
                        BillActivity.User_Change.Del_GoodsRow_Last(BillActivity, BillActivity.BillName, deletedRow);
                    }
                    // Rebuilds the summary from the remaining row count and two GoodsSumValue
                    // results. The first sum is over the quantity column. The second is over the
                    // column whose name is stored in M_SqlRow.
                    BillActivity.GoodsNumTextView.Text = string.Concat(
                        BillActivity.D_DataTable.Rows.Count.ToString(), "",
                        BillActivity.GoodsSumValue(BillActivity.D_Qty_ColumnName, ""), "",
                        BillActivity.GoodsSumValue(BillActivity.M_SqlRow[""].ToString(), ""));
                }
                catch (Exception ex)
                {
                    Global_Variables.FunctionSet.MessgeError(BillActivity, ex, "", "", BillActivity.BillName + "", true);
                }
            }
        }

        /// <summary>
        /// Holds the views and sizes of one selectable text row, so its click and focus handlers
        /// can reach them after the row is built.
        /// </summary>
        private sealed class SelectTextRow
        {
            public EditText N_Edit;
            public CtrlMessage NewCtrl;
            public TableRow tableRow1;
            public Button N_btn_Enter;
            public Button N_btn_Select;
            public Button N_btn_del;
            public int w1;
            /// <summary>
            /// Button widths that are subtracted from the edit's width only when the enter and
            /// select buttons are shown.
            /// </summary>
            public int N_btn_Enter_Width;
            public int N_btn_Select_Width;
            public TextView N_Lab;
            /// <summary>
            /// Activity used to run SelectText_KeyUpEvent and to get the input service.
            /// </summary>
            public Bill_Activity BillActivity;
            [MethodImpl(MethodImplOptions.NoInlining)]
            public SelectTextRow() { }

            /// <summary>
            /// Clears the shown text and both ShowText and ReturnID, so the control no longer holds
            /// a selected value. Failures are ignored.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void ClearButton_Click(object sender, EventArgs e)
            {
                try
                {
                    N_Edit.Text = "";
                    NewCtrl.ShowText = "";
                    NewCtrl.ReturnID = "";
                }
                catch
                {
                    // ignored
                }
            }

            /// <summary>
            /// Runs the same path as a key-up in the edit, passing null for the key args.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void SelectButton_Click(object sender, EventArgs e)
            {
                BillActivity.SelectText_KeyUpEvent(N_Edit, null);
            }

            /// <summary>
            /// The Tag cast throws unless Tag holds a boxed int, and the catch then skips every
            /// layout change. With focus, the row is highlighted, and buttons appear only when the
            /// Ctrl_DataRow flag is false. Without focus, all three buttons are hidden and the edit
            /// is widened back.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void Edit_FocusChange(object tabsender, View.FocusChangeEventArgs e)
            {
                try
                {
                    _ = (int) N_Edit.Tag;
                    if (N_Edit.IsFocused)
                    {
                        tableRow1.SetBackgroundResource(Resource.Drawable.bg_edittext_focused);
                        if (!Convert.ToBoolean(NewCtrl.Ctrl_DataRow[""]))
                        {
                            if (NewCtrl.CtrlType.ToUpper() == "")
                            {
                                N_btn_Enter.Visibility = ViewStates.Visible;
                                N_btn_Select.Visibility = ViewStates.Visible;
                                N_btn_del.Visibility = ViewStates.Visible;
                                // Example: with a 1080 screen width, w1 200 and both button widths
                                // 100, the edit gets 1080 - 200 - 100 - 100 - 5 = 675.
                                N_Edit.LayoutParameters.Width = Global_Variables.CommonVariable.Android_ScreenWidth -
                                                                w1 - N_btn_Enter_Width - N_btn_Select_Width - 5;
                            }
                            else
                            {
                                N_btn_del.Visibility = ViewStates.Visible;
                                // When only the delete button shows, the edit keeps the full width
                                // of screen width minus w1.
                                N_Edit.LayoutParameters.Width = Global_Variables.CommonVariable.Android_ScreenWidth - w1;
                            }
                        }
                    }
                    else
                    {
                        tableRow1.SetBackgroundResource(Resource.Drawable.bg_edittext_normal);
                        N_btn_Enter.Visibility = ViewStates.Gone;
                        N_btn_Select.Visibility = ViewStates.Gone;
                        N_btn_del.Visibility = ViewStates.Gone;
                        N_Edit.LayoutParameters.Width = Global_Variables.CommonVariable.Android_ScreenWidth - w1;
                    }
                }
                catch
                {
                    // ignored
                }
            }

            /// <summary>
            /// Hides the soft keyboard for the label's window, then disposes the manager wrapper
            /// that was obtained here.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void Label_Click(object sender, EventArgs e)
            {
                InputMethodManager imm = (InputMethodManager) BillActivity.GetSystemService("input_method");
                imm.HideSoftInputFromWindow(N_Lab.WindowToken, HideSoftInputFlags.None);
                imm.Dispose();
            }
        }

        /// <summary>
        /// The caller stores the exception in e before queuing ShowError.
        /// </summary>
        private sealed class SendErrorReporter
        {
            public Exception e;
            public Bill_Activity BillActivity;
            [MethodImpl(MethodImplOptions.NoInlining)]
            public SendErrorReporter() { }
            /// <summary>
            /// Dismisses the progress dialog, ignoring failures such as a null dialog, then reports
            /// the exception under the send-error caption. A null BillName is passed as an empty
            /// string.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void ShowError()
            {
                try
                {
                    BillActivity.UShowDialog.Dismiss();
                }
                catch
                {
                    // ignored
                }
                Global_Variables.FunctionSet.MessgeError(BillActivity, e, "", "传送单据资料发生异常",
                    BillActivity.BillName == null ? "" : BillActivity.BillName, true);
            }
        }

        private sealed class SendSqlErrorReporter
        {
            public Exception ex;
            public Bill_Activity BillActivity;
            [MethodImpl(MethodImplOptions.NoInlining)]
            public SendSqlErrorReporter() { }
            /// <summary>
            /// When Error_RetSetSql accepts the message, it rebuilds the shared SqlConnection from
            /// its connection string and clears the message. It always dismisses the dialog and
            /// calls MessgeError afterwards. Each reconnect step is guarded on its own, so a failed
            /// Close or Dispose does not stop the reopen.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void ShowError()
            {
                string message = ex.Message;
                if (Global_Variables.FunctionSet.Error_RetSetSql(message))
                {
                    // The connection string is read before Close and Dispose, because SqlConn is
                    // set to null afterwards and could no longer supply it.
                    string connectionString = Global_Variables.DataBaseConnection.SqlConn.ConnectionString;
                    try
                    {
                        Global_Variables.DataBaseConnection.SqlConn.Close();
                    }
                    catch
                    {
                        // ignored
                    }
                    try
                    {
                        Global_Variables.DataBaseConnection.SqlConn.Dispose();
                        Global_Variables.DataBaseConnection.SqlConn = null;
                    }
                    catch
                    {
                        // ignored
                    }
                    try
                    {
                        // If Open fails, the new unopened connection stays in SqlConn and the
                        // failure is ignored.
                        Global_Variables.DataBaseConnection.SqlConn = new SqlConnection(connectionString);
                        Global_Variables.DataBaseConnection.SqlConn.Open();
                    }
                    catch
                    {
                        // ignored
                    }
                    // After a reconnect attempt, the error is reported with an empty message
                    // instead of the exception text.
                    message = "";
                }
                try
                {
                    BillActivity.UShowDialog.Dismiss();
                }
                catch
                {
                    // ignored
                }
                Global_Variables.FunctionSet.MessgeError(BillActivity, (Exception) null, message, "传送单据资料发生异常",
                    BillActivity.BillName == null ? "" : BillActivity.BillName, true);
            }
        }

        /// <summary>
        /// Reports save progress, using the table and activity from the shared SaveCompletion.
        /// </summary>
        private sealed class SaveProgressReporter
        {
            public int i;
            public SaveCompletion Completion;
            [MethodImpl(MethodImplOptions.NoInlining)]
            public SaveProgressReporter() { }
            /// <summary>
            /// Puts i and the row count of Completion.DTable into the dialog message. Failures,
            /// including a dismissed or null dialog, are ignored.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void ShowProgress()
            {
                try
                {
                    Completion.BillActivity.UShowDialog.SetMessage("" + i + "" + Completion.DTable.Rows.Count + "");
                }
                catch
                {
                    // ignored
                }
            }
        }

        /// <summary>
        /// Shared by the progress and error reporters, which reach the activity and table through
        /// it.
        /// </summary>
        private sealed class SaveCompletion
        {
            public DataTable DTable;
            public string NewNO;
            public Bill_Activity BillActivity;
            [MethodImpl(MethodImplOptions.NoInlining)]
            public SaveCompletion() { }
            /// <summary>
            /// Dismisses the dialog only when it is set, then calls SaveComplete with the activity,
            /// M_Main_ID as read at this moment, and NewNO.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void Complete()
            {
                try
                {
                    if (BillActivity.UShowDialog != null)
                    {
                        BillActivity.UShowDialog.Dismiss();
                    }
                }
                catch
                {
                    // ignored
                }

                BillActivity.SaveComplete(new object[] {BillActivity, BillActivity.M_Main_ID, NewNO});
            }
        }

        /// <summary>
        /// Reaches the activity through Completion rather than holding it directly.
        /// </summary>
        private sealed class SaveErrorReporter
        {
            public Exception ex;
            public SaveCompletion Completion;
            [MethodImpl(MethodImplOptions.NoInlining)]
            public SaveErrorReporter() { }
            /// <summary>
            /// Dismisses the dialog with failures ignored, then reports ex under the save-error
            /// caption. A null BillName becomes an empty string.
            /// </summary>
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void ShowError()
            {
                try
                {
                    Completion.BillActivity.UShowDialog.Dismiss();
                }
                catch
                {
                    // ignored
                }
                Global_Variables.FunctionSet.MessgeError(Completion.BillActivity, ex, "", "保存单据资料异常!",
                    Completion.BillActivity.BillName == null ? "" : Completion.BillActivity.BillName, true);
            }
        }

        /// <summary>
        /// Same report as SaveErrorReporter, but holding the activity directly.
        /// </summary>
        private sealed class SaveExceptionReporter
        {
            public Exception ex2;
            public Bill_Activity BillActivity;
            [MethodImpl(MethodImplOptions.NoInlining)]
            public SaveExceptionReporter() { }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void ShowError()
            {
                try
                {
                    BillActivity.UShowDialog.Dismiss();
                }
                catch
                {
                    // ignored
                }
                Global_Variables.FunctionSet.MessgeError(BillActivity, ex2, "", "保存单据资料异常!",
                    BillActivity.BillName == null ? "" : BillActivity.BillName, true);
            }
        }

        /// <summary>
        /// Both methods make the same Auto_UpdateBill call with the stored context and true.
        /// </summary>
        private sealed class AutoBillUpdater
        {
            public Context context;
            public Bill_Activity BillActivity;
            [MethodImpl(MethodImplOptions.NoInlining)]
            public AutoBillUpdater() { }
            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void UpdateBill1()
            {
                Auto_Bill_Class.Auto_UpdateBill(context, true);
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            internal void UpdateBill2()
            {
                Auto_Bill_Class.Auto_UpdateBill(context, true);
            }
        }

        private sealed partial class PrintConfirmClosure
        {
            public bool IsShowMessage;
            public string SeedID;
            public string NewOrder;
            public string PrintID;
            public AutoBillUpdater autoBillUpdater;
            public EventHandler akp;
            public EventHandler akq;
            public EventHandler akr;
            public EventHandler aks;
            public EventHandler akt;
            [MethodImpl(MethodImplOptions.NoInlining)]
            public PrintConfirmClosure() { }
        }
    }
}
