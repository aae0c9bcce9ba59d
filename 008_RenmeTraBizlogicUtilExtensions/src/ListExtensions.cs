/*
 * Builds a DataTable with one column per public property named as a dictionary key and one row per
 * list item, then renames columns to the mapped values.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace RenmeTra.Bizlogic.Util.Extensions;

public static class ListExtensions
{
    public static DataTable ConvertToDataTable<T>(this List<T> list, Dictionary<string, string> dicHeader)
    {
        var dt = new DataTable();
        var properties = typeof(T).GetProperties();

        foreach (var prop in properties)
        {
            if (dicHeader.ContainsKey(prop.Name))
            {
                try
                {
                    // Types a DataColumn can't hold, such as nullable value types, throw here, so
                    // that column falls back to the default string type.
                    dt.Columns.Add(new DataColumn(prop.Name, prop.PropertyType));
                }
                catch
                {
                    dt.Columns.Add(new DataColumn(prop.Name));
                }
            }
        }

        foreach (var item in list)
        {
            var row = dt.NewRow();
            foreach (var prop in properties)
            {
                if (dicHeader.ContainsKey(prop.Name))
                {
                    row[prop.Name] = prop.GetValue(item, null);
                }
            }

            dt.Rows.Add(row);
        }

        // Renaming comes last because rows are filled by property name; a null or empty mapped
        // value keeps the property name.
        foreach (var column in dt.Columns.Cast<DataColumn>())
        {
            dicHeader.TryGetValue(column.ColumnName, out var newColumnName);
            if (!string.IsNullOrEmpty(newColumnName))
            {
                column.ColumnName = newColumnName;
            }
        }

        return dt;
    }
}
