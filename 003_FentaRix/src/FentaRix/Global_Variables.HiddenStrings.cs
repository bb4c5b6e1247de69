/*
 * Wraps the integer-keyed lookup of HiddenStringTable in one named static property per offset, so
 * callers write Strings.Str1050 instead of passing the number. Each property name is Str followed
 * by the same number it passes to Get, and every read calls Get again rather than caching.
 */
namespace FentaRix
{
    public partial class Global_Variables
    {
        /// <summary>Hidden strings read by offset, one property per offset used (HiddenStrings stand-in).</summary>
        public static class Strings
        {
            /// <summary>
            /// When adding an offset, keep the name and the argument identical; a mismatch would
            /// compile silently and return another entry.
            /// </summary>
            public static string Str1050 { get { return HiddenStrings.HiddenStringTable.Get(1050); } }
            public static string Str3516 { get { return HiddenStrings.HiddenStringTable.Get(3516); } }
            public static string Str10188 { get { return HiddenStrings.HiddenStringTable.Get(10188); } }
            public static string Str10644 { get { return HiddenStrings.HiddenStringTable.Get(10644); } }
            public static string Str24946 { get { return HiddenStrings.HiddenStringTable.Get(24946); } }
            public static string Str24962 { get { return HiddenStrings.HiddenStringTable.Get(24962); } }
            public static string Str25020 { get { return HiddenStrings.HiddenStringTable.Get(25020); } }
            public static string Str28100 { get { return HiddenStrings.HiddenStringTable.Get(28100); } }
            public static string Str28120 { get { return HiddenStrings.HiddenStringTable.Get(28120); } }
            public static string Str81928 { get { return HiddenStrings.HiddenStringTable.Get(81928); } }
            public static string Str81938 { get { return HiddenStrings.HiddenStringTable.Get(81938); } }
            public static string Str81956 { get { return HiddenStrings.HiddenStringTable.Get(81956); } }
            public static string Str81968 { get { return HiddenStrings.HiddenStringTable.Get(81968); } }
        }
    }
}
