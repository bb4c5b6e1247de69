using System;

using System.Data;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Support.V4.View;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Widget;

using static FentaRix.Struct_Class;

namespace XH_Bill
{
    /// <summary>
    /// 产品组装界面
    /// </summary>
#if REPEATED_MEMBER // repeat of the [Activity] on Bill_Assemble_Activity.cs
    [Activity(Label = "单据管理",Icon = "@drawable/Bill")]
#endif
    public partial class Bill_Assemble_Activity:Activity
    {
        #region 变量

#if REPEATED_MEMBER // declared in Bill_Assemble_Activity.cs and Bill_Assemble_Activity.FieldsAndTemporarySave.cs
        // 单别编号
        protected CtrlMessage Ctrl_Bill_Stock;
        // 单位名
        protected CtrlMessage Ctrl_D_UnitName;
        // 批号
        protected CtrlMessage Ctrl_D_BatchNo;
        // 库存数量
        protected CtrlMessage Ctrl_D_StockNumber;
        // 库别
        protected CtrlMessage Ctrl_D_Stock;
        // 库位
        protected CtrlMessage Ctrl_D_Stock_Position;
        // 辅助属性
        protected CtrlMessage Ctrl_D_Auxiliary;
        // 数据行
        protected DataRow SelectRow;

        // 单别名
        protected string BillName;
        // 品号单元格名
        protected string D_GoodsID_ColumnName;
        // 换算率单元格名
        protected string URate_ColumnName;
#endif

        #endregion

        #region 显示库存数量
        /// <summary>
        /// 显示库存数量
        /// </summary>
        /// <param name="context">上下文</param>
        /// <param name="IsThread">是否在线程中调用</param>
        public  void ShowStockNum(Context context, bool IsThread=false)
        {
            // Any failure, such as a null SelectRow or a missing goods column, is swallowed and
            // leaves the quantity field as it was.
            try
            {
                // With no quantity control there is nowhere to show a result, so no lookup is
                // made.
                if (Ctrl_D_StockNumber != null)
                {
                    // 库别
                    String StockID = "";
                    // The line-level warehouse takes precedence over the bill header warehouse;
                    // with neither control present the lookup uses an empty warehouse ID.
                    if (Ctrl_D_Stock != null)
                    {
                        StockID = Ctrl_D_Stock.ReturnID;
                    }
                    else if (Ctrl_Bill_Stock != null)
                    {
                        StockID = Ctrl_Bill_Stock.ReturnID;
                    }
                    // 批号
                    String BatchNo = "";
                    if (Ctrl_D_BatchNo != null)
                    {
                        BatchNo = Ctrl_D_BatchNo.ShowText;
                    }
                    // 库位
                    String D_StockBin = "";
                    if (Ctrl_D_Stock_Position != null)
                    {
                        D_StockBin = Ctrl_D_Stock_Position.ReturnID;
                    }
                    Double DecReplace = 1;
                    try
                    {
                        // Falls back to a rate of 1 when the unit control, its selected row or the
                        // rate column is missing, or when the value is not numeric; the error is
                        // swallowed.
                        DecReplace = Convert.ToDouble(Ctrl_D_UnitName.Ctrl_SelectDataRow[URate_ColumnName]);
                    }
                    catch
                    {
                    }
                    // 辅助属性
                    String Auxiliary = "";
                    // A missing auxiliary control leaves the attribute empty.
                    try
                    {
                        Auxiliary = Ctrl_D_Auxiliary.ReturnID;
                    }
                    catch
                    {
                    }
                    // Holds the same bin ID as D_StockBin and is passed as a separate argument; it
                    // stays empty when there is no bin control.
                    string Stock = "";
                    try
                    {
                        Stock = Ctrl_D_Stock_Position.ReturnID;
                    }
                    catch
                    {
                    }
                    // 查询库存数量 
                    Ctrl_D_StockNumber.ShowText = User_ChangeClass.SelectStockNum(context, BillName, SelectRow, SelectRow[D_GoodsID_ColumnName].ToString(), BatchNo, StockID, D_StockBin, DecReplace,"", "", Stock, Auxiliary);
                    // 显示模式
                    if (IsThread == false)
                    {
                        // Writes to the EditText only when not called from a worker thread, and
                        // only when the text differs, so an unchanged value does not rewrite the
                        // field.
                        if (((EditText)Ctrl_D_StockNumber.CtrlName).Text != Ctrl_D_StockNumber.ShowText)
                        {
                            ((EditText)Ctrl_D_StockNumber.CtrlName).Text = Ctrl_D_StockNumber.ShowText;
                        }

                    }
                }
            }
            catch
            {

            }
        }
        #endregion
    }
}
