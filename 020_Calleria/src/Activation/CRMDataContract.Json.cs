using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Calleria.Activation
{
    /// <summary>
    /// The CRM licence server's other request/reply pairs (the callers' names), serialized with Newtonsoft.
    /// </summary>
    public static partial class CRMDataContract
    {
        public static objVerticalResponce json_To_objVerticalResponce(string jsonData)
        {
            return JsonConvert.DeserializeObject<objVerticalResponce>(jsonData);
        }

        public static objEditionResponce json_To_objEditionResponce(string jsonData)
        {
            return JsonConvert.DeserializeObject<objEditionResponce>(jsonData);
        }

        public static objCRMCategoryResponce json_To_objCRMCategoryResponce(string jsonData)
        {
            return JsonConvert.DeserializeObject<objCRMCategoryResponce>(jsonData);
        }

        public static string objMigrateNewSystemId_To_JSON(objMigrateNewSystemId o)
        {
            return JsonConvert.SerializeObject(o);
        }

        public static string objMigrateNewStandbyServerSystemId_To_JSON(objMigrateNewStandbyServerSystemId o)
        {
            return JsonConvert.SerializeObject(o);
        }

        public static objCRM_RFCRData json_To_objCRM_RFCRData(string jsonData)
        {
            return JsonConvert.DeserializeObject<objCRM_RFCRData>(jsonData);
        }

        public static string objCRM_RFCRData_To_JSON(objCRM_RFCRData o)
        {
            return JsonConvert.SerializeObject(o);
        }

        public static objInstallationSystemHistory json_To_objInstallationSystemHistory(string jsonData)
        {
            return JsonConvert.DeserializeObject<objInstallationSystemHistory>(jsonData);
        }

        public static string objInstallationSystemHistory_To_JSON(objInstallationSystemHistory o)
        {
            return JsonConvert.SerializeObject(o);
        }

        public static objNewVersion json_To_objNewVersion(string jsonData)
        {
            return JsonConvert.DeserializeObject<objNewVersion>(jsonData);
        }

        public static objCRMAuthorised json_To_objCRMAuthorised(string jsonData)
        {
            return JsonConvert.DeserializeObject<objCRMAuthorised>(jsonData);
        }

        public static objAreaResponce json_To_objAreaResponce(string jsonData)
        {
            return JsonConvert.DeserializeObject<objAreaResponce>(jsonData);
        }

        public static objCityResponce json_To_objCityResponce(string jsonData)
        {
            return JsonConvert.DeserializeObject<objCityResponce>(jsonData);
        }

        public static objDistrictResponce json_To_objDistrictResponce(string jsonData)
        {
            return JsonConvert.DeserializeObject<objDistrictResponce>(jsonData);
        }

        public static objStateResponce json_To_objStateResponce(string jsonData)
        {
            return JsonConvert.DeserializeObject<objStateResponce>(jsonData);
        }

        public static objCountryResponce json_To_objCountryResponce(string jsonData)
        {
            return JsonConvert.DeserializeObject<objCountryResponce>(jsonData);
        }

        public static objGSTNumber json_To_objGSTNumber(string jsonData)
        {
            return JsonConvert.DeserializeObject<objGSTNumber>(jsonData);
        }

        public static string objGSTNumber_To_JSON(objGSTNumber o)
        {
            return JsonConvert.SerializeObject(o);
        }

        public static objMultiServerRegister json_To_objMultiServerRegister(string jsonData)
        {
            return JsonConvert.DeserializeObject<objMultiServerRegister>(jsonData);
        }

        public static string objMultiServerRegister_To_JSON(objMultiServerRegister o)
        {
            return JsonConvert.SerializeObject(o);
        }

        public static objMultiServerClientListResponce json_To_objMultiServerClientListResponce(string jsonData)
        {
            return JsonConvert.DeserializeObject<objMultiServerClientListResponce>(jsonData);
        }

        public static objSendSMS json_To_objSendSMS(string jsonData)
        {
            return JsonConvert.DeserializeObject<objSendSMS>(jsonData);
        }

        public static string objSendSMS_To_JSON(objSendSMS o)
        {
            return JsonConvert.SerializeObject(o);
        }

        public static objInternetStaticIPTester json_To_objInternetStaticIPTester(string jsonData)
        {
            return JsonConvert.DeserializeObject<objInternetStaticIPTester>(jsonData);
        }

        public static objPortForwardingTester json_To_objPortForwardingTester(string jsonData)
        {
            return JsonConvert.DeserializeObject<objPortForwardingTester>(jsonData);
        }

        public static string objActivationDetails_To_JSON(objActivationDetails o)
        {
            return JsonConvert.SerializeObject(o);
        }

        public static objWebAppAboutUs json_To_objWebAppAboutUs(string jsonData)
        {
            return JsonConvert.DeserializeObject<objWebAppAboutUs>(jsonData);
        }

        public static objMultiServerClientList json_To_objMultiServerClientList(string jsonData)
        {
            return JsonConvert.DeserializeObject<objMultiServerClientList>(jsonData);
        }

        public static lstStandbyServerDetails json_To_objStandbyServerDetails(string jsonData)
        {
            return JsonConvert.DeserializeObject<lstStandbyServerDetails>(jsonData);
        }

        public static lstActivate3rdPartyDetails json_To_objActivate3rdPartyDetails(string jsonData)
        {
            return JsonConvert.DeserializeObject<lstActivate3rdPartyDetails>(jsonData);
        }
    }
}
