/*
 * Handles a tap on an input field of a bill form by opening the matching picker: a searchable list
 * dialog for ComBox fields, a date dialog for Date fields, or a 24-hour time dialog for TIME
 * columns. The sender's Tag selects the control's metadata, either from M_CtrlList (zero or
 * positive tags) or from D_CtrlList (negative tags). For master ComBox fields, the list rows are
 * loaded once through SQL and cached in ComBoxDataTable and ComBox_Items. The chosen value is
 * written both to the EditText and to the control's Ctrl_DataRow["Value"]. All three dialogs share
 * the global System_IsDialogState flag, and any exception ends in one error message box.
 */
using System;
using Environment = System.Environment;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using Android.App;
using Android.OS;
using Android.Text;
using Android.Widget;
using Android.Views;
using Android.Views.InputMethods;
using Android.Content;
using FentaRix;
using XH_Bill;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Activity : Activity
    {
        /// <summary>
        /// 模块下拉菜单
        /// </summary>
        public void ComBox_OnClick(object sender, EventArgs e)
        {
            // Reset first, so that if the tag can't be read as a number, the field is left at -1.
            LastKeyControlTag = -1;
            try
            {
                EditText editText1 = (EditText)sender;
                // The sign of the tag decides which list the control lives in. Zero and positive
                // values index M_CtrlList directly, and negative values are mapped into D_CtrlList
                // further down.
                int i = Convert.ToInt16(editText1.Tag);
                LastKeyControlTag = i;

                // The soft keyboard is hidden so the tap opens a picker instead of starting
                // typing. The manager wrapper is disposed right after use.
                InputMethodManager inputMgr = (InputMethodManager)this.GetSystemService(Activity.InputMethodService);
                inputMgr.HideSoftInputFromWindow(editText1.WindowToken, HideSoftInputFlags.None);
                inputMgr.Dispose();
                FentaRix.Struct_Class.CtrlMessage _Ctrl;
                // Only master controls (non-negative tags) get validation and lazy data loading
                // here. Detail controls skip straight to the dialog code with whatever
                // ComBox_Items they already hold.
                if (i >= 0)
                {
                    _Ctrl = M_CtrlList[i];
                    // A read-only master field ends the handler before any query runs.
                    if (_Ctrl.IsReadOnly)
                    {
                        return;
                    }

                    if (_Ctrl.CtrlType.ToUpper() == Enum_CtrlType.ComBox.ToString().ToUpper())
                    {
                        // In debug state the field template is checked before querying. SQLText
                        // must not be blank unless the column is DATE, DATETIME, TIME or BOOL.
                        // QueryField must be exactly two comma-separated names.
                        if (Global_Variables.IsDebugState)
                        {
                            try
                            {
                                string _QueryField = _Ctrl.Ctrl_DataRow["QueryField"].ToString();
                                string _TitleName = _Ctrl.Ctrl_DataRow["TitleName"].ToString();
                                string _ColumnName = _Ctrl.Ctrl_DataRow["ColumnName"].ToString();
                                if ((_Ctrl.ColumnType != Enum_ColumnType.DATE.ToString()) &&
                                    (_Ctrl.ColumnType != Enum_ColumnType.DATETIME.ToString()) &&
                                    (_Ctrl.ColumnType != Enum_ColumnType.TIME.ToString()) &&
                                    (_Ctrl.ColumnType != Enum_ColumnType.BOOL.ToString()))
                                {
                                    if (string.IsNullOrWhiteSpace(_Ctrl.Ctrl_DataRow["SQLText"].ToString()))
                                    {
                                        throw new Exception("请检查字段 " + _TitleName + " 的ComBox属性的SQL语句是否为空。" + Environment.NewLine +
                                            "单据字段名称：" + _ColumnName + "。" + Environment.NewLine +
                                            "错误原因：ComBox属性的SQL语句为NULL值。");
                                    }
                                }
                                if (string.IsNullOrWhiteSpace(_QueryField))
                                {
                                    throw new Exception("请检查字段 " + _TitleName + " 的主从字段定义。" + Environment.NewLine +
                                        "单据字段名称：" + _ColumnName + "。" + Environment.NewLine +
                                        "错误原因：主从字段定义为NULL值。");
                                }
                                else
                                {
                                    // For example, "ID,Name" splits into two parts and passes,
                                    // while "Name" or "A,B,C" throws.
                                    string[] _FieldS = _QueryField.Split(',');
                                    if (_FieldS.Length != 2)
                                    {
                                        throw new Exception("请检查字段 " + _TitleName + " 的主从字段定义。" + Environment.NewLine +
                                            "单据字段名称：" + _ColumnName + "。" + Environment.NewLine + 
                                            "错误原因：主从定义字段不正确。" + Environment.NewLine + 
                                            "正确格式应为：“主字段名称,从字段名称”。" + Environment.NewLine + 
                                            "检查字段：“" + _QueryField + "”。");
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // The message is shown here, and the exception is rethrown
                                // wrapped. The outer catch then reports it a second time and the
                                // dialog is not opened.
                                Global_Variables.FunctionSet.MessgeError(this, ex, ex.Message, "提示", BillName + " 模板自定义错。", true);
                                throw new Exception(ex.Message, ex);
                            }
                        }

                        // Data is loaded only when no table is cached or the cached table has no
                        // rows. A non-empty table from an earlier tap is reused, while an empty
                        // result is queried again on every tap.
                        bool _IsFill = true;
                        if (_Ctrl.ComBoxDataTable != null)
                        {
                            if (_Ctrl.ComBoxDataTable.Rows.Count > 0)
                            {
                                _IsFill = false;
                            }
                        }
                        if (_IsFill)
                        {
                            // Both branches run the same query and build the same item array. Only
                            // this branch, for NVARCHAR, VARCHAR, INT and FLOAT columns, narrows
                            // the rows by the user's warehouse list.
                            if ((_Ctrl.ColumnType == Enum_ColumnType.NVARCHAR.ToString()) ||
                                (_Ctrl.ColumnType == Enum_ColumnType.VARCHAR.ToString()) ||
                                (_Ctrl.ColumnType == Enum_ColumnType.INT.ToString()) ||
                                (_Ctrl.ColumnType == Enum_ColumnType.FLOAT.ToString()))
                            {
                                // The configured SQLText is handed to
                                // User_ChangeClass.Bill_Select_Before_Judge together with both
                                // control lists (by ref), this control and SelectRow. The string
                                // it returns is what gets executed.
                                string _SQLText = User_ChangeClass.Bill_Select_Before_Judge(this,
                                    BillName,
                                    Bill_TypeID,
                                    ref M_CtrlList,
                                    ref D_CtrlList,
                                    ref _Ctrl,
                                    _Ctrl.Ctrl_DataRow["SQLText"].ToString(),
                                    false, SelectRow);
                                //判断仓库权限
                                if (Global_Variables.CommonVariable.Store_Jurisdiction.Count > 0)
                                {
                                    // With a warehouse list present, the query result is expected
                                    // to carry a StoreID column, since the row filter below refers
                                    // to it.
                                    _Ctrl.ComBoxDataTable = Global_Variables.FunctionSet.ExecuteFill(this, _SQLText, null, true, false);
                                    string _Str = "";
                                    for (int s = 0; s < Global_Variables.CommonVariable.Store_Jurisdiction.Count; s++)
                                    {
                                        if (s == 0)
                                        {
                                            _Str = "'" + Global_Variables.CommonVariable.Store_Jurisdiction[s].ToString() + "'";
                                        }
                                        else
                                        {
                                            _Str += ",'" + Global_Variables.CommonVariable.Store_Jurisdiction[s].ToString() + "'";
                                        }
                                    }
                                    // The filter keeps rows whose StoreID is in the list built
                                    // above. For example, warehouses 01 and 02 give "StoreID
                                    // in('01','02')".
                                    _Ctrl.ComBoxDataTable.DefaultView.RowFilter = "StoreID in(" + _Str + ")";
                                    // ToTable copies only the filtered rows into a new table,
                                    // which replaces the cached unfiltered one.
                                    _Ctrl.ComBoxDataTable = _Ctrl.ComBoxDataTable.DefaultView.ToTable();
                                }
                                else
                                {
                                    _Ctrl.ComBoxDataTable = Global_Variables.FunctionSet.ExecuteFill(this, _SQLText, null, true, false);
                                }
                                // In debug state the result must contain both names from
                                // QueryField as columns. Otherwise the template error is shown and
                                // rethrown.
                                if (Global_Variables.IsDebugState)
                                {
                                    try
                                    {
                                        string _QueryField = _Ctrl.Ctrl_DataRow["QueryField"].ToString();
                                        string _TitleName = _Ctrl.Ctrl_DataRow["TitleName"].ToString();
                                        string _ColumnName = _Ctrl.Ctrl_DataRow["ColumnName"].ToString();
                                        if (!_Ctrl.ComBoxDataTable.Columns.Contains(_QueryField.Split(',')[0].ToString()))
                                        {
                                            throw new Exception("请检查字段 " + _TitleName + " 的数据是否返回。" + Environment.NewLine +
                                                "单据字段名称：" + _ColumnName + "。" + Environment.NewLine +
                                                "错误原因：返回的数据集合中未包含，" + _QueryField.Split(',')[0].ToString() + "。");
                                        }
                                        if (!_Ctrl.ComBoxDataTable.Columns.Contains(_QueryField.Split(',')[1].ToString()))
                                        {
                                            throw new Exception("请检查字段 " + _TitleName + " 的数据是否返回。" + Environment.NewLine +
                                                "单据字段名称：" + _ColumnName + "。" + Environment.NewLine +
                                                "错误原因：返回的数据集合中未包含，" + _QueryField.Split(',')[1].ToString() + "。");
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Global_Variables.FunctionSet.MessgeError(this, ex, ex.Message, "提示", BillName + " 模板自定义错。", true);
                                        throw new Exception(ex.Message, ex);
                                    }
                                }
                                // The item array always has one slot more than there are rows. An
                                // empty table therefore still yields a single blank item.
                                _Ctrl.ComBox_Items = new string[0 + 1];
                                if (_Ctrl.ComBoxDataTable.Rows.Count > 0)
                                {
                                    _Ctrl.ComBox_Items = new string[_Ctrl.ComBoxDataTable.Rows.Count + 1];
                                }
                                for (int i1 = 0; i1 < _Ctrl.ComBoxDataTable.Rows.Count; i1++)
                                {
                                    // Items are taken from the second QueryField column. With
                                    // "ID,Name" and three rows, slots 0 to 2 get the Name values
                                    // and slot 3 stays for the blank entry.
                                    _Ctrl.ComBox_Items[i1] = _Ctrl.ComBoxDataTable.Rows[i1][_Ctrl.Ctrl_DataRow["QueryField"].ToString().Split(',')[1].ToString()].ToString();
                                }
                                // The trailing empty string gives the list a blank choice, so the
                                // field can be cleared.
                                _Ctrl.ComBox_Items[_Ctrl.ComBoxDataTable.Rows.Count] = "";
                            }
                            else
                            {
                                // The other column types take the same path without warehouse
                                // filtering.
                                string _SQLText = User_ChangeClass.Bill_Select_Before_Judge(this,
                                    BillName,
                                    Bill_TypeID,
                                    ref M_CtrlList,
                                    ref D_CtrlList,
                                    ref _Ctrl,
                                    _Ctrl.Ctrl_DataRow["SQLText"].ToString(),
                                    false, SelectRow);
                                _Ctrl.ComBoxDataTable = Global_Variables.FunctionSet.ExecuteFill(this, _SQLText, null, true, false);
                                if (Global_Variables.IsDebugState)
                                {
                                    try
                                    {
                                        string _QueryField = _Ctrl.Ctrl_DataRow["QueryField"].ToString();
                                        string _TitleName = _Ctrl.Ctrl_DataRow["TitleName"].ToString();
                                        string _ColumnName = _Ctrl.Ctrl_DataRow["ColumnName"].ToString();
                                        if (!_Ctrl.ComBoxDataTable.Columns.Contains(_QueryField.Split(',')[0].ToString()))
                                        {
                                            throw new Exception("请检查字段 " + _TitleName + " 的数据是否返回。" + Environment.NewLine +
                                                "单据字段名称：" + _ColumnName + "。" + Environment.NewLine +
                                                "错误原因：返回的数据集合中未包含，" + _QueryField.Split(',')[0].ToString() + "。");
                                        }
                                        if (!_Ctrl.ComBoxDataTable.Columns.Contains(_QueryField.Split(',')[1].ToString()))
                                        {
                                            throw new Exception("请检查字段 " + _TitleName + " 的数据是否返回。" + Environment.NewLine +
                                                "单据字段名称：" + _ColumnName + "。" + Environment.NewLine +
                                                "错误原因：返回的数据集合中未包含，" + _QueryField.Split(',')[1].ToString() + "。");
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        Global_Variables.FunctionSet.MessgeError(this, ex, ex.Message, "提示", BillName + " 模板自定义错。", true);
                                        throw new Exception(ex.Message, ex);
                                    }
                                }
                                _Ctrl.ComBox_Items = new string[0 + 1];
                                if (_Ctrl.ComBoxDataTable.Rows.Count > 0)
                                {
                                    _Ctrl.ComBox_Items = new string[_Ctrl.ComBoxDataTable.Rows.Count + 1];
                                }
                                for (int i1 = 0; i1 < _Ctrl.ComBoxDataTable.Rows.Count; i1++)
                                {
                                    _Ctrl.ComBox_Items[i1] = _Ctrl.ComBoxDataTable.Rows[i1][_Ctrl.Ctrl_DataRow["QueryField"].ToString().Split(',')[1].ToString()].ToString();
                                }
                                _Ctrl.ComBox_Items[_Ctrl.ComBoxDataTable.Rows.Count] = "";
                            }
                        }

                        // If loading still produced no rows, the user is told to add such data
                        // first and no dialog opens. Colons are removed from the title for the
                        // message.
                        if (_Ctrl.ComBoxDataTable.Rows.Count == 0)
                        {
                            Global_Variables.FunctionSet.MessgeError(this, null,
                                "请先添加 " +
                                    _Ctrl.Ctrl_DataRow["TitleName"].ToString().Trim().Replace(":", "") +
                                    " 这项，数据再选择。", "", "", true);
                            return;
                        }

                        // Covers a cached table whose item array was never built: the items are
                        // rebuilt from it in the same rows-plus-one layout.
                        if (_Ctrl.ComBox_Items == null)
                        {
                            _Ctrl.ComBox_Items = new string[0 + 1];
                            if (_Ctrl.ComBoxDataTable.Rows.Count > 0)
                            {
                                _Ctrl.ComBox_Items = new string[_Ctrl.ComBoxDataTable.Rows.Count + 1];
                            }
                            for (int i1 = 0; i1 < _Ctrl.ComBoxDataTable.Rows.Count; i1++)
                            {
                                _Ctrl.ComBox_Items[i1] = _Ctrl.ComBoxDataTable.Rows[i1][_Ctrl.Ctrl_DataRow["QueryField"].ToString().Split(',')[1].ToString()].ToString();
                            }
                            _Ctrl.ComBox_Items[_Ctrl.ComBoxDataTable.Rows.Count] = "";
                        }
                    }
                }
                else
                {
                    // Negative tags encode detail controls with an offset of 100. For example, tag
                    // -103 gives Math.Abs(-103) - 100 = 3, which is D_CtrlList[3].
                    i = Math.Abs(i) - 100;
                    _Ctrl = D_CtrlList[i];
                }
                // Repeated here so detail controls, which bypassed the first check, also stop when
                // read-only.
                if (_Ctrl.IsReadOnly)
                {
                    return;
                }
                //ComBox
                if (_Ctrl.CtrlType.ToUpper() == Enum_CtrlType.ComBox.ToString().ToUpper())
                {

                    // A tap that arrives while the shared flag is set only clears it and opens
                    // nothing. Otherwise the flag is set and the dialog is built, so taps
                    // alternate between opening and skipping unless other code resets the flag.
                    if (Global_Variables.CommonVariable.System_IsDialogState)
                    {
                        Global_Variables.CommonVariable.System_IsDialogState = false;
                        return;
                    }
                    else
                    {
                        Global_Variables.CommonVariable.System_IsDialogState = true;
                    }

                    LinearLayout mView = new LinearLayout(this);
                    // The layout is inflated with mView as parent but not attached (false). Its
                    // layout parameters resolve against a LinearLayout, and the view is handed to
                    // the dialog below.
                    View ViewList = LayoutInflater.Inflate(Resource.Layout.Dialog_NameSelect, mView, false);

                    Button _Btn = ViewList.FindViewById<Button>(Resource.Id.Dialog_NameSelect_Btn);
                    EditText Dialog_Text = ViewList.FindViewById<EditText>(Resource.Id.Dialog_NameSelect_Text);


                    ListView Dialog_ListView = ViewList.FindViewById<ListView>(Resource.Id.Dialog_NameSelect_ListView);
                    TextView Dialog_Text1 = ViewList.FindViewById<TextView>(Resource.Id.textView4);
                    ((View)Dialog_Text1.Parent).SetBackgroundResource(Resource.Drawable.Layout_ALL);
                    ((View)Dialog_Text1.Parent).LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(40);

                    mView.SetBackgroundColor(Android.Graphics.Color.White);
                    _Btn.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                    _Btn.LayoutParameters.Width = Global_Variables.FunctionSet.GetAndroid_Width(120);
                    Dialog_Text.SetBackgroundResource(Resource.Drawable.EditText_CSS);
                    Dialog_Text.SetTextColor(Global_Variables.CommonVariable.EditTextColor);
                    Dialog_Text1.SetTextColor(Global_Variables.CommonVariable.LabTextColor);

                    // TextView.TextSize reads back in pixels but is set in scaled units. The pixel
                    // value is converted back first, then the global System_TextSize offset is
                    // added.
                    Dialog_Text.TextSize = Global_Variables.FunctionSet.TextSize_PX_TO_DB(Dialog_Text.TextSize) + Global_Variables.CommonVariable.System_TextSize;
                    Dialog_Text1.TextSize = Global_Variables.FunctionSet.TextSize_PX_TO_DB(Dialog_Text1.TextSize) + Global_Variables.CommonVariable.System_TextSize;
                    User_Dialog ShowList = new User_Dialog(this, Resource.Style.MyDialog);
                    // The title strips both ASCII and full-width colons from TitleName before
                    // prefixing it.
                    ShowList.SetTitle("请选择" + _Ctrl.Ctrl_DataRow["TitleName"].ToString().Trim().Replace(":", "").Replace("：", "") + "");
                    ShowList.SetMessageView(ViewList);
                    // The close button's handler does no work of its own.
                    ShowList.SetButton1("关闭", delegate (object sen, EventArgs dia)
                    {
                        return;
                    });
                    ShowList.Show();

                    _Btn.TextSize = 12;
                    ((ViewGroup.MarginLayoutParams)_Btn.LayoutParameters).SetMargins(5, 5, 5, 8);
                    _Btn.Click += delegate (object bc, EventArgs de)
                    {
                        try
                        {
                            //查询
                            string _Value = Dialog_Text.Text;
                            List<string> MyList = new List<string>();
                            for (int i1 = 0; i1 < _Ctrl.ComBox_Items.Length; i1++)
                            {
                                MyList.Add(_Ctrl.ComBox_Items[i1].ToString());
                            }
                        }
                        catch
                        {
                        }
                    };
                    // Each adapter entry uses the same string for text and tag, including the
                    // trailing blank. If ComBox_Items is null (possible for detail controls), the
                    // exception is swallowed and the list stays empty.
                    List<ComBoxItemData> _Myarr = new List<ComBoxItemData>();
                    try
                    {
                        List<string> MyList = new List<string>();
                        for (int i1 = 0; i1 < _Ctrl.ComBox_Items.Length; i1++)
                        {
                            MyList.Add(_Ctrl.ComBox_Items[i1].ToString());
                        }
                        for (int i1 = 0; i1 < MyList.Count; i1++)
                        {
                            ComBoxItemData _Item = new ComBoxItemData();
                            _Item.ItemText = MyList[i1].ToString();
                            _Item.TagString = MyList[i1].ToString();
                            _Myarr.Add(_Item);
                        }
                        ComboxItemAdapter _ComboxItemAdapter = new ComboxItemAdapter(this, _Myarr);
                        // The adapter's default text size is raised by the same global offset as
                        // the dialog fields.
                        _ComboxItemAdapter.Text_Size = _ComboxItemAdapter.Text_Size + Global_Variables.CommonVariable.System_TextSize;
                        Dialog_ListView.Adapter = _ComboxItemAdapter;
                    }
                    catch
                    { }

                    // The click position indexes _Myarr, which has the same order as the adapter.
                    // Picking the trailing blank entry therefore sets both the EditText and Value
                    // to an empty string.
                    Dialog_ListView.ItemClick += delegate (object ss, AdapterView.ItemClickEventArgs vv)
                    {
                        try
                        {
                            int i1 = vv.Position;

                            editText1.Text = _Myarr[i1].ItemText;
                            _Ctrl.Ctrl_DataRow["Value"] = editText1.Text;
                            // The dialog is hidden and then closed only after the value is stored.
                            // Errors are reported in a simple message box instead of propagating.
                            ShowList.hide();
                            ShowList.Close();
                        }
                        catch (Exception ex)
                        {
                            if (ex != null)
                            {
                                Global_Variables.FunctionSet.MessageBox(this, "异常:" + ex.Message);
                            }
                        }
                    };
                }


                //日期格式
                if (_Ctrl.CtrlType.ToUpper() == Enum_CtrlType.Date.ToString().ToUpper())
                {
                    EditText _CtrlText = (EditText)_Ctrl.CtrlName;
                    DateTime MyDateTime;
                    // Blank text starts the picker at Bill_StartDate. Non-blank text is parsed
                    // with Convert.ToDateTime, and unparsable text throws to the outer catch.
                    if (_CtrlText.Text != "")
                    {
                        MyDateTime = Convert.ToDateTime(_CtrlText.Text);
                    }
                    else
                    {
                        MyDateTime = Global_Variables.CommonVariable.Bill_StartDate;
                    }
                    // A blank ColumnType is treated like DATE or DATETIME and gets the date
                    // dialog.
                    if ((_Ctrl.Ctrl_DataRow["ColumnType"].ToString() == "") ||
                       (_Ctrl.Ctrl_DataRow["ColumnType"].ToString().ToUpper() == Enum_ColumnType.DATE.ToString().ToUpper()) ||
                       (_Ctrl.Ctrl_DataRow["ColumnType"].ToString().ToUpper() == Enum_ColumnType.DATETIME.ToString().ToUpper()))
                    {

                        // The same shared-flag toggle as in the list dialog decides whether this
                        // tap opens the date dialog.
                        if (Global_Variables.CommonVariable.System_IsDialogState)
                        {
                            Global_Variables.CommonVariable.System_IsDialogState = false;
                            return;
                        }
                        else
                        {
                            Global_Variables.CommonVariable.System_IsDialogState = true;
                        }

                        DatePicker NewDataPicker = new DatePicker(this);
                        NewDataPicker.DrawingCacheBackgroundColor = Android.Graphics.Color.Black;
                        // Hiding the calendar view leaves only the spinner-style date fields.
                        NewDataPicker.CalendarViewShown = false;
                        NewDataPicker.DateTime = MyDateTime;
                        User_Dialog ShowList = new User_Dialog(this, Resource.Style.MyDialog);
                        ShowList.SetTitle("设置" + _Ctrl.Ctrl_DataRow["TitleName"].ToString().Trim().Replace(":", "").Replace("：", "") + "");
                        ShowList.SetMessageView(NewDataPicker);
                        ShowList.SetButton1(this.Resources.GetString(Resource.String.btn1_Title), delegate (object vv, EventArgs jj)
                        {
                            // The date is rebuilt from the picker's year, month and day. Any
                            // ColumnType other than exactly "DATE" (including blank) also gets the
                            // current clock time, giving "yyyy-MM-dd HH:mm:ss".
                            _CtrlText.Text = new DateTime(NewDataPicker.DateTime.Year, NewDataPicker.DateTime.Month, NewDataPicker.DateTime.Day).ToString("yyyy-MM-dd");
                            if (_Ctrl.ColumnType != "DATE")
                            {
                                _CtrlText.Text = new DateTime(NewDataPicker.DateTime.Year, NewDataPicker.DateTime.Month, NewDataPicker.DateTime.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second).ToString("yyyy-MM-dd HH:mm:ss");
                            }
                            _Ctrl.Ctrl_DataRow["Value"] = _CtrlText.Text;
                            ShowList.hide();
                            ShowList.Close();
                        });
                        ShowList.SetButton2((this.Resources.GetString(Resource.String.btn2_Title)), delegate (object vv, EventArgs jj)
                        {
                            // The second button fills in the current date (or date and time),
                            // unless ColumnInfo or Location is "A". In that case it only closes
                            // the dialog without changing the value.
                            string _ColumnInfo = _Ctrl.Ctrl_DataRow["ColumnInfo"].ToString();

                            if ((_ColumnInfo != "A") && (_Ctrl.Ctrl_DataRow["Location"].ToString() != "A"))
                            {
                                _CtrlText.Text = DateTime.Now.ToString("yyyy-MM-dd");
                                if (_Ctrl.ColumnType != "DATE")
                                {
                                    _CtrlText.Text = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                                }
                                _Ctrl.Ctrl_DataRow["Value"] = _CtrlText.Text;
                            }
                            ShowList.hide();
                            ShowList.Close();
                        });
                        // The third button's handler does no work of its own.
                        ShowList.SetButton3("关闭", delegate (object sen, EventArgs dia)
                        {
                            return;
                        });
                        ShowList.Show();

                    }
                    // This is a separate check, so only a TIME ColumnType reaches it, which the
                    // date branch above never matches.
                    if (_Ctrl.Ctrl_DataRow["ColumnType"].ToString().ToUpper() == Enum_ColumnType.TIME.ToString().ToUpper())
                    {
                        // The shared-flag toggle applies to the time dialog as well.
                        if (Global_Variables.CommonVariable.System_IsDialogState)
                        {
                            Global_Variables.CommonVariable.System_IsDialogState = false;
                            return;
                        }
                        else
                        {
                            Global_Variables.CommonVariable.System_IsDialogState = true;
                        }
                        DateTime _Dt;
                        // Blank text starts the picker at the current time. Only the hour and
                        // minute of a parsed value are used.
                        if (_CtrlText.Text != "")
                        {
                            _Dt = Convert.ToDateTime(_CtrlText.Text);
                        }
                        else
                        {
                            _Dt = DateTime.Now;
                        }
                        TimePicker NewTimePicker = new TimePicker(this);
                        // The picker runs in 24-hour mode, so CurrentHour ranges over 0 to 23.
                        NewTimePicker.SetIs24HourView(Java.Lang.Boolean.True);
                        NewTimePicker.CurrentHour = new Java.Lang.Integer(_Dt.Hour);
                        NewTimePicker.CurrentMinute = new Java.Lang.Integer(_Dt.Minute);
                        User_Dialog ShowList = new User_Dialog(this, Resource.Style.MyDialog);
                        ShowList.SetTitle("设置" + _Ctrl.Ctrl_DataRow["TitleName"].ToString().Trim().Replace(":", "").Replace("：", "") + "");
                        ShowList.SetMessageView(NewTimePicker);
                        // The first and third buttons both carry the close label, and their
                        // handlers do no work of their own.
                        ShowList.SetButton1("关闭", delegate (object sen, EventArgs dia)
                        {
                            return;
                        });
                        ShowList.SetButton2("选择时间", delegate (object bd, EventArgs j)
                        {
                            // The stored text joins today's date with the picked hour and minute,
                            // zero-padded, and fixed seconds. For example, 9 and 5 give today's
                            // date followed by " 09:05:00", and any earlier date part is not kept.
                            _CtrlText.Text = DateTime.Now.ToString("yyyy-MM-dd") + " " +
                                NewTimePicker.CurrentHour.IntValue().ToString().PadLeft(2, '0') + ":" +
                                NewTimePicker.CurrentMinute.IntValue().ToString().PadLeft(2, '0') + ":" + "00";
                            _Ctrl.Ctrl_DataRow["Value"] = _CtrlText.Text;
                            ShowList.hide();
                            ShowList.Close();
                        });
                        ShowList.SetButton3("关闭", delegate (object sen, EventArgs dia)
                        {
                            return;
                        });
                        ShowList.Show();
                    }
                }
            }
            catch (Exception ex)
            {
                // Every failure in this handler, including rethrown template errors, ends here
                // with an error message naming the bill, or an empty name if BillName is null.
                Global_Variables.FunctionSet.MessgeError(this, ex, "", "异常：", BillName ?? "", true);
            }
        }
    }
}
