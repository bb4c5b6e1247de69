using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using static FentaRix.Struct_Class;

namespace XH_Bill_SN
{
    /// <summary>
    /// Hook contract for bill-entry screens. Every member takes the bill name or a context so that
    /// one implementation can serve several bill types. Several hooks hand over state by ref, and
    /// an implementation changes what the screen does by overwriting those values rather than by
    /// returning them.
    /// </summary>
    public partial interface IBill_SN_Activity
    {
        /// <summary>
        /// SN处理 - Is单产品单序列号
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="IsTrue"></param>
        void SN_isOneGoods_Handle(Context context, string BillName, ref bool IsTrue);

        /// <summary>
        /// SN处理 - 条码序列号处理
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="_Barcode"></param>
        void SN_Barcode_Handle(Context context, string BillName, ref string _Barcode);

        /// <summary>
        /// 添加序列号列表
        /// </summary>
        /// <param name="context"></param>
        /// <param name="Right_Layout"></param>
        void IsAdd_Right_SetInge_View(Context context,ref LinearLayout Right_Layout);

        /// <summary>
        /// 保存设置最后
        /// </summary>
        /// <param name="context"></param>
        /// <param name="Bill_Name"></param>
        void Save_SetIng_Last(Context context, string Bill_Name);

        /// <summary>
        /// 点击删除暂存后
        /// </summary>
        /// <param name="context"></param>
        /// <param name="Bill_Name"></param>
        void Bill_TemporaryDel_Last(Context context, string Bill_Name, bool IsNew);

        /// <summary>
        /// 暂存单据恢复之后
        /// </summary>
        /// <param name="context"></param>
        /// <param name="Bill_Name"></param>
        void Bill_TemporaryFill_Last(Context context, string Bill_Name, bool IsNew);

        /// <summary>
        /// 单据仓库或批号变化后
        /// </summary>
        /// <param name="_Ctrl"></param>
        void Bill_StockChange_Last(ref CtrlMessage _Ctrl);

        /// <summary>
        /// 创建单据之前
        /// </summary>
        /// <param name="context"></param>
        void OnCreate_Before(Context context, string BillName);
        
        /// <summary>
        /// 设置菜单添加控件
        /// </summary>
        /// <param name="context"></param>
        /// <param name="MLayout"></param>
        /// <param name="LabName"></param>
        /// <param name="Ctrl_Btn"></param>
        void IsAdd_SetInge_Button(Context context, ref LinearLayout MLayout, ref string LabName, ref Button Ctrl_Btn);
        
        /// <summary>
        /// COmbox改变
        /// </summary>
        /// <param name="context"></param>
        /// <param name="_Ctrl"></param>
        void ComBox_Change(Context context, bool IsMasterCtrl, ref CtrlMessage _Ctrl, ref List<CtrlMessage> M_Ctrl, ref List<CtrlMessage> D_Ctrl);

        /// <summary>
        /// ComBoxText改变
        /// </summary>
        /// <param name="context"></param>
        /// <param name="IsMasterCtrl"></param>
        /// <param name="_Ctrl"></param>
        /// <param name="M_Ctrl"></param>
        /// <param name="D_Ctrl"></param>
        void ComBoxText_Change(Context context, bool IsMasterCtrl, ref CtrlMessage _Ctrl, ref List<CtrlMessage> M_Ctrl, ref List<CtrlMessage> D_Ctrl, ref bool IsChangeState);

        /// <summary>
        /// 完成填充滞后
        /// </summary>
        /// <param name="context"></param>
        /// <param name="M_Ctrl"></param>
        /// <param name="D_Ctrl"></param>
        /// <param name="SelectRow"></param>
        void Fill_Ctrl_Last(Context context, ref List<CtrlMessage> M_Ctrl, ref List<CtrlMessage> D_Ctrl, ref DataRow SelectRow);

        /// <summary>
        /// 添加商品行之前 - 添加公式列表
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="AddRow"></param>
        /// <param name="NewRow"></param>
        void GoodsList_Add_FormulaList_before(Context context, string BillName, ref DataRow AddRow, ref DataRow NewRow);

        /// <summary>
        /// 添加商品行滞后  - 添加公式列表
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="AddRow"></param>
        /// <param name="NewRow"></param>
        void GoodsList_Add_FormulaList_after(Context context, string BillName, ref DataRow AddRow, ref DataRow NewRow);

        /// <summary>
        /// 是否是新单
        /// </summary>
        /// <param name="BillName"></param>
        /// <returns></returns>
        bool OpenBill_IsNew(string BillName);

        /// <summary>
        /// 改变单据_滞后
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        void Chnage_Bill_SelecAfter(Context context, string BillName, ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, DataRow MRow);

        /// <summary>
        /// 改变商品_滞后
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        void Change_GoosDetail_CtrlIsEdit(Context context, string BillName, ref List<CtrlMessage> D_CtrlList, DataRow SelectRow, DataRow GoodsRow);

