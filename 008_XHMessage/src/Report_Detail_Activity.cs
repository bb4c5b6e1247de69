/*
 * Shows one report's bill-level detail rows in a scrolling data grid and opens a goods-level
 * detail screen when a row is tapped. OnCreate reads the queries and column lists from the
 * launching Intent, builds the grid, shows a progress dialog and starts Report_Detail_Load on a
 * background task. The loader queries the database and hands the resulting DataTable back to the
 * grid on the UI thread. The dialog's cancel button and the loader share the ThreadState flag. The
 * grid's column layout is saved per report name and restored on the next launch.
 */
using System;
using System.Linq;
using System.Data;
using System.Threading.Tasks;
using AndroidSystem;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Util;
using Mono.Data.Sqlite;
using FentaRix;
using static FentaRix.Global_Variables;

namespace XH_Message
{
    /// <summary>
    /// 报表明细
    /// </summary>
   [Activity(Label = "报表明细")]
    public class Report_Detail_Activity : Activity
    {
        /// <summary>
        /// 窗口
        /// </summary>
        private User_ProgressBarDialog progressBarDialog;
        /// <summary>
        /// 报表名称
        /// </summary>
        protected string ReportName = "";

        /// <summary>
        /// 数据表格对象
        /// </summary>
        protected DataGrid_HorizontalScrollView GridView1;

        /// <summary>
        /// 单据明细查询语法
        /// </summary>
        protected string BillDetail_Select_SqlStr = "";

        /// <summary>
        /// 显示的列集合
        /// </summary>
        protected string BillDetail_ShowColumn = "";

        /// <summary>
        /// 单据名称列
        /// </summary>
        protected string BillIDColumn = "";

        /// <summary>
        /// 商品名称列
        /// </summary>
        protected string GoodsIDColumn = "";

        /// <summary>
        /// 商品明细查询语法
        /// </summary>
        protected string GoodsDetail_Select_SqlStr = "";

        /// <summary>
        /// 显示的列集合
        /// </summary>
        protected string GoodsDetail_ShowColumn = "";

        /// <summary>
        /// 备份报表显示的列集合
        /// </summary>
        protected string Local_Report_ShowColumn = "";


        /// <summary>
        /// 查询的总条数
        /// </summary>
        protected int Select_RowCount = 500;
        /// <summary>
        /// 创建的临时表名称
        /// </summary>
        protected string Temporary_TableName = "Temporary_Table";
        /// <summary>
        /// 创建的临时表关联的ID名称
        /// </summary>
        protected string Temporary_AutoID = "AutoID";
        /// <summary>
        /// 查询的临时表名称
        /// </summary>
        protected string Select_TableName = "";

        /// <summary>
        /// 线程状态，True为开启状态，False为停止状态
        /// </summary>
        private bool ThreadState = true;


