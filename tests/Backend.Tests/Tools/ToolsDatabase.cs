using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Backend.Tests.SqlServer;
using GarreDor.Common;

namespace Backend.Tests.Tools
{
    /// <summary>
    /// The tools' install folder for a test: a SQL Server stand-in of its own, and the shipped Config.ini and
    /// SetupConfig.ini pointing at it (GlobalVariables reads them from this folder).
    /// </summary>
    public sealed class ToolsDatabase : IDisposable
    {
        public readonly StandInServer Server;
        public readonly string InstallPath;

        public ToolsDatabase(bool isServer = true, int browserPort = 0)
        {
            Server = new StandInServer(browserPort);
            string root = StandInServer.Root;
            InstallPath = Path.Combine(Path.GetTempPath(), "tools-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(InstallPath);
            Directory.CreateDirectory(Path.Combine(InstallPath, "Log"));
            // The port goes with the server name: some of the tools' SQLDB calls take no port argument.
            string config = File.ReadAllText(Path.Combine(root, "config", "Config.ini"))
                .Replace("ServerName=127.0.0.1", "ServerName=127.0.0.1," + Server.Port)
                .Replace("SqlPort=1433", "SqlPort=")
                .Replace("IsServer=1", "IsServer=" + (isServer ? "1" : "0"));
            File.WriteAllText(Path.Combine(InstallPath, "Config.ini"), config);
            File.Copy(Path.Combine(root, "config", "SetupConfig.ini"), Path.Combine(InstallPath, "SetupConfig.ini"));
            GlobalVariables.SubApplicationName = GlobalVariables.SubApplicationPropertiesName.Calleria_Server;
            GlobalVariables.SubApplicationInstallationPath = InstallPath;
            GlobalVariables.ConnectionString = "";
            GlobalVariables.ReadINI();
        }

        /// <summary>
        /// A file the build puts beside a program (projectFolder: its project's folder in the repository; file: its path
        /// there, as Zip/7z.exe or Bin/Calleria.ProcessWindow.exe), copied into an install folder as the setup lays the
        /// program's folder out.
        /// </summary>
        public static void CopyProgramFile(string installPath, string projectFolder, string file)
        {
            string bin = Path.Combine(StandInServer.Root, projectFolder, "bin", Environment.GetEnvironmentVariable("BUILD_SLOT") ?? "", "Debug");
            Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(installPath, file)));
            File.Copy(Path.Combine(bin, file), Path.Combine(installPath, file));
        }

        /// <summary>
        /// The desktop's opener that stubs/ShellOpen hands files and folders to (xdg-open), for a test: one first on the
        /// PATH that keeps each path it is given instead of opening it.
        /// </summary>
        public sealed class Opener : IDisposable
        {
            private readonly string folder = Path.Combine(Path.GetTempPath(), "opener-" + Guid.NewGuid().ToString("N"));
            private readonly string path = Environment.GetEnvironmentVariable("PATH");

