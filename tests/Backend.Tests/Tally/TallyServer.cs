using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Backend.Tests.SqlServer;

namespace Backend.Tests.Tally
{
    /// <summary>
    /// A Tally stand-in of these tests' own (stubs/Tally on a free port, with openCompany open in it); Requests holds
    /// the lines it logs, one per request it answered. The first one also builds the Tally ODBC driver's stand-in
    /// (stubs/TallyOdbc) and registers it for this process in a private odbcinst.ini (ODBCSYSINI, which unixODBC
    /// reads once, at the first ODBC call).
    /// </summary>
    public sealed class TallyServer : IDisposable
    {
        private readonly Process server;
        public readonly int Port;
        public readonly List<string> Requests = new List<string>();

        static TallyServer()
        {
            string output = Path.Combine("bin", "tally-tests" + Environment.GetEnvironmentVariable("BUILD_SLOT"));
            ProcessStartInfo make = new ProcessStartInfo("make", "-C \"" + Path.Combine(StandInServer.Root, "stubs", "TallyOdbc") + "\" OUT=" + output);
            make.UseShellExecute = false;
            make.RedirectStandardOutput = true;
            using (Process p = Process.Start(make))
            {
                p.StandardOutput.ReadToEnd();
                p.WaitForExit();
            }
            Environment.SetEnvironmentVariable("ODBCSYSINI", Path.Combine(StandInServer.Root, "stubs", "TallyOdbc", output));
            TallyOdbc.OdbcMetaData.Register();
        }

        public TallyServer(string openCompany = null)
        {
            Port = StandInServer.FreePort();
            string dll = StandInServer.BuildStub("Tally", "tally-tests", "TallyStandIn.dll");
            ProcessStartInfo info = new ProcessStartInfo("dotnet", "\"" + dll + "\" --port " + Port
                + (openCompany == null ? "" : " --company \"" + openCompany + "\""));
            info.UseShellExecute = false;
            info.RedirectStandardOutput = true;
            server = Process.Start(info);
            string line;
            while ((line = server.StandardOutput.ReadLine()) != null && !line.Contains("listening"))
            {
            }
            new Thread(() =>
            {
                string l;
                while ((l = server.StandardOutput.ReadLine()) != null)
                {
                    lock (Requests) { Requests.Add(l); }
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>The text of each message box shown while the action runs (each is closed as OK would).</summary>
        public static List<string> MessagesOf(Action action)
        {
            List<string> messages = new List<string>();
            FieldInfo text = typeof(MessageBox).GetNestedType("MessageBoxForm", BindingFlags.NonPublic).GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
            using (System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer() { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                    {
                        if (f.GetType() == text.DeclaringType)
                        {
                            messages.Add((string)text.GetValue(f));
                            f.Close();
                        }
                    }
                };
                timer.Start();
                action();
            }
            return messages;
        }

        public void Dispose()
        {
            try { server.Kill(); server.WaitForExit(5000); } catch { }
        }
    }

    /// <summary>The tests of this area share the suite's static settings (GlobalVariables): one at a time.</summary>
    [Xunit.CollectionDefinition("Tally and purchase import")]
    public class TallyCollection
    {
    }
}
