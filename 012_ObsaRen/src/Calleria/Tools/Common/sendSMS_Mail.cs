/*
 * Sends SMS through HTTP gateways set up in database rows and sends email over SMTP, then records
 * every attempt in alert_send_log. Each public send method reads its own configuration, checks the
 * inputs, builds the gateway request or MailMessage, and sends it. Every outcome passes through
 * writeSendLog with a status text: a configuration gap, a validation failure, the gateway reply or
 * a caught exception. writeSendLog inserts a new log row, or updates an existing one when
 * resendLogId is positive, and can then show a message box. The connection string and application
 * path are set once in the constructor and used by every call.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using System.Linq;
using System.Text;
using System.Web.UI;
using System.Net.Mail;
using System.Web.SessionState;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;
using System.Net;
using Calleria.Tools.Config.UI;

namespace Calleria.Tools.Common
{
    /// <summary>
    /// Each public send method returns true only after a send has gone through and writeSendLog has
    /// been called; the failure paths return false, most of them after logging the reason.
    /// </summary>
    public class sendSMS_Mail
    {
        /// <summary>
        /// Shared helper that supplies the current system name, splits mobile and email lists into
        /// accepted and rejected parts, and writes attachment bytes to disk.
        /// </summary>
        common pv_Common = new common();
        /// <summary>
        /// The numeric values are never stored: writeSendLog turns the member into the text "SMS"
        /// or "Mail" for asl_log_type.
        /// </summary>
        enum SendLogType { sms = 1,email=2 }
        /// <summary>
        /// Used for every configuration read, for loading mailSettingProperties and for the log
        /// write. The SMS template-id lookup is the one query that takes its connection from
        /// SQLConnection.getServerConnection instead.
        /// </summary>
        string _sqlConnection = string.Empty;
        /// <summary>
        /// Base folder under which the mail methods make sure a mailFileAttach subfolder exists.
        /// </summary>
        string _appPath = string.Empty;
        public sendSMS_Mail(string sqlConnection,string appPath)
        {
            _sqlConnection = sqlConnection;
            _appPath = appPath;
        }
        /// <summary>
        /// Writes one alert_send_log row for a send attempt and can then report the result in a
        /// message box. The row is inserted, or it is updated when resendLogId is positive. When
        /// exception is given, its text is added to statusLog first. The message box is shown even
        /// when the database write was skipped.
        /// </summary>
        void writeSendLog(SendLogType logType, int alertSettingId,
            string senderId,
            int SmsMailConfigId,
            string validMobile_eMail,
            string inValidMobile_eMail,
            string dndMobileEmail,
            string eMailSubject,
            string mobile_eMail_Content,
            string statusLog,
            bool isSuccess,
            bool showMessageBox,
            Exception exception,
            bool skipLogTableInsert,
            int resendLogId,
            string requestSystem,
            string ScriptAargumentValue)
        {
            // Nothing escapes this method. A failed log write or message box is caught by the
            // empty outer catch, so the caller's true or false result never depends on logging.
            try
            {
                // A null or empty requestSystem is replaced by pv_Common.getCurrentSystemName(),
                // so the stored column is filled whenever that call returns a value.
                if (requestSystem == null) requestSystem = "";
                if (requestSystem.Equals(""))
                    requestSystem = pv_Common.getCurrentSystemName();

                // Is success ==> Status True=1, and False=0
                int _ssc = 0;
                // _ssc is the integer written to asl_status: 1 for success, 0 otherwise.
                if (isSuccess)
                    _ssc=1;

                // Any logType other than email is stored as "SMS".
                string _logTypeConv="SMS";
                if (logType.Equals(SendLogType.email))
                    _logTypeConv = "Mail";

                // A success is always logged. skipLogTableInsert can only suppress failure rows,
                // and the callers' exception paths pass false, so exceptions are always recorded.
                if (isSuccess)
                {
                    skipLogTableInsert = false;
                }
                if (skipLogTableInsert == false)
                {
                    // insert or update query to record the SMS and Mails.
                    string _logScript = "";
                    // The exception text is placed under a separator line after any status text
                    // already present. statusLog must not be null here, because Length is read;
                    // the callers' exception paths pass "".
                    if (exception != null)
                    {
                        if (statusLog.Length > 0)
                            statusLog = statusLog + Environment.NewLine +
                                "***************Exception*********************" +
                                Environment.NewLine + exception.ToString();
                        else
                            statusLog = "***************Exception*********************" +
                                Environment.NewLine + exception.ToString();
                    }

                    _logScript = "";
                    // A positive resendLogId picks the update. It rewrites only the recipient
                    // lists, status, status log and request system, and keeps the row's type,
                    // sender, subject, content and config id. For example, resendLogId 0 inserts a
                    // new row, while 57 updates the row with asl_id 57.
                    if (resendLogId > 0)
                    {
                        // update by Log ID. Re-send mail.
                        _logScript = "update alert_send_log set " +
                            "asl_valid_mobile_email=@validMobileEmail, " +
                            "asl_invalid_mobile_email=@invalidMobileEmail, " +
                            "asl_dnd_mobile_email=@dndMobileEmail, " +
                            "asl_status=@status, " +
                            "asl_status_log=@statusLog, " +
                            "asl_request_system=@requestSystem " +
                            "where asl_id=@resendLogId";
                    }
                    else
                    {
                        // insert new log row
                        _logScript = "insert into alert_send_log(asl_ash_id, " +
                            "asl_log_type," +
                            "asl_sender," +
                            "asl_valid_mobile_email," +
                            "asl_invalid_mobile_email," +
                            "asl_dnd_mobile_email,"+ // " DND Number",
                            "asl_email_subject," +
                            "asl_mobile_email_content," +
                            "asl_status," +
                            "asl_status_log," +
                            "asl_sms_mail_config_id," +
                            "asl_request_system," +
                            "asl_script_argument_value" +
                            ")" +
                            " values(" +
                            "@alertSettingId," +
                            "@logType," +
                            "@sender," +
                            "@validMobileEmail," +
                            "@invalidMobileEmail," +
                            "@dndMobileEmail," +
                            "@emailSubject," +
                            "@mobileEmailContent," +
                            "@status," +
                            "@statusLog," +
                            "@smsMailConfigId," +
                            "@requestSystem," +
                            "@scriptArgumentValue" +
                            ")";
                    }
                    // BeginTransaction needs an open connection, so SQLConnection.Open must return
                    // one that is already open.
                    using (SqlConnection conNew = SQLConnection.Open(_sqlConnection))
                    {
                        using (SqlTransaction tran = conNew.BeginTransaction())
                        {
                            try
                            {
                                // One parameter set serves both statements. Each statement uses
                                // only part of it: the update reads @resendLogId but not
                                // @emailSubject, and the insert does the reverse.
                                using (SqlCommand logComand = new SqlCommand(_logScript, conNew, tran))
                                {
                                    logComand.Parameters.AddWithValue("@alertSettingId", alertSettingId);
                                    logComand.Parameters.AddWithValue("@logType", _logTypeConv);
                                    logComand.Parameters.AddWithValue("@sender", senderId);
                                    logComand.Parameters.AddWithValue("@validMobileEmail", validMobile_eMail);
                                    logComand.Parameters.AddWithValue("@invalidMobileEmail", inValidMobile_eMail);
                                    logComand.Parameters.AddWithValue("@dndMobileEmail", dndMobileEmail);
                                    logComand.Parameters.AddWithValue("@emailSubject", eMailSubject);
                                    logComand.Parameters.AddWithValue("@mobileEmailContent", mobile_eMail_Content);
                                    logComand.Parameters.AddWithValue("@status", _ssc);
                                    logComand.Parameters.AddWithValue("@statusLog", statusLog);
                                    logComand.Parameters.AddWithValue("@smsMailConfigId", SmsMailConfigId);
                                    logComand.Parameters.AddWithValue("@requestSystem", requestSystem);
                                    logComand.Parameters.AddWithValue("@scriptArgumentValue", ScriptAargumentValue);
                                    logComand.Parameters.AddWithValue("@resendLogId", resendLogId);
                                    logComand.ExecuteNonQuery();
                                    // The single statement is committed inside the transaction.
                                    // Any failure rolls it back in the catch, and the finally
                                    // block hands the connection to SQLConnection.Close whichever
                                    // way the write ends.
                                    tran.Commit();
                                    logComand.Dispose();
                                }
                            }
                            catch (Exception error)
                            {
                                // A rollback leaves no log row. The error is not reported further,
                                // and the message box below still shows.
                                tran.Rollback();
                            }
                            finally
                            {
                                SQLConnection.Close(conNew);
                            }
                        }
                    }
                }
                // Show Message Box
                if (showMessageBox)
                {
                    // Three message shapes: a success notice using the "SMS" or "Mail" text, the
                    // exception's Message when there is one, or else the status text.
                    if (isSuccess) 
                    {
                        
                        MessageBox.Show(_logTypeConv + " send successfully.", "GarreDor", MessageBoxButtons.OK, 
                            MessageBoxIcon.Information);
                    }
                    else if(exception!=null)
                    {
                        MessageBox.Show("Sending Failed. Check below the content." + Environment.NewLine +
                            exception.Message.ToString(),
                            "GarreDor",
                        MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    else
                    {
                        // Long status text is shortened for the dialog only, after the database
                        // write. A 200-character log shows its first 140 characters plus "......"
                        // (146 characters); a log of exactly 150 characters is shown whole.
                        if (statusLog.Length > 150)
                        {
                            statusLog = statusLog.Substring(0, 140) + "......";
                        }
                        MessageBox.Show("Sending Failed. Check below the content." + Environment.NewLine +
                                   statusLog,
                                   "GarreDor",
                               MessageBoxButtons.OK, MessageBoxIcon.Error);
                        
                    }

                }
            }
            catch (Exception ex1)
            { }
        }

        // Sent Unicode content for SMS include unicode characters.
        public bool smsMessageSend(int AlertSettingID, int smsAPIId, string mobileNumber, string smsContent, string dndNumber,
            bool showMessageBox,
            bool skipLogTableInsert, int resendLogId, string requestSystem, string ScriptAargumentValue)
        {
            // These are filled from the chosen gateway row. They are declared outside the try so
            // the catch blocks can log _apiName, which is still "" if the failure came before the
            // row was read.
            string _apiName = "";
            string _apiURL = "";
            bool _UnicodeSupport = false;

            bool _userHexaUnicode = false;
            bool _useUnicodeWordRepresent = false;
            bool _convertURLEncode = false;
            // Marker text whose presence in the gateway reply means success. It is matched without
            // regard to case after the request.
            string _sucessResponceContain = "";
            string _signature = "";
            string _requestMethod = "";

            int _apiID = 0;

            // Validation failures log a reason and return false in this order: gateway row
            // missing, no valid numbers left after DND removal, API name empty, URL empty, message
            // blank, argument rows missing.
            try
            {
                // message logging
                string _userApiContent = smsContent;
                // _userApiContent keeps the text exactly as the caller passed it, and the success
                // log records it. smsContent itself is reassigned below with the signature and
                // encoding, and the catch blocks and the missing-argument log see that changed
                // value.
                bool containsUnicodeChar = ContainsUnicodeCharacter(smsContent);

                string _dndListNumberAllBy_Commas = "";
                // The stored DND numbers are joined into one comma list. When the table comes back
                // null the list stays "", and the later DND splitting then has nothing to remove.
                DataTable _dtDndListTable = SQLDT.dataTable(AlertUICommon.select_alert_dnd_number_list(), _sqlConnection, 5000);
                if (_dtDndListTable != null)
                {
                    string[] _dndListNumberAry = _dtDndListTable.Rows.Cast<DataRow>().Select(row=> row["adnl_number"].ToString()).ToArray();
                    _dndListNumberAllBy_Commas = string.Join(",", _dndListNumberAry); // Will return entire list like "70,80,91,98,88"
                }

                // 1). Get SMS API Table
                DataTable _dt = SQLDT.dataTable(AlertUICommon.select_alert_sms_api() + " where asa_id =" + smsAPIId, _sqlConnection, 5000);
                // The gateway row is looked up by smsAPIId. When no row is found, the attempt is
                // logged as "Mobile API Not configured" and no request is made.
                if (_dt.Rows.Count.Equals(0))
                {
                    writeSendLog(SendLogType.sms, AlertSettingID, "",
                        smsAPIId, mobileNumber, "", "",
                        "", smsContent, "Mobile API Not configured", false,
                        showMessageBox, null,
                        skipLogTableInsert, resendLogId, requestSystem, ScriptAargumentValue);
                    return false;
                }
                // If several rows match, the last row's values win. Convert.ToBoolean parses
                // "True" or "False" from the cell text; a null cell turns into "" and throws
                // FormatException, which the general catch logs.
                foreach (DataRow dr in _dt.Rows)
                {
                    _apiName = dr["asa_name"].ToString();
                    _apiURL = dr["asa_URL"].ToString();
                    _UnicodeSupport = Convert.ToBoolean(dr["asa_unicode_support"].ToString());
                    _userHexaUnicode = Convert.ToBoolean(dr["asa_msg_uicode_to_hexa"].ToString());
                    _requestMethod = dr["asa_webclient_method"].ToString();
                    _useUnicodeWordRepresent = Convert.ToBoolean(dr["asa_unicode_add_represent_text"].ToString());
                    _convertURLEncode = Convert.ToBoolean(dr["asa_convert_urlencode"].ToString());
                    _sucessResponceContain = dr["asa_responce_sucess_status"].ToString();
                    _apiID = Convert.ToInt32(dr["asa_id"].ToString());
                    _signature = dr["asa_signature"].ToString();
                }
                _dt.Dispose();

                //**********************************
                // 2) validate request argument.
                //**************************************

                // a). valid check ==> mobile number
                string _validMobileNumbers = "";
                string _invalidMobileNumbers = "";
                // Splits the caller's number list into two lists, passing 10. Only the list in the
                // second out position, _validMobileNumbers, is sent on to the gateway; the first
                // out feeds _invalidMobileNumbers for logging.
                pv_Common.isValidMobileNumber(mobileNumber, 10,
                    out _invalidMobileNumbers, out _validMobileNumbers);

                // check mobile number, is DND.
                string _inValidDND = "";
                string _validDNDNumber = "";
                // The caller's DND list goes through the same splitter. The list in the second out
                // position is the one handed to DNDMobile.remove, which rebuilds
                // _validMobileNumbers from the current valid list and that list, and this runs
                // only when that list is not blank.
                pv_Common.isValidMobileNumber(dndNumber, 10,
                    out _validDNDNumber, out _inValidDND);
                if (!_inValidDND.Trim().Equals(""))
                {
                    DNDMobile.remove(_validMobileNumbers, _inValidDND, out _validMobileNumbers);
                }

                string _invalidLDDND = "";
                string _validLDND = "";
                // The stored DND list is split and applied the same way, so the numbers sent are
                // whatever DNDMobile.remove returns after both rounds of removal.
                pv_Common.isValidMobileNumber(_dndListNumberAllBy_Commas, 10,
                    out _validLDND, out _invalidLDDND);
                if (!_invalidLDDND.Trim().Equals(""))
                    DNDMobile.remove(_validMobileNumbers, _invalidLDDND, out _validMobileNumbers);

                // Used only for logging, so a blank part still leaves its comma. For example,
                // dndNumber "" and a stored list "70,80" give ",70,80".
                string _dndPhoneNumbers = dndNumber + "," + _dndListNumberAllBy_Commas;

                // b). valid check ==> API name and URL
                if (_validMobileNumbers.Length.Equals(0))
                {
                    // If DND removal leaves no number, the attempt fails and the rejected numbers
                    // are logged. The later checks log the raw mobileNumber instead of the
                    // filtered list.
                    writeSendLog(SendLogType.sms,
                        AlertSettingID, _apiName,
                        smsAPIId,
                        _validMobileNumbers, _invalidMobileNumbers,
                        _dndPhoneNumbers, "",
                        smsContent, "Mobile Number is empty", false,
                        showMessageBox, null,
                        skipLogTableInsert, resendLogId, requestSystem, ScriptAargumentValue);
                    return false;
                }

                if (_apiName.Equals(""))
                {
                    writeSendLog(SendLogType.sms,
                        AlertSettingID, _apiName,
                        smsAPIId,
                        mobileNumber, "",
                        _dndPhoneNumbers, "",
                        smsContent, "SMS API Name is empty", false,
                        showMessageBox, null,
                        skipLogTableInsert, resendLogId, requestSystem, ScriptAargumentValue);
                    return false;
                }
                if (_apiURL.Equals(""))
                {
                    writeSendLog(SendLogType.sms,
                        AlertSettingID, _apiName,
                        smsAPIId,
                        mobileNumber, "",
                        _dndPhoneNumbers, "",
                        smsContent, "SMS API URL is empty", false,
                        showMessageBox, null,
                        skipLogTableInsert, resendLogId, requestSystem, ScriptAargumentValue);
                    return false;
                }
                if (smsContent.Trim().Length.Equals(0))
                {
                    writeSendLog(SendLogType.sms,
                        AlertSettingID, _apiName,
                        smsAPIId,
                        mobileNumber, "",
                        _dndPhoneNumbers, "",
                        smsContent, "SMS Message is empty", false,
                        showMessageBox, null,
                        skipLogTableInsert, resendLogId, requestSystem, ScriptAargumentValue);
                    return false;
                }
                // The signature is added on a new line before any encoding, so it is hex-encoded
                // and URL-encoded along with the message.
                if (_signature.Trim().Length > 0)
                {
                    smsContent = smsContent + Environment.NewLine + _signature;
                }

                // Convert to Unicode Hexzadecimal ==> if support is need
                if (_UnicodeSupport)
                {
                    // Hex encoding runs only when the gateway row has both the unicode-support
                    // flag and the hex flag set. The text becomes big-endian UTF-16 bytes, written
                    // as hex pairs with the dashes removed. For example, "A" gives bytes 00 41 and
                    // so "0041", or "@U0041" when the represent flag is also set.
                    if (_userHexaUnicode)
                    {
                        // convert to unicode based on allMessage in Tamil.
                        byte[] encodedBytes = Encoding.BigEndianUnicode.GetBytes(smsContent);
                        smsContent = BitConverter.ToString(encodedBytes).Replace("-", "");
                        if (_useUnicodeWordRepresent)
                        {
                            smsContent = "@U" + smsContent;
                        }
                    }
                }

                // URL encoding runs after any hex step. The encoded text is then used both in the
                // GET query string and as the POST form value.
                if (_convertURLEncode)
                {
                    smsContent = System.Web.HttpUtility.UrlEncode(smsContent);
                }

                //**********************
                // 3) Create Sender URL string
                //**********************
                NameValueCollection nvc = new NameValueCollection();
                // The argument rows map API keys to values for this gateway. If there are none,
                // the attempt is logged as a failure and no request is made.
                DataTable _dtArg = SQLDT.dataTable(AlertUICommon.select_alert_sms_api_argument_setting() + " where asaas_asa_id=" + _apiID, _sqlConnection, 5000);
                if (_dtArg.Rows.Count.Equals(0))
                {
                    writeSendLog(SendLogType.sms,
                        AlertSettingID, _apiName,
                        smsAPIId,
                        mobileNumber, "",
                        _dndPhoneNumbers, "",
                        smsContent, "Mobile API Argument Key not configured", false,
                        showMessageBox, null,
                        skipLogTableInsert, resendLogId, requestSystem, ScriptAargumentValue);
                    return false;
                }

                string _apiKeyArgument = "";
                string _apiKeyArgumentValue = "";
                bool _ignoreUnicode = false;
                bool _isUnicodeKey = false;
                bool _isTemplateID = false;
                string _urlArgValues = "";
                // Each argument row feeds two outputs: the nvc form used for POST, subject to the
                // unicode rules below, and _urlArgValues used for GET, which takes every row
                // unconditionally.
                foreach (DataRow drArg in _dtArg.Rows)
                {
                    string _apikeyCaption = drArg["asaas_api_caption"].ToString();
                    _apiKeyArgument = drArg["asaas_api_key"].ToString();
                    _apiKeyArgumentValue = drArg["asaas_api_key_value"].ToString();
                    _ignoreUnicode = Convert.ToBoolean(drArg["asaas_api_ignore_unicode_message"].ToString());
                    _isUnicodeKey = Convert.ToBoolean(drArg["asaas_is_unicode_key"].ToString());
                    int _id = Convert.ToInt32(drArg["asaas_id"].ToString());
                    int _apiKeyAsaID = Convert.ToInt32(drArg["asaas_asa_id"].ToString());
                    _isTemplateID = Convert.ToBoolean(drArg["asaas_is_templetid"].ToString());

                    // A value that contains a placeholder is replaced whole, not substituted
                    // inside. If a value holds both placeholders, the mobile check runs first and
                    // its numbers no longer contain "@smscontent", so the numbers win.
                    if (_apiKeyArgumentValue.Contains("@mobilenumber"))
                    {
                        _apiKeyArgumentValue = _validMobileNumbers;
                    }
                    if (_apiKeyArgumentValue.Contains("@smscontent"))
                    {
                        _apiKeyArgumentValue = smsContent;
                    }
                    // Taken together, these branches add a row to nvc unless _ignoreUnicode is
                    // true, except that a unicode key is still added when the gateway supports
                    // unicode. For example, ignore=true, support=true, unicodeKey=false leaves the
                    // row out of the POST form but keeps it in the GET string.
                    if (_isUnicodeKey && _UnicodeSupport != false)
                    {
                        nvc.Add(_apiKeyArgument, _apiKeyArgumentValue);
                    }
                    else if (!_ignoreUnicode && _UnicodeSupport != false)
                    {
                        // no unicode message ==> hexa will be supported.
                        // unicode message ==> hexa will not be supported.
                        nvc.Add(_apiKeyArgument, _apiKeyArgumentValue);
                    }
                    else if (!_ignoreUnicode && _UnicodeSupport == false)
                    {
                        // non unicode message ==> hexa will not be supported.
                        // unicode message ==> hexa will not be supported.
                        nvc.Add(_apiKeyArgument, _apiKeyArgumentValue);
                    }

                    // A template row's value comes from ash_sms_templateid for this alert setting,
                    // or "" when the lookup gives null. NameValueCollection.Add under a key that
                    // is already present keeps both values, so nvc can carry the configured value
                    // and the looked-up one for the same key.
                    if (_isTemplateID)
                    {
                        object tempObj = SQLCMD.executeScalar("select ash_sms_templateid from alert_setting_head with(nolock) where ash_id=" +
                   AlertSettingID, SQLConnection.getServerConnection(500, ""), 500);
                        _apiKeyArgumentValue = tempObj == null ? "" : tempObj.ToString();
                        // adding templateid into name-value-collections.
                        nvc.Add(_apiKeyArgument, _apiKeyArgumentValue);
                    }

                    // ** argument URL string.
                    if (_urlArgValues.Trim().Length > 0)
                        _urlArgValues += "&";

                    // Pairs are joined with "&" and no "?" is added. The URL therefore goes
                    // straight in front of the first pair, so a stored URL ending in "?" followed
                    // by pairs "user=x" and "msg=y" yields "...?user=x&msg=y".
                    _urlArgValues = _urlArgValues + _apiKeyArgument + "=" + _apiKeyArgumentValue;
                }
                // The final GET address is the stored URL followed directly by the joined pairs.
                _dtArg.Dispose();

                // 4) final URL string.
                _urlArgValues = _apiURL + _urlArgValues;


                // 5) Get response from API URL.
                WebClient _webclient = new WebClient();
                string _smsResponce = "";
                // A method value of "DS", in any case, sends a GET of the full URL with
                // DownloadString. Any other value POSTs the nvc form to the bare stored URL, and
                // the reply bytes are read as UTF-8.
                if (_requestMethod.ToUpper().Equals("DS"))
                {
                    _smsResponce = _webclient.DownloadString(_urlArgValues);
                }
                else
                {
                    byte[] _responceBytes = _webclient.UploadValues(_apiURL, nvc);
                    _smsResponce = Encoding.UTF8.GetString(_responceBytes);
                }

                _webclient.Dispose();
                bool isSuccess = false;
                // Success means the reply contains the marker, ignoring case. An empty marker is
                // contained in every string, so then any reply counts as success.
                if (_smsResponce.ToLower().Contains(_sucessResponceContain.ToLower()))
                {
                    isSuccess = true;
                }
                // The gateway's reply is stored as the status log, alongside the filtered,
                // rejected and DND number lists and the caller's original text.
                writeSendLog(SendLogType.sms, AlertSettingID, _apiName,
                    smsAPIId,
                    _validMobileNumbers, _invalidMobileNumbers,
                    _dndPhoneNumbers, "", _userApiContent, _smsResponce, isSuccess,
                    showMessageBox, null,
                    skipLogTableInsert, resendLogId, requestSystem, ScriptAargumentValue);
                return isSuccess;
            }
            catch (WebException webException)
            {
                // HTTP failures, such as error status codes or unreachable hosts, arrive here as
                // WebException. They are always logged because skipLogTableInsert is forced to
                // false, and the raw mobileNumber and the possibly encoded smsContent are
                // recorded.
                writeSendLog(SendLogType.sms,
                    AlertSettingID, _apiName,
                    smsAPIId,
                    mobileNumber, "",
                    "", "",
                    smsContent, "", false,
                    showMessageBox, webException,
                    false, resendLogId, requestSystem, ScriptAargumentValue);
                return false;
            }
            catch (Exception exception)
            {
                // Every other failure ends here: data conversion errors, a null table, failed DB
                // lookups or a null smsContent. The status log then holds only the exception text.
                writeSendLog(SendLogType.sms,
                    AlertSettingID, _apiName,
                    smsAPIId,
                    mobileNumber, "",
                    "", "", smsContent, "", false,
                    showMessageBox, exception,
                    false, resendLogId, requestSystem, ScriptAargumentValue);
                return false;
            }
        }

        public bool ContainsUnicodeCharacter(string input)
        {
            // True when any character's code is above 255, that is outside Latin-1. For example,
            // "é" (233) gives false and "€" (8364) gives true; "" gives false, and null makes Any
            // throw.
            return input.Any(c => c > 255);
        }

        // Send mail message with optional attachments and embedded images.
        public bool mailSend(int alertSettingId,
            int configMailId,
            string toAddress, string ccAddress,
            string bccAddress, string mailSubject, 
            string mailContent, 
            List<FileBinayArray> attachedFiles,
            System.Data.DataTable dtBodyEmbeddedData,
            System.Data.DataTable dtBodySignatureData,
            bool showMessageBox,
            bool skipLogTableInsert, int resendLogId, string requestSystem, string ScriptAargumentValue)
        {
            // Guillemet-wrapped recipient lists for the log. They are declared outside the try so
            // both catch blocks can use them.
            var _validSuccess = "";
            var _invalidMails = "";
            bool _dbError = false;
            // If loading the mail settings reports a database error, the method returns false at
            // once, with no log row and no message box.
            mailSettingProperties _mailConfig = new mailSettingProperties(_sqlConnection, configMailId, out _dbError);
            if (_dbError)
                return false;
            try
            {
                // 1) Check Config: Host name, Port, Mail, Password, ToAddress, Subject, Content
                string _hasError = "";
                // The first failing check sets the reason and the rest are skipped. A password is
                // required, so sending always uses explicit credentials.
                if (_mailConfig.hostName.Trim().Equals(""))
                    _hasError = "Mail SMPT host name is empty";
                else if (_mailConfig.port.Equals(0))
                    _hasError = "Mail port is zero";
                else if (_mailConfig.fromMail.Trim().Equals(""))
                    _hasError = "Mail From address is empty";
                else if (_mailConfig.passWord.Trim().Equals(""))
                    _hasError = "Mail passowrd is empty";
                else if (toAddress.Trim().Equals(""))
                    _hasError = "Mail To Address is empty";
                else if (mailSubject.Trim().Equals(""))
                    _hasError = "Mail subject is empty";
                else if (mailContent.Trim().Equals(""))
                    _hasError = "Mail content is empty";

                // 2) Has Error exception file write here.
                if (_hasError.Length > 0)
                {
                    // A validation failure logs the raw addresses as given. For example, to "a@x",
                    // cc "" and bcc "b@y" give "«a@x»,«b@y»"; Replace then turns any ",," into
                    // ",".
                    _validSuccess = "«" + toAddress + "»";
                    if (ccAddress.Trim().Length > 0) _validSuccess = _validSuccess + ",«" + ccAddress + "»";
                    if (bccAddress.Trim().Length > 0) _validSuccess = _validSuccess + ",«" + bccAddress + "»";
                    // remove double commas.
                    _validSuccess = _validSuccess.Replace(",,", ",");

                    writeSendLog(SendLogType.email, alertSettingId,
                        _mailConfig.fromMail,
                        configMailId,
                        _validSuccess, _invalidMails, "",
                        mailSubject, mailContent, _hasError, false,
                        showMessageBox, null,
                        skipLogTableInsert, resendLogId, requestSystem, ScriptAargumentValue);
                    return false;
                }

                // 3) Create From, To, CC, BCC mail addresses.
                //    Check valid and invalid addresses here.
                MailMessage mail = new MailMessage();

                // To address
                string _validMail = "";
                string _invalidMail = "";
                // The first out argument receives the rejected addresses and the second the
                // accepted ones. If nothing is accepted, the empty list throws and the attempt is
                // logged as a general failure.
                pv_Common.IsValidEmail(toAddress, out _invalidMail, out _validMail);
                // MailAddressCollection.Add parses a comma-separated string, so several accepted
                // addresses can be added in one call.
                mail.To.Add(_validMail);

                // _invalidMails always starts with a wrapped To part, so a To list with nothing
                // rejected is still logged as "«»".
                _invalidMails = "«" + _invalidMail + "»";
                _validSuccess = "«" + _validMail + "»";

                // CC address
                if (!ccAddress.Trim().Equals(""))
                {
                    // CC is optional. Accepted CC addresses go on the message and into the success
                    // list; rejected ones are only added to _invalidMails.
                    _invalidMail = "";
                    _validMail = "";
                    pv_Common.IsValidEmail(ccAddress, out _invalidMail, out _validMail);
                    if (_validMail.Length > 0) mail.CC.Add(_validMail);

                    if (_invalidMail.Length > 0)
                        _invalidMails = _invalidMails + ",«" + _invalidMail + "»";
                    if (_validMail.Length > 0)
                        _validSuccess = _validSuccess + ",«" + _validMail + "»";
                }

                // BCC address
                if (!bccAddress.Trim().Equals(""))
                {
                    // BCC follows the same rules as CC; accepted addresses are added to Bcc and so
                    // are not visible to the other recipients.
                    _invalidMail = "";
                    _validMail = "";
                    pv_Common.IsValidEmail(bccAddress, out _invalidMail, out _validMail);
                    if (_validMail.Length > 0) mail.Bcc.Add(_validMail);
                    if (_invalidMail.Length > 0)
                        _invalidMails = _invalidMails + ",«" + _invalidMail + "»";
                    if (_validMail.Length > 0)
                        _validSuccess = _validSuccess + ",«" + _validMail + "»";
                }

                // 4) Stting mail from address.
                mail.From = new MailAddress(_mailConfig.fromMail);

                // 4.5 mail suject
                mail.Subject = mailSubject;

                // 5) Attach file
                if (attachedFiles != null)
                {
                    // The attachment folder is created under the application path if it is
                    // missing. Each file is written and attached from its own FileNameWithPath.
                    string _attchRoot = _appPath + "\\mailFileAttach";
                    if (!Directory.Exists(_attchRoot))
                    {
                        Directory.CreateDirectory(_attchRoot);
                    }
                    for (int _idx = 0; _idx < attachedFiles.Count; _idx++)
                    {
                        // A null path becomes "". When bytes are present they are written to that
                        // path first. The file is then attached only if it exists, so an entry
                        // whose file is missing is skipped without an error.
                        string _fileWithExt = attachedFiles[_idx].FileNameWithPath == null ? "" :
                            attachedFiles[_idx].FileNameWithPath;
                        byte[] fileBinary = attachedFiles[_idx].FileBinary;
                        if(fileBinary!=null)
                        {
                            pv_Common.ByteArrayToFile(fileBinary, _fileWithExt);
                        }

                        if (System.IO.File.Exists(_fileWithExt))
                        {
                            Attachment attachment = new Attachment(_fileWithExt);
                            mail.Attachments.Add(attachment);
                        }
                    }

                }

                // 6) Create MultiMedia HTML mail body
                if (dtBodyEmbeddedData == null && dtBodySignatureData==null)
                {
                    // Plain text is used only when both tables are null. In this method,
                    // dtBodySignatureData is tested only for null: a non-null table switches to
                    // HTML and adds a line break before the closing body tag.
                    mail.IsBodyHtml = false;
                    mail.Body = mailContent;
                }
                else
                {
                    mail.IsBodyHtml = true;
                    // The HTML body wraps mailContent, inserted as HTML without encoding, in a
                    // full-width single-cell table, followed by the rows of dtBodyEmbeddedData.
                    string _BodyContent = "<html>" + System.Environment.NewLine;
                    _BodyContent = _BodyContent + "<body>" + System.Environment.NewLine;
                    _BodyContent = _BodyContent + "<table width=\"100%\">" + System.Environment.NewLine;
                    _BodyContent = _BodyContent + "<tr" + System.Environment.NewLine;
                    _BodyContent = _BodyContent + "<td style=\"font-style:arial; color:maroon; font-weight:bold\">"+System.Environment.NewLine;
                    _BodyContent = _BodyContent + mailContent+"<br>" +System.Environment.NewLine;

                    // Only rows with an ImagePath use up a number, so rows [image, no image,
                    // image] give cid:ImageID1 and cid:ImageID2. The loop that attaches images
                    // below counts the same way over the same rows, so the numbers match.
                    int _imageCount = 0;
                    if (dtBodyEmbeddedData != null)
                    {
                        foreach (DataRow dr in dtBodyEmbeddedData.Rows)
                        {
                            string _doubleQtoe = "\"";
                            string embeddedText = dr["Content"].ToString();
                            string _imagePath = dr["ImagePath"].ToString();
                            string _hyperLinktext = dr["HyperLinkURL"].ToString();

                            string _editEmbeddedImage = string.Empty;
                            if (_imagePath.Trim().Length > 0)
                            {
                                _imageCount++;
                                _editEmbeddedImage = "<br>" + System.Environment.NewLine +
                                    " <img src=cid:ImageID" + _imageCount + "><br>" + System.Environment.NewLine;
                            }
                            // Row layouts: text, link and image give linked text then the image;
                            // link and image without text give the image wrapped in the link; link
                            // only gives linked text; image only gives the text then the image. A
                            // row with text but neither link nor image adds nothing.
                            if (embeddedText.Trim().Length > 0 &&
                                _hyperLinktext.Trim().Length > 0 &&
                                _editEmbeddedImage.Trim().Length > 0)
                            {
                                //display hyper link above image if exists.
                                _BodyContent = _BodyContent + "<a href=" + _doubleQtoe + _hyperLinktext + _doubleQtoe + ">" +
                                    embeddedText + "</a>";
                                // display the image.
                                _BodyContent += _editEmbeddedImage;
                            }
                            else if (embeddedText.Trim().Length.Equals(0) && _hyperLinktext.Trim().Length > 0
                                && _editEmbeddedImage.Trim().Length > 0)
                            {
                                // only hyper link text is there.
                                // only image is there. image with hyper link ==> URL will be link with image
                                _BodyContent = _BodyContent + "<a href=" + _doubleQtoe + _hyperLinktext +
                                    _doubleQtoe + ">" + _editEmbeddedImage + "</a>";
                            }
                            else
                            {
                                if (_hyperLinktext.Trim().Length > 0)
                                {
                                    // hyper link text is there
                                    // No image.
                                    if (_editEmbeddedImage.Trim().Length.Equals(0))
                                    {
                                        _BodyContent = _BodyContent + "<a href=" + _doubleQtoe + _hyperLinktext + _doubleQtoe + ">" +
                                            embeddedText + "</a>";
                                        // continue skips the image-only check, which would add
                                        // nothing for this row anyway.
                                        continue;
                                    }

                                }
                                if (_editEmbeddedImage.Trim().Length > 0)
                                {
                                    // only embedded image is there.
                                    if (_hyperLinktext.Trim().Length.Equals(0))
                                    {
                                        _BodyContent = _BodyContent + embeddedText + _editEmbeddedImage;
                                    }
                                }
                            }
                        }
                    }
                    _BodyContent = _BodyContent + "</td>"+System.Environment.NewLine;
                    _BodyContent = _BodyContent + "</tr>"+System.Environment.NewLine;
                    _BodyContent = _BodyContent + "</table>"+System.Environment.NewLine;

                    if (dtBodySignatureData != null)
                    {
                        _BodyContent = _BodyContent + "<br>" + System.Environment.NewLine;
                    }
                    _BodyContent = _BodyContent + "</body>" + System.Environment.NewLine;
                    _BodyContent = _BodyContent + "</html>" + System.Environment.NewLine;
                    // The HTML is carried by an alternate view rather than by Body, so that the
                    // linked images can travel inside the same view.
                    AlternateView alternateView = AlternateView.CreateAlternateViewFromString(_BodyContent, null, "text/html");

                    // Embedded image in HTML
                    if (dtBodyEmbeddedData != null)
                    {
                        // The counter is reset so this pass numbers the image rows exactly as the
                        // layout pass did. Every image is labelled image/jpeg, whatever its file
                        // type.
                        _imageCount = 0;
                        foreach (DataRow dr in dtBodyEmbeddedData.Rows)
                        {
                            string _imagePath = dr["ImagePath"].ToString();
                            if (_imagePath.Trim().Length > 0)
                            {
                                _imageCount++;
                                LinkedResource imgLink = new LinkedResource(_imagePath);
                                imgLink.ContentId = "ImageID" + _imageCount.ToString();
                                imgLink.ContentType = new System.Net.Mime.ContentType("image/jpeg");
                                alternateView.LinkedResources.Add(imgLink);
                            }
                        }
                    }
                    mail.AlternateViews.Add(alternateView);
                }

                // 7) SMTP client create and set sender setting properties
                SmtpClient smtp = new SmtpClient(_mailConfig.hostName, _mailConfig.port);
                // SSL comes straight from the mail settings.
                smtp.DeliveryMethod = SmtpDeliveryMethod.Network;
                smtp.EnableSsl = _mailConfig.ssl;
                // When the tsl flag is set, the process-wide ServicePointManager.SecurityProtocol
                // becomes TLS 1.2 only. That setting stays in force for later connections in the
                // process, including the SMS WebClient requests and mailSendEmbedded, which never
                // sets it.
                if (_mailConfig.tsl)
                {

                    System.Security.Authentication.SslProtocols _ssl = System.Security.Authentication.SslProtocols.Tls12;

                    // The cast keeps the meaning because SslProtocols.Tls12 and
                    // SecurityProtocolType.Tls12 share the value 3072.
                    System.Net.SecurityProtocolType securityProtocolType = (System.Net.SecurityProtocolType)_ssl;

                    System.Net.ServicePointManager.SecurityProtocol= securityProtocolType;
                    
                }

                // The sender address doubles as the SMTP user name, and the stored password is
                // used with it.
                smtp.UseDefaultCredentials = false;

                System.Net.NetworkCredential networkCredential = new
                    System.Net.NetworkCredential(_mailConfig.fromMail, _mailConfig.passWord);

                smtp.Credentials = networkCredential;

                // 8) Send Mail
                smtp.Send(mail);
                // Disposing the message releases the attachment and linked-image file handles. The
                // success row then stores the wrapped accepted and rejected lists with the status
                // "Mail Send".
                mail.Dispose();
                smtp.Dispose();
                
                // 9) write mail success log file
                writeSendLog(SendLogType.email, alertSettingId, _mailConfig.fromMail,
                    configMailId, _validSuccess, _invalidMails, "",
                    mailSubject,
                    mailContent, "Mail Send", true,
                    showMessageBox, null,
                    skipLogTableInsert, resendLogId, requestSystem, ScriptAargumentValue);
                return true;
            }
            catch (SmtpException smtpMailException)
            {

                // The logged list is rebuilt from the raw inputs, while _invalidMails keeps
                // whatever was worked out before the failure, which can still be "" if address
                // splitting had not yet run.
                _validSuccess = "«" + toAddress + "»";
                if (ccAddress.Trim().Length > 0) _validSuccess = _validSuccess + ",«" + ccAddress + "»";
                if (bccAddress.Trim().Length > 0) _validSuccess = _validSuccess + ",«" + bccAddress + "»";
                // remove double commas.
                _validSuccess = _validSuccess.Replace(",,", ",");

                // Passing statusLog "" means the stored log starts with the exception separator.
                // skipLogTableInsert is forced to false, so SMTP failures are always recorded.
                writeSendLog(SendLogType.email, alertSettingId,
                    _mailConfig.fromMail,
                    configMailId,
                    _validSuccess, _invalidMails, "",
                    mailSubject, mailContent, "", false,
                    showMessageBox, smtpMailException,
                    false, resendLogId, requestSystem, ScriptAargumentValue);
                return false;
            }
            catch (Exception exception)
            {
                // Any other failure, for example an empty accepted To list, a bad From address or
                // a missing image file, is logged the same way as an SMTP failure.
                _validSuccess = "«" + toAddress + "»";
                if (ccAddress.Trim().Length > 0) _validSuccess = _validSuccess + ",«" + ccAddress + "»";
                if (bccAddress.Trim().Length > 0) _validSuccess = _validSuccess + ",«" + bccAddress + "»";
                // remove double commas.
                _validSuccess = _validSuccess.Replace(",,", ",");

                writeSendLog(SendLogType.email, alertSettingId,
                    _mailConfig.fromMail,
                    configMailId,
                    _validSuccess, _invalidMails, "",
                    mailSubject, mailContent, "", false,
                    showMessageBox, exception,
                    false, resendLogId, requestSystem, ScriptAargumentValue);
                return false;
            }

        }
        
        // Send HTML mail with the given files as embedded images and a signature.
        public bool mailSendEmbedded(int alertSettingId,
            int configMailId,
            string toAddress, string ccAddress,
            string bccAddress, string mailSubject,
            string mailContent,
            List<FileBinayArray> attachedFiles,
            bool showMessageBox,
            bool skipLogTableInsert, int resendLogId, 
            string requestSystem, string ScriptAargumentValue, bool messageIsBliend,
            List<Tuple<string,string>> Signature
            )
        {
            // Same flow as mailSend, except that the body is always HTML, every list entry becomes
            // an inline image, and a signature block of text and link pairs is added.
            var _validSuccess = "";
            var _invalidMails = "";
            bool _dbError = false;
            mailSettingProperties _mailConfig =
                new mailSettingProperties(_sqlConnection, configMailId, out _dbError);
            // As in mailSend, a settings load error returns false with no log row.
            if (_dbError)
                return false;

            try
            {
                // 1) Check Config: Host name, Port, Mail, Password, ToAddress, Subject, Content
                string _hasError = "";
                // The checks run in the same order as in mailSend, except that blank content is
                // allowed when messageIsBliend is true, leaving a body of only images and
                // signature.
                if (_mailConfig.hostName.Trim().Equals(""))
                    _hasError = "Mail SMPT host name is empty";
                else if (_mailConfig.port.Equals(0))
                    _hasError = "Mail port is zero";
                else if (_mailConfig.fromMail.Trim().Equals(""))
                    _hasError = "Mail From address is empty";
                else if (_mailConfig.passWord.Trim().Equals(""))
                    _hasError = "Mail passowrd is empty";
                else if (toAddress.Trim().Equals(""))
                    _hasError = "Mail To Address is empty";
                else if (mailSubject.Trim().Equals(""))
                    _hasError = "Mail subject is empty";
                else if ( mailContent.Trim().Equals("") && !messageIsBliend)
                    _hasError = "Mail content is empty";

                // 2) Has Error exception file write here.
                if (_hasError.Length > 0)
                {
                    // Validation failures log the raw To, CC and BCC joined in guillemets, as in
                    // mailSend.
                    _validSuccess = "«" + toAddress + "»";
                    if (ccAddress.Trim().Length > 0) _validSuccess = _validSuccess + ",«" + ccAddress + "»";
                    if (bccAddress.Trim().Length > 0) _validSuccess = _validSuccess + ",«" + bccAddress + "»";
                    // remove double commas.
                    _validSuccess = _validSuccess.Replace(",,", ",");

                    writeSendLog(SendLogType.email, alertSettingId,
                        _mailConfig.fromMail,
                        configMailId,
                        _validSuccess, _invalidMails, "",
                        mailSubject,
                        mailContent, _hasError, false,
                        showMessageBox, null,
                        skipLogTableInsert, resendLogId, requestSystem, ScriptAargumentValue);
                    return false;
                }

                // 3) Create From, To, CC, BCC mail addresses.
                //    Check valid and invalid addresses here.
                MailMessage mail = new MailMessage();

                // To address
                string _validMail = "";
                string _invalidMail = "";
                // The first out argument receives the rejected addresses and the second the
                // accepted ones, matching mailSend.
                pv_Common.IsValidEmail(toAddress, out _invalidMail, out _validMail);
                mail.To.Add(_validMail);

                _invalidMails = "«" + _invalidMail + "»";
                _validSuccess = "«" + _validMail + "»";

                // CC address
                if (!ccAddress.Trim().Equals(""))
                {
                    // CC and BCC handling is the same as in mailSend.
                    _invalidMail = "";
                    _validMail = "";
                    pv_Common.IsValidEmail(ccAddress, out _invalidMail, out _validMail);
                    if (_validMail.Length > 0) mail.CC.Add(_validMail);

                    if (_invalidMail.Length > 0)
                        _invalidMails = _invalidMails + ",«" + _invalidMail + "»";
                    if (_validMail.Length > 0)
                        _validSuccess = _validSuccess + ",«" + _validMail + "»";
                }

                // BCC address
                if (!bccAddress.Trim().Equals(""))
                {
                    _invalidMail = "";
                    _validMail = "";
                    pv_Common.IsValidEmail(bccAddress, out _invalidMail, out _validMail);
                    if (_validMail.Length > 0) mail.Bcc.Add(_validMail);
                    if (_invalidMail.Length > 0)
                        _invalidMails = _invalidMails + ",«" + _invalidMail + "»";
                    if (_validMail.Length > 0)
                        _validSuccess = _validSuccess + ",«" + _validMail + "»";
                }

                // 4) Stting mail from address.
                mail.From = new MailAddress(_mailConfig.fromMail);

                // 4.5 mail suject
                mail.Subject = mailSubject;

                // There is no plain-text branch here: the body is always HTML built around a
                // single-cell table.
                mail.IsBodyHtml = true;
                string _BodyContent = "<html>" + System.Environment.NewLine;
                _BodyContent = _BodyContent + "<body>" + System.Environment.NewLine;
                _BodyContent = _BodyContent + "<table width=\"100%\">" + System.Environment.NewLine;
                _BodyContent = _BodyContent + "<tr" + System.Environment.NewLine;
                _BodyContent = _BodyContent + "<td style=\"font-style:arial; color:maroon; font-weight:bold\">" + System.Environment.NewLine;
                _BodyContent = _BodyContent + mailContent + "<br>" + System.Environment.NewLine;
                // The entries are not written to disk or attached as files here. Each one only
                // adds an img tag, so its FileNameWithPath must already point to a readable file
                // when the linked resources are made below.
                if (attachedFiles != null)
                {
                    string _attchRoot = _appPath + "\\mailFileAttach";
                    if (!Directory.Exists(_attchRoot))
                    {
                        Directory.CreateDirectory(_attchRoot);
                    }
                    // Numbering here starts at 0, so three files give ImageID0, ImageID1 and
                    // ImageID2. The loop that builds the linked resources uses the same zero-based
                    // index.
                    for (int _idx = 0; _idx < attachedFiles.Count; _idx++)
                    {
                        _BodyContent = _BodyContent +
                            "<img src=cid:ImageID" + _idx + ">" +
                            System.Environment.NewLine;
                    }
                }
                _BodyContent = _BodyContent + "</td>" + System.Environment.NewLine;
                _BodyContent = _BodyContent + "</tr>" + System.Environment.NewLine;
                _BodyContent = _BodyContent + "</table>" + System.Environment.NewLine;

                // The line break before the signature is always added, even when Signature is
                // empty.
                _BodyContent = _BodyContent + "<br>" + System.Environment.NewLine;
                // Signature must not be null. A null list, or a null item in it, throws, and the
                // general catch logs it as a failed send.
                if(Signature.Count>0)
                {
                    foreach(Tuple<string,string> t in Signature)
                    {
                        // Item1 is the text and Item2 an optional link. ("Phone", "") gives
                        // "Phone<br>", while a non-blank Item2 follows the text with an anchor
                        // whose visible text is the link itself.
                        if (!t.Item2.Trim().Equals(""))
                        {
                            _BodyContent = _BodyContent + t.Item1 +
                                " <a href=\"" + t.Item2 + "\">" + t.Item2 +
                                "</a> <br>" + System.Environment.NewLine;
                        }
                        else
                        {
                            _BodyContent = _BodyContent + t.Item1 + "<br>" + System.Environment.NewLine;
                        }
                    }
                }

                _BodyContent = _BodyContent + "</body>" + System.Environment.NewLine;
                _BodyContent = _BodyContent + "</html>" + System.Environment.NewLine;

                // The HTML body travels only in this alternate view, and Body is never set.
                AlternateView alternateView = AlternateView.CreateAlternateViewFromString(
                        _BodyContent, null, "text/html");

               // Embedded image in HTML
                if (attachedFiles != null)
                {
                    for (int _imageCount = 0; _imageCount < attachedFiles.Count; _imageCount++)
                    {
                        // A null path becomes "", which LinkedResource rejects; the general catch
                        // then logs the attempt as a failure.
                        string _imagePath = attachedFiles[_imageCount].FileNameWithPath == null ?
                            "" :
                            attachedFiles[_imageCount].FileNameWithPath;

                        LinkedResource imgLink = new LinkedResource(_imagePath);
                        // The content id must match the zero-based cid written into the body
                        // above. No content type is set for these images, unlike the image/jpeg
                        // label used in mailSend.
                        imgLink.ContentId = "ImageID" + _imageCount;
                        alternateView.LinkedResources.Add(imgLink);
                    }
                }
                

                mail.AlternateViews.Add(alternateView);

                // 7) SMTP client create and set sender setting properties
                SmtpClient smtp = new SmtpClient(_mailConfig.hostName, _mailConfig.port);
                // The SMTP setup is the same as in mailSend, except that the security protocol is
                // not touched.
                smtp.DeliveryMethod = SmtpDeliveryMethod.Network;
                smtp.EnableSsl = _mailConfig.ssl;
                smtp.UseDefaultCredentials = false;

                System.Net.NetworkCredential networkCredential = new
                    System.Net.NetworkCredential(_mailConfig.fromMail, _mailConfig.passWord);

                smtp.Credentials = networkCredential;
                // 8) Send Mail
                smtp.Send(mail);
                // The message and client are disposed only on this success path, before the
                // success row is written.
                mail.Dispose();
                smtp.Dispose();
                // 9) write mail success log file
                writeSendLog(SendLogType.email, alertSettingId, _mailConfig.fromMail,
                    configMailId, _validSuccess, _invalidMails, "",
                    mailSubject,
                    mailContent, "Mail Send", true,
                    showMessageBox, null,
                    skipLogTableInsert, resendLogId, requestSystem, ScriptAargumentValue);
                return true;
            }
            catch (SmtpException smtpMailException)
            {

                // The failure handling is the same as in mailSend: the recipient list is rebuilt
                // from raw inputs and the log is always written with the exception text.
                _validSuccess = "«" + toAddress + "»";
                if (ccAddress.Trim().Length > 0) _validSuccess = _validSuccess + ",«" + ccAddress + "»";
                if (bccAddress.Trim().Length > 0) _validSuccess = _validSuccess + ",«" + bccAddress + "»";
                // remove double commas.
                _validSuccess = _validSuccess.Replace(",,", ",");

                writeSendLog(SendLogType.email, alertSettingId,
                    _mailConfig.fromMail,
                    configMailId,
                    _validSuccess, _invalidMails, "",
                    mailSubject, mailContent, "", false,
                    showMessageBox, smtpMailException,
                    false, resendLogId, requestSystem, ScriptAargumentValue);
                return false;
            }
            catch (Exception exception)
            {
                // Other failures, such as a missing image file or a null Signature, are logged the
                // same way.
                _validSuccess = "«" + toAddress + "»";
                if (ccAddress.Trim().Length > 0) _validSuccess = _validSuccess + ",«" + ccAddress + "»";
                if (bccAddress.Trim().Length > 0) _validSuccess = _validSuccess + ",«" + bccAddress + "»";
                // remove double commas.
                _validSuccess = _validSuccess.Replace(",,", ",");

                writeSendLog(SendLogType.email, alertSettingId,
                    _mailConfig.fromMail,
                    configMailId,
                    _validSuccess, _invalidMails, "",
                    mailSubject, mailContent, "", false,
                    showMessageBox, exception,
                    false, resendLogId, requestSystem, ScriptAargumentValue);
                return false;
            }
        }

        /// <summary>
        /// Builds a one-image HTML view. A fresh GUID becomes the content id, so the cid in the img
        /// tag always matches its linked resource and cannot clash with other images in the same
        /// message.
        /// </summary>
        private AlternateView getEmbeddedImage(String filePath)
        {
            LinkedResource res = new LinkedResource(filePath);
            res.ContentId = Guid.NewGuid().ToString();
            string htmlBody = @"<img src='cid:" + res.ContentId + @"'/>";
            AlternateView alternateView = AlternateView.CreateAlternateViewFromString(htmlBody, null, "text/html");
            // The resource is added to the view it belongs to; the caller must add the returned
            // view to a MailMessage for the image to be sent.
            alternateView.LinkedResources.Add(res);
            return alternateView;
        }
    }
}
