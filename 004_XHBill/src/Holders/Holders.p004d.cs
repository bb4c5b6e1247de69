namespace XH_Bill
{
    // Holders that Bill_Activity.10.cs, .40.cs and 1.1_Bill_Activity.cs use and no file defines (helper p004d), in the
    // way of ConfigHolders.cs: a name nothing else fixes is its own member name; a value another file fixes is used.

    /// <summary>Table names of the bill configuration DataSet (CommonVariable.DataSet_XML_Message).</summary>
    internal static class Tables
    {
        public const string Table_View = "Table_View";
    }

    /// <summary>
    /// Column types given to FunctionSet.SetSqliteValue. Qutotes is the type it writes as a quoted text literal
    /// ("STRING", its first case).
    /// </summary>
    internal static class SetValueType
    {
        public const string Qutotes = "STRING";
    }

    /// <summary>Captions of bill tables.</summary>
    internal static class Control_Title
    {
        /// <summary>The caption of a table kind given by its CE name: its name itself, as no caption table is in the project.</summary>
        public static string GetType_Explain(ref string TableName_CE)
        {
            return TableName_CE;
        }
    }
}
