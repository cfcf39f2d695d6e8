// Stand-in for SQL Server's catalog views (sys.*, INFORMATION_SCHEMA.*, the old sysobjects/sysprocesses ...):
// temp views over SQLite's own schema, and temp tables filled from the server's live state for the views that
// show sessions, databases and files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace SqlServerStandIn
{
    static class Catalog
    {
        static readonly HashSet<string> Legacy = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        { "sysobjects", "syscolumns", "sysdatabases", "sysprocesses", "systypes", "sysusers", "syslogins", "sysfiles", "syscomments", "sysindexes" };

        public static bool IsLegacyView(string name) => Legacy.Contains(name);

        public static int Id(string name)
        {
            uint h = 2166136261;
            foreach (char c in (name ?? "").ToLowerInvariant()) { h ^= c; h *= 16777619; }
            return (int)(h & 0x3FFFFFFF) + 1000;
        }

        static readonly (string name, int id, int len, int prec)[] Types =
        {
            ("bigint",127,8,19),("binary",173,8000,0),("bit",104,1,1),("char",175,8000,0),("date",40,3,10),("datetime",61,8,23),("datetime2",42,8,27),
            ("decimal",106,17,38),("float",62,8,53),("image",34,16,0),("int",56,4,10),("money",60,8,19),("nchar",239,8000,0),("ntext",99,16,0),
            ("numeric",108,17,38),("nvarchar",231,8000,0),("real",59,4,24),("smalldatetime",58,4,16),("smallint",52,2,5),("smallmoney",122,4,10),
            ("sql_variant",98,8016,0),("sysname",231,256,0),("text",35,16,0),("time",41,5,16),("timestamp",189,8,0),("tinyint",48,1,3),
            ("uniqueidentifier",36,16,0),("varbinary",165,8000,0),("varchar",167,8000,0),("xml",241,-1,0)
        };

        public static string BaseType(string declared)
        {
            string d = (declared ?? "").ToLowerInvariant().Trim();
            int p = d.IndexOf('(');
            if (p > 0) d = d.Substring(0, p).Trim();
            if (d == "integer") d = "int";
            return d;
        }

        public static int TypeId(string declared) => Types.FirstOrDefault(t => t.name == BaseType(declared)).id is int i && i != 0 ? i : 231;

        public static int MaxLength(string declared)
        {
            string d = (declared ?? "").ToLowerInvariant();
            string b = BaseType(d);
            int p = d.IndexOf('(');
            if (p > 0 && (b.Contains("char") || b.Contains("binary")))
            {
                string a = d.Substring(p + 1).TrimEnd(')').Split(',')[0].Trim();
                if (a == "-1" || a == "max") return -1;
                int n = int.Parse(a, CultureInfo.InvariantCulture);
                return b.StartsWith("n") ? n * 2 : n;
            }
            var t = Types.FirstOrDefault(x => x.name == b);
            return t.name == null ? 8000 : t.len;
        }

        const string Internal = "name NOT LIKE 'sqlite!_%' ESCAPE '!' AND name NOT LIKE '!_!_tsql!_%' ESCAPE '!'";
        const string MInternal = "m.name NOT LIKE 'sqlite!_%' ESCAPE '!' AND m.name NOT LIKE '!_!_tsql!_%' ESCAPE '!'";

        static readonly Dictionary<string, string> Views = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["sys.objects"] = "SELECT tsql_objid(name) AS object_id, name, 1 AS schema_id, 0 AS parent_object_id, CASE type WHEN 'table' THEN 'U' ELSE 'V' END AS type, " +
                "CASE type WHEN 'table' THEN 'USER_TABLE' ELSE 'VIEW' END AS type_desc, '2020-01-01 00:00:00.000' AS create_date, '2020-01-01 00:00:00.000' AS modify_date, 0 AS is_ms_shipped " +
                "FROM main.sqlite_master WHERE type IN ('table','view') AND " + Internal +
                " UNION ALL SELECT tsql_objid(name), name, 1, 0, type, CASE type WHEN 'P' THEN 'SQL_STORED_PROCEDURE' WHEN 'FN' THEN 'SQL_SCALAR_FUNCTION' WHEN 'IF' THEN 'SQL_INLINE_TABLE_VALUED_FUNCTION' ELSE 'SQL_TABLE_VALUED_FUNCTION' END, created, created, 0 " +
                "FROM main.__tsql_modules WHERE type <> 'TT'",
            ["sys.all_objects"] = "SELECT * FROM temp.\"sys.objects\"",
            ["sys.tables"] = "SELECT *, 0 AS is_ms_shipped_, NULL AS lob_data_space_id FROM temp.\"sys.objects\" WHERE type = 'U'",
            ["sys.views"] = "SELECT * FROM temp.\"sys.objects\" WHERE type = 'V'",
            ["sys.procedures"] = "SELECT * FROM temp.\"sys.objects\" WHERE type = 'P'",
            ["dbo.sysobjects"] = "SELECT name, object_id AS id, type AS xtype, type, 1 AS uid, 0 AS parent_obj, create_date AS crdate, create_date AS refdate FROM temp.\"sys.objects\"",
            ["sys.columns"] = "SELECT tsql_objid(m.name) AS object_id, p.name AS name, p.cid + 1 AS column_id, tsql_typeid(p.type) AS system_type_id, tsql_typeid(p.type) AS user_type_id, " +
                "tsql_maxlen(p.type) AS max_length, 0 AS precision, 0 AS scale, CASE WHEN p.\"notnull\" = 0 AND p.pk = 0 THEN 1 ELSE 0 END AS is_nullable, " +
                "CASE WHEN p.pk = 1 AND upper(p.type) = 'INTEGER' THEN 1 ELSE 0 END AS is_identity, 0 AS is_computed, NULL AS collation_name " +
                "FROM main.sqlite_master m JOIN pragma_table_info(m.name) p WHERE m.type IN ('table','view') AND " + MInternal +
                " UNION ALL SELECT * FROM temp.\"sys.table_type_columns\"",
            ["sys.all_columns"] = "SELECT * FROM temp.\"sys.columns\"",
            // as in SQL Server, syscolumns also lists the parameters of procedures and functions
            ["dbo.syscolumns"] = "SELECT object_id AS id, name, column_id AS colid, system_type_id AS xtype, user_type_id AS xusertype, max_length AS length, is_nullable AS isnullable FROM temp.\"sys.columns\"" +
                " UNION ALL SELECT object_id, name, parameter_id, system_type_id, user_type_id, max_length, 1 FROM temp.\"sys.parameters\"",
            ["sys.types"] = null,
            ["dbo.systypes"] = "SELECT name, system_type_id AS xtype, user_type_id AS xusertype, max_length AS length FROM temp.\"sys.types\"",
            // a table type's columns are in sys.columns under its type_table_object_id (here its user_type_id)
            ["sys.table_types"] = "SELECT *, user_type_id AS type_table_object_id FROM temp.\"sys.types\" WHERE is_table_type = 1",
            ["sys.schemas"] = "SELECT 'dbo' AS name, 1 AS schema_id, 1 AS principal_id UNION ALL SELECT 'sys', 4, 4",
            ["information_schema.tables"] = "SELECT db_name() AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA, name AS TABLE_NAME, CASE type WHEN 'table' THEN 'BASE TABLE' ELSE 'VIEW' END AS TABLE_TYPE " +
                "FROM main.sqlite_master WHERE type IN ('table','view') AND " + Internal,
            ["information_schema.columns"] = "SELECT db_name() AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA, m.name AS TABLE_NAME, p.name AS COLUMN_NAME, p.cid + 1 AS ORDINAL_POSITION, p.dflt_value AS COLUMN_DEFAULT, " +
                "CASE WHEN p.\"notnull\" = 0 AND p.pk = 0 THEN 'YES' ELSE 'NO' END AS IS_NULLABLE, tsql_basetype(p.type) AS DATA_TYPE, " +
                "CASE WHEN tsql_basetype(p.type) LIKE '%char%' OR tsql_basetype(p.type) LIKE '%binary' THEN tsql_charlen(p.type) END AS CHARACTER_MAXIMUM_LENGTH, NULL AS NUMERIC_PRECISION, NULL AS NUMERIC_SCALE " +
                "FROM main.sqlite_master m JOIN pragma_table_info(m.name) p WHERE m.type IN ('table','view') AND " + MInternal,
            ["information_schema.table_constraints"] = "SELECT db_name() AS CONSTRAINT_CATALOG, 'dbo' AS CONSTRAINT_SCHEMA, 'PK_' || m.name AS CONSTRAINT_NAME, db_name() AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA, m.name AS TABLE_NAME, 'PRIMARY KEY' AS CONSTRAINT_TYPE " +
                "FROM main.sqlite_master m WHERE m.type = 'table' AND " + MInternal + " AND EXISTS (SELECT 1 FROM pragma_table_info(m.name) p WHERE p.pk > 0)",
            ["information_schema.key_column_usage"] = "SELECT db_name() AS CONSTRAINT_CATALOG, 'dbo' AS CONSTRAINT_SCHEMA, 'PK_' || m.name AS CONSTRAINT_NAME, db_name() AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA, m.name AS TABLE_NAME, p.name AS COLUMN_NAME, p.pk AS ORDINAL_POSITION " +
                "FROM main.sqlite_master m JOIN pragma_table_info(m.name) p WHERE m.type = 'table' AND p.pk > 0 AND " + MInternal,
            ["information_schema.routines"] = "SELECT db_name() AS ROUTINE_CATALOG, 'dbo' AS ROUTINE_SCHEMA, name AS ROUTINE_NAME, name AS SPECIFIC_NAME, CASE type WHEN 'P' THEN 'PROCEDURE' ELSE 'FUNCTION' END AS ROUTINE_TYPE, " +
                "definition AS ROUTINE_DEFINITION, created AS CREATED, created AS LAST_ALTERED FROM main.__tsql_modules WHERE type <> 'TT'",
            ["information_schema.views"] = "SELECT db_name() AS TABLE_CATALOG, 'dbo' AS TABLE_SCHEMA, name AS TABLE_NAME, sql AS VIEW_DEFINITION FROM main.sqlite_master WHERE type = 'view'",
            ["information_schema.schemata"] = "SELECT db_name() AS CATALOG_NAME, 'dbo' AS SCHEMA_NAME",
            ["sys.sql_modules"] = "SELECT tsql_objid(name) AS object_id, definition FROM main.__tsql_modules UNION ALL SELECT tsql_objid(name), sql FROM main.sqlite_master WHERE type = 'view'",
            ["dbo.syscomments"] = "SELECT object_id AS id, definition AS text FROM temp.\"sys.sql_modules\"",
            ["sys.indexes"] = "SELECT tsql_objid(tbl_name) AS object_id, name, 2 AS index_id, 2 AS type, 'NONCLUSTERED' AS type_desc, 0 AS is_primary_key, 0 AS is_unique FROM main.sqlite_master WHERE type = 'index'",
            ["dbo.sysindexes"] = "SELECT object_id AS id, name, index_id AS indid, 0 AS rows FROM temp.\"sys.indexes\"",
            ["sys.foreign_keys"] = "SELECT 0 AS object_id, '' AS name, 0 AS parent_object_id, 0 AS referenced_object_id WHERE 0",
            ["sys.triggers"] = "SELECT 0 AS object_id, '' AS name, 0 AS parent_id, 0 AS is_disabled WHERE 0",
            ["sys.key_constraints"] = "SELECT 0 AS object_id, '' AS name, 0 AS parent_object_id, '' AS type WHERE 0",
            ["sys.default_constraints"] = "SELECT 0 AS object_id, '' AS name, 0 AS parent_object_id, 0 AS parent_column_id, '' AS definition WHERE 0",
            ["sys.check_constraints"] = "SELECT 0 AS object_id, '' AS name, 0 AS parent_object_id, '' AS definition WHERE 0",
            ["sys.identity_columns"] = "SELECT * FROM temp.\"sys.columns\" WHERE is_identity = 1",
            ["sys.database_principals"] = "SELECT 'dbo' AS name, 1 AS principal_id, 'S' AS type, 'SQL_USER' AS type_desc",
            ["dbo.sysusers"] = "SELECT 'dbo' AS name, 1 AS uid",
            ["sys.server_principals"] = "SELECT 'sa' AS name, 1 AS principal_id, 'S' AS type, 'SQL_LOGIN' AS type_desc, 0 AS is_disabled",
            ["sys.sql_logins"] = "SELECT * FROM temp.\"sys.server_principals\"",
            ["dbo.syslogins"] = "SELECT name, name AS loginname FROM temp.\"sys.server_principals\"",
            ["sys.configurations"] = "SELECT 0 AS configuration_id, '' AS name, 0 AS value, 0 AS value_in_use WHERE 0",
        };

        static readonly Dictionary<string, string> DependsOn = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["sys.all_objects"] = "sys.objects", ["sys.tables"] = "sys.objects", ["sys.views"] = "sys.objects", ["sys.procedures"] = "sys.objects", ["dbo.sysobjects"] = "sys.objects",
            ["sys.columns"] = "sys.table_type_columns", ["sys.all_columns"] = "sys.columns", ["dbo.syscolumns"] = "sys.columns,sys.parameters", ["dbo.systypes"] = "sys.types", ["sys.table_types"] = "sys.types",
            ["dbo.syscomments"] = "sys.sql_modules", ["dbo.sysindexes"] = "sys.indexes", ["sys.identity_columns"] = "sys.columns",
            ["sys.sql_logins"] = "sys.server_principals", ["dbo.syslogins"] = "sys.server_principals",
        };

        /// <summary>Makes the view exist on this connection and returns the name to use in SQLite.</summary>
        public static string Ensure(Executor ex, string db, string name, HashSet<string> made)
        {
            // a view of another database (calleria.sys.tables on a connection to master) reads that database's file, attached
            string other = db != null && !db.Equals(ex.Database, StringComparison.OrdinalIgnoreCase) && Views.TryGetValue(name, out var v) && v != null ? ex.AttachAs(db) : null;
            string key = other == null ? name : other.Trim('"') + "." + name;
            string q = "temp." + Translator.Quote(key);
            if (other == null && Dynamic(ex, name)) return q;
            // the views a view reads are made first; the live ones (sessions, parameters ...) are filled again each time
            var reads = new Dictionary<string, string>();
            if (DependsOn.TryGetValue(name, out var deps)) foreach (var dep in deps.Split(',')) reads[dep] = Ensure(ex, db, dep, made);
            if (made.Contains(key)) return q;
            if (name == "sys.types") { Fill(ex, name, TypeRows(ex)); made.Add(name); return q; }
            if (!Views.TryGetValue(name, out var sql)) throw new TsqlError(208, $"Invalid object name '{name}'.");
            foreach (var r in reads) sql = sql.Replace("temp." + Translator.Quote(r.Key), r.Value);
            if (other != null) sql = sql.Replace("main.", other + ".").Replace("pragma_table_info(m.name)", "pragma_table_info(m.name, '" + other.Trim('"') + "')");
            ex.Raw("DROP VIEW IF EXISTS " + q + "; CREATE TEMP VIEW " + q + " AS " + sql);
            made.Add(key);
            return q;
        }

        static (string[] cols, List<object[]> rows) TypeRows(Executor ex)
        {
            var rows = Types.Select(t => new object[] { t.name, (long)t.id, (long)(t.name == "sysname" ? 256 : t.id), (long)t.len, (long)t.prec, 0L, 1L, 0L, 0L, 4L }).ToList();
            using (var cmd = ex.Conn.CreateCommand())
            {
                cmd.CommandText = "SELECT name FROM main.__tsql_modules WHERE type = 'TT'";
                using var r = cmd.ExecuteReader();
                while (r.Read()) rows.Add(new object[] { r.GetString(0), 243L, (long)Id(r.GetString(0)), -1L, 0L, 0L, 0L, 1L, 1L, 1L });
            }
            return (new[] { "name", "system_type_id", "user_type_id", "max_length", "precision", "scale", "is_nullable", "is_user_defined", "is_table_type", "schema_id" }, rows);
        }

        static void Fill(Executor ex, string name, (string[] cols, List<object[]> rows) data)
        {
            string q = "temp." + Translator.Quote(name);
            ex.Raw("DROP TABLE IF EXISTS " + q + "; CREATE TEMP TABLE " + q + " (" + string.Join(",", data.cols.Select(c => Translator.Quote(c.Split(' ')[0]) + (c.Contains(' ') ? " " + c.Substring(c.IndexOf(' ') + 1) : ""))) + ")");
            foreach (var row in data.rows)
            {
                using var cmd = ex.Conn.CreateCommand();
                cmd.CommandText = "INSERT INTO " + q + " VALUES (" + string.Join(",", row.Select((_, i) => "@p" + i)) + ")";
                for (int i = 0; i < row.Length; i++) cmd.Parameters.AddWithValue("@p" + i, Executor.ToSqlite(row[i]));
                cmd.ExecuteNonQuery();
            }
        }

        static bool Dynamic(Executor ex, string name)
        {
            var srv = ex.Server;
            switch (name)
            {
                case "sys.databases":
                    Fill(ex, name, (new[] { "name nvarchar(128)", "database_id int", "source_database_id int", "create_date datetime", "compatibility_level tinyint", "collation_name nvarchar(128)",
                        "user_access tinyint", "user_access_desc nvarchar(60)", "is_read_only bit", "state tinyint", "state_desc nvarchar(60)", "recovery_model tinyint", "recovery_model_desc nvarchar(60)", "owner_sid varbinary(85)" },
                        srv.Databases().Select((d, i) => new object[] { d.Key, (long)(i + 1), null, File.Exists(d.Value) ? File.GetCreationTime(d.Value) : srv.StartTime, 150L, "SQL_Latin1_General_CP1_CI_AS",
                            srv.SingleUser(d.Key) ? 1L : 0L, srv.SingleUser(d.Key) ? "SINGLE_USER" : "MULTI_USER", false, 0L, "ONLINE", 3L, "SIMPLE", new byte[] { 1 } }).ToList()));
                    return true;
                case "dbo.sysdatabases":
                    Fill(ex, name, (new[] { "name nvarchar(128)", "dbid smallint", "sid varbinary(85)", "mode smallint", "status int", "crdate datetime", "filename nvarchar(260)", "cmptlevel tinyint" },
                        srv.Databases().Select((d, i) => new object[] { d.Key, (long)(i + 1), new byte[] { 1 }, 0L, 65536L, File.Exists(d.Value) ? File.GetCreationTime(d.Value) : srv.StartTime, d.Value, 150L }).ToList()));
                    return true;
                case "sys.master_files":
                    Fill(ex, name, (new[] { "database_id int", "file_id int", "type tinyint", "type_desc nvarchar(60)", "name nvarchar(128)", "physical_name nvarchar(260)", "state_desc nvarchar(60)", "size int", "max_size int", "growth int" },
                        srv.Databases().SelectMany((d, i) => Files(d.Key, d.Value).Select(f => new object[] { (long)(i + 1), f[0], f[1], f[2], f[3], f[4], "ONLINE", f[5], -1L, 128L })).ToList()));
                    return true;
                case "sys.database_files":
                case "dbo.sysfiles":
                    {
                        var files = Files(ex.Database, srv.DatabaseFile(ex.Database));
                        if (name == "sys.database_files")
                            Fill(ex, name, (new[] { "file_id int", "type tinyint", "type_desc nvarchar(60)", "name nvarchar(128)", "physical_name nvarchar(260)", "state_desc nvarchar(60)", "size int", "max_size int", "growth int" },
                                files.Select(f => new object[] { f[0], f[1], f[2], f[3], f[4], "ONLINE", f[5], -1L, 128L }).ToList()));
                        else
                            Fill(ex, name, (new[] { "fileid smallint", "name nvarchar(128)", "filename nvarchar(260)", "size int", "status int" },
                                files.Select(f => new object[] { f[0], f[3], f[4], f[5], 2L }).ToList()));
                        return true;
                    }
                case "dbo.sysprocesses":
                case "sys.sysprocesses":
                    Fill(ex, name, (new[] { "spid smallint", "kpid smallint", "blocked smallint", "waittime bigint", "dbid smallint", "uid smallint", "cpu int", "physical_io bigint", "memusage int",
                        "login_time datetime", "last_batch datetime", "open_tran smallint", "status nchar(30)", "hostname nchar(128)", "program_name nchar(128)", "hostprocess nchar(10)", "cmd nchar(32)",
                        "nt_domain nchar(128)", "nt_username nchar(128)", "net_address nchar(12)", "loginame nchar(128)" },
                        srv.Sessions().Select(s => new object[] { (long)s.Spid, 0L, 0L, 0L, (long)srv.DatabaseId(s.Database), 1L, 0L, 0L, 0L, s.LoginTime, s.LastBatch, (long)(s.Exec?.TranCount ?? 0),
                            s.Status, s.Host, s.App, "", s.Command, "", "", "", s.Login }).ToList()));
                    return true;
                case "sys.dm_exec_sessions":
                    Fill(ex, name, (new[] { "session_id smallint", "login_time datetime", "host_name nvarchar(128)", "program_name nvarchar(128)", "login_name nvarchar(128)", "status nvarchar(30)",
                        "database_id smallint", "last_request_start_time datetime", "last_request_end_time datetime", "is_user_process bit", "open_transaction_count int" },
                        srv.Sessions().Select(s => new object[] { (long)s.Spid, s.LoginTime, s.Host, s.App, s.Login, s.Status, (long)srv.DatabaseId(s.Database), s.LastBatch, s.LastBatch, true, (long)(s.Exec?.TranCount ?? 0) }).ToList()));
                    return true;
                case "sys.dm_exec_connections":
                    Fill(ex, name, (new[] { "session_id int", "connect_time datetime", "net_transport nvarchar(40)", "client_net_address varchar(48)", "local_net_address varchar(48)", "local_tcp_port int" },
                        srv.Sessions().Select(s => new object[] { (long)s.Spid, s.LoginTime, "TCP", s.ClientAddress, "127.0.0.1", (long)srv.Port }).ToList()));
                    return true;
                case "sys.dm_exec_requests":
                    Fill(ex, name, (new[] { "session_id smallint", "status nvarchar(30)", "command nvarchar(32)", "database_id smallint", "start_time datetime", "blocking_session_id smallint", "percent_complete real" },
                        srv.Sessions().Where(s => s.InRequest).Select(s => new object[] { (long)s.Spid, "running", s.Command, (long)srv.DatabaseId(s.Database), s.LastBatch, 0L, 0.0 }).ToList()));
                    return true;
                case "sys.parameters":
                case "sys.all_parameters":
                    Fill(ex, name, (new[] { "object_id int", "name nvarchar(128)", "parameter_id int", "system_type_id tinyint", "user_type_id int", "max_length smallint", "precision tinyint", "scale tinyint",
                        "is_output bit", "is_readonly bit", "has_default_value bit" }, Parameters(ex)));
                    return true;
                case "sys.table_type_columns":
                    Fill(ex, name, (new[] { "object_id int", "name nvarchar(128)", "column_id int", "system_type_id tinyint", "user_type_id int", "max_length smallint", "precision tinyint",
                        "scale tinyint", "is_nullable bit", "is_identity bit", "is_computed bit", "collation_name nvarchar(128)" }, TableTypeColumns(ex)));
                    return true;
                case "sys.dm_os_sys_info":
                    Fill(ex, name, (new[] { "sqlserver_start_time datetime", "cpu_count int", "physical_memory_kb bigint", "ms_ticks bigint" },
                        new List<object[]> { new object[] { srv.StartTime, (long)Environment.ProcessorCount, GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / 1024, Environment.TickCount64 } }));
                    return true;
            }
            return false;
        }

        /// <summary>The parameters of the procedures and functions stored in the current database.</summary>
        static List<object[]> Parameters(Executor ex)
        {
            var rows = new List<object[]>();
            foreach (var m in Modules(ex, "'P','FN','IF','TF'"))
            {
                IList<Microsoft.SqlServer.TransactSql.ScriptDom.ProcedureParameter> ps;
                try
                {
                    var st = Executor.Parse(m.text).Batches[0].Statements[0];
                    ps = st is Microsoft.SqlServer.TransactSql.ScriptDom.ProcedureStatementBody pb ? pb.Parameters : ((Microsoft.SqlServer.TransactSql.ScriptDom.FunctionStatementBody)st).Parameters;
                }
                catch (TsqlError) { continue; }
                int i = 0;
                foreach (var p in ps)
                {
                    i++;
                    bool table = !(p.DataType is Microsoft.SqlServer.TransactSql.ScriptDom.SqlDataTypeReference);
                    string type = table ? p.DataType.Name.BaseIdentifier.Value : Translator.TypeText(p.DataType);
                    var (prec, scale) = table ? (0, 0) : PrecisionScale(p.DataType, type);
                    rows.Add(new object[] { (long)Id(m.name), p.VariableName.Value, (long)i, table ? 243L : (long)TypeId(type), table ? (long)Id(type) : (long)TypeId(type),
                        table ? -1L : (long)MaxLength(type), (long)prec, (long)scale,
                        p.Modifier == Microsoft.SqlServer.TransactSql.ScriptDom.ParameterModifier.Output, p.Modifier == Microsoft.SqlServer.TransactSql.ScriptDom.ParameterModifier.ReadOnly, p.Value != null });
                }
            }
            return rows;
        }

        /// <summary>The name and text of the modules of the given types (e.g. 'P','FN') stored in the current database.</summary>
        static List<(string name, string text)> Modules(Executor ex, string types)
        {
            var modules = new List<(string name, string text)>();
            using var cmd = ex.Conn.CreateCommand();
            cmd.CommandText = "SELECT name, definition FROM main.__tsql_modules WHERE type IN (" + types + ")";
            using var r = cmd.ExecuteReader();
            while (r.Read()) modules.Add((r.GetString(0), r.GetString(1)));
            return modules;
        }

        /// <summary>The precision and scale of a column or parameter type: decimal(p, s) its own (decimal alone 18, 0), else the type's.</summary>
        static (int prec, int scale) PrecisionScale(Microsoft.SqlServer.TransactSql.ScriptDom.DataTypeReference dataType, string type)
        {
            if (dataType is Microsoft.SqlServer.TransactSql.ScriptDom.SqlDataTypeReference sd && (BaseType(type) == "decimal" || BaseType(type) == "numeric"))
            {
                int prec = 18, scale = 0;
                if (sd.Parameters.Count > 0) int.TryParse(sd.Parameters[0].Value, out prec);
                if (sd.Parameters.Count > 1) int.TryParse(sd.Parameters[1].Value, out scale);
                return (prec, scale);
            }
            return (Types.FirstOrDefault(t => t.name == BaseType(type)).prec, 0);
        }

        /// <summary>The columns of the table types (CREATE TYPE ... AS TABLE) stored in the current database.</summary>
        static List<object[]> TableTypeColumns(Executor ex)
        {
            var rows = new List<object[]>();
            foreach (var t in Modules(ex, "'TT'"))
            {
                var ct = (Microsoft.SqlServer.TransactSql.ScriptDom.CreateTypeTableStatement)Executor.Parse(t.text).Batches[0].Statements[0];
                int i = 0;
                foreach (var c in ct.Definition.ColumnDefinitions)
                {
                    string type = Translator.TypeText(c.DataType);
                    var (prec, scale) = PrecisionScale(c.DataType, type);
                    bool notNull = c.Constraints.Any(k => k is Microsoft.SqlServer.TransactSql.ScriptDom.NullableConstraintDefinition n && !n.Nullable ||
                        k is Microsoft.SqlServer.TransactSql.ScriptDom.UniqueConstraintDefinition u && u.IsPrimaryKey);
                    rows.Add(new object[] { (long)Id(t.name), c.ColumnIdentifier.Value, (long)++i, (long)TypeId(type), (long)TypeId(type), (long)MaxLength(type), (long)prec, (long)scale,
                        !notNull && c.IdentityOptions == null, c.IdentityOptions != null, false, null });
                }
            }
            return rows;
        }

        public static string TypeName(Executor ex, long id)
        {
            var t = Types.FirstOrDefault(x => x.id == id && x.name != "sysname");
            if (t.name != null) return t.name;
            if (id == 256) return "sysname";
            using var cmd = ex.Conn.CreateCommand();
            cmd.CommandText = "SELECT name FROM main.__tsql_modules WHERE type = 'TT'";
            using var r = cmd.ExecuteReader();
            while (r.Read()) if (Id(r.GetString(0)) == id) return r.GetString(0);
            return null;
        }

        /// <summary>A database's data file and its (notional) log file: id, type, type_desc, logical name, physical name, size in 8 KB pages.</summary>
        static List<object[]> Files(string db, string path)
        {
            long size = path != null && File.Exists(path) ? Math.Max(1, new FileInfo(path).Length / 8192) : 1;
            string log = path == null ? null : Path.Combine(Path.GetDirectoryName(path), Path.GetFileNameWithoutExtension(path) + "_log.ldf");
            return new List<object[]>
            {
                new object[] { 1L, 0L, "ROWS", db, path, size },
                new object[] { 2L, 1L, "LOG", db + "_log", log, 1L },
            };
        }
    }
}
