/*
 * Declares hook interfaces that let outside code customize a goods detail screen, a report menu, a
 * report screen and a goods list form. Most members take their values by ref, so an implementation
 * can change or replace the caller's buttons, tables, SQL text, bundles and flags in place.
 */
using System;
using System.Collections.Generic;
using System.Data;

using Android.App;
using Android.Content;
using Android.Database;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using Android.Views;
using Android.Widget;

using FentaRix;
using static FentaRix.Struct_Class;
using XH_Bill;


using Android.OS.Storage;

namespace XH_Message
{
    /// <summary>
    /// 商品信息自定义
    /// </summary>
    public interface IGoodsDetailActivity
    {
        /// <summary>
        /// 自定义按钮功能
        /// </summary>
        void SetButtonObj(Context context, ref TableLayout _LayoutBtn, ref Button Btn1, ref Button Btn2, ref Button Btn3);
        /// <summary>
        /// 自定义菜单
        /// </summary>
        void Add_OptionsMenu(Context context, ref List<int> ItemIdList, ref List<string> ItemNameList);
        /// <summary>
        /// 自定义菜单点击
        /// </summary>
        void Add_OptionsMenu_Click(Context context, int ItemID);
        /// <summary>
        /// Every table, the goods row and the adapter are passed by ref, so an implementation can
        /// replace any of them outright, not just edit their contents.
        /// </summary>
        void DataSource_Refresh_Before(Context context, ref GridList_GroupShow_Adapter Data_Adapter, ref DataRow GoodsRow, ref DataTable Goods_Table, ref DataTable Price_Table, ref DataTable Store_Table);
        /// <summary>
        /// 显示格式设置
        /// </summary>
        void Set_ShowFormat(Context context, ref int TextSize, ref int MinImageHeight, ref int Label_Wight);
        /// <summary>
        /// 切换是否显示图片
        /// </summary>
        void Goods_IsShowImage(Context context, DataRow GoodsRow, ref bool Isshow, ref ImageView _GoodsImageView, ref int ImageHeight);
        /// <summary>
        /// The implementation can swap in a different table and name the columns to read labels and
        /// values from. The ref FloatNum is handed back as well.
        /// </summary>
        bool Show_Goods_Frm_PriceTable(Context context, ref DataTable PriceTable, DataRow GoodsRow, ref string Price_LabColumnName, ref string Price_ValueColumnName, ref int FloatNum);
        bool Show_Goods_Frm_StoreTable(Context context, ref DataTable StoreTable, DataRow GoodsRow, ref string Store_LabColumnName, ref string Store_ValueColumnName, ref int FloatNum);
        /// <summary>
        /// None of these click hooks returns a value. Effects reach the caller only through the
        /// context or by changing the passed rows and tables, which are reference types.
        /// </summary>
        void Show_Goods_Frm_StoreVIew_Click(Context context, DataRow GoodsRow, DataTable _DataSource, DataRow SourceRow);
        void Show_Goods_Frm_OtherVIew_Click(Context context, DataRow GoodsRow, DataTable _DataSource, DataRow SourceRow);
        void GoodsMessage_ListViewClick(Context context, DataRow GoodsRow, DataTable _DataSource, DataRow SourceRow);
        /// <summary>
        /// The single ref flag can be set either way by the implementation.
        /// </summary>
        void Price_Stock_Exchange(ref bool IsExchange);
    }

    /// <summary>
    /// 报表开始前自定义
    /// </summary>
    public interface IReportMenu
    {
        /// <summary>
        /// This matches the GoTo_NextActivity signature in IReport_Activity, so a class
        /// implementing both interfaces satisfies both with one method unless it uses explicit
        /// implementation.
        /// </summary>
        bool GoTo_NextActivity(Context context, ref Bundle bundle);
    }

    public interface IReport_Activity
    {
        /// <summary>
        /// 下拉列表改变下一步
        /// </summary>
        void Selected_Combox_After(Context context, ref CtrlMessage CurrCtrl, ref List<CtrlMessage> CtrlList);
        /// <summary>
        /// 自定义查询
        /// </summary>
        string Set_Report_SelectSql(string ReoprtName, string Old_Sqlstr, string Filter, List<CtrlMessage> CtrlList, ref Dictionary<string, string> Filters);
        /// <summary>
        /// The hook returns a DataRow built from the control's label, column, type names and its
        /// current row.
        /// </summary>
        DataRow Set_Report_Control_DataRow(string ReoprtName, string LabName, string ColumnName, string ColumnType, string DataType, DataRow CtrlDataRow);

        /// <summary>
        /// Filters is passed by value here, unlike in Set_Report_SelectSql. The implementation can
        /// change the dictionary's entries but cannot replace the caller's dictionary.
        /// </summary>
        string Set_Report_Next_SelectSql(string ReportName, string Old_Sqlstr, List<CtrlMessage> CtrlList, Dictionary<string, string> Filters, string NextFilterColumn, DataRow SelectRow);
        /// <summary>
        /// 自定义进入点击送数据
        /// </summary>
        bool GoTo_NextActivity(Context context, ref Bundle bundle);
        /// <summary>
        /// The implementation can replace the selected data, the column string and the IsNewShow
        /// flag together.
        /// </summary>
        void Select_After(string ReportName, ref DataTable Select_Data, ref string ShowCloumnStr, ref bool IsNewShow);
        void Other_Select(Context context, string ReportName, string selectSql, ref DataTable Select_Data, ref string FiterStr, List<CtrlMessage> MFilters_Ctrl);
    }
    public interface IShow_Goods_Frm
    {
        /// <summary>
        /// 自动行数
        /// </summary>
        void RowsOn_IsAutoData(Context context, ref bool IsAutoData);
        /// <summary>
        /// 查询取商品
        /// </summary>
        void Goto_Detail(Context context, ref DataRow SelectRow, int Index, string SelectStock, string StoreShowColumn, string Lab_List, string Stock_GoodsID);
        void SelectTable_After(ref DataTable SelectTable);
        /// <summary>
        /// The hook only sets a ref flag and receives no context.
        /// </summary>
        void BarCode_IsSelectALL(ref bool IsAll);
    }

}
