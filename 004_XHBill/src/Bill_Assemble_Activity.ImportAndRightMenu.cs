/*
 * Restores an unfinished bill from local XML files into the activity's header table, detail tables
 * and grids, and builds and fills a right-side settings panel. Import_incomplete_data reads
 * D_TableName_CE + "_Last.xml" for the detail rows and "_Last_W.xml" for the extension rows. In
 * edit mode it also re-reads the header row from SQLite or SQL Server, using an ID and a source
 * flag stored in the first detail row. The Right_Menu_* methods add views to Right_Set_Layout and
 * register edit boxes and check boxes in Right_Menu_CtrlList. Right_Menu_Ctrl_SetValue and
 * Right_Menu_CheckBox_Select then walk that list by index and Tag, reading settings through
 * ReadLoginSetValue under the key BillName + "服务器连接" + tag.
 */
using Android.App;
using Android.Content;
using Android.Database;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Data;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;

namespace XH_Bill
{
    public partial class Bill_Assemble_Activity : Activity
    {
        /// <summary>
        /// Has two modes chosen by IsEditGoodsRow. Edit mode rebuilds the header from its data
        /// source, binds both grids and restores M_Main_ID. The other mode calls Enter_NewOrderBill
        /// and binds the saved tables as they are. Each mode ends with
        /// User_Change.Bill_TemporaryFill_Last, passing false or true.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Import_incomplete_data(Context context)
        {
            try
            {
                try
                {
                    //读取最后个没有完成的单据
                    if (IsEditGoodsRow)
                    {
                        #region 补全
                        // A null result is replaced by an empty DataSet, so a missing file and an
                        // empty file both reach the same Tables.Count check, which shows an error
                        // and returns.
                        DataSet ds = FunctionSet.ReadXML(D_TableName_CE + "_Last.xml", "");
                        if (ds == null)
                        {
                            ds = new DataSet();
                        }
                        if (ds.Tables.Count == 0)
                        {
                            FunctionSet.MessgeError(this, null, "读取数据失败！", "读取单据失败！", "", true);
                            return;
                        }
                        D_DataTable = ds.Tables[0];
                        // Rows[0] assumes at least one saved detail row; an empty table throws and
                        // is reported by the inner catch. Convert.ToInt32 also throws if the flag
                        // is not numeric.
                        string M_Main_ID=D_DataTable.Rows[0]["M_MAIN_ID"].ToString();
                        int M_SqlOrLickNetData=Convert.ToInt32(D_DataTable.Rows[0]["M_SQLORLICKNET"].ToString());
                        // Both bookkeeping columns are read before these removals and dropped
                        // before the table is bound, so they never show as grid columns.
                        D_DataTable.Columns.Remove("M_MAIN_ID");
                        D_DataTable.Columns.Remove("M_SQLORLICKNET");
                        // A flag of 1 means the header is in the local SQLite table
                        // M_TableName_CE. Any other value queries the SQL Server table named in
                        // M_SqlRow["ServerName"].
                        if(M_SqlOrLickNetData==1)//本地数据
                        {
                            // The ID is formatted by SetSqliteValue according to M_ID_ColumnType
                            // and joined straight into the SQL text.
                            this.M_DataTable = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.ConnectionType_DataBase_Sqlite_LianSuo,
                                "SELECT * FROM "+this.M_TableName_CE+" WHERE "+this.M_ID_ColumnName+" = "+FunctionSet.SetSqliteValue(M_Main_ID,this.M_ID_ColumnType), true, "", 60, false, true);
                        }
                        else
                        {
                            this.M_DataTable = FunctionSet.SqlServer_ExecuteFill(this, null, "SELECT * FROM " + M_SqlRow["ServerName"].ToString().Trim()
                                + " WHERE " + this.M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(M_Main_ID, this.M_ID_ColumnType), true, "", 60, false);
                            // A null result or zero rows means the header can no longer be found
                            // on the server. Throwing sends the message to the inner catch and
                            // skips all grid binding.
                            if(M_DataTable==null)
                            {
                                throw new Exception("当前单据已被其它操作员操作、或已重置，无法完成补全信息，请删除单据重新增加");
                            }
                            if(M_DataTable.Rows.Count==0)
                            {
                                throw new Exception("当前单据已被其它操作员操作、或已重置，无法完成补全信息，请删除单据重新增加");
                            }
                            #region 格式化日期
                            // M_GuidColumns holds column names separated by "|". Each listed
                            // column that exists and is typed DateTime is switched to string in a
                            // schema copy.
                            if(!string.IsNullOrWhiteSpace(M_GuidColumns)|| !string.IsNullOrWhiteSpace(D_GuidColumns))
                            {
                                if(!string.IsNullOrWhiteSpace(M_GuidColumns))
                                {
                                    string[] dateColumns = M_GuidColumns.Split(new string[] { "|" }, StringSplitOptions.None);
                                    // Clone copies the schema without rows, which is why the
                                    // column types can still be changed here. For example,
                                    // "BillDate|Qty" with BillDate typed DateTime turns BillDate
                                    // into a string column and leaves Qty unchanged.
                                    DataTable NewData = M_DataTable.Clone();
                                    bool DateType=false;
                                    foreach(string item in dateColumns)
                                    {
                                        if(NewData.Columns.Contains(item))
                                        {
                                            DataColumn dc=NewData.Columns[item];
                                            // The type name is compared in upper case, so the test
                                            // matches a column whose DataType is System.DateTime.
                                            if(dc.DataType.Name.ToUpper()=="DateTime".ToUpper())
                                            {
                                                DateType = true;
                                                dc.DataType = typeof(string);
                                            }
                                           
                                        }
                                    }
                                    // Rows are copied only when at least one column changed type;
                                    // otherwise the fetched table is kept. Adding each row's
                                    // ItemArray stores the date values in the new string columns.
                                    if(DateType)
                                    {
                                        foreach (DataRow row in M_DataTable.Rows)
                                        {
                                            NewData.Rows.Add(row.ItemArray);
                                        }
                                        M_DataTable = NewData;
                                    }
                                }
                            }


                            #endregion
                            // Receives both tables and both control lists by ref and may replace
                            // them. Only the server path goes through this step.
                            User_ChangeClass.Set_Select_M_Table(this, false, BillName, ref M_DataTable, ref D_DataTable, ref M_CtrlList, ref D_CtrlList, false);
                        }
                        //主内容 
                        this.FillForm_ViewData(M_DataTable.Rows[0]);
                        // On the local path there is no row-count check, so an empty SQLite result
                        // makes the FillForm_ViewData call above throw into the inner catch.
                        GridView1.Set_SourceDataTable(D_DataTable, false, "", 0, 0, 0, "", "");
                        //扩展 
                        DataSet wd = FunctionSet.ReadXML(D_TableName_CE + "_Last_W.xml", "");
                        if (wd == null)
                        {
                            wd = new DataSet();
                        }
                        if (wd.Tables.Count == 0)
                        {
                            FunctionSet.MessgeError(this, null, "读取数据失败！", "读取单据失败！", "", true);
                            return;
                        }
                        // The column removals that follow are wrapped in their own catch, so
                        // extension data without these columns still loads. If the first Remove
                        // fails, the second is skipped.
                        this.D_DataTable2 = wd.Tables[0];
                        try
                        {
                            this.D_DataTable2.Columns.Remove("M_MAIN_ID");
                            this.D_DataTable2.Columns.Remove("M_SQLORLICKNET");
                        }
                        catch { }
                        GridView2.Set_SourceDataTable(this.D_DataTable2, false, "", 0, 0, 0, "", "");
                        // Marks the loaded bill as an existing one rather than a new bill.
                        IsNewBill = false;
                        #region 主单号
                        // With flag 0, the main ID comes from the header row. With any other flag,
                        // it is set only on a PDA, which also sets IsCheck_IsPDA. On a non-PDA
                        // device M_Main_ID keeps its previous value.
                        if (M_SqlOrLickNetData==0)
                        {
                            this.M_Main_ID = M_DataTable.Rows[0][this.M_ID_ColumnName].ToString();
                        }
                        else
                        {
                            if (CommonVariable.System_IsPDA == true)
                            {
                                this.M_Main_ID = M_DataTable.Rows[0][this.M_ID_ColumnName].ToString();
                                IsCheck_IsPDA = true;
                            }
                        }
                        #endregion
                        if (User_Change != null)
                        {
                            User_Change.Bill_TemporaryFill_Last(this, this.BillName, false);
                        }
                        #endregion
                    }
                    else {
                        #region 不为空
                        // Enter_NewOrderBill runs before the files are read. Unlike edit mode,
                        // this path neither removes the bookkeeping columns nor fetches a header
                        // row.
                        this.Enter_NewOrderBill();
                        //主内容 
                        DataSet ds = FunctionSet.ReadXML(D_TableName_CE + "_Last.xml", "");
                        if (ds == null)
                        {
                            ds = new DataSet();
                        }
                        if (ds.Tables.Count == 0)
                        {
                            FunctionSet.MessgeError(this, null, "读取数据失败！", "读取单据失败！", "", true);
                            return;
                        }
                        this.D_DataTable = ds.Tables[0];
                        //扩展 
                        DataSet wd = FunctionSet.ReadXML(D_TableName_CE + "_Last_W.xml", "");
                        if (wd == null)
                        {
                            wd = new DataSet();
                        }
                        if (wd.Tables.Count == 0)
                        {
                            FunctionSet.MessgeError(this, null, "读取数据失败！", "读取单据失败！", "", true);
                            return;
                        }
                        this.D_DataTable2 = wd.Tables[0];
                        GridView1.Set_SourceDataTable(this.D_DataTable, false, "", 0, 0, 0, "", "");
                        GridView2.Set_SourceDataTable(this.D_DataTable2, false, "", 0, 0, 0, "", "");
                        if (User_Change != null)
                        {
                            User_Change.Bill_TemporaryFill_Last(this, this.BillName, true);
                        }
                        #endregion
                    }
                }
                catch (Exception ex)
                {
                    // Errors from either mode are reported here with the bill name. The outer
                    // catch reports the same message for anything thrown outside this block.
                    FunctionSet.MessgeError(this, ex, "", "", this.BillName + "补全出错！", true);
                }
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "", this.BillName + "补全出错！", true);
            }
        }

        #region 右键相关
        /// <summary>
        ///  设置启用控件值 
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Right_Menu_Ctrl_SetValue()
        {
            // For each registered control, reads the saved setting stored under its Tag. Controls
            // are matched by their exact runtime type name, so a subclass with another name is
            // skipped. Any exception, such as a null Tag, ends the loop silently.
            try
            {
                for (int n = 0; n < this.Right_Menu_CtrlList.Count; n++)
                {
                    string stb = ""; //值 
                    string stb2 = ""; //tag 
                    string stb3 = this.Right_Menu_CtrlList[n].GetType().Name;
                    if (stb3 == "EditText")
                    {
                        EditText wt = (EditText)this.Right_Menu_CtrlList[n];
                        stb2 = wt.Tag.ToString();
                        // Setting Text raises TextChanged, which is wired to Right_Menu_Edit_Save
                        // by Right_Menu_Edit_Add, so loading a value also saves it again.
                        stb = FunctionSet.ReadLoginSetValue(this, this.BillName + "服务器连接" + stb2, "").ToString();
                        ((EditText)this.Right_Menu_CtrlList[n]).Text = stb;
                    }
                    else if (stb3 == "CheckBox")
                    {
                        CheckBox wt = (CheckBox)this.Right_Menu_CtrlList[n];
                        stb2 = wt.Tag.ToString();
                        stb = FunctionSet.ReadLoginSetValue(this, this.BillName + "服务器连接" + stb2, "").ToString();
                        // ShowMainID is inverted: a stored "显示" unchecks the box, and any other
                        // value, including the empty default, checks it.
                        if (stb2 == "ShowMainID")
                        {
                            if (stb == "显示")
                            {
                                wt.Checked = false;
                            }
                            else
                            {
                                wt.Checked = true;
                            }
                        }
                        else if (stb == "是")
                        {
                            // For the other check boxes, only "是" changes the state, and only to
                            // checked. Other values leave the box as it was.
                            wt.Checked = true;
                        }
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Appends a label, an edit box and a 2-pixel white separator with 8-pixel vertical
        /// margins, in that order.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Right_Menu_Edit_Add(Context context, string Lab_Text, string Edit_Tag)
        {
            try
            {
                // GetAndroid_Height converts Right_Menu_Ctrl_Height to the pixel height shared by
                // every control in the panel.
                int Android_Height = FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);
                //标签
                TextView Lab_Text_Ctrl = new TextView(this);
                // Each view is added to the layout before its LayoutParameters are set, because
                // AddView assigns default parameters and a new view has none. Failures are
                // swallowed, so the panel can end up partly built.
                Right_Set_Layout.AddView(Lab_Text_Ctrl);
                Lab_Text_Ctrl.SetTextColor(Android.Graphics.Color.White);
                Lab_Text_Ctrl.Text = Lab_Text;
                Lab_Text_Ctrl.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                Lab_Text_Ctrl.LayoutParameters.Height = ViewGroup.LayoutParams.WrapContent;
                //编辑框
                EditText btn_E = new EditText(this);
                Right_Set_Layout.AddView(btn_E);
                btn_E.Text = "";
                btn_E.SetTextColor(Android.Graphics.Color.Blue);
                btn_E.SetBackgroundResource(Resource.Drawable.bg_edittext);
                btn_E.Tag = Edit_Tag;
                btn_E.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                btn_E.LayoutParameters.Height = Android_Height;
                // Each text change writes the value back through Right_Menu_Edit_Save, keyed by
                // the Tag set just above.
                btn_E.TextChanged += this.Right_Menu_Edit_Save; //编辑框保存 
                //分隔线,
                LinearLayout wt = new LinearLayout(this);
                Right_Set_Layout.AddView(wt);
                wt.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                wt.LayoutParameters.Height = 2;
                wt.SetBackgroundColor(Android.Graphics.Color.White);
                ((ViewGroup.MarginLayoutParams)wt.LayoutParameters).SetMargins(0, 8, 0, 8);

                // With a hidden cursor and an input type of Null, the box cannot be edited by
                // typing on the soft keyboard.
                btn_E.SetCursorVisible(false);
                btn_E.InputType = Android.Text.InputTypes.Null;
                // Registering the box lets Right_Menu_Ctrl_SetValue fill it and
                // Right_Menu_CheckBox_Select find it by Tag.
                this.Right_Menu_CtrlList.Add(btn_E);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Creates a new button, styles it and adds a separator, then wires the caller's handler.
        /// Buttons are not added to Right_Menu_CtrlList, so the tag-based methods never see them.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Right_Menu_Button_Add(Context context, string Button_Text, EventHandler Right_Btn_Click)
        {
            try
            {
                int Android_Height = FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);
                //按钮
                Button Right_Btn = new Button(this);
                Right_Set_Layout.AddView(Right_Btn);
                Right_Btn.Text = Button_Text;
                Right_Btn.SetTextColor(Android.Graphics.Color.White);
                Right_Btn.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                Right_Btn.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                Right_Btn.LayoutParameters.Height = Android_Height;
                //分隔线,
                LinearLayout wt = new LinearLayout(this);
                Right_Set_Layout.AddView(wt);
                wt.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                wt.LayoutParameters.Height = 2;
                wt.SetBackgroundColor(Android.Graphics.Color.White);
                ((ViewGroup.MarginLayoutParams)wt.LayoutParameters).SetMargins(0, 8, 0, 8);
                Right_Btn.Click += Right_Btn_Click;
            }
            catch
            {
            }
        }
        /// <summary>
        /// This overload places a button the caller already holds, and the caller keeps its Click
        /// wiring. If the button already has a parent, AddView fails and the swallowed exception
        /// leaves it unplaced.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Right_Menu_Button_Add(Context context, string Button_Text, Button _Btn)
        {
            try
            {
                int Android_Height = FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);
                //按钮
                Right_Set_Layout.AddView(_Btn);
                _Btn.Text = Button_Text;
                _Btn.SetTextColor(Android.Graphics.Color.White);
                _Btn.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                _Btn.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                _Btn.LayoutParameters.Height = Android_Height;
                //分隔线,
                LinearLayout wt = new LinearLayout(this);
                Right_Set_Layout.AddView(wt);
                wt.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                wt.LayoutParameters.Height = 2;
                wt.SetBackgroundColor(Android.Graphics.Color.White);
                ((ViewGroup.MarginLayoutParams)wt.LayoutParameters).SetMargins(0, 8, 0, 8);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Click saves the new state through Right_Menu_CheckBox_Save. The box is added to
        /// Right_Menu_CtrlList both before and after the separator, so it fills two list slots.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public void Right_Menu_CheckBox_Add(Context context, string CheckBox_Text, string CheckBox_Tag)
        {
            try
            {
                int Android_Height = FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);
                //按钮
                CheckBox mn_ck = new CheckBox(this);
                Right_Set_Layout.AddView(mn_ck);
                mn_ck.SetTextColor(Android.Graphics.Color.White);
                mn_ck.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                mn_ck.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                mn_ck.LayoutParameters.Height = Android_Height;
                mn_ck.Text = CheckBox_Text;
                mn_ck.Tag = CheckBox_Tag;
                mn_ck.Click += this.Right_Menu_CheckBox_Save;
                this.Right_Menu_CtrlList.Add(mn_ck);
                //分隔线,
                LinearLayout wt = new LinearLayout(this);
                Right_Set_Layout.AddView(wt);
                wt.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                wt.LayoutParameters.Height = 2;
                wt.SetBackgroundColor(Android.Graphics.Color.White);
                ((ViewGroup.MarginLayoutParams)wt.LayoutParameters).SetMargins(0, 8, 0, 8);

                this.Right_Menu_CtrlList.Add(mn_ck);
            }
            catch
            {
            }
        }
        /// <summary>
        /// Returns the index in Right_Menu_CtrlList of the last edit box or check box whose Tag
        /// equals TabStr, or -1 if none match. The scan does not stop at the first match, so for a
        /// check box added by Right_Menu_CheckBox_Add it returns the later of its two slots. An
        /// exception ends the scan and returns whatever was found up to that point.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected int Right_Menu_CheckBox_Select(string TabStr)
        {
            int yw = -1;
            try
            {
                for (int n = 0; n < this.Right_Menu_CtrlList.Count; n++)
                {
                    string stb = "";
                    string stb3 = this.Right_Menu_CtrlList[n].GetType().Name;
                    if (stb3 == "EditText" || stb3 == "CheckBox")
                    {
                        stb = ((View)this.Right_Menu_CtrlList[n]).Tag.ToString();
                        if (TabStr == stb)
                        {
                            yw = n;
                        }
                    }
                }
            }
            catch
            {
            }
            return yw;
        }
        #endregion
    }
}
