/*
 * Starts the program: Main creates an App, whose constructor sets up a Frame.App through the
 * PluginAPI.IFrame interface with a start page, title, icon and a Starting callback, then calls
 * Load.
 */
using System;
using System.Windows;

namespace Starter {
    class App {
        public App() {
            PluginAPI.IFrame app = new Frame.App();
            app.IndexPage = "pack://application:,,,/Starter;component/IndexPage.xaml";
            app.Title = "新框架，把多个系统按组件集成在一起";
            app.Icon = "pack://application:,,,/Starter;component/Images/TMS-64.ico";
            // Application.Current must be non-null when this runs. The Starter dictionary is
            // merged after the Common one, so on duplicate keys the Starter entries win.
            app.Starting = () => {
                var commonResource = new ResourceDictionary();
                commonResource.Source = new Uri("pack://application:,,,/Common;component/Resource.xaml", UriKind.RelativeOrAbsolute);
                var appresource = new ResourceDictionary();
                appresource.Source = new Uri("pack://application:,,,/Starter;component/Resource.xaml", UriKind.RelativeOrAbsolute);
                Application.Current.Resources.MergedDictionaries.Add(commonResource);
                Application.Current.Resources.MergedDictionaries.Add(appresource);
                Application.Current.Properties["Lang"] = "zh-cn";
            };
            app.Load();
        }

        /// <summary>
        /// WPF needs the entry thread to be a single-threaded apartment.
        /// </summary>
        [STAThread]
        static void Main() {
            new App();
        }
    }
}
