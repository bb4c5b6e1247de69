/*
 * Gathers shared helpers for an Android app. It holds default option arrays for a small receipt
 * printer, a keyed holder for nine optional values, and a ListView that works with a separate
 * header row. Static utilities translate known English error messages into Chinese, round numbers,
 * trim trailing zeros and read printer settings from the local SQLite DataSettins table. Others
 * rewrite T-SQL text toward SQLite syntax, format an integer as a dotted IPv4 string and create
 * missing local tables. The database helpers keep no state of their own: each passes the caller's
 * Activity to Global_Variables.FunctionSet, which runs the SQL, and none of the static methods
 * call one another.
 */
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Java.Lang.Reflect;
using Newtonsoft.Json;
using Org.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;

namespace FentaRix
{
    public partial class PubFunction
    {
        /// <summary>
        /// 通用類別集中放置處
        /// </summary>
        #region 小型印表機預設STUP LIST
        public static SmallTicketPrinter smallticketprinter = SmallTicketPrinter.GetSmallTicketPrinter();
        /// <summary>
        /// Holds the default option arrays for a small receipt printer. The private constructor
        /// leaves GetSmallTicketPrinter as the only way to get an instance, and each instance
        /// starts with its own arrays from the field initializers, so edits made through one
        /// instance do not show in another.
        /// </summary>
        public class SmallTicketPrinter
        {
            private SmallTicketPrinter()
            { }
            public static SmallTicketPrinter GetSmallTicketPrinter()
            {
                // A new instance is made on every call rather than a shared one; the static
                // smallticketprinter field simply holds one such instance.
                SmallTicketPrinter htmlt = new SmallTicketPrinter();
                return htmlt;
            }
            /// <summary>
            /// The default printer row is a fixed-order list of strings with no names attached, so
            /// an entry's position is what identifies it; inserting or reordering entries changes
            /// what every later index refers to.
            /// </summary>
            private string[] printer = new string[] { "Python3", "打印机名称", "192.168.2.244", "9100", "474", "0", "0", "0", "0", "3", "↖", "0", "0"
            };
            private string[] titleSize = new string[] { "1", "1.5", "3" };
            private string[] datatype = new string[] { "其它", "CODE128", "PDF417", "一维条码", "二维条码" };

            /// <summary>
            /// Each property hands out the array itself, not a copy, so writing an element through
            /// the getter changes this instance's defaults, and the setter replaces the whole
            /// array, which may then have a different length.
            /// </summary>
            public string[] Datatype { get => datatype; set => datatype = value; }
            public string[] TitleSize { get => titleSize; set => titleSize = value; }
            public string[] Printer { get => printer; set => printer = value; }
        }
        #endregion

        #region 
        /// <summary>
        /// 自添欄位Box物件
        /// </summary>
        public class ExtendBox
        {
            //用Dictionary來傳Object　提高彈性
            public string Name;
            /// <summary>
            /// After construction the dictionary holds a single entry keyed by Name whose list
            /// always has nine slots, indices 0 to 8; slots without an argument hold null.
            /// </summary>
            public Dictionary<string, List<Object>> dic = new Dictionary<string, List<Object>>();
            /// <param name="_name">List名稱Key</param>
            public ExtendBox(string _name, Object _ext0 = null, Object _ext1 = null, Object _ext2 = null,
                Object _ext3 = null, Object _ext4 = null, Object _ext5 = null,
                Object _ext6 = null, Object _ext7 = null, Object _ext8 = null)
            {
                // Name is also the lookup key for FindExtend and SetExtend, so reassigning this
                // public field later makes FindExtend return null and SetExtend do nothing.
                Name = _name;

                try
                {
                    // All nine arguments are added in order, so slot n holds _extn; the fixed
                    // length lets SetExtend overwrite a slot by index without ever growing the
                    // list.
                    List<Object> ext = new List<Object>();
                    ext.Add(_ext0);
                    ext.Add(_ext1);
                    ext.Add(_ext2);
                    ext.Add(_ext3);
                    ext.Add(_ext4);
                    ext.Add(_ext5);
                    ext.Add(_ext6);
                    ext.Add(_ext7);
                    ext.Add(_ext8);
                    // A null _name makes Dictionary.Add throw ArgumentNullException, which the
                    // catch passes on unchanged.
                    dic.Add(_name, ext);
                    ext = null;
                }
                catch (Exception)
                {
                    throw;
                }

            }

