/*
 * Static helpers for a web application. They read data through QueryExecuteObject and reshape it
 * into DataTables, convert between DataTables, DataRows and JSON text, list files and folders
 * under the application's parent folder, check phone and tax numbers, and send mail over SMTP and
 * SMS through a gateway described by the sms_api tables. Several methods build on one another:
 * smsMessageSend cleans its numbers with isValidMobileNumber, GetDatabaseBackupFileList uses
 * getEnvironmentPath and GetDirectorys_FilesList, and getDDLMenuDataTable calls
 * Convert_DataRowToJson. The only process-wide state touched is
 * ServicePointManager.SecurityProtocol, which MailSend sets when its last flag is true.
 */
using System;
using Calleria.Tools.Common;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Mail;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Script.Serialization;
using System.Web.UI;
using GarreDor.Common;
using GarreDor.Utilities;
using static WebConfigINI;
using Newtonsoft.Json;
using System.Web.Hosting;
using Newtonsoft.Json.Linq;

    /// <summary>
    /// Web Application Common Functions Properties and Methods
    /// </summary>
    public static class webcommon
    {
        /// <summary>
        /// Reads one JSON text from the edata_tag row with edt_id 1 and edt_refer_id '2' and parses
        /// it with nRowsJSONToDataTable. The stored text is wrapped in brackets, because that
        /// parser keeps only what follows the first '['.
        /// </summary>
        public static DataTable GetWebApplicationAboutUsData()
        {
            DataTable Webdata = new DataTable();
            try
            {
                string sql = "select edt_information from edata_tag where edt_id=1 and edt_refer_id='2'";
                object val = QueryExecuteObject.ExecuteScalar(sql);
                // A null scalar, meaning no matching row, becomes an empty string, so the empty
                // DataTable created above is returned.
                val = val == null ? "" : val;
                if(val.ToString().Length>0)
                    Webdata = nRowsJSONToDataTable("["+val.ToString()+"]");
               
            }
            catch (Exception ex)
            {
                throw ex;
            }
            return Webdata;
        }

        /// <summary>
        /// Joins the names of the folder's direct subfolders. The separator is the trimmed prefix,
        /// a comma and the trimmed suffix. With prefix and suffix both "'" and subfolders A and B
        /// this gives "'A','B'". With no subfolders it gives just prefix plus suffix, for example
        /// "''".
        /// </summary>
        public static string GetDirectoryList(string directory, string prefix, string suffix)
        {
            var dir = new DirectoryInfo(directory);
            var dirArray = dir.GetDirectories().Select(x => x.Name).ToArray();
            return prefix.Trim() + String.Join(prefix.Trim() + "," + suffix.Trim(), dirArray) + suffix.Trim();
        }

        /// <summary>
        /// Backup files from two folders under the application's parent folder: those under
        /// ServiceBackup come first, then those under RequestBackup. A folder that does not exist
        /// adds nothing.
        /// </summary>
        public static List<FileInfo> GetDatabaseBackupFileList()
        {

            string FullPath = getEnvironmentPath() + "\\DatabaseBackup\\ServiceBackup";
            List<FileInfo> fileList = webcommon.GetDirectorys_FilesList(FullPath);

            string FullPath_Req = getEnvironmentPath() + "\\DatabaseBackup\\RequestBackup";
            List<FileInfo> fileList_Req = webcommon.GetDirectorys_FilesList(FullPath_Req);
            if (fileList_Req.Count>0)
                fileList.AddRange(fileList_Req);

            return fileList;
        }

        /// <summary>
        /// Walks the tree depth first. It adds the files of this folder, then recurses into each
        /// subfolder, so a folder's own files precede those of its subfolders. A path that does not
        /// exist gives an empty list instead of an exception.
        /// </summary>
        public static List<FileInfo> GetDirectorys_FilesList(string FullPath)
        {
            List<FileInfo> FileList = new List<FileInfo>();
            if (Directory.Exists(FullPath))
            {
                foreach (System.IO.FileInfo fileinfo in new DirectoryInfo(FullPath).GetFiles())
                {
                    FileList.Add(fileinfo);
                }

                foreach (System.IO.DirectoryInfo directoryinfo in new DirectoryInfo(FullPath).GetDirectories())
                {
                    List<FileInfo> dmfileList = webcommon.GetDirectorys_FilesList(directoryinfo.FullName);
                    if (dmfileList.Count > 0)
                        FileList.AddRange(dmfileList);
                }
            }
            return FileList;
        }

        /// <summary>
        /// Same body as GetDirectoryList, so it gives the same string for the same arguments.
        /// </summary>
        public static string GetDirecotryList(string directory, string prefix, string suffix)
        {
            var dir = new DirectoryInfo(directory);
            var dirArray = dir.GetDirectories().Select(x => x.Name).ToArray();
            return prefix.Trim() + String.Join(prefix.Trim() + "," + suffix.Trim(), dirArray) + suffix.Trim();
        }

        /// <summary>
        /// Returns only the last path segment with its extension, for example "report.pdf" from a
        /// full path. FileInfo does not require the file to exist.
        /// </summary>
        public static string GetFileName(string FileName)
        {
            return new FileInfo(FileName).Name;
        }

        /// <summary>
        /// Builds a string of length characters, each drawn from value after its spaces are
        /// removed. Enumerable.Repeat supplies value once per position, and NextRandom picks an
        /// index into it. The result is upper-cased, so lower-case letters in value come back
        /// upper-case. A null or empty value makes the indexing throw, which the empty catch turns
        /// into an empty result.
        /// </summary>
        public static String getRandomString(int length, string value)
        {
            string getRandomStringVal = "";
            try
            {
                value = value.Replace(" ", "");
                using (RandomNumberGenerator rnd = RandomNumberGenerator.Create())
                {
                    getRandomStringVal = new string(Enumerable.Repeat(value, length)
                      .Select(s => s[NextRandom(rnd, s.Length)]).ToArray());
                }
            }
            catch
            {         
            }
            return getRandomStringVal.ToUpper();
        }

        /// <summary>
        /// Maps four random bytes, read as an unsigned 32-bit number, to the range 0 to maxValue-1
        /// with a remainder. For example, a draw of 100 with maxValue 36 gives 28. A maxValue of
        /// zero or less returns 0 without drawing any bytes.
        /// </summary>
        private static int NextRandom(RandomNumberGenerator rng, int maxValue)
        {
            if (maxValue <= 0)
                return 0;
            byte[] buffer = new byte[4];
            rng.GetBytes(buffer);
            return (int)(BitConverter.ToUInt32(buffer, 0) % (uint)maxValue);
        }

        public static bool isValidGSTNo(string gstnumber)
        {
            // The pattern accepts exactly 15 characters: 2 digits, 5 upper-case letters, 4 digits,
            // 1 letter, one of 1-9 or A-Z, a literal Z, then one digit or upper-case letter.
            // Lower-case input fails, and a null input throws ArgumentNullException.
            Regex rx = new Regex(@"^[0-9]{2}[A-Z]{5}[0-9]{4}[A-Z]{1}[1-9A-Z]{1}Z[0-9A-Z]{1}$");
            Match match = rx.Match(gstnumber);
            return match.Success;
        }

        public static string getEnvironmentPath()
        {
            string applicationPath = HostingEnvironment.ApplicationPhysicalPath;
            // Returns the parent of the application folder. The trailing separator is trimmed
            // first, because GetDirectoryName on a path ending in a separator returns that same
            // folder. For example, "D:\web\app\" becomes "D:\web\app" and then "D:\web".
            return Path.GetDirectoryName(applicationPath.TrimEnd('\\', '/'));
        }

        public static string getApplicationPhysicalPath()
        {
            return HostingEnvironment.ApplicationPhysicalPath;
        }

        /// <summary>
        /// Loads a CSV file directly, or reads the first sheet of any other file through SQL Server
        /// OPENROWSET. The ".csv" check is case-sensitive, so a ".CSV" file takes the spreadsheet
        /// path. A file that does not exist gives an empty DataTable.
        /// </summary>
        public static DataTable getExcelData(string ExcelCSVFiles)
        {

            string SQLError = "";
            DataTable dtExcel = new DataTable();
            FileInfo fInfo = new FileInfo(ExcelCSVFiles);
            string SQL = "";
            if (fInfo.Exists)
            {
                if (fInfo.Extension.ToString().Equals(".csv"))
                {
                    StreamReader sr = new StreamReader(ExcelCSVFiles);
                    // Column names come from the first line split on every comma, with no handling
                    // of quotes.
                    string[] headers = sr.ReadLine().Split(',');
                    foreach (string header in headers)
                    {
                        dtExcel.Columns.Add(header);
                    }
                    while (!sr.EndOfStream)
                    {
                        // Splits only on commas followed by an even number of quote characters up
                        // to the end of the line, which means commas outside quoted fields. For
                        // example, a,"b,c",d yields a, "b,c" and d, with the quotes kept. A line
                        // with fewer fields than there are headers throws
                        // IndexOutOfRangeException.
                        string[] rows = Regex.Split(sr.ReadLine(), ",(?=(?:[^\"]*\"[^\"]*\")*[^\"]*$)");
                        DataRow dr = dtExcel.NewRow();
                        for (int i = 0; i < headers.Length; i++)
                        {
                            dr[i] = rows[i];
                        }
                        dtExcel.Rows.Add(dr);
                    }
                    sr.Close();
                }
                else
                {
                    // The path goes inside a single-quoted SQL string literal in OPENROWSET, so
                    // each quote in it is doubled.
                    string SafeExcelFile = ExcelCSVFiles.Replace("'", "''");

                    List<string> EnableServerUtilities = new List<string>();
                    List<string> DisableServerUtilities = new List<string>();

                    // These sp_configure statements allow ad hoc OPENROWSET queries. Each one has
                    // a matching statement in DisableServerUtilities that sets the option back to
                    // 0 after the read.
                    EnableServerUtilities.Add("sp_configure 'Show Advanced Options', 1;" + Environment.NewLine + "RECONFIGURE;");
                    EnableServerUtilities.Add("sp_configure 'Ad Hoc Distributed Queries', 1;" + Environment.NewLine + "RECONFIGURE;");

                    DisableServerUtilities.Add("sp_configure 'Show Advanced Options', 0;" + Environment.NewLine + "RECONFIGURE;");
                    DisableServerUtilities.Add("sp_configure 'Ad Hoc Distributed Queries', 0;" + Environment.NewLine + "RECONFIGURE;");

                    try
                    {
                        QueryExecuteObject.WithOutBeginCommit(EnableServerUtilities);
                        // First attempt uses the Jet 4.0 provider in Excel 8.0 format. It always
                        // reads the sheet named Sheet1.
                        SQL = "SELECT * FROM OPENROWSET('Microsoft.Jet.OLEDB.4.0','Excel 8.0;IMEX=1;Database="+ SafeExcelFile + "', [Sheet1$]) ";
                        dtExcel = QueryExecuteObject.dataTable(SQL);
                    }
                    catch (Exception ex)
                    {
                        // Null marks the first attempt as failed and triggers the ACE retry below.
                        // The message is kept so it can be reported if the retry fails as well.
                        dtExcel = null;
                        SQLError = "Exception is " + ex.Message + Environment.NewLine +"For " + SQL;
                    }
                    if (dtExcel == null)
                    {
                        // The ACE provider settings are appended to the same lists. The retry
                        // therefore runs the earlier sp_configure statements again, and the final
                        // disable step undoes both sets.
                        EnableServerUtilities.Add("dbo.sp_MSset_oledb_prop N'Microsoft.ACE.OLEDB.12.0', N'AllowInProcess', 1");
                        EnableServerUtilities.Add("dbo.sp_MSset_oledb_prop N'Microsoft.ACE.OLEDB.12.0', N'DynamicParameters', 1");

                        DisableServerUtilities.Add("dbo.sp_MSset_oledb_prop N'Microsoft.ACE.OLEDB.12.0', N'AllowInProcess', 0");
                        DisableServerUtilities.Add("dbo.sp_MSset_oledb_prop N'Microsoft.ACE.OLEDB.12.0', N'DynamicParameters', 0");

                        SQL = "SELECT * FROM OPENROWSET('Microsoft.ACE.OLEDB.12.0','EXCEL 12.0;DataBase=" + SafeExcelFile + ";Extended Properties=EXCEL 12.0 Xml;HDR=YES',[Sheet1$])";
                        try
                        {
                            QueryExecuteObject.WithOutBeginCommit(EnableServerUtilities);
                            dtExcel = QueryExecuteObject.dataTable(SQL);
                            // Clears the Jet error, so a successful ACE read does not raise an
                            // exception later.
                            SQLError = "";
                        }
                        catch (Exception ex)
                        {
                            // Appends the ACE error after the Jet error on a new line, so the
                            // exception carries both messages.
                            SQLError = SQLError + (SQLError.Trim().Length > 0 ? Environment.NewLine : "") + "Exception is " + ex.Message + Environment.NewLine + "For " + SQL;
                        }
                    }
                    try
                    {
                        // Runs whether or not either read succeeded. Its own failures are
                        // swallowed, so they cannot replace the read result or the collected
                        // error.
                        QueryExecuteObject.WithOutBeginCommit(DisableServerUtilities);
                    }
                    catch
                    { }
                    // SQLError is non-empty only when Jet failed and ACE also failed, so a table
                    // from either provider is returned normally.
                    if (SQLError.Trim().Length > 0)
                    {
                        throw new Exception(SQLError);
                    }                    
                }

            }

            return dtExcel;
        }

        /// <summary>
        /// Runs the script and produces a three-column list source. ValueMember and DisplayMember
        /// hold the named fields as strings, and MoreMember holds the whole source row as JSON from
        /// Convert_DataRowToJson. A field name missing from the result throws ArgumentException
        /// from the DataRow indexer.
        /// </summary>
        public static DataTable getDDLMenuDataTable(string script, string value_member_field_name, string display_member_field_name)
        {
            DataTable dt = QueryExecuteObject.dataTable(script);
            DataTable dtLabelvalue = new DataTable();

            dtLabelvalue.Columns.Add("ValueMember", typeof(string));
            dtLabelvalue.Columns.Add("DisplayMember", typeof(string));
            dtLabelvalue.Columns.Add("MoreMember", typeof(string));

            foreach (DataRow dr in dt.Rows)
            {
                string MoreMemberJSON = Convert_DataRowToJson(dr);
                DataRow drnew = dtLabelvalue.NewRow();
                drnew["ValueMember"] = dr[value_member_field_name].ToString();
                drnew["DisplayMember"] = dr[display_member_field_name].ToString();
                drnew["MoreMember"] = MoreMemberJSON;
                dtLabelvalue.Rows.Add(drnew);
            }

            return dtLabelvalue;
        }

        public static void mailSend(string fromAddress, string toAddress, string ccAddress, string bccAddress, string mailSubject, string mailContent, List<string> attachedFiles, out Int32 outErrorCode)
        {
            // The error code is always 0 on a normal return; failures reach the caller as
            // exceptions instead.
            outErrorCode = 0;
            try
            {
                // The fromAddress argument is not used. The sender, SMTP host and password are
                // fixed values, with port 25 and SSL off.
                MailSend("support@mailer.example", toAddress, ccAddress, bccAddress, mailSubject, mailContent, attachedFiles, "webmail.mailer.example", "<smtp-password>", 25, false);
            }
            catch (SmtpException ex)
            {
                throw ex;
            }
            catch (Exception ex) 
            {
                throw ex;
            }
        }

        /// <summary>
        /// Sends an HTML mail. ccAddress and bccAddress may be empty but not null, because they are
        /// trimmed before the check. Attachment paths that do not exist are skipped without error.
        /// The sender address is also the SMTP user name.
        /// </summary>
        public static void MailSend(string fromAddress, string toAddress, string ccAddress, string bccAddress, string mailSubject, string mailContent, List<string> attachedFiles, string smtpmail, string mailpassword, int port, bool ssl,bool tsl=false)
        {
            try
            {
                MailMessage mail = new MailMessage();
                // MailAddressCollection.Add(string) accepts several addresses separated by commas,
                // so one argument can name several recipients.
                mail.To.Add(toAddress);
                mail.IsBodyHtml = true;
                if (!ccAddress.Trim().Equals(""))
                {
                    mail.CC.Add(ccAddress);
                }
                if (!bccAddress.Trim().Equals(""))
                {
                    mail.Bcc.Add(bccAddress);
                }
                mail.From = new MailAddress(fromAddress);
                mail.Subject = mailSubject;

                if (attachedFiles != null)
                {
                    for (int i = 0; i < attachedFiles.Count; i++)
                    {
                        if (System.IO.File.Exists(attachedFiles[i].ToString()))
                        {
                            Attachment attachement = new Attachment(attachedFiles[i].ToString());
                            mail.Attachments.Add(attachement);
                        }
                    }
                }
                mail.Body = mailContent;

                if (tsl)
                {
                    // SslProtocols.Tls12 and SecurityProtocolType.Tls12 have the same numeric
                    // value, so the cast selects TLS 1.2. The setting is process-wide and stays in
                    // force for every later connection.
                    SslProtocols _Tls12 = SslProtocols.Tls12;
                    SecurityProtocolType Tls12 = (SecurityProtocolType)_Tls12;
                    System.Net.ServicePointManager.SecurityProtocol = Tls12;

                    
                }
                SmtpClient smtp = new SmtpClient(smtpmail, port);
                smtp.DeliveryMethod = System.Net.Mail.SmtpDeliveryMethod.Network;
                smtp.EnableSsl = ssl;
                smtp.UseDefaultCredentials = false;

                System.Net.NetworkCredential credentials = new System.Net.NetworkCredential(fromAddress, mailpassword);
                smtp.Credentials = credentials;
                smtp.Send(mail);
                // Disposing the message after Send releases the file handles held by the
                // attachments.
                mail.Dispose();
                smtp.Dispose();
              
            }
            catch (SmtpException ex)
            {
                throw ex;
            }
            catch (Exception ex)
            {
                throw ex;
            }

        }

        /// <summary>
        /// Splits the comma-separated input, sorts it with ListSort, and cleans each entry to one
        /// run of digits. It drops repeats and returns the valid and invalid numbers as
        /// comma-separated strings. Input that is empty or only spaces leaves both outputs empty.
        /// </summary>
        public static void isValidMobileNumber(string mobileNumber, int validMobileLength, out string outInvalidMobileNumber, out string outValidMobileNumber)
        {
            try
            {
                outValidMobileNumber = "";
                outInvalidMobileNumber = "";

                if (mobileNumber.Trim().Length.Equals(0))
                    return;
                mobileNumber = mobileNumber.Replace(" ", "");

                // The pattern needs a first digit of 6, 7, 8 or 9 and exactly validMobileLength
                // digits in total. For 10 this gives ^[6789]\d{9}$.
                Regex rg = new Regex(@"^[6789]\d{" + (validMobileLength - 1).ToString() + "}$");
                List<string> mobileNumberList = new List<string>(mobileNumber.ToLower().Split(','));
                ListSort myListSort = new ListSort();
                mobileNumberList.Sort(myListSort);
                List<string> VerificationDone = new List<string>();
                List<string> ValidNumbers = new List<string>();
                List<string> InValidNumbers = new List<string>();


                for (int i = 0; i < mobileNumberList.Count; i++)
                {
                    // Strips whitespace and the listed symbols, then keeps only the first run of
                    // digits. For example, "+91 98765-43210" becomes "+919876543210" and then
                    // "919876543210", which has 12 digits and fails a length of 10. An entry with
                    // no digits becomes an empty string and is listed once as invalid.
                    string number = Regex.Replace(mobileNumberList[i], @"(\s+|@|&|'|\(|\)|<|>|#|-)", "");
                    number = Regex.Match(number, @"\d+").Value;

                    // Repeats are detected after cleaning, so "98765-43210" and "9876543210" count
                    // as one number.
                    if (!VerificationDone.Contains(number))
                    {

                        VerificationDone.Add(number);

                        if (rg.IsMatch(number))
                        {
                            ValidNumbers.Add(number);
                        }
                        else
                        {
                            InValidNumbers.Add(number);
                        }
                    }
                }
                outValidMobileNumber = String.Join(",", ValidNumbers.ToArray());
                outInvalidMobileNumber = String.Join(",", InValidNumbers.ToArray());
            }
            catch (Exception ex)
            {
                // The new exception's message is only the original stack trace.
                throw new Exception(ex.StackTrace); 
            }

        }

        /// <summary>
        /// Sends one SMS through a gateway row in sms_api. A positive apiid selects that row;
        /// otherwise the active default is used. The row's settings drive how the text is encoded,
        /// and the argument rows in sms_api_argument_setting build the request. It returns true
        /// when the response contains the configured success text.
        /// </summary>
        public static bool smsMessageSend(int apiid, string mobileNumber, string smsContent)
        {
            string ApiUrl = "";
            bool unicodeSupport = false;
            bool Unicode_To_Hexa = false;
            bool unicodeAddRepresentText = false;
            bool convertURLEncode = false;
            string responceSucessStatus = "";
            string signature = "";
            string webClientMethod = "";
            int smsApiId = 0;
            try
            {

                if (mobileNumber.Trim().Length.Equals(0))
                    throw new Exception("Mobile number is empty.");

                if (smsContent.Trim().Length.Equals(0))
                    throw new Exception("Message is empty.");

                string outValidMobileNumber = "";
                string outInvalidMobileNumber = "";
                // The length is fixed at 10. Invalid numbers are dropped without notice, and only
                // the valid list reaches the gateway.
                isValidMobileNumber(mobileNumber, 10, out outInvalidMobileNumber, out outValidMobileNumber);
                DataTable dtAPI = QueryExecuteObject.dataTable("select * from sms_api where smsa_active=1 and " + (apiid > 0 ? " smsa_id=" + apiid : " smsa_default=1"));
                if (dtAPI.Rows.Count.Equals(0))
                    throw new Exception("SMS API not configured.");
                // Each row overwrites the values before it, so when several rows match, the last
                // one is used.
                foreach (DataRow drAPI in dtAPI.Rows)
                {
                    string SMSGateway_Name = drAPI["smsa_name"].ToString();
                    ApiUrl = drAPI["smsa_URL"].ToString();
                    unicodeSupport = Convert.ToBoolean(drAPI["smsa_unicode_support"].ToString());
                    Unicode_To_Hexa = Convert.ToBoolean(drAPI["smsa_msg_uicode_to_hexa"].ToString());
                    webClientMethod = drAPI["smsa_webclient_method"].ToString();
                    unicodeAddRepresentText = Convert.ToBoolean(drAPI["smsa_unicode_add_represent_text"].ToString());
                    convertURLEncode = Convert.ToBoolean(drAPI["smsa_convert_urlencode"].ToString());
                    responceSucessStatus = drAPI["smsa_responce_sucess_status"].ToString();
                    smsApiId = Convert.ToInt32(drAPI["smsa_id"].ToString());
                    signature = drAPI["smsa_signature"].ToString();
                }

                dtAPI.Dispose();
              
                // The signature is appended before any hex or URL encoding, so it is encoded along
                // with the message.
                if (signature.Trim().Length > 0)
                    smsContent = smsContent + Environment.NewLine + signature;

                if (unicodeSupport)
                {
                    if (Unicode_To_Hexa)
                    {
                        // Encodes the text as big-endian UTF-16 hex. For example, "A" gives the
                        // bytes 00 41, which become "0041", or "@U0041" when the prefix flag is
                        // set.
                        byte[] data = System.Text.Encoding.BigEndianUnicode.GetBytes(smsContent);
                        string hex = BitConverter.ToString(data);
                        hex = hex.Replace("-", "");//Hexa Value
                        if (unicodeAddRepresentText)
                            hex = "@U" + hex;
                        smsContent = hex;
                    }
                }
                // URL encoding applies to whatever the text is at this point, including hex
                // produced above.
                if (convertURLEncode)
                    smsContent = HttpUtility.UrlEncode(smsContent);

                NameValueCollection myCollection = new NameValueCollection();

                DataTable dtAPIAgrument = QueryExecuteObject.dataTable("select * from sms_api_argument_setting where smsaas_smsa_id=" + smsApiId);
                if (dtAPIAgrument.Rows.Count.Equals(0))
                    throw new Exception("SMS API configration detail not found.");

                string KeyName = "";
                string KeyValue = "";
                bool ignoreunicodeMessage = false;
                bool isunicodeKey = false;
                string tURL="";

                foreach (DataRow drAPIArgument in dtAPIAgrument.Rows)
                {

                    string APICaption = drAPIArgument["smsaas_api_caption"].ToString();
                    KeyName = drAPIArgument["smsaas_api_key"].ToString();
                    KeyValue = drAPIArgument["smsaas_api_key_value"].ToString();
                    ignoreunicodeMessage = Convert.ToBoolean(drAPIArgument["smsaas_api_ignore_unicode_message"].ToString());
                    isunicodeKey = Convert.ToBoolean(drAPIArgument["smsaas_is_unicode_key"].ToString());
                    int ApiArgId = Convert.ToInt32(drAPIArgument["smsaas_id"].ToString());
                    int smsapiId = Convert.ToInt32(drAPIArgument["smsaas_smsa_id"].ToString());
                    



                    // A value containing a placeholder anywhere is replaced as a whole, not
                    // substituted in place. "91@mobilenumber" therefore becomes just the list of
                    // valid numbers.
                    if (KeyValue.Contains("@mobilenumber"))
                    {
                        KeyValue = outValidMobileNumber;
                    }

                    if (KeyValue.Contains("@smscontent"))
                    {
                        KeyValue = smsContent;
                    }


                    // With Unicode support, an argument is posted if it is a Unicode key or is not
                    // marked to ignore Unicode messages. Without support, only arguments not
                    // marked to ignore are posted, and the Unicode-key flag has no effect.
                    if (isunicodeKey && unicodeSupport!=false)
                    {
                        myCollection.Add(KeyName, KeyValue);
                    }
                    else if (!ignoreunicodeMessage && unicodeSupport != false)
                    {
                        myCollection.Add(KeyName, KeyValue);
                    }
                    else if (!ignoreunicodeMessage && !unicodeSupport)
                    {
                        myCollection.Add(KeyName, KeyValue);
                    }

                    // The query string takes every argument regardless of the posting rules above,
                    // with values added as they are.
                    tURL += (tURL.Trim().Length > 0 ? "&" : "");
                    tURL += KeyName + "=" + KeyValue;



                }
                dtAPIAgrument.Dispose();
                // Nothing is placed between the stored URL and the first argument, so any "?" or
                // "&" has to be part of the stored URL.
                tURL = ApiUrl + tURL;

                

                WebClient wc = new WebClient();
                string result = "";
                // The method "DS", in any case, sends a GET to the built URL. Any other value
                // posts the filtered form fields to the bare ApiUrl.
                if (webClientMethod.ToUpper().Equals("DS"))
                {
                    result = wc.DownloadString(tURL);
                }
                else
                {
                    byte[] rbytes = wc.UploadValues(ApiUrl, myCollection);
                    result = Encoding.UTF8.GetString(rbytes);
                }
                wc.Dispose();

                bool _responceSuccess=false;
                // The match is a case-insensitive substring test. An empty success text matches
                // any response, so the method then returns true.
                if (result.ToLower().Contains(responceSucessStatus.ToLower()))
                    _responceSuccess = true;

                return _responceSuccess;
            }
            catch (WebException ex)
            {
                throw ex;
            }
            catch(Exception ex)
            {
                throw ex;
            }
           
        }

        public static void showAlertMessage(System.Web.UI.Control control, Type type, String message)
        {
            // The message goes through JavaScriptStringEncode, so quotes and line breaks in it
            // stay inside the alert's string literal.
            ScriptManager.RegisterClientScriptBlock(control,type.GetType(),"alertMessage",
            "alert('Error : " + HttpUtility.JavaScriptStringEncode(message) + "').value = '';", true);
        }

        public static decimal ConvertToDecimal(string val)
        {
            decimal Value = 0;
            // TryParse uses the current culture. Null, unparsable or out-of-range text gives 0,
            // the same value as a real "0".
            decimal.TryParse(val, out Value);
            return Value;
        }

        public static int ConvertToInt(string val)
        {
            int Value = 0;
            // "3000000000" exceeds the int range and so returns 0, exactly like text that is not a
            // number.
            int.TryParse(val, out Value);
            return Value;
        }

        public static Int64 ConvertToLong(string val)
        {
            Int64 Value = 0;
            // Null or unparsable text, and values beyond the Int64 range, give 0.
            Int64.TryParse(val, out Value);
            return Value;
        }


        public static string Convert_DataRowToJson(DataRow datarow)
        {
            // Maps each column name to the row's value and serializes the map with
            // JavaScriptSerializer, which writes DateTime values in its "\/Date(ms)\/" form.
            Dictionary<string, object> row = new Dictionary<string, object>();
            foreach (DataColumn col in datarow.Table.Columns)
            {              
                row.Add(col.ColumnName, datarow[col]);

            }
            JavaScriptSerializer serializer = new JavaScriptSerializer();
            return serializer.Serialize(row);
        }

        //http://stackoverflow.com/questions/10036947/c-sharp-how-to-convert-json-string-to-a-datatable
        public static DataTable JsonToDataTable(string jsonString)
        {
            //Parsing the sting with JObject
            JObject itemList = JObject.Parse(jsonString);
            //Getting top level identifier wrapper
            JToken jToken = itemList.Descendants().Where(d => d is JArray).First();
            // JsonToDataTable parses the text as an object and takes the first array found
            // anywhere inside it. It copies each element's scalar properties into a new object,
            // dropping nested objects and arrays, and gives the result to Json.NET. Text that
            // contains no array throws InvalidOperationException from First().
            JArray vJArray = new JArray();
            //Iterating it further down to the json string
            foreach (JObject vJObject in jToken.Children<JObject>())
            {
                //Need to recreate new JObject of each item separately for creating a object of the string scope
                JObject dataJObject = new JObject();
                foreach (JProperty vJProperty in vJObject.Properties().Select(d => (JProperty)d))
                {
                    if (vJProperty.Value is JValue)
                        dataJObject.Add(vJProperty.Name, vJProperty.Value);
                }
                vJArray.Add(dataJObject);
            }
            // Json.NET infers the column types from the values in the first element.
            return JsonConvert.DeserializeObject<DataTable>(vJArray.ToString());
        }
        //http://stackoverflow.com/questions/26376803/convert-object-to-a-formatted-json-string
        public static DataTable nRowsJSONToDataTable_With_Use_JsonConvert_DeserializeObject(string jsonString)
        {
            // Returns null, not an empty table, for "[]". Otherwise it normalises the text and
            // tries Json.NET on the whole array. If that fails or yields no rows, it parses each
            // "},{"-separated piece separately and merges the results.
            DataTable newDataRow = null;
            try
            {
                if (jsonString.Trim().Equals("[]"))
                    return newDataRow;

                jsonString = jsonString.Trim();

                // Line breaks and tabs are removed everywhere, including inside string values.
                jsonString = jsonString.Replace(Environment.NewLine, "");
                jsonString = jsonString.Replace("\n", "");
                jsonString = jsonString.Replace("\r", "");
                jsonString = jsonString.Replace("\t", "");

                // Spaces next to brackets and after commas are collapsed outside quoted strings
                // only (group 1 puts each string back as it was), so text like "a, b" stays.
                jsonString = Regex.Replace(jsonString, @"(""(?:[^""\\]|\\.)*"")|(?<=[\[{,]) +| +(?=[\]}])", "$1");


                // A single object such as {"a":1} is wrapped as [{"a":1}] so it deserializes to a
                // one-row table. Text that is empty after trimming makes Substring throw, and that
                // exception is rethrown below.
                if (jsonString.Substring(0, 1).Equals("{"))
                    jsonString = "[" + jsonString;

                int len = jsonString.Length;
                if (jsonString.Substring(len - 1, 1).Equals("}"))
                    jsonString += "]";

                DataTable dataRow = null;
                try
                {
                    dataRow = JsonConvert.DeserializeObject<DataTable>(jsonString);
                    if (newDataRow == null)
                        newDataRow = dataRow.Clone();
                    // Merge adds the parsed rows to a clone of the same schema. If no rows result
                    // from non-empty text, both tables are reset to null so the piece-by-piece
                    // fallback runs.
                    newDataRow.Merge(dataRow);
                    if (newDataRow.Rows.Count.Equals(0) && jsonString.Length > 0)
                    {
                        dataRow = null;
                        newDataRow = null;

                    }
                }
                catch (Exception)
                { 

                }

                if (dataRow == null)
                {
                    // Splitting [{"a":1},{"a":2}] gives [{"a":1 and "a":2}]. The first piece gets
                    // }] appended and the second gets [{ prepended, so each parses alone. Merge
                    // adds new columns from later pieces, which lets rows with different columns
                    // combine.
                    string[] arrayString = Regex.Split(jsonString, "},{");
                    foreach (string arrstr in arrayString)
                    {
                        string ArrayStr = arrstr.Trim();
                        if (!ArrayStr.Substring(0, 2).Equals("[{"))
                        {
                            ArrayStr = "[{" + arrstr.Trim();
                        }
                        len = ArrayStr.Trim().Length;
                        ArrayStr += ArrayStr.Trim().Substring(len - 2, 2).Equals("}]") ? "" : "}]";

                        dataRow = JsonConvert.DeserializeObject<DataTable>(ArrayStr);
                        if (newDataRow == null)
                            newDataRow = dataRow.Clone();
                        newDataRow.Merge(dataRow);
                    }
                }
                    
            }
            catch (Exception ex)
            {
                throw new Exception(ExceptionTrace.Trace(ex));
            }
            return newDataRow;
        }

        /// <summary>
        /// Writes JSON by hand, with every value quoted through ToString. A row with Id 5 gives
        /// {"Id":"5"}. A null column list means all columns in table order, and a table with no
        /// rows gives "[]".
        /// </summary>
        public static string DataTableToJson(DataTable table, List<string> SpecifiedColumnsList)
        {
            var columns = SpecifiedColumnsList == null ? table.Columns.Cast<DataColumn>().Select(x => x.ColumnName).ToList() : SpecifiedColumnsList;
            List<string> jsonStringList = new List<string>();
            foreach (DataRow dr in table.Rows)
            {
                string strdr = "";
                foreach (string strcol in columns)
                {
                    strdr += strdr.Trim().Length > 0 ? "," : "";
                    strdr += "\"" + strcol + "\":\"" + dr[strcol].ToString() + "\"";
                    
                }
                jsonStringList.Add("{"+strdr+"}");
            }
            StringBuilder jsonString = new StringBuilder();
            jsonString.Append("[" + String.Join(",", jsonStringList) + "]");
            return jsonString.ToString() ;
        }

        /// <summary>
        /// Serializes with Json.NET, then removes every occurrence of each comma-separated item
        /// from the whole JSON text, property names and punctuation included. "#,$" removes every
        /// '#' and '$'. A comma cannot be removed, because it is the list separator.
        /// </summary>
        public static string DataTableToJsonWithJsonNet(DataTable table, string removeSpecialChrectorInGeneraterData)
        {
            string JsonString = string.Empty;
            JsonString = JsonConvert.SerializeObject(table);
            if (removeSpecialChrectorInGeneraterData == null) removeSpecialChrectorInGeneraterData = "";
            if (removeSpecialChrectorInGeneraterData.Trim().Length > 0)
            {
                string[] removeSpecialChrector = removeSpecialChrectorInGeneraterData.Split(',');
                if (removeSpecialChrector.Length > 0)
                {
                    foreach (string s in removeSpecialChrector)
                    {
                        if (s.Trim().Length > 0)
                        {
                            JsonString = JsonString.Replace(s, "");
                        }
                    }
                }
            }
            return JsonString;
        }

        /// <summary>
        /// Hand-written parser that yields only string columns. Column names come from the first
        /// row, and a value reading "null" in any case becomes DBNull. It returns an empty table
        /// for "[]".
        /// </summary>
        public static DataTable nRowsJSONToDataTable(string jsonString)
        {
            DataTable dt = new DataTable();
            try
            {
                if (jsonString.Trim().Equals("[]"))
                    return dt;

                char ch = '[';
                // Only the text after the first '[' is kept and every ']' is removed. Input
                // without '[' makes Row[1] throw, and that exception is rethrown below.
                string[] Row = jsonString.Split(ch);
                string[] DataRows = System.Text.RegularExpressions.Regex.Split(Row[1].Replace("]", ""), "},{");

                bool col = false;

                foreach (string s in DataRows)
                {

                    string val = s.Replace("{", "");
                    val = val.Replace("}", "");

                    // Removes spaces around commas between quoted values, so the split on ," below
                    // finds every field boundary.
                    val = val.Replace("\" , \"", "\",\"");
                    val = val.Replace("\" ,\"", "\",\"");
                    val = val.Replace("\", \"", "\",\"");


                    // Splits only on a comma followed by a quote. A comma inside a value that is
                    // not followed by a quote stays in the value.
                    string[] Columns = Regex.Split(val, ",\"");
                    List<object> columnValues = new List<object>();
                    foreach (string s1 in Columns)
                    {
                        if (s1.Trim().Length > 0)
                        {

                            // A value containing colons is rebuilt from the later parts. For
                            // "time":"10:30", the parts "10 and 30" are rejoined as 10:30. Only in
                            // this case are backslashes also removed.
                            string[] valCol = Regex.Split(s1, ":");
                            if (valCol.Length > 0)
                            {

                                string ColName = valCol[0].Replace("\"", "").Trim();
                                string ColVal = valCol[1].Replace("\"", "").Trim();
                                if (valCol.Length > 2)
                                {
                                    ColVal = "";
                                    for (int n = 1; n < valCol.Length; n++)
                                    {
                                        if (ColVal.Length > 0)
                                            ColVal += ":";  
                                        ColVal += valCol[n].Replace("\"","").Replace("\\","");
                                    }
                                }
                                
                                if(ColVal.ToLower().Equals("null"))
                                    columnValues.Add(DBNull.Value);                                
                                else
                                    columnValues.Add(ColVal);
                                // Columns are added from the first row only. Later rows are filled
                                // by position, so a row with more values than there are columns
                                // makes Rows.Add throw.
                                if (col == false)
                                {

                                    try
                                    {
                                        if (!dt.Columns.Contains(ColName))
                                        {                                                
                                            dt.Columns.Add(ColName);
                                        }
                                    }
                                    catch (Exception)
                                    {                                        
                                        throw new Exception(String.Format("Error Parsing Column Name : {0}",s1));
                                    }
                                    
                                }
                            }

                        }
                    }
                    col = true;
                    dt.Rows.Add(columnValues.ToArray());
                }
            }
            catch (Exception ex)
            {
                
                throw new Exception(ExceptionTrace.Trace(ex));
            }
            return dt;
        }



        /// <summary>
        /// Class reference public string Url = "";
        ///public readonly string UrlScheme = HttpContext.Current.Request.Url.Scheme;
        ///public readonly bool UrlIsDefaultPort = HttpContext.Current.Request.Url.IsDefaultPort;
        ///public int UrlPort = HttpContext.Current.Request.Url.Port;
        ///public readonly string UrlHost = HttpContext.Current.Request.Url.Host;
        ///public readonly string UrlAbsolutePath = HttpContext.Current.Request.Url.AbsolutePath;
        ///public readonly string UrlAbsoluteUri = HttpContext.Current.Request.Url.AbsoluteUri;
        ///public readonly string UrlLocalPath = HttpContext.Current.Request.Url.LocalPath;
        ///public readonly string UrlApplicationPath = HttpContext.Current.Request.ApplicationPath;
        ///public readonly string UrlMapPath = HttpContext.Current.Request.MapPath(HttpContext.Current.Request.ApplicationPath);
        /// </summary>
        public class HttpContextCurrentRequestUrl
        {
            /// <summary>
            /// Field initializers read the current request when the object is built, so
            /// HttpContext.Current must be set or construction throws NullReferenceException.
            /// </summary>
            public string Url = "";
            public readonly string UrlScheme = HttpContext.Current.Request.Url.Scheme;
            public readonly bool UrlIsDefaultPort = HttpContext.Current.Request.Url.IsDefaultPort;
            public Int32 UrlPort = HttpContext.Current.Request.Url.Port;
            public readonly string UrlHost = HttpContext.Current.Request.Url.Host;
            public readonly string UrlAbsolutePath = HttpContext.Current.Request.Url.AbsolutePath;
            public readonly string UrlAbsoluteUri = HttpContext.Current.Request.Url.AbsoluteUri;
            public readonly string UrlLocalPath = HttpContext.Current.Request.Url.LocalPath;
            public readonly string UrlApplicationPath = HttpContext.Current.Request.ApplicationPath;
            public readonly string UrlMapPath = HttpContext.Current.Request.MapPath(HttpContext.Current.Request.ApplicationPath);       

            /// <summary>
            /// Runs after the field initializers, so UrlPort already holds the request port when
            /// this code reads it.
            /// </summary>
            public HttpContextCurrentRequestUrl()
            {
                UrlPort = (UrlIsDefaultPort ? 0 : UrlPort);
                Url = UrlScheme + "://" + UrlHost + (UrlPort.Equals(0) ? "" : ":" + UrlPort);
            }

        }    
 
    }
