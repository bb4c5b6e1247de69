/*
 * Shows the rows returned by a query passed in through the launching Intent. They appear either in
 * a ListView through GridViewAdapter or, when IsGrid is true, in a DataGridView_MultiLine added to
 * the layout. OnCreate reads every setting from Intent extras and fills D_DataTable from SQLite or
 * SQL Server depending on Select_IsPDA. It then binds the rows and builds the header text from the
 * row count and optional column totals computed by GoodsSumValue. Row taps are forwarded by
 * position to Show_Size or Show_SN only when the instance also implements
 * IBillSelect_Goods_Activity, and in grid mode column layout changes are written back to the
 * TextXMLMessage table.
 */
namespace XH_Bill
{
	using System;
	using System.Collections.Generic;
	using Android.App;
	using Android.Content;
	using Android.OS;
	using Android.Runtime;
	using Android.Views;
	using Android.Widget;
	using System.Data;
	using System.Data.SqlClient;
	using Android.Graphics;
	using FentaRix;
	using static FentaRix.Global_Variables;

	[Activity (Label = "明细：")]	
	public class BillSelect_Check_Activity : Activity
	{
		/// <summary>
		/// Starts from Global_Variables.Is_DataGridView, but OnCreate sets it to false before any
		/// layout work, so OnCreate decides the display mode from that assignment.
		/// </summary>
		public bool IsGrid= Global_Variables.Is_DataGridView;

		protected string SelectSql=  "";
		protected string M_OrderNumber=  "";
		protected string ShowColumnList=  "";

		protected string SumColumnName1=  "";
		protected string SumLabelName1=  "";
		protected string SumColumnName2=  "";
		protected string SumLabelName2=  "";
		protected string Bill_XMLID=  "";
		protected string Check_Name=  "";
		protected string ShowColumnList2=  "";
		protected string DD_Check_SelectSql=  "";
		protected DataTable D_DataTable= new DataTable();
		private string DD_ListView_HK_SN=  "";	
		private string DD_ListView_HK_Size=  "";

		/// <summary>
		/// Stays null unless the running instance implements IBillSelect_Goods_Activity; both
		/// item-click handlers check it before forwarding a position.
		/// </summary>
		private IBillSelect_Goods_Activity m_billselect_goods_activity;

		protected DataGridView_MultiLine GridView1 ;
		protected ListView List_Goods;	
		protected bool Select_IsPDA;
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate (bundle);

