namespace XH_Bill
{
    /// <summary>
    /// Date formats of a field's default value (Bill_Assemble_Activity.FocusChangeAndClear.cs: start date, start date
    /// and time, now). The bill screen's copy of the same defaults (Bill_Activity.GoodsList_Updata.cs) writes dates
    /// as "yyyy/MM/dd"; the time part is the hours, minutes and seconds the name spells.
    /// </summary>
    internal static class XH_Date
    {
        internal static class DateFormatString
        {
            public const string YMD = "yyyy/MM/dd";
            public const string HMS = "HH:mm:ss";
            public const string YMDHMS = YMD + " " + HMS;
        }
    }
}
