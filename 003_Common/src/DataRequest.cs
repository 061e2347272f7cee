/*
 * Sends SQL queries and JSON or form posts over HTTP to the server at URL, and turns the replies
 * into DataTables, dictionaries, single values, entities or Result objects. The four-argument
 * Query posts the sql and args as JSON to URL + "/data", reads a Result<JSONTable> and builds a
 * DataTable from it. Every other Query overload, every QueryDictionary overload and QueryOne
 * funnel into it. QueryList sends the same request but maps rows straight from the JSON table.
 * Post sends raw JSON to URL plus a relative path and returns the body text, which Post<T> parses
 * into Result<T>; the dictionary overload of Post<T> sends a form-encoded body instead. Most
 * failures are logged, shown in a MessageBox and turned into null, but QueryList lets exceptions
 * reach the caller.
 */
using Common.Utils;
using NLog;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Text;
using System.Web;
using System.Windows;

namespace Common {
    /// <summary>
    /// 适用于所有客户端的API
    /// </summary>
    public class DataRequest {

        private Logger _logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Base address that paths are appended to as plain strings, so URL + "/data" is the query
        /// endpoint; a trailing slash here would produce a double slash.
        /// </summary>
        public String URL { get; set; }
        /// <summary>
        /// Key and Secret go into the "key" and "secret" headers of every JSON request, URL-encoded
        /// as UTF-8; the form-post overload of Post&lt;T&gt; sends neither.
        /// </summary>
        public String Key { get; set; }
        public String Secret { get; set; }

