using System;
using System.Data;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace Alvorio.ZTB.CommonHelper
{
    /// <summary>
    /// DataSet 导出为 Excel：每个 DataTable 一个工作表（表名为工作表名），首行为列名（有 Caption 时用 Caption）。
    /// .xls 写 97-2003 格式，其他扩展名写 .xlsx。
    /// </summary>
    public static class ExportToExcel
    {
        public static void Export(DataSet ds, string path)
        {
            IWorkbook workbook = path.EndsWith(".xls", StringComparison.OrdinalIgnoreCase) ? (IWorkbook)new HSSFWorkbook() : new XSSFWorkbook();
            foreach (DataTable table in ds.Tables)
            {
                ISheet sheet = workbook.CreateSheet(SheetName(workbook, table.TableName));
                IRow header = sheet.CreateRow(0);
                for (int c = 0; c < table.Columns.Count; c++)
                {
                    header.CreateCell(c).SetCellValue(table.Columns[c].Caption ?? table.Columns[c].ColumnName);
                }
                for (int r = 0; r < table.Rows.Count; r++)
                {
                    IRow row = sheet.CreateRow(r + 1);
                    for (int c = 0; c < table.Columns.Count; c++)
                    {
                        object value = table.Rows[r][c];
                        ICell cell = row.CreateCell(c);
                        if (value is double || value is decimal || value is int || value is long || value is float)
                            cell.SetCellValue(Convert.ToDouble(value));
                        else
                            cell.SetCellValue(value == DBNull.Value ? "" : Convert.ToString(value));
                    }
                }
            }
            if (workbook.NumberOfSheets == 0)
            {
                workbook.CreateSheet("Sheet1");
            }
            using (var fs = new FileStream(path, FileMode.Create, FileAccess.Write))
            {
                workbook.Write(fs);
            }
        }

        /// <summary>Excel 工作表名最长 31 个字符、不能重复、不能为空</summary>
        private static string SheetName(IWorkbook workbook, string name)
        {
            name = string.IsNullOrEmpty(name) ? "Sheet" + (workbook.NumberOfSheets + 1) : name;
            foreach (char ch in new[] { '\\', '/', '?', '*', '[', ']', ':' }) name = name.Replace(ch, '_');
            if (name.Length > 31) name = name.Substring(0, 31);
            string unique = name;
            for (int i = 2; workbook.GetSheet(unique) != null; i++)
            {
                string suffix = "(" + i + ")";
                unique = (name.Length + suffix.Length > 31 ? name.Substring(0, 31 - suffix.Length) : name) + suffix;
            }
            return unique;
        }
    }
}
