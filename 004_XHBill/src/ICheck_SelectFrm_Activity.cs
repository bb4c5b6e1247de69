namespace XH_Bill
{
    using Android.Content;
    using Android.OS;
    using System.Collections.Generic;
    using System.Data;
    using FentaRix;

    /// <summary>
    /// Hooks for the screen that picks source documents to check against.
    /// </summary>
    public interface ICheck_SelectFrm_Activity
    {
        /// <summary>
        /// 单据行的表头 点击进入详细界面前的操作
        /// </summary>
        /// <returns>返回False会阻止进入详细明细界面</returns>
        bool Goto_Goods_Deatil(Context context, string BillName, int Index);

        /// <summary>
        /// Lets a module put extra values into the bundle before going back to the document for
        /// this MID.
        /// </summary>
        void Goto_Return_Bill_PutString(Context context, string BillName, string SourceBill, ref Bundle bundle1, string MID);

        /// <summary>
        /// Called after the screen has been created.
        /// </summary>
        void OnCreate_after(Context context, string BillName);

        /// <summary>
        /// 重载方法CheckBillState，明细选择控件
        /// </summary>
        /// <param name="context">上下文</param>
        /// <param name="BillName">单据名称</param>
        /// <param name="SourceBill">来源单据编码</param>
        /// <param name="MTable">表头数据</param>
        /// <param name="SelectRow">表头选中的行</param>
        /// <param name="ID_ColumnName">根据单据名称获取后台表头的主列</param>
        /// <param name="CompleteEvent">完成后的事件</param>
        /// <returns></returns>
        bool CheckBillState(Context context, string BillName, string SourceBill, DataTable MTable, DataRow SelectRow, string ID_ColumnName, CompleteHandlers CompleteEvent);

        /// <summary>
        /// 选择表头后赋值
        /// </summary>
        /// <param name="context">上下文</param>
        /// <param name="BIllName">单据名称</param>
        /// <param name="SourceBill">来源单据编码</param>
        /// <param name="Sql">表身ID,来源单据</param>
        /// <param name="ID_ColumnName">表头ID列名</param>
        /// <param name="MID">表头ID</param>
        string SetSelectSql_Master(Context context, string BIllName, string SourceBill, string Sql, string ID_ColumnName, string MID, Dictionary<string, string> Filters);

        /// <summary>
        /// 选择明细后赋值
        /// </summary>
        /// <param name="context">上下文</param>
        /// <param name="BIllName">单据名称</param>
        /// <param name="SourceBill">来源单据编码</param>
        /// <param name="Sql">表身ID,来源单据</param>
        /// <param name="ID_ColumnName">表头ID列名</param>
        /// <param name="MID">表头ID</param>
        /// <param name="MID_List">表身ID串</param>
        string SetSelectSql_Deatil(Context context, string BIllName, string SourceBill, string Sql, string ID_ColumnName, string MID, string MID_List);
    }
}
