/*
 * Exposes static string properties that each forward one integer key to
 * HiddenStrings.HiddenStringTable.Get, with no caching and no state of its own. Each read repeats
 * the lookup, so a caller that needs the same text many times in a loop pays for the call every
 * time.
 */
namespace XH_Bill
{
    /// <summary>
    /// Hidden-string accessor of User_ChangeClass.cs: each StringTableV_Start&lt;n&gt; names an offset into
    /// the app's hidden string table (SQL of the configuration tables, sort keys, row filters). Nothing is
    /// decoded here: every member reads HiddenStrings.HiddenStringTable.Get(n).
    /// </summary>
    internal static class Eversince
    {
        /// <summary>
        /// The number in each property name equals the integer it passes. For example,
        /// StringTableV_Start164 reads key 164. A new entry should keep that pairing so the name
        /// still tells which key it reads.
        /// </summary>
        public static string StringTableV_Start164 => HiddenStrings.HiddenStringTable.Get(164);
        public static string StringTableV_Start263 => HiddenStrings.HiddenStringTable.Get(263);
        public static string StringTableV_Start328 => HiddenStrings.HiddenStringTable.Get(328);
        public static string StringTableV_Start576 => HiddenStrings.HiddenStringTable.Get(576);
        public static string StringTableV_Start632 => HiddenStrings.HiddenStringTable.Get(632);
        public static string StringTableV_Start684 => HiddenStrings.HiddenStringTable.Get(684);
        public static string StringTableV_Start721 => HiddenStrings.HiddenStringTable.Get(721);
        public static string StringTableV_Start783 => HiddenStrings.HiddenStringTable.Get(783);
        public static string StringTableV_Start895 => HiddenStrings.HiddenStringTable.Get(895);
        public static string StringTableV_Start903 => HiddenStrings.HiddenStringTable.Get(903);
        public static string StringTableV_Start1051 => HiddenStrings.HiddenStringTable.Get(1051);
        /// <summary>
        /// The properties are public, but the class is internal, so only code in the same assembly
        /// can reach them.
        /// </summary>
        public static string StringTableV_Start1165 => HiddenStrings.HiddenStringTable.Get(1165);
        public static string StringTableV_Start1217 => HiddenStrings.HiddenStringTable.Get(1217);
        public static string StringTableV_Start1267 => HiddenStrings.HiddenStringTable.Get(1267);
        public static string StringTableV_Start1303 => HiddenStrings.HiddenStringTable.Get(1303);
        public static string StringTableV_Start1361 => HiddenStrings.HiddenStringTable.Get(1361);
        public static string StringTableV_Start1421 => HiddenStrings.HiddenStringTable.Get(1421);
        public static string StringTableV_Start1469 => HiddenStrings.HiddenStringTable.Get(1469);
        public static string StringTableV_Start1573 => HiddenStrings.HiddenStringTable.Get(1573);
        public static string StringTableV_Start1631 => HiddenStrings.HiddenStringTable.Get(1631);
        public static string StringTableV_Start1661 => HiddenStrings.HiddenStringTable.Get(1661);
        public static string StringTableV_Start1743 => HiddenStrings.HiddenStringTable.Get(1743);
        public static string StringTableV_Start1829 => HiddenStrings.HiddenStringTable.Get(1829);
        /// <summary>
        /// The keys rise with the order of the properties, from 164 up to 1887, so an entry for a
        /// new key can be placed by its value.
        /// </summary>
        public static string StringTableV_Start1887 => HiddenStrings.HiddenStringTable.Get(1887);
    }
}
