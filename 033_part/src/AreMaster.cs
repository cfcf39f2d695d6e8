/*
 * Holds one area record for data-contract serialization; only the DataMember properties travel,
 * each under its own property name since no Name is set.
 */
using System;
using System.Data.Linq;
using System.Web;
using System.Data.SqlClient;
using System.Web.Services;
using Newtonsoft.Json;
using ExcelLibrary.SpreadSheet;
using System.Web.Configuration;
using Newtonsoft.Json.Linq;
using System.Runtime.Serialization;


[DataContract]
public class AreMaster
{
    [DataMember]
    public Int32 area_code { get; set; }
    [DataMember]
    public string area_name { get; set; }
    [DataMember]
    public string area_pincode { get; set; }
    [DataMember]
    public Int32 area_companyid { get; set; }
    [DataMember]
    public Int32 area_cityid { get; set; }
    [DataMember]
    public Int32 area_districtid { get; set; }
    [DataMember]
    public Int32 area_stateid { get; set; }
    [DataMember]
    public Int32 area_countryid { get; set; }
    [DataMember]
    public Int32 area_type { get; set; }
    /// <summary>
    /// A long, unlike the Int32 ids, so timestamp values above Int32.MaxValue still fit.
    /// </summary>
    [DataMember]
    public long area_timestampvalue { get; set; }
}