            /// <summary>
            /// 找出自添加欄位的值
            /// </summary>
            /// <param name="_extendnum">欄位值</param>
            /// <returns></returns>
            public Object FindExtend(int _extendnum)
            {
                // Returns null both for a slot that was never set and for an index outside 0 to 8,
                // because the out-of-range exception is caught; FindExtend(9) returns null rather
                // than failing, so a null result does not tell the caller which case happened.
                Object value = null;
                try
                {
                    if (dic.ContainsKey(Name))
                    {
                        value = dic[Name][_extendnum];
                    }
                }
                catch (Exception)
                {
                    value = null;
                }
                return value;
            }

            /// <summary>
            /// Overwrites one existing slot. An index outside 0 to 8 throws
            /// ArgumentOutOfRangeException to the caller, unlike FindExtend, while a Name missing
            /// from dic makes the call do nothing.
            /// </summary>
            public void SetExtend(Object _ext, int _extendnum)
            {
                try
                {
                    if (dic.ContainsKey(Name))
                    {
                        dic[Name][_extendnum] = _ext;
                    }

                }
                catch (Exception)
                {
                    throw;
                }
            }


        }
        #endregion


        #region HVListView
        /// <summary>
        /// A ListView that pairs itself with a separate header row, mListHead, which the caller
        /// assigns after construction. getHeadScrollX reads the header's scroll, and getScreenWidth
        /// subtracts the width of a leading column taken from either the first row or the header.
        /// </summary>
        public class HVListView : ListView
        {
            private Context mcontext;
            private GestureDetector gestureDetector;
            public LinearLayout mListHead;
            private int mStartX;

            /// <summary>
            /// 實例化ListView
            /// </summary>
            /// <param name="_context">ScrollView上下文</param>
            /// <param name="attrs"></param>
            public HVListView(Context _context, Android.Util.IAttributeSet attrs) : base(_context, attrs)
            {
                // The context is kept only to read the display width in getScreenWidth.
                mcontext = _context;
            }

            /// <summary>
            /// 事件預先傳遞
            /// </summary>
            /// <param name="ev">motion事件</param>
            /// <returns></returns>
            public override bool DispatchTouchEvent(MotionEvent ev)
            {
                // The list handles the touch first, so normal scrolling still works. The return
                // value comes from the gesture detector when one is set, else from the list.
                bool handled = base.DispatchTouchEvent(ev);
                return gestureDetector != null ? gestureDetector.OnTouchEvent(ev) : handled;
            }

            /// <summary> 
            /// 取得ListView的水平滚动X值; 
            /// 如果LitView支持水平滑动,那么就意味着ListHead也有相同的ScrollX
            /// </summary> 
            /// <returns></returns> 
            public int getHeadScrollX()
            {
                // mListHead must be set before this is called; while it is null the call throws
                // NullReferenceException.
                return mListHead.ScrollX;
            }

            /// <summary>
            /// Cached result of getScreenWidth; zero means it has not been computed yet.
            /// </summary>
            private int curScreenWidth;

            /// <summary> 
            /// 返回屏幕宽度, 如果有seletor，則扣除seletor的宽度;
            /// 如果是沒有seletor的模式，那么就是滿屏幕寬 
            /// </summary> 
            /// <returns></returns> 
            public int getScreenWidth()
            {

                // The width is worked out on the first call and reused afterwards. A result of
                // exactly zero counts as not computed, so that case is recalculated on each call.
                if (curScreenWidth == 0)
                {

                    curScreenWidth = mcontext.Resources.DisplayMetrics.WidthPixels;
                    if (GetChildAt(0) != null)
                    {
                        // The first visible row is cast to ViewGroup and the width of its first
                        // cell is taken off: a 1080-pixel display with a 200-pixel first cell
                        // gives 880. A row that is not a ViewGroup raises InvalidCastException.
                        // MeasuredWidth is 0 before layout, so a call made earlier caches the full
                        // display width.
                        curScreenWidth -= ((ViewGroup)GetChildAt(0)).GetChildAt(0).MeasuredWidth;

                    }
                    else if (mListHead != null)
                    {
                        // With no rows yet, the header's first child gives the width to subtract;
                        // with neither rows nor a header the full display width is returned.
                        curScreenWidth -= mListHead.GetChildAt(0).MeasuredWidth;
                    }
                }
                return curScreenWidth;
            }
        }
        #endregion



