// Stand-in for SQL Server: one client connection: PRELOGIN, LOGIN7, SQL batch, RPC (sp_executesql
// with typed parameters), ATTENTION and the reset-connection flag, as SqlClient sends them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Numerics;
using System.Text;

namespace SqlServerStandIn
{
    class Session
    {
        readonly TcpClient client;
        readonly Config cfg;
        readonly TdsPacketReader rd;
        readonly TdsPacketWriter wr;
        Executor ex;

        public Session(TcpClient c, Config config)
        {
            client = c; cfg = config;
            var s = c.GetStream();
            rd = new TdsPacketReader(s); wr = new TdsPacketWriter(s);
        }

        public void Run()
        {
            string who = client.Client.RemoteEndPoint?.ToString();
            try
            {
                while (rd.Read(out byte type, out byte status, out byte[] data))
                {
                    if (Executor.Trace) Console.WriteLine("TDS> type " + type + " status " + status + " length " + data.Length);
                    if ((status & 0x18) != 0 && ex != null) ex.Reset();      // RESETCONNECTION / RESETCONNECTIONSKIPTRAN
                    switch (type)
                    {
                        case 0x12: PreLogin(); break;
                        case 0x10: if (!Login(data)) return; break;
                        case 0x01: Batch(data); break;
                        case 0x03: Rpc(data); break;
                        case 0x06: wr.Done(TdsOut.TokDone, TdsOut.DoneAttn, 0); wr.EndMessage(); break;
                        default:
                            wr.Error(50000, 16, "The SQL Server stand-in does not take TDS message type " + type + ".");
                            wr.Done(TdsOut.TokDone, TdsOut.DoneError, 0); wr.EndMessage();
                            break;
                    }
                }
            }
            catch (IOException) { }
            catch (Exception e) { Console.WriteLine("connection " + who + " failed: " + e); }
            finally { ex?.Dispose(); client.Close(); }
        }

        void PreLogin()
        {
            // VERSION 15.0.2000, ENCRYPTION = ENCRYPT_NOT_SUP (no TLS), INSTOPT, THREADID (empty), MARS off
            var opts = new (int token, byte[] data)[] {
                (0, new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }), (1, new byte[] { 2 }), (2, new byte[] { 0 }), (3, new byte[0]), (4, new byte[] { 0 }) };
            int off = opts.Length * 5 + 1;
            foreach (var o in opts)
            {
                wr.Raw(new[] { (byte)o.token, (byte)(off >> 8), (byte)off, (byte)(o.data.Length >> 8), (byte)o.data.Length });
                off += o.data.Length;
            }
            wr.Byte(0xFF);
            foreach (var o in opts) wr.Raw(o.data);
            wr.EndMessage();
        }

        bool Login(byte[] d)
        {
            int packetSize = (int)BitConverter.ToUInt32(d, 8);
            int dbOff = BitConverter.ToUInt16(d, 68), dbLen = BitConverter.ToUInt16(d, 70);
            string db = dbLen > 0 ? Encoding.Unicode.GetString(d, dbOff, dbLen * 2) : cfg.Database;
            try
            {
                ex = new Executor(cfg.MariaDb(db));
                ex.Open();
            }
            catch (Exception e)
            {
                wr.Error(4060, 11, "Cannot open database \"" + db + "\" requested by the login. The login failed. (" + e.Message + ")");
                wr.Done(TdsOut.TokDone, TdsOut.DoneError, 0); wr.EndMessage();
                return false;
            }
            int size = packetSize < 512 ? 4096 : Math.Min(packetSize, 32767);
            wr.EnvChange(1, db, "master");
            wr.Sized(0xE3, w => { w.Byte(7); w.Byte(Executor.Collation.Length); w.Raw(Executor.Collation); w.Byte(0); });
            wr.EnvChange(2, "us_english", "");
            wr.Sized(0xAD, w =>
            {
                w.Byte(1); w.Raw(new byte[] { 0x74, 0x00, 0x00, 0x04 });        // TDS 7.4
                w.BVarChar("Microsoft SQL Server"); w.Raw(new byte[] { 15, 0, 0x07, 0xD0 });
            });
            wr.EnvChange(4, size.ToString(), "4096");
            wr.Done(TdsOut.TokDone, 0, 0);
            wr.EndMessage();
            wr.PacketSize = size;
            return true;
        }

