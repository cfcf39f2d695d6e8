/*
 * Helpers shared by the alert configuration screens: a licence gate, fixed SELECT statements for
 * each alert table, text-box helpers that insert or select «field» placeholders, and a routine
 * that writes a DataTable's edits back to SQL Server. DataTableRowAffectToSQLTable builds its
 * UPDATE from whatever select it is given. A table loaded with one of these SELECT strings should
 * therefore be saved with the same string, so that the columns line up.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Data;
using Calleria.Activation;
using Calleria.Tools.Common;

namespace Calleria.Tools.Config.UI
{
    public static class AlertUICommon
    {
        /// <summary>
        /// Returns true only when the Alert add-on check gives a positive result with no message,
        /// and the ASA validation then reports neither an exception message nor a locked
        /// application. If the add-on check fails, its message is shown only when showMessage is
        /// set. Failures in the ASA step are returned through outLicInfo and are not shown by this
        /// method; showMessage is simply passed on to ASALicenseValidate. Example: a result of 1
        /// with an empty message, followed by an ASA ExceptionMessage of "x", returns false with
        /// outLicInfo "x".
        /// </summary>
        public static bool licenseCheck(bool showMessage, out string outLicInfo)
        {
            outLicInfo = "";
            int intResult = LicenseVerification.LicenseCheckAddon(LicenseVerification.AddonProduct.Alert, out outLicInfo);
            if (outLicInfo.Equals("") && intResult > 0)
            {
                LicenseVerification.ASAInformation objCalConfigAddon = LicenseVerification.ASALicenseValidate(true, showMessage);
                outLicInfo = objCalConfigAddon.ExceptionMessage;
                if (!outLicInfo.Trim().Equals(""))
                {
                    return false;
                }
                else if (objCalConfigAddon.ApplicationLocked)
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
            else
            {
                if (showMessage)
                {
                    MessageBox.Show(outLicInfo, "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                return false;
            }
        }
        public static string select_alert_sms_api()
        {
            return "select asa_id, asa_name, asa_url, asa_unicode_support, asa_msg_uicode_to_hexa, asa_unicode_add_represent_text, asa_convert_urlencode, asa_responce_sucess_status, asa_signature, asa_default, asa_active, asa_webclient_method, asa_createddate, asa_modifydate from alert_sms_api";
        }
        public static string select_alert_sms_api_argument_setting()
        {
            return "select asaas_api_caption, asaas_api_key, asaas_api_key_value, asaas_api_ignore_unicode_message, asaas_is_unicode_key, asaas_id, asaas_asa_id, asaas_is_templetid, asaas_read_only from alert_sms_api_argument_setting";
        }
        public static string select_mailconfig()
        {
            return "select mail_serverid, mail_code, mail_smtp, mail_port, mail_enablessl, mail_fromemail, mail_password, mail_cc, mail_companyid, mail_id, mail_default, mail_active, mail_tsl, mail_displayname, mail_createdate, mail_modifydate from mailconfig";
        }
        public static string select_alert_mail_file_attached()
        {
            return "select amfa_id, amfa_ash_id, afma_file_type, afma_file_name, afma_file_path, afma_system, afma_file_binary, afma_createddate, afma_modifydate from alert_mail_file_attached";
        }
        public static string select_alert_to_with_who_category()
        {
            return "select atwwc_id, atwwc_category, atwwc_lov_sqlscript, atwwc_lov_sqlscript_argument_name_value, atwwc_lov_sqlscript_display_fields_name, atwwc_lov_sqlscript_display_caption, atwwc_lov_sqlscript_pk_field_name, atwwc_lov_sqlscript_mobile_field_name, atwwc_lov_sqlscript_mail_field_name, atwwc_lov_hide, atwwc_active, atwwc_createddate, atwwc_modifydate from alert_to_with_who_category";
        }
        public static string select_alert_dnd_number_list()
        {
            return "select adnl_id, adnl_number, adnl_createddate, adnl_modifydate from alert_dnd_number_list";
        }
        public static string select_alert_setting_head()
        {
            // Only active alert heads are returned. ash_name_sms_templateid joins the name and
            // template id, for example "Bill[T1]", and is NULL when either part is NULL under SQL
            // Server's default concatenation setting.
            return "select ash_id, ash_apc_id, ash_name, ash_sms_content_readonly, ash_sms_api_id, ash_sms_content, ash_dnd_number, ash_mail_content_readonly, ash_mail_config_id, ash_mail_to, ash_mail_cc, ash_mail_bcc, ash_mail_subject, ash_mail_content, ash_sqlscript, ash_active, ash_verticalid, ash_sms_templateid, (ash_name + '[' + ash_sms_templateid + ']') as ash_name_sms_templateid, ash_createddate, ash_modifydate from alert_setting_head where ash_active=1";
        }
        public static string select_alert_setting_detail()
        {
            return "select asd_sms, asd_mail, asd_id, asd_ash_id, asd_atwwc_id, asd_lov_sqlscript_pk_field_value, asd_ash_sqlscript_ref_field_name_for_lov_filter, asd_ash_sqlscript_mobile_field_name, asd_ash_sqlscript_mail_field_name, asd_lov_hide, asd_active, asd_createddate, asd_modifydate from alert_setting_detail";
        }
        public static string select_alert_field_list()
        {
            return "select afl_display_name, afl_id, afl_ash_id, afl_field_name, afl_visible, afl_createddate, afl_modifydate from alert_field_list";
        }
        /// <summary>
        /// Selects a whole «…» placeholder when the caret is inside one. If the last « before the
        /// caret comes after the last » and a » follows the caret, the selection runs from that «
        /// through the closing ». Example: for "Hi «Name» x" with the caret at 6, lstri is 3 and
        /// nstrii is 2, so SelectionStart is 3 and the length is (6-3)+(2+1) = 6, which covers
        /// «Name».
        /// </summary>
        public static void fieldNameSelectInTextBox(TextBox rtb, int CursorPosition)
        {
            string lstr = rtb.Text.Substring(0, CursorPosition).Trim();
            string nstr = rtb.Text.Substring(CursorPosition, rtb.TextLength - CursorPosition).Trim();
            int lstri = lstr.LastIndexOf("«");
            int lstrii = lstr.LastIndexOf("»");
            int nstri = nstr.IndexOf("«");
            int nstrii = nstr.IndexOf("»");
            if (lstrii < lstri && nstrii > -1)
            {
                rtb.SelectionStart = lstri;
                if (lstri.Equals(0))
                {
                    rtb.SelectionLength = CursorPosition + nstrii + 1;
                }
                else
                {
                    rtb.SelectionLength = (CursorPosition - lstri) + (nstrii + 1);
                }
            }


        }
        /// <summary>
        /// Inserts the current grid cell's value as " «value» " at CursorPosition, unless the box
        /// has a MaxLength that the text already reaches. If text is selected, the placeholder goes
        /// through the clipboard and Paste, which replaces both the selection and the clipboard's
        /// contents. At position 0 the leading space is dropped. A position that is out of range
        /// appends the placeholder instead, dropping the leading space when the box is empty.
        /// </summary>
        public static void fieldNamePlaced(int CursorPosition, TextBox rtb, DataGridView dgv)
        {
            DataGridView dgvFieldList = dgv;
            bool isfieldNamePlacedALLow = true;
            if (rtb.MaxLength > 0)
            {
                if (rtb.MaxLength <= rtb.Text.Length)
                {
                    isfieldNamePlacedALLow = false;
                }
            }
            if (isfieldNamePlacedALLow)
            {
                string strText = " «" + dgvFieldList.CurrentCell.Value.ToString() + "» ";
                string strFull = rtb.Text;
                if (CursorPosition > -1 && CursorPosition <= strFull.Length)
                {
                    if (rtb.SelectedText.Length > 0)
                    {
                        Clipboard.SetText(strText);
                        rtb.Paste();

                    }
                    else
                    {
                        if (CursorPosition.Equals(0))
                        {
                            rtb.Text = strText.TrimStart() + strFull;
                        }
                        else
                        {
                            rtb.Text = strFull.Substring(0, CursorPosition) + strText + strFull.Substring(CursorPosition, strFull.Length - CursorPosition);
                            // After Text is replaced, the caret is put back at CursorPosition,
                            // just before the inserted placeholder.
                            rtb.SelectionStart = strFull.Substring(0, CursorPosition).Length;
                        }
                    }
                    CursorPosition = -1;
                }
                else
                {
                    if (strFull.Length.Equals(0))
                    {
                        strText = strText.TrimStart();
                    }
                    rtb.AppendText(strText);
                }
                // Focus goes back to the text box whether the placeholder was inserted, pasted or
                // appended.
                rtb.Focus();
            }
        }
        /// <summary>
        /// Writes the changed rows of dt to SQL Server in one transaction, on a newly opened server
        /// connection, and then accepts the changes on dt. selectScript must name the same table
        /// and columns that dt was loaded with, because the command builder produces its statements
        /// from it. Nothing happens when dt has no pending changes.
        /// </summary>
        public static void DataTableRowAffectToSQLTable(string selectScript, ref DataTable dt)
        {
            DataTable dtChanged = dt.GetChanges();
            if (dtChanged != null)
            {
                System.Data.SqlClient.SqlConnection cn = SQLConnection.Open(SQLConnection.getServerConnection(500, ""));
                System.Data.SqlClient.SqlTransaction tr = cn.BeginTransaction();
                try
                {
                    System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter();
                    da.SelectCommand = new System.Data.SqlClient.SqlCommand(selectScript, cn, tr);
                    System.Data.SqlClient.SqlCommandBuilder cb = new System.Data.SqlClient.SqlCommandBuilder(da);
                    // With PreserveChanges, Fill refreshes the original values from the database
                    // but keeps the pending edits as current values, so the rows stay Modified for
                    // Update.
                    da.FillLoadOption = LoadOption.PreserveChanges;
                    da.Fill(dtChanged);
                    da.UpdateCommand = cb.GetUpdateCommand();
                    da.Update(dtChanged);
                    // AcceptChanges is called on dt itself, because dtChanged is a separate copy
                    // returned by GetChanges. After this call, dt no longer reports these edits.
                    dt.AcceptChanges();
                    tr.Commit();
                }
                catch (System.Data.SqlClient.SqlException e)
                {
                    try
                    {
                        tr.Rollback();
                    }
                    catch
                    { }
                    throw e;
                }
                catch (Exception e)
                {
                    throw e;
                }
                finally
                {
                    SQLConnection.Close(cn);
                }
            }
        }
    }
}
