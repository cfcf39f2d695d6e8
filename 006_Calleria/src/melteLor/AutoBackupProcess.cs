/*
 * Runs a timer-driven SQL Server backup cycle that alternates full and differential backups inside
 * one folder per weekday. checkAutoBackupProcess reads the server's backup settings and looks at
 * the newest Full_ and Incremental_ zip files in today's weekday folder to decide whether a backup
 * is due. If one is due, it starts a thread running AutoBackup.TakeBackup; otherwise it restarts
 * the timer itself. TakeBackup writes one .bak per listed database under a database lock, zips all
 * .bak files when disk space allows, and then deletes that run's .bak files. The timer is
 * restarted only once a decision is reached or a backup ends, so no new check is scheduled while a
 * backup thread is still working.
 */
namespace melteLor
{
    using System;
    using System.Linq;
    using System.Data;
    using System.Threading;
    using System.IO;
    using Calleria.Tools.Common;
    using Calleria.Activation;
    public class AutoBackupProcess
    {
        Log lv_Log = new Log();

        /// <summary>
        /// Expects the caller's timer to be stopped. It is started again after a no-backup
        /// decision, in the catch block, or by TakeBackup after a backup. It is not started on the
        /// two early returns, taken when no matching settings row exists or auto-backup is off.
        /// </summary>
        public void checkAutoBackupProcess(System.Timers.Timer arg_AutoBackupTimer)
        {
            try
            {
                DataView ldv_AutobackupSettingSetting = new databaseConSetting().getDatabaseBackupSetting(true);
                // Keeps only server rows for this machine's system ID; only the first remaining
                // row is read below.
                ldv_AutobackupSettingSetting.RowFilter = "Bs_isServer=1 and bs_system_id='" + NewVersionSystemID.get() + "'";
                if (ldv_AutobackupSettingSetting.Count.Equals(0))
                {
                    ldv_AutobackupSettingSetting.Dispose();
                    return;
                }
                Boolean lv_AutoBackup = Convert.ToBoolean(ldv_AutobackupSettingSetting[0]["Bs_autobackup"]);
                Boolean lv_AutoBackupIncremental = Convert.ToBoolean(ldv_AutobackupSettingSetting[0]["Bs_incremental_backup"]);
                double lv_AutoBackupIntervel = Convert.ToDouble(ldv_AutobackupSettingSetting[0]["bs_autobackup_intervel"]);
                double lv_AutoBackupIncrementalIntervel = Convert.ToDouble(ldv_AutobackupSettingSetting[0]["Bs_incremental_backup_interval"]);
                if (!lv_AutoBackup)
                {
                    ldv_AutobackupSettingSetting.Dispose();
                    return;
                }
                else
                {
                    // Intervals are stored in hours and converted to seconds so they can be
                    // compared with file ages; zero selects a default. Example: a setting of 3
                    // gives 3*60*60 = 10800 s, while 0 gives 120*60 = 7200 s, which is two hours.
                    if (lv_AutoBackupIntervel.Equals(0))
                    {
                        lv_AutoBackupIntervel = 120 * 60;
                    }
                    else
                    {
                        lv_AutoBackupIntervel = lv_AutoBackupIntervel * 60 * 60;
                    }
                    // The incremental default is 30*60 = 1800 s (30 minutes). A non-zero setting
                    // is read as hours, the same as the full interval.
                    if (lv_AutoBackupIncrementalIntervel.Equals(0))
                    {
                        lv_AutoBackupIncrementalIntervel = 30 * 60;// seconds
                    }
                    else
                    {
                         lv_AutoBackupIncrementalIntervel = lv_AutoBackupIncrementalIntervel * 60 * 60;
                    }
                   
                }

                Boolean lv_autoBackupFull = false;
                Boolean lv_autoBackupIncremental = false;
                string lv_defaultBackupPath = new databaseConSetting().installationPath + "\\Autobackup\\";
                if (!ldv_AutobackupSettingSetting[0]["bs_autobackup_location"].ToString().Trim().Equals(""))
                {
                    lv_defaultBackupPath = ldv_AutobackupSettingSetting[0]["bs_autobackup_location"].ToString();
                }
                // One subfolder per weekday name, for example ...\Monday, so backups rotate over
                // seven folders and each folder is reused a week later.
                lv_defaultBackupPath = lv_defaultBackupPath + "\\" + DateTime.Now.DayOfWeek.ToString();
                if(!Directory.Exists(lv_defaultBackupPath))
                {
                    Directory.CreateDirectory(lv_defaultBackupPath);
                }
                DateTime lv_LastBackupTime = DateTime.Now.Date;
                double datediffHourly = 0;
                double datediffminutly = 0;
                double datediffseconds = 0;

                DirectoryInfo dirInfo = new DirectoryInfo(lv_defaultBackupPath);
                // Only the newest full zip matters; the loop below breaks after its first pass.
                FileInfo[] fileinformation = dirInfo.GetFiles("Full_*.zip").OrderByDescending(p => p.LastWriteTime).ToArray();
                if (fileinformation.Length.Equals(0))
                {
                    lv_autoBackupFull = true;
                }
                else
                {
                    foreach(FileInfo i in fileinformation)
                    {
                        lv_LastBackupTime = i.LastWriteTime;
                        DateTime FileDate = i.LastWriteTime.Date;
                        DateTime DateNow = (DateTime.Now).Date;
                        TimeSpan diff = DateNow - FileDate;
                        datediffHourly = (DateTime.Now - i.LastWriteTime).TotalHours;
                        datediffminutly = (DateTime.Now - i.LastWriteTime).TotalMinutes;
                        datediffseconds = (DateTime.Now - i.LastWriteTime).TotalSeconds;
                        // A full zip dated before today means this weekday folder still holds last
                        // week's cycle, so a new full backup is due. Otherwise a full backup is
                        // due once the newest full zip is older than the full interval, for
                        // example written 7300 s ago against 7200 s.
                        if (diff.TotalDays > 0)
                        {
                            lv_autoBackupFull = true; 
                        }
                        else if (lv_AutoBackupIntervel < datediffseconds)
                        {
                            lv_autoBackupFull = true;
                        }
                        break;
                    }
                  
                }
                if (lv_autoBackupFull)
                {
                    if (dirInfo.GetFiles().Length > 0)
                    {
                        // A new full backup first empties the weekday folder, removing the old
                        // full zip and every incremental chained to it, so incremental numbering
                        // restarts at 1.
                        Array.ForEach(Directory.GetFiles(lv_defaultBackupPath), delegate(String path) { File.Delete(path); });
                    }
                }
                else
                {
                    dirInfo = new DirectoryInfo(lv_defaultBackupPath);
                    fileinformation = dirInfo.GetFiles("Incremental_*.zip").OrderByDescending(p => p.LastWriteTime).ToArray();
                    if (fileinformation.Length.Equals(0))
                    {
                        // With no incremental zip yet, age is measured from the newest full zip's
                        // write time, which was captured in lv_LastBackupTime above.
                        datediffHourly = (DateTime.Now - lv_LastBackupTime).TotalHours;
                        datediffminutly = (DateTime.Now - lv_LastBackupTime).TotalMinutes;
                        datediffseconds = (DateTime.Now - lv_LastBackupTime).TotalSeconds;
                        if (lv_AutoBackupIncrementalIntervel < datediffseconds)
                        {
                            lv_autoBackupIncremental = true;
                        }
                    }
                    else
                    {
                        foreach (FileInfo i in fileinformation)
                        {
                            datediffHourly = (DateTime.Now - i.LastWriteTime).TotalHours;
                            datediffminutly = (DateTime.Now - i.LastWriteTime).TotalMinutes;
                            datediffseconds = (DateTime.Now - i.LastWriteTime).TotalSeconds;
                            // Example: with the default of 1800 s, an incremental zip written 1900
                            // s ago makes an incremental backup due; one written 1000 s ago does
                            // not.
                            if (lv_AutoBackupIncrementalIntervel < datediffseconds)
                            {
                                lv_autoBackupIncremental = true;
                            }
                            break;
                        }
                    }
                }
                if ((lv_autoBackupFull || lv_autoBackupIncremental))
                {
                    // The backup runs on its own thread so this callback returns at once, and
                    // TakeBackup takes over restarting the timer.
                    Thread lv_postThread = new Thread(() => new AutoBackup().TakeBackup(arg_AutoBackupTimer, lv_autoBackupIncremental));
                    lv_postThread.Start();
                }
                else
                {
                    // No backup is due, so the timer is restarted here to schedule the next check.
                    arg_AutoBackupTimer.Start();
                }
            }
            catch (Exception exception)
            {
                // Any failure still restarts the timer before logging, so one bad check does not
                // stop future checks.
                arg_AutoBackupTimer.Start();
                lv_Log.WriteErrorLog(exception);
            }
        }
    }

