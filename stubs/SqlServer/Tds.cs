// Stand-in for SQL Server's wire protocol (TDS 7.x) as Mono's System.Data.SqlClient speaks it:
// packet framing, token writing and the data types of columns, parameters and table-valued parameters.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Text;

namespace SqlServerStandIn
{
    /// <summary>Reads whole TDS messages (all packets up to end-of-message) from the socket.</summary>
    class TdsPacketStream
    {
        readonly NetworkStream _s;
        public TdsPacketStream(NetworkStream s) { _s = s; }

        void ReadFull(byte[] buf, int off, int len)
        {
            while (len > 0)
            {
                int n = _s.Read(buf, off, len);
                if (n <= 0) throw new EndOfStreamException();
                off += n; len -= n;
            }
        }

        /// <summary>Returns the message type and its payload, or throws at end of stream.</summary>
        public bool Reset;

        public byte ReadMessage(out byte[] payload)
        {
            var ms = new MemoryStream();
            var hdr = new byte[8];
            byte type;
            bool first = true;
            while (true)
            {
                ReadFull(hdr, 0, 8);
                type = hdr[0];
                // RESETCONNECTION / RESETCONNECTIONSKIPTRAN: a pooled connection taken again
                if (first) Reset = (hdr[1] & 0x18) != 0;
                first = false;
                int len = (hdr[2] << 8) | hdr[3];
                var body = new byte[len - 8];
                ReadFull(body, 0, body.Length);
                ms.Write(body, 0, body.Length);
                if ((hdr[1] & 0x01) != 0) break;
            }
            payload = ms.ToArray();
            return type;
        }

        public void WriteMessage(byte type, byte[] data, int packetSize)
        {
            lock (this)
            {
                int max = packetSize - 8, off = 0;
                byte id = 1;
                do
                {
                    int n = Math.Min(max, data.Length - off);
                    bool last = off + n >= data.Length;
                    var pkt = new byte[n + 8];
                    pkt[0] = type; pkt[1] = (byte)(last ? 1 : 0);
                    pkt[2] = (byte)((n + 8) >> 8); pkt[3] = (byte)(n + 8);
                    pkt[6] = id++;
                    Buffer.BlockCopy(data, off, pkt, 8, n);
                    _s.Write(pkt, 0, pkt.Length);
                    off += n;
                } while (off < data.Length);
                _s.Flush();
            }
        }
    }

    /// <summary>Little-endian reader over a request payload.</summary>
    class TdsReader
    {
        public readonly byte[] Buf;
        public int Pos;
        public TdsReader(byte[] b, int pos = 0) { Buf = b; Pos = pos; }
        public bool Eof => Pos >= Buf.Length;
        public byte U8() => Buf[Pos++];
        public ushort U16() { var v = BitConverter.ToUInt16(Buf, Pos); Pos += 2; return v; }
        public uint U32() { var v = BitConverter.ToUInt32(Buf, Pos); Pos += 4; return v; }
        public ulong U64() { var v = BitConverter.ToUInt64(Buf, Pos); Pos += 8; return v; }
        public byte[] Bytes(int n) { var b = new byte[n]; Buffer.BlockCopy(Buf, Pos, b, 0, n); Pos += n; return b; }
        public string UStr(int chars) { var s = Encoding.Unicode.GetString(Buf, Pos, chars * 2); Pos += chars * 2; return s; }
        public string BVarChar() => UStr(U8());
        public string USVarChar() => UStr(U16());
    }

