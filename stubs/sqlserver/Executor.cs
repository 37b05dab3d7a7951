// Stand-in for SQL Server: runs rewritten statements on MariaDB (MySqlConnector) and writes the
// results as SQL Server would send them: COLMETADATA with SQL Server types, ROW tokens, DONE counts,
// ERROR tokens carrying MariaDB's message. One Executor (one MariaDB connection) per client connection.
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Data.SqlTypes;
using System.Globalization;
using System.Linq;
using System.Text;
using MySqlConnector;

namespace SqlServerStandIn
{
    class Executor : IDisposable
    {
        enum Ct { Int, Bit, Dec, Flt, Dt, Str, Bin }

        class Col { public string Name; public Ct T; public int Size; public byte Prec, Scale; public bool Plp, Fixed; public int Flags; }

        // Chinese_PRC_CI_AS (LCID 0x0804, ignore case/kana/width): varchar parameters come in code page 936.
        public static readonly byte[] Collation = { 0x04, 0x08, 0xD0, 0x00, 0x00 };
        public static bool Trace = Environment.GetEnvironmentVariable("SQLSERVER_TRACE") == "1";

        readonly MySqlConnection conn;
        public Exception LastError;

        public Executor(string connectionString) { conn = new MySqlConnection(connectionString); }
        public void Open() { conn.Open(); }
        public void Dispose() { conn.Dispose(); }

        /// <summary>The reset-connection flag of a pooled SqlConnection: fresh MariaDB session state.</summary>
        public void Reset()
        {
            try { conn.ResetConnectionAsync().GetAwaiter().GetResult(); }
            catch (Exception e) { Console.WriteLine("reset failed: " + e.Message); }
        }

        /// <summary>Runs a T-SQL batch (statements split on ';'). In an RPC (sp_executesql) the DONE tokens
        /// are DONEINPROC and the caller ends with DONEPROC. False after an error (ERROR + DONE written).</summary>
        public bool Execute(string tsql, List<KeyValuePair<string, object>> args, TdsOut w, bool rpc)
        {
            byte doneTok = rpc ? TdsOut.TokDoneInProc : TdsOut.TokDone;
            try
            {
                if (conn.State != System.Data.ConnectionState.Open) { conn.Close(); conn.Open(); }
                var stmts = Rewriter.Rewrite(tsql, IsBitColumn);
                if (stmts.Count == 0 && !rpc) w.Done(doneTok, 0, 0);
                for (int s = 0; s < stmts.Count; s++)
                {
                    int more = rpc || s < stmts.Count - 1 ? TdsOut.DoneMore : 0;
                    string head = Rewriter.FirstWord(stmts[s]);
                    int curCmd = head == "INSERT" || head == "REPLACE" ? 0xC3 : head == "DELETE" ? 0xC4 : head == "UPDATE" ? 0xC5 : 0;
                    if (Trace) Console.WriteLine("SQL> " + stmts[s].Trim() + (args.Count > 0 ? "  -- " + string.Join(", ", args.Select(a => a.Key + "=" + Short(a.Value))) : ""));
                    using (var cmd = new MySqlCommand(stmts[s], conn))
                    {
                        foreach (var a in args) cmd.Parameters.AddWithValue(a.Key, a.Value ?? DBNull.Value);
                        using (var r = cmd.ExecuteReader())
                        {
                            bool rows = false;
                            do
                            {
                                if (r.FieldCount == 0) continue;
                                long n = WriteResult(r, w);
                                w.Done(doneTok, TdsOut.DoneCount | more, n, 0xC1);
                                rows = true;
                            } while (r.NextResult());
                            if (!rows)
                            {
                                int affected = r.RecordsAffected;            // DDL and others: no count, as SQL Server
                                bool count = curCmd != 0 && affected >= 0;
                                w.Done(doneTok, (count ? TdsOut.DoneCount : 0) | more, count ? affected : 0, curCmd);
                            }
                        }
                    }
                    if (head == "CREATE" || head == "ALTER" || head == "DROP") bitLoaded = DateTime.MinValue;
                }
                return true;
            }
            catch (Exception e)
            {
                LastError = e;
                // The ERROR token carries MariaDB's error number and message, not the number and
                // text SQL Server would give for the same failure; 50000 is used when the
                // exception has no positive number.
                int number = e is MySqlException me && me.Number > 0 ? me.Number : 50000;
                Console.WriteLine("ERR> " + number + " " + e.Message + "  in: " + Short(tsql.Trim(), 300));
                w.Error(number, 16, e.Message);
                w.Done(doneTok, TdsOut.DoneError | (rpc ? TdsOut.DoneMore : 0), 0);
                return false;
            }
        }

