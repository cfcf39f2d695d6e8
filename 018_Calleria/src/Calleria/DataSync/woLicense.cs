/*
 * Keeps the registration_master record of the WO database in step with the main database and
 * checks that the two agree. Update copies the first main row into the WO table, inserting a row
 * if none exists. It rewrites the encrypted rm_data so that WOServerCustomerId equals CustomerId,
 * and saves the row through a command builder. Check decrypts rm_data on both sides and compares
 * the customer ids, and Update calls it before it overwrites an existing WO row.
 * checkWOAddonActivated is a separate guard on the two add-on license checks.
 */
using System;
using System.Linq;
using Calleria.Activation;
using System.Data.SqlClient;
using System.Windows.Forms;
using Calleria.Tools;
using Calleria.Tools.Common;
using System.Data;
using GarreDor.Common;

namespace Calleria.DataSync
{
    public static class woLicense
    {
        /// <summary>
        /// Throws with both license messages when the two check results add up to zero, for example
        /// when both are 0.
        /// </summary>
        public static void checkWOAddonActivated()
        {
            string webOrderMessage = "";
            int webOrderLic = LicenseVerification.LicenseCheckAddon(LicenseVerification.AddonProduct.webOrder, out webOrderMessage);

            string smartOrderMessage = "";
            int smartOrderLic = LicenseVerification.LicenseCheckAddon(LicenseVerification.AddonProduct.smartOrder, out smartOrderMessage);

            if ((webOrderLic + smartOrderLic).Equals(0))
            {
                throw new Exception("Weborder : " + webOrderMessage + Environment.NewLine + "Sales Order : " + smartOrderMessage);
            }
        }

