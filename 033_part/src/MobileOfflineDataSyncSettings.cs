/*
 * Describes one offline data sync setting as a data contract: a name, an API url name, an order
 * value, several flags, a link to another setting's id and a long timestamp.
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
public class MobileOfflineDataSyncSettings
{
    [DataMember]
    public Int32 mdsas_id  { get; set; }
    [DataMember]
    public string mdsas_name  { get; set; }
    [DataMember]
    public string mdsas_api_url_name  { get; set; }
    [DataMember]
    public Int32 mdsas_order  { get; set; }
    [DataMember]
    public Boolean mdsas_ismandatory  { get; set; }
    [DataMember]
    public Boolean mdsas_login_sync_ismandatory  { get; set; }
    /// <summary>
    /// Holds an mdsas_id of another setting; being a non-nullable Int32, a missing value reads as
    /// 0.
    /// </summary>
    [DataMember]
    public Int32 mdsas_opp_mdsas_id  { get; set; }
    [DataMember]
    public Boolean mdsas_allow_user_access  { get; set; }
    [DataMember]
    public Boolean mdsas_sync_active  { get; set; }
    [DataMember]
    public long mdsas_timestampvalue  { get; set; }
}
