/*
 * Defines data contracts for company details, login users and a password check. Each is a property
 * bag with no logic, which a serializer fills or writes by the keys in its DataMember names. Three
 * of the classes map their Message property to the key ErrorMessage, so code and wire use
 * different names for the same value.
 */
using System.Web;
using System.Runtime.Serialization;

namespace ObsaRen
{
    [DataContract]
    public class objCompanyList
    {
        [DataMember(Name = "cmp_id")]
        public int cmp_id { get; set; }

        [DataMember(Name = "cmp_name")]
        public string cmp_name { get; set; }

        [DataMember(Name = "cmp_street")]
        public string cmp_street { get; set; }

        [DataMember(Name = "cmp_address")]
        public string cmp_address { get; set; }

        [DataMember(Name = "cmp_place")]
        public string cmp_place { get; set; }

        [DataMember(Name = "cmp_city")]
        public string cmp_city { get; set; }

        [DataMember(Name = "cmp_state")]
        public string cmp_state { get; set; }

        [DataMember(Name = "cmp_pincode")]
        public string cmp_pincode { get; set; }

        [DataMember(Name = "cmp_mobileno")]
        public string cmp_mobileno { get; set; }

        [DataMember(Name = "cmp_OfficePhone1")]
        public string cmp_OfficePhone1 { get; set; }

        [DataMember(Name = "cmp_OfficePhone2")]
        public string cmp_OfficePhone2 { get; set; }

        [DataMember(Name = "cmp_gstno")]
        public string cmp_gstno { get; set; }
        
        [DataMember(Name = "cmp_activemode")]
        public bool cmp_activemode { get; set; }

        [DataMember(Name = "SessionEnabled")]
        public bool SessionEnabled { get; set; }

        [DataMember(Name = "Error")]
        public bool Error { get; set; }

        /// <summary>
        /// The wire key is ErrorMessage while the property is Message. Renaming the property leaves
        /// the wire format unchanged, but changing Name alters the key that clients send and read.
        /// </summary>
        [DataMember(Name = "ErrorMessage")]
        public string Message { get; set; }
    }

    /// <summary>
    /// accesscompany is held as a string while companyid is an int, so the format of its contents
    /// is set only by the code that fills and reads it.
    /// </summary>
    [DataContract]
    public class objApplicationCounterLoginUsers
    {
        [DataMember(Name = "companyid")]
        public int companyid { get; set; }

        [DataMember(Name = "RoleId")]
        public int RoleId { get; set; }
        
        [DataMember(Name = "um_name")]
        public string um_name { get; set; }

        [DataMember(Name = "um_id")]
        public int um_id { get; set; }
        
        [DataMember(Name = "um_password")]
        public string um_password { get; set; }
        
        [DataMember(Name = "accesscompany")]
        public string accesscompany { get; set; }

        [DataMember(Name = "tag")]
        public int tag { get; set; }
    }

    /// <summary>
    /// Its keys are PascalCase, unlike the lower-case keys of objApplicationCounterLoginUsers. A
    /// payload meant for that class fills only RoleId here, because companyid and CompanyId, and
    /// the user name and password keys, differ, and missing members keep their defaults.
    /// </summary>
    [DataContract]
    public class objApplicationLoginUsers
    {
        [DataMember(Name = "CompanyId")]
        public int CompanyId { get; set; }

        [DataMember(Name = "RoleId")]
        public int RoleId { get; set; }
        
        [DataMember(Name = "UserName")]
        public string UserName { get; set; }

        [DataMember(Name = "Password")]
        public string Password { get; set; }

        [DataMember(Name = "Error")]
        public bool Error { get; set; }

        [DataMember(Name = "ErrorMessage")]
        public string Message { get; set; }
    }

    /// <summary>
    /// EcryptedPasswrod is used as both property and key exactly as spelled, so a client sending
    /// any other spelling leaves it null.
    /// </summary>
    [DataContract]
    public class objPasswordVerification
    {
        [DataMember(Name = "EcryptedPasswrod")]
        public string EcryptedPasswrod { get; set; }

        [DataMember(Name = "Password")]
        public string Password { get; set; }

        [DataMember(Name = "ErrorMessage")]
        public string Message { get; set; }
    }

}
