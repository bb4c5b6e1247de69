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
            /// MessgeError，以命名参数 title / ShowCancelErrorDialog 调用
            /// </summary>
            public static void MessgeError(Context context, Exception ex1, string ErrorStr, string title, bool ShowCancelErrorDialog, string BillName = "")
            {
                MessgeError(context, ex1, ErrorStr ?? "", title, BillName, ShowCancelErrorDialog);
            }
        }
    }
}
