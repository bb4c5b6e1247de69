using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using Android;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidSystem.Frm_Axml;
using Mono.Data.Sqlite;
using FentaRix;
using static FentaRix.Struct_Class;
using XH_Bill_SN;

namespace AndroidSystem.Type_SN
{
    /// <summary>
    /// Bill entry screen. The base activity calls these hook methods at fixed points. Most are
    /// empty here, which leaves the base behaviour in place. The Activity attribute registers the
    /// screen with Android, so its Label and Icon are what the launcher and title show.
    /// </summary>
    [Activity(Label = "单据管理", Icon = "@drawable/Bill")] //继承自Bill_SN_Activity，UI界面修改调用，主程序活动Activity入口函数
    public class Bill_SN_Activity : XH_Bill_SN.Bill_SN_Activity,XH_Bill_SN.IBill_SN_Activity
    {

        /// <summary>
        /// Always returns false, whatever the BillName.
        /// </summary>
        public bool OpenBill_IsNew(string BillName)
        {
            // A constant result. Any per-bill decision would have to be added here.
            return false;
        }
    
        //Activity创建之前处理函数
        public void OnCreate_Before(Context context, string BillName)
        {
        }

        /// <summary>
        /// 切换单据之后
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="M_CtrlList"></param>
        /// <param name="D_CtrlList"></param>
        public void Chnage_Bill_SelecAfter(Context context, string BillName, ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, DataRow MRow)
        {
        }

        /// <summary>
        /// 货存改变后
        /// </summary>
        /// <param name="_Ctrl"></param>
        public void Bill_StockChange_Last(ref CtrlMessage _Ctrl)
        {
        }

        /// <summary>
        /// 右侧窗口新增控件
        /// </summary>
        /// <param name="context"></param>
        /// <param name="MLayout"></param>
        /// <param name="LabName"></param>
        /// <param name="Ctrl_Btn"></param>
        public void IsAdd_SetInge_Button(Context context, ref LinearLayout MLayout, ref string LabName, ref Button Ctrl_Btn)
        {
        }

        //生成特殊控件
        protected override void BindSpecialControl(bool IsMCtrl,string ColumnType,ref CtrlMessage Ctrl)
        {
        }

        /// <summary>
        /// 主窗口combotext改变时
        /// </summary>
        /// <param name="context"></param>
        /// <param name="M_Ctrl"></param>
        public void ComBoxText_Change(Context context, bool IsMasterCtrl, ref CtrlMessage _Ctrl, ref List<CtrlMessage> M_Ctrl, ref List<CtrlMessage> D_Ctrl,ref bool IsChangeState)
        {
        }

        /// <summary>
        /// 主窗口combox改变时
        /// </summary>
        /// <param name="context"></param>
        /// <param name="M_Ctrl"></param>
        public void ComBox_Change(Context context, bool IsMasterCtrl, ref CtrlMessage _Ctrl, ref List<CtrlMessage> M_Ctrl, ref List<CtrlMessage> D_Ctrl)
        {
        }

        /// <summary>
        /// 加载数据后
        /// </summary>
        /// <param name="context"></param>
        /// <param name="M_Ctrl"></param>
        /// <param name="SelectRow"></param>
        public void Fill_Ctrl_Last(Context context, ref List<CtrlMessage> M_Ctrl, ref List<CtrlMessage> D_Ctrl, ref DataRow SelectRow)
        {
        }

        /// <summary>
        /// 单据切换时，授权ctrl可操作性
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="M_CtrlList"></param>
        /// <param name="MRow"></param>
        public void Chnage_Bill_CtrlIsEdit(Context context, string BillName , ref List<CtrlMessage> M_CtrlList, DataRow MRow)
        { 

        }

        /// <summary>
        /// 切换单据的时候授权ctrl可操作性
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="D_CtrlList"></param>
        /// <param name="MRow"></param>
        /// <param name="GoodsRow"></param>
        public void Change_GoosDetail_CtrlIsEdit(Context context, string BillName, ref List<CtrlMessage> D_CtrlList, DataRow SelectRow, DataRow GoodsRow)
        { 
        
        }

        /// <summary>
        /// 1.商品增加商品前调用
        /// </summary>
        /// <param name="context"></param>
        /// <param name="IsRun"></param>

        public void AddGoodsList_Before(Context context,ref bool IsRun)
        {

        }

        
        //商品增加的后处理函数，增加到表格控件GoodsDataTable时被系统调用
        public void GoodsList_Add_FormulaList_before(Context context,string BillName,ref DataRow AddRow,ref DataRow NewRow)
        { 
        
        }

        /// <summary>
        /// Empty hook run after a goods row has been added. Any change made here through the ref
        /// rows reaches the caller's rows.
        /// </summary>
        public void GoodsList_Add_FormulaList_after(Context context, string BillName, ref DataRow AddRow, ref DataRow NewRow)
        { 
        
        }

        /// <summary>
        /// Empty hook run before an existing goods row is updated from AddRow.
        /// </summary>
        public void GoodsList_Update_FormulaList_before(Context context, string BillName, ref DataRow UpdateRow, ref DataRow AddRow)
        { 
        
        }

        /// <summary>
        /// Empty hook run after a goods row has been updated.
        /// </summary>
        public void GoodsList_Update_FormulaList_after(Context context, string BillName, ref DataRow UpdateRow)
        { 
        }

        /// <summary>
        /// 最后一步
        /// </summary>
        /// <param name="list"></param>
        public void AddGoodsList_Last(Context context, bool IsAdd, DataRow D_NewRow)
        {
        }

        /// <summary>
        /// 单据验单权限
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <returns></returns>
        public bool IsBill_Check_Jurisdiction(Context context, string BillName)
        {
            // Always false for every bill name. The base class receives the same answer whichever
            // bill is open.
            return false;
        }

