/*
 * Shows the goods detail lines of one bill on a read-only screen. OnCreate reads the bill id,
 * table names, column names and flags from the Intent. It loads the detail rows either from a
 * local SQLite table or from a SQL Server query, then lets User_ChangeClass adjust them. The rows
 * are shown in a multi-line grid or in a plain ListView, with a footer of row count and quantity
 * and amount totals built by GoodsSumValue. Tapping a row passes its position to the activity's
 * own IBillSelect_Goods_Activity implementation, when it has one.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Content;
using Android.Views;
using System;
using System.Data;
using System.Collections.Generic;
using Android.Database;
using Android.Content.PM;
using Android.Graphics;
using System.Linq;
using Android.Views.InputMethods;
using System.Drawing;
using Android.Net;
using System.Data.SqlClient;
using FentaRix;
using CommonVariable = FentaRix.Global_Variables.CommonVariable;
using FunctionSet = FentaRix.Global_Variables.FunctionSet;
using static FentaRix.Struct_Class;
namespace XH_Bill
{
    [Activity(Label = "商品明细-单号:")]
    public class BillSelect_Goods_Activity : Activity
    {
        /// <summary>
        /// Like the other string fields below, this starts empty but is overwritten from an Intent
        /// extra. GetStringExtra returns null for an absent extra, so these fields can end up null
        /// rather than empty.
        /// </summary>
        protected string D_GoodsID_ColumnName = "";
        protected string Bill_XMLID = "";
        protected string Bill_TypeID = "";
        protected string M_Main_ID = "";
        protected string D_TableName = "";
        protected string D_TableName_CE = "";
        protected string D_M_ID_ColumnName = "";
        protected string M_ID_ColumnType = "";
        protected string M_OrderNumber = "";
        protected string D_OnLine_SelectSql = "";
        protected string D_ShowColumnList = "";
        protected string D_ShowColumnList2 = "";
        protected string D_Qty_ColumnName = "";
        protected string S_AmountColumn = "";
        protected string BillName = "";
        /// <summary>
        /// Set only when the runtime type of this activity implements IBillSelect_Goods_Activity.
        /// While it is null, row taps do nothing.
        /// </summary>
        private IBillSelect_Goods_Activity IBillSelect_This;
        /// <summary>
        /// True loads rows from the local SQLite table D_TableName_CE. False builds a SQL Server
        /// query from D_OnLine_SelectSql.
        /// </summary>
        protected bool Select_IsPDA;
        protected ListView List_Goods;
        protected DataGridView_MultiLine GridView1;
        /// <summary>
        /// Holds the loaded detail rows. Both display paths, the footer totals and the OK button
        /// all use this one table.
        /// </summary>
        protected DataTable D_DataTable;
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Android requires window features to be requested before SetContentView, so this call
            // must stay ahead of it.
            RequestWindowFeature(WindowFeatures.NoTitle);   //标题隐藏
            SetContentView(Resource.Layout.BillSelect_Goods);
            RequestedOrientation = ScreenOrientation.Portrait;  //竖屏
            // Each extra is read in its own try block, so one failing read does not stop the rest.
            // Select_IsPDA falls back to false.
            try
            {
                M_Main_ID = Intent.GetStringExtra("M_Main_ID");
            }
            catch
            {
            }
            try
            {
                D_TableName = Intent.GetStringExtra("D_TableName");
            }
            catch
            {
            }
            try
            {
                D_TableName_CE = Intent.GetStringExtra("D_TableName_CE");
            }
            catch
            {
            }
            try
            {
                D_M_ID_ColumnName = Intent.GetStringExtra("D_M_ID_ColumnName");
            }
            catch
            {
            }
            try
            {
                M_ID_ColumnType = Intent.GetStringExtra("M_ID_ColumnType");
            }
            catch
            {
            }
            try
            {
                M_OrderNumber = Intent.GetStringExtra("M_OrderNumber");
            }
            catch
            {
            }
            try
            {
                D_OnLine_SelectSql = Intent.GetStringExtra("D_OnLine_SelectSql");
            }
            catch
            {
            }
            try
            {
                Select_IsPDA = Intent.GetBooleanExtra("Select_IsPDA", false);
            }
            catch
            {
            }
            try
            {
                D_ShowColumnList = Intent.GetStringExtra("D_ShowColumnList");
            }
            catch
            {
            }
            try
            {
                D_ShowColumnList2 = Intent.GetStringExtra("D_ShowColumnList2");
            }
            catch
            {
            }
            try
            {
                D_Qty_ColumnName = Intent.GetStringExtra("D_Qty_ColumnName");
            }
            catch
            {
            }
            try
            {
                S_AmountColumn = Intent.GetStringExtra("S_AmountColumn");
            }
            catch
            {
            }

            try
            {
                BillName = Intent.GetStringExtra("BillName");
            }
            catch
            {
            }

            try
            {
                Bill_TypeID = Intent.GetStringExtra("Bill_TypeID");
            }
            catch
            {
            }

            try
            {
                Bill_XMLID = Intent.GetStringExtra("Bill_XMLID");
            }
            catch
            {
            }

            try
            {
                D_GoodsID_ColumnName = Intent.GetStringExtra("D_GoodsID_ColumnName");
            }
            catch
            {
            }

            try
            {
                // The type test means the cast only runs for subclasses that implement the
                // interface.
                if (this is IBillSelect_Goods_Activity)
                    IBillSelect_This = (IBillSelect_Goods_Activity)this;
            }
            catch
            {
            }

            try
            {
                Button Btn_Back = FindViewById<Button>(Resource.Id.BillGoods_BtnLeft);
                Btn_Back.Click += delegate
                {
                    Finish();   //关闭窗口
                };

                TextView BillGoods_title_TextView = FindViewById<TextView>(Resource.Id.BillGoods_title_TextView);
                // The system title bar is hidden, so the title text, with the order number
                // appended, is also copied into the layout's own title TextView.
                Title = "商品明细-单号:" + M_OrderNumber;
                BillGoods_title_TextView.Text = Title;
                LinearLayout Layout_ListView = FindViewById<LinearLayout>(Resource.Id.BillGoods_Layout_ListView);
                TextView Goods_TextView = FindViewById<TextView>(Resource.Id.BillGoods_TextView);
                List_Goods = FindViewById<ListView>(Resource.Id.BillGoods_ListView);
                Button Btn_OK = FindViewById<Button>(Resource.Id.BillGoods_Btn);
                ((View)List_Goods.Parent).SetBackgroundColor(Android.Graphics.Color.White);
                D_DataTable = new DataTable();

                // clsn becomes true when this bill's row in BillMessage_Table has a non-blank 买价隐藏
                // (hide purchase price) value. It hides prices in either view and drops the amount
                // total. If there is no row, no such column or the Select fails, it stays false.
                Boolean clsn = false;
                DataRow[] clsar = null;
                try
                {
                    // The bill name goes into a DataTable filter expression; any exception from
                    // Select leaves clsar null.
                    clsar = CommonVariable.BillMessage_Table.Select("Bill_Name='" + BillName + "'");
                }
                catch
                {
                    clsar = null;
                }
                if ((clsar != null) && (clsar.Length > 0))
                {
                    try
                    {
                        clsn = Convert.ToString(clsar[0]["买价隐藏"]).Trim() != "";
                    }
                    catch
                    {
                    }
                }

                if (Select_IsPDA == true)
                {
                    // Local mode selects every column of D_TableName_CE for the rows whose
                    // D_M_ID_ColumnName matches M_Main_ID, formatted by SetSqliteValue using
                    // M_ID_ColumnType.
                    D_DataTable = FentaRix.Global_Variables.FunctionSet.Sqlite_ExecuteFill(this,
                        ConnectionType.NoWait,
                        "Select * from " + D_TableName_CE + " where " + D_M_ID_ColumnName + "="
                            + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType), true, "", 60, false, true);
                }
                else
                {
                    // Bill_Select_SqlStr_D may supply a different source for this bill. A
                    // non-empty result replaces the Intent's D_OnLine_SelectSql, and an empty one
                    // keeps it.
                    string ls_D_OnLine_SelectSql = User_ChangeClass.Bill_Select_SqlStr_D(this, false, BillName, "", D_OnLine_SelectSql, M_Main_ID);
                    if (ls_D_OnLine_SelectSql != "")
                    {
                        D_OnLine_SelectSql = ls_D_OnLine_SelectSql;
                    }

                    // The online query uses the same SetSqliteValue formatting of M_Main_ID as the
                    // local one, with D_OnLine_SelectSql placed after FROM.
                    D_DataTable = FentaRix.Global_Variables.FunctionSet.SqlServer_ExecuteFill(this, (SqlConnection)null,
                        "Select * from " + D_OnLine_SelectSql + " where " + D_M_ID_ColumnName + "="
                            + FentaRix.Global_Variables.FunctionSet.SetSqliteValue(M_Main_ID, M_ID_ColumnType), true, "", 60, false);
                }

                //判断是否可用
                var clt_Enable = new DataTable();
                var clt_ColList = new List<CtrlMessage>();
                var clt_DColList = new List<CtrlMessage>();
                // D_DataTable is passed by ref, so this call may replace or reshape the table.
                // Everything below uses the table it hands back.
                User_ChangeClass.Set_Select_D_Table(this, Select_IsPDA, BillName, ref clt_Enable, ref D_DataTable, ref clt_ColList,
                    ref clt_DColList, false, M_Main_ID);

                //是否使用数据表显示2
                if ((FentaRix.Global_Variables.Is_DataGridView == true) && (D_ShowColumnList2 != ""))
                {
                    // The grid is used only when the global Is_DataGridView flag is on and a
                    // second column list was supplied. Otherwise the ListView path with
                    // D_ShowColumnList runs.
                    GridView1 = new DataGridView_MultiLine(this);
                    Layout_ListView.AddView(GridView1);
                    GridView1.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
                    GridView1.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                    GridView1.IsShow_SumRow = false;    //合计行
                    GridView1.IsShow_RowSN = true;  //序号行
                    GridView1.DataRow_Height = 40;  //行高度
                    GridView1.IsChangeColumn = false;   //可调整列顺序
                    GridView1.IsNotShowPrice = clsn;    //不显示单价

                    // Columns are defined before the data source is attached at the end of this
                    // branch.
                    GridView1.SetDataGroidColumn(D_ShowColumnList2);    //表格列
                    if (GridView1.DataGrid_ListView != null)
                    {
                        // The tap handler is attached only if the grid has created its inner list
                        // view.
                        GridView1.DataListView_ItemClick += delegate (object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
                        {
                            try
                            {
                                // When both flags are on, the size and color view wins over serial
                                // numbers. Any exception from the handlers is swallowed, leaving
                                // the screen as it was.
                                if (FentaRix.Global_Variables.Is_ColorSize == true)
                                {
                                    //尺码颜色
                                    if (IBillSelect_This != null)
                                    {
                                        IBillSelect_This.Show_Size(e.Position);
                                    }
                                }
                                else if (FentaRix.Global_Variables.Is_OpenSN == true)
                                {
                                    //启用SN号
                                    if (IBillSelect_This != null)
                                    {
                                        IBillSelect_This.Show_SN(e.Position);
                                    }
                                }
                            }
                            catch
                            {
                            }
                        };
                    }

                    // After the table is bound, the ListView is hidden so that only the grid
                    // occupies the layout.
                    GridView1.Set_SourceDataTable(D_DataTable, false, "", 0, 0, 0, "", "");
                    List_Goods.Visibility = ViewStates.Gone;
                }
                else
                {
                    //列表显示关键字列，返回列名列表
                    List<GridViewType> Ltable = new List<GridViewType>();
                    // Each DataRow is wrapped as it is rather than copied into new values, so the
                    // adapter reads straight from D_DataTable's rows.
                    for (int i = 0; i < D_DataTable.Rows.Count; i++)
                    {
                        GridViewType item = new GridViewType();
                        item.SourceRow = D_DataTable.Rows[i];
                        Ltable.Add(item);
                    }
                    // Get_ShowColumnList turns D_ShowColumnList into the list of column names the
                    // adapter displays.
                    List<string> Lstr = FentaRix.Global_Variables.FunctionSet.Get_ShowColumnList(this, D_ShowColumnList, false);
                    GridViewAdapter listAdapter = new GridViewAdapter(this, "", "", Ltable, Lstr
                        , false, false, false);
                    listAdapter.IsNotShowPrice = clsn;
                    listAdapter.IsShowImage = false;

                    // The adapter's label size is raised by the global System_TextSize offset, the
                    // same offset applied to the footer and OK button.
                    listAdapter.Lab_TextSize = listAdapter.Lab_TextSize + FentaRix.Global_Variables.CommonVariable.System_TextSize;
                    List_Goods.Adapter = listAdapter;

                    List_Goods.SetSelector(Resource.Drawable.CSS_ListView_Selector);
                    List_Goods.ItemClick += delegate (object sender, Android.Widget.AdapterView.ItemClickEventArgs e)
                    {
                        try
                        {
                            if (FentaRix.Global_Variables.Is_ColorSize == true)
                            {
                                //尺码颜色
                                if (IBillSelect_This != null)
                                {
                                    IBillSelect_This.Show_Size(e.Position);
                                }
                            }
                            else if (FentaRix.Global_Variables.Is_OpenSN == true)
                            {
                                //启用SN号
                                if (IBillSelect_This != null)
                                {
                                    IBillSelect_This.Show_SN(e.Position);
                                }
                            }
                        }
                        catch
                        {
                        };
                    };
                }

                // For example, three rows with quantities 2, 5 and 1.5 give 共计3, then * 数量: and
                // the sum 8.5 rounded by Double_Round.
                Goods_TextView.Text = "共计" + D_DataTable.Rows.Count.ToString();
                if (D_Qty_ColumnName != "")
                {
                    Goods_TextView.Text = Goods_TextView.Text + " * " + GoodsSumValue(D_Qty_ColumnName, "数量:", D_DataTable);
                }
                // The amount total is left out whenever purchase prices are hidden, so prices
                // cannot be worked out from the footer.
                if ((clsn == false) && (S_AmountColumn != ""))
                {
                    Goods_TextView.Text = Goods_TextView.Text + " * " + GoodsSumValue(S_AmountColumn, "金额:", D_DataTable);
                }

                // TextSize reads back in pixels but is set in scaled units. It is therefore
                // converted back with TextSize_PX_TO_DB before the offset is added, which keeps
                // the size from growing on each pass.
                Goods_TextView.TextSize = FunctionSet.TextSize_PX_TO_DB(Goods_TextView.TextSize) +
                    FentaRix.Global_Variables.CommonVariable.System_TextSize;
                Btn_OK.TextSize = FunctionSet.TextSize_PX_TO_DB(Btn_OK.TextSize) +
                    FentaRix.Global_Variables.CommonVariable.System_TextSize;
                Btn_OK.Click += delegate
                {
                    // Only the OK button disposes the table before closing; the back button just
                    // finishes.
                    D_DataTable.Dispose();
                    Finish();   //关闭窗口
                };
            }
            catch (Exception ex)
            {
                // Any failure during setup is reported through MessgeError under the
                // BillSelect_Goods tag. The screen stays open with whatever was built before the
                // failure.
                FunctionSet.MessgeError(this, ex, "", "BillSelect_Goods", "", true);
            }
        }

        /// <summary>
        /// Sums ColumnName over all rows and returns LabText followed by the total rounded to two
        /// decimals. For example, cells 3, abc and 4.25 give 7.25, because the unconvertible cell
        /// is skipped. An empty table gives a rounded 0, and a failure outside the loop returns
        /// LabText plus 0.00.
        /// </summary>
        public string GoodsSumValue(string ColumnName, string LabText, DataTable D_DataTable)
        {
            try
            {
                double TempValue = 0;
                for (int i = 0; i < D_DataTable.Rows.Count; i++)
                {
                    try
                    {
                        // A missing column or a DBNull cell throws here and only that row is
                        // skipped. A column absent from the table therefore yields a total of 0.
                        TempValue = TempValue + Convert.ToDouble(D_DataTable.Rows[i][ColumnName]);
                    }
                    catch
                    {
                    }
                }
                return LabText + FunctionSet.Double_Round(TempValue.ToString(), 2).ToString();
            }
            catch
            {
                return LabText + "0.00";
            }
        }
    }
}
