using System;
using System.Collections.Generic;
using System.Data;
using Android.App;
using Android.Content;
using Android.Widget;

namespace FentaRix
{
    /// <summary>
    /// More FunctionSet members that the other parts (004-006) call under these names.
    /// </summary>
    public partial class Global_Variables
    {
        public partial class FunctionSet
        {
            /// <summary>
            /// 保存打印机选择：IndexList 为以逗号分隔的序号（如 "0,2,"）
            /// </summary>
            public static void Save_Printer_Select(string IndexList)
            {
                bool[] select = new bool[Printer_Select_Names.Length];
                foreach (string index in (IndexList ?? "").Split(','))
                {
                    int i;
                    if (int.TryParse(index.Trim(), out i) && i >= 0 && i < select.Length)
                    {
                        select[i] = true;
                    }
                }
                Set_Printer_Select(select);
            }

            /// <summary>
            /// 本机资料库（DataBaseConnection.SqliteConn）的连接字串
            /// </summary>
            public static string Set_PCRoute()
            {
                return DataBaseConnection.SqliteConn.ConnectionString;
            }

            /// <summary>
            /// 把表身控件的值写入 D_DataTable 的第 Index 行（有 ReturnID 用 ReturnID，否则用 ShowText；空值写 DBNull）。
            /// 行不存在时返回 false。
            /// </summary>
            public static bool Update_DRow_Value(Context context, string BillName, ref List<Struct_Class.CtrlMessage> D_CtrlList, ref DataTable D_DataTable, int Index)
            {
                if (D_CtrlList == null || D_DataTable == null || Index < 0 || Index >= D_DataTable.Rows.Count)
                {
                    return false;
                }
                DataRow row = D_DataTable.Rows[Index];
                foreach (Struct_Class.CtrlMessage ctrl in D_CtrlList)
                {
                    if (ctrl == null || string.IsNullOrEmpty(ctrl.ColumnName) || !D_DataTable.Columns.Contains(ctrl.ColumnName))
                    {
                        continue;
                    }
                    string value = !string.IsNullOrEmpty(ctrl.ReturnID) ? ctrl.ReturnID : ctrl.ShowText;
                    DataColumn column = D_DataTable.Columns[ctrl.ColumnName];
                    row[column] = string.IsNullOrEmpty(value) ? (object)DBNull.Value : Convert.ChangeType(value, column.DataType);
                }
                return true;
            }

            /// <summary>
            /// 把 D_DataTable 第 Index 行的值读回表身控件（ShowText、ReturnID 与显示文字）。行不存在时返回 false。
            /// </summary>
            public static bool Update_D_CtrlList(Context context, string BillName, ref List<Struct_Class.CtrlMessage> D_CtrlList, ref DataTable D_DataTable, int Index)
            {
                if (D_CtrlList == null || D_DataTable == null || Index < 0 || Index >= D_DataTable.Rows.Count)
                {
                    return false;
                }
                DataRow row = D_DataTable.Rows[Index];
                foreach (Struct_Class.CtrlMessage ctrl in D_CtrlList)
                {
                    if (ctrl == null || string.IsNullOrEmpty(ctrl.ColumnName) || !D_DataTable.Columns.Contains(ctrl.ColumnName))
                    {
                        continue;
                    }
                    Struct_Class.CtrlMessage item = ctrl;
                    SelectView(context, ref item, row[ctrl.ColumnName].ToString());
                }
                return true;
            }

            /// <summary>
            /// 以 Adapter 绑定 ListView，放在一个纵向的 LinearLayout 中返回
            /// </summary>
            public static LinearLayout InitializationListView(Context context, ListView List, BaseAdapter Adapter)
            {
                LinearLayout layout = new LinearLayout(context);
                layout.Orientation = Orientation.Vertical;
                List.Adapter = Adapter;
                layout.AddView(List);
                return layout;
            }

            /// <summary>
            /// MessgeError，以命名参数 title / ShowCancelErrorDialog 调用
            /// </summary>
            public static void MessgeError(Context context, Exception ex1, string ErrorStr, string title, bool ShowCancelErrorDialog, string BillName = "")
            {
                MessgeError(context, ex1, ErrorStr ?? "", title, BillName, ShowCancelErrorDialog);
            }
        }
    }
}
