/*
 * Trims a DataTable in place to the columns keyed in the dictionary, then renames each kept column
 * to its mapped value.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace RenmeTra.Bizlogic.Util.Extensions;

public static class DataTableExtensions
{
    public static DataTable ReplaceHeader(this DataTable dt, Dictionary<string, string> dicHeader)
    {
        // ToList snapshots the columns to drop, so removing them doesn't change the collection
        // being enumerated.
        foreach (var column in dt.Columns.Cast<DataColumn>().Where(column => !dicHeader.ContainsKey(column.ColumnName)).ToList())
        {
            dt.Columns.Remove(column);
        }

        foreach (var header in dicHeader.Where(header => dt.Columns.Contains(header.Key)))
        {
            dt.Columns[header.Key].ColumnName = header.Value;
        }

        return dt;
    }
}