    /// <summary>Builds a response message of tokens.</summary>
    class TdsWriter
    {
        public readonly MemoryStream Ms = new MemoryStream();
        public void U8(int v) => Ms.WriteByte((byte)v);
        public void U16(int v) { U8(v); U8(v >> 8); }
        public void U32(uint v) { U16((int)(v & 0xFFFF)); U16((int)(v >> 16)); }
        public void I32(int v) => U32((uint)v);
        public void U64(ulong v) { U32((uint)v); U32((uint)(v >> 32)); }
        public void Bytes(byte[] b) => Ms.Write(b, 0, b.Length);
        public void BVarChar(string s) { s ??= ""; U8(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
        public void USVarChar(string s) { s ??= ""; U16(s.Length); Bytes(Encoding.Unicode.GetBytes(s)); }
        public byte[] ToArray() => Ms.ToArray();
        public long Length => Ms.Length;

        /// <summary>Writes a token with a 2-byte length prefix, its body produced by the callback.</summary>
        public void Token(byte token, Action<TdsWriter> body)
        {
            var w = new TdsWriter();
            body(w);
            U8(token); U16((int)w.Length); Bytes(w.ToArray());
        }

        public void EnvChange(int type, string newV, string oldV)
            => Token(0xE3, w => { w.U8(type); w.BVarChar(newV); w.BVarChar(oldV); });

        public void EnvChangeBytes(int type, byte[] newV, byte[] oldV)
            => Token(0xE3, w => { w.U8(type); w.U8(newV.Length); w.Bytes(newV); w.U8(oldV.Length); w.Bytes(oldV); });

        public void Message(bool error, int number, int state, int cls, string text, string server, string proc, int line)
            => Token((byte)(error ? 0xAA : 0xAB), w =>
            {
                w.I32(number); w.U8(state); w.U8(cls); w.USVarChar(text); w.BVarChar(server); w.BVarChar(proc); w.I32(line);
            });

        public const int DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttn = 0x20;
        public void Done(byte token, int status, int curCmd, long rows)
        {
            U8(token); U16(status); U16(curCmd); U64((ulong)rows);
        }
    }

    /// <summary>A TDS data type as it stands in a column's, a parameter's or a TVP column's TYPE_INFO.</summary>
    class TdsType
    {
        public byte Type;
        public int Length;      // max length (bytes) for sized types, 0xFFFF for (max)
        public byte Precision, Scale;
        public byte[] Collation;
        public TdsTableType Table;   // for TVP

        public static readonly byte[] DefaultCollation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        public static TdsType Int(int len) => new TdsType { Type = 0x26, Length = len };
        public static TdsType Bit() => new TdsType { Type = 0x68, Length = 1 };
        public static TdsType Float(int len = 8) => new TdsType { Type = 0x6D, Length = len };
        public static TdsType Decimal(int p, int s) => new TdsType { Type = 0x6A, Length = 17, Precision = (byte)p, Scale = (byte)s };
        public static TdsType Money() => new TdsType { Type = 0x6E, Length = 8 };
        public static TdsType DateTime() => new TdsType { Type = 0x6F, Length = 8 };
        public static TdsType NVarChar(bool max) => new TdsType { Type = 0xE7, Length = max ? 0xFFFF : 8000, Collation = DefaultCollation };
        public static TdsType VarBinary(bool max) => new TdsType { Type = 0xA5, Length = max ? 0xFFFF : 8000 };
        public static TdsType Guid() => new TdsType { Type = 0x24, Length = 16 };

        bool IsPlp => Length == 0xFFFF && (Type == 0xE7 || Type == 0xA5 || Type == 0xA7 || Type == 0xAF || Type == 0xEF || Type == 0xAD);

        public static TdsType Read(TdsReader r)
        {
            var t = new TdsType { Type = r.U8() };
            switch (t.Type)
            {
                case 0x30: t.Length = 1; break;   // tinyint
                case 0x32: t.Length = 1; break;   // bit
                case 0x34: t.Length = 2; break;   // smallint
                case 0x38: t.Length = 4; break;   // int
                case 0x3A: t.Length = 4; break;   // smalldatetime
                case 0x3B: t.Length = 4; break;   // real
                case 0x3C: t.Length = 8; break;   // money
                case 0x3D: t.Length = 8; break;   // datetime
                case 0x3E: t.Length = 8; break;   // float
                case 0x7A: t.Length = 4; break;   // smallmoney
                case 0x7F: t.Length = 8; break;   // bigint
                case 0x1F: t.Length = 0; break;   // null
                case 0x28: t.Length = 3; break;   // date
                case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24:
                    t.Length = r.U8(); break;
                case 0x29: case 0x2A: case 0x2B:
                    t.Scale = r.U8(); break;
                case 0x6A: case 0x6C: case 0x37: case 0x3F:
                    t.Length = r.U8(); t.Precision = r.U8(); t.Scale = r.U8(); break;
                case 0xA7: case 0xAF: case 0xE7: case 0xEF:
                    t.Length = r.U16(); t.Collation = r.Bytes(5); break;
                case 0xA5: case 0xAD:
                    t.Length = r.U16(); break;
                case 0x23: case 0x63:   // text, ntext
                    t.Length = (int)r.U32(); t.Collation = r.Bytes(5); break;
                case 0x22:              // image
                    t.Length = (int)r.U32(); break;
                case 0xF1:              // xml
                    if (r.U8() != 0) { r.BVarChar(); r.BVarChar(); r.USVarChar(); }
                    t.Length = 0xFFFF; break;
                case 0x62:              // sql_variant
                    t.Length = (int)r.U32(); break;
                case 0xF3:              // table-valued parameter
                    t.Table = TdsTableType.ReadHeader(r); break;
                default:
                    throw new NotSupportedException("TDS type 0x" + t.Type.ToString("X2"));
            }
            return t;
        }

        public void WriteTypeInfo(TdsWriter w)
        {
            w.U8(Type);
            switch (Type)
            {
                case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24: w.U8(Length); break;
                case 0x6A: case 0x6C: w.U8(Length); w.U8(Precision); w.U8(Scale); break;
                case 0xE7: case 0xEF: case 0xA7: case 0xAF: w.U16(Length); w.Bytes(Collation ?? DefaultCollation); break;
                case 0xA5: case 0xAD: w.U16(Length); break;
                case 0x29: case 0x2A: case 0x2B: w.U8(Scale); break;
                case 0x28: break;
                default: throw new NotSupportedException("write type 0x" + Type.ToString("X2"));
            }
        }

        static byte[] ReadPlp(TdsReader r)
        {
            ulong total = r.U64();
            if (total == 0xFFFFFFFFFFFFFFFF) return null;
            var ms = new MemoryStream();
            while (true)
            {
                uint n = r.U32();
                if (n == 0) break;
                ms.Write(r.Buf, r.Pos, (int)n); r.Pos += (int)n;
            }
            return ms.ToArray();
        }

        static readonly System.DateTime Base1900 = new System.DateTime(1900, 1, 1);

        /// <summary>Reads one value of this type; returns null for NULL, a DataTable-like TvpValue for TVPs.</summary>
        public object ReadValue(TdsReader r)
        {
            switch (Type)
            {
                case 0x1F: return null;
                case 0x30: return (long)r.U8();
                case 0x32: return r.U8() != 0;
                case 0x34: return (long)(short)r.U16();
                case 0x38: return (long)(int)r.U32();
                case 0x7F: return (long)r.U64();
                case 0x3B: return (double)BitConverter.ToSingle(r.Bytes(4), 0);
                case 0x3E: return BitConverter.ToDouble(r.Bytes(8), 0);
                case 0x3C: return ReadMoney(r, 8);
                case 0x7A: return ReadMoney(r, 4);
                case 0x3D: return ReadDateTime(r, 8);
                case 0x3A: return ReadDateTime(r, 4);
                case 0x26:
                    {
                        int n = r.U8();
                        switch (n)
                        {
                            case 0: return null;
                            case 1: return (long)r.U8();
                            case 2: return (long)(short)r.U16();
                            case 4: return (long)(int)r.U32();
                            default: return (long)r.U64();
                        }
                    }
                case 0x68: { int n = r.U8(); return n == 0 ? null : (object)(r.U8() != 0); }
                case 0x6D:
                    {
                        int n = r.U8();
                        if (n == 0) return null;
                        return n == 4 ? (double)BitConverter.ToSingle(r.Bytes(4), 0) : BitConverter.ToDouble(r.Bytes(8), 0);
                    }
                case 0x6E: { int n = r.U8(); return n == 0 ? null : (object)ReadMoney(r, n); }
                case 0x6F: { int n = r.U8(); return n == 0 ? null : (object)ReadDateTime(r, n); }
                case 0x24: { int n = r.U8(); return n == 0 ? null : (object)new System.Guid(r.Bytes(16)); }
                case 0x6A: case 0x6C: case 0x37: case 0x3F:
                    {
                        int n = r.U8();
                        if (n == 0) return null;
                        int sign = r.U8();
                        var mag = r.Bytes(n - 1);
                        var big = new System.Numerics.BigInteger(mag, isUnsigned: true);
                        decimal d = (decimal)big;
                        for (int i = 0; i < Scale; i++) d /= 10m;
                        return sign == 1 ? d : -d;
                    }
                case 0x28:
                    {
                        int n = r.U8();
                        if (n == 0) return null;
                        return ReadDate(r);
                    }
                case 0x29: case 0x2A: case 0x2B:
                    {
                        int n = r.U8();
                        if (n == 0) return null;
                        int tlen = Scale <= 2 ? 3 : Scale <= 4 ? 4 : 5;
                        var tb = r.Bytes(tlen);
                        ulong ticks = 0;
                        for (int i = tlen - 1; i >= 0; i--) ticks = (ticks << 8) | tb[i];
                        for (int i = Scale; i < 7; i++) ticks *= 10;
                        if (Type == 0x29) return new TimeSpan((long)ticks);
                        var date = ReadDate(r);
                        if (Type == 0x2B) r.U16();
                        return date.AddTicks((long)ticks);
                    }
                case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD:
                    {
                        byte[] b;
                        if (Length == 0xFFFF) b = ReadPlp(r);
                        else { int n = r.U16(); b = n == 0xFFFF ? null : r.Bytes(n); }
                        if (b == null) return null;
                        if (Type == 0xE7 || Type == 0xEF) return Encoding.Unicode.GetString(b);
                        if (Type == 0xA7 || Type == 0xAF) return Encoding.Latin1.GetString(b);
                        return b;
                    }
                case 0xF1:
                    { var b = ReadPlp(r); return b == null ? null : Encoding.Unicode.GetString(b); }
                case 0x23: case 0x63: case 0x22:
                    {
                        int tp = r.U8();
                        if (tp == 0) return null;
                        r.Bytes(tp); r.Bytes(8);
                        int n = (int)r.U32();
                        var b = r.Bytes(n);
                        if (Type == 0x63) return Encoding.Unicode.GetString(b);
                        if (Type == 0x23) return Encoding.Latin1.GetString(b);
                        return b;
                    }
                case 0x62:
                    {
                        int n = (int)r.U32();
                        if (n == 0) return null;
                        int end = r.Pos + n;
                        byte bt = r.U8(); int props = r.U8();
                        var inner = new TdsType { Type = bt };
                        if (props >= 2 && (bt == 0x6A || bt == 0x6C)) { inner.Precision = r.U8(); inner.Scale = r.U8(); }
                        else if (props == 7) { inner.Length = r.U16(); r.Bytes(5); }
                        else if (props == 2) { inner.Length = r.U16(); }
                        else if (props == 1) inner.Scale = r.U8();
                        int vlen = end - r.Pos;
                        object v = ReadVariant(inner, r.Bytes(vlen));
                        r.Pos = end;
                        return v;
                    }
                case 0xF3:
                    return Table.ReadRows(r);
            }
            throw new NotSupportedException("read type 0x" + Type.ToString("X2"));
        }

        static object ReadVariant(TdsType t, byte[] v)
        {
            switch (t.Type)
            {
                case 0xE7: case 0xEF: return Encoding.Unicode.GetString(v);
                case 0xA7: case 0xAF: return Encoding.Latin1.GetString(v);
                case 0xA5: case 0xAD: return v;
                case 0x6A: case 0x6C:
                    {
                        var big = new System.Numerics.BigInteger(v.AsSpan(1), isUnsigned: true);
                        decimal d = (decimal)big; for (int i = 0; i < t.Scale; i++) d /= 10m;
                        return v[0] == 1 ? d : -d;
                    }
                default:
                    t.Length = v.Length;
                    var r = new TdsReader(v);
                    return t.ReadFixedOnly(r);
            }
        }

        object ReadFixedOnly(TdsReader r)
        {
            switch (Type)
            {
                case 0x30: return (long)r.U8();
                case 0x32: return r.U8() != 0;
                case 0x34: return (long)(short)r.U16();
                case 0x38: return (long)(int)r.U32();
                case 0x7F: return (long)r.U64();
                case 0x3B: return (double)BitConverter.ToSingle(r.Bytes(4), 0);
                case 0x3E: return BitConverter.ToDouble(r.Bytes(8), 0);
                case 0x3C: return ReadMoney(r, 8);
                case 0x3D: return ReadDateTime(r, 8);
                case 0x24: return new System.Guid(r.Bytes(16));
            }
            return null;
        }

        static System.DateTime ReadDate(TdsReader r)
        {
            int days = r.U8() | (r.U8() << 8) | (r.U8() << 16);
            return new System.DateTime(1, 1, 1).AddDays(days);
        }

        static decimal ReadMoney(TdsReader r, int n)
        {
            long v = n == 4 ? (int)r.U32() : ((long)(int)r.U32() << 32) | r.U32();
            return v / 10000m;
        }

        static System.DateTime ReadDateTime(TdsReader r, int n)
        {
            if (n == 4)
            {
                int d = r.U16(), m = r.U16();
                return Base1900.AddDays(d).AddMinutes(m);
            }
            int days = (int)r.U32(); uint ticks = r.U32();
            return Base1900.AddDays(days).AddMilliseconds(Math.Round(ticks * 10 / 3.0));
        }

        /// <summary>Writes one value in this type's row encoding (null allowed).</summary>
        public void WriteValue(TdsWriter w, object v)
        {
            if (v is DBNull) v = null;
            switch (Type)
            {
                case 0x26:
                    if (v == null) { w.U8(0); return; }
                    {
                        long l = Convert.ToInt64(v is bool b0 ? (b0 ? 1 : 0) : v);
                        w.U8(Length);
                        if (Length == 1) w.U8((int)l); else if (Length == 2) w.U16((int)l); else if (Length == 4) w.I32((int)l); else w.U64((ulong)l);
                    }
                    return;
                case 0x68:
                    if (v == null) { w.U8(0); return; }
                    w.U8(1); w.U8(Convert.ToInt64(v is bool b1 ? (b1 ? 1 : 0) : v) != 0 ? 1 : 0); return;
                case 0x6D:
                    if (v == null) { w.U8(0); return; }
                    w.U8(Length);
                    if (Length == 4) w.Bytes(BitConverter.GetBytes(Convert.ToSingle(v))); else w.Bytes(BitConverter.GetBytes(Convert.ToDouble(v)));
                    return;
                case 0x6E:
                    if (v == null) { w.U8(0); return; }
                    {
                        long m = (long)Math.Round(Convert.ToDecimal(v) * 10000m);
                        w.U8(8); w.I32((int)(m >> 32)); w.U32((uint)m);
                    }
                    return;
                case 0x6F:
                    if (v == null) { w.U8(0); return; }
                    {
                        var d = (System.DateTime)v;
                        int days = (int)(d.Date - Base1900).TotalDays;
                        uint ticks = (uint)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3);
                        w.U8(8); w.I32(days); w.U32(ticks);
                    }
                    return;
                case 0x24:
                    if (v == null) { w.U8(0); return; }
                    w.U8(16); w.Bytes(((System.Guid)v).ToByteArray()); return;
                case 0x6A: case 0x6C:
                    if (v == null) { w.U8(0); return; }
                    {
                        decimal d = Math.Round(Convert.ToDecimal(v), Scale);
                        var big = new System.Numerics.BigInteger(Math.Abs(d) * (decimal)Math.Pow(10, Scale));
                        var mag = big.ToByteArray(isUnsigned: true);
                        w.U8(17); w.U8(d < 0 ? 0 : 1);
                        var m16 = new byte[16]; Buffer.BlockCopy(mag, 0, m16, 0, Math.Min(16, mag.Length));
                        w.Bytes(m16);
                    }
                    return;
                case 0xE7: case 0xA5:
                    {
                        byte[] b = v == null ? null : Type == 0xE7 ? Encoding.Unicode.GetBytes(Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture))
                            : v is long rv ? BitConverter.GetBytes(System.Buffers.Binary.BinaryPrimitives.ReverseEndianness(rv)) : (byte[])v; // a rowversion: 8 bytes, big-endian
                        if (Length == 0xFFFF)
                        {
                            if (b == null) { w.U64(0xFFFFFFFFFFFFFFFF); return; }
                            w.U64((ulong)b.Length);
                            if (b.Length > 0) { w.U32((uint)b.Length); w.Bytes(b); }
                            w.U32(0);
                        }
                        else
                        {
                            if (b == null) { w.U16(0xFFFF); return; }
                            w.U16(b.Length); w.Bytes(b);
                        }
                    }
                    return;
            }
            throw new NotSupportedException("write value 0x" + Type.ToString("X2"));
        }
    }