        /// <summary>
        /// 向服务器请求数据，获得DataTable结构数据，这套API都是用POST方式请求
        /// </summary>
        /// <param name="sql">查询语句</param>
        /// <param name="args">查询参数</param>
        /// <param name="columns">要改变DataTable的哪几列数据类型，args为一个DataColumn数组</param>
        /// <param name="strict">为true时，DataTable的列数据类型更加精准，strict为false时，
        /// DataTable的列数据类型都是String类型，并且当sql语句中存在two_chart类型字段与time类型字段时，
        /// sys_user可以显示two_chart类型字段的值与time类型字段的值等</param>
        /// <returns>DataTable</returns>
        public DataTable Query(string sql, object[] args, DataColumn[] columns, bool strict) {
            // With no base address, no request is attempted and the caller gets null, the same
            // result as any failure.
            if (string.IsNullOrWhiteSpace(URL)) {
                return null;
            }
            // The start time in ticks is used to log the elapsed time on both the success path and
            // the failure path.
            TimeSpan sTime = new TimeSpan(DateTime.Now.Ticks);
            try {

                string url = URL + "/data";
                var request = (HttpWebRequest)WebRequest.Create(url);
                request.Accept = "application/json";
                request.ContentType = "application/json";
                request.Method = "POST";
                // URL-encoding keeps non-ASCII characters in Key and Secret out of the raw header
                // values.
                request.Headers.Add("key", HttpUtility.UrlEncode(Key, Encoding.GetEncoding("UTF-8")));
                request.Headers.Add("secret", HttpUtility.UrlEncode(Secret, Encoding.GetEncoding("UTF-8")));
                request.KeepAlive = true;//使用Keep-Alive
                // 300000 ms is five minutes, applied to both GetRequestStream and GetResponse.
                request.Timeout = 300000;

                // The body is {"sql":...,"args":[...]} with the key names taken as written in
                // SQLQueryObject; null args are serialized as null.
                SQLQueryObject sqlQuery = new SQLQueryObject() { sql = sql, args = args };
                string postData = JsonConvert.SerializeObject(sqlQuery);
                _logger.Debug("查询:\n" + postData);
                byte[] byteArray = Encoding.GetEncoding("utf-8").GetBytes(postData);
                // Write JSON to request
                using (Stream rs = request.GetRequestStream()) {
                    rs.Write(byteArray, 0, byteArray.Length);
                    rs.Close();
                }

                //发送请求并获取相应回应数据
                Result<JSONTable> result;
                using (var response = request.GetResponse()) {
                    Stream stream = response.GetResponseStream();

                    //直接通过UTF8加载
                    StreamReader streamReader = new StreamReader(stream);
                    string s = streamReader.ReadToEnd();
                    //记录结束时间
                    TimeSpan eTime = new TimeSpan(DateTime.Now.Ticks);

                    //计算时差：
                    TimeSpan diff = eTime.Subtract(sTime).Duration();

                    // The elapsed span is formatted as, for example, "0 h 0 min 2 s 350 ms"; the
                    // days component is not printed.
                    string useTime = diff.Hours.ToString() + " h " + diff.Minutes.ToString() + " min " + diff.Seconds.ToString() + " s " + diff.Milliseconds.ToString() + " ms ";
                    _logger.Debug("页面执行所用时间:" + useTime);
                    result = JsonConvert.DeserializeObject<Result<Common.JSONTable>>(s);
                    streamReader.Close();
                }

                // Only a status exactly equal to "success" (ordinal, case-sensitive) builds a
                // table; any other status throws with the server message, which the catch below
                // shows to the user before returning null.
                if (Result<JSONTable>.SUCCESS.Equals(result.Status)) {
                    DataTable dataTable = new DataTable();
                    Common.JSONTable jsonTable = result.Data;
                    // Columns are created in ColumnMeta order, so the i-th value of each data row
                    // lands in the i-th column.
                    foreach (Common.ColumnMeta meta in jsonTable.ColumnMeta) {
                        if (!strict) {
                            // In non-strict mode the column gets DataTable's default type, string,
                            // so every value stored in it is held as text.
                            dataTable.Columns.Add(meta.Name);
                        } else {
                            // In strict mode the Java class name reported by the server picks the
                            // .NET type: for example "java.lang.Integer" gives int and
                            // "java.sql.Timestamp" gives DateTime. Any other name falls back to
                            // string.
                            System.Type dataType = null;
                            if (meta.JavaType.Equals("java.lang.Short")) {
                                dataType = typeof(short);
                            } else if (meta.JavaType.Equals("java.lang.Integer")) {
                                dataType = typeof(int);
                            } else if (meta.JavaType.Equals("java.lang.Long")) {
                                dataType = typeof(long);
                            } else if (meta.JavaType.Equals("java.math.BigDecimal")) {
                                dataType = typeof(decimal);
                            } else if (meta.JavaType.Equals("java.sql.Timestamp")) {
                                dataType = typeof(DateTime);
                            }
                            else {
                                dataType = typeof(string);
                            }
                            dataTable.Columns.Add(meta.Name, dataType);
                        }
                    }

                    // Caller-supplied columns are appended after the server's columns. Rows are
                    // filled by position only up to each row's length, so these columns get no
                    // server data unless a row carries extra values. A column that already belongs
                    // to another table, or that repeats a name, makes AddRange throw into the
                    // catch.
                    if (columns != null && columns.Length != 0) {
                        dataTable.Columns.AddRange(columns);
                    }
                    var data = jsonTable.Data;
                    foreach (object[] objs in data) {
                        DataRow row = dataTable.NewRow();
                        // A row with more values than the table has columns makes the indexer
                        // throw, which turns the whole query into null.
                        for (var i = 0; i < objs.Length; i++) {
                            if (!strict) {
                                row[i] = objs[i];
                            } else {
                                // In strict mode each value is passed through Converter to the
                                // DataType of the column at the same position.
                                row[i] = Common.Utils.Converter.Convert(objs[i], dataTable.Columns[i].DataType);
                            }
                        }
                        dataTable.Rows.Add(row);
                    }
                    _logger.Debug("返回的行数:" + dataTable?.Rows.Count);
                    return dataTable;
                } else {
                    throw new Exception(result.Message);
                }

            } catch (Exception error) {
                //记录结束时间
                TimeSpan eTime = new TimeSpan(DateTime.Now.Ticks);

                //计算时差：
                TimeSpan diff = eTime.Subtract(sTime).Duration();

                string useTime = diff.Hours.ToString() + " h " + diff.Minutes.ToString() + " min " + diff.Seconds.ToString() + " s " + diff.Milliseconds.ToString() + " ms ";
                _logger.Debug("页面执行所用时间:" + useTime);
                // Every failure ends here: a transport error, an HTTP error status (GetResponse
                // throws WebException), a parse error or a non-success status. Each one is shown
                // in a MessageBox, and the caller only sees null.
                MessageBox.Show(error.Message);
                return null;
            }

        }
        /// <summary>
        /// The overloads below only fill in defaults (no args, no extra columns, strict false
        /// unless given) and all land in the four-argument Query.
        /// </summary>
        public DataTable Query(String sql, object[] args, DataColumn[] columns) {

            return Query(sql, args, columns, false);
        }

