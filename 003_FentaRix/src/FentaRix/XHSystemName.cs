namespace FentaRix
{
    /// <summary>
    /// 系統名稱: the names the start check compares with Global_Variables.APP_State and with the
    /// companion app's replies (StrDevName, the XHPADINFO check string).
    /// </summary>
    public static class XHSystemName
    {
        public const string ObtalorEZPDA = "ObtalorEZPDA";
        public const string ObtalorE10Runtime = "ObtalorE10Runtime";
        public const string ObtalorE10ModulePDACheck = "ObtalorE10ModulePDACheck";
    }
}
