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
            DataAccess.DataRequest.Key = System.Windows.Application.Current.Properties["Account"].ToString();
            DataAccess.DataRequest.Secret = System.Windows.Application.Current.Properties["Password"].ToString();
            DataAccess.DataRequest.URL = Application.Current.FindResource("server.url") as string;
            IList<Menu> menu1 = PluginAPI.Environment.Menus;
            Menu temp1 = new Menu()
            {
                Name = Data.Language.Get("Lang.CustomerManagement")
            };
            // Reusing a same-named menu lets the new entries merge into it; the break is required
            // because removing from the list would invalidate this foreach's enumerator.
            foreach (Menu itemMenu in menu1) {
                if (itemMenu.Name == temp1.Name)
                {
                    temp1 = itemMenu;
                    menu1.Remove(itemMenu);
                    break;
                }
            }
            Menu temp2 = new Menu()
            {
                Name = Data.Language.Get("Lang.CustomerRegistrationReview"),
                Runner = new Runner()
                {
                    Link = "pack://application:,,,/Client;component/Views/CustomerRegistrationReviewPage.xaml",
                }
            };
            Menu temp3 = new Menu()
            {
                Name = Data.Language.Get("Lang.CustomerDataManagement"),
                Runner = new Runner()
                {
                    Link = "pack://application:,,,/Client;component/Views/CustomerDataManagementListPage.xaml",
                }
            };
            // For example, "R_Client,X" matches only the data-management check, so ToAdd becomes 1
            // and the menu is added to the list.
            string[] Permission = System.Windows.Application.Current.Properties["Permission"].ToString().Split(',');
            int ToAdd = 0;
            foreach (string str in Permission)
            {
                if ((str.ToString() == "W_ClientAuditing" || str.ToString() == "R_ClientAuditing") && !temp1.Items.Contains(temp2))
                {
                    temp1.Items.Add(temp2);
                    ToAdd++;
                }
                if((str.ToString() == "W_ClientManage" || str.ToString() == "R_Client") && !temp1.Items.Contains(temp3))
                {
                    temp1.Items.Add(temp3);
                    ToAdd++;
                }
            }
            if(ToAdd > 0 || temp1.Items.Count > 0)
            {
                menu1.Add(temp1);
            }
        }
    }
}
