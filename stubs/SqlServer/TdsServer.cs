// Stand-in for SQL Server (a small TDS server): listener, packets, login and requests, in front of the T-SQL engine.
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn
{
    public sealed class TdsServer : IDisposable
    {
        private readonly Engine engine;
        private readonly int port;
        private readonly Dictionary<TcpClient, Thread> clients = new Dictionary<TcpClient, Thread>();
        private TcpListener listener;

        public TdsServer(Engine engine, int port)
        {
            this.engine = engine;
            this.port = port;
        }

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        public void Start()
        {
            // Listens on the loopback address only, on the port given (0 is allowed, and Port
            // reports the one actually bound). SQL Server itself can listen on any configured
            // interface.
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            new Thread(Accept) { IsBackground = true, Name = "tds-accept" }.Start();
        }

        private void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient client = listener.AcceptTcpClient();
                    client.NoDelay = true;
                    var thread = new Thread(() => Serve(client)) { IsBackground = true, Name = "tds-session" };
                    lock (clients) clients.Add(client, thread);
                    thread.Start();
                }
            }
            catch (SocketException) { }
            catch (ObjectDisposedException) { }
        }

        private void Serve(TcpClient client)
        {
            try
            {
                using (var connection = new TdsConnection(engine, client.GetStream())) connection.Run();
            }
            catch (Exception e) when (e is IOException || e is SocketException || e is ObjectDisposedException) { }
            catch (Exception e) { Console.Error.WriteLine("tds: " + e); }
            finally
            {
                lock (clients) clients.Remove(client);
                client.Close();
            }
        }

        public void Dispose()
        {
            listener?.Stop();
            KeyValuePair<TcpClient, Thread>[] open;
            lock (clients) open = clients.ToArray();
            foreach (var c in open) c.Key.Close();
            foreach (var c in open) c.Value.Join(2000);
        }
    }

    /// <summary>One TCP connection: reads request messages, answers token streams; owns its engine Session.</summary>
    internal sealed class TdsConnection : IDisposable
    {
        private const string ServerName = "SQLSTANDIN";
        private readonly Engine engine;
        private readonly Stream net;
        private Session session;
        private int packetSize = 4096;
        private long transactionId;
        private byte packetId;
        private string currentProc = "";

        public TdsConnection(Engine engine, Stream net)
        {
            this.engine = engine;
            this.net = net;
        }

        public void Run()
        {
            while (ReadMessage(out byte type, out byte status, out byte[] data))
            {
                if ((status & 0x08) != 0) session?.Reset();
                var w = new TdsWriter();
                switch (type)
                {
                    case 18: Prelogin(w); break;
                    case 16: if (!Login(new TdsReader(data), w)) { Send(w); return; } break;
                    case 1:
                        Request(w, data, false, r =>
                        {
                            Results(w, session.ExecuteBatch(r.Str((data.Length - r.Pos) / 2)), false);
                            Done(w, 0xFD, 0, 0, 0);
                        });
                        break;
                    case 3: Request(w, data, true, r => Rpc(w, r)); break;
                    case 14: Request(w, data, false, r => TransactionRequest(w, r)); break;
                    case 6: Done(w, 0xFD, 0x20, 0, 0); break;
                    default: throw new IOException("unsupported TDS message type " + type);
                }
                Send(w);
            }
        }

        private bool ReadMessage(out byte type, out byte status, out byte[] data)
        {
            var body = new MemoryStream();
            var header = new byte[8];
            type = status = 0;
            for (bool first = true; ; first = false)
            {
                if (net.ReadAtLeast(header, 8, false) < 8)
                {
                    data = null;
                    return false;
                }
                if (first)
                {
                    type = header[0];
                    status = header[1];
                }
                var chunk = new byte[(header[2] << 8 | header[3]) - 8];
                net.ReadExactly(chunk);
                body.Write(chunk);
                if ((header[1] & 1) != 0) break;
            }
            data = body.ToArray();
            return true;
        }

        private void Send(TdsWriter w)
        {
            byte[] message = w.ToArray();
            int max = packetSize - 8;
            for (int at = 0; at < message.Length || at == 0; at += max)
            {
                int n = Math.Min(max, message.Length - at);
                bool last = at + n >= message.Length;
                var packet = new byte[n + 8];
                packet[0] = 4;
                packet[1] = (byte)(last ? 1 : 0);
                packet[2] = (byte)((n + 8) >> 8);
                packet[3] = (byte)(n + 8);
                packet[6] = ++packetId;
                Array.Copy(message, at, packet, 8, n);
                net.Write(packet);
                if (last) break;
            }
            net.Flush();
        }

        private void Prelogin(TdsWriter w)
        {
            // Options VERSION, ENCRYPTION (2: not supported), INSTOPT, THREADID (empty), MARS; offsets from the data start.
            w.Write(new byte[] { 0, 0, 26, 0, 6, 1, 0, 32, 0, 1, 2, 0, 33, 0, 1, 3, 0, 34, 0, 0, 4, 0, 34, 0, 1, 0xFF,
                16, 0, 0x07, 0xD0, 0, 0, 2, 0, 0 });
        }

        /// <summary>
        /// The login reads only the packet size and the database name. User name and password are
        /// never checked, so every login to an existing database succeeds. SQL Server authenticates
        /// each login.
        /// </summary>
        private bool Login(TdsReader r, TdsWriter w)
        {
            packetSize = Math.Clamp(BitConverter.ToInt32(r.Data, 8), 512, 32767);
            int dbAt = BitConverter.ToUInt16(r.Data, 68), dbLength = BitConverter.ToUInt16(r.Data, 70);
            string database = Encoding.Unicode.GetString(r.Data, dbAt, dbLength * 2);
            try
            {
                session = engine.OpenSession(database);
            }
            catch (Exception e)
            {
                Error(w, e, "");
                Done(w, 0xFD, 0x02, 0, 0);
                return false;
            }
            EnvChange(w, 1, Encoding.Unicode.GetBytes(session.Database), Encoding.Unicode.GetBytes("master"), 2);
            EnvChange(w, 7, TdsType.Collation, Array.Empty<byte>());
            EnvChange(w, 4, Encoding.Unicode.GetBytes(packetSize.ToString()), Encoding.Unicode.GetBytes("4096"), 2);
            var ack = new TdsWriter();
            ack.Write((byte)1);
            ack.Write(new byte[] { 0x74, 0, 0, 4 });
            ack.BStr("Microsoft SQL Server");
            ack.Write(new byte[] { 16, 0, 0x07, 0xD0 });
            w.Token(0xAD, ack);
            Done(w, 0xFD, 0, 0, 0);
            return true;
        }

        private static void EnvChange(TdsWriter w, byte type, byte[] newValue, byte[] oldValue, int unit = 1)
        {
            var e = new TdsWriter();
            e.Write(type);
            e.Write((byte)(newValue.Length / unit));
            e.Write(newValue);
            e.Write((byte)(oldValue.Length / unit));
            e.Write(oldValue);
            w.Token(0xE3, e);
        }

        /// <summary>Skips ALL_HEADERS, runs the request; on an exception, drops what it wrote and answers ERROR + DONE.</summary>
        private void Request(TdsWriter w, byte[] data, bool rpc, Action<TdsReader> handle)
        {
            var r = new TdsReader(data);
            r.Pos = BitConverter.ToInt32(data, 0);
            try
            {
                handle(r);
            }
            catch (Exception e)
            {
                w.Clear();
                Error(w, e, rpc ? currentProc : "");
                Done(w, rpc ? (byte)0xFE : (byte)0xFD, 0x02, 0, 0);
            }
        }

        private void Rpc(TdsWriter w, TdsReader r)
        {
            while (r.More)
            {
                ushort nameLength = r.U16();
                int procId = nameLength == 0xFFFF ? r.U16() : 0;
                string name = procId == 0 ? r.Str(nameLength) : "sp_" + procId;
                currentProc = name.Trim();
                r.U16();
                var ps = new List<Param>();
                var types = new List<(TdsType type, byte[] info)>();
                while (r.More && r.Peek != 0x80 && r.Peek != 0xFF)
                {
                    string pname = r.BStr();
                    byte pstatus = r.U8();
                    int at = r.Pos;
                    TdsType type = TdsType.Read(r);
                    byte[] info = r.Data[at..r.Pos];
                    ps.Add(new Param { Name = pname, IsOutput = (pstatus & 1) != 0, Value = type.ReadValue(r) });
                    types.Add((type, info));
                }
                bool more = r.More;
                if (more) r.U8();
                int returnStatus = 0;
                List<Result> results;
                // Of the numbered procedure ids, only sp_executesql is served. Any other id, such
                // as those for sp_prepare or sp_execute, fails with error 2812, whereas SQL Server
                // runs them. sp_executesql parameters after the first two are passed as values,
                // and its parameter-definition string is skipped unread.
                if (procId == 10)
                {
                    currentProc = "sp_executesql";
                    results = session.ExecuteSql((string)ps[0].Value, ps.Skip(Math.Min(2, ps.Count)).ToList());
                }
                else if (procId == 0) results = session.ExecuteProcedure(name, ps, out returnStatus);
                else throw new SqlServerError(2812, "Could not find stored procedure '" + name + "'.");
                Results(w, results, true);
                w.Write((byte)0x79);
                w.Write(returnStatus);
                for (int i = 0; i < ps.Count; i++)
                {
                    if (!ps[i].IsOutput) continue;
                    w.Write((byte)0xAC);
                    w.Write((ushort)i);
                    w.BStr(ps[i].Name);
                    w.Write((byte)1);
                    w.Write(0);
                    w.Write((ushort)1);
                    w.Write(types[i].info);
                    types[i].type.WriteValue(w, ps[i].Value);
                }
                Done(w, 0xFE, (ushort)(more ? 1 : 0), 0, 0);
            }
        }

        private void TransactionRequest(TdsWriter w, TdsReader r)
        {
            ushort request = r.U16();
            byte[] current = BitConverter.GetBytes(transactionId);
            // Only begin, commit and rollback requests are handled, and any other
            // transaction-manager request fails with error 50000. SQL Server also handles
            // savepoints and other requests. Transaction ids are a per-connection counter starting
            // at 1, not server-wide.
            if (request == 5)
            {
                session.BeginTransaction();
                EnvChange(w, 8, BitConverter.GetBytes(++transactionId), Array.Empty<byte>());
            }
            else if (request == 7 || request == 8)
            {
                if (request == 7) session.Commit();
                else session.Rollback();
                EnvChange(w, (byte)(request == 7 ? 9 : 10), Array.Empty<byte>(), current);
            }
            else throw new SqlServerError(50000, "Transaction request " + request + " is not supported.");
            Done(w, 0xFD, 0, 0, 0);
        }

        /// <summary>COLMETADATA + ROWs + DONE(IN PROC) per result set, DONE with a count per statement that changed rows.</summary>
        private static void Results(TdsWriter w, List<Result> results, bool inProc)
        {
            byte done = inProc ? (byte)0xFF : (byte)0xFD;
            foreach (Result result in results)
            {
                if (result.Columns == null)
                {
                    Done(w, done, (ushort)(result.RowsAffected >= 0 ? 0x11 : 0x01), 0xC3, Math.Max(0, result.RowsAffected));
                    continue;
                }
                var types = result.Columns.Select((c, i) => TdsType.ForColumn(c.Type, result.Rows, i)).ToArray();
                w.Write((byte)0x81);
                w.Write((ushort)types.Length);
                for (int i = 0; i < types.Length; i++)
                {
                    w.Write(0);
                    w.Write((ushort)1);
                    types[i].WriteInfo(w);
                    w.BStr(result.Columns[i].Name ?? "");
                }
                foreach (object[] row in result.Rows)
                {
                    w.Write((byte)0xD1);
                    for (int i = 0; i < types.Length; i++) types[i].WriteValue(w, row[i]);
                }
                Done(w, done, 0x11, 0xC1, result.Rows.Count);
            }
        }

        private static void Done(TdsWriter w, byte token, ushort status, ushort command, long count)
        {
            w.Write(token);
            w.Write(status);
            w.Write(command);
            w.Write(count);
        }

        private static void Error(TdsWriter w, Exception e, string proc)
        {
            var sqlError = e as SqlServerError;
            var t = new TdsWriter();
            t.Write(sqlError?.Number ?? 50000);
            t.Write((byte)1);
            t.Write(sqlError?.Severity ?? (byte)16);
            t.Write((ushort)e.Message.Length);
            t.Chars(e.Message);
            t.BStr(ServerName);
            t.BStr(proc);
            t.Write(1);
            w.Token(0xAA, t);
        }

        public void Dispose() => session?.Dispose();
    }

    internal sealed class TdsReader
    {
        public TdsReader(byte[] data) => Data = data;

        public byte[] Data { get; }
        public int Pos { get; set; }
        public bool More => Pos < Data.Length;
        public byte Peek => Data[Pos];
        public byte U8() => Data[Pos++];
        public ushort U16() => BitConverter.ToUInt16(Bytes(2));
        public int I32() => BitConverter.ToInt32(Bytes(4));
        public long I64() => BitConverter.ToInt64(Bytes(8));
        public string Str(int chars) => Encoding.Unicode.GetString(Bytes(chars * 2));
        public string BStr() => Str(U8());

        public byte[] Bytes(int n)
        {
            byte[] b = Data[Pos..(Pos + n)];
            Pos += n;
            return b;
        }
    }

    internal sealed class TdsWriter : BinaryWriter
    {
        public TdsWriter() : base(new MemoryStream()) { }

        public byte[] ToArray() => ((MemoryStream)OutStream).ToArray();
        public void Clear() => OutStream.SetLength(OutStream.Position = 0);
        public void Chars(string s) => Write(Encoding.Unicode.GetBytes(s));

        public void BStr(string s)
        {
            Write((byte)s.Length);
            Chars(s);
        }

        /// <summary>A token with a 2-byte length before its body.</summary>
        public void Token(byte token, TdsWriter body)
        {
            byte[] b = body.ToArray();
            Write(token);
            Write((ushort)b.Length);
            Write(b);
        }
    }
}
