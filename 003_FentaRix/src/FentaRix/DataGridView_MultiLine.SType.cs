namespace DGH.MergeCell
{
    /// <summary>
    /// 欄位資料型態 of a multi-line grid column (the type part of a label's "column-type-decimals"
    /// tag), compared with the upper-cased type. The grid sets its own columns' types as the
    /// names of the Convert methods ("ToInt32", "ToBoolean"), so the converting types use those
    /// names; the display-only types use their own names.
    /// </summary>
    public static class SType
    {
        public const string BOOL = "TOBOOLEAN";
        public const string Double = "TODOUBLE";
        public const string Date = "TODATETIME";
        public const string Text = "TEXT";
        public const string DateOnly = "DATEONLY";
        public const string TimeOnly = "TIMEONLY";
        public const string EncodeString = "ENCODESTRING";
    }
}
