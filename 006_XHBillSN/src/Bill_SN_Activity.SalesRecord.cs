/*
 * Turns the records selected in a picker list (rows of Sale_Table whose adapter item is selected)
 * into lines of the bill detail table D_DataTable, and keeps the NewAdapter list and an optional
 * SQLite backup in step with it. With IsGoCtrl set, each record is matched to a product row
 * (SelectRow), every D_CtrlList entry is filled from the record, the product row or its configured
 * source, and the record then becomes either a new line whose formula columns are computed, or a
 * quantity increase on the line FindGoodsList returns. Otherwise whole records are copied column
 * by column, merged into existing lines that match a filter built from the verify columns, and
 * then every row is renumbered from 0 while the adapter and backup are rebuilt. SelectRow,
 * FormulaList, _FUnitRate and the D_CtrlList entries are instance state that this code both reads
 * and leaves changed. View work is posted with RunOnUiThread, and the list and totals are
 * refreshed once at the end.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using System.Data;
using System.Runtime.CompilerServices;


using XH_Bill;
using FentaRix;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;


// 命名空间
namespace XH_Bill_SN
{
    /// <summary>
    /// 单据API接口
    /// </summary>
    public partial class Bill_SN_Activity : Activity
    {
        /// <summary>
        /// 导航添加商品函数(线程区分)
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SalesRecord_AddGoodsList_Thread(Context context, bool IsGoCtrl, DataTable Sale_Table, DataGridView_MultiLine_ItemAdapter SalesRecord_Adapter) {
            // The outer try covers both modes. In control mode, the new-line and quantity steps
            // have their own catch blocks, so an error there costs only that record; an exception
            // raised anywhere else (goods lookup, control filling, a missing column) jumps here
            // and stops every record still left in Sale_Table.
            try {
                #region "尝试操作"

                // IsGoCtrl picks between building each line from the configured controls and
                // copying whole records with merging in batch mode.
                if (IsGoCtrl) {
                    #region "销售开单"

                    // The index r is used both for Sale_Table.Rows and for
                    // SalesRecord_Adapter.ListItem, so the adapter must hold one item per table
                    // row, in the same order.
                    for (int r = 0; r < Sale_Table.Rows.Count; r++) {
                        // Android views may be touched only on the UI thread, so the wait
                        // indicator is posted through RunOnUiThread.
                        RunOnUiThread(() => { if (r == 0) FunctionSet.UI_Wait_ShowORHide(0); });

                        // 如果选中
                        if (SalesRecord_Adapter.ListItem[r].IsSelect) {
                            #region "获取数据表行并加入CtrList"

                            // 获取数据表行
                            DataRow row = Sale_Table.Rows[r];

                            //查找商品列表
                            DataTable dt = new DataTable();
                            // Goods are looked up by ID, using the "|column=" prefix and "|"
                            // separator form of the filter.
                            dt = User_ChangeClass.Select_GoodsMessage(this, BillName, M_CtrlList, CommonVariable.System_IsPDA, false, D_GoodsID_ColumnName, "|" + D_GoodsID_ColumnName + "=", row[D_GoodsID_ColumnName].ToString(), "|", ref BarCodeReturnValue);

                            // 判断行是否存在
                            this.SelectRow = null;
                            // Only the first matching goods row is used.
                            if (dt != null && dt.Rows.Count > 0) {
                                // SelectRow is an instance field that the control-filling code
                                // below reads through this.SelectRow. It is cleared before each
                                // lookup, so a product that is not found leaves it null and the
                                // whole record is skipped by the next test.
                                this.SelectRow = dt.Rows[0];
                            }

                            // 判断导航商品行是否选中
                            if (this.SelectRow != null && SalesRecord_Adapter.ListItem[r].IsSelect) {
                                // 加载D_CtrlList
                                for (int i = 0; i < D_CtrlList.Count; i++) {
                                    // 初始化结构体
                                    CtrlMessage ctrlmessage = D_CtrlList[i];

                                    // 按控件类型判断配置数据
                                    switch (D_CtrlList[i].ColumnType.ToString().Trim()) {
                                        // 单据
                                        case "D_单据编号":
                                        // 原始单据UID
                                        case "D_原始单据UID":
                                        // 物料代码
                                        case "D_物料代码":
                                        // 条码
                                        case "D_条码":
                                            {
                                                #region "单据|单据UID|物料代码|条码"

                                                // 获取导航商品数据行对应值(源值)
                                                string S_Value = "";
                                                // A column name that is missing from the record
                                                // makes the indexer throw. The empty catch keeps
                                                // S_Value as "", which sends this entry to the
                                                // default value path below.
                                                try {
                                                    // 获取源值
                                                    S_Value = row[ctrlmessage.Ctrl_DataRow["F_ColumnName"].ToString()].ToString();
                                                }
                                                catch { }

                                                // 没有数据源
                                                if (ctrlmessage.ComBoxDataTable == null) {
                                                    // 查询获取数据源
                                                    string Sql = User_ChangeClass.Bill_Select_Before_Judge(context, this.BillName, this.Bill_TypeID, ref this.M_CtrlList, ref this.D_CtrlList, ref ctrlmessage, ctrlmessage.Ctrl_DataRow["F_SourceList"].ToString(), false);
                                                    // The source is queried only when the entry has no
                                                    // data table yet.
                                                    ctrlmessage.ComBoxDataTable = FunctionSet.ExecuteFill(null, Sql);

                                                    // The array starts with a single slot, so an empty
                                                    // source still has room for the blank entry written
                                                    // after the loop.
                                                    ctrlmessage.ComBox_Items = new string[1];
                                                    // With 3 source rows the array gets 4 slots: indexes
                                                    // 0 to 2 hold the shown texts and index 3 holds the
                                                    // blank.
                                                    if (ctrlmessage.ComBoxDataTable.Rows.Count > 0) {
                                                        // The item array is one longer than the source rows,
                                                        // and the last slot holds a blank entry. With no
                                                        // rows, the array holds only that blank.
                                                        ctrlmessage.ComBox_Items = new string[ctrlmessage.ComBoxDataTable.Rows.Count + 1];
                                                    }
                                                    // 重置显示列
                                                    for (int j = 0; j < ctrlmessage.ComBoxDataTable.Rows.Count; j++) {
                                                        // F_ShowField is read as "id,text": index 1 is the
                                                        // text shown, and index 0 is the value matched and
                                                        // returned.
                                                        ctrlmessage.ComBox_Items[j] = ctrlmessage.ComBoxDataTable.Rows[j][ctrlmessage.Ctrl_DataRow["F_ShowField"].ToString().Split(',')[1].ToString()].ToString();
                                                    }
                                                    // The index equals the source row count, which is
                                                    // always the last slot for either array size.
                                                    ctrlmessage.ComBox_Items[ctrlmessage.ComBoxDataTable.Rows.Count] = "";
                                                }
                                                // DefValue holds the id to select. It starts from a
                                                // default that depends on the column type and is
                                                // replaced by the record's own value whenever that
                                                // value is not empty.
                                                string DefValue = "";
                                                //单号
                                                if (ctrlmessage.ColumnType.ToString().Trim() != "D_物料代码") {
                                                    //单据
                                                    if (ctrlmessage.ColumnType.ToString().Trim() == "D_单据编号" || ctrlmessage.ColumnType.ToString().Trim() == "D_原始单据UID") {
                                                        // Bill number and source bill UID start from the
                                                        // bill-number default; the source UID then takes the
                                                        // warehouse control's ID.
                                                        DefValue = FunctionSet.Get_DefValue("D_单据编号");
                                                        if (ctrlmessage.ColumnType.ToString().Trim() == "D_原始单据UID") {
                                                            // This replaces the bill-number default picked on
                                                            // the line before, so for the source bill UID the
                                                            // warehouse ID is the value matched, unless the
                                                            // record supplies its own.
                                                            DefValue = Ctrl_Bill_Stock.ReturnID;
                                                        }
                                                    }
                                                    else {
                                                        //条码
                                                        DefValue = FunctionSet.Get_DefValue_ID("D_条码");
                                                        if (ctrlmessage.ColumnType.ToString().Trim() == "D_物料代码") {
                                                            DefValue = Ctrl_Bill_InOutStock.ReturnID;
                                                        }
                                                    }
                                                }
                                                //填充值
                                                if (S_Value != "") { DefValue = S_Value; }
                                                //单号使用来自控件的变量
                                                if (DefValue != "") {
                                                    // The whole match is wrapped, so an F_ShowField that
                                                    // names a column not in the source table leaves the
                                                    // entry's previous selection in place instead of
                                                    // ending the record.
                                                    try {
                                                        if (ctrlmessage.ComBoxDataTable.Rows.Count > 0) {
                                                            // The comparison is an exact, case-sensitive string
                                                            // match on the id column, so "A01" does not select a
                                                            // row whose id is "a01".
                                                            for (int j = 0; j < ctrlmessage.ComBoxDataTable.Rows.Count; j++) {
                                                                // The default is matched against the id column. When
                                                                // nothing matches, the selection is left unchanged.
                                                                if (DefValue == ctrlmessage.ComBoxDataTable.Rows[j][ctrlmessage.Ctrl_DataRow["F_ShowField"].ToString().Split(',')[0].ToString()].ToString()) {
                                                                    // ReturnID, ShowText, Ctrl_SelectDataRow and
                                                                    // ComBoxItem_Index are set together, so the entry's
                                                                    // id, text, source row and list position all
                                                                    // describe the same row j.
                                                                    ctrlmessage.ReturnID = ctrlmessage.ComBoxDataTable.Rows[j][ctrlmessage.Ctrl_DataRow["F_ShowField"].ToString().Split(',')[0].ToString()].ToString();
                                                                    ctrlmessage.ShowText = ctrlmessage.ComBoxDataTable.Rows[j][ctrlmessage.Ctrl_DataRow["F_ShowField"].ToString().Split(',')[1].ToString()].ToString();
                                                                    ctrlmessage.Ctrl_SelectDataRow = ctrlmessage.ComBoxDataTable.Rows[j];
                                                                    // The position j lines up with ComBox_Items[j]
                                                                    // because the item texts were filled in source row
                                                                    // order.
                                                                    ctrlmessage.ComBoxItem_Index = j;
                                                                    // Only the first row with that id is selected; later
                                                                    // duplicates are ignored.
                                                                    break;
                                                                }

                                                            }
                                                        }
                                                    }
                                                    catch { }
                                                }
                                                else {
                                                    // This branch is reached only when both the type
                                                    // default and the record value are empty.
                                                    try {
                                                        if (ctrlmessage.ComBoxDataTable.Rows.Count > 0) {
                                                            // With no value at all, the first source row is
                                                            // selected.
                                                            ctrlmessage.ReturnID = ctrlmessage.ComBoxDataTable.Rows[0][ctrlmessage.Ctrl_DataRow["F_ShowField"].ToString().Split(',')[0].ToString()].ToString();
                                                            ctrlmessage.ShowText = ctrlmessage.ComBoxDataTable.Rows[0][ctrlmessage.Ctrl_DataRow["F_ShowField"].ToString().Split(',')[1].ToString()].ToString();
                                                            ctrlmessage.Ctrl_SelectDataRow = ctrlmessage.ComBoxDataTable.Rows[0];
                                                            // Index 0 matches the first entry of ComBox_Items,
                                                            // whose text came from the same first source row.
                                                            ctrlmessage.ComBoxItem_Index = 0;
                                                        }
                                                    }
                                                    catch { }
                                                }
                                                #endregion
                                            }
                                            // These entries keep their source table between
                                            // records, because it is queried only while
                                            // ComBoxDataTable is null.
                                            break;
                                        // 库存单位
                                        case "D_库存单位":
                                            {
                                                #region "库存单位"

                                                // 获取导航商品数据行对应值(源值)
                                                string S_Value = "";
                                                // As above, a column missing from the record leaves
                                                // S_Value empty, and the product's own unit then
                                                // decides the selection.
                                                try {
                                                    // 获取源值
                                                    S_Value = row[ctrlmessage.Ctrl_DataRow["F_ColumnName"].ToString()].ToString();
                                                }
                                                catch { }

                                                // 没有数据源
                                                ctrlmessage.ComBoxDataTable = null;
                                                // ComBoxDataTable is set to null on the line above,
                                                // so this test always passes and the unit list is
                                                // fetched again for each record.
                                                if (ctrlmessage.ComBoxDataTable == null) {
                                                    // The unit list depends on the product, so it is
                                                    // fetched for the selected goods row of every line.
                                                    ctrlmessage.ComBoxDataTable = User_ChangeClass.GoodsUnitList(this, BillName, this.SelectRow, this.SelectRow[D_GoodsID_ColumnName].ToString());

                                                    // The same sizing rule as the other lists is used:
                                                    // one slot per unit plus a blank at the end, or only
                                                    // the blank when the product has no units.
                                                    ctrlmessage.ComBox_Items = new string[1];
                                                    if (ctrlmessage.ComBoxDataTable.Rows.Count > 0) {
                                                        ctrlmessage.ComBox_Items = new string[ctrlmessage.ComBoxDataTable.Rows.Count + 1];
                                                    }
                                                    // 重置显示列
                                                    for (int j = 0; j < ctrlmessage.ComBoxDataTable.Rows.Count; j++) {
                                                        // The shown text comes from the column named by the
                                                        // second part of F_ShowField, in the same row order
                                                        // as the source table.
                                                        ctrlmessage.ComBox_Items[j] = ctrlmessage.ComBoxDataTable.Rows[j][ctrlmessage.Ctrl_DataRow["F_ShowField"].ToString().Split(',')[1].ToString()].ToString();
                                                    }
                                                    // The trailing blank sits at index Rows.Count, after
                                                    // the last unit text.
                                                    ctrlmessage.ComBox_Items[ctrlmessage.ComBoxDataTable.Rows.Count] = "";
                                                }

                                                // DefValue starts from the product row's
                                                // URate_UnitID column. If SelectRow has no such
                                                // column, the catch skips the matching and the
                                                // fallback below selects the first unit.
                                                try {
                                                    // 默认值
                                                    string DefValue = SelectRow[URate_UnitID].ToString();

                                                    // 填充值
                                                    if (S_Value != "") { DefValue = S_Value; }

                                                    // 单号使用来自控件的变量
                                                    for (int j = 0; j < ctrlmessage.ComBoxDataTable.Rows.Count; j++) {
                                                        // Units are matched on the id column named by the
                                                        // first part of F_ShowField. For example, if the
                                                        // record holds unit id 3 and the list has ids 1, 3
                                                        // and 5, the second row is selected.
                                                        if (DefValue == ctrlmessage.ComBoxDataTable.Rows[j][ctrlmessage.Ctrl_DataRow["F_ShowField"].ToString().Split(',')[0].ToString()].ToString()) {
                                                            ctrlmessage.ReturnID = ctrlmessage.ComBoxDataTable.Rows[j][ctrlmessage.Ctrl_DataRow["F_ShowField"].ToString().Split(',')[0].ToString()].ToString();
                                                            ctrlmessage.ShowText = ctrlmessage.ComBoxDataTable.Rows[j][ctrlmessage.Ctrl_DataRow["F_ShowField"].ToString().Split(',')[1].ToString()].ToString();
                                                            ctrlmessage.Ctrl_SelectDataRow = ctrlmessage.ComBoxDataTable.Rows[j];
                                                            ctrlmessage.ComBoxItem_Index = j;
                                                            // Only the first unit with the matching id is used.
                                                            break;
                                                        }
                                                    }
                                                }
                                                catch { }

                                                // Testing ShowText for empty is how this step tells
                                                // that the matching loop above made no selection.
                                                try {
                                                    // When no unit matched, the first unit in the list
                                                    // is used.
                                                    if (ctrlmessage.ShowText == "" && ctrlmessage.ComBoxDataTable.Rows.Count > 0) {
                                                        // All four fields point at row 0, so the first unit
                                                        // becomes both the shown text and the selected row
                                                        // used for the rate below.
                                                        ctrlmessage.ReturnID = ctrlmessage.ComBoxDataTable.Rows[0][ctrlmessage.Ctrl_DataRow["F_ShowField"].ToString().Split(',')[0].ToString()].ToString();
                                                        ctrlmessage.ShowText = ctrlmessage.ComBoxDataTable.Rows[0][ctrlmessage.Ctrl_DataRow["F_ShowField"].ToString().Split(',')[1].ToString()].ToString();
                                                        ctrlmessage.Ctrl_SelectDataRow = ctrlmessage.ComBoxDataTable.Rows[0];
                                                        ctrlmessage.ComBoxItem_Index = 0;
                                                    }
                                                }
                                                catch { }

                                                // _FUnitRate is an instance field, so it keeps the
                                                // rate of the last unit entry processed after this
                                                // method ends.
                                                try {
                                                    // The unit rate comes from the selected unit row. If
                                                    // that fails, the previous _FUnitRate is kept.
                                                    this._FUnitRate = Convert.ToDouble(ctrlmessage.Ctrl_SelectDataRow[URate_ColumnName]);
                                                }
                                                catch { }
                                                #endregion
                                            }
                                            // Unlike the bill-number group, the unit list is not
                                            // kept between records, because it was cleared at the
                                            // start of this case.
                                            break;
                                        // 物料数量
                                        case "D_物料数量":
                                            {
                                                #region "物料数量"

                                                // 获取导航商品数据行对应值(源值)
                                                string S_Value = "1";
                                                // S_Value starts at "1", so when the column cannot
                                                // be read the quantity is 1. An empty value is set
                                                // to 1 just below, so a record with a blank quantity
                                                // still gets a line with quantity 1.
                                                try {
                                                    // 获取源值
                                                    S_Value = row[ctrlmessage.Ctrl_DataRow["F_ColumnName"].ToString()].ToString();
                                                }
                                                catch { }

                                                // 没有则默认值1
                                                if (S_Value == "") { S_Value = "1"; }

                                                //单号使用来自控件的变量
                                                ctrlmessage.ReturnID = FunctionSet.DecmailToString(S_Value);
                                                // Quantity has no list, so ReturnID and ShowText
                                                // both hold the same formatted number.
                                                ctrlmessage.ShowText = FunctionSet.DecmailToString(S_Value);
                                                // Index 0 is set only so the entry holds a valid
                                                // position; there is no item list for quantity.
                                                ctrlmessage.ComBoxItem_Index = 0;
                                                #endregion
                                            }
                                            break;
                                        // 物料单价
                                        case "D_物料单价":
                                            {
                                                #region "物料单价"

                                                // 获取导航商品数据行对应值(源值)
                                                string S_Value = "1";
                                                try {
                                                    // 获取源值
                                                    S_Value = Convert.ToDouble(row[ctrlmessage.Ctrl_DataRow["F_ColumnName"].ToString()]).ToString();
                                                }
                                                catch { }

                                                // 没有则默认值1
                                                if (S_Value == "") { S_Value = "1"; }

                                                //单号使用来自控件的变量
                                                ctrlmessage.ReturnID = FunctionSet.DecmailToString(S_Value);
                                                // Unlike quantity, the price case leaves
                                                // ComBoxItem_Index unchanged.
                                                ctrlmessage.ShowText = FunctionSet.DecmailToString(S_Value);
                                                #endregion
                                            }
                                            break;
                                        // 批次号
                                        default:
                                            {
                                                // Batch numbers are resolved only while the bill has
                                                // no main ID.
                                                if (M_Main_ID == "" && D_CtrlList[i].ColumnType.ToString().Trim() == "D_批次号") {
                                                    // Clearing the table here means the batch list is
                                                    // always built for the current product and
                                                    // warehouse, not reused from the last record.
                                                    ctrlmessage.ComBoxDataTable = null;
                                                    // ctrlmessage is passed by ref, so IsBatchonType can
                                                    // change the entry. Batches are listed only when
                                                    // this call returns true; otherwise the entry is
                                                    // left with no batch list.
                                                    if (User_ChangeClass.IsBatchonType(this, BillName, this.SelectRow, this.SelectRow[D_GoodsID_ColumnName].ToString(), ref ctrlmessage)) {
                                                        // This test is false only when IsBatchonType has
                                                        // assigned ComBoxDataTable through the ref
                                                        // parameter; in that case the batch query is
                                                        // skipped.
                                                        if (ctrlmessage.ComBoxDataTable == null) {
                                                            string StockID = "";
                                                            if (Ctrl_Bill_Stock != null) {
                                                                // A bill-level warehouse takes precedence over a
                                                                // line-level warehouse when choosing which batches
                                                                // to list.
                                                                StockID = Ctrl_Bill_Stock.ReturnID;
                                                            }
                                                            else if (Ctrl_D_Stock != null) {
                                                                // The line-level warehouse is used only when there
                                                                // is no bill-level warehouse control.
                                                                StockID = Ctrl_D_Stock.ReturnID;
                                                            }
                                                            // With no position control, an empty position ID is
                                                            // passed on.
                                                            string Stock_PositionID = "";
                                                            if (Ctrl_D_Stock_Position != null) {
                                                                Stock_PositionID = Ctrl_D_Stock_Position.ReturnID;
                                                            }
                                                            // The product row, the chosen warehouse and
                                                            // position, and the current detail table are all
                                                            // handed to BatchNoFollow, which returns the batch
                                                            // rows listed here.
                                                            ctrlmessage.ComBoxDataTable = User_ChangeClass.BatchNoFollow(this, BillName, this.SelectRow, this.SelectRow[D_GoodsID_ColumnName].ToString(), StockID, Stock_PositionID, this.D_DataTable);
                                                            ctrlmessage.ComBox_Items = new string[1];
                                                            // When batches exist, the array holds exactly one
                                                            // text per batch row; with none it keeps its single
                                                            // slot, which nothing writes.
                                                            if (ctrlmessage.ComBoxDataTable.Rows.Count > 0) {
                                                                // Unlike the other lists, the batch list has no
                                                                // blank trailing entry.
                                                                ctrlmessage.ComBox_Items = new string[ctrlmessage.ComBoxDataTable.Rows.Count];
                                                            }
                                                            // 重置显示列
                                                            for (int j = 0; j < ctrlmessage.ComBoxDataTable.Rows.Count; j++) {
                                                                // The batch text is read from the fixed column
                                                                // "批次号", so every row returned by BatchNoFollow must
                                                                // contain that column.
                                                                ctrlmessage.ComBox_Items[j] = ctrlmessage.ComBoxDataTable.Rows[j]["批次号"].ToString();
                                                            }
                                                        }
                                                        try {
                                                            // With no batches, ShowText and the date controls
                                                            // are left unchanged.
                                                            if (ctrlmessage.ComBoxDataTable.Rows.Count > 0) {
                                                                // The first batch returned becomes the default, and
                                                                // its production and expiry dates fill their
                                                                // controls as yyyy-MM-dd.
                                                                ctrlmessage.ShowText = ctrlmessage.ComBoxDataTable.Rows[0]["批次号"].ToString();
                                                                // Each date has its own try, so a missing production
                                                                // date column does not stop the expiry date from
                                                                // being filled.
                                                                try {
                                                                    if (this.Ctrl_D_BatchNo_ProductDate != null) {
                                                                        DateTime tmpProductDate;
                                                                        // A value that DateTime.TryParse cannot read gives
                                                                        // an empty text instead of an exception, and a
                                                                        // readable one is cut to the date part.
                                                                        this.Ctrl_D_BatchNo_ProductDate.ShowText = DateTime.TryParse(ctrlmessage.ComBoxDataTable.Rows[0]["生产日期"].ToString(), out tmpProductDate) ? tmpProductDate.ToString("yyyy-MM-dd") : "";
                                                                        // ReturnID copies the formatted text, so both fields
                                                                        // of the date control hold the same yyyy-MM-dd
                                                                        // string.
                                                                        this.Ctrl_D_BatchNo_ProductDate.ReturnID = this.Ctrl_D_BatchNo_ProductDate.ShowText;
                                                                    }
                                                                }
                                                                catch { }
                                                                try {
                                                                    if (this.Ctrl_D_BatchNo_ValidDate != null) {
                                                                        DateTime tmpValidDate;
                                                                        // The expiry date uses the fixed column "有效期至" and
                                                                        // the same parse-or-empty rule as the production
                                                                        // date.
                                                                        this.Ctrl_D_BatchNo_ValidDate.ShowText = DateTime.TryParse(ctrlmessage.ComBoxDataTable.Rows[0]["有效期至"].ToString(), out tmpValidDate) ? tmpValidDate.ToString("yyyy-MM-dd") : "";
                                                                        this.Ctrl_D_BatchNo_ValidDate.ReturnID = this.Ctrl_D_BatchNo_ValidDate.ShowText;
                                                                    }
                                                                }
                                                                catch { }
                                                            }
                                                        }
                                                        catch { }
                                                    }
                                                }
                                                else if (M_Main_ID == "" && D_CtrlList[i].ColumnType.ToString().Trim() == "S_仓库" || M_Main_ID == "" && D_CtrlList[i].ColumnType.ToString().Trim() == "S_库位") {
                                                }
                                                else {
                                                    #region "CtrlShowText默认值"
                                                    // Entries that fall through to here (not the named
                                                    // bill, unit, quantity, price or batch types, and
                                                    // not warehouse or position on an unsaved bill) are
                                                    // filled by control type: Button, ComBox,
                                                    // RadioGroup, and all others.
                                                    if (ctrlmessage.CtrlType == "Button") {
                                                        // 获取导航商品数据行对应值(源值)
                                                        string S_Value = "";
                                                        // A column missing from the record leaves S_Value
                                                        // empty, so the F_DefValue keyword is used instead.
                                                        try {
                                                            // 获取源值
                                                            S_Value = row[ctrlmessage.Ctrl_DataRow["F_ColumnName"].ToString()].ToString();
                                                        }
                                                        catch { }

                                                        // A value from the record always wins over the
                                                        // keyword default.
                                                        if (S_Value != "") {
                                                            ctrlmessage.ShowText = S_Value;
                                                        }
                                                        else if (ctrlmessage.Ctrl_DataRow["F_DefValue"].ToString() != "") {
                                                            // ToUpper changes only Latin letters, so the Chinese
                                                            // keywords must match exactly. An F_DefValue that
                                                            // matches none of them leaves ShowText unchanged.
                                                            switch (ctrlmessage.Ctrl_DataRow["F_DefValue"].ToString().ToUpper()) {
                                                                case "S_系统日期":
                                                                    {
                                                                        // The system date uses the bill start date, not
                                                                        // today.
                                                                        ctrlmessage.ShowText = CommonVariable.Bill_StartDate.ToString("yyyy-MM-dd");
                                                                        // The bill start date is formatted as yyyy-MM-dd
                                                                        // with no time part.
                                                                        break;
                                                                    }
                                                                case "S_单据日期":
                                                                    {
                                                                        // The bill date joins the bill start date with the
                                                                        // current clock time.
                                                                        ctrlmessage.ShowText = CommonVariable.Bill_StartDate.ToString("yyyy-MM-dd") + " " + DateTime.Now.ToString("HH:mm:ss");
                                                                        // The text has the form yyyy-MM-dd HH:mm:ss, with
                                                                        // the time taken at the moment this record is
                                                                        // processed.
                                                                        break;
                                                                    }
                                                                case "S_使用时间":
                                                                    {
                                                                        // Only the clock time is shown, with no date part.
                                                                        ctrlmessage.ShowText = DateTime.Now.ToString("HH:mm:ss");
                                                                        break;
                                                                    }
                                                            }
                                                        }
                                                    }
                                                    else if (ctrlmessage.CtrlType == "ComBox") {
                                                        // 获取导航商品数据行对应值(源值)
                                                        string S_Value = "";
                                                        string S_ReturnID = "";
                                                        // Both reads share one try, so if the F_ColumnName
                                                        // read fails, S_ReturnID is left empty as well, and
                                                        // both fields of the entry become empty.
                                                        try {
                                                            // 获取源值
                                                            S_Value = row[ctrlmessage.Ctrl_DataRow["F_ColumnName"].ToString()].ToString();
                                                            // 获取源值
                                                            S_ReturnID = row[ctrlmessage.Ctrl_DataRow["F_ShowField"].ToString().Split(',')[1].ToString()].ToString();
                                                        }
                                                        catch { }

                                                        // A combo box takes its return ID from F_ColumnName
                                                        // and its shown text from the text column of
                                                        // F_ShowField.
                                                        ctrlmessage.ShowText = S_ReturnID;
                                                        // ReturnID gets the raw value of the F_ColumnName
                                                        // column, which is the value later copied into the
                                                        // detail row for this combo.
                                                        ctrlmessage.ReturnID = S_Value;
                                                    }
                                                    else if (ctrlmessage.CtrlType == "RadioGroup") {
                                                        // 获取导航商品数据行对应值(源值)
                                                        string S_Value = "";
                                                        // For RadioGroup entries the whole F_ShowField value
                                                        // is used as one column name, not split at the
                                                        // comma.
                                                        try {
                                                            // 获取源值
                                                            S_Value = row[ctrlmessage.Ctrl_DataRow["F_ShowField"].ToString()].ToString();
                                                        }
                                                        catch { }

                                                        // A saved bill, or an entry with F_Bool set, takes
                                                        // the picked record's value. Otherwise the product
                                                        // row supplies it.
                                                        if (M_Main_ID != "" || System.Convert.ToBoolean(ctrlmessage.Ctrl_DataRow["F_Bool"])) {
                                                            // F_Bool is read with Convert.ToBoolean; a DBNull
                                                            // there becomes false, so the product row supplies
                                                            // the value.
                                                            ctrlmessage.ShowText = S_Value;
                                                        }
                                                        // 默认值
                                                        else {
                                                            // This read has no try of its own, so a column
                                                            // missing from the product row raises to the outer
                                                            // catch and ends the run.
                                                            ctrlmessage.ShowText = SelectRow[ctrlmessage.Ctrl_DataRow["F_ColumnName"].ToString()].ToString();
                                                        }
                                                    }

                                                    else {
                                                        try {
                                                            // A non-empty M_Main_ID makes the record the source;
                                                            // with no main ID the product row supplies the text.
                                                            if (M_Main_ID != "") {
                                                                string S_Value = "";
                                                                try {
                                                                    // 获取源值
                                                                    S_Value = row[ctrlmessage.Ctrl_DataRow["F_ShowField"].ToString()].ToString();
                                                                }
                                                                catch { }
                                                                // For a saved bill, an unreadable record column
                                                                // gives an empty text rather than the F_ShowField
                                                                // fallback below.
                                                                ctrlmessage.ShowText = S_Value;
                                                            }
                                                            else {
                                                                // If this read throws, the catch below shows the
                                                                // F_ShowField setting itself as the text.
                                                                ctrlmessage.ShowText = SelectRow[ctrlmessage.Ctrl_DataRow["F_ColumnName"].ToString()].ToString();
                                                            }
                                                        }
                                                        catch {
                                                            // If no row value can be read, the F_ShowField
                                                            // setting itself is shown as the text.
                                                            ctrlmessage.ShowText = ctrlmessage.Ctrl_DataRow["F_ShowField"].ToString();
                                                        }
                                                    }
                                                    #endregion
                                                }
                                                // This break ends the default case for every branch
                                                // above, including the empty warehouse and position
                                                // branch.
                                                break;
                                            }
                                    }
                                }

                                // 获取商品列表
                                DataRow Go_dr = FindGoodsList();

                                // 判断是否已存在该商品
                                if (Go_dr == null) {
                                    // A null result from FindGoodsList leads to a new line;
                                    // otherwise the existing line's quantity is increased.
                                    try {
                                        #region "单据表数据录入"

                                        // 克隆表结构
                                        DataTable FormulaTable = D_DataTable.Clone();
                                        //NEW单据行加载
                                        DataRow FormulaRow = FormulaTable.NewRow();
                                        // newrow is the row that will join D_DataTable; FormulaRow
                                        // mirrors it in a one-row clone of the schema so formulas
                                        // can be computed against this line alone.
                                        DataRow newrow = D_DataTable.NewRow();

                                        // 是否存在公式
                                        bool FormulaIsExist = false;
                                        // 如果不存在公式，就执行循环增加公式
                                        if (FormulaList.Count == 0) {
                                            // Formulas are collected only while FormulaList is
                                            // empty. The first line added fills it, and every
                                            // later line reuses the same list.
                                            FormulaIsExist = true;
                                        }

                                        // 循环数据源
                                        for (int i = 0; i < D_CtrlRows.Length; i++) {
                                            // F_ColumnName names the detail column that this
                                            // configuration row fills; rows whose column is not in
                                            // D_DataTable are skipped entirely, formulas included.
                                            string ColumnName = D_CtrlRows[i]["F_ColumnName"].ToString();
                                            string ColumnNameText = D_CtrlRows[i]["F_Text"].ToString();
                                            // ColumnValue holds the F_DefValue setting. It is
                                            // passed to Get_Ctrl_DefValue and also serves as the
                                            // date format key when text box values are formatted.
                                            string ColumnValue = D_CtrlRows[i]["F_DefValue"].ToString();
                                            // S_ShowText is filled only when a matching on-screen
                                            // control is found; otherwise it stays empty.
                                            string S_ShowText = "";
                                            string ColumnReturnID = "";
                                            // IsCtrl records whether any control in D_CtrlList was
                                            // built from this configuration row.
                                            bool IsCtrl = false;

                                            // 如果查询到的数据源字段名存在于OrderBillTable表构架
                                            if (D_DataTable.Columns.Contains(ColumnName)) {
                                                // 表格中字段默认不为空，或使用默认值
                                                if (D_CtrlRows[i]["F_Visibility"].ToString() != "" || System.Convert.ToBoolean(D_CtrlRows[i]["F_Bool"])) {
                                                    // 界面控件直接获取
                                                    for (int j = 0; j < D_CtrlList.Count; j++) {
                                                        // 根据控件显示的内置数据找到控件
                                                        if (D_CtrlList[j].Ctrl_DataRow.Equals(D_CtrlRows[i])) {
                                                            // This marks that an on-screen control supplied the
                                                            // value, which decides which branch below fills the
                                                            // column.
                                                            IsCtrl = true;
                                                            // The control type is upper-cased before comparing,
                                                            // so "ComBox", "COMBOX" and "combox" all take the
                                                            // list branch.
                                                            if (D_CtrlList[j].CtrlType.ToUpper() == "COMBOX" || D_CtrlList[j].CtrlType.ToUpper() == "MULTSELECT") {
                                                                // For U-button combos, ColumnReturnID stays empty,
                                                                // so the column is later filled from the control
                                                                // text.
                                                                if (D_CtrlList[j].Is_U_Button) {
                                                                    //给事务处理中间变量赋值
                                                                    try {
                                                                        // For U-button combos, the shown text is also used
                                                                        // as the return ID.
                                                                        D_CtrlList[j].ReturnID = D_CtrlList[j].ShowText;
                                                                    }
                                                                    catch { }
                                                                }
                                                                else {
                                                                    // A non-empty ColumnReturnID makes the test below
                                                                    // false, which sends this column to the
                                                                    // second-assignment branch instead of the
                                                                    // control-text branch.
                                                                    ColumnReturnID = D_CtrlList[j].ReturnID;
                                                                }
                                                            }
                                                            // The shown text is taken for every control type,
                                                            // including combos whose ReturnID was also read.
                                                            S_ShowText = D_CtrlList[j].ShowText;
                                                            // DataRow does not override Equals, so the search
                                                            // finds the control built from this very
                                                            // configuration row object, and the first such
                                                            // control ends it.
                                                            break;
                                                        }
                                                    }
                                                    //未控制单位
                                                    if (ColumnReturnID == "" && D_CtrlRows[i]["F_ShowType"].ToString() != "K_单位") {
                                                        // Values from controls are formatted and passed to
                                                        // Get_Ctrl_DefValue. Without a control, the caption
                                                        // text F_Text is used.
                                                        if (IsCtrl) {
                                                            //包含H时间类型
                                                            if (D_CtrlRows[i]["F_Visibility"].ToString() == "S_文本框") {
                                                                //时间
                                                                if (S_ShowText != "") {
                                                                    // ColumnValue is lower-cased and compared with
                                                                    // format keys; for "yyyy/mm/dd" the text is parsed
                                                                    // and written back in that format.
                                                                    switch (ColumnValue.ToLower()) {
                                                                        case ("yyyy/mm/dd"):
                                                                            // The reformatting happens only when the caption
                                                                            // F_Text is not blank; with a blank caption the text
                                                                            // is passed on as typed.
                                                                            if (!string.IsNullOrWhiteSpace(ColumnNameText)) {
                                                                                // 获取时间数据类型
                                                                                switch (ColumnValue.ToLower()) {
                                                                                    // Convert.ToDateTime throws on text that is not a
                                                                                    // date. The per-item catch then reports the error
                                                                                    // and the line is not added.
                                                                                    case ("yyyy/mm/dd"): S_ShowText = Convert.ToDateTime(S_ShowText).ToString("yyyy/MM/dd"); break;
                                                                                    // The ISO form yyyy-MM-dd uses two-digit month and
                                                                                    // day.
                                                                                    case ("yyyy-mm-dd"): S_ShowText = Convert.ToDateTime(S_ShowText).ToString("yyyy-MM-dd"); break;
                                                                                    case ("yyyy年m月d日"): S_ShowText = Convert.ToDateTime(S_ShowText).ToString("yyyy年MM月dd日"); break;
                                                                                    // The compact form writes eight digits with no
                                                                                    // separators.
                                                                                    case ("yyyymmdd"): S_ShowText = Convert.ToDateTime(S_ShowText).ToString("yyyyMMdd"); break;
                                                                                    case ("yyyy年出品품q"): S_ShowText = Convert.ToDateTime(S_ShowText).ToString("yyyy年MM月dd日"); break;
                                                                                    // Only year and month are kept.
                                                                                    case ("yyyy-mm"): S_ShowText = Convert.ToDateTime(S_ShowText).ToString("yyyy-MM"); break;
                                                                                    // HH is the 24-hour clock, so 2 p.m. is written as
                                                                                    // 14.
                                                                                    case ("hh:mm"): S_ShowText = Convert.ToDateTime(S_ShowText).ToString("HH:mm"); break;
                                                                                    // In .NET format strings MM is the two-digit month,
                                                                                    // not minutes.
                                                                                    case ("mm"): S_ShowText = Convert.ToDateTime(S_ShowText).ToString("MM"); break;
                                                                                    // Only the two-digit day of the month is kept.
                                                                                    case ("dd"): S_ShowText = Convert.ToDateTime(S_ShowText).ToString("dd"); break;
                                                                                    default: break;
                                                                                }
                                                                            }
                                                                            // This break ends the formatting case; the value
                                                                            // then goes to Get_Ctrl_DefValue below.
                                                                            break;
                                                                        // Any other format key leaves S_ShowText exactly as
                                                                        // the control showed it.
                                                                        default: break;
                                                                    }
                                                                }
                                                                // Text boxes always write a value; other control
                                                                // types skip columns whose default is J_自动序号.
                                                                FormulaRow[ColumnName] = Get_Ctrl_DefValue(ColumnValue, S_ShowText);

                                                            }
                                                            else if (ColumnValue != "J_自动序号") {
                                                                // Controls other than text boxes skip the J_自动序号
                                                                // default, so that column keeps whatever the new row
                                                                // already holds.
                                                                FormulaRow[ColumnName] = Get_Ctrl_DefValue(ColumnValue, S_ShowText);
                                                            }
                                                        }
                                                        else {
                                                            //包含H时间类型
                                                            if (D_CtrlRows[i]["F_Visibility"].ToString() == "时间框") {
                                                                // Without a matching control S_ShowText is still
                                                                // empty here, so a 时间框 column is filled from its
                                                                // caption-based default.
                                                                if (S_ShowText == "") {
                                                                    // Get_Ctrl_DefValue gets the F_DefValue keyword and
                                                                    // the caption F_Text, as in the other branches
                                                                    // without a control.
                                                                    FormulaRow[ColumnName] = Get_Ctrl_DefValue(ColumnValue, ColumnNameText);
                                                                }
                                                                else {
                                                                    if (S_ShowText != "") {
                                                                        switch (ColumnValue.ToLower()) {
                                                                            // The same format keys as in the text box branch
                                                                            // apply here.
                                                                            case ("yyyy/mm/dd"):
                                                                                if (!string.IsNullOrWhiteSpace(ColumnNameText)) {
                                                                                    // 获取时间数据类型
                                                                                    switch (ColumnValue.ToLower()) {
                                                                                        // A value that Convert.ToDateTime cannot read throws
                                                                                        // and is reported by the per-item catch.
                                                                                        case ("yyyy/mm/dd"): S_ShowText = Convert.ToDateTime(S_ShowText).ToString("yyyy/MM/dd"); break;
                                                                                        case ("yyyy-mm-dd"): S_ShowText = Convert.ToDateTime(S_ShowText).ToString("yyyy-MM-dd"); break;
                                                                                        case ("yyyy年m月d日"): S_ShowText = Convert.ToDateTime(S_ShowText).ToString("yyyy年MM月dd日"); break;
                                                                                        case ("yyyymmdd"): S_ShowText = Convert.ToDateTime(S_ShowText).ToString("yyyyMMdd"); break;
                                                                                        case ("yyyy年出品품q"): S_ShowText = Convert.ToDateTime(S_ShowText).ToString("yyyy年MM月dd日"); break;
                                                                                        case ("yyyy-mm"): S_ShowText = Convert.ToDateTime(S_ShowText).ToString("yyyy-MM"); break;
                                                                                        case ("hh:mm"): S_ShowText = Convert.ToDateTime(S_ShowText).ToString("HH:mm"); break;
                                                                                        case ("mm"): S_ShowText = Convert.ToDateTime(S_ShowText).ToString("MM"); break;
                                                                                        case ("dd"): S_ShowText = Convert.ToDateTime(S_ShowText).ToString("dd"); break;
                                                                                        default: break;
                                                                                    }
                                                                                }
                                                                                // After formatting, the text goes to
                                                                                // Get_Ctrl_DefValue below.
                                                                                break;
                                                                            default: break;
                                                                        }
                                                                    }

                                                                    // The formatted text replaces the caption as the
                                                                    // second argument.
                                                                    FormulaRow[ColumnName] = Get_Ctrl_DefValue(ColumnValue, S_ShowText);
                                                                }
                                                            }
                                                            else {
                                                                // Every other column without a control, including
                                                                // J_自动序号 columns, is filled from its F_DefValue
                                                                // keyword and caption.
                                                                FormulaRow[ColumnName] = Get_Ctrl_DefValue(ColumnValue, ColumnNameText);
                                                            }
                                                        }
                                                    }
                                                    #region "二次赋值"
                                                    else {

                                                        // When the column is hidden, a caption is written
                                                        // only if it is neither empty nor "0".
                                                        if (D_CtrlRows[i]["F_Visibility"].ToString() != "" && ColumnNameText != "" && ColumnNameText != "0") {
                                                            // Get_Ctrl_DefValue receives the F_DefValue keyword
                                                            // and the caption F_Text, the same pair used when no
                                                            // control exists.
                                                            FormulaRow[ColumnName] = Get_Ctrl_DefValue(ColumnValue, ColumnNameText);
                                                        }
                                                        //导航仓库库位可以使用
                                                        if (D_CtrlRows[i]["F_InSource"].ToString() == "S_导航") {
                                                            // An empty F_SourceList is skipped so the product
                                                            // row is never indexed with an empty column name.
                                                            if (D_CtrlRows[i]["F_SourceList"].ToString() != "") {
                                                                // A navigation source copies the column named in
                                                                // F_SourceList from the product row.
                                                                FormulaRow[ColumnName] = Get_Ctrl_DefValue(ColumnValue, SelectRow[D_CtrlRows[i]["F_SourceList"].ToString()].ToString());
                                                            }
                                                        }
                                                        // Ctrl_SelectDataRow is read here without its own
                                                        // check; if no unit row is selected, the error goes
                                                        // to the per-item catch and the line is not added.
                                                        if (D_CtrlRows[i]["F_ShowType"].ToString() == "K_使用单位" && Ctrl_D_UnitName != null) {
                                                            // The usage-unit column takes the rate of the unit
                                                            // selected in Ctrl_D_UnitName.
                                                            FormulaRow[ColumnName] = Get_Ctrl_DefValue(ColumnValue, Ctrl_D_UnitName.Ctrl_SelectDataRow[URate_ColumnName].ToString());
                                                        }

                                                    }
                                                    #endregion
                                                }
                                                //公式
                                                if (FormulaIsExist && D_CtrlRows[i]["F_FormulaText"].ToString() != "") {
                                                    // Each formula entry is a three-part array: column
                                                    // name, F_DefValue, and formula text. Only parts 0
                                                    // and 2 are read when formulas run.
                                                    string[] sValue = new string[3];
                                                    sValue[0] = ColumnName;
                                                    sValue[1] = ColumnValue;
                                                    sValue[2] = D_CtrlRows[i]["F_FormulaText"].ToString();

                                                    // Entries are added in D_CtrlRows order, which is
                                                    // also the order in which formulas are computed, so
                                                    // a formula can use the result of one listed before
                                                    // it.
                                                    FormulaList.Add(sValue);
                                                }
                                                // The value is copied into the real row only after
                                                // FormulaRow has been set. Formula results are
                                                // written to both rows below, so the two stay the
                                                // same.
                                                newrow[ColumnName] = FormulaRow[ColumnName];
                                            }
                                        }

                                        //添加行
                                        FormulaTable.Rows.Add(FormulaRow);
                                        //验证公式
                                        for (int i = 0; i < FormulaList.Count; i++) {
                                            // A formula runs against whatever FormulaRow holds at
                                            // that moment, including results written by earlier
                                            // formulas in this loop.
                                            string[] sValue = FormulaList[i];
                                            // Compute runs over a one-row clone holding only this
                                            // line, so an aggregate formula sees only the new
                                            // line. For example, Sum(Qty*Price) with quantity 3
                                            // and price 2.5 gives 7.5.
                                            object newssValue = FormulaTable.Compute(sValue[2].ToString(), "");
                                            // A DataRow cannot hold a CLR null, so an empty
                                            // formula result is stored as DBNull.
                                            if (newssValue == null) {
                                                newssValue = System.DBNull.Value;
                                            }
                                            // Writing to FormulaRow lets formulas later in the
                                            // list use this result.
                                            FormulaRow[sValue[0]] = newssValue;
                                            // The same result goes to the real row, so newrow and
                                            // FormulaRow end up with equal formula columns.
                                            newrow[sValue[0]] = newssValue;
                                        }

                                        if (D_DataTable.Rows.Count == 0) {
                                            // The first line of an empty bill is numbered 0,
                                            // matching the renumbering in batch mode.
                                            newrow[CommonVariable.PDA_RowNum] = 0;
                                        }
                                        else {
                                            // A new line's number is the highest row number plus
                                            // one. If the highest holds 4, the new row gets 5.
                                            int maxRowNum = -1;
                                            // All rows are scanned, since row numbers need not
                                            // match positions after lines are removed.
                                            foreach (DataRow numRow in D_DataTable.Rows)
                                            {
                                                // Reading a column of a deleted row throws, so
                                                // deleted rows are left out of the maximum.
                                                if (numRow.RowState == DataRowState.Deleted) continue;
                                                // Gaps are kept: rows numbered 0, 1 and 4 give a new
                                                // number of 5, not 3. A DBNull row number throws and
                                                // is reported by the per-item catch.
                                                maxRowNum = Math.Max(maxRowNum, Convert.ToInt32(numRow[CommonVariable.PDA_RowNum]));
                                            }
                                            // maxRowNum starts at -1, so if every row is deleted
                                            // the new row is numbered 0.
                                            newrow[CommonVariable.PDA_RowNum] = maxRowNum + 1;
                                        }
                                        //添加行
                                        D_DataTable.Rows.Add(newrow);

                                        //释放临时单据表
                                        FormulaTable.Dispose();

                                        // The adapter item refers to newrow itself, so later
                                        // changes to the row, such as formula results, show
                                        // through the item.
                                        GridViewType StorageItem = new GridViewType();

                                        StorageItem.SourceRow = newrow;
                                        // New items start unchecked.
                                        StorageItem.CheckedValue = false;
                                        // The item is appended at the end, matching the position
                                        // of the row just added to D_DataTable.
                                        NewAdapter.AddItem(StorageItem);

                                        // 需要备份
                                        if (CommonVariable.Temporary_NewBill_BackUp) {
                                            // The backup record is keyed by the line's row number,
                                            // which is how the quantity branch finds it again.
                                            FunctionSet.Temporary_Sqlite_New_Save(this, D_TableName_CE, Convert.ToInt32(newrow[CommonVariable.PDA_RowNum]), newrow, "Sqlite");
                                        }
                                        #endregion
                                    }
                                    catch (Exception ex) {
                                        // Errors are reported for each item, and the loop moves on
                                        // to the next selected record.
                                        FunctionSet.MessgeError(context, ex, "", "[数据录入中断] ,", this.BillName + "B ", true);
                                    }
                                }
                                else {
                                    #region "数量操作"

                                    try {
                                        // This conversion throws before anything is changed when
                                        // the stored quantity is not numeric. The catch then
                                        // reports the error and the line is left as it was.
                                        Convert.ToDouble(Go_dr[D_Qty_ColumnName]);
                                        // The index is taken before the quantity changes and is
                                        // used for both the adapter item and the formula results
                                        // below.
                                        int index = D_DataTable.Rows.IndexOf(Go_dr);
                                        // The quantity from the quantity control is added to the
                                        // existing line. For example, an existing 2 plus a picked
                                        // 1 gives 3.
                                        Go_dr[D_Qty_ColumnName] = Convert.ToDouble(Go_dr[D_Qty_ColumnName]) + Convert.ToDouble(Ctrl_D_GoodsNumber.ShowText);
                                        // Using the table index for the adapter assumes the
                                        // adapter items follow the same order as D_DataTable.
                                        NewAdapter[index].SourceRow[D_Qty_ColumnName] = Go_dr[D_Qty_ColumnName];

                                        //重构公式
                                        DataTable DataTable = D_DataTable.Clone();
                                        // The updated line is copied into a one-row clone so
                                        // formulas are evaluated with the new quantity and only
                                        // this line's values.
                                        DataRow DataRow = DataTable.NewRow();

                                        // Columns are copied by position; this works because the
                                        // scratch table is a Clone of D_DataTable and has the same
                                        // column order.
                                        for (int j = 0; j < D_DataTable.Columns.Count; j++) {
                                            DataRow[j] = Go_dr[j];
                                        }
                                        // The scratch table holds only this updated line, so an
                                        // aggregate in a formula covers this line alone.
                                        DataTable.Rows.Add(DataRow);

                                        // This fills the formula list when no new line has filled
                                        // it yet in this session.
                                        if (FormulaList.Count == 0) {
                                            // Unlike the new-line path, formula columns are
                                            // collected here without checking that they exist in
                                            // D_DataTable.
                                            for (int i = 0; i < D_CtrlRows.Length; i++) {
                                                string ColumnName = D_CtrlRows[i]["F_ColumnName"].ToString();
                                                string ColumnValue = D_CtrlRows[i]["F_DefValue"].ToString();

                                                // Only configuration rows with a formula text are
                                                // listed; their order sets the order of computation.
                                                if (D_CtrlRows[i]["F_FormulaText"].ToString() != "") {
                                                    string[] sValue = new string[3];
                                                    sValue[0] = ColumnName;
                                                    sValue[1] = ColumnValue;
                                                    sValue[2] = D_CtrlRows[i]["F_FormulaText"].ToString();
                                                    // The list is kept after this method, so later
                                                    // records and later calls reuse it without
                                                    // collecting it again.
                                                    FormulaList.Add(sValue);
                                                }
                                            }
                                        }

                                        //验证公式
                                        for (int i = 0; i < FormulaList.Count; i++) {
                                            string[] sValue = FormulaList[i];
                                            // If the stored quantity was 2 and 1 was added,
                                            // formulas now see 3. For example, Qty*Price with
                                            // price 4 becomes 12 instead of 8.
                                            object newssValue = DataTable.Compute(sValue[2].ToString(), "");
                                            if (newssValue == null) {
                                                newssValue = System.DBNull.Value;
                                            }
                                            DataRow[sValue[0]] = newssValue;
                                            // The table row receives each result, so the bill line
                                            // and its backup both hold the updated values.
                                            Go_dr[sValue[0]] = newssValue;
                                            // Each formula result is written to the scratch row,
                                            // the table row and the adapter's row, so later
                                            // formulas in the list see earlier results.
                                            NewAdapter[index].SourceRow[sValue[0]] = newssValue;
                                        }

                                        // The scratch table is released once the results have been
                                        // copied out.
                                        DataTable.Dispose();

                                        // 需要备份
                                        if (CommonVariable.Temporary_NewBill_BackUp) {
                                            // The backup record is deleted and then saved again,
                                            // so each row number keeps exactly one backup record.
                                            int RowNum = Convert.ToInt32(Go_dr[CommonVariable.PDA_RowNum]);
                                            // 清空指定记录
                                            FunctionSet.Temporary_Sqlite_New_Delete(this, this.D_TableName_CE, RowNum, "Sqlite");
                                            // 插入指定记录
                                            FunctionSet.Temporary_Sqlite_New_Save(this, D_TableName_CE, Convert.ToInt32(Go_dr[CommonVariable.PDA_RowNum]), Go_dr, "Sqlite");
                                        }
                                    }
                                    catch (Exception ex) {
                                        // The quantity step reports its errors under its own
                                        // label, so they can be told apart from errors in the
                                        // new-line step.
                                        FunctionSet.MessgeError(context, ex, "", "[数量处理中断] ,", this.BillName + "B ", true);
                                    }
                                    #endregion
                                }

                                // 清除【D_CtrlList】文本显示值
                                Clear_D_CtrlListText_Value(false, 2);

                                // SelectRow is cleared so the next record starts without the
                                // previous product.
                                if (this.SelectRow != null) {
                                    this.SelectRow = null;
                                }
                            }
                            #endregion
                        }
                    }

                    #endregion
                }
                else {
                    #region "批量录数"

                    // 组装行验证公式
                    string IList_Str = "";
                    // The filter is built once for the whole batch from every D_CtrlList entry
                    // whose F_Verify is true. Each record then fills in its own values.
                    for (int i = 0; i < D_CtrlList.Count; i++) {
                        FentaRix.Struct_Class.CtrlMessage ctrlmessage = D_CtrlList[i];
                        if (System.Convert.ToBoolean(ctrlmessage.Ctrl_DataRow["F_Verify"])) {
                            // The placeholder is the column name upper-cased in braces: a column
                            // named Price gives {PRICE}.
                            string curr_str = "{" + ctrlmessage.Ctrl_DataRow["F_ColumnName"].ToString().ToUpper() + "}";

                            // Double and Decimal columns are compared as numbers, with no quotes
                            // around the value.
                            if (ctrlmessage.DataType.ToUpper() == "DOUBLE" || ctrlmessage.DataType.ToUpper() == "DECIMAL") {
                                // For a column Price, the first condition reads "[Price] > 0 and
                                // IsNull([Price],'') <> '' and [Price] = {PRICE} ".
                                if (IList_Str == "") {
                                    // A numeric verify column must be greater than 0 and not empty
                                    // for two lines to count as the same line.
                                    IList_Str = "[" + ctrlmessage.Ctrl_DataRow["F_ColumnName"].ToString() + "] > 0 and IsNull([" + ctrlmessage.Ctrl_DataRow["F_ColumnName"].ToString() + "],'') <> '' and [" + ctrlmessage.Ctrl_DataRow["F_ColumnName"].ToString() + "] = " + curr_str + " ";
                                }
                                else {
                                    // Later conditions are joined with "and", so a record must
                                    // match every verify column to merge with a line.
                                    IList_Str += " and [" + ctrlmessage.Ctrl_DataRow["F_ColumnName"].ToString() + "] > 0 and IsNull([" + ctrlmessage.Ctrl_DataRow["F_ColumnName"].ToString() + "],'') <> '' and [" + ctrlmessage.Ctrl_DataRow["F_ColumnName"].ToString() + "] = " + curr_str + " ";
                                }
                            }
                            else if (ctrlmessage.DataType.ToUpper() == "STRING" && D_DataTable.Columns[ctrlmessage.Ctrl_DataRow["F_ColumnName"].ToString()].DataType.ToString() == "System.Int32") {
                                // This branch needs the verify column to exist in D_DataTable;
                                // otherwise reading its DataType throws and ends the batch.
                                if (IList_Str == "") {
                                    // Verify columns stored as Int32 are compared without quotes.
                                    IList_Str = "[" + ctrlmessage.Ctrl_DataRow["F_ColumnName"].ToString() + "] = " + curr_str + " ";
                                }
                                else {
                                    // Int32 conditions are also joined with "and", and the value
                                    // is written without quotes.
                                    IList_Str += " and [" + ctrlmessage.Ctrl_DataRow["F_ColumnName"].ToString() + "] = " + curr_str + " ";
                                }
                            }
                            else {
                                // Text conditions wrap the placeholder in quotes, for example
                                // "IsNull([BatchNo],'') = '{BATCHNO}' ".
                                if (IList_Str == "") {
                                    // Other verify columns compare as text, with null treated as
                                    // an empty string.
                                    IList_Str = "IsNull([" + ctrlmessage.Ctrl_DataRow["F_ColumnName"].ToString() + "],'') = '" + curr_str + "' ";
                                }
                                else {
                                    // If no entry has F_Verify set, IList_Str stays empty, and
                                    // Select with an empty filter returns every row, so each
                                    // record merges into the first line.
                                    IList_Str += " and IsNull([" + ctrlmessage.Ctrl_DataRow["F_ColumnName"].ToString() + "],'') = '" + curr_str + "' ";
                                }
                            }
                        }
                    }

                    // The row-number column must exist before rows are renumbered.
                    if (!D_DataTable.Columns.Contains(CommonVariable.PDA_RowNum)) {
                        // The column is added as Int32 so the renumbering below can store plain
                        // integers.
                        D_DataTable.Columns.Add(CommonVariable.PDA_RowNum, typeof(int));
                    }

                    // Records are handled in Sale_Table order, so a later record can merge into a
                    // line added by an earlier one in the same batch.
                    for (int row = 0; row < Sale_Table.Rows.Count; row++) {
                        RunOnUiThread(() => { if (row == 0) FunctionSet.UI_Wait_ShowORHide(); });

                        // Records that are not selected are skipped and leave no trace in the
                        // table or the backup.
                        if (SalesRecord_Adapter.ListItem[row].IsSelect) {
                            // Each record starts again from the unfilled template, so one record's
                            // values never reach the next.
                            string QueryS = IList_Str;

                            //组装行
                            DataRow newrow = D_DataTable.NewRow();
                            // i该数据行列
                            for (int i = 0; i < Sale_Table.Columns.Count; i++) {
                                // Both a CLR null and DBNull count as missing values.
                                if (Sale_Table.Rows[row][Sale_Table.Columns[i].ColumnName] == null || Sale_Table.Rows[row][Sale_Table.Columns[i].ColumnName] == System.DBNull.Value) {
                                    // A null source value replaces its placeholder with the
                                    // literal NULL in the filter text. Placeholder names are the
                                    // upper-cased column names in braces.
                                    QueryS = QueryS.Replace("{" + Sale_Table.Columns[i].ColumnName.ToUpper() + "}", "NULL");
                                    // The {%COLUMN%} form of the placeholder is also replaced with
                                    // NULL, but only for missing values.
                                    QueryS = QueryS.Replace("{%" + Sale_Table.Columns[i].ColumnName.ToUpper() + "%}", "NULL");
                                }
                                else {
                                    // Single quotes are doubled so the value stays inside its
                                    // filter string literal. For example, O'Neil becomes O''Neil.
                                    QueryS = QueryS.Replace("{" + Sale_Table.Columns[i].ColumnName.ToUpper() + "}", Sale_Table.Rows[row][Sale_Table.Columns[i].ColumnName].ToString().Replace("'", "''"));
                                }

                                // Only columns that exist in both tables are copied; other record
                                // columns are used just for the filter.
                                if (D_DataTable.Columns.Contains(Sale_Table.Columns[i].ColumnName)) {
                                    // Values are copied by column name, so the column order in
                                    // Sale_Table does not matter.
                                    newrow[Sale_Table.Columns[i].ColumnName] = Sale_Table.Rows[row][Sale_Table.Columns[i].ColumnName];
                                }
                            }

                            // The verify columns decide whether a picked record matches an
                            // existing line. Only the first match has its quantity increased.
                            DataRow[] dr = D_DataTable.Select(QueryS);
                            // When a record matches no line, it is added as a new row instead.
                            if (dr.Length != 0) {
                                // This index is used for the adapter item, and it is valid only
                                // while the adapter still follows table order.
                                int index = D_DataTable.Rows.IndexOf(dr[0]);
                                // For example, an existing quantity of 5 plus a picked quantity of
                                // 2 gives 7. This throws when either value is not numeric, and the
                                // outer catch then ends the whole batch.
                                dr[0][D_Qty_ColumnName] = Convert.ToDouble(dr[0][D_Qty_ColumnName]) + Convert.ToDouble(newrow[D_Qty_ColumnName]);
                                // The adapter item receives the new quantity as well; it is
                                // rebuilt from the table after the loop.
                                NewAdapter[index].SourceRow[D_Qty_ColumnName] = dr[0][D_Qty_ColumnName];

                                // As in control mode, the merged line is copied into a one-row
                                // clone so formulas see only its values.
                                DataTable DataTable = D_DataTable.Clone();
                                DataRow DataRow = DataTable.NewRow();

                                // Copying by position works because the clone keeps the column
                                // order of D_DataTable.
                                for (int j = 0; j < D_DataTable.Columns.Count; j++) {
                                    DataRow[j] = dr[0][j];
                                }
                                DataTable.Rows.Add(DataRow);

                                // The formula list is collected here only if no earlier step
                                // filled it.
                                if (FormulaList.Count == 0) {
                                    for (int i = 0; i < D_CtrlRows.Length; i++) {
                                        string ColumnName = D_CtrlRows[i]["F_ColumnName"].ToString();
                                        string ColumnValue = D_CtrlRows[i]["F_DefValue"].ToString();

                                        // A row with an empty F_FormulaText adds nothing to the
                                        // list.
                                        if (D_CtrlRows[i]["F_FormulaText"].ToString() != "") {
                                            string[] sValue = new string[3];
                                            sValue[0] = ColumnName;
                                            sValue[1] = ColumnValue;
                                            sValue[2] = D_CtrlRows[i]["F_FormulaText"].ToString();
                                            // The same three-part entry is used as in control
                                            // mode: column, default, formula.
                                            FormulaList.Add(sValue);
                                        }
                                    }
                                }

                                // Results go to the table row and the adapter item; the scratch
                                // row is not updated between formulas here.
                                for (int i = 0; i < FormulaList.Count; i++) {
                                    string[] sValue = FormulaList[i];
                                    // Compute runs on the one-row clone, which holds the merged
                                    // quantity.
                                    object newssValue = DataTable.Compute(sValue[2].ToString(), "");
                                    newrow[sValue[0]] = newssValue;
                                    dr[0][sValue[0]] = newssValue;
                                    NewAdapter[index].SourceRow[sValue[0]] = newssValue;
                                }
                                // The scratch table is released after every result has been
                                // written.
                                DataTable.Dispose();
                            }
                            else {
                                // A record with no matching line is added without a row number;
                                // the number is assigned in the renumbering loop below.
                                D_DataTable.Rows.Add(newrow);
                            }
                        }
                    }

                    // The adapter and list view are emptied and rebuilt from the whole table, so
                    // no adapter item is left pointing at an old position.
                    NewAdapter.GoodsList.Clear();
                    // The list view is cleared along with the adapter's goods list, before the
                    // items are added again below.
                    GoodsListView.Clear();

                    // 需要备份
                    if (CommonVariable.Temporary_NewBill_BackUp) {
                        // 清空记录
                        FunctionSet.Sqlite_ExecuteNonQuery(context, ConnectionType.Local_Bill, "DELETE FROM " + this.D_TableName_CE, false, 60, false, true);
                        // Resetting the SQLite sequence together with the DELETE makes the
                        // backup's autoincrement keys restart, so the rebuilt backup matches the
                        // table being renumbered from 0 below.
                        FunctionSet.Sqlite_ExecuteNonQuery(context, ConnectionType.Local_Bill, "UPDATE SQLITE_SEQUENCE SET seq =0 WHERE name = '" + this.D_TableName_CE + "'", false, 60, false, true);
                    }

                    // 重新索引
                    for (int i = 0; i < D_DataTable.Rows.Count; i++) {
                        // Every row is renumbered by its position, so three rows get 0, 1, 2
                        // whatever numbers they had before. Each backup record is then saved under
                        // that new number.
                        D_DataTable.Rows[i][CommonVariable.PDA_RowNum] = i;
                        // One adapter item is created for each table row, in table order, so
                        // adapter positions match row indexes again.
                        GridViewType StorageItem = new GridViewType();
                        // The item refers to the table row itself, so later edits to the row show
                        // through it.
                        StorageItem.SourceRow = D_DataTable.Rows[i];
                        StorageItem.CheckedValue = false;
                        // Items are added in the same loop that sets row numbers, so item i always
                        // shows the row numbered i.
                        NewAdapter.AddItem(StorageItem);

                        // 需要备份
                        if (CommonVariable.Temporary_NewBill_BackUp) {
                            // Each backup record is saved under the row's new number, right after
                            // it has been assigned.
                            FunctionSet.Temporary_Sqlite_New_Save(context, D_TableName_CE, Convert.ToInt32(D_DataTable.Rows[i][CommonVariable.PDA_RowNum]), D_DataTable.Rows[i], "Sqlite");
                        }
                    }


                    #endregion
                }

                // 刷新列表及汇总
                RunOnUiThread(RefreshListAndSummary);

                #endregion
            }
            catch (Exception ex) {

                // On failure the wait indicator is hidden before the error is shown, so the screen
                // is not left blocked.
                RunOnUiThread(() => { FunctionSet.UI_Wait_ShowORHide(0); });

                // The exception is captured by the posted action, so the error shown is the one
                // that ended the run.
                RunOnUiThread(() => { FunctionSet.MessgeError(context, ex, "", "数据处理失败，请重试 。", this.BillName + " B", true); });
            }
        }
    }
}
