/*
 * Restores a bill's detail rows from a saved XML snapshot and rebuilds the screen from them, and
 * builds and restores the controls of the right-side settings menu. Import_incomplete_data
 * branches on IsExistingBill: an existing bill reads the "_Last" snapshot and fetches its main row
 * from SQLite or SQL Server, while a new bill reads the "_New" snapshot into the local detail
 * schema. Both branches then refill either GridView1 or NewAdapter and the goods summary text. The
 * menu builders add views to Right_Set_Layout and register edit boxes and checkboxes in
 * Right_Menu_CtrlList. Right_Menu_Ctrl_SetValue and Right_Menu_CheckBox_Select later find those
 * controls again by their Tag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Util;
using Android.Graphics;
using Android.Graphics.Drawables;
using System.Runtime.CompilerServices;
using System.Data.SqlClient;
using Android.Media;
using FentaRix;
using static FentaRix.Global_Variables;
using GridViewType = FentaRix.GridViewType;

namespace XH_Bill
{
    /// <summary>
    /// 单据活动
    /// </summary>
    public partial class Bill_Activity : Activity
    {
        #region 导入未完成的记录
        /// <summary>
        /// 导入未完成的记录
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Import_incomplete_data(Context context)
        {
            try
            {
                if (IsExistingBill)
                {
                    // The query is used for its schema: the rows are cleared on the next line,
                    // leaving an empty table with the local detail columns.
                    D_DataTable = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.MainForm, "select * from " + D_TableName_CE + " where " + CommonVariable.PDA_RowNum + " = " + CommonVariable.PDA_RowNum, true, "", 60, false, true);

                    D_DataTable.Clear();
                    // A null result is replaced by an empty DataSet, so the count check below
                    // covers both a missing snapshot and one with no tables.
                    DataSet ds = FunctionSet.ReadXML(D_TableName_CE + "_Last", "");
                    if (ds == null)
                        ds = new DataSet();
                    if (ds.Tables.Count == 0)
                    {
                        FunctionSet.MessgeError(this, null, "导入单据记录没找到较早前保存的表数据，无法读取单据", "", "", true);
                        return;
                    }
                    // Clone copies the snapshot's columns, including the two bookkeeping columns
                    // read below, and the loop copies each row by column name.
                    D_DataTable = ds.Tables[0].Clone();
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        var tr = D_DataTable.NewRow();
                        foreach (DataColumn dc in ds.Tables[0].Columns)
                            tr[dc.ColumnName] = dr[dc.ColumnName];
                        D_DataTable.Rows.Add(tr);
                        // When change backup is on, each restored row is also written to temporary
                        // SQLite storage, keyed by its PDA_RowNum converted to int; a DBNull or
                        // non-numeric value throws and ends in the catch block.
                        if (CommonVariable.Temporary_Change_BackUp)
                            FunctionSet.Temporary_Sqlite_Change_Save(context, D_TableName_CE, Convert.ToInt32(tr[CommonVariable.PDA_RowNum]), tr, M_Main_ID, IsCheck_IsPDA);
                    }

                    // The main bill ID and source database type are taken from the first detail
                    // row; an empty snapshot table makes Rows[0] throw and is reported by the
                    // catch block. Both columns are removed once read.
                    var BackBillType = D_DataTable.Rows[0]["_BackBillType"].ToString();
                    var SystemDB_Type = Convert.ToInt32(D_DataTable.Rows[0]["_SystemDB_Type"].ToString());
                    D_DataTable.Columns.Remove("_BackBillType");
                    D_DataTable.Columns.Remove("_SystemDB_Type");
                    // A type of 1 reads the main row from local SQLite; any other value reads it
                    // from SQL Server, using the column list held in M_SqlRow[2].
                    if (SystemDB_Type == 1)
                        M_DataTable = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.MainForm, "select * from " + M_TableName_CE + " where " + M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(BackBillType, M_ID_ColumnType), true, "", 60, false, true);
                    else
                    {
                        M_DataTable = FunctionSet.SqlServer_ExecuteFill(this, null, "select " + M_SqlRow[2].ToString().Trim() + " from " + M_TableName_CE + " where " + M_ID_ColumnName + " = " + FunctionSet.SetSqliteValue(BackBillType, M_ID_ColumnType), true, "", 60, false);
                        // A null table and an empty table both throw, and the catch block shows
                        // the error, so the lines below can rely on Rows[0].
                        if (M_DataTable == null)
                            throw new Exception("主表临时保存的数据未找到");
                        if (M_DataTable.Rows.Count == 0)
                            throw new Exception("主表临时保存的数据未找到");

                        // The outer test also admits D_GuidColumns, but only M_GuidColumns is
                        // processed inside it.
                        if (!string.IsNullOrWhiteSpace(M_GuidColumns) || !string.IsNullOrWhiteSpace(D_GuidColumns))
                        {
                            if (!string.IsNullOrWhiteSpace(M_GuidColumns))
                            {
                                var M_GuidColumns_List = M_GuidColumns.Split(',');
                                // A column's DataType can only be changed while its table holds no
                                // rows, so the retyping is done on an empty clone and the rows are
                                // copied in afterwards.
                                var MainTable = M_DataTable.Clone();
                                var IsChenge = false;
                                foreach (var item in M_GuidColumns_List)
                                {
                                    if (MainTable.Columns.Contains(item))
                                    {
                                        var dc = MainTable.Columns[item];
                                        // Example: with M_GuidColumns "A,B", where A is a Guid
                                        // column and B is a string column, only A is switched to
                                        // string, IsChenge becomes true and the table is replaced;
                                        // if no listed column is a Guid, M_DataTable stays as it
                                        // was.
                                        if (dc.DataType.Name.ToUpper() == "Guid".ToUpper())
                                        {
                                            IsChenge = true;
                                            dc.DataType = typeof(string);
                                        }
                                    }

                                }
                                if (IsChenge)
                                {
                                    foreach (DataRow dr in M_DataTable.Rows)
                                    {
                                        MainTable.Rows.Add(dr.ItemArray);
                                    }

                                    M_DataTable = MainTable;
                                }
                            }


                        }
                        // Runs only in the SQL Server branch. Both tables and both control lists
                        // are passed by ref, so the call may replace them before the controls are
                        // filled.
                        User_ChangeClass.Set_Select_M_Table(this, false, BillName, ref M_DataTable, ref D_DataTable, ref M_CtrlList, ref D_CtrlList, false);
                    }

                    // The main-form controls are filled from the first, and expected only, main
                    // row.
                    Set_TemporarySingle_CtrlValue(M_DataTable.Rows[0]);

                    IsNewBill = false;
                    // M_Main_ID comes from the main row when the type is 0, and for other types
                    // only on a PDA, which also sets IsCheck_IsPDA. Otherwise the previous
                    // M_Main_ID is kept.
                    if (SystemDB_Type == 0)
                        M_Main_ID = M_DataTable.Rows[0][M_ID_ColumnName].ToString();
                    else if (CommonVariable.System_IsPDA)
                    {
                        M_Main_ID = M_DataTable.Rows[0][M_ID_ColumnName].ToString();
                        IsCheck_IsPDA = true;
                    }
                    // The title suffix follows the device mode in System_IsPDA, not the database
                    // type read from the snapshot.
                    if (CommonVariable.System_IsPDA)
                        Title = BillName + "【离线单据】";
                    else
                        Title = BillName + "【在线单据】";

                    // Is_DataGridView chooses the display: the grid binds the table directly,
                    // while the list path wraps each row in an unchecked GridViewType and then
                    // calls NotifyDataSetChanged to redraw.
                    if (FentaRix.Global_Variables.Is_DataGridView)
                        GridView1.Set_SourceDataTable(D_DataTable, false, "");
                    else
                    {
                        NewAdapter.GoodsList.Clear();
                        GoodsListView.Clear();
                        for (int i = 0; i < D_DataTable.Rows.Count; i++)
                        {
                            GridViewType new_GridViewType = new GridViewType();
                            new_GridViewType.SourceRow = D_DataTable.Rows[i];
                            new_GridViewType.CheckedValue = false;
                            NewAdapter.AddItem(new_GridViewType);
                        }
                        this.NewAdapter.NotifyDataSetChanged();
                    }

                    // Three summary lines: the row count, the total of the quantity column and the
                    // total of the column named in M_SqlRow[7]; for example, three rows start the
                    // text with "3".
                    GoodsNumTextView.Text = D_DataTable.Rows.Count + "种商品" + "\n" + GoodsSumValue(D_Qty_ColumnName, " 共") + "数量" + "\n" + GoodsSumValue(M_SqlRow[7].ToString(), " 共") + "金额";
                    // The optional customisation hook gets false here for an existing bill and
                    // true in the new-bill branch.
                    if (User_Change != null)
                        User_Change.Bill_TemporaryFill_Last(this, BillName, false);
                }
                else
                {
                    // D_DataTable is reassigned right after this call, so any detail table it
                    // prepares is replaced by the load below.
                    Enter_NewOrderBill();
                    D_DataTable = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.MainForm, "select * from " + D_TableName_CE + " where " + CommonVariable.PDA_RowNum + " = " + CommonVariable.PDA_RowNum, true, "", 60, false, true);

                    D_DataTable.Clear();
                    DataSet ds = FunctionSet.ReadXML(D_TableName_CE + "_New", "");
                    if (ds == null)
                        ds = new DataSet();
                    if (ds.Tables.Count == 0)
                    {
                        FunctionSet.MessgeError(this, null, "导入单据记录没找到较早前保存的表数据，无法读取单据", "", "", true);
                        return;
                    }
                    // Unlike the existing-bill branch, the rows are copied into the SQLite schema,
                    // so each snapshot column must exist there; an unknown column throws and is
                    // reported by the catch block.
                    foreach (DataRow dr in ds.Tables[0].Rows)
                    {
                        var tr = D_DataTable.NewRow();
                        foreach (DataColumn dc in ds.Tables[0].Columns)
                            tr[dc.ColumnName] = dr[dc.ColumnName];
                        D_DataTable.Rows.Add(tr);
                        // New-bill backup saves each row with an empty main ID, because a new bill
                        // has no main record yet.
                        if (CommonVariable.Temporary_NewBill_BackUp)
                            FunctionSet.Temporary_Sqlite_New_Save(context, D_TableName_CE, Convert.ToInt32(tr[CommonVariable.PDA_RowNum]), tr, "");
                    }

                    if (FentaRix.Global_Variables.Is_DataGridView)
                        GridView1.Set_SourceDataTable(D_DataTable, false, "");
                    else
                    {
                        NewAdapter.GoodsList.Clear();
                        for (int i = 0; i < D_DataTable.Rows.Count; i++)
                        {
                            GridViewType new_GridViewType = new GridViewType();
                            new_GridViewType.SourceRow = D_DataTable.Rows[i];
                            new_GridViewType.CheckedValue = false;
                            NewAdapter.AddItem(new_GridViewType);
                        }
                        this.NewAdapter.NotifyDataSetChanged();
                    }

                    GoodsNumTextView.Text = D_DataTable.Rows.Count + "种商品" + "\n" + GoodsSumValue(D_Qty_ColumnName, " 共") + "数量" + "\n" + GoodsSumValue(M_SqlRow[7].ToString(), " 共") + "金额";
                    if (User_Change != null)
                        User_Change.Bill_TemporaryFill_Last(this, BillName, true);
                }
            }
            catch (Exception ex)
            {
                // Every failure in either branch ends here and is shown to the user with the bill
                // name; the method never rethrows.
                FunctionSet.MessgeError(this, ex, "", "", BillName + "导入临时表时，出错", true);
            }
        }
        #endregion

        #region 右边菜单
        #region 设置菜单各控件的值
        /// <summary>
        /// 设置菜单各控件的值
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Right_Menu_Ctrl_SetValue()
        {
            try
            {
                // Only controls whose runtime type name is exactly "EditText" or "CheckBox" are
                // restored; a subclass has a different Name and is skipped.
                for (int i = 0; i < Right_Menu_CtrlList.Count; i++)
                {
                    string Values = "";
                    string TabStr = "";
                    string TypeName = Right_Menu_CtrlList[i].GetType().Name;
                    if (TypeName == "EditText")
                    {
                        var ctrl = (EditText)Right_Menu_CtrlList[i];
                        TabStr = ctrl.Tag.ToString();
                        // Settings are keyed by bill and Tag: BillName "Sale" with tag "Remark"
                        // reads key "Sale_Right_Menu_Remark", defaulting to an empty string.
                        // Setting Text raises TextChanged, which Right_Menu_Edit_Add wired to
                        // Right_Menu_Edit_Save.
                        Values = FunctionSet.ReadLoginSetValue(this, BillName + "_Right_Menu_" + TabStr, "").ToString();
                        ctrl.Text = Values;
                    }
                    else if (TypeName == "CheckBox")
                    {
                        var ctrl = (CheckBox)Right_Menu_CtrlList[i];
                        TabStr = ctrl.Tag.ToString();
                        Values = FunctionSet.ReadLoginSetValue(this, BillName + "_Right_Menu_" + TabStr, "").ToString();
                        // IsGenBills is checked unless the stored value is exactly "False", so it
                        // is checked when nothing has been saved yet.
                        if (TabStr == "IsGenBills")
                        {
                            if (Values == "False")
                                ctrl.Checked = false;
                            else
                                ctrl.Checked = true;
                        }
                        else
                        {
                            // Other checkboxes are only ever set to checked; a stored "False" or
                            // an empty value leaves the current state unchanged.
                            if (Values == "True")
                                ctrl.Checked = true;
                        }
                    }
                }
            }
            catch
            {

            }
        }
        #endregion
        #region 添加编辑框
        /// <summary>
        /// 添加编辑框
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Right_Menu_Edit_Add(Context context, string Lab_Text, string Edit_Tag)
        {
            try
            {
                // Every menu control uses the same height, converted by GetAndroid_Height from
                // Right_Menu_Ctrl_Height.
                int Height = FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);

                TextView Title_L = new TextView(this);
                // LayoutParameters are set after AddView because the layout supplies the default
                // params during AddView; -1 means match parent and -2 wrap content.
                Right_Set_Layout.AddView(Title_L);
                Title_L.SetTextColor(Color.White);
                Title_L.Text = Lab_Text;
                Title_L.LayoutParameters.Width = -1;
                Title_L.LayoutParameters.Height = -2;

                EditText btn_E = new EditText(this);
                Right_Set_Layout.AddView(btn_E);
                btn_E.Text = "";
                btn_E.SetTextColor(Color.Blue);
                btn_E.SetBackgroundResource(Resource.Drawable.bg_edittext);
                btn_E.Tag = Edit_Tag;
                btn_E.LayoutParameters.Width = -1;
                btn_E.LayoutParameters.Height = Height;
                LinearLayout line = new LinearLayout(this);
                Right_Set_Layout.AddView(line);
                line.LayoutParameters.Width = -1;
                // The divider is a 2-pixel-high white LinearLayout with 8-pixel top and bottom
                // margins, the same as in the other builders.
                line.LayoutParameters.Height = 2;
                line.SetBackgroundColor(Color.White);
                (line.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(0, 8, 0, 8);


                // Edits are saved through Right_Menu_Edit_Save. With the cursor hidden and
                // InputType set to Null, no soft keyboard opens, but Text can still be set from
                // code.
                btn_E.TextChanged += Right_Menu_Edit_Save;
                btn_E.SetCursorVisible(false);
                btn_E.InputType = Android.Text.InputTypes.Null;

                // Registering the edit box lets Right_Menu_Ctrl_SetValue and
                // Right_Menu_CheckBox_Select find it by its Tag.
                Right_Menu_CtrlList.Add(btn_E);

            }
            catch
            {

            }
        }
        #endregion
        #region 添加按钮
        /// <summary>
        /// 添加按钮
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Right_Menu_Button_Add(Context context, string Button_Text, EventHandler Right_Btn_Click)
        {
            try
            {
                int Height = FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);

                // This button is not added to Right_Menu_CtrlList, so the restore and lookup
                // methods never see it.
                Button btn = new Button(this);
                Right_Set_Layout.AddView(btn);
                btn.Text = Button_Text;
                btn.SetTextColor(Color.White);
                btn.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                btn.LayoutParameters.Width = -1;
                btn.LayoutParameters.Height = Height;
                LinearLayout line = new LinearLayout(this);
                Right_Set_Layout.AddView(line);
                line.LayoutParameters.Width = -1;
                line.LayoutParameters.Height = 2;
                line.SetBackgroundColor(Color.White);
                (line.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(0, 8, 0, 8);

                // The caller supplies the click behaviour; this method only builds and places the
                // button.
                btn.Click += Right_Btn_Click;
            }
            catch
            {

            }
        }

        /// <summary>
        /// 添加按钮
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Right_Menu_Button_Add(Context context, string Button_Text, Button _Btn)
        {
            try
            {
                int Height = FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);
                // The caller owns this button and keeps its reference, and no click handler is
                // attached here. A button that already has a parent makes AddView throw, and the
                // empty catch hides the error.
                Right_Set_Layout.AddView(_Btn);
                _Btn.Text = Button_Text;
                _Btn.SetTextColor(Color.White);
                _Btn.SetBackgroundResource(Resource.Drawable.Btn_ClickColor);
                _Btn.LayoutParameters.Width = -1;
                _Btn.LayoutParameters.Height = Height;
                LinearLayout line = new LinearLayout(this);
                Right_Set_Layout.AddView(line);
                line.LayoutParameters.Width = -1;
                line.LayoutParameters.Height = 2;
                line.SetBackgroundColor(Color.White);
                (line.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(0, 8, 0, 8);
            }
            catch
            {

            }
        }
        #endregion
        #region 添加复选框
        /// <summary>
        /// 添加复选框
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Right_Menu_CheckBox_Add(Context context, string CheckBox_Text, string CheckBox_Tag)
        {
            try
            {
                int Height = FunctionSet.GetAndroid_Height(Right_Menu_Ctrl_Height);
                CheckBox btn = new CheckBox(this);
                Right_Set_Layout.AddView(btn);
                btn.SetTextColor(Color.White);
                // The checkbox uses a custom button drawable, and Click runs
                // Right_Menu_CheckBox_Save to persist the new state.
                btn.SetButtonDrawable(Resource.Drawable.CSS_Checkbox_Style);
                btn.LayoutParameters.Width = -1;
                btn.LayoutParameters.Height = Height;
                btn.Text = CheckBox_Text;
                btn.Tag = CheckBox_Tag;
                btn.Click += Right_Menu_CheckBox_Save;
                // Registered for restore and lookup by its Tag.
                Right_Menu_CtrlList.Add(btn);


                LinearLayout line = new LinearLayout(this);
                Right_Set_Layout.AddView(line);
                line.LayoutParameters.Width = -1;
                line.LayoutParameters.Height = 2;
                line.SetBackgroundColor(Color.White);
                (line.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(0, 8, 0, 8);

                Right_Menu_CtrlList.Add(btn);
            }
            catch
            {

            }
        }
        #endregion 
        #region 查找CheckBox，为了更新复选框的值
        /// <summary>
        /// 查找CheckBox，为了更新复选框的值
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected int Right_Menu_CheckBox_Select(string TabStr)
        {
            // Stays -1 when no registered control has the requested Tag.
            int Result = -1;
            try
            {
                // The loop does not stop at the first match, so the last control with a matching
                // Tag wins; with tags "Remark", "IsGenBills", "IsGenBills", a search for
                // "IsGenBills" returns 2.
                for (int i = 0; i < Right_Menu_CtrlList.Count; i++)
                {

                    string TabEx = "";
                    string TypeName = Right_Menu_CtrlList[i].GetType().Name;
                    if (TypeName == "EditText" || TypeName == "CheckBox")
                    {

                        // A control with a null Tag throws here, and the catch returns whatever
                        // index had been found before it.
                        TabEx = ((View)Right_Menu_CtrlList[i]).Tag.ToString();
                        if (TabStr == TabEx)
                            Result = i;
                    }
                }
            }
            catch
            {

            }
            return Result;
        }
        #endregion 
        #endregion
    }
}
