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

    /// <summary>
    /// 继承该类，在对应的方法中进行编程。
    /// 定制特殊的业务逻辑。
    /// 注意使用该方法继承，需要什么POST数据或是提示什么错误，请联系专业人士
    /// </summary>
    public partial interface IBill_Activity
    {
        /// <summary>
        /// 当打开单据时，是否增加自已的设定按钮
        /// 注意使用该方法继承，需要什么POST数据或是提示什么错误，请联系专业人士
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="Right_Layout">按钮排的位置</param>
        void IsAdd_Right_SetInge_View(Context context, ref LinearLayout Right_Layout);

        /// <summary>
        /// 保 存 后
        /// </summary>
        void Save_SetIng_Last(Context context, string Bill_Name);

        /// <summary>
        /// 单据 暂存文件 删除 后
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="Bill_Name">单据名称</param>
        /// <param name="IsNew">是否新单据</param>
        void Bill_TemporaryDel_Last(Context context, string Bill_Name, bool IsNew);

        /// <summary>
        /// 单据 暂存文件 填 充 后
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="Bill_Name">单据名称</param>
        /// <param name="IsNew">是否新单据</param>
        void Bill_TemporaryFill_Last(Context context, string Bill_Name, bool IsNew);

        /// <summary>
        /// 单据 数量 变更 后
        /// </summary>
        /// <param name="_Ctrl">变更的控件</param>
        void Bill_StockChange_Last(ref CtrlMessage _Ctrl);

        /// <summary>
        /// 打开单据Bill 初 始 化 后
        /// </summary>
        void OnCreate_Before(Context context, string BillName);

        /// <summary>
        /// 打开单据Bill 右边 添 加 按 钮 按钮
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="MLayout">按钮行Liearlayout</param>
        /// <param name="LabName">button的文本内容</param>
        /// <param name="Ctrl_Btn">button的对象</param>
        void IsAdd_SetInge_Button(Context context, ref LinearLayout MLayout, ref string LabName, ref Button Ctrl_Btn);

        /// <summary>
        /// 组合控件选择改变
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="IsMasterCtrl">是否表头控件</param>
        /// <param name="_Ctrl">改变的控件对象</param>
        /// <param name="M_Ctrl">表头的控件</param>
        /// <param name="D_Ctrl">表身的控件</param>
        void ComBox_Change(Context context, bool IsMasterCtrl, ref CtrlMessage _Ctrl, ref List<CtrlMessage> M_Ctrl, ref List<CtrlMessage> D_Ctrl);

        /// <summary>
        /// 下拉控件Text改变
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="IsMasterCtrl">是否表头控件</param>
        /// <param name="_Ctrl">改变的控件对象</param>
        /// <param name="M_Ctrl">表头的控件</param>
        /// <param name="D_Ctrl">表身的控件</param>
        /// <param name="IsChangeState">是否改变状态</param>
        void ComBoxText_Change(Context context, bool IsMasterCtrl, ref CtrlMessage _Ctrl, ref List<CtrlMessage> M_Ctrl, ref List<CtrlMessage> D_Ctrl, ref bool IsChangeState);

        /// <summary>
        /// 控件填充最后的方法
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="M_Ctrl">表头的控件</param>
        /// <param name="D_Ctrl">表身的控件</param>
        /// <param name="SelectRow"></param>
        void Fill_Ctrl_Last(Context context, ref List<CtrlMessage> M_Ctrl, ref List<CtrlMessage> D_Ctrl, ref DataRow SelectRow);

        /// <summary>
        /// 加入增加表身列表
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="BillName">订单名称</param>
        /// <param name="AddRow">加入的编码</param>
        /// <param name="NewRow">加入的的数据</param>
        void GoodsList_Add_FormulaList_before(Context context, string BillName, ref DataRow AddRow, ref DataRow NewRow);

        /// <summary>
        /// 加入增加表身列表
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="BillName">订单名称</param>
        /// <param name="AddRow">加入的编码</param>
        /// <param name="NewRow">加入的的数据</param>
        void GoodsList_Add_FormulaList_after(Context context, string BillName, ref DataRow AddRow, ref DataRow NewRow);

        /// <summary>
        /// 打开的单据是否为新单
        /// 注意使用该方法继承，需要什么POST数据或是提示什么错误，请联系专业人士
        /// </summary>
        bool OpenBill_IsNew(string BillName);

        /// <summary>
        /// 装载商品明细改变控件是否可修改
        /// </summary>
        /// <param name="context">上下文</param>
        /// <param name="BillName">单据名称</param>
        /// <param name="D_CtrlList">商品明细控件集合</param>
        /// <param name="SelectRow">表身数据行</param>
        /// <param name="GoodsRow">商品数据Row</param>
        void Change_GoosDetail_CtrlIsEdit(Context context, string BillName, ref List<CtrlMessage> D_CtrlList, DataRow SelectRow, DataRow GoodsRow);

        /// <summary>
        /// 点击单据头进入明细界面后对相关控件的只读由扩展控件决定
        /// </summary>
        /// <param name="context">上下文</param>
        /// <param name="BillName">单据名称</param>
        /// <param name="M_CtrlList">表头控件</param>
        /// <param name="D_CtrlList">表身控件</param>
        /// <param name="MRow">表头数据行</param>
        void Chnage_Bill_SelecAfter(Context context, string BillName, ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, DataRow MRow);

        /// <summary>
        /// 点击单据头进入明细界面后对相关控件的只读由扩展控件决定
        /// </summary>
        /// <param name="context">上下文</param>
        /// <param name="BillName">单据名称</param>
        /// <param name="M_CtrlList">表头控件</param>
        /// <param name="MRow">表头数据行</param>
        void Chnage_Bill_CtrlIsEdit(Context context, string BillName, ref List<CtrlMessage> M_CtrlList, DataRow MRow);

        /// <summary>
        /// 更新表身数据
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="BillName">订单名称</param>
        /// <param name="UpdateRow">需要更新的编码</param>
        /// <param name="AddRow">需要更新的的数据</param>
        void GoodsList_Update_FormulaList_before(Context context, string BillName, ref DataRow UpdateRow, ref DataRow AddRow);

        /// <summary>
        /// 更新表身数据
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="BillName">订单名称</param>
        /// <param name="UpdateRow">需要更新的编码</param>
        void GoodsList_Update_FormulaList_after(Context context, string BillName, ref DataRow UpdateRow);

        /// <summary>
        /// 判断单据的权限
        /// </summary>
        /// <param name="BillName">订单名称</param>
        /// <returns>权限</returns>
        bool IsBill_Check_Jurisdiction(Context context, string BillName);

        /// <summary>
        /// 商品列表添加货品
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="IsAdd">是否添加</param>
        void AddGoodsList_Last(Context context, bool IsAdd, DataRow D_NewRow);

        /// <summary>
        /// 表身商品添加前
        /// </summary>
        /// <param name="context">上下文</param>
        /// <param name="IsRun">是否继续运行，若为False则停止</param>
        /// <param name="Select_GoodsRow">选择的商品数据源</param>
        /// <param name="Old_ChangeRow">修改前表身行的数据源</param>
        /// <param name="Old_Index">修改前表身行在列表中的位置</param>
        void AddGoodsList_Before(Context context, ref bool IsRun, DataRow Select_GoodsRow, DataRow Old_ChangeRow = null, int Old_Index = -1);

        /// <summary>
        /// 条码查询前的方法
        /// </summary>
        /// <param name="IsBarCode">是条码还是标识编码：true条码，false标识编码</param>
        /// <param name="_Value">查询的值</param>
        /// <param name="ErrorStr">查询失败的信息</param>
        /// <returns>是否查询成功：true是，false失败</returns>
        bool Select_BarCode_Before(Context context, bool IsBarCode, string _Value, ref string ErrorStr);

        /// <summary>
        /// 表身控件接受或退出焦点
        /// </summary>
        /// <param name="context">Context</param>
        void GoodsNumber_Lable_OnClick(Context context);

        /// <summary>
        /// 选择按钮菜单点击前
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="CurrCtrl">操作的控件</param>
        bool Btn_SelectClick_OnClick(Context context, CtrlMessage CurrCtrl);

        /// <summary>
        /// 选择换行的商品
        /// </summary>
        /// <param name="context">Context</param>
        /// <param name="CurrCtrl">换行的控件</param>
        /// <param name="Select_Index"></param>
        void BatchNo_Select_After(Context context, ref CtrlMessage CurrCtrl, int Select_Index);

        /// <summary>
        /// 修改表身填充控件后
        /// </summary>
        /// <param name="context">上下文</param>
        /// <param name="ChangeRow">被修改的行</param>
        void Change_Fill_D_Ctrl_After(Context context, ref DataRow ChangeRow);

        /// <summary>
        /// 保存新单据到数据库成功后
        /// </summary>
        /// <param name="context">上下文</param>
        /// <param name="comm">SqliteCommand</param>
        /// <param name="_MID">表头ID</param>
        /// <param name="_MTable">表头</param>
        /// <param name="_DTable">表身</param>
        void Save_NewOrder_After(Context context, ref SqliteCommand comm, string _MID, DataTable _MTable, DataTable _DTable);

        /// <summary>
        /// 保存前并自动跳到当前控件位置
        /// </summary>
        /// <param name="context">上下文</param>
        void GoToCurrsor(Context context, ref bool IsDef);

        /// <summary>
        /// 跳转到选择单据界面 
        /// <para>该方法会判断选择的方式来跳转</para>
        /// </summary>
        /// <param name="context">上下文</param>
        /// <param name="BillName">单据名称</param>
        /// <param name="bundle1">Bundle</param>
        /// <returns>False:以阻止该方法继续运行</returns>
        bool Goto_SelectBill(Context context, string BillName, ref Bundle bundle1);

        /// <summary>
        /// 保存 数据上传到服务器 之后
        /// </summary>
        void Save_ChangeOnline_After(Context context, ref SqlCommand comm, string _MID, DataTable _MTable, DataTable _DTable);

        /// <summary>
        /// A second hook after uploading a change online, taking the same SqlCommand passed by ref.
        /// Going by the name, it is the point to add statements inside the transaction, but the
        /// shown code does not prove that.
        /// </summary>
        void Save_ChangeOnline_Tran_After(Context context, ref SqlCommand comm, string _MID, DataTable _MTable, DataTable _DTable);

        /// <summary>
        /// 删除表身行时
        /// </summary>
        /// <param name="DelRow">删除的行</param>
        void Del_GoodsRow_Last(Context context, string BillName, DataRow DelRow);

        /// <summary>
        /// 点击按钮，打开界面前
        /// </summary>
        /// <param name="_intent">打开的Intent</param>
        /// <param name="IsDef">是否打开,False不打开</param>
        void IsShowSelectFrm(Context context, ref CtrlMessage _Ctrl, ref Intent _intent, ref bool IsDef);

        /// <summary>
        /// 是否使用蓝牙打印
        /// </summary>
        /// <param name="context">上下文</param>
        /// <param name="BillName">单据名称</param>
        /// <param name="IsDefPrint"></param>
        /// <param name="Btn_Text"></param>
        void IsBluetooth_BillPrint(Context context, string BillName, ref bool IsDefPrint, ref string Btn_Text);

        /// <summary>
        /// 是否显示商品的明细图片
        /// </summary>
        /// <param name="BillName"></param>
        /// <param name="IsShowImage"></param>
        void IsShow_Detail_Image(Context context, string BillName, ref bool IsShowImage);

        /// <summary>
        /// 商品明细图片点击事件
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="GoodsID"></param>
        /// <param name="GoodsRow"></param>
        /// <param name="_Bitmap">Bitmap</param>
        void Detail_Image_Select(Context context, string BillName, string GoodsID, DataRow GoodsRow, ref Bitmap _Bitmap);

        /// <summary>
        /// 多次添加商品时，添加完成后的一个方法
        /// </summary>
        /// <param name="context">上下文</param>
        void Multi_AddGoodsRow_Last(Context context, string BillName);

        /// <summary>
        /// 当控件获取焦点时
        /// </summary>
        /// <param name="context">上下文</param>
        /// <param name="_Ctrl">获取焦点的控件</param>
        void Edit_IsFocused(Context context, CtrlMessage _Ctrl);
    }
}
