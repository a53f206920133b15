// Stand-in for the outside TWays framework: the Oracle forms of the service's SQL that PostgreSQL
// (with orafce) has no function or operator for, rewritten before a statement is sent. Quoted
// literals are masked first, so nothing inside them changes.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace TWays.Data
{
    internal static class OracleSql
    {
        private const RegexOptions I = RegexOptions.IgnoreCase;
        private static readonly Regex SysDate = new Regex(@"\bSYSDATE\b", I);
        private static readonly Regex NextVal = new Regex(@"\b([A-Za-z_][A-Za-z0-9_$]*)\.NEXTVAL\b", I);
        private static readonly Regex Set = new Regex(@"\bSET\b", I);
        private static readonly Regex InsertList = new Regex(@"\bINSERT\s*\(([^()]*)\)", I);
        private static readonly Regex Qualifier = new Regex(@"\b[A-Za-z_][A-Za-z0-9_]*\.(?=[A-Za-z_])");
        private static readonly Regex ListAgg = new Regex(@"\bLISTAGG\s*\(([^()]*?),\s*([^(),]+)\)\s*WITHIN\s+GROUP\s*\(\s*ORDER\s+BY\s+([^()]*)\)", I);
        private static readonly Regex MatchedUpdate = new Regex(@"\bWHEN\s+MATCHED\s+THEN\s+UPDATE\s+SET\b", I);
        private static readonly Regex RowNumLimit = new Regex(@"\bROWNUM\s*(<=|=|<)\s*(\d+(?:\s*[-+*]\s*\d+)*)", I);
        private static readonly Regex RowNum = new Regex(@"\bROWNUM\b", I);
        private static readonly Regex FromSubSelect = new Regex(@"\bFROM\s*\(", I);
        private static readonly Regex ClauseEnd = new Regex(@"^\s*(\)|$|WHERE\b|GROUP\b|ORDER\b|UNION\b|;)", I);
        private static readonly Regex Decode = new Regex(@"\bDECODE\s*\(", I);
        private static readonly Regex DeleteNoFrom = new Regex(@"^\s*DELETE\s+(?!FROM\b)(?=[A-Za-z_])", I);
        private static readonly Regex BareLabel = new Regex(@"(?<=[\u0001)0-9])(\s+)(YEAR|MONTH|DAY|HOUR|MINUTE|SECOND)(?=\s*(,|\bFROM\b))", I);
        private static readonly Regex StopWord = new Regex(@"^(WHERE|WHEN|FROM|RETURNING)\b", I);
        private static readonly Regex OuterJoin = new Regex(@"(\w+\.\w+)\s*=\s*(\w+)\.(\w+)\s*\(\+\)", I);
        private static readonly Regex StartWith = new Regex(@"\bFROM\s+([A-Za-z_][A-Za-z0-9_$.]*)\s+START\s+WITH\b", I);
        private static readonly Regex ConnectByPrior = new Regex(@"^CONNECT\s+BY\s+(PRIOR\s+)?(?:\w+\.)?(\w+)\s*=\s*(PRIOR\s+)?(?:\w+\.)?(\w+)", I);
        private static readonly Regex Placeholder = new Regex(@"(?<![:\w]):(\d+)\b");

        public static string Rewrite(string sql)
        {
            List<string> literals = new List<string>();
            string s = Mask(sql, literals);
            s = ConnectBy(s);
            s = OuterJoins(s);
            s = DecodeToCase(s);
            s = SysDate.Replace(s, "LOCALTIMESTAMP(0)");
            s = NextVal.Replace(s, "nextval('$1')");
            s = ListAgg.Replace(s, "string_agg(($1)::text, $2 ORDER BY $3)");
            s = MergeUpdateWhere(s);
            s = StripSetTargets(s);
            s = InsertList.Replace(s, m => "INSERT (" + Qualifier.Replace(m.Groups[1].Value, "") + ")");
            s = Limit(s);
            s = AliasSubSelects(s);
            s = DeleteNoFrom.Replace(s, "DELETE FROM ");           // "DELETE t WHERE ..."
            s = BareLabel.Replace(s, "$1AS $2");                    // "'2024' YEAR," labels a column
            return Unmask(s, literals);
        }

        /// <summary>The statement with its :n bind values written in as literals, which PostgreSQL types as untyped binds.</summary>
        public static string Inline(string sql, object[] args)
        {
            List<string> literals = new List<string>();
            string s = Placeholder.Replace(Mask(sql, literals), m =>
            {
                object v = args[int.Parse(m.Groups[1].Value) - 1];
                if (v == null || v is DBNull || (v is string t && t.Length == 0)) return "NULL";
                if (v is byte[] b) return "'\\x" + BitConverter.ToString(b).Replace("-", "") + "'";
                return "'" + Utils.ToString(v).Replace("'", "''") + "'";
            });
            return Unmask(s, literals);
        }

        /// <summary>
        /// Oracle binds by position: a statement that repeats a placeholder name and is given one
        /// value for each placeholder gets its placeholders numbered in order (":1 ... :1" -> ":1 ... :2").
        /// </summary>
        public static string Positional(string sql, int values)
        {
            List<string> literals = new List<string>();
            string s = Mask(sql, literals);
            MatchCollection ms = Placeholder.Matches(s);
            if (ms.Count != values || ms.Cast<Match>().Select(m => m.Value).Distinct().Count() == ms.Count) return sql;
            int n = 0;
            return Unmask(Placeholder.Replace(s, m => ":" + ++n), literals);
        }

        /// <summary>Literals become \u0001n\u0001; the empty literal, which Oracle reads as NULL, becomes NULL.</summary>
        private static string Mask(string sql, List<string> literals)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < sql.Length; i++)
            {
                if (sql[i] != '\'') { sb.Append(sql[i]); continue; }
                int j = i + 1;
                while (j < sql.Length && (sql[j] != '\'' || (j + 1 < sql.Length && sql[j + 1] == '\''))) j += sql[j] == '\'' ? 2 : 1;
                string lit = sql.Substring(i, Math.Min(j + 1, sql.Length) - i);
                if (lit == "''") sb.Append("NULL");
                else { sb.Append('\u0001').Append(literals.Count).Append('\u0001'); literals.Add(lit); }
                i = j;
            }
            return sb.ToString();
        }

        private static string Unmask(string s, List<string> literals)
        {
            return Regex.Replace(s, "\u0001(\\d+)\u0001", m => literals[int.Parse(m.Groups[1].Value)]);
        }

        /// <summary>The index of the parenthesis closing the one at open, or -1.</summary>
        private static int Close(string s, int open)
        {
            for (int i = open, depth = 0; i < s.Length; i++)
            {
                if (s[i] == '(') depth++;
                else if (s[i] == ')' && --depth == 0) return i;
            }
            return -1;
        }

        /// <summary>
        /// A hierarchical query "FROM t START WITH c CONNECT BY PRIOR a = b" reads from a recursive
        /// sub-select instead: the rows meeting c, then each row whose b is a of a row already taken.
        /// </summary>
        private static string ConnectBy(string s)
        {
            for (Match m = StartWith.Match(s); m.Success; m = StartWith.Match(s, m.Index + 1))
            {
                int depth = 0, at = -1;
                Match by = null;
                for (int i = m.Index + m.Length; i < s.Length && depth >= 0; i++)
                {
                    if (s[i] == '(') depth++;
                    else if (s[i] == ')') depth--;
                    else if (depth == 0 && !char.IsLetterOrDigit(s[i - 1]) && (by = ConnectByPrior.Match(s.Substring(i))).Success) { at = i; break; }
                }
                if (at < 0 || by.Groups[1].Success == by.Groups[3].Success) continue;
                string table = m.Groups[1].Value, alias = table.Substring(table.LastIndexOf('.') + 1);
                string parent = by.Groups[1].Success ? by.Groups[2].Value : by.Groups[4].Value;
                string child = by.Groups[1].Success ? by.Groups[4].Value : by.Groups[2].Value;
                string cond = s.Substring(m.Index + m.Length, at - m.Index - m.Length);
                string from = "FROM (WITH RECURSIVE connect_by AS (SELECT * FROM " + table + " WHERE " + cond
                    + " UNION SELECT child.* FROM " + table + " child JOIN connect_by ON child." + child + " = connect_by." + parent
                    + ") SELECT * FROM connect_by) " + alias + " ";
                s = s.Substring(0, m.Index) + from + s.Substring(at + by.Length);
            }
            return s;
        }

        /// <summary>
        /// DECODE(e, s1, r1, ..., d) becomes CASE WHEN e IS NOT DISTINCT FROM s1 THEN r1 ... ELSE d END,
        /// which takes mixed types and a NULL search as Oracle does. The last DECODE goes first, so
        /// a nested one is rewritten before the one around it.
        /// </summary>
        private static string DecodeToCase(string s)
        {
            MatchCollection ms = Decode.Matches(s);
            for (int n = ms.Count - 1; n >= 0; n--)
            {
                int open = ms[n].Index + ms[n].Length - 1, close = Close(s, open);
                if (close < 0) continue;
                List<string> args = new List<string>();
                for (int i = open + 1, depth = 0, from = open + 1; i <= close; i++)
                {
                    if (s[i] == '(') depth++;
                    else if (s[i] == ')' && depth-- > 0) continue;
                    if ((s[i] == ',' && depth == 0) || i == close) { args.Add(s.Substring(from, i - from).Trim()); from = i + 1; }
                }
                StringBuilder sb = new StringBuilder("CASE");
                for (int i = 1; i + 1 < args.Count; i += 2)
                    sb.Append(" WHEN ").Append(args[0]).Append(" IS NOT DISTINCT FROM ").Append(args[i]).Append(" THEN ").Append(args[i + 1]);
                if (args.Count % 2 == 0) sb.Append(" ELSE ").Append(args[args.Count - 1]);
                s = s.Substring(0, ms[n].Index) + sb.Append(" END") + s.Substring(close + 1);
            }
            return s;
        }

        /// <summary>PostgreSQL names no alias on a SET target: "set t.a = 1, (t.b, t.c) = (...)" loses "t.".</summary>
        private static string StripSetTargets(string s)
        {
            StringBuilder sb = new StringBuilder(s);
            MatchCollection sets = Set.Matches(s);
            for (int n = sets.Count - 1; n >= 0; n--)
            {
                bool target = true;
                for (int i = sets[n].Index + 3, depth = 0; i < sb.Length; i++)
                {
                    char c = sb[i];
                    if (char.IsWhiteSpace(c)) continue;
                    if (depth == 0 && target)
                    {
                        target = false;
                        if (c == '(')
                        {
                            int end = Close(sb.ToString(), i);
                            string list = Qualifier.Replace(sb.ToString(i, end - i), "");
                            sb.Remove(i, end - i).Insert(i, list);
                            i += list.Length;
                            continue;
                        }
                        Match q = Qualifier.Match(sb.ToString(i, Math.Min(200, sb.Length - i)));
                        if (q.Success && q.Index == 0) sb.Remove(i, q.Length);
                        continue;
                    }
                    if (c == '(') depth++;
                    else if (c == ')' && --depth < 0) break;
                    else if (c == ',' && depth == 0) target = true;
                    else if (depth == 0 && (i == 0 || !char.IsLetterOrDigit(sb[i - 1])) && StopWord.IsMatch(sb.ToString(i, Math.Min(10, sb.Length - i)))) break;
                }
            }
            return sb.ToString();
        }

        /// <summary>"WHEN MATCHED THEN UPDATE SET ... WHERE c" becomes "WHEN MATCHED AND (c) THEN UPDATE SET ...".</summary>
        private static string MergeUpdateWhere(string s)
        {
            Match m = MatchedUpdate.Match(s);
            if (!m.Success) return s;
            for (int i = m.Index + m.Length, depth = 0; i < s.Length; i++)
            {
                if (s[i] == '(') depth++;
                else if (s[i] == ')') depth--;
                else if (depth == 0 && Regex.IsMatch(s.Substring(i), @"^WHEN\b", I) && !char.IsLetterOrDigit(s[i - 1])) return s;
                else if (depth == 0 && Regex.IsMatch(s.Substring(i), @"^WHERE\b", I) && !char.IsLetterOrDigit(s[i - 1]))
                {
                    int end = s.Length;
                    Match next = Regex.Match(s.Substring(i), @"\bWHEN\s+NOT\s+MATCHED\b", I);
                    if (next.Success) end = i + next.Index;
                    string cond = s.Substring(i + 5, end - i - 5).Trim();
                    return s.Substring(0, m.Index) + "WHEN MATCHED AND (" + cond + ") THEN UPDATE SET" + s.Substring(m.Index + m.Length, i - m.Index - m.Length) + " " + s.Substring(end);
                }
            }
            return s;
        }

        /// <summary>
        /// "FROM x a, y b WHERE a.c = b.c(+) AND ..." becomes "FROM x a LEFT JOIN y b ON a.c = b.c WHERE 1 = 1 AND ...":
        /// the table of the (+) side leaves the comma list of its FROM and is joined to the rest.
        /// </summary>
        private static string OuterJoins(string s)
        {
            for (Match m = OuterJoin.Match(s); m.Success; m = OuterJoin.Match(s))
            {
                int depth = 0, where = -1, from = -1;
                for (int i = m.Index - 1; i >= 0 && from < 0; i--)
                {
                    depth += s[i] == ')' ? 1 : s[i] == '(' ? -1 : 0;
                    if (depth != 0 || (i > 0 && char.IsLetterOrDigit(s[i - 1]))) continue;
                    if (where < 0 && Regex.IsMatch(s.Substring(i, Math.Min(6, s.Length - i)), @"^WHERE\b", I)) where = i;
                    else if (where >= 0 && Regex.IsMatch(s.Substring(i, Math.Min(5, s.Length - i)), @"^FROM\b", I)) from = i + 4;
                }
                if (from < 0) return s;
                List<string> items = new List<string>();
                for (int i = from, d = 0, start = from; i <= where; i++)
                {
                    if (i < where && s[i] == '(') d++;
                    else if (i < where && s[i] == ')') d--;
                    else if (i == where || (s[i] == ',' && d == 0)) { items.Add(s.Substring(start, i - start).Trim()); start = i + 1; }
                }
                string alias = m.Groups[2].Value;
                int joined = items.FindIndex(t => Regex.IsMatch(t, @"\b" + alias + "$", I));
                if (joined < 0) return s;
                string table = items[joined];
                items.RemoveAt(joined);
                string cond = m.Groups[1].Value + " = " + alias + "." + m.Groups[3].Value;
                s = s.Substring(0, m.Index) + "1 = 1" + s.Substring(m.Index + m.Length);
                s = s.Substring(0, from) + " " + string.Join(", ", items) + " LEFT JOIN " + table + " ON " + cond + " " + s.Substring(where);
            }
            return s;
        }

        /// <summary>
        /// "ROWNUM &lt;= n" becomes a true condition and LIMIT n at the end of its query, at the top
        /// level or in a sub-select; ROWNUM elsewhere row_number().
        /// </summary>
        private static string Limit(string s)
        {
            for (Match m = RowNumLimit.Match(s); m.Success; m = RowNumLimit.Match(s))
            {
                string n = m.Groups[2].Value;
                bool less = m.Groups[1].Value == "<";
                n = Regex.IsMatch(n, @"^\d+$") ? (int.Parse(n) - (less ? 1 : 0)).ToString() : less ? "(" + n + ") - 1" : n;
                s = s.Substring(0, m.Index) + "1 = 1" + s.Substring(m.Index + m.Length);
                int end = LevelEnd(s, m.Index);
                string head = s.Substring(0, end).TrimEnd();
                s = (end == s.Length ? head.TrimEnd(';') : head) + " LIMIT " + n + (end == s.Length ? "" : " " + s.Substring(end));
            }
            return RowNum.Replace(s, "row_number() over ()");
        }

        /// <summary>The index of the parenthesis that closes the query around at, or the end.</summary>
        private static int LevelEnd(string s, int at)
        {
            for (int i = at, depth = 0; i < s.Length; i++)
            {
                if (s[i] == '(') depth++;
                else if (s[i] == ')' && depth-- == 0) return i;
            }
            return s.Length;
        }

        /// <summary>A sub-select in FROM without an alias gets one, which PostgreSQL 15 requires.</summary>
        private static string AliasSubSelects(string s)
        {
            int n = 0;
            for (Match m = FromSubSelect.Match(s); m.Success; m = FromSubSelect.Match(s, m.Index + 1))
            {
                int close = Close(s, m.Index + m.Length - 1);
                if (close > 0 && ClauseEnd.IsMatch(s.Substring(close + 1)))
                    s = s.Insert(close + 1, " AS sub_select_" + ++n);
            }
            return s;
        }
    }
}
