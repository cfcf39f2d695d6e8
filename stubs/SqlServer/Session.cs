// Stand-in for SQL Server's connection handling: prelogin (no encryption), login, SQL batches, RPC calls,
// transaction-manager requests and attention, one thread and one session (spid) per client connection.
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace SqlServerStandIn
{
    class RpcParam
    {
        public string Name;
        public bool Output, Default;
        public TdsType Type;
        public object Value;
    }

    class Session
    {
        public readonly Server Server;
        readonly TcpClient _client;
        TdsPacketStream _io;
        public int Spid;
        public string Login = "", Host = "", App = "", Database = "master";
        public DateTime LoginTime = DateTime.Now, LastBatch = DateTime.Now;
        public string Status = "sleeping", Command = "AWAITING COMMAND";
        public int PacketSize = 4096;
        public uint TdsVersion = 0x74000004;
        public TdsWriter Out = new TdsWriter();
        public Executor Exec;
        public volatile bool Killed;
        public bool InRequest;
        public string ClientAddress;
        public string LoginDatabase = "master";

        public Session(Server server, TcpClient client)
        {
            Server = server; _client = client;
            ClientAddress = client == null ? "" : ((IPEndPoint)client.Client.RemoteEndPoint).Address.ToString();
        }

        public void Kill()
        {
            Killed = true;
            // the session ends with KILL (sp_who2 and the in-use checks no longer see it), not when its thread notices
            Server.Remove(this);
            try { _client.Client.Shutdown(SocketShutdown.Both); } catch { }
            try { _client.Close(); } catch { }
        }

        public void Run()
        {
            try
            {
                _io = new TdsPacketStream(_client.GetStream());
                while (!Killed)
                {
                    byte type = _io.ReadMessage(out var payload);
                    Out = new TdsWriter();
                    if (_io.Reset && Exec != null) Exec.ResetConnection(LoginDatabase);
                    switch (type)
                    {
                        case 0x12: PreLogin(payload); _io.WriteMessage(0x04, Out.ToArray(), 4096); continue;
                        case 0x10: if (!LoginRequest(payload)) { _io.WriteMessage(0x04, Out.ToArray(), 4096); return; } break;
                        case 0x01: Request(() => Exec.Batch(SkipHeaders(payload, out int off) ? Encoding.Unicode.GetString(payload, off, payload.Length - off) : "")); break;
                        case 0x03: Request(() => Rpc(payload), true); break;
                        case 0x0E: Request(() => TransactionManager(payload)); break;
                        case 0x06: Out.Done(0xFD, TdsWriter.DoneAttn, 0, 0); break;
                        default: Out.Message(true, 0, 1, 16, "Unsupported TDS message " + type, Server.Name, "", 0); Out.Done(0xFD, TdsWriter.DoneError, 0, 0); break;
                    }
                    _io.WriteMessage(0x04, Out.ToArray(), PacketSize);
                }
            }
            catch (Exception e) when (e is System.IO.IOException || e is System.IO.EndOfStreamException || e is ObjectDisposedException || e is SocketException)
            {
            }
            catch (Exception e)
            {
                Console.WriteLine("session " + Spid + ": " + e);
            }
            finally
            {
                Server.Remove(this);
                try { Exec?.Close(); } catch { }
                try { _client.Close(); } catch { }
            }
        }

        void Request(Action a, bool rpc = false)
        {
            LastBatch = DateTime.Now; Status = "runnable"; InRequest = true;
            try
            {
                a();
                if (!rpc) Out.Done(0xFD, 0, 0, 0);
            }
            catch (TsqlError e)
            {
                Out.Message(true, e.Number, e.State, e.Class, e.Message, Server.Name, e.Proc ?? "", e.Line);
                Out.Done((byte)(rpc ? 0xFE : 0xFD), TdsWriter.DoneError, 0, 0);
            }
            catch (Exception e)
            {
                Console.WriteLine("session " + Spid + " error: " + e);
                Out.Message(true, 50000, 1, 16, e.Message, Server.Name, "", 1);
                Out.Done((byte)(rpc ? 0xFE : 0xFD), TdsWriter.DoneError, 0, 0);
            }
            finally { Status = "sleeping"; Command = "AWAITING COMMAND"; InRequest = false; }
        }

        /// <summary>ALL_HEADERS precede batch, RPC and transaction requests from TDS 7.2 on.</summary>
        bool SkipHeaders(byte[] p, out int off)
        {
            off = 0;
            if (p.Length >= 4 && TdsVersion >= 0x72000000)
            {
                int total = BitConverter.ToInt32(p, 0);
                if (total >= 4 && total <= p.Length) off = total;
            }
            return true;
        }

        void PreLogin(byte[] p)
        {
            var opts = new List<(byte tok, byte[] data)>
            {
                (0x00, new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }),
                (0x01, new byte[] { 0x02 }),      // ENCRYPT_NOT_SUP
                (0x02, new byte[] { 0x00 }),
                (0x03, new byte[0]),
                (0x04, new byte[] { 0x00 }),
            };
            int off = opts.Count * 5 + 1;
            var w = Out;
            foreach (var o in opts)
            {
                w.U8(o.tok); w.U8(off >> 8); w.U8(off); w.U8(o.data.Length >> 8); w.U8(o.data.Length);
                off += o.data.Length;
            }
            w.U8(0xFF);
            foreach (var o in opts) w.Bytes(o.data);
        }

        static string Field(byte[] p, int at)
        {
            int off = BitConverter.ToUInt16(p, at), len = BitConverter.ToUInt16(p, at + 2);
            return len == 0 ? "" : Encoding.Unicode.GetString(p, off, len * 2);
        }

        bool LoginRequest(byte[] p)
        {
            TdsVersion = BitConverter.ToUInt32(p, 4);
            // the client's version number is little-endian in LOGIN7 and big-endian in LOGINACK
            TdsVersion = (TdsVersion >> 24) | ((TdsVersion >> 8) & 0xFF00) | ((TdsVersion << 8) & 0xFF0000) | (TdsVersion << 24);
            if ((TdsVersion & 0xFF000000) < 0x70000000) TdsVersion = BitConverter.ToUInt32(p, 4);
            int pkt = BitConverter.ToInt32(p, 8);
            if (pkt >= 512 && pkt <= 32767) PacketSize = pkt;
            Host = Field(p, 36);
            Login = Field(p, 40);
            int poff = BitConverter.ToUInt16(p, 44), plen = BitConverter.ToUInt16(p, 46);
            var pw = new byte[plen * 2];
            for (int i = 0; i < pw.Length; i++) { int b = p[poff + i] ^ 0xA5; pw[i] = (byte)(((b & 0x0F) << 4) | (b >> 4)); }
            string password = Encoding.Unicode.GetString(pw);
            App = Field(p, 48);
            string db = Field(p, 68);
            if (!Server.CheckLogin(Login, password))
            {
                Out.Message(true, 18456, 1, 14, $"Login failed for user '{Login}'.", Server.Name, "", 1);
                Out.Done(0xFD, TdsWriter.DoneError, 0, 0);
                return false;
            }
            if (db == "") db = "master";
            if (!Server.DatabaseExists(db))
            {
                Out.Message(true, 4060, 1, 11, $"Cannot open database \"{db}\" requested by the login. The login failed.", Server.Name, "", 1);
                Out.Message(true, 18456, 1, 14, $"Login failed for user '{Login}'.", Server.Name, "", 1);
                Out.Done(0xFD, TdsWriter.DoneError, 0, 0);
                return false;
            }
            Server.Add(this);
            LoginDatabase = Server.DatabaseName(db);
            Exec = new Executor(Server, this);
            Exec.Use(db, false);
            Out.EnvChange(1, db, "master");
            Out.Message(false, 5701, 2, 0, $"Changed database context to '{db}'.", Server.Name, "", 1);
            Out.EnvChangeBytes(7, TdsType.DefaultCollation, new byte[0]);
            Out.EnvChange(2, "us_english", "");
            Out.Message(false, 5703, 1, 0, "Changed language setting to us_english.", Server.Name, "", 1);
            Out.EnvChange(4, PacketSize.ToString(), "4096");
            Out.Token(0xAD, w =>
            {
                w.U8(1);
                w.U8((int)(TdsVersion >> 24)); w.U8((int)(TdsVersion >> 16)); w.U8((int)(TdsVersion >> 8)); w.U8((int)TdsVersion);
                w.BVarChar("Microsoft SQL Server");
                w.U8(15); w.U8(0); w.U8(0x07); w.U8(0xD0);
            });
            Out.Done(0xFD, 0, 0, 0);
            return true;
        }

        void Rpc(byte[] p)
        {
            SkipHeaders(p, out int off);
            var r = new TdsReader(p, off);
            while (!r.Eof)
            {
                string name;
                int nlen = r.U16();
                if (nlen == 0xFFFF)
                {
                    int id = r.U16();
                    name = id switch { 10 => "sp_executesql", 11 => "sp_prepare", 12 => "sp_execute", 13 => "sp_prepexec", 15 => "sp_unprepare", _ => "sp_proc" + id };
                }
                else name = r.UStr(nlen);
                r.U16();   // option flags
                var ps = new List<RpcParam>();
                while (!r.Eof && r.Buf[r.Pos] != 0xFF && r.Buf[r.Pos] != 0x80)
                {
                    var prm = new RpcParam { Name = r.BVarChar() };
                    int status = r.U8();
                    prm.Output = (status & 1) != 0;
                    prm.Default = (status & 2) != 0;
                    prm.Type = TdsType.Read(r);
                    prm.Value = prm.Type.ReadValue(r);
                    ps.Add(prm);
                }
                bool more = !r.Eof;
                if (more) r.U8();
                Exec.Rpc(name, ps, more);
            }
        }

        void TransactionManager(byte[] p)
        {
            SkipHeaders(p, out int off);
            var r = new TdsReader(p, off);
            int req = r.U16();
            switch (req)
            {
                case 5: Exec.BeginTran(); break;
                case 7: Exec.Commit(); break;
                case 8: Exec.Rollback(); break;
                case 9: break;   // save point
                default: throw new TsqlError(50000, "Transaction request " + req + " is not supported.");
            }
        }
    }
}
