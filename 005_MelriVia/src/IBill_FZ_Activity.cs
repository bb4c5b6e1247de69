/*
 * Declares the hooks a bill-entry screen implementation fills in. Nearly every hook takes an
 * Android Context first, then a bill name, CtrlMessage control lists, or DataRow and DataTable
 * records. Results reach the caller in three ways: bool return values (the permission check, the
 * barcode pre-check, the select-button click and bill selection), ref flags the implementation
 * sets (IsAdd, IsRun, IsDef, IsShowImage, IsDefPrint), and ref objects it may change or replace,
 * such as layouts, buttons, Bundle, Intent, Bitmap, CtrlMessage and DataRow. The two save hooks
 * get their database command by ref along with master, detail and size tables: a SqliteCommand on
 * one path and a SqlCommand on the other.
 */
using System.Collections.Generic;
using System.Data;
using System.Timers;

using Android.Graphics;
using Android.OS;

using FentaRix;
using static FentaRix.Struct_Class;

namespace MelriVia
{
    public partial interface IBill_FZ_Activity
    {
        #region 属性
        /// <summary>
        /// 是否增加【SetIng】按钮
        /// </summary>
        void IsAdd_SetInge_Button(Android.Content.Context context,
            ref Android.Widget.LinearLayout MLayout,
            ref string LabName,
            ref Android.Widget.Button Ctrl_Btn);
        #endregion

        #region 新增货品时需要统计相关信息
        /// <summary>
        /// This hook returns nothing, so IsAdd is the only outcome the caller can read. Because
        /// IsAdd is passed by ref, whatever the implementation assigns is visible to the caller
        /// after the call. If the implementation leaves it untouched, the caller keeps the value it
        /// passed in. The goods are identified only by Bill_Name and GoodsID, so any further data
        /// the implementation needs must come from what it reaches through the context or from its
        /// own state.
        /// </summary>
        void Add_GoodsSizeColor_ALLNumber(Android.Content.Context context, string Bill_Name,
            string GoodsID, ref bool IsAdd);
        #endregion

        #region 事件
        /// <summary>
        /// 保存当前设置参数函数【Save_SetIng_Bundle，写入保存，再次进入时加载当前设置参数，定义在Activity_MethodHelper.cs文件中】
        /// 执行位置：保存【SetIng/SetIng】时：如果设置成功，则最后执行此函数
        /// </summary>
        void Save_SetIng_Last(Android.Content.Context context, string Bill_Name);
        /// <summary>
        /// 单据中，删除【JY_BillTemporary】、【PDA_BillTemporary】表中的值
        /// 【临时单据时】点返回按钮时调用
        /// 执行位置：某单据中点击返回【IsBackCartsYN】成功后
        /// </summary>
        void Bill_TemporaryDel_Last(Android.Content.Context context, string Bill_Name, bool IsNew);
        /// <summary>
        /// 删除明细货品后处理相关信息
        /// 执行位置：确定删除【明细货品】后
        /// </summary>
        void Del_GoodsRow_Last(Android.Content.Context context, string BillName, DataRow DelRow);
        /// <summary>
        /// 填充单据单头时[Add_Intent_MasterData]函数时最后一步回调函数，用于单据特殊信息添加，
        /// 比如：PC键盘中可以添加其他单据信息、或本单据中对特殊操作
        /// 执行位置：Activity_MethodHelper-->Add_Intent_MasterData-->cs_LoadBill_Temporary_Return
        /// </summary>
        void Bill_TemporaryFill_Last(Android.Content.Context context, string Bill_Name, bool IsNew);
        /// <summary>
        /// 单据【保存】及【审核】后，更新库存最后调用的函数
        /// 执行位置：【保存】或【审核】成功后
        /// </summary>
        void Bill_StockChange_Last(ref CtrlMessage _Ctrl);
        /// <summary>
        /// 是否打印标签
        /// </summary>
        void IsBluetooth_BillPrint(Android.Content.Context context,
            ref bool IsDefPrint, ref string Btn_Text);
        #endregion

        #region 单据新增或修改
        /// <summary>
        /// 创建单据后的处理
        /// 执行位置：Aritivity窗体的OnCreate事件最后通过此函数完成单据及物料等相关操作
        /// </summary>
        void OnCreate_Before(Android.Content.Context context, string BillName);
        #endregion

