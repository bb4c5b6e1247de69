/*
 * Handles fast barcode entry for the bill check activity: privilege flags, a handler that starts a
 * fast scan, error feedback helpers and a list helper. Starting a scan sets the fast-barcode
 * flags, shows a progress dialog and hands the work to RunAutoCheck on a background task.
 * BarCodeCreate closes that dialog, clears the entry controls, refreshes the summary text and
 * empties the current barcode. Nearly every step swallows its own exceptions.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using System;
using System.Data;
using System.Threading.Tasks;
using System.Timers;
using FentaRix;
using static FentaRix.Global_Variables;

namespace XH_Bill_SN
{
	// 验单引用
	public partial class Bill_SN_Check_Activity:Activity 
	{
		#region *****以下是子类 *****
		// 权限类
		protected class User_Privilege
		{
            /// <summary>
            /// These flags are static, so a change made by one activity instance is seen by every
            /// instance in the process.
            /// </summary>
            public static bool IsBarCodeOnly = false;           // 只能扫条码 车辆禁止使用键盘
            public static bool IsBarCodes_Select = false;       // 可以选择条码
            public static bool IsPriceReadOnly = false;         // 价格只读
            public static bool IsPriceSelect = true;            // 价格选择权限
            public static bool IsNumberReadOnly = false;        // 数量只读

			public static bool IsBill_AddNew = true;			// 新建单据权限
			public static bool IsBill_Change = true;			// 单据修改、审核、作废权限 
            public static bool IsBill_Check = false;            // 审核权限
			public static bool IsPrint = true;		 			// 打印权限
			public static bool IsNotShowPrice = false;	        // 隐藏价格
            public static String ShowStockList = "";            // 可以查看库存的表格
		}
		#endregion

		#region *****以下是事件区 *****
		/// <summary>
		/// Has the EventHandler signature so it can be subscribed to an event. It only sets
		/// IsGridReady to false, and any exception is ignored.
		/// </summary>
		private void ResetProcessingFlag(object sender, EventArgs e)
		{
            try
            {
                try
                {
                    IsGridReady = false;
                }
                catch { }
            } catch { }
		}

        /// <summary>
        /// Does the same as ResetProcessingFlag: it sets IsGridReady to false and ignores errors.
        /// </summary>
        private void ClearProcessingFlag(object sender, EventArgs e)
        {
            try
            {
                try
                {
                    IsGridReady = false;
                }
                catch { }
            } catch { }
        }
		#endregion

		#region *****以下是函数区*****
		#region 菜单事件
        private void CloseActivity(object sender, EventArgs e)
        {
            Finish();
        }
		#endregion

		#region 列表相关

        private void StartFastBarcodeScan(object sender, EventArgs e)
        {
            try
            {
                // Both flags are set before the dialog and the task, so the background work sees
                // fast mode from its start.
                Is_FastBarcode = true;

                barcodeStarted = true;

                // The dialog text includes the current row count of D_DataTable_Source; with 12
                // rows it ends in "当前录入数量12)".
                progressDialog = new User_ProgressBarDialog(this, Resource.Style.MyDialog, "正在加载单据", "正在加载条码记录（当前录入数量" + D_DataTable_Source.Rows.Count.ToString() + ")");
                progressDialog.IsShowBtn = false;
                progressDialog.Show();

                // RunBackgroundWork runs off the UI thread, so the progress dialog stays
                // responsive while it runs.
                Task.Factory.StartNew(RunBackgroundWork);
            }
            catch { }
        }

        private void RunBackgroundWork()
        {
            RunAutoCheck(this);
        }

        private void BarCodeCreate()
        {

            try
            {
                // Dismiss has its own try, so a null or already closed dialog does not stop the
                // clearing steps below.
                try
                {
                    progressDialog.Dismiss();
                }
                catch { }

                Clear_D_CtrlListText_Value();
                Clear_D_CtrlListText_UI();
                // Joins the row count of D_DataTable with two GoodsSumValue results. Each call
                // passes "￥0" as its second argument; with 3 rows the text begins "3行，".
                GoodsNumTextView.Text = D_DataTable.Rows.Count + "行，" + GoodsSumValue(D_Qty_ColumnName, "￥0") + "行，" + GoodsSumValue(M_SqlRow["LowQuantity"].ToString(), "￥0");


                // The current barcode is emptied so the next scan starts with no earlier value.
                currentBarcode = "";
            }
            catch { }
        }
        #endregion 

        #region 条码录入     
        private void AddFastBarcode()
        {
            FastBarcode_Add(this);
        }

        /// <summary>
        /// Removes the first item from the adapter's list. NotifyDataSetChanged then makes the list
        /// view redraw from the changed data.
        /// </summary>
        void RemoveFirstBarcodeItem()
        {
            ((ComboxItemAdapter)List_Barcode.Adapter).ListItem.RemoveAt(0);
            ((BaseAdapter)List_Barcode.Adapter).NotifyDataSetChanged();
        }
       
        /// <summary>
        /// Each of the four feedback methods plays the Codeerr error sound and then vibrates the
        /// device.
        /// </summary>
        void PlayErrorFeedbackOnce()       // 扫码震动
        {
            // 声音
            FunctionSet.Play_Error_Sound(this, this.GetString(Resource.String.Codeerr));
            // 震动
            FunctionSet.Start_Vibration(this);
        }

        void PlayErrorFeedbackAgain()       // 扫码震动
        {
            // 声音
            FunctionSet.Play_Error_Sound(this, this.GetString(Resource.String.Codeerr));
            // 震动
            FunctionSet.Start_Vibration(this);
        }

        void PlayErrorFeedbackRetry()       // 扫码震动
        {
            // 声音
            FunctionSet.Play_Error_Sound(this, this.GetString(Resource.String.Codeerr));
            // 震动
            FunctionSet.Start_Vibration(this);
        }

        void PlayErrorFeedbackFinal()       // 扫码震动
        {
            // 声音
            FunctionSet.Play_Error_Sound(this, this.GetString(Resource.String.Codeerr));
            // 震动
            FunctionSet.Start_Vibration(this);
        }
        
        #endregion

		#endregion
	}
}
