/*
 * Frame contract: title, icon and index page strings, a Load method and a settable Starting
 * callback.
 */
using System;

namespace PluginAPI
{
    public interface IFrame
    {
        void Load();
        Action Starting { get; set; }

        string Title { get; set; }
        string Icon { get; set; }
        string IndexPage { get; set; }
    }
}
