// Stand-in for SQL Server's built-in functions and conversions (CONVERT/CAST styles, date arithmetic, string
// functions, metadata functions), registered as SQLite functions on each connection; and the typing of result
// columns for the TDS stream.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    static class Functions
    {
        public const string Version = "Microsoft SQL Server 2019 (RTM) - 15.0.2000.5 (X64) \n\tSep 24 2019 13:48:23 \n\tCopyright (C) 2019 Microsoft Corporation\n\tExpress Edition (64-bit) on Linux (stand-in)";
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
        const string Canon = "yyyy-MM-dd HH:mm:ss.fff";
        static readonly Regex CanonRx = new Regex(@"^\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2}\.\d{3}$", RegexOptions.Compiled);

        static object N(object v) => v is DBNull ? null : v;
        static object Out(object v) => v == null ? DBNull.Value : Executor.ToSqlite(v);

        public static void Register(Executor ex, SqliteConnection c)
        {
            c.CreateFunction("getdate", () => DateTime.Now.ToString(Canon, Inv));
            c.CreateFunction("getutcdate", () => DateTime.UtcNow.ToString(Canon, Inv));
            c.CreateFunction("sysdatetime", () => DateTime.Now.ToString(Canon, Inv));
            c.CreateFunction("current_timestamp", () => DateTime.Now.ToString(Canon, Inv));
            c.CreateFunction("tsql_len", (object v) => N(v) == null ? (object)DBNull.Value : (long)Str(v).TrimEnd(' ').Length);
            c.CreateFunction("datalength", (object v) => N(v) == null ? (object)DBNull.Value : v is byte[] b ? b.Length : v is string s ? (long)s.Length * 2 : 8L);
            c.CreateFunction("charindex", (object a, object b) => CharIndex(a, b, 1));
            c.CreateFunction("charindex", (object a, object b, object s) => CharIndex(a, b, Convert.ToInt32(N(s) ?? 1)));
            c.CreateFunction("patindex", (object p, object s) => PatIndex(p, s));
            c.CreateFunction("tsql_left", (object s, object n) => N(s) == null || N(n) == null ? (object)DBNull.Value : Left(Str(s), Convert.ToInt32(n)));
            c.CreateFunction("tsql_right", (object s, object n) => N(s) == null || N(n) == null ? (object)DBNull.Value : Right(Str(s), Convert.ToInt32(n)));
            c.CreateFunction("tsql_add", (object a, object b) => Out(Add(N(a), N(b))));
            c.CreateFunction("tsql_sub", (object a, object b) => Out(Subtract(N(a), N(b))));
            c.CreateFunction("tsql_convert", (object t, object v) => Out(ConvertTo((string)t, N(v), null, false)));
            c.CreateFunction("tsql_convert", (object t, object v, object s) => Out(ConvertTo((string)t, N(v), N(s) == null ? (int?)null : Convert.ToInt32(s), false)));
            c.CreateFunction("tsql_convert", (object t, object v, object s, object tr) => Out(ConvertTo((string)t, N(v), N(s) == null ? (int?)null : Convert.ToInt32(s), true)));
            c.CreateFunction("tsql_number", (string t, string s) => NumberText(t, s), true);
            c.CreateFunction("tsql_fixed", (object v, long scale) => N(v) is double || v is long ? Convert.ToDecimal(v, Inv).ToString("F" + scale, Inv) : v);
            c.CreateFunction("tsql_ceiling", (object v) => N(v) == null ? (object)DBNull.Value : Math.Ceiling(Convert.ToDouble(v, Inv)));
            c.CreateFunction("floor", (object v) => N(v) == null ? (object)DBNull.Value : Math.Floor(Convert.ToDouble(v, Inv)));
            c.CreateFunction("power", (object a, object b) => N(a) == null ? (object)DBNull.Value : Math.Pow(Convert.ToDouble(a, Inv), Convert.ToDouble(b, Inv)));
            c.CreateFunction("sqrt", (object a) => N(a) == null ? (object)DBNull.Value : Math.Sqrt(Convert.ToDouble(a, Inv)));
            c.CreateFunction("sign", (object a) => N(a) == null ? (object)DBNull.Value : (long)Math.Sign(Convert.ToDouble(a, Inv)));
            c.CreateFunction("rand", () => Random.Shared.NextDouble());
            c.CreateFunction("rand", (object s) => Random.Shared.NextDouble());
            c.CreateFunction("dateadd", (object p, object n, object d) => N(d) == null || N(n) == null ? (object)DBNull.Value : DateAdd(Str(p), Convert.ToDouble(n, Inv), ToDate(d)).ToString(Canon, Inv));
            c.CreateFunction("datediff", (object p, object a, object b) => N(a) == null || N(b) == null ? (object)DBNull.Value : DateDiff(Str(p), ToDate(a), ToDate(b)));
            c.CreateFunction("datepart", (object p, object d) => N(d) == null ? (object)DBNull.Value : DatePart(Str(p), ToDate(d)));
            c.CreateFunction("datename", (object p, object d) => N(d) == null ? (object)DBNull.Value : DateName(Str(p), ToDate(d)));
            c.CreateFunction("year", (object d) => N(d) == null ? (object)DBNull.Value : (long)ToDate(d).Year);
            c.CreateFunction("month", (object d) => N(d) == null ? (object)DBNull.Value : (long)ToDate(d).Month);
            c.CreateFunction("day", (object d) => N(d) == null ? (object)DBNull.Value : (long)ToDate(d).Day);
            c.CreateFunction("eomonth", (object d) => { if (N(d) == null) return (object)DBNull.Value; var x = ToDate(d); return new DateTime(x.Year, x.Month, DateTime.DaysInMonth(x.Year, x.Month)).ToString(Canon, Inv); });
            c.CreateFunction("isdate", (object d) => N(d) != null && TryDate(d, out _) ? 1L : 0L);
            c.CreateFunction("isnumeric", (object v) => N(v) != null && (v is long || v is double || decimal.TryParse(Str(v).Trim(), NumberStyles.Float | NumberStyles.AllowCurrencySymbol, Inv, out _)) ? 1L : 0L);
            c.CreateFunction("newid", () => Guid.NewGuid().ToString().ToUpperInvariant());
            c.CreateFunction("replicate", (object s, object n) => N(s) == null || N(n) == null ? (object)DBNull.Value : string.Concat(Enumerable.Repeat(Str(s), Math.Max(0, Convert.ToInt32(n)))));
            c.CreateFunction("space", (object n) => N(n) == null ? (object)DBNull.Value : new string(' ', Math.Max(0, Convert.ToInt32(n))));
            c.CreateFunction("reverse", (object s) => N(s) == null ? (object)DBNull.Value : new string(Str(s).Reverse().ToArray()));
            c.CreateFunction("stuff", (object s, object st, object len, object rep) => Stuff(N(s), N(st), N(len), N(rep)));
            c.CreateFunction("str", (object v) => N(v) == null ? (object)DBNull.Value : Math.Round(Convert.ToDouble(v, Inv)).ToString(Inv).PadLeft(10));
            c.CreateFunction("str", (object v, object l) => N(v) == null ? (object)DBNull.Value : Math.Round(Convert.ToDouble(v, Inv)).ToString(Inv).PadLeft(Convert.ToInt32(l)));
            c.CreateFunction("str", (object v, object l, object d) => N(v) == null ? (object)DBNull.Value : Convert.ToDouble(v, Inv).ToString("F" + Convert.ToInt32(d), Inv).PadLeft(Convert.ToInt32(l)));
            c.CreateFunction("quotename", (object s) => N(s) == null ? (object)DBNull.Value : "[" + Str(s).Replace("]", "]]") + "]");
            c.CreateFunction("concat", args => string.Concat(args.Select(a => N(a) == null ? "" : Str(a))));
            c.CreateFunction("concat_ws", args => string.Join(Str(args[0]), args.Skip(1).Where(a => N(a) != null).Select(Str)));
            c.CreateFunction("format", (object v, object f) => N(v) == null ? (object)DBNull.Value : Format(v, Str(f)));
            c.CreateFunction("choose", args => { int i = Convert.ToInt32(N(args[0]) ?? 0); return i >= 1 && i < args.Length ? args[i] : DBNull.Value; });
            c.CreateFunction("db_name", () => ex.Database);
            c.CreateFunction("file_name", (object id) => N(id) == null ? (object)DBNull.Value : Convert.ToInt64(id) == 1 ? ex.Database : Convert.ToInt64(id) == 2 ? ex.Database + "_log" : (object)DBNull.Value);
            c.CreateFunction("file_id", (object n) => Str(n) == ex.Database ? 1L : Str(n) == ex.Database + "_log" ? 2L : (object)DBNull.Value);
            c.CreateFunction("db_name", (object id) => (object)ex.Server.Databases().Select(d => d.Key).ElementAtOrDefault(Convert.ToInt32(N(id) ?? 0) - 1) ?? DBNull.Value);
            c.CreateFunction("db_id", () => (long)ex.Server.DatabaseId(ex.Database));
            c.CreateFunction("db_id", (object n) => { int id = ex.Server.DatabaseId(Str(n)); return id == 0 ? (object)DBNull.Value : (long)id; });
            c.CreateFunction("object_id", (object n) => ObjectId(ex, N(n), null));
            c.CreateFunction("object_id", (object n, object t) => ObjectId(ex, N(n), Str(t)));
            c.CreateFunction("object_name", (object id) => ObjectName(ex, N(id)));
            c.CreateFunction("object_name", (object id, object db) => ObjectName(ex, N(id)));
            c.CreateFunction("tsql_objid", (object n) => (long)Catalog.Id(Str(n)));
            c.CreateFunction("tsql_canon", (object v) => N(v) is string s && TryDate(s, out var d) ? d.ToString(Canon, Inv) : v);
            c.CreateFunction("type_name", (object id) => N(id) == null ? (object)DBNull.Value : (object)Catalog.TypeName(ex, Convert.ToInt64(id)) ?? DBNull.Value);
            c.CreateFunction("odbcprec", (object t, object len, object prec) =>
            {
                string n = N(t) == null ? null : Catalog.TypeName(ex, Convert.ToInt64(t));
                if (n != null && (n.Contains("char") || n.Contains("binary"))) { long l = Convert.ToInt64(len); return n.StartsWith("n") && l > 0 ? l / 2 : l; }
                return N(prec) ?? DBNull.Value;
            });
            c.CreateFunction("odbcscale", (object t, object scale) => N(scale) ?? DBNull.Value);
            c.CreateFunction("type_id", (object n) =>
            {
                string t = Executor.BareName(Str(n) ?? "", out _);
                int id = Catalog.TypeId(t);
                if (Catalog.BaseType(t) == t.ToLowerInvariant() && id != 231 || t.Equals("nvarchar", StringComparison.OrdinalIgnoreCase)) return (long)id;
                return ex.ModuleText(t, "TT") != null ? (long)Catalog.Id(t) : (object)DBNull.Value;
            });
            c.CreateFunction("tsql_typeid", (object t) => (long)Catalog.TypeId(Str(t)));
            c.CreateFunction("tsql_maxlen", (object t) => (long)Catalog.MaxLength(Str(t)));
            c.CreateFunction("tsql_basetype", (object t) => Catalog.BaseType(Str(t)));
            c.CreateFunction("tsql_charlen", (object t) => { int l = Catalog.MaxLength(Str(t)); return (long)(l > 0 && Catalog.BaseType(Str(t)).StartsWith("n") ? l / 2 : l); });
            c.CreateFunction("objectproperty", (object id, object p) => ObjectName(ex, N(id)) is string ? 1L : (object)DBNull.Value);
            c.CreateFunction("col_length", (object t, object col) => ColLength(ex, Str(t), Str(col)));
            c.CreateFunction("user_name", () => "dbo");
            c.CreateFunction("user_name", (object id) => "dbo");
            c.CreateFunction("suser_sname", () => ex.Session.Login);
            c.CreateFunction("suser_sname", (object id) => ex.Session.Login);
            c.CreateFunction("suser_name", () => ex.Session.Login);
            c.CreateFunction("system_user", () => ex.Session.Login);
            c.CreateFunction("host_name", () => ex.Session.Host);
            c.CreateFunction("app_name", () => ex.Session.App);
            c.CreateFunction("is_srvrolemember", (object r) => 1L);
            c.CreateFunction("is_srvrolemember", (object r, object l) => 1L);
            c.CreateFunction("is_member", (object r) => 1L);
            c.CreateFunction("has_dbaccess", (object d) => ex.Server.DatabaseExists(Str(d)) ? 1L : 0L);
            c.CreateFunction("serverproperty", (object p) => ServerProperty(ex, Str(p)));
            c.CreateFunction("databasepropertyex", (object d, object p) => DatabaseProperty(ex, Str(d), Str(p)));
            c.CreateFunction("error_message", () => (object)ex.Caught?.Message ?? DBNull.Value);
            c.CreateFunction("error_number", () => ex.Caught == null ? (object)DBNull.Value : (long)ex.Caught.Number);
            c.CreateFunction("error_severity", () => ex.Caught == null ? (object)DBNull.Value : (long)ex.Caught.Class);
            c.CreateFunction("error_state", () => ex.Caught == null ? (object)DBNull.Value : (long)ex.Caught.State);
            c.CreateFunction("error_line", () => ex.Caught == null ? (object)DBNull.Value : (long)ex.Caught.Line);
            c.CreateFunction("error_procedure", () => (object)ex.Caught?.Proc ?? DBNull.Value);
            c.CreateFunction("checksum", args => (long)string.Join("|", args.Select(a => Str(N(a)))).GetHashCode());
            c.CreateFunction("binary_checksum", args => (long)string.Join("|", args.Select(a => Str(N(a)))).GetHashCode());
        }

        public static string Str(object v)
        {
            switch (v)
            {
                case null: case DBNull _: return null;
                case string s: return s;
                case double d: return d.ToString("0.############", Inv);
                case byte[] b: return Encoding.UTF8.GetString(b);
                case DateTime t: return t.ToString(Canon, Inv);
                case decimal m: return m.ToString(Inv);
            }
            return Convert.ToString(v, Inv);
        }

        public static object Display(object v) => v is double d ? d.ToString("0.############", Inv) : v;

        static object CharIndex(object find, object s, int start)
        {
            if (N(find) == null || N(s) == null) return DBNull.Value;
            string f = Str(find), t = Str(s);
            if (start < 1) start = 1;
            if (start > t.Length) return 0L;
            return (long)(t.IndexOf(f, start - 1, StringComparison.OrdinalIgnoreCase) + 1);
        }

        static object PatIndex(object pat, object s)
        {
            if (N(pat) == null || N(s) == null) return DBNull.Value;
            string p = Str(pat).Trim('%');
            var inner = new Regex(Regex.Escape(p).Replace("_", ".").Replace(@"\[", "[").Replace(@"\]", "]"), RegexOptions.IgnoreCase);
            var m = inner.Match(Str(s));
            return m.Success ? (long)(m.Index + 1) : 0L;
        }

        static string Left(string s, int n) => n <= 0 ? "" : s.Length <= n ? s : s.Substring(0, n);
        static string Right(string s, int n) => n <= 0 ? "" : s.Length <= n ? s : s.Substring(s.Length - n);

        static object Stuff(object s, object st, object len, object rep)
        {
            if (s == null || st == null || len == null) return DBNull.Value;
            string x = Str(s); int start = Convert.ToInt32(st), l = Convert.ToInt32(len);
            if (start < 1 || start > x.Length || l < 0) return DBNull.Value;
            int del = Math.Min(l, x.Length - start + 1);
            return x.Substring(0, start - 1) + (Str(rep) ?? "") + x.Substring(start - 1 + del);
        }

        static object Format(object v, string f)
        {
            if (v is string s && TryDate(s, out var d) && CanonRx.IsMatch(s)) return d.ToString(f, Inv);
            if (v is long l) return l.ToString(f, Inv);
            if (v is double x) return x.ToString(f, Inv);
            return Str(v);
        }

        public static object Add(object a, object b)
        {
            if (a == null || b == null) return null;
            if (a is string sa && b is string sb) return sa + sb;
            if (a is byte[] || b is byte[]) return Str(a) + Str(b);
            if (a is DateTime da) return da.AddDays(Convert.ToDouble(b, Inv));
            // a datetime (kept as its canonical text) plus a number of days is a datetime
            if (a is string sd && CanonRx.IsMatch(sd)) return ToDate(sd).AddDays(Convert.ToDouble(b, Inv));
            return Arith(a, b, '+');
        }

        /// <summary>a - b: a datetime minus a number of days is a datetime; minus a datetime, the time between from 1900-01-01.</summary>
        public static object Subtract(object a, object b)
        {
            if (a is string sd && CanonRx.IsMatch(sd) && b != null)
                return b is string bd && CanonRx.IsMatch(bd) ? Base1900 + (ToDate(sd) - ToDate(bd)) : ToDate(sd).AddDays(-Convert.ToDouble(b, Inv));
            return Arith(a, b, '-');
        }

        public static object Arith(object a, object b, char op)
        {
            if (a == null || b == null) return null;
            object na = Num(a), nb = Num(b);
            if (na is long x && nb is long y)
                return op switch { '+' => x + y, '-' => x - y, '*' => x * y, _ => y == 0 ? throw new TsqlError(8134, "Divide by zero error encountered.") : x / y };
            if (na is decimal || nb is decimal)
            {
                decimal p = Convert.ToDecimal(na, Inv), q = Convert.ToDecimal(nb, Inv);
                return op switch { '+' => p + q, '-' => p - q, '*' => p * q, _ => q == 0 ? throw new TsqlError(8134, "Divide by zero error encountered.") : p / q };
            }
            double m = Convert.ToDouble(na, Inv), n = Convert.ToDouble(nb, Inv);
            return op switch { '+' => m + n, '-' => m - n, '*' => m * n, _ => m / n };
        }

        static object Num(object v)
        {
            switch (v)
            {
                case long _: case double _: case decimal _: return v;
                case int i: return (long)i;
                case bool b: return b ? 1L : 0L;
                case string s:
                    s = s.Trim();
                    if (long.TryParse(s, NumberStyles.Integer, Inv, out var l)) return l;
                    if (double.TryParse(s, NumberStyles.Float, Inv, out var d)) return d;
                    throw new TsqlError(245, $"Conversion failed when converting the varchar value '{s}' to data type int.");
            }
            return Convert.ToDouble(v, Inv);
        }

        // ---------- dates ----------

        static readonly DateTime Base1900 = new DateTime(1900, 1, 1);
        static readonly string[] DateFormats = {
            Canon, "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm", "yyyy-MM-dd", "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-ddTHH:mm:ss.fff", "yyyy-MM-ddTHH:mm:ss.FFFFFFF",
            "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyyMMdd", "yyyyMMdd HH:mm:ss", "MM/dd/yyyy", "M/d/yyyy", "MM/dd/yyyy HH:mm:ss", "M/d/yyyy h:mm:ss tt", "MMM d yyyy h:mmtt", "MMM dd yyyy hh:mmtt", "dd MMM yyyy", "d MMM yyyy", "yyyy/MM/dd", "yyyy.MM.dd", "HH:mm:ss", "HH:mm" };

        public static bool TryDate(object v, out DateTime d)
        {
            d = default;
            switch (v)
            {
                case DateTime t: d = t; return true;
                case long l: d = Base1900.AddDays(l); return true;
                case double x: d = Base1900.AddDays(x); return true;
                case string s:
                    s = s.Trim();
                    if (DateTime.TryParseExact(s, DateFormats, Inv, DateTimeStyles.AllowWhiteSpaces, out d)) return true;
                    return DateTime.TryParse(s, Inv, DateTimeStyles.AllowWhiteSpaces, out d);
            }
            return false;
        }

        public static DateTime ToDate(object v)
        {
            if (TryDate(v, out var d)) return d;
            throw new TsqlError(241, "Conversion failed when converting date and/or time from character string.");
        }

        static string Part(string p)
        {
            switch (p.ToLowerInvariant())
            {
                case "yy": case "yyyy": case "year": return "year";
                case "qq": case "q": case "quarter": return "quarter";
                case "mm": case "m": case "month": return "month";
                case "dy": case "y": case "dayofyear": return "dayofyear";
                case "dd": case "d": case "day": return "day";
                case "wk": case "ww": case "week": return "week";
                case "dw": case "w": case "weekday": return "weekday";
                case "hh": case "hour": return "hour";
                case "mi": case "n": case "minute": return "minute";
                case "ss": case "s": case "second": return "second";
                case "ms": case "millisecond": return "millisecond";
            }
            return p.ToLowerInvariant();
        }

        static DateTime DateAdd(string p, double n, DateTime d)
        {
            int i = (int)Math.Truncate(n);
            switch (Part(p))
            {
                case "year": return d.AddYears(i);
                case "quarter": return d.AddMonths(3 * i);
                case "month": return d.AddMonths(i);
                case "week": return d.AddDays(7 * i);
                case "hour": return d.AddHours(i);
                case "minute": return d.AddMinutes(i);
                case "second": return d.AddSeconds(i);
                case "millisecond": return d.AddMilliseconds(i);
                default: return d.AddDays(i);
            }
        }

        static long DateDiff(string p, DateTime a, DateTime b)
        {
            switch (Part(p))
            {
                case "year": return b.Year - a.Year;
                case "quarter": return (b.Year - a.Year) * 4 + (b.Month - 1) / 3 - (a.Month - 1) / 3;
                case "month": return (b.Year - a.Year) * 12 + b.Month - a.Month;
                case "week": return (long)((b.Date.AddDays(-(int)b.DayOfWeek) - a.Date.AddDays(-(int)a.DayOfWeek)).TotalDays / 7);
                case "hour": return (Trunc(b, TimeSpan.TicksPerHour) - Trunc(a, TimeSpan.TicksPerHour)) / TimeSpan.TicksPerHour;
                case "minute": return (Trunc(b, TimeSpan.TicksPerMinute) - Trunc(a, TimeSpan.TicksPerMinute)) / TimeSpan.TicksPerMinute;
                case "second": return (Trunc(b, TimeSpan.TicksPerSecond) - Trunc(a, TimeSpan.TicksPerSecond)) / TimeSpan.TicksPerSecond;
                case "millisecond": return (long)(b - a).TotalMilliseconds;
                default: return (long)(b.Date - a.Date).TotalDays;
            }
        }

        static long Trunc(DateTime d, long unit) => d.Ticks / unit * unit;

        static long DatePart(string p, DateTime d)
        {
            switch (Part(p))
            {
                case "year": return d.Year;
                case "quarter": return (d.Month - 1) / 3 + 1;
                case "month": return d.Month;
                case "dayofyear": return d.DayOfYear;
                case "week": return (d.DayOfYear + (int)new DateTime(d.Year, 1, 1).DayOfWeek - 1) / 7 + 1;
                case "weekday": return (int)d.DayOfWeek + 1;
                case "hour": return d.Hour;
                case "minute": return d.Minute;
                case "second": return d.Second;
                case "millisecond": return d.Millisecond;
                default: return d.Day;
            }
        }

        static string DateName(string p, DateTime d)
        {
            switch (Part(p))
            {
                case "month": return d.ToString("MMMM", Inv);
                case "weekday": return d.ToString("dddd", Inv);
            }
            return DatePart(p, d).ToString(Inv);
        }

        static string DateStyle(DateTime d, int style)
        {
            switch (style)
            {
                case 0: case 100: return d.ToString("MMM dd yyyy h:mmtt", Inv).Replace(" 0", "  ");
                case 1: return d.ToString("MM/dd/yy", Inv);
                case 101: return d.ToString("MM/dd/yyyy", Inv);
                case 2: return d.ToString("yy.MM.dd", Inv);
                case 102: return d.ToString("yyyy.MM.dd", Inv);
                case 3: return d.ToString("dd/MM/yy", Inv);
                case 103: return d.ToString("dd/MM/yyyy", Inv);
                case 4: return d.ToString("dd.MM.yy", Inv);
                case 104: return d.ToString("dd.MM.yyyy", Inv);
                case 5: return d.ToString("dd-MM-yy", Inv);
                case 105: return d.ToString("dd-MM-yyyy", Inv);
                case 6: return d.ToString("dd MMM yy", Inv);
                case 106: return d.ToString("dd MMM yyyy", Inv);
                case 7: return d.ToString("MMM dd, yy", Inv);
                case 107: return d.ToString("MMM dd, yyyy", Inv);
                case 8: case 108: case 24: return d.ToString("HH:mm:ss", Inv);
                case 9: case 109: return d.ToString("MMM dd yyyy h:mm:ss:ffftt", Inv);
                case 10: return d.ToString("MM-dd-yy", Inv);
                case 110: return d.ToString("MM-dd-yyyy", Inv);
                case 11: return d.ToString("yy/MM/dd", Inv);
                case 111: return d.ToString("yyyy/MM/dd", Inv);
                case 12: return d.ToString("yyMMdd", Inv);
                case 112: return d.ToString("yyyyMMdd", Inv);
                case 13: case 113: return d.ToString("dd MMM yyyy HH:mm:ss:fff", Inv);
                case 14: case 114: return d.ToString("HH:mm:ss:fff", Inv);
                case 20: case 120: return d.ToString("yyyy-MM-dd HH:mm:ss", Inv);
                case 21: case 121: case 25: return d.ToString(Canon, Inv);
                case 22: return d.ToString("MM/dd/yy h:mm:ss tt", Inv);
                case 23: return d.ToString("yyyy-MM-dd", Inv);
                case 126: case 127: return d.ToString("yyyy-MM-ddTHH:mm:ss.fff", Inv);
                case 130: case 131: return d.ToString("dd MMM yyyy hh:mm:ss:ffftt", Inv);
            }
            return d.ToString(Canon, Inv);
        }

        static DateTime ParseStyled(string s, int style)
        {
            s = s.Trim();
            string[] f = style switch
            {
                103 => new[] { "dd/MM/yyyy", "d/M/yyyy", "dd/MM/yyyy HH:mm:ss", "d/M/yyyy H:mm:ss", "dd/MM/yyyy HH:mm" },
                3 => new[] { "dd/MM/yy", "d/M/yy" },
                104 => new[] { "dd.MM.yyyy" },
                105 => new[] { "dd-MM-yyyy", "d-M-yyyy", "dd-MM-yyyy HH:mm:ss" },
                101 => new[] { "MM/dd/yyyy", "M/d/yyyy" },
                106 => new[] { "dd MMM yyyy", "d MMM yyyy" },
                110 => new[] { "MM-dd-yyyy" },
                112 => new[] { "yyyyMMdd" },
                _ => null
            };
            if (f != null && DateTime.TryParseExact(s, f, Inv, DateTimeStyles.AllowWhiteSpaces, out var d)) return d;
            return ToDate(s);
        }

        // ---------- CONVERT / CAST ----------

        public static object ConvertTo(string type, object v, int? style, bool tryMode)
        {
            if (v == null) return null;
            try { return ConvertCore(type, v, style); }
            catch (TsqlError) when (tryMode) { return null; }
            catch (Exception e) when (!(e is TsqlError))
            {
                if (tryMode) return null;
                throw new TsqlError(245, $"Conversion failed when converting the value '{Str(v)}' to data type {type}.");
            }
        }

        static object ConvertCore(string type, object v, int? style)
        {
            string t = type.ToLowerInvariant();
            int? len = null; int scale = 0;
            int paren = t.IndexOf('(');
            if (paren > 0)
            {
                var args = t.Substring(paren + 1).TrimEnd(')').Split(',');
                if (args[0].Trim() == "max" || args[0].Trim() == "-1") len = null; else len = int.Parse(args[0].Trim(), Inv);
                if (args.Length > 1) scale = int.Parse(args[1].Trim(), Inv);
                t = t.Substring(0, paren).Trim();
            }
            switch (t)
            {
                case "int": case "bigint": case "smallint": case "tinyint":
                    {
                        if (v is bool b) return b ? 1L : 0L;
                        if (v is DateTime dt) return (long)(dt - Base1900).TotalDays;
                        if (v is string s)
                        {
                            s = s.Trim();
                            if (s == "") return 0L;
                            if (long.TryParse(s, NumberStyles.AllowLeadingSign, Inv, out var l)) return l;
                            throw new TsqlError(245, $"Conversion failed when converting the varchar value '{s}' to data type {t}.");
                        }
                        if (v is double d) return (long)Math.Truncate(d);
                        if (v is decimal m) return (long)Math.Truncate(m);
                        return Convert.ToInt64(v, Inv);
                    }
                case "bit":
                    if (v is string bs) { bs = bs.Trim(); if (bs.Equals("true", StringComparison.OrdinalIgnoreCase)) return true; if (bs.Equals("false", StringComparison.OrdinalIgnoreCase)) return false; return decimal.Parse(bs, NumberStyles.Float, Inv) != 0; }
                    return Convert.ToDouble(v, Inv) != 0;
                case "decimal": case "numeric": case "money": case "smallmoney":
                    {
                        if (t.EndsWith("money")) scale = 4;
                        else if (paren < 0) scale = 0;
                        decimal m = v is string s ? decimal.Parse(s.Trim(), NumberStyles.Float | NumberStyles.AllowCurrencySymbol, Inv) : v is bool b ? (b ? 1 : 0) : Convert.ToDecimal(v, Inv);
                        return Math.Round(m, scale, MidpointRounding.AwayFromZero);
                    }
                case "float": case "real":
                    return v is string fs ? double.Parse(fs.Trim(), NumberStyles.Float, Inv) : Convert.ToDouble(v, Inv);
                case "datetime": case "smalldatetime": case "datetime2": case "date": case "datetimeoffset":
                    {
                        DateTime d = v is string s && style.HasValue ? ParseStyled(s, style.Value) : ToDate(v);
                        if (t == "date") d = d.Date;
                        if (t == "smalldatetime") d = new DateTime(d.Year, d.Month, d.Day, d.Hour, d.Minute, 0);
                        return d;
                    }
                case "time":
                    return ToDate(v).ToString("HH:mm:ss", Inv);
                case "uniqueidentifier":
                    return Guid.Parse(Str(v));
                case "varbinary": case "binary": case "image": case "timestamp": case "rowversion":
                    return v is byte[] ? v : Encoding.Unicode.GetBytes(Str(v));
                case "char": case "varchar": case "nchar": case "nvarchar": case "text": case "ntext": case "sysname": case "xml":
                    {
                        string s;
                        if (v is DateTime dt) s = DateStyle(dt, style ?? 0);
                        else if (v is string vs && style.HasValue && CanonRx.IsMatch(vs)) s = DateStyle(ToDate(vs), style.Value);
                        else if (v is double d) s = style == null || style == 0 ? d.ToString("0.#####", Inv) : d.ToString("R", Inv);
                        else if (v is bool bl) s = bl ? "1" : "0";
                        else if (v is byte[] bb) s = style == 1 || style == 2 ? (style == 1 ? "0x" : "") + Convert.ToHexString(bb) : Encoding.UTF8.GetString(bb);
                        else s = Str(v);
                        int max = len ?? (paren < 0 && t != "text" && t != "ntext" && t != "xml" ? 30 : int.MaxValue);
                        if (t == "char" || t == "nchar") { if (len.HasValue) s = s.PadRight(len.Value); }
                        return s.Length > max ? s.Substring(0, max) : s;
                    }
            }
            return v;
        }

        static readonly string[] NumberTypes = { "int", "bigint", "smallint", "tinyint", "bit", "decimal", "numeric", "money", "smallmoney", "float", "real" };

        public static bool IsNumber(string type) => NumberTypes.Contains(type.Split('(')[0]);

        /// <summary>
        /// Text written to a numeric column (the CHECK of the column, for text SQLite could not read as a number): SQL Server
        /// converts it or fails the statement, 245 for int and bit, 235 for money, 8114 otherwise; '' is 0 but for decimal.
        /// </summary>
        static long NumberText(string type, string s)
        {
            string t = type.Split('(')[0];
            bool dec = t == "decimal" || t == "numeric";
            if (s.Trim() == "" ? !dec : ConvertTo(type, s, null, true) != null) return 1;
            if (t.EndsWith("money")) throw new TsqlError(235, $"Cannot convert a char value to {t}. The char value has incorrect syntax.");
            if (t == "int" || t == "smallint" || t == "tinyint" || t == "bit") throw new TsqlError(245, $"Conversion failed when converting the varchar value '{s}' to data type {t}.");
            throw new TsqlError(8114, $"Error converting data type varchar to {(dec ? "numeric" : t)}.");
        }

        // ---------- metadata ----------

        static object ObjectId(Executor ex, object name, string type)
        {
            if (name == null) return DBNull.Value;
            string db;
            string n = Executor.BareName(Str(name), out db);
            if (db == null) { var parts = Str(name).Split('.'); if (parts.Length >= 3) db = parts[0].Trim('[', ']'); }
            bool temp = n.StartsWith("#");
            using var cmd = ex.Conn.CreateCommand();
            if (temp) cmd.CommandText = "SELECT count(*) FROM temp.sqlite_master WHERE name = @n COLLATE NOCASE";
            else if (db != null && !db.Equals(ex.Database, StringComparison.OrdinalIgnoreCase))
            {
                if (!ex.Server.DatabaseExists(db)) return DBNull.Value;
                string alias = ex.AttachAs(db);
                cmd.CommandText = $"SELECT (SELECT count(*) FROM {alias}.sqlite_master WHERE name = @n COLLATE NOCASE AND type IN ('table','view')) + (SELECT count(*) FROM {alias}.__tsql_modules WHERE name = @n)";
            }
            else cmd.CommandText = "SELECT (SELECT count(*) FROM main.sqlite_master WHERE name = @n COLLATE NOCASE AND type IN ('table','view')) + (SELECT count(*) FROM main.__tsql_modules WHERE name = @n" +
                    (type != null ? " AND type = @t" : "") + ")";
            cmd.Parameters.AddWithValue("@n", n);
            if (type != null) cmd.Parameters.AddWithValue("@t", type.Trim().ToUpperInvariant());
            long c = Convert.ToInt64(cmd.ExecuteScalar());
            if (c > 0 && type != null && !temp)
            {
                // a table or view asked for as 'U'/'V' only
                string tt = type.Trim().ToUpperInvariant();
                if (tt == "U" || tt == "V")
                {
                    cmd.CommandText = "SELECT count(*) FROM main.sqlite_master WHERE name = @n COLLATE NOCASE AND type = @k";
                    cmd.Parameters.AddWithValue("@k", tt == "U" ? "table" : "view");
                    c = Convert.ToInt64(cmd.ExecuteScalar());
                }
            }
            return c > 0 ? (long)Catalog.Id(n) : (object)DBNull.Value;
        }

        static object ObjectName(Executor ex, object id)
        {
            if (id == null) return DBNull.Value;
            long want = Convert.ToInt64(id);
            using var cmd = ex.Conn.CreateCommand();
            cmd.CommandText = "SELECT name FROM main.sqlite_master UNION ALL SELECT name FROM main.__tsql_modules";
            using var r = cmd.ExecuteReader();
            while (r.Read()) if (Catalog.Id(r.GetString(0)) == want) return r.GetString(0);
            return DBNull.Value;
        }

        static object ColLength(Executor ex, string table, string col)
        {
            var type = ex.DeclaredType(Executor.BareName(table, out _), col);
            if (type == null) return DBNull.Value;
            return (long)Catalog.MaxLength(type);
        }

        static object ServerProperty(Executor ex, string p)
        {
            switch ((p ?? "").ToLowerInvariant())
            {
                case "productversion": return "15.0.2000.5";
                case "productlevel": return "RTM";
                case "productmajorversion": return "15";
                case "edition": return "Express Edition (64-bit)";
                case "engineedition": return 4L;
                case "machinename": case "servername": case "computernamephysicalnetbios": return ex.Server.Name;
                case "instancename": return DBNull.Value;
                case "collation": return "SQL_Latin1_General_CP1_CI_AS";
                case "isclustered": case "isfulltextinstalled": case "isintegratedsecurityonly": case "issingleuser": return 0L;
                case "processid": return (long)Environment.ProcessId;
                case "instancedefaultdatapath": case "instancedefaultlogpath": case "instancedefaultbackuppath": return ex.Server.DataDir + "/";
            }
            return DBNull.Value;
        }

        static object DatabaseProperty(Executor ex, string db, string p)
        {
            if (!ex.Server.DatabaseExists(db)) return DBNull.Value;
            switch ((p ?? "").ToLowerInvariant())
            {
                case "status": return "ONLINE";
                case "useraccess": return ex.Server.SingleUser(db) ? "SINGLE_USER" : "MULTI_USER";
                case "recovery": return "SIMPLE";
                case "updateability": return "READ_WRITE";
                case "collation": return "SQL_Latin1_General_CP1_CI_AS";
                case "version": return 904L;
            }
            return DBNull.Value;
        }

        // ---------- result column types ----------

        public static TdsType ColumnType(string declared, List<object[]> rows, int i)
        {
            string d = (declared ?? "").ToLowerInvariant();
            int paren = d.IndexOf('(');
            string baseType = paren > 0 ? d.Substring(0, paren).Trim() : d.Trim();
            bool anyLong = rows.Any(r => r[i] is string s && s.Length > 4000) || rows.Any(r => r[i] is byte[] b && b.Length > 8000);
            switch (baseType)
            {
                case "bigint": return TdsType.Int(8);
                case "smallint": return TdsType.Int(2);
                case "tinyint": return TdsType.Int(1);
                case "int": case "integer":
                    return rows.Any(r => r[i] is long l && (l > int.MaxValue || l < int.MinValue)) ? TdsType.Int(8) : TdsType.Int(4);
                case "bit": return TdsType.Bit();
                case "decimal": case "numeric":
                    {
                        int p = 18, s = 0;
                        if (paren > 0)
                        {
                            var a = d.Substring(paren + 1).TrimEnd(')').Split(',');
                            int.TryParse(a[0], out p); if (a.Length > 1) int.TryParse(a[1], out s);
                        }
                        return TdsType.Decimal(Math.Max(p, 1), s);
                    }
                case "money": case "smallmoney": return TdsType.Money();
                case "float": case "real": case "double": return TdsType.Float();
                case "datetime": case "smalldatetime": case "date": case "datetime2": case "datetimeoffset": return TdsType.DateTime();
                case "uniqueidentifier": return TdsType.Guid();
                case "varbinary": case "binary": case "image": case "timestamp": case "rowversion": case "blob": return TdsType.VarBinary(anyLong || d.Contains("-1") || d.Contains("max") || baseType == "image");
                case "":
                    break;
                default:
                    if (baseType.Contains("char") || baseType.Contains("text") || baseType == "sysname" || baseType == "xml" || baseType == "time")
                        return TdsType.NVarChar(anyLong || d.Contains("-1") || d.Contains("max") || baseType.Contains("text") || baseType == "xml");
                    break;
            }
            // expression columns: typed from their values
            var vals = rows.Select(r => r[i]).Where(v => v != null).ToList();
            if (vals.Count == 0) return TdsType.Int(4);
            if (vals.All(v => v is long)) return vals.Any(v => (long)v > int.MaxValue || (long)v < int.MinValue) ? TdsType.Int(8) : TdsType.Int(4);
            if (vals.All(v => v is long || v is double)) return TdsType.Float();
            if (vals.All(v => v is string s && CanonRx.IsMatch(s))) return TdsType.DateTime();
            if (vals.All(v => v is byte[])) return TdsType.VarBinary(anyLong);
            return TdsType.NVarChar(anyLong);
        }
    }
}
