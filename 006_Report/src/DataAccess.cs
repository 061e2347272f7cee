/*
 * Holds the one static DataRequest that every query shares; PluginImpl.Started assigns it.
 */
using Common;

namespace Report
{
    public class DataAccess
    {
        public static DataRequest DataRequest { get; set; }
    }
}
