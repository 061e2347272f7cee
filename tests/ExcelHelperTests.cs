/*
 * Reads a workbook that sits beside the test assembly through ExcelHelper.ExcelToTable. It passes
 * a map from sheet header to column name. The tests check which sheet is read, how columns are
 * renamed or kept, and the cell values.
 */
using Common.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using Xunit;

namespace Tests
{
    public class ExcelHelperTests
    {
        /// <summary>
        /// The path is built from the run directory, so the data folder with the workbook must be
        /// copied there.
        /// </summary>
        private static readonly string Workbook = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "prices.xlsx");

        /// <summary>
        /// Keys are sheet headers and values are the column names the table gets; IsSelected maps
        /// to itself.
        /// </summary>
        private static readonly Dictionary<string, string> Map = new Dictionary<string, string>
        {
            { "IsSelected", "IsSelected" },
            { "分区", "AREA_ID" },
            { "起始重量", "BEGIN_WEIGHT" },
            { "结束重量", "END_WEIGHT" },
            { "价格", "PRICE" },
            { "类型", "PRICE_TYPE" }
        };

        [Fact]
        public void WithoutSheetNameReadsTheFirstSheetWithRenamedHeaders()
        {
            var table = ExcelHelper.ExcelToTable(Workbook, Map, "");

            Assert.Equal(2, table.Rows.Count);
            Assert.Equal(0.5, Convert.ToDouble(table.Rows[0]["BEGIN_WEIGHT"]));
            Assert.Equal(45, Convert.ToInt32(table.Rows[1]["PRICE"]));
            // A header that is not in the map keeps its own text as the column name.
            Assert.Equal("首重", table.Rows[0]["备注"]);
        }

        [Fact]
        public void MappedColumnTheSheetLacksIsPresentAndEmpty()
        {
            var table = ExcelHelper.ExcelToTable(Workbook, Map, "");

            // Every mapped column is added even when the sheet has no such header, and its cells
            // hold DBNull.
            Assert.True(table.Columns.Contains("END_WEIGHT"));
            Assert.True(table.Columns.Contains("IsSelected"));
            Assert.Equal(DBNull.Value, table.Rows[0]["END_WEIGHT"]);
        }

        [Fact]
        public void NamedSheetIsRead()
        {
            // A non-empty sheet name selects that sheet instead of the first one.
            var table = ExcelHelper.ExcelToTable(Workbook, Map, "Area");

            Assert.Equal(3, table.Rows.Count);
            Assert.Equal("递增", table.Rows[1]["PRICE_TYPE"]);
            Assert.Equal(4, Convert.ToInt32(table.Rows[2]["AREA_ID"]));
        }
    }
}
