/*
 * Rewrites a SQL Server query string into SQLite syntax through a fixed chain of regex passes. TOP
 * n becomes a trailing LIMIT n, and ISNULL, LEN and SUBSTRING are renamed. GETDATE() becomes a
 * local-time datetime call, ++ becomes ||, and char(10) inside a concatenation becomes a blob
 * literal. Transformation is the only public entry and calls the passes in order, each taking the
 * previous result. Every pass except the TOP rewrite delegates to Replace, which edits only the
 * text a pattern matched. Each pass swallows its own exceptions and hands back its input, so a
 * failing pass leaves the string as it was and the chain goes on.
 */
using System;
using System.Text.RegularExpressions;

namespace AndroidSystem.SoftCode
{
    /// <summary>
    /// 数据库SQL兼容差异 --MSSQL 转 SQLITE
    /// </summary>
    public class Difference
    {
        /// <summary>
        /// SQLSERVER 转 SQLITE
        /// 兼容差异（非业务独有兼容差异，例如模块功能升级引起兼容差异）
        /// </summary>
        /// <param name="sql">sql语句</param>
        /// <returns></returns>
        public static string Transformation(string sql)
        {
            // Null, empty or whitespace input is returned as is, without running any pass.
            if (!string.IsNullOrWhiteSpace(sql))
            {
                sql = top(sql);
                sql = isnull(sql);
                sql = len(sql);
                sql = substring(sql);
                sql = getdate(sql);
                // The ++ pass runs before branch because branch's first pattern looks for char(10)
                // between || operators, including those this pass has just produced.
                sql = plus(sql);
                sql = branch(sql);
            }
            return sql;
        }
        #region Top
        /// <summary>
        /// 替换top子句，正则匹配最内层子sql语句替换，第一次递归判断包含()，替换，外部没有top，替换；
        /// </summary>
        /// <param name="sql">源语句</param>
        /// <returns></returns>
        private static string top(string sql)
        {
            try
            {
                // Needs at least one space before TOP, then the count with optional brackets, so
                // both "select top 10 *" and "select top(10) *" match; the bracket classes also
                // admit '/'. The whole match, spaces included, is what gets moved.
                string pattern = @"( +)(top)( *)([ /(]*)([0-9]+)([ /)]*)( *)";
                string oldval = "top";
                string newval = "limit";
                return top(sql, pattern, oldval, newval);
            }
            catch
            {
            }
            return sql;
        }

