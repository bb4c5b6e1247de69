using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using System.Data.SqlClient;
using Mono.Data.Sqlite;
using Android.Content.PM;
using Android.Text.Method;
using Android.Media;
using Android.Text;
using static FentaRix.Global_Variables;
using Java.Interop;

using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Graphics.Drawables.Shapes;
using Java.Util.Jar;

namespace XH_Bill
{
#if REPEATED_MEMBER // repeat of the [Activity] on Bill_Activity.cs
   [Activity(Label = "单据管理", Icon = "@drawable/Bill")]
#endif
    public partial class Bill_Activity : Activity
    {
        #region 绑定
        /// <summary>
        /// Fills every detail control in D_CtrlList from the goods row in SelectRow: dropdown
        /// lists, units, prices, discounts, quantities, batches, colours, sizes and stock. It
        /// returns a message only in fast-scan mode, where a colour, size or AddGoodsList message
        /// is passed back to the caller. Otherwise it returns "". StrPD_UnitName of "1" means no
        /// quantity was passed in; any other value is written to the quantity control as is.
        /// </summary>
        private string Fill_DCtrl_Last(Context context, bool IsReadDetail, bool IsExecuteBarcode = true, string StrPD_UnitName = "1")
        {
            try
            {
                // Reset the unit rate before the loop so that a rate from the previously selected
                // goods never survives. Only the UnitID branch sets it again, from the selected
                // unit row, so without a unit dropdown it stays 1.
                _FUnitRate = 1;
                // With no selected row, nothing is filled. Image, extension, barcode clearing and
                // fast-scan steps still run below.
                if (SelectRow != null)
                {
                    for (int i = 0; i < D_CtrlList.Count; i++)
                    {
                        FentaRix.Struct_Class.CtrlMessage ctrlDatas = D_CtrlList[i];
                        string strConfigID = ctrlDatas.Ctrl_DataRow["ConfigID"].ToString();
                        string CtrlType = ctrlDatas.ColumnType.ToString().Trim();
                        switch (CtrlType)
                        {
                            case D_ColumnDetail.JD_SZ_ID:
                            case D_ColumnDetail.Id:
                                {
                                    // The five dropdown kinds share one fill path. Names are
                                    // compared upper-cased, so the case of CtrlType in the
                                    // configuration does not matter.
                                    if (ctrlDatas.CtrlType.ToUpper() == D_Ctrl_Table.ComBox.ToUpper() || ctrlDatas.CtrlType.ToUpper() == D_Ctrl_Table.MultComBox.ToUpper() || ctrlDatas.CtrlType.ToUpper() == D_Ctrl_Table.TaxCodeComBox.ToUpper() || ctrlDatas.CtrlType.ToUpper() == D_Ctrl_Table.BankComBox.ToUpper() || ctrlDatas.CtrlType.ToUpper() == D_Ctrl_Table.RecAccounComBox.ToUpper())//下拉框
                                    {
                                        // The list is built only once per control. A table already
                                        // present from an earlier bind is reused, and only the
                                        // selection below is refreshed.
                                        if (ctrlDatas.ComBoxDataTable == null)
                                        {
                                            // A table preloaded under ConfigID plus the
                                            // Goods_Select_DataSet suffix takes priority over
                                            // running the configured query. It is copied because
                                            // the data set is disposed at the end of this method.
                                            if (Goods_Select_DataSet.Tables.Contains(strConfigID + D_DataTableDataSet.Goods_Select_DataSet))
                                            {
                                                ctrlDatas.ComBoxDataTable = Goods_Select_DataSet.Tables[strConfigID + D_DataTableDataSet.Goods_Select_DataSet].Copy();
                                            }
                                            else
                                            {
                                                string strCommandText = User_ChangeClass.Bill_Select_Before_Judge(context, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref ctrlDatas, ctrlDatas.Ctrl_DataRow["SelectSql"].ToString(), false, SelectRow);

                                                ctrlDatas.ComBoxDataTable = FunctionSet.ExecuteFill(this, strCommandText, null);
                                            }
                                            // When the user has store rights, rows are kept only
                                            // if their display column is non-null and
                                            // Store_Gridding is one of the allowed values. With
                                            // rights 3 and 7 and display column Name, the filter
                                            // reads "Name is not null and (Store_Gridding=3 or
                                            // Store_Gridding=7)". The opening bracket comes from
                                            // the first pass of the loop and the closing one from
                                            // the RowFilter line, so both must change together.
                                            if (CommonVariable.Store_Jurisdiction.Count > 0)
                                            {
                                                string strCondition = "";
                                                for (int fgdg = 0; fgdg < CommonVariable.Store_Jurisdiction.Count; fgdg++)
                                                {
                                                    if (fgdg == 0)
                                                    {
                                                        strCondition = " and (Store_Gridding=" + CommonVariable.Store_Jurisdiction[fgdg].ToString() + "";
                                                    }
                                                    else
                                                    {
                                                        strCondition = strCondition + " or Store_Gridding=" + CommonVariable.Store_Jurisdiction[fgdg].ToString() + "";
                                                    }
                                                }
                                                ctrlDatas.ComBoxDataTable.DefaultView.RowFilter = "" + ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1] + " is not null" + strCondition + ")";
                                                // ToTable replaces the list with the filtered rows,
                                                // so row indexes used below refer to the filtered
                                                // list.
                                                ctrlDatas.ComBoxDataTable = ctrlDatas.ComBoxDataTable.DefaultView.ToTable();
                                            }

                                            // SelectSql is read as "id column,display column":
                                            // part 0 is the value stored in ReturnID and part 1
                                            // the text shown. The item array has one slot per row
                                            // plus a trailing blank entry. For an empty table it
                                            // is a single blank, so the write after the loop still
                                            // has index 0 to fill.
                                            ctrlDatas.ComBox_Items = new string[] { "" };
                                            if (ctrlDatas.ComBoxDataTable.Rows.Count > 0)
                                            {
                                                ctrlDatas.ComBox_Items = new string[ctrlDatas.ComBoxDataTable.Rows.Count + 1];
                                            }
                                            for (int k = 0; k < ctrlDatas.ComBoxDataTable.Rows.Count; k++)
                                            {
                                                ctrlDatas.ComBox_Items[k] = ctrlDatas.ComBoxDataTable.Rows[k][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1]].ToString();
                                            }
                                            ctrlDatas.ComBox_Items[ctrlDatas.ComBoxDataTable.Rows.Count] = "";
                                        }
                                        // Start from the configured default id, let a non-blank
                                        // header stock selection override it, and fall back to the
                                        // default again if the result is blank.
                                        string JD_SZ_ID = FunctionSet.Get_DefValue_ID(D_ColumnDetail.JD_SZ_ID);

                                        if (Ctrl_Bill_Stock != null && Ctrl_Bill_Stock.ReturnID.Trim() != "")
                                        {
                                            JD_SZ_ID = Ctrl_Bill_Stock.ReturnID;
                                        }
                                        if (string.IsNullOrWhiteSpace(JD_SZ_ID))
                                        {
                                            JD_SZ_ID = FunctionSet.Get_DefValue_ID(D_ColumnDetail.JD_SZ_ID);
                                        }

                                        // Editable controls are always re-matched. Read-only
                                        // controls are matched only while they still show nothing,
                                        // so a read-only value already set is kept.
                                        if (!Convert.ToBoolean(ctrlDatas.Ctrl_DataRow["ReadOnly"]) || ctrlDatas.ShowText == "")
                                        {
                                            try
                                            {
                                                string strJD_SZ_ID = "";
                                                // A non-empty header or default id wins over the
                                                // value stored in the goods row under ConfigID.
                                                if (JD_SZ_ID != "")
                                                {
                                                    strJD_SZ_ID = JD_SZ_ID;
                                                }
                                                else
                                                {
                                                    strJD_SZ_ID = SelectRow[ctrlDatas.Ctrl_DataRow["ConfigID"].ToString()].ToString();
                                                }


                                                // Matching ignores case and surrounding spaces. The
                                                // loop does not stop at a hit, so if several rows
                                                // match, the last one decides.
                                                for (int j = 0; j < ctrlDatas.ComBoxDataTable.Rows.Count; j++)
                                                {
                                                    if (strJD_SZ_ID.Trim().ToUpper() == ctrlDatas.ComBoxDataTable.Rows[j][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[0]].ToString().Trim().ToUpper())
                                                    {
                                                        ctrlDatas.ReturnID = ctrlDatas.ComBoxDataTable.Rows[j][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[0]].ToString();
                                                        ctrlDatas.ShowText = ctrlDatas.ComBoxDataTable.Rows[j][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1]].ToString();
                                                        ctrlDatas.Ctrl_SelectDataRow = ctrlDatas.ComBoxDataTable.Rows[j];
                                                        ctrlDatas.ComBoxItem_Index = j;
                                                    }
                                                }
                                                // Nothing matched, so the first row of the list is
                                                // selected rather than leaving the control blank.
                                                if (ctrlDatas.ShowText == "" && ctrlDatas.ComBoxDataTable.Rows.Count > 0)
                                                {
                                                    ctrlDatas.ReturnID = ctrlDatas.ComBoxDataTable.Rows[0][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[0]].ToString();
                                                    ctrlDatas.ShowText = ctrlDatas.ComBoxDataTable.Rows[0][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1]].ToString();
                                                    ctrlDatas.Ctrl_SelectDataRow = ctrlDatas.ComBoxDataTable.Rows[0];
                                                    ctrlDatas.ComBoxItem_Index = 0;
                                                }
                                            }
                                            catch
                                            {

                                            }
                                        }
                                        // Repeats the first-row fallback outside the read-only
                                        // check, so a read-only control that is still blank also
                                        // gets the first row.
                                        try
                                        {
                                            if (ctrlDatas.ShowText == "" && ctrlDatas.ComBoxDataTable.Rows.Count > 0)
                                            {
                                                ctrlDatas.ReturnID = ctrlDatas.ComBoxDataTable.Rows[0][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[0]].ToString();
                                                ctrlDatas.ShowText = ctrlDatas.ComBoxDataTable.Rows[0][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1]].ToString();
                                                ctrlDatas.Ctrl_SelectDataRow = ctrlDatas.ComBoxDataTable.Rows[0];
                                                ctrlDatas.ComBoxItem_Index = 0;
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    else if (SelectRow.Table.Columns.Contains(ctrlDatas.Ctrl_DataRow["FindPrompt"].ToString()))
                                    {
                                        ctrlDatas.ShowText = SelectRow[ctrlDatas.Ctrl_DataRow["FindPrompt"].ToString()].ToString();
                                    }
                                    else
                                    {
                                        ctrlDatas.ShowText = ctrlDatas.Ctrl_DataRow["DefaultValue"].ToString();
                                    }
                                }
                                break;
                            // In and out stock work like the stock dropdown above, except that the
                            // preselected id comes only from the header in/out stock control.
                            // There is no configured default here.
                            case D_ColumnDetail.InStockID:
                            case D_ColumnDetail.OutStockID:
                                {
                                    if (ctrlDatas.CtrlType.ToUpper() == D_Ctrl_Table.ComBox.ToUpper() || ctrlDatas.CtrlType.ToUpper() == D_Ctrl_Table.MultComBox.ToUpper() || ctrlDatas.CtrlType.ToUpper() == D_Ctrl_Table.TaxCodeComBox.ToUpper() || ctrlDatas.CtrlType.ToUpper() == D_Ctrl_Table.BankComBox.ToUpper() || ctrlDatas.CtrlType.ToUpper() == D_Ctrl_Table.RecAccounComBox.ToUpper())//下拉框
                                    {
                                        if (ctrlDatas.ComBoxDataTable == null)
                                        {
                                            if (Goods_Select_DataSet.Tables.Contains(strConfigID + D_DataTableDataSet.Goods_Select_DataSet))
                                            {
                                                ctrlDatas.ComBoxDataTable = Goods_Select_DataSet.Tables[strConfigID + D_DataTableDataSet.Goods_Select_DataSet].Copy();
                                            }
                                            else
                                            {
                                                string strCommandText = User_ChangeClass.Bill_Select_Before_Judge(context, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref ctrlDatas, ctrlDatas.Ctrl_DataRow["SelectSql"].ToString(), false, SelectRow);

                                                ctrlDatas.ComBoxDataTable = FunctionSet.ExecuteFill(this, strCommandText, null);
                                            }
                                            if (CommonVariable.Store_Jurisdiction.Count > 0)
                                            {
                                                string strCondition = "";
                                                for (int fgdg = 0; fgdg < CommonVariable.Store_Jurisdiction.Count; fgdg++)
                                                {
                                                    if (fgdg == 0)
                                                    {
                                                        strCondition = " and (Store_Gridding=" + CommonVariable.Store_Jurisdiction[fgdg].ToString() + "";
                                                    }
                                                    else
                                                    {
                                                        strCondition = strCondition + " or Store_Gridding=" + CommonVariable.Store_Jurisdiction[fgdg].ToString() + "";
                                                    }
                                                }
                                                ctrlDatas.ComBoxDataTable.DefaultView.RowFilter = "" + ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1] + " is not null" + strCondition + ")";
                                                ctrlDatas.ComBoxDataTable = ctrlDatas.ComBoxDataTable.DefaultView.ToTable();
                                            }

                                            ctrlDatas.ComBox_Items = new string[] { "" };
                                            if (ctrlDatas.ComBoxDataTable.Rows.Count > 0)
                                            {
                                                ctrlDatas.ComBox_Items = new string[ctrlDatas.ComBoxDataTable.Rows.Count + 1];
                                            }
                                            for (int k = 0; k < ctrlDatas.ComBoxDataTable.Rows.Count; k++)
                                            {
                                                ctrlDatas.ComBox_Items[k] = ctrlDatas.ComBoxDataTable.Rows[k][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1]].ToString();
                                            }
                                            ctrlDatas.ComBox_Items[ctrlDatas.ComBoxDataTable.Rows.Count] = "";
                                        }
                                        string JD_SZ_ID = "";
                                        // Left blank when the header in/out stock control is
                                        // missing or empty. The goods row's own ConfigID value is
                                        // then used for matching.
                                        if (Ctrl_Bill_InOutStock != null && Ctrl_Bill_InOutStock.ReturnID.Trim() != "")
                                        {
                                            JD_SZ_ID = Ctrl_Bill_InOutStock.ReturnID;
                                        }

                                        if (!Convert.ToBoolean(ctrlDatas.Ctrl_DataRow["ReadOnly"]) || ctrlDatas.ShowText == "")
                                        {
                                            try
                                            {
                                                string strJD_SZ_ID = "";
                                                if (JD_SZ_ID != "")
                                                {
                                                    strJD_SZ_ID = JD_SZ_ID;
                                                }
                                                else
                                                {
                                                    strJD_SZ_ID = SelectRow[ctrlDatas.Ctrl_DataRow["ConfigID"].ToString()].ToString();
                                                }


                                                for (int j = 0; j < ctrlDatas.ComBoxDataTable.Rows.Count; j++)
                                                {
                                                    if (strJD_SZ_ID.Trim().ToUpper() == ctrlDatas.ComBoxDataTable.Rows[j][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[0]].ToString().Trim().ToUpper())
                                                    {
                                                        ctrlDatas.ReturnID = ctrlDatas.ComBoxDataTable.Rows[j][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[0]].ToString();
                                                        ctrlDatas.ShowText = ctrlDatas.ComBoxDataTable.Rows[j][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1]].ToString();
                                                        ctrlDatas.Ctrl_SelectDataRow = ctrlDatas.ComBoxDataTable.Rows[j];
                                                        ctrlDatas.ComBoxItem_Index = j;
                                                    }
                                                }
                                                if (ctrlDatas.ShowText == "" && ctrlDatas.ComBoxDataTable.Rows.Count > 0)
                                                {
                                                    ctrlDatas.ReturnID = ctrlDatas.ComBoxDataTable.Rows[0][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[0]].ToString();
                                                    ctrlDatas.ShowText = ctrlDatas.ComBoxDataTable.Rows[0][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1]].ToString();
                                                    ctrlDatas.Ctrl_SelectDataRow = ctrlDatas.ComBoxDataTable.Rows[0];
                                                    ctrlDatas.ComBoxItem_Index = 0;
                                                }
                                            }
                                            catch
                                            {

                                            }
                                        }
                                        try
                                        {
                                            if (ctrlDatas.ShowText == "" && ctrlDatas.ComBoxDataTable.Rows.Count > 0)
                                            {
                                                ctrlDatas.ReturnID = ctrlDatas.ComBoxDataTable.Rows[0][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[0]].ToString();
                                                ctrlDatas.ShowText = ctrlDatas.ComBoxDataTable.Rows[0][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1]].ToString();
                                                ctrlDatas.Ctrl_SelectDataRow = ctrlDatas.ComBoxDataTable.Rows[0];
                                                ctrlDatas.ComBoxItem_Index = 0;
                                            }
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    else if (SelectRow.Table.Columns.Contains(ctrlDatas.Ctrl_DataRow["FindPrompt"].ToString()))
                                    {
                                        ctrlDatas.ShowText = SelectRow[ctrlDatas.Ctrl_DataRow["FindPrompt"].ToString()].ToString();
                                    }
                                    else
                                    {
                                        ctrlDatas.ShowText = ctrlDatas.Ctrl_DataRow["DefaultValue"].ToString();
                                    }
                                }
                                break;
                            // Department and project have no store filter and do not match the
                            // goods row. When the list is first built they take the first row, and
                            // on later binds they keep whatever is selected.
                            case D_ColumnDetail.DeptID:
                            case D_ColumnDetail.ProjectID:
                                if (ctrlDatas.CtrlType.ToUpper() == D_Ctrl_Table.ComBox.ToUpper() || ctrlDatas.CtrlType.ToUpper() == D_Ctrl_Table.MultComBox.ToUpper() || ctrlDatas.CtrlType.ToUpper() == D_Ctrl_Table.TaxCodeComBox.ToUpper() || ctrlDatas.CtrlType.ToUpper() == D_Ctrl_Table.BankComBox.ToUpper() || ctrlDatas.CtrlType.ToUpper() == D_Ctrl_Table.RecAccounComBox.ToUpper())//下拉框
                                {
                                    if (ctrlDatas.ComBoxDataTable == null)
                                    {
                                        if (Goods_Select_DataSet.Tables.Contains(strConfigID + D_DataTableDataSet.Goods_Select_DataSet))
                                        {
                                            ctrlDatas.ComBoxDataTable = Goods_Select_DataSet.Tables[strConfigID + D_DataTableDataSet.Goods_Select_DataSet].Copy();
                                        }
                                        else
                                        {
                                            // Here the context goes to ExecuteFill and the
                                            // activity to the query builder, the reverse of the
                                            // stock branches above.
                                            ctrlDatas.ComBoxDataTable = FunctionSet.ExecuteFill(context, User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref ctrlDatas, ctrlDatas.Ctrl_DataRow["SelectSql"].ToString(), false, SelectRow), null);
                                        }
                                        ctrlDatas.ComBox_Items = new string[] { "" };
                                        if (ctrlDatas.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            ctrlDatas.ComBox_Items = new string[ctrlDatas.ComBoxDataTable.Rows.Count + 1];
                                        }
                                        for (int k = 0; k < ctrlDatas.ComBoxDataTable.Rows.Count; k++)
                                        {
                                            ctrlDatas.ComBox_Items[k] = ctrlDatas.ComBoxDataTable.Rows[k][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1]].ToString();
                                        }
                                        ctrlDatas.ComBox_Items[ctrlDatas.ComBoxDataTable.Rows.Count] = "";