        public static void Update()
        {
            GarreDor.Common.GlobalVariables.ReadINI();

            var Data = RegistrationLicenseData.getData("");

            // Nothing is done for a demo registration or when IsServer is false.
            if (Data.DemoTool == false)
            {
                if (GlobalVariables.IsServer == true)
                {
                    SqlConnection mycon = null;

                    try
                    {
                        string ws_con_main = Calleria.Tools.Common.SQLConnection.getServerConnection(500, "");
                        string ws_con_wo = Calleria.Tools.Common.SQLConnection.getWOServerConnection(500, "");

                        // Each table is loaded over its own connection, and that connection is
                        // closed before the next one opens.
                        mycon = Calleria.Tools.Common.SQLConnection.Open(ws_con_main);
                        SqlCommand myCmd = new SqlCommand(LicenseRelatedTableFieldsCollection.getSelectRegistrationMaster(mycon), mycon);
                        myCmd.CommandType = System.Data.CommandType.Text;
                        myCmd.CommandTimeout = 500;
                        System.Data.DataTable DMain_Data = new System.Data.DataTable();
                        DMain_Data.Load(myCmd.ExecuteReader());
                        myCmd.Dispose();
                        Calleria.Tools.Common.SQLConnection.Close(mycon);

                        mycon = Calleria.Tools.Common.SQLConnection.Open(ws_con_wo);
                        myCmd = new SqlCommand( LicenseRelatedTableFieldsCollection.getSelectRegistrationMaster(mycon), mycon);
                        myCmd.CommandType = System.Data.CommandType.Text;
                        myCmd.CommandTimeout = 500;
                        System.Data.DataTable DWO_Data = new System.Data.DataTable();
                        DWO_Data.Load(myCmd.ExecuteReader());
                        myCmd.Dispose();
                        Calleria.Tools.Common.SQLConnection.Close(mycon);

                        bool isInsert = false;

                        System.Data.DataRow dr = null;

                        // Without a WO row, a new row is filled and added only afterwards, so
                        // GetChanges reports it as an insert. Otherwise row 0 is edited in place
                        // and reported as modified.
                        if (DWO_Data.Rows.Count.Equals(0))
                        {
                            isInsert = true;
                            dr = DWO_Data.NewRow();
                        }
                        else
                        {
                            dr = DWO_Data.Rows[0];
                        }

                        foreach (System.Data.DataRow DR_main in DMain_Data.Rows)
                        {
                            foreach (System.Data.DataColumn DC in DMain_Data.Columns)
                            {
                                // rm_data holds encrypted JSON. It is decrypted and parsed,
                                // WOServerCustomerId is set to CustomerId, and the result is
                                // encrypted again for the WO row.
                                if (DC.ColumnName.ToLower().Equals("rm_data"))
                                {
                                    string json = DR_main[DC.ColumnName].ToString();
                                    json = CryptoEngineForLicense.Decrypt(json);
                                    objActivationResponce newWOLicDetails = CRMDataContract.json_To_objActivationResponce(json);

                                    newWOLicDetails.WOServerCustomerId = newWOLicDetails.CustomerId;

                                    if (isInsert == false)
                                    {
                                        // For an existing WO row, Check runs first. If the stored
                                        // ids already disagree it throws, which stops the update
                                        // before anything is written.
                                        Check();
                                    }

                                    string jsonToEncrpt = CRMDataContract.objActivationResponce_To_JSON(newWOLicDetails);
                                    jsonToEncrpt = CryptoEngineForLicense.Encrypt(jsonToEncrpt);

                                    dr[DC.ColumnName] = jsonToEncrpt;
                                }
                                else
                                {
                                    // Every other column is copied as its ToString text.
                                    dr[DC.ColumnName] = DR_main[DC.ColumnName].ToString();
                                }
                            }
                            // Only the first main row is copied.
                            break;
                        }
                        if (isInsert == true)
                        {
                            DWO_Data.Rows.Add(dr);
                        }

                        System.Data.DataTable WO_GetChanges = DWO_Data.GetChanges();
                        // GetChanges returns null when no row changed, and then the write is
                        // skipped.
                        if (WO_GetChanges != null)
                        {
                            mycon = Calleria.Tools.Common.SQLConnection.Open(ws_con_wo);
                            var DAW0 = new SqlDataAdapter();
                            DAW0.SelectCommand = new SqlCommand(LicenseRelatedTableFieldsCollection.getSelectRegistrationMaster(mycon), mycon);
                            var SCW0 = new SqlCommandBuilder(DAW0);
                            DAW0.Fill(WO_GetChanges);
                            // The builder derives the update command from the select. When Update
                            // runs, it also supplies the insert command for a newly added row.
                            DAW0.UpdateCommand = SCW0.GetUpdateCommand();
                            DAW0.Update(WO_GetChanges);
                            Calleria.Tools.Common.SQLConnection.Close(mycon);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                    finally
                    {
                        // Closing again here covers an exception thrown before one of the explicit
                        // closes.
                        Calleria.Tools.Common.SQLConnection.Close(mycon);
                    }
                }
            }
        }

        /// <summary>
        /// Reads rm_data from each database with ExecuteScalar, decrypts and parses both values,
        /// and throws when the main record has a positive WOServerCustomerId that differs from the
        /// WO one.
        /// </summary>
        public static void Check()
        {
            SqlConnection mycon = null;

            try
            {
                string ws_con_main = Calleria.Tools.Common.SQLConnection.getServerConnection(500, "");
                string ws_con_wo = Calleria.Tools.Common.SQLConnection.getWOServerConnection(500, "");

                mycon = Calleria.Tools.Common.SQLConnection.Open(ws_con_main);
                SqlCommand myCmd = new SqlCommand("select rm_data from registration_master", mycon);
                myCmd.CommandType = System.Data.CommandType.Text;
                myCmd.CommandTimeout = 500;
                object DCol_Data = myCmd.ExecuteScalar();
                myCmd.Dispose();
                Calleria.Tools.Common.SQLConnection.Close(mycon);

                // An empty table gives null, which becomes an empty string before decryption.
                if (DCol_Data == null) { DCol_Data = ""; }

                DCol_Data = Calleria.Tools.Common.CryptoEngineForLicense.Decrypt(DCol_Data.ToString());
                objActivationResponce objReturn = CRMDataContract.json_To_objActivationResponce(DCol_Data.ToString());

                mycon = Calleria.Tools.Common.SQLConnection.Open(ws_con_wo);
                myCmd = new SqlCommand("select rm_data from registration_master", mycon);
                myCmd.CommandType = System.Data.CommandType.Text;
                myCmd.CommandTimeout = 500;
                object WOCol_Data = myCmd.ExecuteScalar();
                myCmd.Dispose();
                Calleria.Tools.Common.SQLConnection.Close(mycon);

                if (WOCol_Data == null) { WOCol_Data = ""; }

                WOCol_Data = Calleria.Tools.Common.CryptoEngineForLicense.Decrypt(WOCol_Data.ToString());
                objActivationResponce objReturnWO = CRMDataContract.json_To_objActivationResponce(WOCol_Data.ToString());

                // Example: main 12 with WO 12 passes, main 12 with WO 0 throws, and main 0 skips
                // the comparison.
                if (objReturn.WOServerCustomerId > 0)
                {
                    if (!objReturn.WOServerCustomerId.Equals(objReturnWO.WOServerCustomerId))
                    {
                        throw new Exception("Both Database Customer Id Mismatch.");
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                Calleria.Tools.Common.SQLConnection.Close(mycon);
            }
        }
    }
}
