using Common;

namespace Client
{
    /// <summary>
    /// 数据访问：PluginImpl.Started 设置
    /// </summary>
    public class DataAccess
    {
        public static DataRequest DataRequest { get; set; }
    }
}
