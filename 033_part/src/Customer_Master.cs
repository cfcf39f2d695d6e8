/*
 * Maps one row of the dbo.Customer_Master table to an object for LINQ to SQL, with one property
 * per column whose Column attribute gives its SQL type, nullability and any key or concurrency
 * role. When LINQ to SQL loads a row it writes straight into the private fields named by each
 * Storage setting, while application code goes through the setters. Every setter compares the new
 * value with the current one, raises PropertyChanging through SendPropertyChanging, assigns, then
 * raises PropertyChanged with its own name. This lets a DataContext copy original values on first
 * change and lets bound views refresh. Conflict detection rests on the rowversion column alone,
 * and both Cus_TsID and the rowversion are read back from the server after each insert and update.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;

/// <summary>
/// Only Name is set on the Table attribute, so LINQ to SQL uses the schema-qualified
/// dbo.Customer_Master in generated SQL and the class name need not match it. Because the class
/// implements INotifyPropertyChanging, a DataContext can copy an entity's original values only when
/// a setter announces a change, instead of keeping a full copy of every loaded customer.
/// </summary>
[System.Data.Linq.Mapping.Table(Name = "dbo.Customer_Master")]
public class Customer_Master : System.ComponentModel.INotifyPropertyChanging, System.ComponentModel.INotifyPropertyChanged
{
    /// <summary>
    /// These are the backing fields named in the Storage settings. LINQ to SQL assigns them
    /// directly when it materializes a row, so loading raises no change events and a freshly loaded
    /// entity is not seen as modified. Until a row or a caller fills them they keep CLR defaults,
    /// and a new instance carries those into an insert: 0 for numbers, false for flags, null for
    /// strings and nullable dates, and DateTime.MinValue for Cus_CreateDt.
    /// </summary>
    private int _Cus_Code;
    /// <summary>
    /// This is one of exactly four string columns mapped without CanBeNull = false and without NOT
    /// NULL. The others are _Cus_Abbre and the two contact e-mail fields near the end. For these
    /// four a null reference is written as SQL NULL.
    /// </summary>
    private string _Cus_Alternatecode;
    private string _Cus_Abbre;
    /// <summary>
    /// The column is NOT NULL, yet the field starts as null like every string field in this class.
    /// Before SubmitChanges inserts a new entity, this field and every other NOT NULL string must
    /// be given a value, even an empty string, or the database rejects the row.
    /// </summary>
    private string _Cus_Name;
    private string _Cus_Street;
    private string _Cus_Address;
    private string _Cus_Place;
    private string _Cus_Location;
    private string _Cus_Landmark;
    private string _Cus_State;
    private string _Cus_Country;
    private string _Cus_Pin;
    private string _Cus_Email;
    private string _Cus_Mobile;
    private string _Cus_OfficePhone1;
    private string _Cus_OfficePhone2;
    private string _Cus_DLNo1;
    private string _Cus_DLNo2;
    private System.Nullable<System.DateTime> _Cus_DLExpDate;
    /// <summary>
    /// SmallInt columns map to short. The C# type therefore already limits these values to
    /// -32768..32767, and no out-of-range integer can reach these columns from this class.
    /// </summary>
    private short _Cus_CstArea;
    /// <summary>
    /// Money columns map to decimal. A C# decimal can hold more digits and a far wider range than
    /// SQL money, which keeps four decimal places.
    /// </summary>
    private decimal _Cus_CstTax;
    private string _Cus_CSTNo;
    private string _Cus_TINNo;
    private string _Cus_FssaiNo;
    private string _Cus_ContactPerson;
    private string _Cus_ContactPersonPhone;
    private string _Cus_BusinessIncharge;
    private string _Cus_BusinessInchargePhone;
    private short _Cus_TransportCode;
    private short _Cus_RepCode;
    private short _Cus_AreaCode;
    private short _Cus_CollectionRepCode;
    private short _Cus_DelyRepCode;
    private decimal _Cus_CrLimit;
    private short _Cus_CrDays;
    private short _Cus_DueBillsAllowed;
    private short _Cus_NoOfDCAllowed;
    private bool _Cus_AllowBill;
    private bool _Cus_AllowSR;
    private bool _Cus_AllowDC;
    private bool _Cus_AllowCreditOrCash;
    private decimal _Cus_RepComm;
    private decimal _Cus_IncreaseRatePerc;
    private decimal _Cus_CreditDiscPerc;
    private decimal _Cus_CashDiscPerc;
    private decimal _Cus_DiscForExciseDuty;
    private short _Cus_Grade;
    private short _Cus_DueDays;
    private bool _Cus_AllowProdDisc;
    private short _Cus_CustCatCode;
    private short _Cus_BankCode;
    private string _Cus_Remarks;
    private short _Cus_CurrencyID;
    private short _Cus_PaymentMode;
    private short _Cus_InvoiceType;
    private short _Cus_CustBillMode;
    private short _Cus_CRNAdjustMode;
    private decimal _Cus_DeductPercInExpDamage;
    private bool _Cus_ActiveMode;
    private decimal _Cus_MaxDiscLimit;
    private decimal _Cus_MinMarginCtrl;
    private short _Cus_DrCode;
    private bool _Cus_DoorDelivery;
    private System.Nullable<System.DateTime> _Cus_DoB;
    private string _Cus_Gender;
    private short _Cus_Age;
    private System.Nullable<System.DateTime> _Cus_AnniversaryDate;
    private string _Cus_CustomerOfficeName;
    private string _Cus_CustomerDesignation;
    private string _Cus_CustomerOfficePhone;
    private string _Cus_SpouseName;
    private System.Nullable<System.DateTime> _Cus_SpouseBirthDate;
    private string _Cus_ChildName;
    private System.Nullable<System.DateTime> _Cus_ChildBirthDate;
    private string _Cus_Child2Name;
    private System.Nullable<System.DateTime> _Cus_Child2BirthDate;
    private short _Cus_LanquageRequest;
    private bool _Cus_ReminderRequired;
    private bool _Cus_PrintOutstandingInBill;
    private string _Cus_WebPassword;
    private bool _Cus_WebBillAutoUpload;
    private bool _Cus_WebShowOffer;
    private bool _Cus_WebShowRate;
    private bool _Cus_WebAutoBill;
    private short _Cus_CompanyID;
    /// <summary>
    /// This DateTime is not nullable, so it defaults to DateTime.MinValue, which is in year 1. SQL
    /// datetime accepts nothing earlier than year 1753, so an entity inserted without setting this
    /// field fails when changes are submitted.
    /// </summary>
    private System.DateTime _Cus_CreateDt;
    private System.Nullable<System.DateTime> _Cus_Ts;
    /// <summary>
    /// The field is a decimal because the identity column is Decimal(18,0). Its values have no
    /// fractional part, have up to 18 digits and are assigned by the server.
    /// </summary>
    private decimal _Cus_TsID;
    /// <summary>
    /// This is a nullable int for a nullable Int column. Its lowercase spelling carries over to the
    /// property and, because the mapping gives no Name, to the column name as well.
    /// </summary>
    private System.Nullable<int> _cus_ledgercode;
    private string _Cus_ContactPersonEmail;
    private string _Cus_BusinessInchargeEmail;
    /// <summary>
    /// Holds the server's rowversion bytes as a Binary. On a new instance it stays null until the
    /// insert returns the value the server generated.
    /// </summary>
    private System.Data.Linq.Binary _Cus_timestamp;
    /// <summary>
    /// The constructor is left empty because LINQ to SQL needs a public parameterless constructor
    /// to create instances while reading rows. Every field keeps its default until a row or a
    /// caller fills it.
    /// </summary>
    public Customer_Master()
    {
    }
    /// <summary>
    /// This is the primary key, and it is not marked IsDbGenerated, so the caller must supply a
    /// value before inserting. LINQ to SQL keys its identity cache on this value, so a query that
    /// returns a key already tracked by the DataContext yields the tracked instance rather than a
    /// new one. No attribute in this class sets Name, so each column name comes from its property
    /// name, and renaming any property renames the column that LINQ to SQL queries.
    /// </summary>
    [Column(Storage = "_Cus_Code", DbType = "Int NOT NULL", IsPrimaryKey = true, UpdateCheck = UpdateCheck.Never)]
    public int Cus_Code
    {
        get
        {
            return this._Cus_Code;
        }
        // LINQ to SQL does not allow the key of an entity it already tracks to be changed;
        // SubmitChanges raises an error for such a change. Assign the key on new instances only.
        set
        {
            // Assigning the current value again does nothing: no events fire and the DataContext
            // does not count the entity as changed. For example, setting Cus_Code to 5 on a loaded
            // row that already holds 5 leaves it unmodified.
            if ((this._Cus_Code != value))
            {
                // PropertyChanging is raised before the field changes so that a listening
                // DataContext can copy the original values while they are still intact. If the
                // assignment ran first, the tracker would record the new value as the original and
                // the update would lose the change.
                this.SendPropertyChanging();
                this._Cus_Code = value;
                // The name passed here must match the property name exactly, because bindings and
                // other listeners match on it. Every setter repeats this pattern with its own
                // string literal, so renaming a property means editing its literal as well.
                this.SendPropertyChanged("Cus_Code");
            }
        }
    }
    /// <summary>
    /// The VarChar(10) length is part of the mapping only. The setter checks no length and does no
    /// trimming, so keeping a value within 10 characters is up to the caller.
    /// </summary>
    [Column(Storage = "_Cus_Alternatecode", DbType = "VarChar(10)", UpdateCheck = UpdateCheck.Never)]
    public string Cus_Alternatecode
    {
        get
        {
            return this._Cus_Alternatecode;
        }
        set
        {
            // For strings, != compares contents, so assigning a different instance that holds the
            // same text raises no events. Changing null to an empty string does count as a change
            // and fires both events.
            if ((this._Cus_Alternatecode != value))
            {
                this.SendPropertyChanging();
                this._Cus_Alternatecode = value;
                this.SendPropertyChanged("Cus_Alternatecode");
            }
        }
    }
    /// <summary>
    /// The column fits at most five characters, so a four-letter code fits but a six-letter one
    /// does not. Nothing here shortens longer input.
    /// </summary>
    [Column(Storage = "_Cus_Abbre", DbType = "VarChar(5)", UpdateCheck = UpdateCheck.Never)]
    public string Cus_Abbre
    {
        get
        {
            return this._Cus_Abbre;
        }
        set
        {
            if ((this._Cus_Abbre != value))
            {
                this.SendPropertyChanging();
                this._Cus_Abbre = value;
                this.SendPropertyChanged("Cus_Abbre");
            }
        }
    }
    /// <summary>
    /// CanBeNull = false tells LINQ to SQL that this member is non-nullable. The setter still
    /// accepts null, so keeping a value here is the caller's job.
    /// </summary>
    [Column(Storage = "_Cus_Name", DbType = "VarChar(60) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
    public string Cus_Name
    {
        get
        {
            return this._Cus_Name;
        }
        set
        {
            if ((this._Cus_Name != value))
            {
                this.SendPropertyChanging();
                this._Cus_Name = value;
                this.SendPropertyChanged("Cus_Name");
            }
        }
    }
    /// <summary>
    /// Street, address, place, location, landmark, state and country share the same VarChar(60) NOT
    /// NULL mapping and the same setter logic. Each holds up to 60 characters, and each must be
    /// non-null on insert.
    /// </summary>
    [Column(Storage = "_Cus_Street", DbType = "VarChar(60) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
    public string Cus_Street
    {
        get
        {
            return this._Cus_Street;
        }
        set
        {
            if ((this._Cus_Street != value))
            {
                this.SendPropertyChanging();
                this._Cus_Street = value;
                this.SendPropertyChanged("Cus_Street");
            }
        }
    }
    [Column(Storage = "_Cus_Address", DbType = "VarChar(60) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
    public string Cus_Address
    {
        get
        {
            return this._Cus_Address;
        }
        set
        {
            if ((this._Cus_Address != value))
            {
                this.SendPropertyChanging();
                this._Cus_Address = value;
                this.SendPropertyChanged("Cus_Address");
            }
        }
    }
    [Column(Storage = "_Cus_Place", DbType = "VarChar(60) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
    public string Cus_Place
    {
        get
        {
            return this._Cus_Place;
        }
        set
        {
            if ((this._Cus_Place != value))
            {
                this.SendPropertyChanging();
                this._Cus_Place = value;
                this.SendPropertyChanged("Cus_Place");
            }
        }
    }
    [Column(Storage = "_Cus_Location", DbType = "VarChar(60) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
    public string Cus_Location
    {
        get
        {
            return this._Cus_Location;
        }
        set
        {
            if ((this._Cus_Location != value))
            {
                this.SendPropertyChanging();
                this._Cus_Location = value;
                this.SendPropertyChanged("Cus_Location");
            }
        }
    }
    [Column(Storage = "_Cus_Landmark", DbType = "VarChar(60) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
    public string Cus_Landmark
    {
        get
        {
            return this._Cus_Landmark;
        }
        set
        {
            if ((this._Cus_Landmark != value))
            {
                this.SendPropertyChanging();
                this._Cus_Landmark = value;
                this.SendPropertyChanged("Cus_Landmark");
            }
        }
    }
    [Column(Storage = "_Cus_State", DbType = "VarChar(60) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
    public string Cus_State
    {
        get
        {
            return this._Cus_State;
        }
        set
        {
            if ((this._Cus_State != value))
            {
                this.SendPropertyChanging();
                this._Cus_State = value;
                this.SendPropertyChanged("Cus_State");
            }
        }
    }
    [Column(Storage = "_Cus_Country", DbType = "VarChar(60) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
    public string Cus_Country
    {
        get
        {
            return this._Cus_Country;
        }
        set
        {
            if ((this._Cus_Country != value))
            {
                this.SendPropertyChanging();
                this._Cus_Country = value;
                this.SendPropertyChanged("Cus_Country");
            }
        }
    }
    /// <summary>
    /// The value is stored as text rather than a number, so leading zeros are kept; for example,
    /// "012345" fits the six-character column unchanged.
    /// </summary>
    [Column(Storage = "_Cus_Pin", DbType = "VarChar(6) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
    public string Cus_Pin
    {
        get
        {
            return this._Cus_Pin;
        }
        set
        {
            if ((this._Cus_Pin != value))
            {
                this.SendPropertyChanging();
                this._Cus_Pin = value;
                this.SendPropertyChanged("Cus_Pin");
            }
        }
    }
    /// <summary>
    /// This e-mail column is required and allows 100 characters, unlike the two contact e-mail
    /// columns at the end, which are VarChar(50) and nullable. No format check happens here.
    /// </summary>
    [Column(Storage = "_Cus_Email", DbType = "VarChar(100) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
    public string Cus_Email
    {
        get
        {
            return this._Cus_Email;
        }
        set
        {
            if ((this._Cus_Email != value))
            {
                this.SendPropertyChanging();
                this._Cus_Email = value;
                this.SendPropertyChanged("Cus_Email");
            }
        }
    }
    /// <summary>
    /// Phone numbers here are free text up to 25 characters, so any spaces, dashes or prefixes are
    /// stored exactly as assigned.
    /// </summary>
    [Column(Storage = "_Cus_Mobile", DbType = "VarChar(25) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
    public string Cus_Mobile
    {
        get
        {
            return this._Cus_Mobile;
        }
        set
        {
            if ((this._Cus_Mobile != value))
            {
                this.SendPropertyChanging();
                this._Cus_Mobile = value;
                this.SendPropertyChanged("Cus_Mobile");
            }
        }
    }
    /// <summary>
    /// The two office numbers are separate required columns. A customer with only one number still
    /// needs a non-null value, such as an empty string, in Cus_OfficePhone2 before insert.
    /// </summary>
    [Column(Storage = "_Cus_OfficePhone1", DbType = "VarChar(40) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
    public string Cus_OfficePhone1
    {
        get
        {
            return this._Cus_OfficePhone1;
        }
        set
        {
            if ((this._Cus_OfficePhone1 != value))
            {
                this.SendPropertyChanging();
                this._Cus_OfficePhone1 = value;
                this.SendPropertyChanged("Cus_OfficePhone1");
            }
        }
    }
    [Column(Storage = "_Cus_OfficePhone2", DbType = "VarChar(40) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
    public string Cus_OfficePhone2
    {
        get
        {
            return this._Cus_OfficePhone2;
        }
        set
        {
            if ((this._Cus_OfficePhone2 != value))
            {
                this.SendPropertyChanging();
                this._Cus_OfficePhone2 = value;
                this.SendPropertyChanged("Cus_OfficePhone2");
            }
        }
    }
    /// <summary>
    /// Cus_DLNo1 and Cus_DLNo2 are both required VarChar(50) columns. There is a single expiry
    /// column, Cus_DLExpDate, and the mapping does not tie it to either number.
    /// </summary>
    [Column(Storage = "_Cus_DLNo1", DbType = "VarChar(50) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
    public string Cus_DLNo1
    {
        get
        {
            return this._Cus_DLNo1;
        }
        set
        {
            if ((this._Cus_DLNo1 != value))
            {
                this.SendPropertyChanging();
                this._Cus_DLNo1 = value;
                this.SendPropertyChanged("Cus_DLNo1");
            }
        }
    }
    [Column(Storage = "_Cus_DLNo2", DbType = "VarChar(50) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
    public string Cus_DLNo2
    {
        get
        {
            return this._Cus_DLNo2;
        }
        set
        {
            if ((this._Cus_DLNo2 != value))
            {
                this.SendPropertyChanging();
                this._Cus_DLNo2 = value;
                this.SendPropertyChanged("Cus_DLNo2");
            }
        }
    }
    /// <summary>
    /// SQL datetime rounds to steps of .000, .003 or .007 seconds. A value read back can therefore
    /// differ in milliseconds from what was assigned; for example, .001 comes back as .000.
    /// </summary>
    [Column(Storage = "_Cus_DLExpDate", DbType = "DateTime", UpdateCheck = UpdateCheck.Never)]
    public System.Nullable<System.DateTime> Cus_DLExpDate
    {
        get
        {
            return this._Cus_DLExpDate;
        }
        set
        {
            // The lifted != on Nullable<DateTime> treats two nulls as equal and a null against a
            // date as different. Clearing a date that is already empty raises nothing, while
            // clearing one that is set raises both events.
            if ((this._Cus_DLExpDate != value))
            {
                this.SendPropertyChanging();
                this._Cus_DLExpDate = value;
                this.SendPropertyChanged("Cus_DLExpDate");
            }
        }
    }
    [Column(Storage = "_Cus_CstArea", DbType = "SmallInt NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public short Cus_CstArea
    {
        get
        {
            return this._Cus_CstArea;
        }
        set
        {
            if ((this._Cus_CstArea != value))
            {
                this.SendPropertyChanging();
                this._Cus_CstArea = value;
                this.SendPropertyChanged("Cus_CstArea");
            }
        }
    }
    /// <summary>
    /// Only four decimal places survive a round trip through a money column. A value such as
    /// 12.34567 stays exact in memory but does not come back unchanged after the entity is
    /// reloaded.
    /// </summary>
    [Column(Storage = "_Cus_CstTax", DbType = "Money NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public decimal Cus_CstTax
    {
        get
        {
            return this._Cus_CstTax;
        }
        set
        {
            // Decimal equality is numeric and ignores trailing zeros. Assigning 5.00m over 5.0m
            // therefore counts as no change, and no events fire.
            if ((this._Cus_CstTax != value))
            {
                this.SendPropertyChanging();
                this._Cus_CstTax = value;
                this.SendPropertyChanged("Cus_CstTax");
            }
        }
    }
    [Column(Storage = "_Cus_CSTNo", DbType = "VarChar(15) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
    public string Cus_CSTNo
    {
        get
        {
            return this._Cus_CSTNo;
        }
        set
        {
            if ((this._Cus_CSTNo != value))
            {
                this.SendPropertyChanging();
                this._Cus_CSTNo = value;
                this.SendPropertyChanged("Cus_CSTNo");
            }
        }
    }
    [Column(Storage = "_Cus_TINNo", DbType = "VarChar(15) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
    public string Cus_TINNo
    {
        get
        {
            return this._Cus_TINNo;
        }
        set
        {
            if ((this._Cus_TINNo != value))
            {
                this.SendPropertyChanging();
                this._Cus_TINNo = value;
                this.SendPropertyChanged("Cus_TINNo");
            }
        }
    }
    [Column(Storage = "_Cus_FssaiNo", DbType = "VarChar(20) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
    public string Cus_FssaiNo
    {
        get
        {
            return this._Cus_FssaiNo;
        }
        set
        {
            if ((this._Cus_FssaiNo != value))
            {
                this.SendPropertyChanging();
                this._Cus_FssaiNo = value;
                this.SendPropertyChanged("Cus_FssaiNo");
            }
        }
    }
    /// <summary>
    /// Each contact person and business-incharge has a required name and phone column here, while
    /// the matching e-mail columns at the end of the class are optional.
    /// </summary>
    [Column(Storage = "_Cus_ContactPerson", DbType = "VarChar(50) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
    public string Cus_ContactPerson
    {
        get
        {
            return this._Cus_ContactPerson;
        }
        set
        {
            if ((this._Cus_ContactPerson != value))
            {
                this.SendPropertyChanging();
                this._Cus_ContactPerson = value;
                this.SendPropertyChanged("Cus_ContactPerson");
            }
        }
    }
    [Column(Storage = "_Cus_ContactPersonPhone", DbType = "VarChar(25) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
    public string Cus_ContactPersonPhone
    {
        get
        {
            return this._Cus_ContactPersonPhone;
        }
        set
        {
            if ((this._Cus_ContactPersonPhone != value))
            {
                this.SendPropertyChanging();
                this._Cus_ContactPersonPhone = value;
                this.SendPropertyChanged("Cus_ContactPersonPhone");
            }
        }
    }
    [Column(Storage = "_Cus_BusinessIncharge", DbType = "VarChar(50) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
    public string Cus_BusinessIncharge
    {
        get
        {
            return this._Cus_BusinessIncharge;
        }
        set
        {
            if ((this._Cus_BusinessIncharge != value))
            {
                this.SendPropertyChanging();
                this._Cus_BusinessIncharge = value;
                this.SendPropertyChanged("Cus_BusinessIncharge");
            }
        }
    }
    [Column(Storage = "_Cus_BusinessInchargePhone", DbType = "VarChar(25) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
    public string Cus_BusinessInchargePhone
    {
        get
        {
            return this._Cus_BusinessInchargePhone;
        }
        set
        {
            if ((this._Cus_BusinessInchargePhone != value))
            {
                this.SendPropertyChanging();
                this._Cus_BusinessInchargePhone = value;
                this.SendPropertyChanged("Cus_BusinessInchargePhone");
            }
        }
    }
    /// <summary>
    /// This code and the rep, area, collection and delivery codes below are plain SmallInt values.
    /// The class declares no Association, so anything keyed by these codes must be looked up with a
    /// separate query.
    /// </summary>
    [Column(Storage = "_Cus_TransportCode", DbType = "SmallInt NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public short Cus_TransportCode
    {
        get
        {
            return this._Cus_TransportCode;
        }
        set
        {
            if ((this._Cus_TransportCode != value))
            {
                this.SendPropertyChanging();
                this._Cus_TransportCode = value;
                this.SendPropertyChanged("Cus_TransportCode");
            }
        }
    }
    [Column(Storage = "_Cus_RepCode", DbType = "SmallInt NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public short Cus_RepCode
    {
        get
        {
            return this._Cus_RepCode;
        }
        set
        {
            if ((this._Cus_RepCode != value))
            {
                this.SendPropertyChanging();
                this._Cus_RepCode = value;
                this.SendPropertyChanged("Cus_RepCode");
            }
        }
    }
    [Column(Storage = "_Cus_AreaCode", DbType = "SmallInt NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public short Cus_AreaCode
    {
        get
        {
            return this._Cus_AreaCode;
        }
        set
        {
            if ((this._Cus_AreaCode != value))
            {
                this.SendPropertyChanging();
                this._Cus_AreaCode = value;
                this.SendPropertyChanged("Cus_AreaCode");
            }
        }
    }
    [Column(Storage = "_Cus_CollectionRepCode", DbType = "SmallInt NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public short Cus_CollectionRepCode
    {
        get
        {
            return this._Cus_CollectionRepCode;
        }
        set
        {
            if ((this._Cus_CollectionRepCode != value))
            {
                this.SendPropertyChanging();
                this._Cus_CollectionRepCode = value;
                this.SendPropertyChanged("Cus_CollectionRepCode");
            }
        }
    }
    [Column(Storage = "_Cus_DelyRepCode", DbType = "SmallInt NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public short Cus_DelyRepCode
    {
        get
        {
            return this._Cus_DelyRepCode;
        }
        set
        {
            if ((this._Cus_DelyRepCode != value))
            {
                this.SendPropertyChanging();
                this._Cus_DelyRepCode = value;
                this.SendPropertyChanged("Cus_DelyRepCode");
            }
        }
    }
    /// <summary>
    /// The credit limit starts at 0 on a new instance. The setter accepts negative values as
    /// readily as positive ones, and nothing in this class relates it to Cus_CrDays or to the
    /// due-bill counts.
    /// </summary>
    [Column(Storage = "_Cus_CrLimit", DbType = "Money NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public decimal Cus_CrLimit
    {
        get
        {
            return this._Cus_CrLimit;
        }
        set
        {
            if ((this._Cus_CrLimit != value))
            {
                this.SendPropertyChanging();
                this._Cus_CrLimit = value;
                this.SendPropertyChanged("Cus_CrLimit");
            }
        }
    }
    [Column(Storage = "_Cus_CrDays", DbType = "SmallInt NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public short Cus_CrDays
    {
        get
        {
            return this._Cus_CrDays;
        }
        set
        {
            if ((this._Cus_CrDays != value))
            {
                this.SendPropertyChanging();
                this._Cus_CrDays = value;
                this.SendPropertyChanged("Cus_CrDays");
            }
        }
    }
    /// <summary>
    /// Cus_DueBillsAllowed and Cus_NoOfDCAllowed are stored limits only. Nothing here compares them
    /// with a customer's existing bills or DCs.
    /// </summary>
    [Column(Storage = "_Cus_DueBillsAllowed", DbType = "SmallInt NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public short Cus_DueBillsAllowed
    {
        get
        {
            return this._Cus_DueBillsAllowed;
        }
        set
        {
            if ((this._Cus_DueBillsAllowed != value))
            {
                this.SendPropertyChanging();
                this._Cus_DueBillsAllowed = value;
                this.SendPropertyChanged("Cus_DueBillsAllowed");
            }
        }
    }
    [Column(Storage = "_Cus_NoOfDCAllowed", DbType = "SmallInt NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public short Cus_NoOfDCAllowed
    {
        get
        {
            return this._Cus_NoOfDCAllowed;
        }
        set
        {
            if ((this._Cus_NoOfDCAllowed != value))
            {
                this.SendPropertyChanging();
                this._Cus_NoOfDCAllowed = value;
                this.SendPropertyChanged("Cus_NoOfDCAllowed");
            }
        }
    }
    /// <summary>
    /// Bit NOT NULL maps to bool, so a new entity inserts false for every flag it has not set. The
    /// same applies to Cus_AllowSR, Cus_AllowDC, Cus_AllowCreditOrCash and the other flags below.
    /// </summary>
    [Column(Storage = "_Cus_AllowBill", DbType = "Bit NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public bool Cus_AllowBill
    {
        get
        {
            return this._Cus_AllowBill;
        }
        set
        {
            if ((this._Cus_AllowBill != value))
            {
                this.SendPropertyChanging();
                this._Cus_AllowBill = value;
                this.SendPropertyChanged("Cus_AllowBill");
            }
        }
    }
    [Column(Storage = "_Cus_AllowSR", DbType = "Bit NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public bool Cus_AllowSR
    {
        get
        {
            return this._Cus_AllowSR;
        }
        set
        {
            if ((this._Cus_AllowSR != value))
            {
                this.SendPropertyChanging();
                this._Cus_AllowSR = value;
                this.SendPropertyChanged("Cus_AllowSR");
            }
        }
    }
    [Column(Storage = "_Cus_AllowDC", DbType = "Bit NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public bool Cus_AllowDC
    {
        get
        {
            return this._Cus_AllowDC;
        }
        set
        {
            if ((this._Cus_AllowDC != value))
            {
                this.SendPropertyChanging();
                this._Cus_AllowDC = value;
                this.SendPropertyChanged("Cus_AllowDC");
            }
        }
    }
    [Column(Storage = "_Cus_AllowCreditOrCash", DbType = "Bit NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public bool Cus_AllowCreditOrCash
    {
        get
        {
            return this._Cus_AllowCreditOrCash;
        }
        set
        {
            if ((this._Cus_AllowCreditOrCash != value))
            {
                this.SendPropertyChanging();
                this._Cus_AllowCreditOrCash = value;
                this.SendPropertyChanged("Cus_AllowCreditOrCash");
            }
        }
    }
    [Column(Storage = "_Cus_RepComm", DbType = "Money NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public decimal Cus_RepComm
    {
        get
        {
            return this._Cus_RepComm;
        }
        set
        {
            if ((this._Cus_RepComm != value))
            {
                this.SendPropertyChanging();
                this._Cus_RepComm = value;
                this.SendPropertyChanged("Cus_RepComm");
            }
        }
    }
    /// <summary>
    /// This rate is stored as money like the discount values around it, so it keeps four decimal
    /// places. The setter applies no bounds, so negative values or values above any expected scale
    /// pass through unchanged.
    /// </summary>
    [Column(Storage = "_Cus_IncreaseRatePerc", DbType = "Money NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public decimal Cus_IncreaseRatePerc
    {
        get
        {
            return this._Cus_IncreaseRatePerc;
        }
        set
        {
            if ((this._Cus_IncreaseRatePerc != value))
            {
                this.SendPropertyChanging();
                this._Cus_IncreaseRatePerc = value;
                this.SendPropertyChanged("Cus_IncreaseRatePerc");
            }
        }
    }
    [Column(Storage = "_Cus_CreditDiscPerc", DbType = "Money NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public decimal Cus_CreditDiscPerc
    {
        get
        {
            return this._Cus_CreditDiscPerc;
        }
        set
        {
            if ((this._Cus_CreditDiscPerc != value))
            {
                this.SendPropertyChanging();
                this._Cus_CreditDiscPerc = value;
                this.SendPropertyChanged("Cus_CreditDiscPerc");
            }
        }
    }
    [Column(Storage = "_Cus_CashDiscPerc", DbType = "Money NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public decimal Cus_CashDiscPerc
    {
        get
        {
            return this._Cus_CashDiscPerc;
        }
        set
        {
            if ((this._Cus_CashDiscPerc != value))
            {
                this.SendPropertyChanging();
                this._Cus_CashDiscPerc = value;
                this.SendPropertyChanged("Cus_CashDiscPerc");
            }
        }
    }
    [Column(Storage = "_Cus_DiscForExciseDuty", DbType = "Money NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public decimal Cus_DiscForExciseDuty
    {
        get
        {
            return this._Cus_DiscForExciseDuty;
        }
        set
        {
            if ((this._Cus_DiscForExciseDuty != value))
            {
                this.SendPropertyChanging();
                this._Cus_DiscForExciseDuty = value;
                this.SendPropertyChanged("Cus_DiscForExciseDuty");
            }
        }
    }
    [Column(Storage = "_Cus_Grade", DbType = "SmallInt NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public short Cus_Grade
    {
        get
        {
            return this._Cus_Grade;
        }
        set
        {
            if ((this._Cus_Grade != value))
            {
                this.SendPropertyChanging();
                this._Cus_Grade = value;
                this.SendPropertyChanged("Cus_Grade");
            }
        }
    }
    [Column(Storage = "_Cus_DueDays", DbType = "SmallInt NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public short Cus_DueDays
    {
        get
        {
            return this._Cus_DueDays;
        }
        set
        {
            if ((this._Cus_DueDays != value))
            {
                this.SendPropertyChanging();
                this._Cus_DueDays = value;
                this.SendPropertyChanged("Cus_DueDays");
            }
        }
    }
    [Column(Storage = "_Cus_AllowProdDisc", DbType = "Bit NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public bool Cus_AllowProdDisc
    {
        get
        {
            return this._Cus_AllowProdDisc;
        }
        set
        {
            if ((this._Cus_AllowProdDisc != value))
            {
                this.SendPropertyChanging();
                this._Cus_AllowProdDisc = value;
                this.SendPropertyChanged("Cus_AllowProdDisc");
            }
        }
    }
    [Column(Storage = "_Cus_CustCatCode", DbType = "SmallInt NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public short Cus_CustCatCode
    {
        get
        {
            return this._Cus_CustCatCode;
        }
        set
        {
            if ((this._Cus_CustCatCode != value))
            {
                this.SendPropertyChanging();
                this._Cus_CustCatCode = value;
                this.SendPropertyChanged("Cus_CustCatCode");
            }
        }
    }
    [Column(Storage = "_Cus_BankCode", DbType = "SmallInt NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public short Cus_BankCode
    {
        get
        {
            return this._Cus_BankCode;
        }
        set
        {
            if ((this._Cus_BankCode != value))
            {
                this.SendPropertyChanging();
                this._Cus_BankCode = value;
                this.SendPropertyChanged("Cus_BankCode");
            }
        }
    }
    /// <summary>
    /// At VarChar(200) this is the widest string column in the class. As with the others, the
    /// setter does not enforce the length.
    /// </summary>
    [Column(Storage = "_Cus_Remarks", DbType = "VarChar(200) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
    public string Cus_Remarks
    {
        get
        {
            return this._Cus_Remarks;
        }
        set
        {
            if ((this._Cus_Remarks != value))
            {
                this.SendPropertyChanging();
                this._Cus_Remarks = value;
                this.SendPropertyChanged("Cus_Remarks");
            }
        }
    }
    /// <summary>
    /// This is a short code, not an amount. The money columns in this class carry no currency of
    /// their own.
    /// </summary>
    [Column(Storage = "_Cus_CurrencyID", DbType = "SmallInt NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public short Cus_CurrencyID
    {
        get
        {
            return this._Cus_CurrencyID;
        }
        set
        {
            if ((this._Cus_CurrencyID != value))
            {
                this.SendPropertyChanging();
                this._Cus_CurrencyID = value;
                this.SendPropertyChanged("Cus_CurrencyID");
            }
        }
    }
    /// <summary>
    /// Cus_PaymentMode, Cus_InvoiceType, Cus_CustBillMode and Cus_CRNAdjustMode are raw SmallInt
    /// values with no enum in this class. The class gives no meaning to any particular number, and
    /// a new entity inserts 0 for each.
    /// </summary>
    [Column(Storage = "_Cus_PaymentMode", DbType = "SmallInt NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public short Cus_PaymentMode
    {
        get
        {
            return this._Cus_PaymentMode;
        }
        set
        {
            if ((this._Cus_PaymentMode != value))
            {
                this.SendPropertyChanging();
                this._Cus_PaymentMode = value;
                this.SendPropertyChanged("Cus_PaymentMode");
            }
        }
    }
    [Column(Storage = "_Cus_InvoiceType", DbType = "SmallInt NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public short Cus_InvoiceType
    {
        get
        {
            return this._Cus_InvoiceType;
        }
        set
        {
            if ((this._Cus_InvoiceType != value))
            {
                this.SendPropertyChanging();
                this._Cus_InvoiceType = value;
                this.SendPropertyChanged("Cus_InvoiceType");
            }
        }
    }
    [Column(Storage = "_Cus_CustBillMode", DbType = "SmallInt NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public short Cus_CustBillMode
    {
        get
        {
            return this._Cus_CustBillMode;
        }
        set
        {
            if ((this._Cus_CustBillMode != value))
            {
                this.SendPropertyChanging();
                this._Cus_CustBillMode = value;
                this.SendPropertyChanged("Cus_CustBillMode");
            }
        }
    }
    [Column(Storage = "_Cus_CRNAdjustMode", DbType = "SmallInt NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public short Cus_CRNAdjustMode
    {
        get
        {
            return this._Cus_CRNAdjustMode;
        }
        set
        {
            if ((this._Cus_CRNAdjustMode != value))
            {
                this.SendPropertyChanging();
                this._Cus_CRNAdjustMode = value;
                this.SendPropertyChanged("Cus_CRNAdjustMode");
            }
        }
    }
    [Column(Storage = "_Cus_DeductPercInExpDamage", DbType = "Money NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public decimal Cus_DeductPercInExpDamage
    {
        get
        {
            return this._Cus_DeductPercInExpDamage;
        }
        set
        {
            if ((this._Cus_DeductPercInExpDamage != value))
            {
                this.SendPropertyChanging();
                this._Cus_DeductPercInExpDamage = value;
                this.SendPropertyChanged("Cus_DeductPercInExpDamage");
            }
        }
    }
    /// <summary>
    /// This is a plain flag. Nothing in the mapping filters out rows where it is false, so a query
    /// that wants only active customers must test it explicitly.
    /// </summary>
    [Column(Storage = "_Cus_ActiveMode", DbType = "Bit NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public bool Cus_ActiveMode
    {
        get
        {
            return this._Cus_ActiveMode;
        }
        set
        {
            if ((this._Cus_ActiveMode != value))
            {
                this.SendPropertyChanging();
                this._Cus_ActiveMode = value;
                this.SendPropertyChanged("Cus_ActiveMode");
            }
        }
    }
    /// <summary>
    /// No check links this limit to the discount columns above. The setter accepts any decimal,
    /// including values beyond money's maximum of about 922 trillion such as 1e15, and these fail
    /// only when submitted.
    /// </summary>
    [Column(Storage = "_Cus_MaxDiscLimit", DbType = "Money NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public decimal Cus_MaxDiscLimit
    {
        get
        {
            return this._Cus_MaxDiscLimit;
        }
        set
        {
            if ((this._Cus_MaxDiscLimit != value))
            {
                this.SendPropertyChanging();
                this._Cus_MaxDiscLimit = value;
                this.SendPropertyChanged("Cus_MaxDiscLimit");
            }
        }
    }
    [Column(Storage = "_Cus_MinMarginCtrl", DbType = "Money NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public decimal Cus_MinMarginCtrl
    {
        get
        {
            return this._Cus_MinMarginCtrl;
        }
        set
        {
            if ((this._Cus_MinMarginCtrl != value))
            {
                this.SendPropertyChanging();
                this._Cus_MinMarginCtrl = value;
                this.SendPropertyChanged("Cus_MinMarginCtrl");
            }
        }
    }
    [Column(Storage = "_Cus_DrCode", DbType = "SmallInt NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public short Cus_DrCode
    {
        get
        {
            return this._Cus_DrCode;
        }
        set
        {
            if ((this._Cus_DrCode != value))
            {
                this.SendPropertyChanging();
                this._Cus_DrCode = value;
                this.SendPropertyChanged("Cus_DrCode");
            }
        }
    }
    [Column(Storage = "_Cus_DoorDelivery", DbType = "Bit NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public bool Cus_DoorDelivery
    {
        get
        {
            return this._Cus_DoorDelivery;
        }
        set
        {
            if ((this._Cus_DoorDelivery != value))
            {
                this.SendPropertyChanging();
                this._Cus_DoorDelivery = value;
                this.SendPropertyChanged("Cus_DoorDelivery");
            }
        }
    }
    /// <summary>
    /// Cus_Age is a separate stored column and is not computed from this date anywhere in the
    /// class. The two can disagree unless callers keep them in step.
    /// </summary>
    [Column(Storage = "_Cus_DoB", DbType = "DateTime", UpdateCheck = UpdateCheck.Never)]
    public System.Nullable<System.DateTime> Cus_DoB
    {
        get
        {
            return this._Cus_DoB;
        }
        set
        {
            if ((this._Cus_DoB != value))
            {
                this.SendPropertyChanging();
                this._Cus_DoB = value;
                this.SendPropertyChanged("Cus_DoB");
            }
        }
    }
    [Column(Storage = "_Cus_Gender", DbType = "VarChar(10) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
    public string Cus_Gender
    {
        get
        {
            return this._Cus_Gender;
        }
        set
        {
            if ((this._Cus_Gender != value))
            {
                this.SendPropertyChanging();
                this._Cus_Gender = value;
                this.SendPropertyChanged("Cus_Gender");
            }
        }
    }
    /// <summary>
    /// A short allows any value from -32768 to 32767 here; the class puts no tighter range on it.
    /// </summary>
    [Column(Storage = "_Cus_Age", DbType = "SmallInt NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public short Cus_Age
    {
        get
        {
            return this._Cus_Age;
        }
        set
        {
            if ((this._Cus_Age != value))
            {
                this.SendPropertyChanging();
                this._Cus_Age = value;
                this.SendPropertyChanged("Cus_Age");
            }
        }
    }
    [Column(Storage = "_Cus_AnniversaryDate", DbType = "DateTime", UpdateCheck = UpdateCheck.Never)]
    public System.Nullable<System.DateTime> Cus_AnniversaryDate
    {
        get
        {
            return this._Cus_AnniversaryDate;
        }
        set
        {
            if ((this._Cus_AnniversaryDate != value))
            {
                this.SendPropertyChanging();
                this._Cus_AnniversaryDate = value;
                this.SendPropertyChanged("Cus_AnniversaryDate");
            }
        }
    }
    [Column(Storage = "_Cus_CustomerOfficeName", DbType = "VarChar(50) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
    public string Cus_CustomerOfficeName
    {
        get
        {
            return this._Cus_CustomerOfficeName;
        }
        set
        {
            if ((this._Cus_CustomerOfficeName != value))
            {
                this.SendPropertyChanging();
                this._Cus_CustomerOfficeName = value;
                this.SendPropertyChanged("Cus_CustomerOfficeName");
            }
        }
    }
    [Column(Storage = "_Cus_CustomerDesignation", DbType = "VarChar(50) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
    public string Cus_CustomerDesignation
    {
        get
        {
            return this._Cus_CustomerDesignation;
        }
        set
        {
            if ((this._Cus_CustomerDesignation != value))
            {
                this.SendPropertyChanging();
                this._Cus_CustomerDesignation = value;
                this.SendPropertyChanged("Cus_CustomerDesignation");
            }
        }
    }
    [Column(Storage = "_Cus_CustomerOfficePhone", DbType = "VarChar(25) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
    public string Cus_CustomerOfficePhone
    {
        get
        {
            return this._Cus_CustomerOfficePhone;
        }
        set
        {
            if ((this._Cus_CustomerOfficePhone != value))
            {
                this.SendPropertyChanging();
                this._Cus_CustomerOfficePhone = value;
                this.SendPropertyChanged("Cus_CustomerOfficePhone");
            }
        }
    }
    [Column(Storage = "_Cus_SpouseName", DbType = "VarChar(50) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
    public string Cus_SpouseName
    {
        get
        {
            return this._Cus_SpouseName;
        }
        set
        {
            if ((this._Cus_SpouseName != value))
            {
                this.SendPropertyChanging();
                this._Cus_SpouseName = value;
                this.SendPropertyChanged("Cus_SpouseName");
            }
        }
    }
    /// <summary>
    /// In this group the names are NOT NULL strings and the dates are nullable. A missing spouse or
    /// child is therefore stored as an empty name alongside a null date.
    /// </summary>
    [Column(Storage = "_Cus_SpouseBirthDate", DbType = "DateTime", UpdateCheck = UpdateCheck.Never)]
    public System.Nullable<System.DateTime> Cus_SpouseBirthDate
    {
        get
        {
            return this._Cus_SpouseBirthDate;
        }
        set
        {
            if ((this._Cus_SpouseBirthDate != value))
            {
                this.SendPropertyChanging();
                this._Cus_SpouseBirthDate = value;
                this.SendPropertyChanged("Cus_SpouseBirthDate");
            }
        }
    }
    [Column(Storage = "_Cus_ChildName", DbType = "VarChar(50) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
    public string Cus_ChildName
    {
        get
        {
            return this._Cus_ChildName;
        }
        set
        {
            if ((this._Cus_ChildName != value))
            {
                this.SendPropertyChanging();
                this._Cus_ChildName = value;
                this.SendPropertyChanged("Cus_ChildName");
            }
        }
    }
    [Column(Storage = "_Cus_ChildBirthDate", DbType = "DateTime", UpdateCheck = UpdateCheck.Never)]
    public System.Nullable<System.DateTime> Cus_ChildBirthDate
    {
        get
        {
            return this._Cus_ChildBirthDate;
        }
        set
        {
            if ((this._Cus_ChildBirthDate != value))
            {
                this.SendPropertyChanging();
                this._Cus_ChildBirthDate = value;
                this.SendPropertyChanged("Cus_ChildBirthDate");
            }
        }
    }
    [Column(Storage = "_Cus_Child2Name", DbType = "VarChar(50) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
    public string Cus_Child2Name
    {
        get
        {
            return this._Cus_Child2Name;
        }
        set
        {
            if ((this._Cus_Child2Name != value))
            {
                this.SendPropertyChanging();
                this._Cus_Child2Name = value;
                this.SendPropertyChanged("Cus_Child2Name");
            }
        }
    }
    [Column(Storage = "_Cus_Child2BirthDate", DbType = "DateTime", UpdateCheck = UpdateCheck.Never)]
    public System.Nullable<System.DateTime> Cus_Child2BirthDate
    {
        get
        {
            return this._Cus_Child2BirthDate;
        }
        set
        {
            if ((this._Cus_Child2BirthDate != value))
            {
                this.SendPropertyChanging();
                this._Cus_Child2BirthDate = value;
                this.SendPropertyChanged("Cus_Child2BirthDate");
            }
        }
    }
    [Column(Storage = "_Cus_LanquageRequest", DbType = "SmallInt NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public short Cus_LanquageRequest
    {
        get
        {
            return this._Cus_LanquageRequest;
        }
        set
        {
            if ((this._Cus_LanquageRequest != value))
            {
                this.SendPropertyChanging();
                this._Cus_LanquageRequest = value;
                this.SendPropertyChanged("Cus_LanquageRequest");
            }
        }
    }
    [Column(Storage = "_Cus_ReminderRequired", DbType = "Bit NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public bool Cus_ReminderRequired
    {
        get
        {
            return this._Cus_ReminderRequired;
        }
        set
        {
            if ((this._Cus_ReminderRequired != value))
            {
                this.SendPropertyChanging();
                this._Cus_ReminderRequired = value;
                this.SendPropertyChanged("Cus_ReminderRequired");
            }
        }
    }
    [Column(Storage = "_Cus_PrintOutstandingInBill", DbType = "Bit NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public bool Cus_PrintOutstandingInBill
    {
        get
        {
            return this._Cus_PrintOutstandingInBill;
        }
        set
        {
            if ((this._Cus_PrintOutstandingInBill != value))
            {
                this.SendPropertyChanging();
                this._Cus_PrintOutstandingInBill = value;
                this.SendPropertyChanged("Cus_PrintOutstandingInBill");
            }
        }
    }
    [Column(Storage = "_Cus_WebPassword", DbType = "VarChar(25) NOT NULL", CanBeNull = false, UpdateCheck = UpdateCheck.Never)]
    public string Cus_WebPassword
    {
        get
        {
            return this._Cus_WebPassword;
        }
        set
        {
            if ((this._Cus_WebPassword != value))
            {
                this.SendPropertyChanging();
                this._Cus_WebPassword = value;
                this.SendPropertyChanged("Cus_WebPassword");
            }
        }
    }
    [Column(Storage = "_Cus_WebBillAutoUpload", DbType = "Bit NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public bool Cus_WebBillAutoUpload
    {
        get
        {
            return this._Cus_WebBillAutoUpload;
        }
        set
        {
            if ((this._Cus_WebBillAutoUpload != value))
            {
                this.SendPropertyChanging();
                this._Cus_WebBillAutoUpload = value;
                this.SendPropertyChanged("Cus_WebBillAutoUpload");
            }
        }
    }
    [Column(Storage = "_Cus_WebShowOffer", DbType = "Bit NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public bool Cus_WebShowOffer
    {
        get
        {
            return this._Cus_WebShowOffer;
        }
        set
        {
            if ((this._Cus_WebShowOffer != value))
            {
                this.SendPropertyChanging();
                this._Cus_WebShowOffer = value;
                this.SendPropertyChanged("Cus_WebShowOffer");
            }
        }
    }
    [Column(Storage = "_Cus_WebShowRate", DbType = "Bit NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public bool Cus_WebShowRate
    {
        get
        {
            return this._Cus_WebShowRate;
        }
        set
        {
            if ((this._Cus_WebShowRate != value))
            {
                this.SendPropertyChanging();
                this._Cus_WebShowRate = value;
                this.SendPropertyChanged("Cus_WebShowRate");
            }
        }
    }
    [Column(Storage = "_Cus_WebAutoBill", DbType = "Bit NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public bool Cus_WebAutoBill
    {
        get
        {
            return this._Cus_WebAutoBill;
        }
        set
        {
            if ((this._Cus_WebAutoBill != value))
            {
                this.SendPropertyChanging();
                this._Cus_WebAutoBill = value;
                this.SendPropertyChanged("Cus_WebAutoBill");
            }
        }
    }
    /// <summary>
    /// Every row carries a company number, and LINQ to SQL adds no condition on it by itself. Code
    /// that works one company at a time must filter on this column in its queries.
    /// </summary>
    [Column(Storage = "_Cus_CompanyID", DbType = "SmallInt NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public short Cus_CompanyID
    {
        get
        {
            return this._Cus_CompanyID;
        }
        set
        {
            if ((this._Cus_CompanyID != value))
            {
                this.SendPropertyChanging();
                this._Cus_CompanyID = value;
                this.SendPropertyChanged("Cus_CompanyID");
            }
        }
    }
    /// <summary>
    /// This column is not generated by the server in this mapping. The value is sent on insert
    /// exactly as assigned, and a later change is written on update like any other column.
    /// </summary>
    [Column(Storage = "_Cus_CreateDt", DbType = "DateTime NOT NULL", UpdateCheck = UpdateCheck.Never)]
    public System.DateTime Cus_CreateDt
    {
        get
        {
            return this._Cus_CreateDt;
        }
        set
        {
            if ((this._Cus_CreateDt != value))
            {
                this.SendPropertyChanging();
                this._Cus_CreateDt = value;
                this.SendPropertyChanged("Cus_CreateDt");
            }
        }
    }
    /// <summary>
    /// This is an ordinary nullable DateTime, not a concurrency token. Only Cus_timestamp is marked
    /// IsVersion, so changes here are written without any version comparison.
    /// </summary>
    [Column(Storage = "_Cus_Ts", DbType = "DateTime", UpdateCheck = UpdateCheck.Never)]
    public System.Nullable<System.DateTime> Cus_Ts
    {
        get
        {
            return this._Cus_Ts;
        }
        set
        {
            if ((this._Cus_Ts != value))
            {
                this.SendPropertyChanging();
                this._Cus_Ts = value;
                this.SendPropertyChanged("Cus_Ts");
            }
        }
    }
    /// <summary>
    /// IsDbGenerated leaves this member out of the INSERT so the IDENTITY column supplies the
    /// value. AutoSync.Always then reads that value back into the storage field after the insert
    /// and after every update, so anything code assigns before inserting is replaced. It is not the
    /// key; identity tracking depends on Cus_Code alone.
    /// </summary>
    [Column(Storage = "_Cus_TsID", AutoSync = AutoSync.Always, DbType = "Decimal(18,0) NOT NULL IDENTITY", IsDbGenerated = true, UpdateCheck = UpdateCheck.Never)]
    public decimal Cus_TsID
    {
        get
        {
            return this._Cus_TsID;
        }
        set
        {
            if ((this._Cus_TsID != value))
            {
                this.SendPropertyChanging();
                this._Cus_TsID = value;
                this.SendPropertyChanged("Cus_TsID");
            }
        }
    }
    /// <summary>
    /// A null here maps to SQL NULL and means no value is stored. 0 is a different, stored value.
    /// </summary>
    [Column(Storage = "_cus_ledgercode", DbType = "Int", UpdateCheck = UpdateCheck.Never)]
    public System.Nullable<int> cus_ledgercode
    {
        get
        {
            return this._cus_ledgercode;
        }
        set
        {
            // With lifted comparison, null != 0 is true, so changing the field from null to 0
            // raises both events and marks the entity changed.
            if ((this._cus_ledgercode != value))
            {
                this.SendPropertyChanging();
                this._cus_ledgercode = value;
                this.SendPropertyChanged("cus_ledgercode");
            }
        }
    }
    [Column(Storage = "_Cus_ContactPersonEmail", DbType = "VarChar(50)", UpdateCheck = UpdateCheck.Never)]
    public string Cus_ContactPersonEmail
    {
        get
        {
            return this._Cus_ContactPersonEmail;
        }
        set
        {
            if ((this._Cus_ContactPersonEmail != value))
            {
                this.SendPropertyChanging();
                this._Cus_ContactPersonEmail = value;
                this.SendPropertyChanged("Cus_ContactPersonEmail");
            }
        }
    }
    [Column(Storage = "_Cus_BusinessInchargeEmail", DbType = "VarChar(50)", UpdateCheck = UpdateCheck.Never)]
    public string Cus_BusinessInchargeEmail
    {
        get
        {
            return this._Cus_BusinessInchargeEmail;
        }
        set
        {
            if ((this._Cus_BusinessInchargeEmail != value))
            {
                this.SendPropertyChanging();
                this._Cus_BusinessInchargeEmail = value;
                this.SendPropertyChanged("Cus_BusinessInchargeEmail");
            }
        }
    }
    /// <summary>
    /// IsVersion makes this rowversion the concurrency check. UPDATE and DELETE statements include
    /// its loaded value in the WHERE clause, and if another writer has changed the row since, no
    /// row matches and SubmitChanges raises ChangeConflictException. Because a version member
    /// exists, UpdateCheck.Never on the other columns has no effect on conflict detection.
    /// AutoSync.Always refreshes this value after each insert and update, so the next submit
    /// compares against the current version.
    /// </summary>
    [Column(Storage = "_Cus_timestamp", AutoSync = AutoSync.Always, DbType = "rowversion NOT NULL", CanBeNull = false, IsDbGenerated = true, IsVersion = true, UpdateCheck = UpdateCheck.Never)]
    public System.Data.Linq.Binary Cus_timestamp
    {
        get
        {
            return this._Cus_timestamp;
        }
        set
        {
            // Assigning an older rowversion here, for example when copying values from a detached
            // object, makes the next update compare against that older value and so report a
            // conflict if the row has since changed.
            if ((this._Cus_timestamp != value))
            {
                this.SendPropertyChanging();
                this._Cus_timestamp = value;
                this.SendPropertyChanged("Cus_timestamp");
            }
        }
    }
    /// <summary>
    /// A DataContext subscribes to this event to copy original values on first change. When no
    /// handler is attached, SendPropertyChanging does nothing.
    /// </summary>
    public event System.ComponentModel.PropertyChangingEventHandler PropertyChanging;
    /// <summary>
    /// This event carries the property name, so bindings and other listeners can refresh just the
    /// value that changed.
    /// </summary>
    public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    /// <summary>
    /// Passes one shared args object whose PropertyName is empty, so listeners learn that some
    /// property is about to change but not which one. Because setters call this only after their
    /// equality check, it fires only for real changes. Since the method is protected virtual, a
    /// subclass can override it and every setter will then route through the override.
    /// </summary>
    protected virtual void SendPropertyChanging()
    {
        // When no handler is attached the event field is null, and raising the event is skipped.
        if ((this.PropertyChanging != null))
        {
            this.PropertyChanging(this, emptyChangingEventArgs);
        }
    }
    /// <summary>
    /// Unlike the changing notification, this builds a new args object on each call because each
    /// call carries a different property name.
    /// </summary>
    protected virtual void SendPropertyChanged(string propertyName)
    {
        if ((this.PropertyChanged != null))
        {
            // By the time this runs the field already holds the new value, so a handler that reads
            // the property sees the updated data.
            this.PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
    /// <summary>
    /// This single args object is created once for the type and reused by every instance and every
    /// setter call, which saves an allocation per change. It exposes only a read-only PropertyName,
    /// so sharing it needs no copying.
    /// </summary>
    private static System.ComponentModel.PropertyChangingEventArgs emptyChangingEventArgs = new System.ComponentModel.PropertyChangingEventArgs(String.Empty);
}
