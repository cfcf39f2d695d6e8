/*
 * Converts CRM data-contract objects to and from JSON text with DataContractJsonSerializer, using
 * one static pair of methods per type. Each *_To_JSON method writes the object into a MemoryStream
 * and decodes the bytes as UTF-8. Each json_To_* method does the reverse: it encodes the string as
 * UTF-8, reads it back and casts the result to the target type. The nested classes set the wire
 * shape: only members marked DataMember are written or read, each under the key given in its Name
 * argument. Product-detail lists are wrapped under the key ActivateProductDetails when written and
 * unwrapped through lstActivateProductDetails when read, and no state is kept between calls.
 */
using ExcelLibrary.SpreadSheet;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Json;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;

/// <summary>
/// CRM DataContract serialize deserialize methods. Here all necessary methods serialize anddeserialize for CRM
/// All are static function to be called from elsewhere
/// Use .NET DataContractJsonSerializer to serialize and deserialize objects.
/// </summary>
public static class CRMDataContract
{
    /// <summary>
    /// Builds a serializer for the exact type on every call, so the JSON layout comes only from the
    /// DataMember attributes of objCRMLogin. WriteObject emits UTF-8 by default, which is why the
    /// bytes are decoded with Encoding.UTF8 and not another encoding.
    /// </summary>
    public static string objCRMLogin_To_JSON(CRMDataContract.objCRMLogin ocl)
    {
        System.Runtime.Serialization.Json.DataContractJsonSerializer ser = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(CRMDataContract.objCRMLogin));
        MemoryStream ms = new System.IO.MemoryStream();
        ser.WriteObject(ms, ocl);
        // ToArray returns only the bytes written so far, not the whole internal buffer, so using
        // ms.Length as the count converts exactly the serialized JSON with no trailing zero bytes.
        return Encoding.UTF8.GetString(ms.ToArray(), 0, (int)ms.Length);
    }
    /// <summary>
    /// Expects a JSON object whose keys match the DataMember names, and matching is by exact key.
    /// Keys the contract does not declare are ignored, and declared keys that are absent leave the
    /// member at its type default (0, false or null). A null jsonData throws ArgumentNullException
    /// from Encoding.GetBytes, and malformed JSON makes ReadObject throw a SerializationException.
    /// </summary>
    public static objCRMLogin json_To_objCRMLogin(string jsonData)
    {
        System.Runtime.Serialization.Json.DataContractJsonSerializer ds = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(CRMDataContract.objCRMLogin));
        System.IO.MemoryStream stream = new System.IO.MemoryStream(Encoding.UTF8.GetBytes(jsonData));
        // ReadObject has built the whole object graph before Close runs, so closing the stream
        // does not affect the returned instance.
        CRMDataContract.objCRMLogin retVal = (CRMDataContract.objCRMLogin)ds.ReadObject(stream); stream.Close();
        return retVal;
    }
    /// <summary>
    /// Follows the same write-then-decode steps as objCRMLogin_To_JSON, but the serializer is built
    /// for objWebServerSettingDetail, so its snake_case keys appear in the output.
    /// </summary>
    public static string objWebServerSettingDetail_To_JSON(CRMDataContract.objWebServerSettingDetail owssd)
    {
        System.Runtime.Serialization.Json.DataContractJsonSerializer ser = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(CRMDataContract.objWebServerSettingDetail));
        MemoryStream ms = new System.IO.MemoryStream();
        ser.WriteObject(ms, owssd);
        return Encoding.UTF8.GetString(ms.ToArray(), 0, (int)ms.Length);
    }
    /// <summary>
    /// Mirrors json_To_objCRMLogin for objWebServerSettingDetail; boolean keys such as ccwsd_active
    /// must carry JSON true or false, not quoted strings.
    /// </summary>
    public static objWebServerSettingDetail json_To_objWebServerSettingDetail(string jsonData)
    {
        System.Runtime.Serialization.Json.DataContractJsonSerializer ds = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(CRMDataContract.objWebServerSettingDetail));
        System.IO.MemoryStream stream = new System.IO.MemoryStream(Encoding.UTF8.GetBytes(jsonData));
        CRMDataContract.objWebServerSettingDetail retVal = (CRMDataContract.objWebServerSettingDetail)ds.ReadObject(stream); stream.Close();
        return retVal;
    }
    /// <summary>
    /// Serializes an order summary; its DateTime member is written in the serializer's own date
    /// format described at the cwos_soh_billdate member.
    /// </summary>
    public static string objWebOrderSummary_To_JSON(CRMDataContract.objWebOrderSummary owos)
    {
        System.Runtime.Serialization.Json.DataContractJsonSerializer ser = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(CRMDataContract.objWebOrderSummary));
        MemoryStream ms = new System.IO.MemoryStream();
        ser.WriteObject(ms, owos);
        return Encoding.UTF8.GetString(ms.ToArray(), 0, (int)ms.Length);
    }
    /// <summary>
    /// Reads an order summary back, and the bill date must arrive in the same date format that
    /// objWebOrderSummary_To_JSON writes, or ReadObject throws.
    /// </summary>
    public static objWebOrderSummary json_To_objWebOrderSummary(string jsonData)
    {
        System.Runtime.Serialization.Json.DataContractJsonSerializer ds = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(CRMDataContract.objWebOrderSummary));
        System.IO.MemoryStream stream = new System.IO.MemoryStream(Encoding.UTF8.GetBytes(jsonData));
        CRMDataContract.objWebOrderSummary retVal = (CRMDataContract.objWebOrderSummary)ds.ReadObject(stream); stream.Close();
        return retVal;
    }
    /// <summary>
    /// Serializes the activation response, which has by far the most members of these contracts;
    /// every DataMember is written, including those still at default values.
    /// </summary>
    public static string objActivationResponce_To_JSON(CRMDataContract.objActivationResponce oar)
    {
        System.Runtime.Serialization.Json.DataContractJsonSerializer ser = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(CRMDataContract.objActivationResponce));
        MemoryStream ms = new System.IO.MemoryStream();
        ser.WriteObject(ms, oar);
        return Encoding.UTF8.GetString(ms.ToArray(), 0, (int)ms.Length);
    }
    /// <summary>
    /// Mirrors json_To_objCRMLogin for objActivationResponce; absent keys simply stay at defaults,
    /// so a partial JSON object still deserializes.
    /// </summary>
    public static objActivationResponce json_To_objActivationResponce(string jsonData)
    {
        System.Runtime.Serialization.Json.DataContractJsonSerializer ds = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(CRMDataContract.objActivationResponce));
        System.IO.MemoryStream stream = new System.IO.MemoryStream(Encoding.UTF8.GetBytes(jsonData));
        CRMDataContract.objActivationResponce retVal = (CRMDataContract.objActivationResponce)ds.ReadObject(stream); stream.Close();
        return retVal;
    }
    /// <summary>
    /// The list is serialized as a bare JSON array, then wrapped in an object by string
    /// concatenation. For example, two items give {"ActivateProductDetails":[{...},{...}]}, and an
    /// empty list gives {"ActivateProductDetails":[]}.
    /// </summary>
    public static string objActivateProductDetails_To_JSON(List<CRMDataContract.objActivateProductDetails> oapd)
    {
        System.Runtime.Serialization.Json.DataContractJsonSerializer ser = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(List<CRMDataContract.objActivateProductDetails>));
        MemoryStream ms = new System.IO.MemoryStream();
        ser.WriteObject(ms, oapd);
        string retVal = Encoding.UTF8.GetString(ms.ToArray(), 0, (int)ms.Length);
        // The wrapper key must stay equal to the DataMember name on
        // lstActivateProductDetails.ActivateProductDetails; otherwise
        // json_To_objActivateProductDetails would not find the array and would return a wrapper
        // whose list is null.
        return "{\"ActivateProductDetails\":" + retVal + "}";
    }
    /// <summary>
    /// Returns the wrapper, not the list, so callers read the items through its
    /// ActivateProductDetails property. The input is expected in the wrapped shape produced by
    /// objActivateProductDetails_To_JSON, and a bare array would not match the wrapper type.
    /// </summary>
    public static lstActivateProductDetails json_To_objActivateProductDetails(string jsonData)
    {
        System.Runtime.Serialization.Json.DataContractJsonSerializer ds = new System.Runtime.Serialization.Json.DataContractJsonSerializer(typeof(CRMDataContract.lstActivateProductDetails));
        System.IO.MemoryStream stream = new System.IO.MemoryStream(Encoding.UTF8.GetBytes(jsonData));
        CRMDataContract.lstActivateProductDetails retVal = (CRMDataContract.lstActivateProductDetails)ds.ReadObject(stream); stream.Close();
        return retVal;
    }
    /// <summary>
    /// Login contract; every member serializes under a key equal to its property name.
    /// </summary>
    [DataContract]
    public class objCRMLogin
    {
        /// <summary>
        /// The Name argument, not the property name, is the wire key, so a property can be renamed
        /// without changing the JSON as long as Name is kept.
        /// </summary>
        [DataMember(Name = "LoginTypeId")]
        public int LoginTypeId { get; set; }
        [DataMember(Name = "LoginName")]
        public string LoginName { get; set; }
        [DataMember(Name = "LoginId")]
        public long LoginId { get; set; }
        [DataMember(Name = "MobileNumber")]
        public string MobileNumber { get; set; }
        [DataMember(Name = "FromCustomerId")]
        public long FromCustomerId { get; set; }
        [DataMember(Name = "SystemName")]
        public string SystemName { get; set; }
        [DataMember(Name = "SystemIP")]
        public string SystemIP { get; set; }
        [DataMember(Name = "CRMCategoryID")]
        public int CRMCategoryID { get; set; }
        [DataMember(Name = "CurrentRecordPassword")]
        public string CurrentRecordPassword { get; set; }
        [DataMember(Name = "Password")]
        public string Password { get; set; }
        [DataMember(Name = "NewPassword")]
        public string NewPassword { get; set; }
        [DataMember(Name = "Error")]
        public bool Error { get; set; }
        [DataMember(Name = "Message")]
        public string Message { get; set; }

        /// <summary>
        /// The parameterless constructor is for callers building instances with object
        /// initializers; DataContractJsonSerializer does not run it when deserializing, so nothing
        /// placed in it would apply to objects read from JSON.
        /// </summary>
        public objCRMLogin() { }
    }
    /// <summary>
    /// Server-setting contract whose keys use the snake_case column-style names given in Name; a
    /// peer must send these exact keys for the values to be picked up.
    /// </summary>
    [DataContract]
    public class objWebServerSettingDetail
    {
        [DataMember(Name = "ccwsh_name")]
        public string ccwsh_name { get; set; }
        /// <summary>
        /// ID-like members are long, so a JSON number beyond the long range fails deserialization
        /// rather than wrapping.
        /// </summary>
        [DataMember(Name = "ccwsd_ccwsh_id")]
        public long ccwsd_ccwsh_id { get; set; }
        [DataMember(Name = "ccwsd_crm_id")]
        public long ccwsd_crm_id { get; set; }
        [DataMember(Name = "ccwsd_crm_cust_code")]
        public long ccwsd_crm_cust_code { get; set; }
        /// <summary>
        /// Boolean members default to false when their key is missing from incoming JSON.
        /// </summary>
        [DataMember(Name = "ccwsd_local_server")]
        public bool ccwsd_local_server { get; set; }
        [DataMember(Name = "ccwsd_database_name")]
        public string ccwsd_database_name { get; set; }
        [DataMember(Name = "ccwsd_sql_server")]
        public string ccwsd_sql_server { get; set; }
        [DataMember(Name = "ccwsd_sql_instance")]
        public string ccwsd_sql_instance { get; set; }
        [DataMember(Name = "ccwsd_sql_port")]
        public string ccwsd_sql_port { get; set; }
        [DataMember(Name = "ccwsd_sql_user")]
        public string ccwsd_sql_user { get; set; }
        [DataMember(Name = "ccwsd_sql_password")]
        public string ccwsd_sql_password { get; set; }
        [DataMember(Name = "ccwsd_main_url")]
        public string ccwsd_main_url { get; set; }
        [DataMember(Name = "ccwsd_service_url")]
        public string ccwsd_service_url { get; set; }
        [DataMember(Name = "ccwsd_active")]
        public bool ccwsd_active { get; set; }
        [DataMember(Name = "ccwsd_display_company_name")]
        public string ccwsd_display_company_name { get; set; }
        [DataMember(Name = "ccwsd_display_street")]
        public string ccwsd_display_street { get; set; }
        [DataMember(Name = "ccwsd_display_place")]
        public string ccwsd_display_place { get; set; }
        [DataMember(Name = "ccwsd_display_city")]
        public string ccwsd_display_city { get; set; }
        [DataMember(Name = "ccwsd_display_pincode")]
        public string ccwsd_display_pincode { get; set; }
        [DataMember(Name = "ccwsd_display_mobile")]
        public string ccwsd_display_mobile { get; set; }
        [DataMember(Name = "ccwsd_display_phone")]
        public string ccwsd_display_phone { get; set; }
        [DataMember(Name = "ccwsd_display_only_in_login")]
        public bool ccwsd_display_only_in_login { get; set; }
        [DataMember(Name = "DontReplaceCompanyDetail")]
        public bool DontReplaceCompanyDetail { get; set; }
        [DataMember(Name = "ExceptionMessage")]
        public Exception ExceptionMessage { get; set; }

        public objWebServerSettingDetail() { }
    }
    /// <summary>
    /// Order-summary contract; cwos_order_data and cwos_soh_billno_collection are plain strings, so
    /// any structured content inside them passes through unparsed.
    /// </summary>
    [DataContract]
    public class objWebOrderSummary
    {
        [DataMember(Name = "cwos_crm_cust_code")]
        public long cwos_crm_cust_code { get; set; }
        [DataMember(Name = "cwos_soh_customercode")]
        public long cwos_soh_customercode { get; set; }
        [DataMember(Name = "cwos_soh_customer_information")]
        public string cwos_soh_customer_information { get; set; }
        [DataMember(Name = "cwos_soh_tranyear")]
        public string cwos_soh_tranyear { get; set; }
        [DataMember(Name = "cwos_soh_group_seqno")]
        public string cwos_soh_group_seqno { get; set; }
        /// <summary>
        /// DataContractJsonSerializer writes DateTime as "\/Date(milliseconds since 1970-01-01
        /// UTC)\/", adding an offset such as +0530 for local-kind values; for example, midnight UTC
        /// on 1970-01-01 is written as "\/Date(0)\/".
        /// </summary>
        [DataMember(Name = "cwos_soh_billdate")]
        public DateTime cwos_soh_billdate { get; set; }
        /// <summary>
        /// A double is written as a JSON number, so amounts keep binary floating-point precision
        /// rather than decimal precision.
        /// </summary>
        [DataMember(Name = "cwos_soh_amount")]
        public double cwos_soh_amount { get; set; }
        [DataMember(Name = "cwos_soh_billno_collection")]
        public string cwos_soh_billno_collection { get; set; }
        [DataMember(Name = "cwos_soh_timestamp_value")]
        public long cwos_soh_timestamp_value { get; set; }
        [DataMember(Name = "cwos_order_data")]
        public string cwos_order_data { get; set; }
        [DataMember(Name = "ExceptionMessage")]
        public Exception ExceptionMessage { get; set; }

        public objWebOrderSummary() { }
    }
    /// <summary>
    /// Activation-response contract; date-like members such as InstallDate, TrialExpiryDate and
    /// SyncDate are strings, so they pass through verbatim without the date conversion applied to
    /// DateTime members.
    /// </summary>
    [DataContract]
    public class objActivationResponce
    {
        [DataMember(Name = "CRMId")]
        public long CRMId { get; set; }
        [DataMember(Name = "CustomerId")]
        public long CustomerId { get; set; }
        [DataMember(Name = "License")]
        public string License { get; set; }
        [DataMember(Name = "InstallType")]
        public string InstallType { get; set; }
        [DataMember(Name = "EditionID")]
        public int EditionID { get; set; }
        [DataMember(Name = "Edition")]
        public string Edition { get; set; }
        [DataMember(Name = "VerticalID")]
        public int VerticalID { get; set; }
        [DataMember(Name = "Vertical")]
        public string Vertical { get; set; }
        [DataMember(Name = "CompanyName")]
        public string CompanyName { get; set; }
        [DataMember(Name = "OwnerName")]
        public string OwnerName { get; set; }
        [DataMember(Name = "Mobile")]
        public string Mobile { get; set; }
        [DataMember(Name = "Phone")]
        public string Phone { get; set; }
        [DataMember(Name = "Email")]
        public string Email { get; set; }
        [DataMember(Name = "Street")]
        public string Street { get; set; }
        [DataMember(Name = "Address")]
        public string Address { get; set; }
        [DataMember(Name = "AreaId")]
        public int AreaId { get; set; }
        [DataMember(Name = "Area")]
        public string Area { get; set; }
        [DataMember(Name = "CityId")]
        public int CityId { get; set; }
        [DataMember(Name = "City")]
        public string City { get; set; }
        [DataMember(Name = "DistrictId")]
        public int DistrictId { get; set; }
        [DataMember(Name = "District")]
        public string District { get; set; }
        [DataMember(Name = "StateId")]
        public int StateId { get; set; }
        [DataMember(Name = "State")]
        public string State { get; set; }
        [DataMember(Name = "CountryId")]
        public int CountryId { get; set; }
        [DataMember(Name = "Country")]
        public string Country { get; set; }
        [DataMember(Name = "Pincode")]
        public string Pincode { get; set; }
        [DataMember(Name = "SecureId")]
        public string SecureId { get; set; }
        [DataMember(Name = "ASAExpairy")]
        public string ASAExpairy { get; set; }
        /// <summary>
        /// Client is an int while ASAClientCount is a string, so the two are carried in different
        /// JSON types and the second needs parsing before arithmetic.
        /// </summary>
        [DataMember(Name = "Client")]
        public int Client { get; set; }
        [DataMember(Name = "ASAClientCount")]
        public string ASAClientCount { get; set; }
        [DataMember(Name = "HashValue")]
        public string HashValue { get; set; }
        [DataMember(Name = "InstallDate")]
        public string InstallDate { get; set; }
        [DataMember(Name = "TrialExpiryDate")]
        public string TrialExpiryDate { get; set; }
        [DataMember(Name = "CRMDate")]
        public string CRMDate { get; set; }
        [DataMember(Name = "Version")]
        public string Version { get; set; }
        [DataMember(Name = "Error")]
        public bool Error { get; set; }
        [DataMember(Name = "Message")]
        public string Message { get; set; }
        [DataMember(Name = "SyncDate")]
        public string SyncDate { get; set; }
        [DataMember(Name = "SkewCode")]
        public string SkewCode { get; set; }
        [DataMember(Name = "OTP")]
        public string OTP { get; set; }
        /// <summary>
        /// This member is a string, not a list. Wrapped JSON from objActivateProductDetails_To_JSON
        /// stored here is written as an escaped JSON string, and its items are recovered by passing
        /// the property value to json_To_objActivateProductDetails.
        /// </summary>
        [DataMember(Name = "ActivateProductDetails")]
        public string ActivateProductDetails { get; set; }
        [DataMember(Name = "Activate3rdPartyDetails")]
        public string Activate3rdPartyDetails { get; set; }
        [DataMember(Name = "DemoTool")]
        public bool DemoTool { get; set; }
        [DataMember(Name = "SwitchToEdition")]
        public bool SwitchToEdition { get; set; }
        [DataMember(Name = "SurrenderLicense")]
        public bool SurrenderLicense { get; set; }
        [DataMember(Name = "WOServerCustomerId")]
        public long WOServerCustomerId { get; set; }
        [DataMember(Name = "CRMCategoryID")]
        public int CRMCategoryID { get; set; }
        [DataMember(Name = "PartnerCode")]
        public long PartnerCode { get; set; }
        [DataMember(Name = "PartnerName")]
        public string PartnerName { get; set; }
        [DataMember(Name = "PartnerCompanyName")]
        public string PartnerCompanyName { get; set; }
        [DataMember(Name = "PartnerMobile")]
        public string PartnerMobile { get; set; }
        [DataMember(Name = "Active")]
        public bool Active { get; set; }
        /// <summary>
        /// Like several other string members here, such as NodeMasterJson and OutletServerDetail,
        /// nested data kept in this member is carried as text and needs its own parse step on the
        /// receiving side.
        /// </summary>
        [DataMember(Name = "StandbyServerDetails")]
        public string StandbyServerDetails { get; set; }
        [DataMember(Name = "DatabaseLock")]
        public bool DatabaseLock { get; set; }
        [DataMember(Name = "DatabaseLockMessage")]
        public string DatabaseLockMessage { get; set; }
        [DataMember(Name = "DatabaseIsSecondaryServer")]
        public bool DatabaseIsSecondaryServer { get; set; }
        [DataMember(Name="CurrentServerSecureId")]
        public string CurrentServerSecureId { get; set; }
        [DataMember(Name = "DemoToolApproved")]
        public string DemoToolApproved { get; set; }
        [DataMember(Name = "AllowServicepackASAExpiry")]
        public string AllowServicepackASAExpiry { get; set; }
        [DataMember(Name = "InstalledbyID")]
        public long InstalledbyID { get; set; }
        [DataMember(Name = "OfflineRegistered")]
        public bool OfflineRegistered { get; set; }
        [DataMember(Name = "FinancialYear")]
        public string FinancialYear { get; set; }
        [DataMember(Name = "InstalledbyMobile")]
        public string InstalledbyMobile { get; set; }
        [DataMember(Name = "InstalledbyCRMCategoryID")]
        public int InstalledbyCRMCategoryID { get; set; }
        [DataMember(Name = "CRMLoginPassword")]
        public string CRMLoginPassword { get; set; }
        [DataMember(Name = "GSTNumber")]
        public string GSTNumber { get; set; }
        [DataMember(Name = "MultiServerClientDetails")]
        public string MultiServerClientDetails { get; set; }
        [DataMember(Name = "ThirdPartySQLAccessID")]
        public string ThirdPartySQLAccessID { get; set; }
        [DataMember(Name = "OTPTagID")]
        public int OTPTagID { get; set; }
        [DataMember(Name = "UserLastAccessDate")]
        public string UserLastAccessDate { get; set; }
        [DataMember(Name = "CurrentVersion")]
        public string CurrentVersion { get; set; }
        [DataMember(Name = "CustomerPriorityRating")]
        public string CustomerPriorityRating { get; set; }
        [DataMember(Name = "TrialAllowMaxDays")]
        public string TrialAllowMaxDays { get; set; }
        [DataMember(Name = "AsaExpiryAllowMaxDays")]
        public string AsaExpiryAllowMaxDays { get; set; }
        /* Head-Office Customer Keyfields */
        [DataMember(Name = "HQParentCustomerId")]
        public long HQParentCustomerId { get; set; }
        /// <summary>
        /// ServerType and HQServerURLPort are ints, so incoming values must be JSON numbers; a
        /// quoted number makes ReadObject throw.
        /// </summary>
        [DataMember(Name = "ServerType")]
        public int ServerType { get; set; }
        [DataMember(Name = "HQServerURL")]
        public string HQServerURL { get; set; }
        [DataMember(Name = "HQServerURLPort")]
        public int HQServerURLPort { get; set; }
        [DataMember(Name = "OutletServerDetail")]
        public string OutletServerDetail { get; set; }
        [DataMember(Name = "HQCompanyId")]
        public int HQCompanyId { get; set; }
        [DataMember(Name = "CustomerBFMSetting")]
        public string CustomerBFMSetting { get; set; }
        [DataMember(Name = "NodeMasterJson")]
        public string NodeMasterJson { get; set; }
        [DataMember(Name = "RecentReleaseVersion")]
        public string RecentReleaseVersion { get; set; }
        [DataMember(Name = "BranchLinkDetail")]
        public string BranchLinkDetail { get; set; }
        [DataMember(Name = "ActiveWebOrderSkewCode ")]
        public string ActiveWebOrderSkewCode { get; set; }
        /// <summary>
        /// As with the other contracts, this constructor is not run during deserialization, so
        /// fields missing from the JSON are left at defaults.
        /// </summary>
        public objActivationResponce() { }
    }
    /// <summary>
    /// One product entry, serialized as a JSON object inside the array that
    /// objActivateProductDetails_To_JSON produces.
    /// </summary>
    [DataContract]
    public class objActivateProductDetails
    {
        [DataMember(Name = "SkewCode")]
        public string SkewCode { get; set; }
        /// <summary>
        /// Qty and UAC are ints, so each is written as a JSON number and must be read back from
        /// one.
        /// </summary>
        [DataMember(Name = "Qty")]
        public int Qty { get; set; }
        [DataMember(Name = "UAC")]
        public int UAC { get; set; }
        [DataMember(Name = "AllowTrialPeriod")]
        public bool AllowTrialPeriod { get; set; }
        [DataMember(Name = "ActiveStatus")]
        public bool ActiveStatus { get; set; }
        public objActivateProductDetails() { }
    }
    /// <summary>
    /// Wrapper giving the product list a named key, so a JSON object of the shape
    /// {"ActivateProductDetails":[...]} maps directly onto it.
    /// </summary>
    [DataContract]
    public class lstActivateProductDetails
    {
        /// <summary>
        /// This Name is the same key that objActivateProductDetails_To_JSON hard-codes in its
        /// wrapper string, and the two must change together.
        /// </summary>
        [DataMember(Name = "ActivateProductDetails")]
        public List<objActivateProductDetails> ActivateProductDetails { get; set; }
        /// <summary>
        /// The list is not initialized here, and deserialization does not run constructors anyway,
        /// so the property is null whenever the key is absent and must be checked before
        /// enumerating.
        /// </summary>
        public lstActivateProductDetails() { }
    }
}
