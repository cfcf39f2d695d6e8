/*
 * Keeps the licence data of the web-order database in step with the main database and checks that
 * the two do not drift apart. checkWOAddonActivated asks the licence checker about the two order
 * add-ons and throws with both messages when the two returned codes add up to zero. Update copies
 * the first registration_master row from the main database to the web-order database. On the way
 * it re-encrypts the rm_data blob with WOServerCustomerId set to CustomerId, and it calls Check
 * first when a web-order row already exists. Check decrypts rm_data on both sides and throws when
 * the stored WOServerCustomerId values differ.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using CalleriaSoft.Common;
using Calleria.Activation;
using Calleria.Tools.Common;

namespace Calleria.DataSync
{
    public static class woLicense
    {
        public static void checkWOAddonActivated()
        {
            string webOrderPackageLicenseValidationMesssage = "";
            int intWebOrderPackageLicenceValidataion = LicenseVerification.LicenseCheckAddon(LicenseVerification.AddonProduct.WebOrderPackage,
                                                                                            out webOrderPackageLicenseValidationMesssage);
            string MobileSalesOrderPackageLicenseValidationMesssage = "";
            int intMobileSalesOrderPackageLicenceValidataion = LicenseVerification.LicenseCheckAddon(LicenseVerification.AddonProduct.MobileSalesOrderPackage,
                                                                                                    out MobileSalesOrderPackageLicenseValidationMesssage);
            // The test is on the sum of the two codes, not on each one. It throws for 0 and 0, but
            // not when either code alone is nonzero, unless the two cancel out. The message
            // carries both validation texts.
            if ((intWebOrderPackageLicenceValidataion + intMobileSalesOrderPackageLicenceValidataion).Equals(0))
                throw new Exception("Weborder : " + webOrderPackageLicenseValidationMesssage + Environment.NewLine +
                                    "Sales Order : " + MobileSalesOrderPackageLicenseValidationMesssage);

        }

        public static void Update()
        {
            GlobalVariables.ReadINI();
            objActivationResponce objData = RegistrationLicenseData.getData();
            // Nothing happens unless the licence is not a demo and GlobalVariables.IsServer is
            // set. The inner if has no braces, so the whole try block belongs to it.
            if (objData.DemoTool==false)
            if (GlobalVariables.IsServer)
            {
                SqlConnection SqlCon = null;
                try
                {
                    string SQLConnection1 = SQLConnection.getServerConnection(500);
                    string WOServerConnectionString = SQLConnection.getWOServerConnection(500);
                   
                    SqlCon = SQLConnection.Open(SQLConnection1);

                    // The same generated select runs against both databases, so both tables have
                    // the column layout that the copy loop below indexes by name.
                    SqlCommand SqlCmd_RegMaster = new SqlCommand(LicenseRelatedTableFieldsCollection.getSelectRegistrationMaster(SqlCon), SqlCon);
                    SqlCmd_RegMaster.CommandType = CommandType.Text;
                    SqlCmd_RegMaster.CommandTimeout = 500;
                    DataTable dsRegMaster = new DataTable();
                    dsRegMaster.Load(SqlCmd_RegMaster.ExecuteReader());
                    SqlCmd_RegMaster.Dispose();
                    SQLConnection.Close(SqlCon);

                    SqlCon = SQLConnection.Open(WOServerConnectionString);
                    SqlCmd_RegMaster = new SqlCommand(LicenseRelatedTableFieldsCollection.getSelectRegistrationMaster(SqlCon), SqlCon);
                    SqlCmd_RegMaster.CommandType = CommandType.Text;
                    SqlCmd_RegMaster.CommandTimeout = 500;
                    DataTable dsWORegMaster = new DataTable();
                    dsWORegMaster.Load(SqlCmd_RegMaster.ExecuteReader());
                    SqlCmd_RegMaster.Dispose();
                    SQLConnection.Close(SqlCon);

                    bool isNewRow = false;
                    DataRow woDr = null;
                    // With no web-order row yet, a detached new row is filled and added after the
                    // copy. Otherwise the first existing row is overwritten in place.
                    if (dsWORegMaster.Rows.Count.Equals(0))
                    {
                        isNewRow = true;
                        woDr = dsWORegMaster.NewRow();
                    }
                    else
                    {
                        woDr = dsWORegMaster.Rows[0];
                    }

                        // Only the first main-database row is copied, because the break ends the
                        // outer loop after one pass. An empty main table leaves woDr untouched.
                        foreach (DataRow dr in dsRegMaster.Rows)
                        {
                            foreach (DataColumn dc in dsRegMaster.Columns)
                            {
                                // rm_data holds the encrypted licence JSON. It is decrypted,
                                // parsed, given a WOServerCustomerId equal to its CustomerId, then
                                // serialised and encrypted again. Every other column is copied as
                                // its string form.
                                if (dc.ColumnName.ToLower().Equals("rm_data"))
                                {
                                    
                                    String temp = dr[dc.ColumnName].ToString();
                                    temp = CryptoEngineForLicense.Decrypt(temp);
                                    objActivationResponce objData1 = CRMDataContract.json_To_objActivationResponce(temp);
                                    objData1.WOServerCustomerId = objData1.CustomerId;
                                    // Check compares the values already stored in the two
                                    // databases, not objData1. Its exception leaves Update before
                                    // anything is written.
                                    if (isNewRow == false)
                                        Check();
                                    temp = CRMDataContract.objActivationResponce_To_JSON(objData1);
                                    temp = CryptoEngineForLicense.Encrypt(temp);
                                    woDr[dc.ColumnName] = temp;
                                }
                                else
                                {
                                    woDr[dc.ColumnName] = dr[dc.ColumnName].ToString();
                                }
                            }
                            break;
                        }
                        if (isNewRow == true)
                            dsWORegMaster.Rows.Add(woDr);

                        // GetChanges returns null when no row is added or modified, and then
                        // nothing is written. Otherwise the changed rows go through an adapter
                        // whose command builder is based on the same select.
                        DataTable changes = dsWORegMaster.GetChanges();
                        if (changes != null)
                        {
                            SqlCon = SQLConnection.Open(WOServerConnectionString);
                            SqlDataAdapter SqlDataAdap = new SqlDataAdapter();
                            SqlDataAdap.SelectCommand = new SqlCommand(LicenseRelatedTableFieldsCollection.getSelectRegistrationMaster(SqlCon), SqlCon);
                            SqlCommandBuilder SqlCmdBuilder = new SqlCommandBuilder(SqlDataAdap);
                            SqlDataAdap.Fill(changes);
                            SqlDataAdap.UpdateCommand = SqlCmdBuilder.GetUpdateCommand();
                            SqlDataAdap.Update(changes);
                            SQLConnection.Close(SqlCon);

                        }
                   

                }
                catch (Exception ex)
                {
                    throw ex;
                }
                finally
                {
                    SQLConnection.Close(SqlCon);
                }
            }
        }

        public static void Check()
        {
            SqlConnection SqlCon = null;
            try
            {

                string SQLConnection1 = SQLConnection.getServerConnection(500);
                string WOServerConnectionString = SQLConnection.getWOServerConnection(500);
                
                SqlCon = SQLConnection.Open(SQLConnection1);
                // ExecuteScalar takes the first column of the first row, so only one registration
                // row is compared. A missing value becomes an empty string before decryption.
                SqlCommand SqlCmd = new SqlCommand("select rm_data from registration_master", SqlCon);
                SqlCmd.CommandType = CommandType.Text;
                SqlCmd.CommandTimeout = 500;
                Object rm_data_version = SqlCmd.ExecuteScalar();
                SqlCmd.Dispose();
                SQLConnection.Close(SqlCon);

                if (rm_data_version == null) rm_data_version = "";
                rm_data_version = CryptoEngineForLicense.Decrypt(rm_data_version.ToString());
                objActivationResponce objData = CRMDataContract.json_To_objActivationResponce(rm_data_version.ToString());

                SqlCon = SQLConnection.Open(WOServerConnectionString);
                SqlCmd = new SqlCommand("select rm_data from registration_master", SqlCon);
                SqlCmd.CommandType = CommandType.Text;
                SqlCmd.CommandTimeout = 500;
                Object woRm_data_version = SqlCmd.ExecuteScalar();
                SqlCmd.Dispose();
                SQLConnection.Close(SqlCon);

                if (woRm_data_version == null) woRm_data_version = "";
                woRm_data_version = CryptoEngineForLicense.Decrypt(woRm_data_version.ToString());
                objActivationResponce objDataWO = CRMDataContract.json_To_objActivationResponce(woRm_data_version.ToString());
                // A main-database WOServerCustomerId of zero or less skips the comparison.
                // Otherwise it must equal the web-order value: 12 and 12 pass, while 12 and 0
                // throw.
                if (objData.WOServerCustomerId > 0)
                    if (!objData.WOServerCustomerId.Equals(objDataWO.WOServerCustomerId))
                        throw new Exception("Both Database Customer Id Mismatch.");
             
                
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                SQLConnection.Close(SqlCon);
            }
        }
    }
}