        /// <summary>
        /// 窗口初始化方法
        /// </summary>
        /// <param name="bundle"></param>
        protected override void OnCreate(Bundle bundle)
        {

            // Runs before base.OnCreate and before any layout is set, so every view below is
            // created after the language has been applied.
            PubFunction.Set_Language(this); //设置语言重写

            base.OnCreate(bundle);

            try
            {

                //设置标题栏不显示
                RequestWindowFeature(WindowFeatures.NoTitle);
                //设置程序的窗口显示
                SetContentView(Resource.Layout.Report_Detail);

                //设置窗口始终为纵向显示
                RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;

                //窗口列表查询请求的SQL语句
                // ReportFrm_DataActivity.ListView_ItemClick puts Select_select, Report_ShowColumn, Report_FilterColumn, Detail_Select_SqlStr, Detail_ShowColumn
                try{ ReportName = Intent.GetStringExtra("ReportName"); }catch{ }
                // GetStringExtra returns null for a missing key, so each field first tries its own
                // key and then falls back to the key used by ReportFrm_DataActivity; if both keys
                // are missing the field becomes null instead of its empty default.
                try{ BillIDColumn = Intent.GetStringExtra("BillIDColumn") ?? Intent.GetStringExtra("Report_FilterColumn"); }catch{ }
                try{ GoodsIDColumn = Intent.GetStringExtra("GoodsIDColumn") ?? Intent.GetStringExtra("Report_FilterColumn"); }catch{ }
                try{ BillDetail_Select_SqlStr = Intent.GetStringExtra("BillDetail_Select_SqlStr") ?? Intent.GetStringExtra("Select_select"); }catch{ }
                try{ BillDetail_ShowColumn = Intent.GetStringExtra("BillDetail_ShowColumn") ?? Intent.GetStringExtra("Report_ShowColumn"); }catch{ }
                try{ GoodsDetail_Select_SqlStr = Intent.GetStringExtra("GoodsDetail_Select_SqlStr") ?? Intent.GetStringExtra("Detail_Select_SqlStr"); }catch{ }
                try{ GoodsDetail_ShowColumn = Intent.GetStringExtra("GoodsDetail_ShowColumn") ?? Intent.GetStringExtra("Detail_ShowColumn"); }catch{ }

                //设置标题
                this.Title = ReportName + " 查询";
                //首先找到相应的TextView控件  
                this.FindViewById<TextView>(Resource.Id.Report_Detail_title_TextView).Text = this.Title;
                //首先找到相应的控件 取消
                this.FindViewById<Button>(Resource.Id.Report_Detail_BtnLeft).Click += BtnLeft_Click;


                //数据网格控件绑定加载
                LinearLayout lilayout = FindViewById<LinearLayout>(Resource.Id.Line_Test);
                // The grid is created in code and added to the Line_Test container rather than
                // declared in the layout.
                GridView1 = new DataGrid_HorizontalScrollView(this); //动态创建控件
                lilayout.AddView(GridView1); //add进主窗体即可
                // -1 is Android's MATCH_PARENT, so the grid fills the container in both
                // directions; this has to come after AddView, which gives the view its
                // LayoutParameters.
                GridView1.LayoutParameters.Height = -1;
                GridView1.LayoutParameters.Width = -1;
                //全部固定开启显示合计行
                GridView1.IsShow_SumRow = true;
                // Adds a row serial-number column alongside the always-on sum row.
                GridView1.IsShow_RowSN = true;

                // The saved layout is stored under a key made of the prefix plus the report name,
                // so each report keeps its own columns. For example, "Sales" is read from
                // "Local_Report_ShowColumnSales". An empty result means nothing has been saved
                // yet.
                Local_Report_ShowColumn = FunctionSet.ReadLoginSetValue(this, "Local_Report_ShowColumn" + ReportName, "");
                if (Local_Report_ShowColumn == "")
                {
                    // Falls back to the default bill columns taken from the Intent.
                    Local_Report_ShowColumn = BillDetail_ShowColumn;
                }
                //给控件赋值数据列
                GridView1.SetDataGroidColumn(Local_Report_ShowColumn);
                // Column edits and restore-default requests from the grid are persisted by
                // Changed_Column and Reduction_Column.
                GridView1.ChangedColumnList_Event += Changed_Column;
                GridView1.ReductionColumnList_Event += Reduction_Column;

                // Row click handlers are attached only when the grid has built its inner list
                // view.
                if (GridView1.DataGrid_ListView != null)
                {
                    GridView1.DataListView_ItemClick += ListView_ItemClick;
                    GridView1.DataListView_ItemLongClick += ListView_ItemLongClick;
                }

                //窗口初始化
                progressBarDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
                // Resets the cancel flag before the loader starts, so a fresh load is never
                // stopped by an earlier cancel.
                ThreadState = true;
                progressBarDialog.SetTitle("请稍等...");
                progressBarDialog.SetMessage("正在加载数据中，请稍后... ");
                // The cancel button only clears ThreadState. The loader reads the flag between
                // database steps, so a query already running still completes and its result is
                // then dropped. The dialog itself is non-cancelable, which leaves this button as
                // the only way to stop a load.
                progressBarDialog.SetButton("取消", delegate
                {
                    try
                    {
                        ThreadState = false;
                    }
                    catch { }
                });
                //设置是否取消
                progressBarDialog.SetCancelable(false);
                //显示提示框  
                progressBarDialog.Show();
                //开启线程
                Task.Factory.StartNew(() => Report_Detail_Load(this));

            }
            catch { }
        }
        /// <summary>
        /// 取消按钮退出
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnLeft_Click(object sender, System.EventArgs e)
        {
            // Closes this screen and returns to the report list.
            Finish();
        }

