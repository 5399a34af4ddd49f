using System.Configuration;
using System.Data;
using System.Data.SqlClient;
using SqlServerStandIn;
using Xunit;

/// <summary>
/// Starts the SQL Server stand-in in-process on a free loopback port with the db/ scripts,
/// and writes the connection-strings file that ConfigFilePath names.
/// </summary>
public sealed class StandIn : IDisposable
{
    public const string DataKey = "WMData";
    /// <summary>A key whose pool holds one connection: a connection left open makes the next use of the key time out.</summary>
    public const string PoolOfOneKey = "WMPoolOfOne";
    private readonly Engine engine;
    private readonly TdsServer server;

    public StandIn()
    {
        string root = AppContext.BaseDirectory;
        while (!Directory.Exists(Path.Combine(root, "db"))) root = Path.GetDirectoryName(root);
        engine = new Engine(Path.Combine(root, "db"));
        // Port 0 lets the server choose; the chosen port is read back from server.Port.
        server = new TdsServer(engine, 0);
        server.Start();
        ConnectionString = "Data Source=127.0.0.1," + server.Port + ";Initial Catalog=WMAdmin;User ID=sa;Password=sa;Encrypt=false";
        // All three names point at the same database. The file must exist before any DAL call
        // reads its connection strings.
        File.WriteAllText(Path.GetFullPath(ConfigurationManager.AppSettings["ConfigFilePath"]),
            "<?xml version=\"1.0\"?><configuration><connectionStrings>" +
            "<add name=\"WMAdmin\" connectionString=\"" + ConnectionString + "\" />" +
            "<add name=\"" + DataKey + "\" connectionString=\"" + ConnectionString + "\" />" +
            "<add name=\"" + PoolOfOneKey + "\" connectionString=\"" + ConnectionString + ";Max Pool Size=1;Connect Timeout=2\" />" +
            "</connectionStrings></configuration>");
    }

    public string ConnectionString { get; }

    /// <summary>Runs a T-SQL batch (test data in, or a look at what a job stored); answers its first result set.</summary>
    public DataTable Run(string sql)
    {
        using (SqlConnection connection = new SqlConnection(ConnectionString))
        using (SqlDataAdapter adapter = new SqlDataAdapter(sql, connection))
        {
            DataSet ds = new DataSet();
            adapter.Fill(ds);
            // An INSERT-only batch has no result set, so this answers null.
            return ds.Tables.Count > 0 ? ds.Tables[0] : null;
        }
    }

    /// <summary>The values of one column, as text.</summary>
    public static string[] Col(DataTable t, string c) => Col(t.Rows.Cast<DataRow>(), c);

    public static string[] Col(IEnumerable<DataRow> rows, string c) => rows.Select(r => Convert.ToString(r[c])).ToArray();

    /// <summary>A table of text columns, as business code hands the DAL its input.</summary>
    public static DataTable Table(string cols, params object[][] rows)
    {
        DataTable t = new DataTable();
        // Columns are added without a type, so every value is held as text.
        foreach (string c in cols.Split(',')) t.Columns.Add(c);
        foreach (object[] r in rows) t.Rows.Add(r);
        return t;
    }

    public static int Int(object o) => Convert.ToInt32(o);

    public void Dispose()
    {
        server.Dispose();
        engine.Dispose();
    }
}

/// <summary>
/// Classes in this collection share one StandIn and never run in parallel, so their inserts cannot
/// interleave.
/// </summary>
[CollectionDefinition("db")]
public class DbCollection : ICollectionFixture<StandIn> { }
