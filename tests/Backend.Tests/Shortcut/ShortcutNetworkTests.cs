using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Backend.Tests.Tools;
using Calleria.Shortcut;
using Calleria.Tools.Common;
using Xunit;

namespace Backend.Tests.Shortcut
{
    public class ShortcutNetworkTests
    {
        [Fact]
        public void PortListenerAddsTheFirewallRulesOfAProductPortAndListsThem()
        {
            using (ToolsDatabase db = new ToolsDatabase())
            {
                // ServerIIS moved to a port of its own that something listens on; no rule names that port yet.
                TcpListener iis = new TcpListener(IPAddress.Loopback, 0);
                iis.Start();
                string port = ((IPEndPoint)iis.LocalEndpoint).Port.ToString();
                string setup = Path.Combine(db.InstallPath, "SetupConfig.ini");
                File.WriteAllText(setup, File.ReadAllText(setup).Replace("ServerIISPort=9293", "ServerIISPort=" + port));
                try
                {
                    Assert.False(new WindowsFirewall().CheckRuleName("DORREZO_IISTCP", port, WindowsFirewall.RuleType.inBound, WindowsFirewall.RuleProtocol.TCP));
                    using (PortListener form = new PortListener())
                    {
                        form.Show();
                        DataTable ports = (DataTable)((DataGridView)ToolsDatabase.Field(form, "dgv_Port")).DataSource;
                        DataRow iisRow = ports.Rows.Cast<DataRow>().Single(r => r["Service Name"].ToString() == "Server IIS");
                        Assert.Equal(port, iisRow["Assign Port"]);
                        Assert.True((bool)iisRow["Port Listener"]);
                        Assert.Equal("", iisRow["ErrorLog"]);
                        Assert.True(new[] { "Firewall Inbound TCP", "Firewall Inbound UDP", "Firewall Outbound TCP", "Firewall Outbound UDP" }.All(c => (bool)iisRow[c]));
                        LinkLabel status = (LinkLabel)ToolsDatabase.Field(form, "lnklbl_FirewallStatus");
                        Assert.Equal("Firewall Current Status is ON", status.Text);

                        // The status link turns the firewall off through netsh (stubs/Firewall/netsh.exe on the PATH), then on again.
                        string repo = AppDomain.CurrentDomain.BaseDirectory;
                        while (!File.Exists(Path.Combine(repo, "Backend.sln"))) { repo = Path.GetDirectoryName(repo.TrimEnd('/')); }
                        string path = Environment.GetEnvironmentVariable("PATH");
                        Environment.SetEnvironmentVariable("PATH", Path.Combine(repo, "stubs", "Firewall") + ":" + path);
                        try
                        {
                            ToolsDatabase.Call(form, "LinkLabel_LinkClicked", status, new LinkLabelLinkClickedEventArgs(status.Links[0]));
                            Assert.Equal("Firewall Current Status is OFF", status.Text);
                            ToolsDatabase.Call(form, "LinkLabel_LinkClicked", status, new LinkLabelLinkClickedEventArgs(status.Links[0]));
                            Assert.Equal("Firewall Current Status is ON", status.Text);
                        }
                        finally
                        {
                            Environment.SetEnvironmentVariable("PATH", path);
                        }
                    }
                    Assert.True(new WindowsFirewall().CheckRuleName("DORREZO_IISTCP", port, WindowsFirewall.RuleType.outBound, WindowsFirewall.RuleProtocol.TCP));
                }
                finally
                {
                    iis.Stop();
                    new WindowsFirewall().DeleteFirewallRules("DORREZO_IISTCP");
                    new WindowsFirewall().DeleteFirewallRules("DORREZO_IISUDP");
                }
            }
        }
    }
}