        /// <summary>
        /// 加载按钮执行的方法
        /// </summary>
        /// <param name="context">窗体传入的参数</param>
        private void Report_Detail_Load(Context context)
        {
         
            // Every failure, including the deliberate cancel exceptions, lands in the single catch
            // below, which always dismisses the dialog.
            try
            {
                //首先判断下数据库服务器是否连接正常
                    if (!FunctionSet.Ping_IP(Struct_SqlMessage.Sql_IP, Struct_SqlMessage.Sql_Port, false))
                    {
                        //没连接上数据库，关闭对话框  
                        RunOnUiThread(() =>
                        {
                            // The dialog and message box are UI objects, so they are touched only
                            // inside RunOnUiThread and never from the worker task.
                            progressBarDialog.Dismiss();
                            // This message is shown here; the exception thrown next carries the
                            // cancel text so that the catch does not show a second error.
                            FunctionSet.MessgeError(context, new Exception("数据库服务器连接失败"), "数据库服务器连接失败", "", "", true);
                        });

                        //提示流程错误
                        throw new Exception("线程被关闭");
                    }
                //完成之后需要判断线程是否开启
                if (!ThreadState)
                {
                    // The cancel check is repeated before each database step so that a cancel
                    // stops the load as early as possible.
                    throw new Exception("线程被关闭");
                }

                //声明条件
                DataTable SelectDataTable = new DataTable();
                if (!ThreadState)
                {
                    throw new Exception("线程被关闭");
                }

                // RowCount stays 0 unless the table-name branch counts rows, and 0 later selects
                // the non-paged grid mode.
                int RowCount = 0;
                string Sql = BillDetail_Select_SqlStr;

                // A non-empty Select_TableName turns on the counted, paged path. Otherwise the
                // query is capped at 500 rows in the branch below.
                if (Select_TableName !="")
                {
                    // The count is built by placing SELECT COUNT(*) in front of the stored query
                    // text, so this path depends on that text reading as the rest of such a
                    // statement.
                    RowCount = Convert.ToInt32(FunctionSet.ExecuteScalar(context,"SELECT COUNT(*) " + Sql + "", null, true, false));
                    string IDName = "";
                    // Only results larger than the page size are paged. With Select_RowCount at
                    // 500, a count of 1200 loads the first 500 rows, while a count of 300 loads
                    // everything at once.
                    if (RowCount > Select_RowCount)
                    {
                        //完成之后需要判断线程是否开启
                        if (!ThreadState)
                        {
                            throw new Exception("线程被关闭");
                        }
                        if (CommonVariable.System_IsPDA)
                        {
                            SelectDataTable = FunctionSet.ExecuteFill(context, "top " + Sql + " AUTOADD >0 ORDER BY AUTOADD ASC  LIMIT " + Select_RowCount, null, true, false);
                        }
                        else
                        {
                            // The first AUTOID value read from Select_TableName is used as the
                            // ORDER BY column. An empty value switches to building a temporary
                            // numbered table instead.
                            IDName = FunctionSet.ExecuteScalar(context, "select AUTOID from " + Select_TableName + " limit 1", null, false, false).ToString();
                            if (IDName != "")
                            {
                                //完成之后需要判断线程是否开启
                                if (!ThreadState)
                                {
                                    throw new Exception("线程被关闭");
                                }
                                //第一种查询方式
                                SelectDataTable = FunctionSet.ExecuteFill(context, "SELECT TOP " + Select_RowCount.ToString() + " * FROM (" + Sql + ") LightTable ORDER BY " + IDName + " ASC", null, true, false);
                                // Keeps the ordering column so that the grid can request the
                                // following pages by it.
                                Temporary_AutoID = IDName;
                            }
                            else
                            {
                                //完成之后需要判断线程是否开启
                                if (!ThreadState)
                                {
                                    throw new Exception("线程被关闭");
                                }
                                //第二种查询方式，先创建一个临时表，然后再查询临时表，
                                FunctionSet.ExecuteNonQuery(context, "DROP TABLE IF EXISTS " + Temporary_TableName + "", null, false, false); //先删除后创建
                                // SELECT INTO fails if the target table already exists, which is
                                // why the table is dropped first. IDENTITY(INT,1,1) numbers the
                                // rows 1, 2, 3 and so on, giving the grid a stable key to page by.
                                FunctionSet.ExecuteNonQuery(context, "SELECT IDENTITY(INT,1,1) AS " + Temporary_AutoID + ",* INTO " + Temporary_TableName + " FROM (" + Sql + ") SourceTable", null, false, false);
                                SelectDataTable = FunctionSet.ExecuteFill(context, "SELECT TOP " + Select_RowCount.ToString() + " * FROM " + Temporary_TableName + " ORDER BY " + Temporary_AutoID + " ASC", null, true, false);
                            }
                        }
                    }
                    else
                    {
                       // Small results are loaded in full, with no TOP or ORDER BY added.
                       SelectDataTable = FunctionSet.ExecuteFill(context, Sql, null, true, false);
                    }
                    //完成之后需要判断线程是否开启
                    if (!ThreadState)
                    {
                        throw new Exception("线程被关闭");
                    }
                    // The lambda captures RowCount, IDName and SelectDataTable, so the grid mode
                    // chosen here matches the query path that was actually taken.
                    RunOnUiThread(() =>
                    {
                        //数据列表设置赋值  
                        if (RowCount > Select_RowCount)
                        {
                            if (IDName != "")
                            {
                                // The paged form passes the query, the page size (used twice), the
                                // total count and the key column. The temporary table name is left
                                // empty because the rows came straight from the source query.
                                GridView1.Set_SourceDataTable(SelectDataTable, true, Sql, Select_RowCount, Select_RowCount, RowCount, Temporary_AutoID, "");
                            }
                            else
                            {
                                // Here the rows came from the temporary table, so its name is
                                // passed so that further pages are read from it.
                                GridView1.Set_SourceDataTable(SelectDataTable, true, Sql, Select_RowCount, Select_RowCount, RowCount, Temporary_AutoID, Temporary_TableName);
                            }
                        }
                        else
                        {
                            // A false flag and zero counts put the grid in single-page mode.
                            GridView1.Set_SourceDataTable(SelectDataTable, false, "", 0, 0, 0, "", "");
                        }
                        try
                        {
                            progressBarDialog.Dismiss();
                        }
                        catch { }
                    });
                    // Returns so that the shared UI update at the end of the method does not run
                    // again for this path.
                    return;
                }
                else
                {

                    if (CommonVariable.System_IsPDA)
                    {
                        // On PDA devices the cap is added as a trailing LIMIT clause.
                        SelectDataTable = FunctionSet.ExecuteFill(context, Sql + " limit 500", null, true, false);
                    }
                    else
                    {
                        // On other devices a TOP 500 prefix is added only when the query text does
                        // not already contain LIMIT or TOP, so an existing cap is left as it is.
                        if (Sql.ToUpper().Contains("LIMIT".ToUpper()) || Sql.ToUpper().Contains("TOP".ToUpper()) || Sql.ToUpper().Contains("TOP".ToUpper()))
                        {
                            SelectDataTable = FunctionSet.ExecuteFill(context, Sql, null, true, false);
                        }
                        else
                        {
                            // The prefix goes at the very start of the stored text, so that text
                            // is expected to continue directly after "top 500".
                            SelectDataTable = FunctionSet.ExecuteFill(context, "top 500 " + Sql + " ", null, true, false);
                        }
                       
                    }

                    //完成之后需要判断线程是否开启
                    if (!ThreadState)
                    {
                        // A cancel made during the query stops here, before the grid is updated.
                        throw new Exception("线程被关闭");
                    }
                    RunOnUiThread(() =>
                   {
                       //数据列表设置赋值
                       GridView1.Set_SourceDataTable(SelectDataTable, false, "", 0, 0, 0, "", "");
                       try
                       {
                           progressBarDialog.Dismiss();
                       }
                       catch { }
                   });
                }
                //完成之后需要判断线程是否开启
                if (!ThreadState)
                {
                    throw new Exception("线程被关闭");
                }
                // This update runs only on the uncounted path, because the counted path has
                // already returned.
                RunOnUiThread(() =>
                {
                    //数据列表设置赋值
                    GridView1.Set_SourceDataTable(SelectDataTable, false, "", 0, 0, 0, "", "");
                    try
                    {
                        progressBarDialog.Dismiss();
                    }
                    catch { }
                });
            }
            catch (Exception ex)
            {
                RunOnUiThread(() =>
                {
                    try
                    {
                        progressBarDialog.Dismiss();
                    }
                    catch { }
                    // The cancel text works as a marker. A cancel, or a connection failure already
                    // reported above, closes the dialog quietly, while any other error is shown to
                    // the user.
                    if (ex.Message != "线程被关闭")
                    {
                        FunctionSet.MessgeError(context, ex, ex.Message, "提示：", "确定", true);
                    }
                });
            }
       
        }


