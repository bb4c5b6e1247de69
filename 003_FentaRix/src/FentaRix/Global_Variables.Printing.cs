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

        public partial class CommonVariable
        {
            /// <summary>Set while a background SQLite job runs; a concurrent-reader error then only clears it.</summary>
            public static bool SqliteExe_IsTask = false;

            /// <summary>Set by the first concurrent-reader error; later ones show the "loading" dialog.</summary>
            public static bool Activity_Request_Show = false;

            /// <summary>打印方式 of socket printing (PrinterType).</summary>
            public static int Print_display = (int)PrinterType.CsCs;

            // 開啟圖片畫面 text files under CE_FileAddress_Path: address, phone, rotation flag.
            public static string CE_FileAddress_Name1 = "Image_Address";
            public static string CE_FileAddress_Name3 = "Image_Phone";
            public static string CE_FileAddress_Name4 = "isRotation";

            /// <summary>取代SQL 特殊字元: the full-width apostrophe and the character it becomes.</summary>
            public static class SET_DATA
            {
                public const string Verification_CharacterD = "\uFF07";
                public const string Verification_Character = "'";
            }

            /// <summary>
            /// The caption column of a table for the current language. The library keeps one
            /// language, so the caption is its own column name.
            /// </summary>
            public static string GetLanguageCaption(string caption)
            {
                return caption;
            }
        }

        public partial class FunctionSet
        {
            // Quote before a column name in the generated SET list.
            private const string Right_Surround = "'";
        }
    }
}
