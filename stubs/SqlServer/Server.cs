// Stand-in for the SQL Server instance: its sessions (spids), its databases (one SQLite file each, listed in
// master's registry file) and the schema loaded from db/*.sql into a fresh data folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace SqlServerStandIn
{
    class TsqlError : Exception
    {
        public int Number, State = 1, Class = 16, Line = 1;
        public string Proc;
        public TsqlError(int number, string message, int cls = 16) : base(message) { Number = number; Class = cls; }
    }

    partial class Server
    {
        public readonly string DataDir;
        public readonly int Port;
        public string Name = Environment.MachineName;
        readonly Dictionary<int, Session> _sessions = new Dictionary<int, Session>();
        readonly Dictionary<string, string> _files = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public readonly object Lock = new object();
        public DateTime StartTime = DateTime.Now;
        int _nextSpid = 51;

        public string MainDatabase = "calleria";

        public Server(string dataDir, int port) { DataDir = dataDir; Port = port; }

        string RegistryPath => Path.Combine(DataDir, "databases.txt");

        public void LoadRegistry()
        {
            lock (Lock)
            {
                _files.Clear();
                if (File.Exists(RegistryPath))
                    foreach (var line in File.ReadAllLines(RegistryPath))
                    {
                        int i = line.IndexOf('|');
                        if (i > 0) _files[line.Substring(0, i)] = line.Substring(i + 1);
                    }
                foreach (var sys in new[] { "master", "tempdb", "model", "msdb" })
                    if (!_files.ContainsKey(sys)) _files[sys] = Path.Combine(DataDir, sys + ".mdf");
                SaveRegistry();
            }
        }

        void SaveRegistry() => File.WriteAllLines(RegistryPath, _files.Select(kv => kv.Key + "|" + kv.Value));

        public bool DatabaseExists(string name) { lock (Lock) return _files.ContainsKey(name); }
        public string DatabaseFile(string name) { lock (Lock) return _files.TryGetValue(name, out var f) ? f : null; }
        public string DatabaseName(string name) { lock (Lock) return _files.Keys.FirstOrDefault(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase)); }
        public List<KeyValuePair<string, string>> Databases() { lock (Lock) return _files.ToList(); }
        public int DatabaseId(string name)
        {
            lock (Lock)
            {
                int i = 1;
                foreach (var k in _files.Keys) { if (string.Equals(k, name, StringComparison.OrdinalIgnoreCase)) return i; i++; }
                return 0;
            }
        }

        public void AddDatabase(string name, string file)
        {
            lock (Lock)
            {
                if (_files.ContainsKey(name)) throw new TsqlError(1801, $"Database '{name}' already exists. Choose a different database name.");
                _files[name] = file ?? Path.Combine(DataDir, name + ".mdf");
                SaveRegistry();
            }
        }

        public void RemoveDatabase(string name)
        {
            lock (Lock) { _files.Remove(name); SaveRegistry(); }
        }

        public void RenameDatabase(string oldName, string newName)
        {
            lock (Lock)
            {
                if (!_files.TryGetValue(oldName, out var f)) throw new TsqlError(15010, $"The database '{oldName}' does not exist. Supply a valid database name.");
                if (_files.ContainsKey(newName)) throw new TsqlError(1801, $"Database '{newName}' already exists. Choose a different database name.");
                _files.Remove(oldName); _files[newName] = f; SaveRegistry();
            }
        }

        /// <summary>Path the client names (C:\... under Windows) as a path on this machine: drive letter dropped, '\' to '/'.</summary>
        public static string LocalPath(string p)
        {
            if (p == null) return null;
            p = p.Trim();
            if (p.Length >= 2 && p[1] == ':' && char.IsLetter(p[0])) p = p.Substring(2);
            return p.Replace('\\', '/');
        }

        public bool CheckLogin(string login, string password) => true;

        public void Add(Session s) { lock (Lock) { s.Spid = _nextSpid++; _sessions[s.Spid] = s; } }
        public void Remove(Session s) { lock (Lock) _sessions.Remove(s.Spid); }
        public List<Session> Sessions() { lock (Lock) return _sessions.Values.OrderBy(s => s.Spid).ToList(); }
        public Session FindSession(int spid) { lock (Lock) return _sessions.TryGetValue(spid, out var s) ? s : null; }

        /// <summary>Runs db/*.sql (in name order) when the data folder is new.</summary>
        public void LoadSchema(string schemaDir)
        {
            bool fresh = !File.Exists(RegistryPath);
            LoadRegistry();
            CreateBackupHistory();
            if (!fresh || schemaDir == null || !Directory.Exists(schemaDir)) return;
            var loader = new Session(this, null);
            loader.Exec = new Executor(this, loader);
            loader.Exec.Use("master", false);
            foreach (var f in Directory.GetFiles(schemaDir, "*.sql").OrderBy(x => x, StringComparer.Ordinal))
            {
                // a file runs in the suite's main database (Config.ini SqlDatabaseName) unless it says USE
                loader.Exec.Use(DatabaseExists(MainDatabase) ? MainDatabase : "master", false);
                foreach (var batch in SplitGo(File.ReadAllText(f)))
                {
                    loader.Out = new TdsWriter();
                    try { loader.Exec.Batch(batch); }
                    catch (Exception e) { Console.WriteLine($"{Path.GetFileName(f)}: {e.Message}"); }
                }
            }
            loader.Exec.Close();
        }

        public static IEnumerable<string> SplitGo(string text)
        {
            var sb = new System.Text.StringBuilder();
            foreach (var line in text.Replace("\r\n", "\n").Split('\n'))
            {
                if (line.Trim().Equals("GO", StringComparison.OrdinalIgnoreCase))
                {
                    if (sb.ToString().Trim().Length > 0) yield return sb.ToString();
                    sb.Clear();
                }
                else sb.Append(line).Append('\n');
            }
            if (sb.ToString().Trim().Length > 0) yield return sb.ToString();
        }
    }
}
