/*
 * Two static string fields read from HiddenStringTable once, at type initialization, under keys
 * prefixed with the class name.
 */
namespace FentaRix
{
    /// <summary>
    /// 控件类型名（表不在项目中，取隐藏字串表中以其名称标记的值）。
    /// </summary>
    public static class CtrlType_Enum
    {
        public static string Combox_No = HiddenStrings.HiddenStringTable.Get("CtrlType_Enum.Combox_No");
        public static string EditText_Only = HiddenStrings.HiddenStringTable.Get("CtrlType_Enum.EditText_Only");
    }
}