            public Opener()
            {
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, "xdg-open"), "#!/bin/sh\necho \"$1\" >> \"" + folder + "/opened\"\n");
                System.Diagnostics.Process.Start("chmod", "+x \"" + Path.Combine(folder, "xdg-open") + "\"").WaitForExit();
                Environment.SetEnvironmentVariable("PATH", folder + ":" + path);
            }

            /// <summary>The paths handed to the opener (its start does not wait for it: waits a while for the first).</summary>
            public string[] Opened()
            {
                string opened = Path.Combine(folder, "opened");
                for (int i = 0; i < 100 && !(File.Exists(opened) && File.ReadAllText(opened).EndsWith("\n")); i++) { System.Threading.Thread.Sleep(100); }
                return File.Exists(opened) ? File.ReadAllLines(opened) : new string[0];
            }

            public void Dispose()
            {
                Environment.SetEnvironmentVariable("PATH", path);
                try { Directory.Delete(folder, true); } catch { }
            }
        }

        public void Execute(string sql, string database = "calleria")
        {
            using (SqlConnection con = new SqlConnection(Server.ConnectionString(database)))
            {
                con.Open();
                new SqlCommand(sql, con).ExecuteNonQuery();
            }
        }

        public DataTable Query(string sql, string database = "calleria")
        {
            using (SqlConnection con = new SqlConnection(Server.ConnectionString(database)))
            {
                con.Open();
                DataTable dt = new DataTable();
                dt.Load(new SqlCommand(sql, con).ExecuteReader());
                return dt;
            }
        }

        /// <summary>A private field or method of a tool's form (the tests drive the form as its buttons do).</summary>
        public static object Field(object target, string name)
        {
            return target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        public static void SetField(object target, string name, object value)
        {
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).SetValue(target, value);
        }

        public static object Call(object target, string name, params object[] args)
        {
            return target.GetType().GetMethod(name, BindingFlags.Instance | BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
        }

        /// <summary>
        /// Mono's WinForms posts every completion (BackgroundWorker, WebClient) to one control, made on the first thread
        /// that made a control; xunit may run a test on another thread, whose DoEvents would not see them: they go to a
        /// control of this thread.
        /// </summary>
        public static void PostCompletionsToThisThread()
        {
            Control marshal = new Control();
            marshal.CreateControl();
            typeof(WindowsFormsSynchronizationContext).GetField("invoke_control", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, marshal);
        }

        /// <summary>
        /// Closes the message boxes and dialogs a tool opens while a test drives it (answers them as OK/Cancel would),
        /// and keeps their titles. An open-file dialog gets OpenFileName (typed into its file name box, then Open),
        /// when one is given.
        /// </summary>
        public sealed class DialogCloser : IDisposable
        {
            private readonly Timer timer = new Timer() { Interval = 200 };
            public readonly System.Collections.Generic.List<string> Seen = new System.Collections.Generic.List<string>();
            public string OpenFileName;

            public DialogCloser(Form keep)
            {
                PostCompletionsToThisThread();
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToArray())
                    {
                        // Mono's file dialog is a form of its own whose owner is the FileDialog.
                        FieldInfo owner = f.GetType().GetField("owner", BindingFlags.Instance | BindingFlags.NonPublic);
                        if (f.Modal && OpenFileName != null && owner != null && owner.GetValue(f) is FileDialog)
                        {
                            FileDialog dialog = (FileDialog)owner.GetValue(f);
                            Seen.Add(f.Text + ": " + OpenFileName);
                            ComboBox name = (ComboBox)typeof(FileDialog).GetField("fileNameComboBox", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
                            Button open = (Button)typeof(FileDialog).GetField("openSaveButton", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
                            // The folder first, as a user goes to it: Mono's dialog also checks the folder it shows (the last one
                            // used, else ~/Desktop, which may not be there). The file is opened after this tick, so that a
                            // message box of the dialog's own is closed by the next one.
                            name.Text = Path.GetDirectoryName(OpenFileName);
                            open.PerformClick();
                            name.Text = OpenFileName;
                            f.BeginInvoke((Action)open.PerformClick);
                            OpenFileName = null;
                        }
                        else if (f != keep && f.Modal)
                        {
                            FieldInfo message = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                            Seen.Add(f.Text + ": " + (message != null ? message.GetValue(f) : string.Join(" ", f.Controls.Cast<Control>().Select(c => c.Text))));
                            f.Close();
                        }
                    }
                };
                timer.Start();
            }

            public void Dispose()
            {
                timer.Stop();
                timer.Dispose();
            }
        }

        public void Dispose()
        {
            GlobalVariables.SubApplicationName = GlobalVariables.SubApplicationPropertiesName.None;
            GlobalVariables.SubApplicationInstallationPath = "";
            GlobalVariables.ReadINI();
            Server.Dispose();
            try { Directory.Delete(InstallPath, true); } catch { }
        }
    }
}
