/*
 * Handles taps on the drop-down lists of the bill check screen: the first handler fills a field
 * from the row's Number column and the second from its BatchNo column. Both find the control that
 * opened the list through ComBox_CtrlIndex. They map the tapped adapter item back to a row of that
 * control's ComBoxDataTable by its text, then store the row and its index on the control and show
 * the value in its EditText. The batch handler also copies quantity and dates into other detail
 * controls, calls a BatchNo_Select_After hook and hides the keyboard. Unless IsChange is set, it
 * then either adds goods or refreshes the entered/system quantity label.
 */
namespace XH_Bill
{
    using Android.App;
    using Android.Content;
    using Android.Views;
    using Android.Widget;
    using Android.OS;
    using Android.Views.InputMethods;
    using FentaRix;
    using static FentaRix.Global_Variables;
    using static FentaRix.Struct_Class;
    using System;
    using System.Data;

    public partial class Bill_Check_Activity : Activity
    {
        //==================重新设置
        /// <summary>
        /// 单价被选择
        /// </summary>
        public virtual void Price_ItemSelected(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Without event args there is no tapped position, so this handler does nothing.
            if (e == null)
            {
                return;
            }
            try
            {
                //====================获击那个控件
                int i = ComBox_CtrlIndex;
                CtrlMessage DoBM = null;
                if (i >= 0)
                {
                    DoBM = M_CtrlList[i];
                }
                else
                {
                    // A negative index selects the detail list: for example -103 gives
                    // Math.Abs(-103) - 100 = 3, so D_CtrlList[3]; -100 gives D_CtrlList[0].
                    i = Math.Abs(i) - 100;
                    DoBM = D_CtrlList[i];
                }
                // This starts as the on-screen position, but the lookup below replaces it with the
                // matching row's index in ComBoxDataTable, which need not be the same number.
                int I = e.Position;
                // Any failure in this lookup is swallowed and the raw position is kept, for
                // example when the sender is not a ListView or its adapter is not a
                // ComboxItemAdapter.
                try
                {
                    //================按物料编码比较和选择
                    if (sender != null)
                    {
                        Object objKey = ((sender as ListView).Adapter as ComboxItemAdapter).ListItem[I].ItemText;
                        if (objKey != null && objKey.ToString() != "")
                        {
                            // Single quotes are doubled so the text stays one literal inside the
                            // DataTable.Select filter; when several rows share the Number, the
                            // first one is used.
                            DataRow[] drArr = DoBM.ComBoxDataTable.Select("Number='" + objKey.ToString().Replace("'", "''") + "'");
                            if (drArr != null && drArr.Length != 0)
                                I = DoBM.ComBoxDataTable.Rows.IndexOf(drArr[0]);
                        }
                    }
                }
                catch
                { }
                // A position past the last table row leaves the control and its text unchanged.
                if (I < DoBM.ComBoxDataTable.Rows.Count)
                {
                    // CtrlName holds the view itself; if it is not an EditText the cast throws and
                    // the error is reported below.
                    EditText editText = (EditText)DoBM.CtrlName;
                    DoBM.Ctrl_SelectDataRow = DoBM.ComBoxDataTable.Rows[I];
                    DoBM.ComBoxItem_Index = I;
                    //============赋值
                    DoBM.ReturnID = DoBM.Ctrl_SelectDataRow["Number"].ToString();
                    DoBM.ShowText = DoBM.ReturnID;
                    // The text is written only when it differs, so an unchanged value does not set
                    // the EditText again.
                    if (editText.Text != DoBM.ShowText)
                        editText.Text = DoBM.ShowText;
                }
            }
            catch (System.Exception ex)
            {
                // Any other failure is reported through MessgeError together with the current bill
                // name.
                FunctionSet.MessgeError(this, ex, "", "单据物料选择改变", "请确认单据名称:" + BillName, true);
            }
        }
        /// <summary>
        /// 批号被选择
        /// </summary>
        public virtual void BatchNo_ItemSelected(object sender, AdapterView.ItemClickEventArgs e)
        {
            int item_position = -1;
            // Unlike the first handler, missing event args fall back to position 0, so a call with
            // both arguments null selects the first batch row.
            if (sender == null && e == null)
            {
                item_position = 0;
            }
            else if (e == null)
            {
                item_position = 0;
            }
            else
            {
                item_position = e.Position;
            }
            try
            {
                int i = ComBox_CtrlIndex;
                CtrlMessage ctrM = null;
                if (i >= 0)
                {
                    ctrM = M_CtrlList[i];
                }
                else
                {
                    i = Math.Abs(i) - 100;
                    ctrM = D_CtrlList[i];
                }
                try
                {
                    //================按物料编码比较和选择
                    if (sender != null)
                    {
                        // With a null sender this lookup is skipped and row 0 of the table is used
                        // directly.
                        Object objKey = ((sender as ListView).Adapter as ComboxItemAdapter).ListItem[item_position].ItemText;
                        if (objKey != null && objKey.ToString() != "")
                        {
                            DataRow[] drArr = ctrM.ComBoxDataTable.Select("Number='" + objKey.ToString().Replace("'", "''") + "'");
                            if (drArr != null && drArr.Length != 0)
                                item_position = ctrM.ComBoxDataTable.Rows.IndexOf(drArr[0]);
                        }
                    }
                }
                catch
                { }
                if (item_position < ctrM.ComBoxDataTable.Rows.Count)
                {
                    EditText editText = (EditText)ctrM.CtrlName;
                    ctrM.Ctrl_SelectDataRow = ctrM.ComBoxDataTable.Rows[item_position];
                    ctrM.ComBoxItem_Index = item_position;
                    //============赋值
                    ctrM.ReturnID = ctrM.Ctrl_SelectDataRow["BatchNo"].ToString();
                    ctrM.ShowText = ctrM.ReturnID;
                    if (editText.Text != ctrM.ShowText)
                        editText.Text = ctrM.ShowText;
                    //========================赋予数量
                    if (Ctrl_D_StockNumber != null)
                    {
                        try
                        {
                            // The batch row's Qty is formatted by DecmailToString and written to
                            // the stock number control; if this fails, that control keeps its
                            // previous text.
                            string DecQty = FunctionSet.DecmailToString(ctrM.Ctrl_SelectDataRow["Qty"].ToString());
                            Ctrl_D_StockNumber.ShowText = DecQty;
                            Ctrl_D_StockNumber.ReturnID = DecQty;
                            if (((EditText)Ctrl_D_StockNumber.CtrlName).Text != Ctrl_D_StockNumber.ShowText)
                                ((EditText)Ctrl_D_StockNumber.CtrlName).Text = Ctrl_D_StockNumber.ShowText;
                        }
                        catch
                        {
                        }
                    }
                    //========================赋予批号生产日期
                    try
                    {
                        if (Ctrl_D_BatchNo_ProductDate != null)
                        {
                            // A value that Convert.ToDateTime cannot read throws here, the empty
                            // catch skips it, and the production date control keeps its old value.
                            Ctrl_D_BatchNo_ProductDate.ReturnID = Convert.ToDateTime(ctrM.Ctrl_SelectDataRow["ProduceDate"].ToString()).ToString("yyyy-MM-dd");
                            Ctrl_D_BatchNo_ProductDate.ShowText = Ctrl_D_BatchNo_ProductDate.ReturnID;
                            if (((EditText)Ctrl_D_BatchNo_ProductDate.CtrlName).Text != Ctrl_D_BatchNo_ProductDate.ShowText)
                                ((EditText)Ctrl_D_BatchNo_ProductDate.CtrlName).Text = Ctrl_D_BatchNo_ProductDate.ShowText;
                        }
                    }
                    catch
                    {
                    }
                    //========================赋予批号失效日期
                    try
                    {
                        if (Ctrl_D_BatchNo_ValidDate != null)
                        {
                            // The validity date follows the same rule: it is shown as yyyy-MM-dd,
                            // and an unreadable value leaves the control as it was.
                            Ctrl_D_BatchNo_ValidDate.ReturnID = Convert.ToDateTime(ctrM.Ctrl_SelectDataRow["ValidityDate"].ToString()).ToString("yyyy-MM-dd");
                            Ctrl_D_BatchNo_ValidDate.ShowText = Ctrl_D_BatchNo_ValidDate.ReturnID;
                            if (((EditText)Ctrl_D_BatchNo_ValidDate.CtrlName).Text != Ctrl_D_BatchNo_ValidDate.ShowText)
                                ((EditText)Ctrl_D_BatchNo_ValidDate.CtrlName).Text = Ctrl_D_BatchNo_ValidDate.ShowText;
                        }
                    }
                    catch
                    {
                    }
                    // The hook runs only after every field is filled, and receives the control by
                    // ref together with the final table row index.
                    if (Bill_Check_Event != null)
                        Bill_Check_Event.BatchNo_Select_After(this, ref ctrM, item_position);

                    //===========================关闭键盘
                    InputMethodManager imm = (InputMethodManager)GetSystemService(Context.InputMethodService);
                    // The keyboard is hidden for the batch field's window, and the manager is
                    // disposed straight after.
                    imm.HideSoftInputFromWindow(editText.WindowToken, HideSoftInputFlags.None);
                    imm.Dispose();
                    // When IsChange is set, the handler stops here, after the fields are filled
                    // but before any goods-list work.
                    if (IsChange)
                        return;
                    if (Check_Barcode.Checked)
                    {
                        // In barcode check mode the goods are added at once through AddGoodsList.
                        AddGoodsList(this, false, true);
                    }
                    else
                    {
                        //======================判断
                        try
                        {
                            // The quantity label is refreshed only while SelectRow is set; errors
                            // here are silently ignored.
                            if (SelectRow != null)
                            {
                                try
                                {
                                    if (TextView_Check_Number != null)
                                    {
                                        // The label reads entered/system: the D_Qty_ColumnName
                                        // value of FindGoodsList("") and the XTQty of
                                        // FindGoodsList_Old, for example "5/12", or "0/0" when
                                        // neither row is found.
                                        DataRow dr = FindGoodsList("");
                                        if (dr != null)
                                        {
                                            TextView_Check_Number.Text = FunctionSet.DecmailToString(dr[D_Qty_ColumnName].ToString()) + "";
                                        }
                                        else
                                        {
                                            TextView_Check_Number.Text = "0";
                                        }
                                        DataRow dt = FindGoodsList_Old();
                                        if (dt != null)
                                        {
                                            TextView_Check_Number.Text += "/" + FunctionSet.DecmailToString(dt["XTQty"].ToString());
                                        }
                                        else
                                        {
                                            TextView_Check_Number.Text += "/0";
                                        }
                                    }
                                }
                                catch { }
                            }
                        }
                        catch
                        { }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Failures in the batch handling are reported with the bill name.
                FunctionSet.MessgeError(this, ex, "", "批号ｉｔｅｍ", "" + BillName, true);
            }
        }
    }
}
