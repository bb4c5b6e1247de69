using Android.App;
using Android.Database;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using Mono.Data.Sqlite;
using System;
using Environment = System.Environment;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Global_Variables.CommonVariable;
using static FentaRix.Global_Variables.FunctionSet;
#if MISSING_NAMESPACE // no such classes in the project; nothing in this file uses them
using static XH_Bill.Bill.Bill_Update;
using static XH_Bill.Model.My_Task.My_Single;
using static XH_Bill.Reimbursement.Report_Account;
#endif

namespace XH_Bill
{
    public partial class Bill_Activity : Activity
    {
        /// <summary>
        /// 下拉选项控件按下事件
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void ComBox_OnClick(object sender, EventArgs e)
        {
            //可单独用来重置控件焦点
            ComBox_CtrlIndex = -1;
            // Every failure below, including the rethrown debug configuration errors, ends in the
            // outer catch, which shows one error dialog and returns without opening a picker.
            try
            {
                Struct_Class.CtrlMessage _Ctrl = null;
                // The sender must be an EditText whose Tag holds the control index as text; any
                // other sender or tag makes the cast or the parse throw, and the outer catch
                // handles it.
                var CurEditText = (EditText)sender;
                #region --判断是否可以操作下拉选项--
                //获取控件下标
                Int32 _CtrlIndex = Convert.ToInt16(CurEditText.Tag.ToString());
                // This is reset to -1 on entry and set here before any early return, so a
                // read-only or empty control still records which field was last tapped.
                ComBox_CtrlIndex = _CtrlIndex;
                // The soft keyboard is hidden first so it does not cover the pick list or the date
                // and time dialogs opened below.
                var _InputManger = (InputMethodManager)GetSystemService(Activity.InputMethodService);
                _InputManger.HideSoftInputFromWindow(CurEditText.WindowToken, 0);
                // The manager is disposed right away because it is not used again in this method.
                _InputManger.Dispose();
                // Index encoding: zero and positive tags point into M_CtrlList (master fields);
                // negative tags point into D_CtrlList (detail fields) after the offset in the else
                // branch.
                if (_CtrlIndex >= 0)
                {
                    //主控件
                    _Ctrl = M_CtrlList[_CtrlIndex];
                    // Read-only master fields return before any database query runs, so no list is
                    // loaded for them.
                    if (_Ctrl.IsReadOnly) { return; }
                    // The pick list is loaded and cached here only for master fields; a detail
                    // field relies on the ComBox_Items already stored on its control.
                    if (_Ctrl.CtrlType.ToUpper() == ctl_InputType.Spinner.ToUpper())
                    {
                        #region --判断下拉选项SQL是否有问题--
                        // These configuration checks run only in debug mode; in release a bad
                        // setup fails later, for example at a Split index or a missing column.
                        if (IsDebugState)
                        {
                            try
                            {
                                string LinkField = _Ctrl.Ctrl_DataRow[DB_Ctrl_Caption.FK_LinkField].ToString();
                                string CtrlName = _Ctrl.Ctrl_DataRow[DB_Ctrl_Caption.CtrlName].ToString();
                                string ComBoxSQL = _Ctrl.Ctrl_DataRow[DB_Ctrl_Caption.SelectSQL].ToString();
                                // A source table name is required only when the column type is not
                                // one of the four basic types listed here.
                                if (_Ctrl.ColumnType != ColumnType.Boolean && _Ctrl.ColumnType != ColumnType.DateTime && _Ctrl.ColumnType != ColumnType.Numeric && _Ctrl.ColumnType != ColumnType.VarChar)
                                    if (string.IsNullOrWhiteSpace(_Ctrl.Ctrl_DataRow[DB_Ctrl_Caption.Table_Name].ToString()))
                                    {
                                        throw new Exception("[" + CtrlName + "]选择的数据来源单据为空" + Environment.NewLine +
                                            "[" + LinkField + "]只允许在下拉选项中使用" + Environment.NewLine + "请联系管理员确保该项在数据依赖关系表单据类型不为空");
                                    }
                                // SelectSQL is not a query here but a column pair "Value,Text".
                                if (string.IsNullOrWhiteSpace(ComBoxSQL))
                                {
                                    throw new Exception("[" + CtrlName + "]选择的数据来源SQL字段为空" + Environment.NewLine +
                                        "[" + LinkField + "]只允许在下拉选项中使用" + Environment.NewLine + "请联系管理员确保该项在数据依赖关系表SQL字段中添加了正确的SQL语句");
                                }
                                // It must split into exactly two parts, so "Id,Name" passes while
                                // "Id" or "Id,Name,Code" is rejected.
                                if (ComBoxSQL.Split(',').Length != 2)
                                {
                                    throw new Exception("[" + CtrlName + "]选择的数据来源SQL字段错误" + Environment.NewLine +
                                        "[" + LinkField + "]只允许在下拉选项中使用" + Environment.NewLine + "请联系管理员确保该项在数据依赖关系表SQL字段中添加了正确的SQL语句" + Environment.NewLine +
                                        Environment.NewLine + "正确格式" + Environment.NewLine + "两个字段：Value,Text" + Environment.NewLine + "如下：" + ComBoxSQL + "");
                                }
                            }
                            catch (Exception ex)
                            {
                                // The error is shown here and then rethrown, so the outer catch
                                // stops the tap and shows a second, generic message.
                                MessgeError(this, ex, ex.Message, "下拉选项配置", BillName + "单据类型配置", true);
                                throw new Exception(ex.Message, ex);
                            }
                        }
                        #endregion

                        #region --绑定下拉选项--
                        // The query runs only when there is no cached table or the table is empty,
                        // so a list that has loaded rows is reused on later taps.
                        if (_Ctrl.ComBoxDataTable == null || _Ctrl.ComBoxDataTable.Rows.Count <= 0)
                        {
                            // Both branches load the list in the same way; only text column types
                            // also apply the store-permission filter.
                            if (_Ctrl.ColumnType == ColumnType.VarChar ||
                                _Ctrl.ColumnType == ColumnType.Char ||
                                _Ctrl.ColumnType == ColumnType.NVarChar ||
                                _Ctrl.ColumnType == ColumnType.NChar)
                            {
                                // The query text comes from Bill_Select_Before_Judge, which
                                // receives both control lists and the selected row by ref or value
                                // and may depend on the current bill state.
                                var CtrlListStr = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref _Ctrl,
                                    _Ctrl.Ctrl_DataRow[DB_Ctrl_Caption.Table_Name].ToString(), false,
                                    SelectRow);
                                //下拉选项存DataTable中
                                _Ctrl.ComBoxDataTable = FunctionSet.ExecuteFill(this, CtrlListStr, null, true, false);
                                //对BillMaster单子进行角色权限缩小检索范围
                                if (FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction.Count > 0)
                                {
                                    // This builds a quoted list from the permitted stores; for the
                                    // stores A and B it produces "'A','B'".
                                    string RoleWhere = "";
                                    for (int i = 0; i < FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction.Count; i++)
                                    {
                                        // The first entry has no leading comma, so the result
                                        // never starts with one.
                                        if (i == 0)
                                        {
                                            RoleWhere = "'" + FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction[i].ToString() + "'";
                                        }
                                        else
                                        {
                                            RoleWhere += ",'" + FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction[i].ToString() + "'";
                                        }
                                    }
                                    //加载门店权限

                                    _Ctrl.ComBoxDataTable.DefaultView.RowFilter = " " + _Ctrl.Ctrl_DataRow[DB_Ctrl_Caption.SelectSQL].ToString().Split(',')[1].ToString() + " IN (" + RoleWhere + ")";
                                    // ToTable replaces the cached table with the filtered copy, so
                                    // the row count and item array below reflect only permitted
                                    // rows.
                                    _Ctrl.ComBoxDataTable = _Ctrl.ComBoxDataTable.DefaultView.ToTable();
                                }
                                #region --判断显示值和实际值得名称是否一致--
                                // The column check runs after the query because it needs the
                                // returned schema to see whether both configured names exist.
                                if (IsDebugState)
                                {
                                    try
                                    {
                                        string LinkField = _Ctrl.Ctrl_DataRow[DB_Ctrl_Caption.FK_LinkField].ToString();
                                        string CtrlName = _Ctrl.Ctrl_DataRow[DB_Ctrl_Caption.CtrlName].ToString();
                                        string ComBoxSQL = _Ctrl.Ctrl_DataRow[DB_Ctrl_Caption.SelectSQL].ToString();
                                        // Column names are matched exactly as written in
                                        // SelectSQL, with no trimming, so "Id, Name" looks for a
                                        // column named " Name".
                                        if (!_Ctrl.ComBoxDataTable.Columns.Contains(ComBoxSQL.Split(',')[0].ToString()))
                                        {
                                            throw new Exception("[" + CtrlName + "]选择的数据来源SQL字段错误" + Environment.NewLine +
                                                "[" + LinkField + "]只允许在下拉选项中使用" + Environment.NewLine + "请联系管理员确保该项在数据依赖关系表SQL字段中添加了正确的SQL语句" + Environment.NewLine +
                                                Environment.NewLine + "SQL没有以下字段" + Environment.NewLine + ComBoxSQL.Split(',')[0].ToString() + "");
                                        }
                                        if (!_Ctrl.ComBoxDataTable.Columns.Contains(ComBoxSQL.Split(',')[1].ToString()))
                                        {
                                            throw new Exception("[" + CtrlName + "]选择的数据来源SQL字段错误" + Environment.NewLine +
                                                "[" + LinkField + "]只允许在下拉选项中使用" + Environment.NewLine + "请联系管理员确保该项在数据依赖关系表SQL字段中添加了正确的SQL语句" + Environment.NewLine +
                                                Environment.NewLine + "SQL没有以下字段" + Environment.NewLine + ComBoxSQL.Split(',')[1].ToString() + "");
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        MessgeError(this, ex, ex.Message, "下拉选项配置", BillName + "单据类型配置", true);
                                        throw new Exception(ex.Message, ex);
                                    }
                                }
                                #endregion
                                // The array holds one slot per row plus one empty entry for a
                                // blank choice; 3 rows give 4 items, and index 3 is "".
                                _Ctrl.ComBox_Items = new string[1];
                                if (_Ctrl.ComBoxDataTable.Rows.Count > 0)
                                {
                                    //实现下拉框要包含一个空值
                                    _Ctrl.ComBox_Items = new string[_Ctrl.ComBoxDataTable.Rows.Count + 1];
                                }
                                // Only the Text column is stored in the items; the Value column is
                                // not carried into the list.
                                for (int i = 0; i < _Ctrl.ComBoxDataTable.Rows.Count; i++)
                                {
                                    _Ctrl.ComBox_Items[i] = _Ctrl.ComBoxDataTable.Rows[i][_Ctrl.Ctrl_DataRow[DB_Ctrl_Caption.SelectSQL].ToString().Split(',')[1].ToString()].ToString();
                                }
                                // The last slot is always set to "", so the blank choice appears
                                // at the end of the list.
                                _Ctrl.ComBox_Items[_Ctrl.ComBoxDataTable.Rows.Count] = "";
                            }
                            else
                            {
                                // Non-text column types load the same list without the store
                                // filter.
                                var CtrlListStr = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref _Ctrl,
                                    _Ctrl.Ctrl_DataRow[DB_Ctrl_Caption.Table_Name].ToString(), false,
                                    SelectRow);
                                //下拉选项存DataTable中
                                _Ctrl.ComBoxDataTable = FunctionSet.ExecuteFill(this, CtrlListStr, null, true, false);
                                #region --判断显示值和实际值得名称是否一致--
                                if (IsDebugState)
                                {
                                    try
                                    {
                                        string LinkField = _Ctrl.Ctrl_DataRow[DB_Ctrl_Caption.FK_LinkField].ToString();
                                        string CtrlName = _Ctrl.Ctrl_DataRow[DB_Ctrl_Caption.CtrlName].ToString();
                                        string ComBoxSQL = _Ctrl.Ctrl_DataRow[DB_Ctrl_Caption.SelectSQL].ToString();
                                        if (!_Ctrl.ComBoxDataTable.Columns.Contains(ComBoxSQL.Split(',')[0].ToString()))
                                        {
                                            throw new Exception("[" + CtrlName + "]选择的数据来源SQL字段错误" + Environment.NewLine +
                                                "[" + LinkField + "]只允许在下拉选项中使用" + Environment.NewLine + "请联系管理员确保该项在数据依赖关系表SQL字段中添加了正确的SQL语句" + Environment.NewLine +
                                                Environment.NewLine + "SQL没有以下字段" + Environment.NewLine + ComBoxSQL.Split(',')[0].ToString() + "");
                                        }
                                        if (!_Ctrl.ComBoxDataTable.Columns.Contains(ComBoxSQL.Split(',')[1].ToString()))
                                        {
                                            throw new Exception("[" + CtrlName + "]选择的数据来源SQL字段错误" + Environment.NewLine +
                                                "[" + LinkField + "]只允许在下拉选项中使用" + Environment.NewLine + "请联系管理员确保该项在数据依赖关系表SQL字段中添加了正确的SQL语句" + Environment.NewLine +
                                                Environment.NewLine + "SQL没有以下字段" + Environment.NewLine + ComBoxSQL.Split(',')[1].ToString() + "");
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        MessgeError(this, ex, ex.Message, "下拉选项配置", BillName + "单据类型配置", true);
                                        throw new Exception(ex.Message, ex);
                                    }
                                }
                                #endregion
                                // This builds the same row-count-plus-one layout as the text
                                // branch.
                                _Ctrl.ComBox_Items = new string[1];
                                if (_Ctrl.ComBoxDataTable.Rows.Count > 0)
                                {
                                    //实现下拉框要包含一个空值
                                    _Ctrl.ComBox_Items = new string[_Ctrl.ComBoxDataTable.Rows.Count + 1];
                                }
                                for (int i = 0; i < _Ctrl.ComBoxDataTable.Rows.Count; i++)
                                {
                                    _Ctrl.ComBox_Items[i] = _Ctrl.ComBoxDataTable.Rows[i][_Ctrl.Ctrl_DataRow[DB_Ctrl_Caption.SelectSQL].ToString().Split(',')[1].ToString()].ToString();
                                }
                                _Ctrl.ComBox_Items[_Ctrl.ComBoxDataTable.Rows.Count] = "";
                            }

                        }
                        // An empty result, whether from the query or from the store filter, shows
                        // a message and opens no dialog. The empty table stays cached, so the next
                        // tap queries again.
                        if (_Ctrl.ComBoxDataTable.Rows.Count == 0)
                        {
                            FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "当前选择下拉控件数据为空" + _Ctrl.Ctrl_DataRow[DB_Ctrl_Caption.CtrlName].ToString().Trim().Replace("&nbsp;", "") + "）没有任何项", "", "", true);
                            return;
                        }
                        // When the table came from the cache but the items were never built, they
                        // are rebuilt here with the same plus-one blank layout.
                        if (_Ctrl.ComBox_Items == null)
                        {
                            _Ctrl.ComBox_Items = new string[1];
                            if (_Ctrl.ComBoxDataTable.Rows.Count > 0)
                            {
                                //实现下拉框要包含一个空值
                                _Ctrl.ComBox_Items = new string[_Ctrl.ComBoxDataTable.Rows.Count + 1];
                            }
                            for (int i = 0; i < _Ctrl.ComBoxDataTable.Rows.Count; i++)
                            {
                                _Ctrl.ComBox_Items[i] = _Ctrl.ComBoxDataTable.Rows[i][_Ctrl.Ctrl_DataRow[DB_Ctrl_Caption.SelectSQL].ToString().Split(',')[1].ToString()].ToString();
                            }
                            _Ctrl.ComBox_Items[_Ctrl.ComBoxDataTable.Rows.Count] = "";
                        }
                        #endregion
                    }
                }
                else
                {
                    // A detail tag is stored as -(100 + index); for example, a tag of -103 gives
                    // |−103| − 100 = 3.
                    _CtrlIndex = Math.Abs(_CtrlIndex) - 100;
                    _Ctrl = D_CtrlList[_CtrlIndex];
                }

                // This is the read-only check for detail fields; master fields were already
                // checked before loading.
                if (_Ctrl.IsReadOnly) { return; }
                #endregion

                #region --选择下拉选项--
                //绑定下拉集合
                if (_Ctrl.CtrlType.ToUpper() == ctl_InputType.Spinner.ToUpper())
                {
                    #region --下拉框--
                    // System_IsDialogState acts as a shared toggle. When it is set, this tap only
                    // clears it and opens nothing, so a tap that arrives while the flag is still
                    // set is absorbed.
                    if (FentaRix.Global_Variables.CommonVariable.System_IsDialogState)
                    {
                        // The flag is set when a dialog opens and is not cleared by the dialog
                        // buttons in this method, so the next tap on any field only resets it.
                        FentaRix.Global_Variables.CommonVariable.System_IsDialogState = false;
                        return;
                    }
                    else
                    {
                        //下拉选项选择
                        FentaRix.Global_Variables.CommonVariable.System_IsDialogState = true;
                        //创建对象
                        var _MessageView = new LinearLayout(this);
                        //创建布局
                        View _View = LayoutInflater.Inflate(Resource.Layout.Dialog_NameSelect, _MessageView, false);
                        //获取控件
                        var Dialog_CallBack_Btn = _View.FindViewById<Button>(Resource.Id.Dialog_NameSelect_Btn);
                        // These view ids come from the Dialog_NameSelect layout; if the layout
                        // changes, these lookups return null.
                        var Dialog_NameSelect_Text = _View.FindViewById<EditText>(Resource.Id.Dialog_NameSelect_Text);
                        var Dialog_NameSelect_ListView = _View.FindViewById<ListView>(Resource.Id.Dialog_NameSelect_ListView);
                        var Dialog_NameSelect_txt_Title = _View.FindViewById<TextView>(Resource.Id.textView4);
                        ((View)Dialog_NameSelect_txt_Title.Parent).SetBackgroundResource(Resource.Drawable.Layout_ALL);
                        ((View)Dialog_NameSelect_txt_Title.Parent).LayoutParameters.Height = FunctionSet.GetAndroid_Height(40);
                        _MessageView.SetBackgroundColor(Android.Graphics.Color.White);
                        Dialog_CallBack_Btn.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                        Dialog_CallBack_Btn.LayoutParameters.Width = FunctionSet.GetAndroid_Width(120);
                        Dialog_NameSelect_Text.SetBackgroundResource(Resource.Drawable.EditText_CSS);
                        Dialog_NameSelect_Text.SetTextColor(CommonVariable.EditTextColor);
                        Dialog_NameSelect_txt_Title.SetTextColor(CommonVariable.LabTextColor);
                        // The TextSize getter returns pixels, so it is converted back and the
                        // user's size offset is added; adding the offset to the raw value would
                        // scale it twice.
                        Dialog_NameSelect_Text.TextSize = FunctionSet.TextSize_PX_TO_DB(Dialog_NameSelect_Text.TextSize) + CommonVariable.System_TextSize;
                        Dialog_NameSelect_txt_Title.TextSize = FunctionSet.TextSize_PX_TO_DB(Dialog_NameSelect_txt_Title.TextSize) + CommonVariable.System_TextSize;
                        ((ViewGroup.MarginLayoutParams)Dialog_CallBack_Btn.LayoutParameters).SetMargins(5, 5, 5, 8);

                        // The dialog is shown before the click handlers are attached; this works
                        // because the handlers are used only after later user taps.
                        User_Dialog _AndroidShow = new User_Dialog(this, Resource.Style.MyDialog);
                        _AndroidShow.SetTitle("本次任务》" + _Ctrl.Ctrl_DataRow[DB_Ctrl_Caption.CtrlName].ToString().Trim().Replace("&nbsp;", "").Replace("&nbsp", "") + "");
                        _AndroidShow.SetMessageView(_View);
                        // The cancel button only closes the dialog and changes no field value.
                        _AndroidShow.SetButton1("取消", (object sender1, EventArgs e1) => { });
                        _AndroidShow.Show();




                        //最新字体设置
                        Dialog_CallBack_Btn.TextSize = 12;
                        //绑定回调按钮
                        Dialog_CallBack_Btn.Click += delegate
                        {
                            try
                            {
                                // All spaces are removed from the search text, so "ab c" searches
                                // for "abc". The items themselves are not stripped of spaces.
                                string ComBoxText = Dialog_NameSelect_Text.Text.Trim().Replace(" ", "");
                                // An empty search is refused so that a search always narrows the
                                // full list already shown.
                                if (string.IsNullOrWhiteSpace(ComBoxText))
                                {
                                    FunctionSet.Messge(this, "请先进行数据搜索，缩小过滤范围", "操作提示", "确认", FentaRix.MessgeType.Warning);
                                    return;
                                }
                                var view = LayoutInflater.Inflate(Resource.Layout.CustomToastLayout, null);
                                var txtInfo = view.FindViewById<TextView>(Resource.Id.txtInfo);
                                // The toast reports loading progress and later shows the match
                                // count.
                                teness_Toast toast = new teness_Toast(this);
                                toast.SetGravity(GravityFlags.Center, 0, 0);
                                toast.SetResetTime(false);
                                toast.SetResetGravity(false);
                                toast.Duration = ToastLength.Short;
                                txtInfo.Text = "正在加载中。。。";
                                toast.View = view;
                                toast.Show();
                                // Filtering runs on a worker thread; views may only be touched
                                // inside RunOnUiThread.
                                new Thread(new ThreadStart(delegate
                                {
                                    try
                                    {
                                        List<string> _ItemList = new List<string>();
                                        // The worker reads _Ctrl.ComBox_Items directly, so the
                                        // array must not be replaced while a search is running.
                                        for (int i = 0; i < _Ctrl.ComBox_Items.Length; i++)
                                        {
                                            _ItemList.Add(_Ctrl.ComBox_Items[i] + "");
                                        }
                                        List<ComBoxItemData> List = new List<ComBoxItemData>();
                                        // The count uses the same ordinal, case-sensitive
                                        // substring test as the loop, so it equals the number of
                                        // rows shown. The blank item never matches a non-empty
                                        // search.
                                        int count = _ItemList.Where(t => t.Contains(ComBoxText)).Count();
                                        for (int i = 0; i < _ItemList.Count; i++)
                                        {
                                            if (!string.IsNullOrWhiteSpace(ComBoxText))
                                            {
                                                if (_ItemList[i].Contains(ComBoxText))
                                                {
                                                    ComBoxItemData item = new ComBoxItemData();
                                                    item.ItemText = _ItemList[i] + "";
                                                    item.TagString = _ItemList[i] + "";
                                                    List.Add(item);
                                                }
                                            }
                                        }
                                        // The adapter is built off the UI thread but attached on
                                        // it.
                                        ComboxItemAdapter CtrlItemAdapter = new ComboxItemAdapter(this, List);
                                        CtrlItemAdapter.Text_Size += FentaRix.Global_Variables.CommonVariable.System_TextSize;
                                        RunOnUiThread(() =>
                                        {
                                            txtInfo.Text = "加载完成（" + count + " 条）";
                                            Dialog_NameSelect_ListView.Adapter = CtrlItemAdapter;
                                        });
                                        // The pause keeps the count visible on the toast before it
                                        // is cancelled.
                                        Thread.Sleep(800);
                                        RunOnUiThread(() =>
                                        {
                                            toast.Cancel();
                                        });
                                    }
                                    catch (Exception e2)
                                    {
                                        RunOnUiThread(() =>
                                        {
                                            toast.Cancel();
                                        });
                                        // This message is raised from the worker thread, not
                                        // inside RunOnUiThread.
                                        FunctionSet.Messge(this, e2.Message, "操作提示", "确认", FentaRix.MessgeType.Exclamation);
                                    }
                                })).Start();
                            }
                            catch { }
                        };

                        // The first display lists every item, including the trailing blank entry.
                        try
                        {
                            List<string> _ItemList = new List<string>();
                            for (int i = 0; i < _Ctrl.ComBox_Items.Length; i++)
                            {
                                // ToString throws on a null item; with the plus-one layout every
                                // slot is filled, so no item is null.
                                _ItemList.Add(_Ctrl.ComBox_Items[i].ToString());
                            }
                            List<ComBoxItemData> List = new List<ComBoxItemData>();
                            for (int i = 0; i < _ItemList.Count; i++)
                            {
                                ComBoxItemData item = new ComBoxItemData();
                                item.ItemText = _ItemList[i].ToString();
                                item.TagString = _ItemList[i].ToString();
                                List.Add(item);
                            }
                            ComboxItemAdapter CtrlItemAdapter = new ComboxItemAdapter(this, List);
                            CtrlItemAdapter.Text_Size += FentaRix.Global_Variables.CommonVariable.System_TextSize;
                            Dialog_NameSelect_ListView.Adapter = CtrlItemAdapter;
                        }
                        catch { }

                        // Tapping an item writes its text into the target view and closes the
                        // dialog; the value stored is the displayed Text, not the Value column.
                        Dialog_NameSelect_ListView.ItemClick += delegate (object sender1, AdapterView.ItemClickEventArgs e1)
                        {
                            // The target view is found through the adapter's _Ctrl_IsDetail and
                            // _Ctrl_Row rather than through _Ctrl, so the adapter must carry the
                            // row tag of the field that opened the dialog.
                            var CtrlItemAdapter = (ComboxItemAdapter)((ListView)sender1).Adapter;
                            var TextValue_Str = e1.View.FindViewById<TextView>(Resource.Id.ItemTextView).Text;
                            //因为之前从数据库获取下拉选项的类型已经确定，所以只用判断控件类型即可
                            var CurTextView = (CtrlItemAdapter._Ctrl_IsDetail ? DetailLayout : MasterLayout).FindViewWithTag(CtrlItemAdapter._Ctrl_Row);
                            // The editor kind is read by reflection from a public field named
                            // ControlStyleTag; a view without that field makes GetField return
                            // null and the GetValue call throw.
                            if ((int)CurTextView.GetType().GetField("ControlStyleTag").GetValue(CurTextView) == (int)MyEditorStyleEnum.CheckBox ||
                                (int)CurTextView.GetType().GetField("ControlStyleTag").GetValue(CurTextView) == (int)MyEditorStyleEnum.Switch)
                            {
                                ((Switch)CurTextView).Text = TextValue_Str;
                            }
                            else if ((int)CurTextView.GetType().GetField("ControlStyleTag").GetValue(CurTextView) == (int)MyEditorStyleEnum.AutoCompleteTextView)
                            {
                                ((AutoCompleteTextView)CurTextView).Text = TextValue_Str;
                            }
                            else if ((int)CurTextView.GetType().GetField("ControlStyleTag").GetValue(CurTextView) == (int)MyEditorStyleEnum.EditText ||
                                (int)CurTextView.GetType().GetField("ControlStyleTag").GetValue(CurTextView) == (int)MyEditorStyleEnum.EditText_Int ||
                                (int)CurTextView.GetType().GetField("ControlStyleTag").GetValue(CurTextView) == (int)MyEditorStyleEnum.EditText_Double ||
                                (int)CurTextView.GetType().GetField("ControlStyleTag").GetValue(CurTextView) == (int)MyEditorStyleEnum.Text ||
                                (int)CurTextView.GetType().GetField("ControlStyleTag").GetValue(CurTextView) == (int)MyEditorStyleEnum.Lab)
                            {
                                ((TextView)CurTextView).Text = TextValue_Str;
                            }
                            else if ((int)CurTextView.GetType().GetField("ControlStyleTag").GetValue(CurTextView) == (int)MyEditorStyleEnum.Spinner)
                            {
                                // For a spinner the text is matched against its own adapter's
                                // items, and the first exact match is selected.
                                var Spinner_Items = (ComboxItemAdapter)((Spinner)CurTextView).Adapter;
                                // When no item matches, the spinner falls back to position 0.
                                int Pos = 0;
                                for (int p = 0; p < Spinner_Items.Count; p++)
                                {
                                    if (Spinner_Items[p].ItemText == TextValue_Str)
                                    {
                                        Pos = p;
                                        break;
                                    }
                                }
                                ((Spinner)CurTextView).SetSelection(Pos);
                            }
                            // The dialog closes only after the value is written; an exception
                            // above leaves it open.
                            _AndroidShow.Cancel();
                        };
                        #endregion

                    }
                }
                // This test is separate from the spinner test, so only one branch runs as long as
                // CtrlType names a single kind.
                if (_Ctrl.CtrlType.ToUpper() == ctl_InputType.DatePicker.ToUpper())
                {

                    #region --选择日期--
                    //获取文本内的信息
                    var EditText1 = (EditText)_Ctrl.CtrlName;
                    // An existing field value must parse with Convert.ToDateTime under the current
                    // culture; otherwise the tap fails into the outer catch.
                    DateTime DateValue;
                    if (EditText1.Text != "")
                    {
                        DateValue = Convert.ToDateTime(EditText1.Text);
                    }
                    else
                    {
                        // An empty field opens the picker at Bill_StartDate instead of today.
                        DateValue = CommonVariable.Bill_StartDate;
                    }

                    //判断时间类型按钮选中
                    if (_Ctrl.Ctrl_DataRow[DB_Ctrl_Caption.DateType].ToString() == "" || _Ctrl.Ctrl_DataRow[DB_Ctrl_Caption.DateType].ToString().ToUpper() == ctl_DateType.Date.ToUpper() || _Ctrl.Ctrl_DataRow[DB_Ctrl_Caption.DateType].ToString().ToUpper() == ctl_DateType.DateTime.ToUpper())
                    {
                        //创建一个DatePicker布局

                        if (FentaRix.Global_Variables.CommonVariable.System_IsDialogState)
                        {
                            FentaRix.Global_Variables.CommonVariable.System_IsDialogState = false;
                            return;
                        }
                        else
                        {
                            FentaRix.Global_Variables.CommonVariable.System_IsDialogState = true;
                            //弹出窗口 

                            var NewDataPicker = new DatePicker(this);
                            // The calendar view is turned off, leaving only the spinner-style date
                            // fields.
                            NewDataPicker.DrawingCacheBackgroundColor = Android.Graphics.Color.Black;
                            NewDataPicker.CalendarViewShown = false;
                            NewDataPicker.DateTime = DateValue;

                            //创建窗口
                            FentaRix.User_Dialog _AndroidShow = new FentaRix.User_Dialog(this, FentaRix.Resource.Style.MyDialog);
                            _AndroidShow.SetTitle("本次任务》" + _Ctrl.Ctrl_DataRow[DB_Ctrl_Caption.CtrlName].ToString().Trim().Replace("&nbsp;", "").Replace("&nbsp", "") + "");
                            _AndroidShow.SetMessageView(NewDataPicker);
                            _AndroidShow.SetButton1("确认", (object sender1, EventArgs e1) =>
                            {
                                try
                                {
                                    // The text is built without zero padding, so March 5 gives
                                    // "-3-5". Code that reads this field must accept one-digit
                                    // months and days.
                                    int yeat = NewDataPicker.DateTime.Year;
                                    int month = NewDataPicker.DateTime.Month;
                                    int day = NewDataPicker.DateTime.Day;
                                    _Ctrl.CtrlName.Text = yeat + "-" + month + "-" + day + "";
                                    string Get_Text = _Ctrl.CtrlName.Text;
                                    // The string built above always contains digits and dashes, so
                                    // this fallback branch does not run when the confirm button is
                                    // used.
                                    if (Get_Text == "")
                                    {
                                        _Ctrl.CtrlName.Text = (new DateTime(2008, 12, 29)).ToString("yyyy-MM-dd");
                                    }
                                }
                                catch
                                {
                                }
                            });
                            // Clear sets the field to an empty string, which makes the next open
                            // start from Bill_StartDate.
                            _AndroidShow.SetButton2("清除", ((object sender1, EventArgs e1) =>
                            {
                                try
                                {
                                    _Ctrl.CtrlName.Text = "";
                                }
                                catch
                                {
                                }
                            }));
                            _AndroidShow.SetButton3("取消", ((object sender1, EventArgs e1) =>
                            {

                            }));
                            _AndroidShow.Show();

                        }
                    }
                    // A Time type opens only the time picker; a DateType value outside these three
                    // opens nothing.
                    if (_Ctrl.Ctrl_DataRow[DB_Ctrl_Caption.DateType].ToString().ToUpper() == ctl_DateType.Time.ToUpper())
                    {
                        //仅允许选择时间
                        if (FentaRix.Global_Variables.CommonVariable.System_IsDialogState)
                        {
                            FentaRix.Global_Variables.CommonVariable.System_IsDialogState = false;
                            return;
                        }
                        else
                        {
                            FentaRix.Global_Variables.CommonVariable.System_IsDialogState = true;
                            // An empty field starts the time picker at the current device time,
                            // unlike the date branch.
                            DateTime DateValue1;
                            if (EditText1.Text != "")
                            {
                                DateValue1 = Convert.ToDateTime(EditText1.Text);
                            }
                            else
                            {
                                DateValue1 = DateTime.Now;
                            }
                            //弹出窗口 
                            var NewTimePicker = new TimePicker(this);
                            // The picker runs in 24-hour mode, so the stored hour ranges from 0 to
                            // 23.
                            NewTimePicker.SetIs24HourView(Java.Lang.Boolean.True);
                            // The int is boxed through Java.Lang.Object to fit the Java Integer
                            // property.
                            NewTimePicker.CurrentHour = (Java.Lang.Integer)(Java.Lang.Object)DateValue1.Hour;
                            NewTimePicker.CurrentMinute = (Java.Lang.Integer)(Java.Lang.Object)DateValue1.Minute;
                            //创建窗口
                            FentaRix.User_Dialog _AndroidShow = new FentaRix.User_Dialog(this, FentaRix.Resource.Style.MyDialog);
                            _AndroidShow.SetTitle("本次任务》" + _Ctrl.Ctrl_DataRow[DB_Ctrl_Caption.CtrlName].ToString().Trim().Replace("&nbsp;", "").Replace("&nbsp", "") + "");
                            _AndroidShow.SetMessageView(NewTimePicker);
                            _AndroidShow.SetButton1("取消", (object sender1, EventArgs e1) => { });
                            _AndroidShow.SetButton2("确认", ((object sender1, EventArgs e1) =>
                            {
                                // The time is written without padding, so 9:05 is stored as "9:5".
                                int hour = NewTimePicker.CurrentHour.IntValue();
                                int miunte = NewTimePicker.CurrentMinute.IntValue();
                                _Ctrl.CtrlName.Text = hour + ":" + miunte + "";
                                string Get_Text = _Ctrl.CtrlName.Text;
                                if (Get_Text == "")
                                {
                                    _Ctrl.CtrlName.Text = (new DateTime(2008, 12, 29)).ToString("yyyy-MM-dd");
                                }
                            }));
                            // On this dialog the button order differs from the date dialog: button
                            // 1 cancels, button 2 confirms and button 3 clears.
                            _AndroidShow.SetButton3("清除", ((object sender1, EventArgs e1) =>
                            {
                                try
                                {
                                    _Ctrl.CtrlName.Text = "";
                                }
                                catch
                                {
                                }
                            }));
                            _AndroidShow.Show();
                        }
                    }
                    #endregion
                }
                #endregion
            }
            catch (Exception ex)
            {
                // This is the single handler for everything above, including rethrown debug errors
                // and failures to parse the tag or a date.
                MessgeError(this, ex, "", "控件下拉时出现错误", BillName + "", true);
            }
        }
    }
}
