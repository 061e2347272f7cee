/*
 * Starts a WPF host by composing parts through MEF, initializing plugins, and opening the main
 * window after a login check. Load first calls Compose, which fills the Window, Login and Plugins
 * imports. Plugins are then initialized in InitIndex order. A WPF Application is then run. Its
 * Startup handler calls Starting and asks Login.Check for a result. Only on true does it call each
 * plugin's Started and show the window with Title, Icon and IndexPage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using System.Windows;
using PluginAPI;

namespace Frame
{
    [Export("IFrame", typeof(IFrame))]
    public class App : IFrame
    {
        /// <summary>
        /// Window
        /// </summary>
        [Import("IFrameWindow", typeof(IFrameWindow))]
        private IFrameWindow Window { get; set; }

        /// <summary>
        /// Login
        /// </summary>
        [Import("ILogin", typeof(ILogin))]
        private ILogin Login { get; set; }

        /// <summary>
        /// IPlugin
        /// </summary>
        [ImportMany("IPlugin", typeof(IPlugin))]
        private IEnumerable<IPlugin> Plugins { get; set; }

        /// <summary>
        /// Compose
        /// </summary>
        private void Compose()
        {
            var dir = AppDomain.CurrentDomain.BaseDirectory;

            // Searches this assembly plus every .dll and .exe in the base directory, so a plugin
            // is found just by being placed there.
            var catalog = new AggregateCatalog(
               new AssemblyCatalog(Assembly.GetExecutingAssembly()),
               new DirectoryCatalog(dir, "*.dll"),
               new DirectoryCatalog(dir, "*.exe"));

            var container = new CompositionContainer(catalog);

            // Fills the imports on this instance, and throws if exactly one IFrameWindow or ILogin
            // export cannot be matched.
            container.ComposeParts(this);
        }

        /// <summary>
        /// Starting
        /// </summary>
        public Action Starting { get; set; }

        /// <summary>
        /// Title
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Icon
        /// </summary>
        public string Icon { get; set; }

        /// <summary>
        /// IndexPage
        /// </summary>
        public string IndexPage { get; set; }

        /// <summary>
        /// Start
        /// </summary>
        public void Load()
        {
            try
            {
                Compose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                throw ex;
            }


            // OrderBy is deferred, so the same sort runs again when the Started loop enumerates
            // plugins.
            var plugins = Plugins.OrderBy(item => item.InitIndex);

            foreach (var item in plugins)
            {
                try
                {
                    item.Init();
                }
                catch (Exception ex)
                {
                    // A failed Init is only reported, and that plugin still receives Started
                    // later.
                    MessageBox.Show($"Init {item.Name} error {ex.Message}");
                }
            }

            var app = new Application();
            // Keeps the process running when windows close, until Shutdown is called explicitly.
            app.ShutdownMode = ShutdownMode.OnExplicitShutdown;

            app.Startup += (sender, e) =>
            {
                Starting?.Invoke();
                Login.Check((result) =>
                {
                    if (result)
                    {
                        foreach (var item in plugins)
                        {
                            try
                            {
                                item.Started();
                            }
                            catch (Exception ex)
                            {
                                MessageBox.Show($"Started callback {item.Name} error {ex.Message}");
                            }
                        }

                        Window.IndexPage = IndexPage;
                        Window.Icon = Icon;
                        Window.Title = Title;
                        Window.Show();
                    }
                });
            };

            // Blocks until shutdown, and the Startup handler above runs from inside this call.
            app.Run();
        }
    }
}
