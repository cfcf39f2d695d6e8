/*
 * Collects static helpers and a database settings class. The helpers launch a separate message
 * window process and format exceptions, and they gray out a form's close button. They also remove
 * duplicates and filter comma-separated lists, coerce loosely written dates, call string methods
 * by reflection, walk folder trees and encrypt text with TripleDES. databaseConSetting reads
 * connection values from GlobalVariables after GlobalVariables.ReadINI and builds SQL Server
 * connections from them. Its getDatabaseBackupSetting loads and de-duplicates backup_setting rows,
 * and the insert and backup-path methods filter that view for one system before they write rows or
 * create and clear backup folders.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Calleria.Activation;
using GarreDor.Common;
using System.IO;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Runtime.InteropServices;
using GarreDor.Utilities;
using System.Linq;
using System.Reflection;
using Calleria.Combinatorics;
using System.Text;
using System.Diagnostics;
using System.Runtime.Remoting.Messaging;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Security.Cryptography;
using System.Net.Mail;
using Newtonsoft.Json.Serialization;

namespace Calleria.Tools.Common
{
    public static class DORREZOExtendedMessage
    {
        public static int ShowWindow(string message)
        {
            // ReadINI must run first so that installpath is populated before the executable path
            // is built.
            GlobalVariables.ReadINI();
            using (System.Diagnostics.Process ps = System.Diagnostics.Process.Start(GlobalVariables.installpath + "\\Bin\\Calleria.ProcessWindow.exe", message))
            {
                // Waits until the new process is idle for input, then returns its id so the caller
                // can find the window later. Disposing the Process object does not end the
                // process.
                ps.WaitForInputIdle();
                return ps.Id;
            }
        }
    }

    public static class ExceptionTrace
    {
        /// <summary>
        /// {1} is filled with Environment.NewLine, so each part of the trace sits on its own line.
        /// </summary>
        static readonly string ExceptionFormatString = "Exception message: {0}{1}Exception Source: {2}{1}Exception StackTrace: {3}{1}";

        public static string Trace(Exception exp)
        {
            if (exp == null) { return ""; }
            // A null exception gives an empty string, not an exception.
            return string.Format(ExceptionFormatString, exp.Message + " Line Number : " + exp.ExceptionLineNumber(), Environment.NewLine, exp.Source, exp.StackTrace);
        }

        public static int ExceptionLineNumber(this Exception ex)
        {
            var lineNumber = -1;
            try
            {
                var lastColonIndex = ex.StackTrace.LastIndexOf(" ");
                if (lastColonIndex > -1)
                {
                    var lineNumberText = ex.StackTrace.Substring(lastColonIndex + 1);
                    int.TryParse(lineNumberText, out lineNumber);
                }
            }
            catch { }

            return lineNumber;
        }
    }

    public static class WinFormXButton
    {
        const int SC_CLOSE = 0xF060;
        const int MF_GRAYED = 0x00000001;
        const int MF_ENABLED = 0x00000000;
        const int MF_DISABLED = 0x00000002;

        /// <summary>
        /// Passing false returns the window's existing system menu so that its items can be
        /// changed.
        /// </summary>
        private static IntPtr GetSystemMenu(IntPtr HWNDValue, bool Revert) { return User32SystemMenu.GetSystemMenu(HWNDValue, Revert); }
        private static int EnableMenuItem(IntPtr tMenu, int targetItem, int targetStatus) { return User32SystemMenu.EnableMenuItem(tMenu, targetItem, targetStatus); }

        public static void Enable(System.Windows.Forms.Form form)
        {
            // Restores the Close item, which also governs the title-bar X.
            EnableMenuItem(GetSystemMenu(form.Handle, false), SC_CLOSE, MF_ENABLED);
        }

        public static void Disable(System.Windows.Forms.Form form)
        {
            // Grays the Close item. The form handle must already exist, and reading form.Handle
            // creates it if it does not.
            EnableMenuItem(GetSystemMenu(form.Handle, false), SC_CLOSE, MF_GRAYED);
        }
    }

    /// <summary>
    /// Pairs a file path with its contents in memory.
    /// </summary>
    public class FileBinayArray
    {
        public string FileNameWithPath { get; set; }
        public Byte[] FileBinary { get; set; }
    }

    public static class DuplicateValue
    {
        /// <summary>
        /// A HashSet removes duplicates using case-sensitive ordinal equality. The output order
        /// follows the set's enumeration and is not promised to match the input. For example,
        /// ["a","b","a"] gives two elements.
        /// </summary>
        public static void remove(string[] value, out string[] outValue)
        {
            outValue = null;
            var uniqueNumbers = new HashSet<string>(value);
            outValue = new string[uniqueNumbers.Count];
            uniqueNumbers.CopyTo(outValue);
        }

        public static void remove(string value, out string outValue)
        {
            outValue = string.Empty;
            string[] ovalues;
            // Empty pieces are dropped before de-duplication, so "a,,b,a" becomes "a,b", and an
            // empty string gives "".
            remove(value.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries), out ovalues);
            outValue = string.Join(",", ovalues);
        }

        public static void remove(string value, out string[] outValue)
        {
            outValue = null;
            remove(value.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries), out outValue);
        }
    }

    public static class DNDMobile
    {
        /// <summary>
        /// Removes every number that appears in the comma-separated DND list and keeps the
        /// remaining numbers in their original order, duplicates included. The comparison is exact
        /// and untrimmed, so " 98" does not match "98". For example, "1,2,3,2" minus "2" gives
        /// "1,3".
        /// </summary>
        public static void remove(string MobileNumber, string DNDMobileNumber, out string outMobileNumber)
        {
            outMobileNumber = string.Empty;
            var splitMobileNumber = MobileNumber.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            var splitDNDMobileNumber = DNDMobileNumber.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
            if (splitDNDMobileNumber.Length > 0)
            {
                List<string> li = new List<string>(splitMobileNumber);
                for (int i = 0; i < splitDNDMobileNumber.Length; i++)
                {
                    li.RemoveAll(x => x == splitDNDMobileNumber[i]);
                }
                splitMobileNumber = li.ToArray();
                outMobileNumber = string.Join(",", splitMobileNumber);
            }
            else
            {
                // With an empty DND list the input is rejoined without its empty entries.
                outMobileNumber = string.Join(",", splitMobileNumber);
            }
        }
    }

    public static class DateString
    {
        /// <summary>
        /// First tries a direct parse in the current culture. Failing that, it takes the first
        /// non-digit character as the separator, splits on it, joins each ordering of the parts
        /// that Permutations yields with '-', and keeps the first ordering that parses.
        /// </summary>
        public static DateTime validate(string date)
        {
            DateTime d;
            string sx = "";
            string dt = date;

            try
            {
                if (DateTime.TryParse(dt, out d)) { return d; }

                for (int x = 0; x < dt.Length; x++)
                {
                    string sxv = dt.Substring(x, 1);
                    int ix = 0;
                    if (!Int32.TryParse(sxv, out ix))
                    {
                        sx = sxv;
                        break;
                    }
                }

                bool flag = false;

                // If every character is a digit, sx stays empty and Convert.ToChar throws. The
                // catch then hands the original text to Convert.ToDateTime.
                string[] items = dt.Split(System.Convert.ToChar(sx));

                var permutations = new Permutations<string>(items);

                foreach (var p in permutations)
                {
                    dt = string.Join("-", p.ToArray());
                    if (DateTime.TryParse(dt, out d)) { flag = true; break; }
                }

                // When no ordering parses, dt holds the last ordering tried. Convert.ToDateTime
                // then throws a FormatException to the caller.
                if (flag) { return d; } else { return System.Convert.ToDateTime(dt); }
            }
            catch (Exception)
            {
                // By this point dt may already have been rewritten by the loop, so the last
                // ordering is what gets converted.
                return System.Convert.ToDateTime(dt);
            }
        }
    }

    public static class InvokeStringMethod
    {
        /// <summary>
        /// Loads the assembly by name and resolves "namespace.type". It then invokes a public
        /// static method with a single string argument and casts the result to string. If the type
        /// is not found, GetType returns null and the InvokeMember call throws.
        /// </summary>
        public static string call(string assemblyName, string namespaceName, string typeName, string methodName, string stringParam)
        {
            Assembly assemble = Assembly.Load(assemblyName);
            Type type = assemble.GetType(namespaceName + "." + typeName);
            string text = (string)type.InvokeMember(methodName, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Static, null, null, new object[] { stringParam });
            return text;
        }
    }

    public static class FolderSearcher
    {
        /// <summary>
        /// In the recursive mode, the loop reads the growing list, so each directory added is
        /// expanded later in the same loop. This gives a breadth-first walk without recursion.
        /// </summary>
        public static List<string> GetDirectories(string path,
                                                  string searchPattern = "*",
                                                  SearchOption searchOption = SearchOption.AllDirectories)
        {
            if (searchOption == SearchOption.TopDirectoryOnly)
                return Directory.GetDirectories(path, searchPattern).ToList();

            // With two string arguments, the call binds to the private overload, which needs no
            // default value, so unreadable folders are skipped instead of thrown.
            var directories = new List<string>(GetDirectories(path, searchPattern));

            for (var i = 0; i < directories.Count; i++)
                directories.AddRange(GetDirectories(directories[i], searchPattern));

            return directories;
        }

        private static List<string> GetDirectories(string path, string searchPattern)
        {
            try
            {
                return Directory.GetDirectories(path, searchPattern).ToList();
            }
            catch (UnauthorizedAccessException)
            {
                // A folder that cannot be read simply contributes no children.
                return new List<string>();
            }
        }
    }

    public static class CryptoEngineForLicense
    {
        private const string key = "PLACEHOLDER-KEY1";

        //It takes a string and encrypts it into a Base-64 string
        public static string Encrypt(string input)
        {
            // Uses TripleDES in ECB mode with PKCS7 padding, and the result is Base64. The same
            // input always produces the same output.
            byte[] inputArray = UTF8Encoding.UTF8.GetBytes(input);
            TripleDESCryptoServiceProvider tripleDES = new TripleDESCryptoServiceProvider();
            // The constant's UTF-8 bytes are used as the key directly. Their count must be a valid
            // TripleDES key size, 16 or 24 bytes, or setting Key throws.
            tripleDES.Key = UTF8Encoding.UTF8.GetBytes(key);
            tripleDES.Mode = CipherMode.ECB;
            tripleDES.Padding = PaddingMode.PKCS7;
            ICryptoTransform cTransform = tripleDES.CreateEncryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(inputArray, 0,
              inputArray.Length);
            tripleDES.Clear();

            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }

        //It decrypts a Base-64 string that was encrypted using the
        // Encrypt() method above
        public static string Decrypt(string input)
        {
            // The mode, padding and key must match Encrypt exactly. Malformed Base64 throws a
            // FormatException, and a wrong key or corrupted data makes TransformFinalBlock throw.
            byte[] inputArray = Convert.FromBase64String(input);
            TripleDESCryptoServiceProvider tripleDES = new TripleDESCryptoServiceProvider();
            tripleDES.Key = UTF8Encoding.UTF8.GetBytes(key);
            tripleDES.Mode = CipherMode.ECB;
            tripleDES.Padding = PaddingMode.PKCS7;
            ICryptoTransform cTransform = tripleDES.CreateDecryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(inputArray, 0,
              inputArray.Length);
            tripleDES.Clear();
            return UTF8Encoding.UTF8.GetString(resultArray);
        }
    }

    public static class ArgumentSecureKeys
    {
        /// <summary>
        /// Decrypts PassKey and compares it ordinally with EntryKey. Any mismatch throws, and so
        /// does any decryption failure.
        /// </summary>
        public static void Validate(string EntryKey, string PassKey)
        {
            string sx = CryptoEngineForLicense.Decrypt(PassKey);
            if (!sx.Equals(EntryKey)) { throw new Exception("Argument Secure Key Validation Failed"); }
        }

        /// <summary>
        /// Static fields initialize in textual order, so this GUID exists before Keys uses it. Both
        /// values are fixed for the life of the process.
        /// </summary>
        static Guid entryGId = Guid.NewGuid();
        /// <summary>
        /// Item1 is the GUID text and Item2 is its encryption. Passing both to Validate succeeds.
        /// </summary>
        public static Tuple<string, string> Keys = Tuple.Create(entryGId.ToString(),
                                                                CryptoEngineForLicense.Encrypt(entryGId.ToString()));
    }

    public static class CryptoGraphyForDBSetting
    {
        private const string _securityKey = "PLACEHOLDER_DB_SETTING_KEY";

        public static string EncryptText(string PlainText)
        {
            // Uses the class's built-in key.
            return EncryptText(PlainText, _securityKey);
        }

        public static string EncryptText(string PlainText, string key)
        {
            byte[] clearBytes = new UTF8Encoding().GetBytes(PlainText);
            MD5CryptoServiceProvider myHash = new MD5CryptoServiceProvider();
            // Hashing the key with MD5 always gives 16 bytes, a valid two-key TripleDES key, so
            // any key string of any length works.
            byte[] key1 = myHash.ComputeHash(new UTF8Encoding().GetBytes(key));
            myHash.Clear();

            TripleDESCryptoServiceProvider tripleDES = new TripleDESCryptoServiceProvider();
            tripleDES.Key = key1;
            tripleDES.Mode = CipherMode.ECB;
            tripleDES.Padding = PaddingMode.PKCS7;
            ICryptoTransform cTransform = tripleDES.CreateEncryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(clearBytes, 0,
              clearBytes.Length);
            tripleDES.Clear();
            return Convert.ToBase64String(resultArray, 0, resultArray.Length);
        }

        public static string DecryptText(string CipherText)
        {
            return DecryptText(CipherText, _securityKey);
        }

        public static string DecryptText(string CipherText, string key)
        {
            // The key must be the same string that was used in EncryptText. A different key fails
            // in TransformFinalBlock or returns unreadable text.
            byte[] encryptedBytes = Convert.FromBase64String(CipherText);
            MD5CryptoServiceProvider myHash = new MD5CryptoServiceProvider();

            byte[] key1 = myHash.ComputeHash(new UTF8Encoding().GetBytes(key));
            myHash.Clear();
            TripleDESCryptoServiceProvider tripleDES = new TripleDESCryptoServiceProvider();
            tripleDES.Key = key1;
            tripleDES.Mode = CipherMode.ECB;
            tripleDES.Padding = PaddingMode.PKCS7;
            ICryptoTransform cTransform = tripleDES.CreateDecryptor();
            byte[] resultArray = cTransform.TransformFinalBlock(encryptedBytes, 0,
              encryptedBytes.Length);
            tripleDES.Clear();
            return UTF8Encoding.UTF8.GetString(resultArray);
        }
    }

    public static class NumberToHexadecimal
    {
        public static string ToHex(long value)
        {
            // Writes uppercase hex with no padding. For example, 255 gives "0xFF", and negative
            // values appear as their 16-digit two's complement.
            return string.Format("0x{0:X}", value);
        }

        public static long FromHex(string value)
        {
            // The prefix is optional and matched in any case. "0xff" and "FF" both give 255.
            if (value.StartsWith("0x", StringComparison.OrdinalIgnoreCase))
            {
                value = value.Substring(2);
            }
            // HexNumber reads 16 digits as two's complement, so values from ToHex round-trip,
            // negatives included.
            return Int64.Parse(value, System.Globalization.NumberStyles.HexNumber);
        }
    }

    /// <summary>
    /// Holds the SQL Server settings and backup-folder rules for this machine. Its fields are a
    /// snapshot taken at construction, but the connection methods read GlobalVariables afresh.
    /// </summary>
    public class databaseConSetting
    {
        public string databaseName;
        public string backupDatabaseName;
        public string userName;
        public string password;
        public string databaseServer;
        public string currentSystemName;
        public string installationPath;

        public string ServerName;
        public string InstanceName;
        public string Port;

        common pv_common = new common();
        Log pv_log = new Log();

        /// <summary>
        /// Loads the INI settings and copies them into the public fields. Later changes to
        /// GlobalVariables do not update these fields.
        /// </summary>
        public databaseConSetting()
        {
            GlobalVariables.ReadINI();

            installationPath = pv_common.getInstallPath();
            databaseServer = GlobalVariables.SQLServerDataSource;
            databaseName = GlobalVariables.SqlDatabaseName;
            userName = GlobalVariables.SqlUserId;
            password = GlobalVariables.SqlPassword;
            backupDatabaseName = "calleria";

            ServerName = GlobalVariables.ServerName;
            InstanceName = GlobalVariables.SqlInstanceName;
            Port = GlobalVariables.SqlPort;

            currentSystemName = pv_common.getCurrentSystemName();
        }

        public string getConnectionString(bool connectMasterDatabase)
        {
            // Re-reading the INI on every call means a changed setting takes effect without
            // rebuilding the object. The fields above are not used here.
            GlobalVariables.ReadINI();

            SqlConnectionStringBuilder cnb = new SqlConnectionStringBuilder();
            cnb.DataSource = GarreDor.Common.GlobalVariables.SQLServerDataSource;
            cnb.UserID = GarreDor.Common.GlobalVariables.SqlUserId;
            cnb.Password = GarreDor.Common.GlobalVariables.SqlPassword;
            cnb.PersistSecurityInfo = true;

            if (connectMasterDatabase)
            { cnb.InitialCatalog = "master"; }
            else
            { cnb.InitialCatalog = GarreDor.Common.GlobalVariables.SqlDatabaseName; }

            cnb.WorkstationID = Environment.MachineName;

            // In SqlClient, a value of 0 means opening a connection waits with no time limit.
            cnb.ConnectTimeout = 0;

            cnb.ApplicationName = SQLConnection.getConnectionApplicationName();

            string sx = cnb.ConnectionString;

            cnb.Clear();

            return sx;
        }

        public SqlConnection getConnection(bool connectMasterDatabase)
        {
            // Returns an open connection, and the caller must close it.
            SqlConnection cn = new SqlConnection(getConnectionString(connectMasterDatabase));

            try
            {
                cn.Open();
                return cn;
            }
            catch (SqlException ex)
            {
                // Only this exact error code and this exact provider message get the explanatory
                // hint text. Every other SqlException is rethrown as a plain Exception whose
                // message is the stack trace.
                if (ex.ErrorCode.Equals(-2146232060) && ex.Message.Equals("A network-related or instance-specific error occurred while establishing a connection to SQL Server. The server was not found or was not accessible. Verify that the instance name is correct and that SQL Server is configured to allow remote connections. (provider: Shared Memory Provider, error: 40 - Could not open a connection to SQL Server)"))
                {
                    System.Text.StringBuilder log1 = new System.Text.StringBuilder();
                    log1.Append("Problem occur for below the reason");
                    log1.Append(Environment.NewLine);
                    log1.Append("1. SQL Service Not Running.");
                    log1.Append(Environment.NewLine);
                    log1.Append("2. LAN Network disconnect.");
                    log1.Append(Environment.NewLine);
                    log1.Append(ex.StackTrace);
                    throw new Exception(log1.ToString());
                }
                else
                {
                    throw new Exception(ex.StackTrace);
                }
            }
        }

        public DataView getDatabaseList()
        {
            try
            {
                DataView dv = new DataView();
                SqlCommand cmd;
                SqlDataAdapter da = new SqlDataAdapter();
                DataSet ds = new DataSet();

                SqlConnection cn = this.getConnection(false);
                // Lists only the entries marked active, with with(nolock) so that the read does
                // not wait on writers.
                cmd = new SqlCommand("select bsdnl_id,bsdnl_dbname from backup_setting_db_name_list with(nolock) where bsdnl_active =1", cn);

                da.SelectCommand = cmd;
                da.Fill(ds, "Create DataView");
                da.Dispose();
                cmd.Dispose();
                cn.Close();
                // The view is taken before the DataSet is disposed. The table it points to stays
                // usable after that.
                dv = ds.Tables[0].DefaultView;
                ds.Dispose();
                return dv;
            }
            catch (SqlException ex)
            {
                throw new Exception(ex.StackTrace);
            }
        }

        public DataTable getDatabaseListFromSysDatabases(string systemID)
        {
            try
            {
                SqlConnection cn = this.getConnection(false);
                // The procedure call is sent as command text with a parameter. A null systemID is
                // passed as an empty string.
                SqlCommand cmd = new SqlCommand("usp_get_database_name_list @systemID", cn);
                cmd.CommandType = CommandType.Text;
                cmd.Parameters.AddWithValue("@systemID", systemID ?? "");
                // Allows up to 500 seconds for the procedure to run.
                cmd.CommandTimeout = 500;
                DataTable dt = new DataTable();
                dt.Load(cmd.ExecuteReader());
                cmd.Dispose();
                SQLConnection.Close(cn);
                return dt;
            }
            catch (SqlException ex)
            {
                throw new Exception(ex.StackTrace);
            }
        }

        /// <summary>
        /// Makes sure backup_setting has a row for systemId. The view only holds active rows that
        /// join to the registry, so a system without such a row counts as missing. Every exception
        /// is swallowed, so a failure leaves the table unchanged without any signal.
        /// </summary>
        public void insertDatabaseBackupSetting(string systemId)
        {
            try
            {
                DataView dv = this.getDatabaseBackupSetting(false);

                if (dv != null)
                {
                    // The system ID is placed directly inside the filter expression's quotes.
                    dv.RowFilter = "bs_system_id='" + systemId + "'";

                    if (dv.Count.Equals(0))
                    {
                        bool iscentralserver = false;

                        SqlConnection cn = this.getConnection(false);

                        string query = "";
                        string backuplocation = "";
                        string autobackupbackup = "";

                        if (GlobalVariables.IsServer)
                        {
                            // This replaces the system filter. dv[0] then refers to the first
                            // active server row, newest first.
                            dv.RowFilter = "Bs_isServer=1";
                            if (dv.Count > 0) { iscentralserver = true; }
                        }

                        // A new server machine takes over the existing server row. The existing
                        // folder locations are kept only if they exist on this machine.
                        if (iscentralserver)
                        {
                            backuplocation = dv[0]["Bs_backup_location"].ToString();
                            autobackupbackup = dv[0]["bs_autobackup_location"].ToString();

                            if (!Directory.Exists(backuplocation)) { backuplocation = ""; }
                            if (!Directory.Exists(autobackupbackup)) { autobackupbackup = ""; }

                            query = "update backup_setting set Bs_system=@systemName, bs_system_id=@systemId, Bs_backup_location=@backupLocation, bs_autobackup_location=@autobackupLocation where Bs_isServer=1";
                        }
                        else
                        {
                            // Other cases insert a default row. Bs_isServer reflects this machine,
                            // and the remaining values are fixed literals.
                            query = "insert into backup_setting (Bs_isServer, Bs_system, bs_system_id, bs_manual_backup, bs_manual_backup_remainder_days, bs_system_wise_backup_interval,bs_manual_backup_ts) values(" + (GlobalVariables.IsServer ? "1" : "0") + ",@systemName,@systemId, 1, 2, 0.30,getdate())";
                        }
                        SqlCommand cmd = new SqlCommand(query, cn);
                        cmd.Parameters.AddWithValue("@systemName", pv_common.getCurrentSystemName() ?? "");
                        cmd.Parameters.AddWithValue("@systemId", systemId ?? "");
                        cmd.Parameters.AddWithValue("@backupLocation", backuplocation);
                        cmd.Parameters.AddWithValue("@autobackupLocation", autobackupbackup);
                        cmd.ExecuteNonQuery();
                        cn.Close();
                    }
                }
            }
            catch (Exception)
            { }

        }

        /// <summary>
        /// Picks this system's backup folder, creates it and deletes the files directly inside it.
        /// Subfolders are left alone. If the system is excluded, only validationMessage is set,
        /// nothing on disk is touched, and the path is still returned.
        /// </summary>
        public string GetDatabaseBackupSavePath(string systemId, string sqlVersion, out string validationMessage)
        {
            string backupPath = "";
            validationMessage = "";

            try
            {
                // The default folder is install path\Backup\<weekday name>, which is reused every
                // seven days.
                backupPath = GlobalVariables.installpath + "\\Backup\\" + DateTime.Now.DayOfWeek;

                DataView dv = this.getDatabaseBackupSetting(true);
                if (dv != null)
                {
                    // Rows come from getDatabaseBackupSetting(true), but this filter keeps only
                    // active rows for the system.
                    dv.RowFilter = "bs_active = 1 and bs_system_id='" + systemId + "'";
                    if (dv.Count > 0)
                    {
                        bool backupexclude = System.Convert.ToBoolean(dv[0]["dbsc_backup_excluded"].ToString());

                        bool operationPerformdate = System.Convert.ToBoolean(dv[0]["bs_backup_date_wise_create"].ToString());
                        string pathSet = dv[0]["bs_backup_location"].ToString();
                        if (pathSet.Trim().Length > 0)
                        {
                            // The date-wise folder name is ddMMyyyy. "0#" pads day 5 to "05", and
                            // "0###" gives a four-digit year.
                            if (operationPerformdate)
                            { backupPath = pathSet + "\\" + DateTime.Now.Day.ToString("0#") + DateTime.Now.Month.ToString("0#") + DateTime.Now.Year.ToString("0###"); }
                            else
                            { backupPath = pathSet + "\\" + DateTime.Now.DayOfWeek; }
                        }

                        if (backupexclude)
                        {
                            validationMessage = "Database backup excluded this system.";
                        }
                    }
                }

                if (validationMessage.Trim().Equals(""))
                {
                    if (!Directory.Exists(backupPath))
                    {
                        Directory.CreateDirectory(backupPath);
                    }

                    DirectoryInfo di = new DirectoryInfo(backupPath);
                    foreach (FileInfo file in di.GetFiles())
                    {
                        file.Delete();
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return backupPath;
        }

        /// <summary>
        /// Works out the backup folder the same way as GetDatabaseBackupSavePath, then returns
        /// "&lt;folder&gt;\calleria_&lt;sqlVersion&gt;.zip" with the folder emptied of files. If
        /// the system is excluded, it returns "" and sets validationMessage.
        /// </summary>
        public string getDatabaseBackupZipFileName(string systemId, string sqlVersion, out string validationMessage)
        {
            validationMessage = "";

            string filepath = "";

            try
            {
                string backupPath = GlobalVariables.installpath + "\\Backup\\" + DateTime.Now.DayOfWeek;
                string orgBackupPath = backupPath;
                string zipFile = "calleria_" + sqlVersion + ".zip";
                DataView dv = this.getDatabaseBackupSetting(true);
                if (dv != null)
                {
                    dv.RowFilter = "bs_active = 1 and bs_system_id='" + systemId + "'";
                    if (dv.Count > 0)
                    {
                        bool backupexclude = System.Convert.ToBoolean(dv[0]["dbsc_backup_excluded"].ToString());

                        bool operationPerformdate = System.Convert.ToBoolean(dv[0]["bs_backup_date_wise_create"].ToString());
                        string pathSet = dv[0]["bs_backup_location"].ToString();
                        if (pathSet.Trim().Length > 0)
                        {
                            if (operationPerformdate)
                            { backupPath = pathSet + "\\" + DateTime.Now.Day.ToString("0#") + DateTime.Now.Month.ToString("0#") + DateTime.Now.Year.ToString("0###"); }
                            else
                            { backupPath = pathSet + "\\" + DateTime.Now.DayOfWeek; }
                        }

                        if (backupexclude)
                        {
                            validationMessage = "Database backup excluded this system.";
                        }
                    }
                }

                if (validationMessage.Trim().Equals(""))
                {
                    var isBackupPathExists = true;
                    try
                    {
                        if (!Directory.Exists(backupPath))
                        {
                            Directory.CreateDirectory(backupPath);
                        }
                    }
                    catch (Exception)
                    {
                        // If the configured folder cannot be created, the default weekday folder
                        // under the install path is used instead.
                        isBackupPathExists = false;
                    }
                    if (!isBackupPathExists)
                    {
                        if (!Directory.Exists(orgBackupPath))
                        {
                            Directory.CreateDirectory(orgBackupPath);
                        }
                        backupPath = orgBackupPath;
                    }

                    filepath = backupPath + "\\" + zipFile;
                    // A directory that occupies the zip file's name is emptied of files and
                    // removed. Directory.Delete is not recursive, so that directory must have no
                    // subfolders.
                    if (Directory.Exists(filepath))
                    {
                        foreach (string subdirs in Directory.GetFiles(filepath))
                        { File.Delete(subdirs); }

                        Directory.Delete(filepath);
                    }

                    if (!Directory.Exists(backupPath))
                    {
                        Directory.CreateDirectory(backupPath);
                    }

                    // Clears the files directly inside the chosen folder so that only the new zip
                    // will be there.
                    foreach (string subdirs in Directory.GetFiles(backupPath))
                    { File.Delete(subdirs); }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }

            return filepath;
        }

        public DataTable GetSystemWiseBackupData(string sqlconnectionstring)
        {
            // Each component of the time since the last download is taken modulo its next larger
            // unit, so the columns read as years, months, weeks, days, hours, minutes and seconds.
            // For example, 90 minutes gives Hour 1 and Minute 30. Only Second is forced to 0 for
            // the default base timestamp.
            return SQLDT.dataTable("select dbsr_system_name, dbsr_backup_ts, dbsr_backup_download_ts, DATEDIFF(year, dbsr_backup_download_ts, getdate()) as [Year], DATEDIFF(month, dbsr_backup_download_ts, getdate()) % 12  as [Month], DATEDIFF(week, dbsr_backup_download_ts, getdate()) % 4 as [Week], DATEDIFF(day, dbsr_backup_download_ts, getdate()) % 7  as [Day], DATEDIFF(Hour, dbsr_backup_download_ts, getdate()) % 24 as [Hour], DATEDIFF(minute, dbsr_backup_download_ts, getdate()) % 60 as [Minute], case when dbsr_backup_download_ts='1900-01-01 00:00:00.000' then 0 else DATEDIFF(second, dbsr_backup_download_ts, getdate()) % 60 end as [Second], dbsr_backup_file_in_server_location, dbsr_backup_download_location, dbsr_backup_log, dbsr_backup_download_log, dbsr_system_id, dbsc_backup_excluded, dbsc_backup_notify_dnd from database_backup_system_registry with(nolock) order by dbsr_backup_ts,dbsr_backup_download_ts desc", sqlconnectionstring, 500);
        }

        /// <summary>
        /// Returns backup_setting rows joined to the registry, newest first. If the query fails
        /// with a SqlException, it returns null, which callers check.
        /// </summary>
        public DataView getDatabaseBackupSetting(bool fetchAllrecord)
        {
            try
            {
                DataView dv = new DataView();
                SqlCommand cmd;
                SqlDataAdapter da;
                DataSet ds;
                DataTable dt;
                bool deleteTried = false;

                // The loop runs at most twice. If any system ID appears more than once, all but
                // the highest bs_id per system are deleted and the rows are reloaded once.
                while (true)
                {
                    da = new SqlDataAdapter();
                    ds = new DataSet();

                    SqlConnection cn = this.getConnection(false);

                    // If a system ID appears twice, a caller filtering on that ID sees both rows.
                    // Removing duplicates here keeps dv[0] well defined.
                    string sql = "select Bs_isServer, bs_system_wise_backup_interval, Bs_backup_date_wise_create, Bs_system, Bs_backup_location, Bs_autobackup, bs_autobackup_intervel, Bs_incremental_backup, Bs_incremental_backup_interval, bs_autobackup_location, bs_active, bs_createdDate, bs_modifyDate, (bs_TimeStamp + 0) as bs_TimeStamp, bs_system_id, bs_manual_backup, bs_manual_backup_ts, bs_manual_backup_remainder_days, bs_manual_backup_save_location, bs_manual_backup_default_location, bs_manual_backup_log_ts, bs_manual_backup_log, bs_app_exit_backup_date_time, bs_app_exit_backup_location, bs_app_exit_backup_log_ts, bs_app_exit_backup_log, dbsr_system_id, dbsc_backup_excluded from backup_setting as bs with(nolock) inner join database_backup_system_registry as dbsr with(nolock) on dbsr.dbsr_system_id = bs.bs_system_id";
                    if (!fetchAllrecord)
                    {
                        sql = sql + " where bs_active = 1";
                    }
                    sql = sql + " order by bs_TimeStamp desc";
                    cmd = new SqlCommand(sql, cn);

                    da.SelectCommand = cmd;
                    da.Fill(ds, "Create DataView");
                    da.Dispose();
                    cmd.Dispose();
                    cn.Close();
                    dt = ds.Tables[0];
                    ds.Dispose();

                    // Field<string> expects bs_system_id to be a string column. The query lists
                    // the IDs that occur more than once.
                    List<string> strRepeatSystemIDs = dt.AsEnumerable().Select(dr => dr.Field<string>("bs_system_id")).GroupBy(x => x).Where(g => g.Count() > 1).Select(g => g.Key).ToList();
                    if (strRepeatSystemIDs.Count > 0 && !deleteTried)
                    {
                        deleteTried = true;
                        try
                        {
                            SQLCMD.executeNonQuery("delete from backup_setting where bs_id not in (select max(bs_id) from backup_setting group by bs_system_id)", this.getConnectionString(false), 500);
                        }
                        catch
                        {
                            // If the cleanup delete fails, the rows already loaded are returned,
                            // duplicates included.
                            break;
                        }
                    }
                    else { break; }
                }

                dv = dt.DefaultView;
                return dv;

            }
            catch (SqlException)
            { return null; }

        }

        //method to return the list of available SqlInstance on the network
        //n/w discover
        public DataView sqlAvailableInstance()
        {
            try
            {
                SqlDataSourceEnumerator instance = SqlDataSourceEnumerator.Instance;
                DataTable dataTable = instance.GetDataSources();
                return dataTable.DefaultView;
            }
            catch (Exception ex)
            {
                // Callers get only the stack trace text as the message.
                throw new Exception(ex.StackTrace);
            }
        }
    }
}
