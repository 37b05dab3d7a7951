// Stand-in for SQL Server: TDS packet framing and the token writers (MS-TDS, version 7.4).
using System;
using System.IO;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>Little-endian writer shared by the packet writer and the in-memory buffer.</summary>
    abstract class TdsOut
    {
        public abstract void Raw(byte[] b, int off, int n);
        public void Raw(byte[] b) { Raw(b, 0, b.Length); }
        public void Byte(int v) { Raw(new[] { (byte)v }); }
        public void UShort(int v) { Raw(BitConverter.GetBytes((ushort)v)); }
        public void Int(int v) { Raw(BitConverter.GetBytes(v)); }
        public void UInt(uint v) { Raw(BitConverter.GetBytes(v)); }
        public void Long(long v) { Raw(BitConverter.GetBytes(v)); }
        public void Unicode(string s) { Raw(Encoding.Unicode.GetBytes(s)); }
        /// <summary>B_VARCHAR: one byte of character count, then UTF-16.</summary>
        public void BVarChar(string s) { if (s.Length > 255) s = s.Substring(0, 255); Byte(s.Length); Unicode(s); }
        /// <summary>US_VARCHAR: two bytes of character count, then UTF-16.</summary>
        public void UsVarChar(string s) { UShort(s.Length); Unicode(s); }

        // ---- tokens ----
        public const int DoneMore = 0x1, DoneError = 0x2, DoneCount = 0x10, DoneAttn = 0x20;
        public const byte TokDone = 0xFD, TokDoneProc = 0xFE, TokDoneInProc = 0xFF;

        /// <summary>DONE / DONEPROC / DONEINPROC. curCmd: 0xC1 SELECT, 0xC3 INSERT, 0xC4 DELETE, 0xC5 UPDATE;
        /// SqlClient counts RecordsAffected only from a DONE whose command is not SELECT.</summary>
        public void Done(byte token, int status, long rows, int curCmd = 0)
        {
            Byte(token); UShort(status); UShort(curCmd); Long(rows);
        }

        /// <summary>A token whose body is preceded by a two-byte length (ENVCHANGE, LOGINACK, ERROR, INFO).</summary>
        public void Sized(byte token, Action<TdsOut> body)
        {
            var b = new TdsBuf(); body(b);
            byte[] data = b.ToArray();
            Byte(token); UShort(data.Length); Raw(data);
        }

        public void EnvChange(int type, string newValue, string oldValue)
        {
            Sized(0xE3, w => { w.Byte(type); w.BVarChar(newValue); w.BVarChar(oldValue); });
        }

        public void Error(int number, int cls, string message, string proc = "")
        {
            Sized(0xAA, w =>
            {
                w.Int(number); w.Byte(1); w.Byte(cls);
                w.UsVarChar(message.Length > 4000 ? message.Substring(0, 4000) : message);
                w.BVarChar("ktv-standin"); w.BVarChar(proc); w.Int(1);
            });
        }
    }

    /// <summary>Collects bytes in memory (token bodies, and output nobody reads in --load mode).</summary>
    class TdsBuf : TdsOut
    {
        readonly MemoryStream ms = new MemoryStream();
        public override void Raw(byte[] b, int off, int n) { ms.Write(b, off, n); }
        public byte[] ToArray() { return ms.ToArray(); }
    }

    /// <summary>Writes one response message (type 4, tabular result) cut into packets of PacketSize.</summary>
    class TdsPacketWriter : TdsOut
    {
        readonly Stream stream;
        public int PacketSize = 4096;
        byte[] buf = new byte[4096];
        int pos = 8;
        byte packetId = 1;

        public TdsPacketWriter(Stream s) { stream = s; }

        public override void Raw(byte[] b, int off, int n)
        {
            while (n > 0)
            {
                if (buf.Length != PacketSize) Array.Resize(ref buf, PacketSize);
                if (pos == PacketSize) Send(0);
                int k = Math.Min(n, PacketSize - pos);
                Buffer.BlockCopy(b, off, buf, pos, k);
                pos += k; off += k; n -= k;
            }
        }

        /// <summary>Sends what is left as the last packet of the message (status EOM).</summary>
        public void EndMessage() { Send(1); packetId = 1; }

        /// <summary>True once a packet of the current message has gone out.</summary>
        public bool AnySent => packetId > 1;

        /// <summary>Drops what is buffered and not yet sent.</summary>
        public void Discard() { pos = 8; }

        void Send(byte status)
        {
            buf[0] = 4; buf[1] = status;
            buf[2] = (byte)(pos >> 8); buf[3] = (byte)pos;
            buf[4] = 0; buf[5] = 0x33; buf[6] = packetId++; buf[7] = 0;
            stream.Write(buf, 0, pos);
            pos = 8;
        }
    }

    /// <summary>Reads whole client messages, joining packets until the one with status EOM.</summary>
    class TdsPacketReader
    {
        readonly Stream stream;
        public TdsPacketReader(Stream s) { stream = s; }

        /// <summary>False when the client has closed the connection.</summary>
        public bool Read(out byte type, out byte status, out byte[] data)
        {
            type = 0; status = 0; data = null;
            var ms = new MemoryStream();
            bool first = true;
            while (true)
            {
                byte[] h = ReadExact(8);
                if (h == null) return false;
                int len = (h[2] << 8) | h[3];
                byte[] body = len > 8 ? ReadExact(len - 8) : new byte[0];
                if (body == null) return false;
                if (first) { type = h[0]; status = h[1]; first = false; }
                ms.Write(body, 0, body.Length);
                if ((h[1] & 1) != 0) break;
            }
            data = ms.ToArray();
            return true;
        }

        byte[] ReadExact(int n)
        {
            var b = new byte[n];
            int got = 0;
            while (got < n)
            {
                int k = stream.Read(b, got, n - got);
                if (k <= 0) return null;
                got += k;
            }
            return b;
        }
    }
}
