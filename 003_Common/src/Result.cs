/*
 * Server reply envelope: Status, compared with SUCCESS or ERROR, plus a payload and a message,
 * mapped to lowercase JSON keys. JSONTable is the payload for SQL queries, holding column metadata
 * plus row arrays.
 */
using Newtonsoft.Json;

namespace Common {
    /// <summary>
    /// 请求服务器的结果。
    /// </summary>
    public class Result<T> {
        public const string SUCCESS = "success";
        public const string ERROR = "error";
        /// <summary>
        /// 返回结果。注解映射返回内容的"status"属性。
        /// </summary>
        [JsonProperty("status")]
        public string Status { get; set; }
        /// <summary>
        /// 返回结果附带的数据。注解映射返回内容的"data"属性。
        /// </summary>
        [JsonProperty("data")]
        public T Data { get; set; }
        /// <summary>
        /// 返回内容的提示信息。注解映射返回内容的"message"属性
        /// </summary>
        [JsonProperty("message")]
        public string Message { get; set; }
    }

    public class JSONTable {
        public int ColumnCount { get; set; }
        public string[] ColumnNames { get; set; }
        public ColumnMeta[] ColumnMeta { get; set; }
        /// <summary>
        /// Each inner array is one row, with values in the same order as ColumnMeta.
        /// </summary>
        public object[][] Data { get; set; }
    }
}
