/*
 * Holds one static, shared list of Menu objects; it starts empty and the list itself cannot be
 * replaced.
 */
using System.Collections.Generic;

namespace PluginAPI
{
    public class Environment
    {
        public static IList<Menu> Menus { get; } = new List<Menu>();
    }
}
