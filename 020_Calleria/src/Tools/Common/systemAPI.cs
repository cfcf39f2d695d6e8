using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.AccessControl;
using System.Security.Principal;
using System.ServiceProcess;
using System.Windows.Forms;

namespace Calleria.Tools.Common
{
    /// <summary>
    /// Operating-system helpers the programs call: Windows services, processes, folders, IIS. Where there is no
    /// Windows service manager (Mono/Linux) service status comes from WindowsServiceStandIn (stubs/ServiceController).
    /// </summary>
    public static class systemAPI
    {
        public enum serviceAction
        {
            start,
            stop,
            restart
        }

        /// <summary>
        /// Ends the process with this id (the message windows DORREZOExtendedMessage.ShowWindow starts).
        /// showError=false keeps a failure silent. A process that has already ended is nothing to end: the callers end
        /// the window in their catch and again in finally.
        /// </summary>
        public static void KillTaskFileProcessByID(int processID, bool showError = true)
        {
            try
            {
                if (processID <= 0) { return; }
                Process process = Process.GetProcessById(processID);
                process.Kill();
                process.WaitForExit(5000);
            }
            catch (ArgumentException)
            {
            }
            catch (Exception ex)
            {
                if (showError)
                {
                    MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
        }

        /// <summary>
        /// Starts, stops or restarts a Windows service and waits (up to a minute) for the new state.
        /// </summary>
        public static void WindowsService(string serviceName, serviceAction action)
        {
            if (!WindowsServiceStandIn.IsWindows)
            {
                WindowsServiceStandIn.Control(serviceName, action.ToString());
                return;
            }
            using (ServiceController service = new ServiceController(serviceName))
            {
                TimeSpan timeout = TimeSpan.FromMinutes(1);
                if (action == serviceAction.stop || action == serviceAction.restart)
                {
                    if (service.Status != ServiceControllerStatus.Stopped)
                    {
                        service.Stop();
                        service.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
                    }
                }
                if (action == serviceAction.start || action == serviceAction.restart)
                {
                    service.Refresh();
                    if (service.Status != ServiceControllerStatus.Running)
                    {
                        service.Start();
                        service.WaitForStatus(ServiceControllerStatus.Running, timeout);
                    }
                }
            }
        }

        /// <summary>Restarts a Windows service; a failure comes back in errorMessage ("" when done).</summary>
        public static void RestartWindowsService(string serviceName, out string errorMessage)
        {
            errorMessage = "";
            try
            {
                WindowsService(serviceName, serviceAction.restart);
            }
            catch (Exception ex)
            {
                errorMessage = ex.Message;
            }
        }

        public static bool SQLServiceIsRunning(string serviceName)
        {
            if (!WindowsServiceStandIn.IsWindows)
            {
                return WindowsServiceStandIn.Status(serviceName) == ServiceControllerStatus.Running;
            }
            using (ServiceController service = new ServiceController(serviceName))
            {
                return service.Status == ServiceControllerStatus.Running;
            }
        }

        public static bool SQLServiceIsStoped(string serviceName)
        {
            if (!WindowsServiceStandIn.IsWindows)
            {
                return WindowsServiceStandIn.Status(serviceName) == ServiceControllerStatus.Stopped;
            }
            using (ServiceController service = new ServiceController(serviceName))
            {
                return service.Status == ServiceControllerStatus.Stopped;
            }
        }

        /// <summary>IIS (World Wide Web Publishing Service) start/stop/restart through iisreset.</summary>
        public static void IISService(serviceAction action)
        {
            if (!WindowsServiceStandIn.IsWindows)
            {
                // No IIS (iisreset) here: the sites run on the IIS stand-in (stubs/IISHost), which keeps running.
                return;
            }
            SYSBatFileExecute.IISService(action);
        }

        /// <summary>Throws when IIS (service W3SVC) is not installed.</summary>
        public static void IISServiceIsInstalled()
        {
            if (WindowsServiceStandIn.IsWindows && !ServiceController.GetServices().Any(s => s.ServiceName.Equals("W3SVC", StringComparison.OrdinalIgnoreCase)))
            {
                throw new Exception("IIS service is not installed.");
            }
        }

        /// <summary>Starts IIS (service W3SVC) when it is not running.</summary>
        public static void IISServiceIsRunning()
        {
            if (!SQLServiceIsRunning("W3SVC"))
            {
                WindowsService("W3SVC", serviceAction.start);
            }
        }

        /// <summary>
        /// Creates the folder of a path given as folder + file mask (e.g. "...\Backup\*.*") and returns the folder.
        /// </summary>
        public static string folderCreate(string pathWithFileMask)
        {
            string folder = Path.GetDirectoryName(pathWithFileMask);
            if (!Directory.Exists(folder))
            {
                Directory.CreateDirectory(folder);
            }
            return folder;
        }

        public static string GetSystemDirectory()
        {
            return Environment.SystemDirectory;
        }

        /// <summary>
        /// Runs a program elevated ("runas"); waits for it to end unless processWithoutWait.
        /// </summary>
        public static void excuteRunProcessAsAdministrator(string fileName, string arguments, bool processWithoutWait = false)
        {
            // Mono runs the program by the path as given: through '\' its folder, with the dlls beside it, is not found
            if (Path.DirectorySeparatorChar == '/') { fileName = fileName.Replace('\\', '/'); }
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.UseShellExecute = true;
            startInfo.FileName = fileName;
            startInfo.Arguments = arguments;
            startInfo.Verb = "runas";
            startInfo.WorkingDirectory = Path.GetDirectoryName(fileName) ?? "";
            Process process = Process.Start(startInfo);
            if (!processWithoutWait && process != null)
            {
                process.WaitForExit();
            }
        }

        public static void OpenFolder(string folderPath)
        {
            PrjPrinter.ShellOpen.Start(folderPath);
        }

        /// <summary>Lets the user pick a folder; returns the one given when the dialog is cancelled.</summary>
        public static string OpenFolderBrowserDialog(string selectedPath)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())
            {
                dialog.SelectedPath = selectedPath;
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    return dialog.SelectedPath;
                }
            }
            return selectedPath;
        }

