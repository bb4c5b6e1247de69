namespace XH_Bill
{
    // Members of User_ChangeClass that the code uses under a name no file declares, worked out from their callers.
    public partial class User_ChangeClass
    {
        /// <summary>
        /// 客户定制接口 (the handler kept in i_User_Change, set by the initialisation in User_ChangeClass.cs)
        /// </summary>
        private static I_User_Change tJ2eL4ufRw { get { return i_User_Change; } }

        /// <summary>
        /// 图标 hook asked by GetImageIndex when no table gives an icon: the same customer handler (I_User_Change.GetImageIndex).
        /// </summary>
        private static I_User_Change ImageIndexProvider { get { return i_User_Change; } }

        /// <summary>
        /// SQL 参数前缀: FunctionSet.SetSqliteParameters names each parameter "@" + column, and the bill save steps
        /// look the parameters up again as Bracket + column.
        /// </summary>
        public const string Bracket = "@";
        /// <summary>列名方括号 (quoted column names such as [name]); removed to form the parameter name.</summary>
        public const string BracketLeft = "[";
        public const string BracketRight = "]";

        /// <summary>控件类型 of the default-settings screen (compared without regard to case).</summary>
        public const string System_ControlType_TEXTVIEW = "TEXTVIEW";
        public const string System_ControlType_DATETIME = "DATETIME";
        public const string System_ControlType_LIST = "LIST";
    }
}