        /// <summary>
        /// A single column is wrapped in a one-element array and then treated like the array form.
        /// </summary>
        public DataTable Query(String sql, object[] args, DataColumn column) {
            return Query(sql, args, new DataColumn[] { column });
        }

        public DataTable Query(String sql, object[] args, DataColumn column, bool strict) {
            return Query(sql, args, new DataColumn[] { column }, strict);
        }

        public DataTable Query(String sql, object[] args) {
            // The cast selects the array overload; a bare null would match both the DataColumn[]
            // overload and the DataColumn overload and would not compile.
            return Query(sql, args, (DataColumn[])null);
        }

        public DataTable Query(String sql, object[] args, bool strict) {

            return Query(sql, args, (DataColumn[])null, strict);
        }

        public DataTable Query(String sql, DataColumn[] columns) {
            return Query(sql, null, columns);
        }

        public DataTable Query(String sql, DataColumn[] columns, bool strict) {
            return Query(sql, null, columns, strict);
        }

        public DataTable Query(String sql, DataColumn column) {
            return Query(sql, null, new DataColumn[] { column });
        }

        public DataTable Query(String sql, DataColumn column, bool strict) {
            return Query(sql, null, new DataColumn[] { column }, strict);
        }

        public DataTable Query(String sql) {
            return Query(sql, null, (DataColumn[])null);
        }

        public DataTable Query(String sql, bool strict) {

            return Query(sql, null, (DataColumn[])null, strict);
        }
        /// <summary>
        /// 通过SQL查询，将SQL返回的第一行的列名与列值转化为字典类型，使用API POST形式请求
        /// </summary>
        /// <param name="sql">查询语句</param>
        /// <param name="args">查询参数</param>
        /// <param name="forceKey">为true时，sql查询的结果为空，会创建一个值为null，列名与sql语句中的列名相同的字典，
        ///为false时，sql查询的结果为空，返回值为null</param>
        /// <param name="strict">当strict为true时，字典的值的数据类型按查询出来的数据类型，当strict为false时值的类型都是string类型</param>
        public Dictionary<string, object> QueryDictionary(String sql, object[] args, bool forceKey, bool strict) {
            // This is the same early exit as Query: an unset address returns null without showing
            // a dialog.
            if (string.IsNullOrWhiteSpace(URL)) {
                return null;
            }
            try {
                // Query has already shown its own error dialog, so a null here just passes the
                // failure on as null.
                DataTable dataTable = Query(sql, args, strict);
                if (dataTable == null) {
                    return null;
                }
                // Only the first row is used. Values keep their DataTable form, so in non-strict
                // mode they are strings, and a null cell comes back as DBNull.Value rather than
                // null.
                if (dataTable.Rows.Count > 0) {
                    DataRow firstRow = dataTable.Rows[0];
                    Dictionary<string, object> dictionary = new Dictionary<string, object>();
                    foreach (DataColumn column in dataTable.Columns) {
                        dictionary.Add(column.ColumnName, firstRow[column]);
                    }
                    return dictionary;
                } else if (dataTable.Rows.Count == 0 && forceKey) {
                    Dictionary<string, object> defaultRow = new Dictionary<string, object>();
                    foreach (DataColumn column in dataTable.Columns) {
                        defaultRow.Add(column.ColumnName, null);
                    }
                    return defaultRow;
                }
            } catch (Exception error) {
                MessageBox.Show(error.Message);
            }
            return null;
        }