        static int SkipHeaders(byte[] d)
        {
            if (d.Length < 4) return 0;
            int total = BitConverter.ToInt32(d, 0);                              // ALL_HEADERS (TDS 7.2+)
            return total >= 4 && total <= d.Length ? total : 0;
        }

        void Batch(byte[] d)
        {
            int p = SkipHeaders(d);
            ex.Execute(Encoding.Unicode.GetString(d, p, d.Length - p), new List<KeyValuePair<string, object>>(), wr, false);
            EndResponse();
        }

        void Rpc(byte[] d)
        {
            int p = SkipHeaders(d);
            while (p < d.Length)
            {
                int nameLen = BitConverter.ToUInt16(d, p); p += 2;
                string name;
                // SQL Server knows several well-known procedure IDs, such as sp_prepare,
                // sp_execute and sp_prepexec. Here only ID 10 gets a name, sp_executesql, and any
                // other ID ends as error 2812 in OneRpc.
                if (nameLen == 0xFFFF) { int id = BitConverter.ToUInt16(d, p); p += 2; name = id == 10 ? "sp_executesql" : "ProcID " + id; }
                else { name = Encoding.Unicode.GetString(d, p, nameLen * 2); p += nameLen * 2; }
                p += 2;                                                          // option flags
                var args = new List<KeyValuePair<string, object>>();
                while (p < d.Length && d[p] != 0xFF)                             // 0xFF: next RPC in the batch
                {
                    int nl = d[p++];
                    string pname = Encoding.Unicode.GetString(d, p, nl * 2); p += nl * 2;
                    p++;                                                         // status flags
                    args.Add(new KeyValuePair<string, object>(pname, ReadValue(d, ref p)));
                }
                if (p < d.Length) p++;
                OneRpc(name, args, p >= d.Length);
            }
            EndResponse();
        }

        /// <summary>Ends a response. An ATTENTION that came in while the request ran cancels it: what is not
        /// sent yet is dropped and DONE with the attention flag closes the message, as SQL Server does.
        /// (One that comes after the response is answered by its own DONE, in Run.)</summary>
        void EndResponse()
        {
            var sock = client.Client;
            var head = new byte[8];
            // SQL Server stops the running request when ATTENTION arrives. Here it is only noticed
            // after the request has finished, and the output is dropped only if none of it has
            // been sent yet.
            if (sock.Available >= 8 && sock.Receive(head, 0, 8, SocketFlags.Peek) == 8 && head[0] == 0x06)
            {
                rd.Read(out _, out _, out _);
                if (!wr.AnySent) wr.Discard();
                wr.Done(TdsOut.TokDone, TdsOut.DoneAttn, 0);
            }
            wr.EndMessage();
        }

        void OneRpc(string name, List<KeyValuePair<string, object>> args, bool last)
        {
            int more = last ? 0 : TdsOut.DoneMore;
            string bare = name.Substring(name.LastIndexOf('.') + 1).Trim('[', ']', ' ').ToLowerInvariant();
            // SQL Server runs any stored procedure that exists, but here only these three names
            // are answered and every other name gets error 2812.
            if (bare == "sp_executesql")
            {
                string sql = args.Count > 0 ? args[0].Value as string ?? "" : "";
                // The second argument, the parameter declaration string, is skipped. The declared
                // types are not checked against the values as SQL Server does, and the values are
                // passed on as read.
                bool ok = ex.Execute(sql, args.GetRange(Math.Min(2, args.Count), Math.Max(0, args.Count - 2)), wr, true);
                if (ok) { wr.Byte(0x79); wr.Int(0); }                            // RETURNSTATUS
                wr.Done(TdsOut.TokDoneProc, (ok ? 0 : TdsOut.DoneError) | more, 0);
            }
            else if (bare.StartsWith("sp_procedure_params"))
            {
                // SqlCommandBuilder.DeriveParameters asks sys.sp_procedure_params_100_managed, which exists on SQL
                // Server and answers no rows for a missing procedure; the client then throws InvalidOperationException.
                wr.Byte(0x81); wr.UShort(1);
                // For an existing procedure, SQL Server returns a full set of columns and one row
                // per parameter. Here the answer is always a single PARAMETER_NAME column with no
                // rows, so every procedure looks missing to the client.
                wr.Int(0); wr.UShort(0x01); wr.Byte(0xE7); wr.UShort(256); wr.Raw(Executor.Collation); wr.BVarChar("PARAMETER_NAME");
                wr.Done(TdsOut.TokDoneInProc, TdsOut.DoneCount | TdsOut.DoneMore, 0);
                wr.Byte(0x79); wr.Int(0);
                wr.Done(TdsOut.TokDoneProc, more, 0);
            }
            else if (bare == "sp_reset_connection")
            {
                ex.Reset();
                wr.Byte(0x79); wr.Int(0);
                wr.Done(TdsOut.TokDoneProc, more, 0);
            }
            else
            {
                wr.Error(2812, 16, "Could not find stored procedure '" + name + "'.");
                wr.Done(TdsOut.TokDoneProc, TdsOut.DoneError | more, 0);
            }
        }