        /// <summary>True when a process of this name (without ".exe") runs.</summary>
        public static bool IsProcessOpen(string processName)
        {
            return Process.GetProcessesByName(processName).Length > 0;
        }

        /// <summary>Installs a .NET service exe with InstallUtil of the running framework.</summary>
        public static void installService(string serviceExePath)
        {
            RunInstallUtil("\"" + serviceExePath + "\"");
        }

        public static void unInstallService(string serviceExePath)
        {
            RunInstallUtil("/u \"" + serviceExePath + "\"");
        }

        static void RunInstallUtil(string arguments)
        {
            string installUtil = Path.Combine(System.Runtime.InteropServices.RuntimeEnvironment.GetRuntimeDirectory(), "InstallUtil.exe");
            excuteRunProcessAsAdministrator(installUtil, arguments, false);
        }

        /// <summary>Gives Everyone full control of the folder (inherited by files and sub-folders).</summary>
        public static void AddDirectorySecurity(string folderPath)
        {
            if (!WindowsServiceStandIn.IsWindows)
            {
                FolderSecurityStandIn.EveryoneFullControl(folderPath, true);
                return;
            }
            DirectoryInfo directory = new DirectoryInfo(folderPath);
            DirectorySecurity security = directory.GetAccessControl();
            security.AddAccessRule(EveryoneFullControl());
            directory.SetAccessControl(security);
        }

        public static void RemoveDirectorySecurity(string folderPath)
        {
            if (!WindowsServiceStandIn.IsWindows)
            {
                FolderSecurityStandIn.EveryoneFullControl(folderPath, false);
                return;
            }
            DirectoryInfo directory = new DirectoryInfo(folderPath);
            DirectorySecurity security = directory.GetAccessControl();
            security.RemoveAccessRule(EveryoneFullControl());
            directory.SetAccessControl(security);
        }

        static FileSystemAccessRule EveryoneFullControl()
        {
            return new FileSystemAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), FileSystemRights.FullControl,
                InheritanceFlags.ContainerInherit | InheritanceFlags.ObjectInherit, PropagationFlags.None, AccessControlType.Allow);
        }

        /// <summary>The ping reply status of a host, or "No reply".</summary>
        public static string PingStatus(string hostNameOrAddress)
        {
            try
            {
                using (Ping ping = new Ping())
                {
                    PingReply reply = ping.Send(hostNameOrAddress, 3000);
                    return reply.Status == IPStatus.Success ? reply.Status.ToString() : "No reply";
                }
            }
            catch (Exception)
            {
                return "No reply";
            }
        }
    }
}
