/*
 * Downloads a service pack stored as a blob in SQL Server, unpacks it under the install folder and
 * runs the extracted updater, logging each step to a read-only text box and to a log file. The
 * Shown handler does all the work on the UI thread in one loop. That loop runs a second time only
 * when an auto run finds no auto files but does find a server hot pack, and it then switches to
 * hot mode. Every step reports through writeLog, whose file copy uses ServicePackLogPath once
 * Shown has set it. Failures reveal the Close button and turn the log red, and success exits the
 * application.
 */
using System;
using System.Drawing;
using System.Data;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net.Mail;
using System.Net.NetworkInformation;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using System.Data.SqlClient;
using Calleria.Tools.Common;

namespace Calleria.ApplyDownloadServicePack
{
    public partial class AutoServicePackDownloadFromDB : Form
    {
        /// <summary>
        /// Versions shown on the banner buttons; _serverVersion also names the fallback extract
        /// folder.
        /// </summary>
        string _serverVersion = string.Empty;
        string _clientVersion = string.Empty;
        /// <summary>
        /// Chooses the queries, the file and folder names and the updater argument, and the Shown
        /// loop may set it to true partway through a run.
        /// </summary>
        bool _hotSP = false;

        string installPath = string.Empty;
        /// <summary>
        /// Holds the log file and the ServicePack.suc marker; it stays empty until Shown builds it
        /// from installPath.
        /// </summary>
        string ServicePackLogPath = string.Empty;

        /// <summary>
        /// Program passes the second and third command-line arguments here; no work starts until
        /// the form is shown.
        /// </summary>
        public AutoServicePackDownloadFromDB(string serverVersion, string clientVersion, bool hotSP)
        {
            InitializeComponent();
            _serverVersion = serverVersion;
            _clientVersion = clientVersion;
            _hotSP = hotSP;
        }

        /// <summary>
        /// Any resize snaps the window back to 467 by 325, keeping the fixed layout of the docked
        /// panels.
        /// </summary>
        private void AutoServicePackDownloadFromDB_Resize(object sender, EventArgs e)
        {
            this.Width = 467;
            this.Height = 325;
        }

