/*
 * Builds the bill-check screen when the activity is created. It loads a portrait layout with no
 * title bar, finds its views and wires their handlers. If a subclass implements
 * IBill_SN_Check_Activity, that handler can act once BillName is known and can set whether detail
 * images show. While initStage is 0 it builds three tabs, checks the network on non-PDA devices,
 * loads bill data and attaches either a pair of DataGridView_MultiLine grids or a pair of
 * User_ListView lists. It then makes sure the two SQLite temporary tables hold a row for this PDA
 * and sets up both side menus.
 */
using System;
using System.Data;
using System.Linq;

using Java.IO;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Widget;
using Android.Views;
using Android.Provider;
using Android.Graphics;

using XH_Bill ;
using FentaRix;
using static FentaRix.Global_Variables ;
using Mono.Data.Sqlite;

namespace XH_Bill_SN
{
	public partial class Bill_SN_Check_Activity : Activity
	{
		protected override void OnCreate ( Bundle bundle )
		{
			base.OnCreate ( bundle );
			// Android requires window features to be requested before SetContentView adds content;
			// swapping these two calls makes the request throw.
			RequestWindowFeature ( WindowFeatures.NoTitle ) ;
			SetContentView ( Resource.Layout.Bill_Show_Check ) ;
			RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait ;

			// The empty catch swallows any failed lookup, and every assignment after the failing
			// line is then skipped, so a missing view leaves the later fields in this block unset.
			try
			{
				billContainer = FindViewById<BillContainer>( Resource.Id.BillContainer ) ;
				billContainer.IsCheckBill = true ;
				FindViewById<TextView>( Resource.Id.Bill_Left_Title_Add ).Click += new EventHandler ( Left_Menu_Add ) ;
				TitleLabel = FindViewById<TextView>( Resource.Id.BillCheck_Title_TextView ) ;
				Check_Barcode = FindViewById<CheckBox>( Resource.Id.BillCheck_D_CheckBox ) ;
				Bill_Btn_New = FindViewById<Button> ( Resource.Id.BillCheck_Btn_New ) ;
				Bill_Btn_Select = FindViewById<Button> ( Resource.Id.BillCheck_Btn_Select ) ;
				Bill_Btn_Save = FindViewById<Button> ( Resource.Id.BillCheck_Btn_Save ) ;
				leftButton = FindViewById<Button> ( Resource.Id.BillCheck_BtnLeft ) ;
				deleteButton = FindViewById<Button> ( Resource.Id.BillCheck_BtnRight ) ;

				leftButton.Click += ToggleLeftMenu ;
				deleteButton.Click += ToggleRightMenu ;
				menuContainer = FindViewById<LinearLayout> ( Resource.Id.Bill_Right_Set ) ;
				leftSetLayout = FindViewById<LinearLayout> ( Resource.Id.Bill_Left_Set ) ;

				// billCheckHandler is assigned only when the concrete activity implements the
				// interface; otherwise it stays null and the hooks below are skipped.
				if ( this is IBill_SN_Check_Activity )
				{
					billCheckHandler = ( (IBill_SN_Check_Activity)this ) ;
				}
			}
			catch
			{
			}

			try
			{
				// BillName comes from the "BillName" intent extra and keys the settings, title and
				// column lookups below; if the extra is absent it is null, and string
				// concatenation treats it as empty.
				BillName = Intent.GetStringExtra ( "BillName" ) ;
				if ( billCheckHandler != null )
				{
					// Runs after BillName is read but before any BillName-based setup, so the
					// handler can prepare state that the later steps use.
					billCheckHandler.OnCreate_Before ( this , BillName ) ;
				}
			}
			catch
			{
			}



			try
			{
				if ( billCheckHandler != null )
				{
					// The handler may overwrite IsDCtrl_ShowImage through ref; if it throws, the
					// field keeps its earlier value.
					billCheckHandler.IsShow_Detail_Image ( this , BillName ,ref IsDCtrl_ShowImage ) ;
				}
			}
			catch
			{
			}



			// The one-time setup below runs only while initStage is 0; initStage becomes 1 only
			// after LoadBillData returns.
			if ( initStage == 0 )
			{
				#region //获取商品是否显示库存字段
				try
				{
					// autoFillSerial is true only when the stored "<BillName>_IsShowStockQty"
					// setting equals Temporary_Login.Setting_On. A missing setting reads as
					// "" and, like any read failure, leaves the field unchanged.
					autoFillSerial = FunctionSet.ReadLoginSetValue ( this , BillName + "_IsShowStockQty" , "" ).ToString ( ) == Temporary_Login.Setting_On ? true : false ;
				}
				catch
				{
				}
				#endregion


				#region //修改Title_第三行
				// PDA devices skip the server check. Other devices ping the SQL server and, if it
				// is unreachable, show a non-cancelable dialog whose button calls CloseBill and
				// return at once. That return skips the tabs, the grids, the temporary-table rows
				// and the menus, and leaves initStage at 0.
				if ( CommonVariable.System_IsPDA )
				{
					Title = "业务验单[" + BillName + "]" ;
				}
				else
				{
					Title = "业务验单[" + BillName + "]-查看" ;
					if ( ! FunctionSet.Ping_IP ( Struct_SqlMessage.Sql_IP , Struct_SqlMessage.Sql_Port , false ) )
					{
						User_Dialog dialog = new User_Dialog ( this , Resource.Style.MyDialog ) ;
						dialog.SetMessage ( "电脑网络异常.请联系管理员" ) ;
						dialog.SetButton1 ( "好" , CloseBill ) ;
						dialog.SetCancelable ( false ) ;
						dialog.Show ( ) ;
						return ;
					}
				}
				TitleLabel.Text = Title ;
				#endregion

				#region //TabHost控件
				// A TabHost found by id must have Setup called before AddTab. The three tabs are
				// info, detail and check, and their indices 0 to 2 are the children styled next.
				tabhost = FindViewById<TabHost> ( Resource.Id.tabHost1 ) ;
				tabhost.Setup ( ) ;
				tabhost.AddTab ( tabhost.NewTabSpec ( "single" ).SetIndicator ( "信息" ).SetContent ( Resource.Id.BillCheck_Main_Layout ) ) ;
				tabhost.AddTab ( tabhost.NewTabSpec ( "Group" ).SetIndicator ( "明细" ).SetContent ( Resource.Id.BillCheck_Content_LinearLayout_Tab_D ) ) ;
				tabhost.AddTab ( tabhost.NewTabSpec ( "Other" ).SetIndicator ( "验单" ).SetContent ( Resource.Id.Bill_Check_Tabs_LayOut3 ) ) ;

				( (TextView)tabhost.TabWidget.GetChildAt ( 0 ).FindViewById ( Android.Resource.Id.Title ) ).TextSize = 18 ;
				( (TextView)tabhost.TabWidget.GetChildAt ( 1 ).FindViewById ( Android.Resource.Id.Title ) ).TextSize = 18 ;
				( (TextView)tabhost.TabWidget.GetChildAt ( 2 ).FindViewById ( Android.Resource.Id.Title ) ).TextSize = 18 ;

				( (TextView)tabhost.TabWidget.GetChildAt ( 0 ).FindViewById ( Android.Resource.Id.Title ) ).SetTextColor ( CommonVariable.EditTextColor ) ;
				( (TextView)tabhost.TabWidget.GetChildAt ( 1 ).FindViewById ( Android.Resource.Id.Title ) ).SetTextColor ( CommonVariable.EditTextColor ) ;
				( (TextView)tabhost.TabWidget.GetChildAt ( 2 ).FindViewById ( Android.Resource.Id.Title ) ).SetTextColor ( CommonVariable.EditTextColor ) ;
				#endregion
				ColumnNamesCsv = User_ChangeClass.Check_Get_Relation_Column_List_D ( BillName ) ;
				M_RelationColumnList = User_ChangeClass.Check_Get_Relation_Column_List_M ( BillName ) ;

				Bill_Btn_Select.Click += OpenBillSelector ;
				Bill_Btn_New.Click += SelectSourceBill ;
				Bill_Btn_Save.Click += CheckAndSaveBill ;

				EText_Barcode = FindViewById<EditText> ( Resource.Id.BillCheck_D_BarCode ) ;

				barcodeButton = FindViewById<ImageButton> ( Resource.Id.BillCheck_D_Btn ) ;
				barcodeButton.SetImageResource ( Resource.Drawable.Group2 ) ;


				GoodsNumTextView = FindViewById<TextView> ( Resource.Id.BillCheck_BillFrm_TxtNum ) ;
				SaveCompareTextView = FindViewById<TextView> ( Resource.Id.BillCheck_D_Text1 ) ;
				FindViewById<TextView> ( Resource.Id.textView1 ) ;
				InputContainer = FindViewById<LinearLayout> ( Resource.Id.BillCheck_Main_Layout ) ;

				leftLayout = FindViewById<LinearLayout> ( Resource.Id.BillCheck_M_Layout ) ;
				ControlLayout = FindViewById<LinearLayout> ( Resource.Id.Bill_Check_Tabs_LayOut1 ) ;
				LinearLayout Check_RightDetail_Botton_Relative1 = FindViewById<LinearLayout> ( Resource.Id.BillCheck_Content_LinearLayout_D ) ;
				LinearLayout Check_RightDetail_Botton_Relative2 = FindViewById<LinearLayout> ( Resource.Id.Bill_Check_Tabs_LayOut3 ) ;
				ScrollView ScrollView1 = FindViewById<ScrollView> ( Resource.Id.BillCheck_Content_scrollView1 ) ;

				// This call is not wrapped in a try, so an exception here leaves OnCreate with
				// initStage still 0.
				LoadBillData ( ) ;
				initStage = 1 ;
				bool IsImage = false ;
				// These are the defaults if Bill_SetShowImageGoodsColumn fails or leaves them
				// unchanged: no image column, 120 wide.
				int Image_Width = 120 ;

				try
				{
					User_ChangeClass.Bill_SetShowImageGoodsColumn ( this , BillName , ref IsImage , ref Image_Width ) ;
				}
				catch
				{
				}

				#region //DataGridView的实例化
				// Is_DataGridView picks the widget pair. GridView1 goes into the detail tab's
				// container and GridView1_Old into the check tab.
				if ( Is_DataGridView )
				{
					GridView1 = new DataGridView_MultiLine ( this ) ;
					GridView1.ParentScroll = ScrollView1 ;
					Check_RightDetail_Botton_Relative1.AddView ( GridView1 ) ;
					GridView1_Old = new DataGridView_MultiLine ( this ) ;
					GridView1_Old.ParentScroll = ScrollView1 ;
					Check_RightDetail_Botton_Relative2.AddView ( GridView1_Old ) ;
					// -1 is MATCH_PARENT in Android layout params. The detail grid has a fixed
					// height from GetAndroid_Height(450), while the check-tab grid fills its
					// parent.
					GridView1.LayoutParameters.Height = FunctionSet.GetAndroid_Height ( 450 ) ;
					GridView1.LayoutParameters.Width = - 1 ;
					GridView1_Old.LayoutParameters.Height = - 1 ;
					GridView1_Old.LayoutParameters.Width = - 1 ;
					GridView1.IsShow_SumRow = User_ChangeClass.Bill_DataGrid_IsSumRow ( this , BillName , false ) ;
					GridView1_Old.IsShow_SumRow = User_ChangeClass.Bill_DataGrid_IsSumRow ( this , BillName , false ) ;
					GridView1.IsShow_RowSN = true ;
					GridView1.DataRow_Height = 40 ;
					GridView1.ChangeColumn_ReductionButton = false ;
					GridView1_Old.IsShow_RowSN = true ;
					GridView1_Old.DataRow_Height = 40 ;
					GridView1_Old.ChangeColumn_ReductionButton = false ;
					if ( IsImage )
					{
						GridView1.SetImageColumn_Format ( true , D_GoodsID_ColumnName , Image_Width ) ;
					}
					GridView1.SetRowCheck_Format ( true , 80 , "选<br/>中" , "选中" , D_Qty_ColumnName , "5" , 40 ) ;
					GridView1_Old.SetRowCheck_Format ( true , 80 , "选<br/>中" , "选中" , D_Qty_ColumnName , "5" , 40 ) ;

					// The column spec prefers BILL_D_SELECT_SQL. If that is missing or empty,
					// SHOW_COLUMNS is used with '&' and ',' turned into '|', so "A,B&C" becomes
					// "A|B|C". A failed read leaves the previous value.
					string TextSelectSQL = "" ;
					try
					{
						TextSelectSQL = D_SqlRow["BILL_D_SELECT_SQL"].ToString ( ) ;
					}
					catch
					{
					}

					try
					{
						if ( TextSelectSQL == "" )
						{
							TextSelectSQL = D_SqlRow["SHOW_COLUMNS"].ToString ( ).Replace ( '&' , '|' ).Replace ( ',' , '|' ) ;
						}
					}
					catch
					{
					}
					GridView1.IsNotShowPrice = Bill_SN_Check_Activity.User_Privilege.IsNotShowPrice ;
					GridView1_Old.IsNotShowPrice = Bill_SN_Check_Activity.User_Privilege.IsNotShowPrice ;
					GridView1.SetDataGroidColumn ( TextSelectSQL ) ;
					GridView1_Old.SetDataGroidColumn ( TextSelectSQL ) ;
					GridView1.ChangedColumnList_Event += SaveGridSettings ;
					// The item click and long-click handlers are attached only when the grid has
					// created its inner list view.
					if ( GridView1.DataGrid_ListView != null )
					{
						GridView1.DataListView_ItemClick += ( s5 , e5 ) =>
						{
						} ;
						GridView1.DataListView_ItemLongClick += Goods_ListView_LongItemClick ;

						GridView1.DataListView_ItemClick += Goods_ListView_ItemClick ;

					}
					try
					{
						// Taps on the check-tab grid go to the source-item handler, not to the one
						// used for the detail grid.
						GridView1_Old.DataListView_ItemClick += Goods_ListView_Source_ItemClick ;
					}
					catch
					{
					}


				}
				#endregion
				else
				{
					#region //ListView的使用
					Goods_ListView = new User_ListView ( this , ScrollView1 ) ;
					Goods_ListView_Source = new User_ListView ( this , ScrollView1 ) ;
					Check_RightDetail_Botton_Relative1.AddView ( Goods_ListView ) ;
					Check_RightDetail_Botton_Relative2.AddView ( Goods_ListView_Source ) ;

					Goods_ListView.LayoutParameters.Width = - 1 ;
					Goods_ListView.LayoutParameters.Height = FunctionSet.GetAndroid_Height ( 450 ) ;

					Goods_ListView_Source.LayoutParameters.Width = - 1 ;
					Goods_ListView_Source.LayoutParameters.Height = - 1 ;

					Goods_ListView.SetSelector ( Resource.Drawable.DORMELIA_ListView_Selector ) ;
					Goods_ListView_Source.SetSelector ( Resource.Drawable.DORMELIA_ListView_Selector ) ;


					// SHOW_COLUMNS is read here without a try, so a missing column throws out of
					// OnCreate, unlike the grid branch.
					this.ExcludedKeys = FunctionSet.Get_ShowColumnList ( this , D_SqlRow["SHOW_COLUMNS"].ToString ( ) , false ) ;

					NewAdapter = new GridViewAdapter ( this , D_Qty_ColumnName , "5" , this.MainGridTypes , ExcludedKeys , false , false , false ) ;
					NewAdapter.IsNotShowPrice = Bill_SN_Check_Activity.User_Privilege.IsNotShowPrice ;
					if ( IsImage )
					{
						NewAdapter.SetImageColumn_Format ( true , D_GoodsID_ColumnName , Image_Width ) ;
					}
					// Only NewAdapter gets its long-click and click handlers attached, at the end
					// of this branch; the source list gets only the item-click handler.
					NewAdapter.Lab_TextSize += CommonVariable.System_TextSize ;
					Goods_ListView.Adapter = NewAdapter ;



					NewAdapter_Source = new GridViewAdapter ( this , D_Qty_ColumnName , "5" , this.DetailGridTypes , ExcludedKeys , false , false , false ) ;
					NewAdapter_Source.IsNotShowPrice = Bill_SN_Check_Activity.User_Privilege.IsNotShowPrice ;
					// The source adapter's size is based on NewAdapter's size after it was raised,
					// so System_TextSize is added twice. For example, a base of 14 with
					// System_TextSize 2 gives 16 for NewAdapter and 18 for NewAdapter_Source.
					NewAdapter_Source.Lab_TextSize = NewAdapter.Lab_TextSize + CommonVariable.System_TextSize ;
					Goods_ListView_Source.Adapter = NewAdapter_Source ;
					// Each adapter also serves as its list's scroll listener, so it receives
					// scroll events for the list it fills.
					Goods_ListView.SetOnScrollListener ( NewAdapter ) ;
					Goods_ListView_Source.SetOnScrollListener ( NewAdapter_Source ) ;
					Goods_ListView.ItemLongClick += Goods_ListView_LongItemClick ;
					Goods_ListView.ItemClick += Goods_ListView_ItemClick ;

					try
					{
						Goods_ListView_Source.ItemClick += Goods_ListView_Source_ItemClick ;
					}
					catch
					{
					}

					#endregion
				}
				// Both the barcode button and the compare text toggle the same group view, and
				// this wiring is shared by either widget branch.
				barcodeButton.Click += ToggleGroupView ;
				SaveCompareTextView.Click += ToggleGroupView ;

				FunctionSet.ReSetView_TextSize ( FindViewById<FrameLayout> ( Resource.Id.BillCheck_frameLayout1 ) , - 100 ) ;

			}

			// This runs on every creation, whatever initStage is. For each of the QrTemporary and
			// Temporary tables named from D_TableName_CE, a row with this PDA_RowNum and '0' is
			// inserted only if none exists. The existing rows are found by filtering the whole
			// table in memory. Any failure skips the remaining steps of the try.
			try
			{
				if ( FunctionSet.Sqlite_ExecuteFill ( this , ConnectionType.CrossPlatform , "SELECT * FROM Trade_" + D_TableName_CE + "_QrTemporary" , false , "" , 60 , false , true ).Select ( "PDA_RowNum='" + CommonVariable.PDA_RowNum + "'" ).Length == 0 )
				{
					FunctionSet.Sqlite_ExecuteNonQuery ( this , ConnectionType.CrossPlatform , "INSERT INTO Trade_" + D_TableName_CE + "_QrTemporary VALUES ( '" + CommonVariable.PDA_RowNum + "' , '0' )" , false , 60 , false , true ) ;
				}

				if ( FunctionSet.Sqlite_ExecuteFill ( this , ConnectionType.CrossPlatform , "SELECT * FROM Trade_" + D_TableName_CE + "_Temporary" , false , "" , 60 , false , true ).Select ( "PDA_RowNum='" + CommonVariable.PDA_RowNum + "'" ).Length == 0 )
				{
					FunctionSet.Sqlite_ExecuteNonQuery ( this , ConnectionType.CrossPlatform , "INSERT INTO Trade_" + D_TableName_CE + "_Temporary VALUES ( '" + CommonVariable.PDA_RowNum + "' , '0' )" , false , 60 , false , true ) ;
				}
			}
			catch
			{
			}

			// Both menus are set up on every path that gets past the network check.
			// CheckPendingRecords runs last, and only when Temporary_Check_BackUp is on.
			Right_Menu_Set ( ) ;
			Left_Menu_Set ( ) ;
			if (CommonVariable.Temporary_Check_BackUp)
				CheckPendingRecords ( ) ;
		}
	}
}
