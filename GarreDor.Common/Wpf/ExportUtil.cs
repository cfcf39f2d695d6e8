using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace GarreDor.Common
{
    /// <summary>
    /// Excel export of a report grid: an Excel XML workbook (.xls) with the title, the subtitle, the
    /// visible columns and rows in the grid's order, then the extra tables given (opening rows
    /// before the data, the others - footer summaries - after it).
    /// </summary>
    public static partial class ExportUtil
    {
        public static void ExportToExcel(DataGrid grid, string sheetName, string title, string subTitle, bool openFile, List<KeyValuePair> extraTables, bool group)
        {
            ExportToExcel(grid, sheetName, title, subTitle, openFile, extraTables, group, null, false);
        }

        public static void ExportToExcel(DataGrid grid, string sheetName, string title, string subTitle, bool openFile, List<KeyValuePair> extraTables, bool group, object owner, bool showMessage)
        {
            string folder = Path.Combine(Environment.CurrentDirectory, "..", "Export");
            Directory.CreateDirectory(folder);
            ExportToExcel(grid, sheetName, title, subTitle, openFile, extraTables, group, folder, SafeName(title) + ".xls");
            if (showMessage)
            {
                AppMessages.DisplayAlertMessage("Export Successfully");
            }
        }

        public static void ExportToExcel(DataGrid grid, string sheetName, string title, string subTitle, bool openFile, List<KeyValuePair> extraTables, bool group, string path, string fileName)
        {
            List<DataGridColumn> columns = grid.Columns.Where(c => c.Visibility == Visibility.Visible).OrderBy(c => c.DisplayIndex).ToList();
            StringBuilder xml = new StringBuilder();
            xml.AppendLine("<?xml version=\"1.0\"?>");
            xml.AppendLine("<Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\" xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\">");
            xml.AppendLine("<Worksheet ss:Name=\"" + Escape(SafeName(sheetName).Length > 31 ? SafeName(sheetName).Substring(0, 31) : SafeName(sheetName)) + "\"><Table>");
            Row(xml, new object[] { title });
            if (!string.IsNullOrEmpty(subTitle))
            {
                Row(xml, new object[] { subTitle });
            }
            Row(xml, columns.Select(c => c.Header).ToArray());
            if (extraTables != null)
            {
                foreach (KeyValuePair table in extraTables.Where(k => k.Name == "Opening" && k.Value is DataTable))
                {
                    Table(xml, (DataTable)table.Value, columns);
                }
            }
            foreach (object item in grid.Items)
            {
                Row(xml, columns.Select(c => Value(item, c.SortMemberPath)).ToArray());
            }
            if (extraTables != null)
            {
                foreach (KeyValuePair table in extraTables.Where(k => k.Name != "Opening" && k.Value is DataTable))
                {
                    Table(xml, (DataTable)table.Value, columns);
                }
            }
            xml.AppendLine("</Table></Worksheet></Workbook>");
            string file = Path.Combine(path, fileName);
            File.WriteAllText(file, xml.ToString(), Encoding.UTF8);
            if (openFile)
            {
                Process.Start(file);
            }
        }

        static void Table(StringBuilder xml, DataTable table, List<DataGridColumn> columns)
        {
            foreach (DataRow dr in table.Rows)
            {
                Row(xml, columns.Select(c => table.Columns.Contains(c.SortMemberPath ?? "") ? dr[c.SortMemberPath] : null).ToArray());
            }
        }

        static object Value(object item, string member)
        {
            DataRowView row = item as DataRowView;
            if (row != null)
            {
                return !string.IsNullOrEmpty(member) && row.Row.Table.Columns.Contains(member) ? row[member] : null;
            }
            return item == null || string.IsNullOrEmpty(member) || item.GetType().GetProperty(member) == null
                ? null : item.GetType().GetProperty(member).GetValue(item, null);
        }

        static void Row(StringBuilder xml, object[] values)
        {
            xml.Append("<Row>");
            foreach (object value in values)
            {
                bool number = value is decimal || value is double || value is int || value is long || value is float;
                xml.Append("<Cell><Data ss:Type=\"" + (number ? "Number" : "String") + "\">" + Escape(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture)) + "</Data></Cell>");
            }
            xml.AppendLine("</Row>");
        }

        static string Escape(string text)
        {
            return SecurityElement.Escape(text ?? "");
        }

        static string SafeName(string name)
        {
            foreach (char c in Path.GetInvalidFileNameChars().Concat(new[] { '\\', '/', ' ' }))
            {
                name = (name ?? "").Replace(c, '_');
            }
            return name;
        }
    }
}