        /// <summary>
        /// 列编辑后产生的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Changed_Column(object sender, EventArgs e)
        {
            // Errors while saving the layout are swallowed so that a failed save never breaks grid
            // editing.
            try
            {
                string str = "";
                // Rebuilds the layout string from the grid's current column list in display order.
                for (int i = 0; i < GridView1.DataGroidColumnList.Count; i++)
                {
                    DataGridColumn mDataGridColumn = GridView1.DataGroidColumnList[i];
                    // The helper column named Temporary_Column is left out of the saved layout.
                    if (mDataGridColumn.DataColumn_BindColumn != "Temporary_Column")
                    {
                        // A pipe goes before every entry except the first. For example, columns X,
                        // Temporary_Column and Y give "X|Y", where each entry is the column
                        // object's string form.
                        if (!String.IsNullOrWhiteSpace(str))
                        {
                            str = str + "|";
                        }
                        str = str + mDataGridColumn;
                    }
                }
                //保存数据
                Local_Report_ShowColumn = str;
                // Saved under the same per-report key that OnCreate reads, so the edited layout is
                // used the next time this report opens.
                FunctionSet.SaveLoginSetValue(this, "Local_Report_ShowColumn" + ReportName, Local_Report_ShowColumn, true, "");
            }
            catch { }
        }

