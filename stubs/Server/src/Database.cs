/*
 * Stand-in for the real server's database access: runs SQL on the in-memory SQLite database and
 * answers queries in the protocol's table shape (upper-case column names, Java type names, idx
 * from 1, timestamps as epoch milliseconds).
 */
using Microsoft.Data.Sqlite;
using System.Text.Json;

namespace Server
{
    public class Database
    {
        private readonly SqliteConnection _connection;

        public Database(SqliteConnection connection)
        {
            _connection = connection;
        }

        public static object Value(JsonElement element)
        {
            switch (element.ValueKind)
            {
                case JsonValueKind.Number:
                    return element.TryGetInt64(out long l) ? l : element.GetDouble();
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.True:
                    return 1L;
                case JsonValueKind.False:
                    return 0L;
                default:
                    return DBNull.Value;
            }
        }

        private SqliteCommand Command(string sql, object[] args)
        {
            var command = _connection.CreateCommand();
            command.CommandText = sql;
            for (int i = 0; i < args.Length; i++)
            {
                command.Parameters.AddWithValue("@p" + (i + 1), args[i] ?? DBNull.Value);
            }
            return command;
        }

        public object Scalar(string sql, params object[] args)
        {
            using var command = Command(sql, args);
            return command.ExecuteScalar();
        }

        public int Execute(string sql, params object[] args)
        {
            using var command = Command(sql, args);
            return command.ExecuteNonQuery();
        }

        public List<string> Columns(string table)
        {
            var columns = new List<string>();
            using var command = Command("select name from pragma_table_info(@p1)", new object[] { table });
            using var reader = command.ExecuteReader();
            while (reader.Read())
            {
                columns.Add(reader.GetString(0));
            }
            if (columns.Count == 0)
            {
                throw new ServerException("没有表 " + table);
            }
            return columns;
        }

        /// <summary>
        /// Checks the account and answers the union of its roles' permission codes.
        /// </summary>
        public string Login(string account, string password)
        {
            if (Scalar("select coalesce(role_id, '') from t_user where account = @p1 and password = @p2", account ?? "", password ?? "") is not string roles)
            {
                throw new ServerException("账号或密码错误");
            }
            var codes = new List<string>();
            foreach (var roleId in roles.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                if (Scalar("select permission from t_role where id = @p1 and status = 1", roleId) is string permission)
                {
                    codes.AddRange(permission.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries));
                }
            }
            return string.Join(",", codes.Distinct());
        }

        public Dictionary<string, object> Query(string sql, object[] args)
        {
            using var command = Command(sql, args);
            using var reader = command.ExecuteReader();
            // Every column name is upper-cased here, even a quoted lower-case alias, which Oracle
            // would report in the case it was written.
            var names = Enumerable.Range(0, reader.FieldCount).Select(i => reader.GetName(i).ToUpperInvariant()).ToArray();
            var declared = Enumerable.Range(0, reader.FieldCount).Select(i => Declared(reader, i)).ToArray();
            var rows = new List<object[]>();
            while (reader.Read())
            {
                var row = new object[reader.FieldCount];
                for (int i = 0; i < row.Length; i++)
                {
                    row[i] = reader.IsDBNull(i) ? null : reader.GetValue(i);
                }
                rows.Add(row);
            }
            var meta = names.Select((name, i) => new Dictionary<string, object>
            {
                ["name"] = name,
                ["javaType"] = JavaType(declared[i], rows.Select(r => r[i]).FirstOrDefault(v => v != null)),
                ["idx"] = i + 1
            }).ToArray();
            return new Dictionary<string, object>
            {
                ["columnCount"] = names.Length,
                ["columnNames"] = names,
                ["columnMeta"] = meta,
                ["data"] = rows
            };
        }

        private static string Declared(SqliteDataReader reader, int i)
        {
            try
            {
                return reader.GetDataTypeName(i);
            }
            catch (InvalidOperationException)
            {
                return "";
            }
        }

        private static string JavaType(string declared, object sample)
        {
            switch ((declared ?? "").ToUpperInvariant())
            {
                case "INTEGER": return "java.lang.Integer";
                case "NUMBER": return "java.math.BigDecimal";
                case "TIMESTAMP": return "java.sql.Timestamp";
                case "TEXT": return "java.lang.String";
            }
            return sample switch
            {
                long l when l <= int.MaxValue && l >= int.MinValue => "java.lang.Integer",
                long => "java.lang.Long",
                double => "java.math.BigDecimal",
                _ => "java.lang.String"
            };
        }
    }
}
