// Stand-in for Java.Text: date and number formats with Java's pattern letters, done with .NET formatting.
using System;
using System.Globalization;
using System.Text;

namespace Java.Text
{
    public partial class SimpleDateFormat : Java.Lang.Object
    {
        readonly string pattern;
        public SimpleDateFormat(string pattern) { this.pattern = ToDotNet(pattern); }
        public string Format(Java.Util.Date date) => date.Local.ToString(pattern, CultureInfo.InvariantCulture);
        public Java.Util.Date Parse(string source)
        {
            if (DateTime.TryParseExact(source, pattern, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out var d))
                return Java.Util.Date.FromLocal(d);
            throw new ParseException("Unparseable date: \"" + source + "\"", 0);
        }

        /// <summary>Java's pattern letters to .NET's: S (milliseconds) is f, a (am/pm) is tt, E (day name) is ddd;
        /// quoted text stays literal.</summary>
        static string ToDotNet(string java)
        {
            var sb = new StringBuilder();
            for (int i = 0; i < java.Length; i++)
            {
                char c = java[i];
                if (c == '\'')
                {
                    int end = java.IndexOf('\'', i + 1);
                    if (end < 0) end = java.Length;
                    sb.Append('\'').Append(java, i + 1, end - i - 1).Append('\'');
                    i = end;
                }
                else if (c == 'S') sb.Append('f');
                else if (c == 'a') sb.Append("tt");
                else if (c == 'E') { while (i + 1 < java.Length && java[i + 1] == 'E') i++; sb.Append("ddd"); }
                else if (char.IsLetter(c) && "yMdHhmsz".IndexOf(c) < 0) sb.Append('\\').Append(c);
                else if (c == '%' || c == '\\' || c == '"' || c == '/' || c == ':') sb.Append('\\').Append(c);
                else sb.Append(c);
            }
            return sb.ToString();
        }
    }

    public partial class DecimalFormat : Java.Lang.Object
    {
        readonly string pattern;
        /// <summary>Java's decimal pattern letters (0, #, comma, point) mean the same in .NET custom formats.</summary>
        public DecimalFormat(string pattern) { this.pattern = pattern; }
        public string Format(double number) => number.ToString(pattern, CultureInfo.InvariantCulture);
        public string Format(long number) => number.ToString(pattern, CultureInfo.InvariantCulture);
    }

    public partial class ParseException : Java.Lang.Exception
    {
        public ParseException(string message, int errorOffset) : base(message) { }
    }
}
