using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using ExcelDataReader;

namespace GarreDor.Common
{
    /// <summary>
    /// Reads one sheet of an Excel (.xls/.xlsx) or CSV file into a DataTable (the package ExcelDataReader, in
    /// place of the OLEDB Jet/ACE provider): the first row gives the column names unless hdr says HDR=No (then
    /// F1, F2 ...). sheetName picks the sheet (the first when empty). A query "Select [col] As [name], ' ' As
    /// [name] ... from [&lt;&lt;SheetName&gt;&gt;]", or the bare select list, gives the columns of the result;
    /// an empty query returns the sheet as it is. Every value is read as text, so textColumn (the column that
    /// must keep its text, such as cheque or batch numbers) needs nothing more. Errors are shown and null returned.
    /// </summary>
    public static class ClsExcel
    {
        public static DataTable ImportExcelFile(string filePath, string sheetName, string query, string textColumn)
        {
            return ImportExcelFile(filePath, sheetName, query, textColumn, "");
        }

        public static DataTable ImportExcelFile(string filePath, string sheetName, string query, string textColumn, string hdr)
        {
            try
            {
                bool header = !hdr.Replace(" ", "").ToUpper().Contains("HDR=NO");
                DataTable sheet = ReadSheet(filePath, sheetName.Trim().TrimEnd('$'), header);
                if (query.Trim().Length == 0)
                {
                    return sheet;
                }
                return SelectColumns(sheet, query);
            }
            catch (Exception ex)
            {
                CommonUtil.WriteErrorLog(ex);
                AppMessages.DisplayAlertMessage(ex.Message);
                return null;
            }
        }

        private static DataTable ReadSheet(string filePath, string sheetName, bool header)
        {
            using (FileStream stream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (IExcelDataReader reader = filePath.ToLower().EndsWith(".csv") ? ExcelReaderFactory.CreateCsvReader(stream) : ExcelReaderFactory.CreateReader(stream))
            {
                while (sheetName.Length > 0 && !reader.Name.Equals(sheetName, StringComparison.OrdinalIgnoreCase))
                {
                    if (!reader.NextResult())
                    {
                        throw new Exception("The sheet " + sheetName + " is not in " + Path.GetFileName(filePath) + ".");
                    }
                }
                DataTable dt = new DataTable(reader.Name);
                bool firstRow = true;
                while (reader.Read())
                {
                    if (firstRow && header)
                    {
                        for (int i = 0; i < reader.FieldCount; i++)
                        {
                            string name = Convert.ToString(reader.GetValue(i)).Trim();
                            dt.Columns.Add(name.Length == 0 || dt.Columns.Contains(name) ? "F" + (i + 1) : name, typeof(string));
                        }
                        firstRow = false;
                        continue;
                    }
                    firstRow = false;
                    while (dt.Columns.Count < reader.FieldCount)
                    {
                        dt.Columns.Add("F" + (dt.Columns.Count + 1), typeof(string));
                    }
                    DataRow dr = dt.NewRow();
                    bool empty = true;
                    for (int i = 0; i < reader.FieldCount; i++)
                    {
                        string value = Convert.ToString(reader.GetValue(i));
                        dr[i] = value;
                        empty = empty && value.Length == 0;
                    }
                    if (!empty)
                    {
                        dt.Rows.Add(dr);
                    }
                }
                return dt;
            }
        }

        /// <summary>The select list of the query (items "[col] As [name]", "'text' As [name]" or "col") applied to the sheet.</summary>
        private static DataTable SelectColumns(DataTable sheet, string query)
        {
            string list = query.Trim();
            if (list.StartsWith("select ", StringComparison.OrdinalIgnoreCase))
            {
                list = list.Substring(7);
            }
            int from = TopLevelIndex(list, " from ");
            if (from >= 0)
            {
                list = list.Substring(0, from);
            }
            DataTable dt = new DataTable(sheet.TableName);
            List<KeyValuePair<string, string>> items = new List<KeyValuePair<string, string>>();
            foreach (string item in SplitTopLevel(list))
            {
                string expression = item.Trim();
                string alias = "";
                int asAt = TopLevelIndex(expression, " as ");
                if (asAt >= 0)
                {
                    alias = expression.Substring(asAt + 4).Trim().Trim('[', ']');
                    expression = expression.Substring(0, asAt).Trim();
                }
                if (expression.StartsWith("'"))
                {
                    items.Add(new KeyValuePair<string, string>("'", expression.Substring(1, expression.Length - 2).Replace("''", "'")));
                }
                else
                {
                    expression = expression.Trim('[', ']');
                    if (!sheet.Columns.Contains(expression))
                    {
                        throw new Exception("No value given for one or more required parameters: column " + expression + " is not in the sheet.");
                    }
                    items.Add(new KeyValuePair<string, string>("[", expression));
                }
                dt.Columns.Add(alias.Length > 0 ? alias : expression, typeof(string));
            }
            foreach (DataRow sr in sheet.Rows)
            {
                DataRow dr = dt.NewRow();
                for (int i = 0; i < items.Count; i++)
                {
                    dr[i] = items[i].Key == "'" ? items[i].Value : sr[items[i].Value];
                }
                dt.Rows.Add(dr);
            }
            return dt;
        }

        private static List<string> SplitTopLevel(string list)
        {
            List<string> items = new List<string>();
            int start = 0;
            for (int i = 0; i <= list.Length; i++)
            {
                if (i == list.Length || (list[i] == ',' && Outside(list, i)))
                {
                    if (list.Substring(start, i - start).Trim().Length > 0)
                    {
                        items.Add(list.Substring(start, i - start));
                    }
                    start = i + 1;
                }
            }
            return items;
        }

        private static int TopLevelIndex(string text, string word)
        {
            for (int i = text.IndexOf(word, StringComparison.OrdinalIgnoreCase); i >= 0; i = text.IndexOf(word, i + 1, StringComparison.OrdinalIgnoreCase))
            {
                if (Outside(text, i))
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>True when position at is outside [brackets] and 'quotes'.</summary>
        private static bool Outside(string text, int at)
        {
            bool quote = false, bracket = false;
            for (int i = 0; i < at; i++)
            {
                if (text[i] == '\'' && !bracket) quote = !quote;
                else if (text[i] == '[' && !quote) bracket = true;
                else if (text[i] == ']' && !quote) bracket = false;
            }
            return !quote && !bracket;
        }
    }
}
