/*
 * Registers the report plug-in through MEF. When the host calls Started, it sets up the shared
 * DataRequest from the logged-in account and the server URL, then builds a report menu. Each of
 * the three child pages is added only when its permission code appears in the comma-separated
 * Permission property. The parent menu reaches the host's menu list only if at least one child was
 * added.
 */
using Common;
using PluginAPI;
using Report.Views;
using System;
using System.ComponentModel.Composition;
using System.Windows;

namespace Report
{
    /// <summary>
    /// 报表管理
    /// </summary>
    [Export("IPlugin", typeof(IPlugin))]
    public class PluginImpl : IPlugin
    {
        /// <summary>
        /// 插件名称
        /// -->自动注入-->菜单显示
        /// </summary>
        public string Name
        {
            get { return "报表管理"; }
        }

        public int InitIndex => 60;

        public void Init()
        {
        }

        public void Started()
        {
            // Account, Password and Permission must already be in Application.Current.Properties;
            // a missing key makes ToString throw a NullReferenceException.
            DataAccess.DataRequest = new DataRequest();
            DataAccess.DataRequest.Key = Application.Current.Properties["Account"].ToString();
            DataAccess.DataRequest.Secret = Application.Current.Properties["Password"].ToString();

            // FindResource throws if server.url is not found, and the as cast leaves URL null if
            // the resource is not a string.
            DataAccess.DataRequest.URL = Application.Current.FindResource("server.url") as string;

            var menus = PluginAPI.Environment.Menus;

            Menu reportManager = new Menu
            {
                Name = Data.Language.Get("Lang.Permission.ReportManager")
            };

            Menu reportContent = new Menu
            {
                Name = Data.Language.Get("Lang.Menu.ReportContent"),
                Runner = new Runner()
                {
                    Link = "pack://application:,,,/Report;component/Views/ReportRunPage.xaml"
                }
            };
            Menu reportSettings = new Menu
            {
                Name = Data.Language.Get("Lang.Menu.ReportSettings"),
                Runner = new Runner()
                {
                    Link = "pack://application:,,,/Report;component/Views/ReportManagementPage.xaml"
                }
            };
            Menu reportDicSettings = new Menu
            {
                Name = Data.Language.Get("Lang.Menu.DictionarySettings"),
                Runner = new Runner()
                {
                    Link = "pack://application:,,,/Report;component/Views/ReportDictionaryPage.xaml"
                }
            };


            // Codes are compared exactly after the split, with no trimming, so "W_ReportContent,
            // W_ReportSettings" matches only the first code. A repeated code adds the same Menu
            // twice.
            string[] permission = Application.Current.Properties["Permission"].ToString().Split(',');
            int add = 0;
            foreach (var item in permission)
            {
                if (item == "W_ReportContent")
                {
                    reportManager.Items.Add(reportContent);
                    add++;
                }
                if (item == "W_ReportSettings")
                {
                    reportManager.Items.Add(reportSettings);
                    add++;
                }
                if (item == "W_ReportDictionarySetting")
                {
                    reportManager.Items.Add(reportDicSettings);
                    add++;
                }
            }
            // For example, a Permission of "W_ReportSettings" gives add = 1 and a menu with one
            // child, while no matching code leaves the menu out.
            if (add > 0)
            {
                menus.Add(reportManager);
            }
        }
    }
}
