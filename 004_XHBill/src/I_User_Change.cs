/*
 * Declares the contract that a bill-entry app's customization layer must fulfil: a set of hook
 * methods covering screen navigation, item-info entry, selection lists and their SQL, local SQLite
 * and server SQL saving, order numbering, barcode checks, printing, FTP update settings, pricing
 * and stock lookups, payment, and customer sales records. The interface holds no state and
 * enforces no call order itself; each implementer answers the caller through return values or by
 * overwriting `ref` arguments. A `ref` argument can be a flag such as IsShow or IsDel, a SQL
 * string, a control list, a DataTable or a SqlCommand, and whatever the implementer assigns
 * replaces the caller's value. Many hooks also receive an Android Context and the bill name, so
 * one implementation can branch per bill.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Mono.Data.Sqlite;
using System.Data.SqlClient;
using FentaRix;
using static FentaRix.Struct_Class;
using Android.Runtime;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content.PM;
using Android.Provider;
using Android.Graphics;
using XH_Bill;
using Android.Database;

namespace XH_Bill
{
    /// <summary>
    /// App二次开发各单据调用方法
    /// </summary>
    public interface I_User_Change
    {
        #region 页面跳转

        /// <summary>
        /// 跳转到新增资料窗口
        /// </summary>
        void GoTo_AddMessage(Context context, Bundle Send_Bundle, string AddName);

        /// <summary>
        /// 跳转到报表窗口
        /// </summary>
        void GoTo_Report_Data(Context context, Bundle Send_Bundle, string ReportName);

        /// <summary>
        /// 主窗口是否显示单据
        /// </summary>
        bool MainFrm_IsShowBill(Context context, string BillName);

        #endregion

        #region 主窗口菜单栏切换Frm_Main /ChagetFrm()

        /// <summary>
        /// 单机页面跳转选择对应单据，String _Name
        /// </summary>
        /// <param name="_Name"></param>
        /// <param name="_Index"></param>
        /// <param name="IsType"></param>
        void GetImageIndex(string _Name, ref int _Index, int IsType = 0);

        #endregion

        #region 商品信息窗口

        /// <summary>
        /// 新增商品信息窗口
        /// </summary>
        void Message_Add_New(Context context, string Add_Name, ref List<CtrlMessage> CtrlList, ref CtrlMessage Ctrl_D_GoodsClass, ref CtrlMessage Ctrl_D_Code, ref ImageView GoodsIamge_Ctrl);

        /// <summary>
        /// 新增商品是否显示图片
        /// </summary>
        /// <param name="context"></param>
        /// <param name="Add_Name"></param>
        /// <param name="IsShowImage"></param>
        void MessageAdd_IsShowImage(Context context, string Add_Name, ref bool IsShowImage);

        /// <summary>
        /// 新增商品信息窗口清除控件值
        /// </summary>
        void Message_ClearValue(Context context, string Add_Name, ref List<CtrlMessage> CtrlList, ref bool IsClear);

        /// <summary>
        /// 新增商品信息窗口新增类别触发事件
        /// </summary>
        void Message_Add_GoodsClass_Change(Context context, string Add_Name, ref List<CtrlMessage> CtrlList, ref CtrlMessage Ctrl_D_GoodsClass, ref CtrlMessage Ctrl_D_Code);

        /// <summary>
        /// 新增商品信息窗口文本框回车触发事件
        /// </summary>
        void Message_Add_EditText_Enter_After(Context context, string Add_Name, ref List<CtrlMessage> CtrlList, ref CtrlMessage Ctrl_D_GoodsClass, ref CtrlMessage Ctrl_D_Code, ref CtrlMessage Curr_Ctrl);

        /// <summary>
        /// 新增资料保存
        /// </summary>
        bool Add_NewMessage(Context context, string Add_Name, bool IsAdd, string Key_ID_Column, bool Key_ID_IsAuto, string Key_ID_Value, string Key_ID_Type, string TableName,
                                                string Add_MessageName, string Py_ColumnName, List<CtrlMessage> CtrlList, DataTable D_Table, bool IsShowImage,
                                                ref ImageView ImageCtrl, Bitmap _Bitmap, byte[] Bitmap_buffer, string ImageFilePath);

        /// <summary>
        /// 新增资料选择的表名
        /// </summary>
        void Add_NewMessage_SelectTableName(Context context, string Add_Name, string LabName, ref string SelectTableName);

        /// <summary>
        /// 新增资料图片压缩比例
        /// </summary>
        void Message_ADD_Image_Compression_Ratio(Context context, string Add_Name, ref int Ratio);

        #endregion

        #region 订货订单Andri_OrderForm.cs

        /// <summary>
        /// 单据是否显示 合计行/AndroidCtrl_Class/GetShow_SumRow()
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName">单据名称</param>
        /// <param name="IsCheck"></param>
        /// <returns></returns>
        bool Bill_DataGrid_IsSumRow(Context context,string BillName, bool IsCheck);

        /// <summary>
        /// 是否明细保存 /BillAdd/AddGoods
        /// </summary>
        /// <param name="BillName"></param>
        /// <returns></returns>
        bool Save_Is_Deatil(string BillName);
        #endregion

        #region AndroidCtrl/SelectBill_D_Save
        /// <summary>
        /// 设置批量添加单据保存参数M表 /Save_Sql_Server_Parameters_M
        /// </summary>
        void Set_SaveBill_Parameters_M(Context context, ref SqlCommand Comm, string BillName, string M_TableName, string D_TableName, ref DataTable MTable, ref DataTable DTable, ref List<string> ListParName, ref List<object> ParValue);

        /// <summary>
        /// 设置批量添加单据保存参数D表 /Save_Sql_Server_Parameters_D
        /// </summary>
        void Set_SaveBill_Parameters_D(Context context, ref SqlCommand Comm, string BillName, string M_TableName, string D_TableName, ref DataTable MTable, ref DataTable DTable, ref List<string> ListParName, ref List<object> ParValue, int Index);

        #endregion

        #region AndroidCtrl/SelectBill_List
        /// <summary>
        /// 选择列表是否显示图片，List ListView IAdapter/BillSelect_GetView_List 图像加载
        /// </summary>
        void SelectGoods_Image_Format(Context context, string BillName, ref bool IsShowDataImage, ref string Image_GoodsPriceName, ref string Image_GoodsStoreName, ref string Image_Goods_Format, bool IsCheckBill);

        /// <summary>
        /// 列表图像数据加载 BillSelect_GetView_List 图像加载
        /// </summary>
        void SelectGoods_Image_Data(Context context, ref bool isDef, ref string Image_ColumnName, ref string Image_Goods_TableName, 
                                                                        ref string Filter, string BillName, string GoodsID, ref Bitmap _Bitmap);

        /// <summary>
        /// 单据选择是否显示图像列及样式 BillSelect_Create
        /// </summary>
        void Bill_SetShowImageGoodsColumn(Context context, string BillName, ref bool IsShow, ref int RowHeight);

        /// <summary>
        /// 单据是否显示，MenuFunction
        /// </summary>
        bool IsBill_Show(string _Name, bool IsCheck);

        /// <summary>
        /// SS列表显示的备注修改
        /// </summary>
        /// <param name="BillName"></param>
        /// <param name="TableName"></param>
        /// <param name="RemarkColumn"></param>
        void Update_SS_Remark_ALLBillName(string BillName, string TableName, ref string RemarkColumn);

        /// <summary>
        /// 是否显示新增单据按键
        /// </summary>
        /// <param name="context"></param>
        /// <param name="SelectName"></param>
        /// <param name="AddMessageName">Add_messg</param>
        void Select_IsShow_NewMessage(Context context, string SelectName, ref string AddMessageName);

        /// <summary>
        /// 是否显示查询类型单据
        /// </summary>
        /// <param name="context"></param>
        /// <param name="SelectName"></param>
        /// <param name="Sql_Type"></param>
        /// <param name="Type_ColumnName"></param>
        void Select_IsShow_SelectType(Context context, string SelectName, ref string Sql_Type, ref string Type_ColumnName);

        /// <summary>
        /// 选择列表长按删除/BillSelect_Create/ListView_LongClick
        /// </summary>
        void Bill_ListView_LongClick_IsDelete(Context context, string BillName, DataRow SelectRow, ref bool isDel);

        /// <summary>
        /// 选择列表添加菜单项
        /// </summary>
        void SelectBill_Add_OptionsMenu(Context context, string BillName, ref PopupMenu popupMenu, ref int MenuIndex, ref string MenuName);

        /// <summary>
        /// 选择列表添加菜单项点击事件
        /// </summary>
        void SelectBill_Add_OptionsMenu_Click(Context context, string BillName, DataTable SelectTable, List<string> M_ID, int MenuIndex);

        #endregion

        #region AndroidCtrl/SelectBill_Fill

        /// <summary>
        /// 快速筛选赋值/BillSelect_Fill
        /// </summary>
        void BillSelect_Def_CtrlValue(Context context, string BillName, ref List<CtrlMessage> FilerList);

        /// <summary>
        /// 是否默认勾选在线查询 /BillSelect_Fill
        /// </summary>
        void BillSelect_IsDefCheckBox(Context context, string BillName, ref bool IsOnLine);

        /// <summary>
        /// 选择窗口打开后处理筛选控件
        /// </summary>
        void SelectBill_Open_Last(Context context, string BillName, ref List<CtrlMessage> FCtrlList);

        /// <summary>
        /// 筛选文本框创建后处理
        /// </summary>
        void Select_Fill_Filter_Last(Context context, string BIllName, string BindColumn, string LabText, ref EditText _Edit);

        #endregion

        #region AndroidCtrl/OpenBill搜索输入框改变
        /// <summary>
        /// 单据FindGoodsList文本筛选
        /// </summary>
        void Bill_FindGoodsList_Filter(Context context, string BillName, ref string _Filter, bool IsCheck, 
                                                                     string SourceBill,  bool IsSource, bool IsContinuity
                                                                      ,CtrlMessage Ctrl_GoodsNumber );

        #endregion


        #region 选择源单预设源单商品筛选/SelectGoods_IsSourceBill
        /// <summary>
        /// 是否预设筛选/SelectGoods_IsSourceBill()
        /// </summary>
        void SetSqlDataBase_IsSelect(ref bool isSelect);

        /// <summary>
        /// 预添加商品赋值一行数据/AddGoods_List() -> Preset_Goods_List() -> New_SetRow
        /// </summary>
        void Preset_Goods_SetRow(Context context, string BillName, ref DataRow NewRow, DataRow GoodsRow);

        /// <summary>
        /// 预添加商品是否隐藏数量等控件/AddGoods_List() -> Preset_Goods_List() -> Show_Set_Message
        /// </summary>
        void Preset_IsShow(Context context, string BillName, ref bool IsShow);

        /// <summary>
        /// 预添加商品是否商品编号可用
        /// </summary>
        void Preset_GoodsID_IsNavchar(Context context, ref bool IsNavchar);
        #endregion

        #region 选择界面参数过滤条件Bill_Select_SqlStr

        /// <summary>
        /// 选择列表SQL/Bill_Select_SqlStr
        /// </summary>
        string Bill_Select_SqlStr(Context context, bool IsCheck, string BillName, string SourceBill,
                                                                     string SelectSql, string FilerStr, bool IsOnLine,
                                                                     Dictionary<string, string> Filters,
                                                                     ref string OrderStr, bool isChange);

        /// <summary>
        ///  子表SQL/Bill_Select_SqlStr_D
        /// </summary>
        string Bill_Select_SqlStr_D(Context context, bool IsCheck, string BillName, string SourceBill,
                                                                   string SelectSql, string M_ID);

        /// <summary>
        /// 列表滑动子表AndroidCtrl/OpenBill/Read_D_Data/Bill_Select_SqlStr_D（M_ID）
        /// </summary>
        string Bill_Select_SqlStr_D_D(Context context, bool IsCheck, string BillName, string SourceBill,
                                                                   string SelectSql, string M_ID);

        /// <summary>
        /// 数据下载查询语句
        /// </summary>
        string DatatDown_SelectStr(Context context, ref string TableName, string SelectStr);

        #endregion

        #region 价签打印

        /// <summary>
        /// 条码打印
        /// </summary>
        string Get_PriceTag_BarCode(DataRow Goods_DataRow);

        /// <summary>
        /// 条码打印
        /// </summary>
        string Get_PriceTag_GoodsCode(DataRow Goods_DataRow);

        #endregion

        #region 初始化
        /// <summary>
        /// M保存完成，新增赋值或清除M单据信息
        /// </summary>
        void Bill_New_After_Judge(Context context, string BillName, string Bill_Type, ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, bool isCheck);
        #endregion

        #region 删除商品
        /// <summary>
        /// 删除商品之前执行/DeleteBillGoodsList
        /// </summary>
        void Delete_GoodsList_Before(Context context, ref SqlCommand SqlComm, string BillName, string M_TableName, string Bill_TypeID, string Main_ID,
                                                        string D_TableName, string D_MID_ColumnName, string DID_ColumnName, DataTable MTable, DataTable DTable, DataTable ODTable,
                                                        string D_IndexColumn, ref bool isDel_Goods,DataTable Size_Table=null, SN_Class SN_Privilege=null,DataTable SN_Table=null);


        /// <summary>
        /// Counterpart to Delete_GoodsList_Before, with a different parameter set. It has no `ref
        /// bool isDel_Goods` and none of the optional size or SN tables. In their place it adds
        /// M_TableNameCE, D_TableNameCE and the master control list. It returns void, so an
        /// implementer can act only through the `ref` SqlCommand (which it may replace), by
        /// changing rows in the passed DataTables or controls, or through the Context.
        /// </summary>
        void Delete_GoodsList_After(Context context, ref SqlCommand SqlComm, string BillName, string M_TableName, string Bill_TypeID, string Main_ID,
                                                       string D_TableName, string D_MID_ColumnName, string DID_ColumnName, DataTable MTable, DataTable DTable, DataTable ODTable,
                                                      string D_IndexColumn,string M_TableNameCE,string D_TableNameCE,List<CtrlMessage> M_CtrlList);

        /// <summary>
        /// 删除本地单据之后执行
        /// </summary>
        void Del_Sqlite_Bill_Last(Context context, string XMLID, string BillName, string MID);
        #endregion

        #region 修改对应的M单据执行Save_Sql_Server_MTable
        /// <summary>
        /// 修改M表之前保存
        /// </summary>
        void Change_MTable_Before(Context context, ref SqlCommand SqlComm, string BillName, string M_TableName, string Bill_TypeID, string Main_ID, DataTable MTable,DataTable MTable_Old  );
        #endregion

        #region 本地保存
        /// <summary>
        /// 本地M表保存之后执行
        /// </summary>
        void SavePDA_M_Last(Context context, string BillName, ref SqliteCommand SqliteComm, string M_ID, string MID_ColumnName, string M_TableName_CE, string D_TableName_CE,
                                                        string Bill_TypeID, DataTable M_Table, ref DataTable D_Table, List<CtrlMessage> M_CtrlList);

        /// <summary>
        /// 本地D表每行保存
        /// </summary>
        void SavePDA_D_OnRow(Context context, string BillName, ref SqliteCommand SqliteComm, string M_ID, string MID_ColumnName, string D_TableName_CE, string Bill_TypeID,
                                                        DataTable M_Table, DataTable D_Table, int D_Index);

        /// <summary>
        /// 本地D表保存之后执行
        /// </summary>
        void SavePDA_D_Last(Context context, string BillName, ref SqliteCommand SqliteComm, string M_ID, string MID_ColumnName, string M_TableName_CE, string D_TableName_CE,
                                                        string Bill_TypeID, DataTable M_Table, DataTable D_Table);

        /// <summary>
        /// 本地保存主表
        /// </summary>
        void Save_PDA_MaterTable(Context context, ref SqliteCommand _SqliteComm, string BillName, ref List<CtrlMessage> M_CtrlList, ref DataTable MTable, string M_TableName_CE, string D_TableName_CE);
        #endregion

        #region new执行保存/SaveBillNewAsync

        /// <summary>
        /// M保存之后执行/SaveBillMasterAsync
        /// </summary>
        void SaveSqlServer_MTable_Last(Context context, string BillName, ref SqlCommand SqlComm, string MID, string MID_ColumnName,
                                                                     string M_TableName, string Bill_TypeID, DataTable MTable, DataTable DTable, string PDA_MID);


        /// <summary>
        /// D每行保存
        /// </summary>
        void SaveSqlServer_D_OnRow(Context context, string BillName, ref SqlCommand SqlComm, string M_ID,
                                                                  string D_ID_Value, string D_TableName, string Bill_TypeID, DataTable M_Table, DataTable D_Table, Int32 D_Index);

        /// <summary>
        /// D保存完之后执行
        /// </summary>
        void SaveSqlServer_D_Last(Context context, string BillName, ref SqlCommand SqlComm, ref string M_ID_Old, string M_ID, string MID_ColumnName,
                                                               string D_MID_ColumnName, string M_TableName, string D_TableName, string Bill_TypeID, DataTable M_Table, DataTable D_Table,
                                                                DateTime Bill_Date, Boolean IsAdd, string NewOrder);

        /// <summary>
        /// 全部保存完成方法/Save_Sql_Server_New_After
        /// </summary>
        void Save_Sql_Server_Last(Context context, string BillName, string PDA_MID,
                                                               string M_ID, string MID_ColumnName, string D_MID_ColumnName,
                                                               string M_TableName, string D_TableName, string Bill_TypeID,
                                                               DataTable M_Table, DataTable D_Table, DateTime Bill_Date, Boolean IsAdd, string NewOrder);

        /// <summary>
        /// 转明细保存之后执行
        /// </summary>
        void Save_SqlServer_GOTO_Detail_Last(Context context, ref SqlCommand _SqlComm, string BillName, ref DataTable MTable, ref DataTable DTable, string M_TableName, string D_TableName, string MID_ColumnName);

        /// <summary>
        /// 是否转明细保存
        /// </summary>
        bool Save_SqlServer_GOTO_Detail(Context context, string BillName);

        /// <summary>
        /// 非明细保存
        /// </summary>
        bool Save_SqlServer_Not_Detail(Context context, ref SqlCommand _SqlComm, string BillName, ref DataTable MTable, ref DataTable DTable, string M_TableName, string D_TableName,
                                                            string D_MID_ColumnName, int D_Index, string MID, string Bill_TypeID);

        /// <summary>
        /// 保存单据是否走自定义流程
        /// </summary>
        bool Save_Bill_IsGotoRoutine(ref List<string> ReturnList, User_ProgressBarDialog UDialog, Context context, ref DataTable MTable, ref DataTable DTable, ref DataTable STable,
                                                        string Bill_XMLID, string BillName, string Bill_TypeID, string Bill_Type_Type, string NumberName, string M_TableName, string D_TableName,
                                                        string M_TableName_CE, string D_TableName_CE, string MID, string MID_ColumnName, string MID_Type, string D_MID_ColumnName,
                                                        string DID_ColumnName, string D_Index_Column, string M_InsertStr, string D_InsertStr, bool M_IsIdentity, bool D_IsIdentity,
                                                        bool IsMsg, string BillData_Column, bool IsAutoUpData, CompleteHandlers CompleteEvent, CompleteHandlers CancelEvent);

        /// <summary>
        /// 修改单据是否走自定义流程
        /// </summary>
        bool Change_Bill_IsGotoRoutine(User_ProgressBarDialog UDialog, Context context, ref DataTable MTable, ref DataTable DTable, ref DataTable STable,
                                                        string Bill_XMLID, string BillName, string Bill_TypeID, string Bill_Type_Type, string NumberName, string M_TableName, string D_TableName,
                                                        string M_TableName_CE, string D_TableName_CE, string MID, string MID_ColumnName, string MID_Type, string D_MID_ColumnName,
                                                        string DID_ColumnName, string D_Index_Column, string M_InsertStr, string D_InsertStr, bool M_IsIdentity, bool D_IsIdentity,
                                                        bool IsMsg = true, string BillData_Column = null, bool IsAutoUpData = false);

        /// <summary>
        /// 保存之后是否上传
        /// </summary>
        void Save_Bill_Android_After_IsUpdate(Context context, string BillName, string Bill_XMLID, string M_Bill_ID, string D_GoodsID_ColumnName, DataTable M_Table, DataTable D_Table,
                                                        bool IsCheck, ref bool IsUpdate, bool Is_BillSave);

        /// <summary>
        /// 手动上传之后执行
        /// </summary>
        void ManualUpdateAfter(Context context, string BillName, string Bill_TypeID, string M_TableName, string D_TableName, string M_ID_ColumnName, string M_ID_ColumnType,
                                                        string Main_ID, string BillCode, string D_ID_ColumnName, string D_GoodsID_ColumnName, string Xml_ID, ref string ErrorMessage,
                                                        ManualUpdateType utype, bool IsAutoUpData = false);

        /// <summary>
        /// 零库存检查
        /// </summary>
        bool ZeroOnhand_Check(Context context, string BillName, ref SqlCommand SqlComm, string GoodsID, string StockID, string GoodsName, string BatchNo, double Qty);
        #endregion

        #region 改变Bill_OrdrNumberNow
        /// <summary>
        /// 重置最后单号 /Save_IsAndroidSQL/Save_ADD_OrderNumberMax
        /// </summary>
        void Save_ADD_OrderNumberMax(Context context, ref SqlCommand SqlComm, string BillName, string Bill_TypeID, string MainID, DateTime Bill_Date, string NewOrder, bool IsRepeat, bool IsSave_after);

        /// <summary>
        /// 返回单据最大ID
        /// </summary>
        string Return_Bill_MaxID(Context context, ref SqlCommand SqlComm, string BillName, string Bill_TypeID, string MID_ColumnName, string M_ID, string TableName, bool IsM);

        /// <summary>
        /// 生成新单号
        /// </summary>
        string NewOrderNo(Context context, ref bool IsPDA_DefOrderNo, List<string> OrderNo_Sub, string BillName, string BillTypeID, string Bill_NumberColumn, string _TableName,
                                                        string _TableName_PDA, SqlCommand SqlComm, object _IsPDA, object Bill_Date, bool IsAdd,
                                                        object obj1, object obj2, object obj3, object obj4, object obj5);

        /// <summary>
        /// 单号前缀
        /// </summary>
        List<string> SelectSub(Context context, string BillName, string BillTypeID, DateTime BillDate, SqlCommand SqlComm = null, bool IsAdd = false);
        #endregion

        #region 检查是否条形码重复
        /// <summary>
        /// 检查是否条形码重复，返回true：重复，false：不重复 /Check_BarCode_Repeat
        /// </summary>
        bool Check_BarCode_Repeat(Context context, string GoodsID, string UnitID, string NewBarCode, string OldBarCode = "", string BarCodeTableName = "", string GoodIDColumnName = "", string BarCodeColumnName = "", string UnitIDColumnName = "");

        /// <summary>
        /// 条码添加窗口 /Set_BarCode_Form
        /// </summary>
        bool Set_BarCode_Form(Context context, DataRow SelectRow, string GoodsID, string UnitID, string NewBarCode, string OldBarCode, string BarCodeTableName,
                                string GoodIDColumnName, string BarCodeColumnName, string UnitIDColumnName, string UnitName, int ChangeIndex, CompleteHandlers Complete, CancelHandler Cancel);

        /// <summary>
        /// 设置条码 /Set_BarCode
        /// </summary>
        bool Set_BarCode(Context context, DataRow SelectRow, string GoodsID, string UnitID, string NewBarCode, string OldBarCode = "", string BarCodeTableName = "", string GoodIDColumnName = "", string BarCodeColumnName = "", string UnitIDColumnName = "", string UnitName = "");
        #endregion
        #region 添加商品保存前判断 
        /// <summary>
        /// 添加商品保存之前执行 /IniMessage/AddGoods/Add_Goods_Before
        /// </summary>
        bool Add_Goods_Before_Judge(Context context, string BillName, string Bill_Type, DataTable D_Table, DataTable Three_Table, DataTable Add_Three_Table,
                                                                    DataRow SelectRow, ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, bool isCheck, bool IsChange, ref string Error_String);

        /// <summary>
        /// 选择之前执行
        /// </summary>
        string Bill_Select_Before_Judge(Context context, string BillName, string Bill_Type, ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList,
                                                                    ref CtrlMessage CurrCtrl, string CurrSelectString, bool IsCheck, DataRow SelectRow);
        #endregion

        #region 处理数据源单Bill_Source_Row
        /// <summary>
        ///  是否单选源单 /SelectGoods_IsSourceBill/Bill_Source_Row
        /// </summary>
        void CheckBill_IsRadio(Context context, string BillName, string SourceName, ref bool IsRadio);

        /// <summary>
        /// 多选验证 /SelectGoods_IsSourceBill/Bill_Source_Row
        /// </summary>
        void CheckBill_Multiselect_Validity(Context context, string BillName, string SourceName, bool IsRadio, List<DataRow> SelectRows, ref bool ReturnValue);

        /// <summary>
        /// 多选源单表头汇总数据
        /// </summary>
        void CheckBill_Multiselect_MasterRow(Context context, string BillName, string SourceName, bool IsRadio, List<DataRow> SelectRows, ref DataRow ReturnRow);

        /// <summary>
        /// 商品不在源单中是否可添加
        /// </summary>
        void CheckBill_GoodsNotSource_IsTrue(Context contxt, string BillName, string Source_BillName, string GoodsID, List<CtrlMessage> D_CtrlList, DataTable _DTable,
                                                        DataTable Source_DTable, DataTable _DTable_S, DataTable Source_DTable_S, bool IsChange, ref bool IsAdd);

        /// <summary>
        /// 序列号数量是否可超过源单数量
        /// </summary>
        void SN_CheckBill_GoodsToSourceNum_IsTrue(Context contxt, string BillName, string Source_BillName, ref bool _IsGoodsNumAdd);

        /// <summary>
        /// 商品在源单中是否可添加
        /// </summary>
        void CheckBill_Goods_InSource_IsTrue(Context contxt, string BillName, string Source_BillName, string GoodsID, List<CtrlMessage> D_CtrlList, DataTable _DTable,
                                                        DataTable Source_DTable, DataTable _DTable_S, DataTable Source_DTable_S, bool IsChange, ref bool IsAdd, ref bool IsClearCtrl);

        /// <summary>
        /// 检查全部核对表
        /// </summary>
        void Check_All_CheckTable(Context context, string BillName, CtrlMessage Ctrl_Client, CtrlMessage Ctrl_Stock, ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList,
                                                        ref DataRow SelectRow, ref DataRow Source_Row);

        #endregion
        
        #region 保存单据前执行/ SaveBill 
        /// <summary>
        ///  保存单据之前执行/SaveBill 
        /// </summary>
        bool Save_Bill_Before_Judge(Context context, string BillName, string Bill_Type, ref DataTable M_Table, ref DataTable D_Table, ref DataTable S_DTable,
                                                                DataTable Source_DTable, DataTable S_Source_DTable, bool IsChange, bool isCheck, CompleteHandler CompleteEvnt, CompleteHandler CompleteEvnt_Clear, ref bool IsClear);

        #endregion

        #region 选择单据数据
        /// <summary>
        /// 读取单据M表
        /// </summary>
        void Set_Select_M_Table(Context context, bool IsPDA_Bill, string BillName, ref DataTable MTable, ref DataTable DTable, ref List<CtrlMessage> M_CtrlList,
                                                        ref List<CtrlMessage> D_CtrlList, bool IsCheck);

        /// <summary>
        /// 读取单据D表
        /// </summary>
        void Set_Select_D_Table(Context context, bool IsPDA_Bill, string BillName, ref DataTable MTable, ref DataTable DTable, ref List<CtrlMessage> M_CtrlList,
                                                        ref List<CtrlMessage> D_CtrlList, bool IsCheck, string M_BillID);

        /// <summary>
        /// 读取单据D表明细
        /// </summary>
        void Set_Select_D_Table_Detail(Context context, bool IsPDA_Bill, string BillName, ref DataTable MTable, ref DataTable DTable, ref DataTable DTable_Detail,
                                                        ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, bool IsCheck);

        /// <summary>
        /// 检查单据状态
        /// </summary>
        bool Check_Bill_State(Context context, DataRow Data_Row, string BillName, string CheckerColumn);

        /// <summary>
        /// 切换在线后是否清除
        /// </summary>
        void ChangeOnline_Last_IsClear(Context context, string BillName, ref bool IsClear);
        #endregion

        #region 检测单据对应列关联
        /// <summary>
        /// 多表更换对应的M关联列 AndroidCtrl/OpenBill/GoodsWarehous_FillSelectRow
        /// </summary>
        string Check_Get_Relation_Column_List_M(string BillName);

        /// <summary>
        /// 多表更换对应的D关联列 AndroidCtrl/OpenBill/GoodsWarehous_FillSelectRow
        /// </summary>
        string Check_Get_Relation_Column_List_D(string BillName);

        /// <summary>
        /// 关联列中判断Filer是否为空 /AndroidCtrl/OpenBill/GoodsWarehous_FillSelectRow
        /// </summary>
        bool Check_Is_SourceGoods_Filer(Context context, string BillName, string SourceBillName, string ColumnName, string Value);
        #endregion
        #region 单位改变时执行
        /// <summary>
        ///  单位改变之前执行/Bill_UnitChange_Before_Judge
        /// </summary>
        void Bill_UnitChange_Before_Judge(Context context, string BillName, string Bill_Type, ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, ref CtrlMessage UnitCtrl, double Change_before_URate);


        /// <summary>
        ///  单位改变之后执行/Bill_UnitChange_After_Judge
        /// </summary>
        void Bill_UnitChange_After_Judge(Context context, string BillName, string Bill_Type, ref List<CtrlMessage> M_CtrlList, ref List<CtrlMessage> D_CtrlList, ref CtrlMessage UnitCtrl, double Change_After_URate);

        /// <summary>
        /// 盘点单位数量
        /// </summary>
        string PD_Unit_Number(Context context, string BillName, ref DataRow SelectRow, string GoodsID, ref CtrlMessage UnitCtrl);

        /// <summary>
        /// 重置系数控件
        /// </summary>
        void ReSetCtrl_Android_Coefficient();
        #endregion

        #region 单据检查
        /// <summary>
        /// 单据检查/Bill_CheckAsync/Bill_Check
        /// </summary>
        void Bill_Check(Context context, string BillName, string M_TableName, string D_TableName, string Bill_Type, string M_ID, bool IsSave, ref string New_ID);
        #endregion

        #region 选择界面按物料选择批号

        /// <summary>
        /// 选择自动弹出批号选择窗口 /BillSelect_Create/Adapter_ListView_Item_Click/SeBatch
        /// </summary>
        bool Bill_Selected_AutoShowBatch(string BillName, bool IsCheck,ref DataRow SelectRow,ref bool IsNoStockShow);
        #endregion

        #region 是否读取库存数量
        /// <summary>
        /// 是否读取库存数量
        /// </summary>
        bool IsReadStockNum( string BillName, bool IsCheck);
        #endregion

        #region 比较盘点SQL
        /// <summary>
        /// 比较盘点SQL
        /// </summary>
        /// <param name="context"></param>
        /// <param name="BillName"></param>
        /// <param name="TableName"></param>
        /// <param name="SQLType"></param>
        /// <param name="SQL"></param>
        /// <returns></returns>
        string DiffSelectSQL(Context context, string BillName, string TableName, string SQLType, string SQL);

        /// <summary>
        /// 盘点单据离线转在线
        /// </summary>
        /// <param name="PDANO"></param>
        /// <returns></returns>
        bool OffLine_Inventory_TO_OnLine(string PDANO);

        /// <summary>
        /// 盘点比较是否执行
        /// </summary>
        void Diff_IsBill_GO(Context context, string BillName, ref bool IsTrue);

        /// <summary>
        /// 盘点比较完成
        /// </summary>
        void Diff_Completed(Context context);
        #endregion

        #region 选择单据列表
        /// <summary>
        /// 选择列表 /BillSelect_Create
        /// </summary>
        /// <param name="context"></param>
        void Select_Editio(Context context);
        #endregion

        #region 选择列表长按重复上传 BillSelect_Create
        /// <summary>
        /// 选择列表长按重复上传 /BillSelect_Create
        /// </summary>
        bool Repeat_Upload();
        #endregion

        #region Messg商品标签打印
        /// <summary>
        /// 商品标签自定义打印
        /// </summary>
        bool Price_Tag_Print_Other(Context context, ref bool IsDef_Print, DataRow Goods_DataRow, string BarCode_Value, string GoodsCode_Value, DataTable GoodsMessageTable,
                                                        DataTable PriceTable, DataTable StockTable, string Goods_LabColumn, string Goods_ValueColumn, string Price_LabColumn,
                                                        string Price_ValueColumn, string Stock_LabColumn, string Stock_ValueColumn);

        /// <summary>
        /// 蓝牙自定义打印
        /// </summary>
        bool Bluetooth_Print_Other(Context context, ref bool IsDef_Print, string XML_BillID, ref DataTable M_Table, ref DataTable D_Table, string GoodsID_Column,
                                                        string PrinterType, string Print_BillName, string OtherType = "");

        /// <summary>
        /// 蓝牙打印单据查询语句
        /// </summary>
        void Bluetooth_Bill_Print_SelectSqlStr(Context context, string BillName, ref string M_SelectSql, ref string D_SelectSql, string M_ID);
        #endregion

        #region 本地数据加密
        /// <summary>
        /// 本地数据加密
        /// </summary>
        string SqliteData_Encrypt(string StrValue);

        /// <summary>
        /// 本地数据解密
        /// </summary>
        string SqliteData_ReEncrypt(string StrValue);
        #endregion

        #region 查找门店
        /// <summary>
        /// 查找门店
        /// </summary>
        void Find_Shop(Context context, string UserID, Object Obj);
        #endregion

        #region 专用系统版本号来隔离
        /// <summary>
        /// 版本图标
        /// </summary>
        int VerionLogoImageID();

        /// <summary>
        /// 自定义根目录
        /// </summary>
        string CustomRoot();

        /// <summary>
        /// 自定义游标
        /// </summary>
        string CustomCursor();

        #endregion

        #region FTP操作需要的数据表
        /// <summary>
        /// 设置FTP操作的数据表 /UP_Sql_Now_FTP/
        /// </summary>
        /// <param name="_Table"></param>
        void IniDicSoftType(ref DataTable _Table);


        /// <summary>
        ///  返回其它客户自定义FTP文件名称
        /// </summary>
        /// <returns></returns>
        string FTP_Other();

        /// <summary>
        /// FTP下载的文件/FTP_DownList
        /// </summary>
        /// <param name="DownList"></param>
        /// <param name="_Type"></param>
        void FTP_Other_DownList(ref List<string[]> DownList, string _Type = "FTP");

        /// <summary>
        /// FTP更新是否具有FTP对应账套表
        /// </summary>
        /// <param name="IsDef"></param>
        void FTP_IsDef_AccountTable(ref bool IsDef);


        /// <summary>
        /// FTP更新连接数据库字符串
        /// </summary>
        /// <returns></returns>
        string FTP_Other_ConnStr();

        /// <summary>
        /// FTP更新连接数据库配置 可以使用默认数据库也可以使用账套表
        /// </summary>
        void FTP_Conn_DB_IsMaster(ref bool IsDef, ref string _Sql_DataBase, ref string _AccountDB_Name, ref string _AccountDB_TableName);

        /// <summary>
        /// FTP更新重置更新表SelectSql
        /// </summary>
        /// <param name="TableName"></param>
        /// <param name="SelectSql"></param>
        void FTP_ReSet_MessageTable_SelectSql(string TableName, ref string SelectSql);

        /// <summary>
        /// FTP下载时预查询条件单独处理 /FTP/DownLoadFTP/SelectStr
        /// </summary>
        /// <returns></returns>
        string FTP_Other_SelectSql();

        /// <summary>
        /// PC打印是否使用默认方式
        /// </summary>
        void Andriod_To_PC_Print_IsDef(Context context, string BillName, string M_ID_ColumnName, string M_ID_Value, string D_ID_ColumnName, string D_ID_Value,
                                       string Xml_ID, string Order_Number, ref bool IsDef);

        /// <summary>
        /// 安卓通过PC打印重置一些值 /PrintShow_Android_To_PC_App/
        /// </summary>
        void Andriod_To_PC_Print_ReSetSelect(Context context, ref string BillName, ref string M_ID_ColumnName, ref string M_ID_Value, ref string D_ID_ColumnName, ref string D_ID_Value,
                                                                     ref string Xml_ID, ref string Order_Number, ref string Print_SN, ref string Print_DB, ref string M_SelectStr,
                                                                     ref string D_SelectStr, ref string Print_Master, bool IsCheck);

        /// <summary>
        /// PC打印之后执行 /PrintShow_Android_To_PC_App/
        /// </summary>
        void Andriod_To_PC_Print_Last(Context context, ref bool returnValue, ref string BillName, ref string M_ID_ColumnName, ref string M_ID_Value, ref string D_ID_ColumnName, ref string D_ID_Value,
                                                                     ref string Xml_ID, ref string Order_Number, ref string Print_SN, ref string Print_DB);

        /// <summary>
        /// 蓝牙打印分割线 /Bluetooth_Print_Bill
        /// </summary>
        /// <param name="PrintName"></param>
        /// <param name="LineString"></param>
        void Bluetooth_Separation_Line(string PrintName, ref string LineString);

        /// <summary>
        /// 蓝牙打印DataRow后的线条 /Bluetooth_Print_Bill
        /// </summary>
        /// <param name="PrintName"></param>
        /// <param name="LineString"></param>
        /// <param name="IsLine"></param>
        void Bluetooth_DataRow_Line(string PrintName, ref string LineString, ref bool IsLine);

        /// <summary>
        /// 数据库连接异常处理 /SQLExecForException
        /// </summary>
        void SQLExecForConnectionError(Context context, ref bool Result);

        /// <summary>
        /// 是否使用账套数据库
        /// </summary>
        /// <returns></returns>
        bool Books_IsAccountDB();

        /// <summary>
        /// 服务器账套数据库名称
        /// </summary>
        /// <returns></returns>
        string SqlServer_DB_NameChange(string DBName, Boolean IsBook);

        /// <summary>
        /// 服务器设置保存 Save_SqlServerSet
        /// </summary>
        void Save_SqlServerSet(Context context, ref  bool IsRun, EditText EditIP, EditText EditPort, EditText _EditObj1, EditText _EditObj2);

        /// <summary>
        /// 设置账套数据库信息
        /// </summary>
        void Set_AccountMessage(ref string AccountDB_Name, ref string AccountDB_TableName, ref string AccountDB_SelectSql);

        /// <summary>
        /// DefaultFrm.cs的查询语句，供客户调整SQL
        /// </summary>
        void Set_DefaultFrm_Message(ref string SupplierSql, ref string ClientSql, ref string SaleManSql, ref string StoreSql, ref string StoreNumSql);

        /// <summary>
        /// DefaultFrm.cs添加默认值
        /// </summary>
        void DefaultFrm_Add_Value(Context context, ref List<string[]> Add_List);

        /// <summary>
        /// 设置价格隐藏 /AndiridCtrl/OpenBill/Ctrl_D_Price_IsHide
        /// </summary>
        void Ctrl_D_Price_IsHide(Context context, ref string Android_DataGridColumn, ref string Android_DataGridColumn2);

        #endregion

        #region 获取单位批号价格库存等
        /// <summary>
        /// 是否批次管理
        /// </summary>
        bool IsBatchonType(Context context, string BIll_Name, DataRow _SelectRow, string GoodsID, ref CtrlMessage CurrCtrl);

        /// <summary>
        /// 查询库存数量
        /// </summary>
        string SelectStockNum(Context context, string Bill_Name, DataRow _SelectRow, string GoodsID, string BatchNo, string StockID, string Stock_LocationID, double URate = 1d,
                                                        string SizeID = "", string ColorID = "", string PlaceID = "", string FAuxPropID = "");

        /// <summary>
        /// 商品单位列表
        /// </summary>
        void GoodsUnitList(Context context, ref DataTable UnitTable, string Bill_Name, DataRow SelectRow, string GoodsID);

        /// <summary>
        /// 商品辅助属性列表
        /// </summary>
        void GoodssAuxiliaryList(Context context, ref DataTable UnitTable, string Bill_Name, DataRow SelectRow, string GoodsID);

        /// <summary>
        /// 仓库类型
        /// </summary>
        DataTable GetStoreType(Context context, string SelectSql);

        /// <summary>
        /// 价格类型
        /// </summary>
        List<string> GetPriceType();

        /// <summary>
        /// 价格跟踪
        /// </summary>
        void PriceFollow(Context context, ref DataTable PriceTable, string Bill_Name, string M_TableName, string M_TableName_CE, string D_TableName, string D_TableName_CE,
                                                        string Bill_TypeID, CtrlMessage Client, DataRow SelectRow, string GoodsID, string UnitID, string UnitName, double URate,
                                                        CtrlMessage Stock, bool IsBarCode, string BatchNo = "", string VipCardID = "",
                                                        List<CtrlMessage> MCtrlList = null, List<CtrlMessage> DCtrlList = null);

        /// <summary>
        /// 价格方案
        /// </summary>
        string PricePlan(Context context, string BillName, CtrlMessage Client, CtrlMessage PriceName, ref double Discount, string VipCardID = "");

        /// <summary>
        /// 读取价格
        /// </summary>
        bool ReadPrice(Context context, string BillName, CtrlMessage Client, CtrlMessage PriceName, string VipCardID, ref CtrlMessage Price, ref CtrlMessage Stock, ref CtrlMessage Ctrl_D_Discount);

        /// <summary>
        /// 查询商品信息
        /// </summary>
        DataTable Select_GoodsMessage(Context context, string BillName, List<CtrlMessage> M_CtrlList, bool IsPDA, bool IsBarCode, string SelectColumn, string DataType,
                                                        string SelectValue, string Model, ref BarCodeMessage BarCodeRule, string RowFiler = "", DataRow GoodsRow = null);

        #endregion

        #region 选择商品判断
        /// <summary>
        /// 选择商品判断 /SelectGoods_IsSourceBill
        /// </summary>
        bool SelectGoodsCheck(Context context, string BillName, string SourceBillName, bool IsBill,bool Is_FastBarcode,bool IsSelectBarCode,ref DataRow SelectRow,
                                                     DataTable D_Table, DataTable Three_Table, CtrlMessage Client, CtrlMessage Stock, string Select_GoodsNumber, CompleteHandlers CompleteEvent, CancelHandlers CancelEvent
                                                     );

        #endregion

        #region 选择批次 / BatchWindow
        /// <summary>
        ///  /BatchWindow
        /// </summary>
        void BatchNoFollow(Context context, ref DataTable BatchNoTable,
                                                    string Bill_Name, DataRow SelectRow, string GoodsID, string StockID, string Stock_LocationID,
                                                    DataTable D_Table,
                                                    string Obj1 = "", string Obj2 = "", string Obj3 = "", string Obj4 = "", string Obj5 = "");

        #endregion

        #region  选择列表 BillSelect_Create
        /// <summary>
        /// 是否删除本地单据 /BillSelect_Create
        /// </summary>
        void IsDeleteAndroidBill(Context context, string BillName, ref bool IsDel);
        #endregion

        #region 商品选择窗口

        /// <summary>
        /// 是否特定系统
        /// </summary>
        bool IsSISS_System();

        /// <summary>
        /// 选择商品框条形码搜索字符串
        /// </summary>
        /// <param name="SelectSql"></param>
        /// <param name="BarCodeColumn"></param>
        /// <param name="BarCode_String"></param>
        /// <param name="IsSelectBarCode"></param>
        void Show_Goods_Frm_SelectSql(ref string SelectSql, ref string BarCodeColumn, ref string BarCode_String, Boolean IsSelectBarCode);

        /// <summary>
        /// 条件搜索显示查询提示
        /// </summary>
        /// <param name="IsSelectBarCode"></param>
        /// <param name="FindStr"></param>
        void Show_Goods_Frm_SelectSql_FindStr(Boolean IsSelectBarCode,ref string FindStr);
        /// <summary>
        /// 登录服务器是否测试
        /// </summary>
        void Login_SetSqlServer_IsTest(Context context, ref bool IsTest);

        /// <summary>
        /// 登录是否绑定设备号
        /// </summary>
        void PDALogin_AndroidNumber_Binding(Context context, ref bool IsTrue);

        /// <summary>
        /// 商品选择窗口名称 /Show_Goods_Frm
        /// </summary>
        string Show_Goods_Frm_SelectName(Context context);
        #endregion
        #region 单据控制的自定义化
        /// <summary>
        /// 零数量是否保存 /AndroidCtrl/OpenBill/Bill_Number_IsZero
        /// </summary>
        bool Bill_Number_IsZero(string BillName);

        /// <summary>
        /// 折扣跟踪
        /// </summary>
        double DiscountFollow(Context context, string Bill_Name, string GoodsID, string ClientID, string UnitID);

        /// <summary>
        /// 下载数据成功 /DownData_Success
        /// </summary>
        void DownData_Success(Context context);
        #endregion

        #region 支付
        /// <summary>
        /// 是否显示支付
        /// </summary>
        void IsShow_Pay(ref bool IsShow);

        /// <summary>
        /// 支付完成后是否保存单据
        /// </summary>
        void IsSave_Bill_PayComplete(Context contxt, ref bool IsSaveBill, string BillName, string Pay_Total, string Pay_result, ref List<CtrlMessage> MCtrlList, bool isCheck);
        #endregion

        #region 客户销售记录
        /// <summary>
        /// 客户销售记录查询语句
        /// </summary>
        string SalesRecord_Set_SqlSelectString();

        /// <summary>
        /// 客户销售记录设置格式
        /// </summary>
        /// <returns></returns>
        string SalesRecord_Set_Def_Format();

        /// <summary>
        /// 客户销售记录当前日期格式
        /// </summary>
        /// <returns></returns>
        string SalesRecord_Set_Now_Format();

        /// <summary>
        /// 客户销售记录处理
        /// </summary>
        DataTable CustomerSalesRecord_Handle(Context context, string BillName, string M_TableName, string D_TableName, string M_KeyColumn, string D_KeyColumn, string D_M_KeyColumn,
                                                        string KeyColumn_DataType, string CustomerID, string CustomerColumn, string DateColumn, DateTime LastDate, string GoodsIDColumn,
                                                        string Other_OnlyColumn, string Other_Condition, ref bool IsGoCtrl);

        /// <summary>
        /// 客户最后销售记录
        /// </summary>
        DataTable CustomerSalesRecord_Last(Context context, string M_TableName, string M_KeyColumn, string D_M_KeyColumn, string CustomerID, string CustomerColumn, string DateColumn, string Other_Condition);

        /// <summary>
        /// 客户销售记录
        /// </summary>
        DataTable CustomerSalesRecord(Context context, string TableName, string KeyColumn, string KeyColumn_DataType, string CustomerID, string CustomerColumn, string DateColumn,
                                                        DateTime LastDate, string GoodsIDColumn, string Other_OnlyColumn, string Other_Condition);
        #endregion



    }
}
