/*
 * Prepares one background pass of the HQ outlet data sync tagged "Post", returning the thread and
 * a repeat interval to the caller through ref parameters. Start checks the outlet company's
 * registration and requires its registered id to match the 'hqoutletdb' option. It then builds a
 * BaseSetting from local tables and the license data. If no sync settings are stored locally, it
 * fetches them from the HQ server through HQOutletDatasyncSettingProcess. The last settings row
 * gives the interval in milliseconds and the active flag, and any failure is logged with the
 * thread reference cleared.
 */
using System;
using System.Data;
using System.Linq;
using Calleria.Activation;
using Calleria.Tools.Common;
using Calleria.DataSync;
using System.Threading;
using System.Data.SqlClient;

namespace Calleria.HQOutletDataSyncService
{
    public class HQOutletDataSyncPost
    {
        /// <summary>
        /// Interval changes only inside the settings loop, so an early return or an earlier failure
        /// leaves it as the caller passed it. Except for the "Post" tag and the log source name,
        /// the steps match HQOutletDataSyncGet.Start.
        /// </summary>
        public void Start(ref Thread hqthreadPost, ref double Interval)
        {
            try
            {
                // While the previous Post pass is still running, nothing new starts: the method
                // logs and returns with the thread and Interval untouched.
                if (hqthreadPost != null && hqthreadPost.IsAlive)
                {
                    Log log = new Log();
                    log.WriteHQOutletDataSyncInformationLog("HQOutletDataSyncThreadProcess_Post", "Already thread process is alive.", false);
                    return;
                }

                BaseSetting bs = new BaseSetting();
                // This 1000 only holds until a settings row supplies
                // hods_datasync_max_records_count.
                bs.hods_datasync_max_records_count = 1000;

                // Only the first row is read below, and the filter keeps only companies with an
                // outlet registered id above zero, counting a null as zero.
                DataTable dtCompanyMaster = SQLDT.dataTable("select cmp_id, cmp_outlet_registered_id from company_master with(nolock) where isnull(cmp_outlet_registered_id,0)>0", SQLConnection.getServerConnection(500, ""), 500);
                if (dtCompanyMaster.Rows.Count.Equals(0))
                {
                    throw new Exception("Company not register to HQ Server.");
                }

                Object dbversion = SQLCMD.executeScalar("select rm_version from registration_master with(nolock)", SQLConnection.getServerConnection(500, ""), 500);
                dbversion = (dbversion == null ? 0 : dbversion);
                // A version that cannot be parsed leaves DatabaseVersion at 0, but the raw text
                // still goes to the HQ request if settings are fetched.
                decimal.TryParse(dbversion.ToString(), out bs.DatabaseVersion);

                Object hqoutletDBCRMId = SQLCMD.executeScalar("select optid from options with(nolock) where optname='hqoutletdb'", SQLConnection.getServerConnection(500, ""), 500);
                hqoutletDBCRMId = (hqoutletDBCRMId == null ? "0" : hqoutletDBCRMId);
                Int64 HQCRMIdOption = 0;
                // An absent or non-numeric option becomes 0, which cannot match an id the company
                // query requires to be above zero, so the run fails at the mismatch check.
                Int64.TryParse(hqoutletDBCRMId.ToString(), out HQCRMIdOption);

                bs.oar = RegistrationLicenseData.getData("");
                bs.hodh_id = 0;
                bs.RegistrationMaster_CRMCustomerId = bs.oar.CustomerId;
                bs.CompanyMaster_CompanyId = Convert.ToInt32(dtCompanyMaster.Rows[0]["cmp_id"].ToString());
                bs.CompanyMaster_CRMCustomerId = Convert.ToInt64(dtCompanyMaster.Rows[0]["cmp_outlet_registered_id"].ToString());
                bs.license_secureid = bs.oar.SecureId;
                bs.hodh_uri_method = "Post";

                // Example: registered id 4512 against option 4512 continues, while option 4513
                // throws here.
                if (!bs.CompanyMaster_CRMCustomerId.Equals(HQCRMIdOption))
                {
                    throw new Exception("HQ CRM Id mismatched.");
                }

                DataTable dtHQDatasyncSetting = SQLDT.dataTable("select * from hq_outlet_datasync_setting with(nolock)", SQLConnection.getServerConnection(500, ""), 500);
                if (dtHQDatasyncSetting.Rows.Count.Equals(0))
                {
                    // This branch runs only when no local settings exist. The license lookup must
                    // succeed with server type 1, a non-blank HQ URL and a zero parent customer id
                    // before anything is fetched.
                    objActivationResponce responce = LicenseVerification.getObjLinceseData(bs.CompanyMaster_CRMCustomerId, false);
                    if (responce.Error)
                    {
                        throw new Exception(responce.Message + " in CRM server.");
                    }
                    else
                    {
                        if (!responce.ServerType.Equals(1))
                        {
                            throw new Exception("Server type code not a validate HQ server. Please check in CRM server.");
                        }

                        if (responce.HQServerURL.Trim().Length.Equals(0))
                        {
                            throw new Exception("HQ API URL is empty. Please check in CRM server.");
                        }

                        if (!responce.HQParentCustomerId.Equals(0L))
                        {
                            throw new Exception("Not allowed for outlet registration due to HQ parent customer ID not equal to zero value. Please check CRM server.");
                        }
                        else
                        {
                            // Constructing the object performs the fetch and stores the first
                            // returned row through a stored procedure. Nothing is read from the
                            // object, hence the fresh read of the table.
                            HQOutletDatasyncSettingProcess process = new HQOutletDatasyncSettingProcess(responce.HQServerURL, bs.CompanyMaster_CRMCustomerId.ToString(), bs.RegistrationMaster_CRMCustomerId.ToString(), dbversion.ToString(), bs.CompanyMaster_CompanyId.ToString());
                            dtHQDatasyncSetting = SQLDT.dataTable("select * from hq_outlet_datasync_setting with(nolock)", SQLConnection.getServerConnection(500, ""), 500);
                        }
                    }
                }

                // When the HQ reply had exception text or no data, nothing was stored, and this
                // check turns that into a logged failure.
                if (dtHQDatasyncSetting.Rows.Count.Equals(0))
                {
                    throw new Exception("HQ Outlet Datasync setting no data.");
                }

                // Every row overwrites the same fields and Interval, so the last row read wins.
                foreach (DataRow row in dtHQDatasyncSetting.Rows)
                {
                    bs.HQServer_CRMCustomerId = Convert.ToInt64(row["hods_crm_customer_id"].ToString());
                    bs.hods_base_url = row["hods_base_url"].ToString();
                    // Unparsable interval parts fall back to 0.
                    Int32.TryParse(row["hods_interval_hour"].ToString(), out bs.hods_interval_hour);
                    Int32.TryParse(row["hods_interval_minute"].ToString(), out bs.hods_interval_minute);
                    Int32.TryParse(row["hods_interval_seconds"].ToString(), out bs.hods_interval_seconds);
                    bs.hods_active = Convert.ToBoolean(row["hods_active"].ToString());
                    // A non-numeric count throws here and ends the run through the catch, unlike
                    // the interval fields.
                    bs.hods_datasync_max_records_count = Convert.ToInt32(row["hods_datasync_max_records_count"].ToString());

                    // Example: 0 hours, 5 minutes and 30 seconds give 0 + 300,000 + 30,000 =
                    // 330,000 ms.
                    double d = TimeSpan.FromHours(bs.hods_interval_hour).TotalMilliseconds;
                    d += TimeSpan.FromMinutes(bs.hods_interval_minute).TotalMilliseconds;
                    d += TimeSpan.FromSeconds(bs.hods_interval_seconds).TotalMilliseconds;

                    Interval = d;
                }

                // When the setting is inactive, a null thread is returned, so the next call passes
                // the alive check at once.
                if (bs.hods_active)
                {
                    long HQDataCount = 0;
                    // The lambda captures bs, so the sync process gets this same BaseSetting.
                    // HQDataCount receives the out value and is not read afterwards.
                    hqthreadPost = new Thread(() =>
                    {
                        HQOutletDataSyncProcess process = new HQOutletDataSyncProcess(ref bs, false, out HQDataCount);
                    });
                    hqthreadPost.Start();
                }
                else
                {
                    hqthreadPost = null;
                }
            }
            catch (Exception ee)
            {
                // Whatever thread was passed in, a failed start hands back null.
                hqthreadPost = null;
                Log log = new Log();
                log.WriteHQOutletDataSyncLog("HQOutletDataSync", "Log write from HQOutletDataSync.Start", ee);
            }
        }
    }
}
