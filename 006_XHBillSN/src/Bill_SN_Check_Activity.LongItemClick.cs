/*
 * Lets the user edit one detail row of a bill in a modal dialog opened by long-pressing the goods
 * list, and loads a stored bill from local SQLite tables into the main controls and both detail
 * grids. Helpers reset the inline detail editor, prompt when a count query on M_TableName_CE finds
 * rows, open a source-bill picker and show or hide the control panel. The long-press handler and
 * ResetDetailEditor share the flags AllowNoSource and IsChangeGoodsRowIng, the control list
 * D_CtrlList and SelectRow: the handler sets them for the dialog, and cancelling calls
 * ResetDetailEditor to rebuild the inline controls. LoadBillData2 fills M_DataTable, D_DataTable
 * and D_DataTable_Source, and the long-press handler later indexes D_DataTable by list position.
 * When billCheckHandler is set, it is called at the end of loading, after the row editor is
 * filled, and before source-bill navigation.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.Views.Animations;
using Android.Views.InputMethods;
using Android.Database;
using Android.Provider;
using Android.Text;
using Android.Text.Style;
using Android.Text.Method;
using Android.Net;


using Java.Util;
using Java.Lang.Reflect;
using Java.Text;

using Licensing.Core;

using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using XH_Bill;



namespace XH_Bill_SN
{
    public partial class Bill_SN_Check_Activity : Activity
    {
        /// <summary>
        /// Opens a non-cancelable "商品明细" dialog for the long-pressed detail row. It builds a fresh
        /// set of detail controls inside a scroll view, applies read-only and padding rules, shows
        /// the dialog, then looks up the goods record and fills the controls from the row. The row
        /// is taken from D_DataTable by e.Position, so the list must show D_DataTable rows in the
        /// same order. Saving validates the input and passes that same row to
        /// Change_GoosDetail_Save; any exception is reported with the bill type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual void Goods_ListView_LongItemClick(object send, AdapterView.ItemLongClickEventArgs e)
        {
            try
            {

                // Hides the soft keyboard before the dialog opens; failures are ignored so the
                // edit can go on without it.
                try
                {
                    InputMethodManager inputMethodManager = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                    inputMethodManager.HideSoftInputFromWindow(this.Window.DecorView.WindowToken, HideSoftInputFlags.None);
                    inputMethodManager.Dispose();
                }
                catch { }

                // Both flags stay set while the dialog is open; the cancel button clears them
                // through ResetDetailEditor, and save clears IsChangeGoodsRowIng before saving.
                AllowNoSource = true;
                IsChangeGoodsRowIng = true;

                // Captured once here, so every button handler and the fill below work on the same
                // DataRow object.
                DataRow LVItemRow = D_DataTable.Rows[e.Position];

                LinearLayout Change_GoodsDetail_Layout = new LinearLayout(this); //底层布局
                Change_GoodsDetail_Layout.Orientation = Orientation.Vertical;// 控件垂直排放
                // Called by ref with true on the new layout; ResetDetailEditor later clears
                // D_CtrlList and calls it with ControlLayout and false to rebuild the inline
                // editor.
                Fill_Ctrl_D(ref Change_GoodsDetail_Layout, true);

                var LayoutUser = new ScrollView(this);
                LayoutUser.AddView(Change_GoodsDetail_Layout);
                // Label width in scaled pixels, used below as the left padding of the quantity and
                // price fields; if GetAndroid_Width returned 300, the padding would be 305, or 265
                // when Obj5 is "5".
                int LabelWidth = FunctionSet.GetAndroid_Width(SetLabel_Width + CommonVariable.System_TextSize * 4);
                if (detailActionButton != null)
                    detailActionButton.Visibility = ViewStates.Gone;

                ((EditText)Ctrl_D_GoodsName.CtrlName).SetCursorVisible(false);
                // The privilege lock hides the cursor and sets InputType to Null so no keyboard
                // opens for the field, and IsReadOnly marks the control as locked.
                if (User_Privilege.IsNumberReadOnly == true && Ctrl_D_GoodsNumber != null)
                {
                    ((EditText)Ctrl_D_GoodsNumber.CtrlName).SetCursorVisible(false);
                    ((EditText)Ctrl_D_GoodsNumber.CtrlName).InputType = InputTypes.Null;
                    Ctrl_D_GoodsNumber.IsReadOnly = true;
                }
                if (Ctrl_D_GoodsNumber != null)
                {
                    // When Obj5 equals "5", 40 pixels are taken off the padding; any other value,
                    // including null, uses the full label width.
                    if ((string)Ctrl_D_GoodsNumber.Obj5 == "5")
                    {
                        ((EditText)Ctrl_D_GoodsNumber.CtrlName).SetPadding(LabelWidth - 40 + 5, 0, 5, 0);  //数字型居右
                    }
                    else
                    {
                        ((EditText)Ctrl_D_GoodsNumber.CtrlName).SetPadding(LabelWidth + 5, 0, 5, 0);  //数字型居右
                    }
                }
                if (Ctrl_D_Price != null)
                {
                    if ((string)Ctrl_D_Price.Obj5 == "5")
                    {
                        ((EditText)Ctrl_D_Price.CtrlName).SetPadding(LabelWidth - 40 + 5, 0, 5, 0);  //数字型居右
                    }
                    else
                    {
                        ((EditText)Ctrl_D_Price.CtrlName).SetPadding(LabelWidth + 5, 0, 5, 0);  //数字型居右
                    }
                }
                if (User_Privilege.IsPriceReadOnly == true && Ctrl_D_Price != null)
                {
                    ((EditText)Ctrl_D_Price.CtrlName).SetCursorVisible(false);
                    ((EditText)Ctrl_D_Price.CtrlName).InputType = InputTypes.Null;
                    Ctrl_D_Price.IsReadOnly = true;
                }
                // Serial-managed goods get the quantity locked whatever the user's privilege. That
                // needs SN_Type non-zero, Get_Goods_IsSN true for this row's goods ID and a
                // non-empty SN_TableName. Get_Goods_IsSN receives SelectRow by ref, but SelectRow
                // is replaced by the goods lookup further down.
                bool IsSN = false; //是序列号管理
                if (SN_Privilege.SN_Type != 0)
                {
                    if (SN_ChangeClass.Get_Goods_IsSN(this, this.BillName, ref this.SelectRow, D_DataTable.Rows[e.Position][D_GoodsID_ColumnName].ToString()) == true)
                    {
                        if (SN_Privilege.SN_TableName != "")
                        {
                            IsSN = true;
                            if (Ctrl_D_GoodsNumber != null)
                            {
                                ((EditText)Ctrl_D_GoodsNumber.CtrlName).SetCursorVisible(false);
                                ((EditText)Ctrl_D_GoodsNumber.CtrlName).InputType = InputTypes.Null;
                                Ctrl_D_GoodsNumber.IsReadOnly = true;
                            }
                        }
                    }

                }
                // Button3 cancels, Button1 runs FinishGoodsRowChange and Button2 validates and
                // saves.
                User_Dialog Builder = new User_Dialog(this, Resource.Style.MyDialog);
                Builder.SetTitle("商品明细");
                Builder.SetMessageView(LayoutUser);
                Builder.SetButton3("取消修改", (s, args) =>
                {
                    // Cancelling resets the inline editor; the row in D_DataTable is left as
                    // it was.
                    IsChangeGoodsRowIng = false;
                    ResetDetailEditor();
                });
                Builder.SetButton1("查询", FinishGoodsRowChange);
                Builder.SetButton2("保存", (s, args) =>
                {

                    //-----------------从表保存前校验-----------------
                    if (Ctrl_D_GoodsName.CtrlValue == null || (string)Ctrl_D_GoodsName.CtrlValue == "" || (string)Ctrl_D_GoodsName.CtrlValue == "**")
                    {
                        FunctionSet.MessgeError(this, null, "", "无商品，不能保存!", true);
                        return;
                    }
                    // Quantity rules: CtrlValue must already be an int, decimal or double, the
                    // text must not be empty or start with ".", and its decimal value must not be
                    // 0. For example, "0.00" and "-0" fail as zero and ".5" fails as missing.
                    if (Ctrl_D_GoodsNumber != null)
                    {
                        if (!(Ctrl_D_GoodsNumber.CtrlValue is int) && !(Ctrl_D_GoodsNumber.CtrlValue is decimal) && !(Ctrl_D_GoodsNumber.CtrlValue is double))
                        {
                            FunctionSet.MessgeError(this, null, "", "请输入数量值!", true);
                            return;
                        }
                        else if ((((EditText)Ctrl_D_GoodsNumber.CtrlName).Text.ToString()) == "" || ((EditText)Ctrl_D_GoodsNumber.CtrlName).Text.ToString().StartsWith("."))
                        {
                            FunctionSet.MessgeError(this, null, "", "请输入数量值!", true);
                            return;
                        }
                        else if (Convert.ToDecimal(((EditText)Ctrl_D_GoodsNumber.CtrlName).Text.ToString()) == 0)
                        {
                            FunctionSet.MessgeError(this, null, "", "数量值不能为0!", true);
                            return;
                        }
                    }

                    // Price uses the same type and text checks as quantity but has no zero check,
                    // so a price of 0 passes.
                    if (Ctrl_D_Price != null)
                    {
                        if (!(Ctrl_D_Price.CtrlValue is int) && !(Ctrl_D_Price.CtrlValue is decimal) && !(Ctrl_D_Price.CtrlValue is double))
                        {
                            FunctionSet.MessgeError(this, null, "", "请输入价格值!", true);
                            return;
                        }
                        else if ((((EditText)Ctrl_D_Price.CtrlName).Text.ToString()) == "" || ((EditText)Ctrl_D_Price.CtrlName).Text.ToString().StartsWith("."))
                        {
                            FunctionSet.MessgeError(this, null, "", "请输入价格值!", true);
                            return;
                        }
                    }

                    //----------------------------------------------
                    //修改行数据
                    IsChangeGoodsRowIng = false;
                    // Reached only after every check passes; it writes to the same LVItemRow that
                    // was captured when the dialog opened.
                    Change_GoosDetail_Save(LVItemRow);
                });

                Builder.SetCancelable(false);
                Builder.Show();
                // Set after SetMessageView and Show, when the scroll view has been placed in the
                // dialog. The height is 600 units scaled by GetAndroid_Height.
                LayoutUser.LayoutParameters.Width = -1;  //-1    MATCH_PARENT   -2  WRAP_CONTENT
                LayoutUser.LayoutParameters.Height = FunctionSet.GetAndroid_Height(600);

                // Clears the values and UI of the detail controls with the arguments true and 2
                // before the goods lookup refills them; ResetDetailEditor uses false and 0.
                Clear_D_CtrlListText_Value(true, 2);
                Clear_D_CtrlListText_UI(true, 2);
                DataTable TempTable = new DataTable();
                // Looks up the goods record by this row's goods ID; only the first returned row is
                // kept, as SelectRow.
                TempTable = User_ChangeClass.Select_GoodsMessage(this, this.BillName, M_CtrlList, CommonVariable.System_IsPDA, false, D_GoodsID_ColumnName, "position", D_DataTable.Rows[e.Position][D_GoodsID_ColumnName].ToString(), ResourceStrings.ReadStoredString(4906), ref barCodeMessage, "", null);
                SelectRow = null;
                if (TempTable != null && TempTable.Rows.Count > 0)
                {
                    SelectRow = TempTable.Rows[0];
                }
                // With no match, an error says the goods has no batch or serial number. The method
                // then returns before Change_Fill_D_Ctrl_Template_1, so the shown dialog's
                // controls stay cleared.
                if (SelectRow == null)
                {
                    FunctionSet.MessgeError(this, null, "该商品无批次/序列号!", "", "", true);
                    return;
                }

                AllowNoSource = true;
                // Fills the dialog's controls from the captured row; AllowNoSource is set again
                // just before this.
                Change_Fill_D_Ctrl_Template_1(LVItemRow);

                // The bill-specific handler can then adjust which detail controls are editable; it
                // gets D_CtrlList by ref, the goods record and the row.
                if (billCheckHandler != null)
                    billCheckHandler.Change_GoosDetail_CtrlIsEdit(this, BillName, ref D_CtrlList, SelectRow, LVItemRow);


            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", "商品明细长按菜单：", "单据类型：" + BillName, true);
            }
        }

        /// <summary>
        /// Runs a scalar count on M_TableName_CE. Only when the result is a number above zero does
        /// it show a non-cancelable dialog whose Button2 leads to RefreshDetailGrid and Button1 to
        /// ShowConfirmDialog. A null or zero result shows nothing, and a DBNull result fails
        /// Convert.ToInt32 and is reported through the catch.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void CheckPendingRecords()
        {
            try
            {
                object RecordCount = FunctionSet.Sqlite_ExecuteScalar(this, ConnectionType.Default, ResourceStrings.ReadStoredString(1534) + M_TableName_CE + ResourceStrings.ReadStoredString(16308), false, 60, false, true);
                if (RecordCount != null && Convert.ToInt32(RecordCount) > 0)
                {
                    User_Dialog Builder = new User_Dialog(this, Resource.Style.MyDialog);
                    Builder.SetTitle(ResourceStrings.ReadStoredString(16346));
                    Builder.SetMessage(ResourceStrings.ReadStoredString(16366));
                    Builder.SetButton2(ResourceStrings.ReadStoredString(1760), RefreshDetailGrid);
                    Builder.SetButton1(ResourceStrings.ReadStoredString(1766), ShowConfirmDialog);
                    Builder.SetCancelable(false);
                    Builder.Show();
                }
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", ResourceStrings.ReadStoredString(16398), "单据类型：" + BillName, true);
            }
        }

        /// <summary>
        /// Reads the stored main table and both detail tables for this bill from SQLite and makes
        /// the detail row-number columns integer. It fills the main controls, loads the
        /// serial-number tables when enabled, and either sets up a new bill number or marks the
        /// bill as existing. Finally it binds the rows to whichever grid type is in use. An empty
        /// main table throws at Rows[0] and ends in the error report.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void LoadBillData2()
        {
            try
            {
                string SelectSql = ResourceStrings.ReadStoredString(14912);
                string IdColumn = ResourceStrings.ReadStoredString(2686);
                string TempColumn = ResourceStrings.ReadStoredString(16534);
                string RowNoColumn = ResourceStrings.ReadStoredString(8750);

                //读取暂存的主表、从表数据
                M_DataTable = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.Default, SelectSql + M_TableName_CE + ResourceStrings.ReadStoredString(16308), true, "", 60, false, true);
                // The main row's ID is read before its column is removed, so M_Main_ID keeps it
                // while FillControls sees a table without it. An empty or DBNull ID gives "",
                // which treats the bill as new below.
                M_Main_ID = M_DataTable.Rows[0][IdColumn].ToString();
                M_DataTable.Columns.Remove(IdColumn);
                // D_DataTable and D_DataTable_Source come from the same table with different
                // stored filters, each ending in CommonVariable.PDA_RowNum.
                D_DataTable = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.Default, SelectSql + D_TableName_CE + ResourceStrings.ReadStoredString(16422) + CommonVariable.PDA_RowNum, true, "", 60, false, true);
                D_DataTable_Source = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.Default, SelectSql + D_TableName_CE + ResourceStrings.ReadStoredString(16474) + CommonVariable.PDA_RowNum, true, "", 60, false, true);
                // If the first Remove throws, for example because the column is missing, the
                // second is skipped too; loading goes on either way.
                try
                {
                    D_DataTable.Columns.Remove(IdColumn);
                    D_DataTable_Source.Columns.Remove(IdColumn);
                }
                catch { }

                //行号列转为整型
                try
                {
                    // Swaps the row-number column for an int column of the same name so that
                    // comparisons and sorts on it are numeric, putting 2 before 10 instead of "10"
                    // before "2". A value that does not convert, such as "" or "3.5", is left as
                    // DBNull.
                    D_DataTable.Columns.Add(TempColumn, typeof(int));
                    D_DataTable_Source.Columns.Add(TempColumn, typeof(int));
                    for (int RowIndex = 0; RowIndex < D_DataTable.Rows.Count; RowIndex++)
                    {
                        try
                        {
                            D_DataTable.Rows[RowIndex][TempColumn] = Convert.ToInt32(D_DataTable.Rows[RowIndex][RowNoColumn]);
                        }
                        catch { }
                    }
                    // Removing the original and renaming the temporary column keeps the column
                    // name that other code uses.
                    D_DataTable.Columns.Remove(RowNoColumn);
                    D_DataTable.Columns[TempColumn].ColumnName = RowNoColumn;
                    for (int RowIndex = 0; RowIndex < D_DataTable_Source.Rows.Count; RowIndex++)
                    {
                        try
                        {
                            D_DataTable_Source.Rows[RowIndex][TempColumn] = Convert.ToInt32(D_DataTable_Source.Rows[RowIndex][RowNoColumn]);
                        }
                        catch { }
                    }
                    D_DataTable_Source.Columns.Remove(RowNoColumn);
                    D_DataTable_Source.Columns[TempColumn].ColumnName = RowNoColumn;
                }
                catch { }

                // FillControls gets the first main row after its ID column has been removed.
                FillControls(M_DataTable.Rows[0]);

                //序列号数据
                if (SN_Privilege != null && SN_Privilege.SN_Type == 1 && SN_Privilege.SN_TableName_CE != "")
                {
                    // Serial-number tables load only when SN_Type is 1 and SN_TableName_CE is
                    // non-empty. Both come from that one table with different stored filters and
                    // lose the ID column the same way.
                    SN_Privilege.SN_Table = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.Default, SelectSql + SN_Privilege.SN_TableName_CE + ResourceStrings.ReadStoredString(16572), true, "", 60, false, true);
                    SN_Privilege.SN_Table_Check = FunctionSet.Sqlite_ExecuteFill(this, ConnectionType.Default, SelectSql + SN_Privilege.SN_TableName_CE + ResourceStrings.ReadStoredString(16606), true, "", 60, false, true);
                    try
                    {
                        SN_Privilege.SN_Table.Columns.Remove(IdColumn);
                        SN_Privilege.SN_Table_Check.Columns.Remove(IdColumn);
                    }
                    catch { }
                }

                // New bill: the number goes into Ctrl_Bill_Number, or into the first main control
                // if that is null, and ShowText is kept equal to the EditText text. The date is
                // today in a stored format and the creator is CommonVariable.OpenName.
                if (M_Main_ID == "")
                {
                    //新单：生成单号、日期、录入人
                    CtrlMessage NumberCtrl = Ctrl_Bill_Number != null ? Ctrl_Bill_Number : M_CtrlList[0];
                    ((EditText)NumberCtrl.CtrlName).Text = User_ChangeClass.NewOrderNo(this, BillName, Bill_TypeID, M_BillNo_ColumnName, M_TableName, M_TableName_CE, null, null, null, false, null, null, null, null, null);
                    NumberCtrl.ShowText = ((EditText)NumberCtrl.CtrlName).Text;
                    ((EditText)NumberCtrl.CtrlName).Selected = true;

                    if (Ctrl_Bill_DateTime != null)
                    {
                        Ctrl_Bill_DateTime.ShowText = DateTime.Today.ToString(ResourceStrings.ReadStoredString(6098));
                        ((EditText)Ctrl_Bill_DateTime.CtrlName).Text = DateTime.Today.ToString(ResourceStrings.ReadStoredString(6098));
                    }
                    if (Ctrl_Bill_Creater != null)
                    {
                        Ctrl_Bill_Creater.ShowText = CommonVariable.OpenName;
                        ((EditText)Ctrl_Bill_Creater.CtrlName).Text = CommonVariable.OpenName;
                    }
                }
                else
                {
                    // A stored ID means an existing bill, so the new-bill and PDA-check flags are
                    // cleared.
                    IsNewBill = false;
                    IsCheck_IsPDA = false;
                }

                string Separator = ResourceStrings.ReadStoredString(2798);
                // Grid mode binds the two tables directly, while list mode rebuilds both adapters
                // with one item per row. The summary text joins the detail row count and two
                // GoodsSumValue totals with a stored separator.
                if (Global_Variables.Is_DataGridView)
                {
                    GridView1.Set_SourceDataTable(D_DataTable, false, "", 0, 0, 0, "", "");
                    GridView1_Old.Set_SourceDataTable(D_DataTable_Source, false, "", 0, 0, 0, "", "");
                    GoodsNumTextView.Text = D_DataTable.Rows.Count.ToString() + Separator + GoodsSumValue(D_Qty_ColumnName, ResourceStrings.ReadStoredString(2804)) + Separator + GoodsSumValue(M_SqlRow[ResourceStrings.ReadStoredString(1132)].ToString(), ResourceStrings.ReadStoredString(2816));
                }
                else
                {
                    // MainGridTypes and DetailGridTypes are cleared together with the adapters'
                    // lists; every new item starts with CheckedValue false.
                    NewAdapter.GoodsList.Clear();
                    MainGridTypes.Clear();
                    for (int RowIndex = 0; RowIndex < D_DataTable.Rows.Count; RowIndex++)
                    {
                        GridViewType NewItem = new GridViewType();
                        NewItem.SourceRow = D_DataTable.Rows[RowIndex];
                        NewItem.CheckedValue = false;
                        NewAdapter.AddItem(NewItem);
                    }
                    NewAdapter.NotifyDataSetChanged();
                    GoodsNumTextView.Text = D_DataTable.Rows.Count.ToString() + Separator + GoodsSumValue(D_Qty_ColumnName, ResourceStrings.ReadStoredString(2804)) + Separator + GoodsSumValue(M_SqlRow[ResourceStrings.ReadStoredString(1132)].ToString(), ResourceStrings.ReadStoredString(2816));

                    NewAdapter_Source.GoodsList.Clear();
                    DetailGridTypes.Clear();
                    for (int RowIndex = 0; RowIndex < D_DataTable_Source.Rows.Count; RowIndex++)
                    {
                        GridViewType NewItem = new GridViewType();
                        NewItem.SourceRow = D_DataTable_Source.Rows[RowIndex];
                        NewItem.CheckedValue = false;
                        NewAdapter_Source.AddItem(NewItem);
                    }
                    NewAdapter_Source.NotifyDataSetChanged();
                }

                // The handler's Bill_TemporaryFill_Last runs last, once the controls and grids
                // hold the loaded data.
                if (billCheckHandler != null)
                    billCheckHandler.Bill_TemporaryFill_Last(this, BillName, false);
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", ResourceStrings.ReadStoredString(16648), "单据类型：" + BillName, true);
            }
        }

        /// <summary>
        /// Returns the inline detail editor to its empty state. It clears the edit flags, hides the
        /// keyboard and clears values and UI, then removes every view from ControlLayout. It
        /// empties D_CtrlList and rebuilds it with Fill_Ctrl_D, unchecks Check_Barcode and drops
        /// SelectRow. GroupState2 and ControlLayout's visibility are left as they were.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ResetDetailEditor()
        {
            try
            {
                AllowNoSource = false;
                IsChangeGoodsRowIng = false;
                try
                {
                    InputMethodManager inputMethodManager = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                    inputMethodManager.HideSoftInputFromWindow(this.Window.DecorView.WindowToken, HideSoftInputFlags.None);
                    inputMethodManager.Dispose();
                }
                catch { }

                Clear_D_CtrlListText_Value(false, 0);
                Clear_D_CtrlListText_UI(false, 0);
                try
                {
                    // A failure in RemoveAllViews is ignored so the control list is still cleared
                    // and rebuilt.
                    ControlLayout.RemoveAllViews();
                }
                catch { }
                D_CtrlList.Clear();
                Fill_Ctrl_D(ref ControlLayout, false);
                Check_Barcode.Checked = false;
                if (SelectRow != null)
                    SelectRow = null;
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", ResourceStrings.ReadStoredString(16672), "单据类型：" + BillName, true);
            }
        }

        /// <summary>
        /// Opens SN_Check_SelectFrm_Activity to choose a source bill, and refuses with a message
        /// when the user lacks IsBill_AddNew. The bundle carries the bill name, XML ID, table names
        /// and key column names under stored keys. billCheckHandler may change the bundle by ref or
        /// return false to stop the navigation; if it throws, the exception is ignored and
        /// navigation continues.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SelectSourceBill(object sender, EventArgs e)
        {
            try
            {
                if (!User_Privilege.IsBill_AddNew)
                {
                    FunctionSet.MessgeError(this, null, ResourceStrings.ReadStoredString(16698), "", "", true);
                    return;
                }
                Intent SelectIntent = new Intent(this, typeof(SN_Check_SelectFrm_Activity));
                Bundle BillBundle = new Bundle();
                BillBundle.PutString(ResourceStrings.ReadStoredString(1164), BillName);
                BillBundle.PutString(ResourceStrings.ReadStoredString(650), Bill_XMLID);
                BillBundle.PutString(ResourceStrings.ReadStoredString(5304), Bill_TypeColumnName);
                BillBundle.PutString(ResourceStrings.ReadStoredString(5382), M_TableName);
                BillBundle.PutString(ResourceStrings.ReadStoredString(696), D_TableName);
                BillBundle.PutString(ResourceStrings.ReadStoredString(754), D_M_ID_ColumnName);
                BillBundle.PutString(ResourceStrings.ReadStoredString(5440), M_ID_ColumnName);
                BillBundle.PutString(ResourceStrings.ReadStoredString(792), M_ID_ColumnType);
                BillBundle.PutString(ResourceStrings.ReadStoredString(5474), M_BillNo_ColumnName);
                BillBundle.PutString(ResourceStrings.ReadStoredString(5516), D_ID_ColumnName);
                bool IsGoto = true;
                if (billCheckHandler != null)
                {
                    try
                    {
                        IsGoto = billCheckHandler.Goto_SourceBill(this, BillName, ref BillBundle);
                    }
                    catch { }
                }
                if (IsGoto)
                {
                    SelectIntent.PutExtras(BillBundle);
                    // Request code 2 identifies this picker when its result comes back through the
                    // activity's OnActivityResult.
                    StartActivityForResult(SelectIntent, 2);
                }
            }
            catch (Exception ex)
            {
                FunctionSet.MessgeError(this, ex, "", ResourceStrings.ReadStoredString(16716), BillName ?? "", true);
            }
        }

        /// <summary>
        /// Applies the current GroupState2 and then flips it, so taps alternate. When it is true,
        /// the control area is hidden, Check_Barcode is checked, the Group1 image is shown and the
        /// list or grid is made 545 units tall. When it is false, the area is shown, the box is
        /// unchecked, Group2 is shown and the height is set to 450. The list is 95 units taller
        /// while the controls are hidden.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void ToggleGroupView(object sender, EventArgs e)
        {
            if (GroupState2)
            {
                Check_Barcode.Checked = true;
                barcodeButton.SetImageResource(FentaRix.Resource.Drawable.Group1);
                ControlLayout.Visibility = ViewStates.Gone;
                if (Global_Variables.Is_DataGridView)
                    GridView1.LayoutParameters.Height = FunctionSet.GetAndroid_Height(545);
                else
                    Goods_ListView.LayoutParameters.Height = FunctionSet.GetAndroid_Height(545);
            }
            else
            {
                Check_Barcode.Checked = false;
                barcodeButton.SetImageResource(FentaRix.Resource.Drawable.Group2);
                ControlLayout.Visibility = ViewStates.Visible;
                if (Global_Variables.Is_DataGridView)
                    GridView1.LayoutParameters.Height = FunctionSet.GetAndroid_Height(450);
                else
                    Goods_ListView.LayoutParameters.Height = FunctionSet.GetAndroid_Height(450);
            }
            GroupState2 = !GroupState2;
        }

    }
}