                                        if (ctrlDatas.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            ctrlDatas.ReturnID = ctrlDatas.ComBoxDataTable.Rows[0][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[0]].ToString();
                                            ctrlDatas.ShowText = ctrlDatas.ComBoxDataTable.Rows[0][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1]].ToString();
                                            ctrlDatas.Ctrl_SelectDataRow = ctrlDatas.ComBoxDataTable.Rows[0];
                                            ctrlDatas.ComBoxItem_Index = 0;
                                        }
                                    }
                                }
                                else if (SelectRow.Table.Columns.Contains(ctrlDatas.Ctrl_DataRow["FindPrompt"].ToString()))
                                {
                                    ctrlDatas.ShowText = SelectRow[ctrlDatas.Ctrl_DataRow["FindPrompt"].ToString()].ToString();
                                }
                                else
                                {
                                    ctrlDatas.ShowText = ctrlDatas.Ctrl_DataRow["DefaultValue"].ToString();
                                }

                                break;
                            //单位控件
                            case D_ColumnDetail.UnitID:
                                if (ctrlDatas.CtrlType.ToUpper() == D_Ctrl_Table.ComBox.ToUpper() || ctrlDatas.CtrlType.ToUpper() == D_Ctrl_Table.MultComBox.ToUpper() || ctrlDatas.CtrlType.ToUpper() == D_Ctrl_Table.TaxCodeComBox.ToUpper() || ctrlDatas.CtrlType.ToUpper() == D_Ctrl_Table.BankComBox.ToUpper() || ctrlDatas.CtrlType.ToUpper() == D_Ctrl_Table.RecAccounComBox.ToUpper())//下拉框
                                {
                                    try
                                    {
                                        // A unit dropdown with no SelectSql gets the standard unit
                                        // query, so the Split calls below always find an id and a
                                        // display column.
                                        if (ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Trim() == "")
                                        {
                                            ctrlDatas.Ctrl_DataRow["SelectSql"] = D_ColumnDetail.Unit_SelectSql;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                    if (ctrlDatas.ComBoxDataTable == null)
                                    {
                                        if (Goods_Select_DataSet.Tables.Contains(strConfigID + D_DataTableDataSet.Goods_Select_DataSet))
                                        {
                                            ctrlDatas.ComBoxDataTable = Goods_Select_DataSet.Tables[strConfigID + D_DataTableDataSet.Goods_Select_DataSet].Copy();
                                        }
                                        else
                                        {
                                            // Without a preloaded table, the unit list is built
                                            // for this goods id.
                                            ctrlDatas.ComBoxDataTable = User_ChangeClass.GoodsUnitList(context, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString());
                                        }
                                        ctrlDatas.ComBox_Items = new string[] { "" };
                                        if (ctrlDatas.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            ctrlDatas.ComBox_Items = new string[ctrlDatas.ComBoxDataTable.Rows.Count + 1];
                                        }
                                        for (int k = 0; k < ctrlDatas.ComBoxDataTable.Rows.Count; k++)
                                        {
                                            ctrlDatas.ComBox_Items[k] = ctrlDatas.ComBoxDataTable.Rows[k][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1]].ToString();
                                        }
                                        ctrlDatas.ComBox_Items[ctrlDatas.ComBoxDataTable.Rows.Count] = "";
                                    }
                                    // The selected unit is the one whose id equals the goods row's
                                    // unit id column. Its rate, when the list has a rate column,
                                    // is copied into the unit-rate control as both id and text.
                                    try
                                    {
                                        string strUnitID = SelectRow[URate_UnitID].ToString();
                                        for (int j = 0; j < ctrlDatas.ComBoxDataTable.Rows.Count; j++)
                                        {
                                            if (strUnitID.Trim().ToUpper() == ctrlDatas.ComBoxDataTable.Rows[j][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[0]].ToString().Trim().ToUpper())
                                            {
                                                ctrlDatas.ReturnID = ctrlDatas.ComBoxDataTable.Rows[j][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[0]].ToString();
                                                ctrlDatas.ShowText = ctrlDatas.ComBoxDataTable.Rows[j][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1]].ToString();
                                                ctrlDatas.Ctrl_SelectDataRow = ctrlDatas.ComBoxDataTable.Rows[j];
                                                ctrlDatas.ComBoxItem_Index = j;
                                                if (Ctrl_D_UnitRate != null && ctrlDatas.ComBoxDataTable.Columns.Contains(URate_ColumnName))
                                                {
                                                    Ctrl_D_UnitRate.ReturnID = ctrlDatas.ComBoxDataTable.Rows[j][URate_ColumnName].ToString();
                                                    Ctrl_D_UnitRate.ShowText = Ctrl_D_UnitRate.ReturnID;
                                                }
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                    try
                                    {
                                        // No unit matched, so the first unit and its rate are
                                        // taken.
                                        if (ctrlDatas.ShowText == "" && ctrlDatas.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            ctrlDatas.ReturnID = ctrlDatas.ComBoxDataTable.Rows[0][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[0]].ToString();
                                            ctrlDatas.ShowText = ctrlDatas.ComBoxDataTable.Rows[0][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1]].ToString();
                                            ctrlDatas.Ctrl_SelectDataRow = ctrlDatas.ComBoxDataTable.Rows[0];
                                            ctrlDatas.ComBoxItem_Index = 0;
                                            if (Ctrl_D_UnitRate != null && ctrlDatas.ComBoxDataTable.Columns.Contains(URate_ColumnName))
                                            {
                                                Ctrl_D_UnitRate.ReturnID = ctrlDatas.ComBoxDataTable.Rows[0][URate_ColumnName].ToString();
                                                Ctrl_D_UnitRate.ShowText = Ctrl_D_UnitRate.ReturnID;
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                    // _FUnitRate comes from the selected unit row. If there is no
                                    // selection or no rate column, the exception is swallowed and
                                    // the value stays 1 from the top of the method.
                                    try
                                    {
                                        _FUnitRate = Convert.ToDouble(ctrlDatas.Ctrl_SelectDataRow[URate_ColumnName]);
                                    }
                                    catch
                                    {
                                    }
                                }
                                else if (SelectRow.Table.Columns.Contains(ctrlDatas.Ctrl_DataRow["FindPrompt"].ToString()))
                                {
                                    ctrlDatas.ShowText = SelectRow[ctrlDatas.Ctrl_DataRow["FindPrompt"].ToString()].ToString();
                                }
                                else
                                {
                                    ctrlDatas.ShowText = ctrlDatas.Ctrl_DataRow["DefaultValue"].ToString();
                                }
                                break;
                            // A remark already showing text is left alone, so a note typed by the
                            // user survives re-binding.
                            case D_ColumnDetail.Remark:
                                if (!string.IsNullOrWhiteSpace(ctrlDatas.ShowText))
                                {
                                    break;
                                }
                                if (SelectRow.Table.Columns.Contains(ctrlDatas.Ctrl_DataRow["FindPrompt"].ToString()))
                                {
                                    ctrlDatas.ShowText = SelectRow[ctrlDatas.Ctrl_DataRow["FindPrompt"].ToString()].ToString();
                                }
                                else
                                {
                                    try
                                    {
                                        ctrlDatas.ShowText = ctrlDatas.Ctrl_DataRow["DefaultValue"].ToString();
                                    }
                                    catch
                                    {
                                    }
                                }
                                break;
                            //辅助属性控件
                            case D_ColumnDetail.AuxiliaryID:
                                // Read-only is set before IsBatchonType, which receives the
                                // control by ref and can change it. If the goods are not managed
                                // that way, the control stays read-only and nothing else is
                                // filled.
                                ctrlDatas.IsReadOnly = true;

                                if (!User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref ctrlDatas))
                                {
                                    break;
                                }
                                if (ctrlDatas.CtrlType.ToUpper() == D_Ctrl_Table.ComBox.ToUpper() || ctrlDatas.CtrlType.ToUpper() == D_Ctrl_Table.MultComBox.ToUpper() || ctrlDatas.CtrlType.ToUpper() == D_Ctrl_Table.TaxCodeComBox.ToUpper() || ctrlDatas.CtrlType.ToUpper() == D_Ctrl_Table.BankComBox.ToUpper() || ctrlDatas.CtrlType.ToUpper() == D_Ctrl_Table.RecAccounComBox.ToUpper())//下拉框
                                {
                                    if (ctrlDatas.ComBoxDataTable == null)
                                    {
                                        ctrlDatas.ComBoxDataTable = User_ChangeClass.GoodssAuxiliaryList(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString());
                                        ctrlDatas.ComBox_Items = new string[] { "" };
                                        if (ctrlDatas.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            ctrlDatas.ComBox_Items = new string[ctrlDatas.ComBoxDataTable.Rows.Count + 1];
                                        }
                                        for (int k = 0; k < ctrlDatas.ComBoxDataTable.Rows.Count; k++)
                                        {
                                            ctrlDatas.ComBox_Items[k] = ctrlDatas.ComBoxDataTable.Rows[k][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1]].ToString();
                                        }
                                        ctrlDatas.ComBox_Items[ctrlDatas.ComBoxDataTable.Rows.Count] = "";
                                    }
                                    try
                                    {
                                        if (ctrlDatas.ShowText == "" && ctrlDatas.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            ctrlDatas.ReturnID = ctrlDatas.ComBoxDataTable.Rows[0][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[0]].ToString();
                                            ctrlDatas.ShowText = ctrlDatas.ComBoxDataTable.Rows[0][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1]].ToString();
                                            ctrlDatas.Ctrl_SelectDataRow = ctrlDatas.ComBoxDataTable.Rows[0];
                                            ctrlDatas.ComBoxItem_Index = 0;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                else if (SelectRow.Table.Columns.Contains(ctrlDatas.Ctrl_DataRow["FindPrompt"].ToString()))
                                {
                                    ctrlDatas.ShowText = SelectRow[ctrlDatas.Ctrl_DataRow["FindPrompt"].ToString()].ToString();
                                }
                                else
                                {
                                    ctrlDatas.ShowText = ctrlDatas.Ctrl_DataRow["DefaultValue"].ToString();
                                }
                                break;
                            //折扣控件
                            case D_ColumnDetail.Discount:
                                try
                                {
                                    // The discount lookup uses the client when a client control
                                    // exists, otherwise the supplier, together with the current
                                    // unit.
                                    string strSupcustID = "";
                                    if (Ctrl_Bill_Client != null)
                                    {
                                        strSupcustID = Ctrl_Bill_Client.ReturnID;
                                    }
                                    else if (Ctrl_Bill_Supplier != null)
                                    {
                                        strSupcustID = Ctrl_Bill_Supplier.ReturnID;
                                    }
                                    string strUnitID = "";
                                    try
                                    {
                                        if (Ctrl_D_UnitName != null)
                                        {
                                            strUnitID = Ctrl_D_UnitName.ReturnID;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                    if (!Convert.ToBoolean(ctrlDatas.Ctrl_DataRow["ReadOnly"]) || ctrlDatas.ShowText == "")
                                    {
                                        // Only a positive follow-up discount is used. Zero or a
                                        // negative result falls back to the configured default.
                                        double dDiscount = User_ChangeClass.DiscountFollow(this, BillName, SelectRow[D_GoodsID_ColumnName].ToString(), strSupcustID, strUnitID);
                                        if (dDiscount > 0)
                                        {
                                            ctrlDatas.ShowText = dDiscount.ToString();
                                        }
                                        else
                                        {
                                            ctrlDatas.ShowText = ctrlDatas.Ctrl_DataRow["DefaultValue"].ToString();
                                        }
                                    }
                                    // Values with a decimal point are rounded to two places, for
                                    // example 0.8765 becomes 0.88. Whole numbers are left as
                                    // typed.
                                    if (ctrlDatas.ShowText.Contains("."))
                                    {
                                        ctrlDatas.ShowText = Math.Round(Convert.ToDouble(ctrlDatas.ShowText), 2).ToString();
                                    }
                                }
                                catch
                                {
                                }
                                break;
                            //单价控件
                            case D_ColumnDetail.Price:
                                {
                                    // The price lookup prefers client over supplier. For stock,
                                    // the detail stock wins over the header stock, but a PD_Number
                                    // control, when present, overrides both.
                                    FentaRix.Struct_Class.CtrlMessage ctrlSupcust = null;
                                    if (Ctrl_Bill_Client != null)
                                    {
                                        ctrlSupcust = Ctrl_Bill_Client;
                                    }
                                    else if (Ctrl_Bill_Supplier != null)
                                    {
                                        ctrlSupcust = Ctrl_Bill_Supplier;
                                    }
                                    FentaRix.Struct_Class.CtrlMessage ctrlStock = null;
                                    if (Ctrl_D_Stock != null)
                                    {
                                        ctrlStock = Ctrl_D_Stock;
                                    }
                                    else if (Ctrl_Bill_Stock != null)
                                    {
                                        ctrlStock = Ctrl_Bill_Stock;
                                    }
                                    if (Ctrl_Bill_PD_Number != null)
                                    {
                                        ctrlStock = Ctrl_Bill_PD_Number;
                                    }
                                    string strVIPCard = "";
                                    if (Ctrl_Bill_VIPCard != null)
                                    {
                                        strVIPCard = Ctrl_Bill_VIPCard.ReturnID;
                                    }
                                    if (ctrlDatas.ComBoxDataTable == null)
                                    {
                                        string strBatchNo = "";
                                        if (Ctrl_D_BatchNo != null)
                                        {
                                            strBatchNo = Ctrl_D_BatchNo.ShowText;
                                        }
                                        if (Goods_Select_DataSet.Tables.Contains(strConfigID + D_DataTableDataSet.Goods_Select_DataSet))
                                        {
                                            ctrlDatas.ComBoxDataTable = Goods_Select_DataSet.Tables[strConfigID + D_DataTableDataSet.Goods_Select_DataSet].Copy();
                                        }
                                        else
                                        {
                                            ctrlDatas.ComBoxDataTable = User_ChangeClass.PriceFollow(context, BillName, M_TableName, M_TableName_CE, D_TableName, D_TableName_CE, Bill_TypeID, ctrlSupcust, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), SelectRow[URate_UnitID].ToString(), SelectRow[URate_UnitName].ToString(), Convert.ToDouble(SelectRow[URate_ColumnName]), ctrlStock, IsReadDetail, strBatchNo, strVIPCard, M_CtrlList, D_CtrlList);
                                        }
                                        // Unlike the other dropdowns, the price list has no
                                        // trailing blank item. The array is exactly one entry per
                                        // row, and only a single blank when the table is empty.
                                        ctrlDatas.ComBox_Items = new string[] { "" };
                                        if (ctrlDatas.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            ctrlDatas.ComBox_Items = new string[ctrlDatas.ComBoxDataTable.Rows.Count];
                                        }
                                        for (int k = 0; k < ctrlDatas.ComBoxDataTable.Rows.Count; k++)
                                        {
                                            ctrlDatas.ComBox_Items[k] = ctrlDatas.ComBoxDataTable.Rows[k][D_ColumnDetail.ComBox_ShowColumn].ToString();
                                        }
                                    }
                                    // ReadPrice decides whether the price is filled here. It
                                    // receives the price, stock and discount controls by ref, so
                                    // it can change them before this branch runs.
                                    if (User_ChangeClass.ReadPrice(this, BillName, ctrlSupcust, Ctrl_Bill_PricePlan, strVIPCard, ref Ctrl_D_Price, ref ctrlStock, ref Ctrl_D_Discount))
                                    {
                                        try
                                        {
                                            if (ctrlDatas.ShowText == "")
                                            {
                                                ctrlDatas.ShowText = "0";
                                            }
                                            // A zero price takes the first non-zero value from the
                                            // price list. ReturnID is cleared because the price is
                                            // kept as text, not as a list id. A non-zero price the
                                            // user already has is kept.
                                            if (Convert.ToDouble(ctrlDatas.ShowText) == 0)
                                            {
                                                for (int j = 0; j < ctrlDatas.ComBoxDataTable.Rows.Count; j++)
                                                {
                                                    if (Convert.ToDouble(ctrlDatas.ComBoxDataTable.Rows[j][D_ColumnDetail.Price_Value]) != 0)
                                                    {
                                                        ctrlDatas.ReturnID = "";
                                                        ctrlDatas.ShowText = ctrlDatas.ComBoxDataTable.Rows[j][D_ColumnDetail.Price_Value].ToString();
                                                        ctrlDatas.Ctrl_SelectDataRow = ctrlDatas.ComBoxDataTable.Rows[j];
                                                        ctrlDatas.ComBoxItem_Index = j;
                                                        break;
                                                    }
                                                }
                                            }
                                            // The price is kept to four decimal places.
                                            ctrlDatas.ShowText = FunctionSet.Double_Round(ctrlDatas.ShowText, 4);
                                        }
                                        catch
                                        {
                                        }
                                    }
                                    // A price decoded from the barcode is applied last, so it
                                    // overrides both the stored price and the looked-up price.
                                    try
                                    {
                                        if (BarCodeReturnValue != null && BarCodeReturnValue.PriceValue != "")
                                        {
                                            ctrlDatas.ShowText = Convert.ToDouble(BarCodeReturnValue.PriceValue).ToString();
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                break;
                            //数量控件
                            case D_ColumnDetail.Number:
                                {
                                    try
                                    {
                                        // A blank quantity becomes the configured default, or 1
                                        // when there is none.
                                        if (ctrlDatas.ShowText.Trim() == "")
                                        {
                                            if (ctrlDatas.Ctrl_DataRow["DefaultValue"].ToString() != "")
                                            {
                                                ctrlDatas.ShowText = ctrlDatas.Ctrl_DataRow["DefaultValue"].ToString();
                                            }
                                            else
                                            {
                                                ctrlDatas.ShowText = "1";
                                            }
                                        }
                                        // An editable quantity is reset to the default, or 1, on
                                        // every bind, even if it already had a value. Only
                                        // read-only quantities keep what they hold.
                                        if (!Convert.ToBoolean(ctrlDatas.Ctrl_DataRow["ReadOnly"]))
                                        {
                                            if (ctrlDatas.Ctrl_DataRow["DefaultValue"].ToString() != "")
                                            {
                                                ctrlDatas.ShowText = ctrlDatas.Ctrl_DataRow["DefaultValue"].ToString();
                                            }
                                            else
                                            {
                                                ctrlDatas.ShowText = "1";
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                    try
                                    {
                                        // A quantity passed in by the caller wins. Otherwise an
                                        // editable quantity may take the value from
                                        // PD_Unit_Number, which can also change SelectRow and the
                                        // unit control by ref. An empty result leaves the earlier
                                        // value.
                                        if (StrPD_UnitName != "1")
                                        {
                                            ctrlDatas.ShowText = StrPD_UnitName;
                                        }
                                        else if (!Convert.ToBoolean(ctrlDatas.Ctrl_DataRow["ReadOnly"]))
                                        {
                                            string strPD_Number = User_ChangeClass.PD_Unit_Number(context, BillName, ref SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref Ctrl_D_UnitName);
                                            if (strPD_Number != "")
                                            {
                                                ctrlDatas.ShowText = strPD_Number;
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }
                                    try
                                    {
                                        if (BarCodeReturnValue != null && BarCodeReturnValue.NumberValue != "")
                                        {
                                            ctrlDatas.ShowText = Convert.ToDouble(BarCodeReturnValue.NumberValue).ToString();
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                break;
                            //批号控件
                            case D_ColumnDetail.BatchNo:
                                {
                                    // As with the auxiliary id, the control is read-only unless
                                    // IsBatchonType changes that through its ref argument. Goods
                                    // without that mode skip batch filling entirely.
                                    ctrlDatas.IsReadOnly = true;

                                    if (!User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref ctrlDatas))
                                    {
                                        break;
                                    }
                                    if (ctrlDatas.ComBoxDataTable == null)
                                    {

                                        // The batch list is keyed by stock: detail stock first,
                                        // then header stock, and a PD_Number control overrides
                                        // both. The stock position id is passed too, and stays ""
                                        // when that control is absent.
                                        string strSupcustID = "";

                                        if (Ctrl_D_Stock != null)
                                        {
                                            strSupcustID = Ctrl_D_Stock.ReturnID;
                                        }
                                        else if (Ctrl_Bill_Stock != null)
                                        {
                                            strSupcustID = Ctrl_Bill_Stock.ReturnID;
                                        }


                                        if (Ctrl_Bill_PD_Number != null)
                                        {
                                            strSupcustID = Ctrl_Bill_PD_Number.ReturnID;
                                        }
                                        string strGoodsID_Color_Size = "";
                                        if (Ctrl_D_Stock_Position != null)
                                        {
                                            strGoodsID_Color_Size = Ctrl_D_Stock_Position.ReturnID;
                                        }
                                        if (Goods_Select_DataSet.Tables.Contains(strConfigID + D_DataTableDataSet.Goods_Select_DataSet))
                                        {
                                            ctrlDatas.ComBoxDataTable = Goods_Select_DataSet.Tables[strConfigID + D_DataTableDataSet.Goods_Select_DataSet].Copy();
                                        }
                                        else
                                        {
                                            ctrlDatas.ComBoxDataTable = User_ChangeClass.BatchNoFollow(context, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), strSupcustID, strGoodsID_Color_Size, D_DataTable);
                                        }
                                        ctrlDatas.ComBox_Items = new string[] { "" };
                                        if (ctrlDatas.ComBoxDataTable.Rows.Count > 0)
                                        {
                                            // Like the price list, batch items have no trailing
                                            // blank entry.
                                            ctrlDatas.ComBox_Items = new string[ctrlDatas.ComBoxDataTable.Rows.Count];
                                        }
                                        for (int k = 0; k < ctrlDatas.ComBoxDataTable.Rows.Count; k++)
                                        {
                                            ctrlDatas.ComBox_Items[k] = ctrlDatas.ComBoxDataTable.Rows[k][D_ColumnDetail.ComBox_ShowColumn].ToString();
                                        }
                                    }
                                    try
                                    {
                                        // A batch number from the barcode is shown directly,
                                        // without checking that it is in the batch list.
                                        if (BarCodeReturnValue != null)
                                        {
                                            if (BarCodeReturnValue.BatchNoValue != "")
                                            {
                                                ctrlDatas.ShowText = BarCodeReturnValue.BatchNoValue;
                                            }
                                        }
                                    }
                                    catch
                                    {

                                    }
                                    break;
                                }
                            //颜色控件
                            case D_ColumnDetail.ColorID:
                                // Colour lists come only from a preloaded table. Without one, the
                                // control stays as it is.
                                if (ctrlDatas.ComBoxDataTable == null && Goods_Select_DataSet.Tables.Contains(strConfigID + D_DataTableDataSet.Goods_Select_DataSet))//下拉框
                                {
                                    ctrlDatas.ComBoxDataTable = Goods_Select_DataSet.Tables[strConfigID + D_DataTableDataSet.Goods_Select_DataSet].Copy();
                                    ctrlDatas.ComBox_Items = new string[] { "" };
                                    if (ctrlDatas.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        ctrlDatas.ComBox_Items = new string[ctrlDatas.ComBoxDataTable.Rows.Count + 1];
                                    }
                                    for (int k = 0; k < ctrlDatas.ComBoxDataTable.Rows.Count; k++)
                                    {
                                        ctrlDatas.ComBox_Items[k] = ctrlDatas.ComBoxDataTable.Rows[k][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1]].ToString();
                                    }
                                    ctrlDatas.ComBox_Items[ctrlDatas.ComBoxDataTable.Rows.Count] = "";
                                }
                                if (ctrlDatas.ComBoxDataTable != null && ctrlDatas.ComBoxDataTable.Rows.Count > 0)//下拉框
                                {

                                    // When a barcode was scanned, its colour must equal an id in
                                    // the list exactly; this comparison is case-sensitive and does
                                    // not trim. The last matching row wins.
                                    if (BarCodeReturnValue != null)
                                    {
                                        if (BarCodeReturnValue.ColorValue != "")
                                        {
                                            for (int j = 0; j < ctrlDatas.ComBoxDataTable.Rows.Count; j++)
                                            {
                                                if (BarCodeReturnValue.ColorValue == ctrlDatas.ComBoxDataTable.Rows[j][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[0]].ToString())
                                                {
                                                    ctrlDatas.ReturnID = ctrlDatas.ComBoxDataTable.Rows[j][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[0]].ToString();
                                                    ctrlDatas.ShowText = ctrlDatas.ComBoxDataTable.Rows[j][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1]].ToString();
                                                    ctrlDatas.Ctrl_SelectDataRow = ctrlDatas.ComBoxDataTable.Rows[j];
                                                    ctrlDatas.ComBoxItem_Index = j;
                                                }
                                            }
                                            // No match is reported on the UI thread. In fast-scan
                                            // mode the message is returned at once, which skips
                                            // every later control and every step after the loop,
                                            // including clearing BarCodeReturnValue. Otherwise an
                                            // error is shown and filling goes on.
                                            if (ctrlDatas.ShowText == "")
                                            {
                                                ((Activity)context).RunOnUiThread(() =>
                                                {
                                                    User_MultiTip_ChangeClass.LoadTip_Show(Language.Language_Tip_ColorNull);
                                                });
                                                if (Is_FastBarcode)
                                                {
                                                    return Language.Language_Tip_ColorNull;
                                                }
                                                FunctionSet.MessgeError(context, null, Language.Language_Tip_ColorNull);
                                            }
                                        }
                                    }
                                    else if (ctrlDatas.ComBoxDataTable.Rows.Count == 1)
                                    {
                                        ctrlDatas.ReturnID = ctrlDatas.ComBoxDataTable.Rows[0][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[0]].ToString();
                                        ctrlDatas.ShowText = ctrlDatas.ComBoxDataTable.Rows[0][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1]].ToString();
                                        ctrlDatas.Ctrl_SelectDataRow = ctrlDatas.ComBoxDataTable.Rows[0];
                                        ctrlDatas.ComBoxItem_Index = 0;
                                    }

                                }
                                break;
                            //尺码控件
                            case D_ColumnDetail.SizeID:
                                // Size follows the same rules as colour: a preloaded list only, an
                                // exact barcode match, an early return in fast-scan mode, and
                                // auto-selection only when there is a single size.
                                if (ctrlDatas.ComBoxDataTable == null && Goods_Select_DataSet.Tables.Contains(strConfigID + D_DataTableDataSet.Goods_Select_DataSet))//下拉框
                                {
                                    ctrlDatas.ComBoxDataTable = Goods_Select_DataSet.Tables[strConfigID + D_DataTableDataSet.Goods_Select_DataSet].Copy();
                                    ctrlDatas.ComBox_Items = new string[] { "" };
                                    if (ctrlDatas.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        ctrlDatas.ComBox_Items = new string[ctrlDatas.ComBoxDataTable.Rows.Count + 1];
                                    }
                                    for (int k = 0; k < ctrlDatas.ComBoxDataTable.Rows.Count; k++)
                                    {
                                        ctrlDatas.ComBox_Items[k] = ctrlDatas.ComBoxDataTable.Rows[k][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1]].ToString();
                                    }
                                    ctrlDatas.ComBox_Items[ctrlDatas.ComBoxDataTable.Rows.Count] = "";
                                }
                                if (ctrlDatas.ComBoxDataTable != null && ctrlDatas.ComBoxDataTable.Rows.Count > 0)//下拉框
                                {
                                    if (BarCodeReturnValue != null)
                                    {
                                        if (BarCodeReturnValue.SizeValue != "")
                                        {
                                            for (int j = 0; j < ctrlDatas.ComBoxDataTable.Rows.Count; j++)
                                            {
                                                if (BarCodeReturnValue.SizeValue == ctrlDatas.ComBoxDataTable.Rows[j][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[0]].ToString())
                                                {
                                                    ctrlDatas.ReturnID = ctrlDatas.ComBoxDataTable.Rows[j][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[0]].ToString();
                                                    ctrlDatas.ShowText = ctrlDatas.ComBoxDataTable.Rows[j][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1]].ToString();
                                                    ctrlDatas.Ctrl_SelectDataRow = ctrlDatas.ComBoxDataTable.Rows[j];
                                                    ctrlDatas.ComBoxItem_Index = j;
                                                }
                                            }
                                            if (ctrlDatas.ShowText == "")
                                            {
                                                ((Activity)context).RunOnUiThread(() =>
                                                {
                                                    User_MultiTip_ChangeClass.LoadTip_Show(Language.Language_Tip_SizeNull);
                                                });
                                                if (Is_FastBarcode)
                                                {
                                                    return Language.Language_Tip_SizeNull;
                                                }
                                                FunctionSet.MessgeError(context, null, Language.Language_Tip_SizeNull);
                                            }
                                        }
                                    }
                                    else if (ctrlDatas.ComBoxDataTable.Rows.Count == 1)
                                    {
                                        ctrlDatas.ReturnID = ctrlDatas.ComBoxDataTable.Rows[0][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[0]].ToString();
                                        ctrlDatas.ShowText = ctrlDatas.ComBoxDataTable.Rows[0][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1]].ToString();
                                        ctrlDatas.Ctrl_SelectDataRow = ctrlDatas.ComBoxDataTable.Rows[0];
                                        ctrlDatas.ComBoxItem_Index = 0;
                                    }
                                }

                                break;
                            case D_ColumnDetail.GoodsID:
                                {
                                    // A preloaded table for this control supplies the value from
                                    // its first cell, and the stock lookup below is skipped. An
                                    // empty table leaves the text unchanged, because the exception
                                    // is swallowed.
                                    if (Goods_Select_DataSet.Tables.Contains(strConfigID + D_DataTableDataSet.Goods_Select_DataSet))
                                    {
                                        try
                                        {
                                            ctrlDatas.ShowText = Goods_Select_DataSet.Tables[strConfigID + D_DataTableDataSet.Goods_Select_DataSet].Rows[0][0].ToString();
                                        }
                                        catch
                                        {
                                        }
                                        break;
                                    }

                                    //条码，并且是存在库存读取可用，不做计算
                                    if (Check_Barcode.Checked && !User_ChangeClass.IsReadStockNum(BillName, false))
                                    {
                                        break;
                                    }
                                    // A non-empty detail stock overrides the header stock. An
                                    // empty detail stock does not erase the header value.
                                    string strSupcustID = "";
                                    if (Ctrl_Bill_Stock != null)
                                    {
                                        strSupcustID = Ctrl_Bill_Stock.ReturnID;
                                    }
                                    if (Ctrl_D_Stock != null)
                                    {
                                        if (Ctrl_D_Stock.ReturnID != "")
                                        {
                                            strSupcustID = Ctrl_D_Stock.ReturnID;
                                        }
                                    }


                                    string strBatchNo = "";
                                    if (Ctrl_D_BatchNo != null)
                                    {
                                        strBatchNo = Ctrl_D_BatchNo.ShowText;
                                    }


                                    string strGoodsID_Color_Size = "";
                                    if (Ctrl_D_Stock_Position != null)
                                    {
                                        strGoodsID_Color_Size = Ctrl_D_Stock_Position.ReturnID;
                                    }

                                    // The shown value is the stock quantity for the goods, batch,
                                    // stock and position, not the goods id.
                                    ctrlDatas.ShowText = User_ChangeClass.SelectStockNum(context, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), strBatchNo, strSupcustID, strGoodsID_Color_Size);
                                }
                                break;

                            // Text columns are made read-only unless IsBatchonType clears that
                            // through the ref argument. Both paths then leave the switch.
                            case D_ColumnValue.Text:
                            case D_ColumnValue.NText:
                                ctrlDatas.IsReadOnly = true;

                                if (!User_ChangeClass.IsBatchonType(this, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), ref ctrlDatas))
                                {
                                    break;
                                }
                                break;
                            case D_ColumnDetail.TaxRate:
                                // Tax rate is filled only when its list is first built, and then
                                // takes the first row. Later binds keep the current choice.
                                if (ctrlDatas.ComBoxDataTable == null)
                                {
                                    if (Goods_Select_DataSet.Tables.Contains(strConfigID + D_DataTableDataSet.Goods_Select_DataSet))
                                    {
                                        ctrlDatas.ComBoxDataTable = Goods_Select_DataSet.Tables[strConfigID + D_DataTableDataSet.Goods_Select_DataSet].Copy();
                                    }
                                    else
                                    {
                                        ctrlDatas.ComBoxDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(context, ctrlDatas.Ctrl_DataRow["SelectSql"].ToString());
                                    }
                                    ctrlDatas.ComBox_Items = new string[] { "" };
                                    if (ctrlDatas.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        ctrlDatas.ComBox_Items = new string[ctrlDatas.ComBoxDataTable.Rows.Count + 1];
                                    }
                                    for (int k = 0; k < ctrlDatas.ComBoxDataTable.Rows.Count; k++)
                                    {
                                        ctrlDatas.ComBox_Items[k] = ctrlDatas.ComBoxDataTable.Rows[k][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1]].ToString();
                                    }
                                    ctrlDatas.ComBox_Items[ctrlDatas.ComBoxDataTable.Rows.Count] = "";

                                    if (ctrlDatas.ComBoxDataTable.Rows.Count > 0)
                                    {
                                        ctrlDatas.ReturnID = ctrlDatas.ComBoxDataTable.Rows[0][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[0]].ToString();
                                        ctrlDatas.ShowText = ctrlDatas.ComBoxDataTable.Rows[0][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1]].ToString();
                                        ctrlDatas.Ctrl_SelectDataRow = ctrlDatas.ComBoxDataTable.Rows[0];
                                        ctrlDatas.ComBoxItem_Index = 0;
                                    }
                                }
                                break;
                            default:
                                try
                                {
                                    // Calendar defaults are keywords. Current_Month gives the bill
                                    // start year and month, Current_Time gives the bill start year
                                    // and month with today's day, and New_Time gives today's date.
                                    // Any other default leaves the control unchanged.
                                    if (ctrlDatas.CtrlType == D_Ctrl_Table.Calendar)
                                    {
                                        if (ctrlDatas.Ctrl_DataRow["DefaultValue"].ToString() != "")
                                        {
                                            string strDefaultValue = ctrlDatas.Ctrl_DataRow["DefaultValue"].ToString().ToUpper();
                                            switch (strDefaultValue)
                                            {
                                                case D_Static_FPrompt.Current_Month:
                                                    ctrlDatas.ShowText = CommonVariable.Bill_StartDate.ToString("yyyy-MM");
                                                    break;
                                                case D_Static_FPrompt.Current_Time:
                                                    ctrlDatas.ShowText = CommonVariable.Bill_StartDate.ToString("yyyy-MM") + "-" + DateTime.Now.ToString("dd");
                                                    break;
                                                case D_Static_FPrompt.New_Time:
                                                    ctrlDatas.ShowText = DateTime.Now.ToString("yyyy-MM-dd");
                                                    break;
                                                default:
                                                    break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A read-only control that already shows text is skipped
                                        // completely. continue moves straight to the next control.
                                        if (ctrlDatas.ShowText != "" && Convert.ToBoolean(ctrlDatas.Ctrl_DataRow["ReadOnly"]))
                                        {
                                            continue;
                                        }
                                        // Only plain ComBox builds a list here. Other dropdown
                                        // kinds that reach this point do not.
                                        if (ctrlDatas.CtrlType == D_Ctrl_Table.ComBox && ctrlDatas.ComBoxDataTable == null)//下拉框
                                        {
                                            if (Goods_Select_DataSet.Tables.Contains(strConfigID + D_DataTableDataSet.Goods_Select_DataSet))
                                            {
                                                ctrlDatas.ComBoxDataTable = Goods_Select_DataSet.Tables[strConfigID + D_DataTableDataSet.Goods_Select_DataSet].Copy();
                                            }
                                            else
                                            {
                                                ctrlDatas.ComBoxDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(context, User_ChangeClass.Bill_Select_Before_Judge(this, BillName, Bill_TypeID, ref M_CtrlList, ref D_CtrlList, ref ctrlDatas, ctrlDatas.Ctrl_DataRow["SelectSql"].ToString(), false, SelectRow), null);
                                            }
                                            ctrlDatas.ComBox_Items = new string[] { "" };
                                            if (ctrlDatas.ComBoxDataTable.Rows.Count > 0)
                                            {
                                                ctrlDatas.ComBox_Items = new string[ctrlDatas.ComBoxDataTable.Rows.Count + 1];
                                            }
                                            for (int k = 0; k < ctrlDatas.ComBoxDataTable.Rows.Count; k++)
                                            {
                                                ctrlDatas.ComBox_Items[k] = ctrlDatas.ComBoxDataTable.Rows[k][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1]].ToString();
                                            }
                                            ctrlDatas.ComBox_Items[ctrlDatas.ComBoxDataTable.Rows.Count] = "";
                                        }
                                        if (SelectRow.Table.Columns.Contains(ctrlDatas.Ctrl_DataRow["FindPrompt"].ToString()))
                                        {
                                            ctrlDatas.ShowText = SelectRow[ctrlDatas.Ctrl_DataRow["FindPrompt"].ToString()].ToString();
                                        }
                                        else
                                        {
                                            try
                                            {
                                                ctrlDatas.ShowText = ctrlDatas.Ctrl_DataRow["DefaultValue"].ToString();
                                            }
                                            catch
                                            {
                                            }
                                            // A default given as display text is turned into a
                                            // selection by matching the display column, ignoring
                                            // case and spaces. If nothing matches, both text and
                                            // id are left blank.
                                            try
                                            {
                                                if (ctrlDatas.CtrlType == D_Ctrl_Table.ComBox)
                                                {
                                                    string strShowText = ctrlDatas.ShowText;
                                                    ctrlDatas.ReturnID = "";
                                                    ctrlDatas.ShowText = "";
                                                    for (int j = 0; j < ctrlDatas.ComBoxDataTable.Rows.Count; j++)
                                                    {
                                                        if (strShowText.Trim().ToUpper() == ctrlDatas.ComBoxDataTable.Rows[j][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1]].ToString().Trim().ToUpper())
                                                        {
                                                            ctrlDatas.ReturnID = ctrlDatas.ComBoxDataTable.Rows[j][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[0]].ToString();
                                                            ctrlDatas.ShowText = ctrlDatas.ComBoxDataTable.Rows[j][ctrlDatas.Ctrl_DataRow["SelectSql"].ToString().Split(',')[1]].ToString();
                                                            ctrlDatas.Ctrl_SelectDataRow = D_CtrlList[i].ComBoxDataTable.Rows[j];
                                                            ctrlDatas.ComBoxItem_Index = j;
                                                        }

                                                    }
                                                }
                                            }
                                            catch
                                            {

                                            }
                                        }

                                        // Whatever was matched above, the id of a dropdown is
                                        // finally taken from the goods row column named by
                                        // ConfigID. When that column is missing, the exception
                                        // keeps the earlier id.
                                        if (ctrlDatas.CtrlType == D_Ctrl_Table.MultComBox || ctrlDatas.CtrlType == D_Ctrl_Table.ComBox)
                                        {
                                            try
                                            {
                                                ctrlDatas.ReturnID = SelectRow[ctrlDatas.Ctrl_DataRow["ConfigID"].ToString()].ToString();
                                            }
                                            catch
                                            {

                                            }
                                        }
                                    }
                                }
                                catch
                                {
                                    // On any failure in this branch, an editable control falls
                                    // back to its configured default.
                                    if (!Convert.ToBoolean(ctrlDatas.Ctrl_DataRow["ReadOnly"]))
                                    {
                                        ctrlDatas.ShowText = ctrlDatas.Ctrl_DataRow["DefaultValue"].ToString();
                                    }
                                }
                                break;
                        }
                    }
                }
                // Item images are loaded only when barcode handling is requested and not during
                // fast scanning.
                if (m_BitmapAdapters != null && IsDCtrl_ShowImage && !Is_FastBarcode)
                {
                    if (IsExecuteBarcode)
                    {
                        m_BitmapAdapters.Detail_Image_Select(context, BillName, SelectRow[D_GoodsID_ColumnName].ToString(), SelectRow, ref Image_D_Ctrl_Bmp);
                    }

                }


                //扩展用户的表体控件
                if (m_BitmapAdapters != null)
                {
                    // Hook that lets the extension adapter adjust header and detail controls after
                    // the standard fill.
                    m_BitmapAdapters.Fill_Ctrl_Last(context, ref M_CtrlList, ref D_CtrlList, ref SelectRow);
                }
                // The scanned values are cleared here so that the next bind does not apply them
                // again.
                BarCodeReturnValue = null;


                // The preloaded tables are no longer needed. Controls hold copies made with
                // Copy(), so disposing the set does not clear their lists.
                Goods_Select_DataSet.Dispose();

                //快速扫描
                if (Is_FastBarcode)
                {
                    string strBarValue = "";

                    // In fast-scan mode the line is added at once without user confirmation. Any
                    // message it returns is shown and passed back to the caller.
                    strBarValue = AddGoodsList(context, null, -1, true);

                    if (strBarValue != "")
                    {
                        ((Activity)context).RunOnUiThread(() =>
                        {
                            User_MultiTip_ChangeClass.LoadTip_Show(strBarValue);
                        });
                    }
                    return strBarValue;
                }

                // Reached only outside fast-scan mode. The follow-up binding runs only when
                // barcode handling was requested.
                if (IsExecuteBarcode)
                {
                    DD_H_Bind(context);
                }

            }
            catch (Exception ex)
            {
                // Errors are shown to the user except during fast scanning, where they are
                // swallowed and the method returns "".
                if (!Is_FastBarcode)
                {
                    FunctionSet.MessgeError(context, ex, "", Language.Language_Tip_Bind_Last, BillName ?? "");
                }
            }
            return "";
        }
        #endregion
    }
}
