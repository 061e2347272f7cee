/*
 * Checks whether a code appears in the comma-separated "Permission" application property using
 * exact matches, so case and spaces matter: "a, b" grants "a" but not "b".
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;

namespace Common {
    public class UserPermition {
        public static bool HasPermition(string permitionCode) {
            string permition = Application.Current.Properties["Permission"] as string;
            List<string> permitions = Regex.Split(permition, ",", RegexOptions.IgnoreCase).ToList();
            foreach (var code in permitions) {
                if (permitionCode.Equals(code)) {
                    return true;
                }
            }
            return false;
        }
    }
}
