using System;
using System.Collections.Generic;
using System.Data;

namespace RenmeTra.Bizlogic.Util.Extensions;

public static class DataViewExtensions
{
    /// <summary>
    ///     Sorting a System.Data.DataView by a column value
    /// </summary>
    /// <param name="dv">The DataView to sort</param>
    /// <param name="colHeaderName">Column Name which the DataView should be sorted by</param>
    /// <returns>A new DataView which is sorted according to the column provided</returns>
    public static DataView SortedByColValue(this DataView dv, string colHeaderName)
    {
        // Works on a copy, so the source view and its table are left unchanged.
        var clonedTable = dv.ToTable().Copy();
        var rows = new List<DataRow>(clonedTable.Select());
        // Comparison treats values as dotted integers; an empty or non-numeric segment makes
        // int.Parse throw.
        rows.Sort((x, y) => NodeComparer(x[colHeaderName].ToString(), y[colHeaderName].ToString()));

        // Clone keeps only the schema, so rows are imported in sorted order into an empty table.
        var sortedTable = clonedTable.Copy().Clone();
        foreach (var row in rows)
        {
            sortedTable.ImportRow(row);
        }

        return sortedTable.DefaultView;
    }

    /// <summary>
    ///     Compares two dot-separated numeric values
    /// </summary>
    /// <param name="x">First value to be compared</param>
    /// <param name="y">Second value to be compared</param>
    /// <returns>Value to determine if the first value is greater than the second value</returns>
    private static int NodeComparer(string x, string y)
    {
        // Missing segments count as zero, so "1.2" equals "1.2.0" and "1.10" sorts after "1.9".
        var xData = x.Split('.');
        var yData = y.Split('.');
        var maxLenght = Math.Max(xData.Length, yData.Length);

        for (var index = 0; index < maxLenght; index++)
        {
            var xValue = index < xData.Length ? int.Parse(xData[index]) : 0;
            var yValue = index < yData.Length ? int.Parse(yData[index]) : 0;
            if (xValue > yValue)
            {
                return 1;
            }

            if (xValue < yValue)
            {
                return -1;
            }
        }

        return 0;
    }
}