        /// <summary>
        /// The message text comes from ex when one is given, otherwise from msg. Only the language
        /// value 中文 changes anything: a known message is replaced by its Chinese text, and an
        /// unknown one is written to the Android error log under the tag PubFunction and returned
        /// as is. Any other language returns the message untouched. With ex null and msg passed as
        /// null, ToUpper throws NullReferenceException.
        /// </summary>
        public static string TranExceptionMsg(Exception ex = null, string msg = "", string language = "中文")
        {
            Exception ex2 = ex;
            if (ex2 != null)
            {
                msg = ex2.Message;
            }
            // Matching ignores letter case because the switch compares this upper-cased copy,
            // while msg keeps its original case when nothing matches; an exception whose message
            // is Insufficient balance comes back as 餘額不足 under 中文.
            string text = msg.ToUpper();
            switch (text)
            {
                case "FAILED TO CONNECT TO EXCHANGE RATE SERVER.":
                    if (language == "中文")
                    {
                        msg = "連接匯率服務器失敗";
                    }
                    break;
                case "ERROR FECTHING EXCHANGE RATE.":
                    if (language == "中文")
                    {
                        msg = "抓取匯率錯誤";
                    }
                    break;
                case "INVALID_GRANT":
                    if (language == "中文")
                    {
                        msg = "港銀内網Token 撥碼錯誤 INVALID_GRANT";
                    }
                    break;
                case "NETWORK EXCEPTION RECEIVED DURING TRANSFER":
                    if (language == "中文")
                    {
                        msg = "網絡異常，轉賬中途收到";
                    }
                    break;
                case "CONNECTED FAILED!":
                    if (language == "中文")
                    {
                        msg = "網絡異常，請檢查網絡";
                    }
                    break;
                case "SERVICE CENTER RESPONSE TIME ERROR":
                    if (language == "中文")
                    {
                        msg = "服務中心響應時間錯誤";
                    }
                    break;
                case "INSUFFICIENT LIMIT FOR INTER BANK TRASFER":
                    if (language == "中文")
                    {
                        msg = "跨行超过餘限額";
                    }
                    break;
                case "UNABLE TO CONNECT TO THE REMOTE SERVER":
                    if (language == "中文")
                    {
                        msg = "無法連接至遠程服務器";
                    }
                    break;
                case "EXCHANGE SYNCHRONIZATION FAILED":
                    if (language == "中文")
                    {
                        msg = "匯率同步失敗";
                    }
                    break;
                case "WRONG EMAIL OR PASSWORD":
                    if (language == "中文")
                    {
                        msg = "郵箱或密碼錯誤";
                    }
                    break;
                case "INSUFFICIENT BALANCE":
                    if (language == "中文")
                    {
                        msg = "餘額不足";
                    }
                    break;
                default:
                    if (language == "中文")
                    {
                        Android.Util.Log.Error("PubFunction", msg);
                    }
                    break;
            }
            return msg;
        }

        /// <summary>
        /// 高精度進位
        /// </summary>
        /// <param name="value"></param>
        /// <param name="bit"></param>
        /// <returns></returns>
        public static double Round(object value, int bit = 2)
        {
            double result;
            try
            {
                if (value is DBNull)
                {
                    result = 0.0;
                }
                else
                {
                    if (Convert.ToDouble(value) < 0.0)
                    {
                        // For negatives, the scaled value plus half a unit is floored, so negative
                        // midpoints go toward zero. With bit 2, -1.235 gives -1.23, -1.234 gives
                        // -1.23 and -1.239 gives -1.24. Positive values round away from zero, so
                        // 1.235 gives 1.24.
                        decimal scale = (decimal)Math.Pow(10.0, bit);
                        value = Math.Floor(Convert.ToDecimal(value) * scale + 0.5m) / scale;
                    }
                    else
                    {
                        // Zero and positive values round half away from zero: with bit 2, 2.125
                        // gives 2.13 and 2.124 gives 2.12.
                        value = Math.Round(Convert.ToDouble(value), bit, MidpointRounding.AwayFromZero);
                    }
                    result = Convert.ToDouble(value);
                }
            }
            catch
            {
                // If rounding throws, for example Math.Round rejecting a bit of 16 for a positive
                // value, the plain conversion is returned unrounded. A value that cannot be
                // converted at all throws here as well, and the exception reaches the caller.
                result = Convert.ToDouble(value);
            }
            return result;
        }

        /// <summary>
        /// 去除小數尾端多餘的零
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        public static string NumberToString(string value)
        {
            // Only text that contains a period is trimmed, so 100 keeps its zeros while 1.500
            // becomes 1.5 and 2.000 becomes 2. A null value makes IndexOf throw, and the catch
            // returns null.
            string result;
            try
            {
                if (value.IndexOf(".") > -1)
                {
                    value = value.TrimEnd(new char[] { '0' });
                    // After trimming zeros the text still holds the period, so it is never empty
                    // here; a bare period or .0 ends up as an empty string.
                    if (value.ToCharArray()[value.Length - 1] == '.')
                    {
                        value = value.TrimEnd(new char[] { '.' });
                    }
                }
                result = value;
            }
            catch (Exception)
            {
                result = value;
            }
            return result;
        }

