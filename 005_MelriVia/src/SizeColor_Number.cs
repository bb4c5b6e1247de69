/*
 * Shows a stock-quantity grid for one shop, colour and size, with a locked first column. OnCreate
 * reads the three IDs from the intent, shows a progress dialog with a cancel button and starts a
 * worker thread running SelectData. The worker queries the stock, pivots it with
 * SizeColor_ChangeClass and checks the shared IsContinue flag between steps. It then hands control
 * back to the UI thread, which dismisses the dialog and calls Fill_Ctrl to build the grid from
 * TheDataTable. Cancelling or an error also dismisses the dialog, and only a real error is
 * reported.
 */
using System;
using System.Threading;
using System.Data;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Graphics;//颜色字体类相关
using FentaRix;
using static FentaRix.Global_Variables;//公共函数相关
using System.Threading.Tasks;//异步

namespace MelriVia
{
    [Activity(Label = "颜色尺码-库存明细")]
    public class SizeColor_Number : Activity
    {
        //---------------------------------------------
        private string ColorID = "";

        private string SizeID = "";

        private string ShopID = "";

        /// <summary>
        /// Worker thread that runs SelectData. OnCreate starts another one only when this is null
        /// or not in the Running state.
        /// </summary>
        private Thread LoadThread;

        /// <summary>
        /// Assigned on the worker thread and read by Fill_Ctrl on the UI thread. The read only
        /// happens after the worker has posted its RunOnUiThread callback.
        /// </summary>
        private DataTable TheDataTable = new DataTable();

        private User_ProgressBarDialog TheProgressDialog;

        /// <summary>
        /// Cancellation flag. The dialog button clears it, and SelectData polls it only between its
        /// steps, so a query already in progress runs to completion first.
        /// </summary>
        private bool IsContinue = true;