        static string Short(object v, int max = 60)
        {
            string s = Convert.ToString(v, CultureInfo.InvariantCulture) ?? "NULL";
            return s.Length > max ? s.Substring(0, max) + "..." : s;
        }

        // ---- result sets ----
        long WriteResult(MySqlDataReader r, TdsOut w)
        {
            var cols = r.GetColumnSchema().Select(ToCol).ToList();
            w.Byte(0x81); w.UShort(cols.Count);
            foreach (var c in cols)
            {
                w.Int(0); w.UShort(c.Flags);
                // NOT NULL int/bit/float/datetime go as the fixed-length types, as SQL Server sends them
                // (SqlClient reads those columns without a length byte)
                if (c.Fixed) w.Byte(c.T == Ct.Int ? 0x38 : c.T == Ct.Bit ? 0x32 : c.T == Ct.Flt ? 0x3E : 0x3D);
                else switch (c.T)
                {
                    case Ct.Int: w.Byte(0x26); w.Byte(4); break;
                    case Ct.Bit: w.Byte(0x68); w.Byte(1); break;
                    case Ct.Dec: w.Byte(0x6A); w.Byte(17); w.Byte(c.Prec); w.Byte(c.Scale); break;
                    case Ct.Flt: w.Byte(0x6D); w.Byte(8); break;
                    case Ct.Dt: w.Byte(0x6F); w.Byte(8); break;
                    case Ct.Str: w.Byte(0xE7); w.UShort(c.Plp ? 0xFFFF : c.Size * 2); w.Raw(Collation); break;
                    case Ct.Bin: w.Byte(0xA5); w.UShort(c.Plp ? 0xFFFF : c.Size); break;
                }
                w.BVarChar(c.Name);
            }
            long rows = 0;
            var values = new object[cols.Count];
            while (r.Read())
            {
                r.GetValues(values);
                var row = new TdsBuf();                      // a value that fails must not leave half a row
                row.Byte(0xD1);
                for (int i = 0; i < cols.Count; i++) WriteValue(row, cols[i], values[i]);
                w.Raw(row.ToArray());
                rows++;
            }
            return rows;
        }

        static Col ToCol(DbColumn d)
        {
            var c = new Col { Name = d.ColumnName ?? "" };
            Type t = d.DataType ?? typeof(string);
            c.Flags = (d.AllowDBNull ?? true ? 0x01 : 0) | (d.IsAutoIncrement == true ? 0x10 : 0) | 0x04; // nullable, identity, read/write
            if (t == typeof(bool)) c.T = Ct.Bit;
            else if (t == typeof(sbyte) || t == typeof(byte) || t == typeof(short) || t == typeof(ushort) || t == typeof(int)
                     || t == typeof(uint) || t == typeof(long) || t == typeof(ulong)) c.T = Ct.Int;
            else if (t == typeof(decimal))
            {
                int scale = d.NumericScale ?? 0;
                // A decimal with scale 0 is declared as int, where SQL Server would declare a
                // decimal or numeric column.
                if (scale == 0) c.T = Ct.Int;
                else
                {
                    c.T = Ct.Dec;
                    c.Scale = (byte)Math.Min(scale, 30);
                    c.Prec = (byte)Math.Max(c.Scale + 1, Math.Min(38, d.NumericPrecision ?? 38));
                }
            }
            else if (t == typeof(float) || t == typeof(double)) c.T = Ct.Flt;
            else if (t == typeof(DateTime) || t == typeof(DateTimeOffset)) c.T = Ct.Dt;
            else if (t == typeof(byte[])) { c.T = Ct.Bin; c.Size = Math.Max(1, d.ColumnSize ?? 8000); c.Plp = c.Size > 8000; }
            else { c.T = Ct.Str; c.Size = Math.Max(1, d.ColumnSize ?? 4000); c.Plp = c.Size > 4000; }
            c.Fixed = (c.Flags & 0x01) == 0 && (c.T == Ct.Int || c.T == Ct.Bit || c.T == Ct.Flt || c.T == Ct.Dt);
            return c;
        }

