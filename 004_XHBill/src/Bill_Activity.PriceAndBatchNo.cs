using System;
using System.Linq;
using System.Timers;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using FentaRix;
using static FentaRix.Global_Variables;
using Android.Hardware;
using static FentaRix.Struct_Class;
using System.Data;
using Android.Graphics;
using Android.Media;
using Android.Provider;
using Android.Graphics.Drawables;
using Android.Bluetooth;
using Android.Net;
#if MISSING_NAMESPACE // no such library in the project; nothing in this file uses it
using Badge = Com.Readystatesoftware.Viewbadger.BadgeView;
#endif
using Java.IO;
using Android.Database;
using Android.Webkit;
using Android.Net.Wifi;

namespace XH_Bill
{
    public partial class Bill_Activity : Activity
    {
        public virtual void Price_ItemSelected(Object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
        {
            if (e == null)
                return;
            try
            {
                int istIndex = ComBox_CtrlIndex;
                CtrlMessage tCtrlMessage;
                if (istIndex >= 0)
                {
                    tCtrlMessage = M_CtrlList[istIndex];
                }
                else
                {
                    // A negative ComBox_CtrlIndex marks a detail-list control, encoded as -(index
                    // + 100); for example -103 gives D_CtrlList[3]. A value between -1 and -99
                    // would give a negative index here.
                    istIndex = Math.Abs(istIndex) - 100;
                    tCtrlMessage = D_CtrlList[istIndex];
                }
                // The clicked position indexes the adapter's list, which may be filtered or
                // reordered; it is replaced below by the row's index in ComBoxDataTable when the
                // customer code matches, otherwise the raw position is used as the table index.
                int m = e.Position;
                try
                {
                    if (sender != null)
                    {
                        string itemText = ((sender as ListView).Adapter as ComboxItemAdapter).ListItem[m].ItemText.ToString();
                        if (itemText != "")
                        {
                            // Single quotes are doubled so the code can sit inside a
                            // DataTable.Select string literal; an item text such as O'Neil becomes
                            // 'O''Neil'.
                            DataRow[] tRow = tCtrlMessage.ComBoxDataTable.Select("customer_code = '" + itemText.Replace("'", "''") + "'");
                            if (tRow.Length > 0)
                            {
                                m = tCtrlMessage.ComBoxDataTable.Rows.IndexOf(tRow[0]);
                            }
                        }
                    }
                }
                catch { }
                // Guards against a position beyond the table; a negative position is not checked
                // here.
                if (m < tCtrlMessage.ComBoxDataTable.Rows.Count)
                {
                    EditText tEditText = (EditText)tCtrlMessage.CtrlName;
                    {
                        tCtrlMessage.Ctrl_SelectDataRow = tCtrlMessage.ComBoxDataTable.Rows[m];
                        tCtrlMessage.ComBoxItem_Index = m;
                        tCtrlMessage.ReturnID = tCtrlMessage.Ctrl_SelectDataRow["customer_id"].ToString();
                        tCtrlMessage.ShowText = tCtrlMessage.ReturnID;
                        // Text is assigned only when it differs, so text-changed handlers do not
                        // fire for an unchanged value.
                        if (tEditText.Text != tCtrlMessage.ShowText)
                            tEditText.Text = tCtrlMessage.ShowText;
                    }
                }
            }
            catch (Exception er)
            {
                FunctionSet.MessgeError(this, er, "", "客户选择", BillName ?? "", true);
            }
        }
        public virtual void BatchNo_ItemSelected(Object sender, AdapterView.ItemClickEventArgs e)
        {
            // With no event arguments, for example when called directly from code, the first row
            // of the batch table is selected.
            int i = -1;
            if (sender == null && e == null)
                i = 0;
            else if (e == null)
                i = 0;
            else
                i = e.Position;
            try
            {
                int istIndex = ComBox_CtrlIndex;
                CtrlMessage tCtrlMessage;
                if (istIndex >= 0)
                {
                    tCtrlMessage = M_CtrlList[istIndex];
                }
                else
                {
                    istIndex = Math.Abs(istIndex) - 100;
                    tCtrlMessage = D_CtrlList[istIndex];
                }
                try
                {
                    if (sender != null)
                    {
                        // As in Price_ItemSelected, the adapter position is mapped to the matching
                        // batch_no row so a filtered list still selects the right table row.
                        string itemText = ((sender as ListView).Adapter as ComboxItemAdapter).ListItem[i].ItemText.ToString();
                        if (itemText != "")
                        {
                            DataRow[] tRow = tCtrlMessage.ComBoxDataTable.Select("batch_no = '" + itemText.Replace("'", "''") + "'");
                            if (tRow.Length > 0)
                            {
                                i = tCtrlMessage.ComBoxDataTable.Rows.IndexOf(tRow[0]);
                            }
                        }
                    }
                }
                catch { }
                if (i < tCtrlMessage.ComBoxDataTable.Rows.Count)
                {
                    EditText tEditText = (EditText)tCtrlMessage.CtrlName;
                    {
                        tCtrlMessage.Ctrl_SelectDataRow = tCtrlMessage.ComBoxDataTable.Rows[i];
                        tCtrlMessage.ComBoxItem_Index = i;
                        tCtrlMessage.ReturnID = tCtrlMessage.Ctrl_SelectDataRow["batch_no"].ToString();
                        tCtrlMessage.ShowText = tCtrlMessage.ReturnID;
                        if (tEditText.Text != tCtrlMessage.ShowText)
                            tEditText.Text = tCtrlMessage.ShowText;
                        if (Ctrl_D_StockNumber != null)
                        {
                            try
                            {
                                // Stock quantity is shown in the format returned by
                                // DecmailToString; a missing column or a conversion error leaves
                                // the field unchanged.
                                string tText = FunctionSet.DecmailToString(tCtrlMessage.Ctrl_SelectDataRow["stock_qty"].ToString());
                                Ctrl_D_StockNumber.ShowText = tText;
                                Ctrl_D_StockNumber.ReturnID = tText;
                                if (((EditText)Ctrl_D_StockNumber.CtrlName).Text != Ctrl_D_StockNumber.ShowText)
                                    ((EditText)Ctrl_D_StockNumber.CtrlName).Text = Ctrl_D_StockNumber.ShowText;
                            }
                            catch { }
                        }
                        try
                        {
                            //批次生产日期
                            if (Ctrl_D_BatchNo_ProductDate != null)
                            {
                                // Dates are stored as yyyy-MM-dd. An empty or unparseable
                                // product_date clears the field, so no date from an earlier
                                // batch remains.
                                DateTime tProductDate;
                                Ctrl_D_BatchNo_ProductDate.ReturnID = DateTime.TryParse(tCtrlMessage.Ctrl_SelectDataRow["product_date"].ToString(), out tProductDate) ? tProductDate.ToString("yyyy-MM-dd") : "";
                                Ctrl_D_BatchNo_ProductDate.ShowText = Ctrl_D_BatchNo_ProductDate.ReturnID;
                                if (((EditText)Ctrl_D_BatchNo_ProductDate.CtrlName).Text != Ctrl_D_BatchNo_ProductDate.ShowText)
                                    ((EditText)Ctrl_D_BatchNo_ProductDate.CtrlName).Text = Ctrl_D_BatchNo_ProductDate.ShowText;
                            }
                        }
                        catch { }
                        try
                        {
                            //批次有效日期
                            if (Ctrl_D_BatchNo_ValidDate != null)
                            {
                                // The same rule applies to valid_date, which has its own try block
                                // so a bad production date does not stop the expiry date from
                                // being filled.
                                DateTime tValidDate;
                                Ctrl_D_BatchNo_ValidDate.ReturnID = DateTime.TryParse(tCtrlMessage.Ctrl_SelectDataRow["valid_date"].ToString(), out tValidDate) ? tValidDate.ToString("yyyy-MM-dd") : "";
                                Ctrl_D_BatchNo_ValidDate.ShowText = Ctrl_D_BatchNo_ValidDate.ReturnID;
                                if (((EditText)Ctrl_D_BatchNo_ValidDate.CtrlName).Text != Ctrl_D_BatchNo_ValidDate.ShowText)
                                    ((EditText)Ctrl_D_BatchNo_ValidDate.CtrlName).Text = Ctrl_D_BatchNo_ValidDate.ShowText;
                            }
                        }
                        catch { }
                        if (User_Change != null)
                        {
                            // The hook receives the control by ref and may replace tCtrlMessage
                            // before the keyboard is hidden below.
                            User_Change.BatchNo_Select_After(this, ref tCtrlMessage, i);
                        }
                        InputMethodManager imm = ((InputMethodManager)GetSystemService(Context.InputMethodService));
                        // tEditText comes from the original control, so the keyboard is hidden for
                        // that field even if the hook replaced tCtrlMessage.
                        imm.HideSoftInputFromWindow(tEditText.WindowToken, 0);
                        imm.Dispose();
                        // When this flag is set, the selection only fills the fields and neither
                        // adds goods nor updates the counted quantity.
                        if (IsExistingBill)
                        {
                            return;
                        }
                        if (Check_Barcode.Checked)
                        {
                            // In barcode mode, choosing a batch adds the scanned goods straight
                            // away.
                            AddGoodsList(this, null, -1, true, "");
                        }
                        else
                        {

                            try
                            {
                                // The counted quantity is shown only when a scanned row is
                                // pending; when no goods row matches, it shows 0.
                                if (SelectRow != null)//扫描带参数
                                {
                                    try
                                    {
                                        if (TextView_Check_Number != null)
                                        {
                                            DataRow dr = FindGoodsList();
                                            if (dr != null)
                                            {
                                                TextView_Check_Number.Text = FunctionSet.DecmailToString(dr[D_Qty_ColumnName].ToString()) ?? "";
                                            }
                                            else
                                            {
                                                TextView_Check_Number.Text = "0";
                                            }
                                        }
                                    }
                                    catch { }
                                }
                            }
                            catch { }
                        }

                    }

                }
                
            }
            catch (Exception er)
            {
                FunctionSet.MessgeError(this, er, "", "选择批次", BillName ?? "", true);
            }
        }

    }
}
