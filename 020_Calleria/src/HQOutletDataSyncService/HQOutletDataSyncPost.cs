/*
 * Starts the outlet's background push of sync data to the HQ server, unless a push is already
 * running. Start validates the outlet's registration against the local database and checks the
 * stored option id. It loads the sync settings, building them once from the licence server's
 * answer when the table is empty. It hands the interval back to the caller in milliseconds and
 * starts the sync on a new thread only when the settings are active. The caller's thread slot is
 * overwritten or cleared, and Interval receives the delay. Any failure inside the method is logged
 * and leaves the slot null.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using Calleria.Activation;
using Calleria.Combinatorics;
using Calleria.Tools.Common;

namespace Calleria.HQOutletDataSyncService
{
    public class HQOutletDataSyncPost
    {
        // Get the datasync params for HQ server into HO outlet
        public void Start(ref Thread hqthreadPost, ref double Interval)
        {
            try
            {

                #region "Thread Start Process"
                // A thread still alive from an earlier call is not disturbed and Interval is not
                // touched; a null or finished thread falls through to a fresh start.
                if (hqthreadPost != null)
                {
                    if (hqthreadPost.IsAlive)
                    {
                        new Log().WriteHQOutletDataSyncInformationLog("HQOutletDataSyncThreadProcess_Post", "Already thread process is alive.", false);
                        return;
                    }
                }
                #endregion

                var bs = new BaseSetting();
                // Placeholder batch size; any path that starts the thread has replaced it with the
                // value from a settings row.
                bs.hods_datasync_max_records_count = 1000;

                // Only the first company row with an outlet id is used; any others are ignored.
                var dtOutletRegisteredData = SQLDT.dataTable("select cmp_id, cmp_outlet_registered_id from company_master with(nolock) where isnull(cmp_outlet_registered_id,0)>0", SQLConnection.getServerConnection(500, ""), 500);
                if (dtOutletRegisteredData.Rows.Count.Equals(0))
                {
                    throw new Exception("Company not register to HQ Server.");
                }

                // Get version
                var rm_version = SQLCMD.executeScalar("select rm_version from registration_master with(nolock)", SQLConnection.getServerConnection(500, ""), 500);
                // No version row gives 0, and a value that is not a valid decimal also leaves
                // DatabaseVersion at 0.
                rm_version = (rm_version == null ? 0 : rm_version);
                decimal.TryParse(rm_version.ToString(), out bs.DatabaseVersion);

                var x_optid = SQLCMD.executeScalar("select optid from options with(nolock) where optname='hqoutletdb'", SQLConnection.getServerConnection(500, ""), 500);
                x_optid = (x_optid == null ? "0" : x_optid);
                var x_hqCrmCustomerCount = System.Convert.ToInt64(0);
                // The stored option becomes 0 when absent or not an integer, and 0 never matches
                // the positive outlet id, so the check below then throws.
                long.TryParse(x_optid.ToString(), out x_hqCrmCustomerCount);

                bs.oar = RegistrationLicenseData.getData("");
                bs.hodh_id = 0;
                bs.RegistrationMaster_CRMCustomerId = bs.oar.CustomerId;
                bs.CompanyMaster_CompanyId = System.Convert.ToInt32(dtOutletRegisteredData.Rows[0]["cmp_id"].ToString());
                bs.CompanyMaster_CRMCustomerId = System.Convert.ToInt64(dtOutletRegisteredData.Rows[0]["cmp_outlet_registered_id"].ToString());
                bs.license_secureid = bs.oar.SecureId;
                // This method value is the one difference from the Get starter, and it reaches the
                // sync process inside bs.
                bs.hodh_uri_method = "Post";

                // If HODataSync DB and main database mismatched , it will stop
                if (!(bs.CompanyMaster_CRMCustomerId.Equals(x_hqCrmCustomerCount)))
                {
                    throw new Exception("HQ CRM Id mismatched.");
                }

                var dtOutletDatasync = SQLDT.dataTable("select * from hq_outlet_datasync_setting with(nolock)", SQLConnection.getServerConnection(500, ""), 500);

                // Empty settings trigger a licence-server lookup, checked in turn for an error, a
                // server type other than 1, a blank HQ URL, and a non-zero parent customer id. The
                // first check that fails throws.
                if (dtOutletDatasync.Rows.Count.Equals(0))
                {
                    //to get data from CRM Server.
                    objActivationResponce varobjActivationResponce = LicenseVerification.getObjLinceseData(bs.CompanyMaster_CRMCustomerId, false);

                    if (varobjActivationResponce.Error)
                    {
                        throw new Exception(varobjActivationResponce.Message + " in CRM server.");
                    }

                    if (!(varobjActivationResponce.ServerType.Equals(1)))
                    {
                        throw new Exception("Server type code not a validate HQ server. Please check in CRM server.");
                    }

                    if (varobjActivationResponce.HQServerURL.Trim().Length.Equals(0))
                    {
                        throw new Exception("HQ API URL is empty. Please check in CRM server.");
                    }

                    if (!varobjActivationResponce.HQParentCustomerId.Equals(0))
                    {
                        throw new Exception("Not allowed for outlet registration due to HQ parent customer ID not equal to zero value. Please check CRM server.");
                    }

                    // The object is built only for what its constructor does, with the URL, ids
                    // and version as strings. The settings are then re-read, and an empty result
                    // still throws below.
                    new HQOutletDatasyncSettingProcess(varobjActivationResponce.HQServerURL
                        , bs.CompanyMaster_CRMCustomerId.ToString()
                        , bs.RegistrationMaster_CRMCustomerId.ToString(), rm_version.ToString()
                        , bs.CompanyMaster_CompanyId.ToString());

                    // Reload from Outlet DB
                    dtOutletDatasync = SQLDT.dataTable("select * from hq_outlet_datasync_setting with(nolock)", SQLConnection.getServerConnection(500, ""), 500);

                }

                if (dtOutletDatasync.Rows.Count.Equals(0))
                {
                    throw new Exception("HQ Outlet Datasync setting no data.");
                }

                // to get datasync settings
                foreach (DataRow drOutletDatasync in dtOutletDatasync.Rows)
                {
                    bs.HQServer_CRMCustomerId = System.Convert.ToInt64(drOutletDatasync["hods_crm_customer_id"].ToString());
                    bs.hods_base_url = drOutletDatasync["hods_base_url"].ToString();
                    // An interval part that is null or not an integer is taken as 0; three zero
                    // parts give an Interval of 0.
                    int.TryParse(drOutletDatasync["hods_interval_hour"].ToString(), out bs.hods_interval_hour);
                    int.TryParse(drOutletDatasync["hods_interval_minute"].ToString(), out bs.hods_interval_minute);
                    int.TryParse(drOutletDatasync["hods_interval_seconds"].ToString(), out bs.hods_interval_seconds);
                    // hods_active must be True or False text and the record count an integer. A
                    // null or other text throws into the catch, as an invalid hods_crm_customer_id
                    // above does.
                    bs.hods_active = System.Convert.ToBoolean(drOutletDatasync["hods_active"].ToString());
                    bs.hods_datasync_max_records_count = System.Convert.ToInt32(drOutletDatasync["hods_datasync_max_records_count"].ToString());

                    double iHour = TimeSpan.FromHours(bs.hods_interval_hour).TotalMilliseconds;
                    double iminute = TimeSpan.FromMinutes(bs.hods_interval_minute).TotalMilliseconds;
                    double iseconds = TimeSpan.FromSeconds(bs.hods_interval_seconds).TotalMilliseconds;

                    double iTotalMiliseconds = 0;
                    iTotalMiliseconds += iHour;
                    iTotalMiliseconds += iminute;
                    iTotalMiliseconds += iseconds;

                    Interval = iTotalMiliseconds;
                }

                if (bs.hods_active)
                {
                    var HQDataCount = System.Convert.ToInt64(0);
                    // The thread works on the bs captured by the lambda, and the caller gets the
                    // started thread back through the ref slot for the alive check on its next
                    // call.
                    hqthreadPost = new Thread(() => new HQOutletDataSyncProcess(ref bs, false, out HQDataCount));
                    hqthreadPost.Start();
                }
                else
                {
                    // With syncing switched off the slot is nulled, so the next call repeats the
                    // whole load and test.
                    hqthreadPost = null;
                }
            }
            catch (Exception ex)
            {
                // Any error nulls the slot so the next call starts over; Interval keeps the value
                // it had at the moment of the error.
                hqthreadPost = null;
                new Log().WriteHQOutletDataSyncLog("HQOutletDataSync", "Log write from HQOutletDataSync.Start", ex);
            }
        }
    }
}