        /// <summary>
        /// 取得小型熱感印表機的參數設定
        /// </summary>
        /// <returns></returns>
        public static DataTable GetSmallTicketPrinter(Android.App.Activity _Activity)
        {
            // Five SELECTs joined by UNION ALL return one column, cValue, with no cId beside it,
            // so a row's position is the only link back to its setting. A cId missing from
            // DataSettins adds no row and shifts every later row up. The IN lists carry no ORDER
            // BY, so rows within one of them come back in whatever order SQLite reads them.
            DataTable result;
            try
            {
                string scriptstr = "";
                scriptstr = "SELECT cValue FROM DataSettins WHERE cId = 'smallprinter'" + Environment.NewLine;
                scriptstr = scriptstr + "UNION ALL" + Environment.NewLine;
                scriptstr = scriptstr + "SELECT cValue FROM DataSettins WHERE cId in ('smallprint_title','smallprint_type','smallprint_name_title','smallprint_name','ps_refuch_print','smallprint_price','smallprint_qty','smallprint_discount','o07200211')" + Environment.NewLine;
                scriptstr = scriptstr + "UNION ALL" + Environment.NewLine;
                scriptstr = scriptstr + "SELECT cValue FROM DataSettins WHERE cId in ('ps_whquick_print','ps_whquick_title','smallprint_null','smallprint_period','smallprint_rate','smallprint_crmad')" + Environment.NewLine;
                scriptstr = scriptstr + "UNION ALL" + Environment.NewLine;
                scriptstr = scriptstr + "SELECT cValue FROM DataSettins WHERE cId = 'ps_bl_printer'" + Environment.NewLine;
                scriptstr = scriptstr + "UNION ALL" + Environment.NewLine;
                scriptstr = scriptstr + "SELECT cValue FROM DataSettins WHERE cId in ('smallprint_stock','smallprint1_stock','smallprint2_stock')" + Environment.NewLine;
                result = Global_Variables.FunctionSet.Sqlite_ExecuteFill(_Activity, ConnectionType.SqliteConnInfo, scriptstr, true, "", 60, false, true);
            }
            catch
            {
                // Any exception gives null rather than an empty table, so callers have to check
                // for null.
                result = null;
            }
            return result;
        }

        /// <summary>
        /// Change tsql to sqllite sql.
        /// </summary>
        /// <param name="expression"></param>
        public static void TranExpression(ref string expression)
        {
            foreach (object var in Regex.Matches(expression, "'.*?'"))
            {
                Match match = (Match)var;
                match.ToString();
            }
        }

