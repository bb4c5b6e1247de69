/*
 * Holds the per-user privilege switches for the bill assembly screen as static fields of a nested
 * class, along with small handlers for this partial activity. Four stop handlers each clear the
 * shared IsThreadGO flag. The other members play an error sound and then vibrate, close the
 * activity, forward a barcode add to FastBarcode_Add, and drop the first barcode row before
 * refreshing its list view.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System;
using FentaRix;
using static FentaRix.Global_Variables;

namespace XH_Bill
{
    //单据组装
    public partial class Bill_Assemble_Activity : Activity
    {
        #region 新建表及变量-用户自定义权限
        /// <summary>
        /// The fields are static, so every instance of the activity shares one set of values, and a
        /// change lasts for the whole process. By default adding, changing and printing bills are
        /// allowed, and a price must be chosen from values that can be found.
        /// </summary>
        protected class User_Privilege
        {
            /// <summary>
            /// 只扫码录入 true为关闭文本框和按钮，只扫码录入
            /// </summary>
            public static bool IsBarCodeOnly = false;
            /// <summary>
            /// 条码录入有选择框
            /// </summary>
            public static bool IsBarCodes_Select = false;
            /// <summary>
            /// 单价只读
            /// </summary>
            public static bool IsPriceReadOnly = false;
            /// <summary>
            /// 单价要选有没有,true为强制只能选择能查到
            /// </summary>
            public static bool IsPriceSelect = true;
            /// <summary>
            /// 数量只读
            /// </summary>
            public static bool IsNumberReadOnly = false;
            /// <summary>
            /// 能不能增加单据
            /// </summary>
            public static bool IsBill_AddNew = true;
            /// <summary>
            /// 能不能修改单据
            /// </summary>
            public static bool IsBill_Change = true;
            /// <summary>
            /// 能不能单据要审核
            /// </summary>
            public static bool IsBill_Check = false;
            /// <summary>
            /// 单据能不能打印
            /// </summary>
            public static bool IsPrint = true;
            /// <summary>
            /// 不显示单价和金额
            /// </summary>
            public static bool IsNotShowPrice = false;
            /// <summary>
            /// 业务统计-查询界面-能查询的库存列表,逗号分割
            /// </summary>               
            public static string ShowStockList = "";


        }
        #endregion

        #region 跳出循环的点击事件
        /// <summary>
        /// The four stop handlers are identical, so pressing any of the wired buttons has the same
        /// effect. Any exception is discarded.
        /// </summary>
        private void StopThread_Click1(object e, EventArgs i)
        {
            try
            {

                IsThreadGO = false;
            }
            catch
            {
            }
        }
        private void StopThread_Click2(object e, EventArgs i)
        {
            try
            {

                IsThreadGO = false;
            }
            catch
            {
            }
        }
        private void StopThread_Click3(object e, EventArgs i)
        {
            try
            {

                IsThreadGO = false;
            }
            catch
            {
            }
        }
        private void StopThread_Click4(object e, EventArgs i)
        {
            try
            {

                IsThreadGO = false;
            }
            catch
            {
            }
        }
        #endregion

        /// <summary>
        /// 错误提示音和震动
        /// </summary>
        private void Play_Error_Alert()
        {
            try
            {
                // Sound and vibration share one try block, so if the sound call throws, the
                // vibration is skipped and nothing is reported.
                FunctionSet.Play_Error_Sound(this, "Error");
                FunctionSet.Start_Vibration(this);
            }
            catch
            {
            }
        }

        /// <summary>
        /// 关闭界面
        /// </summary>
        private void Close_Click(object e, EventArgs i)
        {
            // Finish ends this activity and returns to the previous screen.
            Finish();
        }

        /// <summary>
        /// 增加一行
        /// </summary>
        private void FastBarcode_AddRun()
        {
            // Passes this activity to FastBarcode_Add as its context.
            FastBarcode_Add(this);
        }

        /// <summary>
        /// 移除条码列表的第一行
        /// </summary>
        private void FastBarcode_Minus()
        {
            // Index 0 is always the row removed. NotifyDataSetChanged must follow so the list
            // redraws without the stale row. An empty list, a missing adapter or an adapter of
            // another type throws, and the error is reported through MessgeError tagged
            // "->Barcode_Minus".
            try
            {
                ((ComboxItemAdapter)List_Barcode.Adapter).ListItem.RemoveAt(0);
                ((ComboxItemAdapter)List_Barcode.Adapter).NotifyDataSetChanged();
            }
            catch (Exception e2)
            {
                FunctionSet.MessgeError(this, e2, "", "", "->Barcode_Minus", false);
            }
        }
    }
}