        // ---- parameter values (TYPE_INFO + value) ----
        static readonly DateTime Base1900 = new DateTime(1900, 1, 1);

        static object ReadValue(byte[] d, ref int p)
        {
            byte t = d[p++];
            int n;
            switch (t)
            {
                // fixed-length types
                case 0x30: return (int)d[p++];                                                   // TINYINT
                case 0x32: return d[p++] != 0;                                                // BIT
                case 0x34: p += 2; return BitConverter.ToInt16(d, p - 2);                     // SMALLINT
                case 0x38: p += 4; return BitConverter.ToInt32(d, p - 4);                     // INT
                case 0x7F: p += 8; return BitConverter.ToInt64(d, p - 8);                     // BIGINT
                case 0x3B: p += 4; return (double)BitConverter.ToSingle(d, p - 4);            // REAL
                case 0x3E: p += 8; return BitConverter.ToDouble(d, p - 8);                    // FLOAT
                case 0x3D: p += 8; return DateTime8(d, p - 8);                                // DATETIME
                case 0x3A: p += 4; return Base1900.AddDays(BitConverter.ToUInt16(d, p - 4)).AddMinutes(BitConverter.ToUInt16(d, p - 2));
                case 0x3C: p += 8; return Money(d, p - 8, 8);                                 // MONEY
                case 0x7A: p += 4; return Money(d, p - 4, 4);                                 // SMALLMONEY
                // nullable fixed-length types: maximum length, then length + value
                case 0x26: case 0x68: case 0x6D: case 0x6F: case 0x6E: case 0x24:
                    p++; n = d[p++];
                    if (n == 0) return null;
                    p += n;
                    switch (t)
                    {
                        case 0x26:
                            if (n == 1) return (int)d[p - 1];
                            if (n == 2) return (int)BitConverter.ToInt16(d, p - 2);
                            if (n == 4) return BitConverter.ToInt32(d, p - 4);
                            return BitConverter.ToInt64(d, p - 8);
                        case 0x68: return d[p - 1] != 0;
                        case 0x6D: return n == 4 ? BitConverter.ToSingle(d, p - 4) : BitConverter.ToDouble(d, p - 8);
                        case 0x6F: return n == 4 ? Base1900.AddDays(BitConverter.ToUInt16(d, p - 4)).AddMinutes(BitConverter.ToUInt16(d, p - 2)) : DateTime8(d, p - 8);
                        case 0x6E: return Money(d, p - n, n);
                        default: return new Guid(new ReadOnlySpan<byte>(d, p - 16, 16)).ToString();
                    }
                case 0x6A: case 0x6C:                                                         // DECIMAL / NUMERIC
                {
                    p += 2; int scale = d[p++];
                    n = d[p++];
                    if (n == 0) return null;
                    bool positive = d[p] == 1;
                    var mag = new BigInteger(new ReadOnlySpan<byte>(d, p + 1, n - 1), isUnsigned: true);
                    p += n;
                    decimal v = (decimal)mag / (decimal)BigInteger.Pow(10, scale);
                    return positive ? v : -v;
                }
                case 0x28:                                                                    // DATE
                    n = d[p++]; if (n == 0) return null;
                    p += 3; return new DateTime(1, 1, 1).AddDays(Days3(d, p - 3));
                case 0x29: case 0x2A: case 0x2B:                                              // TIME, DATETIME2, DATETIMEOFFSET
                {
                    int scale = d[p++];
                    n = d[p++]; if (n == 0) return null;
                    int tl = scale <= 2 ? 3 : scale <= 4 ? 4 : 5;
                    long units = 0;
                    for (int i = tl - 1; i >= 0; i--) units = units * 256 + d[p + i];
                    long ticks = units * (long)Math.Pow(10, 7 - scale);
                    object r;
                    if (t == 0x29) r = new TimeSpan(ticks).ToString();
                    else
                    {
                        var dt = new DateTime(1, 1, 1).AddDays(Days3(d, p + tl)).AddTicks(ticks);
                        if (t == 0x2B) dt = dt.AddMinutes(BitConverter.ToInt16(d, p + tl + 3));      // stored as UTC
                        r = dt;
                    }
                    p += n;
                    return r;
                }
                case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD:             // N/VAR/CHAR, VAR/BINARY
                {
                    int max = BitConverter.ToUInt16(d, p); p += 2;
                    bool unicode = t == 0xE7 || t == 0xEF, binary = t == 0xA5 || t == 0xAD;
                    Encoding enc = Encoding.Unicode;
                    if (!binary) { if (!unicode) enc = CodePage(d, p); p += 5; }              // collation
                    byte[] b = max == 0xFFFF ? Plp(d, ref p) : Chunk(d, ref p, BitConverter.ToUInt16(d, p), 2, 0xFFFF);
                    return b == null ? null : binary ? b : (object)enc.GetString(b);
                }
                case 0x63: case 0x23: case 0x22:                                              // NTEXT, TEXT, IMAGE
                {
                    p += 4;
                    Encoding enc = t == 0x63 ? Encoding.Unicode : t == 0x23 ? CodePage(d, p) : null;
                    if (t != 0x22) p += 5;
                    byte[] b = Chunk(d, ref p, BitConverter.ToInt32(d, p), 4, -1);
                    return b == null ? null : enc == null ? b : (object)enc.GetString(b);
                }
                default:
                    // SQL Server accepts further parameter types such as XML and SQL_VARIANT, but
                    // here they throw, and Run catches the exception, logs it and closes the
                    // connection.
                    throw new NotSupportedException("parameter type 0x" + t.ToString("X2") + " is not supported by the SQL Server stand-in");
            }
        }

