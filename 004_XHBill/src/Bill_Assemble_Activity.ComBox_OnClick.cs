/*
 * Handles taps on bill-form fields that act as drop-down lists, date pickers or time pickers. The
 * tapped EditText's Tag chooses the control descriptor: non-negative values index the master list
 * M_CtrlList, and negative ones map to the detail list D_CtrlList. For master list-type fields,
 * the option DataTable is loaded on first use from generated SQL. It may be filtered by store
 * permissions, and it is cached on the descriptor together with an array of display strings. A
 * User_Dialog then shows those strings, or a DatePicker or TimePicker for date fields. Selection
 * is handled by MyOnClick or the activity's picker handlers, and the shared flag
 * CommonVariable.System_IsDialogState gates every dialog.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.OS;
using Android.Content;
using Android.Graphics;
using Android.Content.Res;
using Android.Views;
using Android.Runtime;
using Android.Views.InputMethods;

using Android.Widget;
using Android.Webkit;
using Controls = Android.Widget;

using Android.Media;
using Android.Provider;
using Android.Net;
using Android.Database;
using Android.Hardware;

using Android.Graphics.Drawables;

using Java.Util;
using FentaRix;
using static FentaRix.Global_Variables;


using Mono.Data.Sqlite;
using Android.Speech.Tts;
using Android.Util;
using Android.Graphics.Pdf;


using Environment = System.Environment;
using Android.Locations;
using Android.Text;
using Android.Animation;
using Android.Accounts;

namespace XH_Bill
{
    public partial class Bill_Assemble_Activity : Activity
    {
        /// <summary>
        /// 当按钮控件绑定的XML里面的onClick事件
        /// </summary>
        public void ComBox_OnClick(object sender, EventArgs e)
        {

            // ComBox_CtrlIndex is reset before anything can throw. If reading the Tag fails, the
            // field holds -1 instead of the index from an earlier tap.
            ComBox_CtrlIndex = -1;
            try
            {
                Struct_Class.CtrlMessage _Ctrl = null;

                EditText tempEditText = (EditText)sender;

                // The Tag holds the control index, and negative values mark detail controls. A Tag
                // that cannot be converted throws, and the outer catch reports it.
                int tempctlindex = Convert.ToInt16(tempEditText.Tag);

                ComBox_CtrlIndex = tempctlindex;

                //影藏键盘
                InputMethodManager imm = (InputMethodManager)this.GetSystemService(Android.Content.Context.InputMethodService);
                // The soft keyboard is hidden so the picker dialog opened below is not covered by
                // it.
                imm.HideSoftInputFromWindow(tempEditText.WindowToken, HideSoftInputFlags.None);

                imm.Dispose();
                if (tempctlindex >= 0)
                {

                    // Only master controls take this path. Detail controls skip the option loading
                    // below and rely on whatever ComBox_Items they already hold.
                    _Ctrl = M_CtrlList[tempctlindex];

                    if (_Ctrl.IsReadOnly)
                        return;


                    // The type name is compared in upper case, so "edittext" or "EditText" in the
                    // configuration both match.
                    if (_Ctrl.CtrlType.ToUpper() == "EditText".ToUpper())
                    {
                        //新增和修改-时候调用-获取下拉菜单的下拉数组//和读取下拉菜单的数据表
                        if (Global_Variables.IsDebugState)
                        {
                            // These configuration checks run only in debug state. They stop a
                            // badly configured field before a query is built from it.
                            try
                            {
                                string S_String = (_Ctrl.Ctrl_DataRow[_Ctrl.F_ByI_IndexData_String]).ToString();
                                string TableName = (_Ctrl.Ctrl_DataRow[_Ctrl.M_ColumnName]).ToString();
                                string Name = (_Ctrl.Ctrl_DataRow["Name"]).ToString();


                                // Any column type other than datetime, Double, long or text needs
                                // a non-blank SourceTables entry, because the option SQL is built
                                // from it.
                                if (_Ctrl.ColumnType != "datetime" && _Ctrl.ColumnType != "Double" &&
                                    _Ctrl.ColumnType != "long" && _Ctrl.ColumnType != "text" &&
                                    string.IsNullOrWhiteSpace(_Ctrl.Ctrl_DataRow["SourceTables"].ToString()))
                                {
                                    throw (new Exception("表名前缀[" + TableName + "]" + Environment.NewLine
                                        + "单据编号:[" + Name + "]" + Environment.NewLine
                                        + "[数据Table]未写入"));
                                }

                                // F_ByI_IndexData_String names the configuration column that holds
                                // the "index,display" pair of result column names.
                                if ((string.IsNullOrWhiteSpace(S_String)))
                                {
                                    throw (new Exception("表名前缀[" + TableName + "]" + Environment.NewLine
                                       + "单据编号:[" + Name + "]" + Environment.NewLine
                                       + "显示/索引:[格式未填写]只需要填写显示/索引[索引,显示],例如:lssnum(编码),lssname"));
                                }

                                // The pair must split into exactly two names. For example,
                                // "lssnum,lssname" gives 2 and passes, while "lssnum" gives 1 and
                                // "a,b,c" gives 3, and both of those throw.
                                if (S_String.Split(',').Length != 2)
                                {
                                    throw (new Exception("表名前缀[" + TableName + "]" + Environment.NewLine
                                       + "单据编号:[" + Name + "]" + Environment.NewLine
                                       + "显示/索引:" + Environment.NewLine
                                       + "索引,显示:" + Environment.NewLine
                                       + "未符合格式:[" + S_String + "]"));
                                }
                            }
                            catch (Exception Ex)
                            {
                                // The problem is shown here, then rethrown wrapped. The outer
                                // catch then reports it a second time and aborts the tap.
                                FentaRix.Global_Variables.FunctionSet.MessgeError(this, Ex, Ex.Message, "D", BillName + " >临时资料", true);
                                throw (new Exception(Ex.Message, Ex));
                            }
                        }

                        // The option table works as a cache. It is queried only when it is null or
                        // empty, so a field whose earlier query returned no rows is queried again
                        // on every tap.
                        bool ExecuteFill_b = true;
                        if (_Ctrl.ComBoxDataTable != null)
                        {
                            if (_Ctrl.ComBoxDataTable.Rows.Count > 0)
                            {
                                ExecuteFill_b = false;
                            }
                        }

                        if (ExecuteFill_b)
                        {

                            // The character column types get the permission filter. The else
                            // branch is otherwise the same, but it leaves out the filter.
                            if (_Ctrl.ColumnType == "nchar" || _Ctrl.ColumnType == "nvarchar" ||
                                            _Ctrl.ColumnType == "char" || _Ctrl.ColumnType == "varchar"
                                    )
                            {
                                // Bill_Select_Before_Judge returns the SQL that ExecuteFill runs.
                                // Because _Ctrl is passed by ref, the call may replace the local
                                // descriptor reference.
                                string _SQl = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref _Ctrl, _Ctrl.Ctrl_DataRow["SourceTables"].ToString(), false, this.SelectRow);
                                _Ctrl.ComBoxDataTable = FunctionSet.ExecuteFill(this, _SQl, null, true, false); //填充下拉菜单，对应查询语句中的查询字段

                                //权限过滤
                                if (CommonVariable.Store_Jurisdiction.Count > 0)
                                {
                                    string sstr = "";
                                    // This builds a quoted SQL list with embedded quotes doubled.
                                    // For example, S1 and O'K become 'S1','O''K'.
                                    for (int i = 0; i < CommonVariable.Store_Jurisdiction.Count; i++)
                                    {
                                        if (i == 0)
                                        {
                                            sstr = "'" + CommonVariable.Store_Jurisdiction[i].ToString().Replace("'", "''") + "'";
                                        }
                                        else
                                        {
                                            sstr = sstr + ",'" + CommonVariable.Store_Jurisdiction[i].ToString().Replace("'", "''") + "'";
                                        }
                                    }

                                    // Rows whose display column (the second name in the pair)
                                    // matches a listed store are excluded. Both the options and
                                    // the count check below use the filtered result.
                                    _Ctrl.ComBoxDataTable.DefaultView.RowFilter =   _Ctrl.Ctrl_DataRow[_Ctrl.F_ByI_IndexData_String].ToString().Split(',')[1] + " NOT IN ( " + sstr + " )";
                                    // ToTable copies only the rows that pass the filter into a new
                                    // table. Later code reads Rows directly, and Rows ignores the
                                    // view's filter.
                                    _Ctrl.ComBoxDataTable = _Ctrl.ComBoxDataTable.DefaultView.ToTable();
                                }


                                if (Global_Variables.IsDebugState)
                                {
                                    try
                                    {
                                        string[] S_Array = ( _Ctrl.Ctrl_DataRow[_Ctrl.F_ByI_IndexData_String]).ToString().Split(',');
                                        string TableName = ( _Ctrl.Ctrl_DataRow[_Ctrl.M_ColumnName]).ToString();
                                        string Name = (_Ctrl.Ctrl_DataRow["Name"]).ToString();

                                        // This checks that the query result really has both
                                        // columns named in the index/display pair. A missing name
                                        // would otherwise fail later, when item text is read.
                                        if (!_Ctrl.ComBoxDataTable.Columns.Contains((S_Array[0])))
                                        {
                                            throw (new Exception("表名前缀[" + TableName + "]" + Environment.NewLine
                                                + "单据编号:[" + Name + "]" + Environment.NewLine
                                                + "与显示/索引不一致.未查找到表格-索引字段-:[" + (S_Array[0]) + "]"));
                                        }
                                        if (!_Ctrl.ComBoxDataTable.Columns.Contains((S_Array[1])))
                                        {
                                            throw (new Exception("表名前缀[" + TableName + "]" + Environment.NewLine
                                                           + "单据编号:[" + Name + "]" + Environment.NewLine
                                                           + "与显示/索引不一致.未查找到表格-索引字段-:[" + (S_Array[1]) + "]"));
                                        }
                                    }
                                    catch (Exception Ex)
                                    {
                                        // As above, the problem is reported here and rethrown. The
                                        // outer catch shows a second message.
                                        FentaRix.Global_Variables.FunctionSet.MessgeError(this, Ex, Ex.Message, "D", BillName + " >临时资料", true);
                                        throw (new Exception(Ex.Message, Ex));
                                    }
                                }

                                //创建控件的下拉菜单
                                _Ctrl.ComBox_Items = new string[1];
                                ;

                                // The array gets one slot per row plus a trailing empty string.
                                // For example, 3 rows give length 4: slots 0–2 hold display values
                                // and slot 3 holds "". With 0 rows, the length-1 array holds just
                                // "".
                                if (_Ctrl.ComBoxDataTable.Rows.Count > 0)
                                    _Ctrl.ComBox_Items = new string[_Ctrl.ComBoxDataTable.Rows.Count + 1];


                                // Item text comes from the display column, the second name in the
                                // pair. The same value later serves as both the list text and its
                                // tag.
                                for (int i = 0; i < _Ctrl.ComBoxDataTable.Rows.Count; i++)
                                {
                                    //创建下拉菜单
                                    _Ctrl.ComBox_Items[i] = _Ctrl.ComBoxDataTable.Rows[i][_Ctrl.Ctrl_DataRow[_Ctrl.F_ByI_IndexData_String].ToString().Split(',')[1]].ToString();
                                }

                                //最后一个选项
                                _Ctrl.ComBox_Items[_Ctrl.ComBoxDataTable.Rows.Count] = "";
                            }
                            else
                            {
                                // This is the same load as above for non-character columns,
                                // without the store-permission filter.
                                string _SQl = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref _Ctrl, _Ctrl.Ctrl_DataRow["SourceTables"].ToString(), false, this.SelectRow);
                                _Ctrl.ComBoxDataTable = FunctionSet.ExecuteFill(this, _SQl, null, true, false); //填充下拉菜单，对应查询语句中的查询字段

                                if (Global_Variables.IsDebugState)
                                {
                                    try
                                    {
                                        string[] S_Array = (_Ctrl.Ctrl_DataRow[_Ctrl.F_ByI_IndexData_String]).ToString().Split(',');
                                        string TableName = (_Ctrl.Ctrl_DataRow[_Ctrl.M_ColumnName]).ToString();
                                        string Name = (_Ctrl.Ctrl_DataRow["Name"]).ToString();

                                        if (!_Ctrl.ComBoxDataTable.Columns.Contains((S_Array[0])))
                                        {
                                            throw (new Exception("表名前缀[" + TableName + "]" + Environment.NewLine
                                                + "单据编号:[" + Name + "]" + Environment.NewLine
                                                + "与显示/索引不一致.未查找到表格-索引字段-:[" + (S_Array[0]) + "]"));
                                        }
                                        if (!_Ctrl.ComBoxDataTable.Columns.Contains((S_Array[1])))
                                        {
                                            throw (new Exception("表名前缀[" + TableName + "]" + Environment.NewLine
                                                           + "单据编号:[" + Name + "]" + Environment.NewLine
                                                           + "与显示/索引不一致.未查找到表格-索引字段-:[" + (S_Array[1]) + "]"));
                                        }
                                    }
                                    catch (Exception Ex)
                                    {
                                        FentaRix.Global_Variables.FunctionSet.MessgeError(this, Ex, Ex.Message, "D", BillName + " >临时资料", true);
                                        throw (new Exception(Ex.Message, Ex));
                                    }
                                }

                                //创建控件的下拉菜单
                                _Ctrl.ComBox_Items = new string[1];
                                ;

                                // The array is sized the same way as in the character branch: row
                                // count + 1, with a trailing "" slot.
                                if (_Ctrl.ComBoxDataTable.Rows.Count > 0)
                                    _Ctrl.ComBox_Items = new string[_Ctrl.ComBoxDataTable.Rows.Count + 1];


                                for (int i = 0; i < _Ctrl.ComBoxDataTable.Rows.Count; i++)
                                {
                                    //创建下拉菜单
                                    _Ctrl.ComBox_Items[i] = _Ctrl.ComBoxDataTable.Rows[i][_Ctrl.Ctrl_DataRow[_Ctrl.F_ByI_IndexData_String].ToString().Split(',')[1]].ToString();
                                }

                                //最后一个选项
                                _Ctrl.ComBox_Items[_Ctrl.ComBoxDataTable.Rows.Count] = "";
                            }
                        }

                        // An empty result, whether freshly queried or left empty by filtering,
                        // shows a "no selectable data" message and opens no dialog. The label text
                        // is stripped of "&#10;" line-break entities.
                        if (_Ctrl.ComBoxDataTable.Rows.Count == 0)
                        {
                            Global_Variables.FunctionSet.MessgeError(this, null, "" + _Ctrl.Ctrl_DataRow[_Ctrl.M_ColumnName].ToString().Trim().Replace("&#10;", "") + "没有可选资料。",
                                "", "", true);
                            return;
                        }

                        // This case is reached when the table came from the cache but the item
                        // array was never built. The array is rebuilt with the same row count + 1
                        // layout.
                        if (_Ctrl.ComBox_Items == null)
                        {
                            _Ctrl.ComBox_Items = new string[1];

                            if (_Ctrl.ComBoxDataTable.Rows.Count > 0)
                                _Ctrl.ComBox_Items = new string[_Ctrl.ComBoxDataTable.Rows.Count + 1];


                            for (int i = 0; i < _Ctrl.ComBoxDataTable.Rows.Count; i++)
                            {
                                //创建下拉菜单
                                _Ctrl.ComBox_Items[i] = _Ctrl.ComBoxDataTable.Rows[i][_Ctrl.Ctrl_DataRow[_Ctrl.F_ByI_IndexData_String].ToString().Split(',')[1]].ToString();
                            }

                            //最后一个选项
                            _Ctrl.ComBox_Items[_Ctrl.ComBoxDataTable.Rows.Count] = "";
                        }


                    }
                }
                else
                {

                    // Detail controls encode their index as -(100 + n). For example, Tag -103
                    // gives |−103| − 100 = 3, so D_CtrlList[3] is used.
                    tempctlindex = Math.Abs(tempctlindex) - 100;
                    _Ctrl = D_CtrlList[tempctlindex];

                }

                // This repeats the read-only check so that it also covers detail controls, which
                // skip the master block's check.
                if (_Ctrl.IsReadOnly)
                    return;
                if (_Ctrl.CtrlType.ToUpper() == "EditText".ToUpper())
                {
                    MyOnClick _MyOnClick = new MyOnClick();

                    // If the shared flag is already set, this tap only clears it and returns. A
                    // dialog opens only when the flag was clear, and the flag is set again just
                    // before building that dialog.
                    if (CommonVariable.System_IsDialogState)
                    {
                        CommonVariable.System_IsDialogState = false;
                        return;
                    }

                    CommonVariable.System_IsDialogState = true;

                    //创建内容
                    LinearLayout myDialog_LinearLayout = new LinearLayout(this);

                    // The layout is inflated against myDialog_LinearLayout for layout parameters
                    // only (attachToRoot is false). The dialog shows _View itself.
                    View _View = LayoutInflater.Inflate(Resource.Layout.Dialog_NameSelect, myDialog_LinearLayout, false);

                    Button Dialog_Button = _View.FindViewById<Button>(Resource.Id.Dialog_NameSelect_Btn);
                    EditText Dialog_Text = _View.FindViewById<EditText>(Resource.Id.Dialog_NameSelect_Text);
                    ListView Dialog_ListView = _View.FindViewById<ListView>(Resource.Id.Dialog_NameSelect_ListView);

                    //样式设置
                    TextView textView = _View.FindViewById<TextView>(Resource.Id.textView4);
                    ((View)textView.Parent).SetBackgroundResource(Resource.Drawable.Layout_ALL);
                    ((View)textView.Parent).LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(40);

                    myDialog_LinearLayout.SetBackgroundColor(Color.White);

                    Dialog_Button.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                    Dialog_Button.LayoutParameters.Width =  Global_Variables.FunctionSet.GetAndroid_Width(120);

                    Dialog_Text.SetBackgroundResource(Resource.Drawable.EditText_CSS);
                    Dialog_Text.SetTextColor(CommonVariable.EditTextColor);
                    textView.SetTextColor(CommonVariable.LabTextColor);



                    // TextSize reads back in pixels but is set in scaled units. The value is
                    // converted back before the global System_TextSize offset is added, so the
                    // scaling is not applied twice.
                    Dialog_Text.TextSize = Global_Variables.FunctionSet.TextSize_PX_TO_DB(Dialog_Text.TextSize) + CommonVariable.System_TextSize;
                    Dialog_Button.TextSize = Global_Variables.FunctionSet.TextSize_PX_TO_DB(Dialog_Button.TextSize) + CommonVariable.System_TextSize;

                    textView.TextSize = Global_Variables.FunctionSet.TextSize_PX_TO_DB(textView.TextSize) + CommonVariable.System_TextSize;



                    FentaRix.User_Dialog User_Dialog = new FentaRix.User_Dialog(this, Resource.Style.MyDialog);
                    // The field label is cleaned of "&#10;" entities and colons, then used in a
                    // "please select …:" title.
                    User_Dialog.SetTitle("请选择" + _Ctrl.Ctrl_DataRow[_Ctrl.M_ColumnName].ToString().Trim().Replace("&#10;", "").Replace(":", "") + ":");
                    User_Dialog.SetMessageView(_View);
                    _MyOnClick.Ctrl = _Ctrl;
                    _MyOnClick.Dialog = User_Dialog;


                    // The cancel button is given an empty handler, so this code does nothing
                    // further when it is pressed.
                    User_Dialog.SetButton1("取消", (senders, es) =>
                   {
                   });
                    User_Dialog.Show();

                    // The margins are changed on the button's existing layout-params object after
                    // the dialog is shown.
                    ViewGroup.MarginLayoutParams marginLayoutParams = (ViewGroup.MarginLayoutParams)Dialog_Button.LayoutParameters;
                    marginLayoutParams.SetMargins(5, 5, 5, 8);

                    // This fixed size replaces the scaled size computed for the button earlier.
                    Dialog_Button.TextSize = 12;

                    // MyOnClick receives the descriptor and the dialog, so its handlers can write
                    // the choice back and close the dialog.
                    Dialog_Button.Click += _MyOnClick.all_OnClick;

                    try
                    {

                        // The items are copied into adapter rows, including the trailing "" entry,
                        // whose role is left to the click handler. A null item array throws, and
                        // the empty catch swallows it, leaving the list without an adapter.
                        List<string> S = new List<string>();
                        for (int i = 0; i < _Ctrl.ComBox_Items.Length; i++)
                        {
                            S.Add(_Ctrl.ComBox_Items[i].ToString());
                        }


                        List<ComBoxItemData> data = new List<ComBoxItemData>();

                        for (int i = 0; i < S.Count; i++)
                        {
                            ComBoxItemData o = new ComBoxItemData();
                            o.ItemText = S[i].ToString();
                            o.TagString = S[i].ToString();
                            data.Add(o);
                        }

                        ComboxItemAdapter itemAdapter = new ComboxItemAdapter(this, data);

                        // The adapter's font size is raised by the same global offset as the other
                        // dialog text.
                        itemAdapter.Text_Size = itemAdapter.Text_Size + CommonVariable.System_TextSize;

                        Dialog_ListView.Adapter = itemAdapter;


                    }
                    catch { }
                    // The item-click handler is attached even if building the adapter failed.
                    Dialog_ListView.ItemClick += _MyOnClick.listView_ItemClick;
                }

                // Date fields do not use the list dialog. The picker type depends on the
                // descriptor's DateType value.
                if (_Ctrl.CtrlType.ToUpper() == "DateEditText".ToUpper())
                {

                    // CtrlName holds the control object itself, so the field's current text can be
                    // read from it.
                    EditText EditText1 = ((EditText)(_Ctrl.CtrlName));


                    DateTime _DateTime_Now;
                    // Non-empty text is parsed as a date, and unparsable text throws to the outer
                    // catch. Empty text falls back to the bill start date.
                    if (EditText1.Text != "")
                    {
                        _DateTime_Now = System.Convert.ToDateTime(EditText1.Text);
                    }
                    else
                    {
                        _DateTime_Now = CommonVariable.Bill_StartDate;
                    }


                    // An empty DateType, YG_DateType or DateType (compared case-insensitively)
                    // opens a date picker.
                    if (_Ctrl.Ctrl_DataRow["DateType"].ToString() == "" || _Ctrl.Ctrl_DataRow["DateType"].ToString().ToUpper() == "YG_DateType".ToUpper() || _Ctrl.Ctrl_DataRow["DateType"].ToString().ToUpper() == "DateType".ToUpper())
                    {
                        //弹窗日期控件


                        if (CommonVariable.System_IsDialogState)
                        {
                            CommonVariable.System_IsDialogState = false;
                            return;
                        }

                        CommonVariable.System_IsDialogState = true;


                        DatePicker NewDataPicker = new DatePicker(this);
                        NewDataPicker.DrawingCacheBackgroundColor = Color.Black;
                        NewDataPicker.CalendarViewShown = false;
                        // The picker starts at the parsed field value or the start date. The
                        // calendar view is hidden, which leaves the spinner-style fields.
                        NewDataPicker.DateTime = (_DateTime_Now);

                        User_Dialog User_Dialog = new User_Dialog(this, Resource.Style.MyDialog);

                        User_Dialog.SetTitle("请选择" + _Ctrl.Ctrl_DataRow[_Ctrl.M_ColumnName].ToString().Trim().Replace("&#10;", "").Replace(":", "") + ":");


                        User_Dialog.SetMessageView(NewDataPicker);



                        // All three buttons share DatePickerOnClick, so that handler has to tell
                        // "<<", cancel and confirm apart.
                        User_Dialog.SetButton1("<<", this.DatePickerOnClick);
                        User_Dialog.SetButton2("取消", this.DatePickerOnClick);
                        User_Dialog.SetButton3("确认", this.DatePickerOnClick);

                        User_Dialog.Show();
                    }


                    // YG_DateTime_Type opens a time picker instead. The same flag check and set is
                    // applied, independently of the date branch above.
                    if (_Ctrl.Ctrl_DataRow["DateType"].ToString().ToUpper() == "YG_DateTime_Type".ToUpper())
                    {
                        if (CommonVariable.System_IsDialogState)
                        {
                            CommonVariable.System_IsDialogState = false;
                            return;

                        }

                        CommonVariable.System_IsDialogState = true;

                        //弹窗时间控件

                        DateTime _DateTime_Now1;
                        // For time fields, empty text defaults to the current time, not the bill
                        // start date.
                        if (EditText1.Text != "")
                        {
                            _DateTime_Now1 = System.Convert.ToDateTime(EditText1.Text);
                        }
                        else
                        {
                            _DateTime_Now1 = DateTime.Now;
                        }

                        TimePicker NewTimePicker = new TimePicker(this);
                        // The picker uses 24-hour mode. Hour and minute are passed as Java Integer
                        // objects taken from the parsed or current time.
                        NewTimePicker.SetIs24HourView(Java.Lang.Boolean.True);
                        NewTimePicker.CurrentHour = new Java.Lang.Integer(_DateTime_Now1.Hour);


                        NewTimePicker.CurrentMinute = new Java.Lang.Integer(_DateTime_Now1.Minute);


                        User_Dialog User_Dialog = new User_Dialog(this, Resource.Style.MyDialog);

                        User_Dialog.SetTitle("请选择" + _Ctrl.Ctrl_DataRow[_Ctrl.M_ColumnName].ToString().Trim().Replace("&#10;", "").Replace(":", "") + ":");


                        User_Dialog.SetMessageView(NewTimePicker);



                        User_Dialog.SetButton1("取消", (senders, es) =>
                        {
                        });


                        // The default and confirm buttons share TimePickerOnClick. Cancel gets an
                        // empty handler.
                        User_Dialog.SetButton2("缺省", this.TimePickerOnClick);


                        User_Dialog.SetButton3("确认", this.TimePickerOnClick);

                        User_Dialog.Show();
                    }
                }

            }
            catch (Exception ex)
            {
                // Every failure in the method ends here, including the rethrown configuration
                // checks. The bill name is replaced with "" when it is null.
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "发现了错误：", BillName ?? "", true);
            }
        }

    }
}
