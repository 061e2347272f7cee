/*
 * Holds one row range in static properties, so every caller in the process shares it.
 */
namespace Common.Utils
{
    public class PageArgument
    {
        public static int RowsStart { get; set; }

        public static int RowsEnd { get; set; }

    }
}
