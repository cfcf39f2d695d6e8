using System;
using Backend.Tests.SqlServer;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Backend.Tests.Tools;
using Calleria.Shortcut;
using Calleria.Tools.Common;
using Microsoft.Win32;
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
                // The CRM server tests whether the internet IP is static; the CRM stand-in refuses.
                int crmPort = StandInServer.FreePort();
                File.WriteAllText(setup, File.ReadAllText(setup).Replace("ServerIISPort=9293", "ServerIISPort=" + port).Replace("CrmUrl=127.0.0.1:8290", "CrmUrl=127.0.0.1:" + crmPort));
                System.Diagnostics.Process crm = StandInServer.Start("dotnet", "\"" + StandInServer.BuildStub("CRMServer", "tools-tests", "CRMServerStandIn.dll") + "\" --port " + crmPort, "listening");
                try
                {
                    Assert.False(new WindowsFirewall().CheckRuleName("DORREZO_IISTCP", port, WindowsFirewall.RuleType.inBound, WindowsFirewall.RuleProtocol.TCP));
                    using (PortListener form = new PortListener())
                    {
                        form.Show();
                        Assert.Equal("No", ((Label)ToolsDatabase.Field(form, "lbl_InternetIPIsStatic")).Text);
                        DataTable ports = (DataTable)((DataGridView)ToolsDatabase.Field(form, "dgv_Port")).DataSource;
                        DataRow iisRow = ports.Rows.Cast<DataRow>().Single(r => r["Service Name"].ToString() == "Server IIS");
                        Assert.Equal(port, iisRow["Assign Port"]);
                        Assert.True((bool)iisRow["Port Listener"]);
                        Assert.Equal("", iisRow["ErrorLog"]);
                        Assert.True(new[] { "Firewall Inbound TCP", "Firewall Inbound UDP", "Firewall Outbound TCP", "Firewall Outbound UDP" }.All(c => (bool)iisRow[c]));
                        LinkLabel status = (LinkLabel)ToolsDatabase.Field(form, "lnklbl_FirewallStatus");
                        Assert.Equal("Firewall Current Status is ON", status.Text);

                        // The status link turns the firewall off through netsh (stubs/Firewall/netsh.exe on the PATH), then on again.
                        string path = Environment.GetEnvironmentVariable("PATH");
                        Environment.SetEnvironmentVariable("PATH", Path.Combine(StandInServer.Root, "stubs", "Firewall") + ":" + path);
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
                    crm.Kill();
                    crm.WaitForExit(5000);
                    iis.Stop();
                    new WindowsFirewall().DeleteFirewallRules("DORREZO_IISTCP");
                    new WindowsFirewall().DeleteFirewallRules("DORREZO_IISUDP");
                }
            }
        }

        [Fact]
        public void PortListenerShowsTheSqlInstanceNetworkSettingsAndAppliesANewTcpPort()
        {
            // A machine without SQL Server's keys (HKLM is Mono's file registry here): the stand-in's start writes the
            // instance's network keys and the SQL Browser key as SQL Server setup writes them.
            const string instance = @"SOFTWARE\Microsoft\Microsoft SQL Server\MSSQL15.GARBEVAN";
            const string netLib = instance + @"\MSSQLServer\SuperSocketNetLib";
            const string browser = @"SYSTEM\CurrentControlSet\services\SQLBrowser";
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Microsoft\Microsoft SQL Server", false);
            Registry.LocalMachine.DeleteSubKeyTree(browser, false);
            // The stand-in's SQL Browser (UDP 1434) tells SqlClient the port of the panel's instance (localhost\garbevan).
            using (ToolsDatabase db = new ToolsDatabase(true, 1434))
            {
                // Apply's "please wait" window, from the install's Bin as the Shortcut's build lays it out
                ToolsDatabase.CopyProgramFile(db.InstallPath, "013_Calleria/src/Calleria/Shortcut", "Bin/Calleria.ProcessWindow.exe");
                // Connections to localhost\garbevan that failed before (no browser then) leave SqlClient's pool refusing for a while.
                System.Data.SqlClient.SqlConnection.ClearAllPools();
                try
                {
                    using (PortListener form = new PortListener())
                    {
                        form.Show();
                        TextBox log = (TextBox)ToolsDatabase.Field(form, "txtLog");
                        ComboBox port = (ComboBox)ToolsDatabase.Field(form, "cb_SQLPort");
                        CheckBox namedPipes = (CheckBox)ToolsDatabase.Field(form, "chk_SQLNamedPipes");
                        Assert.True(log.Text.Length == 0, log.Text);
                        Assert.Equal(new object[] { db.Server.Port.ToString(), "6263", "1433" }, port.Items.Cast<object>().ToArray());
                        Assert.True(((CheckBox)ToolsDatabase.Field(form, "chk_SQLTCPIP")).Checked);
                        Assert.False(namedPipes.Checked);
                        Assert.Equal("Autometic", ((ComboBox)ToolsDatabase.Field(form, "cb_SQLBrowser")).Text);
                        Assert.Equal("SQL Browser Running", ((Label)ToolsDatabase.Field(form, "label7")).Text);

                        // Apply writes the protocols and the port to the instance's keys, restarts the services and reloads.
                        port.SelectedItem = "6263";
                        namedPipes.Checked = true;
                        ((Button)ToolsDatabase.Field(form, "but_ApplySQLConfig")).PerformClick();
                        Assert.True(log.Text.Length == 0, log.Text);
                        Assert.Equal("6263", port.Items[0]);
                        Assert.True(namedPipes.Checked);
                    }
                    Assert.Equal("6263", Registry.LocalMachine.OpenSubKey(netLib + @"\Tcp\IPAll").GetValue("TcpDynamicPorts"));
                    Assert.Equal(1, Registry.LocalMachine.OpenSubKey(netLib + @"\Np").GetValue("Enabled"));
                }
                finally
                {
                    Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Microsoft\Microsoft SQL Server", false);
                    Registry.LocalMachine.DeleteSubKeyTree(browser, false);
                }
            }
        }
    }
}
