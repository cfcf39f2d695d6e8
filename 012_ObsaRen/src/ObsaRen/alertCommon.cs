/*
 * Runs one alert by id and sends its SMS and mail. AlertProcessExecute validates the caller's
 * keys, loads the alert head with its active detail and recipient-category rows, and runs the
 * alert's SQL script with the comma-separated arguments. It fills «display name» placeholders in
 * both texts from the first result row. For each detail row it gathers mobile numbers and mail ids
 * from the category's list-of-values query, falling back to result columns, and passes the joined
 * lists to sendSMS_Mail. Failures return an objAlert with Error set; thrown errors are also logged
 * and stored as pending requests.
 */
using System;
using System.Data;
using Calleria.Tools.Common;
using System.Data.SqlClient;
using System.Linq;
using System.Collections.Generic;
using Calleria.Tools.Config.UI;

namespace ObsaRen
{
    public class alertCommon
    {
        public enum schdulerType
        {
            none,
            daily,
            weekly,
            monthly
        };

        public objAlert AlertProcessExecute(objAlert oa)
        {
            try
            {
                // A throw here, like any other thrown error in this method, is logged, stored as a
                // pending request and returned as an error object by the catch below.
                ArgumentSecureKeys.Validate(oa.EntryKey, oa.PassKey);

                // One row per active detail of the active alert, each joined to its active
                // recipient category; AlertId must convert to an integer or the method fails into
                // the catch.
                string cmdText = "select ash_id, ash_apc_id, ash_name, ash_sms_api_id, ash_sms_content, ash_dnd_number" +
                    ", ash_mail_config_id, ash_mail_to, ash_mail_cc, ash_mail_bcc, ash_mail_subject, ash_mail_content, ash_sqlscript" +
                    ", ash_active, ash_verticalid" +
                    ", asd_id, asd_sms, asd_mail, asd_lov_sqlscript_pk_field_value, asd_ash_sqlscript_ref_field_name_for_lov_filter, asd_ash_sqlscript_mobile_field_name" +
                    ", asd_ash_sqlscript_mail_field_name, asd_lov_hide, asd_active" +
                    ", atwwc_id, atwwc_category, atwwc_lov_sqlscript, atwwc_lov_sqlscript_argument_name_value, atwwc_lov_sqlscript_pk_field_name" +
                    ", atwwc_lov_sqlscript_mobile_field_name, atwwc_lov_sqlscript_mail_field_name, atwwc_lov_hide, atwwc_active from alert_setting_head as ash" +
                    " inner join alert_setting_detail as asd on (asd.asd_sms=1 or asd.asd_mail=1) and asd.asd_active=1" +
                    " and asd.asd_ash_id=ash.ash_id" +
                    " inner join alert_to_with_who_category as atwwc on atwwc.atwwc_active=1 and atwwc.atwwc_id=asd.asd_atwwc_id" +
                    " where ash_active=1 and ash.ash_id=" + Convert.ToInt32(oa.AlertId);
                DataTable dtAlertSetting = SQLDT.dataTable(cmdText, SIISSQLCommon.getSqlConnection(""), 5000);
                bool exists = true;
                // The join already requires asd_sms or asd_mail, so the second Select returns
                // every row. Thus exists is false only when the query returned nothing, and drr
                // then holds all detail rows for the recipient loop below.
                DataRow[] drr = dtAlertSetting.Select("asd_sms=1");
                exists = drr.Length > 0;
                drr = dtAlertSetting.Select("asd_sms=1 or asd_mail=1");
                exists = exists || (drr.Length > 0);
                if (!exists)
                {
                    throw new Exception("SMS/Email not active.");
                }
                // All rows share the same head, so the head fields are read from the first row.
                DataRow dr = drr[0];
                int alertId = Convert.ToInt32(dr["ash_id"].ToString());
                int verticalCategoryId = Convert.ToInt32(dr["ash_apc_id"].ToString());
                string alertName = dr["ash_name"].ToString();

                string smsContent = dr["ash_sms_content"].ToString();
                string smsDNDNumber = dr["ash_dnd_number"].ToString();
                // Zero means not configured and is checked before sending; an empty column throws
                // here instead.
                int mailConfigId = Convert.ToInt32(dr["ash_mail_config_id"].ToString());
                int smsApiConfigId = Convert.ToInt32(dr["ash_sms_api_id"].ToString());
                string mailTo = dr["ash_mail_to"].ToString();
                string mailCc = dr["ash_mail_cc"].ToString();
                string mailBcc = dr["ash_mail_bcc"].ToString();
                string mailSubject = dr["ash_mail_subject"].ToString();
                string mailContent = dr["ash_mail_content"].ToString();
                string alertSqlScript = dr["ash_sqlscript"].ToString();

                DataTable dt = new DataTable();
                // Empty entries are dropped, which shifts later values: "5,,7" yields @arg1 = 5
                // and @arg2 = 7.
                string[] sqlScriptArgs = oa.SQLArgumentValue.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                System.Data.SqlClient.SqlCommand cmd = new System.Data.SqlClient.SqlCommand();
                // A script containing "select " in any case runs as text with @arg1..@argN bound
                // as parameters. Anything else is taken as a stored procedure name whose
                // parameters are filled by position, so more arguments than parameters throws.
                if (alertSqlScript.Trim().ToLower().Contains("select "))
                {
                    cmd.CommandType = System.Data.CommandType.Text;
                    for (int i = 0; i < sqlScriptArgs.Length; i++)
                    {
                        cmd.Parameters.AddWithValue("@arg" + (i + 1), sqlScriptArgs[i]);
                    }
                    cmd.CommandText = alertSqlScript;
                }
                else
                {
                    string spName = "";
                    cmd = SQLStoredProcedure.getParameterName(alertSqlScript, out spName);
                    for (int i = 0; i < sqlScriptArgs.Length; i++)
                    {
                        cmd.Parameters[i].Value = sqlScriptArgs[i].ToString();
                    }
                }
                SqlConnection conRun = SQLConnection.Open(SIISSQLCommon.getSqlConnection(""));
                cmd.Connection = conRun;
                // The whole result is loaded before the connection is closed; later steps read its
                // first row and its columns.
                dt.Load(cmd.ExecuteReader());
                cmd.Dispose();
                SQLConnection.Close(conRun);

                int totRec = dt.Rows.Count;
                // This case is returned as an error without being stored as a pending request,
                // since only the catch stores one.
                if (totRec.Equals(0))
                {
                    new Log().WriteAlertErrorLog("AlertProcessExecute", new Exception("No records in " + alertSqlScript), false);
                    return new objAlert()
                    {
                        Error = true,
                        Message = "No records in " + alertSqlScript
                    };
                }

                //------------ Mail & SMS Content

                string mSMS = smsContent;
                string mMail = mailContent;
                string mMobileNo = string.Empty;
                string mMail1 = string.Empty;
                // The field list maps result columns to the display names used inside the
                // placeholders.
                DataTable dt1 = SQLDT.dataTable("select afl_id, afl_field_name, afl_display_name, afl_visible from alert_field_list where " +
                    " afl_ash_id=" + alertId, SIISSQLCommon.getSqlConnection(""), 5000);

                foreach (DataRow dr1 in dt1.Rows)
                {
                    int fid = Convert.ToInt32(dr1["afl_id"].ToString());
                    string mFN = dr1["afl_field_name"].ToString();
                    string mDN = dr1["afl_display_name"].ToString();
                    // Only the first result row is used; a listed field missing from the result
                    // throws.
                    string mOutput = dt.Rows[0][mFN].ToString();
                    double mOutput1 = 0;

                    // Non-text numeric values get two decimals with ".00" removed, e.g. 12.5
                    // becomes "12.50" and 7 becomes "7"; text columns keep their value as is.
                    if (dt.Columns[mFN].DataType != typeof(string) && double.TryParse(mOutput, out mOutput1))
                    {
                        mOutput = mOutput1.ToString("#0.00");
                        mOutput = mOutput.Replace(".00", "");
                    }

                    // A display name "Amount" replaces «Amount» in both texts wherever it appears.
                    mSMS = mSMS.Replace("«" + mDN + "»", mOutput);
                    mMail = mMail.Replace("«" + mDN + "»", mOutput);

                    // Stops as soon as neither text holds a « or »; placeholders with no matching
                    // field stay in the text.
                    if (!(mSMS.Contains("«") || mSMS.Contains("»") || mMail.Contains("«") || mMail.Contains("»")))
                    {
                        break;
                    }
                }
                //------------ Mobile & Mail ID
                foreach (DataRow dr1 in drr)
                {
                    int asd_id = Convert.ToInt32(dr1["asd_id"].ToString());
                    int atwwc_id = Convert.ToInt32(dr1["atwwc_id"].ToString());
                    bool asd_sms = Convert.ToBoolean(dr1["asd_sms"].ToString());
                    bool asd_mail = Convert.ToBoolean(dr1["asd_mail"].ToString());
                    string asd_lov_sqlscript_pk_field_value = dr1["asd_lov_sqlscript_pk_field_value"].ToString();
                    string asd_ash_sqlscript_ref_field_name_for_lov_filter = dr1["asd_ash_sqlscript_ref_field_name_for_lov_filter"].ToString();
                    string asd_ash_sqlscript_mobile_field_name = dr1["asd_ash_sqlscript_mobile_field_name"].ToString();
                    string asd_ash_sqlscript_mail_field_name = dr1["asd_ash_sqlscript_mail_field_name"].ToString();

                    string atwwc_category = dr1["atwwc_category"].ToString();
                    string atwwc_lov_sqlscript = dr1["atwwc_lov_sqlscript"].ToString();
                    string atwwc_lov_sqlscript_argument_name_value = dr1["atwwc_lov_sqlscript_argument_name_value"].ToString();
                    string atwwc_lov_sqlscript_pk_field_name = dr1["atwwc_lov_sqlscript_pk_field_name"].ToString();
                    string atwwc_lov_sqlscript_mobile_field_name = dr1["atwwc_lov_sqlscript_mobile_field_name"].ToString();
                    string atwwc_lov_sqlscript_mail_field_name = dr1["atwwc_lov_sqlscript_mail_field_name"].ToString();

                    string[] lovArgs = atwwc_lov_sqlscript_argument_name_value.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                    cmd = new System.Data.SqlClient.SqlCommand();
                    // Unlike the alert script, the category's arguments are written into the SQL
                    // text itself in place of @arg1, @arg2 and so on, not bound as parameters.
                    if (atwwc_lov_sqlscript.Trim().ToLower().Contains("select "))
                    {
                        cmd.CommandType = System.Data.CommandType.Text;
                        for (int i = 0; i < lovArgs.Length; i++)
                        {
                            atwwc_lov_sqlscript = atwwc_lov_sqlscript.Replace("@arg" + (i + 1), lovArgs[i]);
                        }
                        cmd.CommandText = atwwc_lov_sqlscript;
                    }
                    else
                    {
                        string spName = "";
                        cmd = SQLStoredProcedure.getParameterName(atwwc_lov_sqlscript, out spName);
                        for (int i = 0; i < lovArgs.Length; i++)
                        {
                            cmd.Parameters[i].Value = lovArgs[i].ToString();
                        }
                    }
                    conRun = SQLConnection.Open(SIISSQLCommon.getSqlConnection(""));
                    cmd.Connection = conRun;
                    DataTable dt_to = new DataTable();
                    dt_to.Load(cmd.ExecuteReader());
                    cmd.Dispose();
                    SQLConnection.Close(conRun);

                    // First source: the fixed key list stored on the detail row, e.g. "3,8" gives
                    // the filter "<key column> in (3,8)". It runs only when that key column exists
                    // and the list is not blank.
                    if (dt_to.Columns.Contains(atwwc_lov_sqlscript_pk_field_name.Trim()) && asd_lov_sqlscript_pk_field_value.Trim().Length > 0)
                    {
                        // No matching row gives an empty table, which adds no recipient.
                        var dtFilter = new DataView(dt_to, atwwc_lov_sqlscript_pk_field_name + " in (" + asd_lov_sqlscript_pk_field_value + ")", "", DataViewRowState.CurrentRows).ToTable();
                        if (dtFilter.Columns.Contains(atwwc_lov_sqlscript_mobile_field_name.Trim()))
                        {
                            if (asd_sms)
                            {
                                var mobileNumber = dtFilter.Rows.Cast<System.Data.DataRow>().Select(row => row[atwwc_lov_sqlscript_mobile_field_name].ToString()).ToArray();
                                // A comma is added only between entries, e.g. "111" then "222,333"
                                // gives "111,222,333".
                                if (mMobileNo != string.Empty)
                                {
                                    mMobileNo += ",";
                                }
                                mMobileNo += string.Join(",", mobileNumber);
                            }
                        }
                        if (dtFilter.Columns.Contains(atwwc_lov_sqlscript_mail_field_name.Trim()))
                        {
                            if (asd_mail)
                            {
                                var mailID = dtFilter.Rows.Cast<System.Data.DataRow>().Select(row => row[atwwc_lov_sqlscript_mail_field_name].ToString()).ToArray();
                                if (mMail1 != string.Empty)
                                {
                                    mMail1 += ",";
                                }
                                mMail1 += string.Join(",", mailID);
                            }
                        }
                    }

                    // Only the second source below sets these flags; numbers or mail ids found
                    // through the fixed key list do not.
                    bool mobilefound = false,
                        emailfound = false;
                    // Second source: the reference column's values from every result row become
                    // keys into the category rows. Text keys are quoted with doubled apostrophes,
                    // e.g. O'Neil gives 'O''Neil'; other keys stay bare, e.g. 5 and 9 give "<key
                    // column> in (5,9)".
                    if (dt.Columns.Contains(asd_ash_sqlscript_ref_field_name_for_lov_filter) && dt_to.Columns.Contains(atwwc_lov_sqlscript_pk_field_name))
                    {
                        bool textKey = dt_to.Columns[atwwc_lov_sqlscript_pk_field_name].DataType == typeof(string);
                        string[] lovPkValue = dt.Rows.Cast<System.Data.DataRow>().Select(row => textKey ? "'" + row[asd_ash_sqlscript_ref_field_name_for_lov_filter].ToString().Replace("'", "''") + "'" : row[asd_ash_sqlscript_ref_field_name_for_lov_filter].ToString()).ToArray();
                        string strlovPkValue = string.Join(",", lovPkValue);
                        // Empty when the joined reference values are blank, for example a single
                        // result row with an empty value in a non-text key.
                        if (!strlovPkValue.Trim().Equals(""))
                        {
                            DataTable dtFilter = new DataView(dt_to, atwwc_lov_sqlscript_pk_field_name + " in (" + strlovPkValue + ")", "", DataViewRowState.CurrentRows).ToTable();
                            if (dtFilter.Columns.Contains(atwwc_lov_sqlscript_mobile_field_name.Trim()))
                            {
                                if (asd_sms)
                                {
                                    var mobileNumber = dtFilter.Rows.Cast<System.Data.DataRow>().Select(row => row[atwwc_lov_sqlscript_mobile_field_name].ToString()).ToArray();
                                    if (mMobileNo != string.Empty)
                                    {
                                        mMobileNo += ",";
                                    }
                                    // The flag is set only when the filter returned rows, which
                                    // decides whether the fallback below runs.
                                    if (mobileNumber.Length > 0)
                                    {
                                        mobilefound = true;
                                        mMobileNo += string.Join(",", mobileNumber);
                                    }
                                }
                            }
                            if (dtFilter.Columns.Contains(atwwc_lov_sqlscript_mail_field_name.Trim()))
                            {
                                if (asd_mail)
                                {
                                    var mailID = dtFilter.Rows.Cast<System.Data.DataRow>().Select(row => row[atwwc_lov_sqlscript_mail_field_name].ToString()).ToArray();
                                    if (mMail1 != string.Empty)
                                    {
                                        mMail1 += ",";
                                    }
                                    if (mailID.Length > 0)
                                    {
                                        emailfound = true;
                                        mMail1 += string.Join(",", mailID);
                                    }
                                }
                            }
                        }
                    }

                    // Fallback: when the second source found no numbers, each mobile column named
                    // on the detail row, comma-separated, is read from the first result row.
                    if (!mobilefound)
                    {
                        string[] mobileFields = asd_ash_sqlscript_mobile_field_name.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                        for (int i = 0; i < mobileFields.Length; i++)
                        {
                            if (dt.Columns.Contains(mobileFields[i]) && dt.Rows[0][mobileFields[i]] != null)
                            {
                                if (mMobileNo != string.Empty)
                                {
                                    mMobileNo += ",";
                                }
                                mMobileNo += dt.Rows[0][mobileFields[i]].ToString();
                            }
                        }
                    }

                    // Same fallback for mail ids, using the mail columns named on the detail row.
                    if (!emailfound)
                    {
                        string[] mailFields = asd_ash_sqlscript_mail_field_name.Split(new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                        for (int i = 0; i < mailFields.Length; i++)
                        {
                            if (dt.Columns.Contains(mailFields[i]) && dt.Rows[0][mailFields[i]] != null)
                            {
                                if (mMail1 != string.Empty)
                                {
                                    mMail1 += ",";
                                }
                                mMail1 += dt.Rows[0][mailFields[i]].ToString();
                            }
                        }
                    }
                }

                string erroRresponseSMS = "";
                string erroRresponseMail = "";

                // SMS is attempted only when numbers were collected; a missing API setting or
                // empty content adds a line to the error text and skips the send.
                if (!mMobileNo.Trim().Equals(""))
                {
                    if (smsApiConfigId.Equals(0))
                    {
                        erroRresponseSMS += "SMS API not configured." + Environment.NewLine;
                    }
                    if (mMobileNo.Trim().Equals(""))
                    {
                        erroRresponseSMS += "Mobile number is empty" + Environment.NewLine;
                    }
                    if (mSMS.Trim().Equals(""))
                    {
                        erroRresponseSMS += "SMS content is empty" + Environment.NewLine;
                    }

                    if (erroRresponseSMS.Equals(""))
                    {
                        sendSMS_Mail ss = new sendSMS_Mail(SIISSQLCommon.getSqlConnection(""), ProjectGlobalVariable.ApplicationPath);
                        // The full comma-separated number list and the filled SMS text go to one
                        // send call, with the original argument string and system name passed
                        // along.
                        ss.smsMessageSend(alertId, smsApiConfigId, mMobileNo, mSMS, smsDNDNumber, false, false, 0, oa.SystemName, oa.SQLArgumentValue);
                    }
                }
                // Mail is attempted only when ids were collected; a missing sender setting or
                // empty content skips the send and records why.
                if (!mMail1.Trim().Equals(""))
                {
                    if (mailConfigId.Equals(0))
                    {
                        erroRresponseMail += "From Mail not configured." + Environment.NewLine;
                    }
                    if (mMail1.Equals(0))
                    {
                        erroRresponseMail += "To mail id is empty." + Environment.NewLine;
                    }
                    if (mMail.Trim().Equals(""))
                    {
                        erroRresponseMail += "Mail content is empty" + Environment.NewLine;
                    }

                    if (erroRresponseMail.Equals(""))
                    {
                        // Every attachment stored for the alert is loaded as bytes; a row without
                        // binary data throws at the cast.
                        DataTable dtAlertMailAttachedFile = SQLDT.dataTable(AlertUICommon.select_alert_mail_file_attached() + " where amfa_ash_id=" + alertId, SIISSQLCommon.getSqlConnection(""), 5000);
                        List<Calleria.Tools.Common.FileBinayArray> afileBinary = new List<Calleria.Tools.Common.FileBinayArray>();
                        foreach (DataRow dr2 in dtAlertMailAttachedFile.Rows)
                        {
                            var fileBinary = new Calleria.Tools.Common.FileBinayArray();
                            fileBinary.FileNameWithPath = dr2["afma_file_path"].ToString();
                            fileBinary.FileBinary = (byte[])dr2["afma_file_binary"];
                            afileBinary.Add(fileBinary);
                        }
                        // The head's own To address is appended after the collected ids, with a
                        // comma only when both are non-empty, e.g. "a@x" and "b@y" give "a@x,b@y".
                        if (mMail1 != string.Empty && !mailTo.Trim().Equals(""))
                        {
                            mMail1 += ",";
                        }
                        mMail1 += mailTo;

                        sendSMS_Mail ss = new sendSMS_Mail(SIISSQLCommon.getSqlConnection(""), ProjectGlobalVariable.ApplicationPath);
                        ss.mailSend(alertId, mailConfigId, mMail1, mailCc, mailBcc, mailSubject, mMail, afileBinary, null, null, false, false, 0, oa.SystemName, oa.SQLArgumentValue);
                    }
                }

                // SMS may already have gone out when the mail checks fail; the combined text is
                // logged with both filled contents and returned as the error.
                string errorResponse = erroRresponseSMS + erroRresponseMail;
                if (!errorResponse.Trim().Equals(""))
                {
                    new Log().WriteAlertErrorLog("AlertProcessExecute", new Exception(errorResponse + (mSMS.Trim().Length > 0 ? Environment.NewLine + "SMS Content" + Environment.NewLine + mSMS : "") + (mMail.Trim().Length > 0 ? Environment.NewLine + "Mail Content" + Environment.NewLine + mMail : "")), false);
                    return new objAlert()
                    {
                        Error = true,
                        Message = errorResponse
                    };
                }
                // On success the caller's object is returned as it was passed in.
                return oa;
            }
            catch (Exception ex)
            {
                // Unlike the error returns above, thrown errors also store the alert id and
                // argument string as a pending request.
                new Log().WriteAlertErrorLog("AlertProcessExecute", ex, false);
                new Log().InsertToAlertRequestPendingData(oa.AlertId, oa.SQLArgumentValue, SIISSQLCommon.getSqlConnection(""), false);
                return new objAlert()
                {
                    Error = true,
                    Message = ex.Message
                };
            }
        }
    }
}