        /// <summary>
        /// 通过SQL查询，将SQL返回的第一行的列名与列值转化为字典类型，使用API POST形式请求,字典的值的数据类型全部为String类型
        /// </summary>
        /// <param name="sql">查询语句</param>
        /// <param name="args">查询参数</param>
        /// <param name="forceKey">为true时，sql查询的结果为空，会创建一个值为null，列名与sql语句中的列名相同的字典，
        ///为false时，sql查询的结果为空，返回值为null</param>
        public Dictionary<string, object> QueryDictionary(String sql, object[] args, bool forceKey) {
            return QueryDictionary(sql, args, forceKey, false);
        }

        /// <summary>
        /// 通过SQL查询，将SQL返回的第一行的列名与列值转化为字典类型，使用API POST形式请求
        /// </summary>
        /// <param name="sql">查询语句</param>
        /// <param name="args">查询参数</param>
        /// <returns></returns>
        public Dictionary<string, object> QueryDictionary(String sql, object[] args) {
            // forceKey defaults to false here, so an empty result gives null.
            return QueryDictionary(sql, args, false);
        }

        /// <summary>
        /// 通过SQL查询，将SQL返回的第一行的列名与列值转化为字典类型，使用API POST形式请求,
        /// 查询时的参数为null，并且返回的字典的值的数据类型全部为String类型
        /// </summary>
        /// <param name="sql">查询语句</param>
        public Dictionary<string, object> QueryDictionary(String sql, bool forceKey) {
            return QueryDictionary(sql, null, forceKey);
        }

        /// <summary>
        /// 通过SQL查询，将SQL返回的第一行的列名与列值转化为字典类型，使用API POST形式请求,
        /// 查询时的参数为null
        /// </summary>
        /// <param name="sql">查询语句</param>
        /// <param name="strict">当strict为true时，字典的值的数据类型按查询出来的数据类型，当strict为false时值的类型都是string类型</param>
        public Dictionary<string, object> QueryDictionary(String sql, bool forceKey, bool strict) {
            return QueryDictionary(sql, null, forceKey, strict);
        }

        /// <summary>
        /// 通过SQL查询，将SQL返回的第一行的列名与列值转化为字典类型，使用API POST形式请求,
        /// 查询时的参数为null，并且返回的字典的值的数据类型全部为String类型
        /// </summary>
        /// <param name="sql">查询语句</param>
        public Dictionary<string, object> QueryDictionary(String sql) {
            return QueryDictionary(sql, null, false);
        }

        /// <summary>
        /// 返回首行首列的数据，数据类型为string、int、number、decimal、bool
        /// </summary>
        /// <typeparam name="T">数据类型为string、int、number、decimal、bool</typeparam>
        /// <param name="sql">查询语句</param>
        /// <param name="args">查询参数</param>
        public T QueryOne<T>(string sql, object[] args = null) {
            // QueryOne goes through non-strict Query, so every cell arrives as a string or DBNull,
            // and Converter must turn it into T.
            var rows = Query(sql, args);
            if (rows != null && rows.Rows.Count > 0) {
                var row = rows.Rows[0];
                var columns = rows.Columns;
                var type = typeof(T);
                // Listed simple types and their nullable forms take the first column of the first
                // row; any other T is treated as an entity whose properties are filled by column
                // name.
                if (type.Equals(typeof(string)) || type.Equals(typeof(int)) || type.Equals(typeof(int?)) || type.Equals(typeof(short)) || type.Equals(typeof(short?)) || type.Equals(typeof(long)) || type.Equals(typeof(long?)) ||
                    type.Equals(typeof(decimal)) || type.Equals(typeof(decimal?)) || type.Equals(typeof(bool)) || type.Equals(typeof(bool?))) {
                    return Converter.Convert<T>(row[0]);
                } else {
                    // T needs a parameterless constructor; without one, CreateInstance throws out
                    // of this method, because the try below covers only property setting.
                    T entity = Activator.CreateInstance<T>();
                    foreach (DataColumn column in columns) {
                        string col = column.ColumnName;
                        // Column names map to property names through ToCamelCase, so "user_name"
                        // becomes "UserName"; GetProperty matches case-sensitively, and columns
                        // with no matching property are skipped.
                        string prop = PropertyUtils.ToCamelCase(column.ColumnName);
                        try {
                            var setProperty = type.GetProperty(prop);
                            if (setProperty != null) {
                                // A failed conversion or SetValue is swallowed by the empty catch,
                                // which leaves that property at its default.
                                var val = Converter.Convert(row[col], setProperty.PropertyType);
                                setProperty.SetValue(entity, val);
                            }
                        } catch (Exception) {
                        }
                    }
                    return entity;
                }
            } else {
                // No rows or a failed query both give default(T), which is null for reference
                // types and 0 for int.
                return default(T);
            }
        }

