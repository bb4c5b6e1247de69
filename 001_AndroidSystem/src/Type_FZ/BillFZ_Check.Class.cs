/*
 * Implements the check-bill reference activity's hooks on top of the base check activity. Almost
 * every hook is empty or returns a constant, so the base class behavior stands. The one hook with
 * work in it is Goto_SourceBill, which opens Check_SelectFrm_Activity with the caller's bundle and
 * waits for a result. Several hooks take extra ref parameters compared with the bill-management
 * activity, such as IsChangeState and Source_GoodsRow, and all of them are left untouched here.
 */
#region 引用
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using static FentaRix.Struct_Class;
using static FentaRix.Global_Variables;

using Android.Widget;
using Android.Graphics;
using Android.Webkit;
using Android.OS;
using Android.Content;
using static Android.Widget.AdapterView;
using static Android.Widget.TextView;
using static Android.Views.View;
using AndroidSystem.Frm_Axml;
using FentaRix;
using AndroidSystem.SoftCode;
#endregion
namespace AndroidSystem.Type_FZ
{
    /// <summary>
    /// Registers this activity with Android under the 验单引用 label and the CheckBill icon.
    /// </summary>
    [Android.App.Activity(Label = "验单引用", Icon = "@drawable/CheckBill")]
    public class BillFZ_Check_Activity : MelriVia.Bill_FZ_Check_Activity, MelriVia.IBill_FZ_Check_Activity
    {
        #region 接口方法-表单-2-创建单据前实现(进行如下代码调用,才能成功运行扩展功能)
        /// <summary>
        /// Takes no action before the bill is created.
        /// </summary>
        public void OnCreate_Before(Context context, string BillName)
        {//创建单据前实现

        }
        #endregion

        #region 接口方法-表单-3-可进行补充商品自动填充值--用于非盘点方案时进行载入单据数据自动填充
        /// <summary>
        /// 可进行补充商品自动填充值--用于非盘点方案时进行载入单据数据自动填充
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="M_CtrlList"></param>
        /// <param name="D_CtrlList"></param>
        /// <param name="MRow"></param>
        public void Chnage_Bill_SelecAfter(Context context, string BillName, ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, DataRow MRow, bool IsNewCheck)
        {

        }
        #endregion

        #region 接口方法-表单-4-单据界面绑定事件完成后实现(当单据含有库存,以及库存事件发生发,可以进行强行赋值)
        /// <summary>
        /// 单据界面绑定事件完成后实现,库存
        /// </summary>
        /// <param name="_Ctrl"></param>
        public void Bill_StockChange_Last(ref CtrlMessage _Ctrl)
        {

        }
        #endregion

        #region 接口方法-表单-5-单据界面绑定事件时在最后添加按钮控件
        public void IsAdd_SetInge_Button(Context context, ref LinearLayout MLayout, ref string LabName, ref Button Ctrl_Btn)
        {


        }
        #endregion

        #region 接口方法-表单-6-单据界面绑定事件时添加特殊事件
        /// <summary>
        /// Adds no special events to any control, master or detail.
        /// </summary>
        protected override void BindSpecialControl(bool IsMCtrl, string ColumnType, ref CtrlMessage Ctrl)
        {
        }
        #endregion

        #region 接口方法-表单-7-单据控件内值变化时事件处理	(2018-11-01修改增加强行干预引用记录的数量以及标志是否中止执行引用)
        /// <summary>
        /// IsChangeState is passed by ref but never assigned, so the caller's value is kept
        /// unchanged.
        /// </summary>
        public void ComBoxText_Change(Context context, bool IsMasterCtrl, ref CtrlMessage _Ctrl, ref List<CtrlMessage> M_Ctrl, ref List<CtrlMessage> D_Ctrl, ref bool IsChangeState)
        {


        }
        public void ComBox_Change(Context context, bool IsMasterCtrl, ref CtrlMessage _Ctrl, ref List<CtrlMessage> M_Ctrl, ref List<CtrlMessage> D_Ctrl)
        {

        }
        #endregion

        #region 接口方法实现-表单-8-单据界面从表填充完成后实现(2018-11-01修改增加参数从表空行)
        /// <summary>
        /// Does nothing after the detail table is filled, and SelectRow is not replaced.
        /// </summary>
        public void Fill_Ctrl_Last(Context context, ref List<CtrlMessage> M_Ctrl, ref List<CtrlMessage> D_Ctrl, ref DataRow SelectRow)
        {//单据界面从表填充完成后实现

        }
        #endregion

