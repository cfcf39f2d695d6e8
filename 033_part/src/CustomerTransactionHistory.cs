/*
 * Describes one customer transaction as a data contract: its type, number, date, amount, reference
 * and remarks, tagged with a company id, a long timestamp and a sync date; only DataMember
 * properties are serialized.
 */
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
public class CustomerTransactionHistory
{
    /// <summary>
    /// The pkid is a string, not a number, so it is carried as whatever text the source supplies.
    /// </summary>
    [DataMember]
    public string ctth_pkid { get; set; }
    [DataMember]
    public long ctth_customercode { get; set; }
    [DataMember]
    public string ctth_customername { get; set; }
    [DataMember]
    public string ctth_trantype { get; set; }
    [DataMember]
    public string ctth_trannumber { get; set; }
    [DataMember]
    public string ctth_trandate { get; set; }
    [DataMember]
    public double ctth_tranamount { get; set; }
    [DataMember]
    public string ctth_refdate { get; set; }
    [DataMember]
    public string ctth_refnumber { get; set; }
    [DataMember]
    public string ctth_remarks { get; set; }
    [DataMember]
    public int ctth_companyid { get; set; }
    [DataMember]
    public long ctth_timestamp { get; set; }
    [DataMember]
    public string ctth_sync_date { get; set; }
}
