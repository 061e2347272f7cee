/*
 * Stand-in for the real server's Oracle database: turns the few Oracle forms the program's SQL uses
 * into SQLite's. nlssort(x, y) gives x, wm_concat is group_concat, a comma join with a = b(+)
 * becomes a LEFT JOIN ... ON, and each ? outside quotes becomes the numbered parameter @pN.
 */
using System.Text;
using System.Text.RegularExpressions;

namespace Server
{
    public static class Dialect
    {
        public static string Shim(string sql)
        {
            // Unlike Oracle, an nlssort whose first argument holds a comma or brackets, such as
            // upper(name), is not rewritten and reaches SQLite unchanged.
            sql = Regex.Replace(sql, @"nlssort\s*\(\s*([^,()]+?)\s*,\s*'[^']*'\s*\)", "$1", RegexOptions.IgnoreCase);
            sql = Regex.Replace(sql, @"\bwm_concat\s*\(", "group_concat(", RegexOptions.IgnoreCase);
            Match outer;
            // Oracle allows several (+) conditions on one table. Here the second one throws,
            // because that table has already left the comma list. A (+) written on the left of =
            // is never matched.
            while ((outer = Regex.Match(sql, @"([\w.]+)\s*=\s*(\w+)\.(\w+)\s*\(\+\)")).Success)
            {
                sql = LeftJoin(sql, outer);
            }
            return Parameters(sql);
        }

        private static string LeftJoin(string sql, Match condition)
        {
            string alias = condition.Groups[2].Value;
            int from = TopLevel(sql, "from", 0);
            int where = TopLevel(sql, "where", from);
            if (from < 0 || where < 0)
            {
                throw new ServerException("无法转换外连接: " + condition.Value);
            }
            var items = Split(sql.Substring(from + 4, where - from - 4));
            string joined = items.FirstOrDefault(i => i.Split((char[])null, StringSplitOptions.RemoveEmptyEntries).Last() == alias)
                ?? throw new ServerException("无法转换外连接: " + condition.Value);
            items.Remove(joined);
            string on = $"{condition.Groups[1].Value} = {alias}.{condition.Groups[3].Value}";
            string rest = sql.Substring(where).Replace(condition.Value, "1=1");
            return $"{sql.Substring(0, from + 4)} {string.Join(", ", items)} LEFT JOIN {joined} ON {on} {rest}";
        }

        /// <summary>
        /// Where the keyword stands outside brackets and quotes, from start on; -1 where it does not.
        /// </summary>
        private static int TopLevel(string sql, string keyword, int start)
        {
            int depth = 0;
            bool quoted = false;
            for (int i = Math.Max(start, 0); i < sql.Length; i++)
            {
                char c = sql[i];
                if (c == '\'') quoted = !quoted;
                else if (quoted) continue;
                else if (c == '(') depth++;
                else if (c == ')') depth--;
                else if (depth == 0 && string.Compare(sql, i, keyword, 0, keyword.Length, StringComparison.OrdinalIgnoreCase) == 0
                    && (i == 0 || !char.IsLetterOrDigit(sql[i - 1]) && sql[i - 1] != '_')
                    && (i + keyword.Length >= sql.Length || !char.IsLetterOrDigit(sql[i + keyword.Length]) && sql[i + keyword.Length] != '_'))
                {
                    return i;
                }
            }
            return -1;
        }

        private static List<string> Split(string list)
        {
            var items = new List<string>();
            int depth = 0, begin = 0;
            for (int i = 0; i < list.Length; i++)
            {
                if (list[i] == '(') depth++;
                else if (list[i] == ')') depth--;
                else if (list[i] == ',' && depth == 0)
                {
                    items.Add(list.Substring(begin, i - begin).Trim());
                    begin = i + 1;
                }
            }
            items.Add(list.Substring(begin).Trim());
            return items;
        }

        private static string Parameters(string sql)
        {
            var result = new StringBuilder();
            bool quoted = false;
            int n = 0;
            foreach (char c in sql)
            {
                if (c == '\'') quoted = !quoted;
                if (c == '?' && !quoted) result.Append("@p").Append(++n);
                else result.Append(c);
            }
            return result.ToString();
        }
    }
}
