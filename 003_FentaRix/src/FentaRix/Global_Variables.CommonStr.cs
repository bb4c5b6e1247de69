namespace FentaRix
{
    /// <summary>
    /// 共用字串：控件类型名与提示文字。The prompt texts come from the hidden string table (a marker
    /// naming them).
    /// </summary>
    public partial class Global_Variables
    {
        public static partial class CommonStr
        {
            /// <summary>
            /// 带按钮的输入框控件类型名（CtrlType）
            /// </summary>
            public const string LabEdit = "LabEdit";

            /// <summary>The typed quantity is not a number (the FZ number keypad).</summary>
            public static readonly string FloatTypeError = HiddenStrings.HiddenStringTable.Get("FloatTypeError");
        }
    }
}
