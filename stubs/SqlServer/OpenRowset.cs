// Stand-in for SQL Server's ad hoc OPENROWSET over the Excel OLE DB providers (Microsoft.Jet.OLEDB.4.0 with
// 'Excel 8.0;...;Database=<file>' for .xls, Microsoft.ACE.OLEDB.12.0 with 'Excel 12.0...' for .xls and .xlsx):
// the named sheet ([Sheet1$]) of the workbook, read with NPOI, as a rowset the way those providers give it:
// the first row as the column names (HDR=YES, their default), each column typed from its first 8 rows
// (float, nvarchar(255), datetime, bit; IMEX=1 makes a column of mixed values text).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace SqlServerStandIn
{
    partial class Executor
    {
        /// <summary>The rows the providers look at to type a column (the registry's TypeGuessRows).</summary>
        const int TypeGuessRows = 8;

        /// <summary>OPENROWSET('provider', 'provider string', [Sheet$]): the sheet loaded into a temp table, named for SQLite.</summary>
        public string OpenRowset(OpenRowsetTableReference o)
        {
            string provider = o.ProviderName?.Value ?? "";
            bool jet = provider.Equals("Microsoft.Jet.OLEDB.4.0", StringComparison.OrdinalIgnoreCase);
            if (!jet && !provider.Equals("Microsoft.ACE.OLEDB.12.0", StringComparison.OrdinalIgnoreCase))
                throw new TsqlError(7403, $"The OLE DB provider \"{provider}\" has not been registered.");
            var settings = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string part in (o.ProviderString?.Value ?? "").Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq > 0) settings[part.Substring(0, eq).Trim()] = part.Substring(eq + 1).Trim();
            }
            string file = Server.LocalPath(settings.TryGetValue("Database", out var db) ? db : o.DataSource?.Value);
            string sheetName = o.Object?.BaseIdentifier.Value ?? "";
            IWorkbook book;
            try
            {
                using var stream = File.OpenRead(file);
                // Jet 4.0 knows the Excel 97-2003 format only
                book = jet ? new HSSFWorkbook(stream) : WorkbookFactory.Create(stream);
            }
            catch (Exception)
            {
                throw new TsqlError(7303, $"Cannot initialize the data source object of OLE DB provider \"{provider}\" for linked server \"(null)\".");
            }
            ISheet sheet = sheetName.EndsWith("$") ? book.GetSheet(sheetName.Substring(0, sheetName.Length - 1)) : null;

            // the used range of the sheet
            var rows = new List<IRow>();
            for (int r = sheet?.FirstRowNum ?? 0; sheet != null && r <= sheet.LastRowNum; r++) rows.Add(sheet.GetRow(r));
            var used = rows.Where(r => r != null && r.LastCellNum > 0).ToList();
            int first = used.Count == 0 ? 0 : used.Min(r => (int)r.FirstCellNum), last = used.Count == 0 ? 0 : used.Max(r => (int)r.LastCellNum);
            bool header = !(settings.TryGetValue("HDR", out var hdr) && hdr.Equals("NO", StringComparison.OrdinalIgnoreCase));
            bool imex = settings.TryGetValue("IMEX", out var ix) && ix == "1";
            var names = new List<string>();
            for (int c = first; c < last; c++)
            {
                string name = header && rows.Count > 0 ? Convert.ToString(CellValue(rows[0]?.GetCell(c)), CultureInfo.InvariantCulture) : null;
                names.Add(string.IsNullOrEmpty(name) ? "F" + (c - first + 1) : name);
            }
            if (names.Count == 0)
                throw new TsqlError(7357, $"Cannot process the object \"{sheetName}\". The OLE DB provider \"{provider}\" for linked server \"(null)\" indicates that either the object has no columns or the current user does not have permissions on that object.");
            var data = rows.Skip(header ? 1 : 0).Select(r => names.Select((_, i) => CellValue(r?.GetCell(first + i))).ToArray()).ToList();
            var types = names.Select((_, i) => GuessType(data.Take(TypeGuessRows).Select(d => d[i]).Where(v => v != null).ToList(), imex)).ToList();

            string table = "temp." + Translator.Quote("#openrowset " + file + " " + sheetName);
            Raw("DROP TABLE IF EXISTS " + table);
            Raw("CREATE TEMP TABLE " + table.Substring(5) + " (" + string.Join(", ", names.Select((n, i) => Translator.Quote(n) + " " + types[i])) + ")");
            foreach (var d in data)
            {
                using var ins = _conn.CreateCommand();
                ins.CommandText = "INSERT INTO " + table + " VALUES (" + string.Join(",", d.Select((_, i) => "@c" + i)) + ")";
                for (int i = 0; i < d.Length; i++) ins.Parameters.AddWithValue("@c" + i, ToSqlite(AsType(d[i], types[i])) ?? DBNull.Value);
                ins.ExecuteNonQuery();
            }
            return table + " AS " + Translator.Quote(o.Alias?.Value ?? sheetName);
        }

        /// <summary>A cell's value as the providers read it: number, text, date (a number in a date format), boolean; a formula by its result.</summary>
        static object CellValue(ICell cell)
        {
            if (cell == null) return null;
            var type = cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
            switch (type)
            {
                case CellType.Numeric: return DateUtil.IsCellDateFormatted(cell) ? cell.DateCellValue : (object)cell.NumericCellValue;
                case CellType.String: return cell.StringCellValue == "" ? null : cell.StringCellValue;
                case CellType.Boolean: return cell.BooleanCellValue;
            }
            return null;
        }

        /// <summary>A column's type from its first rows: the one type they share; mixed: text under IMEX=1, else the most common.</summary>
        static string GuessType(List<object> sample, bool imex)
        {
            var kinds = sample.Select(TypeOf).ToList();
            if (kinds.Count == 0) return "nvarchar(255)";
            if (kinds.Distinct().Count() > 1 && imex) return "nvarchar(255)";
            return kinds.GroupBy(k => k).OrderByDescending(g => g.Count()).First().Key;
        }

        static string TypeOf(object v) => v is double ? "float" : v is DateTime ? "datetime" : v is bool ? "bit" : "nvarchar(255)";

        /// <summary>A value in its column's type: anything as text in a text column; a value of another type elsewhere is NULL.</summary>
        static object AsType(object v, string type)
        {
            if (v == null || TypeOf(v) == type) return v;
            if (type != "nvarchar(255)") return null;
            switch (v)
            {
                case double d: return d.ToString(CultureInfo.InvariantCulture);
                case DateTime t: return t.ToString(CultureInfo.InvariantCulture);
                case bool b: return b ? "TRUE" : "FALSE";
            }
            return v;
        }
    }
}