        /// <summary>
        /// The loop body repeats only through the continue below; every other path returns, breaks
        /// or falls into the catch.
        /// </summary>
        private void AutoServicePackDownloadFromDB_Shown(object sender, EventArgs e)
        {
            try
            {
                while (true)
                {
                    this.Left = 0;
                    this.Top = 0;

                    // Hides the bottom panel with the Close button while work runs; each failure
                    // path shows it again.
                    spc_Main.Panel2Collapsed = true;

                    if (_hotSP)
                    { 
                        this.Text = "Hot Service Pack Download";
                        but_Title.Text = "Hot Service Pack";
                    }
                    // Refresh repaints at once, because this long handler blocks the message loop
                    // until it finishes.
                    but_Title.Refresh();
                    but_ServerVersion.Text = "Server Version " + _serverVersion;
                    but_ServerVersion.Refresh();
                    but_ClientVersion.Text = "Client Version " + _clientVersion;
                    but_ClientVersion.Refresh();

                    ConfigIniSetting.setConfigIniSetting("");

                    String serverName = ConfigIniSetting.ServerName;
                    String instanceName = ConfigIniSetting.SqlInstanceName;
                    Int64 port = 0;
                    // TryParse leaves port at 0 on an unparsable value, which drops the port from
                    // the data source below.
                    Int64.TryParse(ConfigIniSetting.SqlPort, out port);

                    installPath = ConfigIniSetting.InstallPath;

                    String databaseName = ConfigIniSetting.SqlDatabaseName;
                    String sqlUserName = ConfigIniSetting.SqlUserId;
                    String sqlPassword = ConfigIniSetting.SqlPassword;
                    // Example: an install path of C:\App gives C:\App\ServicePackLog, created if
                    // missing.
                    ServicePackLogPath = installPath + "\\" + "ServicePackLog";
                    if (!Directory.Exists(ServicePackLogPath))
                    {
                        Directory.CreateDirectory(ServicePackLogPath);
                    }


                    writeLog("Install Path " + installPath, true);

                    // Each missing setting stops the run with the Close button shown and the log
                    // in red.
                    if (serverName == null)
                    {
                        writeLog("Server Name is Null", true);
                        spc_Main.Panel2Collapsed = false;
                        txt_ScriptLog.ForeColor = Color.Red;
                        return;
                    }

                    if (instanceName == null)
                    {
                        writeLog("Instance Name is Null", true);
                        spc_Main.Panel2Collapsed = false;
                        txt_ScriptLog.ForeColor = Color.Red;
                        return;
                    }

                    if (installPath == null)
                    {
                        writeLog("Install Path is Null", true);
                        spc_Main.Panel2Collapsed = false;
                        txt_ScriptLog.ForeColor = Color.Red;
                        return;
                    }

                    writeLog("Started Download " + (_hotSP ? "Hot" : "") + " Service Pack From Database", false);
                    // Blobs are copied in 100-byte chunks through outByte, and DataIndex is the
                    // read offset within the column.
                    int BufferSize = 100;
                    byte[] outByte = new byte[BufferSize];
                    long bytesRead = 0;
                    long DataIndex = 0;

                    string zipFilePath = installPath + "\\" + "autopatch.zip";
                    string extractFolderName = installPath + "\\" + "autopatch";

                    // Hot packs use hotpatch.zip and a hotpatch folder instead of the autopatch
                    // names.
                    if (_hotSP)
                    {
                        zipFilePath = installPath + "\\" + "hotpatch.zip";
                        extractFolderName = installPath + "\\" + "hotpatch";
                    }

                    writeLog("Deleting Previouse " + (_hotSP ? "hotpatch" : "autopatch") + ".zip file", false);
                    if (File.Exists(zipFilePath))
                    {
                        File.Delete(zipFilePath);
                    }

                    writeLog("Deleted Previouse " + (_hotSP ? "hotpatch" : "autopatch") + ".zip file", false);

                    writeLog("Deleting Previouse " + (_hotSP ? "hotpatch" : "autopatch") + " folder", false);
                    // If the old folder cannot be removed, the run carries on and extracts to a
                    // version-suffixed folder instead; for example, server version 5.2 gives
                    // installPath\autopatch_5.2.
                    try
                    {
                        new DelTree(extractFolderName);
                    }
                    catch (Exception delEx)
                    {
                        writeLog("Deleted Previouse " + (_hotSP ? "hotpatch" : "autopatch") + " folder error " + delEx.Message, false);
                        if (_hotSP)
                        {
                            extractFolderName = installPath + "\\" + "hotpatch_" + _serverVersion;
                        }
                        else
                        {
                            extractFolderName = installPath + "\\" + "autopatch_" + _serverVersion;
                        }

                        writeLog("Extract Folder changed. Due to unable to delete the folder. New folder name is " + extractFolderName, false);
                    }

                    writeLog("Deleted Previouse " + (_hotSP ? "hotpatch" : "autopatch") + " folder", false);


                    SqlConnectionStringBuilder cnnStr = new System.Data.SqlClient.SqlConnectionStringBuilder();
                    // Example: server SRV, instance SQL1 and port 1433 give SRV\SQL1,1433; with
                    // port 0 the result is SRV\SQL1.
                    cnnStr.DataSource = serverName + "\\" + instanceName + (port > 0 ? "," + port.ToString() : "");
                    cnnStr.InitialCatalog = databaseName;
                    cnnStr.UserID = sqlUserName;
                    cnnStr.Password = sqlPassword;
                    cnnStr.ConnectTimeout = 0;
                    cnnStr.PersistSecurityInfo = true;
                    try
                    {
                        // GetEntryAssembly can return null in some hosts, and the catch then falls
                        // back to a fixed name.
                        cnnStr.ApplicationName = Assembly.GetEntryAssembly().GetName().Name;
                    }
                    catch
                    {
                        cnnStr.ApplicationName = "GARBEVAN_BELVATO";
                    }


                    SqlConnection cn = new SqlConnection();
                    SqlCommand cmd = null;
                    object filecount = null;
                    object hotfilecount = null;

                    // The auto table is counted only in auto mode; in hot mode filecount stays
                    // null and becomes 0 below.
                    if (!_hotSP)
                    {
                        cn = new System.Data.SqlClient.SqlConnection(cnnStr.ConnectionString);
                        cn.Open();
                        cmd = null;
                        cmd = new SqlCommand("select count(*) from auto_service_pack_files with(nolock)", cn);
                        filecount = cmd.ExecuteScalar();
                        cmd.Dispose();
                        cn.Close();
                        cn.Dispose();
                        cn = null;
                        cmd = null;
                    }

                    // count(*) comes back as a boxed int, so the Equals(0) tests below compare
                    // against int zero.
                    filecount = filecount == null ? 0 : filecount;


                    cn = new System.Data.SqlClient.SqlConnection(cnnStr.ConnectionString);
                    cn.Open();
                    // The server's hot pack row is counted in both modes, because an auto run may
                    // fall back to it.
                    cmd = new SqlCommand("select count(*) from hot_service_pack_applied_system with(nolock) where hspas_isserver=1", cn);
                    hotfilecount = cmd.ExecuteScalar();
                    cmd.Dispose();
                    cn.Close();
                    cn.Dispose();
                    cmd = null;
                    cn = null;

                    hotfilecount = hotfilecount == null ? 0 : hotfilecount;
                     
                    // When neither table has anything to download, the method returns with the
                    // Close panel still collapsed.
                    if (filecount.Equals(0) && hotfilecount.Equals(0 ))
                    {
                        writeLog((_hotSP ? "Hot" : "Auto") + " Servicepack files not found in the table.", true);
                        
                        // Auto Downlaod Abort the Process
                        return;
                    }

                    // Example: in an auto run with an auto count of 0 and a hot count of 2, _hotSP
                    // becomes true and continue restarts the loop, which retitles the form and
                    // switches to the hotpatch names.
                    if (!_hotSP && filecount.Equals(0) && hotfilecount.Equals(0)==false )
                    {
                        
                        _hotSP = hotfilecount.Equals(0) ? false : true;
                        writeLog("Switch to HotPatch due to AutoPatch files not found in the table.", true);
                        continue;
                    }


                    cn = new System.Data.SqlClient.SqlConnection(cnnStr.ConnectionString);
                    cn.Open();
                    if (_hotSP)
                    {
                        // The alias makes the hot column readable as aspf_files, so the one
                        // GetOrdinal call below serves both queries.
                        cmd = new SqlCommand("select hspas_files as aspf_files from hot_service_pack_applied_system with(nolock) where hspas_isserver=1", cn);
                    }
                    else
                    {
                        cmd = new SqlCommand("select aspf_version, aspf_files from auto_service_pack_files with(nolock)", cn);
                    }
                    cmd.CommandType = CommandType.Text;
                    // SequentialAccess streams the blob through GetBytes instead of loading whole
                    // rows; columns must then be read in order, and only aspf_files is read.
                    SqlDataReader dataReader = cmd.ExecuteReader(CommandBehavior.SequentialAccess);

                    int colIndex;
                    while (dataReader.Read())
                    {
                        colIndex = dataReader.GetOrdinal("aspf_files");

                        // Each row reopens zipFilePath with FileMode.Create, so when there are
                        // several rows the file ends up holding the last row's blob.
                        FileStream fs = new FileStream(zipFilePath, FileMode.Create, FileAccess.Write);
                        BinaryWriter bw = new BinaryWriter(fs);
                        // Reset the starting byte for a new BLOB. 
                        DataIndex = 0;

                        // A full chunk means more may follow. Example: a 250-byte blob reads 100
                        // bytes at offset 0, 100 at offset 100, then 50 at offset 200, which ends
                        // the loop, and the final write takes those 50. An exact 200-byte blob
                        // ends with a read of 0, so nothing extra is written.
                        bytesRead = dataReader.GetBytes(colIndex, DataIndex, outByte, 0, BufferSize);
                        while (bytesRead == BufferSize)
                        {
                            bw.Write(outByte);
                            bw.Flush();
                            DataIndex += BufferSize;

                            bytesRead = dataReader.GetBytes(colIndex, DataIndex, outByte, 0, BufferSize);
                        }

                        bw.Write(outByte, 0, (int)bytesRead);
                        bw.Flush();

                        bw.Close();
                        fs.Close();
                    }
                    dataReader.Close();
                    cn.Close();
                    cn.Dispose();
                    cmd = null;
                    cn = null;

                    writeLog("Completed Download " + ((_hotSP) ? "Hot" : "Auto") + " Service Pack From Database", true);

                    writeLog("Started Service Pack Extracting.....", false);
                    // Unpacks the downloaded zip into extractFolderName, passing installPath\Zip
                    // as the first argument.
                    sevenZip.unZip(installPath + "\\" + "Zip", zipFilePath, extractFolderName);

                    writeLog("Service Pack Extracted", true);

                    writeLog("Calleria.ServicePack.exe Execute", true);
                    // Instantiate the Process class
                    System.Diagnostics.Process process = new System.Diagnostics.Process();

                    // Set the absolute path of the file you want
                    process.StartInfo.FileName = extractFolderName + "\\" + "Bin" + "\\" + "Calleria.ServicePack.exe";
                    // Mono runs the program by the path as given: through '\' its folder, with the dlls beside it, is not found
                    if (Path.DirectorySeparatorChar == '/') { process.StartInfo.FileName = process.StartInfo.FileName.Replace('\\', '/'); }
                    // The updater is told which kind of pack it is applying.
                    process.StartInfo.Arguments = _hotSP ? "hotsp" : "autosp";
                    // Start the process
                    process.Start();
                    // Blocks the UI thread until the updater exits, so the marker check below sees
                    // its result.
                    process.WaitForExit();

                    writeLog("Calleria.ServicePack.exe Execute Completed", true);

                    // Only auto packs are checked: the updater must leave ServicePack.suc in
                    // ServicePackLog, or the run is reported as failed and stops.
                    if (!_hotSP)
                    {
                        if (File.Exists(installPath + "\\ServicePackLog" + "\\" + "ServicePack.suc"))
                        {
                            writeLog("ServicePack.suc file found in " + installPath + "\\" + "ServicePackLog", true);
                        }
                        else
                        {
                            spc_Main.Panel2Collapsed = false;
                            txt_ScriptLog.ForeColor = Color.Red;
                            writeLog("Service Pack Status Is Failed.", true);
                            return;
                        }
                    }

                    //Delete success file
                    try
                    {
                        // Removing the marker keeps a later run from reading this run's success; a
                        // failure to delete it is only logged.
                        if (File.Exists(installPath + "\\ServicePackLog" + "\\" + "ServicePack.suc"))
                        {
                            File.Delete(installPath + "\\ServicePackLog" + "\\" + "ServicePack.suc");
                            writeLog("ServicePack.suc file deleted in " + installPath + "\\" + "ServicePackLog", true);
                        }
                    }
                    catch (Exception delSucEx)
                    {
                        writeLog(delSucEx.Message, true);
                    }

                    // Success ends the whole application, not just this form.
                    but_Close_Click(but_Close, new EventArgs());
                    break;
                }
            }
            catch (Exception ex)
            {
                // Any exception restores the window, reveals Close and logs the inner exception if
                // there is one, or else the message plus its stack trace.
                this.WindowState = FormWindowState.Normal;
                spc_Main.Panel2Collapsed = false;
                txt_ScriptLog.ForeColor = Color.Red;
                if (ex.InnerException != null)
                {
                    writeLog(ex.InnerException.ToString(), true);
                }
                else
                {
                    writeLog(ex.Message + System.Environment.NewLine + "Trace ::" + ex.StackTrace, true);
                }
            }
        }

        /// <summary>
        /// Appends the message to the on-screen log, with an extra blank line when doubleNewLine is
        /// true, and appends the bare message to CalleriaApplyDownloadServicePackLog.txt. File
        /// errors are swallowed, so logging never stops the run.
        /// </summary>
        public void writeLog(string message, bool doubleNewLine)
        {
            txt_ScriptLog.AppendText(message);
            txt_ScriptLog.AppendText(System.Environment.NewLine);
            if (doubleNewLine)
                txt_ScriptLog.AppendText(System.Environment.NewLine);
            // Repaints at once, because the callers keep the UI thread busy.
            txt_ScriptLog.Refresh();

            try
            {
                StreamWriter sw = new StreamWriter(ServicePackLogPath + @"\CalleriaApplyDownloadServicePackLog.txt", true);
                sw.WriteLine(message);
                sw.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Shown also calls this directly after a successful run.
        /// </summary>
        private void but_Close_Click(object sender, EventArgs e)
        {
            Application.Exit();
            Application.ExitThread();
        }

        private void AutoServicePackDownloadFromDB_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Every close request is cancelled, so the form cannot be closed from its title bar.
            e.Cancel = true;
        }
    }
}
