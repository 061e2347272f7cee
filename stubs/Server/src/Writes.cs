/*
 * Stand-in for the real server's write paths: /{name}/add inserts into t_{name} and answers the new
 * id, /{name}/update updates by id, /{name}/delete deletes a list of {"id":n}. JSON keys map to
 * snake_case columns; an unknown key is an error. create_user/create_date/modify_user/modify_date
 * are filled where the table has them. The paths a plug-in names beyond these are in Run.
 */
using System.Text.Json;
using System.Text.RegularExpressions;

namespace Server
{
    public class Writes
    {
        private static readonly Dictionary<string, string> Renames = new Dictionary<string, string>
        {
            // /price/add and /price/update send category; the price list shows t_price.type.
            ["t_price.category"] = "type"
        };

        private readonly Database _database;
        private readonly string _account;

        public Writes(Database database, string account)
        {
            _database = database;
            _account = account;
        }

        public object Run(string path, JsonElement body)
        {
            var parts = path.Trim('/').Split('/');
            if (parts.Length != 2)
            {
                throw new ServerException("未知路径 " + path);
            }
            string table = "t_" + Snake(parts[0]);
            switch (path)
            {
                case "/price/copy":
                    return CopyPrice(body);
                case "/price/addItem":
                    return Add("t_price_item", body);
                case "/price/updateItem":
                    return Update("t_price_item", body);
                case "/price/deleteItem":
                    return Delete("t_price_item", body);
                case "/price/addBatchItem":
                    return body.EnumerateArray().Select(row => Add("t_price_item", row)).Count();
            }
            switch (parts[1])
            {
                case "add":
                    return Add(table, body);
                case "update":
                    return Update(table, body);
                case "delete":
                    return Delete(table, body);
            }
            throw new ServerException("未知路径 " + path);
        }

        public static string Snake(string name)
        {
            return Regex.Replace(name, "(?<=[a-z0-9])([A-Z])", "_$1").ToLowerInvariant();
        }

        private Dictionary<string, object> Values(string table, JsonElement row)
        {
            var columns = _database.Columns(table);
            var values = new Dictionary<string, object>();
            foreach (var property in row.EnumerateObject())
            {
                string column = Snake(property.Name);
                column = Renames.TryGetValue(table + "." + column, out var renamed) ? renamed : column;
                if (!columns.Contains(column))
                {
                    throw new ServerException($"{table} 没有列 {column}");
                }
                values[column] = Database.Value(property.Value);
            }
            long now = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
            foreach (var audit in new[] { "modify_user", "modify_date" })
            {
                if (columns.Contains(audit))
                {
                    values[audit] = audit.EndsWith("user") ? _account : now;
                }
            }
            return values;
        }

        public long Add(string table, JsonElement row)
        {
            var values = Values(table, row);
            values.Remove("id");
            var columns = _database.Columns(table);
            if (columns.Contains("create_user"))
            {
                values["create_user"] = _account;
                values["create_date"] = values["modify_date"];
            }
            var names = values.Keys.ToList();
            _database.Execute($"insert into {table} ({string.Join(",", names)}) values ({string.Join(",", names.Select((n, i) => "@p" + (i + 1)))})",
                values.Values.ToArray());
            return (long)_database.Scalar("select last_insert_rowid()");
        }

        public int Update(string table, JsonElement row)
        {
            var values = Values(table, row);
            if (!values.TryGetValue("id", out var id) || id is DBNull)
            {
                throw new ServerException("缺少 id");
            }
            values.Remove("id");
            var names = values.Keys.ToList();
            var args = values.Values.Append(id).ToArray();
            int count = _database.Execute($"update {table} set {string.Join(",", names.Select((n, i) => $"{n} = @p{i + 1}"))} where id = @p{args.Length}", args);
            if (count == 0)
            {
                throw new ServerException($"{table} 没有 id 为 {id} 的记录");
            }
            return count;
        }

        /// <summary>
        /// Copies a price list with its items and areas under the name "name-副本"; refused when that name exists.
        /// </summary>
        public long CopyPrice(JsonElement body)
        {
            var id = Database.Value(body.EnumerateObject().First(p => Snake(p.Name) == "id").Value);
            string name = _database.Scalar("select name from t_price where id = @p1", id) as string
                ?? throw new ServerException("t_price 没有 id 为 " + id + " 的记录");
            name += "-副本";
            if (_database.Scalar("select count(*) from t_price where name = @p1", name) is long n && n > 0)
            {
                throw new ServerException("价格表 " + name + " 已存在");
            }
            var columns = _database.Columns("t_price").Where(c => c != "id" && c != "name").ToList();
            _database.Execute($"insert into t_price (name,{string.Join(",", columns)}) select @p1,{string.Join(",", columns)} from t_price where id = @p2", name, id);
            long copy = (long)_database.Scalar("select last_insert_rowid()");
            foreach (var table in new[] { "t_price_item", "t_area" })
            {
                columns = _database.Columns(table).Where(c => c != "id" && c != "price_id").ToList();
                _database.Execute($"insert into {table} (price_id,{string.Join(",", columns)}) select @p1,{string.Join(",", columns)} from {table} where price_id = @p2", copy, id);
            }
            return copy;
        }

        public int Delete(string table, JsonElement rows)
        {
            int count = 0;
            foreach (var row in rows.EnumerateArray())
            {
                count += _database.Execute($"delete from {table} where id = @p1", Database.Value(row.GetProperty("id")));
            }
            return count;
        }
    }
}
