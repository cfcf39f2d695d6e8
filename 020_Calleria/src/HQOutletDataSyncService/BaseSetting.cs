/*
 * Keeps sync and licensing settings as public writable fields starting at zero, an empty string or
 * false; nothing here loads or checks them.
 */
using System.Windows.Forms;
using Calleria.DataSync;
using Calleria.Activation;
using Calleria.Tools.Common;

namespace Calleria.HQOutletDataSyncService
{
    public class BaseSetting
    {
        public objActivationResponce oar = new objActivationResponce();
        public long RegistrationMaster_CRMCustomerId = 0;
        public long CompanyMaster_CompanyId = 0;
        public long CompanyMaster_CRMCustomerId = 0;
        public long HQServer_CRMCustomerId = 0;
        public string hods_base_url = "";
        public int hods_datasync_max_records_count = 0;
        public bool hods_active = false;
        /// <summary>
        /// The interval is split into separate hour, minute and second counts, with no range check
        /// on any of them.
        /// </summary>
        public int hods_interval_hour = 0;
        public int hods_interval_minute = 0;
        public int hods_interval_seconds = 0;
        public decimal DatabaseVersion = 0;
        public string license_secureid = "";
        public int hodh_id = 0;
        public string hodh_uri_method = "";
    }
}
