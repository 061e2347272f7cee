/*
 * Plain data holder for one result column described by the server, with no behavior of its own.
 */
namespace Common {
    /// <summary>
    /// 服务器返回的列信息：列名、Java类型、序号（从1开始）
    /// </summary>
    public class ColumnMeta {
        public string Name { get; set; }
        public string JavaType { get; set; }
        public int Idx { get; set; }
    }
}
