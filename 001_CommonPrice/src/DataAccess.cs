/*
 * Holds the static DataRequest that PluginImpl.Started sets, and DataProvider runs its queries
 * through it.
 */
using Common.Utils;
using System.Data;

namespace Common.Price
{
    public class DataAccess
    {
        public static DataRequest DataRequest { get; set; }
    }

    public class DataProvider
    {
        public static DataTable LoadDestination()
        {
            string sql = "select t.id,t.name,t.postcode_expression,t.phone_expression,t.code,t.alias from t_des t where t.status = 1 order by nlssort(t.name,'NLS_SORT=SCHINESE_PINYIN_M')";
            // Reads the static DataRequest, so calling this before Started assigns it throws a
            // NullReferenceException.
            return DataAccess.DataRequest.Query(sql, DataColumnUtils.IsSelectedDefaultFalse);
        }
    }
}
