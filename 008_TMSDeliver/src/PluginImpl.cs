/*
 * Exported through MEF under the contract name IPlugin so the host can discover it. When started,
 * it configures the shared DataRequest from application properties and resources. It then
 * registers a parcel-pickup menu only if the user's comma-separated permission list contains
 * W_Role.
 */
using Common;
using PluginAPI;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Windows;

namespace TMS.Deliver
{
    [Export("IPlugin", typeof(IPlugin))]
    public class PluginImpl : IPlugin
    {
        public string Name
        {
            get { return ""; }
        }

        public int InitIndex
        { get { return 0; } }

        public void Init()
        {
        }

        public void Started()
        {
            // This must run before the pickup view model queries or posts, since both read
            // DataAccess.DataRequest.
            Include.DataAccess.DataRequest = new DataRequest();
            Include.DataAccess.DataRequest.Key = Application.Current.Properties["Account"].ToString();
            Include.DataAccess.DataRequest.Secret = Application.Current.Properties["Password"].ToString();
            Include.DataAccess.DataRequest.URL = Application.Current.FindResource("server.url") as string;

            IList<Menu> menus = PluginAPI.Environment.Menus;

            string[] permissions = Application.Current.Properties["Permission"].ToString().Split(',');

            Menu menu = new Menu();
            menu.Name = "自提管理";
            Menu subMenu = new Menu();
            int count = 0;
            // The same subMenu object is added once for each W_Role entry, so a permission listed
            // twice adds it twice.
            foreach (var item in permissions)
            {
                if (item == "W_Role")
                {
                    subMenu.Name = "取件";
                    subMenu.Runner = new Runner() { Link = @"pack://application:,,,/TMS.Deliver;component/Views/PickUpTheParcelPage.xaml" };
                    menu.Items.Add(subMenu);
                    count++;
                }
            }
            // Without a matching permission, the top-level menu is never added to the host's
            // menus.
            if (count > 0)
            {
                menus.Add(menu);
            }
        }
    }
}
