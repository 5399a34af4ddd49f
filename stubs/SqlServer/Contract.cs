// Stand-in for SQL Server: the types that pass between the TDS server (Tds*.cs) and the T-SQL engine (Engine*.cs).
using System.Collections.Generic;

namespace SqlServerStandIn
{
    /// <summary>An error that SQL Server would report; the TDS server sends it as an ERROR token.</summary>
    public sealed class SqlServerError : Exception
    {
        public SqlServerError(int number, string message, byte severity = 16) : base(message)
        {
            Number = number;
            Severity = severity;
        }

        public int Number { get; }
        public byte Severity { get; }
    }

    /// <summary>A column of a result set. Type is one of: bool, int, long, decimal, double, string, DateTime, byte[].</summary>
    public sealed class Column
    {
        public Column(string name, Type type)
        {
            Name = name;
            Type = type;
        }

        public string Name { get; }
        public Type Type { get; }
    }

    /// <summary>What one statement gives back: rows (Columns set) or a count of rows affected (Columns null).</summary>
    public sealed class Result
    {
        public List<Column> Columns { get; set; }
        public List<object[]> Rows { get; } = new List<object[]>();
        public long RowsAffected { get; set; } = -1;
    }

    /// <summary>A parameter of an RPC call: Value is null for NULL; an output parameter's Value is set by the engine.</summary>
    public sealed class Param
    {
        public string Name { get; set; }
        public object Value { get; set; }
        public bool IsOutput { get; set; }
    }
}
