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
            /// PC 端打印：以选中的打印机编号经 Socket 打印（即 Socket_Print）
            /// </summary>
            public static bool Socket_Print_PC_Login(Context context, string BillName, DataTable M_Table, DataTable D_Table, string BtnText, string PrintNum)
            {
                return Socket_Print(context, BillName, M_Table, D_Table, PrintNum);
            }

            /// <summary>
            /// 打印机的名称，与 Get_Printer_Select 的各位相对
            /// </summary>
            static readonly string[] Printer_Select_Names = new string[]
            {
                "A4-6752", "A5-6752", "Bill-80", "Bill-76", "RB-61", "RB-58", "RB-56", "58K", "80K", "80K-U",
                "Bill-80-S", "Bill-80-S-U", "K3", "Bill-57", "SMH58C6", "TM", "DVP", "Question", "RB-48", "RB-38"
            };

            /// <summary>
            /// 保存打印机选择（Get_Printer_Select 的反向）：勾选的位写入 Struct_Print_Data.Bill_Print_SN
            /// </summary>
            public static void Set_Printer_Select(bool[] ListSelect)
            {
                List<string> names = new List<string>();
                for (int i = 0; ListSelect != null && i < ListSelect.Length && i < Printer_Select_Names.Length; i++)
                {
                    if (ListSelect[i])
                    {
                        names.Add(Printer_Select_Names[i]);
                    }
                }
                Struct_Print_Data.Bill_Print_SN = string.Join(",", names);
            }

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
            /// MessgeError，以命名参数 title / ShowCancelErrorDialog 调用
            /// </summary>
            public static void MessgeError(Context context, Exception ex1, string ErrorStr, string title, bool ShowCancelErrorDialog, string BillName = "")
            {
                MessgeError(context, ex1, ErrorStr ?? "", title, BillName, ShowCancelErrorDialog);
            }
        }
    }
}
