/*
 * Loads one bill for the bill-and-serial-number screen and provides the pop-up editors that its
 * header controls open. LoadBill runs a background task that fills M_DataTable, D_DataTable and,
 * for serial-number bills, SN_Privilege.SN_Table, either from local SQLite tables or from SQL
 * Server. When the task finishes, it reshapes those tables, passes them to the User_ChangeClass
 * setters, fills the header controls and the detail grid or list, and runs the optional backup and
 * billHandler hooks. ComBox_Lister and EditText_Lister each look up a control's CtrlMessage by
 * Nutxt in M_CtrlList and D_CtrlList, and show a dialog only when its Ctrl_Type matches. Picks are
 * written back through ComBox_ItemSelected, or straight into the EditText and
 * CtrlMessage.ShowText.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Android.Graphics.Drawables;
using Application = Android.App.Application;
using System.Linq;
using System.Data.SqlClient;

using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using FentaRix;
using XH_Bill;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Activity : Activity
    {
        //加载单据
        private void LoadBill()
        {
            // The background handler only runs queries and assigns the shared tables. Every change
            // to the views is made in the post-execute handler, which reads those tables
            // afterwards.
            Generic_Int_Task _task = new Generic_Int_Task(this, true, false, "");
            _task.Event_RunInBackground += delegate (object e, EventArgs i)
            {
                // Local (PDA) mode reads the master and detail rows straight from the SQLite
                // account-book tables. Rows are selected by M_Main_ID, which SetSqliteValue
                // formats for the id column's type.
                if (IsCheck_IsPDA)
                {
                    //获取主表信息
                    M_DataTable = FunctionSet.Sqlite_ExecuteFill(_task.context, ConnectionType.SqliteAccountBook, "select * from " + M_TableName_CE + " where " + M_ID_ColumnName + "=" + 
                                  FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType));
                        //获取明细表信息
                    D_DataTable = FunctionSet.Sqlite_ExecuteFill(_task.context, ConnectionType.SqliteAccountBook, "select * from " + D_TableName_CE + " where " + D_M_ID_ColumnName + "=" + 
                                  FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType));                   
                }
                else
                {
                    //获取单据的selectsql，如果没获取到，用M_SqlRow
                    string sqlmian = "";
                    // Remote mode asks Bill_Select_SqlStr for the master select. If it returns
                    // null or an empty string, the SelectSql stored in M_SqlRow is used instead,
                    // so custom SQL is used only when one is actually produced.
                    string sql = User_ChangeClass.Bill_Select_SqlStr(_task.context, false, BillName, "", M_SqlRow["SelectSql"].ToString().Trim(), "", true, null, ref sqlmian, true);
                    if (sql == null)
                        sql = "";
                    if (sql == "")
                        sql = M_SqlRow["SelectSql"].ToString().Trim();

                    string D_sql = null;
                    // The detail SQL follows the same rule: Bill_Select_SqlStr_D receives the bill
                    // id, and a null or empty result falls back to D_SqlRow's SelectSql.
                    D_sql = XH_Bill.User_ChangeClass.Bill_Select_SqlStr_D(_task.context, false, BillName, "", D_SqlRow["SelectSql"].ToString().Trim(), M_Main_ID);
                    if (D_sql == null)
                        D_sql = "";
                    if(D_sql == "")
                        D_sql = D_SqlRow["SelectSql"].ToString().Trim();

                    //获取主表信息
                    M_DataTable = FunctionSet.SqlServer_ExecuteFill(_task.context, null, 
                                    "Select * From (" + sql + ")  Tempp Where " + M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType), 
                                    true, "", 60, false);

                    // Each select is wrapped as a derived table named Tempp and filtered on an id
                    // column, so only this bill's rows come back whatever the inner query returns.
                    // The master query filters on M_ID_ColumnName and the detail query on
                    // D_M_ID_ColumnName.
                    D_DataTable = FunctionSet.SqlServer_ExecuteFill(_task.context, null,
                                    "Select * From (" + D_sql + ")  Tempp Where " + D_M_ID_ColumnName + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType),
                                    true, "", 60, false);
                }

                //处理单据序列号(选择单据类型(1序列号类型))
                if (SN_Privilege.SN_Type == 1)
                {
                    // For serial-number type 1, the local serial table is emptied first. Any
                    // previous SN_Table is disposed before it is replaced.
                    FunctionSet.Sqlite_ExecuteNonQuery(_task.context, ConnectionType.SqliteAccountBook, "delete from " + SN_Privilege.SN_TableName_CE, false, 60, false);

                    if (SN_Privilege.SN_Table != null)
                        SN_Privilege.SN_Table.Dispose();
                    if (IsCheck_IsPDA)
                    {
                        // In local mode the serial rows are read back from that same SQLite table,
                        // filtered by MID_Column.
                        SN_Privilege.SN_Table = FunctionSet.Sqlite_ExecuteFill(_task.context, ConnectionType.SqliteAccountBook, "select * from " + SN_Privilege.SN_TableName_CE + 
                                    " where " + SN_Privilege.MID_Column + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType));
                    }
                    else
                    {
                        //单据序列号类型，远程状态下刷新数据
                        string sn_sql = null;
                        // Remote mode builds the serial select with Bill_Select_SqlStr_D_D from
                        // SN_SelectSql and the bill id. It falls back to SN_SelectSql unchanged
                        // when the result is null or empty, then filters it like the master and
                        // detail queries.
                        sn_sql = XH_Bill.User_ChangeClass.Bill_Select_SqlStr_D_D(_task.context, false, BillName, "", SN_Privilege.SN_SelectSql, M_Main_ID);//不用传代替下标的参数，传单据id       
                        if (sn_sql == null)
                            sn_sql = "";
                        if (sn_sql == "")   //没改变sql和参数，不要代替什么的
                            sn_sql = SN_Privilege.SN_SelectSql;

                        // After loading, the serial table gets an int PDA_RowNum column if the
                        // query did not supply one, matching the column later added to the detail
                        // table.
                        SN_Privilege.SN_Table = FunctionSet.SqlServer_ExecuteFill(_task.context, null, "Select * From (" + sn_sql + ")  Tempp Where " + SN_Privilege.MID_Column + "=" + FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType),
                            true, "", 60, false);
                    }

                    //如果不存在就新增加一列临时序号列
                    if (!(SN_Privilege.SN_Table.Columns.Contains(CommonVariable.PDA_RowNum)))
                        SN_Privilege.SN_Table.Columns.Add(CommonVariable.PDA_RowNum, typeof(int));
                }               
            };
            _task.Event_PostExecute_Event += (object e, EventArgs args) =>
                {
                    // An empty ErrorStr means the background step succeeded. Any other value is
                    // reported by the else branch at the end, and nothing on screen changes.
                    if (_task.ErrorStr == "")
                    {
                        // Every failure below lands in the catch at the end and is shown with the
                        // bill name, and the remaining steps are skipped. This includes the
                        // exceptions rethrown from the billHandler hooks.
                        try
                        {
                            #region "guid类型列转为字符串型" 解决其他类型不支持的问题
                            // M_GuidColumns and D_GuidColumns hold column names separated by
                            // "-.-". Listed columns whose type is Guid are turned into string
                            // columns.
                            if (!string.IsNullOrWhiteSpace(M_GuidColumns) || !string.IsNullOrWhiteSpace(D_GuidColumns))
                            {
                                if (!string.IsNullOrWhiteSpace(M_GuidColumns))
                                {
                                    string[] _array = M_GuidColumns.Split(new string[] { "-.-" }, StringSplitOptions.None);
                                    // A column's DataType cannot be changed once its table holds
                                    // data. So the structure is cloned empty, retyped there, and
                                    // the rows are copied in through ItemArray. Names missing from
                                    // the table and columns of other types are ignored, and if
                                    // nothing changed the original table is kept. Example:
                                    // "RowGuid-.-Extra" retypes RowGuid if it is a Guid and skips
                                    // Extra if it is absent.
                                    DataTable M_DataTable_New = M_DataTable.Clone();
                                    bool _change = false;
                                    foreach (string _str in _array)
                                    {
                                        if (M_DataTable_New.Columns.Contains(_str))
                                        {
                                            DataColumn _dc = M_DataTable_New.Columns[_str];
                                            if (_dc.DataType.Name.ToUpper() == "guid".ToUpper())
                                            {
                                                _change = true;
                                                _dc.DataType = typeof(string);
                                            }
                                        }

                                    }
                                    if (_change)
                                    {
                                        foreach (DataRow dr in M_DataTable.Rows)
                                        {
                                            M_DataTable_New.Rows.Add(dr.ItemArray);
                                        }
                                        M_DataTable = M_DataTable_New;
                                    }
                                }
                                if (!string.IsNullOrWhiteSpace(D_GuidColumns))
                                {
                                    string[] _array = D_GuidColumns.Split(new string[] { "-.-" }, StringSplitOptions.None);
                                    // The detail table goes through the same clone, retype and
                                    // copy steps, using its own list of column names.
                                    DataTable D_DataTable_New = D_DataTable.Clone();
                                    bool _change = false;
                                    foreach (string _str in _array)
                                    {
                                        if (D_DataTable_New.Columns.Contains(_str))
                                        {
                                            DataColumn _dc = D_DataTable_New.Columns[_str];
                                            if (_dc.DataType.Name.ToUpper() == "guid".ToUpper())
                                            {
                                                _change = true;
                                                _dc.DataType = typeof(string);
                                            }
                                        }
                                    }
                                    if (_change)
                                    {
                                        foreach (DataRow dr in D_DataTable.Rows)
                                        {
                                            D_DataTable_New.Rows.Add(dr.ItemArray);
                                        }
                                        D_DataTable = D_DataTable_New;
                                    }
                                }
                            }
                            #endregion

                            #region  明细表新增加一个自用的列
                            // PDA_RowNum is an int column that holds each detail row's position.
                            // It is added only when absent, so a table that already has it does
                            // not get it twice.
                            if (!(D_DataTable.Columns.Contains(CommonVariable.PDA_RowNum)))
                                D_DataTable.Columns.Add(CommonVariable.PDA_RowNum, typeof(int));
                            #endregion

                            //设置主表数据
                            User_ChangeClass.Set_Select_M_Table(_task.context, IsCheck_IsPDA, BillName, ref M_DataTable, ref D_DataTable, ref M_CtrlList, ref D_CtrlList, false);
                            //设置明细表数据
                            User_ChangeClass.Set_Select_D_Table(_task.context, IsCheck_IsPDA, BillName, ref M_DataTable, ref D_DataTable, ref M_CtrlList, ref D_CtrlList, false, M_Main_ID);

                            //显示主表数据
                            LoadRowIntoControls(M_DataTable.Rows[0]);

                            //通过DataGridView，显示明细表
                            if (FentaRix.Global_Variables.Is_DataGridView)
                            {
                                //设备序号
                                for (int i = 0; i < D_DataTable.Rows.Count; i++)
                                {
                                    // Both display modes write positions 0 to Count-1 into
                                    // PDA_RowNum; with three rows these become 0, 1 and 2. This
                                    // happens after the two User_ChangeClass setters and after
                                    // LoadRowIntoControls reads M_DataTable.Rows[0]. If the master
                                    // query returned no row, that read throws into the outer
                                    // catch.
                                    D_DataTable.Rows[i][CommonVariable.PDA_RowNum] = i;
                                }
                                // Grid mode hands the whole numbered detail table to GridView1 in
                                // one call.
                                GridView1.Set_SourceDataTable(D_DataTable, false, "", 0, 0, 0, "", "");

                            }                          

                            //列表模式下添加
                            else
                            {
                                // List mode first empties the adapter's list and GoodsListView, so
                                // rows from an earlier load do not remain. It then wraps each
                                // numbered detail row in an unchecked GridViewType, and tells the
                                // adapter to redraw once, after all rows are added.
                                NewAdapter.GoodsList.Clear();
                                GoodsListView.Clear();
                                //设备序号
                                for (int i = 0; i < D_DataTable.Rows.Count; i++)
                                {
                                    D_DataTable.Rows[i][CommonVariable.PDA_RowNum] = i;
                                    GridViewType _GridViewType = new GridViewType();
                                    _GridViewType.SourceRow = D_DataTable.Rows[i];
                                    _GridViewType.CheckedValue = false;
                                    NewAdapter.AddItem(_GridViewType);
                                }
                                NewAdapter.NotifyDataSetChanged();
                            }
                            // D_DataTable_old is a separate copy taken after numbering and before
                            // Set_Select_D_Table_Detail, so later edits to D_DataTable do not
                            // reach it.
                            D_DataTable_old = D_DataTable.Copy();
                            // Set_Select_D_Table_Detail also receives SN_Privilege.SN_Table by
                            // reference, so it can replace the serial table as well as the master
                            // and detail tables.
                            XH_Bill.User_ChangeClass.Set_Select_D_Table_Detail(_task.context, IsCheck_IsPDA, BillName, ref M_DataTable, ref D_DataTable, ref SN_Privilege.SN_Table, ref M_CtrlList, ref D_CtrlList, false);
                            // The summary joins the detail row count, "件", the GoodsSumValue
                            // result for the quantity column, "件", and the result for the column
                            // named in M_SqlRow["SN_Number"]. With 3 rows, the text starts with
                            // "3件".
                            GoodsNumTextView.Text = D_DataTable.Rows.Count + "件" + GoodsSumValue(D_Qty_ColumnName, "宝贝数量") + "件" + GoodsSumValue(M_SqlRow["SN_Number"].ToString(), "单据序列号");


                            #region"单据载入后，运行的功能"
                            //临时存储功能，那么整个过程已经成功处理数据
                            try
                            {
                                // When Temporary_Change_BackUp is on, the loaded detail replaces
                                // any temporary copy. The SQLite detail table and its _bak table
                                // are emptied, billHandler clears its last temporary record if it
                                // exists, and Temporary_Sqlite_Change_ALLSave stores D_DataTable
                                // for this bill id. Any error in this block is swallowed, so the
                                // load still completes.
                                if (CommonVariable.Temporary_Change_BackUp)
                                {
                                    //先处理
                                    FunctionSet.Sqlite_ExecuteNonQuery(_task.context, ConnectionType.SqliteAccountBook, "delete from " + D_TableName_CE, false, 60, false);
                                    FunctionSet.Sqlite_ExecuteNonQuery(_task.context, ConnectionType.SqliteAccountBook, "delete from " + D_TableName_CE + "_bak", false, 60, false);
                                    if(billHandler != null)
                                    billHandler.Bill_TemporaryDel_Last(_task.context, BillName, false);
                                    FunctionSet.Temporary_Sqlite_Change_ALLSave(_task.context, D_TableName_CE, D_DataTable,M_Main_ID,IsCheck_IsPDA);

                                    //单据序列号类型，保存数据(它是新增，直接存储，它没有临时上次存储，每次呈现的都是最新的)
                                    if (SN_Privilege != null)
                                        if (SN_Privilege.SN_Type != 0)
                                        {
                                            // For any nonzero SN_Type, the serial data is
                                            // rewritten whole: the SQLite table is emptied, then
                                            // every SN_Table row is saved again.
                                            FunctionSet.Sqlite_ExecuteNonQuery(_task.context, ConnectionType.SqliteAccountBook, "delete from " + SN_Privilege.SN_TableName_CE, false, 60, false);
                                            FunctionSet.Temporary_Sqlite_New_SaveALL(_task.context, SN_Privilege.SN_TableName_CE, ref SN_Privilege.SN_Table);
                                        }

                                }
                            }
                            catch { }

                            //完成单据加载后的处理方式
                            if (billHandler != null)
                            {
                                // Both hooks receive the first master row. A failure is rethrown
                                // with the hook name prefixed and the original kept as the inner
                                // exception. So an error in Chnage_Bill_SelecAfter also stops
                                // Chnage_Bill_CtrlIsEdit from running.
                                try
                                {
                                    billHandler.Chnage_Bill_SelecAfter(_task.context, BillName, ref M_CtrlList, ref D_CtrlList, M_DataTable.Rows[0]);
                                }
                                catch (Exception Error)
                                {
                                    throw new Exception("Chnage_Bill_SelecAfter处理发生错误：" + Error.Message, Error);
                                }
                            }
                            if (billHandler != null)
                            {
                                try
                                {
                                    // Chnage_Bill_CtrlIsEdit receives only the master control
                                    // list, not the detail one, and its errors are wrapped the
                                    // same way.
                                    billHandler.Chnage_Bill_CtrlIsEdit(_task.context, BillName, ref M_CtrlList, M_DataTable.Rows[0]);
                                }
                                catch (Exception Error)
                                {
                                    throw new Exception("Chnage_Bill_CtrlIsEdit明细一载发生错误：" + Error.Message, Error);
                                }
                            }

                            #endregion
                        }
                        catch (Exception _Error)
                        {
                            // BillName ?? "" keeps a null bill name out of the error message.
                            FunctionSet.MessgeError(_task.context, _Error, "", "单据载入发生错误：", BillName ?? "", true);
                        }
                    }
                    else
                    {
                        // Errors from the background queries arrive as text in ErrorStr, not as an
                        // exception. They are therefore passed as the message argument, with a
                        // null exception.
                        FunctionSet.MessgeError(_task.context, null, _task.ErrorStr, "单据读取发生错误：", BillName ?? "", true);
                    }

                };
            // Execute is called only after both handlers are attached, so the task has them when
            // it runs.
            _task.Execute();

        }

        //---------------------------控件处理---------------------------//
        //以下针对的是单一的控件
        #region "单一控件处理"
        //下列框
        void ComBox_Lister(Context context, string _TableName, string Nutxt, Button ComBox, Scanner_ComboxSelected Comboxselect)
        {
            CtrlMessage _Ctrl = null;

            // Only a control with a non-empty Tag is looked up, by Nutxt, in both the master and
            // detail control lists. The method returns without showing anything if the entry is
            // missing or its type is not the converted "ComBox" name (compared ignoring case).
            if (ComBox.Tag.ToString() != "")
            {
                _Ctrl = FunctionSet.GetStruct_CtrlMessage(ref M_CtrlList, ref D_CtrlList, Nutxt);
            }
            if (_Ctrl == null || _Ctrl.Ctrl_Type.ToUpper() != FunctionSet.SqliteChangeString("ComBox").ToUpper())
                return;

            // The dialog is built fresh on each call, with the combo list layout and no title bar.
            // Its list starts empty and is filled only when the OK button is pressed.
            User_Dialog ShowList = new User_Dialog(context, Resource.Style.MyDialogStyle);
            ShowList.RequestWindowFeature((int)WindowFeatures.NoTitle);
            ShowList.SetContentView(Resource.Layout.activity_combox_list);
            TextView Dialog_Title = ShowList.FindViewById<TextView>(Resource.Id.textView1);
            EditText Dialog_Text = ShowList.FindViewById<EditText>(Resource.Id.editText1);

            Button Dialog_OkButton = ShowList.FindViewById<Button>(Resource.Id.button1);
            Button Dialog_CancelButton = ShowList.FindViewById<Button>(Resource.Id.button2);
            ListView Dialog_ListView = ShowList.FindViewById<ListView>(Resource.Id.listView1);

            //显示关联物料
            if (_Ctrl.ComBox_ItemKind == 1)
                Dialog_Title.Text += "(" + _Ctrl.ShowText.Replace("--", "") + ")";
            else
            {
                // For item kind 1, the title gets ShowText with "--" removed, in brackets.
                // Otherwise, each item containing "--" plus ShowText adds the item with that part
                // removed. With ShowText "Red", item "A01--Red" adds "(A01)", and several matching
                // items add several brackets.
                foreach (var v in _Ctrl.ComBox_Items)
                {
                    if (v.ToString().Contains("--" + _Ctrl.ShowText))
                        Dialog_Title.Text += "(" + v.ToString().Replace("--" + _Ctrl.ShowText, "").Replace("--" + _Ctrl.ShowText + "--", "") + ")";
                }
            }

            // The search box starts empty, with text size 20.
            Dialog_Text.Text = "";

            Dialog_Text.TextSize = 20;

            //添加事件
            //确定按钮按输入内容筛选列表
            Dialog_OkButton.Click += (object ss, EventArgs ee) =>
            {
                try
                {
                    // The soft keyboard is closed first, then the InputMethodManager wrapper is
                    // disposed.
                    InputMethodManager imm = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                    imm.HideSoftInputFromWindow(Dialog_Text.WindowToken, 0);
                    imm.Dispose();

                    // Filtering is a case-sensitive substring match of the trimmed input against
                    // each item's text, and blank input lists every item. Example: input "01"
                    // keeps "A01--Red" and drops "B02--Blue".
                    List<string> ItemList = new List<string>();
                    for (int i = 0; i <= _Ctrl.ComBox_Items.Length - 1; i++)
                    {
                        if (Dialog_Text.Text.Trim() != "")
                        {
                            if (_Ctrl.ComBox_Items[i].ToString().Contains(Dialog_Text.Text.Trim()))
                                ItemList.Add(_Ctrl.ComBox_Items[i].ToString());
                        }
                        else
                            ItemList.Add(_Ctrl.ComBox_Items[i].ToString());
                    }
                    // Each listed item uses the same string as both its display text and its tag.
                    List<ComBoxItemData> viewItems = new List<ComBoxItemData>();
                    for (int i = 0; i < ItemList.Count; i++)
                    {
                        ComBoxItemData _ComBoxItemData = new ComBoxItemData();
                        _ComBoxItemData.ItemText = ItemList[i].ToString();
                        _ComBoxItemData.TagString = ItemList[i].ToString();
                        viewItems.Add(_ComBoxItemData);
                    }


                    // Text_Size is raised by the global System_TextSize, on top of the adapter's
                    // own value.
                    var itemAdapter = new ComboxItemAdapter(this, viewItems);
                    //设置列表字体大小
                    itemAdapter.Text_Size += Global_Variables.CommonVariable.System_TextSize;


                    Dialog_ListView.Adapter = itemAdapter;

                    // With no match the adapter is removed, so the list empties, and a short toast
                    // says so. Any exception in this handler is swallowed.
                    if (ItemList.Count == 0)
                    {
                        Dialog_ListView.Adapter = null;
                        Toast.MakeText(this, "没有匹配的数据!", ToastLength.Short).Show();
                    }
                }
                catch { }

            };

            Dialog_ListView.ItemClick += (object ss, AdapterView.ItemClickEventArgs ee) =>
            {
                try
                {
                    //遍历当前的索引值索引
                    int i_index = 0;
                    // The clicked position indexes the filtered adapter, not ComBox_Items. So the
                    // item's text is searched for in the full array, and its first exact match
                    // becomes the position passed on; if nothing matches, position 0 is used.
                    // Example: if the filter shows only array items 4 and 7, clicking the second
                    // row passes 7.
                    ComBoxItemData _ComBoxItemData = ((ComboxItemAdapter)Dialog_ListView.Adapter)[ee.Position];
                    for (int i = 0; i <= _Ctrl.ComBox_Items.Length - 1; i++)
                    {
                        if (_Ctrl.ComBox_Items[i].ToString() == _ComBoxItemData.ItemText)
                        {
                            i_index = i;
                            break;
                        }
                    }

                    // A new ItemClickEventArgs keeps the original parent, view and id but carries
                    // the remapped position. ComBox_ItemSelected therefore gets an index into the
                    // full item array.
                    AdapterView.ItemClickEventArgs NewItemClick = new AdapterView.ItemClickEventArgs(ee.Parent, ee.View, i_index, ee.Id);
                    ComBox_ItemSelected(ss, NewItemClick);

                }
                catch (Exception _Error)
                {
                    FunctionSet.MessgeError(this, _Error, "", "下拉选择发生错误：", BillName, true);
                }
                // The dialog closes after every click, even after an error has been reported.
                ShowList.Dismiss();
            };
            ShowList.Show();
        }

        //文本框
        void EditText_Lister(Context context, string _TableName, string Nutxt, EditText EditText1)
        {
            CtrlMessage _Ctrl = null;

            // This uses the same lookup as the combo box, but the control type must match the
            // converted "Input" name.
            if (EditText1.Tag.ToString() != "")
            {
                _Ctrl = FunctionSet.GetStruct_CtrlMessage(ref M_CtrlList, ref D_CtrlList, Nutxt);
            }
            if (_Ctrl == null || _Ctrl.Ctrl_Type.ToUpper() != FunctionSet.SqliteChangeString("Input").ToUpper())
                return;


            Dialog Edittex1ShowList = new Dialog(context, Resource.Style.MyDialogStyle);
            Edittex1ShowList.RequestWindowFeature((int)WindowFeatures.NoTitle);
            Edittex1ShowList.SetContentView(Resource.Layout.activity_edittext_list);

            //提示文本控件
            TextView Dialog_Title = Edittex1ShowList.FindViewById<TextView>(Resource.Id.textView1);
            Button Dialog_OkButton = Edittex1ShowList.FindViewById<Button>(Resource.Id.button1);
            Button Dialog_CancelButton = Edittex1ShowList.FindViewById<Button>(Resource.Id.button2);
            Button Dialog_AddButton = Edittex1ShowList.FindViewById<Button>(Resource.Id.button3);

            TextView Dialog_Text = Edittex1ShowList.FindViewById<TextView>(Resource.Id.editText1);
            LinearLayout _LinearLayout = Edittex1ShowList.FindViewById<LinearLayout>(Resource.Id.NewLineayout);

            //控件布局
            ContextThemeWrapper ctw = new ContextThemeWrapper(context, Resource.Style.MyHButtonStyle);
            // The dialog is built on a context wrapped with MyHButtonStyle and uses the
            // CtrlMessage's own Edittext1 view as its content. Its buttons and pickers are
            // therefore found through _Ctrl.Edittext1, not through the dialog.
            Dialog Edittex1Dialog = new Dialog(ctw, Resource.Style.MyDialogStyle);
            //加载对话框界面
            Edittex1Dialog.SetContentView(_Ctrl.Edittext1);
            //设置对话框位置
            Android.Views.Window win = Edittex1Dialog.Window;
            // Zero padding, bottom gravity and MatchParent width turn the dialog into a full-width
            // panel along the bottom of the screen.
            win.DecorView.SetPadding(0, 0, 0, 0);
            WindowManagerLayoutParams lp = win.Attributes;
            lp.Gravity = GravityFlags.Bottom;
            lp.Width = WindowManagerLayoutParams.MatchParent;
            win.Attributes = lp;

            //清空事件
            ImageButton ClearText1 = _Ctrl.Edittext1.FindViewById<ImageButton>(Resource.Id.DialogEdittext1_Clear);
            // Each handler writes its value into _Ctrl.ShowText first, then into EditText1 only
            // when the text differs. An unchanged value is not set again, so the EditText's
            // text-change listeners do not fire.
            ClearText1.Click += delegate
            {
                _Ctrl.ShowText = "";
                if (EditText1.Text != _Ctrl.ShowText)
                {
                    EditText1.Text = _Ctrl.ShowText; //显示文本框                                   
                }
            };

            //今日日期
            ImageView NewTodayDate = _Ctrl.Edittext1.FindViewById<ImageView>(Resource.Id.DialogEdittext1_TodayDate);
            NewTodayDate.Click += delegate
            {
                // Today's date is written as yyyy-MM-dd, with no time part.
                _Ctrl.ShowText = DateTime.Today.ToString("yyyy-MM-dd");
                if (EditText1.Text != _Ctrl.ShowText)
                {
                    EditText1.Text = _Ctrl.ShowText; //显示文本框                                   
                }
            };
            //当前时间
            ImageView NewTodayTime = _Ctrl.Edittext1.FindViewById<ImageView>(Resource.Id.DialogEdittext1_TodayTime);
            NewTodayTime.Click += delegate
            {
                // Hour and minute are zero-padded to two digits by hand; at 9:05 the text becomes
                // "09:05".
                _Ctrl.ShowText = (DateTime.Now.Hour < 10 ? "0" + DateTime.Now.Hour.ToString() : DateTime.Now.Hour.ToString()) + ":" + (DateTime.Now.Minute < 10 ? "0" + DateTime.Now.Minute.ToString() : DateTime.Now.Minute.ToString());
                if (EditText1.Text != _Ctrl.ShowText)
                {
                    EditText1.Text = _Ctrl.ShowText; //显示文本框                                   
                }
            };
            

            //建立日期控件
            DatePicker NewDataPicker = _Ctrl.Edittext1.FindViewById<DatePicker>(Resource.Id.DialogEdittext1_DatePicker);

            NewDataPicker.Click += delegate
            {
                // The picker's output depends on the control's DataType column. "datetime", in any
                // letter case, gets the picked date plus the current clock time as HH:mm:ss; any
                // other type gets only the picked date.
                if (_Ctrl.Ctrl_DataRow["DataType"].ToString().ToUpper() == "datetime".ToUpper())
                {
                    _Ctrl.ShowText = NewDataPicker.DateTime.ToString("yyyy-MM-dd") + " " + DateTime.Now.ToString("HH:mm:ss");
                    if (EditText1.Text != _Ctrl.ShowText)
                    {
                        EditText1.Text = _Ctrl.ShowText; //显示文本框
                    }
                }
                else
                {
                    _Ctrl.ShowText = NewDataPicker.DateTime.ToString("yyyy-MM-dd");
                    if (EditText1.Text != _Ctrl.ShowText)
                    {
                        EditText1.Text = _Ctrl.ShowText; //显示文本框                                    
                    }
                }
            };


            //建立时间控件
            TimePicker NewTimePicker = _Ctrl.Edittext1.FindViewById<TimePicker>(Resource.Id.DialogEdittext1_TimePicker);
            NewTimePicker.Click += delegate
            {
                // The time picker pads hour and minute the same way as the current-time button.
                // This gives HH:mm with no seconds, even for a datetime field.
                _Ctrl.ShowText = (Convert.ToInt32(NewTimePicker.CurrentHour) < 10 ? "0" + NewTimePicker.CurrentHour.ToString() : NewTimePicker.CurrentHour.ToString()) + ":" + (Convert.ToInt32(NewTimePicker.CurrentMinute) < 10 ? "0" + NewTimePicker.CurrentMinute.ToString() : NewTimePicker.CurrentMinute.ToString());
                if (EditText1.Text != _Ctrl.ShowText)
                {
                    EditText1.Text = _Ctrl.ShowText; //显示文本框
                }
            };
            // Showing the dialog is the last step. No handler here closes it, and each click
            // writes its value at once, with no confirm step.
            Edittex1Dialog.Show();

        }
        #endregion
    }
}
