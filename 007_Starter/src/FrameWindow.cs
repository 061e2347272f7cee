/*
 * Exported to MEF as IFrameWindow. The importer sets Title, Icon and IndexPage, then calls Show,
 * which opens a new MainWindow with them each time.
 */
using PluginAPI;
using Starter.Views;
using System.ComponentModel.Composition;

namespace Starter
{
    /// <summary>
    /// 主窗口的出口：组合时还没有 WPF Application，Show 时才创建窗口
    /// </summary>
    [Export("IFrameWindow", typeof(IFrameWindow))]
    public class FrameWindow : IFrameWindow
    {
        public string Title { get; set; }
        public string Icon { get; set; }
        public string IndexPage { get; set; }

        public void Show()
        {
            new MainWindow(Title, Icon, IndexPage).Show();
        }
    }
}