        /// <summary>
        /// sql轉成sqllite
        /// </summary>
        /// <param name="sqlstr"></param>
        public static void SqlConvertSqlite(ref string sqlstr)
        {
            // The text takes one of two routes depending on whether it contains the word CASE with
            // a non-word character on each side. The check is case-sensitive, so a lowercase case
            // takes this first route.
            if (Regex.Matches(sqlstr, "\\WCASE\\W").Count == 0)
            {
                // Each replacement uses look-around, so only a whole word with non-word characters
                // on both sides matches, and matching is case-sensitive. SELECT LEN(x) becomes
                // SELECT length(x), but LEN(x) at the very start of the text, or a lowercase len,
                // is left as is.
                sqlstr = Regex.Replace(sqlstr, "(?<=[^\\w])ROWID(?=[^\\w])", " ID ", RegexOptions.None);
                sqlstr = Regex.Replace(sqlstr, "(?<=[^\\w])getdate\\(\\)(?=[^\\w])", " date('now','localtime') ", RegexOptions.None);
                // The group keeps the opening parenthesis and first argument, so SELECT
                // ISNULL(a,0) becomes SELECT IFNULL(a,0).
                sqlstr = Regex.Replace(sqlstr, "(?<=[^\\w])ISNULL([\\W]?[\\w]+[\\w]*)(?=[^\\w])", "IFNULL$1", RegexOptions.None);
                sqlstr = Regex.Replace(sqlstr, "(?<=[^\\w])IIF(?=[^\\w])", "IIF", RegexOptions.None);
                sqlstr = Regex.Replace(sqlstr, "(?<=[^\\w])LEN(?=[^\\w])", "length", RegexOptions.None);
                // INTEGER already in the text is not touched, because INT must be followed by a
                // non-word character.
                sqlstr = Regex.Replace(sqlstr, "(?<=[^\\w])INT(?=[^\\w])", "INTEGER", RegexOptions.None);
                sqlstr = Regex.Replace(sqlstr, "(?<=[^\\w])MONEY(?=[^\\w])", "NUMERIC", RegexOptions.None);
                sqlstr = Regex.Replace(sqlstr, "(?<=[^\\w])sysdatetime(?=[^\\w])", "datetime('NOW','localtime')", RegexOptions.None);
                sqlstr = Regex.Replace(sqlstr, "(?<=[^\\w])currency_type(?=[^\\w])", "cur_code", RegexOptions.None);
                // pos_date becomes a subquery that reads the dDate value from DataSettins.
                sqlstr = Regex.Replace(sqlstr, "(?<=[^\\w])pos_date(?=[^\\w])", "(SELECT cValue FROM DataSettins WHERE cId = 'dDate') ", RegexOptions.None);
                sqlstr = Regex.Replace(sqlstr, "(?<=[^\\w])datediff([\\W]?[\\w]+[\\w]*)(?=[^\\w])", "round((julianday(substr($3, 0, 5) || '-' || substr('00' || substr($3, 6, 2), -2)) - julianday(substr($2, 0, 5) || '-' || substr('00' || substr($2, 6, 2), -2)))", RegexOptions.None);
                // @@identity is replaced only when whitespace sits on both sides of it.
                sqlstr = Regex.Replace(sqlstr, "\\s@@identity\\s", " last_insert_rowid() ", RegexOptions.None);
                sqlstr = Regex.Replace(sqlstr, "getdate() +[\\s]+cast\\([^\\)]* as datetime\\)", "getdate()", RegexOptions.None);
                // The #PersianCalendar# marker is removed wherever it appears.
                sqlstr = Regex.Replace(sqlstr, "#PersianCalendar#", "", RegexOptions.None);
                // Returning here keeps the CASE rewriting below for text that contains CASE.
                return;
            }
            // This route repeats most of the same word replacements in lowercase, which SQLite
            // treats the same for keywords and type names. It then renames temp tables and
            // rewrites getdate before the CASE text is rebuilt.
            if (Regex.Matches(sqlstr, "\\WCASE\\W").Count > 0)
            {
                sqlstr = Regex.Replace(sqlstr, "(?<=[^\\w])ISNULL([\\W]?[\\w]+[\\w]*)(?=[^\\w])", "IFNULL$1", RegexOptions.None);
                sqlstr = Regex.Replace(sqlstr, "(?<=[^\\w])IIF(?=[^\\w])", "iif", RegexOptions.None);
                sqlstr = Regex.Replace(sqlstr, "(?<=[^\\w])LEN(?=[^\\w])", "length", RegexOptions.None);
                sqlstr = Regex.Replace(sqlstr, "(?<=[^\\w])INT(?=[^\\w])", "integer", RegexOptions.None);
                sqlstr = Regex.Replace(sqlstr, "(?<=[^\\w])MONEY(?=[^\\w])", "numeric", RegexOptions.None);
                sqlstr = Regex.Replace(sqlstr, "(?<=[^\\w])sysdatetime(?=[^\\w])", "datetime('NOW','localtime')", RegexOptions.None);
                sqlstr = Regex.Replace(sqlstr, "(?<=[^\\w])currency_type(?=[^\\w])", "cur_code", RegexOptions.None);
                sqlstr = Regex.Replace(sqlstr, "(?<=[^\\w])pos_date(?=[^\\w])", "(SELECT cValue FROM DataSettins WHERE cId = 'dDate') ", RegexOptions.None);
                sqlstr = Regex.Replace(sqlstr, "(?<=[^\\w])datediff([\\W]?[\\w]+[\\w]*)(?=[^\\w])", "round((julianday(substr($3, 0, 5) || '-' || substr('00' || substr($3, 6, 2), -2)) - julianday(substr($2, 0, 5) || '-' || substr('00' || substr($2, 6, 2), -2)))", RegexOptions.None);
                sqlstr = Regex.Replace(sqlstr, "\\s@@identity\\s", " last_insert_rowid() ", RegexOptions.None);
                sqlstr = Regex.Replace(sqlstr, "getdate() +[\\s]+cast\\([^\\)]* as datetime\\)", "getdate()", RegexOptions.None);
                // A temp table name such as #orders with whitespace on both sides becomes
                // temp_orders.
                sqlstr = Regex.Replace(sqlstr, "\\s#([\\w]+)\\s", " temp_$1 ", RegexOptions.None);
                // Unlike the first route, getdate is replaced here with or without parentheses and
                // without any word-boundary check.
                sqlstr = Regex.Replace(sqlstr, "getdate(\\(\\))?", "date('now','localtime')", RegexOptions.None);
                string newstr = "";
                string s = "";
                string[] str2;
                List<string> list = new List<string>();
                Dictionary<string, string> keyValuePairs = new Dictionary<string, string>();
                // When the text holds quoted literals, each pass takes a literal, strips its outer
                // quotes, splits the current text on that content with inner quotes doubled, and
                // appends every piece but the last to list. The stripped content then becomes the
                // text searched next, so the loop ends once that content holds no quote pair.
                if (Regex.Matches(sqlstr, "'.*?'").Count > 0)
                {
                    newstr = sqlstr;
                    while (Regex.Matches(newstr, "'.*?'").Count > 0)
                    {
                        foreach (object var in Regex.Matches(newstr, "'.*?'"))
                        {
                            Match item = (Match)var;
                            newstr = item.ToString();
                            newstr = newstr.Substring(1, newstr.Length - 2);
                            str2 = Regex.Split(sqlstr, Regex.Escape(newstr.Replace("'", "''")), RegexOptions.IgnoreCase);
                            for (int i = 0; i < str2.Length - 1; i++)
                            {
                                list.Add(str2[i]);
                            }
                            sqlstr = newstr;
                        }
                    }
                    foreach (object var2 in Regex.Matches(newstr, "\\WCASE\\W"))
                    {
                        s = ((Match)var2).ToString();
                        str2 = Regex.Split(newstr, s, RegexOptions.IgnoreCase);
                        s = s.Substring(s.ToLower().IndexOf("when") + 3).Trim();
                        newstr = "";
                        for (int j = 0; j <= str2.Length - 1; j++)
                        {
                            if (j == 0)
                            {
                                newstr += str2[j];
                            }
                            else
                            {
                                newstr = newstr + str2[j] + "when " + s + "\r\n";
                            }
                        }
                    }
                    // The output is rebuilt from list: even-indexed pieces go first in order, with
                    // a line break after the text that precedes a CASE inside them. Then comes
                    // newstr, then the odd-indexed pieces from the end of list back to the start.
                    sqlstr = "";
                    for (int j = 0; j <= list.Count - 1; j++)
                    {
                        if (j % 2 == 0)
                        {
                            if (list[j].ToLower().IndexOf("case") != -1)
                            {
                                foreach (object var2 in Regex.Matches(list[j], "\\WCASE\\W"))
                                {
                                    s = ((Match)var2).ToString();
                                    str2 = Regex.Split(list[j], s, RegexOptions.IgnoreCase);
                                    s = s.Substring(s.ToLower().IndexOf("when") + 3).Trim();
                                    list[j] = "";
                                    for (int i = 0; i <= str2.Length - 1; i++)
                                    {
                                        if (i == 0)
                                        {
                                            sqlstr = sqlstr + str2[i] + "\r\n";
                                        }
                                        else
                                        {
                                            sqlstr += str2[i];
                                        }
                                    }
                                }
                            }
                            sqlstr += list[j];
                        }
                    }
                    sqlstr += newstr;
                    for (int i = list.Count - 1; i >= 0; i--)
                    {
                        if (i % 2 == 1)
                        {
                            if (keyValuePairs.ContainsKey(i.ToString()))
                            {
                                sqlstr = sqlstr + list[i] + "when " + keyValuePairs[i.ToString()];
                            }
                            else
                            {
                                sqlstr += list[i];
                            }
                        }
                    }
                }
                else
                {
                    // Without quoted literals, the text is split on each CASE match and joined
                    // again with a line break after each piece.
                    foreach (object var3 in Regex.Matches(sqlstr, "\\WCASE\\W"))
                    {
                        s = ((Match)var3).ToString();
                        str2 = Regex.Split(sqlstr, s, RegexOptions.IgnoreCase);
                        s = s.Substring(s.ToLower().IndexOf("when") + 3).Trim();
                        sqlstr = "";
                        for (int i = 0; i <= str2.Length - 1; i++)
                        {
                            if (i == 0)
                            {
                                sqlstr = sqlstr + str2[i] + "\r\n";
                            }
                            else
                            {
                                sqlstr = sqlstr + str2[i] + "when " + s + "\r\n";
                            }
                        }
                    }
                }
                str2 = null;
                list = null;
                keyValuePairs = null;
                // Both CASE routes end with the same whole-word replacements as the first route,
                // applied to the rebuilt text.
                sqlstr = Regex.Replace(sqlstr, "(?<=[^\\w])ROWID(?=[^\\w])", " ID ", RegexOptions.None);
                sqlstr = Regex.Replace(sqlstr, "(?<=[^\\w])getdate\\(\\)(?=[^\\w])", " date ('now','localtime') ", RegexOptions.None);
                sqlstr = Regex.Replace(sqlstr, "(?<=[^\\w])ISNULL([\\W]?[\\w]+[\\w]*)(?=[^\\w])", "IFNULL$1", RegexOptions.None);
                sqlstr = Regex.Replace(sqlstr, "(?<=[^\\w])IIF(?=[^\\w])", "IIF", RegexOptions.None);
                sqlstr = Regex.Replace(sqlstr, "(?<=[^\\w])LEN(?=[^\\w])", "length", RegexOptions.None);
                sqlstr = Regex.Replace(sqlstr, "(?<=[^\\w])INT(?=[^\\w])", "INTEGER", RegexOptions.None);
                sqlstr = Regex.Replace(sqlstr, "(?<=[^\\w])MONEY(?=[^\\w])", "NUMERIC", RegexOptions.None);
                sqlstr = Regex.Replace(sqlstr, "(?<=[^\\w])sysdatetime(?=[^\\w])", "datetime('NOW','localtime')", RegexOptions.None);
                sqlstr = Regex.Replace(sqlstr, "(?<=[^\\w])currency_type(?=[^\\w])", "cur_code", RegexOptions.None);
                sqlstr = Regex.Replace(sqlstr, "(?<=[^\\w])pos_date(?=[^\\w])", "(SELECT cValue FROM DataSettins WHERE cId = 'dDate') ", RegexOptions.None);
                sqlstr = Regex.Replace(sqlstr, "(?<=[^\\w])datediff([\\W]?[\\w]+[\\w]*)(?=[^\\w])", "round((julianday(substr($3, 0, 5) || '-' || substr('00' || substr($3, 6, 2), -2)) - julianday(substr($2, 0, 5) || '-' || substr('00' || substr($2, 6, 2), -2)))", RegexOptions.None);
                sqlstr = Regex.Replace(sqlstr, "\\s@@identity\\s", " last_insert_rowid() ", RegexOptions.None);
                sqlstr = Regex.Replace(sqlstr, "getdate() +[\\s]+cast\\([^\\)]* as datetime\\)", "getdate()", RegexOptions.None);
            }
        }

