// Stand-in for SQL Server: rewrites the T-SQL the program sends (shared/sql-dialect.md, "The dialect
// the program sends") and the schema script's CREATE TABLE into MariaDB SQL. Works on tokens, so
// nothing inside string literals or comments is touched.
using System;
using System.Collections.Generic;
using System.Text;

namespace SqlServerStandIn
{
    enum K { Space, Comment, Word, Num, Str, QId, Param, Sym }

    class Tok
    {
        public K Kind; public string S;
        public Tok(K k, string s) { Kind = k; S = s; }
        public string Upper => S.ToUpperInvariant();
    }

    static class Rewriter
    {
        /// <summary>Splits a batch on top-level ';' and rewrites each statement; statements that are
        /// no-ops on MariaDB (SET ANSI_NULLS ON, ...) are left out.</summary>
        public static List<string> Rewrite(string tsql, Func<string, bool> isBitColumn)
        {
            var result = new List<string>();
            var stmt = new List<Tok>();
            foreach (var t in Lex(tsql))
            {
                if (t.Kind == K.Sym && t.S == ";") { Add(result, stmt, isBitColumn); stmt = new List<Tok>(); }
                else stmt.Add(t);
            }
            Add(result, stmt, isBitColumn);
            return result;
        }

        static void Add(List<string> result, List<Tok> stmt, Func<string, bool> isBitColumn)
        {
            string s = RewriteStatement(stmt, isBitColumn);
            if (s != null) result.Add(s);
        }

        /// <summary>First keyword of a statement (comments skipped), upper case.</summary>
        public static string FirstWord(string sql)
        {
            foreach (var t in Lex(sql))
                if (t.Kind != K.Space && t.Kind != K.Comment) return t.Kind == K.Word ? t.Upper : "";
            return "";
        }

        // ---- lexer ----
        static bool WordChar(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '$' || c == '#' || c > 127;

        public static List<Tok> Lex(string s)
        {
            var r = new List<Tok>();
            int i = 0, n = s.Length;
            while (i < n)
            {
                char c = s[i]; int st = i;
                if (char.IsWhiteSpace(c)) { while (i < n && char.IsWhiteSpace(s[i])) i++; r.Add(new Tok(K.Space, s.Substring(st, i - st))); }
                else if (c == '-' && i + 1 < n && s[i + 1] == '-') { while (i < n && s[i] != '\n') i++; r.Add(new Tok(K.Comment, s.Substring(st, i - st))); }
                else if (c == '/' && i + 1 < n && s[i + 1] == '*')
                {
                    int e = s.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = e < 0 ? n : e + 2; r.Add(new Tok(K.Comment, s.Substring(st, i - st)));
                }
                else if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\''))
                {
                    if (c != '\'') { i++; st = i; }  // N'...' is just '...' here
                    i = Quoted(s, i, '\''); r.Add(new Tok(K.Str, s.Substring(st, i - st)));
                }
                else if (c == '"' || c == '`') { i = Quoted(s, i, c); r.Add(new Tok(K.QId, s.Substring(st + 1, Math.Max(0, i - st - 2)).Replace(c.ToString() + c, c.ToString()))); }
                else if (c == '[') { i = Quoted(s, i, ']'); r.Add(new Tok(K.QId, s.Substring(st + 1, Math.Max(0, i - st - 2)).Replace("]]", "]"))); }
                else if (c == '@') { i++; while (i < n && (WordChar(s[i]) || s[i] == '@')) i++; r.Add(new Tok(K.Param, s.Substring(st, i - st))); }
                else if (char.IsDigit(c)) { while (i < n && (char.IsDigit(s[i]) || s[i] == '.')) i++; r.Add(new Tok(K.Num, s.Substring(st, i - st))); }
                else if (WordChar(c)) { while (i < n && WordChar(s[i])) i++; r.Add(new Tok(K.Word, s.Substring(st, i - st))); }
                else
                {
                    string two = i + 1 < n ? s.Substring(i, 2) : "";
                    if (two == "<>" || two == "!=" || two == "<=" || two == ">=") i += 2; else i++;
                    r.Add(new Tok(K.Sym, s.Substring(st, i - st)));
                }
            }
            return r;
        }

        /// <summary>Index after the closing quote; a doubled quote stays inside.</summary>
        static int Quoted(string s, int i, char close)
        {
            i++;
            while (i < s.Length)
            {
                if (s[i] == close) { if (i + 1 < s.Length && s[i + 1] == close) { i += 2; continue; } return i + 1; }
                i++;
            }
            return i;
        }