			try
			{
				//添加FindLabel点击事件方法
				IsGrid= false;

				// The layout must be set before any FindViewById call below, or those lookups
				// return null.
				SetContentView (Resource.Layout.BillSelect_Goods);

				RequestedOrientation =  Android.Content.PM.ScreenOrientation.Portrait ;

				Button FindLabel =  this.FindViewById<Button>(Resource.Id.BillGoods_BtnLeft);
				if (FindLabel !=  null) 
				{                  
					FindLabel.Click += delegate(object sender, EventArgs e) {	
						this.Finish ();
					};		
				}

				// Each extra is read in its own try so one failing read leaves the others intact;
				// GetStringExtra returns null for a missing key, which replaces the empty-string
				// default of the field.
				try
				{
					this.SelectSql=  this.Intent.GetStringExtra("SelectSql");
				}
				catch {
				}

				try
				{
					this.Select_IsPDA=  this.Intent.GetBooleanExtra("Select_IsPDA", false );
				}
				catch {
				}

				try
				{
					this.ShowColumnList=  this.Intent.GetStringExtra("ShowColumnList");
				}
				catch {
				}

				try
				{
					this.M_OrderNumber=  this.Intent.GetStringExtra("M_OrderNumber");
				}
				catch {
				}

				try
				{
					this.SumColumnName1=  this.Intent.GetStringExtra("SumColumnName1");
				}
				catch {
				}

				try
				{
					this.SumColumnName2=  this.Intent.GetStringExtra("SumColumnName2");
				}
				catch {
				}

				try
				{
					this.SumLabelName1=  this.Intent.GetStringExtra("SumLabelName1");
				}
				catch {
				}

				try
				{
					this.SumLabelName2=  this.Intent.GetStringExtra("SumLabelName2");
				}
				catch {
				}

				try
				{
					this.Bill_XMLID=  this.Intent.GetStringExtra("Bill_XMLID");
				}
				catch {
				}
				try
				{
					this.Check_Name=  this.Intent.GetStringExtra("Check_Name");
				}
				catch {
				}
				try
				{
					this.ShowColumnList2=  this.Intent.GetStringExtra("ShowColumnList2");
				}
				catch {
				}
				try
				{
					this.DD_Check_SelectSql=  this.Intent.GetStringExtra("DD_Check_SelectSql");
				}
				catch {
				}

				try
				{
					this.DD_ListView_HK_Size=  this.Intent.GetStringExtra("DD_ListView_HK_Size");
				}
				catch {
				}
				try
				{
					this.DD_ListView_HK_SN=  this.Intent.GetStringExtra("DD_ListView_HK_SN");
				}
				catch {
				}


				try
				{
					
					if (this is IBillSelect_Goods_Activity)
					{
						m_billselect_goods_activity = (IBillSelect_Goods_Activity)this;
					}
					
				}
				catch {

				}

				this.Title = "明细：" + M_OrderNumber;

				TextView Lab_TopText = this.FindViewById<TextView>(Resource.Id.BillGoods_TextView);
				List_Goods = this.FindViewById<ListView>(Resource.Id.BillGoods_ListView);
				Button HKBtn = this.FindViewById<Button>(Resource.Id.BillGoods_Btn);				
				LinearLayout layoutlistview = this.FindViewById<LinearLayout>(Resource.Id.BillGoods_Layout_ListView);

				List_Goods.SetSelector (Resource.Drawable.CSS_ListView_Selector);


				this.D_DataTable = new System.Data.DataTable();
				// The same SelectSql text goes to the local SQLite fill when Select_IsPDA is set,
				// otherwise to the SQL Server fill; the result replaces the empty table created
				// just above.
				if (Select_IsPDA)
				{
					D_DataTable = FunctionSet.Sqlite_ExecuteFill(this, FentaRix.ConnectionType.NULL, SelectSql, true, "",60,false, true);
				}
				else
				{
					D_DataTable = FunctionSet.SqlServer_ExecuteFill(this, null , SelectSql, true, "",60, false);
				}

				if (this.IsGrid == true )
				{
					// Without an explicit grid column list, the ListView column list is reused
					// with '&' and ',' both turned into '|', so "A,B&C" becomes "A|B|C".
					if (this.ShowColumnList2 == "")
					{
						this.ShowColumnList2 = this.ShowColumnList.Replace('&','|').Replace(',','|');
					}

					List_Goods.Visibility= ViewStates.Gone;

					GridView1 = new DataGridView_MultiLine(this );
					layoutlistview.AddView(GridView1);
					GridView1.LayoutParameters.Height = global::Android.Views.ViewGroup.LayoutParams.FillParent;
					GridView1.LayoutParameters.Width = global::Android.Views.ViewGroup.LayoutParams.FillParent;

					GridView1.IsShow_SumRow = false;
                    GridView1.IsShow_RowSN = true;
                    GridView1.DataRow_Height = 40;

                    GridView1.ChangeColumn_ReductionButton = false;

                    // Columns are defined before the source table is set, so the data binds
                    // against them.
                    GridView1.SetDataGroidColumn (this.ShowColumnList2 );
					GridView1.Set_SourceDataTable (this.D_DataTable, false, "", 0, 0, 0, "", "" );

					//添加改变列状态的Event
					GridView1.ChangedColumnList_Event += delegate(object sender, EventArgs e)
					{
						try
						{
							// Column settings are saved only when both the XML record ID and the
							// table name were supplied.
							if ( (this.Bill_XMLID == "") || (this.Check_Name == "") )
							{
								return;
							}

							// Single quotes are doubled so the values stay literal inside the
							// DataTable filter expression; if no row matches, parentRow[0] throws
							// and the catch below drops the save.
							DataRow[] parentRow = global::FentaRix.Global_Variables.CommonVariable.DataSet_XML_Message.Tables["TextXMLMessage"].Select("ID='"+this.Bill_XMLID.Replace("'","''")+"' and TableName='"+this.Check_Name.Replace("'","''")+"'");
							String DataGrid_Def_Set_String = GridView1.Def_Set_String ;
							if( DataGrid_Def_Set_String == "")
							{
								return;
							}
							parentRow[0].BeginEdit();
							parentRow[0]["Column_Information"] = DataGrid_Def_Set_String;
							parentRow[0].EndEdit();

							// A detached copy of the updated row is encrypted and written, so the
							// cached row in DataSet_XML_Message keeps its plain Column_Information
							// while SQLite receives the encrypted form, matched by the same ID and
							// TableName filter.
							DataRow Update_DataRow = parentRow[0].Table.NewRow() ;
							for(int ii=0;ii<parentRow[0].Table.Columns.Count ;ii++)
							{
								Update_DataRow[ii] = parentRow[0][ii] ;
							}

							FDataEncrypt.Encrypt(Update_DataRow, FDataEncrypt.IsNewSqlite_PWType , "");

							//修改现有表单的表单列保存。
							FunctionSet.Sqlite_UpdateDataRow(this, global::FentaRix.Global_Variables.DataBaseConnection.SqliteConnXML , Update_DataRow, "TextXMLMessage" , "ID='"+this.Bill_XMLID.Replace("'","''")+"' and TableName='"+this.Check_Name.Replace("'","''")+"'");
													
						}
						catch
						{

						}

					};

					if (GridView1.DataGrid_ListView !=  null)
					{	

						GridView1.DataListView_ItemClick += delegate (object sender, AdapterView.ItemClickEventArgs e)
						{
							try
							{
								// Is_ColorSize takes precedence: Show_SN is reached only when
								// Is_ColorSize is false and Is_OpenSN is true.
								if (Global_Variables.Is_ColorSize)
								{
									if(m_billselect_goods_activity !=  null)
									{
										m_billselect_goods_activity.Show_Size(e.Position );
									}
								}
								else
								{
									if (Global_Variables.Is_OpenSN)
									{
										if(m_billselect_goods_activity !=  null)
										{
											m_billselect_goods_activity.Show_SN(e.Position );
										}
									}
								}
							}
							catch
							{
							}
						};					
						

					}

				}
				else
				{

					// Each data row is wrapped in a GridViewType so the adapter reads its cells
					// through SourceRow.
					List<GridViewType> ListData = new List<GridViewType>();        
					for(int jjj=0; jjj<this.D_DataTable.Rows.Count ; jjj++)
					{
						GridViewType Ty = new GridViewType();
						Ty.SourceRow = this.D_DataTable.Rows[jjj];				
						ListData.Add(Ty);
					}
					List<string> Title_Caption = FunctionSet.Get_ShowColumnList(this,this.ShowColumnList ,false);

					GridViewAdapter External_Adapter = new GridViewAdapter(this, "", "" , ListData, Title_Caption,false,false,false);
					
					//手机端字体优化
					External_Adapter.Lab_TextSize = External_Adapter.Lab_TextSize + Global_Variables.CommonVariable.System_TextSize ;

					List_Goods.Adapter =  External_Adapter ;				
					List_Goods.ItemClick += delegate (object sender, AdapterView.ItemClickEventArgs e)
						{
							try
							{
								// Same dispatch as the grid handler: Is_ColorSize wins over
								// Is_OpenSN, and nothing happens without the interface instance.
								if (Global_Variables.Is_ColorSize)
								{
									if(m_billselect_goods_activity !=  null)
									{
										m_billselect_goods_activity.Show_Size(e.Position );
									}
								}
								else
								{
									if (Global_Variables.Is_OpenSN)
									{
										if(m_billselect_goods_activity !=  null)
										{
											m_billselect_goods_activity.Show_SN(e.Position );
										}
									}
								}
							}
							catch
							{
							}
						};
				}


				// The header starts with the row count and gains one line, separated by "\r\n",
				// for each total below in a fixed order.
				Lab_TopText.Text = "共:" + this.D_DataTable.Rows.Count.ToString();


				//计算总和
				if (SumLabelName1 == null)
				{
					// Missing extras arrive as null; these four are reset to empty so the
					// comparisons below treat them as not requested.
					SumLabelName1 = "";
				}
				if (SumLabelName2 == null)
				{
					SumLabelName2 = "";
				}
				if (DD_ListView_HK_Size == null)
				{
					DD_ListView_HK_Size = "";
				}
				if (DD_ListView_HK_SN == null)
				{
					DD_ListView_HK_SN = "";
				}

				// These two totals use fixed labels and only need a column name; the two
				// configurable totals below need both a column and a label.
				if (DD_ListView_HK_Size != "")
				{
					Lab_TopText.Text = Lab_TopText.Text  + "\r\n" + GoodsSumValue(DD_ListView_HK_Size, "总色码:", D_DataTable) ;
				}

				if (DD_ListView_HK_SN != "")
				{
					Lab_TopText.Text = Lab_TopText.Text  + "\r\n" + GoodsSumValue(DD_ListView_HK_SN, "总货号:", D_DataTable) ;
				}

				//计算总和 SumColumnName1
				if (SumLabelName1 !=  "" && SumColumnName1 !=  "" )
				{
					Lab_TopText.Text = Lab_TopText.Text  + "\r\n" + GoodsSumValue(SumColumnName1, SumLabelName1, D_DataTable) ;

				}

				//计算总和 SumColumnName2
				if (SumLabelName2 !=  "" && SumColumnName2 !=  "" )
				{
					Lab_TopText.Text = Lab_TopText.Text  + "\r\n" + GoodsSumValue(SumColumnName2, SumLabelName2, D_DataTable) ;

				}
				


				HKBtn.Click += delegate 
				{				
					// The loaded table is released before the activity finishes.
					D_DataTable.Dispose();
					Finish();	
				};

				
				
			}
			catch(Exception e1) 
			{
				// Any failure during setup is reported through MessgeError with the context string
				// shown, so the activity stays open with whatever was built before the error.
				Global_Variables.FunctionSet.MessgeError(this, e1, "", "BillSelect_Goods_Activity.onCreate", "", true);
			}

		}

