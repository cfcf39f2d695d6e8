/*
 * Converts request and response objects to and from JSON text with DataContractJsonSerializer,
 * using UTF-8 bytes in both directions. BiznsDataContract has one pair of static methods for each
 * of the five contract types that carry PassKey, EntryKey, Message and exception. The `_To_JSON`
 * method of a pair writes the object into a MemoryStream and decodes the bytes. The `json_To_`
 * method encodes the string and reads a new object back. Each JSON key comes from a DataMember
 * Name, not from the property name. The `_Mobile` classes nest lists of row objects, but no method
 * here converts them.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Runtime.Serialization;
using System.Text;

/// <summary>
/// Holds no state. Every call builds its own serializer and stream, so calls share nothing and can
/// run in any order.
/// </summary>
public static class BiznsDataContract
{
    //Contract To JSON
    public static string objBiznsNowSetting_To_JSON(objBiznsNowSetting obns)
    {
        // The serializer is bound to the declared contract type, so it writes members of that
        // type. With no Order set, it writes keys in ordinal name order: an objBiznsNowSetting
        // comes out as EntryKey, Message, PassKey, bsn_interval, exception, rm_crm_code.
        DataContractJsonSerializer json = new DataContractJsonSerializer(typeof(objBiznsNowSetting));
        MemoryStream stream = new MemoryStream();
        // WriteObject emits UTF-8 JSON, which is why the bytes are decoded with Encoding.UTF8
        // below. Null string members are written as null rather than left out.
        json.WriteObject(stream, obns);
        // ToArray copies exactly Length bytes from position zero, so offset 0 and count Length
        // take the whole payload. The cast to int assumes the JSON fits in an int-sized buffer.
        string jsonString = Encoding.UTF8.GetString(stream.ToArray(), 0, (int)stream.Length);
        return jsonString;
    }
    //JSON To Contract
    public static objBiznsNowSetting json_To_objBiznsNowSetting(string jsonData)
    {
        DataContractJsonSerializer json = new DataContractJsonSerializer(typeof(objBiznsNowSetting));
        // The text is turned back into UTF-8 bytes to match what the serializer reads. A null
        // jsonData makes GetBytes throw ArgumentNullException before any parsing starts.
        MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(jsonData));
        // Keys absent from the JSON leave members at their defaults, such as null strings and 0
        // codes, because no member is marked IsRequired. Malformed JSON makes ReadObject throw a
        // SerializationException.
        objBiznsNowSetting obncm = (objBiznsNowSetting)json.ReadObject(stream);
        stream.Close();
        return obncm;
    }

    //Contract To JSON
    public static string objBiznsNowRegistrationMaster_To_JSON(objBiznsNowRegistrationMaster obnrm)
    {
        // Same write path as the settings conversion, bound to the registration contract, so its
        // key order is EntryKey, Message, PassKey, exception, rm_crm_code, rm_data.
        DataContractJsonSerializer json = new DataContractJsonSerializer(typeof(objBiznsNowRegistrationMaster));
        MemoryStream stream = new MemoryStream();
        json.WriteObject(stream, obnrm);
        string jsonString = Encoding.UTF8.GetString(stream.ToArray(), 0, (int)stream.Length);
        return jsonString;
    }
    //JSON To Contract
    public static objBiznsNowRegistrationMaster json_To_objBiznsRegistrationMaster(string jsonData)
    {
        DataContractJsonSerializer json = new DataContractJsonSerializer(typeof(objBiznsNowRegistrationMaster));
        MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(jsonData));
        // A JSON number outside the long range for rm_crm_code causes ReadObject to fail instead
        // of truncating the value.
        objBiznsNowRegistrationMaster obncm = (objBiznsNowRegistrationMaster)json.ReadObject(stream);
        stream.Close();
        return obncm;
    }

    //Contract To JSON
    public static string objBiznsNowCompanyMaster_To_JSON(objBiznsNowCompanyMaster obncm)
    {
        // Company contract output carries cm_crm_code in place of rm_crm_code and adds JsonData.
        // Otherwise the steps match the other writers.
        DataContractJsonSerializer json = new DataContractJsonSerializer(typeof(objBiznsNowCompanyMaster));
        MemoryStream stream = new MemoryStream();
        json.WriteObject(stream, obncm);
        string jsonString = Encoding.UTF8.GetString(stream.ToArray(), 0, (int)stream.Length);
        return jsonString;
    }
    //JSON To Contract
    public static objBiznsNowCompanyMaster json_To_objBiznsNowCompanyMaster(string jsonData)
    {
        // Reads a company contract. Any nested text in JsonData comes back as one string and still
        // has to be parsed by the caller.
        DataContractJsonSerializer json = new DataContractJsonSerializer(typeof(objBiznsNowCompanyMaster));
        MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(jsonData));
        objBiznsNowCompanyMaster obncm = (objBiznsNowCompanyMaster)json.ReadObject(stream);
        stream.Close();
        return obncm;
    }

    //Contract To JSON
    public static string objBiznsNowDashboardData_To_JSON(objBiznsNowDashboardData obndd)
    {
        // Writes the dashboard contract, whose code key is dbq_crm_code.
        DataContractJsonSerializer json = new DataContractJsonSerializer(typeof(objBiznsNowDashboardData));
        MemoryStream stream = new MemoryStream();
        json.WriteObject(stream, obndd);
        string jsonString = Encoding.UTF8.GetString(stream.ToArray(), 0, (int)stream.Length);
        return jsonString;
    }
    //JSON To Contract
    public static objBiznsNowDashboardData json_To_objBiznsNowDashboardData(string jsonData)
    {
        // Reads a dashboard contract the same way as the company reader. JsonData stays an
        // unparsed string.
        DataContractJsonSerializer json = new DataContractJsonSerializer(typeof(objBiznsNowDashboardData));
        MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(jsonData));
        objBiznsNowDashboardData obncm = (objBiznsNowDashboardData)json.ReadObject(stream);
        stream.Close();
        return obncm;
    }

    //Contract To JSON
    public static string objBiznsNowDashboardClearData_To_JSON(objBiznsNowDashboardClearData obndcd)
    {
        // Writes the clear-data contract, the only request contract here with an unprefixed
        // crm_code key.
        DataContractJsonSerializer json = new DataContractJsonSerializer(typeof(objBiznsNowDashboardClearData));
        MemoryStream stream = new MemoryStream();
        json.WriteObject(stream, obndcd);
        string jsonString = Encoding.UTF8.GetString(stream.ToArray(), 0, (int)stream.Length);
        return jsonString;
    }
    //JSON To Contract
    public static objBiznsNowDashboardClearData json_To_objBiznsNowDashboardClearData(string jsonData)
    {
        // Reads a clear-data contract. If crm_code is missing from the input, the result's
        // crm_code is 0.
        DataContractJsonSerializer json = new DataContractJsonSerializer(typeof(objBiznsNowDashboardClearData));
        MemoryStream stream = new MemoryStream(Encoding.UTF8.GetBytes(jsonData));
        objBiznsNowDashboardClearData obndcd = (objBiznsNowDashboardClearData)json.ReadObject(stream);
        stream.Close();
        return obndcd;
    }
}


/// <summary>
/// Each property here and in the classes below wraps a private backing field. The serializer
/// reaches the values through the DataMember-marked properties, not the fields.
/// </summary>
[DataContract]
public class objBiznsNowRegistrationMaster
{
    string __passKey;
    [DataMember(Name = "PassKey")]
    public string PassKey
    {
        get { return __passKey; }
        set { __passKey = value; }
    }

    string __entryKey;
    [DataMember(Name = "EntryKey")]
    public string EntryKey
    {
        get { return __entryKey; }
        set { __entryKey = value; }
    }

    long __rm_crm_code;
    [DataMember(Name = "rm_crm_code")]
    public long rm_crm_code
    {
        get { return __rm_crm_code; }
        set { __rm_crm_code = value; }
    }

    /// <summary>
    /// rm_data is sent as a JSON string value. Any structure inside it is escaped text, not nested
    /// JSON.
    /// </summary>
    string __rm_data;
    [DataMember(Name = "rm_data")]
    public string rm_data
    {
        get { return __rm_data; }
        set { __rm_data = value; }
    }

    string __Message;
    [DataMember(Name = "Message")]
    public string Message
    {
        get { return __Message; }
        set { __Message = value; }
    }

    /// <summary>
    /// Declared as System.Exception, unlike the string-typed exception member in the mobile login
    /// status. It is written as null when unset.
    /// </summary>
    System.Exception __exception;
    [DataMember(Name = "exception")]
    public System.Exception exception
    {
        get { return __exception; }
        set { __exception = value; }
    }
}

[DataContract]
public class objBiznsNowSetting
{
    string __passKey;
    [DataMember(Name = "PassKey")]
    public string PassKey
    {
        get { return __passKey; }
        set { __passKey = value; }
    }

    string __entryKey;
    [DataMember(Name = "EntryKey")]
    public string EntryKey
    {
        get { return __entryKey; }
        set { __entryKey = value; }
    }

    long __rm_crm_code;
    [DataMember(Name = "rm_crm_code")]
    public long rm_crm_code
    {
        get { return __rm_crm_code; }
        set { __rm_crm_code = value; }
    }

    /// <summary>
    /// bsn_interval is a long with no range check here. Absent input yields 0.
    /// </summary>
    long __bsn_interval;
    [DataMember(Name = "bsn_interval")]
    public long bsn_interval
    {
        get { return __bsn_interval; }
        set { __bsn_interval = value; }
    }

    string __Message;
    [DataMember(Name = "Message")]
    public string Message
    {
        get { return __Message; }
        set { __Message = value; }
    }

    System.Exception __exception;
    [DataMember(Name = "exception")]
    public System.Exception exception
    {
        get { return __exception; }
        set { __exception = value; }
    }
}

[DataContract]
public class objBiznsNowCompanyMaster
{
    string __passKey;
    [DataMember(Name = "PassKey")]
    public string PassKey
    {
        get { return __passKey; }
        set { __passKey = value; }
    }

    string __entryKey;
    [DataMember(Name = "EntryKey")]
    public string EntryKey
    {
        get { return __entryKey; }
        set { __entryKey = value; }
    }

    /// <summary>
    /// The backing field name differs from the key. Only the Name "cm_crm_code" fixes what appears
    /// in JSON.
    /// </summary>
    long __cmCrmCode;
    [DataMember(Name = "cm_crm_code")]
    public long cm_crm_code
    {
        get { return __cmCrmCode; }
        set { __cmCrmCode = value; }
    }

    /// <summary>
    /// Holding JSON inside a string means it is escaped on output. For example, a value {"a":1} is
    /// written as "{\"a\":1}" and read back unchanged.
    /// </summary>
    string __JsonData;
    [DataMember(Name = "JsonData")]
    public string JsonData
    {
        get { return __JsonData; }
        set { __JsonData = value; }
    }

    string __Message;
    [DataMember(Name = "Message")]
    public string Message
    {
        get { return __Message; }
        set { __Message = value; }
    }

    System.Exception __exception;
    [DataMember(Name = "exception")]
    public System.Exception exception
    {
        get { return __exception; }
        set { __exception = value; }
    }
}

[DataContract]
public class objBiznsNowDashboardData
{
    string __passKey;
    [DataMember(Name = "PassKey")]
    public string PassKey
    {
        get { return __passKey; }
        set { __passKey = value; }
    }

    string __entryKey;
    [DataMember(Name = "EntryKey")]
    public string EntryKey
    {
        get { return __entryKey; }
        set { __entryKey = value; }
    }

    /// <summary>
    /// The key is dbq_crm_code, not the field's own spelling. Renaming the property keeps the wire
    /// key.
    /// </summary>
    long __dbQCrmCode;
    [DataMember(Name = "dbq_crm_code")]
    public long dbq_crm_code
    {
        get { return __dbQCrmCode; }
        set { __dbQCrmCode = value; }
    }

    /// <summary>
    /// Same escaping as the company contract's JsonData: nested content travels as one string
    /// value.
    /// </summary>
    string __JsonData;
    [DataMember(Name = "JsonData")]
    public string JsonData
    {
        get { return __JsonData; }
        set { __JsonData = value; }
    }

    string __Message;
    [DataMember(Name = "Message")]
    public string Message
    {
        get { return __Message; }
        set { __Message = value; }
    }

    System.Exception __exception;
    [DataMember(Name = "exception")]
    public System.Exception exception
    {
        get { return __exception; }
        set { __exception = value; }
    }
}

[DataContract]
public class objBiznsNowDashboardClearData
{
    string __passKey;
    [DataMember(Name = "PassKey")]
    public string PassKey
    {
        get { return __passKey; }
        set { __passKey = value; }
    }

    string __entryKey;
    [DataMember(Name = "EntryKey")]
    public string EntryKey
    {
        get { return __entryKey; }
        set { __entryKey = value; }
    }

    /// <summary>
    /// This contract has no JsonData member. Its payload is limited to the keys, the code and
    /// Message.
    /// </summary>
    long __crm_code;
    [DataMember(Name = "crm_code")]
    public long crm_code
    {
        get { return __crm_code; }
        set { __crm_code = value; }
    }

    string __Message;
    [DataMember(Name = "Message")]
    public string Message
    {
        get { return __Message; }
        set { __Message = value; }
    }

    System.Exception __exception;
    [DataMember(Name = "exception")]
    public System.Exception exception
    {
        get { return __exception; }
        set { __exception = value; }
    }
}

/// <summary>
/// A flat row used only as an element of the login status BranchList.
/// </summary>
[DataContract]
public class objBiznsNowBranchList_Mobile
{

    long __crm_parent_cust_code;
    /// <summary>
    /// The key includes a trailing space, so input JSON must spell "crm_parent_cust_code " exactly,
    /// or this value stays 0 after reading.
    /// </summary>
    [DataMember(Name = "crm_parent_cust_code ")]
    public long crm_parent_cust_code
    {
        get { return __crm_parent_cust_code; }
        set { __crm_parent_cust_code = value; }
    }

    long __crm_cust_code;
    [DataMember(Name = "crm_cust_code")]
    public long crm_cust_code
    {
        get { return __crm_cust_code; }
        set { __crm_cust_code = value; }
    }

    string __crm_companyname;
    [DataMember(Name = "crm_companyname")]
    public string crm_companyname
    {
        get { return __crm_companyname; }
        set { __crm_companyname = value; }
    }

    string __crm_area;
    [DataMember(Name = "crm_area")]
    public string crm_area
    {
        get { return __crm_area; }
        set { __crm_area = value; }
    }
}

/// <summary>
/// A row used as an element of the login status CompanyList. Its ids mix long and int types.
/// </summary>
[DataContract]
public class objBiznsNowCompanyuList_Mobile
{

    long __CRMIDCompanyID;
    [DataMember(Name = "CRMIDCompanyID")]
    public long CRMIDCompanyID
    {
        get { return __CRMIDCompanyID; }
        set { __CRMIDCompanyID = value; }
    }

    long __rm_customerid;
    [DataMember(Name = "rm_customerid")]
    public long rm_customerid
    {
        get { return __rm_customerid; }
        set { __rm_customerid = value; }
    }

    /// <summary>
    /// cmp_id and groupid are int, so JSON values beyond the int range fail deserialization, while
    /// the two id fields above accept long values.
    /// </summary>
    int __cmp_id;
    [DataMember(Name = "cmp_id")]
    public int cmp_id
    {
        get { return __cmp_id; }
        set { __cmp_id = value; }
    }

    string __cmp_name;
    [DataMember(Name = "cmp_name")]
    public string cmp_name
    {
        get { return __cmp_name; }
        set { __cmp_name = value; }
    }

    string __cmp_street;
    [DataMember(Name = "cmp_street")]
    public string cmp_street
    {
        get { return __cmp_street; }
        set { __cmp_street = value; }
    }

    string __cmp_place;
    [DataMember(Name = "cmp_place")]
    public string cmp_place
    {
        get { return __cmp_place; }
        set { __cmp_place = value; }
    }

    string __cmp_city;
    [DataMember(Name = "cmp_city")]
    public string cmp_city
    {
        get { return __cmp_city; }
        set { __cmp_city = value; }
    }

    int __groupid;
    [DataMember(Name = "groupid")]
    public int groupid
    {
        get { return __groupid; }
        set { __groupid = value; }
    }
}

/// <summary>
/// Login input contract. Unlike the request contracts above, it carries CRMId, UserName and
/// Password, with no PassKey or EntryKey.
/// </summary>
[DataContract]
public class objBiznsNowUserLogin_Mobile
{
    long __CRMId;
    [DataMember(Name = "CRMId")]
    public long CRMId
    {
        get { return __CRMId; }
        set { __CRMId = value; }
    }

    string __userName;
    [DataMember(Name = "UserName")]
    public string UserName
    {
        get { return __userName; }
        set { __userName = value; }
    }

    string __password;
    [DataMember(Name = "Password")]
    public string Password
    {
        get { return __password; }
        set { __password = value; }
    }
}

[DataContract]
public class objBiznsNowUserLoginStatus_Mobile
{
    /// <summary>
    /// Both lists are null until assigned. A null list is written as null, while an empty list is
    /// written as [].
    /// </summary>
    List<objBiznsNowCompanyuList_Mobile> __companyList;
    [DataMember(Name = "CompanyList")]
    public List<objBiznsNowCompanyuList_Mobile> CompanyList { get { return __companyList; } set { __companyList = value; } }

    List<objBiznsNowBranchList_Mobile> __branchtList;
    [DataMember(Name = "BranchList")]
    public List<objBiznsNowBranchList_Mobile> BranchList { get { return __branchtList; } set { __branchtList = value; } }

    /// <summary>
    /// BranchIds is a single string, independent of BranchList. Assigning one does not update the
    /// other.
    /// </summary>
    string __branchIds;
    [DataMember(Name = "BranchIds")]
    public string BranchIds
    {
        get { return __branchIds; }
        set { __branchIds = value; }
    }

    string __userDashboardIds;
    [DataMember(Name = "UserDashboardIds")]
    public string UserDashboardIds
    {
        get { return __userDashboardIds; }
        set { __userDashboardIds = value; }
    }

    /// <summary>
    /// The user and admin dashboard id sets are separate strings with no link in this class to
    /// DashboardID values.
    /// </summary>
    string __adminDashboardIds;
    [DataMember(Name = "AdminDashboardIds")]
    public string AdminDashboardIds
    {
        get { return __adminDashboardIds; }
        set { __adminDashboardIds = value; }
    }

    string __APIMessage;
    [DataMember(Name = "APIMessage")]
    public string APIMessage
    {
        get { return __APIMessage; }
        set { __APIMessage = value; }
    }

    /// <summary>
    /// Here exception is a string, so the JSON value is plain text rather than a serialized
    /// exception object.
    /// </summary>
    string __exception;
    [DataMember(Name = "exception")]
    public string exception
    {
        get { return __exception; }
        set { __exception = value; }
    }
}

/// <summary>
/// A dashboard entry: a headline Caption/CaptionValue pair plus optional detailed rows of the same
/// shape.
/// </summary>
[DataContract]
public class objBiznsNowDashBoardData_Mobile
{
    int __dashboardId;
    [DataMember(Name = "DashboardID")]
    public int DashboardID
    {
        get { return __dashboardId; }
        set { __dashboardId = value; }
    }

    string __caption;
    [DataMember(Name = "Caption")]
    public string Caption
    {
        get { return __caption; }
        set { __caption = value; }
    }

    string __captionValue;
    [DataMember(Name = "CaptionValue")]
    public string CaptionValue
    {
        get { return __captionValue; }
        set { __captionValue = value; }
    }

    /// <summary>
    /// Each detailed row reuses the keys Caption and CaptionValue, so only the nesting under
    /// DetailedData distinguishes row values from the headline.
    /// </summary>
    List<objBiznsNowDashBoardDetailedData_Mobile> __detailedData;
    [DataMember(Name = "DetailedData")]
    public List<objBiznsNowDashBoardDetailedData_Mobile> DetailedData
    {
        get { return __detailedData; }
        set { __detailedData = value; }
    }

    string __viewMoreIds;
    [DataMember(Name = "ViewMoreIds")]
    public string ViewMoreIds
    {
        get { return __viewMoreIds; }
        set { __viewMoreIds = value; }
    }

    string __controlType;
    [DataMember(Name = "ControlType")]
    public string ControlType
    {
        get { return __controlType; }
        set { __controlType = value; }
    }

    /// <summary>
    /// An int kept separately from DetailedData. Setting the list does not change it, so the
    /// producer must keep the two consistent.
    /// </summary>
    int __detailedDataFound;
    [DataMember(Name = "DetailedDataFound")]
    public int DetailedDataFound
    {
        get { return __detailedDataFound; }
        set { __detailedDataFound = value; }
    }
}

/// <summary>
/// A nested row type with two string members, written as an object inside the DetailedData array.
/// </summary>
[DataContract]
public class objBiznsNowDashBoardDetailedData_Mobile
{
    string __caption;
    [DataMember(Name = "Caption")]
    public string Caption
    {
        get { return __caption; }
        set { __caption = value; }
    }

    string __captionValue;
    [DataMember(Name = "CaptionValue")]
    public string CaptionValue
    {
        get { return __captionValue; }
        set { __captionValue = value; }
    }
}
