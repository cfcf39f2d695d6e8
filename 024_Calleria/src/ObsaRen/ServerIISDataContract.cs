/*
 * Declares the JSON shapes exchanged with the server service: company, login, password, tender,
 * rack and device-registration records. With [DataContract] on each class, serializers that honor
 * it, Json.NET included, map only the [DataMember] properties and use each Name as the JSON key.
 * The wire names, not the C# property names, must therefore match the server. The classes hold no
 * logic; several reply types carry an error flag and message beside their data.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace ObsaRen
{
    /// <summary>
    /// Error and Message travel in the same object as the company fields, so one type carries both
    /// data and reply status.
    /// </summary>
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
        /// The property is Message but the JSON key is ErrorMessage; renaming either side breaks
        /// the mapping.
        /// </summary>
        [DataMember(Name = "ErrorMessage")]
        public string Message { get; set; }        
    }
    /// <summary>
    /// Its keys are mostly lower case, unlike objApplicationLoginUsers, so the two user shapes are
    /// not interchangeable on the wire.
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
    /// Login credentials with company and role, using the same Error and ErrorMessage pairing as
    /// objCompanyList.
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

    [DataContract]
    public class objPasswordVerification
    {
        /// <summary>
        /// The JSON key keeps the exact spelling EcryptedPasswrod, so the server side must use the
        /// same spelling.
        /// </summary>
        [DataMember(Name = "EcryptedPasswrod")]
        public string EcryptedPasswrod { get; set; }
        [DataMember(Name = "Password")]
        public string Password { get; set; }
        [DataMember(Name = "ErrorMessage")]
        public string Message { get; set; }
    }

    /// <summary>
    /// One tender entry: bill identifiers, the amount per payment type, and card, cheque and
    /// other-tender details. Amounts are decimal, so they keep exact base-10 values; ChequeDate
    /// travels as text and no format is enforced here.
    /// </summary>
    [DataContract]
    public class objTender
    {
        [DataMember(Name = "seqno")]
        public int seqno { get; set; }
        [DataMember(Name = "tranyear")]
        public string tranyear { get; set; }
        [DataMember(Name = "companyid")]
        public int companyid { get; set; }
        [DataMember(Name = "tenderuserid")]
        public int tenderuserid { get; set; }



        /// <summary>
        /// Status here is Success, the reverse sense of the Error flag used by the other types.
        /// </summary>
        [DataMember(Name = "Success")]
        public bool Success { get; set; }
        [DataMember(Name = "Message")]
        public string Message { get; set; }


        [DataMember(Name = "CashAmount")]
        public decimal CashAmount { get; set; }
        [DataMember(Name = "CreditCardAmount")]
        public decimal CreditCardAmount { get; set; }
        [DataMember(Name = "CreditAmount")]
        public decimal CreditAmount { get; set; }
        [DataMember(Name = "ChequeAmount")]
        public decimal ChequeAmount { get; set; }
        [DataMember(Name = "CouponAmount")]
        public decimal CouponAmount { get; set; }
        [DataMember(Name = "CCServiceTaxPerc")]
        public decimal CCServiceTaxPerc { get; set; }
        [DataMember(Name = "CCServiceTaxAmt")]
        public decimal CCServiceTaxAmt { get; set; }
        //CreditCard

        [DataMember(Name = "CardNo")]
        public string CardNo { get; set; }
        [DataMember(Name = "CreditCardNetAmount")]
        public decimal CreditCardNetAmount { get; set; }

        //Cheque
        [DataMember(Name = "BankName")]
        public string BankName { get; set; }
        [DataMember(Name = "ChequeNo")]
        public string ChequeNo { get; set; }
        [DataMember(Name = "ChequeDate")]
        public string ChequeDate { get; set; }

        //others
        [DataMember(Name = "OthTenderCode")]
        public int OthTenderCode { get; set; }
        [DataMember(Name = "OthTenderAmount")]
        public decimal OthTenderAmount { get; set; }
        [DataMember(Name = "ReturnTenderAmt")]
        public decimal ReturnTenderAmt { get; set; }
        [DataMember(Name = "LoyaltyAmount")]
        public decimal LoyaltyAmount { get; set; }

    }
    /// <summary>
    /// A company's racks for one device; RackList nests objRackList items as a JSON array.
    /// </summary>
    [DataContract]
    public class objCompanyRackList
    {
        [DataMember(Name = "DeviceId")]
        public string DeviceId { get; set; }
        [DataMember(Name = "cmp_id")]
        public int cmp_id { get; set; }
        [DataMember(Name = "cmp_name")]
        public string cmp_name { get; set; }
        /// <summary>
        /// A reply without the RackList key leaves this null, not an empty list.
        /// </summary>
        [DataMember(Name = "RackList")]
        public List<objRackList> RackList { get; set; }        
    }
    [DataContract]
    public class objRackList
    {
        [DataMember(Name = "rack_id")]
        public int rack_id { get; set; }
        [DataMember(Name = "rack_name")]
        public string rack_name { get; set; }
        [DataMember(Name = "rack_parentrackid")]
        public int rack_parentrackid { get; set; }
        [DataMember(Name = "device_mapped")]
        public bool device_mapped { get; set; }
    }
    /// <summary>
    /// Device registration record. RackIds is one string, whereas objCompanyRackList carries racks
    /// as a list of objects, so any set of racks travels inside that single string.
    /// </summary>
    [DataContract]
    public class objRegisterDevice
    {
        [DataMember(Name = "DeviceId")]
        public string DeviceId { get; set; }
        [DataMember(Name = "DeviceName")]
        public string DeviceName { get; set; }
        [DataMember(Name = "CompanyID")]
        public int CompanyID { get; set; }
        [DataMember(Name = "CompanyName")]
        public string CompanyName { get; set; }
        [DataMember(Name = "RackIds")]
        public string RackIds { get; set; }
        [DataMember(Name = "ShowLogin")]
        public bool ShowLogin { get; set; }
        [DataMember(Name = "URL")]
        public string URL { get; set; }
        [DataMember(Name = "BrowserAccessURL")]
        public string BrowserAccessURL { get; set; }
        [DataMember(Name = "LoginURL")]
        public string LoginURL { get; set; }

        [DataMember(Name = "Message")]
        public string Message { get; set; }
        [DataMember(Name = "Error")]
        public bool Error { get; set; }
        [DataMember(Name = "Registered")]
        public bool Registered { get; set; }
        [DataMember(Name = "Modifieddata")]
        public bool Modifieddata { get; set; }

    }
}