        #region 单据界面控件是否可编辑-主表(表体)控件是否可编辑-根据具体单据而定
        /// <summary>
        /// Locks no master controls. This matches ClearValue below, which unlocks nothing.
        /// </summary>
        public void Chnage_Bill_CtrlIsEdit(Context context, string BillName, ref List<CtrlMessage> M_CtrlList, DataRow MRow)
        {
        }
        #endregion

        #region 单据从表行编辑界面控件是否可编辑--根据具体单据而定
        /// <summary>
        /// Leaves every detail control's editability as the base class set it.
        /// </summary>
        public void Change_GoosDetail_CtrlIsEdit(Context context, string BillName, ref List<CtrlMessage> D_CtrlList, DataRow SelectRow, DataRow GoodsRow)
        {
        }
        #endregion 

        #region 商品行赋值时,改变值(包含添加及更新功能)--用于检端功能
        /// <summary>
        /// Source_GoodsRow is received by ref in all four formula hooks and is never reassigned.
        /// </summary>
        public void GoodsList_Add_FormulaList_before(Context context, string BillName, ref DataRow AddRow, ref DataRow NewRow, ref DataRow Source_GoodsRow)
        {

        }
        public void GoodsList_Add_FormulaList_after(Context context, string BillName, ref DataRow AddRow, ref DataRow NewRow, ref DataRow Source_GoodsRow)
        {

        }
        public void GoodsList_Update_FormulaList_before(Context context, string BillName, ref DataRow UpdateRow, ref DataRow AddRow, ref DataRow Source_GoodsRow)
        {

        }
        public void GoodsList_Update_FormulaList_after(Context context, string BillName, ref DataRow UpdateRow, ref DataRow Source_GoodsRow)
        {

        }
        #endregion

        #region 附加商品到单据节点前执行
        /// <summary>
        /// IsRun keeps the caller's value.
        /// </summary>
        public void AddGoodsList_Before(Context context, ref bool IsRun)
        {
        }
        #endregion
        #region 附加商品到单据节点后处理--用于商品附加完成时计算总数量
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

        /// <summary>
        /// Clears and unlocks nothing, for both the master (true) and detail (false) cases.
        /// </summary>
        protected override void ClearValue(bool IsMater)
        {

        }

        #region 扫描条码先行处理(设计BarCode数据源时设置标志True,如果是存储过程或需要默认进行处理,则直接返回字符)

        /// <summary>
        /// Always returns true and does not set ErrorStr.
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

        #region 进入到焦点指定控件(一般用于指定界面单据控件焦点)
        public void GoToCurrsor(Context context, ref bool IsDef)
        {

        }
        #endregion

        #region 单据关联选择界面（调用实例）
        /// <summary>
        /// Returns true and leaves bundle1 untouched.
        /// </summary>
        public bool Goto_SelectBill(Context context, string BillName, ref Bundle bundle1)
        {
            return true;
        }

        /// <summary>
        /// Opens the source-bill selection screen for the reference, carrying the caller's bundle
        /// as extras.
        /// </summary>
        public bool Goto_SourceBill(Context context, string BillName, ref Bundle bundle)
        {
            Intent Result_SelectBill = new Intent(context, typeof(Check_SelectFrm_Activity));
            // PutExtras copies every entry of the bundle into the intent.
            Result_SelectBill.PutExtras(bundle);
            // Request code 2 is what the activity's OnActivityResult will receive when the
            // selection screen returns.
            StartActivityForResult(Result_SelectBill, 2);
            // Returns false once the selection screen has been launched.
            return false;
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
        /// <summary>
        /// Takes a Sqlite command for offline saves, while the online hook above takes a
        /// SqlCommand. Both are empty.
        /// </summary>
        public void Save_NewOrder_After(Context context, ref Mono.Data.Sqlite.SqliteCommand comm, string _MID, DataTable _MTable, DataTable _DTable, DataTable _STable)
        {
        }
        #endregion

        #region 单据从表商品行删除后处理
        /// <summary>
        /// Nothing is done after a goods row is deleted.
        /// </summary>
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
