/*
 * Shared helpers for the alert configuration screens: a license gate, SELECT text builders for the
 * alert tables, token editing in text boxes, and a save routine for edited DataTables.
 * DataTableRowAffectToSQLTable takes a SELECT such as these and derives its update command from
 * it. fieldNamePlaced inserts the current grid cell's value as a «value» token.
 * fieldNameSelectInTextBox selects such a token as a whole when the caret lands inside it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using Calleria.Tools.Common;
using Calleria.Activation;

namespace Calleria.Tools.Config.UI
{
    public static class AlertUICommon
    {
        /// <summary>
        /// Returns true only when the add-on check gives an empty message and a positive value, and
        /// the ASA validation then reports neither an exception message nor a locked application.
        /// In every other case it returns false, with outLicInfo holding the message from whichever
        /// step stopped it.
        /// </summary>
        public static bool licenseCheck(bool showMessage, out string outLicInfo)
        {
            outLicInfo = "";
            int validDate = LicenseVerification.LicenseCheckAddon(LicenseVerification.AddonProduct.Useraccesscontrol, out outLicInfo);
            if (outLicInfo.Equals("") && validDate > 0)
            {
                LicenseVerification.ASAInformation asaInfo = LicenseVerification.ASALicenseValidate(true, showMessage);
                outLicInfo = asaInfo.ExceptionMessage;

                if (!outLicInfo.Trim().Equals(""))
                    return false;

                if (asaInfo.ApplicationLocked) //If license time has elapsed
                    return false;
                else
                    return true;
            }
            else
            {
                // Only an add-on failure shows a box here; messages from the ASA step depend on
                // the showMessage value passed to ASALicenseValidate.
                if (showMessage)
                    MessageBox.Show(outLicInfo, "GarreDor", MessageBoxButtons.OK, MessageBoxIcon.Information);

                return false;
            }
        }

        public static string select_alert_sms_api()
        {
            string r_sql = "";

            r_sql += "select asa_id, asa_name, asa_url, asa_unicode_support, asa_msg_uicode_to_hexa";
            r_sql += ", asa_unicode_add_represent_text, asa_convert_urlencode, asa_responce_sucess_status";
            r_sql += ", asa_signature, asa_default, asa_active, asa_webclient_method, asa_createddate, asa_modifydate";
            r_sql += " from alert_sms_api";

            return r_sql;
        }

        public static string select_alert_sms_api_argument_setting()
        {
            string r_sql = "";

            r_sql += "select asaas_api_caption, asaas_api_key, asaas_api_key_value, asaas_api_ignore_unicode_message, asaas_is_unicode_key, asaas_id, asaas_asa_id, asaas_is_templetid, asaas_read_only";
            r_sql += " from alert_sms_api_argument_setting";

            return r_sql;
        }

        public static string select_mailconfig()
        {
            string r_sql = "";

            r_sql += "select mail_serverid, mail_code, mail_smtp, mail_port, mail_enablessl, mail_fromemail, mail_password, mail_cc, mail_companyid";
            r_sql += ", mail_id, mail_default, mail_active, mail_tsl, mail_displayname, mail_createdate, mail_modifydate";
            r_sql += " from mailconfig";

            return r_sql;
        }

        public static string select_alert_mail_file_attached()
        {
            string r_sql = "";

            r_sql += "select amfa_id, amfa_ash_id, afma_file_type, afma_file_name, afma_file_path, afma_system, afma_file_binary, afma_createddate, afma_modifydate";
            r_sql += " from alert_mail_file_attached";

            return r_sql;
        }

        public static string select_alert_to_with_who_category()
        {
            string r_sql = "";

            r_sql += "select atwwc_id, atwwc_category, atwwc_lov_sqlscript, atwwc_lov_sqlscript_argument_name_value";
            r_sql += ", atwwc_lov_sqlscript_display_fields_name, atwwc_lov_sqlscript_display_caption";
            r_sql += ", atwwc_lov_sqlscript_pk_field_name, atwwc_lov_sqlscript_mobile_field_name, atwwc_lov_sqlscript_mail_field_name, atwwc_lov_hide, atwwc_active, atwwc_createddate, atwwc_modifydate";
            r_sql += " from alert_to_with_who_category";

            return r_sql;
        }

        public static string select_alert_dnd_number_list()
        {
            string r_sql = "";

            r_sql = "select adnl_id, adnl_number, adnl_createddate, adnl_modifydate from alert_dnd_number_list";

            return r_sql;
        }

        public static string select_alert_setting_head()
        {
            string r_sql = "";

            r_sql = "select ash_id, ash_apc_id, ash_name, ash_sms_content_readonly, ash_sms_api_id, ash_sms_content, ash_dnd_number";
            r_sql += ", ash_mail_content_readonly, ash_mail_config_id, ash_mail_to, ash_mail_cc, ash_mail_bcc, ash_mail_subject, ash_mail_content";
            r_sql += ", ash_sqlscript, ash_active";
            // Builds a display column from name and template id, e.g. "Due" and "T1" give
            // "Due[T1]".
            r_sql += ", ash_verticalid, ash_sms_templateid, (ash_name + '[' + ash_sms_templateid + ']') as ash_name_sms_templateid, ash_createddate, ash_modifydate from alert_setting_head";
            // Only active alert heads are returned.
            r_sql += " where ash_active=1";

            return r_sql;
        }

        public static string select_alert_setting_detail()
        {
            string r_sql = "";

            r_sql = "select asd_sms, asd_mail, asd_id, asd_ash_id, asd_atwwc_id, asd_lov_sqlscript_pk_field_value, asd_ash_sqlscript_ref_field_name_for_lov_filter, asd_ash_sqlscript_mobile_field_name";
            r_sql += ", asd_ash_sqlscript_mail_field_name, asd_lov_hide, asd_active, asd_createddate, asd_modifydate from alert_setting_detail";

            return r_sql;
        }

        public static string select_alert_field_list()
        {
            string r_sql = "";

            r_sql = "select afl_display_name, afl_id, afl_ash_id, afl_field_name, afl_visible, afl_createddate, afl_modifydate from alert_field_list";

            return r_sql;
        }

        /// <summary>
        /// Selects the whole «...» token around the caret. The caret counts as inside a token when
        /// the last « before it comes after the last » before it, and a » follows it. Example: in
        /// "Hi «Name» x" with the caret at 6, endPosition is 3 and startNext is 2. The selection
        /// then starts at 3 with length (6-3)+2+1 = 6, exactly "«Name»". Nothing is selected when
        /// either condition fails.
        /// </summary>
        public static void fieldNameSelectInTextBox(TextBox rtb, int CursorPosition)
        {
            string L_Text = rtb.Text.Substring(0, CursorPosition).Trim(); //label 1

            string R_Text = rtb.Text.Substring(CursorPosition, rtb.TextLength - CursorPosition).Trim(); //label 2

            int endPosition = L_Text.LastIndexOf("«");//label 1
            int startPosition = L_Text.LastIndexOf("»"); //label 1
            int endNext = R_Text.IndexOf("«"); //label 2
            int startNext = R_Text.IndexOf("»"); //label 2

            if(startPosition < endPosition)
            {
                if (startNext > -1)
                {
                    rtb.SelectionStart = endPosition;

                    if (endPosition != 0)
                        rtb.SelectionLength = (CursorPosition - endPosition) + startNext + 1;
                    else
                        rtb.SelectionLength = CursorPosition + startNext + 1;
                }
            }
        }

        /// <summary>
        /// Common function for all 
        /// </summary>
        public static void fieldNamePlaced(int CursorPosition, TextBox rtb, DataGridView dgv)
        {
            DataGridView dg = dgv;

            bool blnAddStr = true;

            // A MaxLength of 0 skips this limit; otherwise a box already at its limit gets no
            // insertion.
            if ((rtb.MaxLength > 0) && (rtb.MaxLength <= rtb.Text.Length)) blnAddStr = false;

            if (blnAddStr)
            {
                // A cell value "Name" becomes " «Name» ", padded with spaces so the token stays
                // apart from neighbouring words.
                string appendString = " «" + dg.CurrentCell.Value.ToString() + "» ";

                string strEditor = rtb.Text;

                if ((CursorPosition > -1) && (CursorPosition <= strEditor.Length))
                {
                    // A selection is replaced by pasting the token, which leaves the token on the
                    // clipboard in place of what was there.
                    if (rtb.SelectedText.Length > 0)
                    {
                        // Select word
                        Clipboard.SetText(appendString);
                        rtb.Paste();
                    }
                    else if (CursorPosition == 0)
                    {
                        // At the very start of the text the leading space is dropped.
                        rtb.Text = appendString.TrimStart() + strEditor;
                    }
                    else
                    {
                        rtb.Text = strEditor.Substring(0, CursorPosition) + appendString +
                                strEditor.Substring(CursorPosition, strEditor.Length - CursorPosition);
                        // Assigning Text moves the caret, so it is put back at the insertion
                        // point, just before the new token.
                        rtb.SelectionStart = strEditor.Substring(0, CursorPosition).Length;
                    }
                    CursorPosition = -1;
                }
                else
                {
                    // A caret outside 0..Length, such as -1, appends the token to the end instead;
                    // an empty box gets it without the leading space.
                    if (strEditor.Length == 0) appendString = appendString.TrimStart();
                    rtb.AppendText(appendString);
                }
                rtb.Focus();
            }
        }

        /// <summary>
        /// Writes only the changed rows of dt back, inside one transaction. When dt has no changes,
        /// GetChanges returns null and no connection is opened. selectScript must return the
        /// table's primary key, or SqlCommandBuilder cannot build the UPDATE.
        /// </summary>
        public static void DataTableRowAffectToSQLTable(string selectScript, ref DataTable dt)
        {
            DataTable dtChanges = dt.GetChanges();
            if (dtChanges != null)
            {
                SqlConnection scon = SQLConnection.Open(SQLConnection.getServerConnection(500, ""));
                SqlTransaction tran = scon.BeginTransaction();

                try
                {
                    SqlDataAdapter da = new SqlDataAdapter();
                    da.SelectCommand = new SqlCommand(selectScript, scon, tran);

                    SqlCommandBuilder cb = new SqlCommandBuilder(da);
                    // Fill merges current database values into the original values of the change
                    // set by primary key before the update, keeping the edited values.
                    da.FillLoadOption = LoadOption.PreserveChanges;
                    da.Fill(dtChanges);
                    da.UpdateCommand = cb.GetUpdateCommand();

                    // Sends the pending rows of dtChanges using the commands taken from the
                    // builder.
                    da.Update(dtChanges);
                    // GetChanges returned a copy, so dt's own rows must be accepted here or they
                    // would still show as modified.
                    dt.AcceptChanges();

                    tran.Commit();
                }
                catch (SqlException sqlex)
                {
                    // A failure while rolling back is ignored, so the original SqlException is the
                    // one raised.
                    try { tran.Rollback(); }
                    catch { }
                    throw sqlex;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    // Runs on success and on every exception, so the connection is closed either
                    // way.
                    SQLConnection.Close(scon);
                }
            }
        }
    }
}
