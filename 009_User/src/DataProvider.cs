/*
 * Runs fixed Oracle SQL for roles, organizations and users through the shared
 * DataAccess.DataRequest and returns each result as a DataTable. Each query sorts by name using
 * Oracle's nlssort pinyin collation. Each passes DataColumnUtils.IsSelectedDefaultFalse to Query;
 * SelectRoleViewModel later parses an IsSelected column from the role table.
 */
using System.Data;
using Common.Utils;

namespace User
{
    public class DataProvider
    {
        /// <summary>
        /// Returns only roles whose status is 1. DataAccess.DataRequest must already be set by
        /// Started, or this line cannot run.
        /// </summary>
        public static DataTable LoadRole()
        {
            string sql = @"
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

            return DataAccess.DataRequest.Query(sql, DataColumnUtils.IsSelectedDefaultFalse);
        }

        /// <summary>
        /// Uses the same status = 1 filter and name ordering as LoadRole, over t_organization.
        /// </summary>
        public static DataTable LoadOrganization()
        {
            string sql = @"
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

            return DataAccess.DataRequest.Query(sql, DataColumnUtils.IsSelectedDefaultFalse);
        }

        /// <summary>
        /// Unlike the other two loaders, this has no status filter and returns every row of t_user,
        /// limited to four columns.
        /// </summary>
        public static DataTable LoadUser()
        {
            string sql = @"select
                            u.id,
                            u.account,
                            u.name,
                            u.create_date
                            from t_user u
                            order by nlssort(u.name,'NLS_SORT=SCHINESE_PINYIN_M')";

            return DataAccess.DataRequest.Query(sql, DataColumnUtils.IsSelectedDefaultFalse);
        }
    }
}