		/// <summary>
		/// 计算指定列的合计值，并加上标签文字。
		/// </summary>
		/// <param name="ColumnName"></param>
		/// <param name="LabText"></param>
		/// <param name="D_DataTable"></param>
		/// <returns></returns>
		public string GoodsSumValue( string ColumnName, string LabText, DataTable D_DataTable) 
		{
			try
			{
				// An empty label returns an empty string, so a caller appending it adds a blank
				// line rather than a bare number.
				if (LabText == "")
				{
					return "";
				}
				Double Item_Total =  0 ;
				for(int ii=0; ii<D_DataTable.Rows.Count ; ii++)
				{
					try
					{
						// Cells that cannot be converted, such as DBNull or text, and a missing
						// column each throw here and are skipped, adding nothing; for example
						// values 2.5, "x" and 3.25 total 5.75.
						Item_Total+= Convert.ToDouble(D_DataTable.Rows[ii][ColumnName]);
					}catch
					{
					}
				}
				// The total is rounded to two decimals before being appended to the label, so
				// label "T:" with 5.75 yields "T:5.75".
				return LabText + Math.Round(Item_Total, 2).ToString();
			}
			catch
			{
				// Reached when the table itself cannot be read, for example when it is null; the
				// label is then shown with 0.
				return LabText + "0";
			}
		}


	}



}
