/*
 * Nested context classes of the check activity hold the state that dialog and button callbacks
 * need, linked to the owning activity directly or through a shared ComboContext.
 * CheckSaveContext.OnConfirmClick runs once a referenced bill has been fetched. It retypes listed
 * columns to string, passes the master and detail tables through three selection hooks and fills
 * the form. It then zeroes checked quantities while keeping the originals, binds the display,
 * optionally backs everything up to a temporary SQLite store, and runs the check handler's
 * after-select hooks. ListDialogContext filters combo items and maps a pick back to its full-list
 * index. TextInputContext, DatePickerContext and TimePickerContext write a value into the shared
 * control's ShowText and mirror it into an EditText.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Android.App;
using Android.Content;
using Android.Views.InputMethods;
using Android.Widget;

using FentaRix;

namespace MelriVia
{
    public partial class Bill_FZ_Check_Activity : Activity
    {
        #region 类定义
        #region 确认引用单据
        private sealed partial class CheckSaveContext
        {
            /// <summary>
            /// 确认引用单据后加载主表和明细
            /// </summary>
            internal void OnConfirmClick(object sender, EventArgs e)
            {
                // An empty ErrorStr means the fetch succeeded; any other text is shown as the
                // error message by the else branch, and nothing is loaded.
                if (_task.ErrorStr == "")
                {
                    try
                    {
                        // The column retyping happens before the selection hooks, so the hooks
                        // receive the already converted tables.
                        if (!string.IsNullOrWhiteSpace(Owner.M_GuidColumns) || !string.IsNullOrWhiteSpace(Owner.D_GuidColumns))
                        {
                            if (!string.IsNullOrWhiteSpace(Owner.M_GuidColumns))
                            {
                                Owner.M_DataTable = ConvertGuidColumnsToString(Owner.M_DataTable, Owner.M_GuidColumns);
                            }
                            if (!string.IsNullOrWhiteSpace(Owner.D_GuidColumns))
                            {
                                Owner.D_DataTable_Source = ConvertGuidColumnsToString(Owner.D_DataTable_Source, Owner.D_GuidColumns);
                            }
                        }
                        // The three hooks run in this order on the same fields passed by ref, so
                        // each one can replace tables or control lists that the next one sees.
                        // Only the third hook receives the size/color table, and only the second
                        // receives M_Main_ID.
                        XH_Bill.User_ChangeClass.Set_Select_M_Table(_task.context, Owner.IsCheck_IsPDA, Owner.BillName, ref Owner.M_DataTable, ref Owner.D_DataTable_Source, ref Owner.M_CtrlList, ref Owner.D_CtrlList, true);
                        XH_Bill.User_ChangeClass.Set_Select_D_Table(_task.context, Owner.IsCheck_IsPDA, Owner.BillName, ref Owner.M_DataTable, ref Owner.D_DataTable_Source, ref Owner.M_CtrlList, ref Owner.D_CtrlList, true, Owner.M_Main_ID);
                        XH_Bill.User_ChangeClass.Set_Select_D_Table_Detail(_task.context, Owner.IsCheck_IsPDA, Owner.BillName, ref Owner.M_DataTable, ref Owner.D_DataTable_Source, ref Owner.SizeColor_DataTable_Source, ref Owner.M_CtrlList, ref Owner.D_CtrlList, true);
                        // Rows[0] throws if the master table is empty; the outer catch then
                        // reports it through MessgeError.
                        Owner.FillControls(Owner.M_DataTable.Rows[0]);

                        // The index and source-quantity columns are added when absent so that the
                        // loop below can always write into them.
                        string indexColumn = StringTable.StringLookup.GetString(15942);
                        string sourceQtyColumn = StringTable.StringLookup.GetString(15074);
                        if (!Owner.D_DataTable_Source.Columns.Contains(indexColumn))
                        {
                            Owner.D_DataTable_Source.Columns.Add(indexColumn, typeof(int));
                        }
                        if (!Owner.D_DataTable_Source.Columns.Contains(sourceQtyColumn))
                        {
                            Owner.D_DataTable_Source.Columns.Add(sourceQtyColumn, typeof(double));
                        }
                        if (!Owner.D_DataTable_Source.Columns.Contains(Global_Variables.CommonVariable.PDA_RowNum))
                        {
                            Owner.D_DataTable_Source.Columns.Add(Global_Variables.CommonVariable.PDA_RowNum, typeof(int));
                        }
                        //保留原数量,验单数量清零
                        for (int i = 0; i < Owner.D_DataTable_Source.Rows.Count; i++)
                        {
                            DataRow row = Owner.D_DataTable_Source.Rows[i];
                            // The original quantity is copied before the quantity column is
                            // cleared; reversing the order would store 0 as the source quantity.
                            // Example: the row at position 3 with quantity 12 ends with source
                            // quantity 12, quantity 0, and both index and PDA_RowNum set to 3.
                            row[sourceQtyColumn] = row[Owner.D_Qty_ColumnName];
                            row[Owner.D_Qty_ColumnName] = 0;
                            row[indexColumn] = i;
                            row[Global_Variables.CommonVariable.PDA_RowNum] = i;
                        }
                        // Clone copies only the schema, so the working detail table and the size
                        // table start empty but carry every column, including the three added
                        // above.
                        Owner.D_DataTable = Owner.D_DataTable_Source.Clone();
                        Owner.SizeColor_Privilege.GoodsSize_Table = Owner.SizeColor_DataTable_Source.Clone();

                        // In grid mode, the empty working table and the full source table are
                        // bound to two grids. Otherwise the source adapter is rebuilt with one
                        // unchecked item per source row.
                        if (Global_Variables.Is_DataGridView)
                        {
                            Owner.GridView1.Set_SourceDataTable(Owner.D_DataTable, false, "", 0, 0, 0, "", "");
                            Owner.GridView1_Old.Set_SourceDataTable(Owner.D_DataTable_Source, false, "", 0, 0, 0, "", "");
                        }
                        else
                        {
                            // Both collections are cleared first so that a repeated load does not
                            // keep the rows of the previous one.
                            Owner.NewAdapter_Source.GoodsList.Clear();
                            Owner.GoodsListView_Source.Clear();
                            for (int i = 0; i < Owner.D_DataTable_Source.Rows.Count; i++)
                            {
                                GridViewType item = new GridViewType();
                                item.SourceRow = Owner.D_DataTable_Source.Rows[i];
                                item.CheckedValue = false;
                                Owner.NewAdapter_Source.AddItem(item);
                            }
                            // One notification after all items are added refreshes the list view a
                            // single time.
                            Owner.NewAdapter_Source.NotifyDataSetChanged();
                        }

                        //临时备份
                        try
                        {
                            // Any failure inside the backup is swallowed by the empty catch, so
                            // loading continues without a backup. Five statements built from the
                            // same looked-up head and the master, detail and size table names run
                            // first. The handler's delete hook follows, and only then are the new
                            // rows saved.
                            if (Global_Variables.CommonVariable.Temporary_Check_BackUp)
                            {
                                string sqlHead = StringTable.StringLookup.GetString(8914);
                                Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(_task.context, ConnectionType.Temporary, sqlHead + Owner.M_TableName_CE + StringTable.StringLookup.GetString(16194), false, 60, false, true);
                                Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(_task.context, ConnectionType.Temporary, sqlHead + Owner.D_TableName_CE + StringTable.StringLookup.GetString(17118), false, 60, false, true);
                                Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(_task.context, ConnectionType.Temporary, sqlHead + Owner.D_TableName_CE + StringTable.StringLookup.GetString(16270), false, 60, false, true);
                                Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(_task.context, ConnectionType.Temporary, sqlHead + Owner.SizeColor_Privilege.SizeTableName_CE + StringTable.StringLookup.GetString(17118), false, 60, false, true);
                                Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(_task.context, ConnectionType.Temporary, sqlHead + Owner.SizeColor_Privilege.SizeTableName_CE + StringTable.StringLookup.GetString(16270), false, 60, false, true);
                                if (Owner.checkHandler != null)
                                {
                                    Owner.checkHandler.Bill_TemporaryDel_Last(_task.context, Owner.BillName, false);
                                }
                                // These saves run after the quantity loop, so the stored detail
                                // rows hold the original quantities in the source column and zero
                                // in the checked column.
                                Global_Variables.FunctionSet.Temporary_Sqlite_Check_Save_M(_task.context, Owner.M_TableName_CE, Owner.M_DataTable.Rows[0], Owner.M_Main_ID);
                                Global_Variables.FunctionSet.Temporary_Sqlite_Check_ALLSave(_task.context, Owner.SizeColor_Privilege.SizeTableName_CE, Owner.SizeColor_DataTable_Source, StringTable.StringLookup.GetString(17158));
                                Global_Variables.FunctionSet.Temporary_Sqlite_Check_ALLSave(_task.context, Owner.D_TableName_CE, Owner.D_DataTable_Source, StringTable.StringLookup.GetString(17158));
                            }
                        }
                        catch
                        {
                        }

                        // Each handler failure is rewrapped with a looked-up prefix and rethrown
                        // to the outer catch. A failure in the after-select hook therefore skips
                        // the edit-state hook that follows.
                        if (Owner.checkHandler != null)
                        {
                            try
                            {
                                Owner.checkHandler.Chnage_Bill_SelecAfter(_task.context, Owner.BillName, ref Owner.M_CtrlList, ref Owner.D_CtrlList, Owner.M_DataTable.Rows[0], false);
                            }
                            catch (Exception ex)
                            {
                                throw new Exception(StringTable.StringLookup.GetString(17042) + ex.Message, ex);
                            }
                        }
                        if (Owner.checkHandler != null)
                        {
                            try
                            {
                                Owner.checkHandler.Chnage_Bill_CtrlIsEdit(_task.context, Owner.BillName, ref Owner.M_CtrlList, Owner.M_DataTable.Rows[0]);
                            }
                            catch (Exception ex)
                            {
                                throw new Exception(StringTable.StringLookup.GetString(18992) + ex.Message, ex);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors from every step above end here; a null BillName is passed as an
                        // empty string.
                        Global_Variables.FunctionSet.MessgeError(_task.context, ex, "", StringTable.StringLookup.GetString(12892), Owner.BillName ?? "", true);
                    }
                }
                else
                {
                    Global_Variables.FunctionSet.MessgeError(_task.context, null, _task.ErrorStr, StringTable.StringLookup.GetString(12990), Owner.BillName ?? "", true);
                }
            }

            /// <summary>
            /// 将指定列的类型改为字符串,无变化时返回原表
            /// </summary>
            private static DataTable ConvertGuidColumnsToString(DataTable table, string guidColumns)
            {
                // The column list is split on a looked-up separator; names that the table does not
                // contain are skipped.
                string[] columnNames = guidColumns.Split(new string[] { StringTable.StringLookup.GetString(1274) }, StringSplitOptions.None);
                // DataColumn.DataType cannot be changed once a column holds data, so the types are
                // changed on an empty clone and the rows are copied in afterwards.
                DataTable newTable = table.Clone();
                bool changed = false;
                foreach (string columnName in columnNames)
                {
                    if (newTable.Columns.Contains(columnName))
                    {
                        DataColumn column = newTable.Columns[columnName];
                        // Type names are compared case-insensitively with a looked-up name; only
                        // matching columns become string columns.
                        if (column.DataType.Name.ToUpper() == StringTable.StringLookup.GetString(2502).ToUpper())
                        {
                            changed = true;
                            column.DataType = typeof(string);
                        }
                    }
                }
                // When no column needed changing, the caller gets the same table instance back and
                // no copy is made.
                if (!changed)
                {
                    return table;
                }
                foreach (DataRow row in table.Rows)
                {
                    // Values are copied by position into the new schema. The copied rows are new
                    // rows in the Added state, so the original row states are not carried over.
                    newTable.Rows.Add(row.ItemArray);
                }
                return newTable;
            }
        }
        #endregion

        #region 下拉列表对话框
        /// <summary>
        /// Holds the pieces of the drop-down dialog. FilterComboItems rebuilds the list from the
        /// typed text, and OnComboItemClick reports the choice to the activity and closes the
        /// dialog.
        /// </summary>
        private sealed class ListDialogContext
        {
            public EditText Dialog_Text;
            public ListView Dialog_ListView;
            public User_Dialog ShowList;
            public ComboContext ComboHolder;

            /// <summary>
            /// 按输入内容过滤下拉项
            /// </summary>
            internal void FilterComboItems(object sender, EventArgs e)
            {
                try
                {
                    // The soft keyboard is hidden before filtering so that the filtered list is
                    // not covered.
                    InputMethodManager imm = (InputMethodManager)ComboHolder.Owner.GetSystemService(StringTable.StringLookup.GetString(4752));
                    imm.HideSoftInputFromWindow(Dialog_Text.WindowToken, HideSoftInputFlags.None);
                    imm.Dispose();

                    // An empty trimmed filter shows every item. Otherwise the match is a
                    // case-sensitive substring test, so "ab" matches "xaby" but not "AB".
                    string filter = Dialog_Text.Text.Trim();
                    List<string> texts = new List<string>();
                    for (int i = 0; i < ComboHolder._Ctrl.ComBox_Items.Length; i++)
                    {
                        string itemText = ComboHolder._Ctrl.ComBox_Items[i].ToString();
                        if (filter != "")
                        {
                            if (itemText.Contains(filter))
                            {
                                texts.Add(itemText);
                            }
                        }
                        else
                        {
                            texts.Add(itemText);
                        }
                    }
                    List<ComBoxItemData> items = new List<ComBoxItemData>();
                    foreach (string text in texts)
                    {
                        ComBoxItemData item = new ComBoxItemData();
                        item.ItemText = text;
                        // TagString carries the same text as ItemText.
                        item.TagString = text;
                        items.Add(item);
                    }
                    ComboxItemAdapter adapter = new ComboxItemAdapter(ComboHolder.Owner, items);
                    // The adapter's default text size is raised by the global system offset.
                    adapter.Text_Size = adapter.Text_Size + Global_Variables.CommonVariable.System_TextSize;
                    Dialog_ListView.Adapter = adapter;
                    // When nothing matches, the adapter is removed and a short toast is shown. Any
                    // exception during filtering is ignored.
                    if (texts.Count == 0)
                    {
                        Dialog_ListView.Adapter = null;
                        Toast.MakeText(ComboHolder.Owner, StringTable.StringLookup.GetString(19068), ToastLength.Short).Show();
                    }
                }
                catch
                {
                }
            }

            /// <summary>
            /// 选中下拉项
            /// </summary>
            internal void OnComboItemClick(object sender, AdapterView.ItemClickEventArgs e)
            {
                try
                {
                    // The clicked position refers to the filtered list, so it is mapped back to
                    // the full ComBox_Items array by text. The first equal entry wins; if none
                    // matches, the index stays 0.
                    int position = 0;
                    ComBoxItemData selected = ((ComboxItemAdapter)Dialog_ListView.Adapter)[e.Position];
                    for (int i = 0; i < ComboHolder._Ctrl.ComBox_Items.Length; i++)
                    {
                        if (ComboHolder._Ctrl.ComBox_Items[i].ToString() == selected.ItemText)
                        {
                            position = i;
                            break;
                        }
                    }
                    // The owner's ComBox_ItemSelected receives the full-list index in place of the
                    // filtered position.
                    AdapterView.ItemClickEventArgs args = new AdapterView.ItemClickEventArgs(e.Parent, e.View, position, e.Id);
                    ComboHolder.Owner.ComBox_ItemSelected(sender, args);
                }
                catch (Exception ex)
                {
                    Global_Variables.FunctionSet.MessgeError(ComboHolder.Owner, ex, "", StringTable.StringLookup.GetString(19088), ComboHolder.Owner.BillName, true);
                }
                // Dismiss sits outside the try, so the dialog closes even after an error is shown.
                ShowList.Dismiss();
            }
        }

        /// <summary>
        /// Shared by the list and text-input contexts to reach the edited control's message and the
        /// owning activity.
        /// </summary>
        private sealed class ComboContext
        {
            public Struct_Class.CtrlMessage _Ctrl;
            public Bill_FZ_Check_Activity Owner;
        }
        #endregion

        #region 日期时间录入
        /// <summary>
        /// Button handlers that set the control's ShowText to empty, today's date or the current
        /// time, then mirror it into EditText1.
        /// </summary>
        private sealed class TextInputContext
        {
            public EditText EditText1;
            public ComboContext Holder;

            /// <summary>
            /// 清空
            /// </summary>
            internal void ClearTextValue(object sender, EventArgs e)
            {
                Holder._Ctrl.ShowText = "";
                // The box is written only when its text differs, so an unchanged value is not
                // reassigned.
                if (EditText1.Text != Holder._Ctrl.ShowText)
                {
                    EditText1.Text = Holder._Ctrl.ShowText;
                }
            }

            /// <summary>
            /// 今天
            /// </summary>
            internal void SetTodayText(object sender, EventArgs e)
            {
                // Today's date is formatted with a looked-up format string.
                Holder._Ctrl.ShowText = DateTime.Today.ToString(StringTable.StringLookup.GetString(5924));
                if (EditText1.Text != Holder._Ctrl.ShowText)
                {
                    EditText1.Text = Holder._Ctrl.ShowText;
                }
            }

            /// <summary>
            /// 当前时间
            /// </summary>
            internal void SetCurrentTimeText(object sender, EventArgs e)
            {
                string zero = StringTable.StringLookup.GetString(1652);
                // Hour and minute are zero-padded by hand. At 9:05 this gives the looked-up pad
                // string plus "9", the separator, and the pad plus "5".
                Holder._Ctrl.ShowText = (DateTime.Now.Hour < 10 ? zero + DateTime.Now.Hour.ToString() : DateTime.Now.Hour.ToString())
                    + StringTable.StringLookup.GetString(2950)
                    + (DateTime.Now.Minute < 10 ? zero + DateTime.Now.Minute.ToString() : DateTime.Now.Minute.ToString());
                if (EditText1.Text != Holder._Ctrl.ShowText)
                {
                    EditText1.Text = Holder._Ctrl.ShowText;
                }
            }
        }

        private sealed class DatePickerContext
        {
            public DatePicker NewDataPicker;
            public TextInputContext Holder;

            internal void OnDateChanged(object sender, EventArgs e)
            {
                Struct_Class.CtrlMessage ctrl = Holder.Holder._Ctrl;
                // When the control's row field matches a looked-up value, the picked date is
                // followed by the current time of day. Otherwise only the picked date is kept.
                if (ctrl.Ctrl_DataRow[StringTable.StringLookup.GetString(5800)].ToString().ToUpper() == StringTable.StringLookup.GetString(5828).ToUpper())
                {
                    ctrl.ShowText = NewDataPicker.DateTime.ToString(StringTable.StringLookup.GetString(5924))
                        + StringTable.StringLookup.GetString(2514)
                        + DateTime.Now.ToString(StringTable.StringLookup.GetString(5904));
                }
                else
                {
                    ctrl.ShowText = NewDataPicker.DateTime.ToString(StringTable.StringLookup.GetString(5924));
                }
                if (Holder.EditText1.Text != ctrl.ShowText)
                {
                    Holder.EditText1.Text = ctrl.ShowText;
                }
            }
        }

        private sealed class TimePickerContext
        {
            public TimePicker NewTimePicker;
            public TextInputContext Holder;

            internal void OnTimeChanged(object sender, EventArgs e)
            {
                string zero = StringTable.StringLookup.GetString(1652);
                string hour = NewTimePicker.CurrentHour.ToString();
                string minute = NewTimePicker.CurrentMinute.ToString();
                // The same manual padding is used here. For example, hour 7 and minute 30 give the
                // pad plus "7", the separator, then "30".
                Holder.Holder._Ctrl.ShowText = (Convert.ToInt32(NewTimePicker.CurrentHour) < 10 ? zero + hour : hour)
                    + StringTable.StringLookup.GetString(2950)
                    + (Convert.ToInt32(NewTimePicker.CurrentMinute) < 10 ? zero + minute : minute);
                if (Holder.EditText1.Text != Holder.Holder._Ctrl.ShowText)
                {
                    Holder.EditText1.Text = Holder.Holder._Ctrl.ShowText;
                }
            }
        }
        #endregion

        private sealed partial class ActivityContext
        {
            /// <summary>
            /// Pairs an Android context with the activity instance it belongs to.
            /// </summary>
            public Context context;
            public Bill_FZ_Check_Activity Activity;
        }
        #endregion
    }
}
