/*
 * Compares the activation record stored in the database with the activation data the running
 * install supplies, and strips customer-specific data from the database. RestoreCustomerDatabase
 * reads the encrypted record from registration_master, then decrypts and parses it. Only when the
 * record's CustomerId differs from the caller's does it call Tables to clear contacts, alert
 * setup, backup and server settings, logs and sales orders, and then copy the caller's fields onto
 * the record and save it. IAmA_CompanyChange reads the same record and, when its CRMCategoryID is
 * above 1, rewrites every company_master row from the record's company details and sets every user
 * password to one stored value. Both methods use the connection string they are given, and neither
 * keeps state between calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Calleria.Activation;


namespace Calleria.Tools.Common
{
    public static class CleanUp
    {
        /// <summary>
        /// Merges oarIAmA into the database's stored activation record, but only when the two
        /// belong to different customers. When the CustomerIds match, the record is read and
        /// nothing is written. Exceptions from the query, the decryption, the parse or the save
        /// reach the caller. This includes an empty registration_master, because Rows[0] is read
        /// without a check.
        /// </summary>
        public static void RestoreCustomerDatabase(string SqlConnectionString, objActivationResponce oarIAmA)
        {
            // Only the first returned row's rm_data is used, so any further rows are ignored.
            DataTable dtEncryptedJSON = SQLDT.dataTable("select rm_data from registration_master", SqlConnectionString, 500);
            string CRMJsonStr_LicenceFile = dtEncryptedJSON.Rows[0]["rm_data"].ToString();
            // rm_data holds encrypted JSON: it is decrypted first and then parsed into the record
            // that is edited below.
            CRMJsonStr_LicenceFile = CryptoEngineForLicense.Decrypt(CRMJsonStr_LicenceFile);
            objActivationResponce oar = CRMDataContract.json_To_objActivationResponce(CRMJsonStr_LicenceFile);
            // Equals is called on the stored CustomerId, so a null stored value throws here.
            // Tables runs before any field is copied, so if the later save fails, the tables have
            // already been cleared.
            if (!oar.CustomerId.Equals(oarIAmA.CustomerId))
            {
                Tables(SqlConnectionString);
                // Fields are copied one at a time from oarIAmA. Any property not assigned in this
                // block keeps the value from the stored record.
                oar.CRMId = oarIAmA.CRMId;
                oar.CustomerId = oarIAmA.CustomerId;
                oar.License = oarIAmA.License;
                oar.InstallType = oarIAmA.InstallType;
                oar.CompanyName = oarIAmA.CompanyName;
                oar.OwnerName = oarIAmA.OwnerName;
                oar.Mobile = oarIAmA.Mobile;
                oar.Phone = oarIAmA.Phone;
                oar.Email = oarIAmA.Email;
                oar.Street = oarIAmA.Street;
                oar.Address = oarIAmA.Address;
                oar.AreaId = oarIAmA.AreaId;
                oar.Area = oarIAmA.Area;
                oar.CityId = oarIAmA.CityId;
                oar.City = oarIAmA.City;
                oar.DistrictId = oarIAmA.DistrictId;
                oar.District = oarIAmA.District;
                oar.StateId = oarIAmA.StateId;
                oar.State = oarIAmA.State;
                oar.CountryId = oarIAmA.CountryId;
                oar.Country = oarIAmA.Country;
                oar.Pincode = oarIAmA.Pincode;
                oar.SecureId = oarIAmA.SecureId;
                oar.ASAExpairy = oarIAmA.ASAExpairy;
                oar.Client = oarIAmA.Client;
                oar.ASAClientCount = oarIAmA.ASAClientCount;
                oar.HashValue = oarIAmA.HashValue;
                oar.InstallDate = oarIAmA.InstallDate;
                oar.CRMDate = oarIAmA.CRMDate;
                oar.OTP = oarIAmA.OTP;
                oar.Activate3rdPartyDetails = oarIAmA.Activate3rdPartyDetails;
                oar.DemoToolApproved = oarIAmA.DemoToolApproved;
                // A null DemoToolApproved is replaced with a stored encrypted literal, so the
                // decrypt-and-split step below always has input. An empty string skips decryption,
                // splits into one piece and gives DemoTool false.
                if (oar.DemoToolApproved == null)
                {
                    oar.DemoToolApproved = "Nj5mMLXQS5c=";
                }
                string demoToolApproved = oar.DemoToolApproved;
                if (demoToolApproved.Length > 0)
                {
                    demoToolApproved = CryptoEngineForLicense.Decrypt(demoToolApproved);
                }
                // The decrypted value is read as exactly two '~'-separated parts: a customer id
                // and a flag. For example, "C100~1" with incoming customer C100 gives "1" and
                // DemoTool true. The same text with incoming customer C200, a value with no '~',
                // or a value with three parts all give "0" and DemoTool false.
                string[] demoSplitData = demoToolApproved.Split('~');
                if (demoSplitData.Length.Equals(2))
                {
                    if (!demoSplitData[0].Equals(oarIAmA.CustomerId))
                    {
                        demoToolApproved = "0";
                    }
                    else
                    {
                        demoToolApproved = demoSplitData[1];
                    }
                }
                else
                {
                    demoToolApproved = "0";
                }
                // Only the exact string "1" turns DemoTool on; any other flag value, such as
                // "true" or " 1", leaves it off.
                oar.DemoTool = ((demoToolApproved.Equals("1")) ? true : false);
                oar.SwitchToEdition = oarIAmA.SwitchToEdition;
                oar.SurrenderLicense = oarIAmA.SurrenderLicense;
                oar.WOServerCustomerId = oarIAmA.WOServerCustomerId;
                oar.CRMCategoryID = oarIAmA.CRMCategoryID;
                oar.PartnerCode = oarIAmA.PartnerCode;
                oar.PartnerName = oarIAmA.PartnerName;
                oar.PartnerCompanyName = oarIAmA.PartnerCompanyName;
                oar.PartnerMobile = oarIAmA.PartnerMobile;
                oar.Active = oarIAmA.Active;
                oar.StandbyServerDetails = oarIAmA.StandbyServerDetails;
                // The database lock is always cleared on the merged record, whatever the incoming
                // record says.
                oar.DatabaseLock = false;
                oar.DatabaseLockMessage = "";
                oar.DatabaseIsSecondaryServer = oarIAmA.DatabaseIsSecondaryServer;
                oar.CurrentServerSecureId = oarIAmA.CurrentServerSecureId;
                // This puts the incoming value back. If the incoming DemoToolApproved was null,
                // the saved record keeps null rather than the literal substituted above, and the
                // decoded result survives only in DemoTool.
                oar.DemoToolApproved = oarIAmA.DemoToolApproved;
                // The merged record is turned back into JSON and passed with the connection string
                // to licenseKeyFile.saveLicenseKeyData, which stores it.
                string updatedCRMResponceJsonStr = CRMDataContract.objActivationResponce_To_JSON(oar);
                licenseKeyFile.saveLicenseKeyData(updatedCRMResponceJsonStr, true, false, true, SqlConnectionString);
            }
        }
        /// <summary>
        /// Rewrites company_master and user_master from the stored activation record when its
        /// CRMCategoryID is greater than 1; a category of 1 or less leaves the database untouched.
        /// Every exception is caught and dropped, including those from an empty
        /// registration_master, a failed decrypt or a failed update, so the caller gets no sign of
        /// failure.
        /// </summary>
        public static void IAmA_CompanyChange(string SqlConnectionString)
        {
            try
            {
                DataTable dtEncryptedJSON = SQLDT.dataTable("select rm_data from registration_master", SqlConnectionString, 500);
                string CRMJsonStr_LicenceFile = dtEncryptedJSON.Rows[0]["rm_data"].ToString();
                CRMJsonStr_LicenceFile = CryptoEngineForLicense.Decrypt(CRMJsonStr_LicenceFile);
                objActivationResponce oar = CRMDataContract.json_To_objActivationResponce(CRMJsonStr_LicenceFile);
                if (oar.CRMCategoryID > 1)
                {
                    // The same column list loads the rows and drives the command builder below, so
                    // the generated UPDATE covers exactly these columns. SqlCommandBuilder can
                    // only build it if the selected columns include a primary key or unique
                    // column.
                    string sql = "select cmp_id, cmp_name, cmp_street, cmp_address, cmp_place, cmp_city, cmp_state, cmp_pincode, cmp_mobileno, cmp_OfficePhone1, cmp_OfficePhone2, cmp_email, cmp_business_type, cmp_DLNo1, cmp_DLNo2, cmp_DLExpDate, cmp_CSTNo, cmp_TINNo, cmp_FssaiNo, cmp_ActiveMode, cmp_shortname, Cmp_DayEnd, Cmp_LaststkUpt, cmp_website, Cmp_Multicmpy, Cmp_MastCmpy, Cmp_monthEnd, cmp_GSTNo, cmp_StateCode from company_master";
                    DataTable dt1 = SQLDT.dataTable(sql, SqlConnectionString, 500);
                    DataTable dt2 = SQLDT.dataTable(sql, SqlConnectionString, 500);
                    // Each column is assigned only when its value differs, so rows that already
                    // match stay Unchanged and are left out of GetChanges. Example: for cmp_id 3
                    // and a CompanyName of "Shop", cmp_name becomes "Shop-C3" and cmp_shortname
                    // becomes "C3".
                    foreach (DataRow dr2 in dt2.Rows)
                    {
                        string cmp_name = dr2["cmp_name"].ToString();
                        string cmp_street = dr2["cmp_street"].ToString();
                        string cmp_address = dr2["cmp_address"].ToString();
                        string cmp_place = dr2["cmp_place"].ToString();
                        string cmp_city = dr2["cmp_city"].ToString();
                        string cmp_state = dr2["cmp_state"].ToString();
                        string cmp_pincode = dr2["cmp_pincode"].ToString();
                        string cmp_mobileno = dr2["cmp_mobileno"].ToString();
                        string cmp_OfficePhone1 = dr2["cmp_OfficePhone1"].ToString();
                        string cmp_OfficePhone2 = dr2["cmp_OfficePhone2"].ToString();
                        string cmp_email = dr2["cmp_email"].ToString();
                        string cmp_DLNo1 = dr2["cmp_DLNo1"].ToString();
                        string cmp_DLNo2 = dr2["cmp_DLNo2"].ToString();
                        string cmp_CSTNo = dr2["cmp_CSTNo"].ToString();
                        string cmp_TINNo = dr2["cmp_TINNo"].ToString();
                        string cmp_FssaiNo = dr2["cmp_FssaiNo"].ToString();
                        string cmp_shortname = dr2["cmp_shortname"].ToString();
                        string cmp_website = dr2["cmp_website"].ToString();
                        string cmp_GSTNo = dr2["cmp_GSTNo"].ToString();
                        // The address, contact and location columns take the record's values. Both
                        // office phone columns receive the record's single Phone value.
                        if (!cmp_name.Equals(oar.CompanyName + "-C" + dr2["cmp_id"].ToString())) dr2["cmp_name"] = oar.CompanyName + "-C" + dr2["cmp_id"].ToString();
                        if (!cmp_street.Equals(oar.Street)) dr2["cmp_street"] = oar.Street;
                        if (!cmp_address.Equals(oar.Address)) dr2["cmp_address"] = oar.Address;
                        if (!cmp_place.Equals(oar.Area)) dr2["cmp_place"] = oar.Area;
                        if (!cmp_city.Equals(oar.City)) dr2["cmp_city"] = oar.City;
                        if (!cmp_state.Equals(oar.State)) dr2["cmp_state"] = oar.State;
                        if (!cmp_pincode.Equals(oar.Pincode)) dr2["cmp_pincode"] = oar.Pincode;
                        if (!cmp_mobileno.Equals(oar.Mobile)) dr2["cmp_mobileno"] = oar.Mobile;
                        if (!cmp_OfficePhone1.Equals(oar.Phone)) dr2["cmp_OfficePhone1"] = oar.Phone;
                        if (!cmp_OfficePhone2.Equals(oar.Phone)) dr2["cmp_OfficePhone2"] = oar.Phone;
                        if (!cmp_email.Equals(oar.Email)) dr2["cmp_email"] = oar.Email;
                        // The licence and registration number columns and the website are blanked,
                        // and cmp_TINNo is set to a constant instead.
                        if (!cmp_DLNo1.Equals("")) dr2["cmp_DLNo1"] = "";
                        if (!cmp_DLNo2.Equals("")) dr2["cmp_DLNo2"] = "";
                        if (!cmp_CSTNo.Equals("")) dr2["cmp_CSTNo"] = "";
                        if (!cmp_TINNo.Equals("01234567890")) dr2["cmp_TINNo"] = "01234567890";
                        if (!cmp_FssaiNo.Equals("")) dr2["cmp_FssaiNo"] = "";
                        if (!cmp_shortname.Equals("C" + dr2["cmp_id"].ToString())) dr2["cmp_shortname"] = "C" + dr2["cmp_id"].ToString();
                        if (!cmp_website.Equals("")) dr2["cmp_website"] = "";
                    }
                    // GetChanges returns null when no row was modified, and in that case no
                    // connection is opened.
                    DataTable dtChanged = dt2.GetChanges();
                    if (dtChanged != null)
                    {
                        System.Data.SqlClient.SqlConnection cn = null;
                        try
                        {
                            // The adapter fills dtChanged again with the same select. The command
                            // builder then produces the UPDATE, and Update writes the changed rows
                            // back. A failure anywhere in this block is dropped, and the
                            // connection is closed in finally either way.
                            cn = SQLConnection.Open(SqlConnectionString);
                            System.Data.SqlClient.SqlDataAdapter da = new System.Data.SqlClient.SqlDataAdapter();
                            da.SelectCommand = new System.Data.SqlClient.SqlCommand(sql, cn);
                            System.Data.SqlClient.SqlCommandBuilder cb = new System.Data.SqlClient.SqlCommandBuilder(da);
                            da.Fill(dtChanged);
                            da.UpdateCommand = cb.GetUpdateCommand();
                            da.Update(dtChanged);
                            da.Dispose();
                            cb.Dispose();
                            da.Dispose();
                            dtChanged.Dispose();
                        }
                        catch
                        {
                        }
                        finally
                        {
                            SQLConnection.Close(cn);
                        }
                    }
                    // Passwords are reset only when at least one user's password differs from the
                    // stored literal. The update then sets um_password to that same value on every
                    // row of user_master, with no WHERE clause.
                    DataTable dtUsers = SQLDT.dataTable("select * from user_master where um_password<>'WHaNDVYoMhg='", SqlConnectionString, 500);
                    if (dtUsers.Rows.Count > 0)
                    {
                        SQLCMD.executeNonQuery("update user_master set um_password='WHaNDVYoMhg='", SqlConnectionString, 50);
                    }
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Clears third-party and mail settings, contact columns, alert setup and logs, backup and
        /// server registries, node records and sales orders. Each statement has its own try, so a
        /// missing table or a failed statement is skipped and the next one still runs. There is no
        /// transaction, so the database can be left partly cleared. The master tables keep their
        /// rows; only their contact columns are emptied.
        /// </summary>
        public static void Tables(string SqlConnectionString)
        {
            #region Update List
            try
            {
                // Third-party API settings are turned off, and the property values with ids 1 to 4
                // are emptied, instead of the rows being deleted.
                SQLCMD.executeNonQuery("update api_3Party_setting set a3s_active = 0", SqlConnectionString, 5000);
            }
            catch
            {
            }
            try
            {
                SQLCMD.executeNonQuery("update api_3Party_setting_properties_list set a3spl_value ='' where a3spl_id in(1,2,3,4)", SqlConnectionString, 5000);
            }
            catch
            {
            }
            try
            {
                // In SQL Server, TRUNCATE fails on a table that a foreign key refers to; such a
                // failure is skipped here like any other.
                SQLCMD.executeNonQuery("truncate table backup_setting", SqlConnectionString, 5000);
            }
            catch
            {
            }
            try
            {
                SQLCMD.executeNonQuery("truncate table database_backup_system_registry", SqlConnectionString, 5000);
            }
            catch
            {
            }
            try
            {
                SQLCMD.executeNonQuery("truncate table mailconfig", SqlConnectionString, 5000);
            }
            catch
            {
            }
            try
            {
                SQLCMD.executeNonQuery("truncate table post_to_crm_server", SqlConnectionString, 5000);
            }
            catch
            {
            }
            try
            {
                SQLCMD.executeNonQuery("truncate table WebOrder_Server_Setting", SqlConnectionString, 5000);
            }
            catch
            {
            }
            try
            {
                // Contact columns are blanked on every row of each party master table, since there
                // is no WHERE clause; the records themselves remain.
                SQLCMD.executeNonQuery("update customer_master set cus_mobile='', Cus_OfficePhone1 = '', Cus_OfficePhone2= '', cus_email=''", SqlConnectionString, 5000);
            }
            catch
            {
            }
            try
            {
                SQLCMD.executeNonQuery("update doctor_master set dr_mobile='', dr_phone = '', dr_email=''", SqlConnectionString, 50);
            }
            catch
            {
            }
            try
            {
                SQLCMD.executeNonQuery("update employee_master set em_emp_mobile='', em_emp_phone = '', em_emp_email=''", SqlConnectionString, 5000);
            }
            catch
            {
            }
            try
            {
                SQLCMD.executeNonQuery("update rep_master set rep_mobile='', rep_phone = '', rep_email=''", SqlConnectionString, 5000);
            }
            catch
            {
            }
            try
            {
                SQLCMD.executeNonQuery("update supplier_master set sup_mobile='', sup_officephone2 = '', sup_officephone1='', sup_email=''", SqlConnectionString, 5000);
            }
            catch
            {
            }
            try
            {
                SQLCMD.executeNonQuery("update mfr_master set mfr_mobile='', mfr_officephone1 = '', mfr_officephone2='', mfr_email=''", SqlConnectionString, 5000);
            }
            catch
            {
            }
            try
            {
                // Alert definitions keep their rows but lose their recipient keys, DND numbers,
                // mail settings, subjects and content. This matches the emptied mailconfig table
                // and DND list.
                SQLCMD.executeNonQuery("update alert_setting_detail set asd_lov_sqlscript_pk_field_value=''", SqlConnectionString, 5000);
            }
            catch
            {
            }
            try
            {
                SQLCMD.executeNonQuery("update alert_setting_head set ash_dnd_number='', ash_mail_config_id='', ash_mail_to='', ash_mail_cc='', ash_mail_bcc='', ash_mail_subject='', ash_mail_content=''", SqlConnectionString, 5000);
            }
            catch
            {
            }
            try
            {
                // The DND list, the send log, pending alert requests and the mail attachments are
                // removed entirely.
                SQLCMD.executeNonQuery("truncate table alert_dnd_number_list", SqlConnectionString, 5000);
            }
            catch
            {
            }
            try
            {
                SQLCMD.executeNonQuery("truncate table alert_send_log", SqlConnectionString, 5000);
            }
            catch
            {
            }
            try
            {
                SQLCMD.executeNonQuery("truncate table alert_request_pending_data", SqlConnectionString, 5000);
            }
            catch
            {
            }
            try
            {
                SQLCMD.executeNonQuery("truncate table alert_mail_file_attached", SqlConnectionString, 5000);
            }
            catch
            {
            }


            try
            {
                SQLCMD.executeNonQuery("truncate table database_backup_system_registry", SqlConnectionString, 5000);
            }
            catch
            {
            }
            try
            {
                // Records of applied service packs are cleared together with the other per-system
                // registries.
                SQLCMD.executeNonQuery("truncate table hot_service_pack_applied_system", SqlConnectionString, 5000);
            }
            catch
            {
            }
            try
            {
                // The sales order header, detail and cancellation tables are emptied completely.
                SQLCMD.executeNonQuery("truncate table salesorder_header", SqlConnectionString, 5000);
            }
            catch
            {
            }
            try
            {
                SQLCMD.executeNonQuery("truncate table salesorder_detail", SqlConnectionString, 5000);
            }
            catch
            {
            }
            try
            {
                SQLCMD.executeNonQuery("truncate table salesorder_cancel", SqlConnectionString, 5000);
            }
            catch
            {
            }
            try
            {
                // node_master is emptied last; a failure here is dropped like the rest.
                SQLCMD.executeNonQuery("truncate table node_master", SqlConnectionString, 5000);
            }
            catch
            {
            }



            #endregion
        }
    }
}