        /// <summary>
        /// Builds the grid out of views. Locked-column cells go in a left vertical scroller. The
        /// other columns go in a body that scrolls both ways, and their headers go in a separate
        /// horizontal strip. Scrollers are paired so the pieces move together. It must run on the
        /// UI thread and only appends views.
        /// </summary>
        public void Fill_Ctrl()
        {
            try
            {
                // Column 0 is pinned to the left strip. A negative value would put every column in
                // the scrolling body and give the first header cell the Head1 style.
                int LockColumn = 0;
                int TableWidth = FentaRix.Global_Variables.FunctionSet.GetAndroid_Width(80);
                int Table_Height = FentaRix.Global_Variables.FunctionSet.GetAndroid_Height(60);
                // Text size is a base of 15 plus the global size offset. Widths and heights are
                // scaled by the GetAndroid_* helpers.
                int Table_TextSize = 15 + FentaRix.Global_Variables.CommonVariable.System_TextSize;

                int LockCW = FentaRix.Global_Variables.FunctionSet.GetAndroid_Width(120);

                Color LockRC_FontColor = Color.Blue;
                Color RcContent_FontColor = Color.Blue;

                LinearLayout Main_Layout = (LinearLayout)FindViewById(Resource.Id.DataGridView_Main_Layout);
                LinearLayout Column_Layout = (LinearLayout)FindViewById(Resource.Id.Column_First_LinearLayout);

                // The left scroller holds only locked-column cells, one per row, stacked
                // vertically.
                User_ScrollView Vertical_ScrollView_Left = new User_ScrollView(this);
                LinearLayout Line_Left_LinearLayout = new LinearLayout(this);

                Column_Layout.AddView(Vertical_ScrollView_Left);
                // Layout params are changed after AddView because the view gets its params from
                // the parent when it is added.
                Vertical_ScrollView_Left.LayoutParameters.Width = LinearLayout.LayoutParams.WrapContent;
                Vertical_ScrollView_Left.LayoutParameters.Height = LinearLayout.LayoutParams.FillParent;
                Vertical_ScrollView_Left.AddView(Line_Left_LinearLayout);
                Line_Left_LinearLayout.LayoutParameters.Width = LinearLayout.LayoutParams.WrapContent;
                Line_Left_LinearLayout.LayoutParameters.Height = LinearLayout.LayoutParams.FillParent;
                Line_Left_LinearLayout.Orientation = Orientation.Vertical;

                User_ScrollView Vertical_ScrollView_Right = new User_ScrollView(this);

                Column_Layout.AddView(Vertical_ScrollView_Right);
                Vertical_ScrollView_Right.LayoutParameters.Width = LinearLayout.LayoutParams.FillParent;
                Vertical_ScrollView_Right.LayoutParameters.Height = LinearLayout.LayoutParams.FillParent;

                LinearLayout Line_Right_LinearLayout = new LinearLayout(this);


                Vertical_ScrollView_Right.AddView(Line_Right_LinearLayout);
                Line_Right_LinearLayout.LayoutParameters.Width = LinearLayout.LayoutParams.FillParent;
                Line_Right_LinearLayout.LayoutParameters.Height = LinearLayout.LayoutParams.FillParent;

                Line_Right_LinearLayout.Orientation = Orientation.Vertical;

                //--------------------------------------------------------------------------        
                TextView Head_First_TextView = (TextView)FindViewById(Resource.Id.DataGridView_Head_First_TextView);

                LinearLayout Head_First_LinearLayout = (LinearLayout)FindViewById(
                  Resource.Id.DataGridView_Head_First_LinearLayout);

                LinearLayout RightRC_LeftHead_Layout = new LinearLayout(this);

                // This horizontal scroller holds the body rows, not a header. It sits inside the
                // right vertical scroller, so the values scroll both vertically and horizontally.
                User_HorizontalScrollView RightRC_RightHead_Horizontal = new User_HorizontalScrollView(this);


                Line_Right_LinearLayout.AddView(RightRC_RightHead_Horizontal);
                RightRC_RightHead_Horizontal.LayoutParameters.Width = LinearLayout.LayoutParams.FillParent;
                RightRC_RightHead_Horizontal.LayoutParameters.Height = LinearLayout.LayoutParams.WrapContent;

                RightRC_RightHead_Horizontal.AddView(RightRC_LeftHead_Layout);
                RightRC_LeftHead_Layout.Orientation = Orientation.Vertical;

                RightRC_LeftHead_Layout.LayoutParameters.Width = LinearLayout.LayoutParams.WrapContent;
                RightRC_LeftHead_Layout.LayoutParameters.Height = LinearLayout.LayoutParams.WrapContent;

                LinearLayout RightRC_RightHead_Layout = new LinearLayout(this);
                // The header strip goes into the fixed header layout outside the vertical
                // scrollers, so column names stay visible while rows scroll.
                User_HorizontalScrollView Head_First_Horizontal = new User_HorizontalScrollView(this);


                Head_First_LinearLayout.AddView(Head_First_Horizontal);
                Head_First_Horizontal.LayoutParameters.Width = LinearLayout.LayoutParams.FillParent;
                Head_First_Horizontal.LayoutParameters.Height = LinearLayout.LayoutParams.WrapContent;

                Head_First_Horizontal.AddView(RightRC_RightHead_Layout);
                RightRC_RightHead_Layout.Orientation = Orientation.Horizontal;

                // Horizontal scrolling of the header and the body is linked both ways. Vertical
                // scrolling of the left and right strips is linked too, so locked cells stay
                // beside their rows.
                Head_First_Horizontal.Synchronous_ScrollView = RightRC_RightHead_Horizontal;
                RightRC_RightHead_Horizontal.Synchronous_ScrollView = Head_First_Horizontal;

                Vertical_ScrollView_Right.Synchronous_ScrollView = Vertical_ScrollView_Left;
                Vertical_ScrollView_Left.Synchronous_ScrollView = Vertical_ScrollView_Right;

                RightRC_RightHead_Layout.LayoutParameters.Height = LinearLayout.LayoutParams.WrapContent;

                // The header strip's width reserves space for every column except the locked one.
                // With 5 columns and TableWidth 200 px that is 800 px, matching the header
                // cells added below, 4 × 200 = 800 px.
                RightRC_RightHead_Layout.LayoutParameters.Width = (TheDataTable.Columns.Count - (LockColumn >= 0 ? 1 : 0)) * TableWidth;


                // Body height is rows × row height. For example, 12 rows at a Table_Height of 90
                // px give 1080 px.
                RightRC_RightHead_Horizontal.LayoutParameters.Height = TheDataTable.Rows.Count * Table_Height;

                //填充右边上边标题
                bool TheFirstColumn = true;
                for (int i = 0; i < TheDataTable.Columns.Count; i++)
                {
                    // Skipping the locked column here and in the value loop keeps each header cell
                    // above its value column.
                    if (i != LockColumn)
                    {
                        TextView Head_TextView = new TextView(this);
                        Head_TextView.TextSize = Table_TextSize;
                        Head_TextView.SetSingleLine(true);

                        RightRC_RightHead_Layout.AddView(Head_TextView);
                        Head_TextView.LayoutParameters.Width = TableWidth;
                        Head_TextView.LayoutParameters.Height = Table_Height;

                        Head_TextView.SetTextColor(LockRC_FontColor);

                        Head_TextView.SetPadding(8, 8, 8, 8);

                        Head_TextView.Gravity = GravityFlags.Center;

                        Head_TextView.Text = TheDataTable.Columns[i].ColumnName;


                        if ((TheFirstColumn) && (LockColumn < 0))
                        {
                            Head_TextView.SetBackgroundResource(Resource.Drawable.CSS_GridData_Head1);
                        }
                        else
                        {
                            Head_TextView.SetBackgroundResource(Resource.Drawable.CSS_GridData_Head2);
                        }

                        TheFirstColumn = false;
                    }
                }


                //填充内容
                for (int i = 0; i < TheDataTable.Rows.Count; i++)
                {

                    // Each row adds one cell to the left strip and one row layout to the body.
                    // Both use Table_Height, so the linked vertical scrolling keeps them level.
                    if (LockColumn >= 0)
                    {
                        TextView Lock_TextView = new TextView(this);
                        Lock_TextView.TextSize = Table_TextSize;
                        Lock_TextView.SetSingleLine(true);

                        Line_Left_LinearLayout.AddView(Lock_TextView);
                        // Locked cells use the wider LockCW instead of TableWidth.
                        Lock_TextView.LayoutParameters.Width = LockCW;
                        Lock_TextView.LayoutParameters.Height = Table_Height;

                        Lock_TextView.SetTextColor(LockRC_FontColor);

                        Lock_TextView.SetPadding(8, 8, 8, 8);

                        Lock_TextView.Gravity = GravityFlags.Center;

                        // Column 0 of the row supplies the locked cell text.
                        Lock_TextView.Text = TheDataTable.Rows[i][LockColumn].ToString();

                        Lock_TextView.SetBackgroundResource(Resource.Drawable.CSS_GridData_LockColumn);
                    }

                    // A LinearLayout defaults to horizontal orientation, so this row's value cells
                    // sit side by side.
                    LinearLayout RightRC_RightA_Layout = new LinearLayout(this);

                    RightRC_LeftHead_Layout.AddView(RightRC_RightA_Layout);
                    RightRC_RightA_Layout.LayoutParameters.Width = LinearLayout.LayoutParams.FillParent;
                    RightRC_RightA_Layout.LayoutParameters.Height = LinearLayout.LayoutParams.FillParent;

                    for (int j = 0; j < TheDataTable.Columns.Count; j++)
                    {
                        if (j != LockColumn)
                        {
                            TextView Value_TextView = new TextView(this);
                            Value_TextView.TextSize = Table_TextSize;
                            Value_TextView.SetSingleLine(true);

                            RightRC_RightA_Layout.AddView(Value_TextView);
                            Value_TextView.LayoutParameters.Width = TableWidth;
                            Value_TextView.LayoutParameters.Height = Table_Height;

                            Value_TextView.SetTextColor(RcContent_FontColor);

                            Value_TextView.SetPadding(8, 8, 8, 8);

                            Value_TextView.Gravity = GravityFlags.Center;

                            // A DBNull cell renders as an empty string through ToString.
                            Value_TextView.Text = TheDataTable.Rows[i][j].ToString();

                            Value_TextView.SetBackgroundResource(Resource.Drawable.CSS_GridData_Value);

                        }
                    }
                }
            }
            catch (Exception TheException)
            {
                //用户自定义类-出现错误提示窗口
                FentaRix.Global_Variables.FunctionSet.MessgeError(
                  this, TheException, "", "遍历-加载Datatable错误", "", true);
            }
        }

