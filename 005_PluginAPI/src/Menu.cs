/*
 * Menu tree node: a name, an optional Runner, and child menus in a list that starts empty.
 */
using System.Collections.Generic;

namespace PluginAPI
{
    public class Menu
    {
        public string Name { get; set; }
        public Runner Runner { get; set; }
        public IList<Menu> Items { get; set; } = new List<Menu>();
    }
}
