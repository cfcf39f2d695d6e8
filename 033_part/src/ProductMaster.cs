/*
 * Carries one product row as a data contract, combining product fields such as name, rates, stock
 * and offer with the paging fields pagecount, totalrecord and incrementalcount declared on the
 * same class, so each serialized product carries them.
 */
using System.Web;
using System.Data.Linq;
using System.Data.Linq.SqlClient;
using System.Web.Configuration;
using System.Web.Services;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

using ExcelLibrary.SpreadSheet;
using System.Runtime.Serialization;

[DataContract]
public class ProductMaster
{
    [DataMember]
    public int Prod_Code { get; set; }
    [DataMember]
    public string Prod_Name { get; set; }
    [DataMember]
    public string Prod_Alternatecode { get; set; }
    [DataMember]
    public string Prod_boxpack { get; set; }
    [DataMember]
    public string Prod_NameAZ09 { get; set; }
    [DataMember]
    public double Prod_Recent_SalRate { get; set; }
    [DataMember]
    public double Prod_Recent_MRP { get; set; }
    [DataMember]
    public string Prod_MfrShortName { get; set; }
    [DataMember]
    public double stock { get; set; }
    /// <summary>
    /// An int timestamp, while totalrecord below is a long, so totals above Int32.MaxValue fit but
    /// timestamps do not.
    /// </summary>
    [DataMember]
    public int Prodtimestamp { get; set; }
    [DataMember]
    public int prodcompanyid { get; set; }
    [DataMember]
    public string Offer { get; set; }
    [DataMember]
    public int PStatus { get; set; }
    [DataMember]
    public int pagecount { get; set; }
    [DataMember]
    public long totalrecord { get; set; }
    [DataMember]
    public int incrementalcount { get; set; }

    [DataMember]
    public int prod_mfrcode { get; set; }
    /// <summary>
    /// The recent expiry is text, not a date type.
    /// </summary>
    [DataMember]
    public string prod_recent_expiry { get; set; }
}
