/*
 * Reads one worksheet of an Excel file into a DataTable whose columns are renamed through a header
 * map. The first row read supplies the column names, and every target name in the map is added as
 * a column. Each later row fills only the header columns.
 */
using ExcelDataReader;
using System.Collections.Generic;
using System.Data;
using System.IO;

namespace Common.Utils
{
    public class ExcelHelper
    {
        /// <summary>
        /// 读取Excel（.xls、.xlsx）的一个工作表：第一行是表头，表头按 map 改为列名，map 中表里没有的列也加上（值为空）；没有该工作表时没有行
        /// </summary>
        /// <param name="file">文件</param>
        /// <param name="map">表头到列名</param>
        /// <param name="sheet">工作表名，为空时取第一个工作表</param>
        public static DataTable ExcelToTable(string file, Dictionary<string, string> map, string sheet)
        {
            DataTable table = new DataTable();
            using (var stream = File.Open(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (var reader = ExcelReaderFactory.CreateReader(stream))
            {
                bool found = true;
                // Moves through the sheets until the name matches; found turns false when the
                // sheets run out, leaving a table with only map columns and no rows.
                while (found && !string.IsNullOrEmpty(sheet) && reader.Name != sheet)
                {
                    found = reader.NextResult();
                }
                if (found && reader.Read())
                {
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        string header = System.Convert.ToString(reader.GetValue(i)) ?? "";
                        string name = map.ContainsKey(header) ? map[header] : header;
                        // An empty or repeated name gets a positional name instead, e.g. a second
                        // 'Weight' header at position 4 becomes Column4.
                        table.Columns.Add(table.Columns.Contains(name) || name == "" ? "Column" + i : name, typeof(object));
                    }
                }
                // Only the header columns are filled from the file; map names added below stay
                // empty.
                int count = table.Columns.Count;
                foreach (string name in map.Values)
                {
                    if (!table.Columns.Contains(name))
                    {
                        table.Columns.Add(name, typeof(object));
                    }
                }
                while (found && reader.Read())
                {
                    DataRow row = table.NewRow();
                    bool empty = true;
                    // Cells beyond the header width are ignored.
                    for (int i = 0; i < count && i < reader.FieldCount; i++)
                    {
                        object value = reader.GetValue(i);
                        row[i] = value ?? System.DBNull.Value;
                        // Rows whose read cells are all null are skipped, so blank lines don't
                        // become records.
                        empty &= value == null;
                    }
                    if (!empty)
                    {
                        table.Rows.Add(row);
                    }
                }
            }
            return table;
        }
    }
}
