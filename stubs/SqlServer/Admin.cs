// Stand-in for SQL Server's administration statements on the SQLite files: BACKUP/RESTORE DATABASE (the
// database file copied to/from the backup file), CREATE/DROP/ALTER DATABASE, attach/detach/rename, KILL, DBCC,
// and the system procedures the suite calls (sp_who2, sp_detach_db, sp_attach_db, sp_renamedb, sp_resetstatus, logins, roles),
// with msdb's backup history (backupset, backupmediafamily; sp_delete_database_backuphistory).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn
{
    partial class Server
    {
        readonly HashSet<string> _singleUser = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        public bool SingleUser(string db) { lock (Lock) return _singleUser.Contains(db); }
        public void SetSingleUser(string db, bool on) { lock (Lock) { if (on) _singleUser.Add(db); else _singleUser.Remove(db); } }
        public List<Session> UsersOf(string db, Session except) => Sessions().Where(s => s != except && string.Equals(s.Database, db, StringComparison.OrdinalIgnoreCase)).ToList();

        /// <summary>msdb's backup history, made when msdb lacks it: a row per BACKUP DATABASE (backupset) and the file it went to (backupmediafamily).</summary>
        void CreateBackupHistory()
        {
            var loader = new Session(this, null) { Out = new TdsWriter() };
            loader.Exec = new Executor(this, loader);
            loader.Exec.Use("msdb", false);
            loader.Exec.Batch("IF OBJECT_ID('backupset') IS NULL CREATE TABLE backupset (backup_set_id int IDENTITY(1, 1) NOT NULL PRIMARY KEY, media_set_id int NOT NULL, name nvarchar(128) NULL, " +
                "database_name nvarchar(128) NULL, server_name nvarchar(128) NULL, type char(1) NULL, backup_start_date datetime NULL, backup_finish_date datetime NULL, " +
                "backup_size numeric(20, 0) NULL, compressed_backup_size numeric(20, 0) NULL, expiration_date datetime NULL, recovery_model nvarchar(60) NULL); " +
                "IF OBJECT_ID('backupmediafamily') IS NULL CREATE TABLE backupmediafamily (media_set_id int NOT NULL, family_sequence_number tinyint NOT NULL, logical_device_name nvarchar(128) NULL, physical_device_name nvarchar(260) NULL)");
            loader.Exec.Close();
        }
    }

    partial class Executor
    {
        public TsqlError Caught => _caught;

        string Name(IdentifierOrValueExpression n) => n.Identifier != null ? n.Identifier.Value : Convert.ToString(Eval(n.ValueExpression), CultureInfo.InvariantCulture);

        void Info(string text) => Session.Out.Message(false, 0, 1, 0, text, Server.Name, _frame.Proc ?? "", 1);

        string ExistingDb(string db)
        {
            string name = Server.DatabaseName(db);
            if (name == null) throw new TsqlError(911, $"Database '{db}' does not exist. Make sure that the name is entered correctly.");
            return name;
        }

        void InUse(string db, string action)
        {
            if (Server.UsersOf(db, Session).Count > 0 || string.Equals(Database, db, StringComparison.OrdinalIgnoreCase))
                throw new TsqlError(action == "restore" ? 3101 : 3703, action == "restore"
                    ? "Exclusive access could not be obtained because the database is in use."
                    : $"Cannot {action} the database '{db}' because it is currently in use.");
        }

        void Kill(KillStatement k)
        {
            int spid = Convert.ToInt32(Eval(k.Parameter));
            if (spid == Session.Spid) throw new TsqlError(6104, "Cannot use KILL to kill your own process.");
            var s = Server.FindSession(spid);
            if (s == null) throw new TsqlError(6106, $"Process ID {spid} is not an active process ID.");
            s.Kill();
        }

        /// <summary>BACKUP DATABASE x TO DISK = 'file' [WITH DIFFERENTIAL]: the database copied to the file, with a note of what it holds.</summary>
        void Backup(BackupDatabaseStatement b)
        {
            string db = ExistingDb(Name(b.DatabaseName));
            var dev = b.Devices.FirstOrDefault();
            if (dev?.PhysicalDevice == null) throw new TsqlError(3201, "Cannot open backup device. Operating system error 2(The system cannot find the file specified.).");
            string path = Server.LocalPath(Convert.ToString(Eval(dev.PhysicalDevice), CultureInfo.InvariantCulture));
            bool diff = b.Options.Any(o => o.OptionKind == BackupOptionKind.Differential);
            if (!Directory.Exists(Path.GetDirectoryName(Path.GetFullPath(path))))
                throw new TsqlError(3201, $"Cannot open backup device '{path}'. Operating system error 3(The system cannot find the path specified.).");
            if (File.Exists(path)) File.Delete(path);
            DateTime started = DateTime.Now;
            using (var src = db == Database ? null : OpenFile(Server.DatabaseFile(db)))
            using (var dst = OpenFile(path))
            {
                (src ?? _conn).BackupDatabase(dst);
                using var cmd = dst.CreateCommand();
                cmd.CommandText = "CREATE TABLE __backup_info(database_name TEXT, backup_type INTEGER, backup_start TEXT, backup_finish TEXT); INSERT INTO __backup_info VALUES (@n, @t, @s, @s)";
                cmd.Parameters.AddWithValue("@n", db); cmd.Parameters.AddWithValue("@t", diff ? 5 : 1);
                cmd.Parameters.AddWithValue("@s", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture));
                cmd.ExecuteNonQuery();
            }
            long pages = Math.Max(1, new FileInfo(path).Length / 8192);
            using (var cmd = _conn.CreateCommand())
            {
                string m = Database.Equals("msdb", StringComparison.OrdinalIgnoreCase) ? "main" : AttachAs("msdb");
                cmd.CommandText = $"INSERT INTO {m}.backupset (media_set_id, database_name, server_name, type, backup_start_date, backup_finish_date, backup_size, compressed_backup_size, recovery_model) " +
                    $"VALUES ((SELECT coalesce(max(media_set_id), 0) + 1 FROM {m}.backupset), @n, @srv, @t, @s, @f, @size, @size, 'SIMPLE'); " +
                    $"INSERT INTO {m}.backupmediafamily (media_set_id, family_sequence_number, physical_device_name) VALUES ((SELECT max(media_set_id) FROM {m}.backupset), 1, @p)";
                cmd.Parameters.AddWithValue("@n", db); cmd.Parameters.AddWithValue("@srv", Server.Name); cmd.Parameters.AddWithValue("@t", diff ? "I" : "D");
                cmd.Parameters.AddWithValue("@s", ToSqlite(started)); cmd.Parameters.AddWithValue("@f", ToSqlite(DateTime.Now));
                cmd.Parameters.AddWithValue("@size", new FileInfo(path).Length); cmd.Parameters.AddWithValue("@p", Convert.ToString(Eval(dev.PhysicalDevice), CultureInfo.InvariantCulture));
                cmd.ExecuteNonQuery();
            }
            Info($"Processed {pages} pages for database '{db}', file '{db}' on file 1.");
            Info($"BACKUP DATABASE {(diff ? "WITH DIFFERENTIAL " : "")}successfully processed {pages} pages in 0.010 seconds (1.000 MB/sec).");
        }

        /// <summary>A database file of its own; with checks, the functions its tables' CHECK constraints call (the integrity check runs them).</summary>
        static SqliteConnection OpenFile(string path, Executor checks = null)
        {
            var c = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = path, Pooling = false }.ToString());
            c.Open();
            if (checks != null) Functions.Register(checks, c);
            return c;
        }

        (string db, int type, DateTime start) BackupHeader(string path)
        {
            if (!File.Exists(path)) throw new TsqlError(3201, $"Cannot open backup device '{path}'. Operating system error 2(The system cannot find the file specified.).");
            try
            {
                using var c = OpenFile(path);
                using var cmd = c.CreateCommand();
                cmd.CommandText = "SELECT database_name, backup_type, backup_start FROM __backup_info";
                using var r = cmd.ExecuteReader();
                if (r.Read()) return (r.GetString(0), r.GetInt32(1), Functions.ToDate(r.GetString(2)));
            }
            catch (SqliteException) { }
            throw new TsqlError(3241, $"The media family on device '{path}' is incorrectly formed. SQL Server cannot process this media family.");
        }

        /// <summary>RESTORE DATABASE x FROM DISK = 'file' [WITH MOVE .. TO .., REPLACE], RESTORE HEADERONLY / FILELISTONLY / VERIFYONLY.</summary>
        void Restore(RestoreStatement r)
        {
            var dev = r.Devices.FirstOrDefault();
            string path = Server.LocalPath(Convert.ToString(Eval(dev.PhysicalDevice), CultureInfo.InvariantCulture));
            var head = BackupHeader(path);
            switch (r.Kind)
            {
                case RestoreStatementKind.HeaderOnly:
                    SendResult(new List<Column>
                    {
                        new Column { Name = "BackupName", Type = TdsType.NVarChar(false) }, new Column { Name = "BackupType", Type = TdsType.Int(2) },
                        new Column { Name = "DatabaseName", Type = TdsType.NVarChar(false) }, new Column { Name = "BackupStartDate", Type = TdsType.DateTime() },
                        new Column { Name = "BackupFinishDate", Type = TdsType.DateTime() }, new Column { Name = "Position", Type = TdsType.Int(2) },
                        new Column { Name = "ServerName", Type = TdsType.NVarChar(false) }, new Column { Name = "BackupSize", Type = TdsType.Decimal(20, 0) },
                        new Column { Name = "DatabaseCreationDate", Type = TdsType.DateTime() }, new Column { Name = "CompatibilityLevel", Type = TdsType.Int(2) },
                    }, new List<object[]> { new object[] { null, (long)head.type, head.db, head.start, head.start, 1L, Server.Name, (decimal)new FileInfo(path).Length, head.start, 150L } });
                    Done(0xC1, 1, true);
                    return;
                case RestoreStatementKind.FileListOnly:
                    SendResult(new List<Column>
                    {
                        new Column { Name = "LogicalName", Type = TdsType.NVarChar(false) }, new Column { Name = "PhysicalName", Type = TdsType.NVarChar(false) },
                        new Column { Name = "Type", Type = TdsType.NVarChar(false) }, new Column { Name = "FileGroupName", Type = TdsType.NVarChar(false) },
                        new Column { Name = "Size", Type = TdsType.Decimal(20, 0) }, new Column { Name = "MaxSize", Type = TdsType.Decimal(20, 0) },
                        new Column { Name = "FileId", Type = TdsType.Int(8) },
                    }, new List<object[]>
                    {
                        new object[] { head.db, Path.Combine(Server.DataDir, head.db + ".mdf"), "D", "PRIMARY", (decimal)new FileInfo(path).Length, 0m, 1L },
                        new object[] { head.db + "_log", Path.Combine(Server.DataDir, head.db + "_log.ldf"), "L", null, 0m, 0m, 2L },
                    });
                    Done(0xC1, 2, true);
                    return;
                case RestoreStatementKind.VerifyOnly:
                    Info($"The backup set on file 1 is valid.");
                    return;
                case RestoreStatementKind.Database:
                    break;
                default:
                    Info("RESTORE " + r.Kind + " is not needed by this server.");
                    return;
            }
            string db = Name(r.DatabaseName);
            bool replace = r.Options.Any(o => o.OptionKind == RestoreOptionKind.Replace);
            string target = null;
            foreach (var mv in r.Options.OfType<MoveRestoreOption>())
            {
                string to = Server.LocalPath(Convert.ToString(Eval(mv.OSFileName), CultureInfo.InvariantCulture));
                string logical = Convert.ToString(Eval(mv.LogicalFileName), CultureInfo.InvariantCulture);
                if (!to.EndsWith(".ldf", StringComparison.OrdinalIgnoreCase) && !logical.EndsWith("_log", StringComparison.OrdinalIgnoreCase)) target = to;
            }
            string existing = Server.DatabaseName(db);
            if (existing != null)
            {
                if (!replace && !string.Equals(head.db, existing, StringComparison.OrdinalIgnoreCase))
                    throw new TsqlError(3154, $"The backup set holds a backup of a database other than the existing '{existing}' database.");
                InUse(existing, "restore");
                target ??= Server.DatabaseFile(existing);
            }
            target ??= Path.Combine(Server.DataDir, db + ".mdf");
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(target)));
            using (var src = OpenFile(path))
            using (var dst = OpenFile(target))
            {
                src.BackupDatabase(dst);
                using var cmd = dst.CreateCommand();
                cmd.CommandText = "DROP TABLE IF EXISTS __backup_info";
                cmd.ExecuteNonQuery();
            }
            if (existing == null) Server.AddDatabase(db, target);
            else if (Server.DatabaseFile(existing) != target) { Server.RemoveDatabase(existing); Server.AddDatabase(existing, target); }
            long pages = Math.Max(1, new FileInfo(target).Length / 8192);
            Info($"Processed {pages} pages for database '{db}', file '{head.db}' on file 1.");
            Info($"RESTORE DATABASE successfully processed {pages} pages in 0.010 seconds (1.000 MB/sec).");
        }

        void CreateDatabase(CreateDatabaseStatement c)
        {
            string db = c.DatabaseName.Value;
            string file = c.FileGroups.SelectMany(g => g.FileDeclarations).SelectMany(f => f.Options).OfType<FileNameFileDeclarationOption>()
                .Select(o => Server.LocalPath(o.OSFileName.Value)).FirstOrDefault(f => !f.EndsWith(".ldf", StringComparison.OrdinalIgnoreCase));
            if (Server.DatabaseExists(db)) throw new TsqlError(1801, $"Database '{db}' already exists. Choose a different database name.");
            if (c.AttachMode != AttachMode.None)
            {
                if (file == null || !File.Exists(file)) throw new TsqlError(5120, $"Unable to open the physical file \"{file}\". Operating system error 2: \"2(The system cannot find the file specified.)\".");
                Server.AddDatabase(db, file);
                return;
            }
            file ??= Path.Combine(Server.DataDir, db + ".mdf");
            if (File.Exists(file)) File.Delete(file);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            using (var conn = OpenFile(file)) { }
            Server.AddDatabase(db, file);
        }

        void DropDatabase(DropDatabaseStatement d)
        {
            foreach (var id in d.Databases)
            {
                string db = Server.DatabaseName(id.Value);
                if (db == null) { if (d.IsIfExists) continue; throw new TsqlError(3701, $"Cannot drop the database '{id.Value}', because it does not exist or you do not have permission."); }
                InUse(db, "drop");
                string file = Server.DatabaseFile(db);
                Server.RemoveDatabase(db);
                if (File.Exists(file)) File.Delete(file);
            }
        }

        void AlterDatabase(AlterDatabaseStatement a)
        {
            if (a is AlterDatabaseModifyNameStatement mn)
            {
                string db = ExistingDb(mn.DatabaseName.Value);
                Server.RenameDatabase(db, mn.NewDatabaseName.Value);
                return;
            }
            if (a is AlterDatabaseSetStatement s)
            {
                string db = ExistingDb(s.DatabaseName?.Value ?? Database);
                foreach (var o in s.Options)
                {
                    string kind = o.OptionKind.ToString();
                    if (kind == "SingleUser" || kind == "RestrictedUser")
                    {
                        // WITH ROLLBACK IMMEDIATE / AFTER n: the other sessions in the database are ended
                        if (s.Termination != null) foreach (var other in Server.UsersOf(db, Session)) other.Kill();
                        else if (Server.UsersOf(db, Session).Count > 0) throw new TsqlError(5061, $"ALTER DATABASE failed because a lock could not be placed on database '{db}'. Try again later.");
                        Server.SetSingleUser(db, true);
                    }
                    else if (kind == "MultiUser") Server.SetSingleUser(db, false);
                    else if (kind == "Offline" && s.Termination != null) foreach (var other in Server.UsersOf(db, Session)) other.Kill();
                }
            }
        }

        object DbccArg(DbccNamedLiteral l)
        {
            if (l.Value is ColumnReferenceExpression c && c.MultiPartIdentifier != null) return c.MultiPartIdentifier.Identifiers.Last().Value;
            if (l.Value is IdentifierLiteral il) return il.Value;
            return Eval(l.Value);
        }

        void Dbcc(DbccStatement d)
        {
            switch (d.Command)
            {
                case DbccCommand.CheckDB:
                    {
                        string db = d.Literals.Count > 0 ? Convert.ToString(DbccArg(d.Literals[0])) : Database;
                        if (string.IsNullOrEmpty(db)) db = Database;
                        db = ExistingDb(db);
                        List<string> problems;
                        using (var c = db == Database ? null : OpenFile(Server.DatabaseFile(db), this)) problems = Integrity(c ?? _conn, null);
                        int errors = problems.Count;
                        if (d.Options.Any(o => o.OptionKind == DbccOptionKind.TableResults)) { CheckResults(db, null, errors); return; }
                        Info($"CHECKDB found 0 allocation errors and {errors} consistency errors in database '{db}'.");
                        if (errors > 0) throw new TsqlError(8939, "Table error: " + problems[0]);
                        Info("DBCC execution completed. If DBCC printed error messages, contact your system administrator.");
                        return;
                    }
                case DbccCommand.CheckTable:
                    {
                        string name = Convert.ToString(DbccArg(d.Literals[0]));
                        string table = BareName(name, out string tdb);
                        string db = tdb ?? (name.Split('.').Length >= 3 ? name.Split('.')[0].Trim('[', ']') : Database);
                        db = ExistingDb(db);
                        if (d.Options.Any(o => o.OptionKind == DbccOptionKind.TableResults)) { CheckResults(db, table, 0); return; }
                        Info($"DBCC results for '{table}'.");
                        Info("DBCC execution completed. If DBCC printed error messages, contact your system administrator.");
                        return;
                    }
                case DbccCommand.ShrinkDatabase:
                case DbccCommand.ShrinkFile:
                    {
                        string db = Database;
                        if (d.Command == DbccCommand.ShrinkDatabase && d.Literals.Count > 0)
                        {
                            object v = DbccArg(d.Literals[0]);
                            db = v is long id ? Server.Databases().Select(x => x.Key).ElementAtOrDefault((int)id - 1) ?? Database : ExistingDb(Convert.ToString(v));
                        }
                        if (TranCount > 0) throw new TsqlError(574, "DBCC SHRINK statement cannot be used inside a user transaction.");
                        using (var c = db == Database ? null : OpenFile(Server.DatabaseFile(db)))
                        using (var cmd = (c ?? _conn).CreateCommand()) { cmd.CommandText = "VACUUM"; cmd.ExecuteNonQuery(); }
                        long pages = Math.Max(1, new FileInfo(Server.DatabaseFile(db)).Length / 8192);
                        SendResult(new List<Column>
                        {
                            new Column { Name = "DbId", Type = TdsType.Int(2) }, new Column { Name = "FileId", Type = TdsType.Int(4) }, new Column { Name = "CurrentSize", Type = TdsType.Int(4) },
                            new Column { Name = "MinimumSize", Type = TdsType.Int(4) }, new Column { Name = "UsedPages", Type = TdsType.Int(4) }, new Column { Name = "EstimatedPages", Type = TdsType.Int(4) },
                        }, new List<object[]> { new object[] { (long)Server.DatabaseId(db), 1L, pages, 1L, pages, pages } });
                        Done(0xC1, 1, true);
                        Info("DBCC execution completed. If DBCC printed error messages, contact your system administrator.");
                        return;
                    }
                case DbccCommand.CheckIdent:
                    {
                        if (d.Literals.Count == 0) return;
                        string table = BareName(Convert.ToString(DbccArg(d.Literals[0])), out _);
                        if (d.Literals.Count >= 3)
                        {
                            long seed = Convert.ToInt64(DbccArg(d.Literals[2]));
                            using var cmd = _conn.CreateCommand();
                            cmd.CommandText = "UPDATE sqlite_sequence SET seq = @s WHERE name = @n COLLATE NOCASE";
                            cmd.Parameters.AddWithValue("@s", seed); cmd.Parameters.AddWithValue("@n", table);
                            try { cmd.ExecuteNonQuery(); } catch (SqliteException) { }
                        }
                        Info("DBCC execution completed. If DBCC printed error messages, contact your system administrator.");
                        return;
                    }
            }
            Info("DBCC execution completed. If DBCC printed error messages, contact your system administrator.");
        }

        /// <summary>SQLite's integrity check of the database file (or of one table and its indexes): the problems it finds.</summary>
        static List<string> Integrity(SqliteConnection c, string table)
        {
            var found = new List<string>();
            using var cmd = c.CreateCommand();
            cmd.CommandText = "PRAGMA main.integrity_check" + (table == null ? "" : "(" + Translator.Quote(table) + ")");
            using var r = cmd.ExecuteReader();
            while (r.Read()) if (r.GetString(0) != "ok") found.Add(r.GetString(0));
            return found;
        }

        /// <summary>
        /// DBCC CHECKDB / CHECKTABLE ... WITH TABLERESULTS, from the integrity check of each table: a table with problems
        /// gets an 8939 row per problem and its 8990 row (as SQL Server, a sound table none of them); then the summary row.
        /// </summary>
        void CheckResults(string db, string onlyTable, int errors)
        {
            var tables = new List<string>();
            var rows = new List<object[]>();
            long dbid = Server.DatabaseId(db);
            object[] Row(long error, string text, long objectId, long level = 10) => new object[] { error, level, 1L, text, null, 0L, dbid, 1L, objectId, 0L, 0L, 0L, 0L, 0L, 0L, 0L, 0L, 0L, 0L, 0L, 0L, 0L, 1L };
            using (var c = db == Database ? null : OpenFile(Server.DatabaseFile(db), this))
            using (var cmd = (c ?? _conn).CreateCommand())
            {
                cmd.CommandText = "SELECT name FROM main.sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite!_%' ESCAPE '!' AND name NOT LIKE '!_!_tsql!_%' ESCAPE '!' ORDER BY name";
                using (var r = cmd.ExecuteReader()) while (r.Read()) tables.Add(r.GetString(0));
                if (onlyTable != null) tables = tables.Where(t => t.Equals(onlyTable, StringComparison.OrdinalIgnoreCase)).ToList();
                foreach (var t in tables)
                {
                    var problems = Integrity(c ?? _conn, t);
                    rows.AddRange(problems.Select(p => Row(8939, "Table error: " + p, Catalog.Id(t), 16)));
                    if (problems.Count > 0) rows.Add(Row(8990, $"CHECKDB found 0 allocation errors and {problems.Count} consistency errors in table '{t}' (object ID {Catalog.Id(t)}).", Catalog.Id(t)));
                }
            }
            string[] names = { "Error", "Level", "State", "MessageText", "RepairLevel", "Status", "DbId", "DbFragId", "ObjectId", "IndexId", "PartitionId", "AllocUnitId", "RidDbId", "RidPruId", "File", "Page", "Slot", "RefDbId", "RefPruId", "RefFile", "RefPage", "RefSlot", "Allocation" };
            var cols = names.Select(n => new Column { Name = n, Type = n == "MessageText" || n == "RepairLevel" ? TdsType.NVarChar(false) : n == "PartitionId" || n == "AllocUnitId" ? TdsType.Int(8) : TdsType.Int(4) }).ToList();
            if (onlyTable == null) rows.Add(Row(8989, $"CHECKDB found 0 allocation errors and {errors} consistency errors in database '{db}'.", 0));
            SendResult(cols, rows);
            Done(0xC1, rows.Count, true);
        }

        // ---------- system procedures ----------

        object Arg(List<ProcArg> args, int pos, params string[] names)
        {
            foreach (var n in names)
            {
                var a = args.FirstOrDefault(x => string.Equals(x.Name?.TrimStart('@'), n, StringComparison.OrdinalIgnoreCase));
                if (a != null) return a.Value;
            }
            var positional = args.Where(x => string.IsNullOrEmpty(x.Name)).ToList();
            return pos < positional.Count ? positional[pos].Value : null;
        }

        bool SystemProcedure(string name, List<ProcArg> args)
        {
            switch (name.ToLowerInvariant())
            {
                case "sp_who2":
                case "sp_who":
                    {
                        string filter = Convert.ToString(Arg(args, 0, "loginame"));
                        var sessions = Server.Sessions().Where(s => !string.Equals(filter, "active", StringComparison.OrdinalIgnoreCase) || s.Status != "sleeping").ToList();
                        string P5(int v) => v.ToString(CultureInfo.InvariantCulture).PadRight(5);
                        if (name.Equals("sp_who", StringComparison.OrdinalIgnoreCase))
                        {
                            SendResult(new[] { "spid", "ecid", "status", "loginame", "hostname", "blk", "dbname", "cmd", "request_id" }.Select((c, i) => new Column { Name = c, Type = i == 0 || i == 1 || i == 8 ? TdsType.Int(2) : TdsType.NVarChar(false) }).ToList(),
                                sessions.Select(s => new object[] { (long)s.Spid, 0L, s.Status, s.Login, s.Host, "0", s.Database, s.Command, 0L }).ToList());
                        }
                        else
                        {
                            SendResult(new[] { "SPID", "Status", "Login", "HostName", "BlkBy", "DBName", "Command", "CPUTime", "DiskIO", "LastBatch", "ProgramName", "SPID", "REQUESTID" }
                                .Select((c, i) => new Column { Name = c, Type = i == 7 || i == 8 ? TdsType.Int(4) : TdsType.NVarChar(false) }).ToList(),
                                sessions.Select(s => new object[] { P5(s.Spid), s.Status, s.Login, s.Host, "  .  ", s.Database, s.Command, 0L, 0L,
                                    s.LastBatch.ToString("MM/dd HH:mm:ss", CultureInfo.InvariantCulture), s.App, P5(s.Spid), "0    " }).ToList());
                        }
                        Done(0xC1, sessions.Count, true);
                        return true;
                    }
                case "sp_detach_db":
                    {
                        string db = ExistingDb(Convert.ToString(Arg(args, 0, "dbname")));
                        InUse(db, "detach");
                        Server.RemoveDatabase(db);
                        return true;
                    }
                case "sp_attach_db":
                case "sp_attach_single_file_db":
                    {
                        string db = Convert.ToString(Arg(args, 0, "dbname"));
                        string file = Server.LocalPath(Convert.ToString(Arg(args, 1, "filename1", "physname")));
                        if (!File.Exists(file)) throw new TsqlError(5120, $"Unable to open the physical file \"{file}\". Operating system error 2: \"2(The system cannot find the file specified.)\".");
                        Server.AddDatabase(db, file);
                        return true;
                    }
                case "sp_delete_database_backuphistory":
                    {
                        string m = Database.Equals("msdb", StringComparison.OrdinalIgnoreCase) ? "main" : AttachAs("msdb");
                        using var cmd = _conn.CreateCommand();
                        cmd.CommandText = $"DELETE FROM {m}.backupmediafamily WHERE media_set_id IN (SELECT media_set_id FROM {m}.backupset WHERE database_name = @n COLLATE NOCASE); " +
                            $"DELETE FROM {m}.backupset WHERE database_name = @n COLLATE NOCASE";
                        cmd.Parameters.AddWithValue("@n", Convert.ToString(Arg(args, 0, "database_name")) ?? "");
                        cmd.ExecuteNonQuery();
                        return true;
                    }
                case "sp_resetstatus":
                    // turns off a database's suspect flag; the databases here are never suspect
                    if (Server.DatabaseName(Convert.ToString(Arg(args, 0, "DBName")) ?? "") == null)
                        throw new TsqlError(15010, $"The database '{Arg(args, 0, "DBName")}' does not exist. Supply a valid database name. To see available databases, use sys.databases.");
                    return true;
                case "sp_renamedb":
                    Server.RenameDatabase(ExistingDb(Convert.ToString(Arg(args, 0, "dbname"))), Convert.ToString(Arg(args, 1, "newname")));
                    Info($"The database name '{Arg(args, 1, "newname")}' has been set.");
                    return true;
                case "sp_rename":
                    {
                        string obj = Convert.ToString(Arg(args, 0, "objname"));
                        string nn = Convert.ToString(Arg(args, 1, "newname"));
                        string type = Convert.ToString(Arg(args, 2, "objtype"));
                        if (string.Equals(type, "COLUMN", StringComparison.OrdinalIgnoreCase))
                        {
                            int dot = obj.LastIndexOf('.');
                            Raw("ALTER TABLE " + Translator.Quote(BareName(obj.Substring(0, dot), out _)) + " RENAME COLUMN " + Translator.Quote(obj.Substring(dot + 1).Trim('[', ']')) + " TO " + Translator.Quote(nn));
                        }
                        else Raw("ALTER TABLE " + Translator.Quote(BareName(obj, out _)) + " RENAME TO " + Translator.Quote(nn));
                        return true;
                    }
                case "sp_executesql":
                    {
                        var frame = new Frame { InProc = true, Proc = _frame.Proc };
                        string text = Convert.ToString(Arg(args, 0, "stmt"));
                        var rest = args.Where(a => !string.Equals(a.Name, "@stmt", StringComparison.OrdinalIgnoreCase) && !string.Equals(a.Name, "@params", StringComparison.OrdinalIgnoreCase)).ToList();
                        var positional = args.Where(a => string.IsNullOrEmpty(a.Name)).ToList();
                        var declared = positional.Count > 1 && positional[1].Value is string defs ? DeclareParams(defs, frame) : new List<string>();
                        for (int i = 2; i < positional.Count && i - 2 < declared.Count; i++) positional[i].Name = declared[i - 2];
                        foreach (var a in args.Where(a => !string.IsNullOrEmpty(a.Name) && a.Name != "@stmt" && a.Name != "@params"))
                            frame.Vars[a.Name] = Coerce(a.Value, frame.Types.TryGetValue(a.Name, out var t) ? t : null, a.Name, frame);
                        RunText(text, frame);
                        foreach (var a in args) if (a.Output && a.Name != null && frame.Vars.TryGetValue(a.Name, out var v)) a.Value = v;
                        return true;
                    }
                case "sp_databases":
                    {
                        var dbs = Server.Databases();
                        SendResult(new List<Column> { new Column { Name = "DATABASE_NAME", Type = TdsType.NVarChar(false) }, new Column { Name = "DATABASE_SIZE", Type = TdsType.Int(4) }, new Column { Name = "REMARKS", Type = TdsType.NVarChar(false) } },
                            dbs.Select(d => new object[] { d.Key, File.Exists(d.Value) ? new FileInfo(d.Value).Length / 1024 : 0L, null }).ToList());
                        Done(0xC1, dbs.Count, true);
                        return true;
                    }
                case "xp_fixeddrives":
                    {
                        var di = new DriveInfo(Server.DataDir);
                        SendResult(new List<Column> { new Column { Name = "drive", Type = TdsType.NVarChar(false) }, new Column { Name = "MB free", Type = TdsType.Int(4) } },
                            new List<object[]> { new object[] { "C", di.AvailableFreeSpace / (1024 * 1024) } });
                        Done(0xC1, 1, true);
                        return true;
                    }
                case "sp_addrolemember": case "sp_droprolemember": case "sp_addlogin": case "sp_droplogin": case "sp_adduser": case "sp_dropuser":
                case "sp_grantdbaccess": case "sp_revokedbaccess": case "sp_grantlogin": case "sp_change_users_login": case "sp_defaultdb": case "sp_password":
                case "sp_addsrvrolemember": case "sp_dropsrvrolemember": case "sp_configure": case "sp_msset_oledb_prop": case "sp_dboption": case "sp_changedbowner": case "sp_dbcmptlevel":
                case "sp_getapplock": case "sp_releaseapplock": case "sp_updatestats": case "sp_recompile": case "sp_refreshview":
                    return true;
            }
            return false;
        }
    }
}
