// Stand-in for SQL Server (a small TDS server): TDS TYPE_INFO, and values read from RPC parameters or written to results.
using System.Globalization;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>A TDS type; fixed-length types are kept as their nullable twin (INT4 as INTN 4) with Fixed set.</summary>
    internal sealed class TdsType
    {
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        private static readonly DateTime Base1900 = new DateTime(1900, 1, 1);
        private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        private static readonly Dictionary<byte, (byte, int)> FixedTypes = new Dictionary<byte, (byte, int)>
        {
            [0x30] = (0x26, 1), [0x34] = (0x26, 2), [0x38] = (0x26, 4), [0x7F] = (0x26, 8), [0x32] = (0x68, 1),
            [0x3B] = (0x6D, 4), [0x3E] = (0x6D, 8), [0x7A] = (0x6E, 4), [0x3C] = (0x6E, 8), [0x3A] = (0x6F, 4), [0x3D] = (0x6F, 8),
        };

        public byte Id;
        public int Len;
        public byte Precision, Scale;
        public bool Fixed;

        private bool ByteLen => Id is 0x24 or 0x26 or 0x28 or 0x29 or 0x2A or 0x2B or 0x68 or 0x6A or 0x6C or 0x6D or 0x6E or 0x6F;
        private bool ShortLen => Id is 0xA5 or 0xA7 or 0xAD or 0xAF or 0xE7 or 0xEF;
        private bool Plp => ShortLen && Len == 0xFFFF;
        private bool Ansi => Id is 0xA7 or 0xAF or 0x23;
        private bool Unicode => Id is 0xE7 or 0xEF or 0x63;

        public static TdsType Read(TdsReader r)
        {
            byte id = r.U8();
            // Types outside these branches, such as XML or SQL_VARIANT, raise error 50000 in this
            // stub, while SQL Server accepts them as parameters.
            if (FixedTypes.TryGetValue(id, out var f)) return new TdsType { Id = f.Item1, Len = f.Item2, Fixed = true };
            var t = new TdsType { Id = id };
            if (id is 0x29 or 0x2A or 0x2B) t.Scale = r.U8();
            else if (id == 0x28) t.Len = 3;
            else if (t.ByteLen) t.Len = r.U8();
            else if (t.ShortLen) t.Len = r.U16();
            else if (id is 0x22 or 0x23 or 0x63) t.Len = r.I32();
            else throw new SqlServerError(50000, "TDS type 0x" + id.ToString("X2") + " is not supported by the stand-in.");
            if (id is 0x6A or 0x6C)
            {
                t.Precision = r.U8();
                t.Scale = r.U8();
            }
            // The collation sent with character types is skipped and never used, so ANSI text is
            // always decoded as Latin-1; SQL Server uses the code page of that collation instead.
            if (t.Ansi || t.Unicode) r.Bytes(5);
            return t;
        }

        /// <summary>The type of a result column: from its .NET type, else from its first value; all NULL -> NVARCHAR.</summary>
        public static TdsType ForColumn(Type type, List<object[]> rows, int i)
        {
            if (type == null || type == typeof(object) || type == typeof(DBNull))
                type = rows.Select(row => row[i]).FirstOrDefault(v => v != null && !(v is DBNull))?.GetType() ?? typeof(string);
            if (type == typeof(bool)) return new TdsType { Id = 0x68, Len = 1 };
            if (type == typeof(int) || type == typeof(short) || type == typeof(byte)) return new TdsType { Id = 0x26, Len = 4 };
            if (type == typeof(long)) return new TdsType { Id = 0x26, Len = 8 };
            if (type == typeof(double) || type == typeof(float)) return new TdsType { Id = 0x6D, Len = 8 };
            if (type == typeof(DateTime)) return new TdsType { Id = 0x6F, Len = 8 };
            if (type == typeof(byte[])) return new TdsType { Id = 0xA5, Len = 0xFFFF };
            if (type != typeof(decimal)) return new TdsType { Id = 0xE7, Len = 0xFFFF };
            int scale = rows.Select(row => row[i] is decimal d ? (decimal.GetBits(d)[3] >> 16) & 0xFF : 0).DefaultIfEmpty(0).Max();
            return new TdsType { Id = 0x6A, Len = 17, Precision = 38, Scale = (byte)scale };
        }

        /// <summary>TYPE_INFO of a result column (only the types ForColumn gives).</summary>
        public void WriteInfo(BinaryWriter w)
        {
            w.Write(Id);
            if (ShortLen) w.Write((ushort)Len);
            else w.Write((byte)Len);
            if (Id == 0x6A)
            {
                w.Write(Precision);
                w.Write(Scale);
            }
            if (Unicode) w.Write(Collation);
        }

        public object ReadValue(TdsReader r)
        {
            byte[] b;
            if (Fixed) b = r.Bytes(Len);
            else if (ByteLen) b = r.Bytes(r.U8());
            else if (Plp)
            {
                if (r.I64() == -1) return null;
                var ms = new MemoryStream();
                for (int n = r.I32(); n != 0; n = r.I32()) ms.Write(r.Bytes(n));
                b = ms.ToArray();
            }
            else
            {
                int n = ShortLen ? r.U16() : r.I32();
                if (n == 0xFFFF && ShortLen || n == -1) return null;
                b = r.Bytes(n);
            }
            if (b.Length == 0 && ByteLen) return null;
            if (Ansi) return Encoding.Latin1.GetString(b);
            if (Unicode) return Encoding.Unicode.GetString(b);
            switch (Id)
            {
                case 0x26: return b.Length == 8 ? BitConverter.ToInt64(b) : b.Length == 4 ? BitConverter.ToInt32(b) : b.Length == 2 ? (int)BitConverter.ToInt16(b) : (object)(int)b[0];
                case 0x68: return b[0] != 0;
                case 0x6D: return b.Length == 4 ? BitConverter.ToSingle(b) : BitConverter.ToDouble(b);
                case 0x6E: return (b.Length == 4 ? BitConverter.ToInt32(b) : (long)BitConverter.ToInt32(b) << 32 | BitConverter.ToUInt32(b, 4)) / 10000m;
                case 0x6F:
                    return b.Length == 4
                        ? Base1900.AddDays(BitConverter.ToUInt16(b)).AddMinutes(BitConverter.ToUInt16(b, 2))
                        : Base1900.AddDays(BitConverter.ToInt32(b)).AddTicks((long)Math.Round(BitConverter.ToUInt32(b, 4) / 0.3) * 10000);
                case 0x28: return DateTime.MinValue.AddDays(Int24(b, 0));
                case 0x2A:
                    long time = 0;
                    for (int i = b.Length - 4; i >= 0; i--) time = time << 8 | b[i];
                    return DateTime.MinValue.AddDays(Int24(b, b.Length - 3)).AddTicks(time * (long)Math.Pow(10, 7 - Scale));
                case 0x6A:
                case 0x6C:
                    var m = new BigInteger(b.AsSpan(1), isUnsigned: true);
                    decimal d = m < BigInteger.One << 96 && Scale <= 28
                        ? new decimal((int)(uint)(m & uint.MaxValue), (int)(uint)(m >> 32 & uint.MaxValue), (int)(uint)(m >> 64), false, Scale)
                        : (decimal)m / (decimal)Math.Pow(10, Scale);
                    return b[0] == 0 ? -d : d;
                case 0x24: return new Guid(b).ToString();
                // TIME (0x29) and DATETIMEOFFSET (0x2B) values are read without error but come
                // back as raw bytes in this stub, whereas SQL Server decodes them as time values.
                default: return b;
            }
        }

        private static int Int24(byte[] b, int at) => b[at] | b[at + 1] << 8 | b[at + 2] << 16;

        public void WriteValue(BinaryWriter w, object v)
        {
            if (v is DBNull) v = null;
            byte[] b = v == null ? null : Bytes(v);
            if (Fixed) w.Write(b ?? new byte[Len]);
            else if (ByteLen)
            {
                w.Write((byte)(b?.Length ?? 0));
                if (b != null) w.Write(b);
            }
            else if (Plp)
            {
                w.Write(b == null ? -1L : b.Length);
                if (b == null) return;
                if (b.Length > 0)
                {
                    w.Write(b.Length);
                    w.Write(b);
                }
                w.Write(0);
            }
            else if (ShortLen)
            {
                if (b != null && b.Length > Len) b = b[..Len];
                w.Write((ushort)(b?.Length ?? 0xFFFF));
                if (b != null) w.Write(b);
            }
            else
            {
                w.Write(b?.Length ?? -1);
                if (b != null) w.Write(b);
            }
        }

        private byte[] Bytes(object v)
        {
            if (Ansi) return Encoding.Latin1.GetBytes(Text(v));
            if (Unicode) return Encoding.Unicode.GetBytes(Text(v));
            switch (Id)
            {
                case 0x26:
                    long l = v is string s ? long.Parse(s, Inv) : Convert.ToInt64(v, Inv);
                    return Len switch { 1 => new[] { (byte)l }, 2 => BitConverter.GetBytes((short)l), 4 => BitConverter.GetBytes((int)l), _ => BitConverter.GetBytes(l) };
                case 0x68: return new[] { (byte)(v is string t ? (t == "1" || t.Equals("true", StringComparison.OrdinalIgnoreCase) ? 1 : 0) : Convert.ToBoolean(v, Inv) ? 1 : 0) };
                case 0x6D: return Len == 4 ? BitConverter.GetBytes((float)Convert.ToDouble(v, Inv)) : BitConverter.GetBytes(Convert.ToDouble(v, Inv));
                case 0x6E:
                    long money = (long)Math.Round(Convert.ToDecimal(v, Inv) * 10000);
                    return Len == 4 ? BitConverter.GetBytes((int)money) : BitConverter.GetBytes((int)(money >> 32)).Concat(BitConverter.GetBytes((uint)money)).ToArray();
                case 0x6F:
                    DateTime dt = Date(v);
                    int days = (dt.Date - Base1900).Days;
                    if (Len == 4) return BitConverter.GetBytes((ushort)days).Concat(BitConverter.GetBytes((ushort)Math.Round(dt.TimeOfDay.TotalMinutes))).ToArray();
                    long ticks = (long)Math.Round(dt.TimeOfDay.Ticks * 300.0 / TimeSpan.TicksPerSecond);
                    if (ticks >= 300L * 86400)
                    {
                        days++;
                        ticks = 0;
                    }
                    return BitConverter.GetBytes(days).Concat(BitConverter.GetBytes((uint)ticks)).ToArray();
                case 0x28: return BitConverter.GetBytes(Date(v).Date.Ticks / TimeSpan.TicksPerDay)[..3];
                case 0x2A:
                    DateTime d2 = Date(v);
                    int timeLength = Scale <= 2 ? 3 : Scale <= 4 ? 4 : 5;
                    long units = d2.TimeOfDay.Ticks / (long)Math.Pow(10, 7 - Scale);
                    return BitConverter.GetBytes(units)[..timeLength].Concat(BitConverter.GetBytes(d2.Date.Ticks / TimeSpan.TicksPerDay)[..3]).ToArray();
                case 0x6A:
                case 0x6C:
                    decimal dec = Math.Round(Convert.ToDecimal(v, Inv), Math.Min((int)Scale, 28));
                    int[] bits = decimal.GetBits(dec);
                    var mantissa = ((BigInteger)(uint)bits[2] << 64 | (BigInteger)(uint)bits[1] << 32 | (uint)bits[0])
                        * BigInteger.Pow(10, Scale - ((bits[3] >> 16) & 0xFF));
                    var result = new byte[Len];
                    result[0] = (byte)(bits[3] < 0 ? 0 : 1);
                    mantissa.ToByteArray(isUnsigned: true).CopyTo(result, 1);
                    return result;
                case 0x24: return Guid.Parse(Text(v)).ToByteArray();
                // TIME and DATETIMEOFFSET values are written here as given bytes or as the UTF-8
                // bytes of their text, not in the TDS encoding of those types that SQL Server
                // uses.
                default: return v as byte[] ?? Encoding.UTF8.GetBytes(Text(v));
            }
        }

        private static string Text(object v) => v switch
        {
            DateTime d => d.ToString(d.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm:ss.fff", Inv),
            bool b => b ? "1" : "0",
            _ => Convert.ToString(v, Inv),
        };

        private static DateTime Date(object v) => v is DateTime d ? d : DateTime.Parse(Text(v), Inv);
    }
}
