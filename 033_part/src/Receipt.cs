/*
 * Defines the receipt and order line contracts plus two wrappers, LOrderContract and LReceipt,
 * that each hold a List of them so a batch travels as one object. Both line types carry a
 * SyncStatus string and a UserId, and an order line names both a product company id and a customer
 * company id. Every DataMember is serialized under its own property name.
 */
using System.Collections.Generic;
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
public class Receipt
{
    /// <summary>
    /// Dates and times here are strings, so whatever format the sender uses passes through
    /// unchecked.
    /// </summary>
    [DataMember]
    public string MRDateTime { get; set; }
    [DataMember]
    public int MRCustCode { get; set; }
    [DataMember]
    public double MRamount { get; set; }
    [DataMember]
    public string MRChqno { get; set; }
    [DataMember]
    public string MRChqDt { get; set; }
    [DataMember]
    public int MRRNo { get; set; }
    [DataMember]
    public string MRRemark { get; set; }
    [DataMember]
    public string SyncStatus { get; set; }
    [DataMember]
    public int UserId { get; set; }
    [DataMember]
    public int MRcompanyid { get; set; }
    [DataMember]
    public int MRType { get; set; }
    [DataMember]
    public string MRBankName { get; set; }
}

[DataContract]
public class OrderContract
{
    [DataMember]
    public string OrderDate { get; set; }
    [DataMember]
    public string OrderRemark { get; set; }
    [DataMember]
    public double ProductMRP { get; set; }
    [DataMember]
    public double ProductSaleRate { get; set; }
    [DataMember]
    public int BillNo { get; set; }
    [DataMember]
    public int CustomerCode { get; set; }
    [DataMember]
    public int OrderCount { get; set; }
    [DataMember]
    public int OrderNo { get; set; }
    [DataMember]
    public string UniqueOrderNo { get; set; }
    [DataMember]
    public int ProductCode { get; set; }
    [DataMember]
    public string SyncStatus { get; set; }
    [DataMember]
    public int UserId { get; set; }

    [DataMember]
    public string Visittype { get; set; }

    [DataMember]
    public int prodcompanyid { get; set; }

    [DataMember]
    public int Custcompanyid { get; set; }

    [DataMember]
    public string GeneratedBy { get; set; }
    [DataMember]
    public string longitude { get; set; }
    [DataMember]
    public string latitude { get; set; }
    [DataMember]
    public string longitude_latitude_Address { get; set; }
}

[DataContract]
public class LOrderContract
{
    /// <summary>
    /// If a payload omits this member the list stays null, since no constructor or initializer
    /// creates it, so check before iterating.
    /// </summary>
    [DataMember]
    public List<OrderContract> ListOrderContract { get; set; }
}

[DataContract]
public class LReceipt
{
    /// <summary>
    /// As with ListOrderContract, a payload without this member leaves the list null.
    /// </summary>
    [DataMember]
    public List<Receipt> ListReceipt { get; set; }
}
