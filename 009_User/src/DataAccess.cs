/*
 * Holds the static DataRequest that Started assigns and that every query and post shown here goes
 * through.
 */
using Common;
namespace User
{
    public class DataAccess
    {
        public static DataRequest DataRequest { get; set; }
    }
}
