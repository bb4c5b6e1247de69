namespace FentaRix
{
    /// <summary>
    /// 共用字串：控件类型名与提示文字。No file gives the prompt texts: they come from the hidden
    /// string table (a marker naming them).
    /// </summary>
    public partial class Global_Variables
    {
        public static partial class CommonStr
        {
            /// <summary>
            /// 带按钮的输入框控件类型名（CtrlType）
            /// </summary>
            public const string LabEdit = "LabEdit";

        }
    }
}
