// Stand-in for SQL Server's statement execution: runs T-SQL batches, procedures (stored as their CREATE text and
// interpreted statement by statement), sp_executesql and RPC calls on the session's SQLite connection, and
// writes the results as TDS tokens.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Microsoft.Data.Sqlite;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn
{
    class Frame
    {
        public Dictionary<string, object> Vars = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, string> Types = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public Dictionary<string, string> Tables = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public bool InProc;
        public string Proc;
    }

    class ReturnSignal : Exception { public object Value; public ReturnSignal(object v) { Value = v; } }
    class BreakSignal : Exception { }
    class ContinueSignal : Exception { }

    class Column
    {
        public string Name;
        public TdsType Type;
        /// <summary>COLMETADATA flags: nullable, updateable unknown; 0x10 identity.</summary>
        public int Flags = 0x09;
    }

    partial class Executor
    {
        public readonly Server Server;
        public readonly Session Session;
        SqliteConnection _conn;
        public string Database;
        Frame _frame = new Frame();
        public long RowCount, LastError;
        public bool NoCount;
        /// <summary>SET FMTONLY ON: queries answer with their columns only. SET NO_BROWSETABLE ON: with their base tables and keys.</summary>
        public bool FmtOnly, BrowseMode;
        public int TranCount;
        long _tranId;
        int _tableVarSeq;
        TsqlError _caught;
        readonly HashSet<string> _attached = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        readonly HashSet<string> _catalog = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public Executor(Server server, Session session) { Server = server; Session = session; }

        public SqliteConnection Conn => _conn;

        public void Close()
        {
            if (_conn != null) { try { if (TranCount > 0 && !_beginPending) Raw("ROLLBACK"); } catch { } _conn.Dispose(); _conn = null; }
            TranCount = 0; _beginPending = false;
        }

        /// <summary>sp_reset_connection: session options, open transaction and temp tables back to a fresh login.</summary>
        public void ResetConnection(string loginDb)
        {
            NoCount = FmtOnly = BrowseMode = false;
            if (TranCount > 0) { try { if (!_beginPending) Raw("ROLLBACK"); } catch { } TranCount = 0; _beginPending = false; }
            if (Database != loginDb) Use(loginDb, false);
            else
            {
                var temps = new List<string>();
                using (var cmd = _conn.CreateCommand())
                {
                    cmd.CommandText = "SELECT name FROM temp.sqlite_master WHERE type = 'table'";
                    using var r = cmd.ExecuteReader();
                    while (r.Read()) temps.Add(r.GetString(0));
                }
                foreach (var t in temps) Raw("DROP TABLE IF EXISTS temp." + Translator.Quote(t));
                _catalog.Clear();
            }
        }

        /// <summary>Opens the named database as the session's connection (USE).</summary>
        public void Use(string db, bool notify)
        {
            string name = Server.DatabaseName(db);
            if (name == null) throw new TsqlError(911, $"Database '{db}' does not exist. Make sure that the name is entered correctly.");
            if (_conn != null && name == Database) return;
            string old = Database;
            Close();
            _conn = Open(Server.DatabaseFile(name));
            Database = name;
            Session.Database = name;
            _attached.Clear(); _catalog.Clear();
            if (notify)
            {
                Session.Out.EnvChange(1, name, old ?? "master");
                Session.Out.Message(false, 5701, 2, 0, $"Changed database context to '{name}'.", Server.Name, "", 1);
            }
        }

        SqliteConnection Open(string file)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            var c = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file, Pooling = false, DefaultTimeout = 30 }.ToString());
            c.Open();
            using (var cmd = c.CreateCommand())
            {
                cmd.CommandText = "PRAGMA busy_timeout=10000; CREATE TABLE IF NOT EXISTS __tsql_modules(name TEXT PRIMARY KEY COLLATE NOCASE, type TEXT, definition TEXT, created TEXT);";
                cmd.ExecuteNonQuery();
            }
            Functions.Register(this, c);
            return c;
        }

        string _lastSql;
        static readonly bool Debug = Environment.GetEnvironmentVariable("SQLSTANDIN_DEBUG") == "1";

        public void Raw(string sql)
        {
            _lastSql = sql;
            using var cmd = _conn.CreateCommand();
            cmd.CommandText = sql;
            cmd.ExecuteNonQuery();
        }

        // ---------- entry points ----------

        public void Batch(string sql)
        {
            _frame = new Frame();
            RunText(sql, _frame);
        }

        void RunText(string sql, Frame frame)
        {
            var script = Parse(sql);
            var saved = _frame;
            _frame = frame;
            try
            {
                foreach (var b in script.Batches)
                    foreach (var st in b.Statements)
                        Run(st);
            }
            finally { _frame = saved; }
        }

        static readonly Dictionary<string, TSqlScript> ParseCache = new Dictionary<string, TSqlScript>();

        public static TSqlScript Parse(string sql)
        {
            lock (ParseCache)
                if (ParseCache.TryGetValue(sql, out var cached)) return cached;
            var parser = new TSql160Parser(true);
            var frag = parser.Parse(new StringReader(sql), out IList<ParseError> errors);
            if (errors.Count > 0)
            {
                var e = errors[0];
                throw new TsqlError(102, e.Message) { Line = e.Line };
            }
            var script = (TSqlScript)frag;
            lock (ParseCache) { if (ParseCache.Count > 2000) ParseCache.Clear(); ParseCache[sql] = script; }
            return script;
        }

        /// <summary>RPC request: sp_executesql, a system procedure or a stored procedure by name.</summary>
        public void Rpc(string name, List<RpcParam> ps, bool more)
        {
            Session.Command = "EXECUTE";
            var outs = new List<RpcParam>();
            int ret = 0;
            string bare = BareName(name, out string db);
            if (bare.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                var frame = new Frame { InProc = true };
                string text = ps.Count > 0 ? ps[0].Value as string : "";
                var declared = ps.Count > 1 && ps[1].Value is string defs && defs.Trim() != "" ? DeclareParams(defs, frame) : new List<string>();
                for (int i = 2; i < ps.Count; i++)
                {
                    // values after @stmt and @params by name, or unnamed in the order of @params
                    if (string.IsNullOrEmpty(ps[i].Name) && i - 2 < declared.Count) ps[i].Name = declared[i - 2];
                    string pn = ps[i].Name;
                    frame.Vars[pn] = Coerce(ps[i].Value, frame.Types.TryGetValue(pn, out var t) ? t : null, pn, frame);
                }
                bool noCount = NoCount;
                try { RunText(text ?? "", frame); }
                finally { NoCount = noCount; DropFrameTables(frame); }
                for (int i = 2; i < ps.Count; i++) if (ps[i].Output) { ps[i].Value = frame.Vars[ps[i].Name]; outs.Add(ps[i]); }
            }
            else
            {
                var args = ps.Select(p => new ProcArg { Name = p.Name, Value = p.Default ? DefaultMarker : p.Value, Output = p.Output }).ToList();
                ret = CallProcedure(name, args, true);
                for (int i = 0; i < ps.Count; i++) if (ps[i].Output) { ps[i].Value = args[i].Value; outs.Add(ps[i]); }
            }
            var w = Session.Out;
            w.U8(0x79); w.I32(ret);
            for (int i = 0; i < outs.Count; i++)
            {
                var p = outs[i];
                w.U8(0xAC); w.U16(ps.IndexOf(p)); w.BVarChar(p.Name); w.U8(1); w.U32(0); w.U16(0x09);
                var t = WritableType(p.Type);
                t.WriteTypeInfo(w);
                t.WriteValue(w, ToTds(p.Value, t));
            }
            w.Done(0xFE, more ? TdsWriter.DoneMore : 0, 0xE0, 0);
        }

        static TdsType WritableType(TdsType t)
        {
            switch (t.Type)
            {
                case 0x30: return TdsType.Int(1);
                case 0x34: return TdsType.Int(2);
                case 0x38: return TdsType.Int(4);
                case 0x7F: return TdsType.Int(8);
                case 0x32: return TdsType.Bit();
                case 0x3E: return TdsType.Float();
                case 0x3B: return TdsType.Float(4);
                case 0x3C: case 0x7A: return TdsType.Money();
                case 0x3D: case 0x3A: return TdsType.DateTime();
                case 0x28: case 0x2A: case 0x2B: return TdsType.DateTime();
                case 0xA7: case 0xAF: case 0xEF: case 0x63: case 0x23: case 0xF1: return TdsType.NVarChar(t.Length == 0xFFFF || t.Type == 0x63 || t.Type == 0x23 || t.Type == 0xF1);
                case 0xAD: case 0x22: return TdsType.VarBinary(t.Length == 0xFFFF || t.Type == 0x22);
                case 0x6C: return new TdsType { Type = 0x6A, Length = 17, Precision = t.Precision, Scale = t.Scale };
            }
            return t;
        }

        // ---------- transactions ----------

        /// <summary>
        /// BEGIN TRAN seen but the SQLite transaction not started yet: as under SQL Server's READ COMMITTED, the reads before a
        /// transaction's first write hold no lock that keeps other sessions from writing; the first write starts it.
        /// </summary>
        bool _beginPending;

        public void BeginTran()
        {
            if (TranCount == 0) _beginPending = true;
            TranCount++;
            if (TranCount == 1)
            {
                _tranId++;
                Session.Out.EnvChangeBytes(8, BitConverter.GetBytes(_tranId + ((long)Session.Spid << 32)), new byte[0]);
            }
        }

        public void Commit()
        {
            if (TranCount == 0) throw new TsqlError(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            TranCount--;
            if (TranCount == 0)
            {
                if (_beginPending) _beginPending = false; else Raw("COMMIT");
                Session.Out.EnvChangeBytes(9, new byte[0], BitConverter.GetBytes(_tranId + ((long)Session.Spid << 32)));
            }
        }

        public void Rollback()
        {
            if (TranCount == 0) throw new TsqlError(3903, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            TranCount = 0;
            if (_beginPending) _beginPending = false; else Raw("ROLLBACK");
            Session.Out.EnvChangeBytes(10, new byte[0], BitConverter.GetBytes(_tranId + ((long)Session.Spid << 32)));
        }

        // ---------- statements ----------

        void Run(TSqlStatement st)
        {
            if (_beginPending && Writes(st)) { _beginPending = false; Raw("BEGIN"); }
            try { RunStatement(st); }
            catch (TsqlError e)
            {
                if (e.Line <= 1 && st.StartLine > 0) e.Line = st.StartLine;
                if (e.Proc == null && _frame.Proc != null) e.Proc = _frame.Proc;
                LastError = e.Number;
                throw;
            }
            catch (SqliteException e)
            {
                if (Debug) Console.WriteLine("SQLite: " + e.Message + "\n  in: " + _lastSql);
                LastError = 50000;
                throw new TsqlError(MapSqliteError(e), SqliteMessage(e)) { Line = st.StartLine, Proc = _frame.Proc };
            }
        }

        /// <summary>A statement that may write (blocks and control-of-flow statements are decided by the statements they run).</summary>
        static bool Writes(TSqlStatement st) => !(st is SelectStatement s && s.Into == null || st is DeclareVariableStatement || st is DeclareTableVariableStatement
            || st is SetVariableStatement || st is PredicateSetStatement || st is PrintStatement || st is IfStatement || st is WhileStatement
            || st is BeginEndBlockStatement || st is TryCatchStatement || st is ReturnStatement || st is ExecuteStatement || st is BreakStatement
            || st is ContinueStatement || st is ThrowStatement || st is RaiseErrorStatement || st is TransactionStatement || st is UseStatement);

        static int MapSqliteError(SqliteException e)
        {
            string m = e.Message;
            if (m.Contains("no such table")) return 208;
            if (m.Contains("no such column")) return 207;
            if (m.Contains("UNIQUE constraint")) return 2627;
            if (m.Contains("NOT NULL constraint")) return 515;
            if (m.Contains("syntax error")) return 102;
            if (m.Contains("database is locked")) return 1222;
            // a conversion the functions (CAST, CONVERT, a numeric column's CHECK) refused
            if (m.Contains("Error converting data type")) return 8114;
            if (m.Contains("Conversion failed when converting the")) return 245;
            if (m.Contains("Cannot convert a char value to")) return 235;
            return 50000;
        }

        static string SqliteMessage(SqliteException e)
        {
            string m = e.Message;
            if (m.Contains("no such table: "))
            {
                string t = m.Substring(m.IndexOf("no such table: ", StringComparison.Ordinal) + 15).TrimEnd('\'', '.');
                return $"Invalid object name '{t}'.";
            }
            if (m.Contains("no such column: "))
            {
                string c = m.Substring(m.IndexOf("no such column: ", StringComparison.Ordinal) + 16).TrimEnd('\'', '.');
                return $"Invalid column name '{c}'.";
            }
            if (m.Contains("UNIQUE constraint failed"))
                return "Violation of PRIMARY KEY constraint. Cannot insert duplicate key. (" + m.Substring(m.IndexOf("UNIQUE", StringComparison.Ordinal)).TrimEnd('\'', '.') + ")";
            if (m.Contains("database is locked"))
                return "Lock request time out period exceeded. (Another session holds a write transaction on this database.)";
            if (m.StartsWith("SQLite Error ")) { int c = m.IndexOf(": ", StringComparison.Ordinal); if (c > 0) return m.Substring(c + 2).TrimEnd('.').Trim('\'').TrimEnd('.') + "."; }
            return m;
        }

        void RunStatement(TSqlStatement st)
        {
            switch (st)
            {
                case SelectStatement s: RunSelect(s); return;
                case InsertStatement _ when FmtOnly: case UpdateStatement _ when FmtOnly: case DeleteStatement _ when FmtOnly: return;
                case InsertStatement s: RunInsert(s); return;
                case UpdateStatement s: RunDml(s, 0xC5); return;
                case DeleteStatement s: RunDml(s, 0xC4); return;
                case BeginEndBlockStatement b: foreach (var x in b.StatementList.Statements) Run(x); return;
                case IfStatement s:
                    if (Predicate(s.Predicate)) { if (s.ThenStatement != null) Run(s.ThenStatement); }
                    else if (s.ElseStatement != null) Run(s.ElseStatement);
                    return;
                case WhileStatement s:
                    while (Predicate(s.Predicate))
                    {
                        try { Run(s.Statement); }
                        catch (BreakSignal) { break; }
                        catch (ContinueSignal) { }
                    }
                    return;
                case BreakStatement _: throw new BreakSignal();
                case ContinueStatement _: throw new ContinueSignal();
                case DeclareVariableStatement d:
                    foreach (var e in d.Declarations)
                    {
                        // DECLARE @t <user table type>: an empty table variable with the type's columns
                        if (e.DataType is UserDataTypeReference ut && ModuleText(ut.Name.BaseIdentifier.Value, "TT") != null)
                        {
                            _frame.Tables[e.VariableName.Value] = LoadTvp(e.VariableName.Value, new TvpValue { TypeName = ut.Name.BaseIdentifier.Value });
                            continue;
                        }
                        string type = e.DataType == null ? null : Translator.TypeText(e.DataType);
                        _frame.Types[e.VariableName.Value] = type;
                        _frame.Vars[e.VariableName.Value] = e.Value == null ? null : Coerce(Eval(e.Value), type, e.VariableName.Value, _frame);
                    }
                    return;
                case DeclareTableVariableStatement d: DeclareTableVariable(d.Body.VariableName.Value, d.Body.Definition); return;
                case SetVariableStatement s: SetVariable(s); return;
                case PredicateSetStatement p:
                    if ((p.Options & SetOptions.NoCount) != 0) NoCount = p.IsOn;
                    if ((p.Options & SetOptions.FmtOnly) != 0) FmtOnly = p.IsOn;
                    if ((p.Options & SetOptions.NoBrowsetable) != 0) BrowseMode = p.IsOn;
                    return;
                case SetCommandStatement _:
                case SetTransactionIsolationLevelStatement _:
                case SetIdentityInsertStatement _:
                case SetRowCountStatement _:
                case SetTextSizeStatement _:
                    return;
                case ReturnStatement r: throw new ReturnSignal(r.Expression == null ? null : Eval(r.Expression));
                case PrintStatement p:
                    Session.Out.Message(false, 0, 1, 0, Convert.ToString(Eval(p.Expression), CultureInfo.InvariantCulture) ?? "", Server.Name, _frame.Proc ?? "", p.StartLine);
                    return;
                case RaiseErrorStatement r: RaiseError(r); return;
                case ThrowStatement t:
                    if (t.ErrorNumber == null) { if (_caught != null) throw _caught; throw new TsqlError(10704, "To rethrow an error, a THROW statement must be used inside a CATCH block."); }
                    throw new TsqlError(Convert.ToInt32(Eval(t.ErrorNumber)), Convert.ToString(Eval(t.Message))) { State = Convert.ToInt32(Eval(t.State)) };
                case TryCatchStatement tc:
                    try { foreach (var x in tc.TryStatements.Statements) Run(x); }
                    catch (TsqlError e)
                    {
                        var saved = _caught; _caught = e;
                        if (TranCount > 0 && false) { }
                        try { foreach (var x in tc.CatchStatements.Statements) Run(x); }
                        finally { _caught = saved; }
                    }
                    return;
                case BeginTransactionStatement _: BeginTran(); return;
                case CommitTransactionStatement _: Commit(); return;
                case RollbackTransactionStatement r:
                    if (r.Name != null && TranCount > 0 && SavePoint(r.Name)) return;
                    Rollback(); return;
                case SaveTransactionStatement _: return;
                case UseStatement u: Use(u.DatabaseName.Value, true); return;
                case ExecuteStatement e: RunExecute(e); return;
                case CreateProcedureStatement c: StoreModule(c.ProcedureReference.Name, "P", c, false); return;
                case AlterProcedureStatement c: StoreModule(c.ProcedureReference.Name, "P", c, true); return;
                case CreateOrAlterProcedureStatement c: StoreModule(c.ProcedureReference.Name, "P", c, true); return;
                case CreateFunctionStatement c: StoreModule(c.Name, FunctionKind(c.ReturnType), c, false); return;
                case AlterFunctionStatement c: StoreModule(c.Name, FunctionKind(c.ReturnType), c, true); return;
                case CreateOrAlterFunctionStatement c: StoreModule(c.Name, FunctionKind(c.ReturnType), c, true); return;
                case CreateTypeTableStatement c: StoreModule(c.Name, "TT", c, false); return;
                case CreateTriggerStatement _: case AlterTriggerStatement _: case CreateOrAlterTriggerStatement _: return;
                case DropProcedureStatement d: DropModules(d.Objects, d.IsIfExists, "P"); return;
                case DropFunctionStatement d: DropModules(d.Objects, d.IsIfExists, "F"); return;
                case DropTypeStatement d: DropModules(new[] { d.Name }, true, "TT"); return;
                case CreateViewStatement v: CreateView(v.SchemaObjectName, v.SelectStatement, false); return;
                case AlterViewStatement v: CreateView(v.SchemaObjectName, v.SelectStatement, true); return;
                case CreateOrAlterViewStatement v: CreateView(v.SchemaObjectName, v.SelectStatement, true); return;
                case CreateTableStatement c: CreateTable(c); return;
                case DropTableStatement d: DropObjects(d.Objects, d.IsIfExists, "TABLE"); return;
                case DropViewStatement d: DropObjects(d.Objects, d.IsIfExists, "VIEW"); return;
                case TruncateTableStatement t:
                    {
                        string name = new Translator(this, t).MapName(t.TableName);
                        Exec("DELETE FROM " + name, null);
                        // TRUNCATE starts the identity again from its seed
                        try { Raw("DELETE FROM " + (name.Contains("\".\"") ? name.Substring(0, name.IndexOf("\".\"") + 2) : "") + "sqlite_sequence WHERE name = '" + t.TableName.BaseIdentifier.Value.Replace("'", "''") + "'"); } catch (SqliteException) { }
                        return;
                    }
                case AlterTableAddTableElementStatement a: AlterTableAdd(a); return;
                case AlterTableConstraintModificationStatement _: case AlterTableAlterColumnStatement _: case AlterTableSetStatement _: return;
                case AlterTableDropTableElementStatement a: AlterTableDrop(a); return;
                case CreateIndexStatement ci: CreateIndex(ci); return;
                case DropIndexStatement _: return;
                case GrantStatement _: case DenyStatement _: case RevokeStatement _:
                case CreateLoginStatement _: case AlterLoginStatement _: case DropLoginStatement _:
                case CreateUserStatement _: case AlterUserStatement _: case DropUserStatement _:
                case CreateSchemaStatement _: case CheckpointStatement _: case ReconfigureStatement _:
                case CreateStatisticsStatement _: case UpdateStatisticsStatement _: case WaitForStatement _:
                    return;
                case KillStatement k: Kill(k); return;
                case BackupDatabaseStatement b: Backup(b); return;
                case RestoreStatement r: Restore(r); return;
                case CreateDatabaseStatement c: CreateDatabase(c); return;
                case DropDatabaseStatement d: DropDatabase(d); return;
                case AlterDatabaseStatement a: AlterDatabase(a); return;
                case DbccStatement d: Dbcc(d); return;
                case GoToStatement _: case LabelStatement _: return;
            }
            // anything else: its own text rendered for SQLite
            Exec(new Translator(this, st).Render(st), null);
        }

        bool SavePoint(IdentifierOrValueExpression name) => false;

        string FunctionKind(FunctionReturnType r) => r is ScalarFunctionReturnType ? "FN" : r is SelectFunctionReturnType ? "IF" : "TF";

        void Done(int curCmd, long rows, bool count)
        {
            RowCount = rows;
            if (_frame.InProc) Session.Out.Done(0xFF, TdsWriter.DoneMore | (count && !NoCount ? TdsWriter.DoneCount : 0), curCmd, rows);
            else Session.Out.Done(0xFD, TdsWriter.DoneMore | (count && !NoCount ? TdsWriter.DoneCount : 0), curCmd, rows);
        }

        void SetVariable(SetVariableStatement s)
        {
            string name = s.Variable.Name;
            if (!_frame.Vars.ContainsKey(name)) throw new TsqlError(137, $"Must declare the scalar variable \"{name}\".");
            object v = Eval(s.Expression);
            object cur = _frame.Vars[name];
            switch (s.AssignmentKind)
            {
                case AssignmentKind.AddEquals: v = Functions.Add(cur, v); break;
                case AssignmentKind.SubtractEquals: v = Functions.Arith(cur, v, '-'); break;
                case AssignmentKind.MultiplyEquals: v = Functions.Arith(cur, v, '*'); break;
                case AssignmentKind.DivideEquals: v = Functions.Arith(cur, v, '/'); break;
            }
            _frame.Vars[name] = Coerce(v, _frame.Types.TryGetValue(name, out var t) ? t : null, name, _frame);
            RowCount = 1;
        }

        void RaiseError(RaiseErrorStatement r)
        {
            object first = Eval(r.FirstParameter);
            int severity = Convert.ToInt32(Eval(r.SecondParameter));
            int state = Convert.ToInt32(Eval(r.ThirdParameter));
            string msg;
            int number = 50000;
            if (first is string fmt)
            {
                var args = r.OptionalParameters.Select(Eval).ToList();
                int ai = 0;
                msg = System.Text.RegularExpressions.Regex.Replace(fmt, @"%[-+ 0#]*\d*(\.\d+)?[dsiuxXo]", m => ai < args.Count ? Convert.ToString(args[ai++], CultureInfo.InvariantCulture) : "");
            }
            else { number = Convert.ToInt32(first); msg = "Error " + number; }
            if (severity <= 10) { Session.Out.Message(false, number, state, severity, msg, Server.Name, _frame.Proc ?? "", r.StartLine); return; }
            throw new TsqlError(number, msg, severity) { State = state };
        }

        // ---------- expressions ----------

        public object Eval(ScalarExpression e)
        {
            switch (e)
            {
                case null: return null;
                case IntegerLiteral i: return long.Parse(i.Value, CultureInfo.InvariantCulture);
                case StringLiteral s: return s.Value;
                case NullLiteral _: return null;
                case VariableReference v:
                    if (_frame.Vars.TryGetValue(v.Name, out var val)) return val;
                    throw new TsqlError(137, $"Must declare the scalar variable \"{v.Name}\".");
                case UnaryExpression u when u.Expression is IntegerLiteral il && u.UnaryExpressionType == UnaryExpressionType.Negative:
                    return -long.Parse(il.Value, CultureInfo.InvariantCulture);
            }
            var tr = new Translator(this, e);
            return Scalar("SELECT " + tr.Render(e));
        }

        bool Predicate(BooleanExpression b)
        {
            var tr = new Translator(this, b);
            var v = Scalar("SELECT CASE WHEN (" + tr.Render(b) + ") THEN 1 ELSE 0 END");
            return Convert.ToInt64(v) == 1;
        }

        public object Scalar(string sql)
        {
            using var cmd = Command(sql);
            var v = cmd.ExecuteScalar();
            return v is DBNull ? null : v;
        }

        /// <summary>A command with the session's variables bound as SQLite parameters.</summary>
        SqliteCommand Command(string sql)
        {
            var cmd = _conn.CreateCommand();
            cmd.CommandText = sql;
            _lastSql = sql;
            foreach (var p in ParamNames(sql))
            {
                if (!_frame.Vars.TryGetValue(p, out var v))
                {
                    if (_frame.Tables.ContainsKey(p)) throw new TsqlError(137, $"Must declare the scalar variable \"{p}\".");
                    throw new TsqlError(137, $"Must declare the scalar variable \"{p}\".");
                }
                cmd.Parameters.AddWithValue(p, ToSqlite(v));
            }
            return cmd;
        }

        static IEnumerable<string> ParamNames(string sql)
        {
            var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < sql.Length; i++)
            {
                char c = sql[i];
                if (c == '\'' || c == '"')
                {
                    int j = i + 1;
                    while (j < sql.Length) { if (sql[j] == c) { if (j + 1 < sql.Length && sql[j + 1] == c) { j += 2; continue; } break; } j++; }
                    i = j; continue;
                }
                if (c == '@' && i + 1 < sql.Length && sql[i + 1] != '@' && (i == 0 || !char.IsLetterOrDigit(sql[i - 1])))
                {
                    int j = i + 1;
                    while (j < sql.Length && (char.IsLetterOrDigit(sql[j]) || sql[j] == '_' || sql[j] == '#' || sql[j] == '$')) j++;
                    if (j > i + 1) { string n = sql.Substring(i, j - i); if (seen.Add(n)) yield return n; }
                    i = j - 1;
                }
            }
        }

        public static object ToSqlite(object v)
        {
            switch (v)
            {
                case null: return DBNull.Value;
                case DateTime d: return d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture);
                case bool b: return b ? 1L : 0L;
                case Guid g: return g.ToString().ToUpperInvariant();
                case decimal m: return (double)m;
                case TimeSpan t: return t.ToString();
                case int i: return (long)i;
                case TvpValue _: return DBNull.Value;
            }
            return v;
        }

        /// <summary>A value as a declared T-SQL type holds it.</summary>
        public object Coerce(object v, string type, string name, Frame frame)
        {
            if (v is TvpValue tvp)
            {
                frame.Tables[name] = LoadTvp(name, tvp);
                return null;
            }
            if (type == null || v == null) return v;
            return Functions.ConvertTo(type, v, null, false);
        }

        /// <summary>@p int, @q nvarchar(50) OUTPUT ... (sp_executesql parameter definitions); returns their names in order.</summary>
        List<string> DeclareParams(string defs, Frame frame)
        {
            var script = Parse("CREATE PROCEDURE __p " + defs + " AS RETURN");
            var cp = (CreateProcedureStatement)script.Batches[0].Statements[0];
            foreach (var p in cp.Parameters)
            {
                frame.Types[p.VariableName.Value] = p.DataType is SqlDataTypeReference ? Translator.TypeText(p.DataType) : null;
                frame.Vars[p.VariableName.Value] = null;
            }
            return cp.Parameters.Select(p => p.VariableName.Value).ToList();
        }

        public string GlobalVariable(string name)
        {
            switch (name.ToLowerInvariant())
            {
                case "@@rowcount": return RowCount.ToString(CultureInfo.InvariantCulture);
                case "@@error": return LastError.ToString(CultureInfo.InvariantCulture);
                case "@@identity": return "last_insert_rowid()";
                case "@@spid": return Session.Spid.ToString(CultureInfo.InvariantCulture);
                case "@@trancount": return TranCount.ToString(CultureInfo.InvariantCulture);
                case "@@servername": return "'" + Server.Name + "'";
                case "@@servicename": return "'MSSQLSERVER'";
                case "@@version": return "'" + Functions.Version + "'";
                case "@@fetch_status": return "-1";
                case "@@language": return "'us_english'";
                case "@@datefirst": return "7";
                case "@@procid": return "0";
                case "@@max_connections": return "32767";
            }
            return "NULL";
        }

        // ---------- results ----------

        /// <summary>Runs a query and sends its rows as one result set.</summary>
        void Query(string sql, List<string> names, int curCmd = 0xC1, Func<string> isNullAsFirst = null, string[] textCasts = null)
        {
            var bits = isNullAsFirst != null && sql.Contains("ifnull(", StringComparison.OrdinalIgnoreCase) ? BitsOfIsNull(isNullAsFirst()) : null;
            using var cmd = Command(sql);
            using var r = cmd.ExecuteReader();
            var rows = new List<object[]>();
            int n = r.FieldCount;
            var declared = new string[n];
            for (int i = 0; i < n; i++)
            {
                // before the first row SQLite gives the declared type, or a storage class for an expression
                try { declared[i] = r.GetDataTypeName(i); } catch { declared[i] = null; }
                if (declared[i] == "TEXT" || declared[i] == "BLOB" || declared[i] == "REAL" || declared[i] == "INTEGER") declared[i] = null;
                if (declared[i] == null && textCasts != null && i < textCasts.Length) declared[i] = textCasts[i];
            }
            for (int i = 0; bits != null && i < n && i < bits.Length; i++)
                if (bits[i] && declared[i] == null) declared[i] = "bit";
            if (declared.Any(d => d == "decimal" || d == "numeric" || d == "DECIMAL" || d == "NUMERIC")) FullDecimalTypes(r, declared);
            var browse = BrowseMode ? BrowseInfo(r) : null;
            while (!FmtOnly && r.Read())
            {
                var row = new object[n];
                for (int i = 0; i < n; i++) row[i] = r.IsDBNull(i) ? null : r.GetValue(i);
                rows.Add(row);
            }
            var cols = new List<Column>();
            for (int i = 0; i < n; i++)
                cols.Add(new Column { Name = names != null && i < names.Count && names[i] != null ? names[i] : r.GetName(i), Type = Functions.ColumnType(declared[i], rows, i) });
            if (browse != null)
                for (int i = 0; i < n; i++)
                    if (browse.Value.identity[i]) cols[i].Flags |= 0x10;
            SendResult(cols, rows, browse);
            Done(curCmd, rows.Count, true);
        }

        /// <summary>SQL Server types ISNULL(a, b) as a: ISNULL(bitcol, 0) stays bit (typeSql: the query with ISNULL(a, b) as a).</summary>
        bool[] BitsOfIsNull(string typeSql)
        {
            using var cmd = Command("SELECT * FROM (" + typeSql + ") LIMIT 0");
            using var r = cmd.ExecuteReader();
            return Enumerable.Range(0, r.FieldCount).Select(i => r.GetDataTypeName(i) == "bit").ToArray();
        }

        /// <summary>Browse mode (CommandBehavior.KeyInfo): each column's base table, base column, key and identity.</summary>
        (List<string> tables, int[] table, string[] baseCol, bool[] key, bool[] identity)? BrowseInfo(SqliteDataReader r)
        {
            System.Data.DataTable schema;
            try { schema = r.GetSchemaTable(); } catch { return null; }
            int n = r.FieldCount;
            var info = (tables: new List<string>(), table: new int[n], baseCol: new string[n], key: new bool[n], identity: new bool[n]);
            for (int i = 0; i < n && i < schema.Rows.Count; i++)
            {
                string t = schema.Rows[i]["BaseTableName"] as string, c = schema.Rows[i]["BaseColumnName"] as string, db = schema.Rows[i]["BaseCatalogName"] as string;
                if (string.IsNullOrEmpty(t) || string.IsNullOrEmpty(c)) continue;
                if (!info.tables.Contains(t)) info.tables.Add(t);
                info.table[i] = info.tables.IndexOf(t) + 1;
                info.baseCol[i] = c;
                using var cmd = _conn.CreateCommand();
                cmd.CommandText = "SELECT pk, type FROM pragma_table_info(@t, @s) WHERE name = @c";
                cmd.Parameters.AddWithValue("@t", t); cmd.Parameters.AddWithValue("@s", db ?? "main"); cmd.Parameters.AddWithValue("@c", c);
                using var pr = cmd.ExecuteReader();
                if (pr.Read())
                {
                    info.key[i] = pr.GetInt64(0) > 0;
                    info.identity[i] = info.key[i] && string.Equals(pr.GetString(1), "INTEGER", StringComparison.OrdinalIgnoreCase);
                }
            }
            return info;
        }

        /// <summary>The declared type of a table's or view's column (in the given schema, else the first that has the table), or null when it has none of that name.</summary>
        public string DeclaredType(string table, string column, string schema = null)
        {
            using var cmd = _conn.CreateCommand();
            cmd.CommandText = "SELECT type FROM pragma_table_info(@t" + (schema != null ? ", @s" : "") + ") WHERE name = @c COLLATE NOCASE";
            cmd.Parameters.AddWithValue("@t", table); cmd.Parameters.AddWithValue("@c", column);
            if (schema != null) cmd.Parameters.AddWithValue("@s", schema);
            return cmd.ExecuteScalar() as string;
        }

        /// <summary>SQLite gives declared types without their (precision, scale): read them from the column's table.</summary>
        void FullDecimalTypes(SqliteDataReader r, string[] declared)
        {
            System.Data.DataTable schema;
            try { schema = r.GetSchemaTable(); } catch { return; }
            for (int i = 0; i < declared.Length && i < schema.Rows.Count; i++)
            {
                if (declared[i] == null || !declared[i].Equals("decimal", StringComparison.OrdinalIgnoreCase) && !declared[i].Equals("numeric", StringComparison.OrdinalIgnoreCase)) continue;
                var row = schema.Rows[i];
                string table = row["BaseTableName"] as string, col = row["BaseColumnName"] as string, db = row["BaseCatalogName"] as string;
                if (table == null || col == null) continue;
                if (DeclaredType(table, col, db ?? "main") is string full) declared[i] = full;
            }
        }

        public void SendResult(List<Column> cols, List<object[]> rows, (List<string> tables, int[] table, string[] baseCol, bool[] key, bool[] identity)? browse = null)
        {
            if (_capture != null) { _capture.AddRange(rows); return; }
            var w = Session.Out;
            w.U8(0x81); w.U16(cols.Count);
            foreach (var c in cols)
            {
                w.U32(0); w.U16(c.Flags);
                c.Type.WriteTypeInfo(w);
                w.BVarChar(c.Name);
            }
            if (browse != null)
            {
                var b = browse.Value;
                w.Token(0xA4, t => { foreach (var name in b.tables) { t.U8(1); t.USVarChar(name); } });
                w.Token(0xA5, t =>
                {
                    for (int i = 0; i < cols.Count; i++)
                    {
                        bool other = b.baseCol[i] != null && b.baseCol[i] != cols[i].Name;
                        t.U8(i + 1); t.U8(b.table[i]);
                        t.U8((b.table[i] == 0 ? 0x04 : 0) | (b.key[i] ? 0x08 : 0) | (other ? 0x20 : 0));
                        if (other) t.BVarChar(b.baseCol[i]);
                    }
                });
            }
            foreach (var row in rows)
            {
                w.U8(0xD1);
                for (int i = 0; i < cols.Count; i++) cols[i].Type.WriteValue(w, ToTds(row[i], cols[i].Type));
            }
        }

        /// <summary>A SQLite value as the TDS type's writer takes it.</summary>
        public static object ToTds(object v, TdsType t)
        {
            if (v == null || v is DBNull) return null;
            switch (t.Type)
            {
                case 0x6F: return v is DateTime ? v : Functions.ToDate(v);
                case 0x24: return v is Guid ? v : Guid.TryParse(Convert.ToString(v), out var g) ? g : (object)null;
                case 0xE7: return v is byte[] b ? Encoding.UTF8.GetString(b) : v is DateTime d ? d.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture) : v is double dd ? dd.ToString("R", CultureInfo.InvariantCulture) : v;
                case 0xA5: return v is byte[] ? v : Encoding.UTF8.GetBytes(Convert.ToString(v, CultureInfo.InvariantCulture));
                case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6A:
                    if (v is string s)
                    {
                        if (s.Trim() == "") return null;
                        // SQL Server stores the strings 'True'/'False' written to a bit column as 1/0
                        if (t.Type == 0x68 && bool.TryParse(s, out bool sb)) return sb ? 1L : 0L;
                        if (t.Type == 0x6A || t.Type == 0x6E) return decimal.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
                        if (t.Type == 0x6D) return double.Parse(s, CultureInfo.InvariantCulture);
                        return (long)decimal.Parse(s, NumberStyles.Float, CultureInfo.InvariantCulture);
                    }
                    if (t.Type == 0x26 && v is double dv) return (long)dv;
                    if (v is DateTime) return null;
                    return v;
            }
            return v;
        }

        /// <summary>Runs a statement that returns no rows; returns the changed-row count.</summary>
        public long Exec(string sql, int? curCmd)
        {
            using var cmd = Command(sql);
            long n = cmd.ExecuteNonQuery();
            if (n < 0) n = 0;
            if (curCmd.HasValue) Done(curCmd.Value, n, true);
            RowCount = n;
            return n;
        }
    }
}
