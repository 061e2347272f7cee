/*
 * Window contract with title, icon and index page strings, shown through Show.
 */
namespace PluginAPI
{
    public interface IFrameWindow
    {
        void Show();

        string Title { get; set; }
        string Icon { get; set; }
        string IndexPage { get; set; }
    }
}