        /// <summary>
        /// Moves each TOP to the end of the query level it belongs to. Outermost bracket groups are
        /// cut out and rewritten one by one, recursing when they hold brackets of their own. Any
        /// TOP left in the outer text is then moved to the end of the whole string. Example:
        /// "select top 5 a from (select top 3 b from t) x" becomes "select a from (select b from t
        /// limit 3 ) x  limit 5 ". Returns sql unchanged when no TOP is found or anything throws.
        /// </summary>
        private static string top(string sql, string pattern, string oldval, string newval)
        {
            try
            {
                string sqlstr = sql;
                if (Regex.Matches(sqlstr, pattern, RegexOptions.IgnoreCase).Count > 0)
                {
                    // Balancing-group pattern that matches one outermost bracketed group with its
                    // nested brackets. It is used to treat each subquery separately, so that its
                    // top becomes a limit inside its own brackets. A group holding only a number,
                    // as in top(10), is not matched and stays with its top.
                    string patternIn = "\\((?!\\s*[0-9]+\\s*\\))([^()]+|(?<Open>\\()|(?<-Open>\\)))*(?(Open)(?!))\\)";
                    if (Regex.Matches(sqlstr, patternIn, RegexOptions.IgnoreCase).Count > 0)
                    {
                        MatchCollection matches = new Regex(@patternIn, RegexOptions.IgnorePatternWhitespace).Matches(sqlstr);
                        // Copy of the query with every bracket group removed, used only to find
                        // TOP clauses at the outer level.
                        string sqlstr1 = sqlstr;
                        foreach (Match m in matches)
                        {
                            sqlstr1 = sqlstr1.Replace(m.Value, "");
                            string sqlstrtmp = "";
                            // The match always starts with '(', so IndexOf gives 0 and tmpos is
                            // forced to 1; sqlstrl is then just "(".
                            int tmpos = m.Value.IndexOf('(');
                            if (tmpos == 0)
                                tmpos = 1;
                            string sqlstrl = m.Value.Substring(0, tmpos);
                            // The match ends in ')', so sqlstrr is that single bracket. The next
                            // two lines strip both brackets to leave the inner query.
                            string sqlstrr = m.Value.Substring(m.Value.LastIndexOf(')'));
                            sqlstrtmp = m.Value.Substring(tmpos);
                            sqlstrtmp = sqlstrtmp.Substring(0, sqlstrtmp.LastIndexOf(')'));
                            
                            // The inner query holds bracket groups of its own, so recurse on it.
                            // Then run TopReplace on the re-bracketed text to move any TOP still
                            // left there.
                            if (Regex.Matches(sqlstrtmp, patternIn, RegexOptions.IgnoreCase).Count > 0)
                            {
                                sqlstrtmp = sqlstrl + top(sqlstrtmp, pattern, oldval, newval) + sqlstrr;
                                sqlstrtmp = TopReplace(pattern, sqlstrtmp, oldval, newval);
                            }
                            else
                            {
                                sqlstrtmp = sqlstrl + TopReplace(pattern, sqlstrtmp, oldval, newval) + sqlstrr;
                            }
                            // String.Replace swaps every copy of the group, so identical
                            // subqueries all receive the same rewrite.
                            sqlstr = sqlstr.Replace(m.Value, sqlstrtmp);
                        }
                        // Only TOP clauses outside all brackets are handled here. They are cut
                        // from the full string, and the LIMIT goes after the last closing bracket.
                        if (Regex.Matches(sqlstr1, pattern, RegexOptions.IgnoreCase).Count > 0)
                        {
                            MatchCollection matches1 = new Regex(pattern, RegexOptions.IgnoreCase).Matches(sqlstr1);
                            string newstr1 = "";
                            foreach (Match m in matches1)
                            {
                                newstr1 = Regex.Replace(m.Value, "(" + oldval + ")", newval, RegexOptions.IgnoreCase);
                                sqlstr = sqlstr.Replace(m.Value, " ");
                            }
                            // newstr1 holds only the last match's rewritten text, so one LIMIT is
                            // appended however many outer TOP clauses were cut.
                            sqlstr = sqlstr + " " + newstr1;
                        }
                        return sqlstr;
                    }
                    else
                    {
                        return TopReplace(pattern, sqlstr, oldval, newval);
                    }
                }
            }
            catch
            {
            }
            return sql;
        }
        /// <summary>
        /// top语法部分不能被替换方法
        /// </summary>
        /// <param name="pattern">正则表达式</param>
        /// <param name="sql">源sql</param>
        /// <param name="oldval">rep旧标识</param>
        /// <param name="newval">rep新值</param>
        /// <returns></returns>
        private static string TopReplace(string pattern, string sql, string oldval, string newval)
        {
            // Cuts every TOP clause out of sql and appends the rewritten clause. Trace: "select
            // top 10 * from t" matches " top 10 ", which leaves "select * from t", and the method
            // returns "select * from t  limit 10 ".
            if (Regex.Matches(sql, pattern, RegexOptions.IgnoreCase).Count > 0)
            {
                MatchCollection matches = new Regex(pattern, RegexOptions.IgnoreCase).Matches(sql);
                string newstr = "";

                foreach (Match m in matches)
                {
                    newstr = Regex.Replace(m.Value, "(" + oldval + ")", newval, RegexOptions.IgnoreCase);
                    sql = sql.Replace(m.Value, " ");
                }
                // newstr holds only the last match's text, so one LIMIT clause is appended even if
                // several TOP clauses were removed.
                return sql + " " + newstr;
            }
            return sql;
        }
        #endregion

