/*
 * Supplies the price type choices as value/name pairs with localized names, optionally led by a
 * "none" entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Common.Models;

namespace Common.Price.Data
{
    /// <summary>
    /// PriceType
    /// </summary>
    public class PriceType : CollectionMarkupExtension<IntEntry>
    {
        public override IList<IntEntry> ProvideValue()
        {
            // List order is display order, so value 3 is shown before value 2; each name key ends
            // in its value.
            var items = new IntEntry[]
            {
                new IntEntry{ Value = 0, Name = Language.Get("Lang.Enum.PriceType.0") },
                new IntEntry{ Value = 1, Name = Language.Get("Lang.Enum.PriceType.1") },
                new IntEntry{ Value = 3, Name = Language.Get("Lang.Enum.PriceType.3") },
                new IntEntry{ Value = 2, Name = Language.Get("Lang.Enum.PriceType.2") }
            };
            var result = items.ToList();
            if (Optional)
            {
                // The placeholder sets only Name, leaving Value at its default.
                result.Insert(0, new IntEntry() { Name = Language.Get("Lang.None") });
            }
            return result;
        }
    }
}
