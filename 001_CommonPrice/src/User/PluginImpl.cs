/*
 * Exported through MEF as an IPlugin. On Started it fills the shared DataAccess.DataRequest with
 * the account, password and server URL from application state. It then adds a menu entry linking
 * to the price-list page, but only when the Permission list holds W_Price or R_Price.
 */
using PluginAPI;
using System.ComponentModel.Composition;
using System.Windows;

namespace User
{
    [Export("IPlugin", typeof(IPlugin))]
    public class PluginImpl : IPlugin
    {
        public string Name { get { return "价格表管理"; } }
        public int InitIndex { get; } = 10;

        public void Init()
        {
        }

        public void Started()
        {
            // Started must run before any DataProvider call, because those calls read this static
            // instance.
            Common.Price.DataAccess.DataRequest = new Common.DataRequest();
            Common.Price.DataAccess.DataRequest.Key = Application.Current.Properties["Account"].ToString();
            Common.Price.DataAccess.DataRequest.Secret = Application.Current.Properties["Password"].ToString();
            Common.Price.DataAccess.DataRequest.URL = Application.Current.FindResource("server.url") as string;

            var menus = Environment.Menus;
            Menu menu = new Menu();
            menu.Name = "价格表管理";
            menu.Runner = new Runner();
            menu.Runner.Link = "pack://application:,,,/Common.Price;component/Views/PriceListManagementPage.xaml";

            // Permission is a comma-separated string and tokens are compared exactly, so "A,
            // R_Price", with its space, does not match.
            string[] permission = Application.Current.Properties["Permission"].ToString().Split(',');
            int count = 0;
            for (int i = 0; i < permission.Length; i++)
            {
                if (permission[i] == "W_Price" || permission[i] == "R_Price")
                {
                    count++;
                }
            }
            // Either right is enough: "R_Price,W_Price" gives count 2, and the menu is still added
            // only once.
            if (count > 0)
            {
                menus.Add(menu);
            }
        }
    }
}
