/*
 * Builds and shows a dialog with three tabs, each holding a checkable list of bill tags taken from
 * tables in CommonVariable.DataSet_XML_Message. Tab 1 merges the entries of Menu_Button1 and
 * Menu_Button2, minus hidden and excluded ones. Tab 2 lists ShoppingCart tags, and tab 3 lists the
 * String_3638 rows whose String_3664 flag is true. Each item starts checked when
 * selectDataSet.Tables[0] holds a row with that Tag and cFocus = 'true'. Any exception in the
 * outer block is swallowed, so a malformed entry means no dialog at all.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using Android.OS;
using Android.Util;
using Android.Net;
using Android.Graphics; 
using Android.App;
using Android.Views;
using Android.Media;
using Android.Provider;
using Android.Widget;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Database;
using Android.Locations;
using Android.Text;
using Android.Telephony;
using Android.Webkit;
using Android.Hardware;

using FentaRix;
using static FentaRix.Global_Variables;

namespace MelriVia  //MelriVia
{
	#region ///////////////// 主功能 ///////////////////

    public partial class Bill_FZ_Activity : Activity
    {				

		#region ///////////////// 功能菜单 /////////////////
	
		//  点击菜单栏-功能列表
		
		[MethodImpl(MethodImplOptions.NoInlining)]
		 protected void Left_Menu_Add(object sender, EventArgs e)
        {
			// Everything below shares this try, so one bad entry or a missing table or column
			// stops the whole dialog from appearing.
			try
			{   
                LinearLayout layout = new LinearLayout(this);
                View view = LayoutInflater.Inflate(Resource.Layout.Left_Menu_Add, layout, false);
                TabHost tabHost = view.FindViewById<TabHost>(Resource.Id.tabHost1);
                // Setup must run before AddTab on a TabHost found by id rather than hosted by a
                // TabActivity.
                tabHost.Setup();
				// 定义Tab1
				tabHost.AddTab(tabHost.NewTabSpec("Tab1").SetIndicator("发帖单").SetContent(Resource.Id.Menu_Add_linearLayout_Tab1));
				// 定义Tab2
				tabHost.AddTab(tabHost.NewTabSpec("Tab2").SetIndicator("分享单").SetContent(Resource.Id.Menu_Add_linearLayout_Tab2));
				// 定义Tab3
				tabHost.AddTab(tabHost.NewTabSpec("Tab3").SetIndicator("好评晒单").SetContent(Resource.Id.Menu_Add_linearLayout_Tab3));
				
				// 字体
				((TextView)(tabHost.TabWidget.GetChildAt(0).FindViewById(Android.Resource.Id.Title))).TextSize = 15;
				((TextView)(tabHost.TabWidget.GetChildAt(1).FindViewById(Android.Resource.Id.Title))).TextSize = 15;
				((TextView)(tabHost.TabWidget.GetChildAt(2).FindViewById(Android.Resource.Id.Title))).TextSize = 15;
					
				((TextView)(tabHost.TabWidget.GetChildAt(0).FindViewById(Android.Resource.Id.Title))).SetTextColor(CommonVariable.EditTextColor);
				((TextView)(tabHost.TabWidget.GetChildAt(1).FindViewById(Android.Resource.Id.Title))).SetTextColor(CommonVariable.EditTextColor);
				((TextView)(tabHost.TabWidget.GetChildAt(2).FindViewById(Android.Resource.Id.Title))).SetTextColor(CommonVariable.EditTextColor);

                // These three lists are the contents of Tab1 to Tab3, in that order.
                ListView Menu_Add_ListView1 = view.FindViewById<ListView>(Resource.Id.Menu_Add_ListView1);
                ListView Menu_Add_ListView2 = view.FindViewById<ListView>(Resource.Id.Menu_Add_ListView2);
                ListView Menu_Add_ListView3 = view.FindViewById<ListView>(Resource.Id.Menu_Add_ListView3);
				
				// 绑定菜单按钮	
				
                string Menu_Button1 = CommonVariable.DataSet_XML_Message.Tables["Menu_Button"].Rows[0]["Menu_Button1"].ToString();
                // Both button strings come from row 0 of Menu_Button, so an empty table throws and
                // ends the method through the outer catch.
                string Menu_Button2 = CommonVariable.DataSet_XML_Message.Tables["Menu_Button"].Rows[0]["Menu_Button2"].ToString();
								
				// MenuList1 and MenuTxtList1 are parallel lists: index i of the text list holds
				// the third '/' segment for tag i.
				var MenuList1 = new List<string>();
                // Entries are comma-separated. In each entry the tag is the text before the first
                // '|', and the third '/'-separated segment is a number, where -1 hides it. For
                // "Shop|a/b/3" the tag is "Shop" and the text is "3".
                string[] mList1 = Menu_Button1.Split(new Char[] { ',' });
				var MenuTxtList1 = new List<string>();
                foreach (string PageName in mList1)
				{
					// An entry with fewer than three '/' segments, or a non-numeric third segment,
					// throws here and aborts the dialog.
					string[] sList=PageName.Split(new Char[] { '/' });
					// 如果深度等于-1 默认不显示
					if (Convert.ToInt16(sList [2].ToString()) != -1)
					{			
						// 获取name
        				string Tag = PageName.Substring(0, PageName.IndexOf("|"));
						
						//名称
						DataRow _Drow = FunctionSet.Open_Bill(Tag);
						// A null row from Open_Bill keeps the entry; only a row whose Name is
						// empty drops it.
						if (_Drow !=null)
						{
							if (_Drow["Name"].ToString() == "")
							{
								continue;
							}
						}
						
						// 非重点单据
						switch (Tag)
						{
						// Every tag in this list is skipped for the tab, whatever its depth or
						// name.
						case "Barter":    // 物物换
						case "Bazaar":    // 集市
						case "Circle":    // 交友
						case "Comm":      // 通讯
						case "Carousel":  // 走马灯
						case "Complain":  // 投诉
						case "Complaint": // 投诉中心
						case "Dial":      // 大转盘
						case "Help":      // 互助
						case "House":     // 房产
						case "Job":       // 招聘
						case "Lott":      // 抽奖
						case "Ltm":      // 多米诺
						case "Marry":     // 婚庆
						case "Mask":      // 蒙面
						case "Note":      // 企业
						case "Picture":   // 图片
						case "Resume":    // 简历
						case "Scan":      // 扫描头
						case "Score":     // 积分商城
						case "Talk":     // 聊天
						case "Team":      // 团队
						case "Vast":      // 清仓
						case "Vast_GG":   // 广告
						case "Vote":    // 贺卡
						case "Word":    // 文秘
							continue;
						}
				        MenuList1.Add(Tag);
				        MenuTxtList1.Add(sList [2].ToString());
					}
				}
					
                // Menu_Button2 goes through the same checks, and its entries also go into the tab
                // 1 lists, after those from Menu_Button1.
                string[] mList2 = Menu_Button2.Split(new Char[] { ',' });
 				foreach (string PageName in mList2)
				{   
					string[] sList = PageName.Split(new Char[] { '/' });
					// 如果深度等于-1 默认不显示
					if (Convert.ToInt16(sList[2].ToString()) != -1)
					{			
						// 获取name
        				string Tag = PageName.Substring(0, PageName.IndexOf("|"));

						// 单据名称
						DataRow _Drow = FunctionSet.Open_Bill(Tag);
						if (_Drow !=null)
						{
							if (_Drow["Name"].ToString() == "")
							{
								continue;
							}
						}
						
						// 非重点单据
						switch (Tag)
						{
						case "Barter":    // 物物换
						case "Bazaar":    // 集市
						case "Circle":    // 交友
						case "Comm":      // 通讯
						case "Carousel":  // 走马灯
						case "Complain":  // 投诉
						case "Complaint": // 投诉中心
						case "Dial":      // 大转盘
						case "Help":      // 互助
						case "House":     // 房产
						case "Job":       // 招聘
						case "Lott":      // 抽奖
						case "Ltm":      // 多米诺
						case "Marry":     // 婚庆
						case "Mask":      // 蒙面
						case "Note":      // 企业
						case "Picture":   // 图片
						case "Resume":    // 简历
						case "Scan":      // 扫描头
						case "Score":     // 积分商城
						case "Talk":     // 聊天
						case "Team":      // 团队
						case "Vast":      // 清仓
						case "Vast_GG":   // 广告
						case "Vote":    // 贺卡
						case "Word":    // 文秘
							continue;
						}
				        MenuList1.Add(Tag);
				        MenuTxtList1.Add(sList[2].ToString());
					}
				}
					
			  	
				// Filled from ShoppingCart; each entry gets empty text.
				var MenuList2 = new List<string>();
				var MenuTxtList2 = new List<string>();
			  	//显示最近常用的模块
				try
				{
					// If ShoppingCart is missing or has no Tag column, the inner catch leaves this
					// tab empty instead of aborting the dialog.
					if (CommonVariable.DataSet_XML_Message.Tables["ShoppingCart"].Rows.Count > 0 )
					{
						for (int i=0;i<CommonVariable.DataSet_XML_Message.Tables["ShoppingCart"].Rows.Count;i++)
						{
							string Tag = CommonVariable.DataSet_XML_Message.Tables["ShoppingCart"].Rows[i]["Tag"].ToString();
							
							//名称
							DataRow _Drow = FunctionSet.Open_Bill(Tag);
							if (_Drow !=null)
							{
								if (_Drow["Name"].ToString() == "")
								{
									continue;
								}
							}
							
					        MenuList2.Add(Tag);
					        MenuTxtList2.Add("");
						}
					}
				}
				catch
				{
				}
				
				// Filled from String_3638 under its own catch, so a failure here only empties tab
				// 3.
				var MenuList3 = new List<string>();
				var MenuTxtList3 = new List<string>();
				try
				{
					if (CommonVariable.DataSet_XML_Message.Tables["String_3638"].Rows.Count > 0 )
					{
						for (int i=0;i<CommonVariable.DataSet_XML_Message.Tables["String_3638"].Rows.Count;i++)
						{
							// Only rows whose String_3664 converts to true are listed; a value
							// Convert.ToBoolean cannot parse throws and empties the list.
							if (Convert.ToBoolean(CommonVariable.DataSet_XML_Message.Tables["String_3638"].Rows[i]["String_3664"]))
							{
								string Tag = CommonVariable.DataSet_XML_Message.Tables["String_3638"].Rows[i]["String_3686"].ToString();
								
								//名称
								DataRow _Drow = FunctionSet.Open_Bill(Tag);
								if (_Drow !=null)
								{
									if (_Drow["Name"].ToString() == "")
									{
										continue;
									}
								}
								
						        // The tag is added before its text. Each branch below adds exactly
						        // one text so the two lists stay aligned.
						        MenuList3.Add(Tag);
								string Kind = CommonVariable.DataSet_XML_Message.Tables["String_3638"].Rows[i]["String_3712"].ToString();
								// The String_3712 value picks the item's text: two listed kinds
								// map to fixed strings, and String_3746 or any other value gives
								// empty text.
								if (Kind == "String_3732")
								{
									MenuTxtList3.Add("String_1652");
								}
								else if (Kind == "String_3746")
								{
									MenuTxtList3.Add("");
								}
								else if (Kind == "String_3754")
								{
									MenuTxtList3.Add("String_3762");
								}
								else
								{
									MenuTxtList3.Add("");
								}
							}
						}
					}
				}
				catch
				{
				}
				
				// 显示查询页面
				
                var PageList = new List<ListCheckData>();
					
				// Single quotes are doubled before filtering, so a tag like O'Ne becomes 'O''Ne'
				// in the expression. The item is checked when at least one row matches both the
				// tag and cFocus = 'true'.
				for (int i=0 ;i<MenuList1.Count;i++) 
				{	
				    PageList.Add(new ListCheckData { CheckText=MenuList1[i],TagString = MenuTxtList1[i],CheckedValue = selectDataSet.Tables[0].Select("Tag = '" + MenuList1[i].Replace("'", "''") + "' and cFocus = 'true' ").Length == 0 ? false : true});
				}	
				
                // The adapter gets its settings after construction. For example, a System_TextSize
                // of 2 gives a label size of 18.
                Menu_Add_ListView1.Adapter = new ListCheckAdapter(this,PageList);
				// 设置数据字体大小
				((ListCheckAdapter)Menu_Add_ListView1.Adapter).Lab_TextSize = 16+CommonVariable.System_TextSize;
				// 设置数据呢列表高度
				((ListCheckAdapter)Menu_Add_ListView1.Adapter).ItemHeight = FunctionSet.GetAndroid_Height(70);
				
                // Tab 2 uses the same check rule as tab 1, applied to the ShoppingCart tags.
                var PageList2 = new List<ListCheckData>();
				for (int i=0 ;i<MenuList2.Count;i++) 
				{	
				    PageList2.Add(new ListCheckData { CheckText=MenuList2[i],TagString = MenuTxtList2[i],CheckedValue = selectDataSet.Tables[0].Select("Tag = '" + MenuList2[i].Replace("'", "''") + "' and cFocus = 'true' ").Length == 0 ? false : true});
				}	
				
                Menu_Add_ListView2.Adapter = new ListCheckAdapter(this,PageList2);
				// 设置数据字体大小
				((ListCheckAdapter)Menu_Add_ListView2.Adapter).Lab_TextSize = 16+CommonVariable.System_TextSize;
				// 设置数据呢列表高度
				((ListCheckAdapter)Menu_Add_ListView2.Adapter).ItemHeight = FunctionSet.GetAndroid_Height(70);
				
                // Tab 3 uses the same check rule, applied to the String_3638 tags.
                var MenuList3_1 = new List<ListCheckData>();
				for (int i=0 ;i<MenuList3.Count;i++) 
				{	
				    MenuList3_1.Add(new ListCheckData { CheckText=MenuList3[i],TagString = MenuTxtList3[i],CheckedValue = selectDataSet.Tables[0].Select("Tag = '" + MenuList3[i].Replace("'", "''") + "' and cFocus = 'true' ").Length == 0 ? false : true});
				}	
				
			    // Each tab gets its own adapter instance, so the check states of the three lists
			    // are held apart.
			    Menu_Add_ListView3.Adapter = new ListCheckAdapter(this, MenuList3_1);
				// 设置数据字体大小
				((ListCheckAdapter)Menu_Add_ListView3.Adapter).Lab_TextSize = 16 + CommonVariable.System_TextSize;
				// 设置数据呢列表高度
				((ListCheckAdapter)Menu_Add_ListView3.Adapter).ItemHeight = FunctionSet.GetAndroid_Height(70);

			    // The dialog's content is the whole tabbed view built above.
			    User_Dialog MyDialog=new User_Dialog(this, Resource.Style.MyDialog);
				MyDialog.SetTitle("设置单据");
				MyDialog.SetMessageView(view);
										
				// Both buttons are given empty handlers, so pressing them runs no code in this
				// method.
				MyDialog.SetButton1("确定",(s1,e2)=> {
                });

                MyDialog.SetButton2("取消", (s1, e2) => {
                });
				MyDialog.Show();
				
				
				// The height is set after Show, on the parameters that came from inflating against
				// the LinearLayout root. GetAndroid_Height converts the 550 value passed in.
				view.LayoutParameters.Height=FunctionSet.GetAndroid_Height(550);
			}
			catch{}	
        }
		
		#endregion  //
		
	}
	#endregion  ////////////// 主功能 ///////////////////
}
