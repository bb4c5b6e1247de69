using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Webkit;
using Android.Widget;
using Java.Lang;
using System;
using System.Data;

namespace XH_Bill
{
    /// <summary>
    /// 验单引用
    /// </summary>
#if REPEATED_MEMBER // repeat of the [Activity] on Bill_Check_Activity.cs
    [Activity(Label = "验单引用", Icon = "@drawable/CheckBill")]
#endif
    public partial class Bill_Check_Activity : Activity
    {
        /// <summary>
        /// 刷新主控件
        /// </summary>
        private void Refresh_BarcodeCtrl(Context context)
        {
            // Runs entirely on the UI thread because it touches views; callers may invoke it from
            // a worker thread.
            RunOnUiThread(delegate ()
            {
                //刷新图片
                try
                {
                    //更新图片
                    if (IsDCtrl_ShowImage == true && Image_ImageView != null && Image_D_Ctrl_Bmp != null)
                    {
                        Android.Graphics.Bitmap bitmap = FentaRix.Global_Variables.FunctionSet.ZoomBitmap(Image_D_Ctrl_Bmp, 100, 100);
                        Image_ImageView.SetImageBitmap(bitmap);
                    }
                }
                catch
                {

                }
                //刷新所有控件文本
                for (int i1 = 0; i1 < D_CtrlList.Count; i1++)
                {
                    if (D_CtrlList[i1].CtrlName.Text != D_CtrlList[i1].ShowText)
                    {
                        D_CtrlList[i1].CtrlName.Text = D_CtrlList[i1].ShowText;
                    }
                }

                //验证批次是否正确
                bool is_Show_Batch = false;
                if (Ctrl_D_BatchNo != null)
                {
                    // An empty batch means none has been chosen yet, so the picker may be offered;
                    // a non-empty batch is checked against the list instead.
                    if (Ctrl_D_BatchNo.ShowText == "")
                    {
                        if (Ctrl_D_BatchNo.ComBoxDataTable != null)
                        {
                            bool is_ForceSelectBatch = false;// 单据表头「强选批次」
                            // Batch auto-popup happens only when the bill's settings allow it; the
                            // call also fills SelectRow and the header's force-select flag.
                            if (User_ChangeClass.Bill_Selected_AutoShowBatch(BillName, false, ref SelectRow, ref is_ForceSelectBatch) == true)
                            {
                                int RecordCount = Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count;
                                // Any available batch triggers the picker; with zero batches it
                                // opens only when the bill forces batch selection.
                                if (RecordCount >= 1)
                                {
                                    is_Show_Batch = true;
                                }
                                else
                                    //强制弹出「选择批次」
                                    if (is_ForceSelectBatch == true)
                                {
                                    is_Show_Batch = true;
                                }
                                //弹出「选择批次」
                                if (is_Show_Batch == true)
                                {
                                    // Opening the batch picker ends this refresh early; totals,
                                    // highlighting and focus are left for the refresh that follows
                                    // a selection.
                                    Btn_SelectClick(Ctrl_D_BatchNo.Ctrl_Button, null);
                                    return;
                                }
                            }
                        }
                    }
                    else
                    {
                        //验证批次
                        try
                        {
                            bool BatchMatch = false;
                            if (Ctrl_D_BatchNo.ComBoxDataTable != null && Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count > 0)
                            {
                                int Record_Count = Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count;
                                for (int i1 = 0; i1 < Record_Count; i1++)
                                {
                                    // Matching compares display text, so the first row whose
                                    // display member equals the typed batch wins; later duplicates
                                    // are ignored.
                                    if (Ctrl_D_BatchNo.ShowText == Ctrl_D_BatchNo.ComBoxDataTable.Rows[i1][Ctrl_D_BatchNo.Ctrl_DispalyMember].ToString())
                                    {
                                        BatchMatch = true;
                                        //批次
                                        try
                                        {
                                            //返回值
                                            if (Ctrl_D_StockNumber != null)
                                            {
                                                // Stock quantity, production date and valid date are
                                                // each copied from the matched batch row in their
                                                // own try block, so a missing column or unparsable
                                                // date skips only that field.
                                                Ctrl_D_StockNumber.ReturnID = Ctrl_D_BatchNo.ComBoxDataTable.Rows[i1]["KCArray"].ToString();
                                                //显示值
                                                Ctrl_D_StockNumber.ShowText = Ctrl_D_StockNumber.ReturnID;
                                                //显示Text
                                                if (Ctrl_D_StockNumber.CtrlName.Text != Ctrl_D_StockNumber.ShowText)
                                                {
                                                    Ctrl_D_StockNumber.CtrlName.Text = Ctrl_D_StockNumber.ShowText;
                                                }
                                            }
                                        }
                                        catch
                                        {

                                        }
                                        //生产日期
                                        try
                                        {
                                            //返回值
                                            if (Ctrl_D_BatchNo_ProductDate != null)
                                            {
                                                // Dates are normalised to yyyyMMdd text, e.g.
                                                // 2023-05-07 becomes "20230507"; Convert.ToDateTime
                                                // uses the current culture to parse.
                                                Ctrl_D_BatchNo_ProductDate.ReturnID = Convert.ToDateTime(Ctrl_D_BatchNo.ComBoxDataTable.Rows[i1]["ChildOneDate"].ToString()).ToString("yyyyMMdd");
                                                //显示值
                                                Ctrl_D_BatchNo_ProductDate.ShowText = Ctrl_D_BatchNo_ProductDate.ReturnID;
                                                //显示Text
                                                if (Ctrl_D_BatchNo_ProductDate.CtrlName.Text != Ctrl_D_BatchNo_ProductDate.ShowText)
                                                {
                                                    Ctrl_D_BatchNo_ProductDate.CtrlName.Text = Ctrl_D_BatchNo_ProductDate.ShowText;
                                                }
                                            }
                                        }
                                        catch
                                        {

                                        }
                                        //有效期
                                        try
                                        {
                                            //返回值
                                            if (Ctrl_D_BatchNo_ValidDate != null)
                                            {
                                                Ctrl_D_BatchNo_ValidDate.ReturnID = Convert.ToDateTime(Ctrl_D_BatchNo.ComBoxDataTable.Rows[i1]["ValueDate"].ToString()).ToString("yyyyMMdd");
                                                //显示值
                                                Ctrl_D_BatchNo_ValidDate.ShowText = Ctrl_D_BatchNo_ValidDate.ReturnID;
                                                //显示Text
                                                if (Ctrl_D_BatchNo_ValidDate.CtrlName.Text != Ctrl_D_BatchNo_ValidDate.ShowText)
                                                {
                                                    Ctrl_D_BatchNo_ValidDate.CtrlName.Text = Ctrl_D_BatchNo_ValidDate.ShowText;
                                                }
                                            }
                                        }
                                        catch
                                        {

                                        }
                                        // Remembering the matched row and its index lets the combo
                                        // box show the current choice; with no match these keep
                                        // their old values.
                                        Ctrl_D_BatchNo.Ctrl_SelectDataRow = Ctrl_D_BatchNo.ComBoxDataTable.Rows[i1];
                                        Ctrl_D_BatchNo.ComBoxItem_Index = i1;
                                        break;
                                    }
                                }
                            }
                        }
                        catch
                        {

                        }
                    }
                }

                //显示单据
                if (is_Show_Batch == false)
                {
                    // When barcode checking is on and no picker was opened, the goods list takes
                    // over and the totals below are not shown here.
                    if (Check_Barcode.Checked)
                    {
                        AddGoodsList(context, false, true);
                        return;
                    }
                }
                //显示汇总数量
                try
                {
                    if (SelectRow != null)
                    {
                        try
                        {
                            DataRow[] KCRows = FindGoodsList_Old_Sum();
                            double Qty = 0;     //数量
                            double Amount = 0;  //金额
                            for (int i1 = 0; i1 < KCRows.Length; i1++)
                            {
                                // Amount sums the Price column as stored on each row, without
                                // multiplying by quantity.
                                Amount += Convert.ToDouble(KCRows[i1]["Price"]);
                                Qty += Convert.ToDouble(KCRows[i1][D_Qty_ColumnName]);
                            }
                            if (TextView_Check_Number != null)
                            {
                                //清除高亮显示
                                try
                                {
                                    // Highlights are cleared in both the grid and its adapter
                                    // before a new one is set, so at most one line stays
                                    // highlighted.
                                    if (FentaRix.Global_Variables.Is_DataGridView == true)
                                    {
                                        //清除网格视图
                                        GridView1.Highlight_List.Clear();
                                        //清除适配器
                                        ((FentaRix.DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter).Highlight_List.Clear();
                                    }
                                    else
                                    {
                                        //清除旧网格
                                        NewAdapter.Highlight_List.Clear();
                                    }
                                }
                                catch
                                {
                                }
                                //数量
                                if (Qty > 0)
                                {
                                    //找出对应行
                                    DataRow dataRow = FindGoodsList("");
                                    // The label reads "quantity/amount", e.g. 3 and 12.5 give
                                    // "3/12.5" after formatting; zero or negative totals show "0"
                                    // and "0.00".
                                    TextView_Check_Number.Text = FentaRix.Global_Variables.FunctionSet.DecmailToString(Qty.ToString());
                                    //定位到对应的行
                                    try
                                    {
                                        if (FentaRix.Global_Variables.Is_DataGridView == true)
                                        {
                                            // If FindGoodsList returns a row not in D_DataTable,
                                            // IndexOf gives -1 and that value is still selected
                                            // and highlighted; the empty catch absorbs any
                                            // resulting error.
                                            int index = D_DataTable.Rows.IndexOf(dataRow);
                                            GridView1.DataGrid_ListView.SetSelection(index);
                                            //设置 清除网格视图
                                            GridView1.Highlight_List.Clear();
                                            GridView1.Highlight_List.Add(index);
                                            //设置 清除适配器
                                            ((FentaRix.DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter).Highlight_List.Clear();
                                            ((FentaRix.DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter).Highlight_List.Add(index);
                                            ((FentaRix.DataGridView_MultiLine_ItemAdapter)GridView1.DataGrid_ListView.Adapter).NotifyDataSetInvalidated();
                                        }
                                        else
                                        {
                                            int index = D_DataTable.Rows.IndexOf(dataRow);
                                            //设置网格视图
                                            Goods_ListView.SetSelection(index);
                                            //设置适配器
                                            NewAdapter.Highlight_List.Clear();
                                            NewAdapter.Highlight_List.Add(index);
                                            // NotifyDataSetInvalidated makes the list redraw so
                                            // the new highlight index shows.
                                            NewAdapter.NotifyDataSetInvalidated();
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }
                                else
                                {
                                    TextView_Check_Number.Text = "0";
                                }
                                //金额
                                if (Amount > 0)
                                {
                                    TextView_Check_Number.Text += "/" + FentaRix.Global_Variables.FunctionSet.DecmailToString(Amount.ToString());
                                }
                                else
                                {
                                    TextView_Check_Number.Text += "/" + "0.00";
                                }
                            }
                        }
                        catch
                        {

                        }
                    }
                }
                catch
                {

                }
                //跳转到下一个控件
                bool IsFocus = true;
                if (Bill_Check_Event != null)
                {
                    // The custom control may move focus itself and clear IsFocus; only if it
                    // leaves focus free does the configured default apply.
                    Bill_Check_Event.GoToCurrsor(context, ref IsFocus);
                }
                if (IsFocus == true)
                {
                    // The default setting picks quantity or price as the next field; any other
                    // value leaves focus where it is.
                    switch (FentaRix.Global_Variables.FunctionSet.Get_DefValue("Bill_Focus_Quantity_Price"))
                    {
                        case "Bill_Focus_Quantity"://数量
                            {
                                GoToCurrsors(context, ref Ctrl_D_GoodsNumber, true);
                            }
                            break;
                        case "Bill_Focus_Price"://价格
                            {
                                GoToCurrsors(context, ref Ctrl_D_Price, true);
                            }
                            break;
                    }
                }
            });
        }
        /// <summary>
        /// 生成单据
        /// </summary>
        private void BuildBill(BuildBill_State Bill_Task)
        {
            // i1 is never advanced here, so the message always reports record 1.
            int i1 = 0;
                ((Activity)Bill_Task.context).RunOnUiThread(delegate ()
                    {
                        try
                        {
                            // Progress text reads "saving record N of total", e.g. "第 1
                            // 条记录【共5条记录】".
                            string Message = "" + "正在保存第 " + (i1 + 1).ToString() + " 条记录【共" + D_DataTable_Source.Rows.Count.ToString() + "条记录】";
                            UShowDialog.SetMessage(Message);
                        }
                        catch
                        {
                        }
                    }
                    );
        }
        /// <summary>
        /// 保存完成 显示
        /// </summary>
        private void BuildBill_Complete_UI(Context context,bool Can_Release, System.Exception ex)
        {
            ((Activity)context).RunOnUiThread(delegate ()
            {
                try
                {
                    // Dismiss may fail if the dialog is already gone; this is ignored so the error
                    // message still shows.
                    UShowDialog.Dismiss();
                }
                catch
                {
                }
                    //保存失败,显示提示
                    FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "提交单据错误,请截图,联系管理IT人员", "出错的单据:" + BillName, true);
            }
            );
        }
        /// <summary>
        /// 快速输入条码
        /// </summary>
        private void Show_Dialog_Fast_Barcode()
        {
            // Marks fast-barcode mode as active until the dialog closes with a non-empty list.
            Is_FastBarcode = true;
            //弹窗
            FentaRix.User_Dialog Dialog_Fast_Barcode = new FentaRix.User_Dialog(this, Resource.Layout.Dialog_Titile_Barcode_Query);
            //条码列表数据
            FentaRix.ComboxItemAdapter Barcode_Adapter = new FentaRix.ComboxItemAdapter(this);
            //标题
            TextView Txt_Title = (TextView)Dialog_Fast_Barcode.FindViewById(Resource.Id.TextView_Titile);
            Txt_Title.Text = "快速输入条码"; if (FentaRix.Global_Variables.TextSize > 0) { Txt_Title.SetTextSize(Android.Util.ComplexUnitType.Sp, FentaRix.Global_Variables.TextSize); }
            //内容布局
            FrameLayout Frame_Content = (FrameLayout)Dialog_Fast_Barcode.FindViewById(Resource.Id.Titlt_Content);
            // Inflating with Frame_Content as root attaches the content layout into the dialog's
            // frame.
            View LayoutView = LayoutInflater.Inflate(Resource.Layout.Dialog_Titile_Barcode_Query_Content, Frame_Content);
            //列表数据
            Barcode_Adapter.ListItem.Clear();
            //条码列表
            ListView List_Error = (ListView)LayoutView.FindViewById(Resource.Id.ListView_Barcode);
            List_Error.Adapter = Barcode_Adapter;
            //添加条码
            EditText Edit_Barcode = (EditText)LayoutView.FindViewById(Resource.Id.Edit_Barcode);
            Edit_Barcode.FocusableInTouchMode = true;
            Edit_Barcode.RequestFocus();
            // StateVisible opens the soft keyboard with the dialog; AdjustResize keeps the input
            // and list above it.
            this.Window.SetSoftInputMode(SoftInput.AdjustResize | SoftInput.StateVisible);
            //确定按钮
            Button Btn_Enter = (Button)LayoutView.FindViewById(Resource.Id.Btn_Enter);
            // Blank or whitespace-only input is ignored; non-blank text is added untrimmed, and
            // duplicates are kept.
            Btn_Enter.Click += delegate
            {
                try
                {
                    if (Edit_Barcode.Text.Trim() != "")
                    {
                        FentaRix.ComBoxItemData New_ItemData = new FentaRix.ComBoxItemData();
                        New_ItemData.ItemText = Edit_Barcode.Text;
                        Barcode_Adapter.ListItem.Add(New_ItemData);
                        Barcode_Adapter.NotifyDataSetChanged();
                        //清空条码框
                        Edit_Barcode.Text = "";
                    }
                }
                catch
                {
                }
            };
            Edit_Barcode.KeyPress += delegate (object sender, View.KeyEventArgs Key_e)
            {
                try
                {
                    // Enter acts like tapping the confirm button, so a scanner that ends each code
                    // with Enter adds it directly.
                    if (Key_e.KeyCode == Keycode.Enter)
                    {
                        Btn_Enter.CallOnClick();
                    }
                    // Only Enter is marked handled; ordinary characters go on to the edit box.
                    Key_e.Handled = Key_e.KeyCode == Keycode.Enter;
                }
                catch
                {
                    // If anything throws, the key is passed on to default handling instead.
                    Key_e.Handled = false;
                }
            };
            //关闭事件
            Button Btn_Close = (Button)Dialog_Fast_Barcode.FindViewById(Resource.Id.Erorr_Btn_Off);
            // The close button is hidden; leaving the dialog goes through the confirm button's
            // second handler.
            Btn_Close.Visibility = ViewStates.Gone;
            // This second Click handler runs after the adding handler on the same tap, so it sees
            // the list after any new barcode was added.
            Btn_Enter.Click += delegate
            {
                try
                {
                    Dialog_Fast_Barcode.IsColse = false;
                    // The dialog may close only while the list is not empty; otherwise it stays
                    // open and a message is shown.
                    if (Barcode_Adapter.ListItem.Count != 0)
                    {
                        Dialog_Fast_Barcode.IsColse = true;
                        Is_FastBarcode = false;
                    }
                    else
                    {
                        FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "列表不能为空", "", "", true);
                    }
                }
                catch
                {
                }
            };
            // Focus is requested again after setup so the edit box ends up focused for scanning.
            Edit_Barcode.RequestFocus();
        }
        /// <summary>
        /// 添加错误条码到列表
        /// </summary>
        private void AutoCorrectBarcodeProce(string Func_Name, string ErrorBarcode)
        {
            // Scan callbacks may come from a worker thread, so the adapter change is posted to the
            // UI thread.
            RunOnUiThread(delegate ()
            {
                FentaRix.ComBoxItemData Error_ItemData = new FentaRix.ComBoxItemData();
                Error_ItemData.ItemText = ErrorBarcode;
                ((FentaRix.ComboxItemAdapter)List_Error.Adapter).ListItem.Add(Error_ItemData);
                ((FentaRix.ComboxItemAdapter)List_Error.Adapter).NotifyDataSetChanged();
            });
        }
        /// <summary>
        /// 显示保存进度
        /// </summary>
        private void Show_SelectData_Progress(FentaRix.User_ProgressBarDialog BarDialog, int i)
        {
            RunOnUiThread(delegate ()
            {
                try
                {
                    // Shows a 1-based record number, e.g. index 0 displays as record 1, against
                    // the selected-data table's row count.
                    string Message = "正在保存第 " + (i + 1).ToString() + " 条记录【共" + FentaRix.Global_Variables.Struct_SelectData.SelectDataTable.Rows.Count.ToString() + "条记录】";
                    BarDialog.SetMessage(Message);
                }
                catch
                {
                }
            });
        }
        /// <summary>
        /// 关闭进度窗口
        /// </summary>
        private void Close_BarDialog(FentaRix.User_ProgressBarDialog BarDialog)
        {
            RunOnUiThread(delegate ()
            {
                try
                {
                    // Dismiss errors, such as a dialog already closed, are ignored.
                    BarDialog.Dismiss();
                }
                catch
                {
                }
            });
        }
    }
}
