namespace XH_Bill
{
    /// <summary>
    /// Table, column and kind names of the header control settings that Bill_Check_Activity.Fill_Ctrl_M.cs
    /// (Fill_Ctrl_M) reads from CommonVariable.DataSet_XML_Message. That configuration comes from the
    /// server and no other file names these columns, so each name is its own member name (without the
    /// Tn_/F_ prefix); the row kinds and control kinds are enums whose names are compared as text.
    /// </summary>
    internal static class POSLib
    {
        internal static class Tn
        {
            internal static class Android
            {
                public const string Tn_Android_D_Message = "Android_D_Message";
            }
        }

        internal static class F
        {
            internal static class Android
            {
                public const string F_XMLID = "XMLID";
                public const string F_DataType = "DataType";
                public const string F_L = "L";
                public const string F_CtrlID = "CtrlID";
                public const string F_CtrlType = "CtrlType";
                public const string F_ColumnType = "ColumnType";
                public const string F_CtrlText = "CtrlText";
                public const string F_IsVisible = "IsVisible";
                public const string F_ReadOnly = "ReadOnly";
            }
        }

        /// <summary>Kind of a settings row: a header control or a detail column.</summary>
        internal enum eDataType
        {
            Ctrl,
            Columns
        }

        /// <summary>Control kinds of a settings row (compared by name).</summary>
        internal enum eCtrlType
        {
            Text,
            Select,
            C_Text_Select,
            PopSelect,
            U_TmpButton
        }
    }
}
