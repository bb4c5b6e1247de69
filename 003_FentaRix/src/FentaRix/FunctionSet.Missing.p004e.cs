using System;
using System.Data;
using Android.App;
using Android.Content;

namespace FentaRix
{
    public partial class Global_Variables
    {
        /// <summary>
        /// Members of FunctionSet that 004's bill screen (Bill_Activity.2/.6/.14/.35/.39) calls and no file declares
        /// (helper p004e), each written from its callers.
        /// </summary>
        public partial class FunctionSet
        {
            /// <summary>The printer names of the 20 slots that Get_Printer_Select reads from Bill_Print_SN, in slot order.</summary>
            private static readonly string[] Printer_Select_Names = new string[]
            {
                "A4-6752", "A5-6752", "Bill-80", "Bill-76", "RB-61", "RB-58", "RB-56", "58K", "80K", "80K-U",
                "Bill-80-S", "Bill-80-S-U", "K3", "Bill-57", "SMH58C6", "TM", "DVP", "Question", "RB-48", "RB-38"
            };

            /// <summary>
            /// 保存打印机选择: the reverse of Get_Printer_Select; the checked slots are kept in Bill_Print_SN as their
            /// names joined with commas, in slot order.
            /// </summary>
            public static void Set_Printer_Select(bool[] SelectValue)
            {
                string _PrinterSN = "";
                for (int i = 0; SelectValue != null && i < SelectValue.Length && i < Printer_Select_Names.Length; i++)
                {
                    if (SelectValue[i])
                    {
                        _PrinterSN = _PrinterSN == "" ? Printer_Select_Names[i] : _PrinterSN + "," + Printer_Select_Names[i];
                    }
                }
                Struct_Print_Data.Bill_Print_SN = _PrinterSN;
            }

            /// <summary>
            /// 继续打印 (Bill_Activity.35.cs, PC print with or without the lock): keeps the printers chosen in the list and
            /// sends the bill's header and lines to the network printer with the print button's layout (Socket_Print).
            /// </summary>
            public static bool Socket_Print_PC_Login(Context context, string BillName, DataTable M_Table, DataTable D_Table, string PrintNum, bool[] PrintSelect)
            {
                Set_Printer_Select(PrintSelect);
                return Socket_Print(context, BillName, M_Table, D_Table, PrintNum);
            }

            /// <summary>Closes the progress display of the save-and-print step on the given screen (Bill_Activity.14.cs).</summary>
            public static void ClosedPrint(Context context)
            {
                CloseProcessDialog(context);
            }

            /// <summary>
            /// 退出系统 (Bill_Activity.6.cs, "是" of the exit question): the screen closes and the app's process ends, as the
            /// login and start screens end it.
            /// </summary>
            public static void Close_System(Context context)
            {
                try
                {
                    ((Activity)context).Finish();
                }
                catch { }
                Android.OS.Process.KillProcess(Android.OS.Process.MyPid());
            }

            /// <summary>
            /// 跳过 of the WeChat pay form (Bill_Activity.2.cs): closes the pay step's waiting display; no pay page
            /// outside the app is opened by the pay client here, so there is nothing else to close.
            /// </summary>
            public static void ExplorerAppClose()
            {
                CloseProcessDialog();
            }
        }
    }
}
