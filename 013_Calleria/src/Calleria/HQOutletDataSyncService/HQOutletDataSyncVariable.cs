/*
 * Holds the plain data the sync starters pass around: BaseSetting carries one run's ids, license
 * data and HQ settings into the sync process, and HQVariable is a name and object value pair.
 */
using System;
using Calleria.Activation;

namespace Calleria.HQOutletDataSyncService
{
    public class BaseSetting
    {
        public long RegistrationMaster_CRMCustomerId;
        public long CompanyMaster_CompanyId;
        public long CompanyMaster_CRMCustomerId;
        public long HQServer_CRMCustomerId;

        public string hods_base_url = "";

        public string license_secureid = "";

        /// <summary>
        /// Left at 0 here; the starters set 1000 and then the stored setting.
        /// </summary>
        public int hods_datasync_max_records_count;
        public bool hods_active;
        public int hods_interval_hour;
        public int hods_interval_minute;
        public int hods_interval_seconds;

        /// <summary>
        /// Set to "Get" or "Post" by the two starters.
        /// </summary>
        public string hodh_uri_method = "";

        public decimal DatabaseVersion = 0;

        public objActivationResponce oar = new objActivationResponce();

        public int hodh_id = 0;
    }

    public class HQVariable
    {
        private String HQVariableName;
        private Object HQVariableValue;
        public String Name
        {
            get { return HQVariableName; }
            set { HQVariableName = value; }
        }
        public Object Value
        {
            get { return HQVariableValue; }
            set { HQVariableValue = value; }
        }
    }
}
