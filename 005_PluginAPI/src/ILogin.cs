/*
 * Login contract whose Check reports its true or false result through a callback.
 */
using System;

namespace PluginAPI
{
    public interface ILogin
    {
        void Check(Action<bool> cb);
    }
}
