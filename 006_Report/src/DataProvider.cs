/*
 * Runs three fixed SQL queries, for active roles, active organizations and all users, and returns
 * each result as a DataTable sorted by name in pinyin order. Every query goes through the static
 * DataAccess.DataRequest, so PluginImpl.Started must have assigned it first, or the call throws a
 * NullReferenceException.
 */
using Common;
using Common.Utils;
using System.Data;
using System.Linq;

namespace Report
{
    public class DataProvider
    {
        public static DataTable LoadRole()
        {
            // Only rows with status 1 are returned, and NLSSORT with SCHINESE_PINYIN_M orders the
            // Chinese names by their pinyin spelling rather than by code point.
            string queryExpress = @"
            select t.id,
                    t.name,
                    t.description,
                    t.permission,
                    t.create_user,
                    t.create_date,
                    t.modify_user,
                    t.modify_date,
                    t.status
                from t_role t where status = 1 order by nlssort(t.name,'NLS_SORT=SCHINESE_PINYIN_M')";

            return DataAccess.DataRequest.Query(queryExpress, DataColumnUtils.IsSelectedDefaultFalse);
        }
        public static DataTable LoadOrganization()
        {
            string queryExpress = @"
                select t.id,
                        t.name,
                        t.alias,
                        t.type,
                        t.address,
                        t.contact,
                        t.phone,
                        t.create_user,
                        t.create_date,
                        t.modify_user,
                        t.modify_date,
                        t.status,
                        t.memo
                    from t_organization t
                    where t.status = 1 order by nlssort(t.name,'NLS_SORT=SCHINESE_PINYIN_M')";

            return DataAccess.DataRequest.Query(queryExpress, DataColumnUtils.IsSelectedDefaultFalse);
        }
        public static DataTable LoadUser()
        {
            // Unlike the role and organization queries, this one has no status filter, so every
            // user row is returned.
            string queryExpress = @"select
                            u.id,
                            u.account,
                            u.name,
                            u.create_date
                            from t_user u
                            order by nlssort(u.name,'NLS_SORT=SCHINESE_PINYIN_M')";

            return DataAccess.DataRequest.Query(queryExpress, DataColumnUtils.IsSelectedDefaultFalse);
        }
    }
}
