// Part of the SqlClient stand-in: the few rewrites of T-SQL that the app's own statements need to run on SQLite.
// Anything else is handed to SQLite as written; what SQLite cannot run fails there and is thrown as SqlException
// (as do the hidden strings, which arrive as markers such as "#1234").
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace System.Data.SqlClient
{
    internal static class TSql
    {
        // SQL Server's catalog views that the app reads, made per connection over SQLite's own schema table:
        // "select count(*) from sysobjects where name='X'" (LoginUtils.Find_Shop, CollectPriceTag, DataDown ...),
        // "... from syscolumns sc left outer join sysobjects so on sc.id=so.id" and "syscolumns WHERE id = OBJECT_ID(..)".
        // Names compare without case, as on SQL Server.
        internal const string CatalogViews =
            "CREATE TEMP VIEW IF NOT EXISTS sysobjects AS SELECT rowid AS id, name COLLATE NOCASE AS name, " +
            "CASE type WHEN 'table' THEN 'U' WHEN 'view' THEN 'V' WHEN 'trigger' THEN 'TR' ELSE 'K' END AS xtype, " +
            "CASE type WHEN 'table' THEN 'U' WHEN 'view' THEN 'V' WHEN 'trigger' THEN 'TR' ELSE 'K' END AS type " +
            "FROM main.sqlite_master WHERE name NOT LIKE 'sqlite~_%' ESCAPE '~';" +
            "CREATE TEMP VIEW IF NOT EXISTS syscolumns AS SELECT m.rowid AS id, p.name COLLATE NOCASE AS name, p.cid + 1 AS colid, " +
            "(p.pk > 0 AND upper(p.type) = 'INTEGER') AS isidentity " +
            "FROM main.sqlite_master m JOIN pragma_table_info(m.name) p WHERE m.type IN ('table', 'view');";

        private enum K { Space, Comment, Str, Ident, Word, Number, Var, Sym }

        private struct Tok
        {
            public K Kind;
            public string Text;
            public Tok(K kind, string text) { Kind = kind; Text = text; }
            public bool IsWord(string w) => Kind == K.Word && string.Equals(Text, w, StringComparison.OrdinalIgnoreCase);
            public bool IsSym(string s) => Kind == K.Sym && Text == s;
            public override string ToString() => Text;
        }

        private static List<Tok> Tokenize(string sql)
        {
            var list = new List<Tok>();
            int i = 0, n = sql.Length;
            while (i < n)
            {
                char c = sql[i];
                int j = i + 1;
                K kind;
                if (char.IsWhiteSpace(c)) { while (j < n && char.IsWhiteSpace(sql[j])) j++; kind = K.Space; }
                else if (c == '-' && j < n && sql[j] == '-') { while (j < n && sql[j] != '\n') j++; kind = K.Comment; }
                else if (c == '/' && j < n && sql[j] == '*') { int e = sql.IndexOf("*/", j + 1, StringComparison.Ordinal); j = e < 0 ? n : e + 2; kind = K.Comment; }
                else if (c == '\'' || c == '"')
                {
                    while (j < n && !(sql[j] == c && !(j + 1 < n && sql[j + 1] == c))) j += sql[j] == c ? 2 : 1;
                    j = Math.Min(j + 1, n);
                    kind = c == '\'' ? K.Str : K.Ident;
                }
                else if (c == '[') { int e = sql.IndexOf(']', j); j = e < 0 ? n : e + 1; kind = K.Ident; }
                else if (c == '@') { while (j < n && (char.IsLetterOrDigit(sql[j]) || sql[j] == '_' || sql[j] == '@')) j++; kind = K.Var; }
                else if (char.IsDigit(c)) { while (j < n && (char.IsDigit(sql[j]) || sql[j] == '.')) j++; kind = K.Number; }
                else if (char.IsLetter(c) || c == '_' || c == '#') { while (j < n && (char.IsLetterOrDigit(sql[j]) || sql[j] == '_' || sql[j] == '$' || sql[j] == '#')) j++; kind = K.Word; }
                else kind = K.Sym;
                list.Add(new Tok(kind, sql.Substring(i, j - i)));
                i = j;
            }
            return list;
        }

        private static int NextSolid(List<Tok> t, int i)
        {
            while (i < t.Count && (t[i].Kind == K.Space || t[i].Kind == K.Comment)) i++;
            return i;
        }

        private static int PrevSolid(List<Tok> t, int i)
        {
            while (i >= 0 && (t[i].Kind == K.Space || t[i].Kind == K.Comment)) i--;
            return i;
        }

        // Index of the ")" that closes the "(" at open.
        private static int Closing(List<Tok> t, int open)
        {
            int depth = 0;
            for (int i = open; i < t.Count; i++)
            {
                if (t[i].IsSym("(")) depth++;
                else if (t[i].IsSym(")") && --depth == 0) return i;
            }
            return t.Count - 1;
        }

        // The arguments of the call whose "(" is at open, as text, split at its top-level commas.
        private static List<string> Arguments(List<Tok> t, int open, int close) => RawArguments(t, open, close).ConvertAll(Rewrite);

        private static List<string> RawArguments(List<Tok> t, int open, int close)
        {
            var args = new List<string>();
            var sb = new StringBuilder();
            int depth = 0;
            for (int i = open + 1; i < close; i++)
            {
                if (t[i].IsSym("(")) depth++;
                else if (t[i].IsSym(")")) depth--;
                if (depth == 0 && t[i].IsSym(",")) { args.Add(sb.ToString().Trim()); sb.Clear(); continue; }
                sb.Append(t[i].Text);
            }
            args.Add(sb.ToString().Trim());
            return args;
        }

        private static void Replace(List<Tok> t, int from, int to, string text, K kind = K.Word)
        {
            t.RemoveRange(from, to - from + 1);
            t.Insert(from, new Tok(kind, text));
        }

        private static bool IsTextType(string type)
        {
            string n = type.Replace("[", "").Replace("]", "").Trim().ToUpperInvariant();
            return n.StartsWith("VARCHAR") || n.StartsWith("NVARCHAR") || n.StartsWith("CHAR") || n.StartsWith("NCHAR") || n.StartsWith("TEXT") || n.StartsWith("NTEXT");
        }

        // Rewrites one statement's T-SQL expressions for SQLite.
        internal static string Rewrite(string sql)
        {
            var t = Tokenize(sql);
            // TOP n: the limit to add where the select at each depth ends.
            var limits = new Dictionary<int, string>();
            // Variables declared with a value, put in place where they are read.
            var variables = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            int depth = 0;
            for (int i = 0; i < t.Count; i++)
            {
                Tok k = t[i];
                int nx = NextSolid(t, i + 1);
                bool call = nx < t.Count && t[nx].IsSym("(");
                // N'text' (Unicode literals): SQLite's text is Unicode already.
                if (k.Kind == K.Word && (k.Text == "N" || k.Text == "n") && i + 1 < t.Count && t[i + 1].Kind == K.Str) { t.RemoveAt(i); i--; continue; }
                // DECLARE @v type = value; ... @v ...: SQLite has no variables, so the value is put where @v is read
                // ("insert ... ;declare @v int = @@IDENTITY;Select @v as MainID" in Save_Bill_FZ_Class).
                if (k.IsWord("DECLARE") && depth == 0)
                {
                    int v = NextSolid(t, i + 1);
                    int eq = v;
                    while (eq < t.Count && !t[eq].IsSym("=") && !t[eq].IsSym(";")) eq++;
                    if (v < t.Count && t[v].Kind == K.Var && eq < t.Count && t[eq].IsSym("="))
                    {
                        int end = eq + 1, d = 0;
                        for (; end < t.Count; end++)
                        {
                            if (t[end].IsSym("(")) d++;
                            else if (t[end].IsSym(")")) d--;
                            else if (d == 0 && t[end].IsSym(";")) break;
                        }
                        variables[t[v].Text] = "(" + Rewrite(Join(t, eq + 1, end)) + ")";
                        t.RemoveRange(i, Math.Min(end + 1, t.Count) - i);
                        i--;
                        continue;
                    }
                }
                if (k.Kind == K.Var && variables.TryGetValue(k.Text, out string inlined)) { Replace(t, i, i, inlined); continue; }
                // [dbo].Table and dbo.Table ("Create Table [dbo].[XH_Andriod_Print]" in Global_Variables.BitmapAndPCPrint): one schema here.
                if ((k.IsWord("dbo") || (k.Kind == K.Ident && k.Text.Equals("[dbo]", StringComparison.OrdinalIgnoreCase))) && i + 1 < t.Count && t[i + 1].IsSym("."))
                { t.RemoveRange(i, 2); i--; continue; }
                // sys.objects as sysobjects ("select count(*) from sys.objects where name=..." in GPS_Activity).
                if (k.IsWord("sys") && i + 2 < t.Count && t[i + 1].IsSym(".") && t[i + 2].IsWord("objects")) { Replace(t, i, i + 2, "sysobjects"); continue; }
                // "SELECT @@IDENTITY" after an insert (UpdateUtils, Save_Bill_Class ...); @@ROWCOUNT.
                if (k.Kind == K.Var && k.Text.Equals("@@IDENTITY", StringComparison.OrdinalIgnoreCase)) { Replace(t, i, i, "last_insert_rowid()"); continue; }
                if (k.Kind == K.Var && k.Text.Equals("@@ROWCOUNT", StringComparison.OrdinalIgnoreCase)) { Replace(t, i, i, "changes()"); continue; }
                // Functions with another name in SQLite: ISNULL (many statements), LEN, SUBSTRING.
                if (call && k.IsWord("ISNULL")) { Replace(t, i, i, "IFNULL"); continue; }
                if (call && k.IsWord("LEN")) { Replace(t, i, i, "LENGTH"); continue; }
                if (call && k.IsWord("SUBSTRING")) { Replace(t, i, i, "SUBSTR"); continue; }
                // SPACE(n) (the error-log table's default: CONVERT(.., 102) + SPACE(1) + CONVERT(.., 108)).
                if (call && k.IsWord("SPACE"))
                {
                    int close = Closing(t, nx);
                    Replace(t, i, close, "printf('%*s'," + string.Join(",", Arguments(t, nx, close)) + ",'')", K.Str);
                    continue;
                }
                // GETDATE() ("select getdate()" for the server's time at login and in bill saving); in brackets, as a
                // column's DEFAULT needs ("QRCollectPriceTag_updateTime Datetime default getdate()" in CollectPriceTag).
                if (call && k.IsWord("GETDATE")) { Replace(t, i, Closing(t, nx), "(datetime('now','localtime'))"); continue; }
                // NEWID() (new keys in DataDown and the upload centre).
                if (call && k.IsWord("NEWID")) { Replace(t, i, Closing(t, nx), "lower(hex(randomblob(4))||'-'||hex(randomblob(2))||'-'||hex(randomblob(2))||'-'||hex(randomblob(2))||'-'||hex(randomblob(6)))"); continue; }
                // OBJECT_ID('name') ("IF OBJECT_ID('Txs_Diff_Set') IS NULL CREATE TABLE ..." in Diff_Activity, syscolumns lookups).
                if (call && k.IsWord("OBJECT_ID"))
                {
                    int close = Closing(t, nx);
                    var a = Arguments(t, nx, close);
                    Replace(t, i, close, "(SELECT id FROM sysobjects WHERE name = " + a[0] + ")");
                    continue;
                }
                // COLUMNPROPERTY(id, name, 'IsIdentity') over syscolumns (the report's paging looks for the table's identity
                // column): the view's isidentity column (SQLite's counter column).
                if (call && k.IsWord("COLUMNPROPERTY"))
                {
                    int close = Closing(t, nx);
                    var a = Arguments(t, nx, close);
                    if (a.Count == 3 && a[2].Trim().Equals("'IsIdentity'", StringComparison.OrdinalIgnoreCase))
                    {
                        int dot = a[0].Trim().LastIndexOf('.');
                        Replace(t, i, close, (dot < 0 ? "" : a[0].Trim().Substring(0, dot + 1)) + "isidentity");
                        continue;
                    }
                }
                // COL_LENGTH('table','column') IS NULL: whether a column exists (FTP_Down_Activity).
                if (call && k.IsWord("COL_LENGTH"))
                {
                    int close = Closing(t, nx);
                    var a = Arguments(t, nx, close);
                    if (a.Count == 2)
                    {
                        Replace(t, i, close, "(SELECT 1 FROM pragma_table_info(" + a[0] + ") WHERE name = " + a[1] + " COLLATE NOCASE)");
                        continue;
                    }
                }
                // CONVERT(type, value[, style]) as CAST(value AS type); the date styles 23/120/121/112/108 as SQLite's date functions.
                if (call && k.IsWord("CONVERT"))
                {
                    int close = Closing(t, nx);
                    var a = Arguments(t, nx, close);
                    if (a.Count >= 2)
                    {
                        // (the approval updates in 004: convert(varchar,oper_date,102) + ' ' + convert(varchar,getdate(),108)).
                        string style = a.Count > 2 ? a[2] : "";
                        string format;
                        switch (style)
                        {
                            case "23": format = "%Y-%m-%d"; break;
                            case "20": case "120": format = "%Y-%m-%d %H:%M:%S"; break;
                            case "21": case "121": format = "%Y-%m-%d %H:%M:%f"; break;
                            case "102": format = "%Y.%m.%d"; break;
                            case "111": format = "%Y/%m/%d"; break;
                            case "112": format = "%Y%m%d"; break;
                            case "8": case "108": format = "%H:%M:%S"; break;
                            default: format = null; break;
                        }
                        string type = RawArguments(t, nx, close)[0];
                        if (format != null && IsTextType(type))
                            Replace(t, i, close, "strftime('" + format + "'," + a[1] + ")", K.Str);
                        else
                            Replace(t, i, close, "CAST(" + a[1] + " AS " + type + ")", IsTextType(type) ? K.Str : K.Word);
                        continue;
                    }
                }
                // Table hints WITH(NOLOCK) and (nolock) (report and download queries): SQLite has no locking hints.
                if (k.IsWord("WITH") && call)
                {
                    int w = NextSolid(t, nx + 1);
                    int c2 = w < t.Count ? NextSolid(t, w + 1) : t.Count;
                    if (w < t.Count && t[w].IsWord("NOLOCK") && c2 < t.Count && t[c2].IsSym(")")) { t.RemoveRange(i, c2 - i + 1); i--; continue; }
                }
                if (k.IsSym("("))
                {
                    int w = NextSolid(t, i + 1);
                    int c2 = w < t.Count ? NextSolid(t, w + 1) : t.Count;
                    if (w < t.Count && t[w].IsWord("NOLOCK") && c2 < t.Count && t[c2].IsSym(")")) { t.RemoveRange(i, c2 - i + 1); i--; continue; }
                }
                // INT IDENTITY(1,1) [PRIMARY KEY] in CREATE TABLE (Txs_Diff_Set/Log, the progress table): SQLite's own counter.
                if (call && k.IsWord("IDENTITY"))
                {
                    int close = Closing(t, nx);
                    int pk = NextSolid(t, close + 1);
                    int key = pk < t.Count ? NextSolid(t, pk + 1) : t.Count;
                    if (pk < t.Count && t[pk].IsWord("PRIMARY") && key < t.Count && t[key].IsWord("KEY")) close = key;
                    int type = PrevSolid(t, i - 1);
                    if (type >= 0 && (t[type].IsWord("INT") || t[type].IsWord("BIGINT") || t[type].IsWord("INTEGER") ||
                                      (t[type].Kind == K.Ident && (t[type].Text.Equals("[int]", StringComparison.OrdinalIgnoreCase) || t[type].Text.Equals("[bigint]", StringComparison.OrdinalIgnoreCase)))))
                    {
                        Replace(t, type, close, "INTEGER PRIMARY KEY AUTOINCREMENT");
                        i = type;
                        continue;
                    }
                }
                // SELECT [DISTINCT] TOP n / TOP (n): LIMIT n where that select ends.
                if (k.IsWord("TOP"))
                {
                    int p = PrevSolid(t, i - 1);
                    if (p >= 0 && t[p].IsWord("DISTINCT")) p = PrevSolid(t, p - 1);
                    if (p >= 0 && t[p].IsWord("SELECT"))
                    {
                        int end = nx;
                        string count = null;
                        if (nx < t.Count && t[nx].Kind == K.Number) count = t[nx].Text;
                        else if (call)
                        {
                            end = Closing(t, nx);
                            count = string.Join("", Arguments(t, nx, end));
                        }
                        if (count != null)
                        {
                            int pc = NextSolid(t, end + 1);
                            if (pc < t.Count && t[pc].IsWord("PERCENT")) end = pc;
                            t.RemoveRange(i, end - i + 1);
                            limits[depth] = count;
                            i--;
                            continue;
                        }
                    }
                }
                if (k.IsSym("(")) depth++;
                else if (k.IsSym(")"))
                {
                    if (limits.TryGetValue(depth, out string limit))
                    {
                        t.Insert(i, new Tok(K.Word, " LIMIT " + limit));
                        limits.Remove(depth);
                        i++;
                    }
                    depth--;
                }
                else if (k.IsSym(";") && depth == 0 && limits.TryGetValue(0, out string limit0))
                {
                    t.Insert(i, new Tok(K.Word, " LIMIT " + limit0));
                    limits.Remove(0);
                    i++;
                }
            }
            // 'text' + value: T-SQL joins strings with +, SQLite with || (log lines in UpdateUtils: '机器号：' + @android_no;
            // text made by CONVERT and SPACE above).
            for (int i = 0; i < t.Count; i++)
            {
                if (!t[i].IsSym("+")) continue;
                int p = PrevSolid(t, i - 1), nx = NextSolid(t, i + 1);
                if ((p >= 0 && t[p].Kind == K.Str) || (nx < t.Count && t[nx].Kind == K.Str)) t[i] = new Tok(K.Sym, "||");
            }
            var sb = new StringBuilder();
            foreach (var k in t) sb.Append(k.Text);
            if (limits.TryGetValue(0, out string last))
                sb.Append(" LIMIT ").Append(last);
            return sb.ToString();
        }

        // The first statement of a batch and the rest after it, as SQL Server runs a batch's statements in turn: an IF with
        // its branches, each one statement or a BEGIN ... END block (CollectPriceTag.Update_Server sends two "If Not
        // Exists(..) Begin Create Table .. End" in one batch); "USE [catalog]" (its closing statement); else a statement
        // up to its ";", an ELSE, or the next IF or USE.
        internal static string FirstStatement(string batch, out string rest)
        {
            var t = Tokenize(batch);
            int first = NextSolid(t, 0);
            int end = StatementEnd(t, first);
            rest = Join(t, end, t.Count);
            return Join(t, first, end);
        }

        private static int StatementEnd(List<Tok> t, int s)
        {
            if (s >= t.Count) return t.Count;
            if (t[s].IsWord("IF"))
            {
                int then = BranchStart(t, s);
                if (then < 0) return t.Count;
                int end = StatementEnd(t, then);
                int e = NextSolid(t, end);
                return e < t.Count && t[e].IsWord("ELSE") ? StatementEnd(t, NextSolid(t, e + 1)) : end;
            }
            if (t[s].IsWord("USE")) return Math.Min(NextSolid(t, s + 1) + 1, t.Count);
            int depth = 0, blocks = 0;
            for (int i = s; i < t.Count; i++)
            {
                if (t[i].IsSym("(")) depth++;
                else if (t[i].IsSym(")")) depth--;
                else if (depth != 0) continue;
                else if (t[i].IsWord("BEGIN") || t[i].IsWord("CASE")) blocks++;
                else if (t[i].IsWord("END"))
                {
                    if (--blocks < 0) return i;
                    if (blocks == 0 && t[s].IsWord("BEGIN")) return i + 1;
                }
                else if (blocks == 0 && t[i].IsSym(";")) return i + 1;
                else if (blocks == 0 && i > s && (t[i].IsWord("ELSE") || t[i].IsWord("USE") || (t[i].IsWord("IF") && !IfOfObject(t, i)))) return i;
            }
            return t.Count;
        }

        // "DROP TABLE IF EXISTS" / "CREATE TABLE IF NOT EXISTS": an IF inside a statement.
        private static bool IfOfObject(List<Tok> t, int i)
        {
            int p = PrevSolid(t, i - 1);
            return p >= 0 && (t[p].IsWord("TABLE") || t[p].IsWord("VIEW") || t[p].IsWord("INDEX") || t[p].IsWord("TRIGGER"));
        }

        // Where the branch of the IF at s starts: the first statement word after its condition; -1 if none.
        private static int BranchStart(List<Tok> t, int s)
        {
            string[] starters = { "SELECT", "INSERT", "UPDATE", "DELETE", "CREATE", "DROP", "ALTER", "BEGIN", "EXEC", "EXECUTE", "PRINT", "RETURN", "DECLARE", "SET", "TRUNCATE", "WITH", "IF", "USE" };
            int depth = 0;
            for (int i = s + 1; i < t.Count; i++)
            {
                if (t[i].IsSym("(")) depth++;
                else if (t[i].IsSym(")")) depth--;
                else if (depth == 0 && t[i].Kind == K.Word && Array.Exists(starters, w => t[i].IsWord(w))) return i;
            }
            return -1;
        }

        // An IF statement (one that FirstStatement gave) as IF <condition> <statement> [ELSE <statement>] ("IF EXISTS(SELECT*
        // FROM SYSOBJECTS WHERE NAME = 'XH_Andriod_Print') SELECT 1 ELSE SELECT 0" in Global_Variables.BitmapAndPCPrint, "IF NOT EXISTS
        // (SELECT * FROM SYSOBJECTS ...) CREATE TABLE" and "IF COL_LENGTH(...) IS NULL SELECT 0 ELSE SELECT 1" in
        // FTP_Down_Activity, "IF OBJECT_ID(..) IS NULL CREATE TABLE" in Diff_Activity): SQLite has no IF, so the condition
        // is asked first and the chosen branch runs. Returns false when the statement is not an IF.
        internal static bool SplitIf(string statement, out string condition, out string then, out string otherwise)
        {
            condition = then = otherwise = null;
            var t = Tokenize(statement);
            int first = NextSolid(t, 0);
            if (first >= t.Count || !t[first].IsWord("IF")) return false;
            int thenStart = BranchStart(t, first);
            if (thenStart < 0) return false;
            int thenEnd = StatementEnd(t, thenStart);
            int elseAt = NextSolid(t, thenEnd);
            condition = Join(t, first + 1, thenStart);
            then = Unblock(Join(t, thenStart, thenEnd));
            otherwise = elseAt < t.Count && t[elseAt].IsWord("ELSE") ? Unblock(Join(t, elseAt + 1, t.Count)) : "";
            return true;
        }

        // USE [catalog]: the catalog's name.
        internal static bool IsUse(string statement, out string catalog)
        {
            var t = Tokenize(statement);
            int first = NextSolid(t, 0), name = NextSolid(t, first + 1);
            catalog = name < t.Count ? t[name].Text.Trim('[', ']') : null;
            return first < t.Count && t[first].IsWord("USE") && catalog != null;
        }

        private static string Join(List<Tok> t, int from, int to)
        {
            var sb = new StringBuilder();
            for (int i = from; i < to; i++) sb.Append(t[i].Text);
            return sb.ToString().Trim();
        }

        // BEGIN ... END around a branch.
        private static string Unblock(string s)
        {
            var t = Tokenize(s);
            int b = NextSolid(t, 0);
            int e = PrevSolid(t, t.Count - 1);
            if (b < t.Count && t[b].IsWord("BEGIN") && e > b && t[e].IsWord("END"))
                return Join(t, b + 1, e);
            return s;
        }
    }
}
