using Common;

namespace TMS.Deliver.Include
{
    /// <summary>
    /// 数据访问
    /// </summary>
    public class DataAccess
    {
        /// <summary>
        /// 访问数据句柄
        /// </summary>
        public static DataRequest DataRequest { get; set; }
    }
}
