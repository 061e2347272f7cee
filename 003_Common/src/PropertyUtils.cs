/*
 * Turns column names into property names: underscores split words and each word is title-cased, so
 * "ORDER_ID" becomes "OrderId".
 */
using System.Globalization;

namespace Common {
    public class PropertyUtils {
        public static string ToCamelCase(string name) {
            if (name.Contains("_")) {
                return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(name.Replace("_", " ").ToLower()).Replace(" ", "");
            }
            return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(name.ToLower());
        }
    }
}
