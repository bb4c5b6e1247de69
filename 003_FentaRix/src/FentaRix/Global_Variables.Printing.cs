using System;
using Android.Content;

namespace FentaRix
{
    public partial class Global_Variables
    {
        /// <summary>打印方式 (CommonVariable.Print_display): CsCs prints the bill as text.</summary>
        public enum PrinterType
        {
            CsCs = 0
        }

        /// <summary>
        /// 網路標籤打印機: the socket printer's address and port as the print settings screen
        /// (PrintFrm) saves them.
        /// </summary>
        public static class Obj_RFID_DefPrinter
        {
            public static string PrinterIP
            {
                get { return FunctionSet.ReadFileTxt(Android.App.Application.Context, "Printer_LabelSocketIp.txt", "", "").Trim(); }
            }

            public static string PrinterPort
            {
                get { return FunctionSet.ReadFileTxt(Android.App.Application.Context, "Printer_LabelSocketPort.txt", "", "").Trim(); }
            }
        }

        /// <summary>系統訊息.</summary>
        public static class ISys_Message
        {
            public const string NotNetwork = "網路不通";
        }
    }
}
