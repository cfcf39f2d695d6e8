/*
 * Holds release details and contact details as static members for display. The release fields are
 * readonly, while each contact field is a public writable static that is also reached through a
 * property reading and writing the same field. A value set either way is therefore seen everywhere
 * for the rest of the process.
 */
using CalleriaSoft.Common;
using CalleriaSoft.Utilities;

public static class aboutCalleria
{
    //Please update the below date values while preparing the release version
    public static readonly string ReleaseVersion ="3002.23";
    public static readonly string ReleaseDate = "15 October 2022";
    public static readonly string companyName = "Calleria Software Technologies Pvt Ltd";
    public static readonly string companyShortName = "XSTPL";

    /// <summary>
    /// These are public and not readonly, so code can change them at runtime, and each later read,
    /// by field or by property, returns the new value.
    /// </summary>
    public static string _companyAddress= "12 Example Street";
    /// <summary>
    /// messageBoxCompanyName is readonly, unlike the contact fields around it.
    /// </summary>
    public static readonly string messageBoxCompanyName = "Calleria Soft";
    public static string _companyArea = "Sample Area";
    public static string _companyCity = "Sample City";
    public static string _companyPincode = "000000";
    public static string _companyState = "Sample State";
    public static string _companyCountry = "India";
    public static string _companySupportNumber = "000 00 000 000"; 
    public static string _companyWorkingTime = "10 AM to 7 PM";
    public static string _companySalesMobileNumber = "0000000000";
    public static string _companyEmail = "info@company.example"; 
    public static string _companySupportEmail = "support@company.example";

    #region Getter / Setter

    /// <summary>
    /// Each property passes straight through to its underscore field with no checks, so null or
    /// empty values are stored as given.
    /// </summary>
    public static string companyAddress
    {
        get { return _companyAddress; }
        set { _companyAddress = value; }
    }

    public static string companyArea
    {
        get { return _companyArea; }
        set { _companyArea = value; }
    }

    public static string companyCity
    {
        get { return _companyCity; }
        set { _companyCity = value; }
    }

    public static string companyPincode
    {
        get { return _companyPincode; }
        set { _companyPincode = value; }
    }

    public static string companyState
    {
        get { return _companyState; }
        set { _companyState = value; }
    }

    public static string companyCountry
    {
        get { return _companyCountry; }
        set { _companyCountry = value; }
    }

    public static string companySupportNumber
    {
        get { return _companySupportNumber; }
        set { _companySupportNumber = value; }
    }

    public static string companyWorkingTime
    {
        get { return _companyWorkingTime; }
        set { _companyWorkingTime = value; }
    }

    public static string companySalesMobileNumber
    {
        get { return _companySalesMobileNumber; }
        set { _companySalesMobileNumber = value; }
    }

    public static string companyEmail
    {
        get { return _companyEmail; }
        set { _companyEmail = value; }
    }

    public static string companySupportEmail
    {
        get { return _companySupportEmail; }
        set { _companySupportEmail = value; }
    }
    #endregion

}
