/*
 * Reuses the add dialog's flow for an existing user. Load fills account, name, organization and
 * roles for Id. The overridden Data and SaveUrl make Save post only id, name, organization and
 * roles to the update endpoint.
 */
using Common.Utils;

namespace User.ViewModels
{
    /// <summary>
    /// 修改用户：姓名、组织、角色；打开时加载该用户
    /// </summary>
    public class UserManagementEditViewModel : UserManagementAddViewModel
    {
        public int? Id { get; set; }

        public void Load()
        {
            string sql = "select u.account,u.name,u.organization_id,u.role_id from t_user u where u.id = ?";
            var row = DataAccess.DataRequest.QueryDictionary(sql, new object[] { Id });
            if (row == null)
            {
                return;
            }
            Account = Converter.Convert<string>(row["ACCOUNT"]);
            Name = Converter.Convert<string>(row["NAME"]);
            OrganizationId = Converter.Convert<string>(row["ORGANIZATION_ID"]);
            RoleId = Converter.Convert<string>(row["ROLE_ID"]);
            // Role names are rebuilt from the current role table, because the user row holds only
            // the comma-separated IDs.
            RoleName = UserManagementListViewModel.RoleNames(DataProvider.LoadRole(), RoleId);
        }

        protected override object Data()
        {
            // No account or password check happens here, so Save always posts. Passwords are
            // changed through their own dialog from the list.
            return new { id = Id, name = Name, organizationId = Converter.Convert<int?>(OrganizationId), roleId = RoleId };
        }

        protected override string SaveUrl
        {
            get { return "/user/update"; }
        }
    }
}
