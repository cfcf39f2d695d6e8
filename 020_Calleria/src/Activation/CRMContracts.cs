using System;
using System.Collections.Generic;

// The CRM licence server's contracts that no folder holds: the members the programs use (names as the JSON of
// that server, types as the callers use them).
namespace Calleria.Activation
{
    public class objVerticalResponce
    {
        public bool Error { get; set; }
        public string Message { get; set; }
        public string VerticalList { get; set; }
    }

    public class objEditionResponce
    {
        public bool Error { get; set; }
        public string Message { get; set; }
        public string EditionList { get; set; }
    }

    public class objCRMCategoryResponce
    {
        public bool Error { get; set; }
        public string Message { get; set; }
        public string CRMCategoryList { get; set; }
    }

    public class objAreaResponce
    {
        public bool Error { get; set; }
        public string Message { get; set; }
        public string AreaList { get; set; }
    }

    public class objCityResponce
    {
        public bool Error { get; set; }
        public string Message { get; set; }
        public string CityList { get; set; }
    }

    public class objDistrictResponce
    {
        public bool Error { get; set; }
        public string Message { get; set; }
        public string DistrictList { get; set; }
    }

    public class objStateResponce
    {
        public bool Error { get; set; }
        public string Message { get; set; }
        public string StateList { get; set; }
    }

    public class objCountryResponce
    {
        public bool Error { get; set; }
        public string Message { get; set; }
        public string CountryList { get; set; }
    }

    public class objMigrateNewSystemId
    {
        public long CustomerId { get; set; }
        public string OldSecureId { get; set; }
        public string NewSecureId { get; set; }
    }

    public class objMigrateNewStandbyServerSystemId
    {
        public long CustomerId { get; set; }
        public string OldSecureId { get; set; }
        public string NewSecureId { get; set; }
    }

    public class objCRM_RFCRData
    {
        public long PostId { get; set; }
        public long CustomerId { get; set; }
        public string FromVersion { get; set; }
        public string ToVersion { get; set; }
        public string Category { get; set; }
        public bool PostingCategoryStatus { get; set; }
        public bool Server { get; set; }
        public string Description { get; set; }
        public string RefrenceData { get; set; }
        public bool Error { get; set; }
        public string Message { get; set; }
    }

    public class objInstallationSystemHistory
    {
        public long CRMId { get; set; }
        public long CustomerId { get; set; }
        public string SecureId { get; set; }
        public string OldSecureId { get; set; }
        public string NodeName { get; set; }
        public string SystemName { get; set; }
        public long InstalledbyID { get; set; }
        public string CreatedDate { get; set; }
        public bool IsSurrenderProcess { get; set; }
        public bool AffectedInCRM { get; set; }
        public bool Error { get; set; }
        public string Message { get; set; }
    }

    public class objNewVersion
    {
        public bool Error { get; set; }
        public string Message { get; set; }
    }

    public class objCRMAuthorised
    {
        public bool Error { get; set; }
        public string Message { get; set; }
    }

    public class objGSTNumber
    {
        public long CRMId { get; set; }
        public long CustomerId { get; set; }
        public string GSTNumber { get; set; }
        public string StateName { get; set; }
        public string StateShortName { get; set; }
        public int StateGSTId { get; set; }
        public string StateType { get; set; }
        public string CountryName { get; set; }
        public bool AffectedInCRM { get; set; }
        public bool Error { get; set; }
        public string Message { get; set; }
    }

    public class objMultiServerRegister
    {
        public long CRMID { get; set; }
        public long CustomerID { get; set; }
        public string SecureId { get; set; }
        public bool Error { get; set; }
        public string Message { get; set; }
    }

    public class objMultiServerClientListResponce
    {
        public long CRMID { get; set; }
        public long CustomerID { get; set; }
        public string MultiServerClientList { get; set; }
        public bool AffectedInCRM { get; set; }
        public bool Error { get; set; }
        public string Message { get; set; }
    }

    public class objMultiServerClientList
    {
        public List<objMultiSeverClientProperties> MultiServerClientList { get; set; }
    }

    public class objMultiSeverClientProperties
    {
        public string SecureId { get; set; }
    }

    public class objSendSMS
    {
        public string mobilenumber { get; set; }
        public string smsmessage { get; set; }
        public bool isOTP { get; set; }
        public string OTP { get; set; }
        public bool Error { get; set; }
        public string Message { get; set; }
    }

    public class objInternetStaticIPTester
    {
        public string IP { get; set; }
        public int PORT { get; set; }
        public Exception ExceptionMessage { get; set; }
    }

    public class objPortForwardingTester
    {
        public string IP { get; set; }
        public int PORT { get; set; }
        public Exception ExceptionMessage { get; set; }
    }

    public class objWebAppAboutUs
    {
        public long cwaad_crm_cust_code { get; set; }
        public Exception ExceptionMessage { get; set; }
    }

    public class objMobileAppReleaseVersion
    {
        public int cmom_id { get; set; }
        public string cmom_name { get; set; }
        public int cpm_code { get; set; }
        public string cpm_name { get; set; }
        public string cmarv_version_code { get; set; }
        public string cmarv_version_name { get; set; }
        public string cmarv_release_date { get; set; }
    }

    public class lstStandbyServerDetails
    {
        public List<objStandbyServerDetails> StandbyServerDetails { get; set; }
    }

    public class objStandbyServerDetails
    {
        public long CustomerId { get; set; }
        public string SecureId { get; set; }
        public bool StandbyServerViewMode { get; set; }
        public string SystemName { get; set; }
        public string SystemIdentificationName { get; set; }
    }

    public class lstActivate3rdPartyDetails
    {
        public List<objActivate3rdPartyDetails> Activate3rdPartyDetails { get; set; }
    }

    public class objActivate3rdPartyDetails
    {
        public string SkewCode { get; set; }
    }

    public class objActivationDetails
    {
        public string ASAExpairy { get; set; }
        public string Address { get; set; }
        public string Area { get; set; }
        public int AreaId { get; set; }
        public int CRMCategoryID { get; set; }
        public long CRMId { get; set; }
        public string City { get; set; }
        public int CityId { get; set; }
        public int Client { get; set; }
        public string CompanyName { get; set; }
        public string Country { get; set; }
        public int CountryId { get; set; }
        public long CustomerId { get; set; }
        public string District { get; set; }
        public int DistrictId { get; set; }
        public string Edition { get; set; }
        public int EditionID { get; set; }
        public string Email { get; set; }
        public string FinancialYear { get; set; }
        public string GSTNumber { get; set; }
        public int HQCompanyId { get; set; }
        public long HQParentCustomerId { get; set; }
        public string HQServerURL { get; set; }
        public int HQServerURLPort { get; set; }
        public string InstallDate { get; set; }
        public string InstallType { get; set; }
        public int InstalledbyCRMCategoryID { get; set; }
        public string InstalledbyMobile { get; set; }
        public string License { get; set; }
        public string Mobile { get; set; }
        public string OwnerName { get; set; }
        public string PartnerMobile { get; set; }
        public string Phone { get; set; }
        public string Pincode { get; set; }
        public string SecureId { get; set; }
        public int ServerType { get; set; }
        public string SkewCode { get; set; }
        public string State { get; set; }
        public int StateId { get; set; }
        public string Street { get; set; }
        public string Version { get; set; }
        public string Vertical { get; set; }
        public int VerticalID { get; set; }
        public bool mVerticalSetup { get; set; }
    }
}