        #region 单据中的控件变化事件
        #region 新增右侧控件
        /// <summary>
        /// 是否增加右侧相关控件
        /// </summary>
        void IsAdd_Right_SetInge_View(Android.Content.Context context,
            ref Android.Widget.LinearLayout Right_Layout);
        #endregion

        #region 特殊操作
        /// <summary>
        /// 控件值变化时(ComboBox)的相关操作
        /// </summary>
        void ComBox_Change(Android.Content.Context context, bool IsMasterCtrl,
            ref CtrlMessage _Ctrl, ref List<CtrlMessage> M_Ctrl, ref List<CtrlMessage> D_Ctrl);
        /// <summary>
        /// 控件值变化时(ComboBoxText)的相关操作
        /// </summary>
        void ComBoxText_Change(Android.Content.Context context, bool IsMasterCtrl,
            ref CtrlMessage _Ctrl, ref List<CtrlMessage> M_Ctrl, ref List<CtrlMessage> D_Ctrl);
        /// <summary>
        /// 在Fill_DetailList、Fill_DetailList_Select函数填充明细控件的最后调用函数
        /// </summary>
        void Fill_Ctrl_Last(Android.Content.Context context,
            ref List<CtrlMessage> M_Ctrl, ref List<CtrlMessage> D_Ctrl, ref DataRow SelectRow);

        /// <summary>
        /// 新增的货品被删除及顺序被打乱时（函数Actual_Add_GoodsRow），新增一条货品记录前调用的函数
        /// </summary>
        void GoodsList_Add_FormulaList_before(Android.Content.Context context, string BillName,
            ref DataRow AddRow, ref DataRow NewRow);
        /// <summary>
        /// 新增的货品被删除及顺序被打乱时（函数Actual_Add_GoodsRow），新增一条货品记录后调用的函数
        /// </summary>
        void GoodsList_Add_FormulaList_after(Android.Content.Context context, string BillName,
            ref DataRow AddRow, ref DataRow NewRow);
        /// <summary>
        /// 点击明细一条货品后新增相关信息函数
        /// </summary>
        void Change_GoosDetail_CtrlIsEdit(Android.Content.Context context, string BillName,
            ref List<CtrlMessage> D_CtrlList, DataRow SelectRow, DataRow GoodsRow);
        /// <summary>
        /// 在选择单据时，查询到单据后调用的函数（主要用于判断是否还有未完成数量等）
        /// </summary>
        void Chnage_Bill_SelecAfter(Android.Content.Context context, string BillName,
            ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, DataRow MRow);
        /// <summary>
        /// 单据单头中只读控件处理
        /// </summary>
        void Chnage_Bill_CtrlIsEdit(Android.Content.Context context, string BillName,
            ref List<CtrlMessage> M_CtrlList, DataRow MRow);
        /// <summary>
        /// 货品修改时，新增公式记录之前要处理的相关数值
        /// 如果有公式问题，可能会影响新增公式记录问题
        /// </summary>
        void GoodsList_Update_FormulaList_before(Android.Content.Context context, string BillName,
            ref DataRow UpdateRow, ref DataRow AddRow);
        /// <summary>
        /// 货品修改时，新增公式记录之后要处理的相关数值
        /// 如果有公式问题，可能会影响新增公式记录问题
        /// </summary>
        void GoodsList_Update_FormulaList_after(Android.Content.Context context, string BillName,
            ref DataRow UpdateRow);
        /// <summary>
        /// 是否存在单据权限问题
        /// 用于：
        /// A/SelectBarCode对应窗体中，点击条码界面后，必须执行检测是否存在该单据的类型权限问题，如果存在权限问题，退出界面
        /// B/在转单时，也可以通过此函数处理
        /// </summary>
        bool IsBill_Check_Jurisdiction(Android.Content.Context context, string BillName);
        #endregion