        static readonly DateTime Base1900 = new DateTime(1900, 1, 1);

        static void WriteValue(TdsOut w, Col c, object v)
        {
            bool isNull = v == null || v is DBNull;
            if (c.Fixed && isNull) v = c.T == Ct.Dt ? (object)Base1900 : 0;                // cannot be NULL there
            if (c.Fixed) isNull = false;
            switch (c.T)
            {
                case Ct.Int:
                    if (isNull) { w.Byte(0); break; }
                    long x = Convert.ToInt64(v, CultureInfo.InvariantCulture);
                    if (x < int.MinValue || x > int.MaxValue) throw new OverflowException("Arithmetic overflow error converting expression to data type int.");
                    if (!c.Fixed) w.Byte(4);
                    w.Int((int)x);
                    break;
                case Ct.Bit:
                    if (isNull) { w.Byte(0); break; }
                    if (!c.Fixed) w.Byte(1);
                    w.Byte(Convert.ToBoolean(v) ? 1 : 0);
                    break;
                case Ct.Flt:
                    if (isNull) { w.Byte(0); break; }
                    if (!c.Fixed) w.Byte(8);
                    w.Long(BitConverter.DoubleToInt64Bits(Convert.ToDouble(v, CultureInfo.InvariantCulture)));
                    break;
                case Ct.Dec:
                    if (isNull) { w.Byte(0); break; }
                    var sd = new SqlDecimal(Convert.ToDecimal(v, CultureInfo.InvariantCulture));
                    sd = SqlDecimal.AdjustScale(sd, c.Scale - sd.Scale, true);
                    w.Byte(17); w.Byte(sd.IsPositive ? 1 : 0);
                    foreach (int part in sd.Data) w.Int(part);
                    break;
                case Ct.Dt:
                    if (isNull) { w.Byte(0); break; }
                    DateTime dt = v is DateTimeOffset dto ? dto.DateTime : (DateTime)v;
                    int days = (int)Math.Floor((dt.Date - Base1900).TotalDays);
                    long ticks = (long)Math.Round(dt.TimeOfDay.Ticks * 3 / 100000.0, MidpointRounding.AwayFromZero); // 1/300 s
                    if (ticks >= 300L * 86400) { days++; ticks = 0; }
                    if (!c.Fixed) w.Byte(8);
                    w.Int(days); w.UInt((uint)ticks);
                    break;
                case Ct.Str:
                case Ct.Bin:
                    byte[] b = isNull ? null : v as byte[] ?? Encoding.Unicode.GetBytes(Convert.ToString(v, CultureInfo.InvariantCulture));
                    if (c.Plp)
                    {
                        if (b == null) { w.Long(-1); break; }
                        w.Long(b.Length);
                        if (b.Length > 0) { w.Int(b.Length); w.Raw(b); }
                        w.Int(0);
                    }
                    else
                    {
                        if (b == null) { w.UShort(0xFFFF); break; }
                        int n = Math.Min(b.Length, c.T == Ct.Str ? c.Size * 2 : c.Size);    // never past the declared size
                        w.UShort(n); w.Raw(b, 0, n);
                    }
                    break;
            }
        }

        // ---- names of bit (TINYINT(1)) columns, for "col = 'True'" ----
        static readonly object bitLock = new object();
        static HashSet<string> bitCols = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        static DateTime bitLoaded = DateTime.MinValue;

        bool IsBitColumn(string name)
        {
            lock (bitLock)
            {
                if (bitCols.Count == 0 || (DateTime.UtcNow - bitLoaded).TotalSeconds > 60)
                {
                    var set = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                    using (var cmd = new MySqlCommand("SELECT DISTINCT COLUMN_NAME FROM information_schema.COLUMNS " +
                        "WHERE TABLE_SCHEMA = DATABASE() AND COLUMN_TYPE LIKE 'tinyint(1)%'", conn))
                    using (var r = cmd.ExecuteReader())
                        while (r.Read()) set.Add(r.GetString(0));
                    bitCols = set; bitLoaded = DateTime.UtcNow;
                }
                return bitCols.Contains(name);
            }
        }
    }
}
