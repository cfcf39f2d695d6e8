// Stands in for ExcelLibrary.SpreadSheet (Workbook, Worksheet, Cell): the members the web order site
// calls. Save writes a BIFF8 .xls workbook through NPOI's HSSFWorkbook.
using System;
using System.Collections.Generic;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace ExcelLibrary.SpreadSheet
{
    public class Cell
    {
        public object Value { get; set; }

        public Cell(object value)
        {
            Value = value;
        }
    }

    public class CellCollection
    {
        internal readonly SortedDictionary<int, SortedDictionary<int, Cell>> Rows = new SortedDictionary<int, SortedDictionary<int, Cell>>();

        public Cell this[int row, int column]
        {
            get
            {
                SortedDictionary<int, Cell> r;
                Cell c;
                return Rows.TryGetValue(row, out r) && r.TryGetValue(column, out c) ? c : new Cell(null);
            }
            set
            {
                SortedDictionary<int, Cell> r;
                if (!Rows.TryGetValue(row, out r))
                {
                    r = new SortedDictionary<int, Cell>();
                    Rows[row] = r;
                }
                r[column] = value;
            }
        }
    }

    public class Worksheet
    {
        public string Name { get; set; }
        public CellCollection Cells { get; } = new CellCollection();

        public Worksheet(string name)
        {
            Name = name;
        }
    }

    public class Workbook
    {
        public List<Worksheet> Worksheets { get; } = new List<Worksheet>();

        public void Save(Stream stream)
        {
            var book = new HSSFWorkbook();
            foreach (Worksheet ws in Worksheets)
            {
                ISheet sheet = book.CreateSheet(ws.Name);
                foreach (var row in ws.Cells.Rows)
                {
                    IRow r = sheet.CreateRow(row.Key);
                    foreach (var col in row.Value)
                    {
                        ICell c = r.CreateCell(col.Key);
                        object v = col.Value == null ? null : col.Value.Value;
                        if (v == null || v is DBNull)
                            continue;
                        if (v is double || v is float || v is decimal || v is int || v is long || v is short)
                            c.SetCellValue(Convert.ToDouble(v));
                        else if (v is DateTime)
                            c.SetCellValue(((DateTime)v).ToString());
                        else
                            c.SetCellValue(v.ToString());
                    }
                }
            }
            var ms = new MemoryStream();
            book.Write(ms, true);
            ms.Position = 0;
            ms.CopyTo(stream);
        }
    }
}
