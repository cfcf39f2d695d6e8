/*
 * Declares two data contracts: userMaster, a user record with name, password, birthday, a rate
 * value and rep fields, and CompanyMaster, a company record with CRM id, code, name, contact
 * details, a default marker and a short name.
 */
using ExcelLibrary.SpreadSheet;
using Newtonsoft.Json;
using System.Data.Linq;
using System.Data.Linq.SqlClient;
using System.Web;
using System.Web.Configuration;
using System.Web.Services;

using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

[DataContract]
public class userMaster
{
    [DataMember]
    public int Uid { get; set; }
    [DataMember]
    public string Name { get; set; }
    /// <summary>
    /// Password is a DataMember, so it is written out whenever a userMaster is serialized.
    /// </summary>
    [DataMember]
    public string Password { get; set; }
    [DataMember]
    public string birthday { get; set; }

    [DataMember]
    public double AllowRatelessPre { get; set; }

    [DataMember]
    public string RepName { get; set; }

    [DataMember]
    public bool rep_mapcustonly { get; set; }

    [DataMember]
    public string rep_accesscompany { get; set; }
}

[DataContract]
public class CompanyMaster
{
    [DataMember]
    public long CRMID { get; set; }
    [DataMember]
    public int Compid { get; set; }
    [DataMember]
    public string CompName { get; set; }
    [DataMember]
    public string CompAddress { get; set; }
    [DataMember]
    public string CompMobile { get; set; }
    [DataMember]
    public string CompMail { get; set; }
    /// <summary>
    /// CompDefault is an int rather than a bool, so any integer passes through.
    /// </summary>
    [DataMember]
    public int CompDefault { get; set; }


    [DataMember]
    public string CompShortName { get; set; }
}
