/*
 * Builds the application shell. The constructor sets the title and optional icon, turns the plugin
 * menu tree from PluginAPI.Environment.Menus into nested MenuItems, and shows the optional index
 * page in MainFrame. Closing this window shuts the whole application down.
 */
using PluginAPI;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace Starter.Views
{
    /// <summary>
    /// 主窗口：菜单栏来自各插件的菜单，点击后在 Frame 中打开页面或执行动作
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow(string title, string icon, string indexPage)
        {
            InitializeComponent();
            Title = title;
            if (!string.IsNullOrEmpty(icon))
            {
                Icon = BitmapFrame.Create(new Uri(icon, UriKind.RelativeOrAbsolute));
            }
            AddMenus(MainMenu.Items, PluginAPI.Environment.Menus);
            if (!string.IsNullOrEmpty(indexPage))
            {
                MainFrame.Navigate(new Uri(indexPage, UriKind.RelativeOrAbsolute));
            }
        }

        private void AddMenus(ItemCollection items, IList<PluginAPI.Menu> menus)
        {
            foreach (var menu in menus)
            {
                // Children are built first by recursion, so every level of the menu tree becomes
                // nested MenuItems. Each menu's Items must be non-null.
                var item = new MenuItem { Header = menu.Name };
                AddMenus(item.Items, menu.Items);
                var runner = menu.Runner;
                // Menus without a runner only open their submenu.
                if (runner != null)
                {
                    item.Click += (sender, e) =>
                    {
                        // A non-empty Link takes priority and navigates MainFrame. Only otherwise
                        // is Action invoked, and only if set.
                        if (!string.IsNullOrEmpty(runner.Link))
                        {
                            MainFrame.Navigate(new Uri(runner.Link, UriKind.RelativeOrAbsolute));
                        }
                        else
                        {
                            runner.Action?.Invoke();
                        }
                        // Click bubbles up to parent MenuItems, so marking it handled keeps a
                        // parent's own runner from firing too.
                        e.Handled = true;
                    };
                }
                items.Add(item);
            }
        }

        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            Application.Current.Shutdown();
        }
    }
}
