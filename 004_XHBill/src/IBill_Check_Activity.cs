/*
 * Declares customization points for a bill that is checked against a source bill, with largely the
 * same hooks as IBill_Activity. It adds Goto_SourceBill and Greater_Than_Source_Qty_IsTips, and
 * Chnage_Bill_SelecAfter also receives IsNewCheck. AddGoodsList_Last gets no row, and
 * AddGoodsList_Before takes IsReSetD_LayOut in place of the old row and index. OpenBill_IsNew,
 * Save_ChangeOnline_Tran_After, Multi_AddGoodsRow_Last and Edit_IsFocused are not declared here.
 */
namespace XH_Bill
{
    using Android.Content;
    using Android.Graphics;
    using Android.OS;
    using Android.Widget;
    using Mono.Data.Sqlite;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using FentaRix;
    using CtrlMessage = FentaRix.Struct_Class.CtrlMessage;

    public interface IBill_Check_Activity
    {
        /// <summary>
        /// Receives only the context and bill name, so an implementation has to look up anything
        /// else it needs itself.
        /// </summary>
        void Save_SetIng_Last(Context context, string Bill_Name);

        /// <summary>
        /// IsNew lets an implementation treat temporary data of a new bill differently from that of
        /// an existing one.
        /// </summary>
        void Bill_TemporaryDel_Last(Context context, string Bill_Name, bool IsNew);

        /// <summary>
        /// Takes the same arguments as Bill_TemporaryDel_Last.
        /// </summary>
        void Bill_TemporaryFill_Last(Context context, string Bill_Name, bool IsNew);

        /// <summary>
        /// Only the changed control is passed, by ref, with no context or bill name.
        /// </summary>
        void Bill_StockChange_Last(ref CtrlMessage _Ctrl);

        /// <summary>
        /// Unlike IBill2_Activity's version, no tab titles are passed by ref, so this hook cannot
        /// rename tabs.
        /// </summary>
        void OnCreate_Before(Context context, string BillName);

        /// <summary>
        /// LabName and Ctrl_Btn are ref, so the implementation can set the button text and supply
        /// or replace the button.
        /// </summary>
        void IsAdd_SetInge_Button(Context context, ref LinearLayout MLayout, ref string LabName, ref Button Ctrl_Btn);

        /// <summary>
        /// IsMasterCtrl says whether _Ctrl belongs to M_Ctrl or D_Ctrl; both lists are passed by
        /// ref so either side can be updated in the same call.
        /// </summary>
        void ComBox_Change(Context context, bool IsMasterCtrl, ref CtrlMessage _Ctrl, ref List<CtrlMessage> M_Ctrl, ref List<CtrlMessage> D_Ctrl);

        /// <summary>
        /// Same arguments as ComBox_Change plus IsChangeState by ref, which the hook can set for
        /// the caller to read.
        /// </summary>
        void ComBoxText_Change(Context context, bool IsMasterCtrl, ref CtrlMessage _Ctrl, ref List<CtrlMessage> M_Ctrl, ref List<CtrlMessage> D_Ctrl, ref bool IsChangeState);

        /// <summary>
        /// SelectRow is ref, so the implementation can replace the row the controls were filled
        /// from.
        /// </summary>
        void Fill_Ctrl_Last(Context context, ref List<CtrlMessage> M_Ctrl, ref List<CtrlMessage> D_Ctrl, ref DataRow SelectRow);

        /// <summary>
        /// The before and after add hooks take identical arguments, so AddRow and NewRow can be
        /// inspected on both sides of the add.
        /// </summary>
        void GoodsList_Add_FormulaList_before(Context context, string BillName, ref DataRow AddRow, ref DataRow NewRow);

        void GoodsList_Add_FormulaList_after(Context context, string BillName, ref DataRow AddRow, ref DataRow NewRow);

        /// <summary>
        /// Receives both the detail row and the goods row, so editability can depend on either.
        /// </summary>
        void Change_GoosDetail_CtrlIsEdit(Context context, string BillName, ref List<CtrlMessage> D_CtrlList, DataRow SelectRow, DataRow GoodsRow);

        /// <summary>
        /// IsNewCheck is the one argument beyond IBill_Activity's version of this hook.
        /// </summary>
        void Chnage_Bill_SelecAfter(Context context, string BillName, ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, DataRow MRow,bool IsNewCheck);

        void Chnage_Bill_CtrlIsEdit(Context context, string BillName, ref List<CtrlMessage> M_CtrlList, DataRow MRow);

        /// <summary>
        /// The matching after hook drops AddRow and receives only the updated row.
        /// </summary>
        void GoodsList_Update_FormulaList_before(Context context, string BillName, ref DataRow UpdateRow, ref DataRow AddRow);

