/*
 * Builds a DataTable filter expression from the detail controls marked Ctrl_ShowFilter, then uses
 * it to pick one row from D_DataTable_Source. User_ChangeClass approves each column and may then
 * rewrite the whole expression. Each approved control adds one term, joined with " and ", and the
 * shape of the term depends on the control's DataType and ColumnType. When several rows match, the
 * first whose 数量 exceeds its D_Qty_ColumnName value is returned; otherwise the first match is
 * returned. An empty filter, no match or any exception gives null, and an exception is also
 * reported through MessgeError.
 */
using System;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;

using System.Data;

using FentaRix;
using static FentaRix.Struct_Class;

using XH_Bill;


namespace XH_Bill_SN
{
    public partial class Bill_SN_Check_Activity : Activity
    {
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]protected virtual DataRow FindGoodsList_Old()
        {
            try
            {
                //***********过滤字符串

                string dFilter = "";
                // dFilter starts empty, and every branch below tests for empty to decide whether
                // to prepend " and ". This keeps the first term free of a leading conjunction.
                for (int i = 0; i < D_CtrlList.Count; i++)
                {
                    CtrlMessage tCtrlMsg = D_CtrlList[i];
                    if (Convert.ToBoolean(tCtrlMsg.Ctrl_DataRow["Ctrl_ShowFilter"]))
                    {
                        string txtQty = tCtrlMsg.Ctrl_DataRow["Column_QTY"].ToString();
                        // The displayed text is the default value. For the list-index and
                        // list-dialog control types, ReturnID replaces it. The type match is
                        // case-insensitive because both sides are upper-cased.
                        String tx字段值 = tCtrlMsg.ShowText;
                        if (tCtrlMsg.CtrlType.ToUpper() == "CTRL_AUTO_LISTINDEX".ToUpper() || tCtrlMsg.CtrlType.ToUpper() == "control_listDialogSelect".ToUpper())
                        {
                            tx字段值 = tCtrlMsg.ReturnID;
                        }
                        // Only columns that Check_Is_SourceGoods_Filer approves for this BillName,
                        // Source_BillName and value add a term; rejected columns leave dFilter
                        // unchanged.
                        if (User_ChangeClass.Check_Is_SourceGoods_Filer(this, BillName, Source_BillName, tCtrlMsg.Ctrl_DataRow["Column_Name"].ToString(), tx字段值))
                        {
                            if (tCtrlMsg.DataType.ToUpper() == "SYSTEM.STRING".ToUpper() || tCtrlMsg.DataType.ToUpper() == "Text".ToUpper())
                            {
                                // An empty text value still restricts the column. It either limits
                                // the column to Column_QTY or the String_AllGoods resource text,
                                // or excludes that resource text.
                                if (tx字段值 == null || tx字段值.Trim() == "")
                                {

                                    Boolean bQty = false;
                                    // Column_QTY is used only when it is non-empty and IsNumberic
                                    // accepts it; otherwise the not-equal term below is built.
                                    if (txtQty != "" && FentaRix.Global_Variables.FunctionSet.IsNumberic(txtQty))
                                    {
                                        bQty = true;
                                    }
                                    if (bQty)
                                    {
                                        if (dFilter == "")
                                        {
                                            // Example: Column_QTY "5" gives Col in ('5','<all-goods
                                            // text>'), a two-value list matched with 'in'.
                                            dFilter = tCtrlMsg.Ctrl_DataRow["Column_Name"].ToString() + " in ('" + txtQty + "','" + this.GetResoures(Resource.String.String_AllGoods) + "')";
                                        }
                                        else
                                        {
                                            dFilter += " and " + tCtrlMsg.Ctrl_DataRow["Column_Name"].ToString() + " in ('" + txtQty + "','" + this.GetResoures(Resource.String.String_AllGoods) + "')";
                                        }
                                    }
                                    else
                                    {
                                        if (dFilter == "")
                                        {
                                            dFilter = tCtrlMsg.Ctrl_DataRow["Column_Name"].ToString() + "<>'" + this.GetResoures(Resource.String.String_AllGoods) + "'";
                                        }
                                        else
                                        {
                                            dFilter += " and " + tCtrlMsg.Ctrl_DataRow["Column_Name"].ToString() + "<>'" + this.GetResoures(Resource.String.String_AllGoods) + "'";
                                        }
                                    }
                                }
                                else
                                {
                                    if (dFilter == "")
                                    {
                                        // Non-empty text compares by quoted equality, e.g. column
                                        // Color with value Red gives Color='Red'.
                                        dFilter = tCtrlMsg.Ctrl_DataRow["Column_Name"].ToString() + "='" + tx字段值 + "'";
                                    }
                                    else
                                    {
                                        dFilter += " and " + tCtrlMsg.Ctrl_DataRow["Column_Name"].ToString() + "='" + tx字段值 + "'";
                                    }
                                }
                            }
                            else if (tCtrlMsg.DataType.ToUpper() == "Boolean".ToUpper() && Convert.ToString(D_DataTable.Columns[tCtrlMsg.Ctrl_DataRow["Column_Name"].ToString()].DataType) == "System.Int32")
                            {
                                // This branch is for a Boolean control whose source column is
                                // Int32. The value compares unquoted, and -1 also matches, e.g.
                                // value 1 gives (Col=1 or Col=-1).
                                if (dFilter == "")
                                {
                                    if (tx字段值 == null || tx字段值.Trim() == "")
                                    {
                                        // An empty value here excludes the String_AllGoods text,
                                        // the same as the empty-text case.
                                        dFilter = tCtrlMsg.Ctrl_DataRow["Column_Name"].ToString() + "<>'" + this.GetResoures(Resource.String.String_AllGoods) + "'";
                                    }
                                    else
                                    {
                                        // This or-pair is parenthesised, as later terms are, so the
                                        // following " and " does not bind to just one side.
                                        dFilter = "(" + tCtrlMsg.Ctrl_DataRow["Column_Name"].ToString() + "=" + tx字段值 + " or " + tCtrlMsg.Ctrl_DataRow["Column_Name"].ToString() + "=-1)";
                                    }
                                }
                                else
                                {
                                    if (tx字段值 == null || tx字段值.Trim() == "")
                                    {
                                        dFilter += " and " + tCtrlMsg.Ctrl_DataRow["Column_Name"].ToString() + "<>'" + this.GetResoures(Resource.String.String_AllGoods) + "'";
                                    }
                                    else
                                    {
                                        dFilter += " and (" + tCtrlMsg.Ctrl_DataRow["Column_Name"].ToString() + "=" + tx字段值 + " or " + tCtrlMsg.Ctrl_DataRow["Column_Name"].ToString() + "=-1)";
                                    }
                                }
                            }
                            else if (tCtrlMsg.ColumnType == "autoIncrement" && this.PackageName.ToUpper() == "XH_Bill_BP".ToUpper())
                            {
                                // This branch applies only to autoIncrement columns when
                                // PackageName upper-cases to XH_Bill_BP. The term ties 单据明细ID,
                                // 单据明细预备 and 备注1 to this column, and ties the column to the
                                // control value, all unquoted.
                                if (dFilter == "")
                                {
                                    dFilter = "单据明细ID=" + tCtrlMsg.Ctrl_DataRow["Column_Name"].ToString() + "  and " + tCtrlMsg.Ctrl_DataRow["Column_Name"].ToString() + "=" + tx字段值 + "  and 单据明细预备=" + tCtrlMsg.Ctrl_DataRow["Column_Name"].ToString() + "  and 备注1=" + tCtrlMsg.Ctrl_DataRow["Column_Name"].ToString();
                                }
                                else
                                {
                                    dFilter += " and 单据明细ID=" + tCtrlMsg.Ctrl_DataRow["Column_Name"].ToString() + "  and " + tCtrlMsg.Ctrl_DataRow["Column_Name"].ToString() + "=" + tx字段值 + "  and 单据明细预备=" + tCtrlMsg.Ctrl_DataRow["Column_Name"].ToString() + "  and 备注1=" + tCtrlMsg.Ctrl_DataRow["Column_Name"].ToString();
                                }
                            }
                            else
                            {
                                // Any other data type adds a self-equality on the column plus an
                                // unquoted comparison to the value, e.g. Qty=Qty  and Qty=3.
                                if (dFilter == "")
                                {
                                    dFilter = tCtrlMsg.Ctrl_DataRow["Column_Name"].ToString() + "=" + tCtrlMsg.Ctrl_DataRow["Column_Name"].ToString() + "  and " + tCtrlMsg.Ctrl_DataRow["Column_Name"].ToString() + "=" + tx字段值;
                                }
                                else
                                {
                                    dFilter += " and " + tCtrlMsg.Ctrl_DataRow["Column_Name"].ToString() + "=" + tCtrlMsg.Ctrl_DataRow["Column_Name"].ToString() + "  and " + tCtrlMsg.Ctrl_DataRow["Column_Name"].ToString() + "=" + tx字段值;
                                }
                            }
                        }
                    }
                }
                // The finished expression is passed by ref, so Bill_FindGoodsList_Filter may
                // rewrite it using the barcode checkbox state and Ctrl_D_GoodsNumber. The
                // emptiness test below sees that rewritten result, not the loop's output.
                User_ChangeClass.Bill_FindGoodsList_Filter(null, BillName, ref dFilter, true, Source_BillName, true, Check_Barcode.Checked, Ctrl_D_GoodsNumber);
                //***************数据过滤
                if (dFilter != "")
                {
                    // Select parses dFilter as a DataTable expression, so a term it cannot parse
                    // throws and ends in the catch.
                    DataRow[] sRowsG = D_DataTable_Source.Select(dFilter);
                    if (sRowsG.Length > 1)
                    {
                        for (int i = 0; i < sRowsG.Length; i++)
                        {
                            if (Convert.ToDouble(sRowsG[i]["数量"]) > Convert.ToDouble(sRowsG[i][this.D_Qty_ColumnName]))
                            {
                                return sRowsG[i];
                            }
                        }
                        // No matched row has 数量 above its taken quantity, so the first match is
                        // returned anyway.
                        return sRowsG[0];
                    }
                    else if (sRowsG.Length == 1)
                    {
                        return sRowsG[0];
                    }
                }
                // Reached when the expression is empty after the rewrite or Select matches no row.
                return null;
            }
            catch (Exception ex)
            {
                // Errors from building, rewriting or evaluating the filter are reported with
                // BillName, and null is returned just as for no match.
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "单据选用错误， 请确认单据来源是否正确！", BillName, true);
                return null;
            }
        }
    }
}