        /// <summary>
        /// Only clears the flag and does not stop the thread. The worker stops at its next check,
        /// and the thrown cancellation exception skips the error dialog.
        /// </summary>
        private void Cancel_Click(object _Obj, EventArgs _EventArgs)
        {
            try
            {
                IsContinue = false;
            }
            catch
            {
            }
        }

        /// <summary>
        /// Sets up the screen, reads the IDs, shows the progress dialog and starts the background
        /// load.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            try
            {
                //设置使用的布局文件
                SetContentView(Resource.Layout.DataGridView_Table);

                // Locks the screen to portrait for this grid.
                RequestedOrientation = Android.Content.PM.ScreenOrientation.Portrait;

                try
                {
                    ShopID = Intent.GetStringExtra("ShopID");
                }
                catch
                {
                }

                try
                {
                    SizeID = Intent.GetStringExtra("SizeID");
                }
                catch
                {
                }

                try
                {
                    ColorID = Intent.GetStringExtra("ColorID");
                }
                catch
                {
                }

                // The dialog is created and shown before the worker starts, so both worker paths
                // have a dialog to dismiss.
                TheProgressDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog);
                // Reset before the worker starts, so its first check passes.
                IsContinue = true;
                TheProgressDialog.SetTitle("暂停取消");
                TheProgressDialog.SetMessage("进度条功能演示，点击取消，可以中断后台的取数循环过程");

