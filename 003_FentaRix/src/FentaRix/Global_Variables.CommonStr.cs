namespace FentaRix
{
    /// <summary>
    /// 共用字串：控件类型名与提示文字。No file gives the prompt texts: they come from the hidden
    /// string table (a marker naming them).
    /// </summary>
    public partial class Global_Variables
    {
        public static class CommonStr
        {
            /// <summary>
            /// 带按钮的输入框控件类型名（CtrlType）
            /// </summary>
            public const string LabEdit = "LabEdit";

            /// <summary>
            /// 数值格式错误提示
            /// </summary>
            public static string FloatTypeError = HiddenStrings.HiddenStringTable.Get("FloatTypeError");
        }
    }
}