        /// <summary>
        /// 还原默认后的事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public void Reduction_Column(object sender, EventArgs e)
        {
            try
            {
                // Restores the default column list that came from the Intent, reapplies it to the
                // grid and overwrites the saved layout.
                Local_Report_ShowColumn = BillDetail_ShowColumn;
                GridView1.SetDataGroidColumn(Local_Report_ShowColumn);
                FunctionSet.SaveLoginSetValue(this, "Local_Report_ShowColumn" + ReportName, Local_Report_ShowColumn, true, "");

            }
            catch { }
        }

        /// <summary>
        /// 列表子项长按事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void ListView_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
        }

        /// <summary>
        /// 点击单据名称的时候跳转商品名称列
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        public virtual void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Any failure, such as a missing column or a row index out of range, makes the tap do
            // nothing.
            try
            {
                //商品明细查询语法和显示列都不为空才能向下跳转
                if (GoodsDetail_Select_SqlStr != "" && GoodsDetail_ShowColumn != "" )
                {
                    //获取鼠标点击的单据编号
                    string BillID = GridView1.SourceData.Rows[e.Position][BillIDColumn].ToString();
                    //进行条件判断组合
                    string Sqlstr = "select * from (" + GoodsDetail_Select_SqlStr + ") where " + GoodsIDColumn + "='" + BillID.Replace("'", "''") + "'";//根据单据信息查询出来的所有的商品
                    // The tapped row's BillIDColumn value becomes a filter on GoodsIDColumn around
                    // the goods query. Single quotes are doubled for the SQL literal, so O'Neil
                    // becomes 'O''Neil'. e.Position is used directly as a row index into
                    // SourceData.
                    Intent Report_Bill_Detail_Intent = new Intent(this, typeof(Report_Goods_Detail_Activity));
                    Bundle bundle = new Bundle();
                    bundle.PutString("ReportName", ReportName);
                    bundle.PutString("GoodsDetail_Select_SqlStr", Sqlstr);
                    bundle.PutString("GoodsDetail_ShowColumn", GoodsDetail_ShowColumn);
                    // The same bundle is attached as extras and also passed as the activity
                    // options argument of StartActivity.
                    Report_Bill_Detail_Intent.PutExtras(bundle);
                    //跳转对应的功能模块
                    StartActivity(Report_Bill_Detail_Intent, bundle);
                }

            }
            catch
            {

            }
        }

    }
}
