/*
 * Handles taps on the function buttons of a bill screen, plus two helpers that work on one timing
 * flag. Left_Btn_Click checks permission through Open_Bill and handles the exit confirmation. It
 * then reads the button Tag as "Type,Condition" to block buttons by device kind and routes on
 * Type. For Type "1" it opens a screen through an IMain hook or a direct Intent, for "2" a bill
 * entry, and for "报表查询" a report built from a stored SQL template. When the caller passes the same
 * int by ref to both helpers, OutDateTime2 can set it to 1, which ends the wait in OutDateTime1;
 * if that does not happen, OutDateTime1 writes -1 after three seconds.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.CompilerServices;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Views;
using Android.Widget;
using Java.Lang.Reflect;

using Mono.Data.Sqlite;

using FentaRix;
using DataRow = System.Data.DataRow;

namespace XH_Bill
{
	public partial class Bill_Activity: Activity
	{
	    /// <summary>
	    /// Reads the System_Config value named System_Verify_IsSigned and sets the flag to 1 only
	    /// when that value is "1" and the flag is still 0, so an existing 1 or a -1 from a timeout
	    /// is left unchanged.
	    /// </summary>
	    [MethodImpl (MethodImplOptions.NoInlining)]
		 public void OutDateTime2 (ref int isOutTime)
		{
		    // A missing row gives a null scalar, and ToString then throws; that exception and any
		    // query failure are swallowed, so the flag keeps its old value.
		    try 
		    {
				if (Global_Variables.FunctionSet.ExecuteScalar (null, "Select Value From System_Config Where Name = 'System_Verify_IsSigned'", null, false, false).ToString () == "1" && isOutTime == 0)
				{
			    	isOutTime = 1;
				}
		    }
		    catch{}
		}
		
		//3秒时间判断和计时器
		[MethodImpl (MethodImplOptions.NoInlining)]
		public void OutDateTime1 (ref int isOutTime)
		{		
			// Polls every 100 ms until another caller sets isOutTime to 1 or three seconds have
			// passed since BarCode_ScanTime. The loop blocks the calling thread, so running it on the UI
			// thread freezes the screen for up to three seconds.
			while (true)
			{
				// When the flag is 1 the loop ends and the flag is not changed, so the caller sees
				// 1 rather than -1.
				if (isOutTime == 1)
				{
					break;
				}
				// Example: if BarCode_ScanTime is 10:00:00.000, the first check at or after 10:00:03.000
				// sets -1 and returns. A value of 1 set before that exits through break instead.
				if (DateTime.Now.AddSeconds (-3) >= BarCode_ScanTime)
				{
			    	isOutTime = -1;
			    	return;
				}
				
				// The 100 ms pause limits how late a change to the flag or the passing of the
				// deadline is noticed to about a tenth of a second.
				System.Threading.Thread.Sleep (100);
			}
		}
		
		/// <summary>
		/// Runs its checks in a fixed order: permission, exit, device gate, then routing. An
		/// exception anywhere is caught by the outer handler, so a failing step ends the click with
		/// no message.
		/// </summary>
		[MethodImpl (MethodImplOptions.NoInlining)]
		protected void Left_Btn_Click (object sender, EventArgs e)
		{
			try
			{
				// With the as cast, a sender that is not a Button gives null, and the next line
				// then throws into the outer catch.
				Button Btn = sender as Button;
				
				// Looks up the bill by the trimmed button text; a row with an empty _ClassName
				// means no permission and ends the click, while a null row skips this check
				// entirely.
				DataRow dr = Global_Variables.FunctionSet.Open_Bill (Btn.Text.Trim ());
				if (dr != null)
				{
					if (dr ["_ClassName"].ToString () == "")
					{
						Toast.MakeText (this, "没有权限，请联系系统管理员！", ToastLength.Short).Show ();
					    return;
					}
				}
				
				// Exit is handled before the Tag is read, so this button needs no Tag; only the
				// "是" button calls Close_System. This test uses the untrimmed text, so the later
				// switch case with the same label is reached only when the text has surrounding
				// whitespace.
				if (Btn.Text == "退出")
				{
				    try
				    {
				    	User_Dialog Dialog = new User_Dialog (this, Resource.Style.MyDialog);
						Dialog.SetTitle (Android.Resource.String.DialogAlertTitle);
						Dialog.SetMessage ("是否要退出系统!");
						Dialog.SetButton2 ("否", (s, c) => 
						{
						});
						Dialog.SetButton1 ("是", (s, c) => 
						{
							//确定按钮事件
					    	Global_Variables.FunctionSet.Close_System (this);
						});
						Dialog.Show ();
				    }
				    catch{}
				    return;
				}
				
		        // The Tag must hold at least one comma: "1,2" gives Type "1" and Condition "2". A
		        // Tag with no comma makes the index [1] throw, and a null Tag throws at ToString.
		        string Str = Btn.Tag.ToString ();
				string Type = Str.Split (new char[]{','}) [0];		
				string Condition = Str.Split (new char[]{','}) [1];		
				// "全部" allows the button on every device. On a handheld (System_IsPDA true),
				// Condition "1" is refused; on other devices "2" is refused. For example, Tag
				// "1,1" on a handheld shows the PC-only toast. Any other Condition passes on both.
				if (Condition != "全部")
				{
					if (Global_Variables.CommonVariable.System_IsPDA)
					{
						if (Condition == "1")
						{
							Toast.MakeText (this, "此功能仅限PC端使用！", ToastLength.Short).Show ();
							return;
						}
					}
					else
					{
					    if (Condition == "2")
						{
							Toast.MakeText (this, "此功能仅限手持机端使用！", ToastLength.Short).Show ();
							return;
						}
					}
				}
				
				// Most cases first call an IMain hook and start the activity directly with an
				// empty Bundle when the hook returns false or IMain is null. 客户信息 and 条码管理 do
				// nothing when IMain is null, and 标签采集 falls back only when the hook returns
				// false.
				if (Type == "1")
				{
				    switch (Btn.Text.Trim ())
					{
					    case "线上订货":
					        try
					        {
							    // With no rows in D_DataTable, the user may declare that there are
							    // no new tasks; "是" only shows a success tip and changes no data
							    // here. If rows exist, an error asks the user to finish them
							    // first.
							    if (D_DataTable.Rows.Count == 0)
								{
								    User_Dialog Dialog = new User_Dialog (this, Resource.Style.MyDialog);
									Dialog.SetTitle ("当前无新的"+BillName+"任务");
									Dialog.SetMessage ("是否要强行设置无新任务！");
									Dialog.SetButton1 ("是", (s, c) => 
									{
									    Global_Variables.FunctionSet.Show_Tip (this, "", "操作成功！", btn_No: true);
									});
									Dialog.SetButton2 ("否", (s, c) => 
									{
										
									});
									Dialog.Show ();
								}
								else
								{
								    Global_Variables.FunctionSet.MessgeError (this, null, "请先处理当前已下发任务！", "", "", true);
								}
					        }
							catch{}
					        break;
						
					    case "客户信息":
					        try
					        {
							    if (Global_Variables.IMain != null)
								{
							    	Bundle Bundle = new Bundle ();
									Global_Variables.IMain.GoTo_GoodsMessage (this, Bundle);									
								}
					        }
							catch{}
					        break;
							
						case "单据打印":
					        try
					        {
							    if (Global_Variables.IMain != null)
								{
							    	Bundle Bundle = new Bundle ();
							    	if (Global_Variables.IMain.GoTo_PrintFrm (this, Bundle) == false)
									{
								    	Intent Intent = new Intent (this, typeof (PrintFrm));
								    	Intent.PutExtras (Bundle);
								    	StartActivity (Intent);
								    }
								}
								else
								{
									Bundle Bundle = new Bundle ();
									Intent Intent = new Intent (this, typeof (PrintFrm));
									Intent.PutExtras (Bundle);
									StartActivity (Intent);
								}
					        }
							catch{}
					        break;
							
						case "格式设置":
					        try
					        {
							    if (Global_Variables.IMain != null)
								{
							    	Bundle Bundle = new Bundle ();
							    	if (Global_Variables.IMain.GoTo_PrintFormat (this, Bundle) == false)
									{
								    	Intent Intent = new Intent (this, typeof (PrintFormat));
								    	Intent.PutExtras (Bundle);
								    	StartActivity (Intent);
								    }
								}
								else
								{
									Bundle Bundle = new Bundle ();
									Intent Intent = new Intent (this, typeof (PrintFormat));
									Intent.PutExtras (Bundle);
									StartActivity (Intent);
								}
					        }
							catch{}
					        break;
							
						case "退出":
							try
					        {
							    if (Global_Variables.IMain != null)
								{
							    	Bundle Bundle = new Bundle ();
							    	if (Global_Variables.IMain.GoTo_DefaultFrm (this, Bundle) == false)
									{
								    	Intent Intent = new Intent (this, typeof (DefaultFrm));
								    	Intent.PutExtras (Bundle);
								    	StartActivity (Intent);
								    }
								}
								else
								{
									Bundle Bundle = new Bundle ();
									Intent Intent = new Intent (this, typeof (DefaultFrm));
									Intent.PutExtras (Bundle);
									StartActivity (Intent);
								}
					        }
							catch{}
					        break;
						
						case "数据上传":
						    try
					        {
							    if (Global_Variables.IMain != null)
								{
							    	Bundle Bundle = new Bundle ();
									// BillName "数据上传" goes to the hook, and the fallback builds a
									// new bundle with the same value before opening DataDown.
									Bundle.PutString ("BillName", "数据上传");
							    	if (Global_Variables.IMain.GoTo_Data_Down (this, Bundle) == false)
									{
								    	Bundle BundleB = new Bundle ();
										BundleB.PutString ("BillName", "数据上传");
								    	Intent Intent = new Intent (this, typeof (DataDown));
								    	Intent.PutExtras (BundleB);
								    	StartActivity (Intent);
								    }
								}
								else
								{
							    	Bundle Bundle = new Bundle ();
									Bundle.PutString ("BillName", "数据上传");
							    	Intent Intent = new Intent (this, typeof (DataDown));
							    	Intent.PutExtras (Bundle);
							    	StartActivity (Intent);
								}
					        }
							catch{}
					        break;
						
						case "图片浏览":
						    try
					        {
							    if (Global_Variables.IMain != null)
								{
							    	Bundle Bundle = new Bundle ();
							    	if (Global_Variables.IMain.GoTo_OpenImage (this, Bundle) == false)
									{
								    	Intent Intent = new Intent (this, typeof (OpenImage_Activity));
								    	Intent.PutExtras (Bundle);
								    	StartActivity (Intent);
								    }
								}
								else
								{
							    	Bundle Bundle = new Bundle ();
							    	Intent Intent = new Intent (this, typeof (OpenImage_Activity));
							    	Intent.PutExtras (Bundle);
							    	StartActivity (Intent);
								}
					        }
							catch{}
					        break;
							
						case "单据打包":
						    try
					        {
							    if (Global_Variables.IMain != null)
								{
							    	Bundle Bundle = new Bundle ();
							    	if (Global_Variables.IMain.GoTo_Bill_UpLoad_Center (this, Bundle) == false)
									{
								    	Intent Intent = new Intent (this, typeof (Bill_UpLoad_Center_Activity));
								    	Intent.PutExtras (Bundle);
								    	// The same bundle is passed both as the intent extras and
								    	// as the options argument of StartActivity.
								    	StartActivity (Intent, Bundle);
								    }
								}
								else
								{
							    	Bundle Bundle = new Bundle ();
							    	Intent Intent = new Intent (this, typeof (Bill_UpLoad_Center_Activity));
							    	Intent.PutExtras (Bundle);
							    	StartActivity (Intent, Bundle);
								}
					        }
							catch{}
					        break;
							
						case "蓝牙连接":
						    try
					        {
							    if (Global_Variables.IMain != null)
								{
							    	Bundle Bundle = new Bundle ();
							    	if (Global_Variables.IMain.GoTo_BlueTooth (this, Bundle) == false)
									{
								    	Intent Intent = new Intent (this, typeof (BlueToothActivity));
								    	Intent.PutExtras (Bundle);
								    	StartActivity (Intent);
								    }
								}
								else
								{
							    	Bundle Bundle = new Bundle ();
							    	Intent Intent = new Intent (this, typeof (BlueToothActivity));
							    	Intent.PutExtras (Bundle);
							    	StartActivity (Intent);
								}
					        }
							catch{}
					        break;
							
						case "条码管理":
						    try
					        {
							    if (Global_Variables.IMain != null)
								{
							    	Bundle Bundle = new Bundle ();
							    	Global_Variables.IMain.GoTo_SetBarCode (this, Bundle);
								}
					        }
							catch{}
					        break;
							
						case "标签采集":
						    try
					        {
							    if (Global_Variables.IMain != null)
								{
							    	Bundle Bundle = new Bundle ();
							    	if (Global_Variables.IMain.GoTo_CollectPriceTag (this, Bundle) == false)
									{
								    	Intent Intent = new Intent (this, typeof (CollectPriceTag));
								    	Intent.PutExtras (Bundle);
								    	StartActivity (Intent);
								    }
								}
					        }
							catch{}
					        break;
							
						case "GPS定位":
						    try
					        {
							    if (Global_Variables.IMain != null)
								{
							    	Bundle Bundle = new Bundle ();
							    	if (Global_Variables.IMain.GoTo_GPS (this, Bundle) == false)
									{
								    	Intent Intent = new Intent (this, typeof (GPS_Activity));
								    	Intent.PutExtras (Bundle);
								    	StartActivity (Intent, Bundle);
								    }
								}
								else
								{
							    	Bundle Bundle = new Bundle ();
							    	Intent Intent = new Intent (this, typeof (GPS_Activity));
							    	Intent.PutExtras (Bundle);
							    	StartActivity (Intent, Bundle);
								}
					        }
							catch{}
					        break;
							
						case "条码规则设置":
						    try
					        {
							    if (Global_Variables.IMain != null)
								{
							    	Bundle Bundle = new Bundle ();
							    	if (Global_Variables.IMain.GoTo_BarCodeRule (this, Bundle) == false)
									{
							    		// This fallback uses a new empty bundle, Bundles, not the
							    		// one given to the hook.
							    		Bundle Bundles = new Bundle ();
								    	Intent Intent = new Intent (this, typeof (BarCodeRuleActivity));
								    	Intent.PutExtras (Bundles);
								    	StartActivity (Intent, Bundles);
								    }
								}
								else
								{
							    	Bundle Bundle = new Bundle ();
							    	Intent Intent = new Intent (this, typeof (BarCodeRuleActivity));
							    	Intent.PutExtras (Bundle);
							    	StartActivity (Intent, Bundle);
								}
					        }
							catch{}
					        break;
						
						// Any other button text shows a message that depends on the device kind;
						// both button handlers are empty.
						default:
						    try
					        {
								User_Dialog Dialog = new User_Dialog (this, Resource.Style.MyDialog);
								Dialog.SetTitle (Android.Resource.String.DialogAlertTitle);
								if (Global_Variables.CommonVariable.System_IsPDA)
								{
									Dialog.SetMessage ("此功能区仅限PC端使用！");
								}
								else
								{
									Dialog.SetMessage ("此功能区限手持机端使用！");
								}
						
								Dialog.SetButton2 ("确认", (s, c) => 
								{
						    		//确定按钮事件
								});
								Dialog.SetButton1 ("取消", (s, c) => 
								{
									//取消按钮事件
							    
								});
								Dialog.Show ();
					        }
							catch{}
					        break;
				    }
				}
				else if (Type == "2")
				{
				    // Runs only when IMain is set. It opens bill entry through User_ChangeClass
				    // with BillBarCode set to the trimmed text, BillIsOpen true and an empty
				    // Channel.
				    if (Global_Variables.IMain != null)
					{
					    Bundle B_Bundle = new Bundle ();
						B_Bundle.PutString ("BillBarCode", Btn.Text.Trim ());
						B_Bundle.PutBoolean ("BillIsOpen", true);
						B_Bundle.PutString ("Channel", "");
					    User_ChangeClass.GoTo_AddMessage (this, B_Bundle, Btn.Text.Trim ());
					}
				}
				else if (Type == "报表查询")
				{
				    // Single quotes are doubled for the DataTable filter, so the name A'B becomes
				    // 'A''B'. If no template row matches, [0] throws and the outer catch ends the
				    // click; otherwise the row's SQL and the name are passed on to the report
				    // screen.
				    string SQL_Str = Global_Variables.CommonVariable.DataSet_XML_Message.Tables ["Bill_Report_Templet"].Select ("_Name = '" + Btn.Text.Trim ().Replace ("'", "''") + "'") [0] ["SQL"].ToString ();
				    Bundle B_Bundle = new Bundle ();
					B_Bundle.PutString ("BillName", Btn.Text.Trim ());
					B_Bundle.PutString ("SQL", SQL_Str);
					User_ChangeClass.GoTo_Report_Data (this, B_Bundle, Btn.Text.Trim ());
				}
			}
			catch{}
		}
		
		/// <summary>
		/// The body is empty, so list item clicks do nothing unless a derived class overrides this
		/// method.
		/// </summary>
		[MethodImpl (MethodImplOptions.NoInlining)]
		protected virtual void Goods_ListView_ItemClick (object send, AdapterView.ItemClickEventArgs e)
		{

		}
	}
}
