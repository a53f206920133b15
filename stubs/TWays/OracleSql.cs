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
        private static readonly Regex RowNumLimit = new Regex(@"\bROWNUM\s*(<=|=|<)\s*(\d+)", I);
        private static readonly Regex RowNum = new Regex(@"\bROWNUM\b", I);
        private static readonly Regex FromSubSelect = new Regex(@"\bFROM\s*\(", I);
        private static readonly Regex ClauseEnd = new Regex(@"^\s*(\)|$|WHERE\b|GROUP\b|ORDER\b|UNION\b|;)", I);
        private static readonly Regex StopWord = new Regex(@"^(WHERE|WHEN|FROM|RETURNING)\b", I);
        private static readonly Regex Placeholder = new Regex(@"(?<![:\w]):(\d+)\b");

        public static string Rewrite(string sql)
        {
            List<string> literals = new List<string>();
            string s = Mask(sql, literals);
            s = SysDate.Replace(s, "LOCALTIMESTAMP(0)");
            s = NextVal.Replace(s, "nextval('$1')");
            s = ListAgg.Replace(s, "string_agg(($1)::text, $2 ORDER BY $3)");
            s = MergeUpdateWhere(s);
            s = StripSetTargets(s);
            s = InsertList.Replace(s, m => "INSERT (" + Qualifier.Replace(m.Groups[1].Value, "") + ")");
            s = Limit(s);
            s = AliasSubSelects(s);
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

        /// <summary>"ROWNUM &lt;= n" at the top level becomes a true condition and LIMIT n; ROWNUM elsewhere row_number().</summary>
        private static string Limit(string s)
        {
            Match m = RowNumLimit.Match(s);
            if (m.Success && Depth(s, m.Index) == 0)
            {
                int n = int.Parse(m.Groups[2].Value) - (m.Groups[1].Value == "<" ? 1 : 0);
                s = s.Substring(0, m.Index) + "1 = 1" + s.Substring(m.Index + m.Length);
                s = s.TrimEnd().TrimEnd(';') + " LIMIT " + n;
            }
            return RowNum.Replace(s, "row_number() over ()");
        }

        private static int Depth(string s, int at)
        {
            int depth = 0;
            for (int i = 0; i < at; i++) depth += s[i] == '(' ? 1 : s[i] == ')' ? -1 : 0;
            return depth;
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