        /// <summary>
        /// 将整形數字轉換成IP地址
        /// </summary>
        /// <param name="ipInt"></param>
        /// <returns></returns>
        public static string IntToIp4(long ipInt)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(ipInt & 255L).Append(".");
            sb.Append(ipInt >> 8 & 255L).Append(".");
            sb.Append(ipInt >> 16 & 255L).Append(".");
            sb.Append(ipInt >> 24 & 255L);
            return sb.ToString();
        }

        /// <summary>
        /// Update DB.
        /// </summary>
        /// <param name="activity"></param>
        /// <returns></returns>
        public static bool UpdateDB(Android.App.Activity activity)
        {
            // Each table and the index are looked up by name in sqlite_master and created only
            // when absent, so repeated calls leave existing tables and their data in place.
            bool result;
            string scriptstr = "";
            try
            {
                int currentversion = 1;
                int pdaversion = 1;
                if (Convert.ToInt16(Global_Variables.FunctionSet.ExecuteScalar(activity, "SELECT count(*) FROM sqlite_master WHERE type='table' AND name='" + Global_Variables.CommonVariable.PDATable_Name + "';", null, false, false)) == 0)
                {
                    scriptstr = "CREATE TABLE " + Global_Variables.CommonVariable.PDATable_Name + "( " + Environment.NewLine;
                    Global_Variables.FunctionSet.ExecuteNonQuery(activity, scriptstr, null, false, false);
                }
                if (Convert.ToInt16(Global_Variables.FunctionSet.ExecuteScalar(activity, "SELECT count(*) FROM sqlite_master WHERE type='table' AND name='" + Global_Variables.CommonVariable.PDAModule_Android_Name + "';", null, false, false)) == 0)
                {
                    scriptstr = "CREATE TABLE " + Global_Variables.CommonVariable.PDAModule_Android_Name + "( " + Environment.NewLine;
                    // This table gets an integer primary key ID and three text columns; the index
                    // created below covers those three columns in the order prog, cname, cFrmname.
                    scriptstr += "	ID                   INTEGER not null,	" + Environment.NewLine;
                    scriptstr += "	Prog                 TEXT,			" + Environment.NewLine;
                    scriptstr += "	cName                TEXT,			" + Environment.NewLine;
                    scriptstr += "	cFrmname             TEXT,			" + Environment.NewLine;
                    scriptstr += "	PRIMARY KEY (ID)			 			" + Environment.NewLine;
                    scriptstr += ");								 			" + Environment.NewLine;
                    Global_Variables.FunctionSet.ExecuteNonQuery(activity, scriptstr, null, false, false);
                }
                if (Convert.ToInt16(Global_Variables.FunctionSet.ExecuteScalar(activity, "SELECT count(*) FROM sqlite_master WHERE type='table' AND name='" + Global_Variables.CommonVariable.PDAPrice_Module_Name + "';", null, false, false)) == 0)
                {
                    scriptstr = "CREATE TABLE " + Global_Variables.CommonVariable.PDAPrice_Module_Name + "( " + Environment.NewLine;
                    Global_Variables.FunctionSet.ExecuteNonQuery(activity, scriptstr, null, false, false);
                }
                if (Convert.ToInt16(Global_Variables.FunctionSet.ExecuteScalar(activity, "SELECT count(*) FROM sqlite_master WHERE type='table' AND name='" + Global_Variables.CommonVariable.PDAPrice_Module2_Name + "';", null, false, false)) == 0)
                {
                    scriptstr = "CREATE TABLE " + Global_Variables.CommonVariable.PDAPrice_Module2_Name + "( " + Environment.NewLine;
                    Global_Variables.FunctionSet.ExecuteNonQuery(activity, scriptstr, null, false, false);
                }
                if (Convert.ToInt16(Global_Variables.FunctionSet.ExecuteScalar(activity, "SELECT count(*) FROM sqlite_master WHERE type='table' AND name='" + Global_Variables.CommonVariable.PDAStore_Module_Name + "';", null, false, false)) == 0)
                {
                    scriptstr = "CREATE TABLE " + Global_Variables.CommonVariable.PDAStore_Module_Name + "( " + Environment.NewLine;
                    Global_Variables.FunctionSet.ExecuteNonQuery(activity, scriptstr, null, false, false);
                }
                // The index is found by its name alone, so one made under a different name is not
                // seen and this one is added as well.
                if (Convert.ToInt16(Global_Variables.FunctionSet.ExecuteScalar(activity, "SELECT count(*) FROM sqlite_master WHERE type = 'index'and name = 'IDX_PDAModule_Prog_cName_cFrmname'", null, false, false)) == 0)
                {
                    scriptstr = "CREATE INDEX IDX_PDAModule_Prog_cName_cFrmname ON " + Global_Variables.CommonVariable.PDAModule_Android_Name + "(prog,cname,cFrmname);";
                    Global_Variables.FunctionSet.ExecuteNonQuery(activity, scriptstr, null, false, false);
                }
                // On a database without PDA_version, the table is created holding dbver 3 and the
                // method returns true at once, skipping the version comparison below.
                if (Convert.ToInt16(Global_Variables.FunctionSet.ExecuteScalar(activity, "SELECT count(*) FROM sqlite_master WHERE type='table' AND name='PDA_version';", false, false, false)) == 0)
                {
                    Global_Variables.FunctionSet.ExecuteNonQuery(activity, "CREATE TABLE PDA_version( dbver int ); ", null, false, false);
                    Global_Variables.FunctionSet.ExecuteNonQuery(activity, "INSERT INTO PDA_version(dbver) values (3);", null, false, false);
                    result = true;
                    return result;
                }
                // Any stored version other than currentversion leads to the ALTER TABLE that adds
                // rec_id to PS_Refund.
                pdaversion = Convert.ToInt16(Global_Variables.FunctionSet.ExecuteScalar(activity, "SELECT dbver FROM PDA_version LIMIT 1;", null, false, false));
                if (pdaversion != currentversion)
                {
                    if (pdaversion < 2)
                    {
                        pdaversion = 2;
                    }
                    if (pdaversion < 3)
                    {
                        pdaversion = 3;
                    }
                    Global_Variables.FunctionSet.ExecuteNonQuery(activity, "alter table PS_Refund add rec_id INTEGER NULL;", null, false, false);
                }
            }
            catch (Exception ex)
            {
                // Any failure is passed to MessgeError and the method returns false; tables
                // created before the failure stay in place.
                Global_Variables.FunctionSet.MessgeError(null, ex, "", "", "Update DB Of PDAVersion Fail!", true);
                result = false;
                return result;
            }
            result = true;
            return result;
        }
    }
}
