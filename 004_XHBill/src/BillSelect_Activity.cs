/*
 * Lists saved bills of one bill type and lets the user filter, open, delete, print, upload or
 * return them. OnCreate reads the bill's table and column names from Intent extras and its SQL and
 * display settings from the configuration DataSet. It then builds either a multi-line grid or a
 * list view, and calls Filer_FillCtrl to create the filter rows and the radio group. The PDA radio
 * chooses local SQLite tables and the other radio chooses the server query. SelectData runs on a
 * worker thread, builds a WHERE clause from NewCtrl_List and binds the rows on the UI thread.
 * Upload walks the rows through a chain of callbacks, handler1 to the save routine and back, that
 * shares the counter fields.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Content;
using System;
using System.Data;
using System.Threading;
using System.Collections.Generic;
using FentaRix;
using static FentaRix.Global_Variables;
using System.Data.SqlClient;

namespace XH_Bill
{
	/// <summary>
	/// 单据查询界面
	/// </summary>
	[Activity(Label = "单据查询", Icon = "@drawable/Select")]
	public class BillSelect_Activity:Activity
	{
		/// <summary>
		/// Set in OnCreate only when the running activity also implements IBillSelect_Activity;
		/// otherwise it stays null. Every hook call checks it first and falls back to the default
		/// save or open path.
		/// </summary>
		IBillSelect_Activity SelectHandler;
		/// <summary>
		/// Read by DateTime_FocusChange. It starts true, and the first time a date box gains focus
		/// it is only cleared, so focus opens the date picker from the second time on. Clicking
		/// opens the picker regardless.
		/// </summary>
		protected bool State = true;
		protected string BillName = "";   //单据名称			 
		protected string Bill_XMLID = ""; //单据XMLID
		protected string Bill_TypeColumnName = ""; //单据类型字段名称
		protected string Bill_TypeID = ""; //单据类型值
		protected string Bill_TypeID_Type = ""; //单据类型值得类型
		/// <summary>
		/// First row of the master style table whose 系统编码 equals Bill_XMLID. It supplies the master
		/// SQL, the display column sets, the creator column and the grid CSS strings.
		/// DataGridView_Bill_ChangedColumnList_Event writes a new grid layout back into this row.
		/// </summary>
		protected System.Data.DataRow M_MasterSQLRows;  //单据的XML资料
		/// <summary>
		/// Matching row of the slave style table. It supplies the detail SQL, the quantity and
		/// sequence column names and the detail CSS passed to the goods detail screen.
		/// </summary>
		protected System.Data.DataRow D_SlaveSQLRows;  //单据的XML资料

		/// <summary>
		/// Created by Filer_FillCtrl, not here, and null until then. SelectData, delete, print, the
		/// item-click handlers and the return button all read its Checked state, so Filer_FillCtrl
		/// must have run before any of them.
		/// </summary>
		protected Android.Widget.RadioButton RadioBtn_PDA = null;
		/// <summary>
		/// Used as the FROM source of the server query in SelectData, which selects Master_A.*, so
		/// this text has to expose the alias Master_A.
		/// </summary>
		protected string M_SelectSql = "";  //主表SQL语句
		protected string D_SelectSql = "";  //子表SQL语句

		/// <summary>
		/// Filled from the column row whose 控件类型 is "主表". When it stays empty, SelectData adds no
		/// date range and starts the WHERE clause with " and 1&lt;&gt;1".
		/// </summary>
		protected string DataTime_ColumnName = "";  //日期字段查询过滤
		protected bool M_Identity = false;
		protected bool D_Identity = false;
		protected string M_TableName = "";
		protected string M_TableName_CE = "";
		protected string D_TableName = "";
		protected string D_TableName_CE = "";
		protected string D_M_ID_ColumnName = "";
		protected string M_ID_ColumnName = "";
		protected string M_ID_ColumnType = "";
		protected string M_BillNo_ColumnName = "";
		protected string D_ID_ColumnName = "";
		protected string M_Insert_ColumnList = "";
		protected string D_Insert_ColumnList = "";
		protected string BillData_Column = "";
		protected string D_GoodsID_ColumnName = "";
		/// <summary>
		/// One entry per filter row, in the same order as the ControlIndex tags put on each row's
		/// EditText and buttons. ComBox_OnClick, ComBox_ItemSelected, Btn_SelectClick and
		/// OnActivityResult index this list by those tags, so the adds must stay in step with the
		/// tag numbers.
		/// </summary>
		private List<FentaRix.Struct_Class.CtrlMessage> NewCtrl_List = new List<FentaRix.Struct_Class.CtrlMessage>(); //单据上动态创建的控件
		/// <summary>
		/// Column rows for this bill with 控件类型 other than Label. Filer_FillCtrl turns them into
		/// filter rows.
		/// </summary>
		private System.Data.DataRow[] Column_Rows;
		private LinearLayout Layout_Filer;
		protected Button Btn_Select = null;
		protected Button Btn_UpData = null;
		protected Button Btn_Del = null;
		protected Button Btn_SelectItem = null;
		protected ListView LiatView_Bill = null;
		protected EditText Edit_Date1 = null;
		protected EditText Edit_Date2 = null;
		/// <summary>
		/// Replaced on every query. Row i is shown as grid or list item i, and the delete, upload,
		/// print and return code read IDs from it by that same index.
		/// </summary>
		protected DataTable Select_DataTable = new DataTable();  //筛选数据表格
		protected List<FentaRix.GridViewType> BillList = new List<FentaRix.GridViewType>();

		protected List<string> ShowColumnList = new List<string>();
		protected List<string> ShowColumnList_IsPDA = new List<string>();
		protected string GoodsShowCSS = "";
		protected string D_Qty_ColumnName = "";
		protected string S_AmountColumn = "";
		protected string D_Index_ColumnName = "";
		protected string M_Creater_ColumnName = "";
		private FentaRix.DataGridView_MultiLine DataGridView_Bill;

		private int Def_TextSize = 16;
		/// <summary>
		/// When true, Filer_FillCtrl adds no status filter row, checks the non-PDA radio and
		/// disables the PDA radio. The flag is also passed to Bill_Select_SqlStr.
		/// </summary>
		private bool IsAutoSearch = false;
		/// <summary>
		/// Chooses how SelectData compares the date column: CDate() on yyyy/MM/dd when false, or a
		/// direct compare on yyyy-MM-dd when true. OnCreate forces it to false when the bill has no
		/// date column.
		/// </summary>
		protected bool SelectBillDateIsString = false;

		private TextView TextView_Label;

		private ScrollView ScrollView_Main;

		/// <summary>
		/// Cancel flag. The progress dialog's cancel button sets it to false. SelectData checks it
		/// between stages and throws the "取消刷新数据" message, which its catch recognises so that no
		/// error box is shown.
		/// </summary>
		private bool IsRefresh = true; //刷新数据

		/// <summary>
		/// Worker thread that runs SelectData. Btn_Select_Click starts a new one only when there is
		/// none yet or the last one is no longer in the Running state.
		/// </summary>
		Thread SelectThread; //线程
		User_ProgressBarDialog Progress_Dialog;//滚动条

		/// <summary>
		/// Total_Count through Fail_Message are shared by Updata, handler1 and Updata_After during
		/// one upload pass. Updata resets them, handler1 advances and counts, and the end summary
		/// reads them.
		/// </summary>
		private int Total_Count; //处理的总条数
		private int Success_Count = 0;  //成功覆盖条数
		private int Selected_Count = 0;  //选中的总条数

		private int Current_Index = -1;  //流水号
		private int Fail_Count = 0;  //失败覆盖条数

		private string Fail_Message = "";
		PopupMenu popupMenu;
		/// <summary>
		/// Remembers which filter row opened the combo dialog, because ComBox_ItemSelected receives
		/// only the clicked list position.
		/// </summary>
		private int ComBox_CtrlIndex = -1; //变更弹框文本框
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
			// The layout supplies its own title bar, whose title TextView is filled below.
			RequestWindowFeature(WindowFeatures.NoTitle);
			SetContentView(Resource.Layout.BillSelect);
			RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;
			ScrollView_Main = FindViewById<ScrollView>(FentaRix.Resource.Id.BillSelect_ScrollView_M);
			//本地变量赋值
			LinearLayout NewLayout_ListView = FindViewById<LinearLayout>(FentaRix.Resource.Id.BillSelect_LinearLayout_AddListView);
			Btn_Select = FindViewById<Button>(FentaRix.Resource.Id.BillSelect_Btn_Select);
			Btn_UpData = FindViewById<Button>(FentaRix.Resource.Id.BillSelect_Btn_UpData);
			Btn_Del = FindViewById<Button>(FentaRix.Resource.Id.BillSelect_Btn_Del);
			Btn_SelectItem = FindViewById<Button>(FentaRix.Resource.Id.BillSelect_Btn_SelectItem);
			LinearLayout NewLayout_Date = FindViewById<LinearLayout>(FentaRix.Resource.Id.BillSelect_Layout_DateTime);

			try
			{
				// Lets a derived activity supply its own handling through the interface without
				// changing this class.
				if (this is IBillSelect_Activity)
				{
					SelectHandler = this as IBillSelect_Activity;
				}
			}
			catch
			{ }

			Button BillSelect_BtnLeft = FindViewById<Button>(Resource.Id.BillSelect_BtnLeft);
			// The left title button closes the screen and the right one opens the popup menu built
			// by ShowPopupMenu.
			BillSelect_BtnLeft.Click += (s4, e4) =>
			{
				this.Finish();
			};
			Button BillSelect_BtnRight = FindViewById<Button>(Resource.Id.BillSelect_BtnRight);
			BillSelect_BtnRight.Click += (s, e) =>
			{
				this.ShowPopupMenu(BillSelect_BtnRight);
			};
			TextView BillSelect_title_TextView = FindViewById<TextView>(Resource.Id.BillSelect_title_TextView);
            Layout_Filer = FindViewById<LinearLayout>(FentaRix.Resource.Id.BillSelect_LayOut_Filer);
			Edit_Date1 = FindViewById<EditText>(FentaRix.Resource.Id.BillSelect_EditText_Date1);
			Edit_Date2 = FindViewById<EditText>(FentaRix.Resource.Id.BillSelect_EditText_Date2);
			TextView_Label = FindViewById<TextView>(FentaRix.Resource.Id.BillSelect_TextView1);
			TextView TextView2 = FindViewById<TextView>(FentaRix.Resource.Id.BillSelect_TextView2);

			// The width of this hidden label is reused by Filer_FillCtrl as the caption width and
			// left padding for every filter row, so the filter rows line up with the date row.
			TextView_Label.Gravity = GravityFlags.Right | GravityFlags.CenterVertical;
			Edit_Date1.SetCursorVisible(false);
			// InputType 0 keeps the soft keyboard away, so the dates change only through the
			// picker opened by DateTime_OnClick.
			Edit_Date1.InputType = 0;
			Edit_Date2.SetCursorVisible(false);
			Edit_Date2.InputType = 0;
			Edit_Date1.FocusChange += DateTime_FocusChange;
			Edit_Date1.Click += DateTime_OnClick;
			Edit_Date2.FocusChange += DateTime_FocusChange;
			Edit_Date2.Click += DateTime_OnClick;
			// Both dates default to today. SelectData and DateTime_OnClick parse this text back
			// with Convert.ToDateTime, so it must stay in a parseable date form.
			Edit_Date1.Text = System.DateTime.Today.ToString("yyyy/MM/dd");
			Edit_Date2.Text = System.DateTime.Today.ToString("yyyy/MM/dd");

			//创建控件
			try
			{
				// Each extra is read inside its own try, so one failing read leaves that field as
				// it was and does not stop the reads after it.
				this.BillName = Intent.GetStringExtra("BillName");
			}
			catch
			{ }
			try
			{
				this.Bill_TypeColumnName = Intent.GetStringExtra("Bill_TypeColumnName");
			}
			catch
			{ }
			try
			{
				this.Bill_TypeID = Intent.GetStringExtra("Bill_TypeID");
			}
			catch
			{ }
			try
			{
				this.Bill_TypeID_Type = Intent.GetStringExtra("Bill_TypeID_Type");
			}
			catch
			{ }
			try
			{
				this.Bill_XMLID = Intent.GetStringExtra("Bill_XMLID");
			}
			catch
			{ }
			try
			{
				this.M_TableName = Intent.GetStringExtra("M_TableName");
			}
			catch
			{ }
			try
			{
				this.M_TableName_CE = Intent.GetStringExtra("M_TableName_CE");
			}
			catch
			{ }
			try
			{
				this.D_TableName = Intent.GetStringExtra("D_TableName");
			}
			catch
			{ }
			try
			{
				this.D_TableName_CE = Intent.GetStringExtra("D_TableName_CE");
			}
			catch
			{ }
			try
			{
				this.D_M_ID_ColumnName = Intent.GetStringExtra("D_M_ID_ColumnName");
			}
			catch
			{ }
			try
			{
				this.M_ID_ColumnName = Intent.GetStringExtra("M_ID_ColumnName");
			}
			catch
			{ }
			try
			{
				this.M_ID_ColumnType = Intent.GetStringExtra("M_ID_ColumnType");
			}
			catch
			{ }
			try
			{
				this.M_BillNo_ColumnName = Intent.GetStringExtra("M_BillNo_ColumnName");
			}
			catch
			{ }
			try
			{
				this.D_ID_ColumnName = Intent.GetStringExtra("D_ID_ColumnName");
			}
			catch
			{ }
			try
			{
				this.M_Insert_ColumnList = Intent.GetStringExtra("M_Insert_ColumnList");
			}
			catch
			{ }
			try
			{
				this.D_Insert_ColumnList = Intent.GetStringExtra("D_Insert_ColumnList");
			}
			catch
			{ }
			try
			{
				this.BillData_Column = Intent.GetStringExtra("BillData_Column");
			}
			catch
			{ }
			try
			{
				// GetBooleanExtra returns the given default, false, when the extra is absent.
				M_Identity = Intent.GetBooleanExtra("M_Identity", false);
			}
			catch
			{ }
			try
			{
				D_Identity = Intent.GetBooleanExtra("D_Identity", false);
			}
			catch
			{ }
			try
			{
				this.GoodsShowCSS = Intent.GetStringExtra("GoodsShowCSS");
			}
			catch
			{ }
			try
			{
				IsAutoSearch = Intent.GetBooleanExtra("IsAutoSearch", false);
			}
			catch
			{ }
			try
			{
				this.D_GoodsID_ColumnName = Intent.GetStringExtra("D_GoodsID_ColumnName");
			}
			catch
			{ }
			try
			{
				SelectBillDateIsString = Intent.GetBooleanExtra("SelectBillDateIsString", false);
			}
			catch
			{ }
			// The title suffix shows whether the device is configured as a PDA.
			if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
			{
				this.Title = "单据:" + BillName + "查询(PDA)";
			}
			else
			{
				this.Title = "单据:" + BillName + "查询(PC)";
			}
			BillSelect_title_TextView.Text = this.Title;
			try
			{
				// The bill ID is put into the filter without quotes. If no style row matches, [0]
				// throws and the catch below reports the failure; the SQL and column fields then
				// keep their empty defaults.
				M_MasterSQLRows = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["XH_BillStyle_Master"].Select("系统编码=" + this.Bill_XMLID)[0];
				D_SlaveSQLRows = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["XH_BillStyle_Slave"].Select("系统编码=" + this.Bill_XMLID)[0];
				M_SelectSql = M_MasterSQLRows["表体SQL语句"].ToString().Trim();
				D_SelectSql = D_SlaveSQLRows["表体SQL语句"].ToString().Trim();
				D_Qty_ColumnName = D_SlaveSQLRows["数量字段"].ToString();
				S_AmountColumn = M_MasterSQLRows["合计字段集"].ToString().Trim();
                M_Creater_ColumnName = M_MasterSQLRows["制单人"].ToString();

				// Starts with the column set used in PDA mode, which matches the PDA radio that
				// Filer_FillCtrl checks by default.
				this.ShowColumnList = FentaRix.Global_Variables.FunctionSet.Get_ShowColumnList(this, M_MasterSQLRows["显示字段集"].ToString(), false);
				this.D_Index_ColumnName = D_SlaveSQLRows["流水号"].ToString();

				Boolean bIsTrue = false;
				// Only non-Label column rows of this bill are kept. Filer_FillCtrl later builds
				// filter rows from the same array.
				Column_Rows = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["XH_BillStyle_Column"].Select("系统编码='" + this.Bill_XMLID + "'and 控件类型<>'Label'");
				// When several rows have 控件类型 "主表", the last one decides the date column.
				for (int i = 0; i < Column_Rows.Length; i++)
				{
					if (Column_Rows[i]["控件类型"].ToString() == "主表")
					{
						this.DataTime_ColumnName = Column_Rows[i]["关联数据库字段名"].ToString();
						bIsTrue = true;
					}
				}
				// A bill without a date column hides the date row, and string-form date comparison
				// is switched off.
				if (!bIsTrue)
				{
					SelectBillDateIsString = false;
					NewLayout_Date.Visibility = Android.Views.ViewStates.Gone;
				}
			}
			catch (System.Exception ex)
			{
				FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "单据SQL资料初始化失败", "单据" + this.BillName, true);
			}

			// Global switch between the multi-line grid and the plain list. The two keep the tick
			// state in different places, IsSelect on the grid adapter items or CheckedValue in
			// BillList, and every later handler branches the same way.
			if (FentaRix.Global_Variables.Is_DataGridView)
			{
				DataGridView_Bill = new FentaRix.DataGridView_MultiLine(this);
				DataGridView_Bill.ParentScroll = ScrollView_Main;
				NewLayout_ListView.AddView(DataGridView_Bill);
				DataGridView_Bill.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(600);
				DataGridView_Bill.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
				DataGridView_Bill.IsShow_SumRow = false;
				DataGridView_Bill.IsShow_RowSN = true;
				DataGridView_Bill.DataRow_Height = 40;
                DataGridView_Bill.ChangeColumn_ReductionButton = false;
                this.DataGridView_Bill.SetRowSelect_Format(true, 40, "", false, 30);
				// Grid columns come from the saved client CSS. When that is blank, they are
				// derived from 显示字段集 by turning '&' and ',' into '|', for example "A,B&C" becomes
				// "A|B|C".
				string NewCSS = "";
				try
				{
					NewCSS = this.M_MasterSQLRows["Android客户端列表框CSS"].ToString();
				}
				catch
				{ }
				try
				{
					if (NewCSS == "")
					{
						NewCSS = this.M_MasterSQLRows["显示字段集"].ToString().Replace('&', '|').Replace(',', '|');
					}
				}
				catch
				{ }
				DataGridView_Bill.SetDataGroidColumn(NewCSS);
				// Layout changes made in the grid are saved back through
				// DataGridView_Bill_ChangedColumnList_Event, and row taps open the detail screen.
				DataGridView_Bill.ChangedColumnList_Event += DataGridView_Bill_ChangedColumnList_Event;
                DataGridView_Bill.DataListView_ItemClick += DataGridView_Bill_DataListView_ItemClick;
            }
			else
			{
				LiatView_Bill = new FentaRix.User_ListView(this, ScrollView_Main);
				NewLayout_ListView.AddView(LiatView_Bill);
				LiatView_Bill.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
				LiatView_Bill.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(550);
			}
			// Applies the global text-size adjustment to everything inside the scroll view that
			// exists at this point.
			FentaRix.Global_Variables.FunctionSet.ReSetView_TextSize(ScrollView_Main, -100);
			// Builds the filter rows and RadioBtn_PDA before any click handler can run, because
			// those handlers read RadioBtn_PDA.
			Filer_FillCtrl();

			Btn_Select.Click += Btn_Select_Click;
			Btn_UpData.Click += Btn_UpData_Click;
			Btn_Del.Click += Btn_Del_Click;
			Btn_SelectItem.Click += Btn_SelectItem_Click;
			if (!FentaRix.Global_Variables.Is_DataGridView)
			{
				LiatView_Bill.SetSelector(FentaRix.Resource.Drawable.CSS_ListView_Selector);
				// List-mode row tap. The hook may return false to stop the default detail screen
				// from opening.
				LiatView_Bill.ItemClick += (e, i) =>
				{
					bool NewState = true;
					if (SelectHandler != null)
					{
						NewState = SelectHandler.Goto_Goods_Deatil(this, BillName, i.Position);
					}
					if (NewState)
					{
						// The tapped position indexes straight into Select_DataTable, which holds
						// because BillList was built from its rows in order.
						string NewID = Select_DataTable.Rows[i.Position][M_ID_ColumnName].ToString();
						string BillNo = "";
						if (M_BillNo_ColumnName != "")
						{
							BillNo = Select_DataTable.Rows[i.Position][M_BillNo_ColumnName].ToString();
						}
						Intent Bill_Select_Goods_Activity_Winform = new Intent(this, typeof(BillSelect_Goods_Activity));
						Bundle bundle1 = new Bundle();
						bundle1.PutString("D_GoodsID_ColumnName", D_GoodsID_ColumnName);
						bundle1.PutString("Bill_TypeID", Bill_TypeID);
						bundle1.PutString("Bill_XMLID", Bill_XMLID);
						bundle1.PutString("M_Main_ID", NewID);
						bundle1.PutString("D_TableName", D_TableName);
						bundle1.PutString("D_TableName_CE", D_TableName_CE);
						bundle1.PutString("D_M_ID_ColumnName", D_M_ID_ColumnName);
						bundle1.PutString("M_ID_ColumnType", M_ID_ColumnType);
						bundle1.PutString("M_OrderNumber", BillNo);
						bundle1.PutString("D_OnLine_SelectSql", D_SelectSql);
						bundle1.PutBoolean("Select_IsPDA", RadioBtn_PDA.Checked);
						// List mode sends GoodsShowCSS and an empty second column set. The grid
						// path sends the slave CSS as the second set.
						bundle1.PutString("D_ShowColumnList", GoodsShowCSS);
						bundle1.PutString("D_ShowColumnList2", "");
						bundle1.PutString("D_Qty_ColumnName", D_Qty_ColumnName);
						bundle1.PutString("S_AmountColumn", S_AmountColumn);
						bundle1.PutString("BillName", BillName);
						Bill_Select_Goods_Activity_Winform.PutExtras(bundle1);
						this.StartActivity(Bill_Select_Goods_Activity_Winform);
					}
				};
			}
			try
			{
				// Passes NewCtrl_List by reference to the hook. Any failure there is ignored so
				// that the screen still opens.
				User_ChangeClass.SelectBill_Open_Last(this, BillName, ref NewCtrl_List);
			}
			catch
			{ }
		}

		/// <summary>
		/// 刷新
		/// </summary>
		private void Btn_Select_Click(object sender, EventArgs e)
		{
			try
			{
				//隐藏软键盘
				Android.Views.InputMethods.InputMethodManager NewIMM = (Android.Views.InputMethods.InputMethodManager)GetSystemService(Context.InputMethodService);
				// The keyboard is hidden before the modal progress dialog appears.
				NewIMM.HideSoftInputFromWindow(Btn_Select.WindowToken, 0);
				NewIMM.Dispose();
				Progress_Dialog = new FentaRix.User_ProgressBarDialog(this, (FentaRix.Resource.Style.MyDialog));
				// Cleared before every run so that an earlier cancel does not stop this query.
				IsRefresh = true;
				Progress_Dialog.SetTitle("系统提示");
				Progress_Dialog.SetMessage("正在刷新，请稍等片刻...");

				// Cancel only raises the flag. The worker thread stops at its next IsRefresh check
				// and then dismisses the dialog itself.
				Progress_Dialog.SetButton("取消", (s4, e4) =>
				{
					//停止刷新
					try
					{
						IsRefresh = false;
					}
					catch
					{ }
				});
				// The back key cannot close the dialog; only SelectData's UI-thread posts dismiss
				// it.
				Progress_Dialog.SetCancelable(false);
				Progress_Dialog.Show();
				// When the previous thread is still running, no second query starts, and that
				// thread dismisses the dialog shown here when it ends.
				if (this.SelectThread != null)
				{
					if (this.SelectThread.ThreadState != ThreadState.Running)
					{
						this.SelectThread = new Thread(new ThreadStart(SelectData));
						this.SelectThread.Start();
					}
				}
				else
				{
					this.SelectThread = new Thread(new ThreadStart(SelectData));
					this.SelectThread.Start();
				}
			}
			catch (System.Exception NewException)
			{
				FentaRix.Global_Variables.FunctionSet.MessgeError(this, NewException, "", "刷新数据失败", "单据" + BillName, true);
			}
		}


		/// <summary>
		/// 返回
		/// </summary>
		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			try
			{
				// Request code 0 is the one Btn_SelectClick uses when it opens Select_Activity for
				// an OpenTable filter row.
				if (requestCode == 0)
				{
					// Btn_SelectClick clears IsSelect before launching, so a picker closed without
					// a choice leaves the filter row unchanged.
					if (!FentaRix.Global_Variables.Struct_SelectData.IsSelect)
					{
						return;
					}
					int iCtrlIndex = data.GetIntExtra("CtrlIndex", -1);
					FentaRix.Struct_Class.CtrlMessage CtrlMessageNew = NewCtrl_List[iCtrlIndex];
					if (iCtrlIndex < 0)
					{
						return;
					}
					if (FentaRix.Global_Variables.Struct_SelectData.Select_DataRow != null)
					{ 
						CtrlMessageNew.Ctrl_SelectDataRow = FentaRix.Global_Variables.Struct_SelectData.Select_DataRow;
						try
						{
							// 关联数据库字段名 holds "returnColumn,showColumn". For "ID,Name", ReturnID
							// takes the chosen row's ID and ShowText takes its Name. A missing
							// column is reported, and the other part is still tried.
							CtrlMessageNew.ReturnID = CtrlMessageNew.Ctrl_SelectDataRow[CtrlMessageNew.Ctrl_DataRow["关联数据库字段名"].ToString().Split(',') [0]].ToString();
						}
						catch
						{
							FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "列【" + CtrlMessageNew.Ctrl_DataRow["关联数据库字段名"].ToString().Split(',') [0] + "】不存在,请检查报错", "", "", true);
						}
						try
						{
						CtrlMessageNew.ShowText = CtrlMessageNew.Ctrl_SelectDataRow[CtrlMessageNew.Ctrl_DataRow["关联数据库字段名"].ToString().Split(',') [1]].ToString();
						}
						catch
						{
							FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "列【" + CtrlMessageNew.Ctrl_DataRow["关联数据库字段名"].ToString().Split(',') [1] + "】不存在,请检查报错", "", "", true);
						}
						((EditText)CtrlMessageNew.CtrlName).Text = CtrlMessageNew.ShowText;
					}
				}
			}
			catch
			{ }
		}


		/// <summary>
		/// 查询数据
		/// </summary>
		public void SelectData()
		{
			try
			{
				// Checks for a cancel that arrived before the thread got started.
				if (!IsRefresh)
				{
					throw new System.Exception("取消刷新数据");
				}
				// Placeholder values handed to Bill_Select_SqlStr. The keys are
				// "@BillBeforeDate2_", "@BillAfterDate2_" and "@BillDate2_" followed by a column
				// name, plus bare column names that map to the typed filter value.
				Dictionary<string, string> NewReplaceList = new Dictionary<string, string>();
				string SqlStr_Where = "";
				if (this.DataTime_ColumnName != "")
				{
					string NewColumn = DataTime_ColumnName;
					//如果字段没有表名就加入
					if (!NewColumn.Contains("."))
					{
						// An unqualified column gets the master alias, so "BillDate" becomes
						// "[Master_A].BillDate". A name that already contains a dot is used as
						// given.
						NewColumn = "[Master_A]." + DataTime_ColumnName + "";
					}
					if (!SelectBillDateIsString)
					{
						// The upper bound is the end date plus one day, compared with <=. An end
						// date of day D becomes "<=#D+1#", so rows stamped at midnight of the
						// following day also match.
						SqlStr_Where = " and (CDate(" + NewColumn + ")>=#" + Edit_Date1.Text + "#  and CDate(" + NewColumn + ")<=#" + Convert.ToDateTime(Edit_Date2.Text).AddDays(1).ToString("yyyy/MM/dd") + "#) ";
					}
					else
					{
						// The string form writes both bounds as yyyy-MM-dd, so the comparison
						// follows the text of the stored column.
						SqlStr_Where = " and (" + NewColumn + ">=#" + Convert.ToDateTime(Edit_Date1.Text).ToString("yyyy-MM-dd") + "# and " + NewColumn + "<=#" + Convert.ToDateTime(Edit_Date2.Text).AddDays(1).ToString("yyyy-MM-dd") + "#) ";
					}
					NewReplaceList.Add("@BillBeforeDate2_" + DataTime_ColumnName, Convert.ToDateTime(Edit_Date1.Text).ToString("yyyy/MM/dd"));
					NewReplaceList.Add("@BillAfterDate2_" + DataTime_ColumnName, Convert.ToDateTime(Edit_Date2.Text).AddDays(1).ToString("yyyy/MM/dd"));
					if (!NewReplaceList.ContainsKey("@BillDate2_" + DataTime_ColumnName))
					{
						if (!SelectBillDateIsString)
						{
							NewReplaceList.Add("@BillDate2_" + DataTime_ColumnName, NewColumn + ">=#" + Edit_Date1.Text + "#" + " and " + NewColumn + "<=#" + Convert.ToDateTime(Edit_Date2.Text).AddDays(1).ToString("yyyy/MM/dd") + "#");
						}
						else
						{
							NewReplaceList.Add("@BillDate2_" + DataTime_ColumnName, NewColumn + ">=#" + Convert.ToDateTime(Edit_Date1.Text).ToString("yyyy-MM-dd") + "#" + " and " + NewColumn + "<=#" + Convert.ToDateTime(Edit_Date2.Text).AddDays(1).ToString("yyyy-MM-dd") + "#");
						}
					}
				}
				else
				{
					// Without a date column the clause starts with 1<>1. The default statement
					// then matches no rows unless Bill_Select_SqlStr returns its own SQL.
					SqlStr_Where = " and 1<>1";
				}
				for (int i = 0; i < NewCtrl_List.Count; i++)
				{
					// ColumnType "1" marks the status row built in Filer_FillCtrl. Its 全部, 仅PDA or
					// 仅PC text becomes a Master_A.IsPDA condition, and only in PDA mode.
					if (NewCtrl_List[i].ColumnType == "1")
					{
						if (((RadioBtn_PDA) as RadioButton).Checked)
						{
							if (((EditText)NewCtrl_List[i].CtrlName as TextView).Text.Trim() == "全部")
							{
								SqlStr_Where += " and Master_A.IsPDA in (True,False)";
							}
							else if (((EditText)NewCtrl_List[i].CtrlName as TextView).Text.Trim() == "仅PDA")
							{
								SqlStr_Where += " and Master_A.IsPDA=true";
							}
							else if (((EditText)NewCtrl_List[i].CtrlName as TextView).Text.Trim() == "仅PC")
							{
								SqlStr_Where += " and Master_A.IsPDA=false";
							}
						}
					}
					else
					{
						// A filter row with blank text adds nothing to the WHERE clause or to the
						// placeholder list.
						if (((EditText)NewCtrl_List[i].CtrlName as TextView).Text.Trim() != "")
						{
							string NewWhere = "";
							// Combo and OpenTable rows filter on ReturnID, the key chosen in the
							// dialog, not on the text shown. Decimal and Int keys go unquoted;
							// others are wrapped in single quotes.
							if (NewCtrl_List[i].CtrlType.ToUpper() == "COMBOBOX" || NewCtrl_List[i].CtrlType.ToUpper() == "OPENTABLE")
							{
								if (NewCtrl_List[i].DataType == "Decimal"||NewCtrl_List[i].DataType=="Int")
								{
									NewWhere = " and Master_A." + NewCtrl_List[i].Ctrl_DataRow["关联数据库字段名"].ToString() + "=" + NewCtrl_List[i].ReturnID ;
								}
								else
								{
									NewWhere = " and Master_A." + NewCtrl_List[i].Ctrl_DataRow["关联数据库字段名"].ToString() + "='" + NewCtrl_List[i].ReturnID + "'";
								}
								// When two filter rows map to the same column, the first one
								// supplies the placeholder value.
								if (!NewReplaceList.ContainsKey(NewCtrl_List[i].Ctrl_DataRow["关联数据库字段名"].ToString()))
								{
									NewReplaceList.Add(NewCtrl_List[i].Ctrl_DataRow["关联数据库字段名"].ToString(), NewCtrl_List[i].ReturnID);
								}
								if (!NewReplaceList.ContainsKey("@BillDate2_" + NewCtrl_List[i].Ctrl_DataRow["关联数据库字段名"].ToString()))
								{
									NewReplaceList.Add("@BillDate2_" + NewCtrl_List[i].Ctrl_DataRow["关联数据库字段名"].ToString(), NewWhere);
								}
							}
							else
							{
								string NewFilterText = ((EditText)NewCtrl_List[i].CtrlName as TextView).Text.Trim();
								if (NewCtrl_List[i].DataType == "Decimal" || NewCtrl_List[i].DataType == "Int")
								{
									// Numeric text is parsed with the invariant culture and
									// written back, so "1,234.50" becomes 1234.50. Text that is
									// not a number throws here, and the outer catch reports the
									// failure.
									NewFilterText = decimal.Parse(NewFilterText, System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture).ToString(System.Globalization.CultureInfo.InvariantCulture);
									NewWhere = " and Master_A." + NewCtrl_List[i].Ctrl_DataRow["关联数据库字段名"].ToString() + "=" + NewFilterText ;
								}
								else
								{
									// Text columns use a contains match, with single quotes
									// doubled, so O'Neil is searched as '%O''Neil%'.
									NewWhere = " and Master_A." + NewCtrl_List[i].Ctrl_DataRow["关联数据库字段名"].ToString() + " like '%" + NewFilterText.Replace("'", "''") + "%'";
								}
								if (!NewReplaceList.ContainsKey(NewCtrl_List[i].Ctrl_DataRow["关联数据库字段名"].ToString()))
								{
									NewReplaceList.Add(NewCtrl_List[i].Ctrl_DataRow["关联数据库字段名"].ToString(), NewFilterText);
								}
								if (!NewReplaceList.ContainsKey("@BillDate2_" + NewCtrl_List[i].Ctrl_DataRow["关联数据库字段名"].ToString()))
								{
									NewReplaceList.Add("@BillDate2_" + NewCtrl_List[i].Ctrl_DataRow["关联数据库字段名"].ToString(), NewWhere);
								}
							}
							SqlStr_Where = SqlStr_Where + NewWhere;
						}
					}
				}
				//判断是否使用单据类型ID过滤
				if (Bill_TypeColumnName != "" && Bill_TypeID != "")
				{
					// SetSqliteValue formats the type ID according to Bill_TypeID_Type before it
					// is compared with the type column.
					SqlStr_Where = SqlStr_Where + " and Master_A." + Bill_TypeColumnName + "=" + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(Bill_TypeID, Bill_TypeID_Type);
				}
				if (Select_DataTable != null)
				{
					Select_DataTable.Dispose();
				}
				// The old result table is disposed and replaced before the query, so handlers
				// running meanwhile see an empty table.
				Select_DataTable = new DataTable();
				if (!IsRefresh)
				{
					throw new System.Exception("取消刷新数据");
				}
				string BillSql = "";
				// PDA mode queries the local copy table M_TableName_CE under the alias Master_A.
				if ((RadioBtn_PDA as RadioButton).Checked)
				{
					string NewStrS_M = "select Master_A.* from " + M_TableName_CE + " as Master_A where 1=1 " + SqlStr_Where;
					string BefStr = "";
					try
					{
						// The hook may return a full replacement statement in BefStr and extra SQL
						// in BillSql. Its failures are rethrown only in debug state; otherwise the
						// default statement is used.
						BefStr = User_ChangeClass.Bill_Select_SqlStr(null, IsAutoSearch, BillName, "", "select Master_A.* from " + M_TableName_CE + " as Master_A ", SqlStr_Where, false, NewReplaceList, ref BillSql, true);
					}
					catch (System.Exception ex)
					{
						if (FentaRix.Global_Variables.IsDebugState)
						{
							throw new System.Exception("时间定义窗体函数【Bill_Select_SqlStr】重写失败:" + System.Environment.NewLine + ex.Message, ex);
						}
					}
					if (!string.IsNullOrWhiteSpace(BefStr))
					{
						NewStrS_M = BefStr;
					}

					//判断是否需要过滤本人制单
					if (!string.IsNullOrWhiteSpace(this.M_Creater_ColumnName) && !string.IsNullOrWhiteSpace(CommonVariable.OpenID) && CommonVariable.IsShowOpenCreate)
					{
						try
						{
							System.Data.DataRow OpenSet = FentaRix.Global_Variables.FunctionSet.Open_Bill("单据管理权限");
							if (OpenSet != null && OpenSet["是否开启"].ToString() == "True")
							{
								NewStrS_M = NewStrS_M + " and Master_A." + M_Creater_ColumnName + "='" + FentaRix.Global_Variables.CommonVariable.OpenID + "'";
							}
						}
						catch
						{ }

					}
					// The main statement and the hook's BillSql are sent together, joined by ';'.
					Select_DataTable = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(null, FentaRix.ConnectionType.Default, NewStrS_M + ";" + BillSql, true, "", 60, false, true);
				}
				else
				{
					string OutNewSql = "";
					string BefStr = "";
					try
					{
						// Server mode passes M_SelectSql as the base and true where PDA mode
						// passes false.
						BefStr = User_ChangeClass.Bill_Select_SqlStr(null, IsAutoSearch, BillName, "", M_SelectSql, SqlStr_Where, true, NewReplaceList, ref BillSql, true);
					}
					catch (System.Exception ex)
					{
						if (FentaRix.Global_Variables.IsDebugState)
						{
							throw new System.Exception("时间定义窗体函数【Bill_Select_SqlStr】重写失败:" + System.Environment.NewLine + ex.Message, ex);
						}
					}
					// A returned BefStr replaces M_SelectSql as the FROM source, and SqlStr_Where
					// is not appended in that case.
					if (BefStr != "")
					{
						OutNewSql = "select Master_A.* from " + BefStr + " where 1<>2 ";
					}
					else
					{
						OutNewSql = "select Master_A.* from " + M_SelectSql + " where 1<>2 " + SqlStr_Where;
					}
					//判断是否需要过滤本人制单
					if (!string.IsNullOrWhiteSpace(this.M_Creater_ColumnName) && !string.IsNullOrWhiteSpace(CommonVariable.OpenID) && CommonVariable.IsShowOpenCreate)
					{
						try
						{
							System.Data.DataRow OpenSet = FentaRix.Global_Variables.FunctionSet.Open_Bill("单据管理权限");
							if (OpenSet != null && OpenSet["是否开启"].ToString() == "True")
							{
								OutNewSql = OutNewSql + " and Master_A." + M_Creater_ColumnName + "='" + FentaRix.Global_Variables.CommonVariable.OpenID + "'";
							}
						}
						catch
						{ }

					}
					Select_DataTable = FentaRix.Global_Variables.FunctionSet.SqlServer_ExecuteFill(null, null, OutNewSql + ";" + BillSql, true, "", 60, false);
				}
				if (!IsRefresh)
				{
					throw new System.Exception("取消刷新数据");
				}
				BillList = new List<GridViewType>();
				if (FentaRix.Global_Variables.Is_DataGridView)
				{
					// Grid updates must run on the UI thread. The PDA radio picks the
					// "Android客户端列表框CSS" layout and the other radio the "_IsPDA" variant, each
					// falling back to its display column set.
					RunOnUiThread(() =>
					{
						try
						{
							string NewCSS = "";
							if (((RadioBtn_PDA) as RadioButton).Checked)
							{
								NewCSS = this.M_MasterSQLRows["Android客户端列表框CSS"].ToString();
							}
							else
							{
								NewCSS = this.M_MasterSQLRows["Android客户端列表框CSS_IsPDA"].ToString();
							}
							if (NewCSS == "")
							{
								if (((RadioBtn_PDA) as RadioButton).Checked)
								{
									NewCSS = this.M_MasterSQLRows["显示字段集"].ToString().Replace('&', '|').Replace(',', '|');
								}
								else
								{
									NewCSS = this.M_MasterSQLRows["显示字段集_IsPDA"].ToString().Replace('&', '|').Replace(',', '|');
								}
							}
							DataGridView_Bill.SetDataGroidColumn(NewCSS);
							DataGridView_Bill.Set_SourceDataTable(Select_DataTable, false, "", 0, 0, 0, "", "");
						}
						catch
						{ }
					});
					// An empty result shows a toast and throws the cancel message, so the catch
					// only dismisses the dialog without an error box.
					if (Select_DataTable.Rows.Count == 0)
					{
						RunOnUiThread(() =>
						{
							Toast.MakeText(this, "数据获取失败:无数据", ToastLength.Short).Show();
						});
						throw new System.Exception("取消刷新数据");
					}
				}
				else
				{
					// List mode wraps each row in order, which keeps BillList[i] matched to
					// Select_DataTable.Rows[i].
					for (int i = 0; i < Select_DataTable.Rows.Count; i++)
					{
						GridViewType Grid = new GridViewType();
						Grid.SourceRow = Select_DataTable.Rows[i];
						this.BillList.Add(Grid);
					}
					if (!IsRefresh)
					{
						throw new System.Exception("取消刷新数据");
					}
					RunOnUiThread(() =>
					{
						try
						{
							if (ShowColumnList == null)
							{
								ShowColumnList = new List<string>();
							}
							// The column list is rebuilt only when it is empty. It is normally
							// filled in OnCreate and again when the radio changes.
							if (ShowColumnList.Count == 0)
							{
								if (!(RadioBtn_PDA as RadioButton).Checked)
								{
									ShowColumnList = FentaRix.Global_Variables.FunctionSet.Get_ShowColumnList(this, M_MasterSQLRows["显示字段集_IsPDA"].ToString(), false);
								}
								else
								{
									ShowColumnList = FentaRix.Global_Variables.FunctionSet.Get_ShowColumnList(this, M_MasterSQLRows["显示字段集"].ToString(), false);
								}
							}
							FentaRix.GridViewAdapter BillListAdapter = new FentaRix.GridViewAdapter(this, "", "", BillList, ShowColumnList, true, false, false);
							BillListAdapter.Lab_TextSize = BillListAdapter.Lab_TextSize + FentaRix.Global_Variables.CommonVariable.System_TextSize;
							this.LiatView_Bill.Adapter = BillListAdapter;
						}
						catch
						{ }
					});
					// Clearing the adapter empties the list before the toast. The cancel message
					// then ends the run quietly.
					if (Select_DataTable.Rows.Count == 0)
					{
						RunOnUiThread(() =>
						{
							this.LiatView_Bill.Adapter = null;
							Toast.MakeText(this, "数据获取失败:无数据", ToastLength.Short).Show();
						});
						throw new System.Exception("取消刷新数据");
					}
				}
				RunOnUiThread(() =>
				{
					if (Progress_Dialog != null)
					{
						Progress_Dialog.Dismiss();
					}
				});
			}
			catch (System.Exception ex)
			{
				RunOnUiThread(() =>
				{
					if (Progress_Dialog != null)
					{
						Progress_Dialog.Dismiss();
					}
					// Only real failures reach the error box; the cancel message that marks a user
					// cancel or an empty result is passed over.
					if (ex.Message != "取消刷新数据")
					{
						FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "数据获取失败", "单据" + this.BillName, true);
					}
				});
			}
		}

		/// <summary>
		/// 手工选择修改
		/// </summary>
		/// <param name="context"></param>
		public void Updata(Android.Content.Context context)
		{
			try
			{

				// Every upload pass starts from zero counters and Current_Index -1, which handler1
				// moves to 0 on its first call.
				Success_Count = 0;  //成功覆盖条数
				Fail_Count = 0;  //失败覆盖条数
				Current_Index = -1;  //流水号
				Total_Count = 0; //处理的总条数
				Selected_Count = 0;  //选中的总条数
				Fail_Message = "";
				if (FentaRix.Global_Variables.Is_DataGridView)
				{
					// Total_Count counts every row and Selected_Count only the ticked ones.
					// handler1 stops on whichever limit it reaches first.
					FentaRix.DataGridView_MultiLine_ItemAdapter DataGridView_Multi_Items = (FentaRix.DataGridView_MultiLine_ItemAdapter)DataGridView_Bill.DataGrid_ListView.Adapter;
					Total_Count = DataGridView_Multi_Items.Count;
					for (int i = 0; i < DataGridView_Multi_Items.Count; i++)
					{
						if (DataGridView_Multi_Items[i].IsSelect)
						{
							Selected_Count++;
						}
					}
					if (Total_Count > 0)
					{
						// A one-element array has Length 1, so handler1 counts neither a success
						// nor a failure on this first call and only moves to row 0.
						handler1(new object[]{ context});
					}
				}
				else
				{
					Total_Count = this.BillList.Count;
					for (int i = 0; i < BillList.Count; i++)
					{
						if (BillList[i].CheckedValue)
						{
							Selected_Count++;
						}
					}
					if (Total_Count > 0)
					{
						handler1(new object[]{ context});
					}
				}
			}
			catch (System.Exception ex)
			{
				// The dialog has to be dismissed on the UI thread because Updata runs on a task
				// started by Btn_UpData_Click.
				if (context != null)
				{
					(context as Activity).RunOnUiThread(() =>
					{
						try
						{
							if (Progress_Dialog != null)
							{
								Progress_Dialog.Dismiss();
							}
						}
						catch
						{ }
					});
				}
				FentaRix.Global_Variables.FunctionSet.MessgeError(context, ex, ex.Message, "Updata_After", "", true);
			}
		}

		/// <summary>
		/// 更新后
		/// </summary>
		/// <param name="sender">上下文及处理结果</param>
		private void handler1(params object[] sender)
		{
			// Each call handles one row and then returns. The save routine calls back into
			// handler1 to continue, so the pass moves on one row at a time.
			Android.Content.Context context = null;
			try
			{
				Current_Index++;
				if (sender.Length != 0)
				{
					context = (Android.Content.Context)sender[0];
				}
				// Three arguments mean a save reported success: context, judge text and field
				// list. Success is counted before Updata_After runs, and an Updata_After error is
				// added to Fail_Message without changing the counts.
				if (sender.Length == 3)
				{
					Success_Count++;
					try
					{
						Updata_After(sender);
					}
					catch (System.Exception ex)
					{
						if (!string.IsNullOrWhiteSpace(Fail_Message))
						{
							Fail_Message = Fail_Message + System.Environment.NewLine;
						}
						Fail_Message = Fail_Message + ex.Message;
					}
				}
				else if (sender.Length > 3)
				{
					System.Exception ex = (System.Exception)sender[3];
					if (ex != null)
					{
						Fail_Count++;
					}
					if (!string.IsNullOrWhiteSpace(Fail_Message))
					{
						Fail_Message = Fail_Message + System.Environment.NewLine;
					}
					Fail_Message = Fail_Message + ex.Message;
				}
				// The pass ends when the index passes the last row or every ticked row has
				// reported. With 5 rows and 2 ticked, it ends once two callbacks arrive. With none
				// ticked, it ends on the first call: 0+0>=0.
				if (Current_Index >= Total_Count || Success_Count + Fail_Count >= Selected_Count)
				{
					(context as Activity).RunOnUiThread(() =>
					{
						try
						{
							if (Progress_Dialog != null)
							{
								Progress_Dialog.Dismiss();
							}

						}
						catch
						{ }
					});
					// Btn_Select_Click and the summary touch views, so from a background thread
					// they are posted to the UI thread. After the summary, the list is queried
					// again.
					if (Android.OS.Looper.MyLooper() != Android.OS.Looper.MainLooper)
					{
						(context as Activity).RunOnUiThread(() =>
						{
							Btn_Select_Click(Btn_Select, null);
							string newMassage = "共处理条数:" + Selected_Count.ToString() + "条" + System.Environment.NewLine + "成功条数:" + Success_Count.ToString() + "条" + System.Environment.NewLine + "失败条数:" + Fail_Count.ToString() + "条";
							if (!string.IsNullOrWhiteSpace(Fail_Message))
							{
								newMassage = newMassage + System.Environment.NewLine + "失败明细:" + System.Environment.NewLine + Fail_Message;
							}
							FentaRix.Global_Variables.FunctionSet.MessgeError(context, null, newMassage, "", "", true);
						});
					}
					else
					{
						Btn_Select_Click(Btn_Select, null);
						string newMassage = "共处理条数:" + Selected_Count.ToString() + "条" + System.Environment.NewLine + "成功条数:" + Success_Count.ToString() + "条" + System.Environment.NewLine + "失败条数:" + Fail_Count.ToString() + "条";
						if (!string.IsNullOrWhiteSpace(Fail_Message))
						{
							newMassage = newMassage + System.Environment.NewLine + "失败明细:" + System.Environment.NewLine + Fail_Message;
						}
						FentaRix.Global_Variables.FunctionSet.MessgeError(context, null, newMassage, "", "", true);
					}
					return;
				}
				(context as Activity).RunOnUiThread(() =>
				{
					try
					{
						// The progress text shows successful saves against ticked rows, not the
						// current row index.
						Progress_Dialog.SetMessage("正在处理ID为【" + Success_Count.ToString() + "/" + Selected_Count.ToString() + "】的数据...");
					}
					catch
					{ }
				});
				if (FentaRix.Global_Variables.Is_DataGridView)
				{
					FentaRix.DataGridViewType Grid = ((FentaRix.DataGridView_MultiLine_ItemAdapter)DataGridView_Bill.DataGrid_ListView.Adapter)[Current_Index];
					if (Grid.IsSelect)
					{
						//判断是否副本
						bool IsInceptOpen = false;
						// When the "单据通过修改已验收的单据" option is on, rows that are already accepted are
						// saved again. When it is off and Repeat_Upload() is false, rows with 是否验收
						// "True" are skipped.
						try
						{
							System.Data.DataRow OpenSet = FentaRix.Global_Variables.FunctionSet.Open_Bill("单据通过修改已验收的单据");
							if (OpenSet != null && OpenSet["是否开启"].ToString() == "True")
							{
								IsInceptOpen = true;
							}
						}
						catch
						{ }
						//解决按材质修改后过账失败
						if (!IsInceptOpen && !User_ChangeClass.Repeat_Upload())
						{
							string NewIsPrint = "";
							try
							{
								NewIsPrint = Grid.SourceRow["是否验收"].ToString();
							}
							catch
							{
							}
							if (NewIsPrint == "True")
							{
								// A skipped row moves to the next row through a one-argument call,
								// and it is counted neither as success nor as failure.
								handler1(context);
								return;
							}
						}
						string NewGuid = Select_DataTable.Rows[Current_Index][M_ID_ColumnName].ToString();
						//面料查询，把需要更新的及关联列更新
						if (FentaRix.Global_Variables.Is_ColorSize)
						{
							if (SelectHandler != null)
							{
								SelectHandler.FZ_Save_Order_UpData(null, context, Bill_XMLID, BillName, Bill_TypeID, Bill_TypeID_Type,
									   M_BillNo_ColumnName, M_TableName, D_TableName, M_TableName_CE, D_TableName_CE, NewGuid, M_ID_ColumnName, M_ID_ColumnType, D_M_ID_ColumnName, D_ID_ColumnName, D_Index_ColumnName,
									   M_Insert_ColumnList, D_Insert_ColumnList, M_Identity, D_Identity, false, BillData_Column,false,
									   new FentaRix.CompleteHandlers(handler1), new FentaRix.CompleteHandlers(handler1));
							}
							else
							{
								Save_Bill_Class.Save_Order_UpData(null, context, Bill_XMLID, BillName, Bill_TypeID, Bill_TypeID_Type,
									M_BillNo_ColumnName, M_TableName, D_TableName, M_TableName_CE, D_TableName_CE, NewGuid, M_ID_ColumnName, M_ID_ColumnType, D_M_ID_ColumnName, D_ID_ColumnName, D_Index_ColumnName,
									M_Insert_ColumnList, D_Insert_ColumnList, M_Identity, D_Identity, false, BillData_Column,false,
									new FentaRix.CompleteHandlers(handler1), new FentaRix.CompleteHandlers(handler1));
							}
						}
						else if (FentaRix.Global_Variables.Is_OpenSN)
						{
							//序列号模式把相应的表体也更新了
							if (SelectHandler != null)
							{
								SelectHandler.SN_Save_Order_UpData(null, context, Bill_XMLID, BillName, Bill_TypeID, Bill_TypeID_Type,
									   M_BillNo_ColumnName, M_TableName, D_TableName, M_TableName_CE, D_TableName_CE, NewGuid, M_ID_ColumnName, M_ID_ColumnType, D_M_ID_ColumnName, D_ID_ColumnName, D_Index_ColumnName,
									   M_Insert_ColumnList, D_Insert_ColumnList, M_Identity, D_Identity, false, BillData_Column, false,
									   new FentaRix.CompleteHandlers(handler1), new FentaRix.CompleteHandlers(handler1));
							}
							else
							{
								Save_Bill_Class.Save_Order_UpData(null, context, Bill_XMLID, BillName, Bill_TypeID, Bill_TypeID_Type,
									M_BillNo_ColumnName, M_TableName, D_TableName, M_TableName_CE, D_TableName_CE, NewGuid, M_ID_ColumnName, M_ID_ColumnType, D_M_ID_ColumnName, D_ID_ColumnName, D_Index_ColumnName,
									M_Insert_ColumnList, D_Insert_ColumnList, M_Identity, D_Identity, false, BillData_Column,false,
									new FentaRix.CompleteHandlers(handler1), new FentaRix.CompleteHandlers(handler1));
							}
						}
						else
						{
							bool CState = true;
							//判断是否允许重复上传
							User_ChangeClass.Save_Bill_Android_After_IsUpdate(context, BillName, Bill_XMLID, "", "", null, null, true, ref CState, false);
							if (CState)
							{
								Save_Bill_Class.Save_Order_UpData(null, context, Bill_XMLID, BillName, Bill_TypeID, Bill_TypeID_Type,
									M_BillNo_ColumnName, M_TableName, D_TableName, M_TableName_CE, D_TableName_CE, NewGuid, M_ID_ColumnName, M_ID_ColumnType, D_M_ID_ColumnName, D_ID_ColumnName, D_Index_ColumnName,
									M_Insert_ColumnList, D_Insert_ColumnList, M_Identity, D_Identity, false, BillData_Column,false,
									new FentaRix.CompleteHandlers(handler1), new FentaRix.CompleteHandlers(handler1));
							}
							else
							{
								handler1(context);
							}
						}
					}
					else
					{
						// An unticked row goes straight to the next one.
						handler1(context);
					}
				}
				else
				{
					GridViewType Grid = BillList[Current_Index];
					if (Grid.CheckedValue)
					{
						//判断是否副本
						bool IsInceptOpen = false;
						try
						{
							System.Data.DataRow OpenSet = FentaRix.Global_Variables.FunctionSet.Open_Bill("单据通过修改已验收的单据");
							if (OpenSet != null && OpenSet["是否开启"].ToString() == "True")
							{
								IsInceptOpen = true;
							}
						}
						catch
						{ }
						//解决按材质修改后过账失败
						if (!IsInceptOpen && !User_ChangeClass.Repeat_Upload())
						{
							string NewIsPrint = "";
							try
							{
								NewIsPrint = Grid.SourceRow["是否验收"].ToString();
							}
							catch
							{
							}
							if (NewIsPrint == "True")
							{
								handler1(context);
								return;
							}
						}
						string NewGuid = Select_DataTable.Rows[Current_Index][M_ID_ColumnName].ToString();
						//面料查询，把需要更新的及关联列更新
						if (FentaRix.Global_Variables.Is_ColorSize)
						{
							if (SelectHandler != null)
							{
								SelectHandler.FZ_Save_Order_UpData(null, context, Bill_XMLID, BillName, Bill_TypeID, Bill_TypeID_Type,
									   M_BillNo_ColumnName, M_TableName, D_TableName, M_TableName_CE, D_TableName_CE, NewGuid, M_ID_ColumnName, M_ID_ColumnType, D_M_ID_ColumnName, D_ID_ColumnName, D_Index_ColumnName,
									   M_Insert_ColumnList, D_Insert_ColumnList, M_Identity, D_Identity, false, BillData_Column, false,
									   new FentaRix.CompleteHandlers(handler1), new FentaRix.CompleteHandlers(handler1));
							}
							else
							{
								Save_Bill_Class.Save_Order_UpData(null, context, Bill_XMLID, BillName, Bill_TypeID, Bill_TypeID_Type,
									M_BillNo_ColumnName, M_TableName, D_TableName, M_TableName_CE, D_TableName_CE, NewGuid, M_ID_ColumnName, M_ID_ColumnType, D_M_ID_ColumnName, D_ID_ColumnName, D_Index_ColumnName,
									M_Insert_ColumnList, D_Insert_ColumnList, M_Identity, D_Identity, false, BillData_Column, false,
									new FentaRix.CompleteHandlers(handler1), new FentaRix.CompleteHandlers(handler1));
							}
						}
						else if (FentaRix.Global_Variables.Is_OpenSN)
						{
							//序列号模式把相应的表体也更新了
							if (SelectHandler != null)
							{
								SelectHandler.SN_Save_Order_UpData(null, context, Bill_XMLID, BillName, Bill_TypeID, Bill_TypeID_Type,
									   M_BillNo_ColumnName, M_TableName, D_TableName, M_TableName_CE, D_TableName_CE, NewGuid, M_ID_ColumnName, M_ID_ColumnType, D_M_ID_ColumnName, D_ID_ColumnName, D_Index_ColumnName,
									   M_Insert_ColumnList, D_Insert_ColumnList, M_Identity, D_Identity, false, BillData_Column, false,
									   new FentaRix.CompleteHandlers(handler1), new FentaRix.CompleteHandlers(handler1));
							}
							else
							{
								Save_Bill_Class.Save_Order_UpData(null, context, Bill_XMLID, BillName, Bill_TypeID, Bill_TypeID_Type,
									M_BillNo_ColumnName, M_TableName, D_TableName, M_TableName_CE, D_TableName_CE, NewGuid, M_ID_ColumnName, M_ID_ColumnType, D_M_ID_ColumnName, D_ID_ColumnName, D_Index_ColumnName,
									M_Insert_ColumnList, D_Insert_ColumnList, M_Identity, D_Identity, false, BillData_Column, false,
									new FentaRix.CompleteHandlers(handler1), new FentaRix.CompleteHandlers(handler1));
							}
						}
						else
						{
							Save_Bill_Class.Save_Order_UpData(null, context, Bill_XMLID, BillName, Bill_TypeID, Bill_TypeID_Type,
								M_BillNo_ColumnName, M_TableName, D_TableName, M_TableName_CE, D_TableName_CE, NewGuid, M_ID_ColumnName, M_ID_ColumnType, D_M_ID_ColumnName, D_ID_ColumnName, D_Index_ColumnName,
								M_Insert_ColumnList, D_Insert_ColumnList, M_Identity, D_Identity, false, BillData_Column, false,
								new FentaRix.CompleteHandlers(handler1), new FentaRix.CompleteHandlers(handler1));
						}
					}
					else
					{
						handler1(context);
					}
				}
			}
			catch (System.Exception ex)
			{
				// Any error while starting a row becomes a four-argument failure call, so
				// Fail_Count rises and the pass goes on.
				handler1(context, "", "", ex);
			}
		}

		/// <summary>
		/// 更新后处理
		/// </summary>
		/// <param name="sender">上下文、判断条件、字段列表</param>
		private void Updata_After(params object[] sender)
		{
			// Reads the success arguments by position: context, judge text, then field list. A
			// missing slot stays empty.
			Android.Content.Context context = null;
			if (sender.Length != 0)
			{
				context = (Android.Content.Context)sender[0];
			}
			string NewJudge = "";
			if (sender.Length > 1)
			{
				NewJudge = (string)sender[1];
			}
			string NewFieldList = "";
			if (sender.Length > 2)
			{
				NewFieldList = (string)sender[2];
			}
			string ReturnMessage = "";
			// The same follow-up routine runs in every case; only the ManualUpdateType passed
			// differs with the global mode flags.
			if (FentaRix.Global_Variables.Is_ColorSize)
			{
				User_ChangeClass.ManualUpdateAfter(context, BillName, Bill_TypeID, M_TableName, D_TableName, M_ID_ColumnName, M_ID_ColumnType, NewJudge, NewFieldList, D_M_ID_ColumnName, Bill_XMLID, D_GoodsID_ColumnName, ref ReturnMessage, FentaRix.ManualUpdateType.面料序列模式, false);
			}
			else if (FentaRix.Global_Variables.Is_OpenSN)
			{
				User_ChangeClass.ManualUpdateAfter(context, BillName, Bill_TypeID, M_TableName, D_TableName, M_ID_ColumnName, M_ID_ColumnType, NewJudge, NewFieldList, D_M_ID_ColumnName, Bill_XMLID, D_GoodsID_ColumnName, ref ReturnMessage, FentaRix.ManualUpdateType.序列号模式, false);
			}
			else
			{
				User_ChangeClass.ManualUpdateAfter(context, BillName, Bill_TypeID, M_TableName, D_TableName, M_ID_ColumnName, M_ID_ColumnType, NewJudge, NewFieldList, D_M_ID_ColumnName, Bill_XMLID, D_GoodsID_ColumnName, ref ReturnMessage, FentaRix.ManualUpdateType.普通模式, false);
			}
			// A non-empty message becomes an exception, which handler1 adds to Fail_Message.
			if (!string.IsNullOrWhiteSpace(ReturnMessage))
			{
				throw new System.Exception(ReturnMessage);
			}
		}

		/// <summary>
		/// 手工选择框
		/// </summary>
		public void Filer_FillCtrl()
		{
			try
			{
				// Clearing first keeps the layout free of earlier rows.
				this.Layout_Filer.RemoveAllViews();
			}
			catch
			{
			}
			try
			{
				// Becomes each row's tag and is raised together with each add to NewCtrl_List, so
				// a tag equals the list position.
				int ControlIndex = 0;
				for (int j = 0; j < this.Column_Rows.Length; j++)
				{
					// Rows are built only for columns not marked "固定" whose "是否发货]可以修改的字段" flag is
					// true. A value Convert.ToBoolean cannot read ends the loop in the outer
					// catch, so later rows and the radio group are not built.
					if (this.Column_Rows[j]["控件类型"].ToString() != "固定" && System.Convert.ToBoolean(this.Column_Rows[j]["是否发货]可以修改的字段"]))
					{
						//显示
						View mm = this.LayoutInflater.Inflate(Resource.Layout.New_Ctrl_Layout, null);
						TableRow tableRow1 = mm.FindViewById(Resource.Id.Ctrl_Layout_tableRow1) as TableRow;
						TextView N_Text = (TextView)mm.FindViewById(Resource.Id.Ctrl_Layout_Text);
						EditText N_Edit = (EditText)mm.FindViewById(Resource.Id.Ctrl_Layout_Edit);
						Button N_btn_del = (Button)mm.FindViewById(Resource.Id.Ctrl_Layout_Del);
						Button N_btn_Enter = (Button)mm.FindViewById(Resource.Id.Ctrl_Layout_BtnEnter);
						Button N_btn_Select = (Button)mm.FindViewById(Resource.Id.Ctrl_Layout_Btn_Select);
						// The row buttons stay hidden until the field gains focus; the focus
						// handler below shows them.
						N_btn_Enter.Visibility = Android.Views.ViewStates.Gone;
						N_btn_Select.Visibility = Android.Views.ViewStates.Gone;
						N_btn_del.Visibility = Android.Views.ViewStates.Gone;
						N_Edit.TextSize = Def_TextSize + FentaRix.Global_Variables.CommonVariable.System_TextSize;

						// The left padding leaves room for the caption, which sits over the edit
						// box at the hidden label's width.
						N_Edit.SetPadding(this.TextView_Label.LayoutParameters.Width + 5, 0, 43, 0);
						N_Edit.SetSingleLine(false);
						N_Text.LayoutParameters.Width = this.TextView_Label.LayoutParameters.Width;
						N_Text.Text = " " + this.Column_Rows[j]["所在列字段中文名"].ToString().Trim().Replace("(必填)", "").Replace("(*)", "") + "：";
						N_Text.TextSize = Def_TextSize + FentaRix.Global_Variables.CommonVariable.System_TextSize;
						N_btn_Enter.TextSize = Def_TextSize + FentaRix.Global_Variables.CommonVariable.System_TextSize;
						N_btn_Select.TextSize = Def_TextSize + FentaRix.Global_Variables.CommonVariable.System_TextSize;
						N_Edit.Tag = ControlIndex;
						this.Layout_Filer.AddView(mm);
						N_btn_Enter.Tag = ControlIndex;
						N_btn_Select.Tag = ControlIndex;
						N_btn_del.Tag = ControlIndex;

						//动态生成一个FentaRix.Struct_Class.CtrlMessage
						FentaRix.Struct_Class.CtrlMessage NewCtrl = new FentaRix.Struct_Class.CtrlMessage();
						// 所在Table becomes ColumnType. ComBox_OnClick uses the values "0", "2", "3"
						// and "4" to apply the store permission filter.
						NewCtrl.ColumnType = this.Column_Rows[j]["所在Table"].ToString();
						NewCtrl.Ctrl_DataRow = this.Column_Rows[j];
						NewCtrl.DataType = this.Column_Rows[j]["关联数据库字段类型"].ToString();
						NewCtrl.CtrlType = this.Column_Rows[j]["控件类型"].ToString();
						NewCtrl.CtrlName = N_Edit;
						// TextBox rows bound to DECIMAL or INT fields get numeric keyboards, which
						// fits the numeric parse done in SelectData.
						if (this.Column_Rows[j]["控件类型"].ToString().ToUpper() == "TEXTBOX")
						{
							if (this.Column_Rows[j]["关联数据库字段类型"].ToString().ToUpper() == "DECIMAL")
							{
								N_Edit.InputType = Android.Text.InputTypes.ClassNumber | Android.Text.InputTypes.NumberFlagDecimal;
							}
							if (this.Column_Rows[j]["关联数据库字段类型"].ToString().ToUpper() == "INT")
							{
								N_Edit.InputType = Android.Text.InputTypes.ClassNumber;
							}
						}
						// Combo rows take no typing. Both a click and gaining focus open the pick
						// dialog through ComBox_OnClick.
						if (this.Column_Rows[j]["控件类型"].ToString().ToUpper() == "COMBOBOX")
						{
							N_Edit.SetCursorVisible(false);
							N_Edit.InputType = 0;
							N_Edit.Click += (s, b) =>
							{
								ComBox_OnClick(s, b);
							};
							N_Edit.FocusChange += (sender, e) =>
							{
								SelectText_FocusChange(sender, e);
							};
						}
						// OpenTable rows take no typing either. Their select button opens
						// Select_Activity, and OnActivityResult fills the row.
						if (this.Column_Rows[j]["控件类型"].ToString().ToUpper() == "OPENTABLE")
						{
							N_Edit.SetCursorVisible(false);
							N_Edit.InputType = 0;
							N_btn_Select.Click += (s, e) =>
							{
								Btn_SelectClick(s, e);
							};
						}
						ViewGroup.MarginLayoutParams Scroll_Margin = this.ScrollView_Main.LayoutParameters as ViewGroup.MarginLayoutParams;
						ViewGroup.MarginLayoutParams Select_Margin = N_btn_Select.LayoutParameters as ViewGroup.MarginLayoutParams;
						// The edit box fills the screen width minus the scroll view's side
						// margins. When the select button shows, its width with margins and 5 more
						// pixels are taken off.
						int w1 = Scroll_Margin.LeftMargin + Scroll_Margin.RightMargin;
						int N_btn_Select_Width = Select_Margin.LeftMargin + Select_Margin.RightMargin + N_btn_Select.LayoutParameters.Width;
						N_Edit.LayoutParameters.Width = FentaRix.Global_Variables.CommonVariable.Android_ScreenWidth - w1;

						// Clearing also wipes ShowText and ReturnID, so SelectData sees an empty
						// row and skips it.
						N_btn_del.Click += (e, i) =>
						{
							try
							{
								N_Edit.Text = "";
								NewCtrl.ShowText = "";
								NewCtrl.ReturnID = "";
							}
							catch
							{ }
						};
						N_Edit.FocusChange += (tabsender, e) =>
						{
							try
							{
								int CtrlIndex = (int)N_Edit.Tag;
								if (N_Edit.IsFocused)
								{
									tableRow1.SetBackgroundResource(Resource.Drawable.bg_edittext_focused);
									// Read-only columns get no buttons on focus; only the focus
									// background changes.
									if (!System.Convert.ToBoolean(NewCtrl.Ctrl_DataRow["是否只读"]))
									{
										if (NewCtrl.CtrlType.ToUpper() == "OPENTABLE")
										{
											N_btn_Select.Visibility = Android.Views.ViewStates.Visible;
											N_btn_del.Visibility = Android.Views.ViewStates.Visible;
											N_Edit.LayoutParameters.Width = FentaRix.Global_Variables.CommonVariable.Android_ScreenWidth - w1 - N_btn_Select_Width - 5;
										}
										else
										{
											N_btn_del.Visibility = Android.Views.ViewStates.Visible;
											N_Edit.LayoutParameters.Width = FentaRix.Global_Variables.CommonVariable.Android_ScreenWidth - w1;
										}
									}
								}
								else
								{
									tableRow1.SetBackgroundResource(Resource.Drawable.bg_edittext_normal);
									N_btn_Enter.Visibility = Android.Views.ViewStates.Gone;
									N_btn_Select.Visibility = Android.Views.ViewStates.Gone;
									N_btn_del.Visibility = Android.Views.ViewStates.Gone;
									N_Edit.LayoutParameters.Width = FentaRix.Global_Variables.CommonVariable.Android_ScreenWidth - w1;
								}
							}
							catch
							{ }
						};
						ControlIndex = ControlIndex + 1;
						NewCtrl_List.Add(NewCtrl);
					}
				}
				// The status row has ColumnType "1" and no Ctrl_DataRow. SelectData handles that
				// type before it reads Ctrl_DataRow.
				if (!IsAutoSearch)
				{
					//添加内部列表框选项
					View View_Lay = this.LayoutInflater.Inflate(Resource.Layout.New_Ctrl_Layout, null);
					TableRow tableRow1_2 = View_Lay.FindViewById(Resource.Id.Ctrl_Layout_tableRow1) as TableRow;
					TextView NewCon1_2 = (TextView)View_Lay.FindViewById(Resource.Id.Ctrl_Layout_Text);
					EditText ConEdit1_2 = (EditText)View_Lay.FindViewById(Resource.Id.Ctrl_Layout_Edit);
					Button N_btn_del_2 = (Button)View_Lay.FindViewById(Resource.Id.Ctrl_Layout_Del);
					Button NewBtn2_2 = (Button)View_Lay.FindViewById(Resource.Id.Ctrl_Layout_BtnEnter);
					Button NewBtn3_2 = (Button)View_Lay.FindViewById(Resource.Id.Ctrl_Layout_Btn_Select);
					NewBtn2_2.Visibility = ViewStates.Gone;
					NewBtn3_2.Visibility = ViewStates.Gone;
					N_btn_del_2.Visibility = ViewStates.Gone;
					ConEdit1_2.TextSize = Def_TextSize + FentaRix.Global_Variables.CommonVariable.System_TextSize;
					ConEdit1_2.SetPadding(this.TextView_Label.LayoutParameters.Width + 5, 0, 43, 0);
					ConEdit1_2.SetSingleLine(false);
					NewCon1_2.LayoutParameters.Width = this.TextView_Label.LayoutParameters.Width;
					NewCon1_2.Text = "单据状态：";
					NewCon1_2.TextSize = Def_TextSize + FentaRix.Global_Variables.CommonVariable.System_TextSize;
					NewBtn2_2.TextSize = Def_TextSize + FentaRix.Global_Variables.CommonVariable.System_TextSize;
					NewBtn3_2.TextSize = Def_TextSize + FentaRix.Global_Variables.CommonVariable.System_TextSize;
					ConEdit1_2.Tag = ControlIndex;
					this.Layout_Filer.AddView(View_Lay);
					NewBtn3_2.Tag = ControlIndex;
					NewBtn2_2.Tag = ControlIndex;
					N_btn_del_2.Tag = ControlIndex;
					ControlIndex++;
					ConEdit1_2.Text = "全部";
					ConEdit1_2.SetCursorVisible(false);
					ConEdit1_2.InputType = 0;
					//动态生成一个FentaRix.Struct_Class.CtrlMessage
					FentaRix.Struct_Class.CtrlMessage NewCtrl_State = new FentaRix.Struct_Class.CtrlMessage();
					NewCtrl_State.ColumnType = "1";
					NewCtrl_State.DataType = "";
					NewCtrl_State.CtrlType = "";
					NewCtrl_State.ShowText = "全部";
					NewCtrl_State.CtrlName = ConEdit1_2;
					NewCtrl_List.Add(NewCtrl_State);
					// Only the status row uses this dialog. Choosing an item stores it in both
					// ShowText and the box text that SelectData compares.
					ConEdit1_2.Click += (dd, eee) =>
					{
						try
						{
							string[] State_List = new string[]{ "全部", "仅PDA","仅PC" };
							var NewDialog = new FentaRix.User_Dialog(this, FentaRix.Resource.Style.MyDialog);
							NewDialog.SetTitle("请选择单据状态");
							NewDialog.SetListView_CheckBox(State_List, (ss, ee) =>
							{
								try
								{
									NewCtrl_State.ShowText = State_List[ee.Position].ToString();
									ConEdit1_2.Text = State_List[ee.Position].ToString();
								}
								catch
								{ }
							}, false, false, true);
							NewDialog.Show();
						}
						catch
						{ }
					};
				}
				// A single table row holds the select-all checkbox in column 0 and the radio group
				// in column 1, which stretches.
				TableLayout tableLayout1_2 = new TableLayout(this);
				var NewTableRow_2 = new TableRow(this);
				tableLayout1_2.AddView(NewTableRow_2);
				var CheckBox_ALLSelect = new CheckBox(this);
				NewTableRow_2.AddView(CheckBox_ALLSelect);
				CheckBox_ALLSelect.SetButtonDrawable(FentaRix.Resource.Drawable.CSS_Checkbox_Style);
				CheckBox_ALLSelect.SetWidth(FentaRix.Global_Variables.FunctionSet.GetAndroid_Width(120) + FentaRix.Global_Variables.CommonVariable.System_TextSize * 6);
				CheckBox_ALLSelect.TextSize = Def_TextSize + FentaRix.Global_Variables.CommonVariable.System_TextSize;
				CheckBox_ALLSelect.LayoutParameters.Height = ViewGroup.LayoutParams.FillParent;
				CheckBox_ALLSelect.Text = "全选";
				CheckBox_ALLSelect.SetTextColor(FentaRix.Global_Variables.CommonVariable.LabTextColor);
				ViewGroup.MarginLayoutParams SelectAll_Margin = CheckBox_ALLSelect.LayoutParameters as ViewGroup.MarginLayoutParams;
				SelectAll_Margin.SetMargins(10, 0, 0, 0);
				// Select-all sets every item's tick to the checkbox state in whichever view is
				// active. It does nothing while the result is empty.
				CheckBox_ALLSelect.CheckedChange += (SS, EE) =>
				{
					try
					{
						if (Select_DataTable.Rows.Count > 0)
						{
							if (FentaRix.Global_Variables.Is_DataGridView)
							{
								for (int j = 0; j < Select_DataTable.Rows.Count; j++)
								{
									FentaRix.DataGridView_MultiLine_ItemAdapter DataGridView_Multi_Items = (FentaRix.DataGridView_MultiLine_ItemAdapter)DataGridView_Bill.DataGrid_ListView.Adapter;
									for (int i = 0; i < DataGridView_Multi_Items.Count; i++)
									{
										DataGridView_Multi_Items[i].IsSelect = CheckBox_ALLSelect.Checked;
									}
									DataGridView_Multi_Items.NotifyDataSetChanged();
								}
							}
							else
							{
								for (int i = 0; i < Select_DataTable.Rows.Count; i++)
								{
									((FentaRix.GridViewAdapter)this.LiatView_Bill.Adapter).SetCheckValue(i, CheckBox_ALLSelect.Checked);
								}
								((FentaRix.GridViewAdapter)this.LiatView_Bill.Adapter).NotifyDataSetChanged();
							}
						}
					}
					catch
					{ }
				};
				var FFMoon1 = new RadioGroup(this);
				NewTableRow_2.AddView(FFMoon1);
				var RadioBtn = new RadioButton(this);
				FFMoon1.Orientation = Orientation.Horizontal;
				FFMoon1.AddView(RadioBtn);
				RadioBtn.Text = "Android";
				RadioBtn.TextSize = Def_TextSize + FentaRix.Global_Variables.CommonVariable.System_TextSize;
				RadioBtn_PDA = new RadioButton(this);
				FFMoon1.AddView(RadioBtn_PDA);
				RadioBtn_PDA.Text = "PDA";
				// PDA is checked before the handler below is attached, so this first set does not
				// clear the data or change the buttons.
				RadioBtn_PDA.Checked = true;
				RadioBtn_PDA.TextSize = Def_TextSize + FentaRix.Global_Variables.CommonVariable.System_TextSize;
				RadioBtn.SetTextColor(FentaRix.Global_Variables.CommonVariable.EditTextColor);
				RadioBtn_PDA.SetTextColor(FentaRix.Global_Variables.CommonVariable.EditTextColor);
				RadioBtn.SetButtonDrawable(FentaRix.Resource.Drawable.CSS_Radio_Style);
				RadioBtn_PDA.SetButtonDrawable(FentaRix.Resource.Drawable.CSS_Radio_Style);
				// Switching source clears select-all, enables delete and upload only for PDA,
				// swaps in that mode's columns and empties the shown data. The user then has to
				// query again.
				RadioBtn_PDA.CheckedChange += (s4, e4) =>
				{
					try
					{
						if (FentaRix.Global_Variables.Is_DataGridView)
						{
							try
							{
								CheckBox_ALLSelect.Checked = false;
								Btn_Del.Enabled = RadioBtn_PDA.Checked;
								Btn_UpData.Enabled = RadioBtn_PDA.Checked;
								if (RadioBtn_PDA.Checked)
								{
									Btn_Del.SetBackgroundResource(FentaRix.Resource.Drawable.Btn_ClickColor);
									Btn_UpData.SetBackgroundResource(FentaRix.Resource.Drawable.Btn_ClickColor);
								}
								else
								{
									Btn_Del.SetBackgroundColor(Android.Graphics.Color.Gray);
									Btn_UpData.SetBackgroundColor(Android.Graphics.Color.Gray);
								}
								this.DataGridView_Bill.Title_Height = this.DataGridView_Bill.Def_Title_Height;
								string NewCSS = "";
								if (!(this.RadioBtn_PDA as RadioButton).Checked)
								{
									NewCSS = this.M_MasterSQLRows["Android客户端列表框CSS_IsPDA"].ToString();
								}
								else
								{
									NewCSS = this.M_MasterSQLRows["Android客户端列表框CSS"].ToString();
								}
								if (NewCSS == "")
								{
									if (!(this.RadioBtn_PDA as RadioButton).Checked)
									{
										NewCSS = this.M_MasterSQLRows["显示字段集_IsPDA"].ToString().Replace('&', '|').Replace(',', '|');
									}
									else
									{
										NewCSS = this.M_MasterSQLRows["显示字段集"].ToString().Replace('&', '|').Replace(',', '|');
									}
								}
								DataGridView_Bill.SetDataGroidColumn(NewCSS);
								this.DataGridView_Bill.Set_SourceDataTable(new DataTable(), false, "", 0, 0, 0, "", "");
							}
							catch
							{ }
						}
						else
						{
							if (!(this.RadioBtn_PDA as RadioButton).Checked)
							{
								this.ShowColumnList = FentaRix.Global_Variables.FunctionSet.Get_ShowColumnList(this, this.M_MasterSQLRows["显示字段集_IsPDA"].ToString(), false);
							}
							else
							{
								this.ShowColumnList = FentaRix.Global_Variables.FunctionSet.Get_ShowColumnList(this, this.M_MasterSQLRows["显示字段集"].ToString(), false);
							}
							CheckBox_ALLSelect.Checked = false;
							Btn_Del.Enabled = RadioBtn_PDA.Checked;
							Btn_UpData.Enabled = RadioBtn_PDA.Checked;
							if (RadioBtn_PDA.Checked)
							{
								Btn_Del.SetBackgroundResource(FentaRix.Resource.Drawable.Btn_ClickColor);
								Btn_UpData.SetBackgroundResource(FentaRix.Resource.Drawable.Btn_ClickColor);
							}
							else
							{
								Btn_Del.SetBackgroundColor(Android.Graphics.Color.Gray);
								Btn_UpData.SetBackgroundColor(Android.Graphics.Color.Gray);
							}
							Select_DataTable.Dispose();
							Select_DataTable = new DataTable();
							BillList = new List<GridViewType>();
							FentaRix.GridViewAdapter BillListAdapter = new FentaRix.GridViewAdapter(this, "", "", BillList, this.ShowColumnList, true, false, false);
							this.LiatView_Bill.Adapter = BillListAdapter;
						}
					}
					catch
					{ }
				};
				// Auto-search always reads from the server side, so the PDA radio is turned off
				// and locked.
				if (IsAutoSearch)
				{
					(RadioBtn as RadioButton).Checked = true;
					RadioBtn_PDA.Enabled = false;
				}
				else
				{
					// PDA devices keep the PDA radio checked. On other devices the hook decides,
					// and true checks the other radio, which unchecks PDA and fires the handler
					// above.
					if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
					{
						(RadioBtn as RadioButton).Checked = false;
					}
					else
					{
						try
						{
							bool IsDefCheck = true;
							User_ChangeClass.BillSelect_IsDefCheckBox(this, this.BillName, ref IsDefCheck);
							(RadioBtn as RadioButton).Checked = IsDefCheck;
						}
						catch { }
					}
				}
				tableLayout1_2.SetColumnStretchable(1, true);
				this.Layout_Filer.AddView(tableLayout1_2);
				tableLayout1_2.SetBackgroundResource(Resource.Drawable.bg_edittext);
				ViewGroup.MarginLayoutParams Margi = tableLayout1_2.LayoutParameters as ViewGroup.MarginLayoutParams;
				Margi.SetMargins(0, 5, 0, 0);
				// PDA devices cannot switch to the other source.
				if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
				{
					RadioBtn.Enabled = false;
				}
				//加载默认数据
				try
				{
					// The hook may write default values into the filter rows through NewCtrl_List,
					// which is passed by reference.
					User_ChangeClass.BillSelect_Def_CtrlValue(this, this.BillName, ref NewCtrl_List);
				}
				catch
				{}
			}
			catch (System.Exception NewException)
			{
				FentaRix.Global_Variables.FunctionSet.MessgeError(this, NewException, "", "控件生成失败", "单据" + BillName, true);
			}
		}
		/// <summary>
		/// 日期选定框
		/// </summary>
		public void DateTime_FocusChange(object sender, View.FocusChangeEventArgs e)
		{
			// A null sender is ignored.
			if (sender == null)
			{ return; }
			if (e.HasFocus)
			{
				// Skipping the first focus gain avoids opening the picker when the screen gives a
				// date box its first focus.
				if (!State)
				{
					this.DateTime_OnClick(sender, e);
				}
				State = false;
			}
		}

		/// <summary>
		/// 日期选定框
		/// </summary>
		public void DateTime_OnClick(object sender, EventArgs e)
		{
			try
			{
				EditText EDate = sender as EditText;
				Android.Views.InputMethods.InputMethodManager NewIMM = (Android.Views.InputMethods.InputMethodManager)GetSystemService(Context.InputMethodService);
				NewIMM.HideSoftInputFromWindow(EDate.WindowToken, 0);
				NewIMM.Dispose();

				DatePicker NewDataPicker = new DatePicker(this);
				NewDataPicker.CalendarViewShown = false;
				// Text that Convert.ToDateTime cannot parse throws, and the empty catch then shows
				// no dialog.
				NewDataPicker.DateTime = System.Convert.ToDateTime(EDate.Text);
				var aDialog = new FentaRix.User_Dialog(this, (FentaRix.Resource.Style.MyDialog));
				aDialog.SetTitle("请选择日期控件");
				aDialog.SetMessageView(NewDataPicker);
				aDialog.SetButton1("取消", (s4, e4) =>
				{ });
				// 今天 and 确定 both write yyyy/MM/dd, the same form OnCreate uses, so SelectData can
				// parse it back.
				aDialog.SetButton2("今天", (s4, e4) =>
				{
					EDate.Text = System.DateTime.Today.ToString("yyyy/MM/dd");
				});
				aDialog.SetButton3("确定", (s4, e4) =>
				{
					EDate.Text = NewDataPicker.DateTime.ToString("yyyy/MM/dd");
				});
				aDialog.Show();
			}
			catch
			{ }
		}

		/// <summary>
		/// 输入框选择框
		/// </summary>
		public void SelectText_FocusChange(object sender, View.FocusChangeEventArgs e)
		{
			if (sender == null)
			{ return; }
			if (e.HasFocus)
			{
				// Gaining focus opens the same dialog as a click, so the user can pick by moving
				// focus to the field.
				ComBox_OnClick(sender, e);
			}
		}

		/// <summary>
		/// 手工选择ComBoBox
		/// </summary>
		public void ComBox_OnClick(object sender, EventArgs e)
		{
			// Reset first, so a failed open does not leave the index of an earlier row in place.
			ComBox_CtrlIndex = -1; //变更弹框文本框
			try
			{
				EditText aEText = (EditText)sender;
				int CtrlIndex = System.Convert.ToInt16(aEText.Tag);
				ComBox_CtrlIndex = CtrlIndex;
				FentaRix.Struct_Class.CtrlMessage Ctrl_Message = NewCtrl_List[CtrlIndex];
				Android.Views.InputMethods.InputMethodManager NewIMM = (Android.Views.InputMethods.InputMethodManager)GetSystemService(Context.InputMethodService);
				NewIMM.HideSoftInputFromWindow(aEText.WindowToken, 0);
				NewIMM.Dispose();
				// Data is loaded only for rows that are not the status row.
				if (CtrlIndex >= 0 && Ctrl_Message.ColumnType.ToUpper() != "1".ToUpper())
				{
					//组成默认的
					System.Collections.Generic.List<FentaRix.Struct_Class.CtrlMessage> NewCtrl_List1 = new List<FentaRix.Struct_Class.CtrlMessage>();
					System.Collections.Generic.List<FentaRix.Struct_Class.CtrlMessage> MasterCtrl_List = new List<FentaRix.Struct_Class.CtrlMessage>();

					if (Ctrl_Message.CtrlType.ToUpper() == "COMBOBOX".ToUpper())
					{
						//判断是否重写前一个控件
						if (Ctrl_Message.ComBoxDataTable == null)
						{
							// The hook may rewrite the row's 数据库语句 before it is run, for example
							// using values already chosen in other rows.
							string SelectSql = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, this.Bill_TypeID, ref NewCtrl_List1, ref MasterCtrl_List, ref Ctrl_Message, Ctrl_Message.Ctrl_DataRow["数据库语句"].ToString(), true, null);
							Ctrl_Message.ComBoxDataTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, SelectSql, null, true, false);
							//根据库存 判断仓库的权限
							if (Ctrl_Message.ColumnType == "0" || Ctrl_Message.ColumnType == "2" || Ctrl_Message.ColumnType == "3" || Ctrl_Message.ColumnType == "4")
							{
								if (FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction.Count > 0)
								{
									string Store_Where = "";
									for (int i = 0; i < FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction.Count; i++)
									{
										if (i == 0)
										{
											Store_Where = "'" + FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction[i] + "'";
										}
										else
										{
											Store_Where = Store_Where + "," + "'" + FentaRix.Global_Variables.CommonVariable.Store_Jurisdiction[i] + "'";
										}
									}
									Ctrl_Message.ComBoxDataTable.DefaultView.RowFilter = (Ctrl_Message.Ctrl_DataRow["关联数据库字段名"].ToString().Split(','))[1] + " in (" + Store_Where + ") ";
									Ctrl_Message.ComBoxDataTable = Ctrl_Message.ComBoxDataTable.DefaultView.ToTable();
								}
							}
							// ComBox_Items holds one display value per row plus a trailing blank.
							// Three rows give four items, and picking the blank clears the field.
							Ctrl_Message.ComBox_Items = new string[] { "" };
							if (Ctrl_Message.ComBoxDataTable.Rows.Count > 0)
							{
								Ctrl_Message.ComBox_Items = new string[Ctrl_Message.ComBoxDataTable.Rows.Count + 1];
							}
							for (int i = 0; i < Ctrl_Message.ComBoxDataTable.Rows.Count; i++)
							{
								Ctrl_Message.ComBox_Items[i] = Ctrl_Message.ComBoxDataTable.Rows[i][(Ctrl_Message.Ctrl_DataRow["关联数据库字段名"].ToString().Split(','))[1]].ToString();
							}
							Ctrl_Message.ComBox_Items[Ctrl_Message.ComBoxDataTable.Rows.Count] = "";
						}
						// An empty pick table reports the field's caption and opens no dialog.
						if (Ctrl_Message.ComBoxDataTable.Rows.Count == 0)
						{
							FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "【" + Ctrl_Message.Ctrl_DataRow["所在列字段中文名"].ToString().Trim().Replace("(必填)", "") + "】的下拉列表无数据", "", "", true);
							return;
						}
					}
				}
				if (Ctrl_Message.CtrlType.ToUpper() == "COMBOBOX".ToUpper())
				{
					FentaRix.User_Dialog aDialog = new FentaRix.User_Dialog(this, (FentaRix.Resource.Style.MyDialog));
					aDialog.SetTitle("请选择" + Ctrl_Message.Ctrl_DataRow["所在列字段中文名"].ToString().Trim().Replace("(必填)", "").Replace("(*)", "") + ".....");
					aDialog.SetListView_CheckBox(Ctrl_Message.ComBox_Items, ComBox_ItemSelected, false, false, true);
					aDialog.Show();
				}
			}
			catch (System.Exception NewException)
			{
				FentaRix.Global_Variables.FunctionSet.MessgeError(this, NewException, "", "", "选择下拉列表失败", true);
			}
		}

		/// <summary>
		/// 选择列表框
		/// </summary>
		public void ComBox_ItemSelected(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
		{
			if (e == null)
			{ return; }
			try
			{
				int CtrlIndex = ComBox_CtrlIndex;
				FentaRix.Struct_Class.CtrlMessage Ctrl_Message = NewCtrl_List[CtrlIndex];
				// A position at or past the row count is the trailing blank item. It clears the
				// selection, the text, ReturnID and ComBoxItem_Index to -1.
				if (e.Position >= Ctrl_Message.ComBoxDataTable.Rows.Count)
				{
					TextView aEText = (EditText)Ctrl_Message.CtrlName;
					Ctrl_Message.Ctrl_SelectDataRow = null;
					aEText.Text = "";
					Ctrl_Message.ReturnID = "";
					Ctrl_Message.ShowText = aEText.Text;
					Ctrl_Message.ComBoxItem_Index = -1;
				}
				else
				{
					string StrShowColumn = "";
					string StrReturnColumn = "";
					// Part 1 of 关联数据库字段名 is shown in the box and part 0 becomes ReturnID, the
					// value SelectData filters on.
					StrShowColumn = (Ctrl_Message.Ctrl_DataRow["关联数据库字段名"].ToString().Split(','))[1];
					StrReturnColumn = (Ctrl_Message.Ctrl_DataRow["关联数据库字段名"].ToString().Split(','))[0];
					TextView aEText = (EditText)Ctrl_Message.CtrlName;
					Ctrl_Message.Ctrl_SelectDataRow = Ctrl_Message.ComBoxDataTable.Rows[e.Position];
					aEText.Text = Ctrl_Message.Ctrl_SelectDataRow[StrShowColumn].ToString();
					Ctrl_Message.ReturnID = Ctrl_Message.Ctrl_SelectDataRow[StrReturnColumn].ToString();
					Ctrl_Message.ShowText = aEText.Text;
					Ctrl_Message.ComBoxItem_Index = e.Position;
				}
			}
			catch (System.Exception NewException)
			{
				FentaRix.Global_Variables.FunctionSet.MessgeError(this, NewException, "", "", "选择值失败", true);
			}
		}

		/// <summary>
		/// 选择打开新窗口查询选择
		/// </summary>
		public void Btn_SelectClick(object sender, EventArgs e)
		{
			if (sender == null)
			{ return; }
			try
			{
				Button NewBtn = (Button)sender;
				Android.Views.InputMethods.InputMethodManager NewIMM = (Android.Views.InputMethods.InputMethodManager)GetSystemService(Context.InputMethodService);
				NewIMM.HideSoftInputFromWindow(NewBtn.WindowToken, 0);
				NewIMM.Dispose();
				// The button's tag gives the filter row, and that index is also put into the
				// Intent as CtrlIndex.
				int CtrlIndex = System.Convert.ToInt16(NewBtn.Tag);
				var NewDate = NewCtrl_List[CtrlIndex];
				System.Collections.Generic.List<string> ShowColumn = new System.Collections.Generic.List<string>();
				ShowColumn = FentaRix.Global_Variables.FunctionSet.Get_ShowColumnList(this, NewDate.Ctrl_DataRow["Android客户端下拉框CSS"].ToString(), false);
				// Select_Activity takes its filter, SQL and display columns from the global
				// Struct_SelectData set here, not from the Intent.
				FentaRix.Global_Variables.Struct_SelectData.FilerList = NewDate.Ctrl_DataRow["过滤条件"].ToString();
				FentaRix.Global_Variables.Struct_SelectData.SqlString = NewDate.Ctrl_DataRow["数据库语句"].ToString();
				//判断是否重写前一个控件
				System.Collections.Generic.List<FentaRix.Struct_Class.CtrlMessage> NewCtrl_List1 = new List<FentaRix.Struct_Class.CtrlMessage>();
				System.Collections.Generic.List<FentaRix.Struct_Class.CtrlMessage> MasterCtrl_List = new List<FentaRix.Struct_Class.CtrlMessage>();
				FentaRix.Global_Variables.Struct_SelectData.SqlString = User_ChangeClass.Bill_Select_Before_Judge(this, BillName, this.Bill_TypeID, ref NewCtrl_List1, ref MasterCtrl_List, ref NewDate, FentaRix.Global_Variables.Struct_SelectData.SqlString, true, null);
				FentaRix.Global_Variables.Struct_SelectData.IsSqlStringWhere = FentaRix.Global_Variables.Struct_SelectData.CheckWhere(FentaRix.Global_Variables.Struct_SelectData.SqlString);
				FentaRix.Global_Variables.Struct_SelectData.ShowColumnList = ShowColumn;
				FentaRix.Global_Variables.Struct_SelectData.ShowColumnList2 = "";
				try
				{
					FentaRix.Global_Variables.Struct_SelectData.ShowColumnList2 = NewDate.Ctrl_DataRow["关联全称字段名"].ToString();
				}
				catch
				{ }
				// The table behind the previous pick is disposed before the new pick replaces it.
				if (FentaRix.Global_Variables.Struct_SelectData.Select_DataRow != null)
				{
					try
					{
						FentaRix.Global_Variables.Struct_SelectData.Select_DataRow.Table.Dispose();
					}
					catch
					{ }
				}
				FentaRix.Global_Variables.Struct_SelectData.IsShowCheckBox = false;
				// Cleared so that OnActivityResult ignores a picker closed without a choice.
				FentaRix.Global_Variables.Struct_SelectData.IsSelect = false;
				Intent _Cat_Select_Activity_Winform1 = new Intent(this, typeof(Select_Activity));
				Bundle bundle1 = new Bundle();
				bundle1.PutInt("CtrlIndex", System.Convert.ToInt16(NewBtn.Tag));
				bundle1.PutString("CtrlColumnName", NewDate.Ctrl_DataRow["所在列字段中文名"].ToString().Trim().Replace("(必填)", "").Replace("(*)", ""));
				bundle1.PutString("OldText", ((EditText)NewDate.CtrlName).Text);
				try
				{
					bundle1.PutString("MNo", NewDate.Ctrl_DataRow["默认输入的值"].ToString().Trim());
				}
				catch
				{ }
				_Cat_Select_Activity_Winform1.PutExtras(bundle1);
				this.StartActivityForResult(_Cat_Select_Activity_Winform1, 0);
			}
			catch (System.Exception NewException)
			{
				FentaRix.Global_Variables.FunctionSet.MessgeError(this, NewException, "", "", "选择失败", true);
			}
		}

		/// <summary>
		/// 单击上传明细
		/// </summary>
		private void Btn_UpData_Click(object sender, EventArgs e)
		{
			// The server is checked before anything else; an unreachable server ends the upload
			// with a message.
			if (!FentaRix.Global_Variables.FunctionSet.Ping_IP(FentaRix.Global_Variables.Struct_SqlMessage.Sql_IP, FentaRix.Global_Variables.Struct_SqlMessage.Sql_Port, true))
			{
				FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "服务器不在线,请在系统设置-》与服务器的连接设置中检查有否配置错误并和IT确认服务器是否开启", "", "", true);
				this.RunOnUiThread(() =>
				{
					try
					{
						if (Progress_Dialog != null)
						{
							Progress_Dialog.Dismiss();
						}
					}
					catch
					{ }
				});
				return;
			}
			//手工更新前先要更新下自动单据
			if (Auto_Bill_Class.AutoThread_IsRun != 0)
			{
				Auto_Bill_Class.AutoThread_IsStop = true;
				Auto_Bill_Class.Auto_UpdateBill(this, false);
			}
			if (Auto_Bill_Class.AutoThread_IsRun != 0)
			{
				this.RunOnUiThread(() =>
				{
					FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "后台数据正在提交中.....,请过一段时间再尝试", "", "", true);
				});
				return;
			}
			//隐藏软键盘
			Android.Views.InputMethods.InputMethodManager NewIMM2 = (Android.Views.InputMethods.InputMethodManager)GetSystemService(Context.InputMethodService);
			NewIMM2.HideSoftInputFromWindow(Btn_UpData.WindowToken, 0);
			NewIMM2.Dispose();
			try
			{
				// With no rows loaded nothing happens and no dialog is shown.
				if (this.Select_DataTable.Rows.Count == 0)
				{
					return;
				}
				FentaRix.User_Dialog aDialogDel = new FentaRix.User_Dialog(this, (FentaRix.Resource.Style.MyDialog));
				aDialogDel.SetTitle(Android.Resource.String.DialogAlertTitle);
				aDialogDel.SetMessage("确定上传该数据吗?");
				aDialogDel.SetButton2("确定", (aSender, cE) =>
				{
					Progress_Dialog = new FentaRix.User_ProgressBarDialog(this, FentaRix.Resource.Style.MyDialog, "取消", "正在处理，请稍等片刻......");
					Progress_Dialog.IsShowBtn = false;
					Progress_Dialog.Show();
					try
					{
						// Updata runs on a thread-pool task, so handler1 sees a non-main looper
						// and posts its UI work with RunOnUiThread.
						System.Threading.Tasks.Task.Factory.StartNew(() =>
						{
							//读取前启用线程
							Updata(this);

						});
					}
					catch (System.Exception ex)
					{
						RunOnUiThread(() =>
						{
							try
							{
								if (Progress_Dialog != null)
								{
									Progress_Dialog.Dismiss();
								}
							}
							catch
							{ }
						});
						FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, ex.Message, "全部上传失败", "单据" + BillName, true);
					}
				});
				aDialogDel.SetButton1("取消", (aSender, cE) =>
				{
				});
				aDialogDel.Show();
				// Auto-upload is restarted as soon as the confirm dialog is shown, not after the
				// user answers it.
				RunOnUiThread(() =>
				{
					Auto_Bill_Class.Auto_UpdateBill(this, true);
				});
			}
			catch (System.Exception ex)
			{
				FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "全部上传失败", "单据" + BillName, true);
				RunOnUiThread(() =>
				{
					Auto_Bill_Class.Auto_UpdateBill(this, true);
				});
			}
		}

		/// <summary>
		/// 弹出的菜单项
		/// </summary>
		public virtual void ShowPopupMenu(View view)
		{
			try
			{
				bool IsShowDelMenu = true;
				try
				{
					System.Data.DataRow[] BillRows = null;
					try
					{
						BillRows = FentaRix.Global_Variables.CommonVariable.BillMessage_Table.Select("单据名称='" + this.BillName + "'");
					}
					catch
					{
						BillRows = null;
					}
					if (BillRows != null && BillRows.Length > 0)
					{
						// The print item is added only when the bill's row in BillMessage_Table
						// has a non-blank 云端服务器网址.
						IsShowDelMenu = (BillRows[0]["云端服务器网址"].ToString().Trim() != "");
					}
				}
				catch
				{ }
				// The menu is built once and then reused, so items depend on the settings at the
				// first opening.
				if (popupMenu == null)
				{
					popupMenu = new PopupMenu(this, view);
					if (IsShowDelMenu)
					{
						popupMenu.Menu.AddSubMenu(1, 1, 0, "打印单据");
					}
					//判断是否启用了新的菜单项
					try
					{
						// The hook may add items and move the start ID from 2. A returned
						// MenuName1 adds one download item with that ID.
						int Mustnyap = 2;
						string MenuName1 = "";
						User_ChangeClass.SelectBill_Add_OptionsMenu(this, this.BillName, ref popupMenu, ref Mustnyap, ref MenuName1);
						if (MenuName1 != "")
						{
							popupMenu.Menu.AddSubMenu(Mustnyap, Mustnyap, 0, "下载" + MenuName1 + "资料");
						}
					}
					catch
					{ }
					popupMenu.MenuItemClick += popupMenu_MenuItemClick;
				}
				if (popupMenu != null)
				{
					popupMenu.Show();
				}
			}
			catch
			{ }
		}

		/// <summary>
		/// 打印
		/// </summary>
		public virtual void popupMenu_MenuItemClick(object sender, PopupMenu.MenuItemClickEventArgs e)
		{
			int itemId = e.Item.ItemId;
			// Item ID 1 is print. Every other ID goes to the hook in the else branch.
			if (itemId == 1)
			{
				try
				{
					string NewGuid = "";
					if (Select_DataTable.Rows.Count == 0)
					{
						return;
					}
					if (FentaRix.Global_Variables.Is_DataGridView)
					{
						FentaRix.DataGridView_MultiLine_ItemAdapter DataGridView_Multi_Items = (FentaRix.DataGridView_MultiLine_ItemAdapter)DataGridView_Bill.DataGrid_ListView.Adapter;
						// When several rows are ticked, the last ticked one is printed.
						for (int i = 0; i < DataGridView_Multi_Items.Count; i++)
						{
							if (DataGridView_Multi_Items[i].IsSelect)
							{
								NewGuid = DataGridView_Multi_Items[i].SourceRow[M_ID_ColumnName].ToString();
							}
						}
					}
					else
					{
						for (int i = 0; i < BillList.Count; i++)
						{
							if (BillList[i].CheckedValue)
							{
								NewGuid = Select_DataTable.Rows[i][M_ID_ColumnName].ToString();
							}
						}
					}
					if (NewGuid == "")
					{
						FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "未选择数据,无法打印", "", "", true);
						return;
					}
					System.Data.DataTable NewMaster = new DataTable();
					System.Data.DataTable NewSlave = new DataTable();
					// The bill's 单据别名 from the config table is the 系统编码 used to find the style
					// rows that name the print tables.
					string BillName1 = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["XH_BillStyle_Config"].Select("单据名称='" + this.BillName + "'")[0]["单据别名"].ToString();
					System.Data.DataRow M_Row = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["XH_BillStyle_Master"].Select("系统编码=" + BillName1)[0];
					System.Data.DataRow D_Row = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["XH_BillStyle_Slave"].Select("系统编码=" + BillName1)[0];
					// PDA mode reads the Sqlite表名 tables locally, and the other mode reads the
					// 数据库表名 tables from the server by the same ID.
					if (((RadioBtn_PDA) as RadioButton).Checked)
					{
						string MasterStr = "select *  from " + M_Row["Sqlite表名"].ToString() + " where " + M_ID_ColumnName + "=" + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(NewGuid, M_ID_ColumnType);
						string PrintStr = "select *  from " + D_Row["Sqlite表名"].ToString() + " where " + D_M_ID_ColumnName + "=" + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(NewGuid, M_ID_ColumnType);
						NewMaster = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, FentaRix.ConnectionType.Default, MasterStr, false, "", 60, false, true);
						NewSlave = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(this, FentaRix.ConnectionType.Default, PrintStr, false, "", 60, false, true);
						try
						{
							// For a PDA bill not yet accepted whose bill-number column is the ID
							// column, the printed copy shows 原始单据号 as the bill number. Only the
							// in-memory table changes.
							if (NewMaster.Rows[0]["是否验收"].ToString() == "False" && this.M_BillNo_ColumnName.ToUpper() == this.M_ID_ColumnName.ToUpper())
							{
								NewMaster.Rows[0][this.M_BillNo_ColumnName] = NewMaster.Rows[0]["原始单据号"];
							}
						}
						catch
						{ }
					}
					else
					{
						string MasterStr = "select *  from " + M_Row["数据库表名"].ToString() + " where " + M_ID_ColumnName + "=" + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(NewGuid, M_ID_ColumnType);
						string PrintStr = "select *  from " + D_Row["数据库表名"].ToString() + " where " + D_M_ID_ColumnName + "=" + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(NewGuid, M_ID_ColumnType);
						NewMaster = FentaRix.Global_Variables.FunctionSet.SqlServer_ExecuteFill(this, null, MasterStr, true, "", 60, false);
						NewSlave = FentaRix.Global_Variables.FunctionSet.SqlServer_ExecuteFill(this, null, PrintStr, true, "", 60, false);
					}
					FentaRix.Global_Variables.FunctionSet.Bluetooth_Bill_Print(this, this.BillName, BillName1, NewMaster, NewSlave, this.D_GoodsID_ColumnName, "");
				}
				catch
				{}
			}
			else
			{
				try
				{
					// Every ticked row's ID is collected and passed to the hook together with the
					// clicked item ID.
					var NewList = new List<string>();
					if (Select_DataTable.Rows.Count == 0)
					{
						return;
					}
					if (FentaRix.Global_Variables.Is_DataGridView)
					{
						FentaRix.DataGridView_MultiLine_ItemAdapter DataGridView_Multi_Items = (FentaRix.DataGridView_MultiLine_ItemAdapter)DataGridView_Bill.DataGrid_ListView.Adapter;
						for (int i = 0; i < DataGridView_Multi_Items.Count; i++)
						{
							if (DataGridView_Multi_Items[i].IsSelect)
							{
								NewList.Add(DataGridView_Multi_Items[i].SourceRow[M_ID_ColumnName].ToString());
							}
						}
					}
					else
					{
						for (int i = 0; i < BillList.Count; i++)
						{
							if (BillList[i].CheckedValue)
							{
								NewList.Add(Select_DataTable.Rows[i][M_ID_ColumnName].ToString());
							}
						}
					}
					User_ChangeClass.SelectBill_Add_OptionsMenu_Click(this, this.BillName, Select_DataTable, NewList, e.Item.ItemId);
				}
				catch
				{ }
			}
		}



		private void DataGridView_Bill_ChangedColumnList_Event(object sender, EventArgs e)
		{
			try
			{
				// The grid's current layout string; a blank one is not saved.
				string NewCSS = DataGridView_Bill.Def_Set_String;
				if (NewCSS == "")
				{ return; }
				//触发是否保存默认框架
				string DefName = "";
				// The layout is saved under the CSS column of the active source, so PDA and the
				// other mode keep separate layouts.
				if (!(this.RadioBtn_PDA as RadioButton).Checked)
				{
					DefName = "Android客户端列表框CSS_IsPDA";
				}
				else
				{
					DefName = "Android客户端列表框CSS";
				}
				M_MasterSQLRows.BeginEdit();
				M_MasterSQLRows[DefName] = NewCSS;
				M_MasterSQLRows.EndEdit();
				// A copy of the row goes through FDataEncrypt.Encrypt and is written to the XML
				// config store. The in-memory M_MasterSQLRows keeps the plain value.
				System.Data.DataRow Row = this.M_MasterSQLRows.Table.NewRow();
				for (int i = 0; i < this.M_MasterSQLRows.Table.Columns.Count; i++)
				{
					Row[i] = this.M_MasterSQLRows[i];
				}
				FentaRix.FDataEncrypt.Encrypt(Row, FentaRix.FDataEncrypt.IsNewSqlite_PWType, "");
				FentaRix.Global_Variables.FunctionSet.Sqlite_UpdateDataRow(this, FentaRix.Global_Variables.DataBaseConnection.SqliteConnXML, Row, "XH_BillStyle_Master", "系统编码=" + this.Bill_XMLID);
			}
			catch
			{ }
		}

		private void DataGridView_Bill_DataListView_ItemClick(object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
		{
			try
			{
				bool NewState = true;
				if (SelectHandler != null)
				{
					// As in list mode, the hook may return false to stop the default detail screen
					// from opening.
					NewState = SelectHandler.Goto_Goods_Deatil(this, BillName, e.Position);
				}
				if (NewState)
				{
					string NewID = Select_DataTable.Rows[e.Position][M_ID_ColumnName].ToString();
					string BillNo = "";
					if (M_BillNo_ColumnName != "")
					{
						BillNo = Select_DataTable.Rows[e.Position][M_BillNo_ColumnName].ToString();
					}
					Intent Bill_Select_Goods_Activity_Winform = new Intent(this, typeof(BillSelect_Goods_Activity));
					Bundle bundle1 = new Bundle();
					bundle1.PutString("D_GoodsID_ColumnName", D_GoodsID_ColumnName);
					bundle1.PutString("Bill_TypeID", Bill_TypeID);
					bundle1.PutString("Bill_XMLID", Bill_XMLID);
					bundle1.PutString("M_Main_ID", NewID);
					bundle1.PutString("D_TableName", D_TableName);
					bundle1.PutString("D_TableName_CE", D_TableName_CE);
					bundle1.PutString("D_M_ID_ColumnName", D_M_ID_ColumnName);
					bundle1.PutString("M_ID_ColumnType", M_ID_ColumnType);
					bundle1.PutString("M_OrderNumber", BillNo);
					bundle1.PutString("D_OnLine_SelectSql", D_SelectSql);
					bundle1.PutBoolean("Select_IsPDA", RadioBtn_PDA.Checked);
					// The grid path also sends the detail grid CSS, with the same '&' and ',' to
					// '|' fallback from 显示字段集.
					string NewShowCSS = "";
					try
					{
						NewShowCSS = this.D_SlaveSQLRows["Android客户端明细框CSS"].ToString();
					}
					catch
					{ }
					try
					{
						if (NewShowCSS == "")
						{
							NewShowCSS = this.D_SlaveSQLRows["显示字段集"].ToString().Replace('&', '|').Replace(',', '|');
						}
					}
					catch
					{ }
					bundle1.PutString("D_ShowColumnList", GoodsShowCSS);
					bundle1.PutString("D_ShowColumnList2", NewShowCSS);
					bundle1.PutString("D_Qty_ColumnName", D_Qty_ColumnName);
					bundle1.PutString("S_AmountColumn", S_AmountColumn);
					bundle1.PutString("BillName", BillName);
					Bill_Select_Goods_Activity_Winform.PutExtras(bundle1);
					this.StartActivity(Bill_Select_Goods_Activity_Winform);
				}
			}
			catch
			{ }
		}

		/// <summary>
		/// 单击删除
		/// </summary>
		private void Btn_Del_Click(object sender, EventArgs e)
		{
			//隐藏软键盘
			Android.Views.InputMethods.InputMethodManager NewIMM = (Android.Views.InputMethods.InputMethodManager)GetSystemService(Context.InputMethodService);
			NewIMM.HideSoftInputFromWindow(Btn_Del.WindowToken, 0);
			NewIMM.Dispose();
			try
			{
				//非PDA的时候被该 单据已转成正式单据：
				if (!(RadioBtn_PDA as RadioButton).Checked)
				{
					return;
				}
				if (Select_DataTable.Rows.Count == 0)
				{
					return;
				}
				// When the "单据管理权限" option is on, deletion starts as refused, and the hook may
				// still change that decision.
				bool IsCanDel = true;
				try
				{
					System.Data.DataRow OpenSet = FentaRix.Global_Variables.FunctionSet.Open_Bill("单据管理权限");
					if (OpenSet != null && OpenSet["是否开启"].ToString() == "True")
					{
						IsCanDel = false;
					}
				}
				catch
				{ }
				//判断是否允许删除
				try
				{
					User_ChangeClass.IsDeleteAndroidBill(this, this.BillName, ref IsCanDel);
				}
				catch
				{ }
				if (!IsCanDel)
				{
					FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "该单据已过验收，不允许删除", "", "", true);
					return;
				}
				FentaRix.User_Dialog aDialogDel = new FentaRix.User_Dialog(this, (FentaRix.Resource.Style.MyDialog));
				aDialogDel.SetTitle(Android.Resource.String.DialogAlertTitle);
				aDialogDel.SetMessage("确定删除该数据吗?");
				aDialogDel.SetButton2("确定", (aSender, cE) =>
				{
					int NewCount = 0;
					if (FentaRix.Global_Variables.Is_DataGridView)
					{
						FentaRix.DataGridView_MultiLine_ItemAdapter DataGridView_Multi_Items = (FentaRix.DataGridView_MultiLine_ItemAdapter)DataGridView_Bill.DataGrid_ListView.Adapter;
						for (int i = 0; i < DataGridView_Multi_Items.Count; i++)
						{
							if (DataGridView_Multi_Items[i].IsSelect)
							{
								NewCount = NewCount + 1;
								// Each ticked row's ID comes from Select_DataTable at the same
								// index, so the table and the view must hold the same rows.
								string NewGuid = Select_DataTable.Rows[i][M_ID_ColumnName].ToString();
								//先删除附件
								if (SelectHandler != null && Bill_XMLID != "")
								{
									SelectHandler.Delete_Goods_Deatil(this, Bill_XMLID, M_ID_ColumnName, NewGuid, M_ID_ColumnType);
								}
								FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, FentaRix.ConnectionType.Default, "delete from " + D_TableName_CE + " where " + D_M_ID_ColumnName + "=" + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(NewGuid, M_ID_ColumnType), true, 60, false, true);
								FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, FentaRix.ConnectionType.Default, "delete from " + M_TableName_CE + " where " + M_ID_ColumnName + "=" + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(NewGuid, M_ID_ColumnType), true, 60, false, true);
								//清除记录
								User_ChangeClass.Del_Sqlite_Bill_Last(this, this.Bill_XMLID, this.BillName, NewGuid);
							}
						}
					}
					else
					{
						for (int i = 0; i < BillList.Count; i++)
						{
							if (BillList[i].CheckedValue)
							{
								NewCount = NewCount + 1;
								string NewGuid = Select_DataTable.Rows[i][M_ID_ColumnName].ToString();
								//先删除附件
								if (SelectHandler != null && Bill_XMLID != "")
								{
									SelectHandler.Delete_Goods_Deatil(this, Bill_XMLID, M_ID_ColumnName, NewGuid, M_ID_ColumnType);
								}
								FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, FentaRix.ConnectionType.Default, "delete from " + D_TableName_CE + " where " + D_M_ID_ColumnName + "=" + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(NewGuid, M_ID_ColumnType), true, 60, false, true);
								FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteNonQuery(this, FentaRix.ConnectionType.Default, "delete from " + M_TableName_CE + " where " + M_ID_ColumnName + "=" + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(NewGuid, M_ID_ColumnType), true, 60, false, true);
								//清除记录
								User_ChangeClass.Del_Sqlite_Bill_Last(this, this.Bill_XMLID, this.BillName, NewGuid);
							}
						}
					}
					// The list is queried again before the count message, so deleted bills
					// disappear.
					Btn_Select_Click(Btn_Select, null);
					FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "成功删除" + NewCount.ToString() + "个单据", "", "", true);
				});
				aDialogDel.SetButton1("取消", (aSender, cE) =>
				{
				});
				aDialogDel.Show();
			}
			catch (System.Exception ex)
			{
				FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "删除数据失败", "单据" + BillName, true);
			}
		}


		/// <summary>
		/// 单击确认
		/// </summary>
		private void Btn_SelectItem_Click(object sender, EventArgs e)
		{
			//隐藏软键盘
			Android.Views.InputMethods.InputMethodManager NewIMM = (Android.Views.InputMethods.InputMethodManager)GetSystemService(Context.InputMethodService);
			NewIMM.HideSoftInputFromWindow(Btn_SelectItem.WindowToken, 0);
			NewIMM.Dispose();
			try
			{
				if (this.Select_DataTable.Rows.Count == 0)
				{
					return;
				}
				// When the "单据通过修改已验收的单据" option is on, this button is refused outright. When it
				// is off, each ticked row is checked for 是否验收 below.
				bool IsCanDel = true;
				//判断是否副本
				try
				{
					System.Data.DataRow OpenSet = FentaRix.Global_Variables.FunctionSet.Open_Bill("单据通过修改已验收的单据");
					if (OpenSet != null && OpenSet["是否开启"].ToString() == "True")
					{
						IsCanDel = false;
					}
				}
				catch
				{ }
				if (!IsCanDel)
				{
					FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "该单据已过验收，不允许选择,请重新刷新", "", "", true);
					return;
				}
				if (FentaRix.Global_Variables.Is_DataGridView)
				{
					FentaRix.DataGridView_MultiLine_ItemAdapter DataGridView_Multi_Items = (FentaRix.DataGridView_MultiLine_ItemAdapter)DataGridView_Bill.DataGrid_ListView.Adapter;
					for (int i = 0; i < DataGridView_Multi_Items.Count; i++)
					{
						if (DataGridView_Multi_Items[i].IsSelect)
						{
							string NewIsPrint = "";
							try
							{
								NewIsPrint = DataGridView_Multi_Items[i].SourceRow["是否验收"].ToString();
							}
							catch
							{
							}
							//判断是否副本
							bool IsInceptOpen = false;
							try
							{
								System.Data.DataRow OpenSet = FentaRix.Global_Variables.FunctionSet.Open_Bill("单据通过修改已验收的单据");
								if (OpenSet != null && OpenSet["是否开启"].ToString() == "True")
								{
									IsInceptOpen = true;
								}
							}
							catch
							{ }
							if (!IsInceptOpen && NewIsPrint == "True")
							{
								FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "该单据已过验收，不允许选择", "请重新刷新选择", "单据" + BillName, true);
								return;
							}
							// The chosen ID, the source mode and the bill name go back in the
							// activity's own Intent, with Result.Canceled, to whatever opened this
							// screen.
							string NewGuid = DataGridView_Multi_Items[i].SourceRow[M_ID_ColumnName].ToString();
							Android.OS.Bundle NewBundle = new Android.OS.Bundle();
							NewBundle.PutString("MID", NewGuid);
							NewBundle.PutBoolean("IsPDA", (RadioBtn_PDA as RadioButton).Checked);
							NewBundle.PutString("BillName", BillName);
							Intent.PutExtras(NewBundle);

							SetResult(Result.Canceled, Intent);
							Finish();
						}
					}
				}
				else
				{
					for (int i = 0; i < BillList.Count; i++)
					{
						if (BillList[i].CheckedValue)
						{
							string NewIsPrint = "";
							try
							{
								NewIsPrint = BillList[i].SourceRow["是否验收"].ToString();
							}
							catch
							{
							}
							//判断是否副本
							bool IsInceptOpen = false;
							try
							{
								System.Data.DataRow OpenSet = FentaRix.Global_Variables.FunctionSet.Open_Bill("单据通过修改已验收的单据");
								if (OpenSet != null && OpenSet["是否开启"].ToString() == "True")
								{
									IsInceptOpen = true;
								}
							}
							catch
							{ }
							if (!IsInceptOpen && NewIsPrint == "True")
							{
								FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "该单据已过验收，不允许选择", "请重新刷新选择", "单据" + BillName, true);
								return;
							}
							string NewGuid = Select_DataTable.Rows[i][M_ID_ColumnName].ToString();
							Android.OS.Bundle NewBundle = new Android.OS.Bundle();
							NewBundle.PutString("MID", NewGuid);
							NewBundle.PutBoolean("IsPDA", (RadioBtn_PDA as RadioButton).Checked);
							NewBundle.PutString("BillName", BillName);
							Intent.PutExtras(NewBundle);

							SetResult(Result.Canceled, Intent);
							Finish();
						}
					}
				}
			}
			catch (System.Exception ex)
			{
				FentaRix.Global_Variables.FunctionSet.MessgeError(this, ex, "", "请重新刷新选择", "单据" + BillName, true);
			}
		}
	}

}
