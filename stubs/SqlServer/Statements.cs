// Stand-in for SQL Server's statement execution (continued): queries, DML, DDL, procedures, functions,
// table variables and table-valued parameters.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Microsoft.Data.Sqlite;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn
{
    class ProcArg
    {
        public string Name;
        public object Value;
        public bool Output;
        public string Variable;
    }

    partial class Executor
    {
        List<object[]> _capture;
        List<Column> _captureCols;

        void RunSelect(SelectStatement s)
        {
            var tr = new Translator(this, s);
            var q = s.QueryExpression as QuerySpecification;
            if (q != null && q.SelectElements.Any(e => e is SelectSetVariable))
            {
                var vars = q.SelectElements.OfType<SelectSetVariable>().ToList();
                if (CarrySetVariables(s, vars)) return;
                for (int i = 0; i < vars.Count; i++) tr.SetVars[vars[i]] = "__v" + i;
                using var cmd = Command(tr.Render(s));
                using var r = cmd.ExecuteReader();
                long n = 0;
                while (r.Read())
                {
                    n++;
                    for (int i = 0; i < vars.Count; i++)
                    {
                        string name = vars[i].Variable.Name;
                        object v = r.IsDBNull(i) ? null : r.GetValue(i);
                        if (vars[i].AssignmentKind == AssignmentKind.AddEquals) v = Functions.Add(_frame.Vars.TryGetValue(name, out var c) ? c : null, v);
                        _frame.Vars[name] = Coerce(v, _frame.Types.TryGetValue(name, out var t) ? t : null, name, _frame);
                    }
                }
                RowCount = n;
                return;
            }
            if (s.Into != null)
            {
                int into = s.Into.FirstTokenIndex - 1;
                while (into > 0 && s.ScriptTokenStream[into].TokenType != TSqlTokenType.Into) into--;
                var range = new SkipRange { FirstTokenIndex = into, LastTokenIndex = s.Into.LastTokenIndex, ScriptTokenStream = s.ScriptTokenStream };
                tr.Skip.Add(range);
                string target = tr.MapName(s.Into);
                string query = tr.Render(s);
                // the new table takes the declared types of the query's columns
                var cols = new List<string>();
                var rows = new List<object[]>();
                using (var cmd = Command(query))
                using (var r = cmd.ExecuteReader())
                {
                    var declared = new string[r.FieldCount];
                    for (int i = 0; i < r.FieldCount; i++)
                    {
                        declared[i] = r.GetDataTypeName(i);
                        if (declared[i] == "TEXT" || declared[i] == "BLOB" || declared[i] == "REAL" || declared[i] == "INTEGER") declared[i] = "";
                    }
                    FullDecimalTypes(r, declared);
                    for (int i = 0; i < r.FieldCount; i++) cols.Add(Translator.Quote(r.GetName(i)) + " " + declared[i]);
                    while (r.Read()) { var row = new object[r.FieldCount]; r.GetValues(row); rows.Add(row); }
                }
                Raw("CREATE " + (target.StartsWith("temp.") ? "TEMP " : "") + "TABLE " + target + " (" + string.Join(", ", cols) + ")");
                foreach (var row in rows)
                {
                    using var ins = _conn.CreateCommand();
                    ins.CommandText = "INSERT INTO " + target + " VALUES (" + string.Join(",", row.Select((_, i) => "@c" + i)) + ")";
                    for (int i = 0; i < row.Length; i++) ins.Parameters.AddWithValue("@c" + i, row[i] ?? DBNull.Value);
                    ins.ExecuteNonQuery();
                }
                if (target.StartsWith("temp.") && _frame.InProc) _frame.Tables["#" + target] = target;
                long n = Convert.ToInt64(Scalar("SELECT count(*) FROM " + target));
                Done(0xC1, n, true);
                return;
            }
            if (q != null && q.ForClause is XmlForClause xml)
            {
                ForXml(s, q, xml, tr);
                return;
            }
            Query(tr.Render(s), ColumnNames(s.QueryExpression), isNullAsFirst: () => new Translator(this, s) { IsNullAsFirst = true }.Render(s), textCasts: TextCasts(s.QueryExpression));
        }

        /// <summary>The character type a select column is CAST or CONVERTed to (else null): its type also when no row comes.</summary>
        static string[] TextCasts(QueryExpression qe)
        {
            while (qe is BinaryQueryExpression b) qe = b.FirstQueryExpression;
            while (qe is QueryParenthesisExpression p) qe = p.QueryExpression;
            if (!(qe is QuerySpecification q)) return null;
            return q.SelectElements.Select(e => e is SelectScalarExpression x
                ? (x.Expression is ConvertCall c ? Translator.TypeText(c.DataType) : x.Expression is CastCall k ? Translator.TypeText(k.DataType) : null) : null)
                .Select(t => t != null && t.Contains("char") ? t : null).ToArray();
        }

        class SkipRange : TSqlFragment { public override void Accept(TSqlFragmentVisitor visitor) { } }

        /// <summary>
        /// SELECT @x = @x + col FROM ... ORDER BY ...: SQL Server carries the assigned variables from row to row. The parts
        /// of each expression that name none of them come from the query, in its order; the rest is worked out per row.
        /// </summary>
        bool CarrySetVariables(SelectStatement s, List<SelectSetVariable> vars)
        {
            var names = new HashSet<string>(vars.Select(v => v.Variable.Name), StringComparer.OrdinalIgnoreCase);
            if (!vars.Any(v => VariableParts.Uses(v.Expression, names))) return false;
            var tokens = s.ScriptTokenStream;
            string Text(int from, int to) => string.Concat(Enumerable.Range(from, Math.Max(0, to - from + 1)).Select(i => tokens[i].Text));
            var sql = new StringBuilder();
            var rests = new List<ScalarExpression>();
            int at = s.FirstTokenIndex, n = 0;
            foreach (var v in vars)
            {
                var finder = new VariableParts(names);
                v.Expression.Accept(finder);
                var cols = new List<string>();
                var rest = new StringBuilder();
                int r = v.Expression.FirstTokenIndex;
                foreach (var p in finder.Parts.OrderBy(p => p.FirstTokenIndex))
                {
                    cols.Add(Text(p.FirstTokenIndex, p.LastTokenIndex) + " AS __p" + n);
                    rest.Append(Text(r, p.FirstTokenIndex - 1)).Append("@__p").Append(n++);
                    r = p.LastTokenIndex + 1;
                }
                if (cols.Count == 0) cols.Add("NULL AS __p" + n++);
                rest.Append(Text(r, v.Expression.LastTokenIndex));
                sql.Append(Text(at, v.FirstTokenIndex - 1)).Append(string.Join(", ", cols));
                at = v.LastTokenIndex + 1;
                var one = (QuerySpecification)((SelectStatement)Parse("SELECT " + rest).Batches[0].Statements[0]).QueryExpression;
                rests.Add(((SelectScalarExpression)one.SelectElements[0]).Expression);
            }
            sql.Append(Text(at, s.LastTokenIndex));
            var query = (SelectStatement)Parse(sql.ToString()).Batches[0].Statements[0];
            long count = 0;
            try
            {
                using var cmd = Command(new Translator(this, query).Render(query));
                using var rd = cmd.ExecuteReader();
                while (rd.Read())
                {
                    count++;
                    for (int i = 0; i < rd.FieldCount; i++) _frame.Vars["@__p" + i] = rd.IsDBNull(i) ? null : rd.GetValue(i);
                    for (int i = 0; i < vars.Count; i++)
                    {
                        string name = vars[i].Variable.Name;
                        object v = Eval(rests[i]);
                        if (vars[i].AssignmentKind == AssignmentKind.AddEquals) v = Functions.Add(_frame.Vars.TryGetValue(name, out var c) ? c : null, v);
                        _frame.Vars[name] = Coerce(v, _frame.Types.TryGetValue(name, out var t) ? t : null, name, _frame);
                    }
                }
            }
            finally { for (int i = 0; i < n; i++) _frame.Vars.Remove("@__p" + i); }
            RowCount = count;
            return true;
        }

        /// <summary>The largest parts of an expression that name none of the given variables (DATEADD's day stays a word).</summary>
        class VariableParts : TSqlFragmentVisitor
        {
            readonly HashSet<string> _names;
            readonly HashSet<TSqlFragment> _words = new HashSet<TSqlFragment>();
            public readonly List<ScalarExpression> Parts = new List<ScalarExpression>();
            public VariableParts(HashSet<string> names) { _names = names; }

            class Names : TSqlFragmentVisitor
            {
                public readonly HashSet<string> Found = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                public override void Visit(VariableReference v) => Found.Add(v.Name);
            }

            public static bool Uses(TSqlFragment f, HashSet<string> names) { var u = new Names(); f.Accept(u); return u.Found.Overlaps(names); }

            public override void Visit(FunctionCall f)
            {
                if (f.Parameters.Count > 0 && f.FunctionName.Value.ToLowerInvariant() is "dateadd" or "datediff" or "datediff_big" or "datepart" or "datename") _words.Add(f.Parameters[0]);
            }

            public override void Visit(ScalarExpression e)
            {
                if (_words.Contains(e) || Parts.Any(p => p.FirstTokenIndex <= e.FirstTokenIndex && e.LastTokenIndex <= p.LastTokenIndex) || Uses(e, _names)) return;
                Parts.Add(e);
            }
        }

        /// <summary>SQL Server's names for the select list: alias, column name, or empty for an unnamed expression.</summary>
        static List<string> ColumnNames(QueryExpression qe)
        {
            while (qe is BinaryQueryExpression b) qe = b.FirstQueryExpression;
            while (qe is QueryParenthesisExpression p) qe = p.QueryExpression;
            if (!(qe is QuerySpecification q) || q.SelectElements.Any(e => !(e is SelectScalarExpression))) return null;
            return q.SelectElements.Cast<SelectScalarExpression>().Select(e =>
                e.ColumnName != null ? (e.ColumnName.Value ?? e.ColumnName.Identifier?.Value)
                : e.Expression is ColumnReferenceExpression c && c.MultiPartIdentifier != null ? c.MultiPartIdentifier.Identifiers.Last().Value
                : "").ToList();
        }

        /// <summary>SELECT ... FOR XML PATH('row'), ROOT('r'): one row, one XML column.</summary>
        void ForXml(SelectStatement s, QuerySpecification q, XmlForClause xml, Translator tr)
        {
            string rowName = "row", root = null;
            foreach (var o in xml.Options)
            {
                if (o.OptionKind == XmlForClauseOptions.Path || o.OptionKind == XmlForClauseOptions.Raw) rowName = o.Value?.Value ?? "row";
                else if (o.OptionKind == XmlForClauseOptions.Root) root = o.Value?.Value ?? "root";
            }
            using var cmd = Command(tr.Render(s));
            using var r = cmd.ExecuteReader();
            var names = ColumnNames(q);
            var sb = new StringBuilder();
            if (root != null) sb.Append('<').Append(root).Append('>');
            while (r.Read())
            {
                var attrs = new StringBuilder(); var body = new StringBuilder();
                for (int i = 0; i < r.FieldCount; i++)
                {
                    if (r.IsDBNull(i)) continue;
                    string name = names != null && i < names.Count ? names[i] : r.GetName(i);
                    string val = System.Security.SecurityElement.Escape(Convert.ToString(Functions.Display(r.GetValue(i)), CultureInfo.InvariantCulture));
                    if (name.StartsWith("@")) attrs.Append(' ').Append(name.Substring(1)).Append("=\"").Append(val).Append('"');
                    else if (name == "" || name == "*" || name == "text()") body.Append(val);
                    else body.Append('<').Append(name).Append('>').Append(val).Append("</").Append(name).Append('>');
                }
                if (rowName == "") sb.Append(body);
                else sb.Append('<').Append(rowName).Append(attrs).Append('>').Append(body).Append("</").Append(rowName).Append('>');
            }
            if (root != null) sb.Append("</").Append(root).Append('>');
            SendResult(new List<Column> { new Column { Name = "XML_F52E2B61-18A1-11d1-B105-00805F49916B", Type = TdsType.NVarChar(true) } },
                new List<object[]> { new object[] { sb.ToString() } });
            Done(0xC1, 1, true);
        }

        void RunInsert(InsertStatement s)
        {
            var spec = s.InsertSpecification;
            if (spec.InsertSource is ExecuteInsertSource ex)
            {
                var savedRows = _capture; var savedCols = _captureCols;
                _capture = new List<object[]>();
                List<object[]> rows;
                try { RunExecuteSpec(ex.Execute); }
                finally { rows = _capture; _capture = savedRows; _captureCols = savedCols; }
                var tr = new Translator(this, s);
                string target = spec.Target is VariableTableReference vt ? "temp." + Translator.Quote(TableVariable(vt.Variable.Name)) : tr.Render(spec.Target);
                string cols = spec.Columns.Count > 0 ? "(" + string.Join(",", spec.Columns.Select(c => Translator.Quote(c.MultiPartIdentifier.Identifiers.Last().Value))) + ")" : "";
                foreach (var row in rows)
                {
                    using var cmd = _conn.CreateCommand();
                    cmd.CommandText = "INSERT INTO " + target + cols + " VALUES (" + string.Join(",", row.Select((_, i) => "@c" + i)) + ")";
                    for (int i = 0; i < row.Length; i++) cmd.Parameters.AddWithValue("@c" + i, ToSqlite(row[i]));
                    cmd.ExecuteNonQuery();
                }
                Done(0xC3, rows.Count, true);
                return;
            }
            var t = new Translator(this, s);
            string sql = t.Render(s);
            if (spec.Target is VariableTableReference v2)
            {
                // INSERT @t ... : the table variable's temp table
                sql = t.Render(s);
            }
            Exec(sql, 0xC3);
        }

        void RunDml(TSqlStatement s, int curCmd) => Exec(new Translator(this, s).Render(s), curCmd);

        // ---------- table variables, TVPs ----------

        public string TableVariable(string name)
        {
            if (_frame.Tables.TryGetValue(name, out var t)) return t;
            throw new TsqlError(1087, $"Must declare the table variable \"{name}\".");
        }

        void DeclareTableVariable(string name, TableDefinition def)
        {
            string real = name + "#" + (++_tableVarSeq);
            var tr = new Translator(this, def);
            Raw("CREATE TEMP TABLE " + Translator.Quote(real) + " (" + string.Join(",", def.ColumnDefinitions.Select(c => tr.Node(c))) + ")");
            _frame.Tables[name] = real;
        }

        string LoadTvp(string name, TvpValue tvp)
        {
            string real = name + "#" + (++_tableVarSeq);
            List<string> cols = null;
            string typeDef = ModuleText(BareName(tvp.TypeName ?? "", out _), "TT");
            if (typeDef != null)
            {
                var ct = (CreateTypeTableStatement)Parse(typeDef).Batches[0].Statements[0];
                var tr = new Translator(this, ct);
                Raw("CREATE TEMP TABLE " + Translator.Quote(real) + " (" + string.Join(",", ct.Definition.ColumnDefinitions.Select(c => tr.Node(c).Replace(" PRIMARY KEY AUTOINCREMENT", ""))) + ")");
                cols = ct.Definition.ColumnDefinitions.Select(c => c.ColumnIdentifier.Value).ToList();
            }
            else
            {
                cols = tvp.Types.Select((_, i) => "c" + (i + 1)).ToList();
                Raw("CREATE TEMP TABLE " + Translator.Quote(real) + " (" + string.Join(",", cols.Select(Translator.Quote)) + ")");
            }
            foreach (var row in tvp.Rows)
            {
                using var cmd = _conn.CreateCommand();
                cmd.CommandText = "INSERT INTO temp." + Translator.Quote(real) + " (" + string.Join(",", cols.Take(row.Length).Select(Translator.Quote)) + ") VALUES (" + string.Join(",", row.Select((_, i) => "@c" + i)) + ")";
                for (int i = 0; i < row.Length; i++) cmd.Parameters.AddWithValue("@c" + i, ToSqlite(row[i]));
                // a row the table type does not take (a value its column cannot convert) fails the call as on SQL Server
                try { cmd.ExecuteNonQuery(); }
                catch (SqliteException e) { throw new TsqlError(MapSqliteError(e), SqliteMessage(e)); }
            }
            return real;
        }

        void DropFrameTables(Frame f)
        {
            foreach (var t in f.Tables.Values.Distinct())
                try { Raw("DROP TABLE IF EXISTS " + (t.StartsWith("temp.") ? t : "temp." + Translator.Quote(t))); } catch { }
        }

        // ---------- modules: procedures, functions, table types ----------

        public static string BareName(string name, out string db)
        {
            db = null;
            var parts = new List<string>();
            var sb = new StringBuilder();
            bool br = false;
            foreach (char c in name.Trim())
            {
                if (c == '[' ) { br = true; continue; }
                if (c == ']') { br = false; continue; }
                if (c == '.' && !br) { parts.Add(sb.ToString()); sb.Clear(); continue; }
                sb.Append(c);
            }
            parts.Add(sb.ToString());
            if (parts.Count >= 3) db = parts[parts.Count - 3];
            return parts[parts.Count - 1];
        }

        void StoreModule(SchemaObjectName name, string type, TSqlStatement st, bool replace)
        {
            string text = string.Concat(Enumerable.Range(st.FirstTokenIndex, st.LastTokenIndex - st.FirstTokenIndex + 1).Select(i => st.ScriptTokenStream[i].Text));
            string n = name.BaseIdentifier.Value;
            if (!replace && ModuleText(n, null) != null) throw new TsqlError(2714, $"There is already an object named '{n}' in the database.");
            using var cmd = _conn.CreateCommand();
            cmd.CommandText = "INSERT OR REPLACE INTO __tsql_modules(name, type, definition, created) VALUES (@n, @t, @d, @c)";
            cmd.Parameters.AddWithValue("@n", n); cmd.Parameters.AddWithValue("@t", type); cmd.Parameters.AddWithValue("@d", text);
            cmd.Parameters.AddWithValue("@c", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff", CultureInfo.InvariantCulture));
            cmd.ExecuteNonQuery();
            _udfs.Remove(n);
        }

        public string ModuleText(string name, string type)
        {
            using var cmd = _conn.CreateCommand();
            cmd.CommandText = "SELECT definition FROM __tsql_modules WHERE name = @n" + (type == null ? "" : type == "F" ? " AND type IN ('FN','IF','TF')" : " AND type = @t");
            cmd.Parameters.AddWithValue("@n", name);
            if (type != null && type != "F") cmd.Parameters.AddWithValue("@t", type);
            return cmd.ExecuteScalar() as string;
        }

        void DropModules(IEnumerable<SchemaObjectName> names, bool ifExists, string type)
        {
            foreach (var n in names)
            {
                if (ModuleText(n.BaseIdentifier.Value, type) == null)
                {
                    if (ifExists) continue;
                    throw new TsqlError(3701, $"Cannot drop the {(type == "P" ? "procedure" : "function")} '{n.BaseIdentifier.Value}', because it does not exist or you do not have permission.");
                }
                using var cmd = _conn.CreateCommand();
                cmd.CommandText = "DELETE FROM __tsql_modules WHERE name = @n";
                cmd.Parameters.AddWithValue("@n", n.BaseIdentifier.Value);
                cmd.ExecuteNonQuery();
            }
        }

        void CreateView(SchemaObjectName name, SelectStatement sel, bool replace)
        {
            var tr = new Translator(this, sel);
            string n = tr.MapName(name);
            if (replace) Raw("DROP VIEW IF EXISTS " + n);
            string cols = "";
            Raw("CREATE VIEW " + n + cols + " AS " + tr.Render(sel));
        }

        void CreateTable(CreateTableStatement c)
        {
            var tr = new Translator(this, c);
            string name = tr.MapName(c.SchemaObjectName);
            var parts = c.Definition.ColumnDefinitions.Select(cd => tr.Node(cd)).ToList();
            bool hasIdentity = c.Definition.ColumnDefinitions.Any(cd => cd.IdentityOptions != null);
            foreach (var tc in c.Definition.TableConstraints)
            {
                if (tc is UniqueConstraintDefinition u)
                {
                    string cols = string.Join(",", u.Columns.Select(x => Translator.Quote(x.Column.MultiPartIdentifier.Identifiers.Last().Value)));
                    // an identity column is SQLite's INTEGER PRIMARY KEY, so another primary key stays as a unique key
                    parts.Add((u.IsPrimaryKey && !hasIdentity ? "PRIMARY KEY (" : "UNIQUE (") + cols + ")");
                }
            }
            if (hasIdentity) for (int i = 0; i < parts.Count; i++)
                    if (!parts[i].Contains("AUTOINCREMENT")) parts[i] = parts[i].Replace(" PRIMARY KEY", " UNIQUE");
            Raw("CREATE " + (name.StartsWith("temp.") ? "TEMP " : "") + "TABLE " + name + " (" + string.Join(", ", parts) + ")");
            DateTriggers(name, c.Definition.ColumnDefinitions);
            RowversionTriggers(name, c.Definition.ColumnDefinitions, false);
        }

        /// <summary>
        /// timestamp/rowversion columns: the database's rowversion counter (kept in __tsql_dbts) stamps a row on insert and on
        /// every update, so "where (ts+0) > last value" finds the rows changed since. A value written explicitly is kept.
        /// </summary>
        void RowversionTriggers(string table, IEnumerable<ColumnDefinition> cols, bool stampRows)
        {
            if (table.StartsWith("temp.")) return;
            string bare = table, schema = "";
            int dot = bare.IndexOf("\".", StringComparison.Ordinal);
            if (bare.StartsWith("\"") && dot > 0 && dot < bare.Length - 2) { schema = bare.Substring(0, dot + 2); bare = bare.Substring(dot + 2); }
            foreach (var cd in cols)
            {
                if (cd.DataType == null) continue;
                string t = Catalog.BaseType(Translator.TypeText(cd.DataType));
                if (t != "timestamp" && t != "rowversion") continue;
                Raw("CREATE TABLE IF NOT EXISTS " + schema + "__tsql_dbts(v INTEGER NOT NULL); INSERT INTO " + schema + "__tsql_dbts SELECT 0 WHERE NOT EXISTS (SELECT 1 FROM " + schema + "__tsql_dbts)");
                string col = Translator.Quote(cd.ColumnIdentifier.Value);
                string trig = "__rowversion_" + bare.Trim('"') + "_" + cd.ColumnIdentifier.Value;
                if (stampRows) Raw("UPDATE " + table + " SET " + col + " = (SELECT v FROM " + schema + "__tsql_dbts) + rowid; UPDATE " + schema + "__tsql_dbts SET v = max(v, ifnull((SELECT max(" + col + ") FROM " + table + "), 0))");
                string stamp = "UPDATE " + bare + " SET " + col + " = (SELECT v FROM __tsql_dbts) WHERE rowid = new.rowid;";
                Raw("CREATE TRIGGER " + schema + Translator.Quote(trig + "_i") + " AFTER INSERT ON " + bare + " BEGIN UPDATE __tsql_dbts SET v = max(v, ifnull(new." + col + ", 0)) + (new." + col + " IS NULL); " +
                    stamp.Replace(";", " AND new." + col + " IS NULL;") + " END");
                Raw("CREATE TRIGGER " + schema + Translator.Quote(trig + "_u") + " AFTER UPDATE ON " + bare + " WHEN new." + col + " IS old." + col + " BEGIN UPDATE __tsql_dbts SET v = v + 1; " + stamp + " END");
            }
        }

        /// <summary>
        /// Date columns hold one text form ('yyyy-MM-dd HH:mm:ss.fff') so that comparisons and ordering work on the
        /// text: a value written in another form ('2024-05-02', '02 May 2024') is rewritten by a trigger. Bit columns
        /// likewise: SQL Server stores the strings 'True'/'False' written to a bit column as 1/0.
        /// </summary>
        void DateTriggers(string table, IEnumerable<ColumnDefinition> cols)
        {
            bool temp = table.StartsWith("temp.");
            string bare = temp ? table.Substring(5) : table;
            string schema = "";
            int dot = bare.IndexOf("\".", StringComparison.Ordinal);
            if (!temp && bare.StartsWith("\"") && dot > 0 && dot < bare.Length - 2) { schema = bare.Substring(0, dot + 2); bare = bare.Substring(dot + 2); }
            foreach (var cd in cols)
            {
                if (cd.DataType == null) continue;
                string t = Catalog.BaseType(Translator.TypeText(cd.DataType));
                if (t != "datetime" && t != "smalldatetime" && t != "date" && t != "datetime2" && t != "bit") continue;
                string col = Translator.Quote(cd.ColumnIdentifier.Value);
                string trig = (t == "bit" ? "__bit_" : "__date_") + bare.Trim('"') + "_" + cd.ColumnIdentifier.Value;
                string fix = "UPDATE " + bare + " SET " + col + " = tsql_canon(" + col + ") WHERE rowid = new.rowid AND typeof(new." + col + ") = 'text' AND length(new." + col + ") <> 23;";
                if (t == "bit") fix = "UPDATE " + bare + " SET " + col + " = (lower(new." + col + ") = 'true') WHERE rowid = new.rowid AND lower(new." + col + ") IN ('true', 'false');";
                Raw("CREATE " + (temp ? "TEMP " : "") + "TRIGGER " + (temp ? "" : schema) + Translator.Quote(trig + "_i") + " AFTER INSERT ON " + bare + " BEGIN " + fix + " END");
                Raw("CREATE " + (temp ? "TEMP " : "") + "TRIGGER " + (temp ? "" : schema) + Translator.Quote(trig + "_u") + " AFTER UPDATE OF " + col + " ON " + bare + " BEGIN " + fix + " END");
            }
        }

        void DropObjects(IList<SchemaObjectName> names, bool ifExists, string kind)
        {
            foreach (var n in names)
            {
                var tr = new Translator(this, n);
                string name = tr.MapName(n);
                try { Raw("DROP " + kind + (ifExists ? " IF EXISTS " : " ") + name); }
                catch (SqliteException e) when (e.Message.Contains("no such"))
                {
                    throw new TsqlError(3701, $"Cannot drop the {kind.ToLowerInvariant()} '{n.BaseIdentifier.Value}', because it does not exist or you do not have permission.");
                }
            }
        }

        void AlterTableAdd(AlterTableAddTableElementStatement a)
        {
            var tr = new Translator(this, a);
            string name = tr.MapName(a.SchemaObjectName);
            foreach (var cd in a.Definition.ColumnDefinitions)
                Raw("ALTER TABLE " + name + " ADD COLUMN " + tr.Node(cd));
            DateTriggers(name, a.Definition.ColumnDefinitions);
            RowversionTriggers(name, a.Definition.ColumnDefinitions, true);
        }

        void AlterTableDrop(AlterTableDropTableElementStatement a)
        {
            var tr = new Translator(this, a);
            string name = tr.MapName(a.SchemaObjectName);
            foreach (var e in a.AlterTableDropTableElements)
                if (e.TableElementType == TableElementType.Column) Raw("ALTER TABLE " + name + " DROP COLUMN " + Translator.Quote(e.Name.Value));
        }

        void CreateIndex(CreateIndexStatement ci)
        {
            var tr = new Translator(this, ci);
            string table = tr.MapName(ci.OnName);
            Raw("CREATE " + (ci.Unique ? "UNIQUE " : "") + "INDEX IF NOT EXISTS " + Translator.Quote(ci.Name.Value) + " ON " + table.Replace("temp.", "") + " (" +
                string.Join(",", ci.Columns.Select(c => Translator.Quote(c.Column.MultiPartIdentifier.Identifiers.Last().Value))) + ")");
        }

        // ---------- EXEC ----------

        void RunExecute(ExecuteStatement e) => RunExecuteSpec(e.ExecuteSpecification);

        void RunExecuteSpec(ExecuteSpecification spec)
        {
            if (spec.ExecutableEntity is ExecutableStringList sl)
            {
                string text = string.Concat(sl.Strings.Select(x => Convert.ToString(Eval(x), CultureInfo.InvariantCulture)));
                if (sl.Parameters.Count > 0)
                {
                    // EXEC ('...') AT / with parameters: plain run
                }
                var frame = new Frame { InProc = _frame.InProc, Proc = _frame.Proc };
                RunText(text, frame);
                return;
            }
            var pr = (ExecutableProcedureReference)spec.ExecutableEntity;
            string name;
            if (pr.ProcedureReference.ProcedureVariable != null) name = Convert.ToString(Eval(pr.ProcedureReference.ProcedureVariable));
            else
            {
                var so = pr.ProcedureReference.ProcedureReference.Name;
                name = (so.DatabaseIdentifier != null ? so.DatabaseIdentifier.Value + ".dbo." : "") + so.BaseIdentifier.Value;
            }
            var args = new List<ProcArg>();
            foreach (var p in pr.Parameters)
            {
                var a = new ProcArg { Name = p.Variable?.Name, Output = p.IsOutput };
                if (p.ParameterValue is VariableReference vr && _frame.Tables.ContainsKey(vr.Name))
                    a.Value = TableRows(_frame.Tables[vr.Name]);
                else if (p.ParameterValue is ColumnReferenceExpression cr && cr.MultiPartIdentifier?.Identifiers.Count == 1 && cr.ColumnType == ColumnType.Regular)
                    a.Value = cr.MultiPartIdentifier.Identifiers[0].Value;   // EXEC sp_x name (bare word)
                else if (p.ParameterValue is ColumnReferenceExpression dflt && dflt.ColumnType == ColumnType.Regular && dflt.MultiPartIdentifier == null)
                    a.Value = null;
                else if (p.ParameterValue is DefaultLiteral) a.Value = DefaultMarker;
                else a.Value = Eval(p.ParameterValue);
                if (p.IsOutput && p.ParameterValue is VariableReference ov) a.Variable = ov.Name;
                args.Add(a);
            }
            int ret = CallProcedure(name, args, false);
            foreach (var a in args) if (a.Output && a.Variable != null) _frame.Vars[a.Variable] = a.Value;
            if (spec.Variable != null) _frame.Vars[spec.Variable.Name] = (long)ret;
        }

        static readonly object DefaultMarker = new object();

        TvpValue TableRows(string real)
        {
            var v = new TvpValue();
            using var cmd = _conn.CreateCommand();
            cmd.CommandText = "SELECT * FROM temp." + Translator.Quote(real);
            using var r = cmd.ExecuteReader();
            while (r.Read()) { var row = new object[r.FieldCount]; r.GetValues(row); for (int i = 0; i < row.Length; i++) if (row[i] is DBNull) row[i] = null; v.Rows.Add(row); }
            return v;
        }

        /// <summary>Runs a stored procedure (system or CREATE PROCEDURE text); returns its return value.</summary>
        public int CallProcedure(string name, List<ProcArg> args, bool rpc)
        {
            string bare = BareName(name, out string db);
            if (SystemProcedure(bare, args)) return 0;
            string text = ModuleText(bare, "P");
            if (text == null && db != null && !db.Equals(Database, StringComparison.OrdinalIgnoreCase))
            {
                string saved = Database;
                Use(db, false);
                try { return CallProcedure(bare, args, rpc); }
                finally { Use(saved, false); }
            }
            if (text == null) throw new TsqlError(2812, $"Could not find stored procedure '{bare}'.");
            var body = (ProcedureStatementBody)Parse(text).Batches[0].Statements[0];
            var frame = new Frame { InProc = true, Proc = bare };
            var positional = args.Where(a => string.IsNullOrEmpty(a.Name)).ToList();
            if (positional.Count > body.Parameters.Count) throw new TsqlError(8144, $"Procedure or function {bare} has too many arguments specified.") { Proc = bare };
            var unknown = args.FirstOrDefault(x => !string.IsNullOrEmpty(x.Name) && !body.Parameters.Any(p => string.Equals(p.VariableName.Value, x.Name, StringComparison.OrdinalIgnoreCase)));
            if (unknown != null) throw new TsqlError(8145, $"{unknown.Name} is not a parameter for procedure {bare}.") { Proc = bare };
            int pi = 0;
            var bound = new Dictionary<ProcedureParameter, ProcArg>();
            foreach (var p in body.Parameters)
            {
                string pname = p.VariableName.Value;
                var a = args.FirstOrDefault(x => string.Equals(x.Name, pname, StringComparison.OrdinalIgnoreCase)) ?? (pi < positional.Count ? positional[pi++] : null);
                bool isTable = !(p.DataType is SqlDataTypeReference) && ModuleText(p.DataType.Name.BaseIdentifier.Value, "TT") != null;
                string type = isTable ? null : Translator.TypeText(p.DataType);
                frame.Types[pname] = type;
                if (isTable)
                {
                    var tvp = a?.Value as TvpValue ?? new TvpValue();
                    tvp.TypeName = p.DataType.Name.BaseIdentifier.Value;
                    frame.Tables[pname] = LoadTvp(pname, tvp);
                    frame.Vars[pname] = null;
                    continue;
                }
                object v;
                if (a != null && a.Value != DefaultMarker) v = a.Value;
                else if (p.Value != null) v = Eval(p.Value);
                else throw new TsqlError(201, $"Procedure or function '{bare}' expects parameter '{pname}', which was not supplied.") { Proc = bare };
                frame.Vars[pname] = Coerce(v, type, pname, frame);
                if (a != null) bound[p] = a;
            }
            var saved2 = _frame;
            _frame = frame;
            object ret = null;
            bool noCount = NoCount;
            try
            {
                foreach (var st in body.StatementList.Statements) Run(st);
            }
            catch (ReturnSignal r) { ret = r.Value; }
            finally
            {
                _frame = saved2;
                NoCount = noCount;
                DropFrameTables(frame);
            }
            foreach (var kv in bound) if (kv.Value.Output) kv.Value.Value = frame.Vars[kv.Key.VariableName.Value];
            if (!rpc) Session.Out.Done(0xFE, TdsWriter.DoneMore, 0xE0, 0);
            return ret == null ? 0 : Convert.ToInt32(ret);
        }

        // ---------- functions ----------

        readonly HashSet<string> _udfs = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        /// <summary>A scalar user function registered on the connection under its own name, or null when none.</summary>
        public string UserFunctionName(string db, string name)
        {
            if (_udfs.Contains(name)) return Translator.Quote(name);
            string text = ModuleText(name, "FN");
            if (text == null) return null;
            _conn.CreateFunction<object>(name, args => CallScalarFunction(name, args), false);
            _udfs.Add(name);
            return Translator.Quote(name);
        }

        object CallScalarFunction(string name, object[] args)
        {
            var f = (FunctionStatementBody)Parse(ModuleText(name, "FN")).Batches[0].Statements[0];
            var frame = new Frame { InProc = true, Proc = name };
            for (int i = 0; i < f.Parameters.Count; i++)
            {
                var p = f.Parameters[i];
                string type = Translator.TypeText(p.DataType);
                frame.Types[p.VariableName.Value] = type;
                object v = i < args.Length ? args[i] : p.Value != null ? Eval(p.Value) : null;
                frame.Vars[p.VariableName.Value] = Coerce(v is DBNull ? null : v, type, p.VariableName.Value, frame);
            }
            var saved = _frame; _frame = frame;
            try
            {
                foreach (var st in f.StatementList.Statements) Run(st);
            }
            catch (ReturnSignal r)
            {
                string rt = Translator.TypeText(((ScalarFunctionReturnType)f.ReturnType).DataType);
                return ToSqlite(Functions.ConvertTo(rt, r.Value, null, true));
            }
            finally { _frame = saved; DropFrameTables(frame); }
            return DBNull.Value;
        }

        public string InlineTableFunction(SchemaObjectName so, List<string> args)
        {
            string name = so.BaseIdentifier.Value;
            string text = ModuleText(name, "F");
            if (text == null) throw new TsqlError(208, $"Invalid object name '{name}'.");
            var f = (FunctionStatementBody)Parse(text).Batches[0].Statements[0];
            if (f.ReturnType is SelectFunctionReturnType sr)
            {
                var subst = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                for (int i = 0; i < f.Parameters.Count; i++) subst[f.Parameters[i].VariableName.Value] = i < args.Count ? args[i] : "NULL";
                return new Translator(this, sr.SelectStatement, subst).Render(sr.SelectStatement);
            }
            // multi-statement function: run its body with the argument values, return its table variable
            var tf = (TableValuedFunctionReturnType)f.ReturnType;
            var frame = new Frame { InProc = true, Proc = name };
            for (int i = 0; i < f.Parameters.Count; i++)
            {
                string pn = f.Parameters[i].VariableName.Value;
                frame.Types[pn] = Translator.TypeText(f.Parameters[i].DataType);
                frame.Vars[pn] = Coerce(i < args.Count ? Scalar("SELECT " + args[i]) : null, frame.Types[pn], pn, frame);
            }
            var saved = _frame; _frame = frame;
            try
            {
                DeclareTableVariable(tf.DeclareTableVariableBody.VariableName.Value, tf.DeclareTableVariableBody.Definition);
                try { foreach (var st in f.StatementList.Statements) Run(st); }
                catch (ReturnSignal) { }
                return "SELECT * FROM temp." + Translator.Quote(frame.Tables[tf.DeclareTableVariableBody.VariableName.Value]);
            }
            finally { _frame = saved; }
        }

        // ---------- other databases, catalog ----------

        public string AttachAs(string db)
        {
            string name = Server.DatabaseName(db);
            if (name == null) throw new TsqlError(911, $"Database '{db}' does not exist. Make sure that the name is entered correctly.");
            if (_attached.Add(name))
            {
                using var cmd = _conn.CreateCommand();
                cmd.CommandText = "ATTACH DATABASE @f AS " + Translator.Quote(name);
                cmd.Parameters.AddWithValue("@f", Server.DatabaseFile(name));
                cmd.ExecuteNonQuery();
            }
            return Translator.Quote(name);
        }

        public string CatalogView(string db, string name) => Catalog.Ensure(this, db, name.ToLowerInvariant(), _catalog);
    }
}
