/*
 * Builds and shows a four-tab dialog where the user picks which entries appear on the home screen,
 * and saves those choices. Shortcut_Menu_Add gathers candidate entries from four sources: bill
 * availability (Open_Bill), the message and print tables in CommonVariable.DataSet_XML_Message,
 * MainShow_List with the ExtraMenuItem fields, and SystemSet_List. It turns each comma-separated
 * string into a ListCheckData list through GetShowList and binds the lists to four ListViews. On
 * save it writes the lists into MainFun_User.xml through XmlDocumentSet and into the row tables of
 * CommonVariable.DataSet_XML_MainFun. It then re-reads the file, flattens it into a
 * Document/TxtRow string and sends it through DBConByOLEDB; the two Kill handlers end the process
 * from the UI thread.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.SqlTypes;
using Android.Widget;
using FentaRix;
using System.IO;
using System.Collections.Generic;
using Android.Views;
using Android.Database;
using Android.App;
using System.Net.NetworkInformation;
using Android.OS;
using static FentaRix.Global_Variables;
using Android.Content;
using Android.Util;
using System.Net.Sockets;
using static Android.OS.Environment;
using XH_Bill;

namespace XH_Login
{
    public partial class Main_Frm : Activity
    {
        /// <summary>
        /// Optional extra entries for the third tab; each non-empty value is appended to that tab's
        /// list with the suffix "|打印", in order 1 to 10, and empty values are skipped.
        /// </summary>
        private string ExtraMenuItem1 = "",
ExtraMenuItem2 = "",
ExtraMenuItem3 = "",
ExtraMenuItem4 = "",
ExtraMenuItem5 = "",
ExtraMenuItem6 = "",
ExtraMenuItem7 = "",
ExtraMenuItem8 = "",
ExtraMenuItem9 = "",
ExtraMenuItem10 = "";
        /// <summary>
        /// Comma-separated entries whose first '/'-separated segment acts as a key;
        /// Shortcut_Menu_Add checks it for "Money" and filters it to build the third tab's list.
        /// </summary>
        protected string MainShow_List = "";
        /// <summary>
        /// Base list for the fourth tab; Shortcut_Menu_Add appends extra system keys after it
        /// according to settings.
        /// </summary>
        protected string SystemSet_List = "";
        private bool IsReady = true;
        /// <summary>
        /// Starts as "MainFun_User", the same name Shortcut_Menu_Add reads its saved selection text
        /// from.
        /// </summary>
        public string CurrentViewTxt = "MainFun_User";
        private string PendingText = "";
        /// <summary>
        /// Builds the customisation dialog, fills its four tabs from the bill, message, print and
        /// system sources, and wires a Save handler that writes the choices to MainFun_User.xml and
        /// uploads a flattened copy.
        /// </summary>
        protected void Shortcut_Menu_Add(Context context)
        {
            try
            {
                // Used only as the parent passed to Inflate below with attachToRoot false, so the
                // layout's root layout attributes are applied without adding the view to this
                // container.
                LinearLayout linearLayout = new LinearLayout(context);
                View view = LayoutInflater.Inflate(FentaRix.Resource.Layout.Shortcut_Menu_Add, linearLayout, false);
                TabHost tabHost = view.FindViewById<TabHost>(Resource.Id.tabHost1);
                // Setup must run before AddTab for a TabHost taken from an inflated view rather
                // than hosted by a TabActivity; without it adding tabs fails.
                tabHost.Setup();

                // The order of these AddTab calls fixes the indices used below: children 0 to 3 of
                // TabWidget are these four indicators, styled one by one for text size, centring
                // and colour.
                tabHost.AddTab(tabHost.NewTabSpec("tab1").SetIndicator("设置").SetContent(FentaRix.Resource.Id.Menu_Add_linearLayout_Tab1));
                tabHost.AddTab(tabHost.NewTabSpec("tab2").SetIndicator("设置2").SetContent(FentaRix.Resource.Id.Menu_Add_linearLayout_Tab2));
                tabHost.AddTab(tabHost.NewTabSpec("tab3").SetIndicator("设置3").SetContent(FentaRix.Resource.Id.Menu_Add_linearLayout_Tab3));
                tabHost.AddTab(tabHost.NewTabSpec("tab4").SetIndicator("设置4").SetContent(FentaRix.Resource.Id.Menu_Add_linearLayout_Tab4));
                ((TextView)tabHost.TabWidget.GetChildAt(0).FindViewById(Android.Resource.Id.Title)).TextSize = 15f;
                ((TextView)tabHost.TabWidget.GetChildAt(1).FindViewById(Android.Resource.Id.Title)).TextSize = 15f;
                ((TextView)tabHost.TabWidget.GetChildAt(2).FindViewById(Android.Resource.Id.Title)).TextSize = 15f;
                ((TextView)tabHost.TabWidget.GetChildAt(3).FindViewById(Android.Resource.Id.Title)).TextSize = 15f;
                ((TextView)tabHost.TabWidget.GetChildAt(0).FindViewById(Android.Resource.Id.Title)).Gravity = GravityFlags.Center;
                ((TextView)tabHost.TabWidget.GetChildAt(1).FindViewById(Android.Resource.Id.Title)).Gravity = GravityFlags.Center;
                ((TextView)tabHost.TabWidget.GetChildAt(2).FindViewById(Android.Resource.Id.Title)).Gravity = GravityFlags.Center;
                ((TextView)tabHost.TabWidget.GetChildAt(3).FindViewById(Android.Resource.Id.Title)).Gravity = GravityFlags.Center;
                ((TextView)tabHost.TabWidget.GetChildAt(0).FindViewById(Android.Resource.Id.Title)).SetTextColor(CommonVariable.EditTextColor);
                ((TextView)tabHost.TabWidget.GetChildAt(1).FindViewById(Android.Resource.Id.Title)).SetTextColor(CommonVariable.EditTextColor);
                ((TextView)tabHost.TabWidget.GetChildAt(2).FindViewById(Android.Resource.Id.Title)).SetTextColor(CommonVariable.EditTextColor);
                ((TextView)tabHost.TabWidget.GetChildAt(3).FindViewById(Android.Resource.Id.Title)).SetTextColor(CommonVariable.EditTextColor);
                
                // ListView1 to ListView4 receive, in order, the merged sales/purchase list, the
                // merged message/print list, the filtered MainShow_List entries and the system
                // entries.
                ListView Menu_Add_ListView1 = view.FindViewById<ListView>(FentaRix.Resource.Id.Menu_Add_ListView1);
                ListView Menu_Add_ListView2 = view.FindViewById<ListView>(FentaRix.Resource.Id.Menu_Add_ListView2);
                ListView Menu_Add_ListView3 = view.FindViewById<ListView>(FentaRix.Resource.Id.Menu_Add_ListView3);
                ListView Menu_Add_ListView4 = view.FindViewById<ListView>(FentaRix.Resource.Id.Menu_Add_ListView4);

                // The saved selection text is passed unchanged to every GetShowList call below,
                // one call per list.
                string FileTxt = FunctionSet.ReadFileTxt(context, "MainFun_User", "", "");
                // lcdlist and lcdlist1 hold sales (R) and purchase (S) entries, lcdlist2 messages,
                // lcdlist3 print entries, lcdlist4 the third tab and lcdlist5 the fourth; the Save
                // handler later reads these same list instances.
                List<ListCheckData> lcdlist = new List<ListCheckData>();
                List<ListCheckData> lcdlist1 = new List<ListCheckData>();
                List<ListCheckData> lcdlist2 = new List<ListCheckData>();
                List<ListCheckData> lcdlist3 = new List<ListCheckData>();
                List<ListCheckData> lcdlist4 = new List<ListCheckData>();
                List<ListCheckData> lcdlist5 = new List<ListCheckData>();

                bool IsOpen = true;
                // A bill type counts as open unless Open_Bill returns a row whose Location is
                // empty; a null row leaves IsOpen true, so a missing record does not hide the
                // group. The same check repeats for S, Money, I, Print and STK_Location.
                DataRow drow = FunctionSet.Open_Bill("R");
                if (drow != null)
                    if (drow["Location"].ToString() == "")
                        IsOpen = false;
                if (IsOpen)
                {
                    // GetBillShowList(true) supplies the sales list here and
                    // GetBillShowList(false) the purchase list below.
                    string R_ShowList = GetBillShowList(true);
                    lcdlist = GetShowList(R_ShowList, "R", FileTxt);
                    // The header row is inserted at index 0 only when there is at least one entry,
                    // so an empty group shows no header; it starts unchecked with empty tags, and
                    // the save loops recognise headers by their CheckText.
                    if (lcdlist.Count > 0)
                    {
                        ListCheckData lcd = new ListCheckData();
                        lcd.CheckText = "全部销售类";
                        lcd.CheckedValue = false;
                        lcd.TagObj = "";
                        lcd.TagString = "";
                        lcdlist.Insert(0, lcd);
                    }
                }

                // IsOpen and drow are reset before each bill check so a closed result from the
                // previous group does not carry over.
                IsOpen = true;
                drow = null;
                drow = FunctionSet.Open_Bill("S");
                if (drow != null)
                    if (drow["Location"].ToString() == "")
                        IsOpen = false;
                if (IsOpen)
                {
                    string S_ShowList = GetBillShowList(false);
                    lcdlist1 = GetShowList(S_ShowList, "S", FileTxt);
                    if (lcdlist1.Count > 0)
                    {
                        ListCheckData lcd = new ListCheckData();
                        lcd.CheckText = "全部采购类";
                        lcd.CheckedValue = false;
                        lcd.TagObj = "";
                        lcd.TagString = "";
                        lcdlist1.Insert(0, lcd);
                    }
                }

                IsOpen = true;
                drow = null;
                string M_ShowList = "";
                // Money is offered only when MainShow_List contains the substring "Money" and the
                // Money bill is not closed; M_ShowList then starts as "Money,".
                if (MainShow_List.Contains("Money"))
                {
                    drow = FunctionSet.Open_Bill("Money");
                    if (drow != null)
                        if (drow["Location"].ToString() == "")
                            IsOpen = false;
                    if (IsOpen)
                    {
                        M_ShowList = "Money,";
                    }
                }
                IsOpen = true;
                drow = null;
                drow = FunctionSet.Open_Bill("I");
                if (drow != null)
                    if (drow["Location"].ToString() == "")
                        IsOpen = false;
                if (IsOpen)
                {
                    // Every message row with AddOKIsSet true adds "Description/I", comma-joined;
                    // rows "A" and "B" give "A/I,B/I". A value Convert.ToBoolean cannot convert
                    // throws, and the outer catch shows it as a toast.
                    if (CommonVariable.DataSet_XML_Message.Tables[Message_Constant.MessageTable].Rows.Count > 0)
                    {
                        for (int i = 0; i < CommonVariable.DataSet_XML_Message.Tables[Message_Constant.MessageTable].Rows.Count; i++)
                        {
                            if (Convert.ToBoolean(CommonVariable.DataSet_XML_Message.Tables[Message_Constant.MessageTable].Rows[i]["AddOKIsSet"]))
                            {
                                if (M_ShowList == "")
                                    M_ShowList += CommonVariable.DataSet_XML_Message.Tables[Message_Constant.MessageTable].Rows[i]["Description"] + "/I";
                                else
                                    M_ShowList += "," + CommonVariable.DataSet_XML_Message.Tables[Message_Constant.MessageTable].Rows[i]["Description"] + "/I";
                            }
                        }
                    }
                }
                lcdlist2 = GetShowList(M_ShowList, "I", FileTxt);
                if (lcdlist2.Count > 0)
                {
                    ListCheckData lcd = new ListCheckData();
                    lcd.CheckText = "全部已发消息";
                    lcd.CheckedValue = false;
                    lcd.TagObj = "";
                    lcd.TagString = "";
                    lcdlist2.Insert(0, lcd);
                }

                string P_ShowList = "";
                IsOpen = true;
                drow = null;
                // Print entries need both the Print and the STK_Location bill to be open; either
                // one with an empty Location hides all of them.
                drow = FunctionSet.Open_Bill("Print");
                if (drow != null)
                    if (drow["Location"].ToString() == "")
                        IsOpen = false;
                drow = null;
                drow = FunctionSet.Open_Bill("STK_Location");
                if (drow != null)
                    if (drow["Location"].ToString() == "")
                        IsOpen = false;
                if (IsOpen)
                {
                    if (CommonVariable.DataSet_XML_Message.Tables[Message_Constant.PrintMessageTable].Rows.Count > 0)
                    {
                        for (int i = 0; i < CommonVariable.DataSet_XML_Message.Tables[Message_Constant.PrintMessageTable].Rows.Count; i++)
                        {
                            // Each print row with AddOKIsSet true adds "offset/Description/kind",
                            // comma-joined.
                            if (Convert.ToBoolean(CommonVariable.DataSet_XML_Message.Tables[Message_Constant.PrintMessageTable].Rows[i]["AddOKIsSet"]))
                            {
                                if (P_ShowList != "")
                                    P_ShowList += ",";
                                // kind defaults to "Print"; ItemID "CN" gives "PrintCN" and "CH"
                                // gives "PrintNote". If reading ItemID throws, for example when
                                // the column is absent, the empty catch keeps "Print".
                                string vip = "Print";
                                try
                                {
                                    if (CommonVariable.DataSet_XML_Message.Tables[Message_Constant.PrintMessageTable].Rows[i]["ItemID"].ToString().Trim() == "CN")
                                        vip = "PrintCN";
                                    if (CommonVariable.DataSet_XML_Message.Tables[Message_Constant.PrintMessageTable].Rows[i]["ItemID"].ToString().Trim() == "CH")
                                        vip = "PrintNote";
                                }
                                catch
                                {
                                }
                                P_ShowList += CommonVariable.DataSet_XML_Message.Tables[Message_Constant.PrintMessageTable].Rows[i]["offset"] + "/" +
                                    CommonVariable.DataSet_XML_Message.Tables[Message_Constant.PrintMessageTable].Rows[i]["Description"] + "/" + vip;
                            }
                        }
                    }
                }
                // The header inserted for this list has CheckText "Print".
                lcdlist3 = GetShowList(P_ShowList, "Print", FileTxt);
                if (lcdlist3.Count > 0)
                {
                    ListCheckData lcd = new ListCheckData();
                    lcd.CheckText = "Print";
                    lcd.CheckedValue = false;
                    lcd.TagObj = "";
                    lcd.TagString = "";
                    lcdlist3.Insert(0, lcd);
                }


                string M_ShowList2 = "";
                // Keeps only entries whose first '/'-separated segment is none of the seven keys
                // handled elsewhere; "R/x,Foo/y" yields "Foo/y". An empty MainShow_List splits
                // into one empty entry, which is assigned but leaves M_ShowList2 empty.
                string[] list2txt = MainShow_List.Split(',');
                for (int i = 0; i < list2txt.Length; i++)
                {
                    string[] lis = list2txt[i].Split('/');
                    if (lis[0] != "R" && lis[0] != "S" && lis[0] != "I" && lis[0] != "Money" && lis[0] != "STK_Location" && lis[0] != "MainFun_System" && lis[0] != "Print")
                    {
                        if (M_ShowList2 == "")
                            M_ShowList2 = list2txt[i];
                        else
                            M_ShowList2 += "," + list2txt[i];
                    }
                }
                // Each non-empty ExtraMenuItem adds "value|打印", comma-joined; with M_ShowList2
                // "Foo/y" and ExtraMenuItem1 "Z" the result is "Foo/y,Z|打印".
                if (ExtraMenuItem1 != "")
                {
                    if (M_ShowList2 == "")
                        M_ShowList2 += ExtraMenuItem1 + "|打印";
                    else
                        M_ShowList2 += "," + ExtraMenuItem1 + "|打印";
                }
                if (ExtraMenuItem2 != "")
                {
                    if (M_ShowList2 == "")
                        M_ShowList2 += ExtraMenuItem2 + "|打印";
                    else
                        M_ShowList2 += "," + ExtraMenuItem2 + "|打印";
                }
                if (ExtraMenuItem3 != "")
                {
                    if (M_ShowList2 == "")
                        M_ShowList2 += ExtraMenuItem3 + "|打印";
                    else
                        M_ShowList2 += "," + ExtraMenuItem3 + "|打印";
                }
                if (ExtraMenuItem4 != "")
                {
                    if (M_ShowList2 == "")
                        M_ShowList2 += ExtraMenuItem4 + "|打印";
                    else
                        M_ShowList2 += "," + ExtraMenuItem4 + "|打印";
                }
                if (ExtraMenuItem5 != "")
                {
                    if (M_ShowList2 == "")
                        M_ShowList2 += ExtraMenuItem5 + "|打印";
                    else
                        M_ShowList2 += "," + ExtraMenuItem5 + "|打印";
                }
                if (ExtraMenuItem6 != "")
                {
                    if (M_ShowList2 == "")
                        M_ShowList2 += ExtraMenuItem6 + "|打印";
                    else
                        M_ShowList2 += "," + ExtraMenuItem6 + "|打印";
                }
                if (ExtraMenuItem7 != "")
                {
                    if (M_ShowList2 == "")
                        M_ShowList2 += ExtraMenuItem7 + "|打印";
                    else
                        M_ShowList2 += "," + ExtraMenuItem7 + "|打印";
                }
                if (ExtraMenuItem8 != "")
                {
                    if (M_ShowList2 == "")
                        M_ShowList2 += ExtraMenuItem8 + "|打印";
                    else
                        M_ShowList2 += "," + ExtraMenuItem8 + "|打印";
                }
                if (ExtraMenuItem9 != "")
                {
                    if (M_ShowList2 == "")
                        M_ShowList2 += ExtraMenuItem9 + "|打印";
                    else
                        M_ShowList2 += "," + ExtraMenuItem9 + "|打印";
                }
                if (ExtraMenuItem10 != "")
                {
                    if (M_ShowList2 == "")
                        M_ShowList2 += ExtraMenuItem10 + "|打印";
                    else
                        M_ShowList2 += "," + ExtraMenuItem10 + "|打印";
                }
                // No header row is inserted for the third or the fourth tab.
                lcdlist4 = GetShowList(M_ShowList2, "STK_Location", FileTxt);

                // The fourth tab's source is SystemSet_List followed by a suffix of keys chosen
                // from settings below.
                string S_ShowList2 = SystemSet_List;
                string S_ShowList22 = "";
                try
                {
                    // Each settings lookup sits in an empty catch, so a failing lookup just leaves
                    // its key out; EnabledJieKuanPay equal to "False" sets ",HdPay".
                    if (FunctionSet.Get_SystemValue("EnabledJieKuanPay").ToString() == "False")
                        S_ShowList22 = ",HdPay";
                }
                catch
                {
                }
                try
                {
                    // ProductSet "N" prepends "ProductSet," and IsShowPay prepends "ShowPay,";
                    // with all three conditions true the suffix is "ShowPay,ProductSet,,HdPay".
                    if (FunctionSet.Get_DefValue_ID("ProductSet") == "N")
                        S_ShowList22 = "ProductSet," + S_ShowList22;
                }
                catch
                {
                }
                bool IsShowPay = false;
                User_ChangeClass.IsShow_Pay(ref IsShowPay);
                if (IsShowPay)
                    S_ShowList22 = "ShowPay," + S_ShowList22;
                // A leading comma joins the suffix to SystemSet_List; with only HdPay set this
                // appends ",,HdPay".
                if (S_ShowList22 != "")
                    S_ShowList22 = "," + S_ShowList22;
                S_ShowList2 += S_ShowList22;
                lcdlist5 = GetShowList(S_ShowList2, "MainFun_System", FileTxt);

                // Purchase entries are appended after the sales entries so the first tab shows
                // both groups in one list; the Save handler's first loop therefore walks this
                // merged list.
                for (int i = 0; i < lcdlist1.Count; i++)
                    lcdlist.Add(lcdlist1[i]);
                Menu_Add_ListView1.Adapter = new CheckListViewAdapter(context, lcdlist, CommonVariable.LabTextColor);

                // Print entries are appended after the message entries in the same way for the
                // second tab.
                for (int i = 0; i < lcdlist3.Count; i++)
                    lcdlist2.Add(lcdlist3[i]);
                Menu_Add_ListView2.Adapter = new CheckListViewAdapter(context, lcdlist2, CommonVariable.LabTextColor);

                Menu_Add_ListView3.Adapter = new CheckListViewAdapter(context, lcdlist4, CommonVariable.LabTextColor);
                Menu_Add_ListView4.Adapter = new CheckListViewAdapter(context, lcdlist5, CommonVariable.LabTextColor);

                // Cancel's handler does nothing; Save runs the handler below.
                User_Dialog dialog = new User_Dialog(this, Resource.Style.MyDialog);
                dialog.SetTitle("自定义首页");
                dialog.SetMessageView(view);
                dialog.SetButton1("取消", (object e, EventArgs i) => { return; });
                dialog.SetButton2("保存", (object e, EventArgs args) =>
                {
                    try
                    {
                        // Saving happens only if MainFun_User.xml already exists under FilesDir;
                        // otherwise the handler does nothing and shows no message.
                        if (new System.IO.FileInfo(context.FilesDir + "\\MainFun_User.xml").Exists)
                        {
                            XmlDocumentSet XDocument = new XmlDocumentSet();
                            // Set_MainFun loads the file into XDocument, which all following Set_
                            // calls update before Save writes it back.
                            XDocument.Set_MainFun(context.FilesDir + "\\MainFun_User.xml");
                            // j, k, l and d count the header rows skipped in each loop, so m minus
                            // the count is the entry's index without headers; for lcdlist [header,
                            // a, b], a goes to index 0 and b to 1.
                            int j = 0, k = 0, l = 0, d = 0;
                            for (int m = 0; m < lcdlist.Count; m++)
                            {
                                ListCheckData lcdlis = lcdlist[m];
                                // The node list is fetched anew on each pass and passed by ref to
                                // Set_R_S_Node.
                                XmlDocumentSet.R_S_NodeList_Set nlist = XDocument.Get_R_S_NodeList();
                                if (lcdlis.CheckText != "全部销售类")
                                {
                                    // The third argument is false here and true in the purchase
                                    // loop, the only difference between the two calls; the
                                    // matching R/S table row in DataSet_XML_MainFun gets the same
                                    // Checked value and text.
                                    XDocument.Set_R_S_Node(ref nlist, m - j, false, false, lcdlis.TagString.ToString());
                                    CommonVariable.DataSet_XML_MainFun.Tables[XmlDocumentSet._R_S_TableName].Rows[m - j]["Checked"] = lcdlis.CheckedValue;
                                    CommonVariable.DataSet_XML_MainFun.Tables[XmlDocumentSet._R_S_TableName].Rows[m - j]["Description"] = lcdlis.CheckText;
                                }
                                else
                                    j++;
                            }
                            for (int m = 0; m < lcdlist1.Count; m++)
                            {
                                ListCheckData lcdlis = lcdlist1[m];
                                XmlDocumentSet.R_S_NodeList_Set nlist = XDocument.Get_R_S_NodeList();
                                if (lcdlis.CheckText != "全部采购类")
                                {
                                    // Rows here are offset by j, the headers skipped in the first
                                    // loop; with j = 1, k = 1 and m = 2 the row is 1 + 2 - 1 = 2.
                                    XDocument.Set_R_S_Node(ref nlist, m - k, true, false, lcdlis.TagString.ToString());
                                    CommonVariable.DataSet_XML_MainFun.Tables[XmlDocumentSet._R_S_TableName].Rows[j + m - k]["Checked"] = lcdlis.CheckedValue;
                                    CommonVariable.DataSet_XML_MainFun.Tables[XmlDocumentSet._R_S_TableName].Rows[j + m - k]["Description"] = lcdlis.CheckText;
                                }
                                else
                                    k++;
                            }

                            // These run after the R/S nodes are written and before the message and
                            // print nodes.
                            XDocument.Set_BaseNode();
                            XDocument.Set_PrintMessageNode();

                            for (int m = 0; m < lcdlist2.Count; m++)
                            {
                                ListCheckData lcdlis = lcdlist2[m];
                                if (lcdlis.CheckText != "全部已发消息")
                                {
                                    // Message rows in the BaseNode_In table start after j + k;
                                    // with j = 1, k = 1, l = 1 and m = 2 the row is 1 + 1 + 2 - 1
                                    // = 3.
                                    XDocument.Set_Message_Node(m - l, lcdlis.TagString.ToString());
                                    CommonVariable.DataSet_XML_MainFun.Tables[XmlDocumentSet._BaseNode_InTable]
                                        .Rows[j + k + m - l]["Checked"] = lcdlis.CheckedValue;
                                    CommonVariable.DataSet_XML_MainFun.Tables[XmlDocumentSet._BaseNode_InTable]
                                        .Rows[j + k + m - l]["Description"] = lcdlis.CheckText;
                                }
                                else
                                    l++;
                            }
                            // Print rows continue after the message counters at row j + k + l + m
                            // - d; a row is skipped as a header only when its CheckText is
                            // "全部已发打印".
                            for (int m = 0; m < lcdlist3.Count; m++)
                            {
                                ListCheckData lcdlis = lcdlist3[m];
                                if (lcdlis.CheckText != "全部已发打印")
                                {
                                    XDocument.Set_Print_Node(m - d, lcdlis.TagString.ToString());
                                    CommonVariable.DataSet_XML_MainFun.Tables[XmlDocumentSet._BaseNode_InTable]
                                        .Rows[j + k + l + m - d]["Checked"] = lcdlis.CheckedValue;
                                    CommonVariable.DataSet_XML_MainFun.Tables[XmlDocumentSet._BaseNode_InTable]
                                        .Rows[j + k + l + m - d]["Description"] = lcdlis.CheckText;
                                }
                                else
                                    d++;
                            }
                            //保存xml文档 
                            XDocument.Save();

                            // The saved file is read back and flattened: the first row of table 0
                            // and every row of table 1 each become a TxtRow element inside
                            // Document, with one child per column named after that column.
                            if (context.FilesDir + "\\MainFun_User.xml" != "")
                            {
                                DataSet dsXml = new DataSet();
                                // If ReadXml infers fewer than two tables or table 0 has no row,
                                // the indexing below throws and the empty catch ends the save
                                // without a message.
                                dsXml.ReadXml(context.FilesDir + "\\MainFun_User.xml");

                                string ssx = "<Document>";
                                string ssxRow = "<TxtRow>";
                                for (int i = 0; i < dsXml.Tables[0].Columns.Count; i++)
                                {
                                    // Cell values are concatenated as text; a table 0 row with
                                    // columns A = 1 and B = x yields
                                    // "<TxtRow><A>1</A><B>x</B></TxtRow>".
                                    ssxRow += "<" + dsXml.Tables[0].Columns[i].ColumnName + ">" + dsXml.Tables[0].Rows[0][i] + "</" + dsXml.Tables[0].Columns[i].ColumnName + ">";
                                }
                                ssxRow += ("</TxtRow>");
                                ssx += ssxRow;

                                for (int i = 0; i < dsXml.Tables[1].Rows.Count; i++)
                                {
                                    ssxRow = ("<TxtRow>");
                                    for (int col = 0; col < dsXml.Tables[1].Columns.Count; col++)
                                    {
                                        ssxRow += ("<" + dsXml.Tables[1].Columns[col].ColumnName + ">" + dsXml.Tables[1].Rows[i][col] + "</" + dsXml.Tables[1].Columns[col].ColumnName + ">");
                                    }
                                    ssxRow += ("</TxtRow>");
                                    ssx += (ssxRow);
                                }
                                ssx += ("</Document>");
                                // The document is stored under the key ComputerName_Android +
                                // ":MainFun", then OverlayCourier sends it; any reply other than
                                // "成功传送" is shown as a long toast.
                                DBConByOLEDB.SaveWebService_Overlay_XML(ComputerName_Android + ":" + "MainFun", ssx);
                                string result = DBConByOLEDB.OverlayCourier();
                                if (result != "成功传送")
                                {
                                    Toast.MakeText(context, result, ToastLength.Long).Show();
                                }
                            }
                        }
                    }
                    catch
                    {
                    }
                });
                // The height is set only after Show, scaled through GetAndroid_Height(550).
                dialog.Show();
                view.LayoutParameters.Height = FunctionSet.GetAndroid_Height(550);
            }
            catch (Exception ex)
            {
                // Any failure while building the dialog is shown as a short toast with the
                // exception message; if it happens before Show, no dialog appears.
                Toast.MakeText(context, ex.Message, ToastLength.Short).Show();
            }
        }
        /// <summary>
        /// Ends the whole process from the UI thread; the (object, EventArgs) signature lets it
        /// serve as an event or dialog button handler.
        /// </summary>
        void KillAppOnExit(object e, EventArgs i)
        {
            RunOnUiThread(() =>
            {
                Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
            });
        }
        /// <summary>
        /// Same effect as KillAppOnExit: kills the current process by its own pid from the UI
        /// thread.
        /// </summary>
        void KillAppOnClose(object e, EventArgs i)
        {
            RunOnUiThread(() =>
            {
                Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
            });
        }
    }
}
