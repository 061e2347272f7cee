/*
 * Stand-in for the real server and its Oracle database: answers the program's HTTP protocol on
 * http://localhost:<port> (8090, or --port N) from a SQLite database built in memory from schema.sql.
 * /login checks an account and answers its roles' permission codes; every other path checks the key
 * and secret headers; /data runs SQL after Dialect.Shim; the write paths are in Writes.
 */
using Microsoft.Data.Sqlite;
using System.Net;
using System.Text;
using System.Text.Json;

namespace Server
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            int port = 8090;
            int option = Array.IndexOf(args, "--port");
            if (option >= 0 && option + 1 < args.Length)
            {
                port = int.Parse(args[option + 1]);
            }
            var connection = new SqliteConnection("Data Source=:memory:");
            connection.Open();
            using (var command = connection.CreateCommand())
            {
                command.CommandText = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "schema.sql"));
                command.ExecuteNonQuery();
            }
            var database = new Database(connection);
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://localhost:{port}/");
            listener.Start();
            Console.WriteLine($"Server stand-in on http://localhost:{port}");
            while (true)
            {
                var context = listener.GetContext();
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }
                object answer;
                try
                {
                    answer = new Dictionary<string, object> { ["status"] = "success", ["message"] = null, ["data"] = Handle(database, context.Request, body) };
                }
                catch (Exception e)
                {
                    answer = new Dictionary<string, object> { ["status"] = "error", ["message"] = e.Message, ["data"] = null };
                }
                Console.WriteLine($"{context.Request.Url.AbsolutePath} {body}");
                byte[] bytes = Encoding.UTF8.GetBytes(JsonSerializer.Serialize(answer));
                context.Response.ContentType = "application/json; charset=utf-8";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private static object Handle(Database database, HttpListenerRequest request, string body)
        {
            string path = request.Url.AbsolutePath;
            if (path == "/login")
            {
                var form = System.Web.HttpUtility.ParseQueryString(body);
                return database.Login(form["account"], form["password"]);
            }
            string account = WebUtility.UrlDecode(request.Headers["key"] ?? "");
            string password = WebUtility.UrlDecode(request.Headers["secret"] ?? "");
            if (database.Scalar("select count(*) from t_user where account = @p1 and password = @p2", account, password) is not long n || n == 0)
            {
                throw new ServerException("账号或密码错误");
            }
            using var json = JsonDocument.Parse(string.IsNullOrWhiteSpace(body) ? "{}" : body);
            if (path == "/data")
            {
                var args = json.RootElement.TryGetProperty("args", out var a) && a.ValueKind == JsonValueKind.Array
                    ? a.EnumerateArray().Select(Database.Value).ToArray()
                    : Array.Empty<object>();
                return database.Query(Dialect.Shim(json.RootElement.GetProperty("sql").GetString()), args);
            }
            return new Writes(database, account).Run(path, json.RootElement);
        }
    }

    public class ServerException : Exception
    {
        public ServerException(string message) : base(message)
        {
        }
    }
}
