/*
 * Supplies the two status choices, values 0 and 1, with localized names, for binding.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Models;

namespace Common.Price.Data
{
    /// <summary>
    /// Status
    /// </summary>
    public class Status : CollectionMarkupExtension<IntEntry>
    {
        public override IList<IntEntry> ProvideValue()
        {
            var items = new IntEntry[]
            {
                new IntEntry{ Value=0, Name=Language.Get("Lang.Status.Default.0") },
                new IntEntry{ Value=1, Name=Language.Get("Lang.Status.Default.1") }
            };
            var result = items.ToList();
            if (Optional)
            {
                // With Optional the list holds three entries and value 0 moves to index 1; the
                // placeholder sets only Name.
                result.Insert(0, new IntEntry() { Name = Language.Get("Lang.None") });
            }
            return result;
        }
    }
}
