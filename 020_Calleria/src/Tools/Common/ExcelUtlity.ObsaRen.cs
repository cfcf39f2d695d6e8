// Stands in for the maker's Excel helpers ExcelUtlity (a wrapper round Excel over COM) and DataTableToExcel,
// which are in no folder: they write the workbook as Excel 2003 XML (SpreadsheetML), which Excel opens as .xls,
// so no Excel is needed. Called members only (BinaryConvertion, MRDT).
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Security;
using System.Text;

namespace Calleria.Tools.Common
{
    public class ExcelUtlity
    {
        private class Sheet
        {
            public string Name;
            public SortedDictionary<int, SortedDictionary<int, string>> Rows = new SortedDictionary<int, SortedDictionary<int, string>>();
        }

        private List<Sheet> sheets;

        /// <summary>The worksheet being written; null until createWorksheet.</summary>
        public object excelSheet;

        public void CreateExcel()
        {
            sheets = new List<Sheet>();
            excelSheet = null;
        }

        /// <summary>Adds a worksheet with the column captions in row 1; writeCellValue then fills it.</summary>
        public void createWorksheet(string sheetName, string[] columnCaptions)
        {
            Sheet sheet = new Sheet() { Name = sheetName };
            sheets.Add(sheet);
            excelSheet = sheet;
            for (int c = 0; c < columnCaptions.Length; c++)
            {
                writeCellValue(1, c + 1, columnCaptions[c]);
            }
        }

        /// <summary>Row and column start at 1. A leading apostrophe keeps the text as it is, as in Excel.</summary>
        public void writeCellValue(int row, int column, string value)
        {
            Sheet sheet = (Sheet)excelSheet;
            if (!sheet.Rows.ContainsKey(row))
            {
                sheet.Rows[row] = new SortedDictionary<int, string>();
            }
            sheet.Rows[row][column] = value != null && value.StartsWith("'") ? value.Substring(1) : value;
        }

        /// <summary>Saves the workbook; a name without extension gets ".xls", as Excel's SaveAs does.</summary>
        public void saveExcel(string fileName)
        {
            if (Path.GetExtension(fileName).Equals(""))
            {
                fileName += ".xls";
            }
            StringBuilder xml = new StringBuilder();
            xml.AppendLine("<?xml version=\"1.0\"?>");
            xml.AppendLine("<?mso-application progid=\"Excel.Sheet\"?>");
            xml.AppendLine("<Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\" xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\">");
            foreach (Sheet sheet in sheets)
            {
                xml.AppendLine("<Worksheet ss:Name=\"" + SecurityElement.Escape(sheet.Name) + "\"><Table>");
                foreach (KeyValuePair<int, SortedDictionary<int, string>> row in sheet.Rows)
                {
                    xml.Append("<Row ss:Index=\"" + row.Key + "\">");
                    foreach (KeyValuePair<int, string> cell in row.Value)
                    {
                        xml.Append("<Cell ss:Index=\"" + cell.Key + "\"><Data ss:Type=\"String\">" + SecurityElement.Escape(cell.Value ?? "") + "</Data></Cell>");
                    }
                    xml.AppendLine("</Row>");
                }
                xml.AppendLine("</Table></Worksheet>");
            }
            xml.AppendLine("</Workbook>");
            File.WriteAllText(fileName, xml.ToString(), Encoding.UTF8);
        }

        public void exitExcel()
        {
            sheets = new List<Sheet>();
            excelSheet = null;
        }
    }

    public class DataTableToExcel
    {
        /// <summary>
        /// Writes the table (column names in row 1) as a workbook in a new file under folderPath and returns
        /// the file's bytes; the file is deleted again.
        /// </summary>
        public byte[] Covnert(string folderPath, DataTable dt)
        {
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }
            string fileName = Path.Combine(folderPath, Guid.NewGuid().ToString("N") + ".xls");
            ExcelUtlity excel = new ExcelUtlity();
            excel.CreateExcel();
            List<string> columns = new List<string>();
            foreach (DataColumn clm in dt.Columns)
            {
                columns.Add(clm.ColumnName);
            }
            excel.createWorksheet(string.IsNullOrEmpty(dt.TableName) ? "Data" : dt.TableName, columns.ToArray());
            for (int r = 0; r < dt.Rows.Count; r++)
            {
                for (int c = 0; c < dt.Columns.Count; c++)
                {
                    excel.writeCellValue(r + 2, c + 1, dt.Rows[r][c].ToString());
                }
            }
            excel.saveExcel(fileName);
            excel.exitExcel();
            byte[] bytes = File.ReadAllBytes(fileName);
            File.Delete(fileName);
            return bytes;
        }
    }
}
