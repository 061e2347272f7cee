/*
 * Exports the plugin to MEF under the contract name IPlugin. On Started it builds the shared
 * DataRequest from the application's stored account, password and server URL, then builds a
 * top-level menu. The comma-separated Permission property decides the children: W_Organization
 * adds the organization list page, and W_User or R_User adds the user management page. The parent
 * menu is added to Environment.Menus only when at least one child was added.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using PluginAPI;
using System.Windows;
using Common;
using User.Data;
using User.Views;

namespace User
{
    [Export("IPlugin", typeof(IPlugin))]
    public class PluginImpl : IPlugin
    {
        /// <summary>
        /// 插件名称
        /// </summary>
        public string Name => "组织用户管理";

        /// <summary>
        /// 初始化索引
        /// </summary>
        public int InitIndex => 18;

        /// <summary>
        /// 初始化方法将在插件启动前一次执行
        /// </summary>
        public void Init()
        {

        }

        /// <summary>
        /// 启动方法将有插件管理器执行
        /// </summary>
        public void Started()
        {
            // This must happen before any page opens, because DataProvider and the view models all
            // read DataAccess.DataRequest. A missing Account or Password property makes ToString
            // throw here.
            DataAccess.DataRequest = new DataRequest
            {
                Key = Application.Current.Properties["Account"].ToString(),
                Secret = Application.Current.Properties["Password"].ToString(),
                URL = Application.Current.FindResource("server.url") as string
            };

            IList<Menu> menus = PluginAPI.Environment.Menus;
            Menu organizationUserMenu = new Menu
            {
                Name = Language.Get("Lang.Menu.OrganizationUser")
            };

            Menu userManagementMenu = new Menu
            {
                Name = Language.Get("Lang.Menu.UserManagement"),
                Runner = new Runner()
                {
                    Link = "pack://application:,,,/User;component/Views/UserManagementListPage.xaml"
                }
            };

            Menu organizationMenu = new Menu()
            {
                Name = Language.Get("Lang.Permission.W_Organization"),
                Runner = new Runner()
                {
                    Link = "pack://application:,,,/User;component/Views/OrganizationListPage.xaml"
                }
            };

            string[] permissions = Application.Current.Properties["Permission"].ToString().Split(',');
            int count = 0;
            foreach (string s in permissions)
            {
                if (s == "W_Organization")
                {
                    organizationUserMenu.Items.Add(organizationMenu);
                    count++;
                }

                // The Contains check keeps the user page from being added twice. For example,
                // "W_User,R_User" yields one entry and leaves count at 1.
                if ((s == "W_User" || s == "R_User") && !organizationUserMenu.Items.Contains(userManagementMenu))
                {
                    organizationUserMenu.Items.Add(userManagementMenu);
                    count++;
                }
            }

            // With no matching permission, count stays 0 and the empty parent menu is left out.
            if (count > 0)
            {
                menus.Add(organizationUserMenu);
            }
        }
    }
}