        #region 点击【RowAdd】
        /// <summary>
        /// 当点击【AddGood】按钮加载完毕后后，最后执行的函数
        /// 因为：btn_AddGood_OnClick在此页增行中重写了，无法通过基类的AddGoodsList函数调用
        /// </summary>
        void AddGoodsList_Last(Android.Content.Context context, bool IsAdd);
        /// <summary>
        /// 点击【AddGood】按钮前，触发的函数
        /// 有时可以判断该单据是否符合新增货品，如果不符合，直接返回
        /// </summary>
        void AddGoodsList_Before(Android.Content.Context context, ref bool IsRun);
        /// <summary>
        /// 当输入【货品编号】时，在查询前要实现的函数
        /// 如果【IsRun=true】，则条码代码继续查询【Select_BarCode】，否则退出本次查询
        /// 功能：实现单据货品类型限制问题，如果货品类型不符合，则不查询
        /// </summary>
        bool Select_BarCode_Before(Android.Content.Context context, bool IsBarCode, string _Value, ref string ErrorStr);
        #endregion

        /// <summary>
        /// This hook takes only the context and returns nothing, so an implementation has no
        /// parameter to read and no way to report a result. Any effect must go through the context
        /// or the implementation's own fields. Unlike the neighbouring hooks, which hand back a
        /// bool or a ref value, this call gives the caller no way to learn whether anything was
        /// handled.
        /// </summary>
        void GoodsNumber_Lable_OnClick(Android.Content.Context context);
        /// <summary>
        /// 按钮点击SelectClick函数的最后处理相关信息
        /// </summary>
        bool Btn_SelectClick_OnClick(Android.Content.Context context, CtrlMessage CurrCtrl);
        /// <summary>
        /// 选择完批号后的相关操作（在PDA键盘中使用）
        /// </summary>
        void BatchNo_Select_After(Android.Content.Context context, ref CtrlMessage CurrCtrl,
            int Select_Index);
        #endregion

        #region 明细记录中的点击、修改相关事件
        /// <summary>
        /// 明细中行选中变化时执行的业务
        /// 执行位置：Fill_Detail_Ctrl函数最后调用函数
        /// </summary>
        void Change_Fill_D_Ctrl_After(Android.Content.Context context, ref DataRow ChangeRow);
        #endregion

        #region 加载页面设置当前光标
        /// <summary>
        /// 【强制执行】加载窗体后设置默认的光标位置
        /// 执行位置：Bill_日期_单据名称_Activity类的OnCreate
        /// 【强制】执行：最后一个函数
        /// 说明：如果返回值true，不执行底层默认的光标函数【GoToCurrsor】
        /// </summary>
        void GoToCurrsor(Android.Content.Context context, ref bool IsDef);
        #endregion

        #region 新订单隐藏的相关操作
        /// <summary>
        /// 【隐藏的相关测试数据】点击【btn_OrderSelect】控件转单子窗体时
        /// </summary>
        bool Goto_SelectBill(Android.Content.Context context, string BillName, ref Bundle bundle1);
        #endregion

        /// <summary>
        /// 离线保存成功后，但没有提交成功前要处理的相关数据
        /// </summary>
        void Save_NewOrder_After(Android.Content.Context context, ref Mono.Data.Sqlite.SqliteCommand comm, string _MID,
            DataTable _MTable, DataTable _DTable, DataTable _STable);
        /// <summary>
        /// 保存修改操作的相关数据处理
        /// </summary>
        void Save_ChangeOnline_After(Android.Content.Context context, ref System.Data.SqlClient.SqlCommand comm, string _MID,
           DataTable _MTable, DataTable _DTable, DataTable _STable);

        /// <summary>
        /// 转单时，增加货品节点后调用的函数
        /// </summary>
        void IsShowSelectFrm(Android.Content.Context context, ref CtrlMessage _Ctrl,
            ref Android.Content.Intent _intent, ref bool IsDef);
        #region C#中重写后调用的函数
        /// <summary>
        /// 加载图像之前要设置的操作
        /// </summary>
        void IsShow_Detail_Image(Android.Content.Context context, string BillName, ref bool IsShowImage);
        /// <summary>
        /// 选择物料变化时，重新根据单据配置设置相关参数
        /// </summary>
        void Detail_Image_Select(Android.Content.Context context, string BillName, string GoodsID,
            DataRow GoodsRow, ref Bitmap _Bitmap);
        #endregion
    }
}