        /// <summary>
        /// 返回每一行的数据，数据类型为string、int、number、decimal、bool或实体类
        /// </summary>
        /// <typeparam name="T">数据类型为string、int、number、decimal、bool或实体类</typeparam>
        /// <param name="sql">查询语句</param>
        /// <param name="args">查询参数</param>
        public List<T> QueryList<T>(string sql, object[] args = null) {
            // Unlike Query, this method has no catch. Transport errors, parse errors and a
            // non-success status all throw to the caller, and no elapsed time is logged.
            if (string.IsNullOrWhiteSpace(URL)) {
                return null;
            }

            string url = URL + "/data";
            var request = (HttpWebRequest)WebRequest.Create(url);
            request.Accept = "application/json";
            request.ContentType = "application/json";
            request.Method = "POST";
            request.Headers.Add("key", HttpUtility.UrlEncode(Key, Encoding.GetEncoding("UTF-8")));
            request.Headers.Add("secret", HttpUtility.UrlEncode(Secret, Encoding.GetEncoding("UTF-8")));
            request.KeepAlive = true;//使用Keep-Alive
            request.Timeout = 300000;
            SQLQueryObject sqlQuery = new SQLQueryObject() { sql = sql, args = args };
            string postData = JsonConvert.SerializeObject(sqlQuery);
            _logger.Debug("查询:\n" + postData);
            byte[] byteArray = Encoding.GetEncoding("utf-8").GetBytes(postData);
            // Write JSON to request
            using (Stream rs = request.GetRequestStream()) {
                rs.Write(byteArray, 0, byteArray.Length);
                rs.Close();
            }

            //发送请求并获取相应回应数据
            Result<Common.JSONTable> result;
            using (var response = request.GetResponse()) {
                Stream stream = response.GetResponseStream();

                //直接通过UTF8加载
                StreamReader streamReader = new StreamReader(stream);
                string s = streamReader.ReadToEnd();
                result = JsonConvert.DeserializeObject<Result<Common.JSONTable>>(s);
                streamReader.Close();
            }
            if (Result<JSONTable>.SUCCESS.Equals(result.Status)) {
                var listT = new List<T>();
                Common.JSONTable jsonTable = result.Data;
                var data = jsonTable.Data;
                // Each JSON row becomes one list item. Values come straight from the deserialized
                // arrays rather than through a DataTable, so Converter sees their JSON types
                // instead of strings.
                foreach (object[] objs in data) {
                    var type = typeof(T);
                    if (type.Equals(typeof(string)) || type.Equals(typeof(int)) || type.Equals(typeof(int?)) || type.Equals(typeof(short)) || type.Equals(typeof(short?)) || type.Equals(typeof(long)) || type.Equals(typeof(long?)) ||
                        type.Equals(typeof(decimal)) || type.Equals(typeof(decimal?)) || type.Equals(typeof(bool)) || type.Equals(typeof(bool?))) {
                        // Simple types take the first value of each row.
                        listT.Add(Converter.Convert<T>(objs[0]));
                    } else {
                        T entity = Activator.CreateInstance<T>();
                        foreach (ColumnMeta column in jsonTable.ColumnMeta) {
                            string col = column.Name;
                            string prop = PropertyUtils.ToCamelCase(col);
                            try {
                                var setProperty = type.GetProperty(prop);
                                if (setProperty != null) {
                                    // Idx is treated as 1-based, so Idx 1 reads objs[0]. An Idx
                                    // outside the row throws inside the try and is swallowed,
                                    // leaving that property unset.
                                    var val = Converter.Convert(objs[column.Idx - 1], setProperty.PropertyType);
                                    setProperty.SetValue(entity, val);
                                }
                            } catch (Exception) {
                            }
                        }
                        listT.Add(entity);
                    }
                }
                _logger.Debug("返回的数据行数:\n" + listT.Count);
                return listT;
            } else {
                throw new Exception(result.Message);
            }
        }

