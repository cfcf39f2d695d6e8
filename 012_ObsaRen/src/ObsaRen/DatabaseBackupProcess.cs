/*
 * Runs one full database backup pass. A static lock and a global busy flag let only one pass run
 * at a time. Each listed database that is not excluded is then backed up to a .bak file in the
 * ServerIIS\backupdb folder, and those files are zipped into backupbrief\systemwisebackup.zip.
 * Each row of database_backup_system_registry then gets a fresh timestamp and a matching entry in
 * backupbrief\clientsystem.txt. Progress text is kept in ServerIISGlobal.BackupProcessMessage,
 * which a rejected concurrent call reports back, and a stage's errors stop the pass before the
 * next stage.
 */
using System;
using System.Data;
using Calleria.Tools.Common;
using Calleria.Activation;
using System.IO;
using System.Collections.Generic;

namespace ObsaRen
{
    public class DatabaseBackupProcess
    {
        /// <summary>
        /// Static, so the check and set of the shared busy flag below are atomic across every
        /// instance and caller in the process.
        /// </summary>
        private static readonly object startLock = new object();

        /// <summary>
        /// Any failure is written to dbsr_backup_log and the error log instead of being thrown; the
        /// finally block clears the busy flag and message of the pass this call started.
        /// </summary>
        public void start()
        {
            // Set in the same statement as the busy flag; it stays false if the call is rejected
            // or fails before that point.
            bool started = false;
            try
            {
                // A second call while a pass is running throws into the outer catch, which logs it
                // to the registry; the running pass keeps its flag.
                lock (startLock)
                {
                    if (ServerIISGlobal.BackupProcessStarted)
                    {
                        // The message reflects the running pass's current stage, e.g. the zipping
                        // text once that stage begins; a blank message falls back to the default
                        // text.
                        throw new Exception(ServerIISGlobal.BackupProcessMessage.Trim().Equals("") ? "Database backup going on....." : ServerIISGlobal.BackupProcessMessage);
                    }
                    ServerIISGlobal.BackupProcessStarted = started = true;
                    ServerIISGlobal.BackupProcessMessage = "Database backup going on.....";
                }

                // Runs before any ProjectGlobalVariable path or SQL setting is read below.
                ServerIISGlobal.setProjectGlobalVariable();

                NewVersionSystemID.get();

                // There is no where clause, so the log is cleared on every registry row and
                // afterwards holds only this run's error, if any.
                SQLCMD.executeNonQuery("update database_backup_system_registry set dbsr_backup_log=''", SIISSQLCommon.getSqlConnection(""), 500);

                string filterpath = ProjectGlobalVariable.ApplicationPath + "\\ServerIIS\\backupdb";
                if (!Directory.Exists(filterpath))
                {
                    Directory.CreateDirectory(filterpath);
                }

                databaseConSetting dcs = new databaseConSetting();
                DataTable dt = dcs.getDatabaseListFromSysDatabases(NewVersionSystemID.get());
                int tot = dt.Rows.Count;

                // An empty list ends the pass through the outer catch, which writes this text to
                // the error log and to every registry row.
                if (tot.Equals(0)) { throw new Exception("No records database in sql"); }

                // Deletes .bak files left in the folder, matching the extension in any case. The
                // zip step below takes every *.bak here, so leftovers would be packed with this
                // run's files. Any delete failure is ignored.
                try
                {
                    FileInfo[] files = new DirectoryInfo(filterpath).GetFiles();
                    foreach (FileInfo file in files)
                    {
                        if (file.Extension.ToLower().Equals(".bak"))
                        {
                            file.Delete();
                        }
                    }
                }
                catch (Exception) { }

                // Paths returned by each backup call, removed one by one once the zip exists.
                List<string> backupFilePath = new List<string>();
                // Built as text and parsed again later, e.g. 2024-03-05 14:07:09.042.
                string currentTS = DateTime.Now.Year.ToString("####") + "-" + DateTime.Now.Month.ToString("0#") + "-" + DateTime.Now.Day.ToString("0#") + " " + DateTime.Now.Hour.ToString("0#") + ":" + DateTime.Now.Minute.ToString("0#") + ":" + DateTime.Now.Second.ToString("0#") + "." + DateTime.Now.Millisecond.ToString("00#");
                // Collects one message per failed database, newline-separated: "A failed" then "B
                // failed" gives two lines. A failure does not stop the remaining databases, but
                // any message at all ends the pass before zipping.
                string error = "";
                foreach (DataRow dr in dt.Rows)
                {
                    string filePath = "";
                    try
                    {
                        string SqlDBName = dr["dbname"].ToString();
                        string convertDBName = SqlDBName;
                        string dbtype = dr["dbtype"].ToString();
                        // A non-numeric or empty value throws here and is recorded for this
                        // database like a backup failure.
                        int dbarchbackupmonthcount = Convert.ToInt32(dr["dbarchbackupmonthcount"].ToString());
                        bool excludedDB = false;
                        // The match is case-sensitive: dbtype "Arch" with count 0 is skipped,
                        // while "Arch" with count 3 or any other dbtype is backed up.
                        if (dbtype.Equals("Arch") && dbarchbackupmonthcount.Equals(0))
                        {
                            excludedDB = true;
                        }
                        if (!excludedDB)
                        {
                            // The same name fills both name arguments; the returned path is
                            // tracked for deletion after zipping.
                            filePath = SQLDB.NormalTakeBackup(ProjectGlobalVariable.SQLServerName, ProjectGlobalVariable.SQLInstanceName, ProjectGlobalVariable.SQLPort, ProjectGlobalVariable.SQLUserId, ProjectGlobalVariable.SQLPassword, SqlDBName, filterpath, convertDBName, false, "VSTDBMaintain-");
                            try
                            {
                                // Repeated for each database with the same folder; a failure to
                                // write it is ignored and does not count as a backup error.
                                DBBackupFinderIni.write(BackupIniSectionName.IISServer, filterpath);
                            }
                            catch
                            {

                            }
                            backupFilePath.Add(filePath);
                        }
                    }
                    catch (Exception ex)
                    {
                        if (error.Trim().Length > 0) { error += System.Environment.NewLine; }
                        error += ex.Message;
                    }
                }

                if (error.Trim().Length > 0)
                {
                    // Quotes are doubled to keep the message inside the SQL literal, and the
                    // message goes to every registry row. The return still runs the finally block,
                    // so the busy flag is cleared, and the .bak files made so far stay in the
                    // folder.
                    SQLCMD.executeNonQuery("update database_backup_system_registry set dbsr_backup_log='Process for create database backup error message is " + error.Replace("'", "''") + "'", SIISSQLCommon.getSqlConnection(""), 500);
                    return;
                }

                error = "";
                string backupZipFileName = string.Empty,
                    backupBriefPath = string.Empty;
                try
                {
                    // A concurrent start call now reports this text instead of the backup text.
                    ServerIISGlobal.BackupProcessMessage = "Database backup file ziping process going on....";
                    backupBriefPath = filterpath + Path.DirectorySeparatorChar + "backupbrief";
                    if (!Directory.Exists(backupBriefPath))
                    {
                        Directory.CreateDirectory(backupBriefPath);
                    }

                    // The system list is removed here and rebuilt below from the registry once the
                    // zip exists.
                    string iniFile = backupBriefPath + Path.DirectorySeparatorChar + "clientsystem.txt";
                    if (File.Exists(iniFile))
                    {
                        File.Delete(iniFile);
                    }
                    // Packs every *.bak from filterpath into backupbrief\systemwisebackup.zip,
                    // passing ApplicationPath\Zip as the first argument; a thrown error is
                    // recorded and stops the pass.
                    sevenZip.zip(ProjectGlobalVariable.ApplicationPath + "\\Zip", backupBriefPath + "\\systemwisebackup.zip", filterpath, "*.bak", false);
                }
                catch (Exception ex)
                {
                    if (error.Trim().Length > 0) { error += System.Environment.NewLine; }
                    error += ex.Message;
                }

                if (error.Trim().Length > 0)
                {
                    SQLCMD.executeNonQuery("update database_backup_system_registry set dbsr_backup_log='Process for create zip file error message is " + error.Replace("'", "''") + "'", SIISSQLCommon.getSqlConnection(""), 500);
                    return;
                }

                // If the zip is absent without an exception, the .bak files stay and the registry
                // and system list are left untouched.
                if (File.Exists(backupBriefPath + "\\systemwisebackup.zip"))
                {
                    ServerIISGlobal.BackupProcessMessage = "Backup file alocated to client system process going on....";
                    // Each .bak made in this run is deleted now that the zip holds them.
                    foreach (string fpath in backupFilePath)
                    {
                        if (File.Exists(fpath))
                        {
                            File.Delete(fpath);
                        }
                    }
                    // Read without locks; one row per registered system.
                    DataTable dtbackupFileLocation = SQLDT.dataTable("select dbsc_backup_excluded, dbsr_id, dbsr_system_id, dbsr_system_name, dbsr_backup_ts, dbsr_backup_log, dbsr_backup_file_in_server_location, dbsr_backup_download_ts, dbsr_backup_download_location, dbsr_backup_download_log from database_backup_system_registry  as dbsr with(nolock)", SIISSQLCommon.getSqlConnection(""), 500);
                    List<string> sqlcmds = new List<string>();
                    IniFile ini = new IniFile(backupBriefPath + Path.DirectorySeparatorChar + "clientsystem.txt");
                    foreach (DataRow dr in dtbackupFileLocation.Rows)
                    {
                        // The bit column reads as "True" or "False"; a null value gives an empty
                        // string, which throws and ends the pass through the outer catch.
                        bool excludedSystem = Convert.ToBoolean(dr["dbsc_backup_excluded"].ToString());
                        long id = Convert.ToInt64(dr["dbsr_id"].ToString());
                        string systemID = dr["dbsr_system_id"].ToString();
                        string systemName = dr["dbsr_system_name"].ToString();

                        // The same edits are queued in sqlcmds, which the loop below runs on the registry.
                        dr["dbsr_backup_file_in_server_location"] = "";
                        // Every row gets the same timestamp; style 121 in the SQL matches the
                        // yyyy-mm-dd hh:mi:ss.mmm text built above.
                        dr["dbsr_backup_ts"] = Convert.ToDateTime(currentTS);
                        sqlcmds.Add("update database_backup_system_registry set dbsr_backup_file_in_server_location='', dbsr_backup_ts=convert(datetime, '" + currentTS + "', 121) where dbsr_id=" + id);

                        // Three keys per system in the System section, e.g. system id 7 gives
                        // 7_Name, 7_Downloaded and 7_Excluded; Downloaded is reset to No on each
                        // pass.
                        ini.Write(systemID + "_Name", systemName, "System");
                        ini.Write(systemID + "_Downloaded", "No", "System");
                        ini.Write(systemID + "_Excluded", (excludedSystem ? "Yes" : "No"), "System");
                    }

                    // The updates run only after every system was written to the list; a failing
                    // update ends the pass in the outer catch and skips the remaining ones.
                    foreach (string q in sqlcmds)
                    {
                        SQLCMD.executeNonQuery(q, SIISSQLCommon.getSqlConnection(""), 500);
                    }
                }
                // Removes a zip of this name from the backup folder itself, if one is present; the
                // zip made above lies in backupbrief.
                if (File.Exists(filterpath + "\\systemwisebackup.zip"))
                {
                    File.Delete(filterpath + "\\systemwisebackup.zip");
                }
            }
            catch (Exception ex)
            {
                // Logs first, then tries to put the message on every registry row; a failing
                // registry write is logged in turn rather than thrown.
                new Log().WriteServerIISBackupErrorLog("DatabaseBackupProcess.Start", ex);
                try
                {
                    SQLCMD.executeNonQuery("update database_backup_system_registry set dbsr_backup_log='" + ex.Message.Replace("'", "''") + "'", SIISSQLCommon.getSqlConnection(""), 500);
                }
                catch (Exception e1)
                {
                    new Log().WriteServerIISBackupErrorLog("DatabaseBackupProcess.Start", e1);
                }
            }
            finally
            {
                // Also reached after the early returns on backup or zip errors.
                if (started)
                {
                    ServerIISGlobal.BackupProcessStarted = false;
                    ServerIISGlobal.BackupProcessMessage = "";
                }
            }
        }
    }
}