        static int Next(List<Tok> t, int i)
        {
            for (i++; i < t.Count; i++) if (t[i].Kind != K.Space && t[i].Kind != K.Comment && t[i].S != "") return i;
            return -1;
        }

        static int Prev(List<Tok> t, int i)
        {
            for (i--; i >= 0; i--) if (t[i].Kind != K.Space && t[i].Kind != K.Comment && t[i].S != "") return i;
            return -1;
        }

        static string S(List<Tok> t, int i) => i >= 0 ? t[i].S : "";
        static string U(List<Tok> t, int i) => i >= 0 && (t[i].Kind == K.Word || t[i].Kind == K.QId) ? t[i].Upper : "";

        /// <summary>Index of the ')' matching the '(' at i.</summary>
        static int Close(List<Tok> t, int i)
        {
            int depth = 0;
            for (; i < t.Count; i++)
            {
                if (t[i].Kind != K.Sym) continue;
                if (t[i].S == "(") depth++;
                else if (t[i].S == ")" && --depth == 0) return i;
            }
            return -1;
        }

        static void Blank(List<Tok> t, int from, int to) { for (int i = from; i <= to && i >= 0; i++) t[i].S = ""; }

        // ---- one statement ----
        static string RewriteStatement(List<Tok> t, Func<string, bool> isBitColumn)
        {
            int first = Next(t, -1);
            if (first < 0) return null;
            string w0 = U(t, first);

            // SET ANSI_NULLS ON, SET QUOTED_IDENTIFIER OFF, SET NOCOUNT ON, SET IDENTITY_INSERT t ON ...: nothing to do here
            int last = Prev(t, t.Count);
            // SQL Server applies these settings (NOCOUNT ON drops the row-count messages,
            // IDENTITY_INSERT ON allows explicit identity values), but here any SET whose second
            // token is a word and whose last token is ON or OFF is left out of the result.
            if (w0 == "SET" && t[first].Kind == K.Word && Next(t, first) >= 0 && t[Next(t, first)].Kind == K.Word
                && (U(t, last) == "ON" || U(t, last) == "OFF"))
                return null;

            bool ddl = w0 == "CREATE" || w0 == "ALTER";
            int limit = -1;
            for (int i = 0; i < t.Count; i++)
            {
                var k = t[i];
                if (k.Kind != K.Word && k.Kind != K.QId) continue;
                int n = Next(t, i);
                string u = k.Upper, nx = S(t, n);

                if (u == "DBO" && nx == ".") { k.S = ""; t[n].S = ""; continue; }          // dbo.T -> T
                if (k.Kind == K.Word) switch (u)
                {
                    case "ISNULL": if (nx == "(") k.S = "IFNULL"; break;
                    case "LEN": if (nx == "(") k.S = "CHAR_LENGTH"; break;
                    case "GETDATE":                                                            // GETDATE() -> NOW(3)
                        if (nx == "(" && S(t, Next(t, n)) == ")") { k.S = "NOW"; t[n].S = "(3"; }
                        break;
                    // SQL Server's STR yields a string of length 10, or of its second argument,
                    // and asterisks when the number does not fit. This rewrite always pads to 10
                    // through LPAD, which cuts longer results, and a second argument is passed on
                    // to ROUND instead.
                    case "STR":                                                                // STR(x)+'%' -> CONCAT(LPAD(ROUND(x),10,' '),'%')
                        if (nx == "(")
                        {
                            int c = Close(t, n);
                            if (c < 0) break;
                            k.S = "LPAD(ROUND"; t[c].S = "),10,' ')";
                            int plus = Next(t, c), lit = plus >= 0 ? Next(t, plus) : -1;
                            if (S(t, plus) == "+" && lit >= 0 && t[lit].Kind == K.Str) { k.S = "CONCAT(LPAD(ROUND"; t[plus].S = ","; t[lit].S += ")"; }
                        }
                        break;
                    case "TOP":                                                                // SELECT TOP n [PERCENT] -> ... LIMIT n
                        if ((U(t, Prev(t, i)) == "SELECT" || U(t, Prev(t, i)) == "DISTINCT") && n >= 0 && t[n].Kind == K.Num)
                        {
                            limit = int.Parse(t[n].S);
                            k.S = ""; t[n].S = "";
                            int p = Next(t, n);
                            // SQL Server's TOP n PERCENT returns that share of the rows, but here
                            // PERCENT is dropped and LIMIT n returns n rows.
                            if (U(t, p) == "PERCENT") t[p].S = "";
                        }
                        break;
                    case "DELETE":                                                             // delete T where -> delete from T where
                        if (i == first && n >= 0 && (t[n].Kind == K.QId || (t[n].Kind == K.Word && t[n].Upper != "FROM"))) k.S = "DELETE FROM";
                        break;
                    case "REQUIRE": k.S = "`Require`"; break;                                // reserved word in MariaDB
                }
                if (ddl) Ddl(t, i);
            }

            // bit column = 'True' / 'False' -> = 1 / 0 (MariaDB would read 'True' as 0)
            for (int i = 0; i < t.Count; i++)
            {
                if (t[i].Kind != K.Str) continue;
                string v = t[i].S.ToUpperInvariant();
                if (v != "'TRUE'" && v != "'FALSE'") continue;
                int op = Prev(t, i), col = Prev(t, op);
                if (op < 0 || col < 0 || (t[op].S != "=" && t[op].S != "<>" && t[op].S != "!=")) continue;
                if ((t[col].Kind == K.Word || t[col].Kind == K.QId) && isBitColumn(t[col].S)) t[i].S = v == "'TRUE'" ? "1" : "0";
            }

            var sb = new StringBuilder();
            foreach (var k in t) sb.Append(k.Kind == K.QId && k.S != "" ? "`" + k.S.Replace("`", "``") + "`" : k.S);
            if (limit >= 0) sb.Append("\nLIMIT " + limit);
            return sb.ToString();
        }

