/// <summary>
/// Static holder for product release text and vendor contact details. The release, name and
/// message-box title strings are readonly and fixed when the type initialises. Each contact detail
/// lives in a public field with a matching property whose getter and setter read and write that
/// same field. A value assigned through either the field or the property is therefore what both
/// return afterwards. Every member is static, so a change made anywhere in the process is seen by
/// all later readers.
/// </summary>
public static class aboutCalleria
{
    public static readonly string ReleaseVersion = "3002.25";
    public static readonly string ReleaseDate = "10 March 2023";
    public static readonly string companyName = "Example Software Company";
    public static readonly string companyShortName = "ESC";
    public static string _companyAddress = "No 1, Example Street";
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
    /// <summary>
    /// This is the title used for message boxes
    /// </summary>
    public static readonly string messageBoxCompanyName = "Example Soft";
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
}
