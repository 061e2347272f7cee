/*
 * Plugin contract exposing a name, an integer InitIndex, and Init and Started hooks.
 */
namespace PluginAPI
{
    public interface IPlugin
    {
        string Name { get; }
        int InitIndex { get; }
        void Init();
        void Started();
    }
}
