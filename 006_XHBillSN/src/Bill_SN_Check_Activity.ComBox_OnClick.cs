/*
 * Handles a tap on a form EditText of the bill screen by opening a picker: a list dialog for
 * list-type controls, or a date or time picker for date-type controls. The control's Tag selects
 * its descriptor, from M_CtrlList when non-negative and from D_CtrlList otherwise. That descriptor
 * carries the configuration row, the cached list table ComBoxDataTable and the display strings
 * ComBox_Items. For master list controls, the list table is loaded through
 * User_ChangeClass.Bill_Select_Before_Judge and ExecuteFill when the cache is null or empty.
 * Choosing an item writes its text back and passes the matching row to the SetFatherMessage and
 * SetMessage entries. The shared System_IsDialogState flag gates every dialog.
 */
using System;
using Environment = System.Environment;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Views.InputMethods;
using Android.Views.Animations;
using Android.Text;
using Android.Text.Style;


using System.Data;

using FentaRix;
using XH_Bill;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Check_Activity : Activity
    {

        //✔选中ComBox控件时 Click事件
        public void ComBox_OnClick(object sender, EventArgs e)
        {
            // Reset first, so that if reading the tag throws, SelectedRowIndex stays -1 and the
            // outer catch reports the error.
            SelectedRowIndex = -1;
            try
            {

                Struct_Class.CtrlMessage Ctrl;
                // The handler is only valid for EditText senders; any other sender makes this cast
                // throw, and the outer catch reports it.
                EditText myetText1 = (EditText)sender;

                //✔获取键盘管理器
                int SendID_SN = Convert.ToInt16(myetText1.Tag);
                // Publishing the raw tag before any branching lets other members of the activity
                // see which control was tapped, even when this call returns early.
                SelectedRowIndex = SendID_SN;
                // The soft keyboard is hidden because every path below shows a dialog instead of
                // typing. The manager wrapper is disposed right after use, so it must not be
                // touched later in the method.
                InputMethodManager imm = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(myetText1.WindowToken, 0);
                imm.Dispose();

                // The tag's sign tells which list owns the control: zero or positive indexes
                // M_CtrlList directly, negative values are decoded into a D_CtrlList index in the
                // else branch.
                if (SendID_SN >= 0)
                {
                    // Ctrl is a value fetched from the master list; the data loading below runs
                    // only for this branch, so detail controls rely on whatever table and items
                    // they already hold.
                    Ctrl = M_CtrlList[SendID_SN];
                    // Read-only master controls stop here before any data loading or configuration
                    // check runs.
                    if (Ctrl.IsReadOnly) { return; }
                    if (Ctrl.CtrlType.ToUpper() == ECtrlType.ComBox.ToUpper())
                    {
                        //✔调试模式
                        if (Global_Variables.IsDebugState)
                        {
                            // Debug mode only: the configuration row is checked for a usable list
                            // setup before any query is built, and each failed check throws with a
                            // message naming the column and its SETNAME value.
                            try
                            {
                                string FactoryTable = Ctrl.Ctrl_DataRow["SETNAME"].ToString();
                                string ColumnDebugName = Ctrl.Ctrl_DataRow["COLUMNTYPE"].ToString();
                                string ColumnName = Ctrl.Ctrl_DataRow["COLUMNNAME"].ToString();
                                // Columns of type FMNUM, FTQTY, FAMOUNT and FBILLNO are exempt
                                // from the DEFAULT_VALUE requirement; every other list column must
                                // have a non-blank DEFAULT_VALUE, which is later passed to the
                                // query builder.
                                if ((Ctrl.ColumnType != ESystemCtrlColumnType.FMNUM) && (Ctrl.ColumnType != ESystemCtrlColumnType.FTQTY) && (Ctrl.ColumnType != ESystemCtrlColumnType.FAMOUNT) && (Ctrl.ColumnType != ESystemCtrlColumnType.FBILLNO))
                                {
                                    if (string.IsNullOrWhiteSpace(Ctrl.Ctrl_DataRow["DEFAULT_VALUE"].ToString()))
                                    {
                                        string Temp_Str = "列类型：" + ColumnDebugName + "(控件设置字符:" + ColumnName + ")为列表选择框时，必须设置缺省值字段！";
                                        Temp_Str += Environment.NewLine + "工厂表别名：" + FactoryTable + "(控件设置字符:" + ColumnName + ")";
                                        Temp_Str += Environment.NewLine + "该错误超出列表选择框能解决的范围，请通知程序员解决！";
                                        throw new System.Exception(Temp_Str);
                                    }
                                }

                                if (string.IsNullOrWhiteSpace(FactoryTable))
                                {
                                    string Temp_Str = "列类型：" + ColumnDebugName + "(控件设置字符:" + ColumnName + ")为列表选择框时，必须配置列表工厂表！";
                                    Temp_Str += Environment.NewLine + "工厂表别名：" + FactoryTable + "(控件设置字符:" + ColumnName + ")";
                                    Temp_Str += Environment.NewLine + "该错误超出列表选择框能解决的范围，请通知程序员解决！";
                                    throw new System.Exception(Temp_Str);
                                }
                                // SETNAME must split into exactly two comma-separated names,
                                // because index 0 and index 1 are read later. For example, "A,B"
                                // gives 2 parts and passes; "A" gives 1 part and "A,B,C" gives 3
                                // parts, and both throw.
                                if (FactoryTable.Split(',').Length != 2)
                                {
                                    string Temp_Str = "列类型：" + ColumnDebugName + "(控件设置字符:" + ColumnName + ")为列表选择框时，";
                                    Temp_Str += Environment.NewLine + "工厂表配置错误，格式必须为：子控件名称 或者 主控件名称,子控件名称!";
                                    Temp_Str += Environment.NewLine + "工厂表别名：" + FactoryTable + "(控件设置字符:" + ColumnName + ")";
                                    Temp_Str += Environment.NewLine + "一般情况下列类型为子控件：【物料编码】,而工厂表列为【物料编码,颜色编码】格式！";
                                    Temp_Str += Environment.NewLine + "该错误超出列表选择框能解决的范围，请通知程序员解决！";
                                    throw new System.Exception(Temp_Str);
                                }
                            }
                            catch (Exception Ex)
                            {
                                // The inner catch shows the error, then rethrows it wrapped, so
                                // the outer catch at the end of the method reports it a second
                                // time and the dialog is not opened.
                                Global_Variables.FunctionSet.MessgeError(this, Ex, Ex.Message, e.GetType().ToString(), BillName + " 配置错误", true);
                                throw new System.Exception(Ex.Message, Ex);
                            }
                        }


                        //判断当前列是否有ComBox列表数据，如果没有ComBox数据从数据库获取

                        bool IsGetData = true;

                        // The table acts as a cache: a query runs only when it is null or has no
                        // rows, so a non-empty table from an earlier tap is reused unchanged.
                        if (Ctrl.ComBoxDataTable != null)
                        {
                            if (Ctrl.ComBoxDataTable.Rows.Count > 0) { IsGetData = false; }
                        }

                        //是获取新的数据
                        if (IsGetData)
                        {

                            //✔从本地系统表获取下拉列表数据
                            if ((Ctrl.ColumnType == ESystemCtrlColumnType.FMID) || (Ctrl.ColumnType == ESystemCtrlColumnType.FSTOREID) || (Ctrl.ColumnType == ESystemCtrlColumnType.FDeptID) || (Ctrl.ColumnType == ESystemCtrlColumnType.FEmpID))
                            {
                                // The SQL text comes from Bill_Select_Before_Judge, which receives
                                // both control lists and Ctrl by reference along with
                                // DEFAULT_VALUE and SelectRow. Ctrl may therefore be replaced or
                                // changed before the query runs.
                                string Temp_Sql = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref  M_CtrlList, ref D_CtrlList, ref Ctrl, Ctrl.Ctrl_DataRow["DEFAULT_VALUE"].ToString(), true, SelectRow);

                                // For these four column types, when Store_Jurisdiction has
                                // entries, the loaded rows are narrowed to those whose second
                                // SETNAME column holds one of the listed values. An empty list
                                // means no narrowing.
                                if (Global_Variables.CommonVariable.Store_Jurisdiction.Count > 0)
                                {

                                    Ctrl.ComBoxDataTable = Global_Variables.FunctionSet.ExecuteFill(this, Temp_Sql, null, true);

                                    //生成过滤字符串
                                    string FilterRowString = "";

                                    // Builds a quoted, comma-separated list. For example, entries
                                    // A01 and B02 give "'A01','B02'", and the filter becomes
                                    // "[name] in ('A01','B02')", where name is the second SETNAME
                                    // part.
                                    for (int i = 0; i < Global_Variables.CommonVariable.Store_Jurisdiction.Count; i++)
                                    {
                                        if (i == 0)
                                        {
                                            FilterRowString = "'" + Global_Variables.CommonVariable.Store_Jurisdiction[i] + "'";
                                        }
                                        else
                                        {
                                            FilterRowString += "," + "'" + Global_Variables.CommonVariable.Store_Jurisdiction[i] + "'";
                                        }
                                    }

                                    //根据字符过滤器过滤数据
                                    Ctrl.ComBoxDataTable.DefaultView.RowFilter = "[" + Ctrl.Ctrl_DataRow["SETNAME"].ToString().Split(',')[1] + "]" + " in (" + FilterRowString + ")";
                                    // ToTable copies only the rows that pass the filter into a new
                                    // table that replaces the cached one. Later row counts and the
                                    // items array therefore see only permitted rows.
                                    Ctrl.ComBoxDataTable = Ctrl.ComBoxDataTable.DefaultView.ToTable();
                                }
                                else
                                {
                                    Ctrl.ComBoxDataTable = Global_Variables.FunctionSet.ExecuteFill(this, Temp_Sql, null, true);
                                }

                                //工厂表错误调试逻辑
                                if (Global_Variables.IsDebugState)
                                {
                                    try
                                    {
                                        string FactoryTable = Ctrl.Ctrl_DataRow["SETNAME"].ToString();
                                        string ColumnDebugName = Ctrl.Ctrl_DataRow["COLUMNTYPE"].ToString();
                                        string ColumnName = Ctrl.Ctrl_DataRow["COLUMNNAME"].ToString();
                                        // Debug mode only: both SETNAME parts must be real column
                                        // names in the loaded table, because part 1 is read for
                                        // every row and used in every later filter.
                                        if (!Ctrl.ComBoxDataTable.Columns.Contains(FactoryTable.Split(',')[0]))
                                        {
                                            string Temp_Str = "列类型：" + ColumnDebugName + "(控件设置字符:" + ColumnName + ")为列表选择框时，";
                                            Temp_Str += Environment.NewLine + "工厂表配置错误，格式必须为：子控件名称 或者 主控件名称,子控件名称!";
                                            Temp_Str += Environment.NewLine + "工厂表别名：" + FactoryTable + "(控件设置字符:" + ColumnName + ")";
                                            Temp_Str += Environment.NewLine + "必须在工厂表中存在【" + FactoryTable.Split(',')[0] + "】列";
                                            Temp_Str += Environment.NewLine + "该错误超出列表选择框能解决的范围，请通知程序员解决！";
                                            throw new System.Exception(Temp_Str);
                                        }
                                        if (!Ctrl.ComBoxDataTable.Columns.Contains(FactoryTable.Split(',')[1]))
                                        {
                                            string Temp_Str = "列类型：" + ColumnDebugName + "(控件设置字符:" + ColumnName + ")为列表选择框时，";
                                            Temp_Str += Environment.NewLine + "工厂表配置错误，格式必须为：子控件名称 或者 主控件名称,子控件名称!";
                                            Temp_Str += Environment.NewLine + "工厂表别名：" + FactoryTable + "(控件设置字符:" + ColumnName + ")";
                                            Temp_Str += Environment.NewLine + "必须在工厂表中存在【" + FactoryTable.Split(',')[1] + "】列";
                                            Temp_Str += Environment.NewLine + "该错误超出列表选择框能解决的范围，请通知程序员解决！";
                                            throw new System.Exception(Temp_Str);
                                        }
                                    }
                                    catch (Exception Ex)
                                    {
                                        Global_Variables.FunctionSet.MessgeError(this, Ex, Ex.Message, e.GetType().ToString(), BillName + " 配置错误", true);
                                        throw new System.Exception(Ex.Message, Ex);
                                    }
                                }

                                // The items array holds one entry per row plus one trailing empty
                                // string. For example, 3 rows give a 4-slot array with rows in
                                // slots 0 to 2 and "" in slot 3. Zero rows give a single "" slot.
                                Ctrl.ComBox_Items = new string[1];
                                if (Ctrl.ComBoxDataTable.Rows.Count > 0)
                                {
                                    Ctrl.ComBox_Items = new string[Ctrl.ComBoxDataTable.Rows.Count + 1];
                                }
                                for (int i = 0; i < Ctrl.ComBoxDataTable.Rows.Count; i++)
                                {
                                    Ctrl.ComBox_Items[i] = Ctrl.ComBoxDataTable.Rows[i][Ctrl.Ctrl_DataRow["SETNAME"].ToString().Split(',')[1]].ToString();
                                }
                                // The index equals the row count, so this always writes the last
                                // slot: for 0 rows it is slot 0 of the 1-slot array.
                                Ctrl.ComBox_Items[Ctrl.ComBoxDataTable.Rows.Count] = "";
                            }
                            //✔从工厂表中获取下拉列表数据
                            else
                            {
                                // All other column types take the same path without the
                                // jurisdiction filter. The table holds whatever the built SQL
                                // returns, and the items array is rebuilt the same way.
                                string Temp_Sql = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref  M_CtrlList, ref D_CtrlList, ref Ctrl, Ctrl.Ctrl_DataRow["DEFAULT_VALUE"].ToString(), true, SelectRow);

                                Ctrl.ComBoxDataTable = Global_Variables.FunctionSet.ExecuteFill(this, Temp_Sql, null, true);

                                //工厂表错误调试逻辑
                                if (Global_Variables.IsDebugState)
                                {
                                    try
                                    {
                                        string FactoryTable = Ctrl.Ctrl_DataRow["SETNAME"].ToString();
                                        string ColumnDebugName = Ctrl.Ctrl_DataRow["COLUMNTYPE"].ToString();
                                        string ColumnName = Ctrl.Ctrl_DataRow["COLUMNNAME"].ToString();
                                        if (!Ctrl.ComBoxDataTable.Columns.Contains(FactoryTable.Split(',')[0]))
                                        {
                                            string Temp_Str = "列类型：" + ColumnDebugName + "(控件设置字符:" + ColumnName + ")为列表选择框时，";
                                            Temp_Str += Environment.NewLine + "工厂表配置错误，格式必须为：子控件名称 或者 主控件名称,子控件名称!";
                                            Temp_Str += Environment.NewLine + "工厂表别名：" + FactoryTable + "(控件设置字符:" + ColumnName + ")";
                                            Temp_Str += Environment.NewLine + "必须在工厂表中存在【" + FactoryTable.Split(',')[0] + "】列";
                                            Temp_Str += Environment.NewLine + "该错误超出列表选择框能解决的范围，请通知程序员解决！";
                                            throw new System.Exception(Temp_Str);
                                        }
                                        if (!Ctrl.ComBoxDataTable.Columns.Contains(FactoryTable.Split(',')[1]))
                                        {
                                            string Temp_Str = "列类型：" + ColumnDebugName + "(控件设置字符:" + ColumnName + ")为列表选择框时，";
                                            Temp_Str += Environment.NewLine + "工厂表配置错误，格式必须为：子控件名称 或者 主控件名称,子控件名称!";
                                            Temp_Str += Environment.NewLine + "工厂表别名：" + FactoryTable + "(控件设置字符:" + ColumnName + ")";
                                            Temp_Str += Environment.NewLine + "必须在工厂表中存在【" + FactoryTable.Split(',')[1] + "】列";
                                            Temp_Str += Environment.NewLine + "该错误超出列表选择框能解决的范围，请通知程序员解决！";
                                            throw new System.Exception(Temp_Str);
                                        }
                                    }
                                    catch (Exception Ex)
                                    {
                                        Global_Variables.FunctionSet.MessgeError(this, Ex, Ex.Message, e.GetType().ToString(), BillName + " 配置错误", true);
                                        throw new System.Exception(Ex.Message, Ex);
                                    }
                                }

                                Ctrl.ComBox_Items = new string[1];
                                if (Ctrl.ComBoxDataTable.Rows.Count > 0)
                                {
                                    Ctrl.ComBox_Items = new string[Ctrl.ComBoxDataTable.Rows.Count + 1];
                                }
                                for (int i = 0; i < Ctrl.ComBoxDataTable.Rows.Count; i++)
                                {
                                    Ctrl.ComBox_Items[i] = Ctrl.ComBoxDataTable.Rows[i][Ctrl.Ctrl_DataRow["SETNAME"].ToString().Split(',')[1]].ToString();
                                }
                                Ctrl.ComBox_Items[Ctrl.ComBoxDataTable.Rows.Count] = "";
                            }
                        }

                        //如果没有记录
                        if (Ctrl.ComBoxDataTable.Rows.Count == 0)
                        {
                            // An empty table, whether freshly loaded or filtered down to nothing,
                            // ends the tap with a message. The must-input marker is stripped from
                            // the column caption, and no dialog opens.
                            Global_Variables.FunctionSet.MessgeError(this, null, "列表选择框【" + Ctrl.Ctrl_DataRow["COLUMNNAME"].ToString().Trim().Replace(ECtrlDisplayState.MustInput, "") + "】必须有记录可选择，请及时通知相关人员！");
                            return;
                        }


                        //✔初始化列表
                        if (Ctrl.ComBox_Items == null)
                        {
                            // This covers a cached, non-empty table whose items array was never
                            // built. The same one-per-row-plus-blank layout is produced.
                            Ctrl.ComBox_Items = new string[1];
                            if (Ctrl.ComBoxDataTable.Rows.Count > 0)
                            {
                                Ctrl.ComBox_Items = new string[Ctrl.ComBoxDataTable.Rows.Count + 1];
                            }
                            for (int i = 0; i < Ctrl.ComBoxDataTable.Rows.Count; i++)
                            {
                                Ctrl.ComBox_Items[i] = Ctrl.ComBoxDataTable.Rows[i][Ctrl.Ctrl_DataRow["SETNAME"].ToString().Split(',')[1]].ToString();
                            }
                            Ctrl.ComBox_Items[Ctrl.ComBoxDataTable.Rows.Count] = "";
                        }
                    }
                }
                else
                {
                    // Detail tags are negative and offset by 100. For example, a tag of -105 gives
                    // Math.Abs(-105) - 100 = 5, so D_CtrlList[5] is used. SendID_SN now holds this
                    // decoded index, which the sibling search below relies on.
                    SendID_SN = Math.Abs(SendID_SN) - 100;
                    Ctrl = D_CtrlList[SendID_SN];
                }

                // This second read-only check is what protects detail controls, because the master
                // branch already returned for read-only master controls.
                if (Ctrl.IsReadOnly) { return; }

                //✔下拉选择列表
                if (Ctrl.CtrlType.ToUpper() == ECtrlType.ComBox.ToUpper())
                {

                    // The shared flag works as a toggle. If it is already set, this tap only
                    // clears it and returns without a dialog; otherwise it is set and the dialog
                    // opens. Nothing in this method clears it after a dialog closes.
                    if (Global_Variables.CommonVariable.System_IsDialogState)
                    {
                        Global_Variables.CommonVariable.System_IsDialogState = false;
                        return;
                    }
                    Global_Variables.CommonVariable.System_IsDialogState = true;

                    LinearLayout myStyle = new LinearLayout(this);
                    // The layout is inflated with myStyle supplying layout parameters but not
                    // attached to it, so the view can be handed to the dialog as its message view.
                    View MyDialog_View = LayoutInflater.Inflate(Resource.Layout.Dialog_NameSelect, myStyle, false);
                    Button ClickButton = MyDialog_View.FindViewById<Button>(Resource.Id.Dialog_NameSelect_Btn);
                    EditText Dialog_Text = MyDialog_View.FindViewById<EditText>(Resource.Id.Dialog_NameSelect_Text);
                    ListView Dialog_ListView = MyDialog_View.FindViewById<ListView>(Resource.Id.Dialog_NameSelect_ListView);
                    TextView Dialog_Faltxt = MyDialog_View.FindViewById<TextView>(Resource.Id.textView4);

                    ((View)Dialog_Faltxt.Parent).SetBackgroundResource(Resource.Drawable.Layout_ALL);
                    ((View)Dialog_Faltxt.Parent).LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(40);

                    myStyle.SetBackgroundColor(Android.Graphics.Color.White);
                    ClickButton.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                    ClickButton.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(120);
                    Dialog_Text.SetBackgroundResource(Resource.Drawable.EditText_CSS);
                    Dialog_Text.SetTextColor(Global_Variables.CommonVariable.EditTextColor);
                    Dialog_Faltxt.SetTextColor(Global_Variables.CommonVariable.LabTextColor);


                    // Each text size is converted from pixels back to the unit TextSize_PX_TO_DB
                    // returns, then raised by the global System_TextSize offset. The user's font
                    // setting is added on top of the layout's own size.
                    Dialog_Text.TextSize = Global_Variables.FunctionSet.TextSize_PX_TO_DB(Dialog_Text.TextSize) + Global_Variables.CommonVariable.System_TextSize; ;
                    ClickButton.TextSize = Global_Variables.FunctionSet.TextSize_PX_TO_DB(ClickButton.TextSize) + Global_Variables.CommonVariable.System_TextSize; ;
                    Dialog_Faltxt.TextSize = Global_Variables.FunctionSet.TextSize_PX_TO_DB(Dialog_Faltxt.TextSize) + Global_Variables.CommonVariable.System_TextSize; ;


                    // The title strips both display markers from the column caption, so the user
                    // sees the bare column name.
                    User_Dialog ShowDialog = new User_Dialog(this, Resource.Style.MyDialog);
                    ShowDialog.SetTitle("名称选择框 - " + Ctrl.Ctrl_DataRow["COLUMNNAME"].ToString().Trim().Replace(ECtrlDisplayState.MustInput, "").Replace(ECtrlDisplayState.IsInput, "") + " - 如果是新建，必须先输入内容，才能选择内容!不允许有空格字符等关键字！");
                    ShowDialog.SetMessageView(MyDialog_View);

                    // Cancel needs no work of its own; the dialog's own button handling dismisses
                    // it.
                    ShowDialog.SetButton1("取消", delegate(object sender1, EventArgs e1)
                    {
                        return;
                    });

                    ShowDialog.Show();


                    // The button's size and margins are set after Show, overriding the width and
                    // text size applied above.
                    ClickButton.TextSize = 12;
                    ((ViewGroup.MarginLayoutParams)ClickButton.LayoutParameters).SetMargins(5, 5, 5, 8);
                    // The dialog's button rebuilds the adapter from every entry of ComBox_Items;
                    // the text typed into Dialog_Text is not read here. Any exception is
                    // swallowed, leaving the current list in place.
                    ClickButton.Click += delegate
                    {

                        try
                        {
                            List<string> TempStr = new List<string>();
                            for (int i = 0; i < Ctrl.ComBox_Items.Length; i++)
                            {
                                TempStr.Add(Ctrl.ComBox_Items[i].ToString());
                            }

                            List<ComBoxItemData> items = new List<ComBoxItemData>();
                            for (int i = 0; i < TempStr.Count; i++)
                            {
                                ComBoxItemData TempData = new ComBoxItemData();
                                TempData.ItemText = TempStr[i].ToString();
                                TempData.TagString = TempStr[i].ToString();

                                items.Add(TempData);
                            }
                            ComboxItemAdapter mAdapter = new ComboxItemAdapter(this, items);
                            mAdapter.Text_Size = mAdapter.Text_Size + Global_Variables.CommonVariable.System_TextSize;
                            Dialog_ListView.Adapter = mAdapter;
                        }
                        catch { }


                    };

                    //列表初始显示全部记录
                    try
                    {
                        // The list first shows every item, including the trailing blank entry.
                        // Item text and tag are the same string, so a selection carries the
                        // displayed value.
                        List<string> ListStr = new List<string>();
                        for (int i = 0; i < Ctrl.ComBox_Items.Length; i++)
                        {
                            ListStr.Add(Ctrl.ComBox_Items[i].ToString());
                        }

                        List<ComBoxItemData> ListItems = new List<ComBoxItemData>();
                        for (int i = 0; i < ListStr.Count; i++)
                        {
                            ComBoxItemData ItemData = new ComBoxItemData();
                            ItemData.ItemText = ListStr[i].ToString();
                            ItemData.TagString = ListStr[i].ToString();

                            ListItems.Add(ItemData);
                        }
                        ComboxItemAdapter ListAdapter = new ComboxItemAdapter(this, ListItems);
                        ListAdapter.Text_Size = ListAdapter.Text_Size + Global_Variables.CommonVariable.System_TextSize;
                        Dialog_ListView.Adapter = ListAdapter;
                    }
                    catch { }

                    // A tap on a list row writes the value to the dialog's text box and then to
                    // the control that opened the dialog. It then narrows the list table to the
                    // matching rows and feeds them to the linked handlers before closing.
                    Dialog_ListView.ItemClick += delegate(object sender1, AdapterView.ItemClickEventArgs e1)
                    {
                        ListView lw = sender1 as ListView;
                        ComboxItemAdapter Item = lw.Adapter as ComboxItemAdapter;

                        ComBoxItemData myStr = Item.GetItem(e1.Position);//对应的Item的值

                        int SelectIndex = e1.Position;

                        // The adapter positions match ComBox_Items indexes, because both come from
                        // the same array in the same order.
                        Dialog_Text.Text = myStr.TagString;

                        #region 选中Checkbox 后调用导入EditText内部函数
                        //导入文本Text

                        myetText1.Text = Dialog_Text.Text;
                        // Single quotes in the value are doubled for the DataView filter syntax.
                        // For example, O'Neil becomes Name='O''Neil'. Choosing the blank last item
                        // filters for rows whose column equals the empty string. The filter stays
                        // on DefaultView after this call.
                        Ctrl.ComBoxDataTable.DefaultView.RowFilter = Ctrl.Ctrl_DataRow["SETNAME"].ToString().Split(',')[1] + "='" + myetText1.Text.Replace("'", "''") + "'";
                        DataTable dataTable = Ctrl.ComBoxDataTable.DefaultView.ToTable();

                        //子孙控件必须在父控件循环之前赋值

                        if (string.IsNullOrWhiteSpace(Ctrl.Ctrl_DataRow["EVENTMSG"].ToString()))
                        {

                            //ComBoxBind 逻辑处理

                            for (int i = 0; i < SetFatherMessage.Length; i++)
                            {
                                // Each SetFatherMessage entry is called twice: first with 0, then
                                // with the filtered table of matching rows.
                                SetFatherMessage[i].SetValue(this, Ctrl, 0);
                                SetFatherMessage[i].SetValue(this, Ctrl, dataTable);
                            }

                            // The marker makes the SetFatherMessage pass run only while EVENTMSG
                            // is blank. Later selections skip it until something clears the field,
                            // as the clear buttons of the date dialogs do.
                            Ctrl.Ctrl_DataRow["EVENTMSG"] = "Yes!";

                            SelectIndex = e1.Position;
                        }


                        //进入子父体系
                        ViewGroup Pview = (ViewGroup)myetText1.Parent;
                        // Searches the tapped field's siblings in its parent layout for the
                        // EditText whose tag is one greater than SendID_SN. Only the first match
                        // is handled, because of the break.
                        for (int i = 0; i < Pview.ChildCount; i++)
                        {

                            if (Pview.GetChildAt(i) is EditText)
                            {
                                EditText MyxEditxt1 = (EditText)Pview.GetChildAt(i);
                                // For detail controls, SendID_SN was already decoded, so the
                                // comparison uses the list index plus one, not the raw negative
                                // tag plus one.
                                if (Convert.ToInt16(MyxEditxt1.Tag) == SendID_SN + 1)
                                {
                                    // On every pass this reads the item that was chosen.
                                    MyxEditxt1.Text = Ctrl.ComBox_Items[SelectIndex];
                                    // The list table is filtered again using the text just written
                                    // into the sibling, with the same quote doubling as above.
                                    Ctrl.ComBoxDataTable.DefaultView.RowFilter = Ctrl.Ctrl_DataRow["SETNAME"].ToString().Split(',')[1] + "='" + MyxEditxt1.Text.Replace("'", "''") + "'";
                                    dataTable = Ctrl.ComBoxDataTable.DefaultView.ToTable();

                                    for (int x = 0; x < Ctrl.SetMessage.Length; x++)
                                    {
                                        Ctrl.SetMessage[x].SetValue(this, Ctrl, 0);
                                        Ctrl.SetMessage[x].SetValue(this, Ctrl, dataTable);
                                    }
                                    // This writes "yes!" in lower case, unlike the "Yes!" set
                                    // above; both count as non-blank for the check before the
                                    // SetFatherMessage pass.
                                    Ctrl.Ctrl_DataRow["EVENTMSG"] = "yes!";

                                    break;
                                }
                            }

                        }

                        // Every SetMessage entry runs again with the latest filtered table. When a
                        // sibling was found above, each entry has therefore been called twice in
                        // this tap.
                        for (int i = 0; i < Ctrl.SetMessage.Length; i++)
                        {
                            Ctrl.SetMessage[i].SetValue(this, Ctrl, 0);
                            Ctrl.SetMessage[i].SetValue(this, Ctrl, dataTable);
                        }

                        // Closing the dialog is the last step, so any exception thrown by the
                        // handlers above leaves it open.
                        ShowDialog.Cancel();

                        #endregion
                    };
                }


                // Date-type controls reach here from either list. The master branch only loads
                // data for list types, so a date control goes straight to the picker.
                if (Ctrl.CtrlType.ToUpper() == ECtrlType.Date.ToUpper())
                {
                    EditText EditText1 = (EditText)Ctrl.CtrlName;
                    DateTime DateTime;
                    // A non-empty field must parse as a date, or Convert.ToDateTime throws and the
                    // outer catch reports it. An empty field starts the picker at Bill_StartDate.
                    if (EditText1.Text != "")
                    {
                        DateTime = Convert.ToDateTime(EditText1.Text);
                    }
                    else
                    {
                        DateTime = Global_Variables.CommonVariable.Bill_StartDate;
                    }

                    //系统日期
                    if (Ctrl.Ctrl_DataRow["Input_Type"].ToString() == "" || Ctrl.Ctrl_DataRow["Input_Type"].ToString().ToUpper() == "month".ToUpper() || Ctrl.Ctrl_DataRow["Input_Type"].ToString().ToUpper() == "date".ToUpper())
                    {

                        // Same toggle as the list dialog: a tap while the flag is set only clears
                        // it. An Input_Type of empty, month or date opens the date picker.
                        if (Global_Variables.CommonVariable.System_IsDialogState)
                        {
                            Global_Variables.CommonVariable.System_IsDialogState = false;
                            return;
                        }
                        Global_Variables.CommonVariable.System_IsDialogState = true;

                        DatePicker NewDataPicker = new DatePicker(this);
                        // The calendar view is hidden, so the picker shows only the spinner-style
                        // date fields.
                        NewDataPicker.CalendarViewShown = false;
                        NewDataPicker.DateTime = DateTime;

                        User_Dialog ShowDialog = new User_Dialog(this, Resource.Style.MyDialog);
                        ShowDialog.SetTitle("选择日期 - " + Ctrl.Ctrl_DataRow["COLUMNNAME"].ToString().Trim().Replace(ECtrlDisplayState.MustInput, "").Replace(ECtrlDisplayState.IsInput, ""));
                        ShowDialog.SetMessageView(NewDataPicker);
                        // The today button is wired to sendNewData. Cancel does nothing beyond
                        // closing the dialog.
                        ShowDialog.SetButton1("今天", sendNewData);
                        ShowDialog.SetButton2("取消", delegate { });

                        ShowDialog.SetButton3("清除", delegate
                        {
                            // Clear keeps the previous text in EVENTMSG before emptying the field.
                            // A non-empty EVENTMSG also makes a later list selection skip its
                            // SetFatherMessage pass.
                            Ctrl.Ctrl_DataRow["EVENTMSG"] = EditText1.Text;
                            EditText1.Text = "";
                        });
                        ShowDialog.Show();
                    }

                    //系统时间
                    if (Ctrl.Ctrl_DataRow["Input_Type"].ToString().ToUpper() == "time".ToUpper())
                    {

                        if (Global_Variables.CommonVariable.System_IsDialogState)
                        {
                            Global_Variables.CommonVariable.System_IsDialogState = false;
                            return;
                        }
                        Global_Variables.CommonVariable.System_IsDialogState = true;

                        DateTime TimeHHMM;
                        if (EditText1.Text != "")
                        {
                            // A non-empty field must parse as a date-time to supply hour and
                            // minute. An empty field starts the picker at the current local time.
                            TimeHHMM = Convert.ToDateTime(EditText1.Text);
                        }
                        else
                        {
                            TimeHHMM = System.DateTime.Now;
                        }

                        TimePicker NewTimePicker = new TimePicker(this);
                        // The picker runs in 24-hour mode, so hours range from 0 to 23 and need no
                        // AM/PM handling.
                        NewTimePicker.SetIs24HourView(Java.Lang.Boolean.True);
                        // Hour and minute are boxed into Java objects because the picker's
                        // properties take Java.Lang.Integer, not C# int.
                        NewTimePicker.CurrentHour = (Java.Lang.Integer)(Java.Lang.Object)TimeHHMM.Hour;
                        NewTimePicker.CurrentMinute = (Java.Lang.Integer)(Java.Lang.Object)TimeHHMM.Minute;

                        User_Dialog ShowDialog = new User_Dialog(this, Resource.Style.MyDialog);
                        ShowDialog.SetTitle("选择时间 - " + Ctrl.Ctrl_DataRow["COLUMNNAME"].ToString().Trim().Replace(ECtrlDisplayState.MustInput, "").Replace(ECtrlDisplayState.IsInput, ""));
                        ShowDialog.SetMessageView(NewTimePicker);
                        ShowDialog.SetButton1("取消", delegate { return; });
                        ShowDialog.SetButton2("现在", sendNewTime);
                        ShowDialog.SetButton3("清除", delegate
                        {
                            Ctrl.Ctrl_DataRow["EVENTMSG"] = EditText1.Text;
                            EditText1.Text = "";
                        });

                        ShowDialog.Show();
                    }
                }
            }
            catch (Exception Ex)
            {
                // Every exception from this handler ends here, including the rethrown
                // configuration errors. Each is shown with a title built from BillName, and the
                // tap then ends without further action.
                Global_Variables.FunctionSet.MessgeError(this, Ex, "", e.GetType().ToString(), "验单引用：" + BillName, true);
            }
        }

    }
}
