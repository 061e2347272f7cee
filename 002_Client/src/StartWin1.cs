/*
 * Provides a Show method with an empty body, so calling it does nothing.
 */
using PluginAPI;
using Client;
using Common;
using System.Windows.Threading;
using System.Windows;

namespace Client
{
    public class StartWin1
    {
        public void Show()
        {
        }
    }
}
