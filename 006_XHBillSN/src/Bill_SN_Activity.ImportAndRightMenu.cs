/*
 * Restores an unfinished bill into the activity, shows a payment dialog for the bill's total, and
 * builds and reloads the controls of the right-side settings menu. Import_incomplete_data reads
 * the detail and serial tables back from XML files. When DeleteButtonsHidden is true it also
 * reloads the header row from SQLite or SQL Server; otherwise it starts a new bill and restores
 * only the detail lines. In both cases it then refills the grid or list adapter and the count/sum
 * label, and calls the bill handler. The Right_Menu_*_Add methods append controls to
 * ContentLayout, each followed by a white divider, and register edit boxes and check boxes in
 * Right_Menu_CtrlList. Right_Menu_Ctrl_SetValue and Right_Menu_CheckBox_Select later find those
 * controls by their Tag, so they only see controls already added.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views.InputMethods;
using System.Data;
using System.Data.SqlClient;
using Mono.Data.Sqlite;

using FentaRix;
using XH_Bill;
using static FentaRix.Struct_Class;
using Licensing.Core;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Activity : Android.App.Activity
    {
        //加载之前数据
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Import_incomplete_data(Android.Content.Context context)
        {
            // The outer try only catches what the inner catch handler itself throws while
            // reporting, and reports it with a different suffix.
            try
            {
                try
                {
                    #region 数据加载
                    // True reopens an existing bill, whose header row is fetched from a database
                    // by the task number stored in the detail file. False enters a fresh bill and
                    // restores only the detail and serial lines.
                    if (DeleteButtonsHidden)
                    {
                        #region 子表加载
                        {
                            //加载子表临时数据
                            DataSet _set = Global_Variables.FunctionSet.ReadXML(D_TableName_CE + ResourceStrings.ReadStoredString(2628), "");
                            // A null from ReadXML becomes an empty DataSet, so a missing file and
                            // an empty file both reach the same error message and early return.
                            if (_set == null)
                            {
                                _set = new DataSet();
                            }
                            if (_set.Tables.Count == 0)
                            {
                                Global_Variables.FunctionSet.MessgeError(this, null, ResourceStrings.ReadStoredString(2660), ResourceStrings.ReadStoredString(2678));
                                return;
                            }
                            // Only the first table of the file is used, and it replaces
                            // D_DataTable before anything else is checked.
                            D_DataTable = _set.Tables[0];

                            // The serial table comes from a file named after
                            // SN_Privilege.SN_TableName_CE with the same suffix. It must also hold
                            // a table, or loading stops here with D_DataTable already replaced but
                            // nothing shown.
                            DataSet _set2 = Global_Variables.FunctionSet.ReadXML(SN_Privilege.SN_TableName_CE + ResourceStrings.ReadStoredString(2628), "");
                            if (_set2 == null)
                            {
                                _set2 = new DataSet();
                            }
                            if (_set2.Tables.Count == 0)
                            {
                                Global_Variables.FunctionSet.MessgeError(this, null, ResourceStrings.ReadStoredString(2660), ResourceStrings.ReadStoredString(2678));
                                return;
                            }

                            // The task number and mode flag are read from the first detail row
                            // only. On an empty table Rows[0] throws, and the inner catch reports
                            // it.
                            string _taskno = D_DataTable.Rows[0][ResourceStrings.ReadStoredString(2686)].ToString();
                            // The flag is parsed through its string form. 1 selects the SQLite
                            // header query below; any other value selects SQL Server, and 0 also
                            // sets M_Main_ID later.
                            int _Is_PDA = Convert.ToInt32(D_DataTable.Rows[0][ResourceStrings.ReadStoredString(2714)].ToString());

                            // Both helper columns are dropped after being read, so the table
                            // handed to the grid carries only bill columns.
                            // DataColumnCollection.Remove throws if either column is absent.
                            D_DataTable.Columns.Remove(ResourceStrings.ReadStoredString(2686));
                            D_DataTable.Columns.Remove(ResourceStrings.ReadStoredString(2714));


                            // PDA_RowNum is added only when missing, then renumbered in current
                            // row order, overwriting any value restored from the file. For
                            // example, three rows get 0, 1 and 2.
                            if (!(D_DataTable.Columns.Contains(Global_Variables.CommonVariable.PDA_RowNum)))
                            {
                                D_DataTable.Columns.Add(Global_Variables.CommonVariable.PDA_RowNum, typeof(int));
                            }
                            for (int i = 0; i < D_DataTable.Rows.Count; i++)
                            {
                                D_DataTable.Rows[i][Global_Variables.CommonVariable.PDA_RowNum] = i;
                            }

                            // The serial table is attached only for a serial mode other than
                            // _default. Otherwise the loaded _set2 is not kept.
                            if (SN_Privilege != null && SN_Privilege.SN_Type != SN_Type._default)
                            {
                                SN_Privilege.SN_Table = _set2.Tables[0];
                            }

                            #region 主表加载
                            //XmlFile是否 PDA模式
                            //主表加载

                            if (_Is_PDA == 1)
                            {
                                // Mode 1 reads the header from the local SQLite table
                                // M_TableName_CE, filtered on M_ID_ColumnName equal to the task
                                // number as formatted by SetSqliteValue for M_ID_ColumnType.
                                M_DataTable = Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.Auto, ResourceStrings.ReadStoredString(438) + M_TableName_CE + ResourceStrings.ReadStoredString(470)
                                                                        + M_ID_ColumnName + ResourceStrings.ReadStoredString(490) + Global_Variables.FunctionSet.SetSqliteValue(_taskno, M_ID_ColumnType));
                            }
                            else
                            {
                                // Other modes query SQL Server. The table name comes from a
                                // configured column of M_SqlRow, and the ID filter is the same as
                                // the SQLite branch.
                                M_DataTable = Global_Variables.FunctionSet.SqlServer_ExecuteFill(this, null, ResourceStrings.ReadStoredString(498) + M_SqlRow[ResourceStrings.ReadStoredString(2734)].ToString().Trim() + ResourceStrings.ReadStoredString(534)
                                                                        + M_ID_ColumnName + ResourceStrings.ReadStoredString(490) + Global_Variables.FunctionSet.SetSqliteValue(_taskno, M_ID_ColumnType), true, "", 60, false);
                                // A null result and an empty result raise the same exception. The
                                // inner catch reports it with BillName, so nothing below runs
                                // without a header row on this path.
                                if (M_DataTable == null)
                                {
                                    throw new Exception(ResourceStrings.ReadStoredString(2756));
                                }
                                if (M_DataTable.Rows.Count == 0)
                                {
                                    throw new Exception(ResourceStrings.ReadStoredString(2756));
                                }

                                // The outer test also passes when only D_GuidColumns is set, but
                                // only M_GuidColumns is acted on inside.
                                if (!string.IsNullOrWhiteSpace(M_GuidColumns) || !string.IsNullOrWhiteSpace(D_GuidColumns))
                                {
                                    if (!string.IsNullOrWhiteSpace(M_GuidColumns))
                                    {
                                        // Column names are split on a stored separator, and names
                                        // the header table doesn't contain are skipped.
                                        string[] _guidcolumns = M_GuidColumns.Split(new string[] { ResourceStrings.ReadStoredString(2780) }, StringSplitOptions.None);
                                        // Clone copies the schema without rows. A DataColumn's
                                        // DataType cannot be changed once its table holds data, so
                                        // retyping happens on this empty copy.
                                        DataTable _newtable = M_DataTable.Clone();
                                        bool _changed = false;
                                        foreach (string _columnname in _guidcolumns)
                                        {
                                            if (_newtable.Columns.Contains(_columnname))
                                            {
                                                DataColumn _column = _newtable.Columns[_columnname];
                                                // Type names are compared case-insensitively by
                                                // upper-casing both sides. Each matching column is
                                                // retyped to string.
                                                if (_column.DataType.Name.ToUpper() == ResourceStrings.ReadStoredString(2786).ToUpper())
                                                {
                                                    _changed = true;
                                                    _column.DataType = typeof(string);
                                                }
                                            }
                                        }
                                        // Rows are copied into the retyped table only if at least
                                        // one column changed, and Rows.Add converts each ItemArray
                                        // value to the new column types. Otherwise the original
                                        // table stays in place.
                                        if (_changed)
                                        {
                                            foreach (DataRow _row in M_DataTable.Rows)
                                            {
                                                _newtable.Rows.Add(_row.ItemArray);
                                            }
                                            M_DataTable = _newtable;
                                        }
                                    }
                                }

                                #region 数值类型控件再检测@启动创建主表为依据
                                // After a SQL Server load, both tables and both control lists pass
                                // by ref, so the references used below may be replaced. This must
                                // run before the header row is copied into controls.
                                XH_Bill.User_ChangeClass.Set_Select_M_Table(this, false, BillName, ref M_DataTable, ref D_DataTable, ref M_CtrlList, ref D_CtrlList, false);
                                #endregion
                            }
                            #endregion

                            //控件数据加载
                            #region 用户数值控件设置 
                            IsNewBill = false;
                            // Mode 0 always takes M_Main_ID from the header. Other modes take it
                            // only on a PDA device, which also sets IsCheck_IsPDA. In every
                            // remaining case M_Main_ID keeps its earlier value.
                            if (_Is_PDA == 0)
                            {
                                M_Main_ID = M_DataTable.Rows[0][M_ID_ColumnName].ToString();
                            }
                            else if (Global_Variables.CommonVariable.System_IsPDA)
                            {
                                M_Main_ID = M_DataTable.Rows[0][M_ID_ColumnName].ToString();
                                IsCheck_IsPDA = true;
                            }

                            // The header controls are filled from the first header row only.
                            LoadRowIntoControls(M_DataTable.Rows[0]);
                            #endregion

                            //表格加载
                            if (Global_Variables.Is_DataGridView)
                            {
                                // Grid mode binds D_DataTable directly. List mode clears both the
                                // adapter's list and the view, then wraps each detail row in an
                                // unchecked GridViewType.
                                GridView1.Set_SourceDataTable(D_DataTable, false);
                            }
                            else
                            {
                                NewAdapter.GoodsList.Clear();
                                GoodsListView.Clear();
                                for (int i = 0; i < D_DataTable.Rows.Count; i++)
                                {
                                    GridViewType tabitem = new GridViewType();
                                    tabitem.SourceRow = D_DataTable.Rows[i];
                                    tabitem.CheckedValue = false;
                                    NewAdapter.AddItem(tabitem);
                                }
                                // The adapter is notified once, after all items are added, so the
                                // list redraws a single time.
                                NewAdapter.NotifyDataSetChanged();
                            }
                            // The label joins the row count, the sum of D_Qty_ColumnName, and the
                            // sum of the column named in M_SqlRow, separated by a stored string.
                            // Each GoodsSumValue call also receives its own stored string.
                            GoodsNumTextView.Text = D_DataTable.Rows.Count + ResourceStrings.ReadStoredString(2798) + GoodsSumValue(D_Qty_ColumnName, ResourceStrings.ReadStoredString(2804)) + ResourceStrings.ReadStoredString(2798)
                                                    + GoodsSumValue(M_SqlRow[ResourceStrings.ReadStoredString(1132)].ToString(), ResourceStrings.ReadStoredString(2816));//显示产品"总件数"，"总数量"
                            //事件调用
                            if (billHandler != null)
                                billHandler.Bill_TemporaryFill_Last(this, BillName, false);

                        }
                        #endregion
                    }
                    else
                    {
                        // New-bill path: Enter_NewOrderBill runs first. The detail and serial
                        // files are then read with a different suffix from the reopen path, and no
                        // helper columns are removed or renumbered.
                        Enter_NewOrderBill();

                        #region 子表加载
                        //加载子表临时数据
                        DataSet _set = Global_Variables.FunctionSet.ReadXML(D_TableName_CE + ResourceStrings.ReadStoredString(2828), "");
                        if (_set == null)
                        {
                            _set = new DataSet();
                        }
                        if (_set.Tables.Count == 0)
                        {
                            Global_Variables.FunctionSet.MessgeError(this, null, ResourceStrings.ReadStoredString(2660), ResourceStrings.ReadStoredString(2678));
                            return;
                        }
                        D_DataTable = _set.Tables[0];

                        // Same rule as the reopen path: the serial file must yield a table, or the
                        // method returns after the message, with D_DataTable already replaced.
                        DataSet _set2 = Global_Variables.FunctionSet.ReadXML(SN_Privilege.SN_TableName_CE + ResourceStrings.ReadStoredString(2828), "");
                        if (_set2 == null)
                        {
                            _set2 = new DataSet();
                        }
                        if (_set2.Tables.Count == 0)
                        {
                            Global_Variables.FunctionSet.MessgeError(this, null, ResourceStrings.ReadStoredString(2660), ResourceStrings.ReadStoredString(2678));
                            return;
                        }

                        if (SN_Privilege != null && SN_Privilege.SN_Type != SN_Type._default)
                        {
                            SN_Privilege.SN_Table = _set2.Tables[0];
                        }

                        // The display refresh matches the reopen path. The only difference is that
                        // the handler below receives true instead of false.
                        if (Global_Variables.Is_DataGridView)
                        {
                            GridView1.Set_SourceDataTable(D_DataTable, false);
                        }
                        else
                        {
                            NewAdapter.GoodsList.Clear();
                            GoodsListView.Clear();
                            for (int i = 0; i < D_DataTable.Rows.Count; i++)
                            {
                                GridViewType tabitem = new GridViewType();
                                tabitem.SourceRow = D_DataTable.Rows[i];
                                tabitem.CheckedValue = false;
                                NewAdapter.AddItem(tabitem);
                            }
                            NewAdapter.NotifyDataSetChanged();
                        }
                        GoodsNumTextView.Text = D_DataTable.Rows.Count + ResourceStrings.ReadStoredString(2798) + GoodsSumValue(D_Qty_ColumnName, ResourceStrings.ReadStoredString(2804)) + ResourceStrings.ReadStoredString(2798)
                                                    + GoodsSumValue(M_SqlRow[ResourceStrings.ReadStoredString(1132)].ToString(), ResourceStrings.ReadStoredString(2816));//显示产品"总件数"，"总数量"

                        //事件调用
                        if (billHandler != null)
                            billHandler.Bill_TemporaryFill_Last(this, BillName, true);
                        #endregion
                    }
                    #endregion
                }
                catch (Exception ef1)
                {
                    // Any exception from either path, such as a missing column or row, is shown
                    // with BillName and a stored suffix. Whatever was assigned before the failure
                    // stays in place.
                    Global_Variables.FunctionSet.MessgeError(this, ef1, "", "", BillName + ResourceStrings.ReadStoredString(2846));
                }
            }
            catch (Exception ef2)
            {
                // Reached only when the inner error report itself throws.
                Global_Variables.FunctionSet.MessgeError(this, ef2, "", "", BillName + ResourceStrings.ReadStoredString(2862));
            }
        }

        //支付对话框
        [MethodImpl(MethodImplOptions.NoInlining)]
        void ShowPaymentDialog(object sender, System.EventArgs e)
        {
            // Every failure in this handler is swallowed, so a thrown exception leaves the user
            // with neither a dialog nor a message.
            try
            {
                // Sums the column named in M_SqlRow over all detail rows. A cell that doesn't
                // convert, such as DBNull, is skipped by the inner catch, and a failure of the
                // loop keeps the partial sum.
                decimal _qty = 0;
                try
                {
                    for (int i = 0; i < D_DataTable.Rows.Count; i++)
                    {
                        try
                        {
                            _qty += Convert.ToDecimal(D_DataTable.Rows[i][M_SqlRow[ResourceStrings.ReadStoredString(1132)].ToString()]);
                        }
                        catch { }
                    }
                }
                catch { }
                // Rounded to two places for the amount box with decimal's default to-even
                // rounding. For example, 1.005 + 2 + 0.5 = 3.505 becomes "3.50".
                string _qty_STR = Math.Round(_qty, 2).ToString();
                string[] item = new string[] { ResourceStrings.ReadStoredString(2896), ResourceStrings.ReadStoredString(2908) };

                try
                {

                    EditText Money_Edit = new EditText(this);
                    EditText PayCode_Edit = new EditText(this);
                    // Pay_SelectType builds the layout and returns its amount and pay-code boxes
                    // through ref, replacing the two EditTexts created above. The amount is
                    // therefore written into the box that is actually shown.
                    LinearLayout ll = FentaRix.WxPayApi.Pay_SelectType(this, false, "", ref Money_Edit, ref PayCode_Edit);
                    Money_Edit.Text = _qty_STR;

                    // If any of the three WxPayConfig values is empty, only a long toast is shown
                    // and the dialog is never built.
                    if (FentaRix.WxPayConfig.APPID == "" || FentaRix.WxPayConfig.MCHID == "" || FentaRix.WxPayConfig.KEY == "")
                    {
                        Toast.MakeText(this, ResourceStrings.ReadStoredString(2922), ToastLength.Long).Show();
                        return;
                    }

                    User_Dialog Pay_Dialog = new User_Dialog(this, FentaRix.Resource.Style.MyDialog);
                    Pay_Dialog.SetTitle(ResourceStrings.ReadStoredString(2946));
                    Pay_Dialog.SetTitleSize(25);
                    Pay_Dialog.SetMessageView(ll);
                    // The first button runs the same handler as the normal save. The second has an
                    // empty handler.
                    Pay_Dialog.SetButton1(ResourceStrings.ReadStoredString(410), (sender_cmd, e_cmd) =>
                    {
                        OnSaveClick(sender_cmd, e_cmd);
                    });
                    Pay_Dialog.SetButton2(ResourceStrings.ReadStoredString(1466), (sender_cmd, e_cmd) =>
                    {

                    });
                    Pay_Dialog.Show();
                    // The message layout's height is set after Show, scaled through
                    // GetAndroid_Height from 220.
                    ll.LayoutParameters.Height = Global_Variables.FunctionSet.GetAndroid_Height(220);
                }
                catch
                {
                }
            }
            catch (System.Exception ef1)
            {

            }
        }

        #region 右边菜单事件

        //加载参数
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Right_Menu_Ctrl_SetValue()
        {
            try
            {
                // The key and value are reused across iterations; each is reassigned before use.
                string _key = "";
                string _value = "";
                for (int i = 0; i < Right_Menu_CtrlList.Count; i++)
                {
                    // Controls are told apart by comparing their runtime type name with stored
                    // strings. The first branch casts to EditText and the second to CheckBox;
                    // other types are ignored.
                    string _typename = Right_Menu_CtrlList[i].GetType().Name;
                    if (_typename == ResourceStrings.ReadStoredString(2962))
                    {
                        EditText _EditText = (EditText)Right_Menu_CtrlList[i];
                        _key = _EditText.Tag.ToString();
                        // The setting key is BillName, a stored separator, and the control's Tag.
                        // An unset value comes back as "" because "" is passed as the default.
                        _value = Global_Variables.FunctionSet.ReadLoginSetValue(this, BillName + ResourceStrings.ReadStoredString(1208) + _key, "").ToString();
                        _EditText.Text = _value;
                    }
                    else if (_typename == ResourceStrings.ReadStoredString(2982))
                    {
                        CheckBox _CheckBox = (CheckBox)Right_Menu_CtrlList[i];
                        _key = _CheckBox.Tag.ToString();
                        _value = Global_Variables.FunctionSet.ReadLoginSetValue(this, BillName + ResourceStrings.ReadStoredString(1208) + _key, "").ToString();
                        // One tag is handled in reverse: its box is checked unless the value
                        // equals a specific stored string, so an unset "" leaves it checked. Every
                        // other box is only ever set to checked on a match and is never unchecked
                        // here.
                        if (_key == ResourceStrings.ReadStoredString(2166))
                        {
                            if (_value == ResourceStrings.ReadStoredString(1672))
                            {
                                _CheckBox.Checked = false;
                            }
                            else
                            {
                                _CheckBox.Checked = true;
                            }
                        }
                        else
                        {
                            if (_value == ResourceStrings.ReadStoredString(1338))
                            {
                                _CheckBox.Checked = true;
                            }
                        }
                    }
                }
            }
            catch { }
        }

        //编辑框加载事件
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Right_Menu_Edit_Add(Android.Content.Context context, string Lab_Text, string Edit_Tag)
        {
            try
            {
                // The row height for every right-menu control is Right_Menu_Ctrl_Height scaled by
                // GetAndroid_Height.
                int _srceenheight = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);

                //标题信息
                TextView Lab_quantity = new TextView(this);
                // Each view is added to ContentLayout before its LayoutParameters are touched,
                // because a view gets its layout params from the parent on AddView. Width -1 means
                // match parent and height -2 means wrap content.
                ContentLayout.AddView(Lab_quantity);
                Lab_quantity.SetTextColor(Android.Graphics.Color.White);
                Lab_quantity.Text = Lab_Text;
                Lab_quantity.LayoutParameters.Width = -1;
                Lab_quantity.LayoutParameters.Height = -2;

                //采购数量
                EditText Btn_Qty = new EditText(this);
                ContentLayout.AddView(Btn_Qty);
                // Text is cleared before TextChanged is wired further down, so building the box
                // does not trigger a save.
                Btn_Qty.Text = "";
                Btn_Qty.SetTextColor(Android.Graphics.Color.Blue);
                Btn_Qty.SetBackgroundResource(Resource.Drawable.bg_edittext);
                Btn_Qty.Tag = Edit_Tag;
                Btn_Qty.LayoutParameters.Width = -1;
                Btn_Qty.LayoutParameters.Height = _srceenheight;
                //分割线
                LinearLayout LL1 = new LinearLayout(this);
                ContentLayout.AddView(LL1);
                LL1.LayoutParameters.Width = -1;
                // The divider is a 2-pixel white strip. Its params are cast to MarginLayoutParams
                // to give 8 above and below.
                LL1.LayoutParameters.Height = 2;
                LL1.SetBackgroundColor(Android.Graphics.Color.White);
                (LL1.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(0, 8, 0, 8);



                // Every text change, including one written by Right_Menu_Ctrl_SetValue, goes to
                // Right_Menu_Edit_Save.
                Btn_Qty.TextChanged += Right_Menu_Edit_Save;
                Btn_Qty.SetCursorVisible(false);//不显示光标
                // A null input type plus a hidden cursor keep the system keyboard from opening on
                // focus. A tap instead moves the cursor to 0 and calls Set_Soft_Keyboard with 2
                // and Get_SqlSystem8's result.
                Btn_Qty.InputType = Android.Text.InputTypes.Null;//不可点击输入
                Btn_Qty.Click += delegate
                {
                    Set_CursorPos(Btn_Qty, 0);
                    Set_Soft_Keyboard(Btn_Qty, 2, Get_SqlSystem8(this));
                };
                // Registering the box lets Right_Menu_Ctrl_SetValue and Right_Menu_CheckBox_Select
                // find it by Tag.
                Right_Menu_CtrlList.Add(Btn_Qty);
            }
            catch { }
        }

        //按钮 点击事件
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Right_Menu_Button_Add(Android.Content.Context context, string Button_Text, System.EventHandler Right_Btn_Click)
        {
            try
            {
                int _srceenheight = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);

                //保存
                Button Btn_Save = new Button(this);
                ContentLayout.AddView(Btn_Save);
                Btn_Save.Text = Button_Text;
                Btn_Save.SetTextColor(Android.Graphics.Color.White);
                Btn_Save.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                Btn_Save.LayoutParameters.Width = -1;
                Btn_Save.LayoutParameters.Height = _srceenheight;
                //分割线
                LinearLayout LL_DV5 = new LinearLayout(this);
                ContentLayout.AddView(LL_DV5);
                LL_DV5.LayoutParameters.Width = -1;
                LL_DV5.LayoutParameters.Height = 2;
                LL_DV5.SetBackgroundColor(Android.Graphics.Color.White);
                (LL_DV5.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(0, 8, 0, 8);
                // The click handler is attached last. The button is not put in
                // Right_Menu_CtrlList, so it is neither restored nor found by tag.
                Btn_Save.Click += Right_Btn_Click;
            }
            catch { }
        }
        //按钮 按钮自定义事件
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Right_Menu_Button_Add(Android.Content.Context context, string Button_Text, Android.Widget.Button _Btn)
        {
            try
            {
                int _srceenheight = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);

                //保存
                ContentLayout.AddView(_Btn);
                // The caller supplies the button and keeps any handlers it wired. This overload
                // adds no click handler and does not register the button in Right_Menu_CtrlList.
                _Btn.Text = Button_Text;
                _Btn.SetTextColor(Android.Graphics.Color.White);
                _Btn.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                _Btn.LayoutParameters.Width = -1;
                _Btn.LayoutParameters.Height = _srceenheight;
                //分割线
                LinearLayout LL_DV5 = new LinearLayout(this);
                ContentLayout.AddView(LL_DV5);
                LL_DV5.LayoutParameters.Width = -1;
                LL_DV5.LayoutParameters.Height = 2;
                LL_DV5.SetBackgroundColor(Android.Graphics.Color.White);
                (LL_DV5.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(0, 8, 0, 8);
            }
            catch { }
        }

        //复选框加载事件
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Right_Menu_CheckBox_Add(Android.Content.Context context, string CheckBox_Text, string CheckBox_Tag)
        {
            try
            {
                int _srceenheight = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);


                CheckBox New_CheckBox = new CheckBox(this);
                ContentLayout.AddView(New_CheckBox);
                New_CheckBox.SetTextColor(Android.Graphics.Color.White);
                // CSS_Checkbox_Style replaces the default check mark. The box gets the same scaled
                // height and full width as the other menu rows.
                New_CheckBox.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                New_CheckBox.LayoutParameters.Width = -1;
                New_CheckBox.LayoutParameters.Height = _srceenheight;

                New_CheckBox.Text = CheckBox_Text;
                New_CheckBox.Tag = CheckBox_Tag;
                // Click fires only on a user tap, not when Checked is set in code, so restoring
                // values in Right_Menu_Ctrl_SetValue does not save them again.
                New_CheckBox.Click += Right_Menu_CheckBox_Save;
                Right_Menu_CtrlList.Add(New_CheckBox);

                //分割线
                LinearLayout LL3 = new LinearLayout(this);
                ContentLayout.AddView(LL3);
                LL3.LayoutParameters.Width = -1;
                LL3.LayoutParameters.Height = 2;
                LL3.SetBackgroundColor(Android.Graphics.Color.White);
                (LL3.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(0, 8, 0, 8);
                Right_Menu_CtrlList.Add(New_CheckBox);
            }
            catch { }
        }

        /// <summary>
        /// 根据Tag选中控件
        /// </summary>
        /// <param name="TabStr"></param>
        /// <returns></returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected int Right_Menu_CheckBox_Select(string TabStr)
        {
            // Returns -1 when no edit box or check box carries the tag.
            int Result = -1;
            try
            {
                string _tagstr = "";
                for (int i = 0; i < Right_Menu_CtrlList.Count; i++)
                {
                    string _typename = Right_Menu_CtrlList[i].GetType().Name;
                    if (_typename == ResourceStrings.ReadStoredString(2962) || _typename == ResourceStrings.ReadStoredString(2982))
                    {
                        View _View = (View)Right_Menu_CtrlList[i];
                        _tagstr = _View.Tag.ToString();
                        // The loop does not stop at a match, so the last matching index in
                        // Right_Menu_CtrlList wins. For example, [edit "A", box "B", box "B"]
                        // searched for "B" returns 2.
                        if (TabStr == _tagstr)
                        {
                            Result = i;
                        }
                    }
                }
            }
            catch { }
            // An exception in the loop, such as a null Tag, returns whatever index was found
            // before it, or -1.
            return Result;
        }



        #endregion
    }
}
