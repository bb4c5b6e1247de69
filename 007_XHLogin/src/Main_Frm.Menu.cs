/*
 * Drives the activity's bottom menu and its two title tabs. Tapping a menu image or label calls
 * SelectMenu, which resets the previously highlighted item, highlights the new one and sets the
 * title texts. It then fills GridView1 through OnTitleClick and MainShowList, shows the system
 * ListView1, or rebuilds the shortcut grid. OnTitleClick decides which bill list to show by
 * checking MainShow_List, rows from FunctionSet.Open_Bill and permission tables in
 * CommonVariable.DataSet_XML_Message. CurrentViewTxt holds the selected menu text and
 * GridView1.Tag the shown title; both are compared first so repeated taps do nothing. Most
 * handlers swallow exceptions, so a failure can leave the view partly updated with no message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Net;
using Android.App;
using Android.Webkit;
using Android.OS;
using Android.Graphics;
using Android.Widget;
using Android.Views.Animations;
using System.Data;
using FentaRix;
using static FentaRix.Global_Variables;
using Android.Appwidget;
using Android.Support.V4.Content;
using System.Diagnostics;
using Java.Lang;
using Android.Content.PM;
using Android.App.Usage;
using Android.Content.Res;
using Android.Views;
using XH_Bill;
using Android.Util;

namespace XH_Login
{
    public partial class Main_Frm : Android.App.Activity
    {
        /// <summary>
        /// Handles a tap on either title tab; SelectMenu also calls it directly with LeftTitle and
        /// null event args. Any exception is swallowed by the outer catch, so a failed step leaves
        /// the tabs and grid as they were at that point.
        /// </summary>
        void OnTitleClick(object sender, EventArgs e)
        {
            try
            {
                TextView item = sender as TextView;
                // Only LeftTitle counts as the left tab; any other sender, including RightTitle,
                // gets the right tab highlighted.
                if (item.Equals(LeftTitle))
                {
                    RightTitle.SetBackgroundResource(FentaRix.Resource.Drawable.Right_Shape);
                    LeftTitle.SetBackgroundResource(FentaRix.Resource.Drawable.Left_ShapeOn);
                }
                else
                {
                    RightTitle.SetBackgroundResource(FentaRix.Resource.Drawable.Right_ShapeOn);
                    LeftTitle.SetBackgroundResource(FentaRix.Resource.Drawable.Left_Shape);
                }
                string ItemText = item.Text;
                // The branch is chosen by the tapped tab's text, not by which tab it is;
                // SelectMenu sets these texts, so the same tab leads to different lists under
                // different menus.
                if (ItemText == "公共经费")
                {
                    // GridView1.Tag holds the last shown title (set at the end of this method), so
                    // tapping the tab that is already active does not reload the grid.
                    if (GridView1.Tag.ToString() != "公共经费")
                    {
                        // MainShow_List is a string, so Contains is a substring test: "Search_GG"
                        // matches anywhere in the comma-separated function list.
                        if (MainShow_List.Contains("Search_GG"))
                        {
                            bool isadd = true;
                            // The entry is disabled only when Open_Bill returns a row whose second
                            // column is empty; a null row leaves isadd true.
                            DataRow row1 = FunctionSet.Open_Bill(Bill_Define.IRP);
                            if ((row1 != null))
                            {
                                if (row1[1].ToString() == "")
                                {
                                    isadd = false;
                                }
                            }
                            if (isadd)
                            {
                                // GetBillShowList(true) supplies this tab's items; the other tab
                                // below passes false.
                                MainShowList(GetBillShowList(true), Bill_Define.IRP);
                            }
                            else
                            {
                                Toast.MakeText(this, "预算拨款单功能菜单中没有该功能！", ToastLength.Long).Show();
                                // Two empty strings clear the grid so items from the previous tab
                                // are not left showing.
                                MainShowList("", "");
                            }
                        }
                        else
                        {
                            Toast.MakeText(this, "用户菜单中没有该查询功能！", ToastLength.Long).Show();
                            MainShowList("", "");
                        }
                    }
                }
                else if (ItemText == "单位经费")
                {
                    if (GridView1.Tag.ToString() != "单位经费")
                    {
                        bool isadd1 = true;
                        if (MainShow_List.Contains("Search_DW"))
                        {
                            DataRow row2 = FunctionSet.Open_Bill(Bill_Define.DRP);
                            if ((row2 != null))
                            {
                                if (row2[1].ToString() == "")
                                {
                                    isadd1 = false;
                                }
                            }
                            if (isadd1)
                            {
                                MainShowList(GetBillShowList(false), Bill_Define.DRP);
                            }
                            else
                            {
                                Toast.MakeText(this, "单位拨款单功能菜单中没有该功能！", ToastLength.Long).Show();
                                MainShowList("", "");
                            }
                        }
                        else
                        {
                            Toast.MakeText(this, "用户菜单中没有该查询功能！", ToastLength.Long).Show();
                            MainShowList("", "");
                        }
                    }
                }
                else if (ItemText == "报账申请" || ItemText == "報帳申請")
                {
                    if (GridView1.Tag.ToString() != "報帳申請")
                    {
                        // showlist2 collects comma-separated entries: the RCC type first when
                        // allowed, then one "<type>[征求]" entry per permitted row of 报账权限表.
                        string showlist2 = "";
                        try
                        {
                            if (MainShow_List.Contains("Add_Application_BB"))
                            {
                                bool isadd2 = true;
                                DataRow row3 = FunctionSet.Open_Bill(Bill_Define.RCC);
                                if ((row3 != null))
                                {
                                    if (row3[1].ToString() == "")
                                    {
                                        isadd2 = false;
                                    }
                                }
                                if (isadd2)
                                {
                                    showlist2 = Bill_Define.RCC;
                                }
                            }
                            // The FFE check does not depend on the Add_Application_BB check, so
                            // permission rows can still be listed when RCC is left out.
                            bool isadd3 = true;
                            DataRow row4 = FunctionSet.Open_Bill(Bill_Define.FFE);
                            if ((row4 != null))
                            {
                                if (row4[1].ToString() == "")
                                {
                                    isadd3 = false;
                                }
                            }
                            if (isadd3 == true)
                            {
                                // Example: rows A(权限 true), B(false), C(true) with RCC allowed
                                // give "<RCC>,A[征求],C[征求]". A value Convert.ToBoolean cannot parse
                                // throws into the inner catch, which ends the loop but keeps the
                                // entries gathered so far.
                                if (CommonVariable.DataSet_XML_Message.Tables["报账权限表"].Rows.Count > 0)
                                {
                                    for (int i = 0; i < CommonVariable.DataSet_XML_Message.Tables["报账权限表"].Rows.Count; i++)
                                    {
                                        if (Convert.ToBoolean(CommonVariable.DataSet_XML_Message.Tables["报账权限表"].Rows[i]["权限"]) == true)
                                        {
                                            if (showlist2 == "")
                                            {
                                                showlist2 = showlist2 + CommonVariable.DataSet_XML_Message.Tables["报账权限表"].Rows[i]["单据类型"].ToString() + "[征求]";
                                            }
                                            else
                                            {
                                                showlist2 = showlist2 + "," + CommonVariable.DataSet_XML_Message.Tables["报账权限表"].Rows[i]["单据类型"].ToString() + "[征求]";
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch { }
                        // An empty list only adds a toast; MainShowList is still called below,
                        // which clears the grid.
                        if (showlist2 == "")
                        {
                            Toast.MakeText(this, "用户菜单中没有该申请功能！", ToastLength.Long).Show();
                        }
                        // FFE is passed as the second argument whether or not the RCC entry was
                        // included.
                        MainShowList(showlist2, Bill_Define.FFE);
                    }
                }
                else if (ItemText == "报账查询")
                {
                    if (GridView1.Tag.ToString() != "报账查询")
                    {
                        string showlist3 = "";
                        try
                        {
                            // isadd4 starts true and is cleared if either the ETC or the SN_CE row
                            // exists with an empty second column, so both must pass.
                            bool isadd4 = true;
                            DataRow row5 = FunctionSet.Open_Bill(Bill_Define.ETC);
                            if ((row5 != null))
                            {
                                if (row5[1].ToString() == "")
                                {
                                    isadd4 = false;
                                }
                            }
                            DataRow row6 = FunctionSet.Open_Bill(Bill_Define.SN_CE);
                            if ((row6 != null))
                            {
                                if (row6[1].ToString() == "")
                                {
                                    isadd4 = false;
                                }
                            }
                            if (isadd4 == true)
                            {
                                if (CommonVariable.DataSet_XML_Message.Tables["报账单查询权限表"].Rows.Count > 0)
                                {
                                    for (int i = 0; i < CommonVariable.DataSet_XML_Message.Tables["报账单查询权限表"].Rows.Count; i++)
                                    {
                                        // A row is listed only when its 示例 flag is true and
                                        // MainFrm_IsShowBill allows the "Search_" plus type
                                        // function for this user.
                                        if (Convert.ToBoolean(CommonVariable.DataSet_XML_Message.Tables["报账单查询权限表"].Rows[i]["示例"]) == true)
                                        {
                                            if (User_ChangeClass.MainFrm_IsShowBill(this, "Search_" + CommonVariable.DataSet_XML_Message.Tables["报账单查询权限表"].Rows[i]["单据类型"].ToString()) == true)
                                            {
                                                // The comma is added before each new entry, so the
                                                // finished list has no leading or trailing comma.
                                                if (showlist3 != "")
                                                {
                                                    showlist3 += ",";
                                                }
                                                // The category defaults to "其它" and changes only on
                                                // an exact match after Trim; a missing 分类 column
                                                // throws into the catch and keeps the default.
                                                string tempstr = "其它";
                                                try
                                                {
                                                    if (CommonVariable.DataSet_XML_Message.Tables["报账单查询权限表"].Rows[i]["分类"].ToString().Trim() == "个人")
                                                    {
                                                        tempstr = "个人";
                                                    }
                                                    if (CommonVariable.DataSet_XML_Message.Tables["报账单查询权限表"].Rows[i]["分类"].ToString().Trim() == "日常")
                                                    {
                                                        tempstr = "日常";
                                                    }
                                                }
                                                catch { }
                                                // Each entry is "type/display/category"; for example
                                                // type X, display Y and category 个人 give "X/Y/个人".
                                                showlist3 = showlist3 + CommonVariable.DataSet_XML_Message.Tables["报账单查询权限表"].Rows[i]["单据类型"].ToString() + "/" + CommonVariable.DataSet_XML_Message.Tables["报账单查询权限表"].Rows[i]["显示"].ToString() + "/" + tempstr;
                                            }
                                        }
                                    }
                                }
                            }
                            else
                            {
                                Toast.MakeText(this, "功能菜单中没有该功能！", ToastLength.Long).Show();
                            }
                        }
                        catch { }
                        // Runs even after the toast, so an empty showlist3 clears the grid.
                        MainShowList(showlist3, Bill_Define.ETC);
                    }
                }
                // Stores the tab text for the check at the top of each branch; it is also stored
                // for texts that match no branch.
                GridView1.Tag = item.Text;
            }
            catch { }
        }
        /// <summary>
        /// Menu images carry their menu text in Tag, which SelectMenu compares with the MenuTxt
        /// labels; tapping the current item is ignored.
        /// </summary>
        void OnMenuImageClick(object sender, EventArgs e)
        {
            try
            {
                ImageView item = sender as ImageView;
                if ((item.Tag.ToString() != CurrentViewTxt))
                {
                    SelectMenu(item.Tag.ToString());
                }
            }
            catch { }
        }
        /// <summary>
        /// Same as the image handler but uses the label's own Text as the menu key.
        /// </summary>
        void OnMenuTextClick(object sender, EventArgs e)
        {
            try
            {
                TextView item = sender as TextView;
                if (item.Text != CurrentViewTxt)
                {
                    SelectMenu(item.Text);
                }
            }
            catch { }
        }
        // 显示项目的方法
        private void SelectMenu(string ShowTxt)
        {
            if (MenuTxt1.Text == CurrentViewTxt)
            {
                MenuTxt1.SetTextColor(this.Resources.GetColor(Resource.Color.ColorBlack));
                MenuImageView1.SetBackgroundResource(Resource.Drawable.djgloff);
            }
            else if (MenuTxt2.Text == CurrentViewTxt)
            {
                MenuTxt2.SetTextColor(this.Resources.GetColor(Resource.Color.ColorBlack));
                MenuImageView2.SetBackgroundResource(Resource.Drawable.djzxoff);
            }
            else if (MenuTxt3.Text == CurrentViewTxt)
            {
                MenuTxt3.SetTextColor(this.Resources.GetColor(Resource.Color.ColorBlack));
                MenuImageView3.SetBackgroundResource(Resource.Drawable.bbcyoff);
            }
            else if(MenuTxt4.Text == CurrentViewTxt)
            {
                MenuTxt4.SetTextColor(this.Resources.GetColor(Resource.Color.ColorBlack));
                MenuImageView4.SetBackgroundResource(Resource.Drawable.Seting_off);
            }
            else
            {
                MenuImageViewCore.SetBackgroundResource(Resource.Drawable.cycdoff);
            }
            // Grid visible and list hidden is the default for every branch; only the system branch
            // reverses it.
            GridView1.Visibility = ViewStates.Visible;
            ListView1.Visibility = ViewStates.Gone;
            if (MenuTxt1.Text == ShowTxt)
            {
                MenuTxt1.SetTextColor(this.Resources.GetColor(Resource.Color.TextColor_Current));
                MenuImageView1.SetBackgroundResource(Resource.Drawable.djglon);
                LeftTitle.Text = "公共经费";
                RightTitle.Text = "单位经费";
                RightTitle.Visibility = ViewStates.Visible;
                // Selects the left tab and loads its list through OnTitleClick, unless
                // GridView1.Tag already equals the new left title text.
                OnTitleClick(LeftTitle, null);
            }
            else if (MenuTxt2.Text == ShowTxt)
            {
                MenuTxt2.SetTextColor(this.Resources.GetColor(Resource.Color.TextColor_Current));
                MenuImageView2.SetBackgroundResource(Resource.Drawable.djzxon);
                LeftTitle.Text = "报账申请";
                RightTitle.Text = "报账查询";
                RightTitle.Visibility = ViewStates.Visible;
                OnTitleClick(LeftTitle, null);
            }
            else if (MenuTxt3.Text == ShowTxt)
            {
                MenuTxt3.SetTextColor(this.Resources.GetColor(Resource.Color.TextColor_Current));
                MenuImageView3.SetBackgroundResource(Resource.Drawable.bbcyon);
                LeftTitle.Text = "核算查询";
                // Tag is set here directly because this branch does not go through OnTitleClick.
                GridView1.Tag = "核算查询";
                RightTitle.Visibility = ViewStates.Gone;
                LeftTitle.SetBackgroundResource(Resource.Drawable.ALL_Shapeon);
                try
                {
                    string showlist = "";
                    // MainShow_List entries are comma separated, and the first '/' field of each
                    // entry is its bill type.
                    string[] MainShow_List_Array = MainShow_List.Split(',');
                    for (int i = 0; i < MainShow_List_Array.Length; i++)
                    {
                        string[] SingleFun = MainShow_List_Array[i].Split('/');
                        // The seven listed types belong to the other menus, so the empty branch
                        // skips them and every other entry is kept. Example: "IRP_type/a,ABC/b"
                        // with IRP_type equal to Bill_Define.IRP keeps only "ABC/b".
                        if (SingleFun[0] == Bill_Define.IRP || SingleFun[0] == Bill_Define.DRP || SingleFun[0] == Bill_Define.RCC || SingleFun[0] == Bill_Define.LOC || SingleFun[0] == Bill_Define.SN_CE||  SingleFun[0] == Bill_Define.ETC||SingleFun[0]== Bill_Define.FFE)
                        {

                        }
                        else
                        {
                            if (showlist == "")
                            {
                                showlist = MainShow_List_Array[i];
                            }
                            else
                            {
                                showlist = showlist + "," + MainShow_List_Array[i];
                            }
                        }
                    }
                    // The second argument here is the menu text rather than a bill type, unlike
                    // the calls in OnTitleClick.
                    MainShowList(showlist, "核算查询");
                }
                catch { }
            }
            else if (MenuTxt4.Text == ShowTxt)
            {
                MenuTxt4.SetTextColor(this.Resources.GetColor(Resource.Color.TextColor_Current));
                MenuImageView4.SetBackgroundResource(Resource.Drawable.Seting_on);
                // The title text and Tag both carry the added spaces, so any code comparing the
                // Tag must use the exact same string.
                LeftTitle.Text ="  " + "系   统";
                RightTitle.Visibility = ViewStates.Gone;
                LeftTitle.SetBackgroundResource(Resource.Drawable.ALL_Shapeon);
                GridView1.Tag = "系   统";
                GridView1.Visibility = ViewStates.Gone;
                ListView1.Visibility = ViewStates.Visible;
                // The system list is built only on the first visit; later visits reuse the
                // existing adapter.
                if (ListView1.Adapter == null)
                {
                    ShowSystemList();
                }
            }
            else
            {
                // 功能点击事件
                MenuImageViewCore.SetBackgroundResource(Resource.Drawable.cycdon);
                LeftTitle.Text = "常用功能";
                RightTitle.Visibility = ViewStates.Gone;
                LeftTitle.SetBackgroundResource(Resource.Drawable.ALL_Shapeon);
                GridView1.Tag = "常用功能";
                Show_Shortcut_Menu();
            }
            // Updated last so the next call can find and reset this item in the first block.
            CurrentViewTxt = ShowTxt;
        }

        /// <summary>
        /// Rebuilds the shortcut grid from the text stored in MenuJson.json, parsed as
        /// comma-separated entries of the form "menuname+type/setid/outorin". Entries are filtered
        /// by the -1 flag, the Open_Bill row and user rights, then turned into Animal items for
        /// AnimalGridAdapter.
        /// </summary>
        public void Show_Shortcut_Menu()
        {
            try
            {
                // An empty result skips the loop, so the grid then holds only the fixed item added
                // after it.
                string showlist = FunctionSet.ReadFileTxt(this, "MenuJson.json", "", "");
                List<Animal> l = new List<Animal>();
                if (showlist != "")
                {
                    string[] showlist_array = showlist.Split(',');
                    for (int i = 0; i < showlist_array.Length; i++)
                    {
                        string menuname = showlist_array[i].Split('+')[0];
                        string[] showlist_single = showlist_array[i].Split('+')[1].Split('/');
                        // A third field of -1 drops the entry; a non-numeric value throws into the
                        // outer catch, which shows the message and leaves the old adapter in
                        // place.
                        if (Convert.ToInt16(showlist_single[2].ToString()) != -1) 
                        {
                            DataRow row1 = FunctionSet.Open_Bill(showlist_single[0].ToString());
                            // Unlike OnTitleClick, a null row keeps the entry; only an existing
                            // row with an empty second column drops it.
                            if ((row1 == null) || (row1[1].ToString() != ""))
                            {
                                // Search_PSA, Search_REB and SMS are never shown as shortcuts,
                                // even when the user has them.
                                if ((User_ChangeClass.MainFrm_IsShowBill(this, showlist_single[0].ToString()) == true) && (showlist_single[0].ToString() != "Search_PSA") && (showlist_single[0].ToString() != "Search_REB") && (showlist_single[0].ToString() != "SMS"))
                                {
                                    // imageindex picks the icon group by menu name and stays 0 for
                                    // names not listed; it is passed to GetImageIndex together
                                    // with the bill type.
                                    int imageindex = 0;
                                    if (menuname == "报账申请")
                                    {
                                        imageindex = 2;
                                        // 报账申请 shortcuts always get OutOrIn 0, because the empty
                                        // third field maps to 0 below.
                                        showlist_single[2] = "";
                                    }
                                    if (menuname == "公共经费")
                                    {
                                        imageindex = 1;
                                    }
                                    if (menuname == "报账查询")
                                    {
                                        imageindex = 3;
                                    }
                                    if (menuname == "核算查询")
                                    {
                                        imageindex = 5;
                                    }
                                    if (menuname == "单位经费")
                                    {
                                        imageindex = 4;
                                    }
                                    // 单位经费 entries also get OutOrIn 0 unless their type is RCC or
                                    // UCL, which keep the number from the file.
                                    if ((menuname == "单位经费") && (showlist_single[0] != Bill_Define.RCC) && (showlist_single[0] != Bill_Define.UCL))
                                    {
                                        showlist_single[2] = "";
                                    }
                                    Animal j = new Animal();
                                    j.ImageIndex = User_ChangeClass.GetImageIndex((showlist_single[0].ToString()), imageindex);
                                    j.Name = showlist_single[0].ToString();
                                    j.LabText = showlist_single[0].ToString();
                                    // An empty third field gives 0; any other value is parsed as a
                                    // 16-bit number.
                                    j.OutOrIn = showlist_single[2] == "" ? 0 : Convert.ToInt16(showlist_single[2].ToString());
                                    j.Obj1 = menuname;
                                    j.IsLower = 0;
                                    j.SetID = showlist_single[1].ToString();
                                    j.CE_TableName = "";
                                    try
                                    {
                                        // Only 公共经费 entries get a CE_TableName, looked up through
                                        // 功能菜单示例表 and then 项目初始化表; a missing row throws into the
                                        // catch and leaves it empty.
                                        if (imageindex == 1)
                                        {
                                            try
                                            {
                                                // Single quotes are doubled so the value is a valid
                                                // string literal in the DataTable.Select filter.
                                                string Show_ID = CommonVariable.DataSet_XML_Message.Tables["功能菜单示例表"].Select("单据类型 = '" + showlist_single[0].ToString().Replace("'", "''") + "'")[0]["显示"].ToString();
                                                DataRow selectRow = CommonVariable.DataSet_XML_Message.Tables["项目初始化表"].Select("项目 = '" + Show_ID.Replace("'", "''") + "'")[0];
                                                string tempstrTable = "";
                                                try
                                                {
                                                    tempstrTable = selectRow["表"].ToString();
                                                }
                                                catch { }
                                                // When the 表 column is empty or missing, the name is
                                                // built as 表前 + "工程基本信息表" + 表后.
                                                if (tempstrTable == "")
                                                {
                                                    tempstrTable = selectRow["表前"].ToString() + "工程基本信息表" + selectRow["表后"].ToString();
                                                }
                                                j.CE_TableName = tempstrTable;
                                            }
                                            catch { }
                                        }
                                    }
                                    catch { }
                                    l.Add(j);
                                }
                            }
                        }
                    }
                }
                // The fixed SN_NU item is appended last, so the grid always ends with it, even
                // when the file text is empty.
                Animal k = new Animal();
                k.ImageIndex = User_ChangeClass.GetImageIndex(Bill_Define.SN_NU, 0);
                k.Name = "常用功能";
                k.LabText = "常用功能";
                k.OutOrIn = 0;
                k.Obj1 = Bill_Define.SN_NU;
                k.IsLower = 0;
                l.Add(k);
                // The adapter is cleared before the new one is set so the grid drops its old
                // items.
                this.GridView1.Adapter = null;
                AnimalGridAdapter adapter = new AnimalGridAdapter(this, l, this.Resources.GetColor(Resource.Color.TextColor));
                this.GridView1.Adapter = adapter;
            }
            catch (System.Exception e)
            {
                // Any failure in parsing or building shows the exception message, and the grid
                // keeps its previous adapter.
                Toast.MakeText(this, e.Message, ToastLength.Short).Show();
            }
        }
    }
}
