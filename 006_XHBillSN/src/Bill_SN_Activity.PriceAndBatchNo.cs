/*
 * Two item-click handlers copy a chosen drop-down entry into whichever control last had key focus.
 * Each finds that control from LastKeyControlTag, maps the clicked list position to a row of the
 * control's ComBoxDataTable by matching the item text against the Code column, and then stores
 * that row, its index, a returned value and the display text on the control. The price handler
 * returns the row's ID column. The batch handler returns the Name column and also fills the stock
 * number, production date and expiry date controls from the same row. It then calls the bill
 * handler hook, hides the keyboard and either adds goods (scan mode) or refreshes the on-hand
 * quantity text (touch mode).
 */
using System;
using System.Data;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using FentaRix;
using static FentaRix.Global_Variables;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Database;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Provider;
using Android.Media;
using Android.Media.Projection;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Views.Animations;
using Android.Widget;
using Android.Speech.Tts;
using Java.Lang;
using Java.Util;
using Android.Util;
using static FentaRix.Struct_Class;
namespace XH_Bill_SN
{
    public partial class Bill_SN_Activity : Activity
    {
        // Price控件 值改变时的触发事件
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void Price_ItemSelected(object sender, AdapterView.ItemClickEventArgs e)
        {
            // A null event carries no position, so the click is ignored.
            if (e == null) { return; }
            try
            {

                int Tag = LastKeyControlTag;
                CtrlMessage MyCurrCtrl;
                if (Tag < 0)                     // 表体
                {
                    // Detail controls use negative tags offset by 100, for example Tag -103 gives
                    // Math.Abs(-103) - 100 = 3, which selects D_CtrlList[3]; zero or positive tags
                    // index the header list directly.
                    MyCurrCtrl = this.D_CtrlList[System.Math.Abs(Tag) - 100];
                }
                else                    //表头
                {
                    MyCurrCtrl = this.M_CtrlList[Tag];
                }
                // The clicked position is only the default row index; it is replaced below when
                // the adapter's item text matches a Code, because the adapter's list and the data
                // table need not be in the same order.
                int vCurrIndex = e.Position;
                // Any failure while remapping is swallowed, so the raw click position is kept.
                try
                {
                    if (sender != null)
                    {
                        string vStr = ((sender as ListView).Adapter as FentaRix.ComboxItemAdapter).ListItem[vCurrIndex].ItemText.ToString();
                        if (vStr != "")
                        {
                            // Single quotes are doubled so the text can sit inside
                            // DataTable.Select's quoted literal, for example O'Neil becomes
                            // 'O''Neil'; only the first matching row is used.
                            DataRow[] vArrRow = MyCurrCtrl.ComBoxDataTable.Select("Code" + " = '" + vStr.Replace("'", "''") + "'");
                            if (vArrRow.Length > 0)
                            {
                                vCurrIndex = MyCurrCtrl.ComBoxDataTable.Rows.IndexOf(vArrRow[0]);
                            }
                        }
                    }
                }
                catch
                {
                }

                // Only the upper bound is checked; a position past the last table row leaves the
                // control unchanged.
                if (vCurrIndex < MyCurrCtrl.ComBoxDataTable.Rows.Count)
                {
                    EditText MyCtrlName = (EditText)MyCurrCtrl.CtrlName;
                    MyCurrCtrl.Ctrl_SelectDataRow = MyCurrCtrl.ComBoxDataTable.Rows[vCurrIndex];
                    MyCurrCtrl.ComBoxItem_Index = vCurrIndex;
                    MyCurrCtrl.ReturnID = MyCurrCtrl.Ctrl_SelectDataRow["ID"].ToString();
                    MyCurrCtrl.ShowText = MyCurrCtrl.ReturnID;

                    // The EditText is written only when its text differs, so text-change handling
                    // does not run when the value is already shown.
                    if (MyCtrlName.Text != MyCurrCtrl.ShowText)
                    {
                        MyCtrlName.Text = MyCurrCtrl.ShowText;
                    }
                }

            }
            catch (System.Exception ex)
            {
                // Errors are reported through the shared helper, tagged with the method name and
                // the bill name, or empty when BillName is null.
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "Price_ItemSelected", this.BillName ?? "", true);
            }

        }