        /// <summary>
        /// ISNULL 转 IFNULL
        /// </summary>
        /// <param name="sql">sql语句</param>
        /// <returns></returns>
        private static string isnull(string sql)
        {
            try
            {
                // The leading separators are optional, so "isnull(" also matches at the very start
                // of the text. "select isnull(a,0)" becomes "select ifnull(a,0)".
                string pattern = @"([ ,=]*)(isnull)( *)([/(]+)";
                string oldval = "isnull";
                string newval = "ifnull";
                return Replace(pattern, sql, oldval, newval);
            }
            catch
            {
            }
            return sql;
        }
        /// <summary>
        /// LEN 转 LENGTH
        /// </summary>
        /// <param name="sql">sql语句</param>
        /// <returns></returns>
        private static string len(string sql)
        {
            try
            {
                // Only the word is swapped, so the spaces and bracket of the match are kept: "len
                // (x)" becomes "length (x)".
                string pattern = @"([ ,=]*)(len)( *)([/(]+)";
                string oldval = "len";
                string newval = "length";
                return Replace(pattern, sql, oldval, newval);
            }
            catch
            {
            }
            return sql;
        }
        /// <summary>
        /// SUBSTRING 转 SUBSTR
        /// </summary>
        /// <param name="sql">sql语句</param>
        /// <returns></returns>
        private static string substring(string sql)
        {
            try
            {
                // Same scheme of renaming the word before an opening bracket, e.g.
                // "substring(s,1,2)" becomes "substr(s,1,2)".
                string pattern = @"([ ,+-]*)(substring)( *)([/(]+)";
                string oldval = "substring";
                string newval = "substr";
                return Replace(pattern, sql, oldval, newval);
            }
            catch
            {
            }
            return sql;
        }
        /// <summary>
        /// GETDATE() 转 datatime('now','localtime')
        /// 链接断开会存在问题，联机查询或者统一时间比较
        /// </summary>
        /// <param name="sql">sql语句</param>
        /// <returns></returns>
        private static string getdate(string sql)
        {
            try
            {
                // Matches only an empty argument list, spaces allowed, e.g. "getdate ( )".
                string pattern = @"([ ,+-]*)(getdate)( *)([(]{1})( *)([)]{1})";
                // The old value is itself a regex covering the whole call, so the brackets are
                // replaced along with the name. "d < getdate()" becomes "d <
                // datetime('now','localtime')".
                string oldval = "getdate( *)([(]{1})( *)([)]{1})";
                string newval = "datetime('now','localtime')";
                return Replace(pattern, sql, oldval, newval);
            }
            catch
            {
            }
            return sql;
        }
        /// <summary>
        /// 字符串连接标识符 转换
        /// </summary>
        /// <param name="sql">sql语句</param>
        /// <returns></returns>
        private static string plus(string sql)
        {
            try
            {
                // Only a pair of plus signs is converted and a single '+' is left alone. " ++ "
                // becomes " || " with its spaces kept.
                string pattern = @"( *)([+]{2})( *)";
                string oldval = @"[+]{2}";
                string newval = "||";
                return Replace(pattern, sql, oldval, newval);
            }
            catch
            {
            }
            return sql;
        }
        /// <summary>
        /// 替换换行符 char(10) 转 x'0a'
        /// </summary>
        /// <param name="sql">sql语句</param>
        /// <returns></returns>
        private static string branch(string sql)
        {
            try
            {
                string newsql = sql;
                // Handles char(10) between || operators. The second Replace below covers the same
                // call between runs of '+', e.g. "a + char(10) + b" becomes "a + x'0a' + b".
                string pattern = "( *)([|]{2})( *)char([(]{1})10([)]{1})( *)([|]{2})( *)";
                string oldval = "char([(]{1})10([)]{1})";
                string newval = "x'0a'";
                newsql = Replace(pattern, sql, oldval, newval);
                newsql = Replace(@"( *)([+]+)( *)char([(]{1})10([)]{1})( *)([+]+)( *)", newsql, oldval, newval);
                return newsql;
            }
            catch
            {
            }
            return sql;
        }

        /// <summary>
        /// 替换正则表达式出现的部分
        /// </summary>
        /// <param name="pattern">正则表达式</param>
        /// <param name="value">原语句</param>
        /// <param name="oldval">换旧值</param>
        /// <param name="newval">换新值</param>
        /// <returns></returns>
        private static string Replace(string pattern, string value, string oldval, string newval)
        {
            // Within each match, only the part fitting the oldval regex (grouped,
            // case-insensitive) is swapped for newval. Every copy of the matched text in the
            // string then receives the new text, so repeats are handled in one pass. Any regex
            // error returns the input unchanged.
            if (Regex.Matches(value, pattern, RegexOptions.IgnoreCase).Count > 0)
            {
                try
                {
                    string tmp = value;
                    MatchCollection matches = new Regex(pattern, RegexOptions.IgnoreCase).Matches(tmp);

                    foreach (Match m in matches)
                    {
                        string newstr = Regex.Replace(m.Value, "(" + oldval + ")", newval, RegexOptions.IgnoreCase);

                        tmp = tmp.Replace(m.Value, newstr);
                    }
                    return tmp;
                }
                catch
                {

                }
            }
            return value;
        }
    }
}
