/*
 * Fills the detail-line entry controls of a bill-check screen from one goods row, held in
 * SelectRow, and then stops, adds the line at once, or refreshes the detail UI. One method walks
 * D_CtrlList and switches on each control's column type. For each control it builds or reuses a
 * drop-down table and item array, taken from a preloaded table in Goods_Select_DataSet, a SQL
 * query, or a User_ChangeClass lookup. It then picks ReturnID, ShowText, the selected row and the
 * item index. The choices depend on shared activity state: header controls such as Ctrl_Bill_Stock
 * and Ctrl_Bill_Client, line controls such as Ctrl_D_UnitName and Ctrl_D_BatchNo, the scanned
 * BarCodeReturnValue, and the Is_FastBarcode and Is_Fill_Only flags. After the loop it applies an
 * old line's price, loads the image, runs Fill_Ctrl_Last, clears the barcode value and disposes
 * Goods_Select_DataSet, so the caller must set SelectRow and the preloaded dataset before each
 * call.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Android.Content;
using Android.Database.Sqlite;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.App;
using Android.Net;
using Android.Provider;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Content.PM;
using System.Data;
using Java.IO;
using Xamarin.Android.Net;
using Android.Graphics;
using static FentaRix.Struct_Class;
using static FentaRix.Global_Variables;


namespace XH_Bill
{
    public partial class Bill_Check_Activity : Activity
    {
        /// <summary>
        /// Fills every detail control for the picked or scanned goods row in SelectRow, then adds
        /// the line (fast barcode), refreshes the screen, or stops after filling (Is_Fill_Only).
        /// Returns "" on success or when an exception is caught. A non-empty string is a message: a
        /// colour or size from the barcode that is not in the list, or whatever AddGoodsList
        /// returned. Select_StoreID, Select_UnitID and Select_BathNo override the chosen warehouse,
        /// unit and batch when not empty.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public string Fill_D_CtrlValue(Context context, bool IsBarCode, bool IsShowUI = true, string Select_GoodsNumber = "1", string Select_StoreID = "", string Select_UnitID = "", string Select_BathNo = "")
        {
            // The whole body sits inside one try. An exception that no inner try catches skips the
            // remaining controls, the old-line price, the image, the header refresh and the add
            // step, and lands in the catch at the bottom. That catch reports it through
            // MessgeError and the method returns empty, which looks the same as success.
            try
            {
                // Reset to 1 so a goods row without a unit list, or whose rate cannot be read,
                // never keeps the previous line's rate.
                _FUnitRate = 1;

                // With no selected row, every control keeps its current value, but the price
                // lookup, image, header refresh and add/refresh steps below still run.
                if (SelectRow != null)
                {
                    // Controls are filled strictly in list order. Several cases read other
                    // controls at the moment they run: the unit control for discount, the batch
                    // and warehouse controls for price and stock, and the unit-rate control.
                    // Moving an entry in D_CtrlList can therefore change what a later entry ends
                    // up showing.
                    for (int x = 0; x < this.D_CtrlList.Count; x++)
                    {
                        // qc is the entry being filled. Most cases read and write it directly. The
                        // discount, carry-forward and some selection steps address the same entry
                        // again through D_CtrlList[x], using the loop index.
                        FentaRix.Struct_Class.CtrlMessage qc = D_CtrlList[x];
                        // m is this control's column name. It also names the preloaded list table
                        // in Goods_Select_DataSet: the column name followed by a fixed suffix.
                        string m = qc.Ctrl_DataRow[StringPool.Get(2346)].ToString();
                        // The type is trimmed before the switch, so a configured type padded with
                        // spaces still reaches its case and does not fall through to default.
                        string ctrl_DataType = qc.ColumnType.ToString().Trim();
                        // Each case handles one kind of detail field. The ComBoxDataTable == null
                        // checks throughout mean a list is built once per control and reused on
                        // later calls; only the selection is recomputed.
                        switch (ctrl_DataType)
                        {
                            // The two pooled type names sharing this case get identical handling.
                            // Each case label compares the trimmed column type by exact string
                            // equality, so letter case in the configured type matters here.
                            case string _ when ctrl_DataType == StringPool.Get(3700):
                            // The CtrlType test below upper-cases both sides, so list-control
                            // detection ignores case. The column-type match in these labels does
                            // not.
                            case string _ when ctrl_DataType == StringPool.Get(3708):
                                // Only these control types show a drop-down list. Every other type
                                // just copies a text value from SelectRow or the control's
                                // default.
                                if (qc.CtrlType.ToUpper() == StringPool.Get(2946).ToUpper() ||
                                    qc.CtrlType.ToUpper() == StringPool.Get(2966).ToUpper() ||
                                    qc.CtrlType.ToUpper() == StringPool.Get(10748).ToUpper() ||
                                    qc.CtrlType.ToUpper() == StringPool.Get(10568).ToUpper() ||
                                    qc.CtrlType.ToUpper() == StringPool.Get(11202).ToUpper())
                                {
                                    // A control whose list was built on an earlier call skips
                                    // straight to selection. Its items and table stay as they
                                    // were, even if the goods row has changed since.
                                    if (qc.ComBoxDataTable == null)
                                    {
                                        // A list supplied with the picked goods takes priority
                                        // over a database query. It is copied because
                                        // Goods_Select_DataSet is disposed at the end of this
                                        // method.
                                        if (Goods_Select_DataSet.Tables.Contains(m + StringPool.Get(13428)) == true)
                                        {
                                            qc.ComBoxDataTable = Goods_Select_DataSet.Tables[m + StringPool.Get(13428)].Copy();
                                        }
                                        else
                                        {
                                            // Bill_Select_Before_Judge takes the control's stored
                                            // SQL setting, the bill, both control lists and the
                                            // goods row, and returns the query text to run.
                                            // M_CtrlList, D_CtrlList and qc are passed by ref, so
                                            // the call may change them before the list is filled.
                                            String SQL = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref qc,
                                               qc.Ctrl_DataRow[StringPool.Get(3678)].ToString(), true, SelectRow);
                                            // Rows is read right after this with no null check.
                                            // ExecuteFill must therefore return a table for the
                                            // fill to continue; an empty table is fine and simply
                                            // gives no choices.
                                            qc.ComBoxDataTable = FunctionSet.ExecuteFill(this, SQL);
                                        }

                                        // When the user only has rights to some warehouses, the
                                        // list is narrowed to those. Storse_1 becomes a
                                        // comma-joined, quoted list, e.g. two entries A and B give
                                        // 'A','B'.
                                        if (CommonVariable.Store_Jurisdiction.Count > 0)
                                        {
                                            // Storse_1 is rebuilt from the rights list each time a
                                            // list is first built. Rights changed later have no
                                            // effect on a list that is already cached.
                                            String Storse_1 = "";
                                            for (int y = 0; y < CommonVariable.Store_Jurisdiction.Count; y++)
                                            {
                                                // The first entry gets only its quotes. Every later
                                                // entry is prefixed with the pooled separator, so no
                                                // separator leads or trails the joined text.
                                                if (y == 0)
                                                {
                                                    Storse_1 = StringPool.Get(262) + CommonVariable.Store_Jurisdiction[y].ToString() + StringPool.Get(262);
                                                }
                                                else
                                                {
                                                    Storse_1 = Storse_1 + StringPool.Get(3748) + CommonVariable.Store_Jurisdiction[y].ToString() + StringPool.Get(262);
                                                }
                                            }
                                            // The second part of the comma-separated field setting
                                            // names the display column, and that column is the one
                                            // filtered. ToTable then replaces the list with a
                                            // filtered copy, so row indexes below refer to the
                                            // narrowed list.
                                            qc.ComBoxDataTable.DefaultView.RowFilter = StringPool.Get(1204) + qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[1] + StringPool.Get(3782) + Storse_1 + StringPool.Get(3796);
                                            // After ToTable the DefaultView filter no longer
                                            // applies to qc.ComBoxDataTable. The new table already
                                            // holds only the permitted rows, so later row indexes
                                            // count from 0 in that narrowed table.
                                            qc.ComBoxDataTable = qc.ComBoxDataTable.DefaultView.ToTable();
                                        }

                                        // Items get one extra trailing empty entry, so a list of 3
                                        // rows yields 4 items with the last one "". An empty list
                                        // yields a single "" item.
                                        qc.ComBox_Items = new String[1];
                                        // The first array of length 1 is kept only for an empty
                                        // table. There its single slot becomes the blank item
                                        // written below.
                                        if (qc.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            qc.ComBox_Items = new String[qc.ComBoxDataTable.Rows.Count + 1];
                                        }
                                        // Items follow table order exactly, so item j and row j
                                        // describe the same choice. ComBoxItem_Index relies on
                                        // that pairing when a row is selected.
                                        for (int j = 0; j < qc.ComBoxDataTable.Rows.Count; j++)
                                        {
                                            // The field setting is "idColumn,displayColumn": index
                                            // 0 gives ReturnID, index 1 gives ShowText. This holds
                                            // for every list control in this method.
                                            qc.ComBox_Items[j] = qc.ComBoxDataTable.Rows[j][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[1].ToString()].ToString();
                                        }
                                        // Rows.Count is the spare slot, so the blank always lands
                                        // last. With 0 rows it fills slot 0 of the one-element
                                        // array.
                                        qc.ComBox_Items[qc.ComBoxDataTable.Rows.Count] = "";
                                    }

                                    //默认仓库引用优先级：验单引用，用户引用
                                    String s6 = FunctionSet.Get_DefValue_ID(StringPool.Get(3700));
                                    // The warehouse chosen in the bill header wins over the user's
                                    // default warehouse, but only if it is not blank.
                                    if (Ctrl_Bill_Stock != null)
                                    {
                                        // A header control whose ID is only spaces is treated as
                                        // empty and does not override the user default.
                                        if (Ctrl_Bill_Stock.ReturnID.Trim() != "")
                                        {
                                            s6 = Ctrl_Bill_Stock.ReturnID;
                                        }
                                    }
                                    // If both the header and the first default read give nothing
                                    // usable, the default is read once more. When s6 is still
                                    // empty after that, the match below uses the goods row's own
                                    // column instead.
                                    if (string.IsNullOrWhiteSpace(s6) == true)
                                    {
                                        s6 = FunctionSet.Get_DefValue_ID(StringPool.Get(3700));
                                    }

                                    // The value is only re-chosen when the flag column is false,
                                    // or when nothing is shown yet. When the flag is true and a
                                    // value is shown, the user's earlier choice is kept.
                                    if (Convert.ToBoolean(qc.Ctrl_DataRow[StringPool.Get(16252)]) == false || qc.ShowText == "")
                                    {
                                        // Errors while choosing, such as SelectRow lacking the
                                        // control's column, are swallowed. The caller-override and
                                        // first-row steps below still run for this control.
                                        try
                                        {
                                            string s3 = "";
                                            if (s6 != "")
                                            {
                                                s3 = s6;
                                            }
                                            else
                                            {
                                                // With no header or default warehouse, the warehouse
                                                // already stored on the goods row is used.
                                                s3 = SelectRow[qc.Ctrl_DataRow[StringPool.Get(2346)].ToString()].ToString();
                                            }
                                            // The loop does not break, so if IDs repeat (ignoring
                                            // case and spaces) the last match wins.
                                            for (int y = 0; y < qc.ComBoxDataTable.Rows.Count; y++)
                                            {
                                                // Both sides are trimmed and upper-cased, so " a01 "
                                                // matches "A01". ReturnID then takes the list's own
                                                // spelling, not the searched text.
                                                if (s3.Trim().ToUpper() == qc.ComBoxDataTable.Rows[y][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[0].ToString()].ToString().Trim().ToUpper())
                                                {
                                                    // All four selection fields are set from the same
                                                    // row, so the ID, text, row and item index stay
                                                    // consistent. Each list-selection block in this case
                                                    // keeps that rule.
                                                    qc.ReturnID = qc.ComBoxDataTable.Rows[y][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[0].ToString()].ToString();
                                                    qc.ShowText = qc.ComBoxDataTable.Rows[y][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[1].ToString()].ToString();
                                                    qc.Ctrl_SelectDataRow = qc.ComBoxDataTable.Rows[y];
                                                    qc.ComBoxItem_Index = y;
                                                }
                                            }
                                            // Nothing matched, so the first row is taken. A
                                            // non-empty list therefore always leaves a selection.
                                            if (qc.ShowText == "" && qc.ComBoxDataTable.Rows.Count > 0)
                                            {
                                                qc.ReturnID = qc.ComBoxDataTable.Rows[0][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[0].ToString()].ToString();
                                                qc.ShowText = qc.ComBoxDataTable.Rows[0][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[1].ToString()].ToString();
                                                qc.Ctrl_SelectDataRow = qc.ComBoxDataTable.Rows[0];
                                                qc.ComBoxItem_Index = 0;
                                            }
                                        }
                                        catch { }
                                    }

                                    //入库仓库
                                    try
                                    {
                                        // An explicit warehouse from the caller is applied last
                                        // and overrides the default chosen above. An ID not in the
                                        // list leaves the earlier choice untouched.
                                        if (Select_StoreID != "")
                                        {
                                            //载入仓库
                                            for (int y = 0; y < qc.ComBoxDataTable.Rows.Count; y++)
                                            {
                                                // This block sits outside the flag check. A
                                                // caller-supplied ID therefore wins even when the
                                                // flag kept the user's earlier choice. Matching is
                                                // trimmed and case-insensitive, and the last
                                                // matching row wins.
                                                if (Select_StoreID.Trim().ToUpper() == qc.ComBoxDataTable.Rows[y][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[0].ToString()].ToString().Trim().ToUpper())
                                                {
                                                    qc.ReturnID = qc.ComBoxDataTable.Rows[y][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[0].ToString()].ToString();
                                                    qc.ShowText = qc.ComBoxDataTable.Rows[y][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[1].ToString()].ToString();
                                                    qc.Ctrl_SelectDataRow = qc.ComBoxDataTable.Rows[y];
                                                    qc.ComBoxItem_Index = y;
                                                }
                                            }
                                        }
                                    }
                                    catch { }
                                    try
                                    {
                                        // This repeats the first-row fallback in case the block
                                        // above threw before reaching its own fallback.
                                        if (qc.ShowText == "" && qc.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            // Row 0 is used, which after warehouse narrowing is
                                            // the first permitted row, not the first row of the
                                            // unfiltered query.
                                            qc.ReturnID = qc.ComBoxDataTable.Rows[0][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[0].ToString()].ToString();
                                            qc.ShowText = qc.ComBoxDataTable.Rows[0][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[1].ToString()].ToString();
                                            qc.Ctrl_SelectDataRow = qc.ComBoxDataTable.Rows[0];
                                            qc.ComBoxItem_Index = 0;
                                        }
                                    }
                                    catch { }
                                }
                                else
                                {
                                    // For non-list controls, the goods row's own column is
                                    // preferred, and the configured default is used only when
                                    // SelectRow lacks that column.
                                    if (SelectRow.Table.Columns.Contains(qc.Ctrl_DataRow[StringPool.Get(14510)].ToString()) == true)
                                    {
                                        // The column read here comes from a different setting than
                                        // the list's ID column, so text controls and list controls
                                        // of the same type can draw on different goods-row
                                        // columns.
                                        qc.ShowText = SelectRow[qc.Ctrl_DataRow[StringPool.Get(14510)].ToString()].ToString();
                                    }
                                    else
                                    {
                                        // Only ShowText is set. ReturnID keeps whatever it held
                                        // before, so a text control can carry an older ID.
                                        qc.ShowText = qc.Ctrl_DataRow[StringPool.Get(14164)].ToString();
                                    }
                                }
                                break;
                            // Second pair of types: lists are built and narrowed exactly as in the
                            // first case. The default ID comes only from Ctrl_Bill_InOutStock,
                            // with no user default behind it.
                            case string _ when ctrl_DataType == StringPool.Get(3720):
                            case string _ when ctrl_DataType == StringPool.Get(3732):
                                if (qc.CtrlType.ToUpper() == StringPool.Get(2946).ToUpper() ||
                                    qc.CtrlType.ToUpper() == StringPool.Get(2966).ToUpper() ||
                                    qc.CtrlType.ToUpper() == StringPool.Get(10748).ToUpper() ||
                                    qc.CtrlType.ToUpper() == StringPool.Get(10568).ToUpper() ||
                                    qc.CtrlType.ToUpper() == StringPool.Get(11202).ToUpper())
                                {

                                    // As in the first case, the list is built only on the first
                                    // call for this control, and later calls only redo the
                                    // selection.
                                    if (qc.ComBoxDataTable == null)
                                    {
                                        if (Goods_Select_DataSet.Tables.Contains(m + StringPool.Get(13428)) == true)
                                        {
                                            qc.ComBoxDataTable = Goods_Select_DataSet.Tables[m + StringPool.Get(13428)].Copy();
                                        }
                                        else
                                        {
                                            // This branch passes the caller's context and false
                                            // where the branch above passes this and true. Keep
                                            // the difference when merging the two.
                                            String SQL = User_ChangeClass.Bill_Select_Before_Judge(context, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref qc,
                                                 qc.Ctrl_DataRow[StringPool.Get(3678)].ToString(), false, SelectRow);
                                            // The query text comes from the same judge call as
                                            // above, apart from the context and flag arguments
                                            // noted before.
                                            qc.ComBoxDataTable = FunctionSet.ExecuteFill(this, SQL);
                                        }

                                        // Warehouse rights narrow this list as well, using the
                                        // same quoted, separator-joined text and the
                                        // display-column filter.
                                        if (CommonVariable.Store_Jurisdiction.Count > 0)
                                        {
                                            String Storse_1 = "";
                                            for (int y = 0; y < CommonVariable.Store_Jurisdiction.Count; y++)
                                            {
                                                if (y == 0)
                                                {
                                                    Storse_1 = StringPool.Get(262) + CommonVariable.Store_Jurisdiction[y].ToString() + StringPool.Get(262);
                                                }
                                                else
                                                {
                                                    Storse_1 = Storse_1 + StringPool.Get(3748) + CommonVariable.Store_Jurisdiction[y].ToString() + StringPool.Get(262);
                                                }
                                            }
                                            qc.ComBoxDataTable.DefaultView.RowFilter = StringPool.Get(1204) + qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[1] + StringPool.Get(3782) + Storse_1 + StringPool.Get(3796);
                                            qc.ComBoxDataTable = qc.ComBoxDataTable.DefaultView.ToTable();
                                        }

                                        // Same item layout as the first case: one display text per
                                        // row and a blank entry after the last one, so 5 rows give
                                        // 6 items.
                                        qc.ComBox_Items = new String[1];
                                        if (qc.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            qc.ComBox_Items = new String[qc.ComBoxDataTable.Rows.Count + 1];
                                        }
                                        for (int j = 0; j < qc.ComBoxDataTable.Rows.Count; j++)
                                        {
                                            qc.ComBox_Items[j] = qc.ComBoxDataTable.Rows[j][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[1].ToString()].ToString();
                                        }
                                        qc.ComBox_Items[qc.ComBoxDataTable.Rows.Count] = "";
                                    }

                                    //入账仓库
                                    String s6 = "";
                                    // s6 starts empty and is set only from the header control when
                                    // its trimmed ID is not blank. There is no configured default
                                    // here, so a missing header falls back to the goods row's
                                    // column.
                                    if (Ctrl_Bill_InOutStock != null)
                                    {
                                        if (Ctrl_Bill_InOutStock.ReturnID.Trim() != "")
                                        {
                                            s6 = Ctrl_Bill_InOutStock.ReturnID;
                                        }
                                    }

                                    // Same flag column as in the first case. A value is re-chosen
                                    // only when the flag is false or nothing is shown, so with the
                                    // flag true a filled control keeps its choice.
                                    if (Convert.ToBoolean(qc.Ctrl_DataRow[StringPool.Get(16252)]) == false || qc.ShowText == "")
                                    {
                                        try
                                        {
                                            string s3 = "";
                                            if (s6 != "")
                                            {
                                                s3 = s6;
                                            }
                                            else
                                            {
                                                // With no header value, the ID stored on the goods
                                                // row under this control's column is matched.
                                                s3 = SelectRow[qc.Ctrl_DataRow[StringPool.Get(2346)].ToString()].ToString();
                                            }
                                            // The loop scans every row without stopping, so with
                                            // duplicate IDs the last matching row becomes the
                                            // selection.
                                            for (int y = 0; y < qc.ComBoxDataTable.Rows.Count; y++)
                                            {
                                                if (s3.Trim().ToUpper() == qc.ComBoxDataTable.Rows[y][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[0].ToString()].ToString().Trim().ToUpper())
                                                {
                                                    qc.ReturnID = qc.ComBoxDataTable.Rows[y][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[0].ToString()].ToString();
                                                    qc.ShowText = qc.ComBoxDataTable.Rows[y][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[1].ToString()].ToString();
                                                    qc.Ctrl_SelectDataRow = qc.ComBoxDataTable.Rows[y];
                                                    qc.ComBoxItem_Index = y;
                                                }
                                            }
                                            if (qc.ShowText == "" && qc.ComBoxDataTable.Rows.Count > 0)
                                            {
                                                qc.ReturnID = qc.ComBoxDataTable.Rows[0][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[0].ToString()].ToString();
                                                qc.ShowText = qc.ComBoxDataTable.Rows[0][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[1].ToString()].ToString();
                                                qc.Ctrl_SelectDataRow = qc.ComBoxDataTable.Rows[0];
                                                qc.ComBoxItem_Index = 0;
                                            }
                                        }
                                        catch { }
                                    }

                                    // This fallback runs even when the flag kept an earlier value.
                                    // A control that somehow shows blank text still gets row 0 of
                                    // a non-empty list.
                                    try
                                    {
                                        if (qc.ShowText == "" && qc.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            qc.ReturnID = qc.ComBoxDataTable.Rows[0][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[0].ToString()].ToString();
                                            qc.ShowText = qc.ComBoxDataTable.Rows[0][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[1].ToString()].ToString();
                                            qc.Ctrl_SelectDataRow = qc.ComBoxDataTable.Rows[0];
                                            qc.ComBoxItem_Index = 0;
                                        }
                                    }
                                    catch { }
                                }
                                else
                                {
                                    // Non-list controls of these types copy text from the goods
                                    // row or the default, exactly as in the first case.
                                    if (SelectRow.Table.Columns.Contains(qc.Ctrl_DataRow[StringPool.Get(14510)].ToString()) == true)
                                    {
                                        qc.ShowText = SelectRow[qc.Ctrl_DataRow[StringPool.Get(14510)].ToString()].ToString();
                                    }
                                    else
                                    {
                                        qc.ShowText = qc.Ctrl_DataRow[StringPool.Get(14164)].ToString();
                                    }
                                }
                                break;
                            // For these two types a value is chosen only when the list is first
                            // built. There is no warehouse narrowing, no caller override and no
                            // re-selection on later calls.
                            case string _ when ctrl_DataType == StringPool.Get(12708):
                            case string _ when ctrl_DataType == StringPool.Get(12698):
                                if (qc.CtrlType.ToUpper() == StringPool.Get(2946).ToUpper() ||
                                    qc.CtrlType.ToUpper() == StringPool.Get(2966).ToUpper() ||
                                    qc.CtrlType.ToUpper() == StringPool.Get(10748).ToUpper() ||
                                    qc.CtrlType.ToUpper() == StringPool.Get(10568).ToUpper() ||
                                    qc.CtrlType.ToUpper() == StringPool.Get(11202).ToUpper())
                                {
                                    // This list is built once and its first row is taken only when
                                    // the list is first built. Later calls keep whatever was
                                    // selected.
                                    if (qc.ComBoxDataTable == null)
                                    {
                                        if (Goods_Select_DataSet.Tables.Contains(m + StringPool.Get(13428)) == true)
                                        {
                                            qc.ComBoxDataTable = Goods_Select_DataSet.Tables[m + StringPool.Get(13428)].Copy();
                                        }
                                        else
                                        {
                                            // The query is built by the judge call with this
                                            // activity as context and the flag true, the same as
                                            // the first case.
                                            String SQL = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref qc,
                                                qc.Ctrl_DataRow[StringPool.Get(3678)].ToString(), true, SelectRow);
                                            qc.ComBoxDataTable = FunctionSet.ExecuteFill(this, SQL);
                                        }
                                        // The array starts at length 1 so an empty list still
                                        // yields exactly one blank item.
                                        qc.ComBox_Items = new String[1];

                                        if (qc.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            qc.ComBox_Items = new String[qc.ComBoxDataTable.Rows.Count + 1];
                                        }
                                        for (int j = 0; j < qc.ComBoxDataTable.Rows.Count; j++)
                                        {
                                            qc.ComBox_Items[j] = qc.ComBoxDataTable.Rows[j][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[1].ToString()].ToString();
                                        }
                                        qc.ComBox_Items[qc.ComBoxDataTable.Rows.Count] = "";

                                        // The first build always selects row 0 when there is one,
                                        // replacing any text the control held before, e.g. a list
                                        // whose first row is "Normal" shows "Normal" at index 0.
                                        if (qc.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            qc.ReturnID = qc.ComBoxDataTable.Rows[0][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[0].ToString()].ToString();
                                            qc.ShowText = qc.ComBoxDataTable.Rows[0][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[1].ToString()].ToString();
                                            qc.Ctrl_SelectDataRow = qc.ComBoxDataTable.Rows[0];
                                            qc.ComBoxItem_Index = 0;
                                        }
                                    }
                                }
                                else
                                {
                                    // Text-only controls of these types are refreshed from the
                                    // goods row or the default on every call, unlike the list
                                    // form.
                                    if (SelectRow.Table.Columns.Contains(qc.Ctrl_DataRow[StringPool.Get(14510)].ToString()) == true)
                                    {
                                        qc.ShowText = SelectRow[qc.Ctrl_DataRow[StringPool.Get(14510)].ToString()].ToString();
                                    }
                                    else
                                    {
                                        qc.ShowText = qc.Ctrl_DataRow[StringPool.Get(14164)].ToString();
                                    }
                                }
                                break;
                            // Unit case: besides the unit selection, it keeps Ctrl_D_UnitRate and
                            // _FUnitRate in step with the rate column of whichever unit ends up
                            // selected.
                            case string _ when ctrl_DataType == StringPool.Get(12646):
                                if (qc.CtrlType.ToUpper() == StringPool.Get(2946).ToUpper() ||
                                    qc.CtrlType.ToUpper() == StringPool.Get(2966).ToUpper() ||
                                    qc.CtrlType.ToUpper() == StringPool.Get(10748).ToUpper() ||
                                    qc.CtrlType.ToUpper() == StringPool.Get(10568).ToUpper() ||
                                    qc.CtrlType.ToUpper() == StringPool.Get(11202).ToUpper())
                                {
                                    // The fallback setting is written into Ctrl_DataRow itself.
                                    // Later calls therefore find it already filled, and every
                                    // Split(',') lookup on this control uses it.
                                    try
                                    {
                                        // A unit control with no field setting falls back to a
                                        // fixed "id,display" pair, so the Split(',')[1] lookups
                                        // below do not fail.
                                        if (qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Trim() == "")
                                        {
                                            qc.Ctrl_DataRow[StringPool.Get(3756)] = StringPool.Get(16270);
                                        }
                                    }
                                    catch { }

                                    //载入单位
                                    if (qc.ComBoxDataTable == null)
                                    {
                                        // A preloaded unit list takes priority. It is looked up by
                                        // this control's column name plus the fixed suffix, like
                                        // every other preloaded list.
                                        if (Goods_Select_DataSet.Tables.Contains(m + StringPool.Get(13428)) == true)
                                        {
                                            qc.ComBoxDataTable = Goods_Select_DataSet.Tables[m + StringPool.Get(13428)].Copy();
                                        }
                                        else
                                        {
                                            // When no unit list was preloaded, it is fetched for
                                            // the goods ID on SelectRow.
                                            qc.ComBoxDataTable = User_ChangeClass.GoodsUnitList(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString());
                                        }

                                        // Units get the usual layout: one item per row plus a
                                        // trailing blank, e.g. units "pc" and "box" give "pc",
                                        // "box", "".
                                        qc.ComBox_Items = new String[1];
                                        if (qc.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            qc.ComBox_Items = new String[qc.ComBoxDataTable.Rows.Count + 1];
                                        }
                                        for (int j = 0; j < qc.ComBoxDataTable.Rows.Count; j++)
                                        {
                                            qc.ComBox_Items[j] = qc.ComBoxDataTable.Rows[j][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[1].ToString()].ToString();
                                        }
                                        qc.ComBox_Items[qc.ComBoxDataTable.Rows.Count] = "";
                                    }

                                    try
                                    {
                                        // The goods row's own unit is matched first. Each match
                                        // also copies that row's rate into the unit-rate control
                                        // when the list carries a rate column.
                                        string UnitID = SelectRow[URate_UnitID].ToString();
                                        // Every row is checked without stopping, so if the goods
                                        // row's unit ID appears twice, the later row and its rate
                                        // are used.
                                        for (int y = 0; y < qc.ComBoxDataTable.Rows.Count; y++)
                                        {
                                            if (UnitID.Trim().ToUpper() == qc.ComBoxDataTable.Rows[y][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[0].ToString()].ToString().Trim().ToUpper())
                                            {
                                                qc.ReturnID = qc.ComBoxDataTable.Rows[y][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[0].ToString()].ToString();
                                                qc.ShowText = qc.ComBoxDataTable.Rows[y][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[1].ToString()].ToString();
                                                qc.Ctrl_SelectDataRow = qc.ComBoxDataTable.Rows[y];
                                                qc.ComBoxItem_Index = y;
                                                // The rate control is only written when it exists
                                                // and the unit list has the rate column. Otherwise
                                                // it keeps the value from the previous line.
                                                if (Ctrl_D_UnitRate != null && qc.ComBoxDataTable.Columns.Contains(URate_ColumnName) == true)
                                                {
                                                    // ShowText copies ReturnID, so the rate shows the
                                                    // list's raw text, e.g. "12", without formatting.
                                                    Ctrl_D_UnitRate.ReturnID = qc.ComBoxDataTable.Rows[y][URate_ColumnName].ToString();
                                                    Ctrl_D_UnitRate.ShowText = Ctrl_D_UnitRate.ReturnID;
                                                }
                                            }
                                        }
                                    }
                                    catch { }

                                    try
                                    {
                                        // A unit ID from the caller overrides the goods row's
                                        // unit. It is applied after that match, so the order
                                        // matters.
                                        if (Select_UnitID != "")
                                        {
                                            // A caller unit not found in the list leaves the goods
                                            // row's match, or a blank, in place. The first-row
                                            // step below then applies.
                                            for (int y = 0; y < qc.ComBoxDataTable.Rows.Count; y++)
                                            {
                                                if (Select_UnitID.Trim().ToUpper() == qc.ComBoxDataTable.Rows[y][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[0].ToString()].ToString().Trim().ToUpper())
                                                {
                                                    qc.ReturnID = qc.ComBoxDataTable.Rows[y][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[0].ToString()].ToString();
                                                    qc.ShowText = qc.ComBoxDataTable.Rows[y][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[1].ToString()].ToString();
                                                    qc.Ctrl_SelectDataRow = qc.ComBoxDataTable.Rows[y];
                                                    qc.ComBoxItem_Index = y;
                                                    if (Ctrl_D_UnitRate != null && qc.ComBoxDataTable.Columns.Contains(URate_ColumnName) == true)
                                                    {
                                                        Ctrl_D_UnitRate.ReturnID = qc.ComBoxDataTable.Rows[y][URate_ColumnName].ToString();
                                                        Ctrl_D_UnitRate.ShowText = Ctrl_D_UnitRate.ReturnID;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    catch { }

                                    try
                                    {
                                        // No unit matched, so the first unit and its rate are
                                        // taken.
                                        if (qc.ShowText == "" && qc.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            // Row 0 here also supplies the rate through the same
                                            // column check, so the unit and its rate never come
                                            // from different rows.
                                            qc.ReturnID = qc.ComBoxDataTable.Rows[0][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[0].ToString()].ToString();
                                            qc.ShowText = qc.ComBoxDataTable.Rows[0][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[1].ToString()].ToString();
                                            qc.Ctrl_SelectDataRow = qc.ComBoxDataTable.Rows[0];
                                            qc.ComBoxItem_Index = 0;
                                            if (Ctrl_D_UnitRate != null && qc.ComBoxDataTable.Columns.Contains(URate_ColumnName) == true)
                                            {
                                                Ctrl_D_UnitRate.ReturnID = qc.ComBoxDataTable.Rows[0][URate_ColumnName].ToString();
                                                Ctrl_D_UnitRate.ShowText = Ctrl_D_UnitRate.ReturnID;
                                            }
                                        }
                                    }
                                    catch { }

                                    // This reads the selected row, not SelectRow, so a
                                    // caller-chosen unit changes the rate, e.g. choosing a unit
                                    // with rate 6 instead of 12 sets 6.
                                    try
                                    {
                                        // The rate of the finally selected unit, e.g. 12 for a box
                                        // of 12. If no unit is selected or the rate is not
                                        // numeric, the reset value 1 stays.
                                        _FUnitRate = Convert.ToDouble(qc.Ctrl_SelectDataRow[URate_ColumnName]);
                                    }
                                    catch { }
                                }
                                else
                                {
                                    // A unit control that is not a list shows text only and leaves
                                    // _FUnitRate at the reset value of 1.
                                    if (SelectRow.Table.Columns.Contains(qc.Ctrl_DataRow[StringPool.Get(14510)].ToString()) == true)
                                    {
                                        qc.ShowText = SelectRow[qc.Ctrl_DataRow[StringPool.Get(14510)].ToString()].ToString();
                                    }
                                    else
                                    {
                                        qc.ShowText = qc.Ctrl_DataRow[StringPool.Get(14164)].ToString();
                                    }
                                }
                                break;
                            // This type builds no list. It is filled only while blank, from the
                            // goods row's column or the default, so a later call leaves its value
                            // as it is.
                            case string _ when ctrl_DataType == StringPool.Get(12654):
                                // Only filled when empty, so a value already typed or set by an
                                // earlier step is never overwritten.
                                if (string.IsNullOrWhiteSpace(qc.ShowText) == true)
                                {
                                    // The goods-row column is tested first. A row that has the
                                    // column but holds an empty value still wins over the default.
                                    if (SelectRow.Table.Columns.Contains(qc.Ctrl_DataRow[StringPool.Get(14510)].ToString()) == true)
                                    {
                                        qc.ShowText = SelectRow[qc.Ctrl_DataRow[StringPool.Get(14510)].ToString()].ToString();
                                    }
                                    else
                                    {
                                        // A default that cannot be read leaves the control blank
                                        // instead of ending the whole fill.
                                        try
                                        {
                                            qc.ShowText = qc.Ctrl_DataRow[StringPool.Get(14164)].ToString();
                                        }
                                        catch { }
                                    }
                                }
                                break;
                            case string _ when ctrl_DataType == StringPool.Get(12736):
                                // The field is read-only for every goods item. Whether a list is
                                // built depends on IsBatchonType, which may also change qc through
                                // its ref parameter.
                                qc.IsReadOnly = true;
                                // IsBatchonType takes qc by ref, so even when it returns false it
                                // may have changed the control. Only the read-only flag set just
                                // above is certain in that case.
                                if (User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref qc) == true)
                                {
                                    // Inside the batch-enabled branch, list controls get a list
                                    // and text controls get text, as in the other cases.
                                    if (qc.CtrlType.ToUpper() == StringPool.Get(2946).ToUpper() ||
                                        qc.CtrlType.ToUpper() == StringPool.Get(2966).ToUpper() ||
                                        qc.CtrlType.ToUpper() == StringPool.Get(10748).ToUpper() ||
                                        qc.CtrlType.ToUpper() == StringPool.Get(10568).ToUpper() ||
                                        qc.CtrlType.ToUpper() == StringPool.Get(11202).ToUpper())
                                    {
                                        if (qc.ComBoxDataTable == null)
                                        {
                                            // This list always comes from GoodssAuxiliaryList;
                                            // there is no preloaded-table shortcut here.
                                            qc.ComBoxDataTable = User_ChangeClass.GoodssAuxiliaryList(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString());
                                            // Item layout matches the other ID lists: one display
                                            // text per row and a trailing blank.
                                            qc.ComBox_Items = new String[1];
                                            if (qc.ComBoxDataTable.Rows.Count > 0)
                                            {
                                                qc.ComBox_Items = new String[qc.ComBoxDataTable.Rows.Count + 1];
                                            }
                                            for (int j = 0; j < qc.ComBoxDataTable.Rows.Count; j++)
                                            {
                                                qc.ComBox_Items[j] = qc.ComBoxDataTable.Rows[j][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[1].ToString()].ToString();
                                            }
                                            qc.ComBox_Items[qc.ComBoxDataTable.Rows.Count] = "";
                                        }

                                        // A value already shown is kept. Only a blank control
                                        // takes row 0, so this list never overrides an earlier
                                        // choice.
                                        try
                                        {
                                            if (qc.ShowText == "" && qc.ComBoxDataTable.Rows.Count > 0)
                                            {
                                                qc.ReturnID = qc.ComBoxDataTable.Rows[0][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[0].ToString()].ToString();
                                                qc.ShowText = qc.ComBoxDataTable.Rows[0][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[1].ToString()].ToString();
                                                qc.Ctrl_SelectDataRow = qc.ComBoxDataTable.Rows[0];
                                                qc.ComBoxItem_Index = 0;
                                            }
                                        }
                                        catch { }
                                    }
                                    else
                                    {
                                        // A text control copies its value when IsBatchonType is
                                        // true. When it returns false, nothing changes apart from
                                        // the read-only flag.
                                        if (SelectRow.Table.Columns.Contains(qc.Ctrl_DataRow[StringPool.Get(14510)].ToString()) == true)
                                        {
                                            qc.ShowText = SelectRow[qc.Ctrl_DataRow[StringPool.Get(14510)].ToString()].ToString();
                                        }
                                        else
                                        {
                                            qc.ShowText = qc.Ctrl_DataRow[StringPool.Get(14164)].ToString();
                                        }
                                    }
                                }
                                break;
                            // This type carries a value forward from the document: first the
                            // default, then a positive value from an existing line with the same
                            // goods and unit name.
                            case string _ when ctrl_DataType == StringPool.Get(12674):
                                try
                                {
                                    // Starts from the configured default, then takes the value
                                    // from a line already in the document for the same goods and
                                    // unit name, but only if that value is above 0.
                                    D_CtrlList[x].ShowText = D_CtrlList[x].Ctrl_DataRow[StringPool.Get(14164)].ToString();
                                    // The filter matches the goods ID and the unit name of
                                    // SelectRow, with the values quoted inside the filter text.
                                    DataRow[] rows = D_DataTable_Source.Select(D_GoodsID_ColumnName + StringPool.Get(21710) + SelectRow[D_GoodsID_ColumnName].ToString() +
                                        StringPool.Get(2590) + URate_UnitName + StringPool.Get(21710) + SelectRow[URate_UnitName].ToString() + StringPool.Get(262));
                                    // DecmailToString normalises the stored decimal text before it
                                    // is parsed. No matching line, or a value of 0 or below, keeps
                                    // the default. A value that cannot be parsed throws into the
                                    // catch, which also keeps the default, since the default was
                                    // written first.
                                    if (rows.Length != 0 && Convert.ToDouble(FunctionSet.DecmailToString(rows[0][m].ToString())) > 0)
                                    {
                                        // Only the first matching line counts, in
                                        // D_DataTable_Source row order. If two lines for the same
                                        // goods and unit differ, the earlier row decides.
                                        D_CtrlList[x].ShowText = FunctionSet.DecmailToString(rows[0][m].ToString());
                                    }
                                }
                                catch { }
                                break;
                            // Discount case: a looked-up discount or the default, optionally
                            // rounded, then overridden by an existing document line.
                            case string _ when ctrl_DataType == StringPool.Get(12666):
                                try
                                {
                                    // ClientID stays empty when neither party control exists, and
                                    // DiscountFollow is then called with an empty party.
                                    string ClientID = "";
                                    // The customer wins over the supplier when both controls
                                    // exist. The unit is whatever the unit control currently
                                    // holds, so unit controls earlier in D_CtrlList affect the
                                    // discount.
                                    if (Ctrl_Bill_Client != null)
                                    {
                                        ClientID = Ctrl_Bill_Client.ReturnID;
                                    }
                                    else if (Ctrl_Bill_Supplier != null)
                                    {
                                        ClientID = Ctrl_Bill_Supplier.ReturnID;
                                    }
                                    string UnitID = "";
                                    try
                                    {
                                        if (Ctrl_D_UnitName != null)
                                        {
                                            UnitID = Ctrl_D_UnitName.ReturnID;
                                        }
                                    }
                                    catch { }

                                    // DiscountFollow receives the goods ID from SelectRow, the
                                    // party ID and the unit ID. Its double result alone decides
                                    // between the looked-up value and the default.
                                    double Discount = User_ChangeClass.DiscountFollow(this, BillName, SelectRow[D_GoodsID_ColumnName].ToString(), ClientID, UnitID);
                                    // A discount of 0 or less counts as "none found", and the
                                    // control falls back to its configured default.
                                    if (Discount > 0)
                                    {
                                        // The value is written as the double's default text, e.g.
                                        // 0.85 gives "0.85", before any rounding below.
                                        D_CtrlList[x].ShowText = Discount.ToString();
                                    }
                                    else
                                    {
                                        // A zero or negative result falls back to the default
                                        // text, which is then tested by the same marker check and
                                        // may also be rounded.
                                        D_CtrlList[x].ShowText = D_CtrlList[x].Ctrl_DataRow[StringPool.Get(14164)].ToString();
                                    }
                                    if (D_CtrlList[x].ShowText.Contains(StringPool.Get(2544)) == true)
                                    {
                                        // Discounts containing that marker are rounded to 2
                                        // places, e.g. 0.8567 becomes 0.86.
                                        D_CtrlList[x].ShowText = Math.Round(Convert.ToDouble(D_CtrlList[x].ShowText), 2).ToString();
                                    }

                                    try
                                    {
                                        // A positive discount on an existing document line for the
                                        // same goods and unit overrides the looked-up or default
                                        // discount.
                                        DataRow[] rows = D_DataTable_Source.Select(D_GoodsID_ColumnName + StringPool.Get(21710) + SelectRow[D_GoodsID_ColumnName].ToString() +
                                            StringPool.Get(2590) + URate_UnitName + StringPool.Get(21710) + SelectRow[URate_UnitName].ToString() + StringPool.Get(262));
                                        // Same rule as the carry-forward case: the line must match
                                        // goods ID and unit name and hold a positive value, e.g. a
                                        // stored 0.9 replaces a looked-up 0.85.
                                        if (rows.Length != 0 && Convert.ToDouble(FunctionSet.DecmailToString(rows[0][m].ToString())) > 0)
                                        {
                                            D_CtrlList[x].ShowText = FunctionSet.DecmailToString(rows[0][m].ToString());
                                        }
                                    }
                                    catch { }
                                }
                                catch { }
                                break;
                            // Price case: a price list is built once per control, then several
                            // overrides are layered onto the shown price in a fixed order.
                            case string _ when ctrl_DataType == StringPool.Get(12338):
                                FentaRix.Struct_Class.CtrlMessage Ctrl_Client = null;
                                if (Ctrl_Bill_Client != null)
                                {
                                    // The customer is preferred over the supplier, and the line's
                                    // warehouse over the header's, when both exist.
                                    Ctrl_Client = Ctrl_Bill_Client;
                                }
                                else if (Ctrl_Bill_Supplier != null)
                                {
                                    Ctrl_Client = Ctrl_Bill_Supplier;
                                }
                                // The line warehouse is preferred over the header warehouse. Both
                                // may be null, and a null warehouse is passed to PriceFollow and
                                // ReadPrice as it is.
                                FentaRix.Struct_Class.CtrlMessage Ctrl_Stock = null;
                                if (Ctrl_D_Stock != null)
                                {
                                    Ctrl_Stock = Ctrl_D_Stock;
                                }
                                else if (Ctrl_Bill_Stock != null)
                                {
                                    Ctrl_Stock = Ctrl_Bill_Stock;
                                }
                                // VIPCardID stays empty without a card control.
                                string VIPCardID = "";
                                if (Ctrl_Bill_VIPCard != null)
                                {
                                    VIPCardID = Ctrl_Bill_VIPCard.ReturnID;
                                }

                                // The list is built only once, so BatchNo is read only then. A
                                // batch chosen later does not rebuild the price list.
                                if (qc.ComBoxDataTable == null)
                                {
                                    string BatchNo = "";
                                    if (Ctrl_D_BatchNo != null)
                                    {
                                        BatchNo = Ctrl_D_BatchNo.ShowText;
                                    }

                                    if (Goods_Select_DataSet.Tables.Contains(m + StringPool.Get(13428)) == true)
                                    {
                                        qc.ComBoxDataTable = Goods_Select_DataSet.Tables[m + StringPool.Get(13428)].Copy();
                                    }
                                    else
                                    {
                                        // PriceFollow receives the bill's table names, party,
                                        // goods ID, unit ID and name, unit rate, warehouse,
                                        // barcode flag, batch and card, plus both control lists.
                                        // SelectRow's rate column is converted here outside any
                                        // inner try, so a non-numeric rate ends the whole fill in
                                        // the outer catch.
                                        qc.ComBoxDataTable = User_ChangeClass.PriceFollow(this, BillName, M_TableName, M_TableName_CE, D_TableName, D_TableName_CE, Bill_TypeID, Ctrl_Client,
                                            SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), SelectRow[URate_UnitID].ToString(), SelectRow[URate_UnitName].ToString(),
                                            Convert.ToDouble(SelectRow[URate_ColumnName]), Ctrl_Stock, IsBarCode, BatchNo, VIPCardID, M_CtrlList, D_CtrlList);
                                    }
                                    // The price list has no trailing blank item, unlike the other
                                    // lists. An empty price list still yields one "" item.
                                    qc.ComBox_Items = new String[1];
                                    qc.ComBox_Items[0] = "";
                                    // With rows present the array is exactly Rows.Count long, so 3
                                    // prices give 3 items and no blank.
                                    if (qc.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        qc.ComBox_Items = new String[qc.ComBoxDataTable.Rows.Count];
                                    }
                                    for (int j = 0; j < qc.ComBoxDataTable.Rows.Count; j++)
                                    {
                                        // Price items are read from a fixed pooled column, not
                                        // from the comma-separated field setting used by the other
                                        // lists.
                                        qc.ComBox_Items[j] = qc.ComBoxDataTable.Rows[j][StringPool.Get(16170)].ToString();
                                    }
                                }

                                // Price selection order, from weakest to strongest: the first
                                // non-zero price in the list, then the barcode price, then the
                                // price of an existing document line, and finally the old goods
                                // line found after the loop.
                                if (User_ChangeClass.ReadPrice(this, BillName, Ctrl_Client, Ctrl_Bill_PricePlan, VIPCardID, ref Ctrl_D_Price, ref Ctrl_Stock, ref Ctrl_D_Discount) == true)
                                {
                                    // ReadPrice decides whether the list may supply a price. It
                                    // takes the price, warehouse and discount controls by ref, so
                                    // it may change them before the list is scanned.
                                    try
                                    {
                                        if (qc.ShowText == "")
                                        {
                                            // An empty text is replaced so the numeric test below
                                            // can parse it.
                                            qc.ShowText = StringPool.Get(5830);
                                        }
                                        // A shown price of 0 is replaced by the first non-zero
                                        // list price, e.g. prices 0, 0, 8.5 select row 2 and show
                                        // "8.5". A non-zero price already shown is kept.
                                        // Non-numeric text throws into the catch and also skips
                                        // the rounding.
                                        if (Convert.ToDouble(qc.ShowText) == 0 || qc.ShowText == "")
                                        {
                                            for (int y = 0; y < qc.ComBoxDataTable.Rows.Count; y++)
                                            {
                                                // Takes the first non-zero price and stops. ReturnID
                                                // is cleared because a price has no ID.
                                                if (Convert.ToDouble(qc.ComBoxDataTable.Rows[y][StringPool.Get(16028)]) != 0)
                                                {
                                                    qc.ReturnID = "";
                                                    // The price is taken from a different pooled column
                                                    // than the item text, so the list can show one text
                                                    // while the field receives another value.
                                                    qc.ShowText = qc.ComBoxDataTable.Rows[y][StringPool.Get(16028)].ToString();
                                                    qc.Ctrl_SelectDataRow = qc.ComBoxDataTable.Rows[y];
                                                    qc.ComBoxItem_Index = y;
                                                    break;
                                                }
                                            }
                                        }
                                        // Keeps at most 4 decimals, e.g. 12.345678 becomes
                                        // 12.3457.
                                        qc.ShowText = FunctionSet.Double_Round(qc.ShowText, 4);
                                    }
                                    catch { }
                                }

                                try
                                {
                                    // An empty barcode price is ignored. A non-numeric one throws
                                    // and is swallowed, so the price chosen above stays.
                                    if (BarCodeReturnValue != null && BarCodeReturnValue.PriceValue != "")
                                    {
                                        // A price embedded in the scanned barcode overrides the
                                        // looked-up price. Round-tripping through double
                                        // normalises the text, e.g. 5.50 becomes 5.5.
                                        qc.ShowText = Convert.ToDouble(BarCodeReturnValue.PriceValue).ToString();
                                    }
                                }
                                catch { }

                                // This lookup runs whatever ReadPrice returned, so a matching
                                // document line can set a price even when the list was not allowed
                                // to.
                                try
                                {
                                    string UnitColumnName = "";
                                    string Filter = "";
                                    // With a unit control, an existing line must match both goods
                                    // and unit ID. Without one, the goods ID alone is used with a
                                    // fixed filter ending.
                                    if (Ctrl_D_UnitName != null)
                                    {
                                        // The unit control's setting names the detail column that
                                        // holds the unit ID. That column is compared with
                                        // SelectRow's unit ID.
                                        UnitColumnName = Ctrl_D_UnitName.Ctrl_DataRow[StringPool.Get(21718)].ToString();
                                        Filter = D_GoodsID_ColumnName + StringPool.Get(21710) + SelectRow[D_GoodsID_ColumnName].ToString() +
                                            StringPool.Get(2590) + UnitColumnName + StringPool.Get(21710) + SelectRow[URate_UnitID].ToString() + StringPool.Get(262);
                                    }
                                    else
                                    {
                                        // Without a unit control the filter tests the goods ID
                                        // only, closed by the fixed pooled ending, so any line for
                                        // that goods item matches.
                                        Filter = D_GoodsID_ColumnName + StringPool.Get(21710) + SelectRow[D_GoodsID_ColumnName].ToString() + StringPool.Get(2614);
                                    }
                                    // D_DataTable_Source holds the lines already in the document.
                                    // Only rows[0], the first in table order, supplies the price.
                                    DataRow[] rows = D_DataTable_Source.Select(Filter);
                                    if (rows.Length != 0)
                                    {
                                        // A line already in the document for the same goods and
                                        // unit supplies the price, so repeated scans keep that
                                        // line's price.
                                        qc.ShowText = FunctionSet.DecmailToString(rows[0][D_Price_ColumnName].ToString());
                                    }
                                }
                                catch { }
                                break;
                            // Quantity case: start from a reset value, then apply the caller's,
                            // unit-number and barcode quantities, each later one taking priority.
                            case string _ when ctrl_DataType == StringPool.Get(12610):
                                try
                                {
                                    // A blank quantity gets the pooled reset value, so the field
                                    // is never left empty before the overrides below.
                                    if (qc.ShowText.Trim() == "")
                                    {
                                        qc.ShowText = StringPool.Get(6136);
                                    }
                                    // When the flag column is false, quantity is reset on every
                                    // call instead of keeping the previous line's value.
                                    if (Convert.ToBoolean(qc.Ctrl_DataRow[StringPool.Get(16252)]) == false)
                                    {
                                        qc.ShowText = StringPool.Get(6136);
                                    }
                                }
                                catch { }

                                try
                                {
                                    // The inner try keeps a failing PD_Unit_Number or a bad flag
                                    // value from skipping the barcode quantity step that follows.
                                    try
                                    {
                                        // A caller-supplied quantity other than the reset value is
                                        // used as given. Otherwise a unit quantity from
                                        // PD_Unit_Number is tried, but only when the flag is
                                        // false.
                                        if (Select_GoodsNumber != StringPool.Get(6136))
                                        {
                                            // The caller's quantity is used as given, with no
                                            // numeric check, e.g. "3" shows "3".
                                            qc.ShowText = Select_GoodsNumber;
                                        }
                                        else if (Convert.ToBoolean(qc.Ctrl_DataRow[StringPool.Get(16252)]) == false)
                                        {
                                            // PD_Unit_Number takes SelectRow and the unit control
                                            // by ref and may change them. An empty result keeps
                                            // the current quantity.
                                            string UnitNumber = User_ChangeClass.PD_Unit_Number(context, BillName, ref SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref Ctrl_D_UnitName);
                                            // An empty unit number leaves the reset or kept
                                            // quantity in place.
                                            if (UnitNumber != "")
                                            {
                                                qc.ShowText = UnitNumber;
                                            }
                                        }
                                    }
                                    catch { }

                                    if (BarCodeReturnValue != null && BarCodeReturnValue.NumberValue != "")
                                    {
                                        // A quantity embedded in the barcode overrides everything
                                        // above. A non-numeric value is ignored by the catch.
                                        qc.ShowText = Convert.ToDouble(BarCodeReturnValue.NumberValue).ToString();
                                    }
                                }
                                catch { }
                                break;
                            // Batch case: read-only for all goods, with the list and value filled
                            // only when IsBatchonType returns true.
                            case string _ when ctrl_DataType == StringPool.Get(12682):
                                qc.IsReadOnly = true;
                                // The batch field is read-only for all goods. The batch list and
                                // value are only filled when IsBatchonType returns true.
                                if (User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref qc) == true)
                                {
                                    // The list is built once, so the warehouse and position are
                                    // read only at that time. Later changes to them do not refresh
                                    // the batch list.
                                    if (qc.ComBoxDataTable == null)
                                    {
                                        //仓库ID
                                        string StockID = "";
                                        // Unlike the price case, the header warehouse is preferred
                                        // over the line warehouse here.
                                        if (Ctrl_Bill_Stock != null)
                                        {
                                            StockID = Ctrl_Bill_Stock.ReturnID;
                                        }
                                        else if (Ctrl_D_Stock != null)
                                        {
                                            StockID = Ctrl_D_Stock.ReturnID;
                                        }

                                        //仓库货位
                                        string Stock_Position = "";
                                        if (Ctrl_D_Stock_Position != null)
                                        {
                                            Stock_Position = Ctrl_D_Stock_Position.ReturnID;
                                        }

                                        if (Goods_Select_DataSet.Tables.Contains(m + StringPool.Get(13428)) == true)
                                        {
                                            qc.ComBoxDataTable = Goods_Select_DataSet.Tables[m + StringPool.Get(13428)].Copy();
                                        }
                                        else
                                        {
                                            // BatchNoFollow receives the goods ID, warehouse,
                                            // position and the current detail table D_DataTable,
                                            // followed by five empty strings.
                                            qc.ComBoxDataTable = User_ChangeClass.BatchNoFollow(this, BillName, SelectRow,
                                                 SelectRow[D_GoodsID_ColumnName].ToString(), StockID, Stock_Position, D_DataTable, "", "", "", "", "");
                                        }
                                        // No trailing blank item here. When the batch list is
                                        // empty, the single item is left unset.
                                        qc.ComBox_Items = new String[1];
                                        // Items come from a fixed pooled column, one per row and
                                        // with no trailing blank, so 3 batches give 3 items.
                                        if (qc.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            qc.ComBox_Items = new String[qc.ComBoxDataTable.Rows.Count];
                                        }
                                        for (int j = 0; j < qc.ComBoxDataTable.Rows.Count; j++)
                                        {
                                            qc.ComBox_Items[j] = qc.ComBoxDataTable.Rows[j][StringPool.Get(16170)].ToString();
                                        }
                                    }

                                    try
                                    {
                                        if (Select_BathNo != "")
                                        {
                                            // A caller-supplied batch is shown even if it is not
                                            // in the list. A match only sets the selected row and
                                            // index, not ReturnID.
                                            qc.ShowText = Select_BathNo;

                                            // Matching trims and ignores case against a fixed
                                            // pooled batch column. The loop does not stop, so the
                                            // last matching row is selected.
                                            for (int y = 0; y < qc.ComBoxDataTable.Rows.Count; y++)
                                            {
                                                if (Select_BathNo.Trim().ToUpper() == qc.ComBoxDataTable.Rows[y][StringPool.Get(16060)].ToString().Trim().ToUpper())
                                                {
                                                    qc.Ctrl_SelectDataRow = qc.ComBoxDataTable.Rows[y];
                                                    qc.ComBoxItem_Index = y;
                                                }
                                            }
                                        }
                                    }
                                    catch { }

                                    try
                                    {
                                        // An empty batch value from the barcode leaves the
                                        // caller's batch or the previous text as it was.
                                        if (BarCodeReturnValue != null && BarCodeReturnValue.BatchNoValue != "")
                                        {
                                            // A batch read from the barcode overrides the caller's
                                            // batch text. The selected row is not changed to match
                                            // it.
                                            qc.ShowText = BarCodeReturnValue.BatchNoValue;
                                        }
                                    }
                                    catch { }
                                }
                                break;
                            // Colour case: the list comes only from preloaded data, and the
                            // barcode value or a single-entry list decides the selection.
                            case string _ when ctrl_DataType == StringPool.Get(12720):
                                // Colour lists only come from preloaded data. Without one, the
                                // control keeps whatever list it already had.
                                if (qc.ComBoxDataTable == null && Goods_Select_DataSet.Tables.Contains(m + StringPool.Get(13428)) == true)
                                {
                                    // The list is copied from the preloaded table and gets the
                                    // usual trailing blank item.
                                    qc.ComBoxDataTable = Goods_Select_DataSet.Tables[m + StringPool.Get(13428)].Copy();
                                    qc.ComBox_Items = new String[1];
                                    if (qc.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        qc.ComBox_Items = new String[qc.ComBoxDataTable.Rows.Count + 1];
                                    }
                                    for (int j = 0; j < qc.ComBoxDataTable.Rows.Count; j++)
                                    {
                                        qc.ComBox_Items[j] = qc.ComBoxDataTable.Rows[j][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[1].ToString()].ToString();
                                    }
                                    qc.ComBox_Items[qc.ComBoxDataTable.Rows.Count] = "";
                                }

                                // With no list or an empty list nothing happens, even when the
                                // barcode carries a colour, so no warning is raised then.
                                if (qc.ComBoxDataTable != null && qc.ComBoxDataTable.Rows.Count > 0)
                                {
                                    // When a barcode is present, the one-row shortcut below is
                                    // skipped. When there is none, a list with exactly one colour
                                    // is selected automatically.
                                    if (BarCodeReturnValue != null)
                                    {
                                        // A colour from the barcode must equal an ID exactly;
                                        // there is no trimming or case folding, unlike warehouse
                                        // and unit matching.
                                        if (BarCodeReturnValue.ColorValue != "")
                                        {
                                            // Every row is checked, and the last exact match wins.
                                            for (int y = 0; y < qc.ComBoxDataTable.Rows.Count; y++)
                                            {
                                                if (BarCodeReturnValue.ColorValue == qc.ComBoxDataTable.Rows[y][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[0].ToString()].ToString())
                                                {
                                                    qc.ReturnID = qc.ComBoxDataTable.Rows[y][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[0].ToString()].ToString();
                                                    qc.ShowText = qc.ComBoxDataTable.Rows[y][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[1].ToString()].ToString();
                                                    qc.Ctrl_SelectDataRow = D_CtrlList[x].ComBoxDataTable.Rows[y];
                                                    qc.ComBoxItem_Index = y;
                                                }
                                            }
                                            // The barcode's colour is not in this goods item's
                                            // list. The warning goes through RunOnUiThread because
                                            // this method may run off the UI thread. Fast mode
                                            // returns the message and adds nothing. Normal mode
                                            // shows an error and carries on filling.
                                            if (qc.ShowText == "")
                                            {
                                                ((Activity)context).RunOnUiThread(Color_NotFound_UI);
                                                // Fast mode clears the barcode value and returns
                                                // straight away. The remaining controls, the image,
                                                // Fill_Ctrl_Last and the dataset disposal are
                                                // skipped for this call.
                                                if (Is_FastBarcode == true)
                                                {
                                                    BarCodeReturnValue = null;
                                                    return StringPool.Get(21742);
                                                }
                                                // Normal mode reports the same pooled message
                                                // through MessgeError and then goes on with the next
                                                // control, leaving the colour blank.
                                                FunctionSet.MessgeError(context, null, StringPool.Get(21742), "", "", true);
                                            }
                                        }
                                    }
                                    else if (qc.ComBoxDataTable.Rows.Count == 1)
                                    {
                                        // Exactly one colour and no barcode: that colour is
                                        // chosen. With two or more colours and no barcode, the
                                        // control keeps its earlier value.
                                        qc.ReturnID = qc.ComBoxDataTable.Rows[0][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[0].ToString()].ToString();
                                        qc.ShowText = qc.ComBoxDataTable.Rows[0][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[1].ToString()].ToString();
                                        qc.Ctrl_SelectDataRow = qc.ComBoxDataTable.Rows[0];
                                        qc.ComBoxItem_Index = 0;
                                    }
                                }
                                break;
                            // Size case: the same preloaded-only list and the same selection rules
                            // as colour.
                            case string _ when ctrl_DataType == StringPool.Get(12728):
                                // Without a preloaded table and with no earlier list, the size
                                // control stays listless and the selection step below is skipped.
                                if (qc.ComBoxDataTable == null && Goods_Select_DataSet.Tables.Contains(m + StringPool.Get(13428)) == true)
                                {
                                    qc.ComBoxDataTable = Goods_Select_DataSet.Tables[m + StringPool.Get(13428)].Copy();
                                    qc.ComBox_Items = new String[1];
                                    if (qc.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        qc.ComBox_Items = new String[qc.ComBoxDataTable.Rows.Count + 1];
                                    }
                                    for (int j = 0; j < qc.ComBoxDataTable.Rows.Count; j++)
                                    {
                                        qc.ComBox_Items[j] = qc.ComBoxDataTable.Rows[j][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[1].ToString()].ToString();
                                    }
                                    qc.ComBox_Items[qc.ComBoxDataTable.Rows.Count] = "";
                                }

                                if (qc.ComBoxDataTable != null && qc.ComBoxDataTable.Rows.Count > 0)
                                {
                                    if (BarCodeReturnValue != null)
                                    {
                                        // The size lookup follows the same exact-match rules as
                                        // colour.
                                        if (BarCodeReturnValue.SizeValue != "")
                                        {
                                            for (int y = 0; y < qc.ComBoxDataTable.Rows.Count; y++)
                                            {
                                                // Size IDs are compared exactly, without trimming or
                                                // case folding, so "m" does not match "M".
                                                if (BarCodeReturnValue.SizeValue == qc.ComBoxDataTable.Rows[y][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[0].ToString()].ToString())
                                                {
                                                    qc.ReturnID = qc.ComBoxDataTable.Rows[y][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[0].ToString()].ToString();
                                                    qc.ShowText = qc.ComBoxDataTable.Rows[y][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[1].ToString()].ToString();
                                                    qc.Ctrl_SelectDataRow = D_CtrlList[x].ComBoxDataTable.Rows[y];
                                                    qc.ComBoxItem_Index = y;
                                                }
                                            }
                                            // The barcode's size is missing from this goods item's
                                            // list: fast mode returns the message, normal mode
                                            // shows an error and continues.
                                            if (qc.ShowText == "")
                                            {
                                                ((Activity)context).RunOnUiThread(Size_NotFound_UI);
                                                // Fast mode returns the size message at once, so
                                                // controls later in D_CtrlList are not filled on
                                                // this call.
                                                if (Is_FastBarcode == true)
                                                {
                                                    BarCodeReturnValue = null;
                                                    return StringPool.Get(21758);
                                                }
                                                FunctionSet.MessgeError(context, null, StringPool.Get(21758), "", "", true);
                                            }
                                        }
                                    }
                                    else if (qc.ComBoxDataTable.Rows.Count == 1)
                                    {
                                        // A one-size list with no barcode selects its only row.
                                        qc.ReturnID = qc.ComBoxDataTable.Rows[0][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[0].ToString()].ToString();
                                        qc.ShowText = qc.ComBoxDataTable.Rows[0][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[1].ToString()].ToString();
                                        qc.Ctrl_SelectDataRow = qc.ComBoxDataTable.Rows[0];
                                        qc.ComBoxItem_Index = 0;
                                    }
                                }
                                break;
                            // Stock-figure case: no list is built, only ShowText is set.
                            case string _ when ctrl_DataType == StringPool.Get(8996):
                                if (Goods_Select_DataSet.Tables.Contains(m + StringPool.Get(13428)) == true)
                                {
                                    // Rows[0][0] is the first cell. An empty preloaded table
                                    // throws here and the catch leaves the previous text.
                                    try
                                    {
                                        // A preloaded stock figure is taken from the first cell of
                                        // that table. An empty table leaves the text unchanged.
                                        qc.ShowText = Goods_Select_DataSet.Tables[m + StringPool.Get(13428)].Rows[0][0].ToString();
                                    }
                                    catch { }
                                }
                                else
                                {
                                    // Stock is queried when barcode mode is off, or when the bill
                                    // is set to read stock anyway. Otherwise the previous text
                                    // stays.
                                    if (Check_Barcode.Checked == false || User_ChangeClass.IsReadStockNum(BillName, false) == true)
                                    {
                                        // Header warehouse first, then line warehouse. Batch and
                                        // position come from controls that may have been filled
                                        // earlier in this loop, so control order affects the
                                        // result.
                                        string s2 = "";
                                        if (Ctrl_Bill_Stock != null)
                                        {
                                            s2 = Ctrl_Bill_Stock.ReturnID;
                                        }
                                        else if (Ctrl_D_Stock != null)
                                        {
                                            s2 = Ctrl_D_Stock.ReturnID;
                                        }
                                        string s3 = "";
                                        if (Ctrl_D_BatchNo != null)
                                        {
                                            s3 = Ctrl_D_BatchNo.ShowText;
                                        }
                                        string s4 = "";
                                        if (Ctrl_D_Stock_Position != null)
                                        {
                                            s4 = Ctrl_D_Stock_Position.ReturnID;
                                        }

                                        // SelectStockNum receives the batch text s3, the warehouse
                                        // s2 and the position s4 in that order, then 1 and four
                                        // empty strings. Its returned text becomes the shown
                                        // stock.
                                        qc.ShowText = User_ChangeClass.SelectStockNum(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(),
                                                s3, s2, s4, 1, "", "", "", "");
                                    }
                                }
                                break;
                            // These two types are only made read-only. Any further change to qc
                            // comes from IsBatchonType through its ref parameter.
                            case string _ when ctrl_DataType == StringPool.Get(12430):
                            case string _ when ctrl_DataType == StringPool.Get(12442):
                                qc.IsReadOnly = true;
                                // The field is only made read-only; the batch check runs for its
                                // effect on qc through ref.
                                if (User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref qc) == true)
                                {
                                }
                                break;
                            // This type builds its list from the raw stored setting and selects
                            // row 0 only when the list is first built.
                            case string _ when ctrl_DataType == StringPool.Get(12690):
                                if (qc.CtrlType.ToUpper() == StringPool.Get(2946).ToUpper() ||
                                    qc.CtrlType.ToUpper() == StringPool.Get(2966).ToUpper() ||
                                    qc.CtrlType.ToUpper() == StringPool.Get(10748).ToUpper() ||
                                    qc.CtrlType.ToUpper() == StringPool.Get(10568).ToUpper() ||
                                    qc.CtrlType.ToUpper() == StringPool.Get(11202).ToUpper())
                                {
                                    if (qc.ComBoxDataTable == null)
                                    {
                                        if (Goods_Select_DataSet.Tables.Contains(m + StringPool.Get(13428)) == true)
                                        {
                                            qc.ComBoxDataTable = Goods_Select_DataSet.Tables[m + StringPool.Get(13428)].Copy();
                                        }
                                        else
                                        {
                                            // When no preloaded list exists, the stored setting is
                                            // run as SQL unchanged, without
                                            // Bill_Select_Before_Judge.
                                            qc.ComBoxDataTable = FunctionSet.ExecuteFill(this, qc.Ctrl_DataRow[StringPool.Get(3678)].ToString());
                                        }

                                        // Usual layout: one display item per row plus a trailing
                                        // blank.
                                        qc.ComBox_Items = new String[1];
                                        if (qc.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            qc.ComBox_Items = new String[qc.ComBoxDataTable.Rows.Count + 1];
                                        }
                                        for (int j = 0; j < qc.ComBoxDataTable.Rows.Count; j++)
                                        {
                                            qc.ComBox_Items[j] = qc.ComBoxDataTable.Rows[j][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[1].ToString()].ToString();
                                        }
                                        qc.ComBox_Items[qc.ComBoxDataTable.Rows.Count] = "";

                                        // Row 0 is taken only on the first build, so later calls
                                        // keep whatever the user selected.
                                        if (qc.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            qc.ReturnID = qc.ComBoxDataTable.Rows[0][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[0].ToString()].ToString();
                                            qc.ShowText = qc.ComBoxDataTable.Rows[0][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[1].ToString()].ToString();
                                            qc.Ctrl_SelectDataRow = qc.ComBoxDataTable.Rows[0];
                                            qc.ComBoxItem_Index = 0;
                                        }
                                    }
                                }
                                else
                                {
                                    // Text controls of this type are refreshed on every call from
                                    // the goods row or the default.
                                    if (SelectRow.Table.Columns.Contains(qc.Ctrl_DataRow[StringPool.Get(14510)].ToString()) == true)
                                    {
                                        qc.ShowText = SelectRow[qc.Ctrl_DataRow[StringPool.Get(14510)].ToString()].ToString();
                                    }
                                    else
                                    {
                                        qc.ShowText = qc.Ctrl_DataRow[StringPool.Get(14164)].ToString();
                                    }
                                }
                                break;
                            default:
                                try
                                {
                                    // Date controls take their default from a keyword: bill start
                                    // date, start date joined to the current time, or the current
                                    // time. Other keywords leave the text unchanged.
                                    if (qc.CtrlType == StringPool.Get(2322))
                                    {
                                        // An empty default skips the keyword switch, and the date
                                        // keeps its current text.
                                        if (qc.Ctrl_DataRow[StringPool.Get(14164)].ToString() != "")
                                        {
                                            // The default is upper-cased before it is compared
                                            // with the pooled keywords, so the configured keyword
                                            // must equal the keyword in upper case.
                                            switch (qc.Ctrl_DataRow[StringPool.Get(14164)].ToString().ToUpper())
                                            {
                                                case string t when t == StringPool.Get(16304):
                                                    qc.ShowText = CommonVariable.Bill_StartDate.ToString(StringPool.Get(1286));
                                                    break;
                                                case string t when t == StringPool.Get(16318):
                                                    // The formatted start date and the formatted current
                                                    // time are joined by the pooled separator into one
                                                    // text.
                                                    qc.ShowText = CommonVariable.Bill_StartDate.ToString(StringPool.Get(1286)) + StringPool.Get(1204) + DateTime.Now.ToString(StringPool.Get(9884));
                                                    break;
                                                case string t when t == StringPool.Get(16340):
                                                    qc.ShowText = DateTime.Now.ToString(StringPool.Get(9884));
                                                    break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A control that already shows a value and has the flag
                                        // set keeps its value untouched.
                                        if (qc.ShowText != "" && Convert.ToBoolean(qc.Ctrl_DataRow[StringPool.Get(16252)]) == true)
                                        {
                                        }
                                        else
                                        {
                                            // Only the first of the two list control types gets a
                                            // list built here, and only once.
                                            if (qc.CtrlType == StringPool.Get(2946) &&
                                                qc.ComBoxDataTable == null)
                                            {
                                                if (Goods_Select_DataSet.Tables.Contains(m + StringPool.Get(13428)) == true)
                                                {
                                                    qc.ComBoxDataTable = Goods_Select_DataSet.Tables[m + StringPool.Get(13428)].Copy();
                                                }
                                                else
                                                {
                                                    // The query is built by the judge call and run in
                                                    // one step, with this activity as context and the
                                                    // flag true.
                                                    qc.ComBoxDataTable = FunctionSet.ExecuteFill(this, User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref qc,
                                                        qc.Ctrl_DataRow[StringPool.Get(3678)].ToString(), true, SelectRow));
                                                }

                                                qc.ComBox_Items = new String[1];
                                                if (qc.ComBoxDataTable.Rows.Count > 0)
                                                {
                                                    qc.ComBox_Items = new String[qc.ComBoxDataTable.Rows.Count + 1];
                                                }
                                                for (int j = 0; j < qc.ComBoxDataTable.Rows.Count; j++)
                                                {
                                                    qc.ComBox_Items[j] = qc.ComBoxDataTable.Rows[j][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[1].ToString()].ToString();
                                                }
                                                qc.ComBox_Items[qc.ComBoxDataTable.Rows.Count] = "";
                                            }

                                            // The display text comes from the goods row when it
                                            // has that column. Otherwise the configured default is
                                            // matched by display text against the list to recover
                                            // its ID.
                                            if (SelectRow.Table.Columns.Contains(qc.Ctrl_DataRow[StringPool.Get(14510)].ToString()) == true)
                                            {
                                                // The goods-row column wins over the default even
                                                // when its value is empty.
                                                qc.ShowText = SelectRow[qc.Ctrl_DataRow[StringPool.Get(14510)].ToString()].ToString();
                                            }
                                            else
                                            {
                                                try
                                                {
                                                    qc.ShowText = qc.Ctrl_DataRow[StringPool.Get(14164)].ToString();
                                                }
                                                catch { }

                                                try
                                                {
                                                    if (qc.CtrlType == StringPool.Get(2946))
                                                    {
                                                        // ShowText is cleared before matching, so a default
                                                        // that is not in the list leaves the control empty
                                                        // rather than showing text with no ID.
                                                        string s = qc.ShowText;
                                                        qc.ReturnID = "";
                                                        qc.ShowText = "";
                                                        for (int y = 0; y < qc.ComBoxDataTable.Rows.Count; y++)
                                                        {
                                                            // Matching uses the display column ([1]) because the
                                                            // default holds display text, e.g. a default "Cash"
                                                            // finds the row whose display is "Cash" and takes
                                                            // its ID.
                                                            if (s.Trim().ToUpper() == qc.ComBoxDataTable.Rows[y][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[1].ToString()].ToString().Trim().ToUpper())
                                                            {
                                                                qc.ReturnID = qc.ComBoxDataTable.Rows[y][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[0].ToString()].ToString();
                                                                qc.ShowText = qc.ComBoxDataTable.Rows[y][qc.Ctrl_DataRow[StringPool.Get(3756)].ToString().Split(',')[1].ToString()].ToString();
                                                                qc.Ctrl_SelectDataRow = D_CtrlList[x].ComBoxDataTable.Rows[y];
                                                                qc.ComBoxItem_Index = y;
                                                            }
                                                        }
                                                    }
                                                }
                                                catch { }
                                            }
                                            // Both list control types reach this step, including
                                            // the one that never had a list built here.
                                            if (qc.CtrlType == StringPool.Get(2966) || qc.CtrlType == StringPool.Get(2946))
                                            {
                                                try
                                                {
                                                    // For list controls, the ID always comes from the
                                                    // goods row's column, even after a display-text
                                                    // match above.
                                                    qc.ReturnID = SelectRow[qc.Ctrl_DataRow[StringPool.Get(2346)].ToString()].ToString();
                                                }
                                                catch { }
                                            }
                                        }
                                    }
                                }
                                catch
                                {
                                    // Any failure in this control falls back to the default text,
                                    // unless the flag keeps the current value.
                                    if (Convert.ToBoolean(qc.Ctrl_DataRow[StringPool.Get(16252)]) == false)
                                    { qc.ShowText = qc.Ctrl_DataRow[StringPool.Get(14164)].ToString(); }
                                }
                                // The outer catch of this case may write the default text, but the
                                // loop still moves on to the next control.
                                break;
                        }
                    }
                }

                try
                {
                    // An existing goods line found by FindGoodsList_Old has the last word on
                    // price, rounded to 2 places, e.g. 9.999 becomes 10. This runs even when
                    // SelectRow is null.
                    if (Ctrl_D_Price != null)
                    {
                        // A null result leaves the price as filled above. A non-numeric stored
                        // price throws into the catch and also leaves it.
                        DataRow dataRow = this.FindGoodsList_Old();
                        if (dataRow != null)
                        {
                            // The stored price is rounded to 2 places with Math_Round and then
                            // formatted with DecmailToString, overriding every earlier price
                            // source.
                            Ctrl_D_Price.ShowText = FunctionSet.DecmailToString(FunctionSet.Math_Round(Convert.ToDouble(dataRow[this.D_Price_ColumnName]), 2).ToString());
                        }
                    }
                }
                catch { }

                //载入商品图片
                if (DCtrl_ShowImage != null)
                {
                    // The image is only loaded when enabled, outside fast barcode mode, and when
                    // the UI is to be shown. Fast scans therefore skip the image fetch.
                    if (this.IsDCtrl_ShowImage == true)
                    {
                        if (Is_FastBarcode == false)
                        {
                            if (IsShowUI == true && SelectRow != null)
                            {
                                // Detail_Image_Select receives the goods ID and the goods row, and
                                // Image_D_Ctrl_Bmp by ref.
                                DCtrl_ShowImage.Detail_Image_Select(context, BillName, SelectRow[D_GoodsID_ColumnName].ToString(),
                                       SelectRow, ref Image_D_Ctrl_Bmp);
                            }
                        }
                    }
                }

                //引用最后载入刷新表头
                if (DCtrl_ShowImage != null)
                {
                    // Runs after all detail controls are filled so it sees their final values. It
                    // may change M_CtrlList, D_CtrlList and SelectRow through ref.
                    DCtrl_ShowImage.Fill_Ctrl_Last(context, ref M_CtrlList, ref D_CtrlList, ref SelectRow);
                }
                // Cleared so the next manual pick does not reuse colour, size, price, quantity or
                // batch values from this barcode.
                BarCodeReturnValue = null;
                // Every preloaded table used above was copied first, so the controls keep their
                // lists after this disposal.
                Goods_Select_DataSet.Dispose();

                // Fill-only callers get the filled controls without adding a line or touching the
                // UI.
                if (Is_Fill_Only == true)
                {
                    // Fill-only callers return here, after the barcode value was cleared and the
                    // dataset disposed, but before AddGoodsList or any UI refresh.
                    return "";
                }

                if (Is_FastBarcode == true)
                {
                    // Fast barcode adds the line at once. A non-empty result is an error, shown on
                    // the UI thread and passed back to the caller.
                    string returnValue = AddGoodsList(context, false, true);
                    // A non-empty result from AddGoodsList triggers ShowErr_Fast_GoodsNumber on
                    // the UI thread. An empty result shows nothing.
                    if (returnValue != "")
                    {
                        ((Activity)context).RunOnUiThread(ShowErr_Fast_GoodsNumber);
                    }
                    // The AddGoodsList text is passed back unchanged, so an empty string means no
                    // error was reported.
                    return returnValue;
                }
                else
                {
                    if (IsShowUI == true)
                    {
                        // With IsShowUI false, values are filled but the screen is not refreshed,
                        // leaving that to the caller.
                        Fill_D_CtrlValue_UI(context);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any uncaught failure is reported with the bill name, and the method still
                // returns "", the same as success.
                FunctionSet.MessgeError(this, ex, "", StringPool.Get(16352), StringPool.Get(20080) + BillName, true);
            }
            // Reached after a normal refresh, after a refresh skipped because IsShowUI is false,
            // or after the outer catch. All three return empty.
            return "";
        }
    }
}