        static byte[] Chunk(byte[] d, ref int p, int len, int lenSize, int nullLen)
        {
            p += lenSize;
            if (len == nullLen) return null;
            var b = new byte[len]; Buffer.BlockCopy(d, p, b, 0, len); p += len;
            return b;
        }

        static byte[] Plp(byte[] d, ref int p)
        {
            ulong total = BitConverter.ToUInt64(d, p); p += 8;
            if (total == ulong.MaxValue) return null;
            var ms = new MemoryStream();
            while (true)
            {
                int len = BitConverter.ToInt32(d, p); p += 4;
                if (len == 0) break;
                ms.Write(d, p, len); p += len;
            }
            return ms.ToArray();
        }

        static DateTime DateTime8(byte[] d, int p)
        {
            int days = BitConverter.ToInt32(d, p);
            uint ticks = BitConverter.ToUInt32(d, p + 4);                                 // 1/300 s
            return Base1900.AddDays(days).AddMilliseconds(Math.Round(ticks * 10 / 3.0));
        }

        static int Days3(byte[] d, int p) { return d[p] | (d[p + 1] << 8) | (d[p + 2] << 16); }

        static decimal Money(byte[] d, int p, int n)
        {
            long v = n == 4 ? BitConverter.ToInt32(d, p) : ((long)BitConverter.ToInt32(d, p) << 32) | BitConverter.ToUInt32(d, p + 4);
            return v / 10000m;
        }

        /// <summary>Code page of a varchar parameter's collation: 936 for Chinese (PRC), else 1252.</summary>
        static Encoding CodePage(byte[] d, int p)
        {
            int lcid = d[p] | (d[p + 1] << 8) | ((d[p + 2] & 0x0F) << 16);
            // SQL Server decodes varchar data by the code page of any collation. Here only LCIDs
            // 0x0804 and 0x1004 map to 936 and 0x0404 and 0x0C04 map to 950, and all others are
            // read as 1252.
            int cp = lcid == 0x0804 || lcid == 0x1004 ? 936 : lcid == 0x0404 || lcid == 0x0C04 ? 950 : 1252;
            return Encoding.GetEncoding(cp);
        }
    }
}
