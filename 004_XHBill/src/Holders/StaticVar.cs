namespace XH_Bill
{
    /// <summary>
    /// Names used by the assembly bill's detail-field builder (Bill_Assemble_Activity.Fill_Ctrl_D.cs Fill_Ctrl_D):
    /// columns of the detail control settings rows, control kinds, and the position flags kept in
    /// CtrlMessage.Obj4/Obj5. Values as the same class's other files read them: the rows come from the
    /// "Ctrl_Attributes" table keyed by "XMLID" (.Get_Colums), "ColumnType" is the column .Set_D_Ctrl_Edit reads,
    /// "EditText" the text control kind .ComBox_OnClick compares, and "FullScreen"/"Left" the Obj4/Obj5 values
    /// Bill_Assemble_Activity.FocusAndSaveOnline.cs lays fields out by. Other column and key names are their
    /// own member names. Texts shown to the user are not in the project: they read as hidden-table
    /// markers (by name).
    /// </summary>
    internal static class StaticVar
    {
        // table and key columns of the detail control settings
        public const string StructColumns = "Ctrl_Attributes";
        public const string TemplateXMLID = "XMLID";
        public const string CtrlMin = "CtrlMin";
        public const string CtrlRow = "CtrlRow";
        public const string CtrlType = "CtrlType";
        public const string ColumnType = "ColumnType";
        public const string DataType = "DataType";
        public const string ShowText = "ShowText";
        public const string CanShow = "CanShow";
        public const string CtrlDMaxHint = "CtrlDMaxHint";

        // control kinds (CtrlType) and column types (ColumnType) of detail fields
        public const string StrText = "EditText";
        public const string U_BarCode = "U_BarCode";
        public const string BarCode = "BarCode";
        public const string Str_Snumber = "Str_Snumber";
        public const string Str_SnumberD = "Str_SnumberD";
        public const string Str_Digit = "Str_Digit";
        public const string Str_Sign = "Str_Sign";

        // layout flags in CtrlMessage.Obj4 / Obj5: a single (full-width) field, the left and right half of a pair
        public const string DefaultObjValue = "FullScreen";
        public const string NotObjValue = "Left";
        public const string NotObjValue2 = "Right";

        /// <summary>Suffix of the per-bill login setting that turns multi-entry barcode mode on.</summary>
        public const string IsCanMul = "_IsCanMul";
        /// <summary>Separator of "single hint/multi hint" (the code splits on '/').</summary>
        public const string Slash = "/";
        /// <summary>Starting count shown on the quantity-total select button.</summary>
        public const string Zero = "0";
        /// <summary>Where the error report says it happened (the sibling builders pass the method name).</summary>
        public const string Dis_DetailedMessageInLayout = "Fill_Ctrl_D";

        // texts shown to the user or matched against captions (not in the project)
        public static string NotShowUnitPrice => HiddenStrings.HiddenStringTable.Get("StaticVar.NotShowUnitPrice");
        public static string NotShowTaxPrice => HiddenStrings.HiddenStringTable.Get("StaticVar.NotShowTaxPrice");
        public static string NotShowMoney => HiddenStrings.HiddenStringTable.Get("StaticVar.NotShowMoney");
        public static string NotShowTaxMoney => HiddenStrings.HiddenStringTable.Get("StaticVar.NotShowTaxMoney");
        public static string NotShowGift => HiddenStrings.HiddenStringTable.Get("StaticVar.NotShowGift");
        public static string NotShowMaterialCost => HiddenStrings.HiddenStringTable.Get("StaticVar.NotShowMaterialCost");
        public static string MultiInputHint => HiddenStrings.HiddenStringTable.Get("StaticVar.MultiInputHint");
        public static string HintWarn_AutoSubmit => HiddenStrings.HiddenStringTable.Get("StaticVar.HintWarn_AutoSubmit");
        public static string HintWarn_SameLine => HiddenStrings.HiddenStringTable.Get("StaticVar.HintWarn_SameLine");
        public static string Sn_Dx => HiddenStrings.HiddenStringTable.Get("StaticVar.Sn_Dx");
        public static string VoucherTotalStr => HiddenStrings.HiddenStringTable.Get("StaticVar.VoucherTotalStr");
        public static string Open => HiddenStrings.HiddenStringTable.Get("StaticVar.Open");
    }
}