        void GoodsList_Update_FormulaList_after(Context context, string BillName, ref DataRow UpdateRow);

        /// <summary>
        /// /跳转到来源单据，
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="bundle1"></param>
        /// <returns></returns>
        bool Goto_SourceBill(Context context, string BillName, ref Bundle bundle1);

        /// <summary>
        /// 判断单据的权限
        /// </summary>
        /// <param name="BillName">订单名称</param>
        /// <returns>权限</returns>
        bool IsBill_Check_Jurisdiction(Context context, string BillName);

        /// <summary>
        /// Takes no row, unlike IBill_Activity's AddGoodsList_Last, which also receives D_NewRow.
        /// </summary>
        void AddGoodsList_Last(Context context, bool IsAdd);

        /// <summary>
        /// IsReSetD_LayOut defaults to false when omitted; setting IsRun to false tells the caller
        /// to stop.
        /// </summary>
        void AddGoodsList_Before(Context context, ref bool IsRun, DataRow Select_GoodsRow, bool IsReSetD_LayOut = false);

        /// <summary>
        /// 条码查询前的方法
        /// </summary>
        /// <param name="IsBarCode">是条码还是标识编码：true条码，false编码标识</param>
        /// <param name="_Value">查询的值</param>
        /// <param name="ErrorStr">查询失败的信息</param>
        /// <returns>是否查询成功：true是，false失败</returns>
        bool Select_BarCode_Before(Context context, bool IsBarCode, string _Value, ref string ErrorStr);

        /// <summary>
        /// 表身控件接受或退出焦点
        /// </summary>
        /// <param name="context"></param>
        void GoodsNumber_Lable_OnClick(Context context);

        /// <summary>
        /// 选择按钮菜单点击前
        /// </summary>
        bool Btn_SelectClick_OnClick(Context context, CtrlMessage CurrCtrl);

        /// <summary>
        /// Select_Index is the chosen position, and CurrCtrl is ref so the implementation may
        /// replace the control.
        /// </summary>
        void BatchNo_Select_After(Context context, ref CtrlMessage CurrCtrl, int Select_Index);

        /// <summary>
        /// 修改表身填充控件后
        /// </summary>
        void Change_Fill_D_Ctrl_After(Context context, ref DataRow ChangeRow);

        /// <summary>
        /// 保存前并自动跳到当前控件位置
        /// </summary>
        /// <param name="context">Context</param>
        void GoToCurrsor(Context context, ref bool IsDef);

        /// <summary>
        /// 跳转到选择单据界面，并根据系统选择机制
        /// 该方法会判断选择的方式来跳转
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="BillName">单据名称</param>
        /// <param name="bundle1">Bundle</param>
        bool Goto_SelectBill(Context context, string BillName, ref Bundle bundle1);

        /// <summary>
        /// 新单据保存数据库成功后
        /// </summary>
        void Save_NewOrder_After(Context context, ref SqliteCommand comm, string _MID, DataTable _MTable, DataTable _DTable);

        /// <summary>
        /// 审核完成后
        /// </summary>
        void Save_ChangeOnline_After(Context context, ref SqlCommand comm, string _MID, DataTable _MTable, DataTable _DTable);

        /// <summary>
        /// 删除表身行时
        /// </summary>
        /// <param name="DelRow">删除的行</param>
        void Del_GoodsRow_Last(Context context, string BillName, DataRow DelRow);

        /// <summary>
        /// Right_Layout is ref, so views can be added to it or the layout replaced.
        /// </summary>
        void IsAdd_Right_SetInge_View(Context context, ref LinearLayout Right_Layout);

        /// <summary>
        /// _intent and IsDef are ref, so the implementation can change or cancel what the caller
        /// opens.
        /// </summary>
        void IsShowSelectFrm(Context context, ref CtrlMessage _Ctrl, ref Intent _intent, ref bool IsDef);

        /// <summary>
        /// 是否使用蓝牙打印
        /// </summary>
        void IsBluetooth_BillPrint(Context context, string BillName, ref bool IsDefPrint, ref string Btn_Text);

        /// <summary>
        /// 是否显示商品的明细图片
        /// </summary>
        void IsShow_Detail_Image(Context context, string BillName, ref bool IsShowImage);

        /// <summary>
        /// 商品明细图片点击事件
        /// </summary>
        void Detail_Image_Select(Context context, string BillName, string GoodsID, DataRow GoodsRow, ref Bitmap _Bitmap);

        /// <summary>
        /// 大于来源单据数量
        /// </summary>
        /// <param name="Qty1">数量1</param>
        /// <param name="Qty2">数量2</param>
        void Greater_Than_Source_Qty_IsTips(Context context, string BillName, string Source_BillName, DataRow GoodsRow, double Qty1, double Qty2, ref bool IsTips);
    }
}