        /// <summary>
        /// 把JSON的内容post到服务器
        /// </summary>
        /// <param name="url">请求数据的池子,例如:"/person/add"</param>
        /// <param name="json">JSON串</param>
        /// <param name="timeout">超时时间(毫秒)</param>
        /// <param name="alert">是否弹出对话框提示错误信息</param>
        /// <returns>服务器返回的内容</returns>
        public string Post(string url, string json, int timeout = 300000, bool alert = true) {
            //记录启始时间 
            TimeSpan sTime = new TimeSpan(DateTime.Now.Ticks);
            // The request address is URL joined with the relative path as plain strings, so url
            // must start with its own slash.
            _logger.Debug("提交数据到：" + URL + url + "超时设置" + timeout + "毫秒");
            _logger.Debug("提交内容：" + json);
            string ret = string.Empty;
            var request = (HttpWebRequest)WebRequest.Create(URL + url);
            request.Accept = "application/json";
            request.ContentType = "application/json";
            request.Method = "POST";
            request.Headers.Add("key", HttpUtility.UrlEncode(Key, Encoding.GetEncoding("UTF-8")));
            request.Headers.Add("secret", HttpUtility.UrlEncode(Secret, Encoding.GetEncoding("UTF-8")));
            request.KeepAlive = true;//使用Keep-Alive
            request.Timeout = timeout;

            try {
                // A null or empty json sends a POST with no body; GetRequestStream is skipped and
                // ContentLength is left unset.
                if (!string.IsNullOrEmpty(json)) {
                    //向服务器请求数据
                    byte[] bs = Encoding.UTF8.GetBytes(json);
                    //发送数据的长度
                    request.ContentLength = bs.Length;
                    using (Stream reqStream = request.GetRequestStream()) {
                        ///发送请求
                        reqStream.Write(bs, 0, bs.Length);
                        reqStream.Close();
                    }
                }
                // An HTTP error status makes GetResponse throw a WebException, which is handled
                // below like a network failure.
                var response = (HttpWebResponse)request.GetResponse();
                Stream stream = response.GetResponseStream();

                //直接通过UTF8加载
                using (StreamReader streamReader = new StreamReader(stream, Encoding.UTF8)) {
                    ret = streamReader.ReadToEnd();
                    //记录结束时间
                    TimeSpan eTime = new TimeSpan(DateTime.Now.Ticks);

                    //计算时差：
                    TimeSpan diff = eTime.Subtract(sTime).Duration();

                    string useTime = diff.Hours.ToString() + " h " + diff.Minutes.ToString() + " min " + diff.Seconds.ToString() + " s " + diff.Milliseconds.ToString() + " ms ";
                    _logger.Debug("页面执行所用时间:" + useTime);
                }
                _logger.Debug("服务器返回：" + ret);
                return ret;
            } catch (Exception ex) {
                _logger.Debug("请求服务器失败:" + ex.Message);
                //记录结束时间
                TimeSpan eTime = new TimeSpan(DateTime.Now.Ticks);

                //计算时差：
                TimeSpan diff = eTime.Subtract(sTime).Duration();
                string useTime = diff.Hours.ToString() + " h " + diff.Minutes.ToString() + " min " + diff.Seconds.ToString() + " s " + diff.Milliseconds.ToString() + " ms ";
                _logger.Debug("页面执行所用时间:" + useTime);

                // alert only controls the dialog; in both cases the caller gets null, which
                // Post<T> turns into an error Result.
                if (alert) {
                    MessageBox.Show(ex.Message);
                }
                return null;
            }

        }