        /// <summary>
        /// 改变单据_Master
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="MRow"></param>
        void Chnage_Bill_CtrlIsEdit(Context context, string BillName, ref List<CtrlMessage> M_CtrlList, DataRow MRow);

        /// <summary>
        /// 改变商品综合后 - 添加公式列表
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="AddRow"></param>
        void GoodsList_Update_FormulaList_before(Context context, string BillName, ref DataRow UpdateRow, ref DataRow AddRow);

        /// <summary>
        /// 改变商品综合后 - 添加公式列表
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="UpdateRow"></param>
        void GoodsList_Update_FormulaList_after(Context context, string BillName, ref DataRow UpdateRow);

        /// <summary>
        /// 判断单据是否有权限
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <returns></returns>
        bool IsBill_Check_Jurisdiction(Context context, string BillName);


        /// <summary>
        /// 添加商品列表之后
        /// </summary>
        /// <param name="context"></param>
        void AddGoodsList_Last(Context context, bool IsAdd, DataRow D_NewRow);

        /// <summary>
        /// 添加商品列表之前
        /// </summary>
        /// <param name="context"></param>
        void AddGoodsList_Before(Context context, ref bool IsRun);

        /// <summary>
        /// 查询时条码之前
        /// </summary>
        /// <param name="context"></param>
        /// <param name="_Value"></param>
        /// <param name="ErrorStr"></param>
        /// <returns></returns>
        bool Select_BarCode_Before(Context context, bool IsBarCode, string _Value, ref string ErrorStr);

        /// <summary>
        /// 数量提示框
        /// </summary>
        /// <param name="context"></param>
        void GoodsNumber_Lable_OnClick(Context context);

        /// <summary>
        /// 串号点击事件
        /// </summary>
        /// <param name="context"></param>
        /// <param name="CurrCtrl"></param>
        bool Btn_SelectClick_OnClick(Context context, CtrlMessage CurrCtrl);

        /// <summary>
        /// 修改串号Grid
        /// </summary>
        /// <param name="context"></param>
        /// <param name="CurrCtrl"></param>
        /// <param name="Select_Index"></param>
        void BatchNo_Select_After(Context context, ref CtrlMessage CurrCtrl, int Select_Index);

        /// <summary>
        /// 盘点自动添加或改变分录
        /// </summary>
        /// <param name="context"></param>
        /// <param name="ChangeRow"></param>
        void Change_Fill_D_Ctrl_After(Context context, ref DataRow ChangeRow);

        /// <summary>
        /// IsDef is passed by ref. It lets the hook tell the caller whether to keep its default
        /// cursor handling or leave it to the hook.
        /// </summary>
        void GoToCurrsor(Context context, ref bool IsDef);

        /// <summary>
        /// 查询单据前
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="bundle1"></param>
        /// <returns></returns>
        bool Goto_SelectBill(Context context, string BillName, ref Bundle bundle1);

        /// <summary>
        /// 暂存保存之后
        /// </summary>
        /// <param name="context"></param>
        /// <param name="comm"></param>
        /// <param name="_MID"></param>
        /// <param name="_MTable"></param>
        /// <param name="_DTable"></param>
        /// <param name="_STable"></param>
        void Save_NewOrder_After(Context context, ref Mono.Data.Sqlite.SqliteCommand comm, string _MID, DataTable _MTable, DataTable _DTable, DataTable _STable);
        /// <summary>
        /// 在线保存之后
        /// </summary>
        /// <param name="context"></param>
        /// <param name="comm"></param>
        /// <param name="_MTable"></param>
        /// <param name="_DTable"></param>
        void Save_ChangeOnline_After(Context context, ref SqlCommand comm, string _MID, DataTable _MTable, DataTable _DTable, DataTable _STable);

        /// <summary>
        /// 删除商品列表最后
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="DelRow"></param>
        void Del_GoodsRow_Last(Context context, string BillName, DataRow DelRow);

        /// <summary>
        /// 是否展示选单界面
        /// </summary>
        /// <param name="context"></param>
        /// <param name="_Ctrl"></param>
        void IsShowSelectFrm(Context context, ref CtrlMessage _Ctrl, ref Intent _intent, ref bool IsDef);

        /// <summary>
        /// 是否显示详细图片
        /// </summary>
        /// <param name="context"></param>
        /// <param name="IsShowImage"></param>
        void IsShow_Detail_Image(Context context, string BillName, ref bool IsShowImage);

        /// <summary>
        /// 选择详细图片
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="GoodsID"></param>
        /// <param name="GoodsRow"></param>
        /// <param name="_Bitmap"></param>
        void Detail_Image_Select(Context context, string BillName, string GoodsID, DataRow GoodsRow, ref Bitmap _Bitmap);

    }
}
