/*
 * Shows the goods lines of a document in a scrollable grid. OnCreate reads the report title, query
 * text and column layout from the launching Intent, builds the grid and restores any column layout
 * saved under a per-report key. It then runs Thread_Select_SqlStr on a background task behind a
 * progress dialog; the worker queries the database and hands the resulting DataTable back to the
 * UI thread. Is_Run_Main is the shared cancel flag: the dialog's cancel button clears it, and the
 * worker checks it between steps and leaves through an "Exit_Back" exception that shows no error.
 * Changed_Column and Reduction_Column keep the saved layout in step with the grid's column edits.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using System;
using System.Linq;
using Android.Views;
using FentaRix;
using System.Threading.Tasks;
using System.Data;
using System.Runtime.CompilerServices;

namespace AndroidSystem
{
    /// <summary>
    /// 商品明细
    /// </summary>
    [Activity(Label = "单据商品明细")]
    public class Report_Goods_Detail_Activity : Activity
    {
        /// <summary>
        /// 窗口
        /// </summary>
        User_ProgressBarDialog My_ProgressBar;
        /// <summary>
        /// 列表显示
        /// </summary>
        DataGrid_HorizontalScrollView mDataGrid_HorizontalScrollView;

        /// <summary>
        /// 标题串
        /// </summary>
        string Report_Type = "";

        /// <summary>
        /// 单据商品明细SQL
        /// </summary>
        public string GoodsDetail_Select_SqlStr = "";

        /// <summary>
        /// 单据商品明细列显示
        /// </summary>
        public string GoodsDetail_ShowColumn = "";

        /// <summary>
        ///  本地存储显示列
        /// </summary>
        public string Local_Report_ShowColumn = "";

        /// <summary>
        /// 每页行数
        /// </summary>
        int EveryPage_RowCount = 500;

        /// <summary>
        /// 默认分解
        /// </summary>
        string Default_GroupBy = "§Group By 编号§";

        /// <summary>
        /// 临时ID名称显示
        /// </summary>
        string TemporaryID_Name = "";

        /// <summary>
        /// 临时ID
        /// </summary>
        string TemporaryID = "";

        /// <summary>
        /// 主线程运行
        /// </summary>
        bool Is_Run_Main = true;


        /// <summary>
        /// Sets up the screen, wires the grid's column and row events, and starts the query in the
        /// background. Any exception during setup is swallowed by the outer catch, so a failed
        /// setup leaves a partly built screen rather than closing the activity.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            try
            {
                // Android requires window features to be requested before SetContentView, so this
                // call must stay ahead of the layout inflation.
                RequestWindowFeature(WindowFeatures.NoTitle);
                SetContentView(Resource.Layout.Report_Detail);
                RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;

                // The left header button is the back action and simply closes this activity.
                Button BtnLeft = FindViewById<Button>(Resource.Id.Report_Detail_BtnLeft);
                BtnLeft.Click += delegate
                {
                    Finish();
                };
                // Each extra is read in its own try block so that a failure on one does not skip
                // the others. GetStringExtra returns null for a missing key rather than throwing.
                try
                {
                    Report_Type = Intent.GetStringExtra("Report_Type");
                }
                catch
                {
                }
                try
                {
                    GoodsDetail_Select_SqlStr = Intent.GetStringExtra("GoodsDetail_Select_SqlStr");
                }
                catch
                {
                }
                try
                {
                    GoodsDetail_ShowColumn = Intent.GetStringExtra("GoodsDetail_ShowColumn");
                }
                catch
                {
                }

                // A null Report_Type concatenates as an empty string, so the title then reads just
                // "明细"; a type "X" gives "X明细".
                Title = Report_Type + "明细";

                LinearLayout LL_Test = FindViewById<LinearLayout>(Resource.Id.Line_Test);
                // The grid is built in code and placed inside the Line_Test placeholder. Its
                // LayoutParameters are supplied by the parent during AddView, which is why width
                // and height are adjusted only after the view is added.
                mDataGrid_HorizontalScrollView = new DataGrid_HorizontalScrollView(this);
                LL_Test.AddView(mDataGrid_HorizontalScrollView);
                mDataGrid_HorizontalScrollView.LayoutParameters.Height = ViewGroup.LayoutParams.MatchParent;
                mDataGrid_HorizontalScrollView.LayoutParameters.Width = ViewGroup.LayoutParams.MatchParent;
                // Turns on the totals row and the row-number column for the grid.
                mDataGrid_HorizontalScrollView.IsShow_SumRow = true;
                mDataGrid_HorizontalScrollView.IsShow_RowSN = true;

                // A layout saved by Changed_Column or Reduction_Column is stored per report type
                // under the key "单据商品明细_" plus Report_Type. When nothing is saved, the empty
                // default falls back to the column list passed in the Intent.
                Local_Report_ShowColumn = Global_Variables.FunctionSet.ReadLoginSetValue(this, "单据商品明细_" + Report_Type, "");
                if (Local_Report_ShowColumn == "")
                {
                    Local_Report_ShowColumn = GoodsDetail_ShowColumn;
                }
                mDataGrid_HorizontalScrollView.SetDataGroidColumn(Local_Report_ShowColumn);
                // These handlers persist the user's column edits and restore the Intent's original
                // layout.
                mDataGrid_HorizontalScrollView.ChangedColumnList_Event += Changed_Column;
                mDataGrid_HorizontalScrollView.ReductionColumnList_Event += Reduction_Column;
                // Row click handlers are attached only when the grid exposes a list view. The
                // handlers are virtual and empty here, so a derived activity can supply their
                // behaviour.
                if (mDataGrid_HorizontalScrollView.DataGrid_ListView != null)
                {
                    mDataGrid_HorizontalScrollView.DataListView_ItemClick += ListView_ItemClick;
                    mDataGrid_HorizontalScrollView.DataListView_ItemLongClick += ListView_ItemLongClick;
                }

                My_ProgressBar = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
                // The flag is reset before the worker starts, because the cancel button below is
                // the only place that clears it.
                Is_Run_Main = true;
                My_ProgressBar.SetTitle("系统提示");
                My_ProgressBar.SetMessage("正在获取单据商品明细,请稍后...");
                // Cancel only clears Is_Run_Main. A query already running on the server is not
                // interrupted, and the worker stops at its next flag check.
                My_ProgressBar.SetButton("取消", (s, e) =>
                {
                    try
                    {
                        Is_Run_Main = false;
                    }
                    catch
                    { }
                });
                // The dialog cannot be dismissed by back or an outside tap, so the cancel button
                // is the only way for the user to stop the load.
                My_ProgressBar.SetCancelable(false);
                My_ProgressBar.Show();

                // The query runs off the UI thread. Every later touch of the grid or dialog goes
                // back through RunOnUiThread.
                Task.Factory.StartNew(() =>
                {
                    Thread_Select_SqlStr(this);
                });
            }
            catch
            {
            }
        }

        /// <summary>
        ///  查询
        /// </summary>
        /// <param name="e">上下文(用于数据连接)</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        void Thread_Select_SqlStr(Context e)
        {
            // The worker signals "stop quietly" by throwing an Exception whose message is
            // "Exit_Back". The catch below dismisses the dialog and reports only other exceptions.
            try
            {
                // Unreachable server: the worker shows its own connection message first, then
                // throws Exit_Back so that no second error dialog appears.
                if (!Global_Variables.FunctionSet.Ping_IP(Global_Variables.Struct_SqlMessage.Sql_IP, Global_Variables.Struct_SqlMessage.Sql_Port))
                {
                    RunOnUiThread(() =>
                    {
                        My_ProgressBar.Dismiss();
                        Global_Variables.FunctionSet.MessgeError(e, new Exception("无法连接数据服务器,请检查设备内是否正常连接Wi-Fi"), "无法连接数据服务器,请检查设备内是否正常连接Wi-Fi", "");
                    });
                    throw new Exception("Exit_Back");
                }
                if (!Is_Run_Main)
                {
                    throw new Exception("Exit_Back");
                }

                DataTable tempDataTable = new DataTable();
                if (!Is_Run_Main)
                {
                    throw new Exception("Exit_Back");
                }
                int RowCount = 0;
                string Sql = GoodsDetail_Select_SqlStr;

                // When TemporaryID is non-empty, the rows are counted first to decide between a
                // paged fetch and a full fetch. Otherwise the else branch fetches without paging.
                if (TemporaryID != "")
                {
                    // The count wraps the query as a derived table aliased Select_Paging_IQ. The
                    // same alias is reused by the paging queries below.
                    RowCount = Convert.ToInt32(Global_Variables.FunctionSet.ExecuteScalar(e, "Select Count(*)From(" + Sql + ")Select_Paging_IQ", null, true));

                    string IDName = "";
                    // Paging applies only when the count exceeds EveryPage_RowCount (500). For
                    // example, 1200 rows take this branch, while 300 rows fall to the full fetch
                    // further down.
                    if (RowCount > EveryPage_RowCount)
                    {
                        if (!Is_Run_Main)
                        {
                            throw new Exception("Exit_Back");
                        }
                        // On a PDA the first page is fetched with a Limit clause, e.g. "Limit
                        // 500". The other path builds server-side statements that rely on a
                        // temporary table.
                        if (Global_Variables.CommonVariable.System_IsPDA)
                        {
                            tempDataTable = Global_Variables.FunctionSet.ExecuteFill(e, "Select *From(" + Sql +
                                ")Select_Paging_IQ Limit " + EveryPage_RowCount, null, true);
                        }
                        else
                        {
                            // DB_NAME(DB_ID(...)) asks the server whether an object named
                            // TemporaryID resolves. A non-empty result is used as the table of
                            // already-fetched 编号 values.
                            IDName = Global_Variables.FunctionSet.ExecuteScalar(e, "Select DB_NAME(DB_ID('" + TemporaryID + "')) As DB_Name ", null, false).ToString();
                            if (IDName != "")
                            {
                                if (!Is_Run_Main)
                                {
                                    throw new Exception("Exit_Back");
                                }
                                tempDataTable = Global_Variables.FunctionSet.ExecuteFill(e, "exec(" + EveryPage_RowCount.ToString() +
                                    "+'Select * from [dbo].[" + Sql + "]as Select_Paging_IQ')" +
                                    "AND [Select_Paging_IQ].[编号]NOT IN(Select[编号] FROM[" + IDName + "]-- 临时表中已存储的编码"
                                    , null, true);
                                // The resolved name is kept so that the grid can continue paging
                                // against the same table.
                                TemporaryID_Name = IDName;
                            }
                            else
                            {
                                if (!Is_Run_Main)
                                {
                                    throw new Exception("Exit_Back");
                                }
                                // When the name does not resolve, a table is created from
                                // Default_GroupBy and filled with that column from the query
                                // before the first page is read.
                                Global_Variables.FunctionSet.ExecuteNonQuery(e, "CREATE TABLE " + Default_GroupBy, null, false);

                                Global_Variables.FunctionSet.ExecuteNonQuery(e, "INSERT INTO[" + TemporaryID_Name + "]" +
                                    "SELECT " + Default_GroupBy + " FROM(" + Sql + ")Select_Paging_IQ", null, false);
                                tempDataTable = Global_Variables.FunctionSet.ExecuteFill(e, "exec(" + EveryPage_RowCount.ToString() +
                                    "+'Select * from [dbo].[" + Default_GroupBy + "]as Select_Paging_IQ')" +
                                    "AND [Select_Paging_IQ].[编号]NOT IN(Select[编号] FROM[" + TemporaryID_Name + "]-- 临时表中已存储的编码"
                                    , null, true);
                            }
                        }
                    }
                    else
                    {
                        // Count at or below the page size: the whole query is loaded in one fetch.
                        tempDataTable = Global_Variables.FunctionSet.ExecuteFill(e, Sql, null, true);
                    }

                    if (!Is_Run_Main)
                    {
                        throw new Exception("Exit_Back");
                    }

                    // The grid is bound on the UI thread. RowCount, IDName and tempDataTable are
                    // captured by the lambda, so their values from this run are the ones used.
                    RunOnUiThread(() =>
                    {

                        // Paged results pass true with the query, page size, total count and
                        // temporary table name. The last argument is Default_GroupBy only when the
                        // table was created here rather than found.
                        if (RowCount > EveryPage_RowCount)
                        {
                            if (IDName != "")
                            {
                                mDataGrid_HorizontalScrollView.Set_SourceDataTable(tempDataTable, true, Sql, EveryPage_RowCount, EveryPage_RowCount, RowCount, TemporaryID_Name, "");
                            }
                            else
                            {
                                mDataGrid_HorizontalScrollView.Set_SourceDataTable(tempDataTable, true, Sql, EveryPage_RowCount, EveryPage_RowCount, RowCount, TemporaryID_Name,
                                    Default_GroupBy);
                            }
                        }
                        else
                        {
                            // A single-fetch result is bound with paging off and empty paging
                            // arguments.
                            mDataGrid_HorizontalScrollView.Set_SourceDataTable(tempDataTable, false, "", 0, 0, 0, "", "");
                        }
                        // Dismiss is wrapped so that a failure there cannot escape the UI
                        // callback.
                        try
                        {
                            My_ProgressBar.Dismiss();
                        }
                        catch
                        { }
                    });
                }
                else
                {
                    // Without a temporary ID, a PDA runs the query with the Select_Paging_IQ alias
                    // appended. Other devices choose between a raw query and a capped one.
                    if (Global_Variables.CommonVariable.System_IsPDA)
                    {
                        tempDataTable = Global_Variables.FunctionSet.ExecuteFill(e, Sql + " Select_Paging_IQ", null, true);
                    }
                    else
                    {
                        // The keyword test is case-insensitive because both sides are upper-cased.
                        // A query containing ORDER BY, GROUP BY or UNION ALL is sent unchanged and
                        // is not wrapped in a derived table.
                        if (Sql.ToUpper().Contains("Order by".ToUpper()) || Sql.ToUpper().Contains("Group By".ToUpper())
                            || Sql.ToUpper().Contains("Union All".ToUpper()))
                        {
                            tempDataTable = Global_Variables.FunctionSet.ExecuteFill(e, Sql, null, true);
                        }
                        else
                        {
                            // A plain query is capped with TOP 1000; "select * from t" becomes
                            // "SELECT Top 1000 Select_Paging_IQ.* FROM (select * from t)
                            // Select_Paging_IQ".
                            tempDataTable = Global_Variables.FunctionSet.ExecuteFill(e, "SELECT Top 1000 Select_Paging_IQ.* FROM (" + Sql +
                                ") Select_Paging_IQ ", null, true);
                        }
                    }
                    if (!Is_Run_Main)
                    {
                        throw new Exception("Exit_Back");
                    }
                    RunOnUiThread(() =>
                    {
                        mDataGrid_HorizontalScrollView.Set_SourceDataTable(tempDataTable, false, "", 0, 0, 0, "", "");
                        try
                        {
                            My_ProgressBar.Dismiss();
                        }
                        catch
                        { }
                    });
                }
                if (!Is_Run_Main)
                {
                    throw new Exception("Exit_Back");
                }
                RunOnUiThread(() =>
                {
                    mDataGrid_HorizontalScrollView.Set_SourceDataTable(tempDataTable, false, "", 0, 0, 0, "", "");
                    try
                    {
                        My_ProgressBar.Dismiss();
                    }
                    catch
                    { }
                });
            }
            catch (Exception ex)
            {
                // Every exit path, including cancel and connection failure, ends here or in a
                // success callback. This guarantees the non-cancelable dialog is dismissed.
                RunOnUiThread(() =>
                {
                    try
                    {
                        My_ProgressBar.Dismiss();
                    }
                    catch
                    { }
                    // The Exit_Back sentinel is filtered out; any other exception is shown with
                    // its message and the tag "单据商品明细_Thread_Select_SqlStr".
                    if (ex.Message != "Exit_Back")
                    {
                        Global_Variables.FunctionSet.MessgeError(e, ex, ex.Message, "",
                            "单据商品明细_Thread_Select_SqlStr");
                    }
                });
            }
        }

        /// <summary>
        ///列  按键改变事件
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Changed_Column(object sender, EventArgs e)
        {
            // Rebuilds the layout string from the grid's current columns and saves it, so the next
            // opening of this report type restores it.
            try
            {
                string LocalColumnList = "";
                for (int g = 0; g < mDataGrid_HorizontalScrollView.DataGroidColumnList.Count; g++)
                {
                    DataGridColumn _DataColumn = mDataGrid_HorizontalScrollView.DataGroidColumnList[g];
                    // Only columns with a bound data column are kept, joined by "§§". Bound
                    // columns A and B plus one unbound column give "A§§B".
                    if (_DataColumn.DataColumn_BindColumn != "")
                    {
                        // The separator goes before every item except the first, so the string has
                        // no leading or trailing "§§".
                        if (!string.IsNullOrWhiteSpace(LocalColumnList))
                        {
                            LocalColumnList += "§§";
                        }
                        LocalColumnList += _DataColumn.ToString();
                    }
                }
                Local_Report_ShowColumn = LocalColumnList;
                // The layout is saved under the same per-report key that OnCreate reads.
                Global_Variables.FunctionSet.SaveLoginSetValue(this, "单据商品明细_" + Report_Type, Local_Report_ShowColumn, true, "");
            }
            catch
            { }
        }

        /// <summary>
        /// 列  按键还原事件
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Reduction_Column(object sender, EventArgs e)
        {
            // Discards the user's layout and restores the column list received in the Intent.
            // Saving it as well means later openings also start from the original layout.
            try
            {
                Local_Report_ShowColumn = GoodsDetail_ShowColumn;
                // The grid is reset explicitly here, unlike in Changed_Column, where the grid
                // already holds the new layout.
                mDataGrid_HorizontalScrollView.SetDataGroidColumn(Local_Report_ShowColumn);
                Global_Variables.FunctionSet.SaveLoginSetValue(this, "单据商品明细_" + Report_Type, Local_Report_ShowColumn, true, "");
            }
            catch
            { }
        }

        /// <summary>
        /// 长按项监听
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void ListView_ItemLongClick(object sender, AdapterView.ItemLongClickEventArgs e)
        {
        }

        /// <summary>
        /// 项点击监听
        /// </summary>
        /// <param name="sender">对象</param>
        /// <param name="e">事件</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public virtual void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
        }
    }
}
