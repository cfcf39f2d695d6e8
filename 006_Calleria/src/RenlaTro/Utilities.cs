/*
 * Holds data-contract types that describe records exchanged as JSON or XML: one flat record for a
 * registered store server, plus paired types for country, state, district, area, product and tax
 * data. Each paired type has an item class and a list wrapper. The wrapper's single property names
 * the array key, so a payload like {"TaxMasterData":[...]} maps to a listTaxMaster holding
 * objTaxMaster items. Every serialized key is set by a DataMember attribute, and Json.NET honours
 * these attributes as well as the DataContract serializers do. No type here has logic, so all
 * validation and conversion is left to whoever reads these objects.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace RenlaTro
{
#region CLOUD STORE SERVER

    /// <summary>
    /// With DataContract on the class, only members marked DataMember are serialized, and the Name
    /// given is the wire key. Renaming a C# property therefore leaves the JSON key unchanged, while
    /// editing the Name string changes the contract.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class objStoreServerRegister
    {
        [System.Runtime.Serialization.DataMember(Name = "css_id")]
        public int css_id { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "css_storeserver_id")]
        public int css_storeserver_id { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "css_port")]
        public int css_port { get; set; }

        /// <summary>
        /// The IP is kept as a plain string and is not parsed, so a malformed address passes
        /// through unchecked.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "css_serverip")]
        public string css_serverip { get; set; }

        /// <summary>
        /// This member is an int, not a host string, so a JSON string value here will not bind as
        /// text.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "css_host_without_port")]
        public int css_host_without_port { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "css_contact_person")]
        public string css_contact_person { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "css_mobile")]
        public string css_mobile { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "css_email")]
        public string css_email { get; set; }

        /// <summary>
        /// Dates stay strings exactly as received; no format is enforced and nothing here compares
        /// or sorts them.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "css_createddate")]
        public string css_createddate { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "css_modifydate")]
        public string css_modifydate { get; set; }

        /// <summary>
        /// The sss_ members describe a second server in the same flat record, so one payload
        /// carries both the css_ and the sss_ sets of fields.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "sss_id")]
        public int sss_id { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "sss_name")]
        public string sss_name { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "sss_address")]
        public string sss_address { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "sss_address1")]
        public string sss_address1 { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "sss_area_code")]
        public int sss_area_code { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "sss_dm_id")]
        public int sss_dm_id { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "sss_sm_id")]
        public int sss_sm_id { get; set; }

        /// <summary>
        /// sss_cm_id is an int, while objCountryMaster.cm_id is a string, so matching the two needs
        /// a conversion, for example 5 against "5".
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "sss_cm_id")]
        public int sss_cm_id { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "sss_serverip")]
        public string sss_serverip { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "sss_port")]
        public int sss_port { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "sss_host_without_port")]
        public int sss_host_without_port { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "sss_contact_person")]
        public string sss_contact_person { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "sss_mobile")]
        public string sss_mobile { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "sss_email")]
        public string sss_email { get; set; }

        /// <summary>
        /// The groups value is one string; nothing in this type splits it into separate codes.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "sss_area_code_groups")]
        public string sss_area_code_groups { get; set; }

        /// <summary>
        /// These int members default to 0 when their key is missing, and Json.NET fails on an
        /// explicit null for a non-nullable int.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "sss_registered")]
        public int sss_registered { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "sss_active")]
        public int sss_active { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "sss_css_refrence_id")]
        public int sss_css_refrence_id { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "sss_css_refrence_type")]
        public string sss_css_refrence_type { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "sss_createddate")]
        public string sss_createddate { get; set; }

        [System.Runtime.Serialization.DataMember(Name = "sss_modifydate")]
        public string sss_modifydate { get; set; }
    }
#endregion

#region CountryMaster

    [System.Runtime.Serialization.DataContract]
    public class objCountryMaster
    {
        /// <summary>
        /// The id is a string here, so a JSON number such as 3 is read by Json.NET as the text "3".
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "cm_id")]
        public string cm_id { get; set; }
        [System.Runtime.Serialization.DataMember(Name = "cm_name")]
        public string cm_name { get; set; }
        [System.Runtime.Serialization.DataMember(Name = "cm_sm_id_groups")]
        public string cm_sm_id_groups { get; set; }
    }

    [System.Runtime.Serialization.DataContract]
    public class listCountryMaster
    {
        /// <summary>
        /// The list is null when the key is absent, and an empty list when the payload has an empty
        /// array, so callers must check for null before iterating.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "CountryMasterData")]
        public List<objCountryMaster> CountryMasterData { get; set; }
    }

#endregion

#region SateMaster

    [System.Runtime.Serialization.DataContract]
    public class objSateMaster
    {
        [System.Runtime.Serialization.DataMember(Name = "sm_id")]
        public string sm_id { get; set; }
        [System.Runtime.Serialization.DataMember(Name = "sm_name")]
        public string sm_name { get; set; }
        /// <summary>
        /// Like the other groups members, this holds one unsplit string.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "sm_dm_id_groups")]
        public string sm_dm_id_groups { get; set; }
    }

    [System.Runtime.Serialization.DataContract]
    public class listSateMaster
    {
        [System.Runtime.Serialization.DataMember(Name = "SateMasterData")]
        public List<objSateMaster> SateMasterData { get; set; }
    }

#endregion

#region DistrictMaster

    /// <summary>
    /// This type uses the same three keys as objSateMaster (sm_id, sm_name, sm_dm_id_groups), so a
    /// district payload must use those sm_ keys to fill it.
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public class objDistrictMaster
    {
        [System.Runtime.Serialization.DataMember(Name = "sm_id")]
        public string sm_id { get; set; }
        [System.Runtime.Serialization.DataMember(Name = "sm_name")]
        public string sm_name { get; set; }
        [System.Runtime.Serialization.DataMember(Name = "sm_dm_id_groups")]
        public string sm_dm_id_groups { get; set; }
    }

    [System.Runtime.Serialization.DataContract]
    public class listDistrictMaster
    {
        /// <summary>
        /// The wrapper key DistrictMasterData differs from the state wrapper's key, even though the
        /// item shapes match.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "DistrictMasterData")]
        public List<objDistrictMaster> DistrictMasterData { get; set; }
    }

#endregion

#region AreaMaster

    [System.Runtime.Serialization.DataContract]
    public class objAreaMaster
    {
        /// <summary>
        /// All area members are strings, including the code, pincode and ids. Numeric values arrive
        /// as text, and a leading zero in a pincode sent as a string is kept.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "area_code")]
        public string area_code { get; set; }
        [System.Runtime.Serialization.DataMember(Name = "area_name")]
        public string area_name { get; set; }
        [System.Runtime.Serialization.DataMember(Name = "area_city")]
        public string area_city { get; set; }
        [System.Runtime.Serialization.DataMember(Name = "area_district")]
        public string area_district { get; set; }
        [System.Runtime.Serialization.DataMember(Name = "area_state")]
        public string area_state { get; set; }
        [System.Runtime.Serialization.DataMember(Name = "area_pincode")]
        public string area_pincode { get; set; }
        /// <summary>
        /// The creation date is a raw string, in the same way as the other date members in this
        /// document.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "area_createdt")]
        public string area_createdt { get; set; }
        [System.Runtime.Serialization.DataMember(Name = "area_companyid")]
        public string area_companyid { get; set; }
        [System.Runtime.Serialization.DataMember(Name = "area_dm_id")]
        public string area_dm_id { get; set; }
        [System.Runtime.Serialization.DataMember(Name = "area_status")]
        public string area_status { get; set; }

    }

    [System.Runtime.Serialization.DataContract]
    public class listAreaMaster
    {
        /// <summary>
        /// The list may be null, empty or filled, following the same rules as the other wrapper
        /// lists.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "AreaMasterData")]
        public List<objAreaMaster> AreaMasterData { get; set; }
    }

#endregion

#region ProductMaster

    [System.Runtime.Serialization.DataContract]
    public class objProductMaster
    {
        /// <summary>
        /// Only Prod_Code is mapped. By default Json.NET ignores any other keys in a product
        /// object, so extra product fields are silently dropped.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "Prod_Code")]
        public int Prod_Code { get; set; }

    }

    [System.Runtime.Serialization.DataContract]
    public class listProductMaster
    {
        /// <summary>
        /// The list is null if the key is absent, so check for null before reading items.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "ProductMasterData")]
        public List<objProductMaster> ProductMasterData { get; set; }
    }

#endregion

#region TaxMaster

    [System.Runtime.Serialization.DataContract]
    public class objTaxMaster
    {
        /// <summary>
        /// tax_code is an int, unlike the string ids of the area, state and country types.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "tax_code")]
        public int tax_code { get; set; }
        [System.Runtime.Serialization.DataMember(Name = "tax_description")]
        public string tax_description { get; set; }
        [System.Runtime.Serialization.DataMember(Name = "tax_printdesc")]
        public string tax_printdesc { get; set; }
        [System.Runtime.Serialization.DataMember(Name = "tax_type")]
        public string tax_type { get; set; }
        [System.Runtime.Serialization.DataMember(Name = "tax_taxfor")]
        public string tax_taxfor { get; set; }
        /// <summary>
        /// The rate members are decimal, so base-ten values such as 0.1 are held exactly rather
        /// than rounded as they would be in a double.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "tax_vat")]
        public decimal tax_vat { get; set; }
        [System.Runtime.Serialization.DataMember(Name = "tax_servicetax")]
        public decimal tax_servicetax { get; set; }
        [System.Runtime.Serialization.DataMember(Name = "tax_addltax")]
        public decimal tax_addltax { get; set; }
        [System.Runtime.Serialization.DataMember(Name = "tax_eddeductperc")]
        public decimal tax_eddeductperc { get; set; }
        [System.Runtime.Serialization.DataMember(Name = "tax_exciseduty")]
        public decimal tax_exciseduty { get; set; }
        [System.Runtime.Serialization.DataMember(Name = "tax_cess")]
        public decimal tax_cess { get; set; }
        [System.Runtime.Serialization.DataMember(Name = "tax_educess")]
        public decimal tax_educess { get; set; }
        /// <summary>
        /// tax_activemode is an int; any meaning given to its values comes from elsewhere.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "tax_activemode")]
        public int tax_activemode { get; set; }
        [System.Runtime.Serialization.DataMember(Name = "tax_companyid")]
        public int tax_companyid { get; set; }
        /// <summary>
        /// Note the capital letters in this key. DataMember names are matched exactly by
        /// DataContract serializers, so tax_createdt would not fill this property there.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "tax_CreateDt")]
        public string tax_CreateDt { get; set; }
    }

    [System.Runtime.Serialization.DataContract]
    public class listTaxMaster
    {
        /// <summary>
        /// This wrapper follows the same pattern as the others: it holds a null, empty or filled
        /// list of tax records under the TaxMasterData key.
        /// </summary>
        [System.Runtime.Serialization.DataMember(Name = "TaxMasterData")]
        public List<objTaxMaster> TaxMasterData { get; set; }
    }
    #endregion
}
