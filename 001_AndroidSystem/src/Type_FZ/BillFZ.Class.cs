/*
 * Implements the bill-management activity's hooks on top of the base bill activity, and most hooks
 * are empty or return a fixed value. The hooks that do work operate on bill controls held as
 * shared state, such as Ctrl_Bill_Number, Ctrl_Bill_DateTime, Ctrl_D_Price and
 * Ctrl_D_OriginalPrice. When the master date text changes on a focused control, NowBillCode builds
 * a fresh bill number from the date and the header IDs. When the detail unit changes, or detail
 * filling finishes, the detail price is copied into the original price. Chnage_Bill_CtrlIsEdit and
 * Change_GoosDetail_CtrlIsEdit lock fixed lists of master and detail columns read-only, and
 * ClearValue unlocks the same lists.
 */
#region 引用
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Webkit;
using Android.Widget;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Mono.Data.Sqlite;
using static FentaRix.Global_Variables;
using static FentaRix.Struct_Class;
using static Android.Widget.TextView;
using static Android.Widget.AdapterView;
using static Android.Views.View;
using AndroidSystem.SoftCode;
using XH_Bill_SN;
using XH_Bill;
#endregion
namespace AndroidSystem.Type_FZ
{
    /// <summary>
    /// Registers the activity with Android, giving it the label and icon shown for it.
    /// </summary>
    [Android.App.Activity(Label = "单据管理", Icon = "@drawable/Bill")]
    public class BillFZ_Activity : MelriVia.Bill_FZ_Activity, MelriVia.IBill_FZ_Activity
    {
        #region 接口方法-表单-1-是否是自动打开单据
        /// <summary>
        /// Returns false whatever BillName is passed.
        /// </summary>
        public bool OpenBill_IsNew(string BillName)
        {
            return false;
        }
        #endregion
        #region 接口方法-表单-2-创建单据前实现(进行如下代码调用,才能成功运行扩展功能)
        public void OnCreate_Before(Context context, string BillName)
        {//创建单据前实现
        }
        #endregion
        #region 接口方法-表单-4-单据界面绑定事件完成后实现(当单据含有库存,以及库存事件发生发,可以进行强行赋值)
        public void Bill_StockChange_Last(ref CtrlMessage _Ctrl)
        {//单据界面绑定事件完成后实现,库存
        }
        #endregion
        #region 接口方法-表单-5-单据界面绑定事件时在最后添加按钮控件
        public void IsAdd_SetInge_Button(Context context, ref LinearLayout MLayout, ref string LabName, ref Button Ctrl_Btn)
        {//单据界面绑定事件时在最后添加按钮控件
        }
        #endregion
        #region 接口方法-表单-6-单据界面绑定事件时添加特殊事件
        protected override void BindSpecialControl(bool IsMCtrl, string ColumnType, ref CtrlMessage Ctrl)
        {//单据界面绑定事件时添加特殊事件
        }
        #endregion
        #region 接口方法-表单-7-单据控件内值变化时事件处理(包含主表及从表)
        /// <summary>
        /// Only master-table selections are examined, and the one listed column, 盘点单号, leaves the
        /// switch without changing anything.
        /// </summary>
        protected override void Btn_Select_After(ref CtrlMessage CurrCtrl, bool IsM)
        {
            if (IsM == true)
            {
                switch (CurrCtrl.ColumnType)
                {
                    case "盘点单号":
                        break;
                }
            }
        }
        /// <summary>
        /// BillName is handed to FunctionSet.BillNameValue before any column check, so it runs for
        /// every text change, master or detail. Only the master bill-date column goes on to
        /// regenerate the bill number.
        /// </summary>
        public void ComBoxText_Change(Context context, bool IsMasterCtrl, ref CtrlMessage _Ctrl, ref List<CtrlMessage> M_Ctrl, ref List<CtrlMessage> D_Ctrl)
        {
            FunctionSet.BillNameValue(BillName);
            if (IsMasterCtrl)
            {
                switch (_Ctrl.ColumnType)
                {
                    case "单据日期":
                        // If the date control does not have focus, the method returns and the
                        // current bill number stays as it is.
                        if (!_Ctrl.CtrlName.HasFocus)
                            return;
                        NowBillCode();
                        break;
                }
            }
        }
        /// <summary>
        /// Reacts only to detail-table controls, and only when a detail row is selected and the
        /// changed column is 单位 (unit).
        /// </summary>
        public void ComBox_Change(Context context, bool IsMasterCtrl, ref CtrlMessage _Ctrl, ref List<CtrlMessage> M_Ctrl, ref List<CtrlMessage> D_Ctrl)
        {
            if (!IsMasterCtrl)
            {
                if ((SelectRow != null) && (_Ctrl.ColumnType == "单位"))
                {
                    // Either price control can be null, so the copy happens only when both exist.
                    if (Ctrl_D_OriginalPrice != null && Ctrl_D_Price != null)
                    {
                        Ctrl_D_OriginalPrice.ShowText = Ctrl_D_Price.ShowText;
                        // Pushes the copied ShowText into the visible control; setting ShowText
                        // alone does not refresh the widget.
                        FunUtils.SetControlText(context, ref Ctrl_D_OriginalPrice);
                    }
                }
            }
        }
        /// <summary>
        /// Delegates to the base handler with no added behavior.
        /// </summary>
        public override void Price_ItemSelected(object sender, ItemClickEventArgs e)
        {
            base.Price_ItemSelected(sender, e);
        }
        #endregion
        #region 接口方法-表单-8-单据界面从表填充完成后实现
        /// <summary>
        /// Runs after the detail controls are filled. It copies Ctrl_D_Price.ShowText into
        /// Ctrl_D_OriginalPrice.ShowText but, unlike ComBox_Change, does not call SetControlText,
        /// so only the stored value changes here.
        /// </summary>
        public void Fill_Ctrl_Last(Context context, ref List<CtrlMessage> M_Ctrl, ref List<CtrlMessage> D_Ctrl, ref DataRow SelectRow)
        {
            if (Ctrl_D_OriginalPrice != null && Ctrl_D_Price != null)
            {
                Ctrl_D_OriginalPrice.ShowText = Ctrl_D_Price.ShowText;
            }
        }
        #endregion
        #region 获取当前最新单据号
        /// <summary>
        /// Builds a new bill number from the header controls and does nothing when the bill has no
        /// number control. Any ID whose control is absent stays an empty string, and the resulting
        /// ShowText is mirrored into the widget text and into AutoBillNumber.
        /// </summary>
        private void NowBillCode()
        {
            if (Ctrl_Bill_Number != null)
            {
                //ID变量初始化
                string _Dept_ID = "";
                string _Emp_ID = "";
                string _SCompany_ID = "";
                string _Stock_ID = "";
                string _Mxf_ID = "";
                DateTime _Date = System.DateTime.Now;

                DateTime _ParsedDate;
                // The bill date is used only if its text is non-blank and parses. For example,
                // blank text or text that fails DateTime.TryParse leaves _Date at DateTime.Now.
                if (Ctrl_Bill_DateTime != null && !string.IsNullOrWhiteSpace(Ctrl_Bill_DateTime.ShowText) && DateTime.TryParse(Ctrl_Bill_DateTime.ShowText, out _ParsedDate))
                    _Date = _ParsedDate;

                if (Ctrl_Bill_Emp != null)
                    _Emp_ID = Ctrl_Bill_Emp.ReturnID;

                if (Ctrl_Bill_Dept != null)
                    _Dept_ID = Ctrl_Bill_Dept.ReturnID;

                // The supplier takes precedence: the client ID is read only when there is no
                // supplier control, so a bill with both uses the supplier.
                if (Ctrl_Bill_Supplier != null)
                    _SCompany_ID = Ctrl_Bill_Supplier.ReturnID;
                else if (Ctrl_Bill_Client != null)
                    _SCompany_ID = Ctrl_Bill_Client.ReturnID;

                if (Ctrl_Bill_Stock != null)
                    _Stock_ID = Ctrl_Bill_Stock.ReturnID;

                // _Mxf_ID is read from the same employee control as _Emp_ID, so both always carry
                // the same value.
                if (Ctrl_Bill_Emp != null)
                    _Mxf_ID = Ctrl_Bill_Emp.ReturnID;

                // Passes the bill name, type ID, number column name, both table names, two nulls,
                // the date, false and the five IDs in that order. The returned number becomes the
                // control's ShowText.
                Ctrl_Bill_Number.ShowText = User_ChangeClass.NewOrderNo(this, BillName, Bill_TypeID, M_BillNo_ColumnName,
                    M_TableName, M_TableName_CE, null, null, _Date, false, _Emp_ID, _Dept_ID, _SCompany_ID, _Stock_ID, _Mxf_ID);

                // The widget text is overwritten only when it differs from the new ShowText.
                if (Ctrl_Bill_Number.CtrlName.Text != Ctrl_Bill_Number.ShowText)
                    Ctrl_Bill_Number.CtrlName.Text = Ctrl_Bill_Number.ShowText;

                // AutoBillNumber keeps the generated number.
                if (Ctrl_Bill_Number != null)
                    AutoBillNumber = Ctrl_Bill_Number.ShowText;
            }
        }
        #endregion
        #region 单据界面控件是否可编辑-主表(表体)控件是否可编辑-根据具体单据而定
        /// <summary>
        /// Makes the listed master columns read-only. ClearValue(true) unlocks exactly the same
        /// columns, so both lists must change together.
        /// </summary>
        public void Chnage_Bill_CtrlIsEdit(Context context, string BillName, ref List<CtrlMessage> M_CtrlList, DataRow MRow)
        {
            foreach (CtrlMessage _Ctrl in M_CtrlList)
            {
                switch (_Ctrl.ColumnType)
                {
                    case "客户":
                    case "供应商":
                    case "仓库":
                    case "调拨仓库":
                    case "单据类型":
                    case "单据日期":
                        // A foreach iteration variable cannot be passed by ref, so it is copied
                        // into a local before the ref call.
                        CtrlMessage Ctrl = _Ctrl;
                        FunUtils.SetControlReadOnly(ref Ctrl, true);
                        break;
                }
            }
        }
        #endregion
        #region 单据从表行编辑界面控件是否可编辑--根据具体单据而定
        /// <summary>
        /// Makes the listed detail-row columns read-only. ClearValue(false) unlocks the same set,
        /// so the two lists must stay matched.
        /// </summary>
        public void Change_GoosDetail_CtrlIsEdit(Context context, string BillName, ref List<CtrlMessage> D_CtrlList, DataRow SelectRow, DataRow GoodsRow)
        {
            foreach (CtrlMessage _Ctrl in D_CtrlList)
            {
                switch (_Ctrl.ColumnType)
                {
                    case "查询":
                    case "仓库":
                    case "调拨仓库":
                    case "从表仓库":
                    case "从表调拨仓库":
                    case "赠品":
                    case "单位":
                    case "中单位":
                    case "批号":
                        CtrlMessage Ctrl = _Ctrl;
                        FunUtils.SetControlReadOnly(ref Ctrl, true);
                        break;
                }
            }
        }
        #endregion
        #region 控件内容清除-根据具体单据而定 ClearValue
        /// <summary>
        /// Undoes the read-only locking. true unlocks the master columns and false unlocks the
        /// detail columns, using the same column lists as the two CtrlIsEdit methods.
        /// </summary>
        protected override void ClearValue(bool IsMater)
        {
            if (IsMater == true)
            {
                foreach (CtrlMessage _Ctrl in M_CtrlList)
                {
                    switch (_Ctrl.ColumnType)
                    {
                        case "客户":
                        case "供应商":
                        case "仓库":
                        case "调拨仓库":
                        case "单据类型":
                        case "单据日期":
                            CtrlMessage Ctrl = _Ctrl;
                            FunUtils.SetControlReadOnly(ref Ctrl, false);
                            break;
                    }
                }
            }
            else
            {
                foreach (CtrlMessage _Ctrl in D_CtrlList)
                {
                    switch (_Ctrl.ColumnType)
                    {
                        case "查询":
                        case "仓库":
                        case "调拨仓库":
                        case "从表仓库":
                        case "从表调拨仓库":
                        case "赠品":
                        case "单位":
                        case "中单位":
                        case "批号":
                            CtrlMessage Ctrl = _Ctrl;
                            FunUtils.SetControlReadOnly(ref Ctrl, false);
                            break;
                    }
                }
            }
        }
        #endregion
        #region 附加商品到单据节点前执行
        /// <summary>
        /// IsRun is left unchanged, so the caller's value decides whether goods are attached.
        /// </summary>
        public void AddGoodsList_Before(Context context, ref bool IsRun)
        {
            //附加商品到单据节点前执行
        }
        #endregion
        #region 商品行赋值时,改变值(包含添加及更新功能)--用于检端功能
        public void GoodsList_Add_FormulaList_before(Context context, string BillName, ref DataRow AddRow, ref DataRow NewRow)
        {
        }
        public void GoodsList_Add_FormulaList_after(Context context, string BillName, ref DataRow AddRow, ref DataRow NewRow)
        {
        }
        public void GoodsList_Update_FormulaList_before(Context context, string BillName, ref DataRow UpdateRow, ref DataRow AddRow)
        {
        }
        public void GoodsList_Update_FormulaList_after(Context context, string BillName, ref DataRow UpdateRow)
        {
        }
        #endregion
        #region 附加商品到单据节点后处理(一般用于重新计算数量合计值)
        public void AddGoodsList_Last(Context context, bool IsAdd)
        {
        }
        #endregion
        #region 单据是否有审核权限
        /// <summary>
        /// Returns false for every bill name.
        /// </summary>
        public bool IsBill_Check_Jurisdiction(Context context, string BillName)
        {
            return false;
        }
        #endregion
        #region 可进行补充商品自动填充值--用于非盘点方案时进行载入单据数据自动填充(盘点方案不进行处理，使用收单序列,如果遇到盘点单时需要关联方案时不执行)
        public void Chnage_Bill_SelecAfter(Context context, string BillName, ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, DataRow MRow)
        {
        }
        #endregion
        #region 扫描条码先行处理(设计BarCode数据源时设置标志True,如果是存储过程或需要默认进行处理,则直接返回字符)
        /// <summary>
        /// Always returns true and leaves ErrorStr untouched, whatever the barcode value.
        /// </summary>
        public bool Select_BarCode_Before(Context context, bool IsBarCode, string _Value, ref string ErrorStr)
        {
            return true;
        }
        #endregion
        #region 商品数量标签单击事件(进行组合商品选择)
        public void GoodsNumber_Lable_OnClick(Context context)
        {
        }
        #endregion
        #region 表单中批号(单据显示时最后一步执行)
        public void BatchNo_Select_After(Context context, ref CtrlMessage CurrCtrl, int Select_Index)
        {
        }
        #endregion
        #region 单据保存成功后,单据管理自动打印(一般用于自动打印)
        public void Change_Fill_D_Ctrl_After(Context context, ref DataRow ChangeRow)
        {
        }
        #endregion
        #region 单据内各个控件单击按钮处理事件,行处理
        /// <summary>
        /// Returns true for every control click.
        /// </summary>
        public bool Btn_SelectClick_OnClick(Context context, CtrlMessage CurrCtrl)
        {
            return true;
        }
        #endregion
        #region 进入到单据指定控件(一般用于指定界面单据控件焦点)
        /// <summary>
        /// IsDef is left as the caller set it.
        /// </summary>
        public void GoToCurrsor(Context context, ref bool IsDef)
        {
        }
        #endregion
        #region 单据关联选择界面（调用实例）
        /// <summary>
        /// Returns true without touching the bundle.
        /// </summary>
        public bool Goto_SelectBill(Context context, string BillName, ref Bundle bundle1)
        {
            return true;
        }
        #endregion
        #region 单据指定界面点击返回按钮后,可进行处理相关控件数据
        public void Bill_TemporaryFill_Last(Context context, string Bill_Name, bool IsNew)
        {
        }
        #endregion
        #region (根据单据类型处理)在线单据保存成功后处理业务(扩展使用)
        public void Save_ChangeOnline_After(Context context, ref SqlCommand comm, string _MID, DataTable _MTable, DataTable _DTable, DataTable _STable)
        {
        }
        #endregion
        #region 离线单据保存成功后处理业务(扩展使用)
        public void Save_NewOrder_After(Context context, ref SqliteCommand comm, string _MID, DataTable _MTable, DataTable _DTable, DataTable _STable)
        {
        }
        #endregion
        #region 单据从表商品行删除后处理
        public void Del_GoodsRow_Last(Context context, string BillName, DataRow DelRow)
        {
        }
        #endregion
        #region 单据指定界面点击返回按钮后,对单据数据强行设置及处理(包含所有表的相关数据处理)(GetDataTable_MainID)
        public void Bill_TemporaryDel_Last(Context context, string Bill_Name, bool IsNew)
        {
        }
        #endregion
        #region 在线单据加载完成后处理(设置指定控件是否可操作及编辑)
        public void Save_SetIng_Last(Context context, string Bill_Name)
        {
        }
        #endregion
        #region 单据规格颜色SKU商品批量添加允许判断
        /// <summary>
        /// 单据规格颜色SKU商品批量添加允许判断(无限模式使用)-实现
        /// </summary>
        public void Add_GoodsSizeColor_ALLNumber(Context context, string Bill_Name, string GoodsID, ref bool IsAdd)
        {
        }
        /// <summary>
        /// 单据规格颜色SKU商品页面跳转允许(无限模式时使用)-实现
        /// </summary>
        public void ChangeSizeColorIsTrue(Context context, string BillName, DataRow GoodsRow, ref bool IsTrue)
        {
        }
        #endregion
        #region 单据是否走蓝牙打印设置(单据单行作废后按钮及蓝牙打印状态设置)
        /// <summary>
        /// Both ref values are left as the caller passed them.
        /// </summary>
        public void IsBluetooth_BillPrint(Context context, ref bool IsDefPrint, ref string Btn_Text)
        {
        }
        #endregion
        #region 单据是否启用右侧浮动功能区域(直接引用基类无需从此进入)
        public void IsAdd_Right_SetInge_View(Context context, ref LinearLayout Right_Layout)
        {

        }
        #endregion
        #region 是否需要打开选择界面控件时
        /// <summary>
        /// The intent and IsDef pass through unchanged.
        /// </summary>
        public void IsShowSelectFrm(Context context, ref CtrlMessage _Ctrl, ref Intent _intent, ref bool IsDef)
        {
        }
        #endregion
        #region 是否显示指定单据明细图片
        /// <summary>
        /// 是否显示指定单据明细图片
        /// </summary>
        /// <param name="BillName"></param>
        public void IsShow_Detail_Image(Context context, string BillName, ref bool IsShowImage)
        {
        }
        #endregion
        #region 是否当前选中商品允许显示图片等信息
        /// <summary>
        /// 是否当前选中商品允许显示图片等信息
        /// </summary>
        /// <param name="BillName"></param>
        /// <param name="GoodsID"></param>
        public void Detail_Image_Select(Context context, string BillName, string GoodsID, DataRow GoodsRow, ref Bitmap _Bitmap)
        {

        }
        #endregion
    }
}
