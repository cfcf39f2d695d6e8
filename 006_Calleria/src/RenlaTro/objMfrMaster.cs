/*
 * Declares two serialization contracts. objMfrMaster is a flat record of Mfr_ and mfr_ values,
 * each held in a private backing field behind a plain get/set property. listMfrMaster carries a
 * list of those records. Only members marked DataMember travel over the wire, each under the
 * explicit Name in its attribute. No property validates, trims or converts its input: whatever a
 * caller or a deserializer sets is returned unchanged, and unset members keep the type default of
 * 0 for int and null for string.
 */
namespace RenlaTro
{
    using System.Collections.Generic;

    /// <summary>
    /// With this attribute present, serialization is opt-in: a new property must carry
    /// DataMemberAttribute or it is silently left out of the payload. No member gives an Order, so
    /// DataContractSerializer writes members in ordinal name order rather than declaration order,
    /// which puts the lowercase mfr_ members after all the Mfr_ members.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public class objMfrMaster
    {
        /// <summary>
        /// Backing field for Mfr_Code. Int members like this one read as 0 when the incoming
        /// payload omits them, so a real 0 cannot be told apart from an absent value.
        /// </summary>
        int _Mfr_Code;
        /// <summary>
        /// The Name argument fixes the wire name independently of the C# identifier. Renaming the
        /// property keeps the contract, but editing this string breaks every client or stored
        /// payload that uses the old name. Names are matched case-sensitively.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Mfr_Code")]
        public int Mfr_Code
        {
            get { return _Mfr_Code; }
            set { _Mfr_Code = value; }
        }
        /// <summary>
        /// String members default to null rather than empty when absent, so callers that call
        /// methods such as Trim on them need to handle null.
        /// </summary>
        string _Mfr_Abbre;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Mfr_Abbre")]
        public string Mfr_Abbre
        {
            get { return _Mfr_Abbre; }
            set { _Mfr_Abbre = value; }
        }
                string _Mfr_ShortName;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Mfr_ShortName")]
        public string Mfr_ShortName
        {
            get { return _Mfr_ShortName; }
            set { _Mfr_ShortName = value; }
        }
        string _Mfr_Name;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Mfr_Name")]
        public string Mfr_Name
        {
            get { return _Mfr_Name; }
            set { _Mfr_Name = value; }
        }
        string _Mfr_Street;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Mfr_Street")]
        public string Mfr_Street
        {
            get { return _Mfr_Street; }
            set { _Mfr_Street = value; }
        }
        string _Mfr_Address;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Mfr_Address")]
        public string Mfr_Address
        {
            get { return _Mfr_Address; }
            set { _Mfr_Address = value; }
        }
        string _Mfr_Place;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Mfr_Place")]
        public string Mfr_Place
        {
            get { return _Mfr_Place; }
            set { _Mfr_Place = value; }
        }
        string _Mfr_Location;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Mfr_Location")]
        public string Mfr_Location
        {
            get { return _Mfr_Location; }
            set { _Mfr_Location = value; }
        }
        string _Mfr_Landmark;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Mfr_Landmark")]
        public string Mfr_Landmark
        {
            get { return _Mfr_Landmark; }
            set { _Mfr_Landmark = value; }
        }
        string _Mfr_State;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Mfr_State")]
        public string Mfr_State
        {
            get { return _Mfr_State; }
            set { _Mfr_State = value; }
        }
        string _Mfr_Country;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Mfr_Country")]
        public string Mfr_Country
        {
            get { return _Mfr_Country; }
            set { _Mfr_Country = value; }
        }
        string _Mfr_Pin;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Mfr_Pin")]
        public string Mfr_Pin
        {
            get { return _Mfr_Pin; }
            set { _Mfr_Pin = value; }
        }
        string _Mfr_Mobile;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Mfr_Mobile")]
        public string Mfr_Mobile
        {
            get { return _Mfr_Mobile; }
            set { _Mfr_Mobile = value; }
        }
        string _Mfr_Email;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Mfr_Email")]
        public string Mfr_Email
        {
            get { return _Mfr_Email; }
            set { _Mfr_Email = value; }
        }
        string _Mfr_OfficePhone1;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Mfr_OfficePhone1")]
        public string Mfr_OfficePhone1
        {
            get { return _Mfr_OfficePhone1; }
            set { _Mfr_OfficePhone1 = value; }
        }
        string _Mfr_OfficePhone2;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Mfr_OfficePhone2")]
        public string Mfr_OfficePhone2
        {
            get { return _Mfr_OfficePhone2; }
            set { _Mfr_OfficePhone2 = value; }
        }
        /// <summary>
        /// The two numbered slots are separate members rather than a collection, so a third value
        /// would need a new field, property and DataMember name.
        /// </summary>
        string _Mfr_DLNo1;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Mfr_DLNo1")]
        public string Mfr_DLNo1
        {
            get { return _Mfr_DLNo1; }
            set { _Mfr_DLNo1 = value; }
        }
        string _Mfr_DLNo2;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Mfr_DLNo2")]
        public string Mfr_DLNo2
        {
            get { return _Mfr_DLNo2; }
            set { _Mfr_DLNo2 = value; }
        }
        /// <summary>
        /// Held as a string, so no date parsing or format check happens here. The text is whatever
        /// the sender supplied, and any comparison with another date has to parse it first.
        /// </summary>
        string _Mfr_DLExpDate;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Mfr_DLExpDate")]
        public string Mfr_DLExpDate
        {
            get { return _Mfr_DLExpDate; }
            set { _Mfr_DLExpDate = value; }
        }
        string _Mfr_CSTNo;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Mfr_CSTNo")]
        public string Mfr_CSTNo
        {
            get { return _Mfr_CSTNo; }
            set { _Mfr_CSTNo = value; }
        }
        string _Mfr_TINNo;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Mfr_TINNo")]
        public string Mfr_TINNo
        {
            get { return _Mfr_TINNo; }
            set { _Mfr_TINNo = value; }
        }



        string _Mfr_FssaiNo;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Mfr_FssaiNo")]
        public string Mfr_FssaiNo
        {
            get { return _Mfr_FssaiNo; }
            set { _Mfr_FssaiNo = value; }
        }
        string _Mfr_ContactPerson;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Mfr_ContactPerson")]
        public string Mfr_ContactPerson
        {
            get { return _Mfr_ContactPerson; }
            set { _Mfr_ContactPerson = value; }
        }
        string _Mfr_ContactPersonPhone;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Mfr_ContactPersonPhone")]
        public string Mfr_ContactPersonPhone
        {
            get { return _Mfr_ContactPersonPhone; }
            set { _Mfr_ContactPersonPhone = value; }
        }
        string _Mfr_ContactPersonEmail;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Mfr_ContactPersonEmail")]
        public string Mfr_ContactPersonEmail
        {
            get { return _Mfr_ContactPersonEmail; }
            set { _Mfr_ContactPersonEmail = value; }
        }
        string _Mfr_BusinessIncharge;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Mfr_BusinessIncharge")]
        public string Mfr_BusinessIncharge
        {
            get { return _Mfr_BusinessIncharge; }
            set { _Mfr_BusinessIncharge = value; }
        }
        string _Mfr_BusinessInchargePhone;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Mfr_BusinessInchargePhone")]
        public string Mfr_BusinessInchargePhone
        {
            get { return _Mfr_BusinessInchargePhone; }
            set { _Mfr_BusinessInchargePhone = value; }
        }
        string _Mfr_BusinessInchargeEmail;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Mfr_BusinessInchargeEmail")]
        public string Mfr_BusinessInchargeEmail
        {
            get { return _Mfr_BusinessInchargeEmail; }
            set { _Mfr_BusinessInchargeEmail = value; }
        }
        /// <summary>
        /// Identifier members such as this carry no reference check; nothing here confirms that the
        /// number exists anywhere else.
        /// </summary>
        int _Mfr_GodownID;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Mfr_GodownID")]
        public int Mfr_GodownID
        {
            get { return _Mfr_GodownID; }
            set { _Mfr_GodownID = value; }
        }
        string _Mfr_RackNo;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Mfr_RackNo")]
        public string Mfr_RackNo
        {
            get { return _Mfr_RackNo; }
            set { _Mfr_RackNo = value; }
        }
        string _Mfr_BillSerial;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Mfr_BillSerial")]
        public string Mfr_BillSerial
        {
            get { return _Mfr_BillSerial; }
            set { _Mfr_BillSerial = value; }
        }
        /// <summary>
        /// Int counters such as this accept negative values; nothing here enforces a lower bound.
        /// </summary>
        int _Mfr_MinOrderDays;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Mfr_MinOrderDays")]
        public int Mfr_MinOrderDays
        {
            get { return _Mfr_MinOrderDays; }
            set { _Mfr_MinOrderDays = value; }
        }
        int _Mfr_MainDivision;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Mfr_MainDivision")]
        public int Mfr_MainDivision
        {
            get { return _Mfr_MainDivision; }
            set { _Mfr_MainDivision = value; }
        }
        /// <summary>
        /// Mode and permission values are ints, not booleans, and no setter restricts them, so any
        /// integer round-trips through this contract. Code that reads them decides how non-zero
        /// values are treated.
        /// </summary>
        int _Mfr_ActiveMode;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Mfr_ActiveMode")]
        public int Mfr_ActiveMode
        {
            get { return _Mfr_ActiveMode; }
            set { _Mfr_ActiveMode = value; }
        }
        int _Mfr_AllowReplace;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Mfr_AllowReplace")]
        public int Mfr_AllowReplace
        {
            get { return _Mfr_AllowReplace; }
            set { _Mfr_AllowReplace = value; }
        }
        int _Mfr_AllowBill;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Mfr_AllowBill")]
        public int Mfr_AllowBill
        {
            get { return _Mfr_AllowBill; }
            set { _Mfr_AllowBill = value; }
        }
        int _Mfr_CompanyID;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Mfr_CompanyID")]
        public int Mfr_CompanyID
        {
            get { return _Mfr_CompanyID; }
            set { _Mfr_CompanyID = value; }
        }
        /// <summary>
        /// Like Mfr_DLExpDate, a date carried as plain text. Sorting these values as strings
        /// matches chronological order only if every writer uses the same fixed-width format.
        /// </summary>
        string _Mfr_CreateDt;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Mfr_CreateDt")]
        public string Mfr_CreateDt
        {
            get { return _Mfr_CreateDt; }
            set { _Mfr_CreateDt = value; }
        }

         int _Mfr_type;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Mfr_type")]
        public int Mfr_type
        {
            get { return _Mfr_type; }
            set { _Mfr_type = value; }
        }

         /// <summary>
         /// These last members use a lowercase mfr_ prefix in both the property name and the wire
         /// name, so a payload written with Mfr_ capitalisation will not bind to them.
         /// </summary>
         string _mfr_autoBasedon;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "mfr_autoBasedon")]
        public string mfr_autoBasedon
        {
            get { return _mfr_autoBasedon; }
            set { _mfr_autoBasedon = value; }
        }
         string _mfr_mailDay;
        [System.Runtime.Serialization.DataMemberAttribute(Name = "mfr_mailDay")]
        public string mfr_mailDay
        {
            get { return _mfr_mailDay; }
            set { _mfr_mailDay = value; }
        }

    }
    /// <summary>
    /// Wrapper that gives the list its own named member, MfrMasterData, so a collection of records
    /// can be sent as a single contract object.
    /// </summary>
    [System.Runtime.Serialization.DataContractAttribute()]
    public class listMfrMaster
    {
        /// <summary>
        /// Not initialised. A new listMfrMaster returns null from MfrMasterData until a list is
        /// assigned, and a payload without the member also deserializes to null, so readers should
        /// check for null before iterating.
        /// </summary>
        List<objMfrMaster> _MfrMasterData;
        [System.Runtime.Serialization.DataMemberAttribute(Name="MfrMasterData")]
        public List<objMfrMaster> MfrMasterData
        {
            // Returns the stored list itself, not a copy, so adding items through the getter
            // changes the wrapper's contents.
            get { return _MfrMasterData; }
            set { _MfrMasterData = value; }
        }

    }

}
