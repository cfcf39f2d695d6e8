// Stand-in for the Windows Firewall COM objects (HNetCfg.FwPolicy2, HNetCfg.FWRule and the older HNetCfg.FwMgr,
// CLSID 304CE942-...) that Calleria.Tools.Common.WindowsFirewall creates by ProgID/CLSID: on Windows the real COM
// types are returned; elsewhere (Mono/Linux has no COM) managed classes implementing the same NetFwTypeLib
// interfaces. Their rules and the firewall on/off state are kept in a file (firewall-rules.txt in the user's
// application-data folder, "WindowsFirewall"), one rule a line: name, direction, protocol, local ports, enabled,
// profiles, action; a rule added is listed by every later policy object, as with the real firewall.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace NetFwTypeLib
{
    public static class FirewallComType
    {
        static readonly Guid fwMgrClsid = Guid.Parse("{304CE942-6E39-40D8-943A-B913C40C9CD4}");

        static bool IsWindows
        {
            get { return Environment.OSVersion.Platform == PlatformID.Win32NT; }
        }

        public static Type GetTypeFromProgID(string progID)
        {
            if (IsWindows)
            {
                return Type.GetTypeFromProgID(progID);
            }
            if (progID.Equals("HNetCfg.FwPolicy2", StringComparison.OrdinalIgnoreCase)) { return typeof(NetFwPolicy2StandIn); }
            if (progID.Equals("HNetCfg.FWRule", StringComparison.OrdinalIgnoreCase)) { return typeof(NetFwRuleStandIn); }
            if (progID.Equals("HNetCfg.FwMgr", StringComparison.OrdinalIgnoreCase)) { return typeof(NetFwMgrStandIn); }
            return null;
        }

        public static Type GetTypeFromCLSID(Guid clsid)
        {
            if (IsWindows)
            {
                return Type.GetTypeFromCLSID(clsid);
            }
            return clsid == fwMgrClsid ? typeof(NetFwMgrStandIn) : null;
        }
    }

    /// <summary>The stored firewall: rules and the on/off state, read and written on each call.</summary>
    static class FirewallStore
    {
        static readonly object sync = new object();

        public static string FilePath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "WindowsFirewall", "firewall-rules.txt"); }
        }

        static List<string> read()
        {
            return File.Exists(FilePath) ? File.ReadAllLines(FilePath).Where(l => l.Length > 0).ToList() : new List<string>();
        }

        static void write(List<string> lines)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            File.WriteAllLines(FilePath, lines.ToArray());
        }

        /// <summary>The firewall is on until it is turned off.</summary>
        public static bool Enabled
        {
            get { lock (sync) { return !read().Contains("enabled\tfalse"); } }
            set
            {
                lock (sync)
                {
                    List<string> lines = read().Where(l => !l.StartsWith("enabled\t")).ToList();
                    lines.Insert(0, "enabled\t" + (value ? "true" : "false"));
                    write(lines);
                }
            }
        }

        public static List<NetFwRuleStandIn> Rules()
        {
            lock (sync)
            {
                return read().Where(l => l.StartsWith("rule\t")).Select(NetFwRuleStandIn.Parse).ToList();
            }
        }

        public static void Add(NetFwRuleStandIn rule)
        {
            lock (sync)
            {
                List<string> lines = read();
                lines.Add(rule.ToLine());
                write(lines);
            }
        }

        /// <summary>Removes the first rule of this name, as INetFwRules.Remove does.</summary>
        public static void Remove(string name)
        {
            lock (sync)
            {
                List<string> lines = read();
                int index = lines.FindIndex(l => l.StartsWith("rule\t") && NetFwRuleStandIn.Parse(l).Name == name);
                if (index >= 0)
                {
                    lines.RemoveAt(index);
                    write(lines);
                }
            }
        }
    }

    public class NetFwRuleStandIn : INetFwRule2
    {
        public NetFwRuleStandIn()
        {
            Name = "";
            LocalPorts = "";
            Protocol = 256;
            Direction = NET_FW_RULE_DIRECTION_.NET_FW_RULE_DIR_IN;
            Profiles = (int)NET_FW_PROFILE_TYPE2_.NET_FW_PROFILE2_ALL;
            Action = NET_FW_ACTION_.NET_FW_ACTION_ALLOW;
        }

        public string Name { get; set; }
        public int Protocol { get; set; }
        public string LocalPorts { get; set; }
        public NET_FW_RULE_DIRECTION_ Direction { get; set; }
        public bool Enabled { get; set; }
        public int Profiles { get; set; }
        public NET_FW_ACTION_ Action { get; set; }

        internal string ToLine()
        {
            return string.Join("\t", "rule", Name.Replace('\t', ' '), (int)Direction, Protocol, LocalPorts, Enabled, Profiles, (int)Action);
        }

        internal static NetFwRuleStandIn Parse(string line)
        {
            string[] f = line.Split('\t');
            return new NetFwRuleStandIn()
            {
                Name = f[1],
                Direction = (NET_FW_RULE_DIRECTION_)int.Parse(f[2]),
                Protocol = int.Parse(f[3]),
                LocalPorts = f[4],
                Enabled = bool.Parse(f[5]),
                Profiles = int.Parse(f[6]),
                Action = (NET_FW_ACTION_)int.Parse(f[7])
            };
        }
    }

    public class NetFwRulesStandIn : INetFwRules
    {
        public void Add(INetFwRule rule)
        {
            INetFwRule2 rule2 = rule as INetFwRule2;
            NetFwRuleStandIn stored = new NetFwRuleStandIn() { Name = rule.Name, LocalPorts = rule.LocalPorts, Direction = rule.Direction };
            if (rule2 != null)
            {
                stored.Protocol = rule2.Protocol;
                stored.Enabled = rule2.Enabled;
                stored.Profiles = rule2.Profiles;
                stored.Action = rule2.Action;
            }
            FirewallStore.Add(stored);
        }

        public void Remove(string Name)
        {
            FirewallStore.Remove(Name);
        }

        /// <summary>A snapshot of the stored rules, so a rule may be removed while the list is walked.</summary>
        public IEnumerator GetEnumerator()
        {
            return FirewallStore.Rules().GetEnumerator();
        }
    }

    public class NetFwPolicy2StandIn : INetFwPolicy2
    {
        public int CurrentProfileTypes
        {
            get { return (int)NET_FW_PROFILE_TYPE2_.NET_FW_PROFILE2_PRIVATE; }
        }

        public INetFwRules Rules
        {
            get { return new NetFwRulesStandIn(); }
        }
    }

    public class NetFwProfileStandIn : INetFwProfile
    {
        public bool FirewallEnabled
        {
            get { return FirewallStore.Enabled; }
            set { FirewallStore.Enabled = value; }
        }
    }

    public class NetFwPolicyStandIn : INetFwPolicy
    {
        public INetFwProfile CurrentProfile
        {
            get { return new NetFwProfileStandIn(); }
        }
    }

    public class NetFwMgrStandIn : INetFwMgr
    {
        public INetFwPolicy LocalPolicy
        {
            get { return new NetFwPolicyStandIn(); }
        }
    }
}
