// Stand-in for SQL Server's T-SQL dialect: renders the parsed T-SQL of one statement as SQLite SQL, copying the
// statement's own tokens and rewriting only the forms SQLite lacks (TOP, CONVERT/CAST styles, '+' on strings,
// table hints, dbo./database prefixes, temp tables and table variables, FOR XML PATH(''), T-SQL functions).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn
{
    class Translator
    {
        readonly Executor _ex;
        readonly Dictionary<int, List<TSqlFragment>> _ov = new Dictionary<int, List<TSqlFragment>>();
        readonly HashSet<TSqlFragment> _busy = new HashSet<TSqlFragment>();
        IList<TSqlParserToken> _tokens;
        /// <summary>Select elements replaced (SELECT @v = expr): rendered as the expression with a column alias.</summary>
        public Dictionary<SelectSetVariable, string> SetVars = new Dictionary<SelectSetVariable, string>();
        /// <summary>Fragments left out of the rendering (SELECT ... INTO target).</summary>
        public HashSet<TSqlFragment> Skip = new HashSet<TSqlFragment>();
        /// <summary>Variables replaced by SQL text (inline table-valued function arguments).</summary>
        public Dictionary<string, string> Subst;
        /// <summary>ISNULL(a, b) rendered as a alone: the query whose columns carry the types SQL Server gives ISNULL (a's).</summary>
        public bool IsNullAsFirst;
        /// <summary>Parenthesised members of UNION/EXCEPT/INTERSECT, which SQLite takes only as subqueries.</summary>
        readonly HashSet<TSqlFragment> _setMembers = new HashSet<TSqlFragment>();
        /// <summary>'True'/'False' compared with an expression (bitcol = 'True'): SQL Server compares a bit as 1/0.</summary>
        readonly Dictionary<TSqlFragment, ScalarExpression> _boolTexts = new Dictionary<TSqlFragment, ScalarExpression>();
        /// <summary>A date in another form than the stored one compared with an expression (billdate >= '2024/05/01'): SQL Server compares it as a datetime.</summary>
        readonly Dictionary<TSqlFragment, ScalarExpression> _dateTexts = new Dictionary<TSqlFragment, ScalarExpression>();
        /// <summary>The tables the statement names (the columns a CAST or CONVERT to text reads are looked up in them).</summary>
        readonly List<NamedTableReference> _tables = new List<NamedTableReference>();

        public Translator(Executor ex, TSqlFragment root, Dictionary<string, string> subst = null)
        {
            _ex = ex; Subst = subst;
            _tokens = root.ScriptTokenStream;
            root.Accept(new Collector(this));
        }

        class Collector : TSqlFragmentVisitor
        {
            readonly Translator _t;
            public Collector(Translator t) { _t = t; }
            public override void Visit(TSqlFragment node)
            {
                if (node is BinaryQueryExpression bq)
                {
                    if (bq.FirstQueryExpression is QueryParenthesisExpression) _t._setMembers.Add(bq.FirstQueryExpression);
                    if (bq.SecondQueryExpression is QueryParenthesisExpression) _t._setMembers.Add(bq.SecondQueryExpression);
                }
                if (node is BooleanComparisonExpression bc)
                {
                    if (bc.SecondExpression is StringLiteral s2 && bool.TryParse(s2.Value, out _)) _t._boolTexts[s2] = bc.FirstExpression;
                    if (bc.FirstExpression is StringLiteral s1 && bool.TryParse(s1.Value, out _)) _t._boolTexts[s1] = bc.SecondExpression;
                    if (bc.SecondExpression is StringLiteral d2 && DateText(d2.Value) != null) _t._dateTexts[d2] = bc.FirstExpression;
                    if (bc.FirstExpression is StringLiteral d1 && DateText(d1.Value) != null) _t._dateTexts[d1] = bc.SecondExpression;
                }
                if (node is BooleanTernaryExpression bt)
                {
                    if (bt.SecondExpression is StringLiteral from && DateText(from.Value) != null) _t._dateTexts[from] = bt.FirstExpression;
                    if (bt.ThirdExpression is StringLiteral to && DateText(to.Value) != null) _t._dateTexts[to] = bt.FirstExpression;
                }
                if (node is NamedTableReference nt) _t._tables.Add(nt);
                if (_t.Wants(node))
                {
                    if (!_t._ov.TryGetValue(node.FirstTokenIndex, out var l)) _t._ov[node.FirstTokenIndex] = l = new List<TSqlFragment>();
                    l.Add(node);
                }
            }
        }

        bool Wants(TSqlFragment n)
        {
            if (n.FirstTokenIndex < 0) return false;
            switch (n)
            {
                case SchemaObjectName _:
                case NamedTableReference _:
                case VariableTableReference _:
                case SchemaObjectFunctionTableReference _:
                case FunctionCall _:
                case LeftFunctionCall _:
                case RightFunctionCall _:
                case ConvertCall _:
                case CastCall _:
                case TryConvertCall _:
                case TryCastCall _:
                case GlobalVariableExpression _:
                case ParameterlessCall _:
                case SelectSetVariable _:
                case QueryDerivedTable _:
                case OpenRowsetTableReference _:
                    return true;
                case UnqualifiedJoin uj:
                    return uj.SecondTableReference is SchemaObjectFunctionTableReference f && f.SchemaObject.BaseIdentifier.Value.Equals("fn_get_sql", StringComparison.OrdinalIgnoreCase);
                case BinaryExpression b: return b.BinaryExpressionType == BinaryExpressionType.Add || b.BinaryExpressionType == BinaryExpressionType.Subtract;
                case QuerySpecification q: return q.TopRowFilter != null || q.ForClause != null || q.OffsetClause != null;
                case SelectScalarExpression s: return s.ColumnName != null && s.ColumnName.FirstTokenIndex >= 0 && s.ColumnName.FirstTokenIndex < s.Expression.FirstTokenIndex;
                case ScalarSubquery sq: return sq.QueryExpression is QuerySpecification qs && qs.ForClause is XmlForClause;
                case UpdateSpecification u: return u.FromClause != null;
                case DeleteSpecification d: return d.FromClause != null;
                case ColumnDefinition _: return true;
                case VariableReference v: return Subst != null && Subst.ContainsKey(v.Name);
                case QueryParenthesisExpression p: return _setMembers.Contains(p);
                case StringLiteral sl: return _boolTexts.ContainsKey(sl) || _dateTexts.ContainsKey(sl);
            }
            return false;
        }

        /// <summary>SQLite text of a fragment: the fragment itself rewritten where needed, its parts likewise.</summary>
        public string Render(TSqlFragment f) => f == null ? "" : Node(f);

        /// <summary>The fragment's own tokens, with its parts rewritten.</summary>
        string RenderTokens(TSqlFragment f)
        {
            if (f == null) return "";
            var sb = new StringBuilder();
            int i = f.FirstTokenIndex, end = f.LastTokenIndex;
            while (i <= end)
            {
                TSqlFragment best = null;
                if (_ov.TryGetValue(i, out var list))
                    foreach (var g in list)
                        if (g != f && !_busy.Contains(g) && g.LastTokenIndex <= end && (best == null || g.LastTokenIndex > best.LastTokenIndex)) best = g;
                if (best == null)
                    foreach (var s in Skip)
                        if (s.FirstTokenIndex == i && s != f) { best = s; break; }
                if (best != null)
                {
                    if (!Skip.Contains(best))
                    {
                        _busy.Add(best);
                        sb.Append(' ').Append(Override(best)).Append(' ');
                        _busy.Remove(best);
                    }
                    i = best.LastTokenIndex + 1;
                    continue;
                }
                sb.Append(Tok(_tokens[i]));
                i++;
            }
            return sb.ToString();
        }

        /// <summary>Renders a fragment itself rewritten (a column definition, a query ...), not only its parts.</summary>
        public string Node(TSqlFragment f)
        {
            if (!Wants(f) || _busy.Contains(f)) return RenderTokens(f);
            _busy.Add(f);
            try { return Override(f); }
            finally { _busy.Remove(f); }
        }

        /// <summary>Renders a fragment without one of its parts.</summary>
        string RenderWithout(TSqlFragment f, params TSqlFragment[] without)
        {
            foreach (var w in without) if (w != null) Skip.Add(w);
            try { return RenderTokens(f); }
            finally { foreach (var w in without) if (w != null) Skip.Remove(w); }
        }

        static string Tok(TSqlParserToken t)
        {
            switch (t.TokenType)
            {
                case TSqlTokenType.SingleLineComment: return "\n";
                case TSqlTokenType.MultilineComment: return " ";
                case TSqlTokenType.WhiteSpace: return " ";
                case TSqlTokenType.Semicolon: return " ";
                case TSqlTokenType.QuotedIdentifier:
                    if (t.Text.StartsWith("[")) return "\"" + t.Text.Substring(1, t.Text.Length - 2).Replace("]]", "]").Replace("\"", "\"\"") + "\"";
                    return t.Text;
                case TSqlTokenType.UnicodeStringLiteral: return t.Text.Substring(1);
                case TSqlTokenType.AsciiStringLiteral: return t.Text;
                case TSqlTokenType.HexLiteral:
                    return "X'" + t.Text.Substring(2) + (t.Text.Length % 2 == 1 ? "0" : "") + "'";
            }
            return t.Text;
        }

        public static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";

        /// <summary>A table/view/procedure name as SQLite knows it: dbo. dropped, other databases attached, sys.* views.</summary>
        public string MapName(SchemaObjectName n)
        {
            string baseName = n.BaseIdentifier?.Value ?? "";
            string schema = n.SchemaIdentifier?.Value;
            string db = n.DatabaseIdentifier?.Value;
            if (schema != null && (schema.Equals("sys", StringComparison.OrdinalIgnoreCase) || schema.Equals("INFORMATION_SCHEMA", StringComparison.OrdinalIgnoreCase)))
                return _ex.CatalogView(db, schema + "." + baseName);
            if (schema == null && db == null && Catalog.IsLegacyView(baseName))
                return _ex.CatalogView(null, "dbo." + baseName);
            if (db != null && Catalog.IsLegacyView(baseName))
                return _ex.CatalogView(db, "dbo." + baseName);
            if (baseName.StartsWith("#")) return "temp." + Quote(baseName);
            if (db != null && !db.Equals(_ex.Database, StringComparison.OrdinalIgnoreCase))
                return _ex.AttachAs(db) + "." + Quote(baseName);
            return Quote(baseName);
        }

        string Override(TSqlFragment f)
        {
            switch (f)
            {
                case SchemaObjectName n: return MapName(n);
                case NamedTableReference t:
                    {
                        string mapped = MapName(t.SchemaObject);
                        // a catalog view keeps its own name for qualified column references (sysprocesses.dbid)
                        if (t.Alias == null && mapped.StartsWith("temp.\"") && !mapped.StartsWith("temp.\"#")) return mapped + " AS " + Quote(t.SchemaObject.BaseIdentifier.Value);
                        return mapped + (t.Alias != null ? " AS " + Quote(t.Alias.Value) : "");
                    }
                case UnqualifiedJoin uj:
                    // ... OUTER APPLY fn_get_sql(sql_handle): the statement text of a session, which this server keeps none of
                    return Render(uj.FirstTableReference);
                case VariableTableReference v:
                    return "temp." + Quote(_ex.TableVariable(v.Variable.Name)) + (v.Alias != null ? " AS " + Quote(v.Alias.Value) : "");
                case SchemaObjectFunctionTableReference tf:
                    return "(" + _ex.InlineTableFunction(tf.SchemaObject, tf.Parameters.Select(p => Render(p)).ToList()) + ") AS " + Quote(tf.Alias?.Value ?? tf.SchemaObject.BaseIdentifier.Value);
                case OpenRowsetTableReference o: return _ex.OpenRowset(o);
                case QueryDerivedTable dt:
                    return "(" + Render(dt.QueryExpression) + ")" + (dt.Alias != null ? " AS " + Quote(dt.Alias.Value) : "");
                case FunctionCall fc: return RenderFunction(fc);
                case LeftFunctionCall l: return "tsql_left(" + string.Join(",", l.Parameters.Select(Render)) + ")";
                case RightFunctionCall r: return "tsql_right(" + string.Join(",", r.Parameters.Select(Render)) + ")";
                case ConvertCall c: return "tsql_convert('" + TypeText(c.DataType) + "'," + TextOf(c.DataType, c.Parameter) + (c.Style != null ? "," + Render(c.Style) : "") + ")";
                case TryConvertCall c: return "tsql_convert('" + TypeText(c.DataType) + "'," + Render(c.Parameter) + (c.Style != null ? "," + Render(c.Style) : ",NULL") + ",1)";
                case CastCall c: return "tsql_convert('" + TypeText(c.DataType) + "'," + TextOf(c.DataType, c.Parameter) + ")";
                case TryCastCall c: return "tsql_convert('" + TypeText(c.DataType) + "'," + Render(c.Parameter) + ",NULL,1)";
                case GlobalVariableExpression g: return _ex.GlobalVariable(g.Name);
                case ParameterlessCall p:
                    switch (p.ParameterlessCallType)
                    {
                        case ParameterlessCallType.CurrentTimestamp: return "getdate()";
                        default: return "'" + _ex.Session.Login.Replace("'", "''") + "'";
                    }
                case SelectSetVariable sv:
                    return Render(sv.Expression) + " AS " + Quote(SetVars.TryGetValue(sv, out var alias) ? alias : sv.Variable.Name);
                case BinaryExpression b:
                    return (b.BinaryExpressionType == BinaryExpressionType.Add ? "tsql_add(" : "tsql_sub(") + Render(b.FirstExpression) + "," + Render(b.SecondExpression) + ")";
                case SelectScalarExpression s:
                    return Render(s.Expression) + " AS " + Quote(s.ColumnName.Value ?? s.ColumnName.Identifier?.Value);
                case ScalarSubquery sq: return ForXmlSubquery((QuerySpecification)sq.QueryExpression);
                case QuerySpecification q: return RenderQuery(q);
                case UpdateSpecification u: return RenderUpdate(u);
                case DeleteSpecification d: return RenderDelete(d);
                case ColumnDefinition cd: return RenderColumn(cd);
                case VariableReference v: return "(" + Subst[v.Name] + ")";
                // ... UNION ALL (SELECT ...): SQLite takes a compound member in brackets only as a subquery
                case QueryParenthesisExpression p: return "SELECT * FROM (" + Render(p.QueryExpression) + ")";
                case StringLiteral sl when _dateTexts.TryGetValue(sl, out var other):
                    return "(CASE WHEN " + Render(other) + " GLOB '[0-9][0-9][0-9][0-9]-[0-9][0-9]-[0-9][0-9] [0-9][0-9]:*' THEN '" + DateText(sl.Value) + "' ELSE " + RenderTokens(sl) + " END)";
                case StringLiteral sl: return "(CASE typeof(" + Render(_boolTexts[sl]) + ") WHEN 'integer' THEN " + (bool.Parse(sl.Value) ? "1" : "0") + " ELSE " + RenderTokens(sl) + " END)";
            }
            return RenderTokens(f);
        }

        /// <summary>
        /// The value a CAST or CONVERT takes: a decimal column going to text is written with its column's scale, as SQL
        /// Server writes it (2.000 from decimal(18,3)); SQLite keeps the number only.
        /// </summary>
        string TextOf(DataTypeReference to, ScalarExpression value)
        {
            if (!IsText(TypeText(to)) || !(value is ColumnReferenceExpression c) || c.MultiPartIdentifier == null) return Render(value);
            var ids = c.MultiPartIdentifier.Identifiers;
            string owner = ids.Count > 1 ? ids[ids.Count - 2].Value : null;
            foreach (var t in _tables)
            {
                if (owner != null && !owner.Equals(t.Alias?.Value ?? t.SchemaObject.BaseIdentifier.Value, StringComparison.OrdinalIgnoreCase)) continue;
                string type = _ex.DeclaredType(t.SchemaObject.BaseIdentifier.Value, ids[ids.Count - 1].Value);
                if (type == null) continue;
                var scale = System.Text.RegularExpressions.Regex.Match(type, @"^(?:decimal|numeric)\(\s*\d+\s*,\s*(\d+)\s*\)", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                return scale.Success ? "tsql_fixed(" + Render(value) + "," + scale.Groups[1].Value + ")" : Render(value);
            }
            return Render(value);
        }

        /// <summary>The stored form of a date literal written otherwise ('2024/05/01', '2024-05-01'), or null.</summary>
        static string DateText(string v) =>
            v.Length != 23 && System.Text.RegularExpressions.Regex.IsMatch(v, @"\d{4}") && Functions.TryDate(v, out var d) ? d.ToString("yyyy-MM-dd HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture) : null;

        static readonly Dictionary<string, string> FunctionNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "isnull", "ifnull" }, { "len", "tsql_len" }, { "substring", "substr" }, { "ceiling", "tsql_ceiling" },
            { "getdate", "getdate" }, { "charindex", "charindex" }, { "newid", "newid" }, { "scope_identity", "last_insert_rowid" },
            { "ascii", "unicode" }, { "nchar", "char" }, { "count_big", "count" }, { "stdev", "tsql_stdev" },
            { "string_agg", "group_concat" },
        };

        static readonly HashSet<string> DatePartFunctions = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "dateadd", "datediff", "datepart", "datename", "datediff_big" };

        string RenderFunction(FunctionCall fc)
        {
            string name = fc.FunctionName.Value;
            var args = fc.Parameters.Select(p => Render(p)).ToList();
            if (DatePartFunctions.Contains(name) && args.Count > 0 && System.Text.RegularExpressions.Regex.IsMatch(args[0], @"^\s*""?[A-Za-z_]+""?\s*$"))
                args[0] = "'" + args[0].Trim().Trim('"').ToLowerInvariant() + "'";
            if (fc.CallTarget != null && !(fc.CallTarget is MultiPartIdentifierCallTarget))
                return RenderTokens(fc);
            if (IsNullAsFirst && name.Equals("isnull", StringComparison.OrdinalIgnoreCase) && args.Count == 2) return args[0];
            string target = null;
            if (fc.CallTarget is MultiPartIdentifierCallTarget mp)
            {
                var ids = mp.MultiPartIdentifier.Identifiers;
                if (ids.Count >= 2 && !ids[ids.Count - 1].Value.Equals("dbo", StringComparison.OrdinalIgnoreCase)) target = ids[0].Value;
            }
            string mapped = FunctionNames.TryGetValue(name, out var m) ? m : _ex.UserFunctionName(target, name) ?? name;
            string distinct = fc.UniqueRowFilter == UniqueRowFilter.Distinct ? "DISTINCT " : "";
            if (fc.Parameters.Count == 1 && fc.Parameters[0] is ColumnReferenceExpression star && star.ColumnType == ColumnType.Wildcard) args[0] = "*";
            string over = fc.OverClause != null ? " " + Render(fc.OverClause) : "";
            string within = "";
            if (fc.WithinGroupClause != null && name.Equals("string_agg", StringComparison.OrdinalIgnoreCase))
            {
                // STRING_AGG(x, sep) WITHIN GROUP (ORDER BY ...) -> group_concat(x, sep ORDER BY ...)
                return mapped + "(" + distinct + string.Join(",", args) + " " + Render(fc.WithinGroupClause.OrderByClause) + ")" + over;
            }
            return mapped + "(" + distinct + string.Join(",", args) + ")" + over + within;
        }

        public static string TypeText(DataTypeReference dt)
        {
            if (dt is SqlDataTypeReference s)
            {
                string t = s.SqlDataTypeOption.ToString().ToLowerInvariant();
                if (s.Parameters.Count > 0) t += "(" + string.Join(",", s.Parameters.Select(p => p.Value)) + ")";
                return t;
            }
            return dt.Name.BaseIdentifier.Value.ToLowerInvariant();
        }

        /// <summary>SQLite declared type: keeps the T-SQL type name so results can be typed back.</summary>
        public static string SqliteType(DataTypeReference dt) => TypeText(dt).Replace("(max)", "(-1)").Replace("max", "-1");

        string RenderColumn(ColumnDefinition cd)
        {
            var sb = new StringBuilder(Quote(cd.ColumnIdentifier.Value));
            if (cd.ComputedColumnExpression != null) return sb.Append(" AS (" + Render(cd.ComputedColumnExpression) + ")").ToString();
            string type = cd.DataType == null ? "" : TypeText(cd.DataType);
            bool identity = cd.IdentityOptions != null;
            if (identity) return sb.Append(" INTEGER PRIMARY KEY AUTOINCREMENT").ToString();
            sb.Append(' ').Append(SqliteType(cd.DataType));
            foreach (var c in cd.Constraints)
            {
                if (c is NullableConstraintDefinition nc) sb.Append(nc.Nullable ? " NULL" : " NOT NULL");
                else if (c is UniqueConstraintDefinition uc) sb.Append(uc.IsPrimaryKey ? " PRIMARY KEY" : " UNIQUE");
                else if (c is CheckConstraintDefinition) { }
                else if (c is ForeignKeyConstraintDefinition) { }
            }
            if (cd.DefaultConstraint != null) sb.Append(" DEFAULT (" + Render(cd.DefaultConstraint.Expression) + ")");
            if (IsText(type)) sb.Append(" COLLATE NOCASE");
            // text SQLite keeps as text in a numeric column (no number in it): SQL Server converts it or fails the statement
            if (Functions.IsNumber(type)) sb.Append(" CHECK (typeof(" + Quote(cd.ColumnIdentifier.Value) + ") <> 'text' OR tsql_number('" + type + "', " + Quote(cd.ColumnIdentifier.Value) + "))");
            return sb.ToString();
        }

        static bool IsText(string type) => type.Contains("char") || type.Contains("text") || type == "sysname";

        string RenderQuery(QuerySpecification q)
        {
            string limit = "";
            if (q.TopRowFilter != null)
            {
                if (q.TopRowFilter.Percent) limit = "";
                else limit = " LIMIT " + Render(q.TopRowFilter.Expression);
            }
            if (q.OffsetClause != null)
                limit = " LIMIT " + Render(q.OffsetClause.FetchExpression) + " OFFSET " + Render(q.OffsetClause.OffsetExpression);
            return RenderWithout(q, q.TopRowFilter, q.ForClause, q.OffsetClause) + limit;
        }

        /// <summary>(SELECT expr FROM ... FOR XML PATH('')) concatenates the values: group_concat(expr, '').</summary>
        string ForXmlSubquery(QuerySpecification q)
        {
            var elem = q.SelectElements[0] as SelectScalarExpression;
            string expr = elem == null ? "''" : Render(elem.Expression);
            string order = q.OrderByClause != null ? " " + Render(q.OrderByClause) : "";
            // the FROM / WHERE / GROUP BY part of the query, after the select list
            string rest = "";
            if (q.FromClause != null)
            {
                int from = q.FromClause.FirstTokenIndex;
                int last = new TSqlFragment[] { q.FromClause, q.WhereClause, q.GroupByClause, q.HavingClause }.Where(x => x != null).Max(x => x.LastTokenIndex);
                rest = " " + RenderRange(from, last, q);
            }
            // SELECT DISTINCT ... FOR XML PATH(''): each value once
            if (q.UniqueRowFilter == UniqueRowFilter.Distinct)
                return "(SELECT group_concat(\"__v\", '') FROM (SELECT DISTINCT " + expr + " AS \"__v\"" + rest + order + "))";
            return "(SELECT group_concat(" + expr + ", ''" + order + ")" + rest + ")";
        }

        string RenderRange(int from, int to, TSqlFragment within)
        {
            var holder = new RangeFragment { FirstTokenIndex = from, LastTokenIndex = to, ScriptTokenStream = _tokens };
            return RenderTokens(holder);
        }

        class RangeFragment : TSqlFragment { public override void Accept(TSqlFragmentVisitor visitor) { } }

        string RenderDelete(DeleteSpecification d)
        {
            // DELETE [a] FROM t a JOIN ... WHERE ... -> DELETE FROM t WHERE rowid IN (SELECT a.rowid FROM t a JOIN ... WHERE ...)
            var (real, alias) = TargetOf(d.Target, d.FromClause);
            string from = Render(d.FromClause);
            string where = d.WhereClause?.SearchCondition != null ? " WHERE " + Render(d.WhereClause.SearchCondition) : "";
            return "DELETE FROM " + real + " WHERE rowid IN (SELECT " + Quote(alias) + ".rowid " + from + where + ")";
        }

        string RenderUpdate(UpdateSpecification u)
        {
            // UPDATE a SET c = v FROM t a JOIN ... WHERE w -> UPDATE t AS __u SET c = (SELECT v FROM t a JOIN ... WHERE w AND a.rowid = __u.rowid)
            // WHERE __u.rowid IN (SELECT a.rowid FROM t a JOIN ... WHERE w)
            var (real, alias) = TargetOf(u.Target, u.FromClause);
            string from = Render(u.FromClause);
            string cond = u.WhereClause?.SearchCondition != null ? "(" + Render(u.WhereClause.SearchCondition) + ")" : "1=1";
            var sets = new List<string>();
            foreach (var sc in u.SetClauses)
            {
                if (sc is AssignmentSetClause a && a.Column != null)
                {
                    string col = Quote(a.Column.MultiPartIdentifier.Identifiers.Last().Value);
                    string val = Render(a.NewValue);
                    if (a.AssignmentKind == AssignmentKind.AddEquals) val = "tsql_add(" + Quote(alias) + "." + col + "," + val + ")";
                    else if (a.AssignmentKind == AssignmentKind.SubtractEquals) val = Quote(alias) + "." + col + "-(" + val + ")";
                    sets.Add(col + " = (SELECT " + val + " " + from + " WHERE " + cond + " AND " + Quote(alias) + ".rowid = \"__u\".rowid LIMIT 1)");
                }
            }
            return "UPDATE " + real + " AS \"__u\" SET " + string.Join(", ", sets) + " WHERE \"__u\".rowid IN (SELECT " + Quote(alias) + ".rowid " + from + " WHERE " + cond + ")";
        }

        (string real, string alias) TargetOf(TableReference target, FromClause from)
        {
            string name = target is NamedTableReference nt ? (nt.Alias?.Value ?? nt.SchemaObject.BaseIdentifier.Value) : null;
            NamedTableReference found = null;
            void Walk(TableReference t)
            {
                if (t is NamedTableReference n)
                {
                    if (found == null && (string.Equals(n.Alias?.Value, name, StringComparison.OrdinalIgnoreCase) || (n.Alias == null && string.Equals(n.SchemaObject.BaseIdentifier.Value, name, StringComparison.OrdinalIgnoreCase)))) found = n;
                }
                else if (t is JoinTableReference j) { Walk(j.FirstTableReference); Walk(j.SecondTableReference); }
                else if (t is JoinParenthesisTableReference jp) Walk(jp.Join);
            }
            foreach (var t in from.TableReferences) Walk(t);
            if (found == null) throw new TsqlError(4104, $"The multi-part identifier \"{name}\" could not be bound.");
            return (MapName(found.SchemaObject), found.Alias?.Value ?? found.SchemaObject.BaseIdentifier.Value);
        }
    }
}
