// Stand-in for SQL Server: the T-SQL engine, running T-SQL on SQLite. Here: T-SQL expressions and queries (ScriptDom AST)
// written out as SQLite SQL, with names resolved to SQLite tables and the T-SQL type of each expression inferred.
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn
{
    /// <summary>
    /// Turns parsed T-SQL queries and expressions into SQLite SQL text and infers the T-SQL type of
    /// each expression. Query sends each SELECT to Spec, which first walks the FROM clause through
    /// TRef so that every source's columns are registered in a Scope. Spec then renders the select
    /// list, WHERE, GROUP BY, HAVING and ORDER BY through E and B. Scope.Find walks parent scopes,
    /// so columns of an outer query keep their types inside subqueries. View columns are inferred
    /// lazily by ObjCols and cached on the object. TypeOf feeds Cmp and the Add operator, so
    /// comparisons and concatenation follow each side's T-SQL type.
    /// </summary>
    sealed class Scope
    {
        public readonly Scope Parent;
        readonly List<(string Alias, Func<List<(string Name, string Type)>> Cols)> srcs = new();
        public Scope(Scope parent) { Parent = parent; }
        public void Add(string alias, Func<List<(string Name, string Type)>> cols) => srcs.Add((alias, cols));

        public List<(string Name, string Type)> Cols(string alias) =>
            srcs.Where(s => alias == null || s.Alias.Equals(alias, StringComparison.OrdinalIgnoreCase)).SelectMany(s => s.Cols()).ToList();

        public string Find(string qualifier, string name)
        {
            for (var s = this; s != null; s = s.Parent)
                foreach (var (a, cols) in s.srcs)
                    if (qualifier == null || a.Equals(qualifier, StringComparison.OrdinalIgnoreCase))
                        foreach (var c in cols())
                            if (c.Name.Equals(name, StringComparison.OrdinalIgnoreCase)) return c.Type;
            return null;
        }
    }

    public sealed partial class Session
    {
        static readonly List<(string, string)> NoCols = new();

        static string Text(SchemaObjectName n) => string.Join(".", n.Identifiers.Select(i => i.Value));

        static string Str(string s) => "'" + s.Replace("'", "''") + "'";

        DbObj Lookup(Frame f, SchemaObjectName n, bool must)
        {
            var name = n.BaseIdentifier.Value;
            DbObj o = null;
            if (name.StartsWith('#')) Temps.TryGetValue(name, out o);
            else
            {
                var db = n.DatabaseIdentifier == null ? f.Db : e.EnsureDb(n.DatabaseIdentifier.Value);
                if (db != null) e.Objects.TryGetValue(db + "." + name, out o);
            }
            if (o != null && o.Kind == 'P') o = null;
            if (o == null && must) throw new SqlServerError(208, $"Invalid object name '{Text(n)}'.");
            return o;
        }

        List<(string Name, string Type)> ObjCols(DbObj o)
        {
            if (o.Cols != null) return o.Cols;
            o.Cols = new();
            try
            {
                var cols = InferCols(o.View.SelectStatement.QueryExpression, new Frame(o.Db) { Deferred = true }, null);
                for (int i = 0; i < o.View.Columns.Count && i < cols.Count; i++) cols[i] = (o.View.Columns[i].Value, cols[i].Type);
                o.Cols = cols;
            }
            catch (SqlServerError) { }
            return o.Cols;
        }

        List<(string Name, string Type)> InferCols(QueryExpression q, Frame f, Scope outer)
        {
            var qs = FirstSpec(q) ?? throw NS(q.GetType().Name);
            var sc = new Scope(outer);
            foreach (var t in qs.FromClause?.TableReferences ?? new List<TableReference>()) TRef(t, f, sc);
            var list = new List<(string, string)>();
            foreach (var el in qs.SelectElements)
                if (el is SelectScalarExpression s)
                    list.Add((s.ColumnName?.Value ?? (s.Expression as ColumnReferenceExpression)?.MultiPartIdentifier?.Identifiers[^1].Value ?? "", TypeOf(s.Expression, f, sc)));
                else if (el is SelectStarExpression st)
                    list.AddRange(sc.Cols(st.Qualifier?.Identifiers[^1].Value));
            return list;
        }

        // A query as SQLite SQL. top (the columns of a statement's result): each column is named "name~index".
        string Query(QueryExpression q, Frame f, Scope outer, List<(string Name, string Type)> top = null)
        {
            switch (q)
            {
                case QuerySpecification s: return Spec(s, f, outer, top, null);
                case QueryParenthesisExpression p: return Query(p.QueryExpression, f, outer, top);
                case BinaryQueryExpression b:
                    var op = b.BinaryQueryExpressionType switch
                    {
                        BinaryQueryExpressionType.Union => b.All ? "UNION ALL" : "UNION",
                        BinaryQueryExpressionType.Except => "EXCEPT",
                        _ => "INTERSECT"
                    };
                    return $"{Query(b.FirstQueryExpression, f, outer, top)} {op} {Query(b.SecondQueryExpression, f, outer)}"
                        + OrderBy(b.OrderByClause, f, new Scope(outer), top);
                default: throw NS(q.GetType().Name);
            }
        }

        string Spec(QuerySpecification q, Frame f, Scope outer, List<(string Name, string Type)> top, Func<int, string, string> wrap)
        {
            if (q.TopRowFilter != null) throw NS("TOP");
            if (q.OffsetClause != null || q.ForClause != null || q.WindowClause != null) throw NS("OFFSET, FOR or WINDOW");
            var sc = new Scope(outer);
            var from = q.FromClause == null ? "" : " FROM " + string.Join(", ", q.FromClause.TableReferences.Select(t => TRef(t, f, sc)));
            var els = new List<string>();
            int k = 0;
            foreach (var el in q.SelectElements)
            {
                switch (el)
                {
                    case SelectScalarExpression s:
                        var x = E(s.Expression, f, sc);
                        var nm = s.ColumnName?.Value ?? (s.Expression as ColumnReferenceExpression)?.MultiPartIdentifier?.Identifiers[^1].Value;
                        if (wrap != null) x = wrap(k, x);
                        if (top != null)
                        {
                            top.Add((nm ?? "", TypeOf(s.Expression, f, sc)));
                            x += $" AS [{nm}~{k}]";
                        }
                        else if (s.ColumnName != null) x += $" AS [{nm}]";
                        els.Add(x);
                        break;
                    case SelectStarExpression st:
                        els.Add(st.Qualifier == null ? "*" : $"[{st.Qualifier.Identifiers[^1].Value}].*");
                        top?.Add((null, null));
                        break;
                    case SelectSetVariable sv:
                        els.Add(E(sv.Expression, f, sc));
                        break;
                }
                k++;
            }
            var sql = "SELECT " + (q.UniqueRowFilter == UniqueRowFilter.Distinct ? "DISTINCT " : "") + string.Join(", ", els) + from;
            if (q.WhereClause != null) sql += " WHERE " + B(q.WhereClause.SearchCondition, f, sc);
            // Only plain expression groupings are rendered. ROLLUP, CUBE and GROUPING SETS, which
            // SQL Server accepts, throw here.
            if (q.GroupByClause != null)
                sql += " GROUP BY " + string.Join(", ", q.GroupByClause.GroupingSpecifications.Select(g =>
                    g is ExpressionGroupingSpecification x ? E(x.Expression, f, sc) : throw NS("this GROUP BY")));
            if (q.HavingClause != null) sql += " HAVING " + B(q.HavingClause.SearchCondition, f, sc);
            return sql + OrderBy(q.OrderByClause, f, sc, top);
        }

        string OrderBy(OrderByClause o, Frame f, Scope sc, List<(string Name, string Type)> top)
        {
            if (o == null) return "";
            return " ORDER BY " + string.Join(", ", o.OrderByElements.Select(x =>
            {
                int k = top != null && x.Expression is ColumnReferenceExpression c && c.MultiPartIdentifier?.Count == 1
                    ? top.FindIndex(t => Eq(t.Name, c.MultiPartIdentifier[0].Value)) : -1;
                return (k >= 0 ? $"[{top[k].Name}~{k}]" : E(x.Expression, f, sc)) + (x.SortOrder == SortOrder.Descending ? " DESC" : "");
            }));
        }

        string TRef(TableReference t, Frame f, Scope sc)
        {
            switch (t)
            {
                case NamedTableReference n:
                    if (n.TableSampleClause != null) throw NS("TABLESAMPLE");
                    var o = Lookup(f, n.SchemaObject, !f.Deferred);
                    var alias = n.Alias?.Value ?? n.SchemaObject.BaseIdentifier.Value;
                    sc.Add(alias, () => o == null ? NoCols : ObjCols(o));
                    var sql = o?.SqlName ?? (n.SchemaObject.DatabaseIdentifier?.Value ?? f.Db) + "." + n.SchemaObject.BaseIdentifier.Value;
                    return $"[{sql}] AS [{alias}]";
                case QualifiedJoin j:
                    var l = TRef(j.FirstTableReference, f, sc);
                    var r = TRef(j.SecondTableReference, f, sc);
                    var kind = j.QualifiedJoinType switch
                    {
                        QualifiedJoinType.Inner => "JOIN",
                        QualifiedJoinType.LeftOuter => "LEFT JOIN",
                        QualifiedJoinType.RightOuter => "RIGHT JOIN",
                        _ => "FULL JOIN"
                    };
                    return $"{l} {kind} {r} ON {B(j.SearchCondition, f, sc)}";
                // Of the unqualified joins, only CROSS JOIN is handled. CROSS APPLY and OUTER
                // APPLY, which SQL Server supports, fall to the default case and throw.
                case UnqualifiedJoin u when u.UnqualifiedJoinType == UnqualifiedJoinType.CrossJoin:
                    return $"{TRef(u.FirstTableReference, f, sc)} CROSS JOIN {TRef(u.SecondTableReference, f, sc)}";
                case QueryDerivedTable d:
                    var cols = InferCols(d.QueryExpression, f, null);
                    for (int i = 0; i < d.Columns.Count && i < cols.Count; i++) cols[i] = (d.Columns[i].Value, cols[i].Type);
                    sc.Add(d.Alias.Value, () => cols);
                    var names = d.Columns.Count > 0 ? "(" + string.Join(", ", d.Columns.Select(c => $"[{c.Value}]")) + ")" : "";
                    if (names != "") throw NS("column names after a derived table's alias");
                    return $"({Query(d.QueryExpression, f, null)}) AS [{d.Alias.Value}]";
                case JoinParenthesisTableReference p: return "(" + TRef(p.Join, f, sc) + ")";
                default: throw NS(t.GetType().Name);
            }
        }

        static string Op(BooleanComparisonType t) => t switch
        {
            BooleanComparisonType.Equals => "=",
            BooleanComparisonType.GreaterThan => ">",
            BooleanComparisonType.LessThan => "<",
            BooleanComparisonType.GreaterThanOrEqualTo or BooleanComparisonType.NotLessThan => ">=",
            BooleanComparisonType.LessThanOrEqualTo or BooleanComparisonType.NotGreaterThan => "<=",
            BooleanComparisonType.NotEqualToBrackets or BooleanComparisonType.NotEqualToExclamation => "<>",
            _ => throw NS("this comparison")
        };

        // An operand compared with a date or a number, converted as SQL Server converts it (text to the other side's type).
        string Cmp(ScalarExpression x, string other, Frame f, Scope sc)
        {
            var s = E(x, f, sc);
            var t = TypeOf(x, f, sc);
            return Val.IsDate(other) && !Val.IsDate(t) ? $"t_todt({s})" : Val.Kind(other) is 1 or 2 && Val.Kind(t) == 5 ? $"t_cast({s}, '{other}')" : s;
        }

        string B(BooleanExpression b, Frame f, Scope sc)
        {
            switch (b)
            {
                case BooleanComparisonExpression c:
                {
                    string ta = TypeOf(c.FirstExpression, f, sc), tb = TypeOf(c.SecondExpression, f, sc);
                    return $"({Cmp(c.FirstExpression, tb, f, sc)} {Op(c.ComparisonType)} ({Cmp(c.SecondExpression, ta, f, sc)}) COLLATE CI)";
                }
                case BooleanBinaryExpression x:
                    return $"({B(x.FirstExpression, f, sc)} {(x.BinaryExpressionType == BooleanBinaryExpressionType.And ? "AND" : "OR")} {B(x.SecondExpression, f, sc)})";
                case BooleanNotExpression n: return $"(NOT {B(n.Expression, f, sc)})";
                case BooleanParenthesisExpression p: return B(p.Expression, f, sc);
                case BooleanIsNullExpression n: return $"({E(n.Expression, f, sc)} IS {(n.IsNot ? "NOT " : "")}NULL)";
                case InPredicate i:
                {
                    var t = TypeOf(i.Expression, f, sc);
                    var list = i.Subquery != null ? Query(i.Subquery.QueryExpression, f, sc) : string.Join(", ", i.Values.Select(v => Cmp(v, t, f, sc)));
                    return $"(({E(i.Expression, f, sc)}) COLLATE CI {(i.NotDefined ? "NOT " : "")}IN ({list}))";
                }
                case LikePredicate l:
                    return $"({E(l.FirstExpression, f, sc)} {(l.NotDefined ? "NOT " : "")}LIKE {E(l.SecondExpression, f, sc)}"
                        + (l.EscapeExpression != null ? $" ESCAPE {E(l.EscapeExpression, f, sc)})" : ")");
                case ExistsPredicate x: return $"(EXISTS ({Query(x.Subquery.QueryExpression, f, sc)}))";
                case BooleanTernaryExpression t:
                {
                    var ta = TypeOf(t.FirstExpression, f, sc);
                    var tb = TypeOf(t.SecondExpression, f, sc) ?? TypeOf(t.ThirdExpression, f, sc);
                    var not = t.TernaryExpressionType == BooleanTernaryExpressionType.NotBetween ? "NOT " : "";
                    return $"(({Cmp(t.FirstExpression, tb, f, sc)}) COLLATE CI {not}BETWEEN {Cmp(t.SecondExpression, ta, f, sc)} AND {Cmp(t.ThirdExpression, ta, f, sc)})";
                }
                default: throw NS(b.GetType().Name);
            }
        }

        static bool IsStr(string t) => Val.Kind(t) == 5;

        string E(ScalarExpression x, Frame f, Scope sc)
        {
            switch (x)
            {
                case NullLiteral: return "NULL";
                case StringLiteral s: return Str(s.Value);
                case IntegerLiteral or NumericLiteral or RealLiteral: return ((Literal)x).Value;
                case MoneyLiteral m: return m.Value.TrimStart('$');
                case BinaryLiteral b: return "X'" + b.Value[2..] + "'";
                case DefaultLiteral: throw NS("DEFAULT here");
                case VariableReference v: GetVar(f, v.Name); return v.Name;
                case GlobalVariableExpression g:
                    return g.Name.ToUpperInvariant() switch
                    {
                        "@@ROWCOUNT" => f.RowCount.ToString(),
                        "@@IDENTITY" => lastIdentity?.ToString() ?? "NULL",
                        "@@TRANCOUNT" => tran.ToString(),
                        "@@ERROR" => "0",
                        "@@SPID" => Id.ToString(),
                        _ => throw NS(g.Name)
                    };
                case ColumnReferenceExpression c:
                    if (c.ColumnType == ColumnType.Wildcard) return "*";
                    if (c.ColumnType != ColumnType.Regular) throw NS(c.ColumnType.ToString());
                    return string.Join(".", c.MultiPartIdentifier.Identifiers.Skip(Math.Max(0, c.MultiPartIdentifier.Count - 2)).Select(i => $"[{i.Value}]"));
                case ParenthesisExpression p: return "(" + E(p.Expression, f, sc) + ")";
                case UnaryExpression u:
                    return (u.UnaryExpressionType switch { UnaryExpressionType.Negative => "-", UnaryExpressionType.Positive => "+", _ => "~" }) + "(" + E(u.Expression, f, sc) + ")";
                case BinaryExpression b:
                {
                    string ta = TypeOf(b.FirstExpression, f, sc), tb = TypeOf(b.SecondExpression, f, sc);
                    var op = b.BinaryExpressionType switch
                    {
                        BinaryExpressionType.Add => (IsStr(ta) && (IsStr(tb) || tb == null)) || (IsStr(tb) && ta == null) ? "||" : "+",
                        BinaryExpressionType.Subtract => "-",
                        BinaryExpressionType.Multiply => "*",
                        BinaryExpressionType.Divide => "/",
                        BinaryExpressionType.Modulo => "%",
                        BinaryExpressionType.BitwiseAnd => "&",
                        BinaryExpressionType.BitwiseOr => "|",
                        _ => throw NS("this operator")
                    };
                    return $"({E(b.FirstExpression, f, sc)} {op} {E(b.SecondExpression, f, sc)})";
                }
                case FunctionCall fc: return Func(fc, f, sc);
                case LeftFunctionCall l when l.Parameters.Count == 2: return $"substr({E(l.Parameters[0], f, sc)}, 1, {E(l.Parameters[1], f, sc)})";
                case RightFunctionCall r when r.Parameters.Count == 2:
                    var rs = E(r.Parameters[0], f, sc);
                    return $"substr({rs}, max(length({rs}) - ({E(r.Parameters[1], f, sc)}) + 1, 1))";
                case CastCall c: return $"t_cast({E(c.Parameter, f, sc)}, '{TypeText(c.DataType)}')";
                case ConvertCall c:
                    return c.Style == null ? $"t_cast({E(c.Parameter, f, sc)}, '{TypeText(c.DataType)}')"
                        : $"t_convert({E(c.Parameter, f, sc)}, '{TypeText(c.DataType)}', {E(c.Style, f, sc)})";
                case CoalesceExpression c: return "coalesce(" + string.Join(", ", c.Expressions.Select(a => E(a, f, sc))) + ")";
                case NullIfExpression n: return $"nullif({E(n.FirstExpression, f, sc)}, {E(n.SecondExpression, f, sc)})";
                case IIfCall i: return $"(CASE WHEN {B(i.Predicate, f, sc)} THEN {E(i.ThenExpression, f, sc)} ELSE {E(i.ElseExpression, f, sc)} END)";
                case SearchedCaseExpression c:
                    return "(CASE" + string.Concat(c.WhenClauses.Select(w => $" WHEN {B(w.WhenExpression, f, sc)} THEN {E(w.ThenExpression, f, sc)}"))
                        + (c.ElseExpression != null ? " ELSE " + E(c.ElseExpression, f, sc) : "") + " END)";
                case SimpleCaseExpression c:
                    return $"(CASE ({E(c.InputExpression, f, sc)}) COLLATE CI" + string.Concat(c.WhenClauses.Select(w => $" WHEN {E(w.WhenExpression, f, sc)} THEN {E(w.ThenExpression, f, sc)}"))
                        + (c.ElseExpression != null ? " ELSE " + E(c.ElseExpression, f, sc) : "") + " END)";
                case ScalarSubquery q: return "(" + Query(q.QueryExpression, f, sc) + ")";
                default: throw NS(x.GetType().Name);
            }
        }

        string Func(FunctionCall fc, Frame f, Scope sc)
        {
            // Calls with a call target, such as a schema-qualified user function, and windowed
            // calls with OVER both throw here, though SQL Server supports both.
            if (fc.CallTarget != null) throw NS("user functions");
            if (fc.OverClause != null) throw NS("OVER");
            var n = fc.FunctionName.Value.ToUpperInvariant();
            var a = fc.Parameters;
            string A(int i) => i < a.Count ? E(a[i], f, sc) : throw new SqlServerError(174, $"The {n.ToLowerInvariant()} function requires {i + 1} argument(s).");
            string Part() => a.Count > 0 && a[0] is ColumnReferenceExpression c ? Str(c.MultiPartIdentifier.Identifiers[^1].Value)
                : a.Count > 0 && a[0] is IdentifierLiteral il ? Str(il.Value) : A(0);
            string All() => string.Join(", ", a.Select(p => E(p, f, sc)));
            return n switch
            {
                "GETDATE" or "SYSDATETIME" or "CURRENT_TIMESTAMP" => "t_getdate()",
                "GETUTCDATE" or "SYSUTCDATETIME" => "t_getutcdate()",
                "ISNULL" => $"ifnull({A(0)}, {A(1)})",
                "LEN" => $"t_len({A(0)})",
                "SUBSTRING" => $"substr({A(0)}, {A(1)}, {A(2)})",
                "UPPER" or "LOWER" or "LTRIM" or "RTRIM" or "ABS" or "ROUND" or "REPLACE" => $"{n.ToLowerInvariant()}({All()})",
                "COUNT" or "SUM" or "MIN" or "MAX" or "AVG" or "COUNT_BIG" =>
                    $"{(n == "COUNT_BIG" ? "COUNT" : n)}({(fc.UniqueRowFilter == UniqueRowFilter.Distinct ? "DISTINCT " : "")}{All()})",
                "DATEADD" => $"t_dateadd({Part()}, {A(1)}, {A(2)})",
                "DATEDIFF" => $"t_datediff({Part()}, {A(1)}, {A(2)})",
                "DATEPART" => $"t_datepart({Part()}, {A(1)})",
                "YEAR" or "MONTH" or "DAY" => $"t_datepart('{n}', {A(0)})",
                "SCOPE_IDENTITY" => f.ScopeId?.ToString() ?? "NULL",
                "OBJECT_ID" => ObjectId(a.FirstOrDefault(), f) ? "1" : "NULL",
                "NEWID" => "t_newid()",
                "CHARINDEX" => $"instr({A(1)}, {A(0)})",
                _ => throw NS("the function " + n)
            };
        }

        bool ObjectId(ScalarExpression x, Frame f)
        {
            // Only a string literal name is accepted here, whereas SQL Server also takes a
            // variable or any other expression as the name.
            if (x is not StringLiteral s) throw NS("OBJECT_ID of an expression");
            var parts = SplitName(s.Value);
            if (parts[^1].StartsWith('#')) return Temps.ContainsKey(parts[^1]);
            var db = parts.Count >= 3 ? e.EnsureDb(parts[^3]) : f.Db;
            return db != null && e.Objects.ContainsKey(db + "." + parts[^1]);
        }

        static string Combine(string a, string b)
        {
            if (a == null || b == null) return a ?? b;
            int ka = Val.Kind(a), kb = Val.Kind(b);
            if (ka == 3 || kb == 3) return "DATETIME";
            if (Val.Base(a) is "FLOAT" or "REAL" || Val.Base(b) is "FLOAT" or "REAL") return "FLOAT";
            if (ka == 2 || kb == 2) return "DECIMAL";
            if (Val.Base(a) == "BIGINT" || Val.Base(b) == "BIGINT") return "BIGINT";
            if (ka == 1 && kb == 1) return "INT";
            return ka == 5 && kb == 5 ? "VARCHAR" : a;
        }

        // The T-SQL type of an expression, where it can be known before running it (null: unknown).
        string TypeOf(ScalarExpression x, Frame f, Scope sc)
        {
            switch (x)
            {
                case ColumnReferenceExpression c when c.ColumnType == ColumnType.Regular:
                    var ids = c.MultiPartIdentifier.Identifiers;
                    return sc?.Find(ids.Count >= 2 ? ids[^2].Value : null, ids[^1].Value);
                case VariableReference v: return f.Vars.TryGetValue(v.Name, out var vr) ? vr.Type : null;
                case GlobalVariableExpression: return "INT";
                case IntegerLiteral: return "INT";
                case NumericLiteral or MoneyLiteral: return "DECIMAL";
                case RealLiteral: return "FLOAT";
                case StringLiteral: return "VARCHAR";
                case BinaryLiteral: return "VARBINARY";
                case ParenthesisExpression p: return TypeOf(p.Expression, f, sc);
                case UnaryExpression u: return TypeOf(u.Expression, f, sc);
                case BinaryExpression b: return Combine(TypeOf(b.FirstExpression, f, sc), TypeOf(b.SecondExpression, f, sc));
                case LeftFunctionCall or RightFunctionCall: return "VARCHAR";
                case CastCall c: return TypeText(c.DataType);
                case ConvertCall c: return TypeText(c.DataType);
                case CoalesceExpression c: return c.Expressions.Select(a => TypeOf(a, f, sc)).FirstOrDefault(t => t != null);
                case NullIfExpression n: return TypeOf(n.FirstExpression, f, sc);
                case IIfCall i: return TypeOf(i.ThenExpression, f, sc) ?? TypeOf(i.ElseExpression, f, sc);
                case SearchedCaseExpression c:
                    return c.WhenClauses.Select(w => TypeOf(w.ThenExpression, f, sc)).Append(c.ElseExpression == null ? null : TypeOf(c.ElseExpression, f, sc)).FirstOrDefault(t => t != null);
                case SimpleCaseExpression c:
                    return c.WhenClauses.Select(w => TypeOf(w.ThenExpression, f, sc)).Append(c.ElseExpression == null ? null : TypeOf(c.ElseExpression, f, sc)).FirstOrDefault(t => t != null);
                case ScalarSubquery q:
                    try { return InferCols(q.QueryExpression, f, sc).FirstOrDefault().Type; } catch (SqlServerError) { return null; }
                case FunctionCall fc:
                    var a = fc.Parameters;
                    string T(int i) => i < a.Count ? TypeOf(a[i], f, sc) : null;
                    return fc.FunctionName.Value.ToUpperInvariant() switch
                    {
                        "GETDATE" or "SYSDATETIME" or "CURRENT_TIMESTAMP" or "GETUTCDATE" or "SYSUTCDATETIME" => "DATETIME",
                        "DATEADD" => Val.IsDate(T(2)) ? T(2) : "DATETIME",
                        "COUNT" or "DATEDIFF" or "LEN" or "YEAR" or "MONTH" or "DAY" or "DATEPART" or "CHARINDEX" or "OBJECT_ID" => "INT",
                        "COUNT_BIG" => "BIGINT",
                        "SUM" or "MIN" or "MAX" or "AVG" or "ABS" or "ROUND" => T(0),
                        "ISNULL" => T(0) ?? T(1),
                        "UPPER" or "LOWER" or "LTRIM" or "RTRIM" or "SUBSTRING" or "REPLACE" or "NEWID" => "VARCHAR",
                        "SCOPE_IDENTITY" => "DECIMAL",
                        _ => null
                    };
                default: return null;
            }
        }
    }
}