                TheProgressDialog.SetButton("暂停取消", new EventHandler(Cancel_Click));
                //设置不能响应其它控件的事件，但不能取消
                TheProgressDialog.SetCancelable(false);

                TheProgressDialog.Show();



                // Avoids a second worker while one is in the Running state. Otherwise a new thread
                // replaces the reference.
                if (LoadThread != null)
                {
                    if (LoadThread.ThreadState != ThreadState.Running)
                    {
                        LoadThread = new System.Threading.Thread(SelectData);
                        LoadThread.Start();
                    }
                }
                else
                {
                    LoadThread = new System.Threading.Thread(SelectData);
                    LoadThread.Start();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs on the worker thread. It does query, then pivot, then display. Before and after
        /// each step it throws the cancellation message if IsContinue was cleared.
        /// </summary>
        public void SelectData()
        {
            try
            {
                // Reset so a failed or cancelled load never leaves an older table behind.
                TheDataTable = new DataTable();


                if (IsContinue == false)
                {
                    throw new Exception("用户取消加载");
                }


                // Raw stock rows for the shop, colour and size. The null and empty arguments are
                // passed as they stand.
                TheDataTable = SizeColor_ChangeClass.Get_GoodsColor_StockNum(
                  null, ShopID, ColorID, SizeID, "", "");


                if (IsContinue == false)
                {
                    throw new Exception("用户取消加载");
                }


                // Pivots the stock rows into a two-dimensional table using SizeID. Its first
                // column becomes the locked column in Fill_Ctrl.
                TheDataTable = SizeColor_ChangeClass.StockNumColorSize_To_2D(
                  null,
                  TheDataTable,
                  SizeID,
                  "", "", null);


                if (IsContinue == false)
                {
                    throw new Exception("用户取消加载");
                }


                // Views can only be touched on the UI thread. The dialog is dismissed first, then
                // the grid is built.
                RunOnUiThread(() =>
                {
                    if (TheProgressDialog != null)
                    {
                        TheProgressDialog.Dismiss();
                    }

                    Fill_Ctrl();
                });
            }
            catch (Exception TheException)
            {
                // Every failure, cancellation included, also closes the dialog on the UI thread.
                RunOnUiThread(() =>
                {
                    if (TheProgressDialog != null)
                    {
                        TheProgressDialog.Dismiss();
                    }

                    // The cancellation exception is matched by its message, so only real failures
                    // show the error window.
                    if (TheException.Message != "用户取消加载")
                    {
                        //用户自定义类-出现错误提示窗口
                        FentaRix.Global_Variables.FunctionSet.MessgeError(
                          this, TheException, "", "获取数据错误", "", true);
                    }
                });
            }
        }

        //--------------------------------------
    }
}
