/*
 * Applies versioned SQL patch scripts listed in PATCHCONFIG.INI sections, where each key is a
 * version number and each value is a comma list of script file names. BiznsNowPatch.start creates
 * the calleria_BiznsNow database when it is absent, runs every script newer than the stored
 * bi_version between fixed drop, function and procedure scripts, and then writes that version
 * back. WOServerPatch.checkNewVersionPatch compares the rm_version of the web-order server with
 * the local server's and, when a config key lies between them, hands off to WOServerPatch.start,
 * which runs pre, versioned and post scripts and records the new version. Both paths send each
 * file through SqlScript.Execute, which splits the file into GO batches, reports progress to a
 * RichTextBox through queryExecuteLog and resets a shared ProgressBar for each file. PatchLog is
 * separate: it mirrors messages into an optional text box and into a ServicePack.log file, which
 * it clears when it is constructed.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;
using System.Text;
using System.Windows.Forms;
namespace Calleria.ServicePack
{
    /// <summary>
    /// BiznsNowPatch: These method will be used to update the BiznsNow version one by one....
    /// </summary>
    public static class BiznsNowPatch
    {
        /// <summary>
        /// This method is used to start Patch process
        /// </summary>
        /// <param name="rtb_ScriptExecuteProcess"></param>
        /// <param name="progressBar1"></param>
        /// <param name="patchConfigFilePath"></param>
        /// <param name="scriptPath"></param>
        /// <returns></returns>
        public static bool start(ref RichTextBox rtb_ScriptExecuteProcess, ProgressBar progressBar1, string patchConfigFilePath, string scriptPath)
        {
            //Variable declaration region... Start....
            bool executed = false;
            // con is declared outside the try so that the finally block can close whichever
            // connection was opened last, including one left open when a script throws part way
            // through a file.
            SqlConnection con = null;
            object OcmdResult = null;
            object OcmdVersion = null;
            // Receives the text of the last batch SqlScript.Execute attempted, or an empty string
            // if it failed before running any batch.
            string errorScript = "";
            //Variable declaration region... End....
            try
            {
                    // Runs before any GlobalVariables value is read in this method, including the
                    // connection string used on the next line.
                    GarreDor.Common.GlobalVariables.ReadINI();
                    // Only row 0 of biznsnow_setting is consulted. An empty table aborts the whole
                    // patch through the catch block before any folder or database work.
                    System.Data.DataTable basetable = Calleria.Tools.Common.SQLDT.dataTable("select * from biznsnow_setting", GarreDor.Common.GlobalVariables.SqlConnectionString, 500);
                    if (basetable.Rows.Count.Equals(0))
                    {
                        throw new Exception("BiznsNow setting data empty");
                    }


                    // bsn_url_id is compared as text, so only a value that converts to exactly "1"
                    // continues. A database NULL converts to "" and, like any other value, falls
                    // to the else branch and throws.
                    if (basetable.Rows[0]["bsn_url_id"].ToString().Equals("1"))
                    {
                        // Both folder checks and both file checks run before any SQL work, so a
                        // missing web app or script folder fails without touching SQL Server.
                        // GetFiles looks only at the top level, so a folder that holds only
                        // subfolders counts as empty.
                        string WebASPAppsFolder = GarreDor.Common.GlobalVariables.installpath + "\\WebApp";
                        string BiznsNowWebASPAppsFolder = WebASPAppsFolder + "\\BiznsNow";
                        if (!Directory.Exists(BiznsNowWebASPAppsFolder))
                        {
                            throw new Exception(BiznsNowWebASPAppsFolder + " path not found.");
                        }

                        if (!Directory.Exists(scriptPath))
                        {
                            throw new Exception(scriptPath + " path not found.");
                        }

                        if (Directory.GetFiles(BiznsNowWebASPAppsFolder).Length.Equals(0))
                        {
                            throw new Exception("Files not found in " + BiznsNowWebASPAppsFolder);
                        }

                        if (Directory.GetFiles(scriptPath).Length.Equals(0))
                        {
                            throw new Exception("BiznsNow script files not found in " + scriptPath);
                        }
                        // A null result means calleria_BiznsNow does not exist yet. OcmdResult
                        // keeps that null until the web config step further down, so do not reuse
                        // the variable.
                        OcmdResult = Calleria.Tools.Common.SQLCMD.executeScalar("select name from sys.databases where name='calleria_BiznsNow'", GarreDor.Common.GlobalVariables.SqlConnectionString, 500);

                        if (OcmdResult == null)
                        {

                            // This creation script runs only on the pass that finds no
                            // calleria_BiznsNow database. Later runs go straight to the version
                            // check.
                            string SQLScriptBiznsNow = scriptPath + "\\biznsnow_database_create.sql";
                            if (!File.Exists(SQLScriptBiznsNow))
                            {
                                throw new Exception("BiznsNow database installation script files not found in " + SQLScriptBiznsNow);
                            }


                            // The compatibility level of master is read and substituted as text
                            // for every "@compatibility_level" token in the creation script. For
                            // example, if master reports 150, a line ending "@compatibility_level"
                            // becomes one ending "150". "@biznsnowdatabase" is replaced in the
                            // same way with installpath plus "\database".
                            object compatibility_level = Calleria.Tools.Common.SQLCMD.executeScalar("select compatibility_level from sys.databases where name='master';", GarreDor.Common.GlobalVariables.SqlConnectionString, 500);
                            List<Tuple<string, string>> replaceValue = new List<Tuple<string, string>>();
                            replaceValue.Add(new Tuple<string, string>("@biznsnowdatabase", GarreDor.Common.GlobalVariables.installpath + "\\database"));
                            replaceValue.Add(new Tuple<string, string>("@compatibility_level", compatibility_level.ToString()));

                            // The creation script runs on the server-level connection string
                            // because the target database does not exist yet. Versioned scripts
                            // later use a connection bound to calleria_BiznsNow.
                            con = Calleria.Tools.Common.SQLConnection.Open(GarreDor.Common.GlobalVariables.SqlConnectionString);
                            SqlScript.Execute(con, SQLScriptBiznsNow, ref rtb_ScriptExecuteProcess, progressBar1, replaceValue, out errorScript);
                            Calleria.Tools.Common.SQLConnection.Close(con);

                        }

                        // CurrentVersion stays 0 when bi_version is missing or does not parse, so
                        // every key in BIZNSNOW_SCRIPT is then treated as newer and applied.
                        decimal CurrentVersion = 0;
                        decimal PatchVersion = 0;
                        // Builds a connection to calleria_BiznsNow from the same server, instance,
                        // port and credentials as the main database. This is the connection used
                        // for the version read, every versioned script and the version write.
                        string BIZNSNOWConnectionString = Calleria.Tools.Common.SQLConnection.GenerateSQLConnection(GarreDor.Common.GlobalVariables.ServerName, GarreDor.Common.GlobalVariables.SqlInstanceName,
                            GarreDor.Common.GlobalVariables.SqlPort, "calleria_BiznsNow", GarreDor.Common.GlobalVariables.SqlUserId, GarreDor.Common.GlobalVariables.SqlPassword, 500, "").ConnectionString;

                        OcmdVersion = Calleria.Tools.Common.SQLCMD.executeScalar("select bi_version from biznsnow_info", BIZNSNOWConnectionString, 500);
                        // A null result, or one whose text is empty, becomes "0". For example, an
                        // empty biznsnow_info table gives null, then "0", then CurrentVersion 0.
                        OcmdVersion = (OcmdVersion == null ? "0" : OcmdVersion).ToString().Equals("") ? "0" : OcmdVersion;
                        decimal.TryParse(OcmdVersion.ToString(), out CurrentVersion);

                        // PATCHCONFIG.INI must sit directly inside patchConfigFilePath; a missing
                        // file throws after the database may already have been created above.
                        string PatchConfigFile = patchConfigFilePath + "\\PATCHCONFIG.INI";
                        if (!File.Exists(PatchConfigFile))
                        {
                            throw new Exception(PatchConfigFile + " file not found.");
                        }

                        List<string> scriptFileNames = new List<string>();
                        GarreDor.Common.IniParser objlicense = new GarreDor.Common.IniParser(PatchConfigFile);
                        // Each key must parse as a decimal. decimal.Parse throws on any other key,
                        // which aborts the run before any versioned script executes.
                        string[] sectlicense = objlicense.EnumSection("BIZNSNOW_SCRIPT");
                        for (int i = 0; i < sectlicense.Length; i++)
                        {
                            // Files are collected in the order EnumSection returns the keys, and
                            // PatchVersion ends as the last qualifying key, which is not
                            // necessarily the largest. For example, with current 1.2 and keys 1.1,
                            // 1.3 and 1.4, the files for 1.3 and then 1.4 are queued and
                            // PatchVersion becomes 1.4.
                            if (decimal.Parse(sectlicense[i]) > CurrentVersion)
                            {
                                PatchVersion = decimal.Parse(sectlicense[i]);
                                string[] databaseFilename = objlicense.GetSetting("BIZNSNOW_SCRIPT", sectlicense[i]).Split(',');
                                for (int j = 0; j < databaseFilename.Length; j++)
                                {
                                    // Empty entries from ",," or a trailing comma are skipped.
                                    // Names are used as written without trimming, so a space after
                                    // a comma becomes part of the file name.
                                    databaseFilename[j] = databaseFilename[j] == null ? "" : databaseFilename[j];
                                    if (databaseFilename[j].Length > 0)
                                    {
                                        scriptFileNames.Add(scriptPath + "\\" + databaseFilename[j].ToString());
                                    }
                                }
                            }
                        }
                        // When no key is newer than CurrentVersion, no script runs, bi_version is
                        // left unchanged and the method returns false.
                        if (scriptFileNames.Count > 0)
                        {
                            // The order is fixed: drop procedures, then general functions, then
                            // the versioned scripts, then the procedure script. All four fixed
                            // files must exist. A missing file throws mid-sequence, which leaves
                            // the earlier files applied and bi_version not updated.
                            List<string> batchScript = new List<string>();
                            batchScript.Add(scriptPath + "\\biznsnow_drop_procedure.sql");
                            batchScript.Add(scriptPath + "\\General_Functions.sql");
                            foreach (string fileName in scriptFileNames)
                            {
                                batchScript.Add(fileName);
                            }
                            batchScript.Add(scriptPath + "\\biznsnow_procedure.sql");

                            foreach (string script in batchScript)
                            {
                                if (File.Exists(script))
                                {
                                    System.IO.FileInfo fi = new System.IO.FileInfo(script);
                                    queryExecuteLog.write(ref rtb_ScriptExecuteProcess, fi.Name + " Query Execute.........", false, false);
                                    // Each file gets its own connection, and all batches of that
                                    // file share it.
                                    con = Calleria.Tools.Common.SQLConnection.Open(BIZNSNOWConnectionString);
                                    SqlScript.Execute(con, script, ref rtb_ScriptExecuteProcess, progressBar1, null, out errorScript);
                                    Calleria.Tools.Common.SQLConnection.Close(con);
                                    queryExecuteLog.write(ref rtb_ScriptExecuteProcess, fi.Name + " Query Completed.", true, false);
                                    // SqlScript.Execute resets the bar's range to the current
                                    // file's batch count, so the bar shows progress within one
                                    // file rather than across the whole list.
                                    if (progressBar1.Value < progressBar1.Maximum)
                                    {
                                        progressBar1.Value = progressBar1.Value + 1;
                                    }
                                }
                                else
                                    throw new Exception(script + " File Not Found ");
                            }

                            // Reached only after every file in batchScript has run without an
                            // exception. This is the only place where executed becomes true.
                            if (PatchVersion > 0)
                            {
                                queryExecuteLog.write(ref rtb_ScriptExecuteProcess, " Version " + PatchVersion + " update to database.", false, false);
                                // The decimal is concatenated into the statement text, and the
                                // statement has no WHERE clause, so every row of biznsnow_info
                                // receives the new version.
                                Calleria.Tools.Common.SQLCMD.executeNonQuery("update biznsnow_info set bi_version=" + PatchVersion, BIZNSNOWConnectionString, 500);
                                queryExecuteLog.write(ref rtb_ScriptExecuteProcess, " Completed for version " + PatchVersion + " update to database.", true, false);
                                executed = true;
                            }
                   
                        }

                        //Work on Web Config file
                        if (OcmdResult == null)
                        {
                            // WebConfig.ini is looked for in the WebApp folder, not the BiznsNow
                            // subfolder. If it is absent, this step is skipped silently.
                            string webConfigFileName = WebASPAppsFolder + "\\WebConfig.ini";
                            if (System.IO.File.Exists(webConfigFileName))
                            {
                                Calleria.Tools.Common.IniFile objWebConfig = new Calleria.Tools.Common.IniFile(webConfigFileName);
                                // The BiznsNowConnection section takes server, instance and port
                                // from GlobalVariables. UserId and Password are written as the
                                // fixed text shown, not as SqlUserId or SqlPassword.
                                objWebConfig.Write("Server", GarreDor.Common.GlobalVariables.ServerName, "BiznsNowConnection");
                                objWebConfig.Write("Instance", GarreDor.Common.GlobalVariables.SqlInstanceName, "BiznsNowConnection");
                                objWebConfig.Write("Port", GarreDor.Common.GlobalVariables.SqlPort, "BiznsNowConnection");
                                objWebConfig.Write("Database", "calleria_BiznsNow", "BiznsNowConnection");
                                objWebConfig.Write("UserId", "<ENCRYPTED_SQL_USER_ID>", "BiznsNowConnection");
                                objWebConfig.Write("Password", "<ENCRYPTED_SQL_PASSWORD>", "BiznsNowConnection");
                                objWebConfig.Write("ConnectionTimeOut", "50000", "BiznsNowConnection");


                                // These BiznsNowConfig values are written only on the run that
                                // created the database, so values edited later are not overwritten
                                // by subsequent patches.
                                objWebConfig.Write("Maintenance", "0", "BiznsNowConfig");
                                objWebConfig.Write("MaintenanceTitle", "Server is Under Maintenance.", "BiznsNowConfig");
                                objWebConfig.Write("MaintenanceContent", "Sorry for the inconvenience but we're performing some maintenance at the moment.", "BiznsNowConfig");
                                objWebConfig.Write("MaintenanceFooter", "", "BiznsNowConfig");
                                objWebConfig.Write("WriteLogDataCollection", "0", "BiznsNowConfig");
                                objWebConfig.Write("DataSyncMaxRows", "2000", "BiznsNowConfig");
                            }
                        }
                    }
                    else
                    {
                        throw new Exception("Script process only for local server.");
                    }

            }
            catch (Exception ex)
            {
                // The message is shown in the text box and the exception is rethrown, so callers
                // see a failure as an exception rather than as a false return.
                queryExecuteLog.write(ref rtb_ScriptExecuteProcess, ex.Message, true, false);
                throw ex;
            }
            finally
            {
                // Runs on success and on failure, passing con in whatever state it is in,
                // including null when no connection was ever opened.
                Calleria.Tools.Common.SQLConnection.Close(con);
            }

            // true means newer versioned scripts ran and bi_version was rewritten. false means
            // nothing was newer than the stored version.
            return executed;
        }
    }

    /// <summary>
    /// This class is used to write log.
    /// </summary>
    public class PatchLog
    {
        // Declare variables here...
        private RichTextBox _logText;
        /// <summary>
        /// Set once by the constructor. reNameServicePackLog uses it to place the renamed copy
        /// beside the live log.
        /// </summary>
        private string _ServicePackLogFolder = "";
        /// <summary>
        /// Fixed as ServicePack.log inside the log folder. Every write appends to or overwrites
        /// this path.
        /// </summary>
        private string _logFileName = "";

        /// <summary>
        /// Initializes a new instance of the <see cref="PatchLog"/> class.
        /// We give a textbox object as a constructor parameter
        /// so that any log message we write using this log file gets
        /// written to the textbox.
        /// </summary>
        /// <param name="logText"></param>
        public PatchLog(string ServicePackLogFolder, RichTextBox logText)
        {
            // logText may be null, in which case write only writes to the file.
            _logText = logText;
            _ServicePackLogFolder = ServicePackLogFolder;
            // A failure to create the folder propagates out of the constructor, unlike the delete
            // below.
            if (!Directory.Exists(ServicePackLogFolder))
            {
                Directory.CreateDirectory(ServicePackLogFolder);
            }
            // Deleting any previous ServicePack.log makes each PatchLog instance start a fresh
            // log. A delete error is ignored, and writes then go on appending to the old file.
            _logFileName = ServicePackLogFolder + "\\ServicePack.log";
            try
            {
                if (File.Exists(_logFileName))
                {
                    File.Delete(_logFileName);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes the specified message.
        /// </summary>
        /// <param name="message">The message.</param>
        public void write(string message, bool doubleNewLine, bool overwritelogfile = false)
        {
            // With overwritelogfile set, both the text box and the file are replaced by message
            // alone. Otherwise both are appended to, and only the file line carries " :: " plus
            // the local time.
            if (_logText != null)
            {
                if (overwritelogfile)
                {
                    _logText.Text = message;
                }
                else
                {
                    _logText.AppendText(message);
                    _logText.AppendText(Environment.NewLine);
                    if (doubleNewLine)
                    {
                        _logText.AppendText(Environment.NewLine);
                    }
                }
                _logText.Refresh();
            }
            if (overwritelogfile)
            {
                // Writes the message with no timestamp and no trailing newline. The next appending
                // write therefore continues on the same line.
                File.WriteAllText(_logFileName, message);
            }
            else
            {
                // File.AppendText creates the file if it does not exist, so writing still works
                // after reNameServicePackLog has removed the log.
                using (StreamWriter writer = File.AppendText(_logFileName))
                {
                    writer.WriteLine(message + " :: " + DateTime.Now);
                    if (doubleNewLine)
                    {
                        writer.WriteLine("");
                    }
                    writer.Close();
                }
            }
        }
        /// <summary>
        /// Copies the current log to "&lt;rename&gt;.log" in the same folder, overwriting any old
        /// copy, and then removes ServicePack.log. Each of the three steps ignores its own
        /// exceptions, so later steps run whatever happened earlier.
        /// </summary>
        public void reNameServicePackLog(string rename)
        {
            // For example, with folder C:\Logs and rename "Run1", the copy goes to
            // C:\Logs\Run1.log.
            string newFileName = _ServicePackLogFolder + "\\" + rename + ".log";
            try
            {
                if (File.Exists(newFileName))
                {
                    File.Delete(newFileName);
                }
            }
            catch
            {
            }
            try
            {
                File.Copy(_logFileName, newFileName, true);
            }
            catch { }
            try
            {
                if (File.Exists(_logFileName))
                {
                    File.Delete(_logFileName);
                }
            }
            catch { }
        }
    }

    /// <summary>
    /// This class is used to process the web/api hosting
    /// </summary>
    public static class WOServerPatch
    {
        /// <summary>
        /// This method is used to check current and new version.
        /// </summary>
        /// <param name="rtb_ScriptExecuteProcess">Richtext Object</param>
        /// <param name="progressBar1">Progress Bar Object</param>
        /// <returns></returns>
        public static bool checkNewVersionPatch(ref RichTextBox rtb_ScriptExecuteProcess, ProgressBar progressBar1, string workstationid = "")
        {
            // Runs before installpath and the other GlobalVariables values are used below.
            GarreDor.Common.GlobalVariables.ReadINI();
            bool start_execute = false;
            string PatchConfigFile = GarreDor.Common.GlobalVariables.installpath + "\\wosscript\\PATCHCONFIG.INI";
            // A missing config file returns false before any database connection is attempted.
            if (File.Exists(PatchConfigFile) == false)
            {
                queryExecuteLog.write(ref rtb_ScriptExecuteProcess, "Patch Config File Missing", true, false);
                return start_execute;
            }
            string wsorderConnectionString = "";
            string wsonetConnectionString = "";
            try
            {
                // currentVersion comes from the web-order server, and setupVersion comes from the
                // local server that already holds the target version.
                wsorderConnectionString = Calleria.Tools.Common.SQLConnection.getWOServerConnection(500, "");
                wsonetConnectionString = Calleria.Tools.Common.SQLConnection.getServerConnection(500, "");

                //Check Current version in WSORDER.........
                SqlConnection conn = Calleria.Tools.Common.SQLConnection.Open(wsorderConnectionString);
                SqlCommand cmd = new SqlCommand("select rm_version from registration_master", conn);
                cmd.CommandType = CommandType.Text;
                cmd.CommandTimeout = 500;
                object ocmdResult = cmd.ExecuteScalar();
                cmd.Dispose();
                Calleria.Tools.Common.SQLConnection.Close(conn);

                //Check Current version in WSONET / Local Server ......
                conn = Calleria.Tools.Common.SQLConnection.Open(wsonetConnectionString);
                cmd = new SqlCommand("select rm_version from registration_master", conn);
                cmd.CommandType = CommandType.Text;
                cmd.CommandTimeout = 500;
                object ocmdResultLocal = cmd.ExecuteScalar();
                cmd.Dispose();
                Calleria.Tools.Common.SQLConnection.Close(conn);

                decimal currentVersion = 0;
                decimal setupVersion = 0;
                // A value that does not parse leaves the version at 0.
                decimal.TryParse(ocmdResult.ToString(), out currentVersion);
                decimal.TryParse(ocmdResultLocal.ToString(), out setupVersion);

                GarreDor.Common.IniParser objlicense = new GarreDor.Common.IniParser(PatchConfigFile);
                string[] sectlicense = objlicense.EnumSection("WSORDER_SCRIPT");
                decimal patchVersion = 0;
                for (int i = 0; i <= sectlicense.Length - 1; i++)
                {
                    // Keeps the last key that lies in the half-open range from currentVersion to
                    // setupVersion. For example, with current 2.0, setup 2.3 and keys 2.1, 2.2,
                    // 2.3 and 2.4, patchVersion becomes 2.3 and 2.4 is excluded.
                    if (decimal.Parse(sectlicense[i]) > currentVersion && decimal.Parse(sectlicense[i]) <= setupVersion)
                    {
                        patchVersion = decimal.Parse(sectlicense[i]);
                    }
                }

                if (patchVersion > 0)
                {
                    start_execute = true;
                    // The version passed on is the local server's own version, not the matched
                    // key. For example, with current 2.0, setup 2.35 and only key 2.1, the web
                    // server is later recorded as 2.35.
                    patchVersion = setupVersion;
                    queryExecuteLog.write(ref rtb_ScriptExecuteProcess, "Found New Version Script File.", true, false);
                    // start_execute is already true here whatever start returns. start reports its
                    // own success or failure only in the log. installpath is passed as
                    // servicePackPath, and start builds the wosscript folders under it.
                    start(ref rtb_ScriptExecuteProcess, progressBar1, GarreDor.Common.GlobalVariables.installpath + "\\wosscript\\PATCHCONFIG.INI", GarreDor.Common.GlobalVariables.installpath, currentVersion, patchVersion, workstationid);
                }
                else if (currentVersion.Equals(setupVersion))
                {
                    start_execute = true;
                    queryExecuteLog.write(ref rtb_ScriptExecuteProcess, "Updated Version Till Now.", true, false);
                }
                return start_execute;
            }
            catch (Exception ex)
            {                
                // No exception leaves this method; every failure becomes a logged message and a
                // false return.
                queryExecuteLog.write(ref rtb_ScriptExecuteProcess, ex.Message, true, false);
                return start_execute;
            }
        }

        /// <summary>
        /// This method will be used to execute the servicepack to the web or api server....
        /// </summary>
        /// <param name="rtb_ScriptExecuteProcess"></param>
        /// <param name="progressBar1"></param>
        /// <param name="patchConfigFilePath"></param>
        /// <param name="servicePackPath"></param>
        /// <param name="currentVersion"></param>
        /// <param name="patchVersion"></param>
        /// <param name="workstationid"></param>
        /// <returns></returns>
        public static bool start(ref RichTextBox rtb_ScriptExecuteProcess, ProgressBar progressBar1, string patchConfigFilePath, string servicePackPath, decimal currentVersion, decimal patchVersion, string workstationid)
        {
            string wsorderConnectionString = "";
            string errorSQLScript = "";

            try
            {
                // Uses a 5000 timeout and the workstation id. A failure here is logged and returns
                // false before the start message is written.
                wsorderConnectionString = Calleria.Tools.Common.SQLConnection.getWOServerConnection(5000, workstationid);
            }
            catch (Exception ev)
            {
                queryExecuteLog.write(ref rtb_ScriptExecuteProcess, ev.Message, true, false);
                return false;
            }

            queryExecuteLog.write(ref rtb_ScriptExecuteProcess, "WEB Server Configured Patch Process Started", false, false);
            SqlConnection con = null;
            try
            {
                if (File.Exists(patchConfigFilePath) == false)
                {
                    queryExecuteLog.write(ref rtb_ScriptExecuteProcess, "Patch Config File Missing", true, false);
                    return false;
                }

                GarreDor.Common.IniParser objlicense = new GarreDor.Common.IniParser(patchConfigFilePath);
                // Counts objects by type on the web-order server. Only the USER_TABLE row is used,
                // so a server with no user tables is refused before any script runs.
                DataTable dt = Calleria.Tools.Common.SQLDT.dataTable("SELECT isnull(count(type_desc),0) as [Total Count],type_desc as [Type] FROM sys.objects where type_desc  in('USER_TABLE','SQL_SCALAR_FUNCTION','SQL_STORED_PROCEDURE','VIEW') group by type_desc  order by type_desc", wsorderConnectionString, 500);

                int TotalCountUserTable = 0;

                foreach (DataRow dr in dt.Rows)
                {
                    if (dr["Type"].ToString().Equals("USER_TABLE"))
                    {
                        TotalCountUserTable = Convert.ToInt32(dr["Total Count"].ToString());
                    }
                }

                if (TotalCountUserTable.Equals(0))
                {
                    queryExecuteLog.write(ref rtb_ScriptExecuteProcess, "User Table Not Found in Web Server", true, false);
                    return false;
                }

                // Sections run in this order: pre scripts, versioned scripts, then post scripts.
                // Within each section, keys run in the order EnumSection returns them.
                List<string> section = new List<string>();
                section.Add("WSORDER_PRE_SCRIPT");
                section.Add("WSORDER_SCRIPT");
                section.Add("WSORDER_POST_SCRIPT");

                for (int k = 0; k <= section.Count - 1; k++)
                {
                    string[] sectlicense = objlicense.EnumSection(section[k].ToString());
                    for (int i = 0; i <= sectlicense.Length - 1; i++)
                    {
                        // Only WSORDER_SCRIPT keys are filtered, and only against currentVersion,
                        // so pre and post scripts run on every call. patchVersion is not an upper
                        // bound here: with current 2.0, patch 2.3 and keys up to 2.4, the 2.4
                        // files also run.
                        if (section[k].ToString().Equals("WSORDER_SCRIPT"))
                        {
                            if (decimal.Parse(sectlicense[i]) > currentVersion)
                            {
                                string[] databaseFilename = objlicense.GetSetting(section[k].ToString(), sectlicense[i]).Split(',');
                                for (int j = 0; j < databaseFilename.Length; j++)
                                {
                                    if (databaseFilename[j] != null && databaseFilename[j].Length > 0)
                                    {
                                        // Versioned scripts are read from wosscript\patchscript,
                                        // while pre and post scripts come from wosscript itself.
                                        string script = servicePackPath + "\\wosscript\\patchscript\\" + databaseFilename[j].ToString();
                                        if (File.Exists(script))
                                        {
                                            System.IO.FileInfo fi = new System.IO.FileInfo(script);
                                            queryExecuteLog.write(ref rtb_ScriptExecuteProcess, fi.Name + " Query Execute.........", false, false);
                                            con = Calleria.Tools.Common.SQLConnection.Open(wsorderConnectionString);
                                            SqlScript.Execute(con, script, ref rtb_ScriptExecuteProcess, progressBar1, null, out errorSQLScript);
                                            Calleria.Tools.Common.SQLConnection.Close(con);
                                            queryExecuteLog.write(ref rtb_ScriptExecuteProcess, fi.Name + " Query Completed.", true, false);
                                            if (progressBar1.Value < progressBar1.Maximum)
                                            {
                                                progressBar1.Value = progressBar1.Value + 1;
                                            }
                                        }
                                        else
                                        {
                                            // Here a missing file stops the run, so the version
                                            // is not updated at the end.
                                            throw new Exception(script + " File Not Found ");
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            string[] databaseFilename = objlicense.GetSetting(section[k].ToString(), sectlicense[i]).Split(',');
                            for (int j = 0; j < databaseFilename.Length; j++)
                            {
                                if (databaseFilename[j] != null && databaseFilename[j].Length > 0)
                                {
                                    string script = servicePackPath + "\\wosscript\\" + databaseFilename[j].ToString();
                                    if (File.Exists(script))
                                    {
                                        System.IO.FileInfo fi = new System.IO.FileInfo(script);
                                        queryExecuteLog.write(ref rtb_ScriptExecuteProcess, fi.Name + " Query Execute.........", false, false);
                                        con = Calleria.Tools.Common.SQLConnection.Open(wsorderConnectionString);
                                        SqlScript.Execute(con, script, ref rtb_ScriptExecuteProcess, progressBar1, null, out errorSQLScript);
                                        Calleria.Tools.Common.SQLConnection.Close(con);
                                        queryExecuteLog.write(ref rtb_ScriptExecuteProcess, fi.Name + " Query Completed.", true, false);
                                        if (progressBar1.Value < progressBar1.Maximum)
                                        {
                                            progressBar1.Value = progressBar1.Value + 1;
                                        }
                                    }
                                    else
                                    {
                                        // A missing pre or post script is only logged, and the run
                                        // continues with the next file.
                                        queryExecuteLog.write(ref rtb_ScriptExecuteProcess, script + " File Not Found ", true, false);
                                    }
                                }
                            }
                        }
                    }
                }
                // con may still be null here if no script file was found.
                Calleria.Tools.Common.SQLConnection.Close(con);
                // Reached only when every versioned file existed and every batch ran, so a failed
                // run leaves the stored version unchanged.
                Calleria.DataSync.woVersion.Update(patchVersion.ToString());
                queryExecuteLog.write(ref rtb_ScriptExecuteProcess, "WEB Server Configured Patch Process Completed", true, false);
                return true;
            }
            catch (Exception ex)
            {
                // errorSQLScript holds the batch that failed, because Execute assigns it before
                // running the batch and an out parameter writes straight to this variable. Both
                // messages pass error as true, which turns the whole text box blue. The method
                // returns false rather than rethrowing.
                queryExecuteLog.write(ref rtb_ScriptExecuteProcess, ex.Message + System.Environment.NewLine + errorSQLScript, false, true);
                queryExecuteLog.write(ref rtb_ScriptExecuteProcess, System.Environment.NewLine + ex.StackTrace, false, true);
                Calleria.Tools.Common.SQLConnection.Close(con);
                return false;
            }
        }
    }

    /// <summary>
    /// This class is used to process the sql script like CREATE and ALTER STORED PROCEDURE, View, Function etc...
    /// </summary>
    public static class SqlScript
    {
        /// <summary>
        /// This method is used to process the sql script like CREATE and ALTER STORED PROCEDURE, View, Function etc...
        /// </summary>
        /// <param name="sqlcon">sql connection acquire using connection string</param>
        /// <param name="scriptFileName">File path with file will be pass in paramater</param>
        /// <param name="rtb_ScriptExecuteProcess">richtext box object</param>
        /// <param name="progressBar1">Progress Bar Object</param>
        /// <param name="replaceValue">Replace Key will be passed</param>
        /// <param name="errorSQLScript"></param>
        public static void Execute(SqlConnection sqlcon, string scriptFileName, ref RichTextBox rtb_ScriptExecuteProcess, ProgressBar progressBar1, List<Tuple<string, string>> replaceValue, out string errorSQLScript)
        {
            // Cleared first so that a failure while opening or reading the file reports an empty
            // batch.
            errorSQLScript = "";
            List<string> sqlScriptCommand = new List<string>();
            StringBuilder queryString = new StringBuilder();

            // The whole file is split into batches before anything executes, so a read error runs
            // none of its batches.
            TextReader tr = new StreamReader(scriptFileName);
            string fileLine = tr.ReadLine();

            while (fileLine != null)
            {
                // Lines are trimmed and blank lines are dropped, so indentation and empty lines
                // are lost from the batch text. A line such as "  go  " still ends a batch.
                fileLine = fileLine.Trim();
                if (fileLine != "")
                {
                    // A batch ends only at a line that is just "GO" in any case. Text after the
                    // last GO is collected as a final batch.
                    if (fileLine.ToUpper().Equals("GO"))
                    {
                        // Two GO lines in a row add an empty batch. Such a batch is skipped at
                        // execution time but still advances the bar.
                        sqlScriptCommand.Add(queryString.ToString());
                        queryString.Clear();
                    }
                    else
                    {
                        // Replacements are applied line by line in list order, after the GO check,
                        // so a token split across two lines is not replaced. Tokens inside
                        // comments or string literals are replaced as well.
                        if (replaceValue != null)
                        {
                            foreach (Tuple<string, string> str in replaceValue)
                            {
                                fileLine = fileLine.Replace(str.Item1, str.Item2);
                            }
                        }
                        queryString.AppendLine(fileLine);
                    }
                }
                fileLine = tr.ReadLine();
            }
            if (queryString.Length > 0)
            {
                sqlScriptCommand.Add(queryString.ToString());
            }

            // The range is reset for every file. For example, three batches give Minimum 1,
            // Maximum 3 and Value 1, and the bar steps to 3 as the batches finish.
            progressBar1.Maximum = sqlScriptCommand.Count;
            progressBar1.Minimum = 1;
            progressBar1.Value = 1;
            int count = 0;
            foreach (string query in sqlScriptCommand)
            {
                if (!string.IsNullOrEmpty(query) && query.Length > 0)
                {
                    count++;
                    queryExecuteLog.write(ref rtb_ScriptExecuteProcess, count + ". " + scriptFileName + " Query executing.....", false, false);
                    // Set before execution so that, if ExecuteNonQuery throws, the caller's out
                    // variable holds the failing batch.
                    errorSQLScript = query;
                    SqlCommand cmd = sqlcon.CreateCommand();
                    // A CommandTimeout of 0 means ADO.NET waits without a time limit, so a long
                    // batch is never cut off by a timeout.
                    cmd.CommandTimeout = 0;
                    cmd.Connection = sqlcon;
                    cmd.CommandText = query;
                    cmd.CommandType = CommandType.Text;
                    // An exception here stops the remaining batches of the file. No transaction is
                    // opened in this method, so batches that already ran stay applied.
                    cmd.ExecuteNonQuery();
                    cmd.Dispose();
                    queryExecuteLog.write(ref rtb_ScriptExecuteProcess, "Query completed.", true, false);
                }
                if (progressBar1.Value < progressBar1.Maximum)
                {
                    progressBar1.Value = progressBar1.Value + 1;
                }
            }
        }
    }

}
