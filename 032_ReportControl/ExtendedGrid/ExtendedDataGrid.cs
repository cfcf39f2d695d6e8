// Stands in for ExtendedGrid's DataGrid: summary rows (7 rows: Sum, Avg, Count, Min, Max, Smallest,
// Largest, one column per grid column), opening/closing summary tables, group-by and auto-filter
// switches, CSV and PDF export of the shown rows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using ExtendedGrid.Classes;
using ExtendedGrid.ExtendedColumn;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace ExtendedGrid.ExtendedGridControl
{
    public class ExtendedDataGrid : DataGrid
    {
        public ExtendedDataGrid()
        {
            GroupByCollection = new ObservableCollection<DataGridColumn>();
            RowSummariesTable = new DataTable();
        }

        public DataTable RowSummariesTable { get; set; }
        public DataTable RowOpeningSummariesTable { get; set; }
        public DataTable RowClosingSummariesTable { get; set; }
        public bool ShowRowSummaries { get; set; }
        public bool ShowOpeningRowSummaries { get; set; }
        public bool ShowRowNumber { get; set; }
        public Visibility SearchAutoFilterVisibility { get; set; }
        public Visibility GroupByControlVisibility { get; set; }
        public ObservableCollection<DataGridColumn> GroupByCollection { get; private set; }

        /// <summary>Recomputes RowSummariesTable from the shown rows.</summary>
        public void UpdateRowSummaries()
        {
            DataTable table = new DataTable();
            List<ExtendedDataGridTextColumn> columns = Columns.OfType<ExtendedDataGridTextColumn>().ToList();
            foreach (ExtendedDataGridTextColumn column in columns)
            {
                table.Columns.Add(column.SortMemberPath, typeof(object));
            }
            for (int i = 0; i < 7; i++)
            {
                table.Rows.Add(table.NewRow());
            }
            foreach (ExtendedDataGridTextColumn column in columns.Where(c => c.SummaryColumnSettings != null))
            {
                List<decimal> values = new List<decimal>();
                foreach (object value in Values(column.SortMemberPath))
                {
                    decimal number;
                    if (value != null && decimal.TryParse(value.ToString(), out number))
                    {
                        values.Add(number);
                    }
                }
                List<decimal> nonZero = values.Where(v => v != 0).ToList();
                foreach (SummaryOperands operand in column.SummaryColumnSettings.SummaryOperands)
                {
                    object result;
                    switch (operand.Row)
                    {
                        case 0: result = values.Sum(); break;
                        case 1: result = values.Count > 0 ? (object)values.Average() : null; break;
                        case 2: result = values.Count; break;
                        case 3: result = values.Count > 0 ? (object)values.Min() : null; break;
                        case 4: result = values.Count > 0 ? (object)values.Max() : null; break;
                        case 5: result = nonZero.Count > 0 ? (object)nonZero.Min() : null; break;
                        default: result = nonZero.Count > 0 ? (object)nonZero.Max() : null; break;
                    }
                    table.Rows[operand.Row][column.SortMemberPath] = result ?? DBNull.Value;
                }
            }
            RowSummariesTable = table;
        }

        /// <summary>Writes the shown rows as CSV (header = column captions); opens the file when asked.</summary>
        public void ExportToCsv(string key, string fileName, bool openFile)
        {
            List<DataGridColumn> columns = Columns.Where(c => c.Visibility == Visibility.Visible).ToList();
            StringBuilder text = new StringBuilder();
            text.AppendLine(string.Join(",", columns.Select(c => Csv(c.Header))));
            foreach (object item in Items)
            {
                text.AppendLine(string.Join(",", columns.Select(c => Csv(Value(item, c.SortMemberPath)))));
            }
            File.WriteAllText(fileName, text.ToString(), Encoding.UTF8);
            if (openFile)
            {
                Process.Start(fileName);
            }
        }

        /// <summary>Writes the shown rows as a plain PDF table; opens the file when asked.</summary>
        public void ExportToPdf(string fileName, ExcelTableStyle style, bool openFile)
        {
            List<DataGridColumn> columns = Columns.Where(c => c.Visibility == Visibility.Visible).ToList();
            PdfDocument document = new PdfDocument();
            XFont font = new XFont("Arial", 8);
            PdfPage page = null;
            XGraphics gfx = null;
            double y = 0;
            List<object> rows = new List<object> { null };
            rows.AddRange(Items.Cast<object>());
            foreach (object item in rows)
            {
                if (page == null || y > page.Height.Point - 40)
                {
                    page = document.AddPage();
                    gfx = XGraphics.FromPdfPage(page);
                    y = 40;
                }
                double width = (page.Width.Point - 60) / Math.Max(columns.Count, 1);
                for (int i = 0; i < columns.Count; i++)
                {
                    object value = item == null ? columns[i].Header : Value(item, columns[i].SortMemberPath);
                    gfx.DrawString(Convert.ToString(value), font, XBrushes.Black, new XRect(30 + i * width, y, width, 12), XStringFormats.TopLeft);
                }
                y += 14;
            }
            document.Save(fileName);
            if (openFile)
            {
                Process.Start(fileName);
            }
        }

        IEnumerable<object> Values(string member)
        {
            foreach (object item in Items)
            {
                yield return Value(item, member);
            }
        }

        static object Value(object item, string member)
        {
            DataRowView row = item as DataRowView;
            if (row != null)
            {
                return row.Row.Table.Columns.Contains(member) ? row[member] : null;
            }
            return item == null || string.IsNullOrEmpty(member) || item.GetType().GetProperty(member) == null
                ? null : item.GetType().GetProperty(member).GetValue(item, null);
        }

        static string Csv(object value)
        {
            string text = Convert.ToString(value, CultureInfo.CurrentCulture) ?? "";
            return text.IndexOfAny(new[] { ',', '"', '\n' }) >= 0 ? "\"" + text.Replace("\"", "\"\"") + "\"" : text;
        }
    }
}
