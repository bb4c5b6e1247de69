/*
 * Builds and shows a dialog for choosing which bills to display, with three tabs of checkable
 * lists filled from the shared configuration DataSet. Names for the first tab come from the
 * comma-separated DefaultBills and Ex_Bills strings of the first Config row. Names for the second
 * tab come from SelfBillNoEx rows, and names for the third from visible ExSetBillPermission rows.
 * Every name passes through Open_Bill, and names for the first tab also face a fixed exclusion
 * list. Each entry starts checked when its name appears in the first table of dataSetCache, and
 * any exception in the outer block ends the method with no dialog.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using XH_Bill_SN;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;

using Android.Webkit;
using System.Runtime.CompilerServices;
using Android.Content.PM;
using Android.Graphics;
using Android.Locations;
using System.Data;

using System.Xml.Serialization;
using Android.Views.InputMethods;
using Android.Preferences;
using Android.Database;
using Android.Net;
using Environment = Android.OS.Environment;
using uri = Android.Net.Uri;
using Android.Runtime;

namespace XH_Bill_SN
{
    public partial class Bill_SN_Activity : Activity
    {
        /// <summary>
        /// 添加菜单
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected void Left_Menu_Add(object sender, EventArgs e)
        {
            // The outer catch swallows every exception, such as an empty Config table, a malformed
            // bill entry or a failed cast. On any failure the handler returns without showing a
            // dialog or any message.
            try
            {
                LinearLayout rootLayout = new LinearLayout(this);
                // rootLayout is passed only so the inflater can build layout parameters for the
                // root of Left_Menu_Add. Because attachToRoot is false, the view is not added to
                // it, and the dialog below later hosts it.
                View MainView3 = LayoutInflater.Inflate(Resource.Layout.Left_Menu_Add, rootLayout, false);
                TabHost tabHost = MainView3.FindViewById<TabHost>(Resource.Id.tabHost1);
                // Setup has to run before AddTab because this TabHost comes from an inflated
                // layout rather than a TabActivity. Without it, adding tabs fails.
                tabHost.Setup();
                // Each tab's content is an existing child layout found by id, so the three
                // ListViews below live inside these tab panes.
                tabHost.AddTab(tabHost.NewTabSpec("tab1").SetIndicator("标 准").SetContent(Resource.Id.Menu_Add_linearLayout_Tab1));
                tabHost.AddTab(tabHost.NewTabSpec("tab2").SetIndicator("定 制").SetContent(Resource.Id.Menu_Add_linearLayout_Tab2));
                // The title styling that follows reaches the indicators through GetChildAt(0), (1)
                // and (2), so all three tabs must be added first, in this order.
                tabHost.AddTab(tabHost.NewTabSpec("tab3").SetIndicator("扩 展").SetContent(Resource.Id.Menu_Add_linearLayout_Tab3));
                ((TextView)tabHost.TabWidget.GetChildAt(0).FindViewById(Android.Resource.Id.title)).TextSize = 15;
                ((TextView)tabHost.TabWidget.GetChildAt(1).FindViewById(Android.Resource.Id.title)).TextSize = 15;
                ((TextView)tabHost.TabWidget.GetChildAt(2).FindViewById(Android.Resource.Id.title)).TextSize = 15;
                ((TextView)tabHost.TabWidget.GetChildAt(0).FindViewById(Android.Resource.Id.title)).SetTextColor(FentaRix.Global_Variables.CommonVariable.EditTextColor);
                ((TextView)tabHost.TabWidget.GetChildAt(1).FindViewById(Android.Resource.Id.title)).SetTextColor(FentaRix.Global_Variables.CommonVariable.EditTextColor);
                ((TextView)tabHost.TabWidget.GetChildAt(2).FindViewById(Android.Resource.Id.title)).SetTextColor(FentaRix.Global_Variables.CommonVariable.EditTextColor);
                // The lists are looked up in the inflated view rather than the activity, since
                // this view is not part of the activity's content.
                ListView Menu_Add_ListView1 = MainView3.FindViewById<ListView>(Resource.Id.Menu_Add_ListView1);
                ListView Menu_Add_ListView2 = MainView3.FindViewById<ListView>(Resource.Id.Menu_Add_ListView2);
                ListView Menu_Add_ListView3 = MainView3.FindViewById<ListView>(Resource.Id.Menu_Add_ListView3);
                // Both strings are read from row 0 of the Config table, and an empty table throws
                // here. Each comma-separated entry is read as a name before the first slash plus a
                // numeric third slash-separated field.
                string defaultBills = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Config"].Rows[0]["DefaultBills"].ToString();
                string exBills = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["Config"].Rows[0]["Ex_Bills"].ToString();
                // These lists are filled in pairs and later read at the same index: Name_str with
                // billTags for tab one, customNames with customTags for tab two, and exNames with
                // exTypes for tab three.
                List<string> Name_str = new List<string>();
                List<string> customNames = new List<string>();
                List<string> customTags = new List<string>();
                List<string> exTypes = new List<string>();
                List<string> billTags = new List<string>();
                List<string> exNames = new List<string>();
                // For an entry such as Foo/x/3, parts[2] is 3, so Foo is kept with tag 3, while
                // Foo/x/-1 is hidden. A third field that is missing, non-numeric or outside the
                // Int16 range throws and aborts the whole dialog.
                foreach (string val_str in defaultBills.Split(new char[1] { ',' }))
                {
                    string[] parts = val_str.Split(new char[1] { '/' });
                    if (System.Convert.ToInt16(parts[2].ToString()) != -1)
                    {
                        // The name is the text before the first slash, which is the same as
                        // parts[0].
                        string billName = val_str.Substring(0, val_str.IndexOf("/"));

                        // A bill is dropped only when Open_Bill returns a row whose Hands column
                        // is empty. A null row does not drop it.
                        DataRow billRow = FentaRix.Global_Variables.FunctionSet.Open_Bill(billName);
                        if (billRow != null && billRow["Hands"].ToString() == "")
                        {
                            continue;
                        }
                        // Any name in this list is skipped whatever its tag, and every other name
                        // falls through to be added. A continue inside the switch moves the
                        // enclosing foreach to its next entry.
                        switch (billName)
                        {
                            case "Sell SN": continue;
                            case "Purchase SN": continue;
                            case "Transfer SN": continue;
                            case "Deliver SN": continue;
                            case "Return SN": continue;
                            case "Take Delivery SN": continue;
                            case "Refund SN": continue;
                            case "OutStore SN": continue;
                            case "InStore SN": continue;
                            case "Sale SN": continue;
                            case "SaleChange SN": continue;
                            case "SaleReturn SN": continue;
                            case "Picking SN": continue;
                            case "ProdRpt SN": continue;
                            case "MatReq SN": continue;
                            case "InStoreCheck SN": continue;
                            case "OutStoreCheck SN": continue;
                            case "InvChgCheck SN": continue;
                            case "InYieldRpt SN": continue;
                            case "OutYieldRpt SN": continue;
                            case "Verificat SN": continue;
                            case "Gather SN": continue;
                            case "REShapeRpt SN": continue;
                            case "WorkReq SN": continue;
                            case "DemandBill SN": continue;
                            case "WorkBill SN": continue;
                            case "ProInstock SN": continue;
                            case "ProOutstock SN": continue;
                            case "RMPicking SN": continue;
                            case "MouldRequisition SN": continue;
                            case "AppliDelivery SN": continue;
                            case "PLanStockinApply SN": continue;
                            case "PLanStockoutApply SN": continue;
                            case "STipReport SN": continue;
                            default: break;
                        }
                        // Default bills are added first, so they come before Ex_Bills entries in
                        // the standard tab.
                        Name_str.Add(billName);
                        billTags.Add(parts[2].ToString());
                    }
                }
                // Ex_Bills entries go through the same tag, Hands and exclusion checks and land in
                // the same standard list as the default bills.
                foreach (string val_str in exBills.Split(new char[1] { ',' }))
                {
                    string[] parts = val_str.Split(new char[1] { '/' });
                    if (System.Convert.ToInt16(parts[2].ToString()) != -1)
                    {
                        string billName = val_str.Substring(0, val_str.IndexOf("/"));
                        DataRow billRow = FentaRix.Global_Variables.FunctionSet.Open_Bill(billName);
                        if (billRow != null && billRow["Hands"].ToString() == "")
                        {
                            continue;
                        }
                        switch (billName)
                        {
                            case "Sell SN": continue;
                            case "Purchase SN": continue;
                            case "Transfer SN": continue;
                            case "Deliver SN": continue;
                            case "Return SN": continue;
                            case "Take Delivery SN": continue;
                            case "Refund SN": continue;
                            case "OutStore SN": continue;
                            case "InStore SN": continue;
                            case "Sale SN": continue;
                            case "SaleChange SN": continue;
                            case "SaleReturn SN": continue;
                            case "Picking SN": continue;
                            case "ProdRpt SN": continue;
                            case "MatReq SN": continue;
                            case "InStoreCheck SN": continue;
                            case "OutStoreCheck SN": continue;
                            case "InvChgCheck SN": continue;
                            case "InYieldRpt SN": continue;
                            case "OutYieldRpt SN": continue;
                            case "Verificat SN": continue;
                            case "Gather SN": continue;
                            case "REShapeRpt SN": continue;
                            case "WorkReq SN": continue;
                            case "DemandBill SN": continue;
                            case "WorkBill SN": continue;
                            case "ProInstock SN": continue;
                            case "ProOutstock SN": continue;
                            case "RMPicking SN": continue;
                            case "MouldRequisition SN": continue;
                            case "AppliDelivery SN": continue;
                            case "PLanStockinApply SN": continue;
                            case "PLanStockoutApply SN": continue;
                            case "STipReport SN": continue;
                            default: break;
                        }
                        Name_str.Add(billName);
                        billTags.Add(parts[2].ToString());
                    }
                }

                // This block has its own empty catch. A missing SelfBillNoEx table, for which the
                // indexer yields null, or a failing row leaves the custom tab with whatever was
                // added so far, while the other tabs still build.
                try
                {
                    if (FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["SelfBillNoEx"].Rows.Count > 0)
                    {
                        for (int index = 0; index < FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["SelfBillNoEx"].Rows.Count; index++)
                        {
                            string actName = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["SelfBillNoEx"].Rows[index]["ActName"].ToString();
                            DataRow billRow = FentaRix.Global_Variables.FunctionSet.Open_Bill(actName);
                            if (billRow != null && billRow["Hands"].ToString() == "")
                            {
                                continue;
                            }
                            customNames.Add(actName);
                            // Every custom entry gets the same fixed tag text, 销售, whatever the
                            // row contains.
                            customTags.Add("销售");
                        }
                    }

                }
                catch
                {
                }

                // As in the block above, failures here are swallowed on their own and only cut the
                // extension list short.
                try
                {
                    if (FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["ExSetBillPermission"].Rows.Count > 0)
                    {

                        for (int index = 0; index < FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["ExSetBillPermission"].Rows.Count; index++)
                        {
                            // Only rows whose bVisibility converts to true are considered. A value
                            // that Convert.ToBoolean cannot handle throws and ends this loop.
                            if (System.Convert.ToBoolean(FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["ExSetBillPermission"].Rows[index]["bVisibility"]))
                            {
                                string actName = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["ExSetBillPermission"].Rows[index]["ActName"].ToString();
                                DataRow billRow = FentaRix.Global_Variables.FunctionSet.Open_Bill(actName);
                                if (billRow != null && billRow["Hands"].ToString() == "")
                                {
                                    continue;
                                }
                                exNames.Add(actName);
                                // The bType code is mapped to display text: Pur becomes 采购, Sale
                                // becomes 销售 and Stock becomes 库存. Any other code adds no type
                                // text.
                                string billType = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["ExSetBillPermission"].Rows[index]["bType"].ToString();
                                if (billType == "Pur")
                                {
                                    exTypes.Add("采购");
                                }
                                else if (billType == "Sale")
                                {
                                    exTypes.Add("销售");
                                }
                                else if (billType == "Stock")
                                {
                                    exTypes.Add("库存");
                                }
                            }
                        }
                    }
                }
                catch
                {
                }


                // Each ListCheckData carries the shown name, its tag and its initial check state
                // for the adapter.
                List<FentaRix.ListCheckData> ListviewList1 = new List<FentaRix.ListCheckData>();
                for (int i = 0; i < Name_str.Count; i++)
                {
                    FentaRix.ListCheckData item = new FentaRix.ListCheckData();
                    item.CheckText = Name_str[i];
                    item.TagString = billTags[i];
                    // The initial check comes from a DataTable.Select filter on the
                    // Menu_Add_ListView1 column. Single quotes are doubled, so a name like O'Neil
                    // becomes 'O''Neil' and stays a valid filter literal.
                    if (dataSetCache.Tables[0].Select("Menu_Add_ListView1 = '" + Name_str[i].Replace("'", "''") + "'", "").Length > 0)
                    {
                        item.CheckedValue = true;
                    }
                    else
                    {
                        item.CheckedValue = false;
                    }
                    ListviewList1.Add(item);
                }
                // Text size and row height are set on the adapter after it is assigned. Text size
                // is 16 plus the global System_TextSize, so an offset of 2 gives 18, and rows use
                // GetAndroid_Height(70).
                Menu_Add_ListView1.Adapter = new FentaRix.ListCheckAdapter(this, ListviewList1);
                ((FentaRix.ListCheckAdapter)Menu_Add_ListView1.Adapter).Lab_TextSize = 16 + FentaRix.Global_Variables.CommonVariable.System_TextSize;
                ((FentaRix.ListCheckAdapter)Menu_Add_ListView1.Adapter).ItemHeight = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(70);

                // The custom tab is built in the same way, and its check state is looked up in the
                // same Menu_Add_ListView1 column.
                List<FentaRix.ListCheckData> ListviewList2 = new List<FentaRix.ListCheckData>();
                for (int i = 0; i < customNames.Count; i++)
                {
                    FentaRix.ListCheckData item = new FentaRix.ListCheckData();
                    item.CheckText = customNames[i];
                    item.TagString = customTags[i];
                    if (dataSetCache.Tables[0].Select("Menu_Add_ListView1 = '" + customNames[i].Replace("'", "''") + "'", "").Length > 0)
                    {
                        item.CheckedValue = true;
                    }
                    else
                    {
                        item.CheckedValue = false;
                    }
                    ListviewList2.Add(item);
                }
                Menu_Add_ListView2.Adapter = new FentaRix.ListCheckAdapter(this, ListviewList2);
                ((FentaRix.ListCheckAdapter)Menu_Add_ListView2.Adapter).Lab_TextSize = 16 + FentaRix.Global_Variables.CommonVariable.System_TextSize;
                ((FentaRix.ListCheckAdapter)Menu_Add_ListView2.Adapter).ItemHeight = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(70);
                // The extension tab uses exNames with exTypes as tags and is again checked against
                // the Menu_Add_ListView1 column.
                List<FentaRix.ListCheckData> ListviewList3 = new List<FentaRix.ListCheckData>();
                for (int i = 0; i < exNames.Count; i++)
                {
                    FentaRix.ListCheckData item = new FentaRix.ListCheckData();
                    item.CheckText = exNames[i];
                    item.TagString = exTypes[i];
                    if (dataSetCache.Tables[0].Select("Menu_Add_ListView1 = '" + exNames[i].Replace("'", "''") + "'", "").Length > 0)
                    {
                        item.CheckedValue = true;
                    }
                    else
                    {
                        item.CheckedValue = false;
                    }
                    ListviewList3.Add(item);
                }
                Menu_Add_ListView3.Adapter = new FentaRix.ListCheckAdapter(this, ListviewList3);
                ((FentaRix.ListCheckAdapter)Menu_Add_ListView3.Adapter).Lab_TextSize = 16 + FentaRix.Global_Variables.CommonVariable.System_TextSize;
                ((FentaRix.ListCheckAdapter)Menu_Add_ListView3.Adapter).ItemHeight = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(70);

                //加入视图
                FentaRix.User_Dialog dialog = new FentaRix.User_Dialog(this, Resource.Style.MyDialog);
                dialog.SetTitle("显示单据选择");
                // The inflated tab view, with its three filled lists, becomes the dialog body.
                dialog.SetMessageView(MainView3);
                dialog.SetButton1("确定", delegate { });
                dialog.SetButton2("取消", delegate
                {
                });
                dialog.Show();
                // The body height is set after Show, through the same height helper used for list
                // rows, here with 550 as input.
                MainView3.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(550);
            }
            catch
            {
            }
        }
    }
}