    public class AutoBackup
    {
        Log log = new Log();
        /// <summary>
        /// Its only outputs are files in the weekday folder, the ini entry and log messages. The
        /// timer is started at the very end, after the lock is released, whether or not the backup
        /// succeeded.
        /// </summary>
        public void TakeBackup(System.Timers.Timer arg_AutoBackupTimer, Boolean autoBackupIncremental)
        {
            short lv_lockSystemstats = 0;
            DataBaseLock lockSystem = null;
            try
            {
                databaseConSetting lv_clsdatabaseConSetting = new databaseConSetting();
                string strSystemName = new common().getCurrentSystemName();

                bool backupFileNameWithDate = false;
                DataView ldv_backupSetting = lv_clsdatabaseConSetting.getDatabaseBackupSetting(false);
                // Unlike the check, this filter ignores the system ID, so the first server row
                // decides the backup location.
                ldv_backupSetting.RowFilter = "Bs_isServer=1";
                
     
                // Uses the same weekday-folder rule as the check, so files land where the check
                // looks. The default here lacks the extra separator, but it resolves to the same
                // directory.
                string ls_backupPath = lv_clsdatabaseConSetting.installationPath + "\\Autobackup\\";
                ls_backupPath = ls_backupPath + DateTime.Now.DayOfWeek.ToString();
                // The SQL Server version number becomes part of every backup file name, for
                // example Sales_15.
                int SQLVersion = SQLDB.Version(lv_clsdatabaseConSetting.ServerName, lv_clsdatabaseConSetting.InstanceName, lv_clsdatabaseConSetting.Port, lv_clsdatabaseConSetting.userName, lv_clsdatabaseConSetting.password);
                if (ldv_backupSetting.Count > 0)
                {
                  
                    if (!ldv_backupSetting[0]["bs_autobackup_location"].ToString().Trim().Equals(""))
                    {
                        ls_backupPath = ldv_backupSetting[0]["bs_autobackup_location"].ToString();
                        ls_backupPath = ls_backupPath + "\\" + DateTime.Now.DayOfWeek.ToString();
                    }
                }
                if (!Directory.Exists(ls_backupPath))
                {
                    Directory.CreateDirectory(ls_backupPath);
                }

                    
                 DataView ldt_databaseList = lv_clsdatabaseConSetting.getDatabaseList();




                string backupFilename = "";
                int incrementalBackupCount = 0;
                System.Random rnd = new System.Random();
                // The lock name is VSTBAKUP plus a random number from 5 to 99, since the upper
                // bound is exclusive. The status returned by start is kept so it can be handed to
                // stop after the try block.
                lockSystem = new DataBaseLock(lv_clsdatabaseConSetting.databaseServer, lv_clsdatabaseConSetting.userName, lv_clsdatabaseConSetting.password, "VSTBAKUP" + rnd.Next(5, 100));
                lv_lockSystemstats = lockSystem.start();
                for (int i = 0; i < ldt_databaseList.Count; i++)
                {
                    string dbname = ldt_databaseList[i]["bsdnl_dbname"].ToString();
                    backupFilename = dbname + "_" + SQLVersion.ToString();
                    if (autoBackupIncremental)
                    {
                        DirectoryInfo dirInfo = new DirectoryInfo(ls_backupPath);
                        FileInfo[] fileinformation = dirInfo.GetFiles("Incremental_*.zip").OrderByDescending(p => p.LastWriteTime).ToArray();
                        // The count comes from existing incremental zips, and none are added
                        // during this loop, so every database in one run gets the same number.
                        // Example: two existing zips give Incremental_3_Sales_15.
                        incrementalBackupCount = fileinformation.Length+1;
                        backupFilename = "Incremental_" + incrementalBackupCount + "_" + backupFilename;
                    }
                    else
                    {
                        backupFilename = "Full_" + backupFilename;
                    }
                    if (backupFileNameWithDate)
                    {
                        backupFilename = backupFilename + "_" + DateTime.Now.Day.ToString() + DateTime.Now.Month.ToString() + DateTime.Now.Year.ToString();
                    }
                    string filewithPath = ls_backupPath + "\\" + backupFilename + ".bak";
                    // The .bak is removed first because the command uses noinit, which appends to
                    // an existing file; deleting it keeps one backup set per file. A failed delete
                    // aborts the whole run through the catch below.
                    if (!deleteBackupFile(filewithPath))
                    {
                        throw new IOException("Unable to delete existing backup file " + filewithPath);
                    }
                    // Escapes ] in the database name and ' in the string literals, so names
                    // containing them keep the command well-formed. The differential option makes
                    // an incremental file hold only the changes since the database's last full
                    // backup.
                    string backupCmd = "backup database [" + dbname.Replace("]", "]]") + "] to  disk = N'" + filewithPath.Replace("'", "''") + "' with " +
                                            (autoBackupIncremental ? " differential, " : "") +
                                            " noformat, noinit, name = N'" + backupFilename.Replace("'", "''") + "', skip, norewind, nounload,  stats = 10";
                    SQLCMD.executeNonQuery(backupCmd, SQLConnection.getServerConnection(1000, ""), 1000);
                }
                ldt_databaseList.Dispose();

                // backupFilename is empty only when the database list had no rows. Otherwise it
                // holds the last database's name, which is reused to name the zip.
                if (!backupFilename.Trim().Equals(""))
                {
                    try
                    {
                        // Records the folder for later lookup; a failure here is ignored so it
                        // cannot block zipping.
                        DBBackupFinderIni.write(BackupIniSectionName.Auto, ls_backupPath);
                    }
                    catch { }
                    double backupTotalSize = getBackupFileTotalSize( backupFileNameWithDate, SQLVersion, ls_backupPath );
                    
                    double totalDriveFreeSpace = new common().getTotalDriveFreeSpaceSize(sizeRetrunType.isKB, System.IO.Path.GetPathRoot(ls_backupPath).ToString());
                    // Requires free space above 125% of the .bak total, both measured in KB.
                    // Example: 800000 KB of backups needs more than 800000 + 200000 = 1000000 KB
                    // free.
                    double backupFileMinSpace = backupTotalSize / 4;
                    double minspace = backupTotalSize + backupFileMinSpace;
                    if (minspace < totalDriveFreeSpace)
                    {
                        // Zips every .bak in the folder into one archive named after the last
                        // database, for example Incremental_3_Sales_15.zip. The next check counts
                        // and dates these zips.
                        sevenZip.zip(lv_clsdatabaseConSetting.installationPath + "\\Zip", ls_backupPath + "\\" + backupFilename + ".zip", ls_backupPath, "*.bak", false);
                        if (File.Exists(ls_backupPath + "\\" + backupFilename + ".zip"))
                        {
                            // The .bak files are deleted only after the zip is seen to exist, so a
                            // failed zip leaves them in place.
                            Boolean isDeleted = deleteBackupFile(backupFileNameWithDate, incrementalBackupCount, SQLVersion, ls_backupPath, autoBackupIncremental);
                        }
                    }
                    else
                    {
                        log.WriteInformationLog("No disk space unable to file zip. Next time unable to take backup database. Please update to System Administrator");
                    }
                }
            }
            catch (Exception Ex)
            {
                log.WriteErrorLog(Ex);
            }
            if (lockSystem != null)
            {
                lockSystem.stop(lv_lockSystemstats);
            }
            arg_AutoBackupTimer.Start();
        }
        /// <summary>
        /// Returns true when the file is absent or was deleted, and false if deletion throws; it
        /// never throws itself.
        /// </summary>
        private bool deleteBackupFile(string deleteFileName)
        {
            try
            {
                if (File.Exists(deleteFileName))
                {
                    File.Delete(deleteFileName);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }
        private double getBackupFileTotalSize(Boolean backupFileNameWithDate, int SQLVersion, string backupPath)
        {
            try
            {
                databaseConSetting lv_clsdatabaseConSetting = new databaseConSetting();
                DataView ldt_databaseList = lv_clsdatabaseConSetting.getDatabaseList();
                string backupFilename = "";

                double Size = 0;
                for (int i = 0; i < ldt_databaseList.Count; i++)
                {
                    string dbname = ldt_databaseList[i]["bsdnl_dbname"].ToString();
                    backupFilename = dbname + "_" + SQLVersion.ToString();
                    if (backupFileNameWithDate)
                    {
                        backupFilename = backupFilename + "_" + DateTime.Now.Day.ToString() + DateTime.Now.Month.ToString() + DateTime.Now.Year.ToString();
                    }
                    if (File.Exists(backupPath + "\\Full_" + backupFilename + ".bak"))
                    {
                        Size = Size + (new FileInfo(backupPath + "\\Full_" + backupFilename + ".bak").Length);
                    }
                    // The wildcard also matches a database whose name ends in this one, so the
                    // part after the count is compared exactly. Example: for Sales,
                    // Incremental_2_Old_Sales_15.bak matches the pattern, but after 2_ it reads
                    // Old_Sales_15.bak, so it is skipped.
                    foreach (string incrementalFile in Directory.GetFiles(backupPath, "Incremental_*_" + backupFilename + ".bak"))
                    {
                        string rest = Path.GetFileName(incrementalFile).Substring("Incremental_".Length);
                        if (rest.Substring(rest.IndexOf('_') + 1).Equals(backupFilename + ".bak", StringComparison.OrdinalIgnoreCase))
                        {
                            Size = Size + (new FileInfo(incrementalFile).Length);
                        }
                    }
                }
                // Converts bytes to KB so the result is in the same unit as the drive free space.
                // On any error it returns 0, which lets the space check pass whenever free space
                // is above zero.
                return Size / 1024;
            }
            catch (Exception Ex)
            {
                log.WriteErrorLog(Ex);
                return 0;
            }
        }
        /// <summary>
        /// Rebuilds the same names TakeBackup used, with the same incremental count, so it removes
        /// only this run's .bak files. A missing file is skipped, and any exception is logged and
        /// returns false.
        /// </summary>
        private Boolean deleteBackupFile(Boolean backupFileNameWithDate, int incrementalCount, int SQLVersion, string backupPath, Boolean autoBackupIncremental)
        {
            try
            {
                databaseConSetting lv_clsdatabaseConSetting = new databaseConSetting();
                DataView ldt_databaseList = lv_clsdatabaseConSetting.getDatabaseList();
                string backupFilename = "";
                for (int i = 0; i < ldt_databaseList.Count; i++)
                {
                    string dbname = ldt_databaseList[i]["bsdnl_dbname"].ToString();
                    backupFilename = dbname + "_" + SQLVersion.ToString();
                    if (autoBackupIncremental)
                    {
                        backupFilename = "Incremental_" + incrementalCount + "_" + backupFilename;
                    }
                    else
                    {
                        backupFilename = "Full_" + backupFilename;
                    }
                    if (backupFileNameWithDate)
                    {
                        backupFilename = backupFilename + "_" + DateTime.Now.Day.ToString() + DateTime.Now.Month.ToString() + DateTime.Now.Year.ToString();
                    }
                    if (File.Exists(backupPath + "\\" + backupFilename + ".bak"))
                    {
                        File.Delete(backupPath + "\\" + backupFilename + ".bak");
                    }
                }
                return true;
            }
            catch (Exception Ex)
            {
                log.WriteErrorLog(Ex);
                return false;
            }
        }
    }
}
