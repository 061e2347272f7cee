/*
 * Builds DataColumn objects by name, with an optional default value. Each static property calls
 * Create again on every access, so each table gets its own instance. This matters because a
 * DataColumn can belong to only one DataTable. DataType is never set, so each column keeps the
 * DataColumn default type.
 */
using System;
using System.Data;

namespace Common.Utils
{
    public class DataColumnUtils
    {
        /// <summary>
        /// Without a default, a new row leaves this column DBNull.
        /// </summary>
        public static DataColumn Create(String columnName, object defaultValue)
        {
            DataColumn c = new DataColumn();
            c.ColumnName = columnName;
            c.DefaultValue = defaultValue;
            return c;
        }

        public static DataColumn Create(String columnName)
        {
            DataColumn c = new DataColumn();
            c.ColumnName = columnName;
            return c;
        }

        /// <summary>
        /// Reading this property twice gives two separate columns, which lets the same column be
        /// added to different tables.
        /// </summary>
        public static DataColumn IsSelected
        {
            get
            {
                return Create("IsSelected");
            }
        }

        public static DataColumn IsSelectedDefaultTrue
        {
            get
            {
                return Create("IsSelected", true);
            }
        }

        public static DataColumn IsSelectedDefaultFalse
        {
            get
            {
                return Create("IsSelected", false);
            }
        }

        public static DataColumn RowStatus
        {
            get
            {
                return Create("RowStatus",0);
            }
        }

        public static DataColumn CHECK_RESULT
        {
            get
            {
                return Create("CHECK_RESULT",0);
            }
        }

        public static DataColumn RowResult
        {
            get
            {
                return Create("RowResult","");
            }
        }

        public static DataColumn MapResult
        {
            get
            {
                return Create("MapResult","→");
            }
        }

    }
}
