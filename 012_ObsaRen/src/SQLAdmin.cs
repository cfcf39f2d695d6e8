/*
 * Administers the application's SQL Server database through the master catalog with SA
 * credentials: reporting the server version, restoring from a backup file, and writing full or
 * differential backups. Each method builds its connection from a new DatabaseConnetionProperties,
 * switches the builder to master and the SA login, and sends its T-SQL through QueryExecuteObject.
 * Database names go into bracketed identifiers with ] doubled, and into N'...' literals with '
 * doubled. File paths are escaped the same way. TakeBackup calls SQLVersion so the backup file
 * name carries the server's release year.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net.Mail;
using System.Windows.Forms;
using Calleria;
using static WebConfigINI;

/// <summary>
/// Summary description for SQLAdmin
/// </summary>
public static class SQLAdmin
{
    public static class Database
    {
        /// <summary>
        /// backup folder
        /// </summary>
        public enum BackupTypeFolder { RequestBackup, ServiceBackup };
        /// <summary>
        /// SQL Version
        /// </summary>
        public static Int32 SQLVersion()
        {
            Int32 dbversion = 0;
            SqlConnection sqlConnectionSA = null;
            try
            {
                DatabaseConnetionProperties databaseConnetionProperties = new DatabaseConnetionProperties();
                SqlConnectionStringBuilder sqlConnectionStringBuilderSA = databaseConnetionProperties.sqlConnectionStringBuilder;
                sqlConnectionStringBuilderSA.InitialCatalog = "master";
                sqlConnectionStringBuilderSA.UserID = databaseConnetionProperties.SAUserId;
                sqlConnectionStringBuilderSA.Password = databaseConnetionProperties.SAPassword;
                sqlConnectionSA = WEBSQLConnection.open(sqlConnectionStringBuilderSA);
                // ServerVersion is read from the open connection as major.minor.build text, which
                // is why the connection is opened first. The finally block closes it on both
                // success and failure.
                string version = sqlConnectionSA.ServerVersion;
                string[] vMajor = version.Split(new[] { "." }, StringSplitOptions.None);
                //Replace "9." with "SQL Server 2005"
                //Replace "10." with "SQL Server 2008"
                //Replace "11.0" with "SQL Server 2012"
                //Replace "12.0" with "SQL Server 2014"  
                //Replace "13.0" with "SQL Server 2016"  
                //Replace "14.0" with "SQL Server 2017"  
                //Replace "15.0" with "SQL Server 2019"  
                //Replace "16.0" with "SQL Server 2022"  
                int versionmajor = Int32.Parse(vMajor[0]);
                // Maps the major number to a release year. An unlisted major is returned as the
                // raw number: 15 becomes 2019, but 17 stays 17.
                switch (versionmajor)
                {
                    case 8: dbversion = 2000; break;
                    case 9: dbversion = 2005; break;
                    case 10: dbversion = 2008; break;
                    case 11: dbversion = 2012; break;
                    case 12: dbversion = 2014; break;
                    case 13: dbversion = 2016; break;
                    case 14: dbversion = 2017; break;
                    case 15: dbversion = 2019; break;
                    case 16: dbversion = 2022; break;
                    default: dbversion = versionmajor; break;
                }
                return dbversion;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                WEBSQLConnection.close(sqlConnectionSA);
            }
        }
        /// <summary>
        /// Setup restore database
        /// </summary>
        /// <param name="DatabaseName">database name</param>
        /// <param name="BackupFileNameWithLocation">file location</param>
        public static void SetupRestoreDatabase(string DatabaseName, string BackupFileNameWithLocation)
        {
            try
            {
                DatabaseConnetionProperties databaseConnetionProperties = new DatabaseConnetionProperties();
                SqlConnectionStringBuilder sqlConnectionStringBuilderSA = databaseConnetionProperties.sqlConnectionStringBuilder;
                sqlConnectionStringBuilderSA.InitialCatalog = "master";
                sqlConnectionStringBuilderSA.UserID = databaseConnetionProperties.SAUserId;
                sqlConnectionStringBuilderSA.Password = databaseConnetionProperties.SAPassword;
                FileInfo fileinfo = new FileInfo(BackupFileNameWithLocation);
                string databaseIdentifier = DatabaseName.Replace("]", "]]");
                string databaseLiteral = DatabaseName.Replace("'", "''");
                string backupFileLiteral = BackupFileNameWithLocation.Replace("'", "''");
                string environmentPathLiteral = webcommon.getEnvironmentPath().Replace("'", "''");

                #region after 2000
                // The three statements run as one batch, in this order. Single-user mode with
                // ROLLBACK IMMEDIATE ends other sessions so RESTORE can get exclusive access. The
                // restore then replaces the database, and multi-user mode reopens it.
                string query = "alter database ["+ databaseIdentifier + "] set single_user with rollback immediate" + Environment.NewLine;
                // MOVE relocates the backup's logical files Calleria and Calleria_log to the
                // environment path's Database folder, so the backup must contain files with
                // exactly those logical names. Example: name Sales gives Database\Sales.mdf and
                // Database\Sales_log.ldf. FILE = 1 takes the first backup set in the file.
                query += "restore database [" + databaseIdentifier + "] from disk = N'" + backupFileLiteral + "' with file = 1,  move N'Calleria' To N'" + environmentPathLiteral + "\\Database\\" + databaseLiteral + ".mdf', Move N'Calleria_log' To N'" + environmentPathLiteral + "\\Database\\" + databaseLiteral + "_log.ldf', nounload,  replace,  stats = 5" + Environment.NewLine;
                query += "alter database [" + databaseIdentifier + "] set multi_user";
                QueryExecuteObject.WithOutBeginCommit(new List<string> { query }, sqlConnectionStringBuilderSA);
                #endregion
            }
            catch (Exception ex)
            {
                throw ex;
            }


        }

        /// <summary>
        /// Restore Database
        /// </summary>
        /// <param name="DatabaseName">database name</param>
        /// <param name="BackupFileNameWithLocation"> database file location</param>
        public static void RestoreDatabase(string DatabaseName, string BackupFileNameWithLocation)
        {
            try
            {
                DatabaseConnetionProperties databaseConnetionProperties = new DatabaseConnetionProperties();
                SqlConnectionStringBuilder sqlConnectionStringBuilderSA = databaseConnetionProperties.sqlConnectionStringBuilder;
                sqlConnectionStringBuilderSA.InitialCatalog = "master";
                sqlConnectionStringBuilderSA.UserID = databaseConnetionProperties.SAUserId;
                sqlConnectionStringBuilderSA.Password = databaseConnetionProperties.SAPassword;
                FileInfo fileinfo = new FileInfo(BackupFileNameWithLocation);
                string databaseIdentifier = DatabaseName.Replace("]", "]]");
                string backupFileLiteral = BackupFileNameWithLocation.Replace("'", "''");

                #region after 2000
                string query = "ALTER DATABASE [" + databaseIdentifier + "] SET SINGLE_USER WITH ROLLBACK IMMEDIATE" + Environment.NewLine;
                // Unlike SetupRestoreDatabase there is no MOVE, so data and log files are restored
                // to the paths recorded inside the backup, and those paths must be valid on this
                // server.
                query += "RESTORE DATABASE [" + databaseIdentifier + "] FROM DISK = N'" + backupFileLiteral + "' WITH  FILE = 1,  NOUNLOAD,  REPLACE,  STATS = 5" + Environment.NewLine;
                query += "ALTER DATABASE [" + databaseIdentifier + "] SET MULTI_USER";
                QueryExecuteObject.WithOutBeginCommit(new List<string> { query }, sqlConnectionStringBuilderSA);
                #endregion
            }
            catch (Exception ex)
            {
                throw ex;
            }


        }
        /// <summary>
        /// Take Database Backup
        /// </summary>
        /// <param name="PrefixBackpFileName">Prefix to Backup File Name</param>
        /// <param name="IncrementalBackup">Full Backup/Incremental Backup</param>
        /// <returns>Backup File Path</returns>
        public static string TakeBackup(BackupTypeFolder backupTypeFolder, string PrefixBackpFileName, Boolean IncrementalBackup)
        {
            try
            {
                DatabaseConnetionProperties databaseConnetionProperties = new DatabaseConnetionProperties();
                SqlConnectionStringBuilder sqlConnectionStringBuilderSA = databaseConnetionProperties.sqlConnectionStringBuilder;
                sqlConnectionStringBuilderSA.InitialCatalog = "master";
                sqlConnectionStringBuilderSA.UserID = databaseConnetionProperties.SAUserId;
                sqlConnectionStringBuilderSA.Password = databaseConnetionProperties.SAPassword;
                string databaseIdentifier = databaseConnetionProperties.Database.Replace("]", "]]");
                string databaseLiteral = databaseConnetionProperties.Database.Replace("'", "''");



                WEBSQLConnection.open(sqlConnectionStringBuilderSA);
                // The configured name must appear in sys.databases. The comparison below is an
                // exact, case-sensitive string match. A missing row becomes an empty string, so
                // the check falls through to the not-found exception.
                Object dbcheck = QueryExecuteObject.ExecuteScalar("select name from sys.databases where name='" + databaseLiteral + "'", sqlConnectionStringBuilderSA);
                dbcheck = dbcheck == null ? "" : dbcheck;
                if (dbcheck.Equals(databaseConnetionProperties.Database))
                {
                    try
                    {
                        // Reading the database's sys.tables confirms it can actually be queried;
                        // any error here aborts the backup.
                        QueryExecuteObject.dataTable("select * from [" + databaseIdentifier + "].sys.tables", sqlConnectionStringBuilderSA);
                    }
                    catch (Exception ex)
                    {

                        throw ex;
                    }
                    

                    // DATABASEPROPERTYEX Status must be ONLINE. A null result, or any other status
                    // such as RESTORING or SUSPECT, stops the backup with a message naming the
                    // status.
                    Object dbstatus = QueryExecuteObject.ExecuteScalar("select databasepropertyex('" + databaseLiteral + "', 'Status')databasestatus_databasepropertyex", sqlConnectionStringBuilderSA);
                    if (dbstatus == null)
                    {
                        throw new Exception("Database " + databaseConnetionProperties.Database + " not found.");
                    }
                    else if (!dbstatus.Equals("ONLINE"))
                    {
                        throw new Exception("Database " + databaseConnetionProperties.Database + " status is " + dbstatus + ". Unable to continue backup process.");
                    }
                    else
                    {
                        int version = SQLVersion();

                        // Files go under DatabaseBackup, then ServiceBackup or RequestBackup, then
                        // a folder named for the abbreviated weekday in the current culture, so
                        // names repeat every seven days. Example: prefix nightly, database Sales
                        // on a major-15 server on a Monday gives
                        // RequestBackup\Mon\nightly_Sales_2019.bak. A blank or whitespace-only
                        // prefix is left out.
                        string AttachmentFilepath = webcommon.getEnvironmentPath() + "\\DatabaseBackup\\" + (backupTypeFolder == BackupTypeFolder.ServiceBackup ? "ServiceBackup" : "RequestBackup") + @"\" + DateTime.Now.ToString("ddd");

                        string TargetName = AttachmentFilepath + "\\" + (PrefixBackpFileName.Trim().Length > 0 ? PrefixBackpFileName + "_" : "") + databaseConnetionProperties.Database + "_" + version.ToString() + ".bak";
                        // NOINIT appends to an existing file, so the old file is deleted first to
                        // make the new file hold only this backup set. Full and differential
                        // backups share this name, so each one replaces whatever was written on
                        // the same weekday before.
                        if (File.Exists(TargetName))
                        {
                            File.Delete(TargetName);
                        }
                        string targetLiteral = TargetName.Replace("'", "''");

                        #region after 2000
                        string query = "BACKUP DATABASE [" + databaseIdentifier + "] TO  DISK = N'" + targetLiteral + "' WITH  NOFORMAT, NOINIT,  NAME = N'" + databaseLiteral + "-Full Database Backup', SKIP, NOREWIND, NOUNLOAD,  STATS = 10";
                        if (IncrementalBackup)
                        {
                            // DIFFERENTIAL records only the changes since the last full backup,
                            // and it is written to the same path a full backup would use.
                            query = "BACKUP DATABASE [" + databaseIdentifier + "] TO  DISK = N'" + targetLiteral + "' WITH DIFFERENTIAL, NOFORMAT, NOINIT,  NAME = N'" + databaseLiteral + "-Differential Database Backup', SKIP, NOREWIND, NOUNLOAD,  STATS = 10";
                        }
                        QueryExecuteObject.WithOutBeginCommit(new List<string> { query }, sqlConnectionStringBuilderSA);
                        // The returned path is the file just written, including the weekday folder
                        // and version suffix.
                        return TargetName;
                        #endregion

                    }
                    
                }
                else
                {
                    throw new Exception("Database Name Not Found in Sys.Databases.");
                }

            }
            catch (Exception ex)
            {
                throw ex;
            }


        }
    }
}