        /// <summary>
        /// 删除最后的数值
        /// </summary>
        protected override void ClearValue(bool IsMater)
        {

        }
        /// <summary>
        /// 条码处理
        /// </summary>
        /// <param name="context"></param>
        /// <param name="_Ctrl"></param>
        /// <returns></returns>
        public bool Select_BarCode_Before(Context context, bool IsBarCode, string _Value, ref string ErrorStr)
        {
            // Always true, and ErrorStr is left untouched. Every scanned or typed value is passed
            // on unchanged.
            return true;
        }

        /// <summary>
        ///  商品数量点击事件后
        /// </summary>
        /// <param name="context"></param>
        public void GoodsNumber_Lable_OnClick(Context context)
        { 
        
        }

        /// <summary>
        /// 条码批次增加编号了
        /// </summary>
        /// <param name="context"></param>
        /// <param name="CurrCtrl"></param>
        /// <param name="Select_Index"></param>
        public void BatchNo_Select_After(Context context,ref CtrlMessage CurrCtrl, int Select_Index)
        { 
        
        }

        /// <summary>
        /// 手工切换D_Ctrl赋值后
        /// </summary>
        /// <param name="context"></param>
        /// <param name="ChangeRow"></param>
        public void Change_Fill_D_Ctrl_After(Context context,ref DataRow ChangeRow)
        { 
        
        }

        /// <summary>
        /// 点击详细  -   click
        /// </summary>
        /// <param name="context"></param>
        /// <param name="CurrCtrl"></param>
        /// <returns></returns>
        public bool Btn_SelectClick_OnClick(Context context, CtrlMessage CurrCtrl)
        {
    
            // Always true for every control.
            return true;
        }

        /// <summary>
        /// 当条码录入之后，又回到了条码录入的位置是否自动切换到别的光标处
        /// </summary>
        /// <param name="context"></param>
        public void GoToCurrsor(Context context, ref bool IsDef)
        { 
        
        }

        /// <summary>
        /// 跳转单据选择窗口
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="bundle1"></param>
        /// <returns></returns>
        public bool Goto_SelectBill(Context context, string BillName, ref Bundle bundle1)
        {
            // Always true, and the bundle is passed back unmodified.
            return true;
        }

        /// <summary>
        /// 加载缓存文件最后处理
        /// </summary>
        /// <param name="context"></param>
        /// <param name="M_Table"></param>
        /// <param name="D_Table"></param>
        /// <param name="IsNew"></param>
        public void Bill_TemporaryFill_Last(Context context, string Bill_Name, bool IsNew)
        { 
        
        }

        /// <summary>
        /// 保存时 修改（第三方） -   之后
        /// </summary>
        /// <param name="comm"></param>
        /// <param name="_MID"></param>
        /// <param name="_MTable"></param>
        /// <param name="_DTable"></param>
        /// <param name="_STable"></param>
        public void Save_ChangeOnline_After(Context context, ref SqlCommand comm, string _MID, DataTable _MTable, DataTable _DTable, DataTable _STable)
        { 
        
        }

        /// <summary>
        /// 保存时 新单（本地标志）   -   之后
        /// </summary>
        /// <param name="comm"></param>
        /// <param name="_MID"></param>
        /// <param name="_MTable"></param>
        /// <param name="_DTable"></param>
        /// <param name="_STable"></param>
        public void Save_NewOrder_After(Context context, ref SqliteCommand comm, string _MID, DataTable _MTable, DataTable _DTable, DataTable _STable)
        { 
        
        }

        /// <summary>
        /// 删除之后
        /// </summary>
        public void Del_GoodsRow_Last(Context context,string BillName, DataRow DelRow)
        { 
        
        }

        /// <summary>
        /// 删除缓存文件时最后的流程
        /// </summary>
        /// <param name="context"></param>
        /// <param name="Bill_Name"></param>
        public void Bill_TemporaryDel_Last(Context context, string Bill_Name, bool IsNew)
        { 
        
        }

        /// <summary>
        /// 保存设置之后
        /// </summary>
        public void Save_SetIng_Last(Context context, string Bill_Name)
        { 
        
        }

        /// <summary>
        /// 单据条码处理
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="_Barcode"></param>
        public void SN_Barcode_Handle(Context context, string BillName, ref string _Barcode)
        {
        }

        /// <summary>
        /// 是否增加右窗口控件
        /// </summary>
        /// <param name="context"></param>
        public void IsAdd_Right_SetInge_View(Context context, ref LinearLayout Right_Layout)
        { 
        
        }

        /// <summary>
        /// 是否显示单据表头选择窗口
        /// </summary>
        /// <param name="context"></param>
        /// <param name="_Ctrl"></param>
        /// <param name="IsDef"></param>
        /// <returns></returns>
        public void IsShowSelectFrm(Context context, ref CtrlMessage _Ctrl, ref Intent _intent, ref bool IsDef)
        { 
        
        }

        /// <summary>
        /// 点击之后是否需要显示图片
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <returns></returns>
        public void IsShow_Detail_Image(Context context,string BillName,ref bool IsShowImage)
        {
        }

        /// <summary>
        /// 字典表时，点击列表项目返回的结果
        /// </summary>
        /// <param name="BillName"></param>
        /// <param name="GoodsRow"></param>
        /// <param name="_Bitmap"></param>
        public void Detail_Image_Select(Context context,string BillName, string GoodsID, DataRow GoodsRow, ref Bitmap _Bitmap)
        {
        }

        /// <summary>
        /// Empty, so IsTrue keeps whatever value the caller passed in.
        /// </summary>
        public void SN_isOneGoods_Handle(Context context, string BillName, ref bool IsTrue)
        {

        }

    }
}
