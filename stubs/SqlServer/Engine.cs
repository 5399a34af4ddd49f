// Stand-in for SQL Server: the T-SQL engine, running T-SQL on SQLite. Here: databases from the scripts, the catalog, values.
// All databases live in one in-memory SQLite database (table "Db.Name", temp table "~session.#Name"); sessions take turns
// under one lock, and a session's transaction is an undo log that triggers fill, so no session ever waits for another.
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using SQLitePCL;

namespace SqlServerStandIn
{
    sealed class DbObj
    {
        public string Db, Name, SqlName, Identity;
        public char Kind; // U table, V view, P procedure
        public List<(string Name, string Type)> Cols;
        public ProcedureStatementBody Proc;
        public CreateViewStatement View;
    }

    sealed class Var
    {
        public string Type;
        public object Value;
    }

    sealed class Rows
    {
        public readonly List<string> Names = new(), Decl = new();
        public readonly List<object[]> Data = new();
        public long Changes, LastId;
    }

    public sealed class Engine : IDisposable
    {
        internal readonly object Sync = new();
        internal readonly SqliteConnection Conn;
        internal readonly Dictionary<string, DbObj> Objects = new(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, string> dbs = new(StringComparer.OrdinalIgnoreCase);
        readonly Dictionary<string, string> files = new(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Changes inside a transaction are written to the shared tables at once and only reversed
        /// on rollback, so other sessions read uncommitted data here, whereas SQL Server at its
        /// default READ COMMITTED level makes such readers wait for the commit.
        /// </summary>
        internal int TxSession; // the session whose changes the undo log records now (0: none)
        internal SqlServerError Pending; // an error raised inside a SQLite function call
        int lastId;

        public Engine(string scriptsDirectory)
        {
            Conn = new SqliteConnection("Data Source=:memory:");
            Conn.Open();
            Functions();
            Run("CREATE TABLE [~undo](id INTEGER PRIMARY KEY, sid INT, q TEXT)", null);
            foreach (var f in Directory.Exists(scriptsDirectory) ? Directory.GetFiles(scriptsDirectory, "*.sql") : new string[0])
                files[Path.GetFileNameWithoutExtension(f)] = f;
            foreach (var db in files.Keys.Where(k => !k.Equals("WMIFA", StringComparison.OrdinalIgnoreCase)).ToList())
                Create(db, db);
        }

        public Session OpenSession(string database)
        {
            lock (Sync)
            {
                // An empty database name opens WMAdmin here, whereas SQL Server opens the login's
                // default database.
                var name = string.IsNullOrEmpty(database) ? "WMAdmin" : database;
                var db = EnsureDb(name) ?? throw new SqlServerError(4060, $"Cannot open database \"{name}\" requested by the login. The login failed.", 11);
                return new Session(this, db, ++lastId);
            }
        }

        public void Dispose() => Conn.Dispose();

        internal int NewId() => ++lastId;

        // The canonical name of a database; an advisor database WMnnnnn is made from the WMIFA scripts on first use.
        internal string EnsureDb(string name)
        {
            if (dbs.TryGetValue(name, out var c)) return c;
            // A missing database named WM plus five digits is created from the WMIFA scripts here,
            // while SQL Server fails the login with error 4060 for any database that does not
            // exist.
            if (!Regex.IsMatch(name, @"^WM\d{5}$", RegexOptions.IgnoreCase) || !files.ContainsKey("WMIFA")) return null;
            c = name.ToUpperInvariant();
            Create(c, "WMIFA");
            return c;
        }

        void Create(string db, string template)
        {
            dbs[db] = db;
            var save = TxSession;
            TxSession = 0;
            try
            {
                var s = new Session(this, db, NewId());
                var file = files[template];
                foreach (var (batch, line) in SplitGo(File.ReadAllText(file)))
                    try { s.RunScript(batch); }
                    catch (SqlServerError ex)
                    {
                        var msg = $"{Path.GetFileName(file)} (batch at line {line}, database {db}): {ex.Message}";
                        Console.Error.WriteLine("stand-in: " + msg);
                    }
            }
            finally { TxSession = save; }
        }

        internal static IEnumerable<(string, int)> SplitGo(string text)
        {
            var sb = new StringBuilder();
            int start = 1, n = 0;
            foreach (var l in text.Replace("\r\n", "\n").Split('\n'))
            {
                n++;
                if (Regex.IsMatch(l, @"^\s*GO\s*(--.*)?$", RegexOptions.IgnoreCase))
                {
                    if (sb.ToString().Trim().Length > 0) yield return (sb.ToString(), start);
                    sb.Clear();
                    start = n + 1;
                }
                else sb.Append(l).Append('\n');
            }
            if (sb.ToString().Trim().Length > 0) yield return (sb.ToString(), start);
        }

        // Runs one SQLite statement; @names bind to vars.
        internal Rows Run(string sql, Dictionary<string, Var> vars)
        {
            var db = Conn.Handle;
            Pending = null;
            if (raw.sqlite3_prepare_v2(db, sql, out var st) != raw.SQLITE_OK)
            {
                var m = raw.sqlite3_errmsg(db).utf8_to_string();
                st.Dispose();
                throw Fail(m, sql);
            }
            try
            {
                for (int i = 1, np = raw.sqlite3_bind_parameter_count(st); i <= np; i++)
                {
                    var n = raw.sqlite3_bind_parameter_name(st, i).utf8_to_string();
                    if (vars == null || !vars.TryGetValue(n, out var v)) throw new SqlServerError(137, $"Must declare the scalar variable \"{n}\".");
                    switch (Val.In(v.Value))
                    {
                        case null: raw.sqlite3_bind_null(st, i); break;
                        case long l: raw.sqlite3_bind_int64(st, i, l); break;
                        case double d: raw.sqlite3_bind_double(st, i, d); break;
                        case byte[] b: raw.sqlite3_bind_blob(st, i, b); break;
                        case var o: raw.sqlite3_bind_text(st, i, (string)o); break;
                    }
                }
                var r = new Rows();
                int nc = raw.sqlite3_column_count(st), rc;
                for (int i = 0; i < nc; i++)
                {
                    r.Names.Add(raw.sqlite3_column_name(st, i).utf8_to_string());
                    r.Decl.Add(raw.sqlite3_column_decltype(st, i).utf8_to_string());
                }
                while ((rc = raw.sqlite3_step(st)) == raw.SQLITE_ROW)
                {
                    var row = new object[nc];
                    for (int i = 0; i < nc; i++)
                        row[i] = raw.sqlite3_column_type(st, i) switch
                        {
                            raw.SQLITE_INTEGER => raw.sqlite3_column_int64(st, i),
                            raw.SQLITE_FLOAT => raw.sqlite3_column_double(st, i),
                            raw.SQLITE_TEXT => raw.sqlite3_column_text(st, i).utf8_to_string(),
                            raw.SQLITE_BLOB => raw.sqlite3_column_blob(st, i).ToArray(),
                            _ => null
                        };
                    r.Data.Add(row);
                }
                if (rc != raw.SQLITE_DONE) throw Pending ?? Fail(raw.sqlite3_errmsg(db).utf8_to_string(), sql);
                r.Changes = raw.sqlite3_changes(db);
                r.LastId = raw.sqlite3_last_insert_rowid(db);
                return r;
            }
            finally { raw.sqlite3_finalize(st); }
        }

        static string Shown(string n) => n.StartsWith('~') ? n[(n.IndexOf('.') + 1)..] : n.Contains('.') ? n.Replace(".", ".dbo.") : n;

        static SqlServerError Fail(string m, string sql)
        {
            Match x;
            if ((x = Regex.Match(m, @"^no such table: (.*)$")).Success) return new SqlServerError(208, $"Invalid object name '{Shown(x.Groups[1].Value)}'.");
            if ((x = Regex.Match(m, @"^no such column: (.*)$")).Success) return new SqlServerError(207, $"Invalid column name '{x.Groups[1].Value.Split('.').Last()}'.");
            if ((x = Regex.Match(m, @"^ambiguous column name: (.*)$")).Success) return new SqlServerError(209, $"Ambiguous column name '{x.Groups[1].Value}'.");
            // The message names neither the constraint nor the duplicate key value, both of which
            // SQL Server's message gives.
            if ((x = Regex.Match(m, @"^UNIQUE constraint failed: (.*?)\.[^.,]*(,|$)")).Success)
                return new SqlServerError(2627, $"Violation of PRIMARY KEY or UNIQUE KEY constraint. Cannot insert duplicate key in object '{Shown(x.Groups[1].Value)}'.", 14);
            if ((x = Regex.Match(m, @"^NOT NULL constraint failed: (.*)\.([^.]*)$")).Success)
                return new SqlServerError(515, $"Cannot insert the value NULL into column '{x.Groups[2].Value}', table '{Shown(x.Groups[1].Value)}'; column does not allow nulls. INSERT fails.");
            // Any other SQLite failure becomes error 50000 carrying SQLite's text, where SQL
            // Server raises its own numbered error.
            return new SqlServerError(50000, $"{m} (stand-in SQLite statement: {sql})");
        }

        void Functions()
        {
            Conn.CreateCollation("CI", (a, b) => string.Compare(a.TrimEnd(' '), b.TrimEnd(' '), StringComparison.OrdinalIgnoreCase));
            // GETDATE keeps whole milliseconds here, while SQL Server's datetime rounds to steps
            // of .000, .003 and .007 seconds.
            Conn.CreateFunction("t_getdate", () => Val.Canon(DateTime.Now), false);
            Conn.CreateFunction("t_getutcdate", () => Val.Canon(DateTime.UtcNow), false);
            // NEWID gives uppercase text here, not a uniqueidentifier value as in SQL Server.
            Conn.CreateFunction("t_newid", () => Guid.NewGuid().ToString().ToUpperInvariant(), false);
            Conn.CreateFunction("t_undo", () => (long)TxSession, false);
            Fn("t_todt", (object v) => Val.Coerce(v, "DATETIME"));
            Fn("t_cast", (object v, object t) => Val.Coerce(v, (string)t));
            Fn("t_convert", (object v, object t, object s) => Val.Convert(v, (string)t, Val.In(s)));
            Fn("t_len", (object v) => Val.In(v) is null ? null : (object)(long)((string)Val.Coerce(v, "VARCHAR")).TrimEnd(' ').Length);
            Fn("t_dateadd", (object p, object n, object d) => Val.DateAdd((string)p, Val.In(n), Val.In(d)));
            Fn("t_datediff", (object p, object a, object b) => Val.DateDiff((string)p, Val.In(a), Val.In(b)));
            Fn("t_datepart", (object p, object d) => Val.DatePart((string)p, Val.In(d)));
        }

        void Fn(string name, Func<object, object> f) => Conn.CreateFunction(name, (object a) => Guard(() => f(a)), true);
        void Fn(string name, Func<object, object, object> f) => Conn.CreateFunction(name, (object a, object b) => Guard(() => f(a, b)), true);
        void Fn(string name, Func<object, object, object, object> f) => Conn.CreateFunction(name, (object a, object b, object c) => Guard(() => f(a, b, c)), true);

        object Guard(Func<object> f)
        {
            try { return f() ?? DBNull.Value; }
            catch (SqlServerError e) { Pending = e; throw; }
        }

        // Triggers that write the undo log of the session in a transaction.
        internal void Track(DbObj t)
        {
            var n = t.SqlName;
            var cols = t.Cols.Select(c => c.Name).Where(c => !c.Equals(t.Identity, StringComparison.OrdinalIgnoreCase)).ToList();
            string Log(string when, string on, string q) =>
                $"CREATE TRIGGER [~{when}.{n}] AFTER {on} ON [{n}] WHEN t_undo() > 0 BEGIN INSERT INTO [~undo](sid, q) VALUES (t_undo(), {q}); END";
            Run(Log("i", "INSERT", $"'DELETE FROM [{n}] WHERE rowid=' || new.rowid"), null);
            if (cols.Count > 0)
                Run(Log("u", "UPDATE", $"'UPDATE [{n}] SET ' || {string.Join(" || ',' || ", cols.Select(c => $"'[{c}]=' || quote(old.[{c}])"))} || ' WHERE rowid=' || old.rowid"), null);
            Run(Log("d", "DELETE", $"'INSERT INTO [{n}](rowid{string.Concat(cols.Select(c => $", [{c}]"))}) VALUES (' || old.rowid{string.Concat(cols.Select(c => $" || ',' || quote(old.[{c}])"))} || ')'"), null);
        }

        internal void Undo(int sid)
        {
            var vars = new Dictionary<string, Var> { ["@sid"] = new Var { Value = (long)sid } };
            var save = TxSession;
            TxSession = 0;
            try
            {
                foreach (var row in Run("SELECT q FROM [~undo] WHERE sid = @sid ORDER BY id DESC", vars).Data)
                    try { Run((string)row[0], null); } catch (SqlServerError) { }
                Run("DELETE FROM [~undo] WHERE sid = @sid", vars);
            }
            finally { TxSession = save; }
        }
    }

    // Values inside the engine are SQLite's: null, long, double, string, byte[]; dates are text 'yyyy-MM-dd HH:mm:ss.fff'.
    static class Val
    {
        static readonly CultureInfo IC = CultureInfo.InvariantCulture;

        internal static string Base(string t)
        {
            if (t == null) return null;
            t = t.Trim().ToUpperInvariant();
            int i = t.IndexOfAny(new[] { '(', '_', ' ' });
            return i < 0 ? t : t[..i];
        }

        // 1 integer, 2 other number, 3 date, 4 binary, 5 string, 0 unknown
        internal static int Kind(string t) => Base(t) switch
        {
            null => 0,
            "INT" or "INTEGER" or "BIGINT" or "SMALLINT" or "TINYINT" or "BIT" => 1,
            "DECIMAL" or "NUMERIC" or "MONEY" or "SMALLMONEY" or "FLOAT" or "REAL" => 2,
            "DATETIME" or "DATE" or "SMALLDATETIME" or "DATETIME2" => 3,
            "VARBINARY" or "BINARY" or "IMAGE" => 4,
            _ => 5
        };

        internal static bool IsDate(string t) => Kind(t) == 3;

        internal static Type NetType(string t) => Base(t) switch
        {
            null => null,
            "BIGINT" => typeof(long),
            "BIT" => typeof(bool),
            "FLOAT" or "REAL" => typeof(double),
            _ => Kind(t) switch { 1 => typeof(int), 2 => typeof(decimal), 3 => typeof(DateTime), 4 => typeof(byte[]), _ => typeof(string) }
        };

        internal static string TypeOfValue(object v) => v switch
        {
            null or DBNull => null,
            bool => "BIT",
            long or ulong => "BIGINT",
            byte or sbyte or short or ushort or int or uint => "INT",
            decimal => "DECIMAL",
            float or double => "FLOAT",
            DateTime or DateTimeOffset => "DATETIME",
            byte[] => "VARBINARY",
            _ => "NVARCHAR"
        };

        internal static string Canon(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss.fff", IC);

        internal static object In(object v) => v switch
        {
            null or DBNull => null,
            bool b => b ? 1L : 0L,
            byte or sbyte or short or ushort or int or uint or long => System.Convert.ToInt64(v),
            ulong u => (long)u,
            decimal m => (double)m,
            float or double => System.Convert.ToDouble(v),
            DateTime d => Canon(d),
            DateTimeOffset o => Canon(o.DateTime),
            string or byte[] => v,
            _ => System.Convert.ToString(v, IC)
        };

        static readonly string[] DateFormats =
        {
            "yyyy-MM-dd HH:mm:ss.fff", "yyyy-MM-dd HH:mm:ss", "yyyy-MM-dd HH:mm", "yyyy-MM-dd", "yyyyMMdd", "yyyyMMdd HH:mm:ss",
            "yyyy-MM-ddTHH:mm:ss", "yyyy-MM-ddTHH:mm:ss.FFFFFFF", "yyyy-MM-dd HH:mm:ss.FFFFFFF"
        };

        internal static DateTime? ParseDate(string s)
        {
            s = s.Trim();
            if (s.Length == 0) return new DateTime(1900, 1, 1);
            if (DateTime.TryParseExact(s, DateFormats, IC, DateTimeStyles.AllowWhiteSpaces, out var d)) return d;
            // Strings outside the listed formats are read by invariant-culture rules here, whereas
            // SQL Server reads them by the session's DATEFORMAT and language settings.
            if (DateTime.TryParse(s, IC, DateTimeStyles.AllowWhiteSpaces, out d)) return d;
            return null;
        }

        static DateTime Date(object v, string to = "datetime") => v switch
        {
            string s => ParseDate(s) ?? throw new SqlServerError(241, "Conversion failed when converting date and/or time from character string."),
            long l => new DateTime(1900, 1, 1).AddDays(l),
            double d => new DateTime(1900, 1, 1).AddDays(d),
            _ => throw new SqlServerError(529, $"Explicit conversion from data type varbinary to {to} is not allowed.")
        };

        static int Arg(string t, int i)
        {
            var m = Regex.Match(t, @"\(\s*(\d+)\s*(?:,\s*(\d+)\s*)?\)");
            return m.Success && m.Groups[i].Success ? int.Parse(m.Groups[i].Value) : -1;
        }

        static SqlServerError Bad(object v, string t) =>
            new(245, $"Conversion failed when converting the {(v is string ? "varchar" : "")} value '{v}' to data type {Base(t).ToLowerInvariant()}.");

        // A value converted as SQL Server converts it to type t (assignment, CAST, insert into a column).
        internal static object Coerce(object v, string t)
        {
            v = In(v);
            if (v == null || t == null) return v;
            var b = Base(t);
            switch (Kind(t))
            {
                case 1:
                    long l;
                    if (v is long x) l = x;
                    else if (v is double d) l = (long)Math.Truncate(d);
                    else if (v is string s)
                    {
                        s = s.Trim();
                        if (s.Length == 0) l = 0;
                        else if (long.TryParse(s, NumberStyles.AllowLeadingSign, IC, out l)) { }
                        else if (b == "BIT" && bool.TryParse(s, out var bb)) l = bb ? 1 : 0;
                        else throw Bad(v, t);
                    }
                    else throw Bad(v, t);
                    if (b == "BIT") return l != 0 ? 1L : 0L;
                    // Only INT is range-checked; out-of-range SMALLINT and TINYINT values pass
                    // here, while SQL Server raises an arithmetic overflow for those types too.
                    if (b == "INT" && (l > int.MaxValue || l < int.MinValue)) throw new SqlServerError(8115, "Arithmetic overflow error converting expression to data type int.");
                    return l;
                case 2:
                    double r;
                    if (v is long y) r = y;
                    else if (v is double z) r = z;
                    else if (v is string s2 && double.TryParse(s2.Trim(), NumberStyles.Float | NumberStyles.AllowThousands, IC, out r)) { }
                    else throw new SqlServerError(8114, $"Error converting data type varchar to {b.ToLowerInvariant()}.");
                    int scale = b == "MONEY" || b == "SMALLMONEY" ? 4 : b is "DECIMAL" or "NUMERIC" ? Math.Max(0, Arg(t, 2)) : -1;
                    // DECIMAL, NUMERIC and MONEY values are held as doubles rounded to the scale,
                    // so beyond about 15 significant digits they lose precision, unlike SQL
                    // Server's exact decimal types.
                    return scale >= 0 ? Math.Round(r, Math.Min(scale, 15), MidpointRounding.AwayFromZero) : r;
                case 3:
                    var dt = Date(v, b.ToLowerInvariant());
                    return Canon(b == "DATE" ? dt.Date : dt);
                case 4:
                    return v is string s3 ? Encoding.UTF8.GetBytes(s3) : v;
                default:
                    var str = v switch { double d2 => d2.ToString("0.############", IC), byte[] bs => Encoding.UTF8.GetString(bs), _ => System.Convert.ToString(v, IC) };
                    int len = Arg(t, 1);
                    // Text longer than the declared length is cut silently here, even on insert
                    // into a column, where SQL Server with its default ANSI_WARNINGS ON fails with
                    // a truncation error; a type with no length is not cut at all, while SQL
                    // Server's CAST to varchar without a length keeps 30 characters.
                    return len > 0 && str.Length > len ? str[..len] : str;
            }
        }

        // CONVERT(type, value, style): the styles of dates as text.
        internal static object Convert(object v, string t, object style)
        {
            v = In(v);
            if (v is string s && Kind(t) == 5 && style is long st && ParseDate(s) is DateTime d && Regex.IsMatch(s, @"^\d{4}-\d\d-\d\d \d\d:"))
            {
                var fmt = st switch
                {
                    101 => "MM/dd/yyyy", 103 => "dd/MM/yyyy", 105 => "dd-MM-yyyy", 106 => "dd MMM yyyy", 107 => "MMM dd, yyyy", 112 => "yyyyMMdd",
                    23 => "yyyy-MM-dd", 120 => "yyyy-MM-dd HH:mm:ss", 121 => "yyyy-MM-dd HH:mm:ss.fff", 108 => "HH:mm:ss", _ => "MMM d yyyy h:mmtt"
                };
                return Coerce(d.ToString(fmt, IC), t);
            }
            if (v is string s2 && Kind(t) == 3 && style is long st2 && (st2 == 103 || st2 == 105)
                && DateTime.TryParseExact(s2.Trim(), new[] { "dd/MM/yyyy", "dd-MM-yyyy", "d/M/yyyy", "d-M-yyyy" }, IC, DateTimeStyles.None, out var d2))
                return Coerce(Canon(d2), t);
            return Coerce(v, t);
        }

        static string Part(string p) => p.ToLowerInvariant() switch
        {
            "year" or "yy" or "yyyy" => "year",
            "quarter" or "qq" or "q" => "quarter",
            "month" or "mm" or "m" => "month",
            "dayofyear" or "dy" or "y" => "dayofyear",
            "day" or "dd" or "d" => "day",
            "week" or "wk" or "ww" => "week",
            "weekday" or "dw" => "weekday",
            "hour" or "hh" => "hour",
            "minute" or "mi" or "n" => "minute",
            "second" or "ss" or "s" => "second",
            "millisecond" or "ms" => "millisecond",
            var x => throw new SqlServerError(155, $"'{x}' is not a recognized datepart option.")
        };

        internal static object DateAdd(string p, object n, object d)
        {
            if (n == null || d == null) return null;
            var k = System.Convert.ToDouble(n is string s ? Coerce(s, "INT") : n, IC);
            var i = (int)Math.Truncate(k);
            var x = Date(d);
            return Canon(Part(p) switch
            {
                "year" => x.AddYears(i), "quarter" => x.AddMonths(3 * i), "month" => x.AddMonths(i), "week" => x.AddDays(7 * i),
                "hour" => x.AddHours(i), "minute" => x.AddMinutes(i), "second" => x.AddSeconds(i), "millisecond" => x.AddMilliseconds(i),
                _ => x.AddDays(i)
            });
        }

        internal static object DateDiff(string p, object a, object b)
        {
            if (a == null || b == null) return null;
            DateTime x = Date(a), y = Date(b);
            return Part(p) switch
            {
                "year" => (long)(y.Year - x.Year),
                "quarter" => (long)((y.Year - x.Year) * 4 + (y.Month - 1) / 3 - (x.Month - 1) / 3),
                "month" => (long)((y.Year - x.Year) * 12 + y.Month - x.Month),
                "week" => (long)((y.Date.AddDays(-(int)y.DayOfWeek) - x.Date.AddDays(-(int)x.DayOfWeek)).Days / 7),
                "hour" => (long)(new DateTime(y.Year, y.Month, y.Day, y.Hour, 0, 0) - new DateTime(x.Year, x.Month, x.Day, x.Hour, 0, 0)).TotalHours,
                "minute" => (long)(y.AddSeconds(-y.Second).AddMilliseconds(-y.Millisecond) - x.AddSeconds(-x.Second).AddMilliseconds(-x.Millisecond)).TotalMinutes,
                "second" => (long)(y.AddMilliseconds(-y.Millisecond) - x.AddMilliseconds(-x.Millisecond)).TotalSeconds,
                "millisecond" => (long)(y - x).TotalMilliseconds,
                _ => (long)(y.Date - x.Date).Days
            };
        }

        internal static object DatePart(string p, object d)
        {
            if (d == null) return null;
            var x = Date(d);
            return (long)(Part(p) switch
            {
                "year" => x.Year, "quarter" => (x.Month - 1) / 3 + 1, "month" => x.Month, "dayofyear" => x.DayOfYear,
                "week" => CultureInfo.InvariantCulture.Calendar.GetWeekOfYear(x, CalendarWeekRule.FirstDay, DayOfWeek.Sunday),
                "weekday" => (int)x.DayOfWeek + 1, "hour" => x.Hour, "minute" => x.Minute, "second" => x.Second, "millisecond" => x.Millisecond,
                _ => x.Day
            });
        }

        // An engine value as the .NET type of a result column or output parameter.
        internal static object ToNet(object v, Type t)
        {
            v = In(v);
            if (v == null) return null;
            if (t == typeof(int)) return (int)(long)Coerce(v, "INT");
            if (t == typeof(long)) return (long)Coerce(v, "BIGINT");
            if (t == typeof(bool)) return (long)Coerce(v, "BIT") != 0;
            if (t == typeof(decimal)) return v is long l ? l : (decimal)(double)Coerce(v, "FLOAT");
            if (t == typeof(double)) return (double)Coerce(v, "FLOAT");
            if (t == typeof(DateTime)) return Date(v);
            if (t == typeof(byte[])) return Coerce(v, "VARBINARY");
            return Coerce(v, "VARCHAR");
        }

        static readonly Regex CanonRx = new(@"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{3}$");

        // The type of a column without a declared or inferred type: from its values.
        internal static Type FromValues(List<object[]> rows, int i)
        {
            var vals = rows.Select(r => r[i]).Where(v => v != null).ToList();
            if (vals.Count == 0) return typeof(string);
            if (vals.All(v => v is long)) return typeof(long);
            if (vals.All(v => v is long || v is double)) return typeof(double);
            if (vals.All(v => v is byte[])) return typeof(byte[]);
            if (vals.All(v => v is string s && CanonRx.IsMatch(s))) return typeof(DateTime);
            return typeof(string);
        }
    }
}
