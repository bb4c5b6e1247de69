/*
 * Fills every detail-row control on the bill entry screen from one detail DataRow, picking how
 * each control is filled by the column type recorded for it. List-style controls load their item
 * table on first use, then select the item whose ID matches the row's value, falling back to the
 * first item when no display text is set. Other controls receive the row value directly, with
 * numbers passed through FunctionSet.DecmailToString. Each CtrlMessage keeps its ReturnID,
 * ShowText, selected item row and index, and _FUnitRate comes from the chosen goods unit.
 * Afterwards an optional goods thumbnail is shown and the bill handler's after-fill hook runs.
 */
using System;
using System.Data;
using Mono.Data.Sqlite;

using Android.App;
using Android.Content;
using Android.Database;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views.InputMethods;
using Android.Provider;


using static FentaRix.Struct_Class;    //控件信息
using static FentaRix.Global_Variables;    //公共变量 FunctionSet
using XH_Bill;

namespace XH_Bill_SN
{
    /// <summary>
    /// 单据录入
    /// </summary>
    public partial class Bill_SN_Activity : Activity
    {

        #region 数据填充
        /// <summary>
        /// 用表身数据行刷新表身控件的显示内容
        /// </summary>
        /// <param name="e">表身数据行</param>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        void RefreshControlsFromRow(DataRow e)
        {
            // Errors that escape the per-control try blocks reach the catch at the end, which
            // reports them and returns. Controls after the failing one in D_CtrlList then keep
            // their old text, and the image and after-fill steps do not run.
            try
            {
                // Reset on every call so a unit rate from a previously shown row never carries
                // over. Only a goods list control with a readable URate_ColumnName value in its
                // selected unit row replaces it; if there is no such control, or the read fails,
                // the rate stays 1.0.
                _FUnitRate = 1.0;

                // The guard is on SelectRow, not on e. The goods ID used for the unit and
                // attribute lists and for the image is read from SelectRow, while every displayed
                // value comes from e. With SelectRow null, the method does nothing beyond the rate
                // reset.
                if (SelectRow != null)
                {
                    // Controls are filled in list order. A control whose branch fails inside its
                    // own try blocks still lets the loop continue to the next control.
                    for (int i = 0; i < D_CtrlList.Count; i++)
                    {
                        // The D_CtrlMessage local is passed by ref to the User_ChangeClass calls
                        // below, so those calls work on this variable.
                        CtrlMessage D_CtrlMessage = D_CtrlList[i];

                        // The trimmed column type is matched against fixed spellings, with upper-
                        // and mixed-case variants listed separately instead of normalising case.
                        // Any spelling not listed, including every *_Show type, falls to the
                        // default branch.
                        switch (((D_CtrlList[i].ColumnType)).ToString().Trim())
                        {
                            // Decimal and numeric columns share this branch. It runs the same
                            // steps as the varchar branch below: a lazy list load with the store
                            // filter, an ID match, a first-item fallback, and plain text for
                            // non-list controls.
                            case "Decimal":
                            case "DECIMAL":
                            case "numeric":
                            case "NUMERIC":
                                #region 金额设置
                                // CtrlType is upper-cased here, so these five list control kinds
                                // match in any case. Each of them shows text taken from the item
                                // table but keeps the item's ID in ReturnID.
                                if (D_CtrlMessage.CtrlType.ToUpper() == "COMBOX" || D_CtrlMessage.CtrlType.ToUpper() == "DROPLISTVIEW" || D_CtrlMessage.CtrlType.ToUpper() == "LISTVIEWDALOAD" || D_CtrlMessage.CtrlType.ToUpper() == "MULTICHECKLISTVIEW" || D_CtrlMessage.CtrlType.ToUpper() == "GETTABLESQLISTVIEW")
                                {
                                    //combox单独处理
                                    if (D_CtrlMessage.ComBoxDataTable == null)
                                    {
                                        // The item table is built only while ComBoxDataTable is
                                        // null, so it is loaded once per control and reused by
                                        // later refreshes. The stored ComBoxSql first passes
                                        // through Bill_Select_Before_Judge, which receives both
                                        // control lists and this control by ref, and the SQL it
                                        // returns is what ExecuteFill runs.
                                        string Detail_ComBoxSql = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref D_CtrlMessage, D_CtrlMessage.Ctrl_DataRow["ComBoxSql"].ToString(), false, SelectRow);  //2017-07-28 控件参数选择前更换
                                        D_CtrlMessage.ComBoxDataTable = FunctionSet.ExecuteFill(this, Detail_ComBoxSql, null, true, false);


                                        // When the store permission list is not empty, items are
                                        // narrowed to those whose display column value is in it.
                                        // For example, entries A and B build the string 'A','B',
                                        // giving the filter [X] IN ('A','B') ', where X is the
                                        // second field of ComBoxShowText.
                                        if (CommonVariable.Store_Jurisdiction.Count > 0)
                                        {
                                            string strWhere = "";
                                            for (int s_i = 0; s_i < CommonVariable.Store_Jurisdiction.Count; s_i++)
                                            {
                                                if (s_i == 0)
                                                {
                                                    strWhere = "'" + CommonVariable.Store_Jurisdiction[s_i] + "'";
                                                }
                                                else
                                                {
                                                    strWhere = strWhere + "," + "'" + CommonVariable.Store_Jurisdiction[s_i] + "'";
                                                }
                                            }

                                            // ComBoxShowText is split on commas: field 0 names the
                                            // item ID column and field 1 names the display column,
                                            // and this filter uses field 1. A ComBoxShowText with
                                            // no comma throws an index error here, which goes to
                                            // the outer catch.
                                            D_CtrlMessage.ComBoxDataTable.DefaultView.RowFilter = "[" + (D_CtrlMessage.Ctrl_DataRow["ComBoxShowText"].ToString().Split(new Char[] { ',' })[1]) + "] IN (" + strWhere + ") ";
                                            // ToTable copies only the rows visible through the
                                            // filter into a new table, which replaces the loaded
                                            // one. Matching, the fallback and ComBox_Items
                                            // therefore see only permitted items.
                                            D_CtrlMessage.ComBoxDataTable = D_CtrlMessage.ComBoxDataTable.DefaultView.ToTable();

                                        }


                                        // ComBox_Items holds one display string per item plus an
                                        // extra empty slot at the end. For example, 3 rows give an
                                        // array of 4 with index 3 set to "". An empty table keeps
                                        // the one-slot array, which holds only "".
                                        D_CtrlMessage.ComBox_Items = new string[1];
                                        if (D_CtrlMessage.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            D_CtrlMessage.ComBox_Items = new string[D_CtrlMessage.ComBoxDataTable.Rows.Count + 1];
                                        }
                                        // Item texts are copied in table row order, so
                                        // ComBox_Items[k] and ComBoxDataTable.Rows[k] describe the
                                        // same item. ComBoxItem_Index depends on that pairing.
                                        for (int cm_i = 0; cm_i < D_CtrlMessage.ComBoxDataTable.Rows.Count; cm_i++)
                                        {
                                            D_CtrlMessage.ComBox_Items[cm_i] = D_CtrlMessage.ComBoxDataTable.Rows[cm_i][(D_CtrlMessage.Ctrl_DataRow["ComBoxShowText"].ToString().Split(new Char[] { ',' })[1]).ToString()].ToString();
                                        }

                                        // Rows.Count is the index of the last slot in both the
                                        // sized array and the one-slot array, so this write stays
                                        // in range.
                                        D_CtrlMessage.ComBox_Items[D_CtrlMessage.ComBoxDataTable.Rows.Count] = "";
                                    }


                                    // Matching failures are swallowed so the fallback below still
                                    // runs. Examples are a BackColumnName or ColumnName that e
                                    // lacks, or a CtrlName that is not an EditText.
                                    try
                                    {
                                        string Detail_ComBox_ID = "";
                                        // The value in e's BackColumnName column is the item ID.
                                        // The visible text is read separately from ColumnName once
                                        // a match is found.
                                        Detail_ComBox_ID = e[D_CtrlMessage.Ctrl_DataRow["BackColumnName"].ToString()].ToString();

                                        for (int cm_i = 0; cm_i < D_CtrlMessage.ComBoxDataTable.Rows.Count; cm_i++)
                                        {
                                            // IDs are compared trimmed and upper-cased, so " ab"
                                            // matches "AB". The loop does not stop at the first
                                            // hit, so when several items share an ID the last one
                                            // ends up selected.
                                            if (Detail_ComBox_ID.Trim().ToUpper() == D_CtrlMessage.ComBoxDataTable.Rows[cm_i][(D_CtrlMessage.Ctrl_DataRow["ComBoxShowText"].ToString().Split(new Char[] { ',' })[0]).ToString()].ToString().Trim().ToUpper())
                                            {
                                                D_CtrlMessage.ReturnID = Detail_ComBox_ID;
                                                // On a match, ShowText comes from e, not from the
                                                // item row, so the control shows what the detail row
                                                // stored even if the item's own display text
                                                // differs.
                                                D_CtrlMessage.ShowText = e[D_CtrlMessage.Ctrl_DataRow["ColumnName"].ToString()].ToString();
                                                D_CtrlMessage.Ctrl_SelectDataRow = D_CtrlMessage.ComBoxDataTable.Rows[cm_i];
                                                D_CtrlMessage.ComBoxItem_Index = cm_i;
                                                // Text is only assigned when it differs, so the
                                                // EditText's text-change listeners do not fire when
                                                // the value is already on screen.
                                                if (((EditText)D_CtrlMessage.CtrlName).Text != D_CtrlMessage.ShowText)
                                                {
                                                    ((EditText)D_CtrlMessage.CtrlName).Text = D_CtrlMessage.ShowText;
                                                }

                                            }
                                        }
                                    }
                                    catch
                                    {

                                    }

                                    try
                                    {
                                        // The fallback reads ShowText as it stands after matching,
                                        // and this method does not clear it beforehand. Only an
                                        // empty ShowText, with at least one item loaded, selects
                                        // row 0. For example, a blank ID with no earlier text
                                        // picks the first item.
                                        if (D_CtrlMessage.ShowText == "" && D_CtrlMessage.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            //没有设置不可编辑时给第一项赋值
                                            D_CtrlMessage.ReturnID = D_CtrlMessage.ComBoxDataTable.Rows[0][(D_CtrlMessage.Ctrl_DataRow["ComBoxShowText"].ToString().Split(new Char[] { ',' })[0]).ToString()].ToString();
                                            // Unlike a match, the fallback takes the display text
                                            // from the item row's field-1 column rather than from
                                            // e.
                                            D_CtrlMessage.ShowText = D_CtrlMessage.ComBoxDataTable.Rows[0][(D_CtrlMessage.Ctrl_DataRow["ComBoxShowText"].ToString().Split(new Char[] { ',' })[1]).ToString()].ToString();
                                            D_CtrlMessage.Ctrl_SelectDataRow = D_CtrlMessage.ComBoxDataTable.Rows[0];
                                            D_CtrlMessage.ComBoxItem_Index = 0;
                                            if (((EditText)D_CtrlMessage.CtrlName).Text != D_CtrlMessage.ShowText)
                                            {
                                                ((EditText)D_CtrlMessage.CtrlName).Text = D_CtrlMessage.ShowText;
                                            }

                                        }
                                    }
                                    catch
                                    {

                                    }
                                }
                                else
                                {
                                    // Non-list controls show e's BackColumnName value unformatted.
                                    D_CtrlMessage.ShowText = e[D_CtrlMessage.Ctrl_DataRow["BackColumnName"].ToString()].ToString();
                                    if (((EditText)D_CtrlMessage.CtrlName).Text != D_CtrlMessage.ShowText)
                                    {
                                        ((EditText)D_CtrlMessage.CtrlName).Text = D_CtrlMessage.ShowText;
                                    }
                                }
                                #endregion
                                break;
                            // Character columns repeat the decimal branch step for step, including
                            // the store permission filter on the display column.
                            case "varchar":
                            case "VARCHAR":
                            case "NVARCHAR":
                            case "nvarchar":
                                #region 字符设置
                                if (D_CtrlMessage.CtrlType.ToUpper() == "COMBOX" || D_CtrlMessage.CtrlType.ToUpper() == "DROPLISTVIEW" || D_CtrlMessage.CtrlType.ToUpper() == "LISTVIEWDALOAD" || D_CtrlMessage.CtrlType.ToUpper() == "MULTICHECKLISTVIEW" || D_CtrlMessage.CtrlType.ToUpper() == "GETTABLESQLISTVIEW")
                                {
                                    //combox单独处理
                                    if (D_CtrlMessage.ComBoxDataTable == null)
                                    {
                                        string Detail_ComBoxSql = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref D_CtrlMessage, D_CtrlMessage.Ctrl_DataRow["ComBoxSql"].ToString(), false, SelectRow);  //2017-07-28 控件参数选择前更换
                                        D_CtrlMessage.ComBoxDataTable = FunctionSet.ExecuteFill(this, Detail_ComBoxSql, null, true, false);


                                        if (CommonVariable.Store_Jurisdiction.Count > 0)
                                        {
                                            string strWhere = "";
                                            for (int s_i = 0; s_i < CommonVariable.Store_Jurisdiction.Count; s_i++)
                                            {
                                                if (s_i == 0)
                                                {
                                                    strWhere = "'" + CommonVariable.Store_Jurisdiction[s_i] + "'";
                                                }
                                                else
                                                {
                                                    strWhere = strWhere + "," + "'" + CommonVariable.Store_Jurisdiction[s_i] + "'";
                                                }
                                            }

                                            // Same filter as in the decimal branch: the store list
                                            // is matched against ComBoxShowText field 1, and the
                                            // filtered copy replaces the loaded table.
                                            D_CtrlMessage.ComBoxDataTable.DefaultView.RowFilter = "[" + (D_CtrlMessage.Ctrl_DataRow["ComBoxShowText"].ToString().Split(new Char[] { ',' })[1]) + "] IN (" + strWhere + ") ";
                                            D_CtrlMessage.ComBoxDataTable = D_CtrlMessage.ComBoxDataTable.DefaultView.ToTable();

                                        }


                                        D_CtrlMessage.ComBox_Items = new string[1];
                                        if (D_CtrlMessage.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            D_CtrlMessage.ComBox_Items = new string[D_CtrlMessage.ComBoxDataTable.Rows.Count + 1];
                                        }
                                        for (int cm_i = 0; cm_i < D_CtrlMessage.ComBoxDataTable.Rows.Count; cm_i++)
                                        {
                                            D_CtrlMessage.ComBox_Items[cm_i] = D_CtrlMessage.ComBoxDataTable.Rows[cm_i][(D_CtrlMessage.Ctrl_DataRow["ComBoxShowText"].ToString().Split(new Char[] { ',' })[1]).ToString()].ToString();
                                        }

                                        D_CtrlMessage.ComBox_Items[D_CtrlMessage.ComBoxDataTable.Rows.Count] = "";
                                    }


                                    try
                                    {
                                        string Detail_ComBox_ID = "";
                                        // A missing BackColumnName column in e throws here. The
                                        // catch then skips matching, and only the fallback below
                                        // can set the control.
                                        Detail_ComBox_ID = e[D_CtrlMessage.Ctrl_DataRow["BackColumnName"].ToString()].ToString();

                                        for (int cm_i = 0; cm_i < D_CtrlMessage.ComBoxDataTable.Rows.Count; cm_i++)
                                        {
                                            if (Detail_ComBox_ID.Trim().ToUpper() == D_CtrlMessage.ComBoxDataTable.Rows[cm_i][(D_CtrlMessage.Ctrl_DataRow["ComBoxShowText"].ToString().Split(new Char[] { ',' })[0]).ToString()].ToString().Trim().ToUpper())
                                            {
                                                D_CtrlMessage.ReturnID = Detail_ComBox_ID;
                                                D_CtrlMessage.ShowText = e[D_CtrlMessage.Ctrl_DataRow["ColumnName"].ToString()].ToString();
                                                D_CtrlMessage.Ctrl_SelectDataRow = D_CtrlMessage.ComBoxDataTable.Rows[cm_i];
                                                D_CtrlMessage.ComBoxItem_Index = cm_i;
                                                if (((EditText)D_CtrlMessage.CtrlName).Text != D_CtrlMessage.ShowText)
                                                {
                                                    ((EditText)D_CtrlMessage.CtrlName).Text = D_CtrlMessage.ShowText;
                                                }

                                            }
                                        }
                                    }
                                    catch
                                    {

                                    }

                                    try
                                    {
                                        // A failure while reading row 0 of the fallback is
                                        // swallowed, so this control can be left with its previous
                                        // text and ReturnID.
                                        if (D_CtrlMessage.ShowText == "" && D_CtrlMessage.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            //没有设置不可编辑时给第一项赋值
                                            D_CtrlMessage.ReturnID = D_CtrlMessage.ComBoxDataTable.Rows[0][(D_CtrlMessage.Ctrl_DataRow["ComBoxShowText"].ToString().Split(new Char[] { ',' })[0]).ToString()].ToString();
                                            D_CtrlMessage.ShowText = D_CtrlMessage.ComBoxDataTable.Rows[0][(D_CtrlMessage.Ctrl_DataRow["ComBoxShowText"].ToString().Split(new Char[] { ',' })[1]).ToString()].ToString();
                                            D_CtrlMessage.Ctrl_SelectDataRow = D_CtrlMessage.ComBoxDataTable.Rows[0];
                                            D_CtrlMessage.ComBoxItem_Index = 0;
                                            if (((EditText)D_CtrlMessage.CtrlName).Text != D_CtrlMessage.ShowText)
                                            {
                                                ((EditText)D_CtrlMessage.CtrlName).Text = D_CtrlMessage.ShowText;
                                            }

                                        }
                                    }
                                    catch
                                    {

                                    }
                                }
                                else
                                {
                                    D_CtrlMessage.ShowText = e[D_CtrlMessage.Ctrl_DataRow["BackColumnName"].ToString()].ToString();
                                    if (((EditText)D_CtrlMessage.CtrlName).Text != D_CtrlMessage.ShowText)
                                    {
                                        ((EditText)D_CtrlMessage.CtrlName).Text = D_CtrlMessage.ShowText;
                                    }
                                }
                                #endregion
                                break;
                            // Integer columns load their list straight from the adjusted ComBoxSql
                            // and apply no store permission filter.
                            case "Int":
                            case "int":
                                #region 整数
                                if (D_CtrlMessage.CtrlType.ToUpper() == "COMBOX" || D_CtrlMessage.CtrlType.ToUpper() == "DROPLISTVIEW" || D_CtrlMessage.CtrlType.ToUpper() == "LISTVIEWDALOAD" || D_CtrlMessage.CtrlType.ToUpper() == "MULTICHECKLISTVIEW" || D_CtrlMessage.CtrlType.ToUpper() == "GETTABLESQLISTVIEW")
                                {
                                    if (D_CtrlMessage.ComBoxDataTable == null)
                                    {
                                        // Bill_Select_Before_Judge is evaluated first, so its
                                        // changes to the control lists happen before ExecuteFill
                                        // runs the returned SQL.
                                        D_CtrlMessage.ComBoxDataTable = FunctionSet.ExecuteFill(this, User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref D_CtrlMessage, D_CtrlMessage.Ctrl_DataRow["ComBoxSql"].ToString(), false, SelectRow), null, true, false);    //2017-07-28 控件参数选择前更换
                                        D_CtrlMessage.ComBox_Items = new string[1];
                                        if (D_CtrlMessage.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            D_CtrlMessage.ComBox_Items = new string[D_CtrlMessage.ComBoxDataTable.Rows.Count + 1];
                                        }
                                        for (int cm_i = 0; cm_i < D_CtrlMessage.ComBoxDataTable.Rows.Count; cm_i++)
                                        {
                                            D_CtrlMessage.ComBox_Items[cm_i] = D_CtrlMessage.ComBoxDataTable.Rows[cm_i][(D_CtrlMessage.Ctrl_DataRow["ComBoxShowText"].ToString().Split(new Char[] { ',' })[1]).ToString()].ToString();
                                        }

                                        // The trailing empty slot is set the same way as in the
                                        // other branches, after the item texts.
                                        D_CtrlMessage.ComBox_Items[D_CtrlMessage.ComBoxDataTable.Rows.Count] = "";
                                    }
                                    // Matching and the first-row fallback run on every refresh,
                                    // against the list loaded once above.
                                    try
                                    {
                                        string Detail_ComBox_ID = "";
                                        Detail_ComBox_ID = e[D_CtrlMessage.Ctrl_DataRow["BackColumnName"].ToString()].ToString();

                                        for (int cm_i = 0; cm_i < D_CtrlMessage.ComBoxDataTable.Rows.Count; cm_i++)
                                        {
                                            if (Detail_ComBox_ID.Trim().ToUpper() == D_CtrlMessage.ComBoxDataTable.Rows[cm_i][(D_CtrlMessage.Ctrl_DataRow["ComBoxShowText"].ToString().Split(new Char[] { ',' })[0]).ToString()].ToString().Trim().ToUpper())
                                            {
                                                D_CtrlMessage.ReturnID = Detail_ComBox_ID;
                                                D_CtrlMessage.ShowText = e[D_CtrlMessage.Ctrl_DataRow["ColumnName"].ToString()].ToString();
                                                D_CtrlMessage.Ctrl_SelectDataRow = D_CtrlMessage.ComBoxDataTable.Rows[cm_i];
                                                D_CtrlMessage.ComBoxItem_Index = cm_i;
                                                if (((EditText)D_CtrlMessage.CtrlName).Text != D_CtrlMessage.ShowText)
                                                {
                                                    ((EditText)D_CtrlMessage.CtrlName).Text = D_CtrlMessage.ShowText;
                                                }

                                            }
                                        }
                                    }
                                    catch
                                    {

                                    }
                                    // In this branch the fallback has no try of its own. A failure
                                    // while reading row 0, such as a missing ID or display column,
                                    // goes to the outer catch and stops the refresh of every
                                    // remaining control.
                                    if (D_CtrlMessage.ShowText == "" && D_CtrlMessage.ComBoxDataTable.Rows.Count > 0)
                                    {

                                        //没有设置不可编辑时给第一项赋值
                                        D_CtrlMessage.ReturnID = D_CtrlMessage.ComBoxDataTable.Rows[0][(D_CtrlMessage.Ctrl_DataRow["ComBoxShowText"].ToString().Split(new Char[] { ',' })[0]).ToString()].ToString();
                                        D_CtrlMessage.ShowText = D_CtrlMessage.ComBoxDataTable.Rows[0][(D_CtrlMessage.Ctrl_DataRow["ComBoxShowText"].ToString().Split(new Char[] { ',' })[1]).ToString()].ToString();
                                        D_CtrlMessage.Ctrl_SelectDataRow = D_CtrlMessage.ComBoxDataTable.Rows[0];
                                        D_CtrlMessage.ComBoxItem_Index = 0;
                                        if (((EditText)D_CtrlMessage.CtrlName).Text != D_CtrlMessage.ShowText)
                                        {
                                            ((EditText)D_CtrlMessage.CtrlName).Text = D_CtrlMessage.ShowText;
                                        }

                                    }
                                    if (Convert.ToBoolean(D_CtrlMessage.Ctrl_DataRow["Editable"]) == true)
                                    {
                                    }

                                }
                                else
                                {
                                    // Non-list integer controls show the stored value as text,
                                    // without DecmailToString.
                                    D_CtrlMessage.ShowText = e[D_CtrlMessage.Ctrl_DataRow["BackColumnName"].ToString()].ToString();
                                    if (((EditText)D_CtrlMessage.CtrlName).Text != D_CtrlMessage.ShowText)
                                    {
                                        ((EditText)D_CtrlMessage.CtrlName).Text = D_CtrlMessage.ShowText;
                                    }
                                }
                                #endregion
                                break;
                            // Goods columns take their item list from GoodsUnitList for
                            // SelectRow's goods ID, and the item selected for them also sets
                            // _FUnitRate.
                            case "Goods":
                            case "GOODS":
                                #region 物料
                                if (D_CtrlMessage.CtrlType.ToUpper() == "COMBOX" || D_CtrlMessage.CtrlType.ToUpper() == "DROPLISTVIEW" || D_CtrlMessage.CtrlType.ToUpper() == "LISTVIEWDALOAD" || D_CtrlMessage.CtrlType.ToUpper() == "MULTICHECKLISTVIEW" || D_CtrlMessage.CtrlType.ToUpper() == "GETTABLESQLISTVIEW")
                                {
                                    if (D_CtrlMessage.ComBoxDataTable == null)
                                    {
                                        // The list is loaded only while ComBoxDataTable is null. A
                                        // control that already holds a unit table keeps it on
                                        // later refreshes, whatever goods ID SelectRow carries at
                                        // that time.
                                        D_CtrlMessage.ComBoxDataTable = User_ChangeClass.GoodsUnitList(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString());
                                        D_CtrlMessage.ComBox_Items = new string[1];
                                        if (D_CtrlMessage.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            D_CtrlMessage.ComBox_Items = new string[D_CtrlMessage.ComBoxDataTable.Rows.Count + 1];
                                        }
                                        for (int cm_i = 0; cm_i < D_CtrlMessage.ComBoxDataTable.Rows.Count; cm_i++)
                                        {
                                            D_CtrlMessage.ComBox_Items[cm_i] = D_CtrlMessage.ComBoxDataTable.Rows[cm_i][(D_CtrlMessage.Ctrl_DataRow["ComBoxShowText"].ToString().Split(new Char[] { ',' })[1]).ToString()].ToString();
                                        }

                                        D_CtrlMessage.ComBox_Items[D_CtrlMessage.ComBoxDataTable.Rows.Count] = "";
                                    }




                                    try
                                    {
                                        string Detail_ComBox_ID = "";
                                        // The ID read from e is matched against the unit table's
                                        // field-0 column. A match also records the unit row that
                                        // the rate step below reads.
                                        Detail_ComBox_ID = e[D_CtrlMessage.Ctrl_DataRow["BackColumnName"].ToString()].ToString();

                                        for (int cm_i = 0; cm_i < D_CtrlMessage.ComBoxDataTable.Rows.Count; cm_i++)
                                        {
                                            if (Detail_ComBox_ID.Trim().ToUpper() == D_CtrlMessage.ComBoxDataTable.Rows[cm_i][(D_CtrlMessage.Ctrl_DataRow["ComBoxShowText"].ToString().Split(new Char[] { ',' })[0]).ToString()].ToString().Trim().ToUpper())
                                            {
                                                D_CtrlMessage.ReturnID = Detail_ComBox_ID;
                                                D_CtrlMessage.ShowText = e[D_CtrlMessage.Ctrl_DataRow["ColumnName"].ToString()].ToString();
                                                D_CtrlMessage.Ctrl_SelectDataRow = D_CtrlMessage.ComBoxDataTable.Rows[cm_i];
                                                D_CtrlMessage.ComBoxItem_Index = cm_i;
                                                if (((EditText)D_CtrlMessage.CtrlName).Text != D_CtrlMessage.ShowText)
                                                {
                                                    ((EditText)D_CtrlMessage.CtrlName).Text = D_CtrlMessage.ShowText;
                                                }

                                            }
                                        }
                                    }
                                    catch
                                    {

                                    }

                                    try
                                    {
                                        // An empty ShowText after matching selects the first unit,
                                        // so a unit row is normally chosen whenever the goods has
                                        // any units.
                                        if (D_CtrlMessage.ShowText == "" && D_CtrlMessage.ComBoxDataTable.Rows.Count > 0)
                                        {

                                            //没有设置不可编辑时给第一项赋值
                                            D_CtrlMessage.ReturnID = D_CtrlMessage.ComBoxDataTable.Rows[0][(D_CtrlMessage.Ctrl_DataRow["ComBoxShowText"].ToString().Split(new Char[] { ',' })[0]).ToString()].ToString();
                                            D_CtrlMessage.ShowText = D_CtrlMessage.ComBoxDataTable.Rows[0][(D_CtrlMessage.Ctrl_DataRow["ComBoxShowText"].ToString().Split(new Char[] { ',' })[1]).ToString()].ToString();
                                            D_CtrlMessage.Ctrl_SelectDataRow = D_CtrlMessage.ComBoxDataTable.Rows[0];
                                            D_CtrlMessage.ComBoxItem_Index = 0;
                                            if (((EditText)D_CtrlMessage.CtrlName).Text != D_CtrlMessage.ShowText)
                                            {
                                                ((EditText)D_CtrlMessage.CtrlName).Text = D_CtrlMessage.ShowText;
                                            }
                                        }
                                    }
                                    catch
                                    {

                                    }

                                    try
                                    {
                                        // The rate is read from Ctrl_SelectDataRow: the unit row
                                        // matched or picked above, or one left from an earlier
                                        // refresh if neither step chose one. A stored 12, for
                                        // example, gives 12.0. A null row, a missing column or a
                                        // non-numeric value is swallowed, and the rate stays 1.0.
                                        _FUnitRate = Convert.ToDouble(D_CtrlMessage.Ctrl_SelectDataRow[URate_ColumnName]);   //赋值单位率
                                    }
                                    catch
                                    {

                                    }
                                }
                                else
                                {
                                    // Non-list goods controls show the stored value and leave
                                    // _FUnitRate at 1.0.
                                    D_CtrlMessage.ShowText = e[D_CtrlMessage.Ctrl_DataRow["BackColumnName"].ToString()].ToString();
                                    if (((EditText)D_CtrlMessage.CtrlName).Text != D_CtrlMessage.ShowText)
                                    {
                                        ((EditText)D_CtrlMessage.CtrlName).Text = D_CtrlMessage.ShowText;
                                    }
                                }
                                #endregion
                                break;
                            // These attribute column types share one branch in either spelling.
                            // Their list comes from GoodssAuxiliaryList for SelectRow's goods ID.
                            case "GoodsBatch":   //批次属性
                            case "GoodsPH":     //批号属性
                            case "GoodsKW":      //库位属性
                            case "GoodsPW":      //货位属性

                            case "GOODSBATCH":   //批次属性
                            case "GOODSPH":     //批号属性
                            case "GOODSKW":      //库位属性
                            case "GOODSPW":      //货位属性

                            case "GoodsBarcode":   //物料条码属性

                            case "GOODSBARCODE":   //物料条码属性

                            case "GoodsColor":    //物料颜色
                            case "GoodsSize":     //物料尺码

                            case "GOODSCOLOR":    //物料颜色
                            case "GOODSSIZE":     //物料尺码

                            case "Goods1":    //物料属性1
                            case "GOODS1":     //物料属性1
                            case "Goods2":    //物料属性2
                            case "GOODS2":    //物料属性2
                            case "Goods3":    //物料属性3
                            case "GOODS3":    //物料属性3
                            case "Goods4":    //物料属性4
                            case "GOODS4":    //物料属性4
                            case "Goods5":    //物料属性5
                            case "GOODS5":    //物料属性5
                            case "Goods6":    //物料属性6
                            case "GOODS6":    //物料属性6
                            case "GoodsOther":   //物料其他属性
                            case "GOODSOTHER":   //物料其他属性

                                #region 属性
                                // IsBatchonType is checked before any list load, so attribute
                                // tables are never built for goods it rejects.
                                if (D_CtrlMessage.CtrlType.ToUpper() == "COMBOX" || D_CtrlMessage.CtrlType.ToUpper() == "DROPLISTVIEW" || D_CtrlMessage.CtrlType.ToUpper() == "LISTVIEWDALOAD" || D_CtrlMessage.CtrlType.ToUpper() == "MULTICHECKLISTVIEW" || D_CtrlMessage.CtrlType.ToUpper() == "GETTABLESQLISTVIEW")
                                {
                                    //是否启用批次管理物料
                                    if (User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref D_CtrlMessage) == false)
                                    {
                                        // When IsBatchonType returns false, this control is
                                        // skipped entirely: no list load, no matching and no text
                                        // change, so it keeps whatever it showed before.
                                        continue;
                                    }

                                    if (D_CtrlMessage.ComBoxDataTable == null)
                                    {
                                        // This list is also loaded once while ComBoxDataTable is
                                        // null, and later refreshes reuse it for whatever goods
                                        // SelectRow then holds.
                                        D_CtrlMessage.ComBoxDataTable = User_ChangeClass.GoodssAuxiliaryList(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString());
                                        D_CtrlMessage.ComBox_Items = new string[1];
                                        if (D_CtrlMessage.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            D_CtrlMessage.ComBox_Items = new string[D_CtrlMessage.ComBoxDataTable.Rows.Count + 1];
                                        }
                                        for (int cm_i = 0; cm_i < D_CtrlMessage.ComBoxDataTable.Rows.Count; cm_i++)
                                        {
                                            D_CtrlMessage.ComBox_Items[cm_i] = D_CtrlMessage.ComBoxDataTable.Rows[cm_i][(D_CtrlMessage.Ctrl_DataRow["ComBoxShowText"].ToString().Split(new Char[] { ',' })[1]).ToString()].ToString();
                                        }

                                        D_CtrlMessage.ComBox_Items[D_CtrlMessage.ComBoxDataTable.Rows.Count] = "";
                                    }
                                    try
                                    {
                                        string Detail_ComBox_ID = "";
                                        Detail_ComBox_ID = e[D_CtrlMessage.Ctrl_DataRow["BackColumnName"].ToString()].ToString();

                                        for (int cm_i = 0; cm_i < D_CtrlMessage.ComBoxDataTable.Rows.Count; cm_i++)
                                        {
                                            if (Detail_ComBox_ID.Trim().ToUpper() == D_CtrlMessage.ComBoxDataTable.Rows[cm_i][(D_CtrlMessage.Ctrl_DataRow["ComBoxShowText"].ToString().Split(new Char[] { ',' })[0]).ToString()].ToString().Trim().ToUpper())
                                            {
                                                D_CtrlMessage.ReturnID = Detail_ComBox_ID;
                                                D_CtrlMessage.ShowText = e[D_CtrlMessage.Ctrl_DataRow["ColumnName"].ToString()].ToString();
                                                D_CtrlMessage.Ctrl_SelectDataRow = D_CtrlMessage.ComBoxDataTable.Rows[cm_i];
                                                D_CtrlMessage.ComBoxItem_Index = cm_i;
                                                if (((EditText)D_CtrlMessage.CtrlName).Text != D_CtrlMessage.ShowText)
                                                {
                                                    ((EditText)D_CtrlMessage.CtrlName).Text = D_CtrlMessage.ShowText;
                                                }

                                            }
                                        }
                                    }
                                    catch
                                    {

                                    }

                                    try
                                    {
                                        // This fallback uses the same first-row rule, and its
                                        // failures are swallowed by the empty catch that follows.
                                        if (D_CtrlMessage.ShowText == "" && D_CtrlMessage.ComBoxDataTable.Rows.Count > 0)
                                        {

                                            //没有设置不可编辑时给第一项赋值
                                            D_CtrlMessage.ReturnID = D_CtrlMessage.ComBoxDataTable.Rows[0][(D_CtrlMessage.Ctrl_DataRow["ComBoxShowText"].ToString().Split(new Char[] { ',' })[0]).ToString()].ToString();
                                            D_CtrlMessage.ShowText = D_CtrlMessage.ComBoxDataTable.Rows[0][(D_CtrlMessage.Ctrl_DataRow["ComBoxShowText"].ToString().Split(new Char[] { ',' })[1]).ToString()].ToString();
                                            D_CtrlMessage.Ctrl_SelectDataRow = D_CtrlMessage.ComBoxDataTable.Rows[0];
                                            D_CtrlMessage.ComBoxItem_Index = 0;
                                            if (((EditText)D_CtrlMessage.CtrlName).Text != D_CtrlMessage.ShowText)
                                            {
                                                ((EditText)D_CtrlMessage.CtrlName).Text = D_CtrlMessage.ShowText;
                                            }

                                        }
                                    }
                                    catch { }
                                }
                                else
                                {
                                    // Non-list attribute controls show the stored value without
                                    // consulting IsBatchonType's result.
                                    D_CtrlMessage.ShowText = e[D_CtrlMessage.Ctrl_DataRow["BackColumnName"].ToString()].ToString();
                                    if (((EditText)D_CtrlMessage.CtrlName).Text != D_CtrlMessage.ShowText)
                                    {
                                        ((EditText)D_CtrlMessage.CtrlName).Text = D_CtrlMessage.ShowText;
                                    }
                                }

                                #endregion
                                break;
                            // DateTime columns pass the trimmed stored value through
                            // DecmailToString, the same helper used for Float columns.
                            case "DateTime":
                            case "Datetime":
                            case "DATETIME":
                                #region 日期
                                try
                                {
                                    D_CtrlMessage.ShowText = e[D_CtrlMessage.Ctrl_DataRow["BackColumnName"].ToString()].ToString();
                                    D_CtrlMessage.ShowText = FunctionSet.DecmailToString(D_CtrlMessage.ShowText.Trim());
                                    if (((EditText)D_CtrlMessage.CtrlName).Text != D_CtrlMessage.ShowText)
                                    {
                                        ((EditText)D_CtrlMessage.CtrlName).Text = D_CtrlMessage.ShowText;
                                    }
                                }
                                catch
                                {
                                    // On a read or conversion failure, the control shows the
                                    // configured ColumnName string itself, not a value from the
                                    // row.
                                    D_CtrlMessage.ShowText = D_CtrlMessage.Ctrl_DataRow["ColumnName"].ToString();
                                    if (((EditText)D_CtrlMessage.CtrlName).Text != D_CtrlMessage.ShowText)
                                    {
                                        ((EditText)D_CtrlMessage.CtrlName).Text = D_CtrlMessage.ShowText;
                                    }
                                }
                                #endregion
                                break;
                            // Float values have no try of their own, so a missing column or a
                            // CtrlName that is not an EditText goes to the outer catch and ends
                            // the refresh.
                            case "Float":
                            case "FLOAT":
                                #region 数值
                                D_CtrlMessage.ShowText = e[D_CtrlMessage.Ctrl_DataRow["BackColumnName"].ToString()].ToString();
                                D_CtrlMessage.ShowText = FunctionSet.DecmailToString(D_CtrlMessage.ShowText.Trim());
                                if (((EditText)D_CtrlMessage.CtrlName).Text != D_CtrlMessage.ShowText)
                                {
                                    ((EditText)D_CtrlMessage.CtrlName).Text = D_CtrlMessage.ShowText;
                                }
                                #endregion
                                break;
                            // Date columns show the stored value exactly as ToString gives it. On
                            // failure, such as a missing column, the control is cleared to "".
                            case "DATE":
                            case "Date":
                                #region 文本
                                try
                                {
                                    D_CtrlMessage.ShowText = e[D_CtrlMessage.Ctrl_DataRow["BackColumnName"].ToString()].ToString();
                                    if (((EditText)D_CtrlMessage.CtrlName).Text != D_CtrlMessage.ShowText)
                                    {
                                        ((EditText)D_CtrlMessage.CtrlName).Text = D_CtrlMessage.ShowText;
                                    }
                                }
                                catch
                                {
                                    D_CtrlMessage.ShowText = "";
                                    if (((EditText)D_CtrlMessage.CtrlName).Text != D_CtrlMessage.ShowText)
                                    {
                                        ((EditText)D_CtrlMessage.CtrlName).Text = D_CtrlMessage.ShowText;
                                    }
                                }
                                #endregion
                                break;
                            case "Goods_Show":
                            case "GoodsBatch_Show":  //批次属性
                            case "GoodsPH_Show":     //批号属性
                            case "GoodsKW_Show":      //库位属性
                            case "GoodsPW_Show":      //货位属性

                            case "GoodsBarcode_Show":   //物料条码属性

                            case "GoodsColor_Show":    //物料颜色
                            case "GoodsSize_Show":     //物料尺码

                            case "Goods1_Show":    //物料属性1
                            case "Goods2_Show":    //物料属性2
                            case "Goods3_Show":    //物料属性3
                            case "Goods4_Show":    //物料属性4
                            case "Goods5_Show":    //物料属性5
                            case "Goods6_Show":    //物料属性6
                            case "GoodsOther_Show":   //物料其他属性

                            case "GOODS_SHOW":
                            case "GOODSBATCH_SHOW":  //批次属性
                            case "GOODSPH_SHOW":     //批号属性
                            case "GOODSKW_SHOW":      //库位属性
                            case "GOODSPW_SHOW":      //货位属性

                            case "GOODSBARCODE_SHOW":   //物料条码属性

                            case "GOODSCOLOR_SHOW":    //物料颜色
                            case "GOODSSIZE_SHOW":     //物料尺码

                            case "GOODS1_SHOW":    //物料属性1
                            case "GOODS2_SHOW":    //物料属性2
                            case "GOODS3_SHOW":    //物料属性3
                            case "GOODS4_SHOW":    //物料属性4
                            case "GOODS5_SHOW":    //物料属性5
                            case "GOODS6_SHOW":    //物料属性6
                            case "GOODSOTHER_SHOW":   //物料其他属性
                            // The *_Show types share this branch with every unlisted column type.
                            // They are display-only: no item list is loaded or matched here.
                            default:

                                #region 属性显示
                                try
                                {
                                    // IsBatchonType is called only for its effect on the control
                                    // passed by ref; its result is ignored, so the control is
                                    // filled either way. If SelectRow lacks the goods ID column,
                                    // the control goes to the catch.
                                    User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref D_CtrlMessage);  //是否启用批次管理物料
                                    // Date_Show values are read from e's ColumnName, parsed with
                                    // Convert.ToDateTime and shown in the yyyy-MM-dd format. An
                                    // empty value leaves the control's text unchanged, and an
                                    // unparsable one goes to the catch.
                                    if (D_CtrlMessage.ColumnType.ToString().Trim() == "Date_Show" || D_CtrlMessage.ColumnType.ToString().Trim() == "DATETIME")
                                    {
                                        if (e[D_CtrlMessage.Ctrl_DataRow["ColumnName"].ToString()].ToString() != "")
                                        {
                                            D_CtrlMessage.ShowText = Convert.ToDateTime(e[D_CtrlMessage.Ctrl_DataRow["ColumnName"].ToString()].ToString()).ToString("yyyy-MM-dd");
                                            if (((EditText)D_CtrlMessage.CtrlName).Text != D_CtrlMessage.ShowText)
                                            {
                                                ((EditText)D_CtrlMessage.CtrlName).Text = D_CtrlMessage.ShowText;
                                            }

                                        }
                                        // This break ends the switch for this control, and the
                                        // loop moves on to the next one.
                                        break;
                                    }
                                    else
                                    {
                                        // Display values come from ColumnName, except when
                                        // CtrlType is exactly "Goods". That comparison is
                                        // case-sensitive, and such controls read BackColumnName
                                        // instead.
                                        string BackColumnName = D_CtrlMessage.Ctrl_DataRow["ColumnName"].ToString();

                                        if (D_CtrlMessage.CtrlType == "Goods")
                                        {
                                            BackColumnName = D_CtrlMessage.Ctrl_DataRow["BackColumnName"].ToString();
                                        }


                                        // The source column's .NET type decides the formatting:
                                        // Decimal and Double columns are trimmed by
                                        // DecmailToString, and all others are shown raw. If e's
                                        // table has no such column, Columns returns null and the
                                        // DataType access throws into the catch.
                                        string BackColumnName_DateType = e.Table.Columns[BackColumnName].DataType.Name;

                                        if (BackColumnName_DateType == "Decimal" || BackColumnName_DateType == "decimal" || BackColumnName_DateType == "Double" || BackColumnName_DateType == "double")
                                        {
                                            //去除金额后的0
                                            D_CtrlMessage.ShowText = FunctionSet.DecmailToString(e[BackColumnName].ToString());
                                            if (((EditText)D_CtrlMessage.CtrlName).Text != D_CtrlMessage.ShowText)
                                            {
                                                ((EditText)D_CtrlMessage.CtrlName).Text = D_CtrlMessage.ShowText;
                                            }

                                        }
                                        else
                                        {
                                            D_CtrlMessage.ShowText = e[BackColumnName].ToString();
                                            if (((EditText)D_CtrlMessage.CtrlName).Text != D_CtrlMessage.ShowText)
                                            {
                                                ((EditText)D_CtrlMessage.CtrlName).Text = D_CtrlMessage.ShowText;
                                            }
                                        }
                                        // These CtrlType checks are exact-case, unlike the
                                        // upper-cased checks in the typed branches. For these two
                                        // kinds, ReturnID follows e's BackColumnName even though
                                        // no list is consulted; if the read fails, the previous
                                        // ReturnID is kept.
                                        if (D_CtrlMessage.CtrlType == "COMBOX" || D_CtrlMessage.CtrlType == "DROPLISTVIEW")
                                        {
                                            try
                                            {
                                                D_CtrlMessage.ReturnID = e[D_CtrlMessage.Ctrl_DataRow["BackColumnName"].ToString()].ToString();
                                            }
                                            catch
                                            {

                                            }
                                        }

                                        break;

                                    }
                                }
                                catch
                                {
                                    // Any failure in this branch leaves the control showing its
                                    // configured ColumnName string.
                                    D_CtrlMessage.ShowText = D_CtrlMessage.Ctrl_DataRow["ColumnName"].ToString();
                                    if (((EditText)D_CtrlMessage.CtrlName).Text != D_CtrlMessage.ShowText)
                                    {
                                        ((EditText)D_CtrlMessage.CtrlName).Text = D_CtrlMessage.ShowText;
                                    }
                                }
                                #endregion
                                break;
                        }

                    }




                    // The thumbnail step runs once, after all controls are filled. It needs a
                    // handler, IsDCtrl_ShowImage set and Is_FastBarcode off.
                    try
                    {
                        if (billHandler != null && IsDCtrl_ShowImage && !Is_FastBarcode)
                        {
                            // Detail_Image_Select fills Image_D_Ctrl_Bmp by ref for SelectRow's
                            // goods. A null result leaves the image view showing what it had
                            // before.
                            billHandler.Detail_Image_Select(this, BillName, SelectRow[D_GoodsID_ColumnName].ToString(), SelectRow, ref Image_D_Ctrl_Bmp);
                            if (Image_D_Ctrl_Bmp != null)
                            {
                                // The bitmap is scaled with a 100 by 100 target, and only the
                                // scaled copy is placed in the view. Any failure here is
                                // swallowed, so the after-fill hook still runs.
                                Bitmap ThumbnailBmp = FunctionSet.ZoomBitmap(Image_D_Ctrl_Bmp, 100, 100);
                                Image_ImageView.SetImageBitmap(ThumbnailBmp);
                            }
                        }
                    }
                    catch
                    {

                    }

                    //转自定义生成工作单位时附值
                    if (billHandler != null)
                    {
                        // The hook runs after every control and _FUnitRate are set, so it sees the
                        // final ShowText and ReturnID values. It receives e by ref, and its
                        // exceptions go to the outer catch.
                        billHandler.Change_Fill_D_Ctrl_After(this, ref e);
                    }
                }
            }
            catch (Exception ex)
            {
                // The error is reported through MessgeError under the detail-display title.
                // BillName ?? "" passes an empty name instead of null.
                FunctionSet.MessgeError(this, ex, "", "表身数据显示", BillName ?? "", true);

                // Returning here ends the refresh. Controls already filled keep their new text,
                // and the rest keep their old text.
                return;
            }

        }
        #endregion
    }
}