        // 整批控件 值改变时的触发事件，由于比较独立，在此单独处理。同时兼容扫码和触屏
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void BatchNo_ItemSelected(object sender, AdapterView.ItemClickEventArgs e)
        {
            int vCurrIndex = -1;
            // A call with no event, such as one made from code, selects the first row, index 0.
            if (sender == null && e == null) { vCurrIndex = 0; }
            else if (e == null) { vCurrIndex = 0; }
            else { vCurrIndex = e.Position; }


            try
            {
                int Tag = LastKeyControlTag;
                CtrlMessage MyCurrCtrl;
                if (Tag < 0)                     // 表体
                {
                    MyCurrCtrl = this.D_CtrlList[System.Math.Abs(Tag) - 100];
                }
                else                    //表头
                {
                    MyCurrCtrl = this.M_CtrlList[Tag];
                }

                // Unlike the price handler, a failure while remapping is not caught here and ends
                // the whole method in the outer catch.
                if (sender != null)
                {
                    string vStr = ((sender as ListView).Adapter as FentaRix.ComboxItemAdapter).ListItem[vCurrIndex].ItemText.ToString();
                    if (vStr != "")
                    {
                        DataRow[] vArrRow = MyCurrCtrl.ComBoxDataTable.Select("Code" + " = '" + vStr.Replace("'", "''") + "'");
                        if (vArrRow.Length > 0)
                        {
                            vCurrIndex = MyCurrCtrl.ComBoxDataTable.Rows.IndexOf(vArrRow[0]);
                        }
                    }
                }

                if (vCurrIndex < MyCurrCtrl.ComBoxDataTable.Rows.Count)
                {
                    EditText MyCtrlName = (EditText)MyCurrCtrl.CtrlName;
                    MyCurrCtrl.Ctrl_SelectDataRow = MyCurrCtrl.ComBoxDataTable.Rows[vCurrIndex];
                    MyCurrCtrl.ComBoxItem_Index = vCurrIndex;
                    // The batch control returns and shows the row's Name column rather than ID.
                    MyCurrCtrl.ReturnID = MyCurrCtrl.Ctrl_SelectDataRow["Name"].ToString();
                    MyCurrCtrl.ShowText = MyCurrCtrl.ReturnID;

                    if (MyCtrlName.Text != MyCurrCtrl.ShowText)
                    {
                        MyCtrlName.Text = MyCurrCtrl.ShowText;
                    }

                    if (Ctrl_D_StockNumber != null)
                    {
                        try
                        {
                            // The stock number is passed through DecmailToString before it is
                            // stored and shown; any failure leaves the stock control as it was.
                            string vStockNumber = FentaRix.Global_Variables.FunctionSet.DecmailToString(MyCurrCtrl.Ctrl_SelectDataRow["StockNumber"].ToString());// 存储号
                            Ctrl_D_StockNumber.ShowText = vStockNumber;
                            Ctrl_D_StockNumber.ReturnID = vStockNumber;
                            if ((((EditText)Ctrl_D_StockNumber.CtrlName).Text) != Ctrl_D_StockNumber.ShowText)
                            { ((EditText)Ctrl_D_StockNumber.CtrlName).Text = Ctrl_D_StockNumber.ShowText; }
                        }
                        catch { }
                    }
                    // 直接赋上生产日期与失效日期
                    try
                    {
                        if (Ctrl_D_BatchNo_ProductDate != null)
                        {
                            // The date text is parsed and reformatted with a format string read
                            // from stored resources; an empty or unparseable date throws and is
                            // skipped, keeping the previous value. Each date has its own try, so a
                            // failure on one does not block the other.
                            Ctrl_D_BatchNo_ProductDate.ReturnID = Convert.ToDateTime(MyCurrCtrl.Ctrl_SelectDataRow["ProductDate"].ToString()).ToString(Licensing.Core.ResourceStrings.ReadStoredString(6098));// 生产日期
                            Ctrl_D_BatchNo_ProductDate.ShowText = Ctrl_D_BatchNo_ProductDate.ReturnID;// 生产日期
                            if (((((EditText)Ctrl_D_BatchNo_ProductDate.CtrlName).Text) != Ctrl_D_BatchNo_ProductDate.ShowText))
                            { ((EditText)Ctrl_D_BatchNo_ProductDate.CtrlName).Text = Ctrl_D_BatchNo_ProductDate.ShowText; }
                        }
                    }
                    catch { }
                    try
                    {
                        if (Ctrl_D_BatchNo_ValidDate != null)
                        {
                            Ctrl_D_BatchNo_ValidDate.ReturnID = Convert.ToDateTime(MyCurrCtrl.Ctrl_SelectDataRow["ValidDate"].ToString()).ToString(Licensing.Core.ResourceStrings.ReadStoredString(6098));// 失效日期
                            Ctrl_D_BatchNo_ValidDate.ShowText = Ctrl_D_BatchNo_ValidDate.ReturnID;// 失效日期
                            if (((((EditText)Ctrl_D_BatchNo_ValidDate.CtrlName).Text) != Ctrl_D_BatchNo_ValidDate.ShowText))
                            { ((EditText)Ctrl_D_BatchNo_ValidDate.CtrlName).Text = Ctrl_D_BatchNo_ValidDate.ShowText; }
                        }
                    }
                    catch { }

                    if (billHandler != null)
                    {
                        // The hook receives the control by ref and the remapped table index, so it
                        // can change MyCurrCtrl after the standard fields are set.
                        billHandler.BatchNo_Select_After(this, ref MyCurrCtrl, vCurrIndex);
                    }

                    //Force Close
                    InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                    // The keyboard is closed using the edited control's window token, and the
                    // manager wrapper is disposed right after.
                    imm.HideSoftInputFromWindow(MyCtrlName.WindowToken, 0);
                    imm.Dispose();
                    // When DeleteButtonsHidden is set, processing stops here, so neither the
                    // auto-add nor the quantity refresh runs.
                    if (DeleteButtonsHidden) { return; }    //不再触发后续事件

                    // 扫码状态下，执行自动添加方法

                    if (Check_Barcode.Checked == true)
                    {
                        // In barcode mode, choosing a batch runs the add-goods action at once with
                        // null arguments.
                        this.Add_Goods_Enter_Click(null, null);
                    }
                    else
                    {
                        // 触屏状态下，更新物料的在库数量。
                        if (SelectRow != null)
                        {
                            try
                            {
                                if (statusTextView != null)
                                {
                                    // In touch mode with a goods row selected, the matching
                                    // goods-list row supplies the quantity from the
                                    // D_Qty_ColumnName column; when no row is found, 0 is shown.
                                    var vDataRow = this.FindGoodsList();
                                    if (vDataRow != null)
                                    { statusTextView.Text = FunctionSet.DecmailToString(vDataRow[this.D_Qty_ColumnName].ToString()) ?? ""; }
                                    else
                                    {
                                        statusTextView.Text = "0";
                                    }
                                }
                            }
                            catch { }
                        }
                    }

                }
            }
            catch (System.Exception ex)
            {
                // Any error outside the inner tries is reported with this method's name and the
                // bill name.
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "BatchNo_ItemSelected", this.BillName ?? "", true);
            }
        }

    }
}
