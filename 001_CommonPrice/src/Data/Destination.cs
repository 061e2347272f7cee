/*
 * Builds the destination list for binding: each call loads a table through DataProvider, maps
 * every row into a DestinationModel in row order, and, when Optional is set, puts a localized
 * "none" entry first.
 */
using System.Collections.Generic;
using System.Linq;
using Common.Price.Models;
using Common.Utils;

namespace Common.Price.Data
{
    /// <summary>
    /// Destination
    /// </summary>
    public class Destination : CollectionMarkupExtension<DestinationModel>
    {
        public override IList<DestinationModel> ProvideValue()
        {
            var dt = DataProvider.LoadDestination();
            var items = new DestinationModel[dt.Rows.Count];
            for (var i = 0; i < dt.Rows.Count; i++)
            {
                // Column names must match the loaded table exactly; each cell goes through Convert
                // to its property type.
                items[i] = new DestinationModel()
                {
                    Id = dt.Rows[i]["ID"].Convert<int?>(),
                    Name = dt.Rows[i]["NAME"].Convert<string>(),
                    PostcodeExpression = dt.Rows[i]["POSTCODE_EXPRESSION"].Convert<string>(),
                    PhoneExpression = dt.Rows[i]["PHONE_EXPRESSION"].Convert<string>(),
                    Code = dt.Rows[i]["CODE"].Convert<string>(),
                    Alias = dt.Rows[i]["ALIAS"].Convert<string>()
                };
            }
            var result = items.ToList();
            if (Optional)
            {
                // The placeholder sets only Name, so its Id stays null; with three rows the result
                // has four items and row 0 moves to index 1.
                result.Insert(0, new DestinationModel() { Name = Language.Get("Lang.None") });
            }
            return result;
        }
    }
}
