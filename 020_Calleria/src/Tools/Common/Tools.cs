/*
 * Static helpers for a Windows desktop program: they turn a sequence of objects into a DataTable,
 * detect a second copy of the process, register or remove an entry in the per-user Run key, check
 * for OS version 5.1, and look for a process by name. SYSBatFileExecute controls IIS, Windows
 * services and the user mode of a SQL Server database. It writes a batch file (and, for SQL, a
 * script) into the current directory, then runs it hidden through cmd.exe and blocks until it
 * exits. The classes share no state, and each call rewrites its own fixed-name files.
 */
using System;
using System.Data;
using System.Linq;
using Microsoft.Win32;
using System.Collections.Generic;

namespace Calleria.Tools.Common
{
    public static class LINEQ
    {
        /// <summary>
        /// Builds the columns from the public properties of the first record's runtime type, then
        /// adds one row per record; a null or empty sequence returns a table with no columns and no
        /// rows.
        /// </summary>
        public static DataTable convertToDataTable<T>(this IEnumerable<T> Linqlist)
        {
            DataTable dt = new DataTable();
            System.Reflection.PropertyInfo[] Columns = null;
            if (Linqlist == null) return dt;
            foreach (var Record in Linqlist)
            {
                // Columns are fixed once from the first record, so later records are read through
                // those same PropertyInfo objects.
                if (Columns == null)
                {
                    Columns = Record.GetType().GetProperties();
                    foreach (var GetColumn in Columns)
                    {
                        Type ColType = GetColumn.PropertyType;
                        // DataColumn does not accept Nullable<T> as its type, so an int? property
                        // becomes an int column; null values are stored as DBNull below.
                        if ((ColType.IsGenericType) && (ColType.GetGenericTypeDefinition() == typeof(Nullable<>)))
                        {
                            ColType = ColType.GetGenericArguments()[0];
                        }
                        dt.Columns.Add(new DataColumn(GetColumn.Name, ColType));
                    }

                }
                DataRow dr = dt.NewRow();
                foreach (var GetColumn in Columns)
                {
                    // DataRow cells hold DBNull rather than null for a missing value.
                    dr[GetColumn.Name] = GetColumn.GetValue(Record, null) == null ? DBNull.Value : GetColumn.GetValue(Record, null);
                }
                dt.Rows.Add(dr);
            }
            return dt;
        }
    }
    public static class ApplicationMultiInstance
    {
        /// <summary>
        /// Returns true when more than one process has the current process name, and the count
        /// includes this process; two running copies give a count of 2 and so true.
        /// </summary>
        public static bool isRunning()
        {
            string ProcessName = System.Diagnostics.Process.GetCurrentProcess().ProcessName;
            // Under the Visual Studio hosting process the name contains .vshost, and the check is
            // skipped so a debugging session is never reported as a second instance.
            if (ProcessName.Contains(".vshost"))
            {
                return false;
            }
            int RunningInstanceCount = System.Diagnostics.Process.GetProcessesByName(ProcessName).Length;

            if (RunningInstanceCount > 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
    public static class windowsStartupApplication
    {
        /// <summary>
        /// Writes a value under the current user's Run key so Windows starts the file at logon; the
        /// path is wrapped in quotes so a path with spaces stays one command.
        /// </summary>
        public static void add(string ApplicationName, string fileNameWithLocation)
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
            rk.SetValue(ApplicationName, "\"" + fileNameWithLocation + "\"");
        }
        public static void delete(string ApplicationName)
        {
            RegistryKey rk = Registry.CurrentUser.OpenSubKey("SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);

            // DeleteValue throws when the value is absent, so it is only called once the value is
            // found.
            if (rk.GetValue(ApplicationName) != null)
            {
                rk.DeleteValue(ApplicationName);
            }
        }
    }
    public static class osInfo
    {
        public static bool isXPSystem()
        {
            OperatingSystem os = Environment.OSVersion;

            // Major 5, minor 1 is the version Windows XP reports; any other version returns false.
            if (os.Version.Major.Equals(5) && os.Version.Minor.Equals(1))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
    static class SYSBatFileExecute
    {
        public static void IISService(systemAPI.serviceAction actionFor)
        {
            string outputFile = System.IO.Directory.GetCurrentDirectory() + "\\garbevanIISStartStop.bat";
            
            System.IO.StreamWriter proj = System.IO.File.CreateText(outputFile);

            // Restart and start both write a plain iisreset; the next check is a separate if, so
            // for restart neither of its branches adds a line.
            if (actionFor == systemAPI.serviceAction.restart)
            {
                proj.WriteLine("iisreset");
            }
            if (actionFor == systemAPI.serviceAction.stop)
            {
                proj.WriteLine("iisreset /stop");
            }
            else if (actionFor == systemAPI.serviceAction.start)
            {
                proj.WriteLine("iisreset");
            }
            proj.Flush();
            proj.Close();

            System.Diagnostics.ProcessStartInfo start;

            // /c makes cmd run the batch and then exit, and WaitForExit blocks the caller until
            // the commands finish; no exit code or output is read.
            start = new System.Diagnostics.ProcessStartInfo("cmd.exe", "/c \"" + outputFile + "\"");
            start.CreateNoWindow = true;
            start.UseShellExecute = false;
            System.Diagnostics.Process process = System.Diagnostics.Process.Start(start);
            process.WaitForExit();
            process.Close();

        }
        public static void WindowsService(string ServiceName, systemAPI.serviceAction actionFor)
        {
            string outputFile = System.IO.Directory.GetCurrentDirectory() + "\\garbevanWindowsService.bat";
            
            System.IO.StreamWriter proj = System.IO.File.CreateText(outputFile);

            // Restart writes a stop followed by a start; the next check is a separate if, so only
            // stop or start add a single line there.
            if (actionFor == systemAPI.serviceAction.restart)
            {
                proj.WriteLine("NET STOP " + ServiceName);
                proj.WriteLine("NET START " + ServiceName);
            }
            
            if (actionFor == systemAPI.serviceAction.stop)
            {
                proj.WriteLine("NET STOP " + ServiceName);
            }
            else if (actionFor == systemAPI.serviceAction.start)
            {
                proj.WriteLine("NET START " + ServiceName);
            }
            proj.Flush();
            proj.Close();

            System.Diagnostics.ProcessStartInfo start;
            start = new System.Diagnostics.ProcessStartInfo("cmd.exe", "/c \"" + outputFile + "\"");
            start.CreateNoWindow = true;
            start.UseShellExecute = false;
            System.Diagnostics.Process process = System.Diagnostics.Process.Start(start);
            process.WaitForExit();
            process.Close();

        }
      
        /// <summary>
        /// Writes a batch that runs osql against localhost or localhost\instance, using the SQL
        /// script as input and capturing output to a text file. It then writes the script that
        /// switches the database to single- or multi-user mode and runs the batch.
        /// </summary>
        public static void SQLUserAccess(string SQLInstanceName,string SQLUser, string SQLPassword, string UserAccesDatabaseName, bool SwitchToSingleUser)
        {
            string outputFile = System.IO.Directory.GetCurrentDirectory() + "\\garbevanSQLOutput.txt";
            string outputExec = System.IO.Directory.GetCurrentDirectory() + "\\garbevanSQLUserAccess.bat";
            string outputSQL = System.IO.Directory.GetCurrentDirectory() + "\\garbevanSQLUserAccess.sql";

            string SQLStr = "osql -U " + SQLUser + " -S localhost";
            // An empty or whitespace-only instance name targets the default instance on localhost.
            if (SQLInstanceName.Trim().Length > 0)
            {
                SQLStr = SQLStr + "\\" + SQLInstanceName;
            }
            string sqlCommand = SQLStr + " -i \"" + outputSQL + "\" -o \"" + outputFile + "\"";
            System.IO.StreamWriter proj = System.IO.File.CreateText(outputExec);
            
            proj.WriteLine(sqlCommand);
            proj.Flush();
            proj.Close();

            proj = System.IO.File.CreateText(outputSQL);
            
            proj.WriteLine("USE MASTER");
            proj.WriteLine("GO");

            // The name is upper-cased and bracket-quoted with closing brackets doubled, so my]db
            // becomes [MY]]DB] and stays one identifier in the ALTER DATABASE statement.
            string quotedDatabaseName = "[" + UserAccesDatabaseName.ToUpper().Replace("]", "]]") + "]";
            if(SwitchToSingleUser)
            {
                proj.WriteLine("ALTER DATABASE " + quotedDatabaseName + " SET SINGLE_USER");
                proj.WriteLine("GO");
            }
            else
            {
                proj.WriteLine("ALTER DATABASE " + quotedDatabaseName + " SET MULTI_USER");
                proj.WriteLine("GO");
            }
            proj.Flush();
            proj.Close();

            System.Diagnostics.ProcessStartInfo start;
            start = new System.Diagnostics.ProcessStartInfo("cmd.exe", "/c \"" + outputExec + "\"");
            start.CreateNoWindow = true;
            // UseShellExecute must be false for the environment variable set below to reach the
            // started process.
            start.UseShellExecute = false;
            // osql reads the password from OSQLPASSWORD when -P is not given.
            start.EnvironmentVariables["OSQLPASSWORD"] = SQLPassword;
            System.Diagnostics.Process process = System.Diagnostics.Process.Start(start);
            process.WaitForExit();
            process.Close();

        }
    }

    public class Task
    {
        /// <summary>
        /// Returns true when any running process has exactly this name, which Process reports
        /// without the .exe extension; any exception while listing processes gives false.
        /// </summary>
        public bool taskList(string processName)
        {
            try
            {
                bool isTaskRunning = false;

                System.Diagnostics.Process process = System.Diagnostics.Process.GetProcesses().Where(p => p.ProcessName == processName).FirstOrDefault();

                if (process != null)
                {
                    isTaskRunning = true;
                }
                return isTaskRunning;
            }
            catch
            {
                return false;
            }
        }
    }
}
