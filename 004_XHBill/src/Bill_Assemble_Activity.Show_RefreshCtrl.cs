/*
 * Refreshes the bill's detail-entry controls, fills batch and serial-number details from their
 * lookup tables, and builds the quick-scan dialog. Show_RefreshCtrl copies each control's ShowText
 * into its view. It then either opens the batch or serial selector through Btn_SelectClick and
 * stops, or matches the entered value against the control's ComBoxDataTable and copies stock,
 * production date and valid date into the linked controls. A matched serial number realigns the
 * batch control and calls Refresh_SeriesBatch, which reruns Show_RefreshCtrl while the
 * SeriesBatch_Refreshing flag is set; that inner pass stops before the scan-add, quantity summary
 * and cursor steps, so only the outer pass runs them. Show_FastBarcode collects entered codes in a
 * list, and its confirm button either closes on an empty list or calls FunctionSet.MessgeError.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;

using FentaRix;
using static FentaRix.Global_Variables;

namespace XH_Bill
{
    /// <summary>
    /// 组装单（装配、拆卸为子类，参考75类）
    /// </summary>
    public partial class Bill_Assemble_Activity : Activity
    {



        /// <summary>
        ///刷新控件显示 ，指定活动返回
        ///
        /// 
        /// </summary>
        /// <param name="context"></param>
        public void Show_RefreshCtrl(Context context, int ctrlindex = -1, int src = 0, int reqCode = 0, Result resultCode = Result.Ok, Intent data = null)
        {
            // Syncs every control first, so the batch and serial checks below read views that
            // already match their ShowText.
            for (int k = 0; k < D_CtrlList.Count; k++)                       //遍历控件列表
            {
                // Writes only when the text differs, so views whose text already matches are not
                // rewritten.
                if (D_CtrlList[k].CtrlName.Text != D_CtrlList[k].ShowText)   //若不等于显示文本，则赋值
                {
                    D_CtrlList[k].CtrlName.Text = D_CtrlList[k].ShowText;
                }
            }

            /*******2019.09.01，自动显生产批号*********/
            bool GoBackOK = false;            //2019。09。26加，序列号显示完成后赋值为true，防止多次动到返回

            // Batch stage, with two cases: an empty ShowText may open the batch selector
            // automatically; a non-empty ShowText, for example from a scan, is looked up in the
            // batch table.
            if (Ctrl_D_BatchNo != null)                        //批号
            {
                if (Ctrl_D_BatchNo.ShowText == "")             //批号显示文本为空
                {
                    if (Ctrl_D_BatchNo.ComBoxDataTable != null)   //批号选择表不为空
                    {
                        bool Reutrn = false;          //需要手动选择批号赋值的地方会被赋值为true，若全为false则无需手动选择
                        // The selector opens only when this call returns true and either the table
                        // has at least one row or the call set Reutrn. With zero rows and Reutrn
                        // still false, nothing opens and the pass goes on to the serial stage.
                        if (User_ChangeClass.Bill_Selected_AutoShowBatch(BillName, false, ref SelectRow, ref Reutrn))    //可以自动显示批号
                        {
                            if (Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count >= 1)           //获取的输入量大于1
                            {
                                GoBackOK = true;
                            }
                            else if (Reutrn)
                            {
                                GoBackOK = true;
                            }

                            // Btn_SelectClick is called directly with the batch button as sender,
                            // acting like a tap on that button.
                            if (GoBackOK)                  //可以触发<Ctrl_D_BatchNo.Ctrl_Button.Click += Btn_SelectClick;> 因为若获取的输入量小于1则不会触发
                            {
                                Btn_SelectClick(Ctrl_D_BatchNo.Ctrl_Button, null);
                                // Returning here ends the pass before the serial stage, scan-add,
                                // summary and cursor steps.
                                return;
                            }
                        }
                    }
                }
                else                                         //批号显示文本不为空（扫描）
                {
                    // Any exception while reading the batch table is swallowed, leaving the
                    // controls as they were.
                    try
                    {
                        bool GetOK = false;                   //能否查到该商品信息

                        // A null or empty table skips the lookup, so the entered batch text stays
                        // without stock or date details.
                        if (Ctrl_D_BatchNo.ComBoxDataTable != null && Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count > 0)   //批号选择表不为空
                        {
                            for (int i_Batch = 0; i_Batch < Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count; i_Batch++)
                            {
                                // Exact, case-sensitive string match on the BatchNo column; the
                                // break below makes the first matching row win.
                                if (Ctrl_D_BatchNo.ShowText == Ctrl_D_BatchNo.ComBoxDataTable.Rows[i_Batch]["BatchNo"].ToString()) //比较批号
                                {
                                    GetOK = true;

                                    try
                                    {
                                        if (Ctrl_D_StockNumber != null)
                                        {
                                            // The StockID value becomes both ReturnID and
                                            // ShowText, so the stock control displays the raw id.
                                            Ctrl_D_StockNumber.ReturnID = Ctrl_D_BatchNo.ComBoxDataTable.Rows[i_Batch]["StockID"].ToString();
                                            Ctrl_D_StockNumber.ShowText = Ctrl_D_StockNumber.ReturnID;


                                            if (Ctrl_D_StockNumber.CtrlName.Text != Ctrl_D_StockNumber.ShowText)
                                            {
                                                Ctrl_D_StockNumber.CtrlName.Text = Ctrl_D_StockNumber.ShowText;
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }

                                    // Each field sits in its own try, so one bad value does not
                                    // stop the others. For example, an empty ProductDate makes
                                    // Convert.ToDateTime throw, and only this date control is left
                                    // unchanged.
                                    try
                                    {
                                        if (Ctrl_D_BatchNo_ProductDate != null)
                                        {
                                            // The date is parsed from its string form and
                                            // re-formatted as four-digit year, month and day
                                            // joined by hyphens, dropping any time part.
                                            Ctrl_D_BatchNo_ProductDate.ReturnID = Convert.ToDateTime(Ctrl_D_BatchNo.ComBoxDataTable.Rows[i_Batch]["ProductDate"].ToString()).ToString("yyyy-MM-dd");
                                            Ctrl_D_BatchNo_ProductDate.ShowText = Ctrl_D_BatchNo_ProductDate.ReturnID;


                                            if (Ctrl_D_BatchNo_ProductDate.CtrlName.Text != Ctrl_D_BatchNo_ProductDate.ShowText)
                                            {
                                                Ctrl_D_BatchNo_ProductDate.CtrlName.Text = Ctrl_D_BatchNo_ProductDate.ShowText;
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }

                                    try
                                    {
                                        if (Ctrl_D_BatchNo_ValidDate != null)
                                        {
                                            Ctrl_D_BatchNo_ValidDate.ReturnID = Convert.ToDateTime(Ctrl_D_BatchNo.ComBoxDataTable.Rows[i_Batch]["ValidDate"].ToString()).ToString("yyyy-MM-dd");
                                            Ctrl_D_BatchNo_ValidDate.ShowText = Ctrl_D_BatchNo_ValidDate.ReturnID;


                                            if (Ctrl_D_BatchNo_ValidDate.CtrlName.Text != Ctrl_D_BatchNo_ValidDate.ShowText)
                                            {
                                                Ctrl_D_BatchNo_ValidDate.CtrlName.Text = Ctrl_D_BatchNo_ValidDate.ShowText;
                                            }
                                        }
                                    }
                                    catch
                                    {
                                    }


                                    // The matched row and its index are stored on the batch
                                    // control so its dropdown reflects the row the details came
                                    // from.
                                    Ctrl_D_BatchNo.Ctrl_SelectDataRow = Ctrl_D_BatchNo.ComBoxDataTable.Rows[i_Batch];
                                    Ctrl_D_BatchNo.ComBoxItem_Index = i_Batch;                        //设置下拉索引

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

            /***********2019.09.01，自动显生产批号***********/


            GoBackOK = false;                                                        //2019。09.26加，序列号显示完成后赋值为true，防止多次动到返回
            // The serial stage runs only when a batch control exists too, because a matched serial
            // number rewrites the batch selection below.
            if (Ctrl_D_BatchNo != null)                                              //批号
            {
                if (Ctrl_D_SeriesNo != null)                                         //序列号
                {
                    if (Ctrl_D_SeriesNo.ShowText == "")                              //序列号显示文本为空
                    {
                        if (Ctrl_D_SeriesNo.ComBoxDataTable != null)                 //序列号选择表不为空
                        {
                            bool Reutrn = false;          //需要手动选择批号赋值的地方会被赋值为true，若全为false则无需手动选择
                            // Same rule as the batch stage: the selector opens only when the call
                            // returns true and there are rows or Reutrn was set; otherwise the
                            // pass continues.
                            if (User_ChangeClass.Bill_Selected_AutoShowSeries(BillName, false, ref SelectRow, ref Reutrn)) //可以自动显示序列号
                            {
                                if (Ctrl_D_SeriesNo.ComBoxDataTable.Rows.Count >= 1)   //获取的输入量大于1
                                {
                                    GoBackOK = true;

                                }
                                else if (Reutrn)
                                {
                                    GoBackOK = true;
                                }

                                if (GoBackOK)       //可以触发<Ctrl_D_SeriesNo.Ctrl_Button.Click += Btn_SelectClick;>因为若获取的输入量小于1则不会触发
                                {
                                    Btn_SelectClick(Ctrl_D_SeriesNo.Ctrl_Button, null);
                                    return;
                                }
                            }
                        }
                    }
                    else
                    {
                        try
                        {
                            bool GetOK = false;                   //能否查到该商品信息

                            // A null or empty serial table skips the lookup entirely.
                            if (Ctrl_D_SeriesNo.ComBoxDataTable != null && Ctrl_D_SeriesNo.ComBoxDataTable.Rows.Count > 0)   //批号选择表不为空
                            {
                                for (int i_Series = 0; i_Series < Ctrl_D_SeriesNo.ComBoxDataTable.Rows.Count; i_Series++)
                                {
                                    // The serial value is compared against the column named by
                                    // Function_Barcode.Barcode_SeriesNo_ColumnName, not a fixed
                                    // column name.
                                    if (Ctrl_D_SeriesNo.ShowText == Ctrl_D_SeriesNo.ComBoxDataTable.Rows[i_Series][Function_Barcode.Barcode_SeriesNo_ColumnName].ToString()) //比较批号
                                    {
                                        GetOK = true;



                                        try
                                        {

                                            if (Ctrl_D_BatchNo.ComBoxDataTable != null)                   //批号选择表不为空                  
                                            {

                                                bool GetBatchOK = false;                   //能否在序列号表里查到该商品信息
                                                for (int p = 0; p < Ctrl_D_BatchNo.ComBoxDataTable.Rows.Count; p++)
                                                {

                                                    // A batch row matches only if both StockID and
                                                    // BatchNo equal the serial row's values. If one
                                                    // batch exists in two stock locations, only the row
                                                    // in the serial number's location is picked.
                                                    if (Ctrl_D_BatchNo.ComBoxDataTable.Rows[p]["StockID"].ToString() == Ctrl_D_SeriesNo.ComBoxDataTable.Rows[i_Series]["StockID"].ToString()
                                                         && Ctrl_D_BatchNo.ComBoxDataTable.Rows[p]["BatchNo"].ToString() == Ctrl_D_SeriesNo.ComBoxDataTable.Rows[i_Series]["BatchNo"].ToString()


                                                        )                                    //比较仓位+批号
                                                    {

                                                        GetBatchOK = true;
                                                        Ctrl_D_BatchNo.ComBoxItem_Index = p;                        //刷新生产批号下拉内容选择
                                                        // Runs a nested Show_RefreshCtrl pass with the new
                                                        // batch index. Inside it, the serial match calls
                                                        // Refresh_SeriesBatch again, which returns at once
                                                        // because the flag is set.
                                                        Refresh_SeriesBatch(context);
                                                        break;
                                                    }
                                                }
                                                // With no matching batch row, the batch index, text
                                                // and id are cleared before the nested pass. That
                                                // pass then sees an empty batch ShowText and may
                                                // open the batch selector through the first stage.
                                                if (!GetBatchOK)                   //若没有找到批号则清空
                                                {
                                                    Ctrl_D_BatchNo.ComBoxItem_Index = -1;                        //刷新生产批号下拉内容选择
                                                    Ctrl_D_BatchNo.ShowText = "";
                                                    Ctrl_D_BatchNo.ReturnID = "";
                                                    Refresh_SeriesBatch(context);
                                                }
                                            }
                                        }
                                        catch
                                        {
                                        }

                                        try
                                        {
                                            // As in the batch stage, a date that fails to parse
                                            // leaves only that control unchanged.
                                            if (Ctrl_D_SeriesNo_ProductDate != null)
                                            {
                                                Ctrl_D_SeriesNo_ProductDate.ReturnID = Convert.ToDateTime(Ctrl_D_SeriesNo.ComBoxDataTable.Rows[i_Series]["ProductDate"].ToString()).ToString("yyyy-MM-dd");
                                                Ctrl_D_SeriesNo_ProductDate.ShowText = Ctrl_D_SeriesNo_ProductDate.ReturnID;

                                                if (Ctrl_D_SeriesNo_ProductDate.CtrlName.Text != Ctrl_D_SeriesNo_ProductDate.ShowText)
                                                {
                                                    Ctrl_D_SeriesNo_ProductDate.CtrlName.Text = Ctrl_D_SeriesNo_ProductDate.ShowText;
                                                }
                                            }
                                        }
                                        catch
                                        {
                                        }

                                        try
                                        {
                                            if (Ctrl_D_SeriesNo_ValidDate != null)
                                            {
                                                Ctrl_D_SeriesNo_ValidDate.ReturnID = Convert.ToDateTime(Ctrl_D_SeriesNo.ComBoxDataTable.Rows[i_Series]["ValidDate"].ToString()).ToString("yyyy-MM-dd");
                                                Ctrl_D_SeriesNo_ValidDate.ShowText = Ctrl_D_SeriesNo_ValidDate.ReturnID;

                                                if (Ctrl_D_SeriesNo_ValidDate.CtrlName.Text != Ctrl_D_SeriesNo_ValidDate.ShowText)
                                                {
                                                    Ctrl_D_SeriesNo_ValidDate.CtrlName.Text = Ctrl_D_SeriesNo_ValidDate.ShowText;
                                                }
                                            }
                                        }
                                        catch
                                        {
                                        }


                                        // The serial row and index are recorded last, after the
                                        // batch realignment and the date fields.
                                        Ctrl_D_SeriesNo.Ctrl_SelectDataRow = Ctrl_D_SeriesNo.ComBoxDataTable.Rows[i_Series];
                                        Ctrl_D_SeriesNo.ComBoxItem_Index = i_Series;                        //设置下拉索引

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
            }




            /***********2020.02.04，自动显序列号***********/

            // The pass started by Refresh_SeriesBatch stops here; the pass that started it goes on
            // with the scan-add, summary and cursor steps, so they run once.
            if (SeriesBatch_Refreshing)
                return;




            // Reached only when neither selector was opened, since every path above that sets
            // GoBackOK to true returns first.
            if (!GoBackOK)//若没有全自动显示生产批号则才会执行以下方式
            {
                // With scan-add checked, each refresh hands the current entry straight to
                // AddGoodsList.
                if (Check_Barcode.Checked)   //打开了扫描添加
                {
                    AddGoodsList(context, null, -1, true);    //直接调用添加商品函数
                }
            }


            /**********2019.06.06-汇总显示，主表没有行则处理汇总显示内容**********/
            try
            {
                // The summary is built only when SelectRow is set and the quantity label exists;
                // failures anywhere in it are swallowed.
                if (SelectRow != null)//若主表有行
                {
                    try
                    {
                        if (Lab_StockNum != null)
                        {
                            //搜索结果集
                            DataRow Row = FindGoodsList();
                            //恢复原样
                            try
                            {
                                // Both the grid's and its adapter's highlight lists are cleared
                                // before the lookup, so a stale highlight disappears even when no
                                // row is found.
                                GridView1.Highlight_List.Clear();                                                         //清空高亮集合
                                (GridView1.DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter).Highlight_List.Clear();   //清空本身适配器集合

                            }
                            catch
                            {

                            }
                            if (Row != null)
                            {
                                // The label shows the found row's quantity column, formatted by
                                // FunctionSet.DecmailToString.
                                Lab_StockNum.Text = "总数量：" + FunctionSet.DecmailToString(Row[D_Qty_ColumnName].ToString());

                                /**********2019.06.07加：高亮选择的行**********/
                                try
                                {
                                    // The found row's position in D_DataTable is used to scroll to
                                    // it and is added to both highlight lists;
                                    // NotifyDataSetInvalidated then redraws the list so the
                                    // highlight appears.
                                    int Row_Index = D_DataTable.Rows.IndexOf(Row);

                                    GridView1.DataGrid_ListView.SetSelection(Row_Index);                               //设置选择行

                                    GridView1.Highlight_List.Add(Row_Index);                                                                  //添加高亮索引（指定行高亮显示用）
                                    (GridView1.DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter).Highlight_List.Add(Row_Index);//添加本身适配器高亮集合

                                    (GridView1.DataGrid_ListView.Adapter as DataGridView_MultiLine_ItemAdapter).NotifyDataSetInvalidated();  //刷新
                                }
                                catch
                                {

                                }
                                /**********2019.06.07加：高亮选择的行**********/
                            }
                            else
                            {
                                // No matching goods row shows a total of zero.
                                Lab_StockNum.Text = "总数量：0";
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

            /**********2019.06.06-汇总显示，主表没有行则处理汇总显示内容**********/


            if (GoBackOK)
                return;

            // Starts as true, so without a CursorJump the default cursor move below always runs.
            bool IsFinshed = true;                                        //跳转控件是否完成
            if (CursorJump != null)                                      //目标跳转（指定配置需要滚动）
            {
                // GoToCurrsor can set IsFinshed to false, which skips the default cursor move.
                CursorJump.GoToCurrsor(context, ref IsFinshed);
            }
            if (IsFinshed)                                                //获取成功，刷新后可能会继续滚动
            {
                // The stored default value decides where the cursor lands; any value other than
                // "1" or "0" leaves it where it is.
                switch (FunctionSet.Get_DefValue("IsCursorLast"))        //生产日期--到数量的跳转
                {
                    // Moves the cursor to the goods-number control.
                    case "1":                       //进入扫描页面时，光标为最后一个控件（此处是生产日期）
                        GoToCurrsors(context, ref Ctrl_D_GoodsNumber, true);
                        //IsCursorLast--是否自动光标到最后，0为否，1为是
                       
                        break;

                    // Moves the cursor to the price control.
                    case "0":
                        GoToCurrsors(context, ref Ctrl_D_Price, true);
                        //IsCursorLast--是否自动光标到最后，0为否，1为是

                        break;
                }
            }
        }





        /// <summary>
        /// Set only while Refresh_SeriesBatch runs the nested pass. It blocks further nesting and
        /// makes that pass return before the scan-add, summary and cursor steps.
        /// </summary>
        private bool SeriesBatch_Refreshing = false;

        /// <summary>
        /// Reruns Show_RefreshCtrl once after a serial match changes the batch selection; a call
        /// made during that rerun does nothing.
        /// </summary>
        private void Refresh_SeriesBatch(Context context)
        {
            if (SeriesBatch_Refreshing)
                return;
            // The flag is set before the call so that the nested pass sees it at both of its
            // checks.
            SeriesBatch_Refreshing = true;
            try
            {
                Show_RefreshCtrl(context);
            }
            finally
            {
                // Cleared in finally so that an exception in the nested pass does not leave the
                // flag set, which would make every later refresh stop early.
                SeriesBatch_Refreshing = false;
            }
        }

        /// <summary>
        /// 显示快速扫描对话框
        ///
        /// 
        /// </summary>
        /// <param name="context"></param>
        public void Show_FastBarcode(Context context)//编写完成的条码添加到响应的
        {
            // Input box for codes; each confirmed entry is moved into Barcode_Adapter and the box
            // is cleared.
            EditText Edit_Barcode = new EditText(context) { Gravity = GravityFlags.CenterVertical };   //输入框

            FentaRix.ComboxItemAdapter Barcode_Adapter = new FentaRix.ComboxItemAdapter(context);   //快速扫描内容集合
            // List_Error is a field, so the list built here stays reachable after this method
            // returns.
            List_Error = new ListView(context);                                         //待解决界面显示容器

            Button Btn_Enter = new Button(context);                                     //确定按钮
            Button Btn_Cancle = new Button(context);                                    //取消按钮遇到错误

            // Binds List_Error to Barcode_Adapter inside the layout that is passed to the dialog
            // as its list area.
            LinearLayout L_1 = FunctionSet.InitializationListView(context, List_Error, Barcode_Adapter); //显示待处理扫描集合
            TextView Title = new TextView(context);                                     //对话框标题栏
            User_Dialog Dialog_Fast_Barcode = new User_Dialog(context, -100, 0.86, false, true);  //创建对话框
            Dialog_Fast_Barcode.Set_Title(Title, "快速扫描", 20, Color.Red, 8, context);//标题栏

            // The sizing width is derived from the screen width; for example, a width of 1080
            // gives 1080 × 0.281 − 100 = 203.48.
            double GetScreenWith = CountSizeHelper.Instance(Application).getScreenWidth() * 0.281 - 100;
            Dialog_Fast_Barcode.Set_Message(ViewSizeHelper.SetViewSize(Edit_Barcode, 99, 35, GetScreenWith), ViewSizeHelper.SetViewSize(Btn_Enter, 70, 35, GetScreenWith), 
                ViewSizeHelper.SetViewSize(Btn_Cancle, 70, 35, GetScreenWith), L_1, context);                  //有ListView的显示位置和样式
 

            // Adds the box's content as one list item whenever an editor action fires with
            // non-blank text, then clears the box.
            Edit_Barcode.EditorAction += (e, i) =>                                         //当编辑器种的值发生改变触发
                {
                    try
                    {
                        if (Edit_Barcode.Text.Trim() != "")                              //不为空
                        {
                            try
                            {
                                // Removes one trailing backslash, so "A123\" is stored as "A123".
                                // The item keeps the untrimmed text, because only the emptiness
                                // check trims.
                                if (Edit_Barcode.Text[Edit_Barcode.Text.Length - 1].ToString() == @"\")      //最后一个是\，因为本应用是以该字符作为最后一个
                                {
                                    Edit_Barcode.Text = Edit_Barcode.Text.Remove(Edit_Barcode.Text.Length - 1, 1);    //去掉最后一个字符
                                }
                            }
                            catch
                            {

                            }
                            /************2019.10.26，添加空时点击回车或做其它操作依然会加载的问题处理************/

                            FentaRix.ComBoxItemData Item = new FentaRix.ComBoxItemData();
                            // The item stores only ItemText; no other field of ComBoxItemData is
                            // filled here.
                            Item.ItemText = Edit_Barcode.Text;                              //获取输入值
                            Barcode_Adapter.ListItem.Add(Item);                             //添加Item
                            Barcode_Adapter.NotifyDataSetChanged();                         //刷新Item列表

                            Edit_Barcode.Text = "";                                         //清空
                    }
                    }
                    catch
                    {

                    }
                };

            // Treats Enter as a click on the confirm button, but only on key release, so one key
            // press triggers it once.
            Edit_Barcode.KeyPress += (v,Key_e)=>       //若回车被按下
            {
                try
                {
                    if (Key_e.KeyCode == Keycode.Enter && Key_e.Event.Action == KeyEventActions.Up)
                    {
                        Btn_Enter.CallOnClick();                  //调用确定按钮
                    }
                    // Handled stays false on every path, so the key still reaches the box's own
                    // handling.
                    Key_e.Handled = false;
                    return;
                }
                catch
                {

                }
                Key_e.Handled = false;
            };

            // Confirm handler: an empty list closes the scan mode, and a non-empty list goes on to
            // FunctionSet.MessgeError.
            Btn_Enter.Click += (e,i) =>                                        //点击触发
            {
                try
                {
                    // IsColse is reset to false on each click, and only the empty-list branch sets
                    // it back to true.
                    Dialog_Fast_Barcode.IsColse = false;

                    // An empty list, for example when confirm is pressed without entering
                    // anything, turns off Is_FastBarcode and rebinds the grid.
                    if (Barcode_Adapter.ListItem.Count == 0)                   //没有项，比如输入框为空，则直接关闭对话框
                    {
                        Dialog_Fast_Barcode.IsColse = true;
                        Is_FastBarcode = false;
                        try
                        {
                            // Rebinding to D_DataTable redraws the grid; if it throws, the return
                            // after the catch still ends the handler.
                            GridView1.Set_SourceDataTable(D_DataTable, false);//刷新
                            return;
                        }
                        catch
                        {

                        }
                        return;
                    }

                    // Called only when at least one code has been collected; the list items
                    // themselves are not passed in this call.
                    FunctionSet.MessgeError(this, null, "", "", "", true);
                }
                catch
                {

                }
            };

        }

    }
}
