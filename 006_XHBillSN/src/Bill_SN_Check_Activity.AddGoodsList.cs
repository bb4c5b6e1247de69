/*
 * Adds a scanned or selected item to the detail table of a checking bill that draws on a source
 * bill, and keeps the on-screen row, quantity and amount summary in step. AddGoodsList validates
 * the entry, decides whether to add a new row from the source bill, update an existing row or
 * refuse. It then attaches any serial numbers to the resulting row. It relies on state shared
 * across the partial class: SelectRow holds the pending item, D_DataTable holds the bill's rows,
 * and D_DataTable_Source holds the source rows. SumValue and GoodsSumValue rebuild the summary
 * text from D_DataTable after each change.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;
using System;
using System.Data;
using System.Linq;
using XH_Bill;

using OleDB = Mono.Data.Sqlite;

using FentaRix;
using System.Runtime.CompilerServices;

namespace XH_Bill_SN
{
    /// <summary>
    /// 单据引用选择
    /// </summary>
    public partial class Bill_SN_Check_Activity : Activity
    {
        #region "增加明细表商品"
        /// <summary>
        /// 增加明细表商品(只显示指定数据列)
        /// </summary>
        /// <param name="context">上下文</param>
        /// <param name="Add_SN_Table">增加的串号列表,可以为空</param>
        /// <param name="IsReSetD_LayOut">是否需重置明细表数据</param>
        /// <param name="DelRow">所扫描的商品,不存在则为空</param>
        /// <returns>错误信息</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected virtual string AddGoodsList(Context context, DataTable Add_SN_Table, bool IsReSetD_LayOut = false, DataRow DelRow = null)
        {
            // Empty means no error. Several early exits below, and the dialog paths, also leave it
            // empty even though nothing is added.
            string Error_String = "";

            try
            {
                // With no pending item there is nothing to add. A successful add clears SelectRow
                // at the end, so a repeated call without a new selection stops here.
                if (SelectRow == null)
                {
                    return Error_String;
                }
                #region "必输项里是否都有输入或选择"
                if (!Global_Variables.FunctionSet.NotNull_Check(context, ref D_CtrlList, BillName, ref Error_String))
                {
                    // In fast barcode mode no sound is played; the caller receives only the error
                    // text.
                    if (!Is_FastBarcode)
                    {
                        ((Activity)(context)).RunOnUiThread(delegate ()
                        {
                            PlaySound();
                        });
                    }
                    return Error_String;
                }
                #endregion

                #region "特殊方法"
                // When serial numbers are supplied, the quantity field is overwritten with their
                // count. For example, three serial rows make the entered quantity "3", and that
                // count is used in the remaining-quantity checks below. Failures here are ignored.
                if (Add_SN_Table != null)
                {
                    try
                    {
                        if (Add_SN_Table.Rows.Count > 0 && Ctrl_D_GoodsNumber != null)
                        {
                            Ctrl_D_GoodsNumber.ShowText = Add_SN_Table.Rows.Count.ToString();
                        }
                    }
                    catch
                    {
                    }
                }
                #endregion

                #region "增加之前判断"
                try
                {
                    // The bill-level check may refuse the add and fill Error_String through ref. A
                    // refusal plays the warning sound rather than the normal one.
                    bool result = User_ChangeClass.Add_Goods_Before_Judge(context, BillName, Bill_TypeID,
                            D_DataTable, SN_Privilege.SN_Table, Add_SN_Table, SelectRow,
                            ref M_CtrlList, ref D_CtrlList, true, false,ref Error_String);
                    if (!result)
                    {
                        if (!Is_FastBarcode)
                        {
                            ((Activity)(context)).RunOnUiThread(delegate ()
                            {
                                PlayDefineSound("WARN");
                            });
                        }
                        return Error_String;
                    }
                }
                catch (Exception ex)
                {
                    // An exception in the pre-add check is turned into the returned error instead
                    // of reaching the outer handler.
                    Error_String = ex.Message;
                    return Error_String;
                }
                #endregion

                #region "增加明细行商品"
                bool IsNotSource = false;
                // An optional handler can veto the add before any row is looked up or changed.
                if (billCheckHandler != null)
                {
                    bool Isok = true;
                    billCheckHandler.AddGoodsList_Before(context, ref Isok);
                    if (!Isok)
                    {
                        return Error_String;
                    }
                }
                // GoodsRow is the matching row already in this bill. Old_GoodsRow is the matching
                // source-bill row that still has quantity to check.
                DataRow GoodsRow = FindGoodsList();			//新增情况是否存在当前单据中
                DataRow Old_GoodsRow = FindGoodsList_Old();			//新增情况是否存在当前单据中
                if (GoodsRow != null)
                {
                    //找到有剩余数量时的行
                    int GoodsID = Convert.ToInt32(GoodsRow["GoodsID"]);
                    // When the item is already in the bill, the first source row whose FitID
                    // equals its GoodsID replaces Old_GoodsRow, but only if its Qty still exceeds
                    // the checked quantity.
                    if (GoodsID != -1)
                    {
                        DataRow[] SelDrs = D_DataTable_Source.Select("FitID=" + GoodsID);
                        if (SelDrs.Length > 0)
                        {
                            if (Convert.ToDouble(SelDrs[0]["Qty"]) > Convert.ToDouble(SelDrs[0][D_Qty_ColumnName]))
                            {
                                Old_GoodsRow = SelDrs[0];
                            }
                        }
                    }
                }

                // IsNext stays true only when a row was actually added or updated. Serial
                // recording, sound, summary refresh and clearing all depend on it.
                bool IsNext = true;
                DataRow D_NewRow = GoodsRow;

                if (GoodsRow == null)
                {
                    // Tells the closing handler call that the item was not already in this bill.
                    IsNotSource = true;
                    #region "当前单据没找到新增所验单"
                    if (Old_GoodsRow == null)
                    {
                        // With neither a bill row nor a source row, fast barcode mode rejects the
                        // scan outright.
                        if (Is_FastBarcode)
                        {
                            Error_String = "扫描的商品不存在或没有对应剩余数量,不允许新增!";
                            return Error_String;
                        }

                        IsNext = false;
                        bool ShowMessage = true;
                        // The called method decides through ShowMessage whether the user should be
                        // asked to save the bill first. Otherwise the entry is discarded and the
                        // summary redrawn.
                        User_ChangeClass.CheckBill_GoodsNotSource_IsTrue(context, BillName, Source_BillName, SelectRow[D_GoodsID_ColumnName].ToString(),
                            D_CtrlList, D_DataTable, D_DataTable_Source, null, null, AllowNoSource, ref ShowMessage);
                        if (ShowMessage)
                        {
                            User_Dialog aa = new User_Dialog(this, Resource.Style.MyDialog);
                            aa.SetMessage("单据需保存,是否先保存单据?");
                            aa.SetButton2("取消");
                            aa.SetButton1("确定", RefreshGoodsSummary);
                            aa.SetCancelable(false);
                            aa.Show();
                        }
                        else
                        {
                            Clear_D_CtrlListText_Value();
                            Clear_D_CtrlListText_UI();

                            currentBarcode = "";

                            // Builds the same row/quantity/amount text as SumValue, but directly
                            // on the calling thread.
                            GoodsNumTextView.Text = D_DataTable.Rows.Count.ToString() + "行 " +
                                       GoodsSumValue(D_Qty_ColumnName, "数量") + "个 " +
                                       GoodsSumValue(M_SqlRow["I_PriceName"].ToString(), "金额") + "元 ";
                        }
                    }
                    else
                    {
                        // Qty is the quantity already checked against the source row, and Old_Qty
                        // is the source row's total.
                        double Qty = Convert.ToDouble(Old_GoodsRow[D_Qty_ColumnName]);
                        double Old_Qty = Convert.ToDouble(Old_GoodsRow["Qty"]);
                        double New_Qty = Convert.ToDouble(Ctrl_D_GoodsNumber.ShowText);

                        // The add is refused when it would exceed the source total. Example:
                        // source 10, already checked 8, entering 3 gives 10 < 11, so it is
                        // refused; entering 2 gives 10 < 10, which is false, so it is allowed.
                        if (Old_Qty < Qty + New_Qty)
                        {
                            if (Is_FastBarcode)
                            {
                                Error_String = "扫描的商品数量超过验单剩余数量,不允许新增!";
                                return Error_String;
                            }

                            IsNext = false;
                            User_Dialog aa = new User_Dialog(this, Resource.Style.MyDialog);
                            aa.SetTitle(Android.Resource.String.DialogAlertTitle);
                            aa.SetMessage("扫描的商品数量超过验单剩余数量");
                            aa.SetButton2("取消");
                            aa.SetButton1("确定", RefreshGoodsSummaryOnChange);
                            aa.SetCancelable(false);
                            aa.Show();
                        }
                        else
                        {
                            // Not yet in the bill but within the source quantity, so a new detail
                            // row is created from the source row.
                            D_NewRow = GoodsList_Add(context, Old_GoodsRow);
                        }
                    }
                    #endregion
                }
                else
                {
                    if (Old_GoodsRow != null)
                    {
                        #region "合并行"
                        double Qty = Convert.ToDouble(Old_GoodsRow[D_Qty_ColumnName]);
                        double Old_Qty = Convert.ToDouble(Old_GoodsRow["Qty"]);
                        double New_Qty = Convert.ToDouble(GoodsRow[D_Qty_ColumnName]);
                        double Add_Qty = Convert.ToDouble(Ctrl_D_GoodsNumber.ShowText);

                        // Same limit as for new rows, but the increment comes from the quantity
                        // field and is added to the source row's checked quantity.
                        if (Old_Qty < Qty + Add_Qty)
                        {
                            if (Is_FastBarcode)
                            {
                                Error_String = "扫描的商品数量超过验单剩余数量,不允许新增!";
                                return Error_String;
                            }

                            IsNext = false;
                            User_Dialog aa = new User_Dialog(this, Resource.Style.MyDialog);
                            aa.SetTitle(Android.Resource.String.DialogAlertTitle);
                            aa.SetMessage("扫描的商品数量超过验单剩余数量");
                            aa.SetButton2("取消");
                            aa.SetButton1("确定", RefreshGoodsSummaryOnLoad);
                            aa.SetCancelable(false);
                            aa.Show();
                        }
                        else
                        {
                            // The global display mode chooses which update routine merges the
                            // quantity into the existing row.
                            if (Global_Variables.Is_DataGridView)
                            {
                                D_NewRow = GoodsList_Updata2(context, GoodsRow, Old_GoodsRow);
                            }
                            else
                            {
                                D_NewRow = GoodsList_Updata(context, GoodsRow, Old_GoodsRow);
                            }
                        }
                        #endregion
                    }
                    else
                    {
                        // The item is in the bill but no source row with remaining quantity was
                        // found, so the row is updated without any remaining-quantity check.
                        if (Global_Variables.Is_DataGridView)
                        {
                            D_NewRow = GoodsList_Updata2(context, GoodsRow, Old_GoodsRow);
                        }
                        else
                        {
                            D_NewRow = GoodsList_Updata(context, GoodsRow, Old_GoodsRow);
                        }
                    }
                }
                #endregion

                if (IsNext)
                {
                    #region "增加商品串号记录"
                    if (Add_SN_Table != null)
                    {
                        if (Add_SN_Table.Rows.Count > 0)
                        {
                            //非串号仓库则串号就使用单据仓库
                            string Stock_ID = "";
                            // The detail stock is preferred, then the bill's stock. If neither
                            // control exists, the stock ID stays empty.
                            if (Ctrl_D_Stock != null)
                            {
                                Stock_ID = Ctrl_D_Stock.ReturnID;
                            }
                            else if (Ctrl_Bill_Stock != null)
                            {
                                Stock_ID = Ctrl_Bill_Stock.ReturnID;
                            }
                            for (int j = 0; j < Add_SN_Table.Rows.Count; j++)
                            {

                                // Each serial is added against D_NewRow, passed by ref, so the row
                                // can be replaced or altered per serial. Is_Out 0 maps to false
                                // and any other value maps to true.
                                SN_ChangeClass.GoodsSN_AddRow(context, BillName, Bill_TypeID,
                                    SN_Privilege.Is_Out == 0 ? false : true, ref SN_Privilege.SN_Table, ref D_NewRow,
                                    Stock_ID, Add_SN_Table.Rows[j][SN_Privilege.Sn_SerialNumberColumn].ToString(), SN_Privilege.SN_TableName_CE,true);
                            }
                        }
                    }
                    #endregion

                    // Clears the entry values here; the sound and summary refresh are posted to
                    // the UI thread.
                    Clear_D_CtrlListText_Value();

                    ((Activity)context).RunOnUiThread(delegate ()
                    {
                        PlaySound();
                        SumValue();
                    });

                    // In barcode-only mode each barcode is remembered once in scannedBarcodes.
                    if (Bill_SN_Check_Activity.User_Privilege.IsBarCodeOnly)
                    {
                        if (!scannedBarcodes.Contains(currentBarcode))
                        {
                            scannedBarcodes.Add(currentBarcode);
                        }
                    }
                    currentBarcode = "";

                    if (SelectRow != null)
                    {
                        // Clearing the selection consumes it, so the same item is not added twice.
                        SelectRow = null;
                    }

                    if (billCheckHandler != null)
                    {
                        // IsNotSource tells the handler whether the item was newly taken from the
                        // source bill rather than already present.
                        billCheckHandler.AddGoodsList_Last(context, IsNotSource);
                    }
                }
            }
            catch (Exception ee)
            {
                // Unexpected errors are reported here rather than rethrown. The returned string
                // holds whatever was set before the failure, often empty.
                Global_Variables.FunctionSet.MessgeError(this, ee, "", "增加数据结构表商品时发生错误", BillName+"子类:AddGoodsList(Context)", true);
            }
            return Error_String;
        }
        #endregion

        #region "界面显示"
        /// <summary>
        /// 明细行:数量及金额(增加/删除时使用)
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        protected virtual void SumValue()
        {
            // Posted to the UI thread because callers may run elsewhere. The amount column name
            // comes from the bill's I_PriceName setting.
            this.RunOnUiThread(delegate ()
            {
                GoodsNumTextView.Text = D_DataTable.Rows.Count.ToString() + "行 " +
                                               GoodsSumValue(D_Qty_ColumnName, "数量") + "个 " +
                                               GoodsSumValue(M_SqlRow["I_PriceName"].ToString(), "金额") + "元 ";
            });
        }

        /// <summary>
        /// 金额合计
        /// </summary>
        /// <param name="ColumnName">数据列名</param>
        /// <param name="LabText">显示数量的栏位</param>
        /// <returns></returns>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public string GoodsSumValue(string ColumnName, string LabText)
        {
            // An empty column name yields no text at all, not even the label.
            if (ColumnName == "")
            {
                return "";
            }
            // Hides every total whose label contains the amount word when the user may not see
            // prices.
            if (User_Privilege.IsNotShowPrice && LabText.Contains("金额"))
            {
                return "";
            }
            try
            {
                double Price = 0;
                for (int i = 0; i < D_DataTable.Rows.Count; i++)
                {
                    try
                    {
                        // Cells that cannot be converted, such as nulls or a missing column, are
                        // skipped. For example, 1.5, an empty cell and 2 sum to 3.5.
                        Price = Price + Convert.ToDouble(D_DataTable.Rows[i][ColumnName]);
                    }
                    catch { }
                }
                // The label is prefixed to the total, which is passed to Double_Round with 2 as
                // its second argument.
                return LabText + Global_Variables.FunctionSet.Double_Round(Price.ToString(), 2);
            }
            catch
            {
                // Any failure outside the per-cell conversion falls back to the label followed by
                // 0.
                return LabText + "0";
            }
        }
        #endregion


    }
}