        /// <summary>CREATE/ALTER TABLE: SQL Server column types and options to MariaDB ones.</summary>
        static void Ddl(List<Tok> t, int i)
        {
            var k = t[i];
            int n = Next(t, i), p = Prev(t, i);
            string u = k.Upper;
            bool typePos = p >= 0 && (t[p].Kind == K.Word || t[p].Kind == K.QId);   // right after a column name
            bool paren = S(t, n) == "(";
            int close = paren ? Close(t, n) : -1;

            if (typePos)
            {
                string to = null; bool dropArgs = false;
                switch (u)
                {
                    case "NVARCHAR": case "VARCHAR": case "NCHAR": case "CHAR":
                        if (paren && U(t, Next(t, n)) == "MAX") { to = "LONGTEXT"; dropArgs = true; }
                        else to = u.StartsWith("N") ? u.Substring(1) : u;
                        break;
                    case "SYSNAME": to = "VARCHAR(128)"; break;
                    case "NTEXT": case "TEXT": to = "LONGTEXT"; break;
                    case "VARBINARY": case "IMAGE": to = "LONGBLOB"; dropArgs = true; break;
                    // SQL Server's DATETIME2 keeps 100 ns precision by default, but here it,
                    // DATETIME and SMALLDATETIME all become millisecond DATETIME(3), and any
                    // precision argument is dropped.
                    case "DATETIME": case "DATETIME2": case "SMALLDATETIME": to = "DATETIME(3)"; dropArgs = true; break;
                    case "BIT": to = "TINYINT(1)"; break;
                    case "TINYINT": to = "TINYINT UNSIGNED"; break;
                    case "FLOAT": to = "DOUBLE"; dropArgs = true; break;
                    case "REAL": to = "FLOAT"; break;
                    case "MONEY": to = "DECIMAL(19,4)"; break;
                    case "SMALLMONEY": to = "DECIMAL(10,4)"; break;
                    case "UNIQUEIDENTIFIER": to = "CHAR(36)"; break;
                    case "INT": case "INTEGER": case "BIGINT": case "SMALLINT": case "DECIMAL": case "NUMERIC": case "DATE": case "TIME":
                        if (k.Kind == K.QId) to = u;                                           // [int] -> int
                        break;
                }
                if (to != null)
                {
                    k.Kind = K.Word; k.S = to;
                    if (dropArgs && paren) Blank(t, n, close);
                    return;
                }
            }
            if (k.Kind != K.Word) return;
            switch (u)
            {
                case "IDENTITY": k.S = "AUTO_INCREMENT"; if (paren) Blank(t, n, close); break;
                case "CLUSTERED": case "NONCLUSTERED": k.S = ""; break;
                case "COLLATE": k.S = ""; if (n >= 0) t[n].S = ""; break;
                case "WITH": if (paren) { k.S = ""; Blank(t, n, close); } break;              // WITH (PAD_INDEX = OFF, ...)
                case "ON": case "TEXTIMAGE_ON":                                               // ON [PRIMARY]
                    if (U(t, n) == "PRIMARY" && U(t, Next(t, n)) != "KEY") { k.S = ""; t[n].S = ""; }
                    break;
                case "CONSTRAINT":                                                            // CONSTRAINT DF_x DEFAULT ...: unnamed here
                    if (U(t, Next(t, n)) == "DEFAULT") { k.S = ""; t[n].S = ""; }
                    break;
            }
        }
    }
}
