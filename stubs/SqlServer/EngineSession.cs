// Stand-in for SQL Server: the T-SQL engine, running T-SQL on SQLite. Here: a session (one per connection) and the
// interpreter of batches and procedures (variables, IF, EXEC, RETURN, DML, DDL, #temp tables, transactions).
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace SqlServerStandIn
{
    sealed class Frame
    {
        public string Db;
        public readonly Dictionary<string, Var> Vars = new(StringComparer.OrdinalIgnoreCase);
        public long RowCount;
        public long? ScopeId;
        public bool Returned, Deferred;
        public int? Ret;
        public DbObj Proc;
        public List<DbObj> Temps;
        public int Depth;
        public Frame(string db) { Db = db; }
    }

    sealed class Arg
    {
        public string Name;
        public object Value;
        public bool IsDefault;
        public Action<object, string> SetOut; // value, declared type
    }

    public sealed partial class Session : IDisposable
    {
        readonly Engine e;
        readonly string loginDb;
        internal readonly int Id;
        internal readonly Dictionary<string, DbObj> Temps = new(StringComparer.OrdinalIgnoreCase);
        readonly List<DbObj> txTemps = new();
        int tran;
        long? lastIdentity;

        internal Session(Engine engine, string db, int id)
        {
            e = engine;
            loginDb = Database = db;
            Id = id;
        }

        public string Database { get; private set; }

        public List<Result> ExecuteBatch(string sql) => Api(() =>
        {
            var res = new List<Result>();
            Exec(Parse(sql), new Frame(Database), res);
            return res;
        });

        public List<Result> ExecuteProcedure(string name, IList<Param> parameters, out int returnStatus)
        {
            int rs = 0;
            var res = Api(() =>
            {
                parameters ??= new List<Param>();
                var parts = SplitName(name);
                // The @params definition is dropped and each parameter's type is taken from its
                // .NET value, whereas SQL Server's sp_executesql types parameters by that
                // definition.
                if (parts.Count > 0 && parts[^1].Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
                    return Sql(Val.In(parameters.FirstOrDefault()?.Value) as string ?? "", parameters.Skip(1).Where(p => !(p.Name ?? "").Equals("@params", StringComparison.OrdinalIgnoreCase)).ToList());
                var p = FindProc(parts, Database) ?? throw new SqlServerError(2812, $"Could not find stored procedure '{name.Trim()}'.");
                var list = new List<Result>();
                var args = parameters.Select(x => new Arg
                {
                    Name = string.IsNullOrEmpty(x.Name) ? null : x.Name,
                    Value = Val.In(x.Value),
                    SetOut = x.IsOutput ? (v, t) => x.Value = Val.ToNet(v, Val.NetType(t) ?? typeof(string)) : null
                }).ToList();
                rs = Call(p, args, list, new Frame(Database)).Status;
                return list;
            });
            returnStatus = rs;
            return res;
        }

        public List<Result> ExecuteSql(string statement, IList<Param> parameters) => Api(() => Sql(statement, parameters ?? new List<Param>()));

        List<Result> Sql(string statement, IList<Param> parameters)
        {
            var f = new Frame(Database);
            foreach (var p in parameters)
            {
                var n = p.Name.StartsWith('@') ? p.Name : "@" + p.Name;
                var t = Val.TypeOfValue(p.Value);
                f.Vars[n] = new Var { Type = t, Value = Val.Coerce(p.Value, t) };
            }
            var res = new List<Result>();
            Exec(Parse(statement), f, res);
            foreach (var p in parameters.Where(p => p.IsOutput))
            {
                var v = f.Vars[p.Name.StartsWith('@') ? p.Name : "@" + p.Name];
                p.Value = Val.ToNet(v.Value, Val.NetType(v.Type) ?? typeof(string));
            }
            return res;
        }

        public void BeginTransaction() => Api<object>(() => { tran++; return null; });

        public void Commit() => Api<object>(() =>
        {
            if (tran == 0) throw new SqlServerError(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            if (--tran == 0) EndTran(false);
            return null;
        });

        public void Rollback() => Api<object>(() =>
        {
            if (tran == 0) throw new SqlServerError(3903, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
            tran = 0;
            EndTran(true);
            return null;
        });

        public void Reset() => Api<object>(() =>
        {
            if (tran > 0) { tran = 0; EndTran(true); }
            foreach (var t in Temps.Values.ToList()) DropTable(t);
            Database = loginDb;
            return null;
        });

        public void Dispose()
        {
            try { Reset(); } catch (SqlServerError) { }
        }

        void EndTran(bool undo)
        {
            if (undo)
            {
                e.Undo(Id);
                foreach (var t in txTemps.Where(t => Temps.ContainsValue(t)).ToList()) DropTable(t);
            }
            else e.Run("DELETE FROM [~undo] WHERE sid = " + Id, null);
            txTemps.Clear();
        }

        T Api<T>(Func<T> body)
        {
            lock (e.Sync)
            {
                e.TxSession = tran > 0 ? Id : 0;
                try { return body(); }
                finally { e.TxSession = 0; }
            }
        }

        internal void RunScript(string batch) => Exec(Parse(batch), new Frame(Database), new List<Result>());

        static IList<TSqlStatement> Parse(string text)
        {
            var script = new TSql160Parser(true).Parse(new StringReader(text), out var errs) as TSqlScript;
            if (errs.Count > 0) throw new SqlServerError(102, $"Incorrect syntax near line {errs[0].Line}: {errs[0].Message}", 15);
            return script.Batches.SelectMany(b => b.Statements).ToList();
        }

        static List<string> SplitName(string name)
        {
            var parts = new List<string>();
            var cur = "";
            bool br = false;
            foreach (var c in name.Trim())
            {
                if (c == '[' && !br) br = true;
                else if (c == ']' && br) br = false;
                else if (c == '.' && !br) { parts.Add(cur.Trim()); cur = ""; }
                else cur += c;
            }
            parts.Add(cur.Trim());
            return parts;
        }

        DbObj FindProc(List<string> parts, string db)
        {
            if (parts.Count >= 3) db = e.EnsureDb(parts[^3]);
            return db != null && e.Objects.TryGetValue(db + "." + parts[^1], out var o) && o.Kind == 'P' ? o : null;
        }

        static SqlServerError NS(string what) => new(50000, $"The SQL Server stand-in does not support {what}.");

        static bool Eq(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);

        void Exec(IList<TSqlStatement> stmts, Frame f, List<Result> res)
        {
            foreach (var st in stmts)
            {
                if (f.Returned) return;
                Stmt(st, f, res);
            }
        }

        void Stmt(TSqlStatement st, Frame f, List<Result> res)
        {
            switch (st)
            {
                case SelectStatement s: Select(s, f, res); break;
                case InsertStatement i: Insert(i.InsertSpecification, f, res); break;
                case UpdateStatement u: Update(u.UpdateSpecification, f, res); break;
                case DeleteStatement d: Delete(d.DeleteSpecification, f, res); break;
                case DeclareVariableStatement d:
                    foreach (var v in d.Declarations)
                    {
                        var t = TypeText(v.DataType);
                        f.Vars[v.VariableName.Value] = new Var { Type = t, Value = v.Value == null ? null : Val.Coerce(Eval(v.Value, f), t) };
                    }
                    break;
                case SetVariableStatement sv:
                {
                    if (sv.Expression == null) throw NS("this SET");
                    var v = GetVar(f, sv.Variable.Name);
                    var x = sv.AssignmentKind == AssignmentKind.Equals ? sv.Expression : Compound(sv.Variable, sv.AssignmentKind, sv.Expression);
                    v.Value = Val.Coerce(Eval(x, f), v.Type);
                    f.RowCount = 1;
                    break;
                }
                case IfStatement i:
                    if (Bool(i.Predicate, f)) Stmt(i.ThenStatement, f, res);
                    else if (i.ElseStatement != null) Stmt(i.ElseStatement, f, res);
                    break;
                case BeginEndBlockStatement b: Exec(b.StatementList.Statements, f, res); break;
                case ExecuteStatement x: ExecStmt(x.ExecuteSpecification, f, res); break;
                case ReturnStatement r:
                    f.Ret = r.Expression == null ? 0 : (int)(long)(Val.Coerce(Eval(r.Expression, f), "INT") ?? 0L);
                    f.Returned = true;
                    break;
                case CreateTableStatement c: CreateTable(c, f); break;
                case CreateViewStatement v: CreateView(v, f); break;
                case ProcedureStatementBody p:
                {
                    var name = p.ProcedureReference.Name.BaseIdentifier.Value;
                    // ALTER PROCEDURE stores the procedure here even when none exists by that
                    // name, while SQL Server fails to alter a missing procedure.
                    if (p is CreateProcedureStatement && e.Objects.ContainsKey(f.Db + "." + name))
                        throw new SqlServerError(2714, $"There is already an object named '{name}' in the database.");
                    e.Objects[f.Db + "." + name] = new DbObj { Kind = 'P', Db = f.Db, Name = name, Proc = p };
                    break;
                }
                case DropTableStatement d:
                    foreach (var n in d.Objects)
                    {
                        var o = Lookup(f, n, false);
                        if (o == null && d.IsIfExists) continue;
                        DropTable(o ?? throw new SqlServerError(3701, $"Cannot drop the table '{Text(n)}', because it does not exist or you do not have permission."));
                    }
                    break;
                case UseStatement u:
                    f.Db = Database = e.EnsureDb(u.DatabaseName.Value) ?? throw new SqlServerError(911, $"Database '{u.DatabaseName.Value}' does not exist. Make sure that the name is entered correctly.");
                    break;
                case BeginTransactionStatement: tran++; e.TxSession = Id; break;
                case CommitTransactionStatement:
                    if (tran == 0) throw new SqlServerError(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION.");
                    if (--tran == 0) { EndTran(false); e.TxSession = 0; }
                    break;
                case RollbackTransactionStatement:
                    if (tran == 0) throw new SqlServerError(3903, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION.");
                    tran = 0;
                    e.TxSession = 0;
                    EndTran(true);
                    break;
                // SET options and PRINT are accepted and ignored here; SQL Server applies the
                // option (NOCOUNT, for instance, stops the row counts that DML still reports here)
                // and sends PRINT text as an informational message.
                case PredicateSetStatement or SetCommandStatement or SetTransactionIsolationLevelStatement or SetTextSizeStatement or PrintStatement: break;
                // Statements not handled above, among them WHILE, TRY...CATCH, cursors, ALTER
                // TABLE and TRUNCATE TABLE, raise error 50000 here, where SQL Server runs them.
                default: throw NS(st.GetType().Name.Replace("Statement", " statements"));
            }
        }

        static BinaryExpression Compound(ScalarExpression target, AssignmentKind k, ScalarExpression x) => new()
        {
            FirstExpression = target,
            SecondExpression = x,
            BinaryExpressionType = k switch
            {
                AssignmentKind.AddEquals => BinaryExpressionType.Add,
                AssignmentKind.SubtractEquals => BinaryExpressionType.Subtract,
                AssignmentKind.MultiplyEquals => BinaryExpressionType.Multiply,
                AssignmentKind.DivideEquals => BinaryExpressionType.Divide,
                _ => throw NS("this compound assignment")
            }
        };

        Var GetVar(Frame f, string name) =>
            f.Vars.TryGetValue(name, out var v) ? v : throw new SqlServerError(137, $"Must declare the scalar variable \"{name}\".");

        object Eval(ScalarExpression x, Frame f) => x switch
        {
            NullLiteral => null,
            StringLiteral s => s.Value,
            IntegerLiteral i => long.TryParse(i.Value, out var l) ? l : double.Parse(i.Value, System.Globalization.CultureInfo.InvariantCulture),
            VariableReference v => GetVar(f, v.Name).Value,
            _ => e.Run("SELECT " + E(x, f, new Scope(null)), f.Vars).Data.FirstOrDefault()?[0]
        };

        bool Bool(BooleanExpression b, Frame f) =>
            e.Run($"SELECT CASE WHEN {B(b, f, new Scope(null))} THEN 1 ELSE 0 END", f.Vars).Data[0][0] is long l && l == 1;

        void Select(SelectStatement s, Frame f, List<Result> res)
        {
            // SELECT INTO and common table expressions fail here, though SQL Server supports both.
            if (s.Into != null) throw NS("SELECT INTO");
            if (s.WithCtesAndXmlNamespaces != null) throw NS("WITH (common table expressions)");
            if (FirstSpec(s.QueryExpression) is QuerySpecification qs && qs.SelectElements.FirstOrDefault() is SelectSetVariable)
            {
                if (s.QueryExpression != qs) throw NS("assignment in a UNION");
                var targets = qs.SelectElements.Select(el => el is SelectSetVariable sv ? sv : throw new SqlServerError(141,
                    "A SELECT statement that assigns a value to a variable must not be combined with data-retrieval operations.")).ToList();
                var data = e.Run(Spec(qs, f, null, null, null), f.Vars).Data;
                foreach (var row in data)
                    for (int i = 0; i < targets.Count; i++)
                    {
                        var v = GetVar(f, targets[i].Variable.Name);
                        v.Value = Val.Coerce(targets[i].AssignmentKind == AssignmentKind.Equals ? row[i]
                            : e.Run("SELECT " + E(Compound(targets[i].Variable, targets[i].AssignmentKind, new VariableReference { Name = "@__v" }), f, null),
                                new Dictionary<string, Var>(f.Vars, StringComparer.OrdinalIgnoreCase) { ["@__v"] = new Var { Value = row[i] } }).Data[0][0], v.Type);
                    }
                f.RowCount = data.Count;
                return;
            }
            var top = new List<(string Name, string Type)>();
            var r = e.Run(Query(s.QueryExpression, f, null, top), f.Vars);
            var result = new Result { Columns = new List<Column>() };
            var types = new List<Type>();
            for (int i = 0; i < r.Names.Count; i++)
            {
                var name = r.Names[i];
                int t = name.LastIndexOf('~'), k = -1;
                if (t >= 0 && int.TryParse(name[(t + 1)..], out k)) name = name[..t];
                else k = -1;
                var ty = Val.NetType(r.Decl[i]) ?? (k >= 0 && k < top.Count ? Val.NetType(top[k].Type) : null) ?? Val.FromValues(r.Data, i);
                types.Add(ty);
                result.Columns.Add(new Column(name, ty));
            }
            foreach (var row in r.Data)
                result.Rows.Add(row.Select((v, i) => Val.ToNet(v, types[i])).ToArray());
            res.Add(result);
            f.RowCount = r.Data.Count;
        }

        static QuerySpecification FirstSpec(QueryExpression q) => q switch
        {
            QuerySpecification s => s,
            QueryParenthesisExpression p => FirstSpec(p.QueryExpression),
            BinaryQueryExpression b => FirstSpec(b.FirstQueryExpression),
            _ => null
        };

        DbObj Target(TableReference t, Frame f, out string alias)
        {
            if (t is not NamedTableReference n) throw NS("this target of INSERT, UPDATE or DELETE");
            var o = Lookup(f, n.SchemaObject, true);
            // Changing rows through a view fails here, while SQL Server can update through simple
            // views.
            if (o.Kind != 'U') throw NS("changing a view");
            alias = n.Alias?.Value ?? n.SchemaObject.BaseIdentifier.Value;
            return o;
        }

        string ColType(DbObj o, string col) =>
            o.Cols.FirstOrDefault(c => Eq(c.Name, col)).Type ?? throw new SqlServerError(207, $"Invalid column name '{col}'.");

        static string Wrap(string sql, string type) => $"t_cast({sql}, '{(Val.Kind(type) == 5 ? "VARCHAR" : type)}')";

        void Dml(string sql, Frame f, List<Result> res, DbObj identity)
        {
            var r = e.Run(sql, f.Vars);
            if (identity?.Identity != null && r.Changes > 0) lastIdentity = f.ScopeId = r.LastId;
            res.Add(new Result { RowsAffected = r.Changes });
            f.RowCount = r.Changes;
        }

        void Insert(InsertSpecification sp, Frame f, List<Result> res)
        {
            if (sp.OutputClause != null || sp.OutputIntoClause != null) throw NS("OUTPUT");
            var o = Target(sp.Target, f, out _);
            var names = sp.Columns.Count > 0 ? sp.Columns.Select(c => c.MultiPartIdentifier.Identifiers[^1].Value).ToList()
                : o.Cols.Select(c => c.Name).Where(c => !Eq(c, o.Identity)).ToList();
            var types = names.Select(n => ColType(o, n)).ToList();
            string src;
            switch (sp.InsertSource)
            {
                case ValuesInsertSource v when v.IsDefaultValues: src = "DEFAULT VALUES"; break;
                case ValuesInsertSource v:
                    src = "VALUES " + string.Join(", ", v.RowValues.Select(r =>
                    {
                        // Both too few and too many values raise error 110 here; SQL Server uses
                        // 109 when the column list is longer than the values and 110 when it is
                        // shorter.
                        if (r.ColumnValues.Count != names.Count)
                            throw new SqlServerError(110, "There are fewer columns in the INSERT statement than values specified in the VALUES clause. The number of values in the VALUES clause must match the number of columns specified in the INSERT statement.");
                        return "(" + string.Join(", ", r.ColumnValues.Select((x, i) => Wrap(E(x, f, new Scope(null)), types[i]))) + ")";
                    }));
                    break;
                case SelectInsertSource s:
                    src = s.Select is QuerySpecification qs && !qs.SelectElements.Any(x => x is SelectStarExpression)
                        ? Spec(qs, f, null, null, (i, x) => i < types.Count ? Wrap(x, types[i]) : x)
                        : Query(s.Select, f, null);
                    break;
                default: throw NS("INSERT ... EXEC");
            }
            Dml($"INSERT INTO [{o.SqlName}] ({string.Join(", ", names.Select(n => $"[{n}]"))}) {src}", f, res, o);
        }

        void Update(UpdateSpecification u, Frame f, List<Result> res)
        {
            // UPDATE ... FROM and, below, DELETE ... FROM fail here, though SQL Server accepts
            // both with joins.
            if (u.FromClause != null) throw NS("UPDATE ... FROM (use subqueries)");
            if (u.OutputClause != null || u.OutputIntoClause != null) throw NS("OUTPUT");
            var o = Target(u.Target, f, out var alias);
            var sc = new Scope(null);
            sc.Add(alias, () => o.Cols);
            var sets = u.SetClauses.Select(c =>
            {
                if (c is not AssignmentSetClause a || a.Column == null) throw NS("this SET clause");
                var col = a.Column.MultiPartIdentifier.Identifiers[^1].Value;
                var x = a.AssignmentKind == AssignmentKind.Equals ? a.NewValue : Compound(a.Column, a.AssignmentKind, a.NewValue);
                return $"[{col}] = {Wrap(E(x, f, sc), ColType(o, col))}";
            }).ToList();
            Dml($"UPDATE [{o.SqlName}] AS [{alias}] SET {string.Join(", ", sets)}{Where(u.WhereClause, f, sc)}", f, res, null);
        }

        void Delete(DeleteSpecification d, Frame f, List<Result> res)
        {
            if (d.FromClause != null) throw NS("DELETE ... FROM (use subqueries)");
            if (d.OutputClause != null || d.OutputIntoClause != null) throw NS("OUTPUT");
            var o = Target(d.Target, f, out var alias);
            var sc = new Scope(null);
            sc.Add(alias, () => o.Cols);
            Dml($"DELETE FROM [{o.SqlName}] AS [{alias}]{Where(d.WhereClause, f, sc)}", f, res, null);
        }

        string Where(WhereClause w, Frame f, Scope sc) =>
            w == null ? "" : w.Cursor != null ? throw NS("WHERE CURRENT OF") : " WHERE " + B(w.SearchCondition, f, sc);

        void ExecStmt(ExecuteSpecification spec, Frame f, List<Result> res)
        {
            if (spec.ExecutableEntity is not ExecutableProcedureReference pr || pr.ProcedureReference?.ProcedureReference == null)
                throw NS("EXEC of a string or a procedure variable");
            var n = pr.ProcedureReference.ProcedureReference.Name;
            var p = FindProc(n.Identifiers.Select(i => i.Value).ToList(), f.Db)
                ?? throw new SqlServerError(2812, $"Could not find stored procedure '{Text(n)}'.");
            var args = pr.Parameters.Select(a =>
            {
                var arg = new Arg { Name = a.Variable?.Name };
                if (a.ParameterValue is DefaultLiteral) arg.IsDefault = true;
                else if (a.ParameterValue is ColumnReferenceExpression c && c.MultiPartIdentifier?.Count == 1) arg.Value = c.MultiPartIdentifier[0].Value;
                else arg.Value = Eval(a.ParameterValue, f);
                if (a.IsOutput && a.ParameterValue is VariableReference vr)
                {
                    var v = GetVar(f, vr.Name);
                    arg.SetOut = (x, _) => v.Value = Val.Coerce(x, v.Type);
                }
                return arg;
            }).ToList();
            var (status, rows) = Call(p, args, res, f);
            if (spec.Variable != null) GetVar(f, spec.Variable.Name).Value = (long)status;
            f.RowCount = rows;
        }

        (int Status, long Rows) Call(DbObj p, List<Arg> args, List<Result> res, Frame caller)
        {
            if (caller.Depth >= 32) throw new SqlServerError(217, "Maximum stored procedure, function, trigger, or view nesting level exceeded (limit 32).");
            var ps = p.Proc.Parameters;
            var pf = new Frame(p.Db) { Proc = p, Temps = new List<DbObj>(), Depth = caller.Depth + 1 };
            var given = new Arg[ps.Count];
            int pos = 0;
            bool named = false;
            foreach (var a in args)
            {
                int i;
                if (a.Name == null)
                {
                    if (named) throw new SqlServerError(119, $"Must pass parameter number {pos + 2} and subsequent parameters as '@name = value'. After the form '@name = value' has been used, all subsequent parameters must be passed in the form '@name = value'.");
                    i = pos++;
                    if (i >= ps.Count) throw new SqlServerError(8144, $"Procedure or function {p.Name} has too many arguments specified.");
                }
                else
                {
                    named = true;
                    var nm = a.Name.StartsWith('@') ? a.Name : "@" + a.Name;
                    i = ps.ToList().FindIndex(q => Eq(q.VariableName.Value, nm));
                    if (i < 0) throw new SqlServerError(8145, $"{nm} is not a parameter for procedure {p.Name}.");
                }
                given[i] = a;
            }
            for (int i = 0; i < ps.Count; i++)
            {
                var q = ps[i];
                var t = TypeText(q.DataType);
                if (given[i]?.SetOut != null && q.Modifier != ParameterModifier.Output)
                    throw new SqlServerError(8162, $"The formal parameter \"{q.VariableName.Value}\" was not declared as an OUTPUT parameter, but the actual parameter passed in requested output.");
                object v = given[i] != null && !given[i].IsDefault ? given[i].Value
                    : q.Value != null ? Eval(q.Value, pf)
                    : throw new SqlServerError(201, $"Procedure or function '{p.Name}' expects parameter '{q.VariableName.Value}', which was not supplied.");
                pf.Vars[q.VariableName.Value] = new Var { Type = t, Value = Val.Coerce(v, t) };
            }
            try
            {
                if (p.Proc.StatementList != null) Exec(p.Proc.StatementList.Statements, pf, res);
            }
            finally
            {
                foreach (var t in pf.Temps.Where(t => Temps.ContainsValue(t)).ToList()) DropTable(t);
            }
            for (int i = 0; i < ps.Count; i++)
                given[i]?.SetOut?.Invoke(pf.Vars[ps[i].VariableName.Value].Value, TypeText(ps[i].DataType));
            return (pf.Ret ?? 0, pf.RowCount);
        }

        internal static string TypeText(DataTypeReference d) => d switch
        {
            SqlDataTypeReference s => s.SqlDataTypeOption.ToString().ToUpperInvariant()
                + (s.Parameters.Count > 0 ? "(" + string.Join(",", s.Parameters.Select(p => p is MaxLiteral ? "MAX" : p.Value)) + ")" : ""),
            UserDataTypeReference u => u.Name.BaseIdentifier.Value.ToUpperInvariant(),
            _ => throw NS("this data type")
        };

        /// <summary>
        /// IDENTITY becomes SQLite's AUTOINCREMENT key here, which also makes the column a primary
        /// key; in SQL Server an IDENTITY column is no key unless declared as one.
        /// </summary>
        static string SqliteType(string t, bool identity) => identity ? "INTEGER PRIMARY KEY AUTOINCREMENT" : Val.Base(t) switch
        {
            "INT" or "SMALLINT" or "TINYINT" => "INT",
            "BIGINT" => "BIGINT",
            "BIT" => "BIT",
            "FLOAT" or "REAL" => "FLOAT",
            "DATE" => "DATE_TEXT",
            _ => Val.Kind(t) switch { 2 => "DECIMAL_REAL", 3 => "DATETIME_TEXT", 4 => "VARBINARY_BLOB", _ => "VARCHAR COLLATE CI" }
        };

        void CreateTable(CreateTableStatement c, Frame f)
        {
            var n = c.SchemaObjectName;
            var name = n.BaseIdentifier.Value;
            // A name starting with ## is also kept per session here, whereas SQL Server makes ##
            // tables global, visible to all sessions.
            bool temp = name.StartsWith('#');
            var db = temp ? null : n.DatabaseIdentifier == null ? f.Db
                : e.EnsureDb(n.DatabaseIdentifier.Value) ?? throw new SqlServerError(2702, $"Database '{n.DatabaseIdentifier.Value}' does not exist.");
            if (temp ? Temps.ContainsKey(name) : e.Objects.ContainsKey(db + "." + name))
                throw new SqlServerError(2714, $"There is already an object named '{name}' in the database.");
            var o = new DbObj { Kind = 'U', Db = db, Name = name, SqlName = temp ? $"~{Id}.{name}" : $"{db}.{name}", Cols = new() };
            var defs = new List<string>();
            string seed = null;
            foreach (var cd in c.Definition.ColumnDefinitions)
            {
                if (cd.ComputedColumnExpression != null) throw NS("computed columns");
                var t = TypeText(cd.DataType);
                var col = cd.ColumnIdentifier.Value;
                bool id = cd.IdentityOptions != null;
                if (id)
                {
                    o.Identity = col;
                    // Only the IDENTITY seed is used and the increment is ignored, so values rise
                    // by one here, while SQL Server steps by the declared increment.
                    if (cd.IdentityOptions.IdentitySeed != null) seed = Convert.ToString(Eval(cd.IdentityOptions.IdentitySeed, f), System.Globalization.CultureInfo.InvariantCulture);
                }
                var d = $"[{col}] {SqliteType(t, id)}";
                // Only NULL, NOT NULL, PRIMARY KEY and UNIQUE are kept, for columns and for the
                // table constraints below; CHECK and FOREIGN KEY are silently not enforced here,
                // while SQL Server enforces them.
                foreach (var k in cd.Constraints)
                    d += k switch
                    {
                        NullableConstraintDefinition nc => nc.Nullable ? "" : " NOT NULL",
                        UniqueConstraintDefinition u => id ? "" : u.IsPrimaryKey ? " PRIMARY KEY" : " UNIQUE",
                        _ => ""
                    };
                if (cd.DefaultConstraint != null) d += $" DEFAULT ({Wrap(E(cd.DefaultConstraint.Expression, f, new Scope(null)), t)})";
                o.Cols.Add((col, t));
                defs.Add(d);
            }
            foreach (var k in c.Definition.TableConstraints.OfType<UniqueConstraintDefinition>())
            {
                var cols = k.Columns.Select(x => x.Column.MultiPartIdentifier.Identifiers[^1].Value).ToList();
                if (cols.Count == 1 && Eq(cols[0], o.Identity)) continue;
                defs.Add((k.IsPrimaryKey ? "PRIMARY KEY" : "UNIQUE") + " (" + string.Join(", ", cols.Select(x => $"[{x}]")) + ")");
            }
            e.Run($"CREATE TABLE [{o.SqlName}] ({string.Join(", ", defs)})", null);
            if (seed != null && seed != "1") e.Run($"INSERT INTO sqlite_sequence(name, seq) VALUES ('{o.SqlName}', {long.Parse(seed) - 1})", null);
            e.Track(o);
            if (!temp) e.Objects[db + "." + name] = o;
            else
            {
                Temps[name] = o;
                f.Temps?.Add(o);
                if (tran > 0) txTemps.Add(o);
            }
        }

        void CreateView(CreateViewStatement v, Frame f)
        {
            var name = v.SchemaObjectName.BaseIdentifier.Value;
            if (e.Objects.ContainsKey(f.Db + "." + name)) throw new SqlServerError(2714, $"There is already an object named '{name}' in the database.");
            var o = new DbObj { Kind = 'V', Db = f.Db, Name = name, SqlName = $"{f.Db}.{name}", View = v };
            var vf = new Frame(f.Db) { Deferred = true };
            var cols = v.Columns.Count > 0 ? "(" + string.Join(", ", v.Columns.Select(c => $"[{c.Value}]")) + ")" : "";
            e.Run($"CREATE VIEW [{o.SqlName}]{cols} AS {Query(v.SelectStatement.QueryExpression, vf, null)}", null);
            e.Objects[f.Db + "." + name] = o;
        }

        void DropTable(DbObj o)
        {
            if (o.Kind != 'U') throw NS("dropping this object");
            e.Run($"DROP TABLE [{o.SqlName}]", null);
            if (o.Name.StartsWith('#')) Temps.Remove(o.Name);
            else e.Objects.Remove(o.Db + "." + o.Name);
        }
    }
}
