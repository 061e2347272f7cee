/*
 * Pairs a link string with an Action delegate; either may be left null.
 */
using System;

namespace PluginAPI
{
    public class Runner
    {
        public string Link { get; set; }
        public Action Action { get; set; }
    }
}
