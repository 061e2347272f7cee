/*
 * Exported to MEF as an IPlugin; when the host calls Started, it points the shared DataAccess
 * request at the configured server using the stored account credentials. It then takes any
 * existing localized customer-management menu out of the host's list, adds review or
 * data-management entries for matching permission codes, each once, and puts the menu back if it
 * holds an entry, its own or another plug-in's.
 */
using System;
using System.Collections.Generic;
using PluginAPI;
using Client;
using Common;
using System.Windows.Threading;
using System.Windows;
using System.ComponentModel.Composition;
using Client.Data;

namespace Client
{
    [Export("IPlugin", typeof(IPlugin))]
    public class PluginImpl : IPlugin
    {
        public string Name => "客户管理";

        public int InitIndex => 90;

        public void Init()
        {
        }

        public void Started()
        {
            // Each Started call replaces the shared request object, and Account and Password must
            // already be in the application properties or ToString throws.
            DataAccess.DataRequest = new DataRequest();
            DataAccess.DataRequest.Key = Application.Current.Properties["Account"].ToString();
            DataAccess.DataRequest.Secret = Application.Current.Properties["Password"].ToString();
            DataAccess.DataRequest.URL = Application.Current.FindResource("server.url") as string;
            IList<Menu> menus = PluginAPI.Environment.Menus;
            Menu customerMenu = new Menu()
            {
                Name = Data.Language.Get("Lang.CustomerManagement")
            };
            // Reusing a same-named menu lets the new entries merge into it; the break is required
            // because removing from the list would invalidate this foreach's enumerator.
            foreach (Menu itemMenu in menus) {
                if (itemMenu.Name == customerMenu.Name)
                {
                    customerMenu = itemMenu;
                    menus.Remove(itemMenu);
                    break;
                }
            }
            Menu reviewMenu = new Menu()
            {
                Name = Data.Language.Get("Lang.CustomerRegistrationReview"),
                Runner = new Runner()
                {
                    Link = "pack://application:,,,/Client;component/Views/CustomerRegistrationReviewPage.xaml",
                }
            };
            Menu dataManagementMenu = new Menu()
            {
                Name = Data.Language.Get("Lang.CustomerDataManagement"),
                Runner = new Runner()
                {
                    Link = "pack://application:,,,/Client;component/Views/CustomerDataManagementListPage.xaml",
                }
            };
            // For example, "R_Client,X" matches only the data-management check, so toAdd becomes 1
            // and the menu is added to the list.
            string[] permissions = Application.Current.Properties["Permission"].ToString().Split(',');
            int toAdd = 0;
            foreach (string str in permissions)
            {
                if ((str == "W_ClientAuditing" || str == "R_ClientAuditing") && !customerMenu.Items.Contains(reviewMenu))
                {
                    customerMenu.Items.Add(reviewMenu);
                    toAdd++;
                }
                if((str == "W_ClientManage" || str == "R_Client") && !customerMenu.Items.Contains(dataManagementMenu))
                {
                    customerMenu.Items.Add(dataManagementMenu);
                    toAdd++;
                }
            }
            if(toAdd > 0 || customerMenu.Items.Count > 0)
            {
                menus.Add(customerMenu);
            }
        }
    }
}
