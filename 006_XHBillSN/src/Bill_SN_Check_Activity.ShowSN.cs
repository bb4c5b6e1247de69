/*
 * Builds and shows a modal serial-number dialog for one goods line of a bill check, reached either
 * by a row index in D_DataTable or by a click on the source list, which first runs some checks and
 * then opens the dialog for a row of D_DataTable_Source. Each path matches the row across
 * D_DataTable and D_DataTable_Source by the D_GoodsID_ColumnName value. It fills one list with
 * serials from SN_Privilege.SN_Table for the bill line and a second list with serials recorded in
 * SN_Privilege.SN_Table_Check for the source line. Each item in the second list is flagged by
 * whether the same serial also exists in SN_Table. The shared state is the two DataTables,
 * SN_Privilege, BillName and a global dialog-state flag.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Security;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using FentaRix;
using String = System.String;
namespace XH_Bill_SN
{
    public partial class Bill_SN_Check_Activity : Activity
    {
        /// <summary>
        /// 验单序列号选择
        /// </summary>
        /// <param name="Goods_Index"></param>
        public void Goods_ListView_ItemClick_ShowSN(int Goods_Index)
        {
            // Any exception while building the dialog is passed to MessgeError with the bill name,
            // so a failure at any step ends the whole method there.
            try
            {
                // Goods_Index is a position in D_DataTable, the bill's own goods lines. An
                // out-of-range index throws and is caught by the outer handler.
                DataRow GoodsRow = D_DataTable.Rows[Goods_Index];
                DataRow SourecRow = null;
                try
                {
                    // Finds the matching line in D_DataTable_Source by goods ID, with the value
                    // written unquoted into the filter. If there is no match, indexing [0] throws,
                    // the exception is swallowed and SourecRow stays null.
                    SourecRow = D_DataTable_Source.Select("" + this.D_GoodsID_ColumnName + " = " + GoodsRow[this.D_GoodsID_ColumnName])[0];
                }
                catch (System.Exception ex)
                {
                }
                // 判断是否精准盘点
                String AccurateCheck = (FentaRix.Global_Variables.FunctionSet.ReadLoginSetValue(this, BillName + "AccurateCheck", "")).ToString();
                try
                {
                    // The flag starts from the login setting stored under BillName plus
                    // "AccurateCheck". It is set to "False" by each of these checks: the setting
                    // is empty, the check table is empty, there is no source row, or there are no
                    // history serials.
                    if (AccurateCheck == "")
                    {
                        AccurateCheck = "False";
                    }
                    // Any exception in these tests is swallowed and leaves the flag as it was.
                    if (SN_Privilege.SN_Table_Check.Rows.Count == 0)
                    {
                        AccurateCheck = "False";
                    }
                }
                catch (System.Exception ex)
                {
                }
                // 历史盘点
                DataRow[] SN_Hitory_Table = null;
                try
                {
                    // When there is no source row, no history is read and SN_Hitory_Table stays
                    // null. The history loop further down is guarded by the same SourecRow test.
                    if (SourecRow == null)
                    {
                        AccurateCheck = "False";
                    }
                    else
                    {
                        // Reads the serials already recorded for this source line from
                        // SN_Table_Check. Both arguments are passed by ref, so the helper can
                        // reassign the table field or the row variable.
                        SN_Hitory_Table = SN_ChangeClass.Get_Goods_SNList(this, BillName, ref SN_Privilege.SN_Table_Check, ref SourecRow);
                        if (SN_Hitory_Table == null)
                        {
                            AccurateCheck = "False";
                        }
                        else
                        {
                            // An empty history array is treated the same as a null one.
                            if (SN_Hitory_Table.Length == 0)
                            {
                                AccurateCheck = "False";
                            }
                        }
                    }
                }
                catch (System.Exception ex)
                {
                }
                // The bare LinearLayout only serves as the parent for inflation so that layout
                // parameters resolve. Passing false for attachToRoot keeps the inflated view from
                // being added to it.
                LinearLayout dlayout = new LinearLayout(this);
                View SN_Add_Layout = LayoutInflater.Inflate(Resource.Layout.Add_SN_List_Check, dlayout, false);
                LinearLayout SN_Layout_2 = SN_Add_Layout.FindViewById<LinearLayout>(Resource.Id.Add_SN_Check_LinearLayout11);
                LinearLayout BarCode_Layout1 = SN_Add_Layout.FindViewById<LinearLayout>(Resource.Id.Add_SN_Check_LinearLayout_In_1);
                TableLayout SN_Layout_Tab_2 = SN_Add_Layout.FindViewById<TableLayout>(Resource.Id.Add_SN_Check_TableLayout_In_2);
                TableLayout SN_Layout_Select = SN_Add_Layout.FindViewById<TableLayout>(Resource.Id.Add_SN_Check_TableLayout_Select);
                Button Btn_Sn_BarCodeAdd = SN_Add_Layout.FindViewById<Button>(Resource.Id.Add_SN_Check_Button_BarCodeAdd);
                EditText Edit_Sn_BarCode = SN_Add_Layout.FindViewById<EditText>(Resource.Id.Add_SN_Check_EditText_BarCode);
                ListView LView_SN = SN_Add_Layout.FindViewById<ListView>(Resource.Id.Add_SN_Check_ListView);
                List<ComBoxItemData> Data_LView_SN = new List<ComBoxItemData>();
                // The first list holds the serials from SN_Table for this bill line. Each item is
                // pre-marked with TagObj1 = true and keeps its source DataRow.
                DataRow[] SN_Table = SN_ChangeClass.Get_Goods_SNList(this, BillName, ref SN_Privilege.SN_Table, ref GoodsRow);
                if (SN_Table != null)
                {
                    for (int j = 0; j < SN_Table.Length; j++)
                    {
                        ComBoxItemData Item_Sn = new ComBoxItemData();
                        // The shown text is the Sn_SerialNumberColumn value, so a row whose serial
                        // is A01 shows as A01.
                        Item_Sn.ItemText = SN_Table[j][this.SN_Privilege.Sn_SerialNumberColumn].ToString();
                        Item_Sn.TagObj1 = true;
                        Item_Sn.ItemDataRow = SN_Table[j];
                        Data_LView_SN.Add(Item_Sn);
                    }
                }
                ListView Listview_Sn = SN_Add_Layout.FindViewById<ListView>(Resource.Id.Add_SN_Check_ListView2);
                TabHost tabs_Activity = SN_Add_Layout.FindViewById<TabHost>(Resource.Id.Add_SN_Check_tabHost1);
                // Setup must run before AddTab when a TabHost is found inside an inflated layout
                // rather than hosted by a TabActivity.
                tabs_Activity.Setup();
                tabs_Activity.AddTab(tabs_Activity.NewTabSpec("tab3").SetIndicator("序列号选择").SetContent(Resource.Id.Add_SN_Check_linearLayout2));
                tabs_Activity.AddTab(tabs_Activity.NewTabSpec("tab4").SetIndicator("验单序列号").SetContent(Resource.Id.Add_SN_Check_linearLayout3));
                // Children 0 and 1 of the TabWidget are the two indicators just added. Their Title
                // text views get size 18 and the common edit-text colour, which relies on the
                // indicator layout containing Android's Title id.
                TabWidget widget_Activity = tabs_Activity.TabWidget;
                ((TextView)widget_Activity.GetChildAt(0).FindViewById(Android.Resource.Id.Title)).TextSize = 18;
                ((TextView)widget_Activity.GetChildAt(1).FindViewById(Android.Resource.Id.Title)).TextSize = 18;
                ((TextView)widget_Activity.GetChildAt(0).FindViewById(Android.Resource.Id.Title)).SetTextColor(FentaRix.Global_Variables.CommonVariable.EditTextColor);
                ((TextView)widget_Activity.GetChildAt(1).FindViewById(Android.Resource.Id.Title)).SetTextColor(FentaRix.Global_Variables.CommonVariable.EditTextColor);
                // The second list starts empty. Items are appended straight to the adapter's
                // ListItem below, followed by a single NotifyDataSetChanged.
                List<ComBoxItemData> Select_Source_SN = new List<ComBoxItemData>();
                SN_ItemAdapter Adapter_Select_Source = new SN_ItemAdapter(this, Select_Source_SN);
                Listview_Sn.Adapter = Adapter_Select_Source;
                List<String> sourceList = new List<String>();
                string SNSelectstr = "";
                // Defaults to true. The optional billCheckHandler may change it through ref, and
                // any exception it throws leaves the value unchanged.
                Boolean ISOnegoodsHandle = true;
                try
                {
                    if (billCheckHandler != null)
                    {
                        billCheckHandler.SN_isOneGoods_Handle(this, BillName, ref ISOnegoodsHandle);
                    }
                }
                catch
                {
                }
                // When ISOnegoodsHandle is false, SNSelectstr stays empty and the serial lookup
                // below filters on the serial only.
                if (ISOnegoodsHandle == true)
                {
                    // The column type name is compared case-insensitively with System.String, so
                    // string IDs are quoted. For example, column GoodsID with value 1001 gives
                    // "GoodsID = '1001'" for a string column and "GoodsID = 1001" otherwise.
                    if (this.D_DataTable.Columns[D_GoodsID_ColumnName].DataType.ToString().ToUpper() == "system.String".ToUpper())
                    {
                        SNSelectstr = "" + D_GoodsID_ColumnName + " = '" + GoodsRow[D_GoodsID_ColumnName].ToString() + "'";
                    }
                    else
                    {
                        SNSelectstr = "" + D_GoodsID_ColumnName + " = " + GoodsRow[D_GoodsID_ColumnName].ToString() + "" ?? "";
                    }
                }
                try
                {
                    if (SourecRow != null)
                    {
                        // Each history serial is also collected into sourceList before it becomes
                        // a list item.
                        for (int i = 0; i < SN_Hitory_Table.Length; i++)
                        {
                            sourceList.Add(SN_Hitory_Table[i][SN_Privilege.Sn_SerialNumberColumn].ToString());
                            ComBoxItemData Item_Sn = new ComBoxItemData();
                            Item_Sn.ItemText = SN_Hitory_Table[i][SN_Privilege.Sn_SerialNumberColumn].ToString();
                            // Looks the serial up in SN_Table with SNSelectstr appended directly
                            // after it. For example, serial A01 with an empty SNSelectstr gives
                            // "SerialCol = 'A01'". One or more matching rows set TagObj1 to true
                            // and none sets it to false.
                            DataRow[] tmpdata = SN_Privilege.SN_Table.Select("" + SN_Privilege.Sn_SerialNumberColumn + " = '" + Item_Sn.ItemText + "'" + SNSelectstr);
                            if (tmpdata.Length != 0)
                            {
                                Item_Sn.TagObj1 = true;
                            }
                            else
                            {
                                Item_Sn.TagObj1 = false;
                            }
                            // TagObj3 marks the item as coming from the check. Items in the first
                            // list of this method get no TagObj3.
                            Item_Sn.TagObj3 = "验单";
                            ((SN_ItemAdapter)Listview_Sn.Adapter).ListItem.Add(Item_Sn);
                        }
                    }
                    ((SN_ItemAdapter)Listview_Sn.Adapter).NotifyDataSetChanged();
                }
                catch
                {
                }
                // The first list's adapter is bound only after the second list has been filled.
                SN_ItemAdapter Adapter = new SN_ItemAdapter(this, Data_LView_SN);
                LView_SN.Adapter = Adapter;
                EditTextKeyListener Edit_KeyUpListener_Binding = new EditTextKeyListener();
                // Returning false leaves the key event unconsumed, so the EditText still handles
                // typed keys as usual.
                Edit_KeyUpListener_Binding.KeyUpEvent += (send, e) =>
                {
                    return false;
                };
                Edit_Sn_BarCode.SetOnKeyListener(Edit_KeyUpListener_Binding);
                // The barcode entry rows start hidden, and the button below shows or hides all
                // three together.
                SN_Layout_Select.Visibility = ViewStates.Gone;
                BarCode_Layout1.Visibility = ViewStates.Gone;
                SN_Layout_Tab_2.Visibility = ViewStates.Gone;
                Edit_Sn_BarCode.SetSingleLine(true);
                Btn_Sn_BarCodeAdd.Click += (o, e) =>
                {
                    // The visibility of BarCode_Layout1 decides which way the toggle goes, and the
                    // button label switches between the two texts to match.
                    if (BarCode_Layout1.Visibility == ViewStates.Gone)
                    {
                        SN_Layout_Select.Visibility = ViewStates.Visible;
                        BarCode_Layout1.Visibility = ViewStates.Visible;
                        SN_Layout_Tab_2.Visibility = ViewStates.Visible;
                        Btn_Sn_BarCodeAdd.Text = "隐藏序列号";
                    }
                    else
                    {
                        SN_Layout_Select.Visibility = ViewStates.Gone;
                        BarCode_Layout1.Visibility = ViewStates.Gone;
                        SN_Layout_Tab_2.Visibility = ViewStates.Gone;
                        Btn_Sn_BarCodeAdd.Text = "序列号录入";
                    }
                };
                // The dialog gets the inflated layout as its content and two buttons with empty
                // handlers, and is made non-cancelable before it is shown.
                User_Dialog dlog = new User_Dialog(this, Resource.Style.MyDialog);
                dlog.SetMessageView(SN_Add_Layout);
                dlog.SetTitle("选择序列号");
                dlog.SetButton1("确定", (e, i) =>
                {
                });
                dlog.SetButton2("取消", (e, i) =>
                {
                });
                dlog.SetCancelable(false);
                dlog.Show();
            }
            catch (Exception ex)
            {
                // Reports the failure under the same title that the source-row path uses.
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "验单序列号选择异常", BillName ?? "", true);
            }
        }
        /// <summary>
        /// 订单数据行点击事件
        /// </summary>
        /// <param name="send"></param>
        /// <param name="e"></param>
        protected virtual void Goods_ListView_Source_ItemClick(object send, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // Returns at once when SN_Privilege exists but its SN_TableName is empty.
                if (this.SN_Privilege != null && this.SN_Privilege.SN_TableName == "")
                {
                    return;
                }
                // e.Position indexes D_DataTable_Source, the list this handler is attached to.
                DataRow Old_data = D_DataTable_Source.Rows[e.Position];
                // Goods for which Get_Goods_IsSN returns false open no dialog.
                if (!SN_ChangeClass.Get_Goods_IsSN(this, BillName, ref Old_data, D_DataTable_Source.Rows[e.Position][this.D_GoodsID_ColumnName].ToString()))
                {
                    return;
                }
                // A global flag is shared across dialogs. If it is already set, this click only
                // clears it and returns; otherwise it is set and the dialog opens. So, starting
                // from false, the first click opens a dialog, and the next click while the flag is
                // still set only resets it.
                if (FentaRix.Global_Variables.CommonVariable.System_IsDialogState)
                {
                    FentaRix.Global_Variables.CommonVariable.System_IsDialogState = false;
                    return;
                }
                FentaRix.Global_Variables.CommonVariable.System_IsDialogState = true;
                Goods_ListView_ItemClick_ShowSN_Source(e.Position);
            }
            catch (Exception ex)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "验单商品行点击事件", BillName ?? "", true);
            }
        }
        public void Goods_ListView_ItemClick_ShowSN_Source(int Goods_Index)
        {
            try
            {
                // Here Goods_Index is a position in D_DataTable_Source, not in D_DataTable.
                DataRow SourceRow = D_DataTable_Source.Rows[Goods_Index];
                DataRow[] TargeRows = null;
                try
                {
                    // Collects every bill line with the same goods ID, which may be several. A
                    // failing filter is swallowed and leaves TargeRows null.
                    TargeRows = this.D_DataTable.Select("" + D_GoodsID_ColumnName + " = " + SourceRow[D_GoodsID_ColumnName].ToString());
                }
                catch (System.Exception ex)
                {
                }
                // Reads the same per-bill AccurateCheck login setting as the other path.
                string IsAccuratecheck = (FentaRix.Global_Variables.FunctionSet.ReadLoginSetValue(this, BillName + "AccurateCheck", "")).ToString();
                LinearLayout dlayout = new LinearLayout(this);
                View SN_Add_Layout = LayoutInflater.Inflate(Resource.Layout.Add_SN_List_Check, dlayout, false);
                LinearLayout SN_Layout_2 = SN_Add_Layout.FindViewById<LinearLayout>(Resource.Id.Add_SN_Check_LinearLayout11);
                LinearLayout BarCode_Layout1 = SN_Add_Layout.FindViewById<LinearLayout>(Resource.Id.Add_SN_Check_LinearLayout_In_1);
                TableLayout SN_Layout_Tab_2 = SN_Add_Layout.FindViewById<TableLayout>(Resource.Id.Add_SN_Check_TableLayout_In_2);
                TableLayout SN_Layout_Select = SN_Add_Layout.FindViewById<TableLayout>(Resource.Id.Add_SN_Check_TableLayout_Select);
                TableLayout TableLayout_BarCode = SN_Add_Layout.FindViewById<TableLayout>(Resource.Id.Add_SN_Check_TableLayout_BarCode);
                // The barcode table is hidden in this path, and no toggle handler is attached to
                // the add button here.
                TableLayout_BarCode.Visibility = ViewStates.Gone;
                Button Btn_Sn_BarCodeAdd = SN_Add_Layout.FindViewById<Button>(Resource.Id.Add_SN_Check_Button_BarCodeAdd);
                EditText Edit_Sn_BarCode = SN_Add_Layout.FindViewById<EditText>(Resource.Id.Add_SN_Check_EditText_BarCode);
                ListView LView_SN = SN_Add_Layout.FindViewById<ListView>(Resource.Id.Add_SN_Check_ListView);
                List<ComBoxItemData> Data_LView_SN = new List<ComBoxItemData>();
                // Merges the SN_Table serials of all matched bill lines into one list. Each item
                // is marked TagObj1 = true and tagged as coming from the check.
                for (int i = 0; i < TargeRows.Length; i++)
                {
                    DataRow[] SN_Table = SN_ChangeClass.Get_Goods_SNList(this, BillName, ref SN_Privilege.SN_Table, ref TargeRows[i]);
                    if (SN_Table != null)
                    {
                        for (int j = 0; j < SN_Table.Length; j++)
                        {
                            ComBoxItemData Item_Sn = new ComBoxItemData();
                            Item_Sn.ItemText = SN_Table[j][this.SN_Privilege.Sn_SerialNumberColumn].ToString();
                            Item_Sn.TagObj1 = true;
                            Item_Sn.TagObj3 = "验单";
                            Item_Sn.ItemDataRow = SN_Table[j];
                            Data_LView_SN.Add(Item_Sn);
                        }
                    }
                }
                ListView Listview_Sn = SN_Add_Layout.FindViewById<ListView>(Resource.Id.Add_SN_Check_ListView2);
                TabHost tabs_Activity = SN_Add_Layout.FindViewById<TabHost>(Resource.Id.Add_SN_Check_tabHost1);
                tabs_Activity.Setup();
                tabs_Activity.AddTab(tabs_Activity.NewTabSpec("tab3").SetIndicator("序列号选择").SetContent(Resource.Id.Add_SN_Check_linearLayout2));
                tabs_Activity.AddTab(tabs_Activity.NewTabSpec("tab4").SetIndicator("验单序列号").SetContent(Resource.Id.Add_SN_Check_linearLayout3));
                TabWidget widget_Activity = tabs_Activity.TabWidget;
                ((TextView)widget_Activity.GetChildAt(0).FindViewById(Android.Resource.Id.Title)).TextSize = 18;
                ((TextView)widget_Activity.GetChildAt(1).FindViewById(Android.Resource.Id.Title)).TextSize = 18;
                ((TextView)widget_Activity.GetChildAt(0).FindViewById(Android.Resource.Id.Title)).SetTextColor(FentaRix.Global_Variables.CommonVariable.EditTextColor);
                ((TextView)widget_Activity.GetChildAt(1).FindViewById(Android.Resource.Id.Title)).SetTextColor(FentaRix.Global_Variables.CommonVariable.EditTextColor);
                List<ComBoxItemData> Select_Source_SN = new List<ComBoxItemData>();
                SN_ItemAdapter Adapter_Select_Source = new SN_ItemAdapter(this, Select_Source_SN);
                Listview_Sn.Adapter = Adapter_Select_Source;
                string SNSelectstr = "";
                // Unlike the other path, the goods filter is always built and billCheckHandler is
                // not consulted.
                if (this.D_DataTable.Columns[D_GoodsID_ColumnName].DataType.ToString().ToUpper() == "system.String".ToUpper())
                {
                    SNSelectstr = "" + D_GoodsID_ColumnName + " = '" + SourceRow[D_GoodsID_ColumnName].ToString() + "'";
                }
                else
                {
                    SNSelectstr = "" + D_GoodsID_ColumnName + " = " + SourceRow[D_GoodsID_ColumnName].ToString() + "" ?? "";
                }
                try
                {
                    if (SourceRow != null)
                    {
                        // The history serials come from SN_Table_Check for the source row. Any
                        // exception while reading them or filling the list is swallowed below,
                        // leaving the list with whatever was added so far.
                        DataRow[] SN_Hitory_Table = SN_ChangeClass.Get_Goods_SNList(this, BillName, ref SN_Privilege.SN_Table_Check, ref SourceRow);
                        for (int i = 0; i < SN_Hitory_Table.Length; i++)
                        {
                            ComBoxItemData Item_Sn = new ComBoxItemData();
                            Item_Sn.ItemText = SN_Hitory_Table[i][SN_Privilege.Sn_SerialNumberColumn].ToString();
                            // The match flag follows the same rule as the other path: a serial
                            // found in SN_Table with the appended goods filter gets TagObj1 =
                            // true.
                            DataRow[] tmpdata = SN_Privilege.SN_Table.Select("" + SN_Privilege.Sn_SerialNumberColumn + " = '" + Item_Sn.ItemText + "'" + SNSelectstr);
                            if (tmpdata.Length != 0)
                            {
                                Item_Sn.TagObj1 = true;
                            }
                            else
                            {
                                Item_Sn.TagObj1 = false;
                            }
                            Item_Sn.TagObj3 = "验单";
                            ((SN_ItemAdapter)Listview_Sn.Adapter).ListItem.Add(Item_Sn);
                        }
                    }
                    ((SN_ItemAdapter)Listview_Sn.Adapter).NotifyDataSetChanged();
                }
                catch
                {
                }
                SN_ItemAdapter Adapter = new SN_ItemAdapter(this, Data_LView_SN);
                LView_SN.Adapter = Adapter;
                EditTextKeyListener Edit_KeyUpListener_Binding = new EditTextKeyListener();
                // Returning false keeps normal key handling in the barcode field.
                Edit_KeyUpListener_Binding.KeyUpEvent += (send, e) =>
                {
                    return false;
                };
                Edit_Sn_BarCode.SetOnKeyListener(Edit_KeyUpListener_Binding);
                // These rows are hidden, and with no click handler on the button in this path they
                // stay hidden.
                SN_Layout_Select.Visibility = ViewStates.Gone;
                BarCode_Layout1.Visibility = ViewStates.Gone;
                SN_Layout_Tab_2.Visibility = ViewStates.Gone;
                User_Dialog dlog = new User_Dialog(this, Resource.Style.MyDialog);
                dlog.SetMessageView(SN_Add_Layout);
                dlog.SetTitle("选择序列号");
                // Only a confirm button with an empty handler is added here. With cancel disabled,
                // that button is the dialog's only control.
                dlog.SetButton1("确定", (e, i) =>
                {
                });
                dlog.SetCancelable(false);
                dlog.Show();
            }
            catch (Exception ex)
            {
                // Failures in this path are reported with the same title and bill name as in the
                // bill-line path.
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "验单序列号选择异常", BillName ?? "", true);
            }
        }
    }
}
