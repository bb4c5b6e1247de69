/*
 * Handles a tap on a field of the bill-check form. The sender's tag picks the field's description
 * from the master list M_CtrlList or the detail list D_CtrlList. For a master drop-down with no
 * cached rows, it builds a query through User_ChangeClass.Bill_Select_Before_Judge and runs it. It
 * can narrow the rows to the stores in Store_Jurisdiction, then caches the table and its display
 * strings on the field. Drop-down fields open a searchable list dialog, and time fields open a
 * date picker or an hour-and-minute picker that writes back into the field's EditText. The shared
 * System_IsDialogState flag stops a second tap from opening a second dialog, and every exception
 * ends in the outer catch.
 */
using System;
using Environment = System.Environment;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using Activity = Android.App.Activity;
using System.Runtime.CompilerServices;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Net.Sockets;
using Mono.Data.Sqlite;
using Android.Views.InputMethods;
using Android.Text;
using Android.Graphics;
using XH_Bill;
using FentaRix;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.Net;

namespace XH_Bill
{
    //验单引用页面
    public partial class Bill_Check_Activity : Activity
    {
        /// <summary>
        /// 下拉选择框的事件
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void ComBox_OnClick(object sender, EventArgs e)
        {
            // Reset before anything can fail, so a tag that cannot be read leaves the index at -1.
            // Once the tag is read, the index holds its raw value, which is negative for detail
            // fields.
            this.ComBox_CtrlIndex = -1;
            try
            {
                Struct_Class.CtrlMessage Item = null;
                EditText Text1 = (EditText)sender;
                // The tag encodes which list holds the field. Zero or more is an index into
                // M_CtrlList, and a negative value is mapped into D_CtrlList further down.
                int RowIndex = Convert.ToInt16(Text1.Tag);
                this.ComBox_CtrlIndex = RowIndex;
                // The soft keyboard is hidden first, because the field is only a trigger for a
                // dialog or picker and takes no typed input here.
                InputMethodManager imm = (InputMethodManager)GetSystemService(Android.Content.Context.InputMethodService);
                imm.HideSoftInputFromWindow(Text1.WindowToken, 0);
                // Only the managed wrapper obtained for this call is released. The keyboard has
                // already been told to hide.
                imm.Dispose();
                // Only master fields go through the data-loading block below. Detail fields skip
                // straight to the dialog code and use whatever ComBox_Items they already carry.
                if (RowIndex >= 0)
                {
                    Item = M_CtrlList[RowIndex];
                    if (Item.IsReadOnly)
                    {
                        return;//只读控件直接返回
                    }
                    else
                    {
                        // The control type is compared in upper case, so "ComBox", "combox" and
                        // "COMBOX" all take this path.
                        if (Item.CtrlType.ToUpper() == "COMBOX")
                        {
                            //
                            //以下代码做调试检测所用***********************************************************
                            //
                            if (FentaRix.Global_Variables.IsDebugState)
                            {
                                // Debug builds check the field's resource row before the query is
                                // built. Any failure is reported, wrapped and rethrown, then the
                                // outer catch reports it a second time and returns, so the handler
                                // never throws to its caller.
                                try
                                {
                                    string ComBoxSource = Item.Ctrl_DataRow["ComBoxSource"].ToString();
                                    string ColumnName = Item.Ctrl_DataRow["ColumnName"].ToString();
                                    string ColumnCaption = Item.Ctrl_DataRow["ColumnCaption"].ToString();
                                    // ColumnValue feeds the query builder below. It may be blank
                                    // only for bit, image, text and ntext columns, and any other
                                    // column type with a blank value is rejected.
                                    if ((Item.ColumnType != "bit" && Item.ColumnType != "image" && Item.ColumnType != "text" && Item.ColumnType != "ntext")
                                        && string.IsNullOrWhiteSpace(Item.Ctrl_DataRow["ColumnValue"].ToString()))
                                    {
                                        throw new Exception("资源文件中字段[" + ColumnName + "]" + Environment.NewLine +
                                                            "属性[Caption]=[" + ColumnCaption + "]" + Environment.NewLine +
                                                            "为空。ComBox控件DataType=int、smallint、varchar、char不能为空,请检查。");
                                    }
                                    if (string.IsNullOrWhiteSpace(ComBoxSource))
                                    {
                                        throw new Exception("资源文件中字段[" + ColumnName + "]" + Environment.NewLine +
                                                            "属性[Caption]=[" + ColumnCaption + "]" + Environment.NewLine +
                                                            "[ComBoxSource]的值不允许为空！");
                                    }
                                    // ComBoxSource must have exactly two comma-separated parts, a
                                    // DataTable field name and a DataTable display name. The code
                                    // below relies on index 1 as the display column. For example,
                                    // "Code,Name" passes, while "Code" or "Code,Name,Extra" is
                                    // rejected.
                                    if (ComBoxSource.Split(',').Length != 2)
                                    {
                                        throw new Exception("资源文件中字段[" + ColumnName + "]" + Environment.NewLine +
                                                            "属性[Caption]=[" + ColumnCaption + "]" + Environment.NewLine +
                                                            "[CtrlType]=ComBox" + Environment.NewLine +
                                                            "[ComBoxSource]格式不正确。" + Environment.NewLine +
                                                            "正确格式:[DataTable字段名,DataTable显示名]，本字段内容:[" + ComBoxSource + "]");
                                    }
                                }
                                catch (Exception Err)
                                {
                                    // The final argument is passed as true here and in the other
                                    // error reports in this method.
                                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, Err, Err.Message, "数据资源文件错误！", this.BillName + "[ComBox_OnClick]", true);
                                    throw new Exception(Err.Message, Err);
                                }
                            }
                            //
                            //以上代码做调试检测所用***********************************************************
                            //
                            if (Item.ComBoxDataTable == null || Item.ComBoxDataTable.Rows.Count <= 0)
                            {
                                //字典型
                                if (Item.ColumnType == "int" || Item.ColumnType == "varchar" || Item.ColumnType == "char" || Item.ColumnType == "smallint")
                                {
                                    // This runs only when no rows are cached yet, so the query
                                    // runs once per field until its table comes back empty. Item
                                    // is passed by reference, so the query builder can replace the
                                    // field description that is used from here on.
                                    string SQL = User_ChangeClass.Bill_Select_Before_Judge(this, this.BillName, this.Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Item, Item.Ctrl_DataRow["ColumnValue"].ToString(), true, SelectRow);
                                    // A non-empty store permission list restricts the rows to the
                                    // permitted stores. An empty list keeps every row that the
                                    // query returns.
                                    if (FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction.Count > 0)
                                    {
                                        Item.ComBoxDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, SQL, null, true, false);
                                        string InStore = "";
                                        // Builds a quoted, comma-separated list. For example,
                                        // stores S1 and S2 give 'S1','S2', with no comma before
                                        // the first entry.
                                        for (int i = 0; i <= FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction.Count - 1; i++)
                                        {
                                            if (i == 0)
                                            {
                                                InStore = "'" + FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction[i].ToString() + "'";
                                            }
                                            else
                                            {
                                                InStore = InStore + "," + "'" + FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction[i].ToString() + "'";
                                            }
                                        }
                                        // The filter is applied to the display column, the second
                                        // part of ComBoxSource. With ComBoxSource "Code,Name" and
                                        // the stores above, the filter becomes Name in
                                        // ('S1','S2').
                                        Item.ComBoxDataTable.DefaultView.RowFilter = "" +
                                                                                    Item.Ctrl_DataRow["ComBoxSource"].ToString().Split(',')[1].ToString() +
                                                                                    " in (" +
                                                                                    InStore +
                                                                                    ")" +
                                                                                    "";
                                        // The filtered view is copied into a new table that
                                        // replaces the cached one, so the rows left out stay out
                                        // for later taps and for the item list built below.
                                        Item.ComBoxDataTable = Item.ComBoxDataTable.DefaultView.ToTable();
                                    }
                                    else
                                    {
                                        Item.ComBoxDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, SQL, null, true, false);
                                    }
                                    //
                                    //以下代码做调试检测所用***********************************************************
                                    //
                                    if (FentaRix.Global_Variables.IsDebugState)
                                    {
                                        try
                                        {
                                            string ComBoxSource = Item.Ctrl_DataRow["ComBoxSource"].ToString();
                                            string ColumnName = Item.Ctrl_DataRow["ColumnName"].ToString();
                                            string ColumnCaption = Item.Ctrl_DataRow["ColumnCaption"].ToString();
                                            // Checks after the query that the returned table has
                                            // both columns named in ComBoxSource. A missing column
                                            // would otherwise fail when the item strings are read.
                                            if (!Item.ComBoxDataTable.Columns.Contains(ComBoxSource.Split(',')[0].ToString()))
                                            {
                                                throw new Exception("资源文件中字段[" + ColumnName + "]" + Environment.NewLine +
                                                                    "属性[Caption]=[" + ColumnCaption + "]" + Environment.NewLine +
                                                                    "[ComBoxSource]对应SQL的BackDataTable中不存在字段[" + ComBoxSource.Split(',')[0].ToString() + "]");
                                            }
                                            if (!Item.ComBoxDataTable.Columns.Contains(ComBoxSource.Split(',')[1].ToString()))
                                            {
                                                throw new Exception("资源文件中字段[" + ColumnName + "]" + Environment.NewLine +
                                                                    "属性[Caption]=[" + ColumnCaption + "]" + Environment.NewLine +
                                                                    "[ComBoxSource]对应SQL的BackDataTable中不存在字段[" + ComBoxSource.Split(',')[1].ToString() + "]");
                                            }
                                        }
                                        catch (Exception Err)
                                        {
                                            FentaRix.Global_Variables.FunctionSet.MessgeError(this, Err, Err.Message, "数据资源文件错误！", this.BillName + "[ComBox_OnClick]", true);
                                            throw new Exception(Err.Message, Err);
                                        }
                                    }
                                    //
                                    //以上代码做调试检测所用***********************************************************
                                    //
                                    Item.ComBox_Items = new string[1];
                                    // The item array has one slot per row plus one. For example,
                                    // three rows give four slots, where slots 0 to 2 hold the
                                    // display values and slot 3 holds the blank entry. With no
                                    // rows, a single blank slot remains.
                                    if (Item.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        Item.ComBox_Items = new string[Item.ComBoxDataTable.Rows.Count + 1];
                                    }
                                    // Each entry is read from the display column, the second part
                                    // of ComBoxSource, and converted with ToString, so a DBNull
                                    // value becomes an empty string.
                                    for (int i = 0; i <= Item.ComBoxDataTable.Rows.Count - 1; i++)
                                    {
                                        Item.ComBox_Items[i] = Item.ComBoxDataTable.Rows[i][Item.Ctrl_DataRow["ComBoxSource"].ToString().Split(',')[1].ToString()].ToString();
                                    }
                                    // The last slot is always a blank string. It appears as an
                                    // empty choice at the end of the list.
                                    Item.ComBox_Items[Item.ComBoxDataTable.Rows.Count] = "";
                                }
                                else
                                {
                                    // Column types outside int, varchar, char and smallint get the
                                    // same query, but the store permission filter is never applied
                                    // to them.
                                    string SQL = User_ChangeClass.Bill_Select_Before_Judge(this, this.BillName, this.Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref Item, Item.Ctrl_DataRow["ColumnValue"].ToString(), true, SelectRow);
                                    Item.ComBoxDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, SQL, null, true, false);
                                    //
                                    //以下代码做调试检测所用***********************************************************
                                    //
                                    if (FentaRix.Global_Variables.IsDebugState)
                                    {
                                        try
                                        {
                                            string ComBoxSource = Item.Ctrl_DataRow["ComBoxSource"].ToString();
                                            string ColumnName = Item.Ctrl_DataRow["ColumnName"].ToString();
                                            string ColumnCaption = Item.Ctrl_DataRow["ColumnCaption"].ToString();
                                            if (!Item.ComBoxDataTable.Columns.Contains(ComBoxSource.Split(',')[0].ToString()))
                                            {
                                                throw new Exception("资源文件中字段[" + ColumnName + "]" + Environment.NewLine +
                                                                    "属性[Caption]=[" + ColumnCaption + "]" + Environment.NewLine +
                                                                    "[ComBoxSource]对应SQL的BackDataTable中不存在字段[" + ComBoxSource.Split(',')[0].ToString() + "]");
                                            }
                                            if (!Item.ComBoxDataTable.Columns.Contains(ComBoxSource.Split(',')[1].ToString()))
                                            {
                                                throw new Exception("资源文件中字段[" + ColumnName + "]" + Environment.NewLine +
                                                                    "属性[Caption]=[" + ColumnCaption + "]" + Environment.NewLine +
                                                                    "[ComBoxSource]对应SQL的BackDataTable中不存在字段[" + ComBoxSource.Split(',')[1].ToString() + "]");
                                            }
                                        }
                                        catch (Exception Err)
                                        {
                                            FentaRix.Global_Variables.FunctionSet.MessgeError(this, Err, Err.Message, "数据资源文件错误！", this.BillName + "[ComBox_OnClick]", true);
                                            throw new Exception(Err.Message, Err);
                                        }
                                    }
                                    //
                                    //以上代码做调试检测所用***********************************************************
                                    //
                                    Item.ComBox_Items = new string[1];
                                    // Builds the same array as the first branch, with one entry
                                    // per row and a trailing blank.
                                    if (Item.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        Item.ComBox_Items = new string[Item.ComBoxDataTable.Rows.Count + 1];
                                    }
                                    for (int i = 0; i <= Item.ComBoxDataTable.Rows.Count - 1; i++)
                                    {
                                        Item.ComBox_Items[i] = Item.ComBoxDataTable.Rows[i][Item.Ctrl_DataRow["ComBoxSource"].ToString().Split(',')[1].ToString()].ToString();
                                    }
                                    Item.ComBox_Items[Item.ComBoxDataTable.Rows.Count] = "";
                                }
                            }
                            // This test also covers tables cached by an earlier tap. An empty
                            // result shows a no-data message with the "Chinese_" prefix removed
                            // from the column name, and no dialog opens.
                            if (Item.ComBoxDataTable.Rows.Count == 0)
                            {
                                FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "字段[" + Item.Ctrl_DataRow["ColumnName"].ToString().Trim().Replace("Chinese_", "") + "]下拉框，暂无数据。", "", "", true);
                                return;
                            }
                            // This covers a field whose table was already filled before this
                            // handler ran, but whose display strings were never built. The strings
                            // are built here with the same layout as above.
                            if (Item.ComBox_Items == null)
                            {
                                Item.ComBox_Items = new string[1];
                                if (Item.ComBoxDataTable.Rows.Count > 0)
                                {
                                    Item.ComBox_Items = new string[Item.ComBoxDataTable.Rows.Count + 1];
                                }
                                for (int i = 0; i <= Item.ComBoxDataTable.Rows.Count - 1; i++)
                                {
                                    Item.ComBox_Items[i] = Item.ComBoxDataTable.Rows[i][Item.Ctrl_DataRow["ComBoxSource"].ToString().Split(',')[1].ToString()].ToString();
                                }
                                Item.ComBox_Items[Item.ComBoxDataTable.Rows.Count] = "";
                            }

                        }
                    }
                }
                else
                {
                    // Maps a negative tag into D_CtrlList by taking its absolute value and
                    // subtracting 100. For example, tag -103 gives index 3 and tag -100 gives
                    // index 0. A tag from -1 to -99 gives a negative index.
                    RowIndex = Math.Abs(RowIndex) - 100;
                    Item = D_CtrlList[RowIndex];
                }
                // This repeats the read-only test for detail fields, which skipped the master
                // check above.
                if (Item.IsReadOnly)
                {
                    return;//只读控件直接返回
                }
                if (Item.CtrlType.ToUpper() == "COMBOX")
                {
                    // The flag is shared across the app. A tap that arrives while it is set only
                    // clears it and opens nothing, so the following tap opens the dialog.
                    if (FentaRix.Global_Variables.CommonVariable.System_IsDialogState)
                    {
                        FentaRix.Global_Variables.CommonVariable.System_IsDialogState = false;
                        return;
                    }
                    // The flag is set before the dialog is built, so a second tap during setup
                    // hits the early return above.
                    FentaRix.Global_Variables.CommonVariable.System_IsDialogState = true;
                    //创建一个线性布局
                    LinearLayout Layout = new LinearLayout(this);
                    //获取自定义的布局
                    View DialogView = LayoutInflater.Inflate(Resource.Layout.Dialog_NameSelect, Layout, false);
                    //输入框
                    Button Dialog_Btn = DialogView.FindViewById<Button>(Resource.Id.Dialog_NameSelect_Btn);
                    EditText Dialog_Text = DialogView.FindViewById<EditText>(Resource.Id.Dialog_NameSelect_Text);
                    ListView Dialog_ListView = DialogView.FindViewById<ListView>(Resource.Id.Dialog_NameSelect_ListView);
                    TextView Dialog_textView1 = DialogView.FindViewById<TextView>(Resource.Id.textView4);
                    ((View)Dialog_textView1.Parent).SetBackgroundResource(Resource.Drawable.Layout_ALL);
                    ((View)Dialog_textView1.Parent).LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(40);
                    Layout.SetBackgroundColor(Android.Graphics.Color.White);
                    Dialog_Btn.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                    Dialog_Btn.LayoutParameters.Width = FentaRix.Global_Variables.FunctionSet.GetAndroid_Width(120);
                    Dialog_Text.SetBackgroundResource(Resource.Drawable.EditText_CSS);
                    Dialog_Text.SetTextColor(FentaRix.Global_Variables.CommonVariable.EditTextColor);
                    Dialog_textView1.SetTextColor(FentaRix.Global_Variables.CommonVariable.LabTextColor);
                    // Each text size is converted from pixels by the helper and then offset by the
                    // user's System_TextSize setting. The button's size is replaced again after
                    // Show.
                    Dialog_Text.TextSize = FentaRix.Global_Variables.FunctionSet.TextSize_PX_TO_DB(Dialog_Text.TextSize) + FentaRix.Global_Variables.CommonVariable.System_TextSize;//字体大小
                    Dialog_Btn.TextSize = FentaRix.Global_Variables.FunctionSet.TextSize_PX_TO_DB(Dialog_Btn.TextSize) + FentaRix.Global_Variables.CommonVariable.System_TextSize;                  //字体大小  
                    Dialog_textView1.TextSize = FentaRix.Global_Variables.FunctionSet.TextSize_PX_TO_DB(Dialog_textView1.TextSize) + FentaRix.Global_Variables.CommonVariable.System_TextSize;                  //字体大小  

                    FentaRix.User_Dialog ShowList = new FentaRix.User_Dialog(this, Resource.Style.MyDialog);
                    // The title shows the column name with surrounding spaces removed and the
                    // "Chinese_" and "Ref_" prefixes deleted.
                    ShowList.SetTitle("查[" + Item.Ctrl_DataRow["ColumnName"].ToString().Trim().Replace("Chinese_", "").Replace("Ref_", "") + "]");
                    ShowList.SetMessageView(DialogView);
                    // The cancel handler does no work of its own.
                    ShowList.SetButton1("取消", (object s, EventArgs arg) =>
                    {
                        return;
                    }
                    );
                    ShowList.Show();
                    // This runs after Show and replaces the scaled size set above, so the search
                    // button ends at a fixed 12 whatever the System_TextSize setting.
                    Dialog_Btn.TextSize = 12;
                    ((ViewGroup.MarginLayoutParams)Dialog_Btn.LayoutParameters).SetMargins(5, 5, 5, 8);
                    // Captured by the search handler below and filled lazily there. It stays null
                    // until the first search.
                    List<ComBoxItemData> AllItems = null;
                    Dialog_Btn.Click += (object sendItem1, EventArgs SelectItem1) =>
                    {
                        string T_Text = "";
                        string F_Text = "";
                        // The dialog's whole item list, taken from the bound adapter on the first
                        // search. Filtering works on a copy of it, so each search matches against
                        // the whole list.
                        if (AllItems == null)
                        {
                            AllItems = ShowList.Dialog_NameSelect_ListView_ITem;
                        }
                        List<ComBoxItemData> List = AllItems;
                        // Blank or whitespace-only search text rebinds the whole list without
                        // filtering.
                        if (Dialog_Text.Text.Trim() == "")//显示全部
                        {
                            ComboxItemAdapter itemAdapter = new ComboxItemAdapter(this, List);
                            itemAdapter.Text_Size += FentaRix.Global_Variables.CommonVariable.System_TextSize;
                            Dialog_ListView.Adapter = itemAdapter;
                        }
                        else
                        {
                            // The copy lets rows be removed during filtering without changing
                            // AllItems.
                            List = new List<ComBoxItemData>(List);
                            for (int i = 0; i <= List.Count - 1; i++)
                            {
                                T_Text = Dialog_Text.Text;
                                F_Text = List[i].ItemText;
                                // A match is any occurrence of the typed text anywhere in the item
                                // text, using the culture-sensitive String.IndexOf. The text is
                                // not trimmed, so surrounding spaces must match too.
                                if (F_Text.IndexOf(T_Text) >= 0)//存在
                                {

                                }
                                else
                                {
                                    // After a removal, the next item moves into slot i, so i is
                                    // stepped back to test that slot again. For example, with [A,
                                    // B] and search "B", A is removed at i 0, i drops to -1 and
                                    // then rises to 0, and B is kept.
                                    List.RemoveAt(i);
                                    i = i - 1;
                                }
                            }
                            ComboxItemAdapter itemAdapter = new ComboxItemAdapter(this, List);
                            itemAdapter.Text_Size += FentaRix.Global_Variables.CommonVariable.System_TextSize;
                            Dialog_ListView.Adapter = itemAdapter;
                        }
                    };
                    //绑定款单数据
                    try
                    {
                        // This initial binding uses ComBox_Items, including its trailing blank
                        // entry, which becomes an empty row at the bottom of the list.
                        List<string> items = new List<string>();
                        for (int i = 0; i <= Item.ComBox_Items.Length - 1; i++)
                        {
                            items.Add(Item.ComBox_Items[i].ToString());
                        }
                        List<FentaRix.ComBoxItemData> NewItemData = new List<FentaRix.ComBoxItemData>();
                        for (int i = 0; i <= items.Count - 1; i++)
                        {
                            FentaRix.ComBoxItemData IteItemSS = new FentaRix.ComBoxItemData();
                            IteItemSS.ItemText = items[i].ToString();
                            // Text and tag both hold the display string, so an item keeps no key
                            // from the first ComBoxSource column.
                            IteItemSS.TagString = items[i].ToString();
                            NewItemData.Add(IteItemSS);
                        }
                        // The adapter's text size gets the same System_TextSize offset as the
                        // search results, so the font does not change between the first list and
                        // filtered lists.
                        FentaRix.ComboxItemAdapter itemAdapter = new FentaRix.ComboxItemAdapter(this, NewItemData);
                        itemAdapter.Text_Size += FentaRix.Global_Variables.CommonVariable.System_TextSize;
                        Dialog_ListView.Adapter = itemAdapter;
                    }
                    catch
                    {
                    }
                    Dialog_ListView.ItemClick += (object sendItem2, AdapterView.ItemClickEventArgs SelectItem2) =>
                    {
                        return;
                    };
                }
                if (Item.CtrlType.ToUpper() == "TIME")
                {
                    // CtrlName holds the control itself, and it is cast to EditText here.
                    EditText EditText1 = (EditText)Item.CtrlName;
                    DateTime NowDateTime;
                    // Text that is not empty must parse as a date. Text that cannot be parsed
                    // throws, which the outer catch reports before any picker opens.
                    if (EditText1.Text != "")
                    {
                        NowDateTime = Convert.ToDateTime(EditText1.Text);
                    }
                    else
                    {
                        // An empty field starts the date picker at the bill start date, not at
                        // today.
                        NowDateTime = FentaRix.Global_Variables.CommonVariable.Bill_StartDate;
                    }
                    // An empty date_type, "ALL" or "date", compared without case, opens the date
                    // picker. Only "date_time" opens the time picker below, and any other value
                    // opens nothing.
                    if (Item.Ctrl_DataRow["date_type"].ToString() == "" ||
                        Item.Ctrl_DataRow["date_type"].ToString().ToUpper() == "ALL".ToUpper() ||
                        Item.Ctrl_DataRow["date_type"].ToString().ToUpper() == "date".ToUpper())
                    {
                        // The same shared flag as the drop-down guards this picker, so a pending
                        // flag consumes one tap.
                        if (FentaRix.Global_Variables.CommonVariable.System_IsDialogState)
                        {
                            FentaRix.Global_Variables.CommonVariable.System_IsDialogState = false;
                            return;
                        }
                        FentaRix.Global_Variables.CommonVariable.System_IsDialogState = true;
                        DatePicker NewDataPicker = new DatePicker(this);
                        //选择“日期”对话框
                        NewDataPicker.CalendarViewShown = false;
                        // The picker starts at the parsed or default date computed above.
                        NewDataPicker.DateTime = NowDateTime;
                        //创建一个对话框对象
                        FentaRix.User_Dialog DatePickerDialog = new FentaRix.User_Dialog(this, Resource.Style.MyDialog);
                        DatePickerDialog.SetTitle("录入[" + Item.Ctrl_DataRow["ColumnName"].ToString().Trim().Replace("Chinese_", "").Replace("Ref_", "") + "]");
                        DatePickerDialog.SetMessageView(NewDataPicker);
                        //添加按钮时间
                        DatePickerDialog.SetButton1("清除", (object s, EventArgs arg) =>
                        {
                            EditText1.Text = "";
                        });
                        DatePickerDialog.SetButton2("取消", (object s, EventArgs arg) =>
                        {
                            return;
                        });
                        // Only this button writes a chosen date, as "yyyy-MM-dd" with no time
                        // part. Clear empties the field, and cancel leaves it unchanged.
                        DatePickerDialog.SetButton3("确定", (object s, EventArgs arg) =>
                        {
                            EditText1.Text = NewDataPicker.DateTime.ToString("yyyy-MM-dd");
                        });
                        DatePickerDialog.Show();
                    }
                    // This test is separate from the one above, but their date_type values never
                    // overlap, so at most one picker opens per tap.
                    if (Item.Ctrl_DataRow["date_type"].ToString().ToUpper() == "date_time".ToUpper())
                    {
                        if (FentaRix.Global_Variables.CommonVariable.System_IsDialogState)
                        {
                            FentaRix.Global_Variables.CommonVariable.System_IsDialogState = false;
                            return;
                        }
                        FentaRix.Global_Variables.CommonVariable.System_IsDialogState = true;
                        DateTime NowTime;
                        // This parses the field again for its time. An empty field starts the
                        // picker at the current clock time rather than the bill start date.
                        if (EditText1.Text != "")
                        {
                            NowTime = Convert.ToDateTime(EditText1.Text);
                        }
                        else
                        {
                            NowTime = DateTime.Now;
                        }
                        TimePicker NewTimePicker = new TimePicker(this);
                        //选择日期时间对话框
                        NewTimePicker.SetIs24HourView(Java.Lang.Boolean.True);
                        // Only the hour and minute reach the picker. Seconds are not carried into
                        // the picker or back to the field.
                        NewTimePicker.CurrentHour = (Java.Lang.Integer)NowTime.Hour;
                        NewTimePicker.CurrentMinute = (Java.Lang.Integer)NowTime.Minute;
                        //创建一个对话框对象
                        FentaRix.User_Dialog TimePickerDialog = new FentaRix.User_Dialog(this, Resource.Style.MyDialog);
                        TimePickerDialog.SetTitle("录入[" + Item.Ctrl_DataRow["ColumnName"].ToString().Trim().Replace("Chinese_", "").Replace("Ref_", "") + "]");
                        TimePickerDialog.SetMessageView(NewTimePicker);
                        // In this dialog the button order is cancel, clear, confirm, which differs
                        // from the date dialog's clear, cancel, confirm.
                        TimePickerDialog.SetButton1("取消", (object s, EventArgs arg) =>
                        {
                            return;
                        });
                        //添加按钮时间
                        TimePickerDialog.SetButton2("清除", (object s, EventArgs arg) =>
                        {
                            EditText1.Text = "";
                        });
                        TimePickerDialog.SetButton3("确定", (object s, EventArgs arg) =>
                        {
                            // Keeps the first 11 characters, the date and the separator, then
                            // appends hour and minute without zero padding. Hour 9 and minute 5
                            // give "9:5". A field shorter than 11 characters takes its date from
                            // the value the picker started with.
                            EditText1.Text = (EditText1.Text.Length >= 11 ? EditText1.Text.Substring(0, 11) : NowTime.ToString("yyyy-MM-dd ")) + NewTimePicker.CurrentHour.ToString() + ":" + NewTimePicker.CurrentMinute.ToString();
                        }
                        );
                        TimePickerDialog.Show();
                    }
                }
            }
            catch (Exception Ero)
            {
                // Every failure in the handler ends here, including the wrapped debug errors, and
                // is reported with the bill name. The method then returns normally and whatever
                // state was already set on Item is kept.
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, Ero, "", "Combox控件数据源处理出错！", "Bill_Check_List_Activity.ComBox_OnClick()　单据类型：" + BillName, true);
                return;
            }
        }

    }
}