        /// <summary>
        /// 把JSON的内容post到服务器
        /// </summary>
        /// <param name="url">请求数据的池子,例如:"/person/add"</param>
        /// <param name="json">JSON串</param>
        /// <param name="timeout">超时时间(毫秒)</param>
        /// <param name="alert">是否弹出对话框提示错误信息</param>
        /// <returns>服务器返回的内容</returns>
        public Result<T> Post<T>(string url, string json, int timeout = 300000, bool alert = true) {
            // A null from Post (any failure) becomes a Result whose Status is "error" and whose
            // Data and Message are empty, so callers can test Status instead of checking for null.
            string s = Post(url, json, timeout, alert);
            if (s == null) {
                return new Result<T> { Status = Result<T>.ERROR };
            }
            // A body that is not valid JSON makes DeserializeObject throw to the caller, because
            // only the inner Post catches exceptions.
            var result = JsonConvert.DeserializeObject<Result<T>>(s);
            return result;
        }

        /// <summary>
        /// 对URL的Query string进行POST提交
        /// </summary>
        /// <param name="dic"></param>
        /// <returns></returns>
        public Result<T> Post<T>(string uri, Dictionary<string, string> dic, int timeout = 300000, bool alert = true) {

            // Builds a form body such as a=1&b=x%26y: each key and value is URL-encoded, and i
            // only tracks whether a "&" separator is needed. A null dic throws inside the try and
            // ends as null.
            try {
                StringBuilder builder = new StringBuilder();
                int i = 0;
                foreach (var item in dic) {
                    if (i > 0) {
                        builder.Append("&");
                    }
                    builder.AppendFormat("{0}={1}", HttpUtility.UrlEncode(item.Key), HttpUtility.UrlEncode(item.Value));
                    i++;
                }
                _logger.Debug("提交数据到：" + URL + uri + "超时设置" + timeout + "毫秒");
                _logger.Debug("提交内容：" + builder);
                string retString = string.Empty;
                // This request carries a fixed user agent, an XMLHttpRequest marker and a zh_CN
                // language header instead of the key and secret headers.
                var request = (HttpWebRequest)WebRequest.Create(URL + uri);
                request.Method = "POST";
                request.UserAgent = "GR/1.0";
                request.ContentType = "application/x-www-form-urlencoded";
                request.Headers.Add("x-requested-with", "XMLHttpRequest");
                request.Headers.Add("language", "zh_CN");
                request.Timeout = timeout;
                request.ProtocolVersion = HttpVersion.Version11;

                //如果需要POST数据
                byte[] data = Encoding.UTF8.GetBytes(builder.ToString());
                //发送数据的长度
                request.ContentLength = data.Length;

                using (Stream reqStream = request.GetRequestStream()) {
                    ///发送请求
                    reqStream.Write(data, 0, data.Length);
                    reqStream.Close();
                }
                var response = (HttpWebResponse)request.GetResponse();
                Stream stream = response.GetResponseStream();

                //直接通过UTF8加载
                using (StreamReader streamReader = new StreamReader(stream, Encoding.UTF8)) {
                    retString = streamReader.ReadToEnd();
                }
                _logger.Debug("服务器返回：" + retString);
                if (response != null)
                    response.Close();
                // The response is closed and the request aborted once the body is in memory;
                // parsing happens afterwards.
                if (request != null)
                    request.Abort();
                // Any exception here, including a JSON parse error, returns null rather than an
                // error Result, unlike the JSON Post<T>.
                Result<T> result = JsonConvert.DeserializeObject<Result<T>>(retString);
                return result;
            } catch (Exception ex) {
                _logger.Debug("请求服务器失败");
                if (alert) {
                    MessageBox.Show(ex.Message);
                }
                return null;
            }
        }


    }

    /// <summary>
    /// Request body for the /data endpoint; the lowercase property names become the JSON keys "sql"
    /// and "args".
    /// </summary>
    internal class SQLQueryObject {
        public string sql { get; set; }
        public object[] args { get; set; }
    }
}