    /// <summary>The rows of a table-valued parameter.</summary>
    class TvpValue
    {
        public string TypeName;
        public List<TdsType> Types = new List<TdsType>();
        public List<object[]> Rows = new List<object[]>();
    }

    class TdsTableType
    {
        public string TypeName;
        public List<TdsType> Columns = new List<TdsType>();

        public static TdsTableType ReadHeader(TdsReader r)
        {
            var t = new TdsTableType();
            r.BVarChar(); string schema = r.BVarChar(); t.TypeName = r.BVarChar();
            return t;
        }

        public TvpValue ReadRows(TdsReader r)
        {
            var v = new TvpValue { TypeName = TypeName };
            int count = r.U16();
            if (count != 0xFFFF)
            {
                for (int i = 0; i < count; i++)
                {
                    r.U32(); r.U16();
                    v.Types.Add(TdsType.Read(r));
                    r.BVarChar();
                }
            }
            while (true)
            {
                byte tok = r.U8();
                if (tok == 0x10) { int n = r.U16(); r.Pos += n * 2; }
                else if (tok == 0x11) { int n = r.U16(); r.Pos += n * 3; }
                else break;     // 0x00 end of metadata
            }
            while (true)
            {
                byte tok = r.U8();
                if (tok != 0x01) break;
                var row = new object[v.Types.Count];
                for (int i = 0; i < row.Length; i++) row[i] = v.Types[i].ReadValue(r);
                v.Rows.Add(row);
            }
            return v;
        }
    }
}
