// Stand-in for SQL Server (a small TDS server): starts the T-SQL engine on the scripts folder and serves it on 127.0.0.1.
using System.Runtime.InteropServices;
using SqlServerStandIn;

int port = 14330;
string scripts = "db";
for (int i = 0; i + 1 < args.Length; i += 2)
{
    if (args[i] == "--port") port = int.Parse(args[i + 1]);
    else if (args[i] == "--scripts") scripts = args[i + 1];
    else throw new ArgumentException("usage: --port <port> --scripts <folder>");
}
using var engine = new Engine(scripts);
using var server = new TdsServer(engine, port);
server.Start();
Console.WriteLine("listening on 127.0.0.1:" + server.Port);
var stop = new ManualResetEventSlim();
Console.CancelKeyPress += (_, e) =>
{
    e.Cancel = true;
    stop.Set();
};
using var term = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c =>
{
    c.Cancel = true;
    stop.Set();
});
stop.Wait();
