/*
 * Provides a screen for finding rows by barcode or by user-chosen columns and then assigning a
 * barcode to one of those rows. OnCreate reads column definitions and saved choices from settings,
 * then Set_BaseCtrl builds one labelled edit row per chosen column and marks the row whose column
 * equals Col_SetValue as the barcode field. Pressing Enter in any edit, or tapping the last row's
 * select button, runs ButtonEnter_Click. That method shows a wait dialog and starts
 * myThreadStart_Get on a worker thread, which builds a SQL condition from the edits and
 * SelectTypeValue, fills GoodsListTable and hands the result back through RunOnUiThread to
 * UpDataList or UpDataList2. Tapping a result row opens a dialog that checks the entered barcode
 * for duplicates and writes it through User_ChangeClass. IsShowWaitDialog is shared by the
 * dialog's cancel button and the worker, which stops by throwing a sentinel message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Data;


using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using FentaRix;
using static FentaRix.Struct_Class;
using XH_Bill;


namespace XH_Message
{
    /// <summary>
    /// Keeps all screen state in fields shared by the UI thread and the query worker.
    /// GoodsListTable, itemList and IsShowWaitDialog are written on the worker and read on the UI
    /// thread.
    /// </summary>
    [Activity(Label = "条码录入")]	
    public class SetBarCodeActivity : Activity
    {
		#region 公共变量
		/// <summary>
		/// Holds one entry per edit row built by Set_BaseCtrl, in display order, and is cleared and
		/// refilled whenever the column selection changes. ButtonEnter_Click takes the window token
		/// from element 0, so the list is expected to hold at least one entry.
		/// </summary>
		public List<CtrlMessage> Find_CtrlList =   new List<CtrlMessage>();

		#endregion


		#region 其他配置参数
		/// <summary>
        /// 控件字体大小
        /// </summary>
        public short Ctrl_TextSize = 17;
		
        /// <summary>
        /// 控件高度
        /// </summary>
        public short Ctrl_Hight = 70;

        /// <summary>
        /// Wraps each GoodsListTable row as a GridViewType for the plain ListView adapter. It is
        /// rebuilt only on the worker's non-grid path and reused when one row's barcode is updated.
        /// </summary>
        List<GridViewType> itemList = new List<GridViewType>();	
        #endregion  

		#region 页面配置参数
		
		/// <summary>
		/// Created only when Global_Variables.Is_DataGridView is true; in that case ValueListView
		/// is hidden and this grid shows the results.
		/// </summary>
		private DataGridView_MultiLine MyDataGroidView;
		/// <summary>
		/// Col_AllString holds every selectable column definition. Col_SetString is the grid's
		/// column layout and falls back to Col_AllString with '&amp;' and ',' turned into '|'.
		/// Col_ShowString drives the selection dialog and the list columns. Col_DataGetString names
		/// a result column read when a row is tapped.
		/// </summary>
		private string Col_AllString, Col_SetString, Col_ShowString, Col_DataGetString;
		/// <summary>
		/// These name result columns read in ValueListView_ItemClick: the data type and width
		/// settings supply InSort and FatherName, and the changed-columns setting supplies the
		/// row's old barcode.
		/// </summary>
		private string Col_DataTypeString, Col_DataWidthString, Col_ChangedColumnsString;
		/// <summary>
		/// Col_SetValue is the barcode column. It decides which edit row is the barcode field, is
		/// the column filtered in barcode searches, and is the cell overwritten after a successful
		/// assignment.
		/// </summary>
		private string Col_FatherShowCol, Col_SetValue, Col_ShowName;
		
		
		
		/// <summary>
		/// ReportFrmSum is hidden for this screen, ReportFrmMain hosts the optional grid, and
		/// CtrlListLayout contains the edit rows built by Set_BaseCtrl.
		/// </summary>
		private LinearLayout ReportFrmSum, ReportFrmMain, CtrlListLayout;	
		
		/// <summary>
		/// True while ReportFrmMain is visible; GroupButton_Click flips it together with the button
		/// image.
		/// </summary>
		public bool GroupState = true;
		private ListView ValueListView;
		private ImageButton GroupButton;
		
		/// <summary>
        /// 控件高度
        /// </summary>
        public int Ctrl_Height = 60;
		
		/// <summary>
		/// Label width in pixels. Set_BaseCtrl also uses it, plus 5, as the edit's left padding.
		/// </summary>
		public int SetLabel_Width = 150;
		
		public Android.Graphics.Color Edit_Color = new Android.Graphics.Color(0, 5, 255);
		
		public Android.Graphics.Color HintTextColor = new Android.Graphics.Color(155, 155, 155);
		
		/// <summary>
		/// _SetGoodsColName holds the full definition strings. SetGoodsColName holds their display
		/// names (the part before the first '/'). Check_SetGoodsColName holds their checked state
		/// in the column dialog. All three are index-aligned.
		/// </summary>
		private string[] _SetGoodsColName; 
		private bool[] Check_SetGoodsColName;
		private string[] SetGoodsColName;
		/// <summary>
		/// Holds the latest search result. List and grid positions index straight into its rows, so
		/// the display order must match the table order.
		/// </summary>
		private DataTable GoodsListTable;
		
		
		/// <summary>
		/// IsDataGet is true when one of the current edit rows has a return ID equal to
		/// Col_SetValue, ignoring case, and BarCode_Ctrl then refers to that row. Set_BaseCtrl
		/// resets both on every rebuild.
		/// </summary>
		private bool IsDataGet = false;
		private CtrlMessage BarCode_Ctrl;
		
		/// <summary>
		/// Filled only by Set_SelectValue. When it has more than one row and at least one column,
		/// the barcode search is built as a union of per-entry fragments instead of a single
		/// source.
		/// </summary>
		private string[,] _SelectValue;
		
		

		
		
		TextView SelectTextView ;
		/// <summary>
		/// Comparison operator applied to every condition in a search. It is persisted under
		/// "SelectType_BarCode" and shown as text in SelectTextView.
		/// </summary>
		SelectType SelectTypeValue;
		
		
		
		
		/// <summary>
		/// Comma-separated column definitions the user last picked, read from saved login settings.
		/// When it is empty, only the first column is shown.
		/// </summary>
		string hasUserSel = "";
		
		
		
		/// <summary>
		/// A new wait dialog is created for each search and dismissed on the UI thread when the
		/// worker finishes or fails.
		/// </summary>
		private User_ProgressBarDialog MyDialog_Wait;
        /// <summary>
        /// Set to true when a search starts and to false by the wait dialog's cancel button. The
        /// worker checks it between stages and stops by throwing "自动结束线程", a message its error
        /// handler recognises and does not report.
        /// </summary>
        bool IsShowWaitDialog = true;
		
		private Thread myThread_Get;
		#endregion

		#region 页面控件显示设置
        /// <summary>
        /// Builds the screen in a fixed order: layout, header, settings strings, comparison mode,
        /// list view, column selection and edit rows, then the optional grid. Set_BaseCtrl reads
        /// CtrlListLayout and Col_SetValue, so both must be assigned before it runs.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
				base.OnCreate(bundle);

				// Android requires window features to be requested before SetContentView; calling
				// it afterwards throws.
				this.RequestWindowFeature(WindowFeatures.NoTitle);

				SetContentView(FentaRix.Resource.Layout.ReportFrmOne);


				RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;

				try
				{
					// The left header button closes the screen; the right one only has its
					// background cleared.
					FindViewById<Button>(Resource.Id.ReportFrm_BtnLeft).Click += new EventHandler(BtnLeft_Click);

					FindViewById<Button>(Resource.Id.ReportFrm_BtnRight).Background = null;

					
					FindViewById<TextView>(Resource.Id.ReportFrm_title_TextView).Text = "条码录入";				
					
					try
					{
						// If reading the saved selection fails, hasUserSel stays empty and the
						// first-column default applies.
						hasUserSel = FentaRix.Global_Variables.FunctionSet.ReadLoginSetValue(this, "Select_BarCode_GoodsColName", "").ToString();
					}
					catch { }
				}
				catch
				{ }
				ReportFrmSum = FindViewById<LinearLayout>(Resource.Id.ReportFrmSum_Layout);

				ReportFrmSum.Visibility = ViewStates.Gone;
				ReportFrmMain = FindViewById<LinearLayout>(Resource.Id.ReportFrm_Main_Layout);


				// This lookup has no surrounding try, unlike the ones after it, so an exception
				// here propagates out of OnCreate.
				Col_AllString = FentaRix.Global_Variables.FunctionSet.Get_SystemValue("Select_BarCode_AllColumns").ToString();

				try
				{
					Col_SetString = FentaRix.Global_Variables.FunctionSet.Get_SystemValue("Select_BarCode_Columns").ToString();

				}
				catch { }
				try
				{
					// For example, "Code/ItemNo,Bar/BarCode&X/Y" becomes
					// "Code/ItemNo|Bar/BarCode|X/Y", so every definition is a separate grid
					// column.
					if (Col_SetString == "")
					{
						Col_SetString = Col_AllString.Replace('&', '|').Replace(',', '|');
					}
				}
				catch { }

				// The selection dialog and list columns use the full definition list, not the grid
				// layout string.
				Col_ShowString = Col_AllString;

				Col_DataGetString = FentaRix.Global_Variables.FunctionSet.Get_SystemValue("Select_BarCode_DataGet").ToString();
				Col_DataTypeString = FentaRix.Global_Variables.FunctionSet.Get_SystemValue("Select_BarCode_DataType").ToString();
				Col_DataWidthString = FentaRix.Global_Variables.FunctionSet.Get_SystemValue("Select_BarCode_DataWidth").ToString();
				Col_ChangedColumnsString = FentaRix.Global_Variables.FunctionSet.Get_SystemValue("Select_BarCode_ChangedColumns").ToString();
				Col_FatherShowCol = FentaRix.Global_Variables.FunctionSet.Get_SystemValue("Select_BarCode_FatherShowCol").ToString();
				Col_SetValue = FentaRix.Global_Variables.FunctionSet.Get_SystemValue("Select_BarCode_SetValue").ToString();
				Col_ShowName = FentaRix.Global_Variables.FunctionSet.Get_SystemValue("Select_BarCode_ShowName").ToString();

				SelectTextView = FindViewById<TextView>(Resource.Id.ReportFrm_Text_SelectType);

				// Equal is the default. A saved value that matches none of the four names leaves
				// Equal selected, and the text view keeps its layout text.
				SelectTypeValue = SelectType.Equal;
				try
				{
					string sValue = FentaRix.Global_Variables.FunctionSet.ReadLoginSetValue(this, "SelectType_BarCode", "").ToString();
					if (sValue == SelectType.Equal.ToString())
					{
						SelectTypeValue = SelectType.Equal;
						SelectTextView.Text = "等于";
					}
					else if (sValue == SelectType.NotNot.ToString())
					{
						SelectTypeValue = SelectType.NotNot;
						SelectTextView.Text = "不等于";
					}
					else if (sValue == SelectType.Like.ToString())
					{
						SelectTypeValue = SelectType.Like;
						SelectTextView.Text = "包含";
					}
					else if (sValue == SelectType.NotLike.ToString())
					{
						SelectTypeValue = SelectType.NotLike;
						SelectTextView.Text = "不包含";
					}
					// The click handler is registered inside the same try as the read, so if
					// ReadLoginSetValue throws, tapping the mode text does nothing.
					SelectTextView.Click += new EventHandler(SelectTextView_Click);
				}
				catch { }

				FentaRix.Global_Variables.FunctionSet.ReSetView_TextSize(FindViewById<FrameLayout>(Resource.Id.ReportFrmOne_frameLayout), -100);




				ValueListView = FindViewById<ListView>(Resource.Id.ReportFrm_ListView);
				ValueListView.SetSelector(Resource.Drawable.CSS_ListView_Selector);

				CtrlListLayout = FindViewById<LinearLayout>(Resource.Id.ReportFrmLayout);


				LinearLayout Layout_DateTime = FindViewById<LinearLayout>(Resource.Id.ReportFrm_Layout_DateTime);

				// The date range block in the shared layout is hidden; this screen has no date
				// filter.
				Layout_DateTime.Visibility = ViewStates.Gone;


				// Splits on both '|' and ',' into definition entries of the form
				// "Name/ReturnID[/Type]". For example, "Code/ItemNo,Bar/BarCode/CHAR" gives two
				// entries, displayed as "Code" and "Bar".
				string[] strValue = Col_ShowString.Replace("|", ",").Split(',');

				_SetGoodsColName = strValue;

				SetGoodsColName = new string[strValue.Length];
				Check_SetGoodsColName = new bool[strValue.Length];


				for (int i = 0; i < strValue.Length; i++)
				{	
					string[] tmpValue = strValue[i].ToString().Split('/');

					SetGoodsColName[i] = tmpValue[0].ToString();

					// Only the first column is checked by default, which matches the default
					// selection built below.
					if (i == 0)
					{
						Check_SetGoodsColName[i] = true;
					}
				}
				
				// Default edit rows: only the first definition, used when nothing was saved or
				// nothing saved still matches.
				string[] _SelectedGoodsColName =   new string[1] { strValue[0] };
				try
				{  
				   // Restores the saved selection. Each saved entry is compared, ignoring case,
				   // with the full definitions; a match is checked and kept, and an unknown entry
				   // is dropped. Kept entries follow the saved order, so a saved "B/b,A/a" against
				   // columns "A/a,B/b" builds B's row before A's.
				   if (hasUserSel != "")
				   {  
					// Clears the default check so that only restored entries appear checked.
					Check_SetGoodsColName[0] = false;
					
					string[] tmpStrValue = hasUserSel.Split(',');

					List<string> tmpList =   new List<string>();
					for (int k = 0; k < tmpStrValue.Length; k++)
					{
						for (int i = 0; i < strValue.Length; i++)
						{
							if (tmpStrValue[k].ToUpper() == strValue[i].ToString().ToUpper())
							{
								Check_SetGoodsColName[i] = true;
								tmpList.Add(tmpStrValue[k]);
								break;
							}
						}
					}
					string tmpSelect = "";
					for (int i = 0; i < tmpList.Count; i++)
					{
						if (tmpSelect == "")
						{
							tmpSelect = tmpList[i];
						}
						else
						{
							tmpSelect += "," + tmpList[i];
						}
					}
					// When nothing matched, the edit rows still fall back to the first definition
					// from the default set, while every check box stays cleared.
					if (tmpSelect != "")
					{
					  _SelectedGoodsColName = tmpSelect.Split(',');
					}
					else
					{
					 Check_SetGoodsColName[0] = false;   
					}
				   }
				}
				catch { }
				// Builds the edit rows and detects the barcode field for the chosen columns.
				Set_BaseCtrl(_SelectedGoodsColName);
				
				GroupButton = FindViewById<ImageButton>(Resource.Id.Select_ImageBtn);
				TextView SelectGoods_TextView = FindViewById<TextView>(Resource.Id.ReportFrm_M_Text1);
				

				
				// The same item handler serves the list and, in grid mode, the grid, because both
				// index GoodsListTable by position.
				ValueListView.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(ValueListView_ItemClick);

				try
				{
					// In grid mode the grid fills the main layout, takes its columns from
					// Col_SetString, and saves column changes through
					// MyDataGroidView_ChangedColumnList; the plain list is then hidden.
					if (FentaRix.Global_Variables.Is_DataGridView)
					{
						MyDataGroidView = new DataGridView_MultiLine(this);
						ReportFrmMain.AddView(MyDataGroidView);
						MyDataGroidView.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
						MyDataGroidView.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
						MyDataGroidView.IsShow_SumRow = false;
						MyDataGroidView.IsShow_RowSN = true;
						MyDataGroidView.DataRow_Height = 40;
						MyDataGroidView.ChangeColumn_ReductionButton = false;
						MyDataGroidView.SetDataGroidColumn(Col_SetString);
						MyDataGroidView.ChangedColumnList_Event += new EventHandler(MyDataGroidView_ChangedColumnList);
						if (MyDataGroidView.DataGrid_ListView != null)
						{
							MyDataGroidView.DataListView_ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(ValueListView_ItemClick);
						}
						ValueListView.Visibility = ViewStates.Gone;
					}
				}
				catch { }

        }
		
		/// <summary>
		/// Closes the screen without returning a result.
		/// </summary>
		private void BtnLeft_Click(object sender, EventArgs e)
		{
			Finish();
		}
		
		/// <summary>
		/// Cycles the comparison mode as 等于 (Equal) → 包含 (Like) → 不包含 (NotLike) → 不等于 (NotNot) →
		/// 等于, saving each new mode. It switches on the displayed text, so the labels set in
		/// OnCreate must match these strings exactly; any other text leaves the mode unchanged.
		/// </summary>
		private void SelectTextView_Click(object sender, EventArgs e)
		{
			string sValue = SelectTextView.Text;
			if (sValue == "等于")
			{
				SelectTypeValue = SelectType.Like;
				SelectTextView.Text = "包含";
				FentaRix.Global_Variables.FunctionSet.SaveLoginSetValue(this, "SelectType_BarCode", SelectType.Like.ToString(), true, "");
			}
			else if (sValue == "包含")
			{
				SelectTypeValue = SelectType.NotLike;
				SelectTextView.Text = "不包含";
				FentaRix.Global_Variables.FunctionSet.SaveLoginSetValue(this, "SelectType_BarCode", SelectType.NotLike.ToString(), true, "");
			}
			else if (sValue == "不包含")
			{
				SelectTypeValue = SelectType.NotNot;
				SelectTextView.Text = "不等于";
				FentaRix.Global_Variables.FunctionSet.SaveLoginSetValue(this, "SelectType_BarCode", SelectType.NotNot.ToString(), true, "");
			}
			else if (sValue == "不等于")
			{
				SelectTypeValue = SelectType.Equal;
				SelectTextView.Text = "等于";
				FentaRix.Global_Variables.FunctionSet.SaveLoginSetValue(this, "SelectType_BarCode", SelectType.Equal.ToString(), true, "");
			}
		}
		
		/// <summary>
		/// Persists the grid's column layout. It copies Def_Set_String into Col_SetString and into
		/// row 0 of the in-memory BaseSet table, then copies that row into a new detached row. That
		/// detached row, not the in-memory one, is encrypted and written to XML_BaseSet through
		/// Sqlite_UpdateDataRow. Any failure, such as BaseSet having no rows, is swallowed.
		/// </summary>
		private void MyDataGroidView_ChangedColumnList(object sender, EventArgs e)
		{
			try
			{
				Col_SetString = MyDataGroidView.Def_Set_String;
				string SetString = MyDataGroidView.Def_Set_String;
				// Col_SetString has already been overwritten with the empty value at this point,
				// but nothing is saved.
				if (SetString == "")
				{
					return;
				}
				DataTable SetTable = FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["BaseSet"];
				SetTable.Rows[0].BeginEdit();
				SetTable.Rows[0]["Select_BarCode_Columns"] = SetString;
				SetTable.Rows[0].EndEdit();
				DataRow NewRow = SetTable.Rows[0].Table.NewRow();
				for (int i = 0; i < SetTable.Rows[0].Table.Columns.Count; i++)
				{
					NewRow[i] = SetTable.Rows[0][i];
				}
				FDataEncrypt.Encrypt(NewRow, FDataEncrypt.IsNewSqlite_PWType, "");
				FentaRix.Global_Variables.FunctionSet.Sqlite_UpdateDataRow(this, FentaRix.Global_Variables.DataBaseConnection.SqliteConnXML, NewRow, "XML_BaseSet", "");
			}
			catch { }
		}
		
		/// <summary>
		/// Toggles the main result area: hides it and shows the Group1 image when it is visible,
		/// and shows it with the Group2 image otherwise.
		/// </summary>
		private void GroupButton_Click(object sender, EventArgs e)
        {



            if (GroupState)
            {


                GroupButton.SetImageResource(Resource.Drawable.Group1);

                ReportFrmMain.Visibility = ViewStates.Gone;

            }
            else
            {
                GroupButton.SetImageResource(Resource.Drawable.Group2);
                ReportFrmMain.Visibility = ViewStates.Visible;
            }

            GroupState = !GroupState;
        }
		
		/// <summary>
		/// Appends one inflated row per entry to CtrlListLayout, so callers must clear the layout
		/// before rebuilding. Each entry is split on '/': part 0 is the label, part 1 is the return
		/// ID (the column name kept in the edit's Tag and in ReturnID), and an optional part 2 is
		/// the data type, which defaults to "CHAR". An entry without a '/' throws when part 1 is
		/// read.
		/// </summary>
		private void Set_BaseCtrl(string[] strColumnList)
        {
			CtrlListLayout.SetBackgroundResource(Resource.Drawable.New_Layout_Margin);

			Find_CtrlList.Clear();
			IsDataGet = false;
			BarCode_Ctrl = null;
			
            for (int i = 0; i < strColumnList.Length; i++)
            {
				string[] tmpValue = (strColumnList[i] as string).Split('/');

				if (tmpValue[0] != null)
				{
					string Col_Text = tmpValue[0] as string;
					string Col_ReturnID = tmpValue[1] as string;
					string Col_Width = "CHAR";


					if (tmpValue.Length > 2)
					{
						Col_Width = tmpValue[2] as string;
					}

					CtrlMessage CtrlMessage1 = new CtrlMessage();
					Find_CtrlList.Add(CtrlMessage1);

					CtrlMessage1.CtrlType = "BaseControl";
					CtrlMessage1.DataType = Col_Width;
					CtrlMessage1.ColumnType = "ShowColumn";
					CtrlMessage1.ReturnID = Col_ReturnID;


					// Case-insensitive match against the barcode column. If several entries match,
					// the last one becomes BarCode_Ctrl.
					if (Col_ReturnID.ToUpper() == Col_SetValue.ToUpper())
					{
						IsDataGet = true;
						BarCode_Ctrl = CtrlMessage1;
					}

                    View tmpView = LayoutInflater.Inflate(Resource.Layout.New_Ctrl_Layout, null);

                    TableRow tableRow1 = (tmpView.FindViewById(Resource.Id.Ctrl_Layout_tableRow1) as TableRow);
                    TextView N_Lab = (tmpView.FindViewById(Resource.Id.Ctrl_Layout_Text) as TextView);
                    EditText N_Edit = (tmpView.FindViewById(Resource.Id.Ctrl_Layout_Edit) as EditText);

                    Button N_btn_del = (tmpView.FindViewById(Resource.Id.Ctrl_Layout_Del) as Button);

                    Button N_btn_query = (tmpView.FindViewById(Resource.Id.Ctrl_Layout_BtnEnter) as Button);
                    Button N_Btn_Select = (tmpView.FindViewById(Resource.Id.Ctrl_Layout_Btn_Select) as Button);

                    // Every edit row gets its own listener, so Enter in any field starts a search
                    // through BarCode_KeyUpEvent.
                    EditTextKeyListener myEditTextKeyListener = new EditTextKeyListener();

                    //注册KeyListner的事件
                    myEditTextKeyListener.KeyUpEvent += BarCode_KeyUpEvent;

                    N_Edit.SetOnKeyListener(myEditTextKeyListener);


                    CtrlMessage1.CtrlName = N_Edit;
                    N_Lab.Text = Col_Text + ":";
                    N_btn_query.Visibility = ViewStates.Gone;
                    N_Btn_Select.Visibility = ViewStates.Gone;
					N_btn_del.Visibility = ViewStates.Gone;
					(N_btn_del.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(0, 0, 13, 0);

                    N_Edit.SetHintTextColor(this.HintTextColor);
                    N_Edit.TextSize = this.Ctrl_TextSize;

                    // The left padding is SetLabel_Width + 5, which is 155 pixels with the
                    // defaults: the label width set below plus a gap.
                    N_Edit.SetPadding(SetLabel_Width + 5, 0, 52, 0);
                    N_Edit.SetSingleLine(true);
                    N_Edit.SetMinHeight(Ctrl_Height);
					

                    N_Lab.LayoutParameters.Width = SetLabel_Width;
                    N_Lab.TextSize = this.Ctrl_TextSize;
					
					
                    N_btn_query.TextSize = this.Ctrl_TextSize;

                    N_Btn_Select.TextSize = this.Ctrl_TextSize;

                    CtrlListLayout.AddView(tmpView);


					// The tag stores the column name; the worker appends it to the where clause
					// for fields that are not the barcode field.
					N_Edit.Tag = Col_ReturnID;
					
					// Margins make the rows read as one block. A single row gets top and bottom 3.
					// With three rows the margins are (6,3,6,0), (6,0,6,0) and (6,0,6,3), so only
					// the outer edges get space.
					if (strColumnList.Length == 1)
					{
						(tmpView.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(6, 3, 6, 3);
					}
					else
					{
						if (i == 0)
						{
							(tmpView.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(6, 3, 6, 0);
						}
						else if (i == strColumnList.Length - 1)
						{
							(tmpView.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(6, 0, 6, 3);
						}
						else
						{
							(tmpView.LayoutParameters as ViewGroup.MarginLayoutParams).SetMargins(6, 0, 6, 0);
						}
					}
					


                    // The select button is widened by 20 before its width is read into
                    // Select_Width, so the edit width below accounts for the wider button.
                    N_Btn_Select.LayoutParameters.Width = N_Btn_Select.LayoutParameters.Width + 20;



                    // Sum of the main layout's left and right margins; every edit's width is the
                    // screen width minus this value.
                    int Layout_Width = (ReportFrmMain.LayoutParameters as ViewGroup.MarginLayoutParams).LeftMargin + (ReportFrmMain.LayoutParameters as ViewGroup.MarginLayoutParams).RightMargin;

                    int Query_Width = (N_btn_query.LayoutParameters as ViewGroup.MarginLayoutParams).LeftMargin + (N_btn_query.LayoutParameters as ViewGroup.MarginLayoutParams).RightMargin + N_btn_query.LayoutParameters.Width;

                    int Select_Width = (N_Btn_Select.LayoutParameters as ViewGroup.MarginLayoutParams).LeftMargin + (N_Btn_Select.LayoutParameters as ViewGroup.MarginLayoutParams).RightMargin + N_Btn_Select.LayoutParameters.Width;

                    // For example, a 720-pixel screen with margins of 10 and 10 gives an edit
                    // width of 700.
                    N_Edit.LayoutParameters.Width = FentaRix.Global_Variables.CommonVariable.Android_ScreenWidth - Layout_Width;


                    // Tapping a label hides the keyboard and opens the column chooser, which
                    // rebuilds all rows.
                    N_Lab.Click += delegate
                    {
                        InputMethodManager imm = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                        imm.HideSoftInputFromWindow(N_Lab.WindowToken, 0);
                        imm.Dispose();

                        FindCtrlLable_Click(null, null);

                    };

					// Only the last row shows the select button, wired to ButtonEnter_Click, and
					// its edit is narrowed to fit beside it. For example, 720 − 20 for margins −
					// 120 for the button's total width − 15 leaves 565.
					if (i == strColumnList.Length - 1)
					{
                        N_Btn_Select.Click += ButtonEnter_Click;
                        N_Btn_Select.Visibility = ViewStates.Visible;

                        N_Edit.LayoutParameters.Width = FentaRix.Global_Variables.CommonVariable.Android_ScreenWidth - Layout_Width - Select_Width - 15;
                    }

                    // Clears both the visible text and the entry's ShowText so the two stay in
                    // step.
                    N_btn_del.Click += delegate
                    {
                        try
                        {
                            N_Edit.Text = "";
                            CtrlMessage1.ShowText = "";
                        }
                        catch { }

                    };


                    // While an edit has focus, its row uses the focused background and shows its
                    // delete button; on losing focus, both revert.
                    N_Edit.FocusChange += delegate
                    {


                        try
                        {
                            if (N_Edit.IsFocused)
                            {
                                tableRow1.SetBackgroundResource(Resource.Drawable.bg_edittext_focused);
								N_btn_del.Visibility = ViewStates.Visible;
                            }
                            else
                            {
                                tableRow1.SetBackgroundResource(Resource.Drawable.bg_edittext_normal);
								N_btn_del.Visibility = ViewStates.Gone;
                            }
                        }
                        catch
                        {

                        }

                    };
                    N_Edit.Click += delegate
                    {
                    };
                }
            }

        }
		
		/// <summary>
		/// Opens a multi-select dialog over the display names with the current checks. On confirm,
		/// the full definitions of the checked items are joined with commas in column order, saved
		/// as "Select_BarCode_GoodsColName", and passed to Set_BaseCtrl. Check_SetGoodsColName then
		/// refers to the dialog's own array.
		/// </summary>
		public void FindCtrlLable_Click(object sender, EventArgs e)
        {
            try
            {

                // 选择文件类型
                User_Dialog ShowList = new User_Dialog(this, Resource.Style.MyDialog);

                ShowList.SetTitle("请选择要查询的列");

                ShowList.SetListView_Multiselect(SetGoodsColName, Check_SetGoodsColName, delegate
                {
                    int i = 0;
                    string TempStr = "";
                    bool IsFirst = true;

                    for (int j = 0; j < ShowList.ListItemChecked.Length; j++)
                    {
                        if (ShowList.ListItemChecked[j] == true)
                        {
                            i++;
                            if (IsFirst)
                            {
                                TempStr = _SetGoodsColName[j];
                                IsFirst = false;
                            }
                            else
                            {
                                TempStr = TempStr + "," + _SetGoodsColName[j];
                            }
                        }
                    }
                    // Existing rows are removed first because Set_BaseCtrl only appends.
                    CtrlListLayout.RemoveAllViews();

                    // If nothing is checked, the first column is forced back on, both in the saved
                    // string and in its check box.
                    if (i <= 0)
                    {
                        ShowList.ListItemChecked[0] = true;
                        TempStr = _SetGoodsColName[0];
                    }

                    FentaRix.Global_Variables.FunctionSet.SaveLoginSetValue(this, "Select_BarCode_GoodsColName", TempStr, true, "");

                    string[] strValue = TempStr.Split(',');
                    Check_SetGoodsColName = ShowList.ListItemChecked;

                    Set_BaseCtrl(strValue);



                });

                ShowList.Show();
            }
            catch
            {
                return;
            }

        }



        #endregion

        #region 发送条件查询 及返回查询的结果


        //点击搜索按钮 清空原有数据 重新连接发送查询语句
        private void ButtonEnter_Click(object e, EventArgs s)
        {
			// Starts a search. It hides the keyboard using the first edit's window token, shows a
			// wait dialog that cannot be dismissed by back, and launches the worker thread. The
			// dialog's cancel button only clears IsShowWaitDialog; the worker notices this at its
			// next checkpoint.
			try
			{
				InputMethodManager imm = (InputMethodManager)this.GetSystemService(Context.InputMethodService);
                imm.HideSoftInputFromWindow(Find_CtrlList[0].CtrlName.WindowToken, 0);
                imm.Dispose();
				
				
                // Reset on every run so that a cancel from an earlier search does not stop this
                // one.
                IsShowWaitDialog = true;
                MyDialog_Wait = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
                MyDialog_Wait.SetTitle("提示");
                MyDialog_Wait.SetMessage("数据处理中……");
                MyDialog_Wait.SetButton("取消", delegate
                {

                     try
                     {
                        IsShowWaitDialog = false;
                     }
                     catch { }

                });
                MyDialog_Wait.SetCancelable(false);
                MyDialog_Wait.Show();
				
				// A new thread is created when none exists or when the last one has been started.
				// A thread that is still running is not waited for, so the new one starts
				// alongside it.
				if (myThread_Get != null)
				{
					if (myThread_Get.ThreadState != ThreadState.Unstarted)
					{
						myThread_Get = new Thread(new ThreadStart(this.myThreadStart_Get));
						myThread_Get.Start();
					}
				}
				else
				{
					myThread_Get = new Thread(new ThreadStart(this.myThreadStart_Get));
					myThread_Get.Start();
				}
                
            }
			catch (Exception err)
			{
			   // Failures while starting the search are reported through MessgeError.
			   FentaRix.Global_Variables.FunctionSet.MessgeError(this, err, "", "", "客户档案选择-OnCreate", true);
			}
        }

        /// <summary>
        /// Runs on a worker thread. It builds a where clause along one of three paths (barcode
        /// field filled, barcode field present but empty, no barcode field), runs "select * " +
        /// TableStr + " where 1=1 " + WhereStr, and retries against a second source when no rows
        /// come back. TableStr must therefore supply the FROM part of the query. Results and errors
        /// reach the views only through RunOnUiThread.
        /// </summary>
        private void myThreadStart_Get()
        {

            try
            {
                // A fresh table on every run, so rows from an earlier search never remain when
                // this one fails.
                GoodsListTable = new DataTable();
                string TableStr = FentaRix.Global_Variables.CommonVariable.Select_GoodsStr;
                string TableStr1 = FentaRix.Global_Variables.CommonVariable.Select_BarCodeStr;
                string BarCode_String = "";
				
				string WhereStr = "";
				// The barcode field exists among the current edit rows.
				if (IsDataGet)
				{
					if (BarCode_Ctrl.CtrlName.Text.Trim() != "")
					{

						// A single quote is rejected before any work is done. The throw ends up in
						// the catch below, which dismisses the wait dialog and shows the message.
						if (BarCode_Ctrl.CtrlName.Text.Contains("'"))
						{
							throw new Exception("录入的条码值含有\'单引号 请输入其它条码值");
						}
						BarCode_String = BarCode_Ctrl.CtrlName.Text.Trim();

						// The barcode rule may replace the scanned value with its parsed
						// BarCodeValue. A null result or an empty value keeps the raw text.
						FentaRix.Struct_Class.BarCodeMessage BarCodeMessageF = FentaRix.Global_Variables.FunctionSet.Bill_BarCodeRule(this, BarCode_String);
						if (BarCodeMessageF != null)
						{
							if (BarCodeMessageF.BarCodeValue != "")
							{
								BarCode_String = BarCodeMessageF.BarCodeValue;
							}
						}
						// All three arguments are passed by ref, so this call can change TableStr,
						// Col_SetValue and BarCode_String before the condition is built.
						XH_Bill.User_ChangeClass.Show_Goods_Frm_SelectSql(ref TableStr, ref Col_SetValue, ref BarCode_String, true);

						// Writes the normalised barcode back and selects it, so the next scan or
						// typed value replaces it. This is posted to the UI thread because the
						// worker cannot touch views.
						RunOnUiThread(() =>
						{
							BarCode_Ctrl.CtrlName.Text = BarCode_String;
                            (BarCode_Ctrl.CtrlName as EditText).SetSelectAllOnFocus(true);
                            (BarCode_Ctrl.CtrlName as EditText).SelectAll() ;

                        });

						// Quotes are doubled here even though the typed text was checked, because
						// the barcode rule or SelectSql may have changed the string.
						string BarCodeValueText = BarCode_String.Replace("'", "''");

						// Union path. With Sj = _SelectValue[j,1], Cj = _SelectValue[j,0], mode
						// Equal and value v, two entries give "S0 and C0 ='v' union S1 and C1
						// ='v'". Each Sj must already end in a condition so that " and " can
						// follow it.
						if (_SelectValue != null && _SelectValue.GetLength(0) > 1 && _SelectValue.GetLength(1) > 0)
						{
							TableStr = "";
							for (int j = 0; j < _SelectValue.GetLength(1); j++)
							{
								string TempTableStr = "";
								
								switch (SelectTypeValue)
								{
									case SelectType.Like:
										TempTableStr = " like '%" + BarCodeValueText + "%'";
										break;
									case SelectType.Equal:
										TempTableStr = " ='" + BarCodeValueText + "'";
										break;
									case SelectType.NotLike:
										TempTableStr = " not like '%" + BarCodeValueText + "%'";
										break;
									case SelectType.NotNot:
										TempTableStr = " !='" + BarCodeValueText + "'";
										break;
								}
								
								if (j > 0)
								{
									TableStr += " union ";
								}
								TableStr = TableStr + _SelectValue[j, 1] + " and " + _SelectValue[j, 0] + TempTableStr;
							}
						}
						else
						{
							// Single-source path. The two sources are swapped so that the barcode
							// source is queried first and the goods source is the fallback. The
							// condition is " and " + Col_SetValue + operator; for example, Like
							// with 6901 gives " and BarCodeCol like '%6901%'". Both branches of
							// the WhereStr test append the same way.
							string SetStr = "";
							switch (SelectTypeValue)
							{
								case SelectType.Like:
									SetStr = " like '%" + BarCodeValueText + "%'";
									break;
								case SelectType.Equal:
									SetStr = " ='" + BarCodeValueText + "'";
									break;
								case SelectType.NotLike:
									SetStr = " not like '%" + BarCodeValueText + "%'";
									break;
								case SelectType.NotNot:
									SetStr = " !='" + BarCodeValueText + "'";
									break;
							}
							
							TableStr = FentaRix.Global_Variables.CommonVariable.Select_BarCodeStr;
							TableStr1 = FentaRix.Global_Variables.CommonVariable.Select_GoodsStr;
							if (WhereStr == "")
							{
								WhereStr = WhereStr + " and " + Col_SetValue + SetStr;
							}
							else
							{
								WhereStr = WhereStr + " and " + Col_SetValue + SetStr;
							}

						}
					}
					else
					{
						// The barcode field is empty, so every non-empty field adds " and
						// <Tag><operator>". For example, Tag ItemNo, text A1 and Like give " and
						// ItemNo like '%A1%'". Quotes are rejected rather than escaped on this
						// path.
						for (int i = 0; i < Find_CtrlList.Count; i++)
						{
							CtrlMessage CtrlMessage1 = Find_CtrlList[i];
							if (CtrlMessage1.CtrlName.Text.Trim() != "")
							{

								if (CtrlMessage1.CtrlName.Text.Contains("'"))
								{
									throw new Exception("录入的条码值含有\'单引号 请输入其它条码值");
								}
								string SetStr = "";
								switch (SelectTypeValue)
								{
									case SelectType.Like:
										SetStr = " like '%" + CtrlMessage1.CtrlName.Text.Trim() + "%'";
										break;
									case SelectType.Equal:
										SetStr = " ='" + CtrlMessage1.CtrlName.Text.Trim() + "'";
										break;
									case SelectType.NotLike:
										SetStr = " not like '%" + CtrlMessage1.CtrlName.Text.Trim() + "%'";
										break;
									case SelectType.NotNot:
										SetStr = " !='" + CtrlMessage1.CtrlName.Text.Trim() + "'";
										break;
								}
								
								
								
								if (WhereStr == "")
								{
									WhereStr = WhereStr + " and " + CtrlMessage1.CtrlName.Tag.ToString() + SetStr;
								}
								else
								{
									WhereStr = WhereStr + " and " + CtrlMessage1.CtrlName.Tag.ToString() + SetStr;
								}

							}
						}
					}
				}
				else
				{
					// No barcode field among the rows. Values are escaped instead of rejected, so
					// O'Neil becomes O''Neil inside the condition.
					for (int i = 0; i < Find_CtrlList.Count; i++)
					{
						CtrlMessage CtrlMessage1 = Find_CtrlList[i];
						if (CtrlMessage1.CtrlName.Text.Trim() != "")
						{
							string ValueText = CtrlMessage1.CtrlName.Text.Trim().Replace("'", "''");
							
							string SetStr = "";
							switch (SelectTypeValue)
							{
								case SelectType.Like:
									SetStr = " like '%" + ValueText + "%'";
									break;
								case SelectType.Equal:
									SetStr = " ='" + ValueText + "'";
									break;
								case SelectType.NotLike:
									SetStr = " not like '%" + ValueText + "%'";
									break;
								case SelectType.NotNot:
									SetStr = " !='" + ValueText + "'";
									break;
							}
							if (WhereStr == "")
							{
								WhereStr = WhereStr + " and " + CtrlMessage1.CtrlName.Tag.ToString() + SetStr;
							}
							else
							{
								WhereStr = WhereStr + " and " + CtrlMessage1.CtrlName.Tag.ToString() + SetStr;
							}
						}
					}
				}


                // First cancel checkpoint, before any database call.
                if (!IsShowWaitDialog)
                {
                    throw new Exception("自动结束线程");
                }

				// SelectSql runs again on the final TableStr; on the barcode path this is its
				// second pass.
				XH_Bill.User_ChangeClass.Show_Goods_Frm_SelectSql(ref TableStr, ref Col_SetValue, ref BarCode_String, true);

				// On PDA devices the query adds "order by ItemNo", so every source must expose an
				// ItemNo column.
				if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
				{
				//优化查询速度 局域网
					GoodsListTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, "select * " + TableStr + " where 1=1 " + WhereStr + " order by ItemNo", null, true, false);
				}
				else
				{
					GoodsListTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(this, "select * " + TableStr + " where 1=1 " + WhereStr, null, true, false);
				}

                // A null fill result is treated as zero rows so that the count checks below are
                // valid.
                if (GoodsListTable == null)
                {
                    GoodsListTable =   new DataTable();
                }
                // Fallback: when the first source returns nothing and a second source is set, the
                // same where clause is run against TableStr1, this time with a null context and
                // the third flag false. On the union path TableStr1 is still Select_BarCodeStr.
                if (GoodsListTable.Rows.Count == 0 && TableStr1 != "")
                {
				
				if (FentaRix.Global_Variables.CommonVariable.System_IsPDA)
					{
					//优化查询速度 局域网
						GoodsListTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(null, "select * " + TableStr1 + " where 1=1 " + WhereStr + " order by ItemNo", null, false, false);

					}
					else
					{
						GoodsListTable = FentaRix.Global_Variables.FunctionSet.ExecuteFill(null, "select * " + TableStr1 + " where 1=1 " + WhereStr, null, false, false);

					}
                    
                }
                if (GoodsListTable == null)
                {
                    GoodsListTable = new DataTable();
                }
                // With no rows, the grid or list is cleared and a toast is shown, then the
                // sentinel is thrown so the catch only dismisses the wait dialog.
                if (GoodsListTable.Rows.Count == 0)
                {
                    RunOnUiThread(() =>
                    {
						if (FentaRix.Global_Variables.Is_DataGridView)
						{
							try
							{
								MyDataGroidView.Set_SourceDataTable(new System.Data.DataTable(), false, "", 0, 0, 0, "", "");
							}
							catch { }
						}
						else
						{
							ValueListView.Adapter = null;
						}
						
						
                        Android.Widget.Toast.MakeText(this, "根据当前条件信息 没有取到对应数据 请重新设置", ToastLength.Short).Show();


                    });

                    throw new Exception("自动结束线程");
                }

                // Second cancel checkpoint, after the database work and before anything is
                // displayed.
                if (!IsShowWaitDialog)
                {
                    throw new Exception("自动结束线程");
                }
				
                // Grid mode binds GoodsListTable directly; list mode first wraps each row into
                // itemList on this thread, then binds it on the UI thread.
                if (FentaRix.Global_Variables.Is_DataGridView)
                {
                    try
                    {
						RunOnUiThread(() =>
                        {
                            UpDataList2();
                           
                        });
                    }
                    catch { }

                }
                else
                {

                    // itemList is replaced as a whole, never edited in place. Each GridViewType
                    // references the same DataRow, so later cell updates show through it.
                    itemList = new List<GridViewType>();
                    for (int i = 0; i < GoodsListTable.Rows.Count; i++)
                    {
                        GridViewType TempItem = new GridViewType();

                        TempItem.SourceRow = GoodsListTable.Rows[i];
                        itemList.Add(TempItem);

                    }
                    if (!IsShowWaitDialog)
                    {
                        throw new Exception("自动结束线程");
                    }
                    RunOnUiThread(() =>
                    {

                        UpDataList();
                    });
                }
            }
            catch (Exception err)
            {
                // Every exit lands here, including the sentinel: the wait dialog is always
                // dismissed, and only real errors are reported under "条码查询".
                RunOnUiThread(() =>
                {
                    try
                    {
                        if (MyDialog_Wait != null)
                        {
                            MyDialog_Wait.Dismiss();
                        }
                    }
                    catch { }
                    if (err.Message != "自动结束线程")
                    {
                        FentaRix.Global_Variables.FunctionSet.MessgeError(this, err, "", "根据条件查询", "条码查询", true);
                    }

                });

            }
        }
		
		/// <summary>
		/// Grid-mode display: dismisses the wait dialog and binds GoodsListTable to the grid
		/// without sums or formatting options.
		/// </summary>
		private void UpDataList2()
        {

            try
            {
                if (MyDialog_Wait != null)
                {
                    MyDialog_Wait.Dismiss();
                }
            }
            catch { }
			
            MyDataGroidView.Set_SourceDataTable(GoodsListTable, false, "", 0, 0, 0, "", "");
            if (GoodsListTable.Rows.Count == 0)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "没有取到数据", "", "", true);
            }
        }
		
		/// <summary>
		/// List-mode display: dismisses the wait dialog, converts Col_ShowString into a column spec
		/// with SetDataColumnList, and builds a GridViewAdapter over itemList. Its label size is
		/// raised by the global System_TextSize.
		/// </summary>
		private void UpDataList()
        {
            try
            {
                if (MyDialog_Wait != null)
                {
                    MyDialog_Wait.Dismiss();
                }
            }
            catch { }

            // 筛选列

            List<string> ColumnsList = new List<string>();

            //增加显示的列
            string Send_Col_ReturnData = SetDataColumnList(Col_ShowString);

            ColumnsList = FentaRix.Global_Variables.FunctionSet.Get_ShowColumnList(this, Send_Col_ReturnData, false);

            GridViewAdapter MyGridViewAdapter = new GridViewAdapter(this, "", "", itemList, ColumnsList, FentaRix.Global_Variables.Struct_SelectData.IsShowCheckBox, false, false);
            MyGridViewAdapter.Lab_TextSize = MyGridViewAdapter.Lab_TextSize + FentaRix.Global_Variables.CommonVariable.System_TextSize;
            ValueListView.Adapter = MyGridViewAdapter;


            if (GoodsListTable.Rows.Count == 0)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "没有取到数据", "", "", true);
            }
        }
		
		/// <summary>
		/// Opens the barcode entry dialog for the tapped row. s.Position indexes GoodsListTable
		/// directly. Values copied into NewDialogParam are shown as read-only rows and later passed
		/// to the duplicate check and the barcode write. Any failure while building the dialog is
		/// reported under "条码查询".
		/// </summary>
		private void ValueListView_ItemClick(object e, AdapterView.ItemClickEventArgs s)
        {
            try
            {


                NewDialogParam NewDialog = new NewDialogParam();

              
				NewDialog.Col_ModuleValue = Col_DataGetString;
				NewDialog.Col_TableName = Col_SetValue;
				NewDialog.Col_ShowName = Col_ShowName;
				NewDialog.Col_FatherShowCol = Col_FatherShowCol;

                // Each configured column name must exist in the result; a missing one throws here,
                // and the outer catch reports it.
                NewDialog.InSort = GoodsListTable.Rows[s.Position][Col_DataTypeString].ToString().Trim();
                NewDialog.ItemNo = GoodsListTable.Rows[s.Position][Col_DataGetString].ToString().Trim();
                NewDialog.FatherName = GoodsListTable.Rows[s.Position][Col_DataWidthString].ToString().Trim();
                NewDialog.MySemble = GoodsListTable.Rows[s.Position][Col_SetValue].ToString().Trim();
                NewDialog.DepartNO = GoodsListTable.Rows[s.Position][Col_FatherShowCol].ToString().Trim();
                // When the result carries WFProjectID, WFProName, WFProRank or WFProModule, those
                // row values replace the four configured names in NewDialogParam for this row
                // only.
                if (GoodsListTable.Columns.Contains("WFProjectID"))
                {
                    NewDialog.Col_ModuleValue = GoodsListTable.Rows[s.Position]["WFProjectID"].ToString().Trim();
                }
                if (GoodsListTable.Columns.Contains("WFProName"))
                {
                    NewDialog.Col_TableName = GoodsListTable.Rows[s.Position]["WFProName"].ToString().Trim();
                }
                if (GoodsListTable.Columns.Contains("WFProRank"))
                {
                    NewDialog.Col_ShowName = GoodsListTable.Rows[s.Position]["WFProRank"].ToString().Trim();
                }
                if (GoodsListTable.Columns.Contains("WFProModule"))
                {
                    NewDialog.Col_FatherShowCol = GoodsListTable.Rows[s.Position]["WFProModule"].ToString().Trim();
                }



                // Builds a vertical panel of four rows. Each row is a LinearLayout holding a label
                // 100 scaled units wide and a value. Children are added to their parent before
                // their LayoutParameters are set, because a view has no layout parameters until it
                // is added.
                LinearLayout PanelMessage = new LinearLayout(this);
                PanelMessage.Orientation = Orientation.Vertical;

				
				Android.Views.View MyPanel = new LinearLayout(this);
                MyPanel.SetBackgroundResource(Resource.Drawable.Layout_ALL);


                TextView LableMessgae = new TextView(this);
                (MyPanel as LinearLayout).AddView(LableMessgae);
                LableMessgae.Text = "表  名 :";
                LableMessgae.TextSize = Ctrl_TextSize;
                LableMessgae.SetWidth(FentaRix.Global_Variables.FunctionSet.GetAndroid_Width(100));
                LableMessgae.Gravity = Android.Views.GravityFlags.CenterVertical | Android.Views.GravityFlags.Left;
                LableMessgae.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
                LableMessgae.Background = null;
                LableMessgae.SetTextColor(FentaRix.Global_Variables.CommonVariable.LabTextColor);

                TextView InputEdit = new TextView(this);
				
                (MyPanel as LinearLayout).AddView(InputEdit);
                // The first row shows FatherName, the value read through Col_DataWidthString.
                InputEdit.Text = NewDialog.FatherName;
                InputEdit.TextSize = Ctrl_TextSize;
                InputEdit.Gravity = Android.Views.GravityFlags.CenterVertical | Android.Views.GravityFlags.Left;
                InputEdit.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
                InputEdit.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                InputEdit.Background = null;
                InputEdit.SetTextColor(FentaRix.Global_Variables.CommonVariable.EditTextColor);

                PanelMessage.AddView(MyPanel);
                // Each row's height is the scaled value of Ctrl_Hight, 70 by default, distinct
                // from the Ctrl_Height used for edit rows.
                MyPanel.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(this.Ctrl_Hight);


                MyPanel = new LinearLayout(this);
                MyPanel.SetBackgroundResource(Resource.Drawable.Layout_ALL);


                LableMessgae = new TextView(this);
                (MyPanel as LinearLayout).AddView(LableMessgae);
                LableMessgae.Text = "条码类型:";
                LableMessgae.TextSize = Ctrl_TextSize;
                LableMessgae.SetWidth(FentaRix.Global_Variables.FunctionSet.GetAndroid_Width(100));
                LableMessgae.Gravity = Android.Views.GravityFlags.CenterVertical | Android.Views.GravityFlags.Left;
                LableMessgae.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
                LableMessgae.Background = null;
                LableMessgae.SetTextColor(FentaRix.Global_Variables.CommonVariable.LabTextColor);

                InputEdit = new TextView(this);

                (MyPanel as LinearLayout).AddView(InputEdit);
                // The second row shows InSort, read through Col_DataTypeString.
                InputEdit.Text = NewDialog.InSort;
                InputEdit.TextSize = Ctrl_TextSize;
                InputEdit.Gravity = Android.Views.GravityFlags.CenterVertical | Android.Views.GravityFlags.Left;
                InputEdit.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
                InputEdit.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                InputEdit.Background = null;
                InputEdit.SetTextColor(FentaRix.Global_Variables.CommonVariable.EditTextColor);

                PanelMessage.AddView(MyPanel);
                MyPanel.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(this.Ctrl_Hight);




                MyPanel = new LinearLayout(this);
                MyPanel.SetBackgroundResource(Resource.Drawable.Layout_ALL);

                LableMessgae = new TextView(this);
                (MyPanel as LinearLayout).AddView(LableMessgae);
                LableMessgae.Text = "列  名 :";
                LableMessgae.TextSize = Ctrl_TextSize;
                LableMessgae.SetWidth(FentaRix.Global_Variables.FunctionSet.GetAndroid_Width(100));
                LableMessgae.Gravity = Android.Views.GravityFlags.CenterVertical | Android.Views.GravityFlags.Left;
                LableMessgae.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
                LableMessgae.Background = null;
                LableMessgae.SetTextColor(FentaRix.Global_Variables.CommonVariable.LabTextColor);


                InputEdit = new TextView(this);
                (MyPanel as LinearLayout).AddView(InputEdit);
                // The third row shows MySemble, the row's current value in the barcode column.
                InputEdit.Text = NewDialog.MySemble;
                InputEdit.TextSize = Ctrl_TextSize;
                InputEdit.Gravity = Android.Views.GravityFlags.CenterVertical | Android.Views.GravityFlags.Left;
                InputEdit.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
                InputEdit.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                InputEdit.Background = null;
                InputEdit.SetTextColor(FentaRix.Global_Variables.CommonVariable.EditTextColor);

                PanelMessage.AddView(MyPanel);
                MyPanel.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(this.Ctrl_Hight);

                MyPanel = new LinearLayout(this);
                MyPanel.SetBackgroundResource(Resource.Drawable.Layout_ALL);


                LableMessgae = new TextView(this);
                (MyPanel as LinearLayout).AddView(LableMessgae);
                LableMessgae.Text = "条码录入:";
                LableMessgae.TextSize = Ctrl_TextSize;
                LableMessgae.SetWidth(FentaRix.Global_Variables.FunctionSet.GetAndroid_Width(100));
                LableMessgae.Gravity = Android.Views.GravityFlags.CenterVertical | Android.Views.GravityFlags.Left;
                LableMessgae.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
                LableMessgae.Background = null;
                LableMessgae.SetTextColor(FentaRix.Global_Variables.CommonVariable.LabTextColor);

                // The only editable field. NewDialogParam keeps a reference to it so the confirm
                // handler can read the typed barcode.
                EditText PanelMessageEdit = new EditText(this);
                PanelMessageEdit.TextSize = Ctrl_TextSize;
                (MyPanel as LinearLayout).AddView(PanelMessageEdit);
                PanelMessageEdit.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;

                PanelMessageEdit.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                PanelMessageEdit.SetSingleLine(true);
                PanelMessageEdit.SetBackgroundResource(Resource.Drawable.EditText_CSS);
                PanelMessageEdit.SetTextColor(FentaRix.Global_Variables.CommonVariable.EditTextColor);


                NewDialog.EditMessage = PanelMessageEdit;

                PanelMessage.AddView(MyPanel);
                MyPanel.LayoutParameters.Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(this.Ctrl_Hight);

                // The dialog cannot be dismissed by back. Each button sets IsColse, and the
                // confirm handler sets it back to false to keep the dialog open.
                User_Dialog ShowDialog = new User_Dialog(this, Resource.Style.MyDialog);

                ShowDialog.SetTitle("请输入条码");

                ShowDialog.SetCancelable(false);
                ShowDialog.SetButton1("取消", delegate
                {
                    ShowDialog.IsColse = true;
                });
                // An empty entry does nothing except close the dialog. A non-empty one is first
                // checked for an existing assignment and then written.
                ShowDialog.SetButton2("确定", delegate
                {
                    try
                    {
                        ShowDialog.IsColse = true;


                        string BarCode_String = "";
                        if ((NewDialog.EditMessage as EditText).Text.Trim() != "")
                        {
                            BarCode_String = (NewDialog.EditMessage as EditText).Text.Trim();

                            //检查条码是否已录入
                            if (!XH_Bill.User_ChangeClass.Check_BarCode_Repeat(this, NewDialog.ItemNo, NewDialog.DepartNO, BarCode_String,
                                NewDialog.MySemble, NewDialog.Col_ShowName, NewDialog.Col_ModuleValue, NewDialog.Col_TableName, NewDialog.Col_FatherShowCol))
                            {
                                // The barcode is already assigned: the dialog stays open and the
                                // message is shown.
                                ShowDialog.IsColse = false;

                                FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "条码已录入", "", "", true);
                                return;
                            }

                            // The row's previous barcode comes from the changed-columns setting. A
                            // missing column leaves it empty instead of failing.
                            string OldBarCode = "";
							try
							{
							   OldBarCode = GoodsListTable.Rows[s.Position][Col_ChangedColumnsString].ToString().Trim();
							}
							catch
							{
							}
                            // Set_BarCode_Form also receives Show_Goods_Frm_SetValue and the
                            // cancel method as handlers. Set_BarCode runs here only when
                            // Set_BarCode_Form returns true.
                            if (User_ChangeClass.Set_BarCode_Form(this, GoodsListTable.Rows[s.Position], NewDialog.ItemNo, NewDialog.DepartNO, BarCode_String,
                                NewDialog.MySemble, NewDialog.Col_ShowName, NewDialog.Col_ModuleValue, NewDialog.Col_TableName, NewDialog.Col_FatherShowCol, OldBarCode, s.Position,
                                new CompleteHandlers(Show_Goods_Frm_SetValue), new CancelHandler(Show_Goods_Frm_SetValue_Cancel)))
							{
                            if (XH_Bill.User_ChangeClass.Set_BarCode(this, GoodsListTable.Rows[s.Position], NewDialog.ItemNo, NewDialog.DepartNO, BarCode_String,
                               NewDialog.MySemble, NewDialog.Col_ShowName, NewDialog.Col_ModuleValue, NewDialog.Col_TableName, NewDialog.Col_FatherShowCol, OldBarCode))
                            {
                                FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "录入成功", "", "", true);

                                //更新对应的值

                                GoodsListTable.Rows[s.Position][Col_SetValue] = BarCode_String;

                                List<string> ColumnsList = new List<string>();

                                //增加显示的列
                                ColumnsList = FentaRix.Global_Variables.FunctionSet.Get_ShowColumnList(this, SetDataColumnList(Col_ShowString), false);

                                GridViewAdapter MyGridViewAdapter = new GridViewAdapter(this, "", "", itemList, ColumnsList, FentaRix.Global_Variables.Struct_SelectData.IsShowCheckBox, false, false);

                                ValueListView.Adapter = MyGridViewAdapter;
                                // Scrolls back to the edited row after the adapter swap.
                                ValueListView.SetSelection(s.Position);
                            }
                            else
                            {
                                FentaRix.Global_Variables.FunctionSet.MessgeError(this, null, "录入失败", "", "", true);
                            }
							}
                        }


                    }
                    catch
                    { }
                });


                ShowDialog.SetMessageView(PanelMessage);

                ShowDialog.Show();
            }
            catch (Exception err1)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, err1, "", "", "条码查询", true);
                return;
            }
        }

        #endregion

        #region 回调事件

        /// <summary>
        /// Callback form of the post-assignment refresh. It expects obj[0] to be the int row
        /// position and obj[1] the new value as a string; fewer than two elements, or a blank
        /// value, leave everything unchanged. Elements of other types throw on the cast.
        /// </summary>
        private void Show_Goods_Frm_SetValue(params Object[] obj)
        {
            int position = -1;
            string ItemNO = null;

            if (obj != null)
            {
                object[] tmpobj = obj;

                if (tmpobj.Length > 1)
                {
                    position = (int)(tmpobj[0]);
                    ItemNO = (string)(tmpobj[1]);
                }
            }

            if (position != -1 && !string.IsNullOrWhiteSpace(ItemNO))
            {
                GoodsListTable.Rows[position][Col_SetValue] = ItemNO;

                List<string> ColumnsList = new List<string>();

                //增加显示的列
                String DataColumnList = SetDataColumnList(Col_ShowString);
                ColumnsList = FentaRix.Global_Variables.FunctionSet.Get_ShowColumnList(this, DataColumnList, false);

                GridViewAdapter MyGridViewAdapter = new GridViewAdapter(this, "", "", itemList, ColumnsList, FentaRix.Global_Variables.Struct_SelectData.IsShowCheckBox, false, false);

                ValueListView.Adapter = MyGridViewAdapter;
                ValueListView.SetSelection(position);


            }
        }

        /// <summary>
        /// Cancel callback for Set_BarCode_Form; nothing needs undoing, because the table is
        /// changed only on completion.
        /// </summary>
        private void Show_Goods_Frm_SetValue_Cancel()
        {

        }
        #endregion

		#region 显示列设置
		/// <summary>
		/// Converts a comma list of four-part entries into the column spec passed to
		/// Get_ShowColumnList. Each entry gains "/W/0", where W is 2 for a NUM type and -1
		/// otherwise, and entries are paired with ',' inside a pair and '|' between pairs. Only the
		/// first entry is tested for four parts; if it has a different count, the input is returned
		/// unchanged.
		/// </summary>
		private string SetDataColumnList(string ColumnString)
		{
			string[] ColumnList = ColumnString.Split(',');
			string[] FirstValue = ColumnList[0].Split('/');
			string ReturnString = "";
			if (FirstValue.Length == 4)
			{
				int Count = 0;
				for (int i = 0; i < ColumnList.Length; i++)
				{
					string[] tmpValue = ColumnList[i].Split('/');
					// Count traces the separators. Entry 0 gets none, entry 1 gets ',', entry 2
					// resets Count to 0 and gets '|', entry 3 gets ','. So
					// "A/a/x/NUM,B/b/y/CHAR,C/c/z/CHAR" becomes
					// "A/a/x/NUM/2/0,B/b/y/CHAR/-1/0|C/c/z/CHAR/-1/0".
					switch (Count)
					{
						case 1:
							ReturnString += ",";
							break;
						case 2:
							Count = 0;
							ReturnString += "|";
							break;
						case 0:
							break;
					}
					ReturnString = ReturnString + tmpValue[0] + "/";
					ReturnString = ReturnString + tmpValue[1] + "/";
					ReturnString = ReturnString + tmpValue[2] + "/";
					int Width = -1;
					if (tmpValue[3].ToUpper().Trim() == "NUM")
					{
						Width = 2;
					}
					ReturnString = ReturnString + tmpValue[3] + "/" + Width + "/0";
					Count++;
				}
			}
			if (ReturnString != "")
			{
				return ReturnString;
			}
			return ColumnString;
		}

		/// <summary>
		/// Splits an '&amp;' list of "column/source" pairs. For each pair, the first part is stored
		/// at index 0 and the second at index 1, matching how the worker reads [j,0] as the column
		/// and [j,1] as the source fragment.
		/// </summary>
		private void Set_SelectValue(string ValueString)
		{
			string[] ValueList = ValueString.Split('&');
			int Count = ValueList.Length;
			// String.Split always returns at least one element, so Count is at least 1 and this
			// return is never taken.
			if (Count <= 0)
			{
				return;
			}
			_SelectValue = new string[2, Count];
			for (int i = 0; i < Count; i++)
			{
				string[] tmpValue = ValueList[i].Split('/');
				_SelectValue[i, 0] = tmpValue[0];
				_SelectValue[i, 1] = tmpValue[1];
			}
		}
		#endregion

		#region 扫描回车绑定关系
        /// <summary>
        /// Key listener for every edit row. A key-up of Enter, or a null event, which is treated as
        /// Enter, starts the search and consumes the key; all other keys pass through. Errors are
        /// reported and the key is not consumed.
        /// </summary>
        public bool BarCode_KeyUpEvent(Android.Views.View v, KeyEvent e)
        {
            try
            {
                if (((e == null ? Keycode.Enter : e.KeyCode) == Keycode.Enter))
				{
					ButtonEnter_Click(null, null);
					return true;
				}
				return false;
            }
            catch (Exception err)
            {
                FentaRix.Global_Variables.FunctionSet.MessgeError(this, err, "", "OnKeyUp_Path", "MapPath", true);
                return false;
            }
        }
		
		/// <summary>
		/// The scanner key clears the barcode field when it has focus, so the scanned value
		/// replaces the old one. The key is always consumed, even when another view has focus. When
		/// no barcode field exists, the access throws and the catch ignores it.
		/// </summary>
		public override bool OnKeyDown(Keycode keyCode, KeyEvent e)
		{
			if (keyCode == FentaRix.Global_Variables.CommonVariable.KeyCode_Scanning)
			{
				try
				{
					var MyView = this.Window.DecorView.FindFocus();
					if (MyView != null && MyView.Equals( BarCode_Ctrl.CtrlName))
					{
						((EditText)BarCode_Ctrl.CtrlName).Text = "";
					}
				}
				catch
				{
				}
			   return true;
			}
			else
			return base.OnKeyDown(keyCode, e);
		}
        #endregion

		/// <summary>
		/// Carries the tapped row's values from ValueListView_ItemClick into the confirm handler.
		/// EditMessage holds the dialog's EditText, and the Col_ fields are the configured or
		/// row-supplied names passed to User_ChangeClass.
		/// </summary>
		private class NewDialogParam
		{
			public object EditMessage;
			public string InSort;
			public string FatherName;
			public string MySemble;
			public string ItemNo;
			public string Col_ModuleValue;
			public string DepartNO;
			public string Col_FatherShowCol;
			public string Col_ShowName;
			public string Col_TableName;
		}
    }
}
