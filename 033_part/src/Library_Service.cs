/*
 * Declares serializable data contract classes for orders, order items, bills, customers past their
 * credit days, scrolling messages and login results, with no behaviour of their own. Only members
 * marked DataMember are written by the DataContractSerializer. No DataMember sets a Name, so each
 * field on the wire takes its property name, with casing and prefixes exactly as written.
 * ObjLoginCredentialsChecking is the only type that nests another, holding a list of
 * objWeborderMobileMenuList entries.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Xml.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;
using System.Data.SqlClient;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Runtime.Serialization;
using ExcelLibrary.SpreadSheet;
using System.Data.OleDb;

/// <summary>
/// One order header row. soh_billno and soh_seqno are long while soh_customercode and soh_companyid
/// are int, and soh_billdate is a string, so its format is whatever the producer writes.
/// </summary>
[DataContract]
public class OrderList
{
    [DataMember]
    public long soh_billno { get; set; }
    [DataMember]
    public string soh_billdate { get; set; }
    [DataMember]
    public string orderstatus { get; set; }
    [DataMember]
    public string soh_visittype { get; set; }
    [DataMember]
    public string generatedByName { get; set; }
    [DataMember]
    public string generatedBy { get; set; }
    [DataMember]
    public int soh_customercode { get; set; }
    [DataMember]
    public string cus_name { get; set; }
    [DataMember]
    public string cus_address { get; set; }
    [DataMember]
    public int cus_repcode { get; set; }
    [DataMember]
    public double soh_amount { get; set; }
    [DataMember]
    public int soh_companyid { get; set; }
    [DataMember]
    public string cmp_name { get; set; }
    [DataMember]
    public string soh_tranyear { get; set; }
    [DataMember]
    public long soh_seqno { get; set; }
}

/// <summary>
/// One line of an order. Quantity, billed_qty, billed_free_qty, Price, MRP, total and Tax are
/// double, so fractional quantities are allowed and summed amounts can carry floating-point
/// rounding.
/// </summary>
[DataContract]
public class OrderItemList
{
    [DataMember]
    public int Row_Number { get; set; }
    [DataMember]
    public long Product_Code { get; set; }
    [DataMember]
    public string Product_Name { get; set; }
    [DataMember]
    public double Quantity { get; set; }
    [DataMember]
    public double billed_qty { get; set; }
    [DataMember]
    public double billed_free_qty { get; set; }
    [DataMember]
    public double Price { get; set; }
    [DataMember]
    public string Offer { get; set; }
    [DataMember]
    public double MRP { get; set; }
    [DataMember]
    public double total { get; set; }
    [DataMember]
    public double Tax { get; set; }
}

/// <summary>
/// Per-customer totals, where billcount is a count and billvalue an amount, keyed by sid_cust_code.
/// </summary>
[DataContract]
public class BillSummaryList
{
    [DataMember]
    public long sid_cust_code { get; set; }
    [DataMember]
    public string cus_name { get; set; }
    [DataMember]
    public string cus_address { get; set; }
    [DataMember]
    public long billcount { get; set; }
    [DataMember]
    public double billvalue { get; set; }
}
/// <summary>
/// sid_billno is a string here while OrderList.soh_billno is a long, so matching the two needs an
/// explicit parse or format step.
/// </summary>
[DataContract]
public class BillList
{
    [DataMember]
    public long cus_repcode { get; set; }
    [DataMember]
    public long sid_cust_code { get; set; }
    [DataMember]
    public string cmp_name { get; set; }
    [DataMember]
    public long sid_seqno { get; set; }
    [DataMember]
    public string sid_tranyear { get; set; }
    [DataMember]
    public int sid_companyid { get; set; }
    [DataMember]
    public string sid_ordertype { get; set; }
    [DataMember]
    public double sid_billamount { get; set; }
    [DataMember]
    public string sid_billdate { get; set; }
    [DataMember]
    public string sid_billno { get; set; }
}
/// <summary>
/// Bill items travel as one opaque string rather than a typed list, so readers must parse
/// BillItemListData in whatever format the sender used.
/// </summary>
[DataContract]
public class BillItemList
{
    [DataMember]
    public string BillItemListData { get; set; }
}

/// <summary>
/// Cus_outstand_amount is double, while Cus_CrDays, Cus_outstand_bill_count and mincrdayscount are
/// int.
/// </summary>
[DataContract]
public class CreditDaysExceedCustomers
{
    [DataMember]
    public long cus_code { get; set; }
    [DataMember]
    public string cus_name { get; set; }
    [DataMember]
    public string cus_address { get; set; }
    [DataMember]
    public string Cus_Mobile { get; set; }
    [DataMember]
    public int Cus_CrDays { get; set; }
    [DataMember]
    public double Cus_outstand_amount { get; set; }
    [DataMember]
    public int Cus_outstand_bill_count { get; set; }
    [DataMember]
    public int mincrdayscount { get; set; }
}

/// <summary>
/// wss_from_date and wss_to_date are strings, so the class does no date checking or comparison, and
/// wss_order is an int.
/// </summary>
[DataContract]
public class ScrollMessage
{
    [DataMember]
    public long wss_id { get; set; }
    [DataMember]
    public string wss_title { get; set; }
    [DataMember]
    public string wss_message { get; set; }
    [DataMember]
    public int wss_order { get; set; }
    [DataMember]
    public string wss_from_date { get; set; }
    [DataMember]
    public string wss_to_date { get; set; }
    [DataMember]
    public bool wss_active { get; set; }
    [DataMember]
    public long wss_timestamp_value { get; set; }
}
/// <summary>
/// When a payload omits a member, deserialization leaves the default. accessdenied becomes false,
/// code becomes 0, and MenuList becomes null because it has no initializer and
/// DataContractSerializer runs no constructors. Callers should null-check MenuList before
/// iterating. accesscompanyids holds all company ids in one string.
/// </summary>
[DataContract]
public class ObjLoginCredentialsChecking
{
    [DataMember]
    public string logintype { get; set; }
    [DataMember]
    public string user { get; set; }

    [DataMember]
    public string password { get; set; }
    [DataMember]
    public string usertype { get; set; }
    [DataMember]
    public string accesscompanyids { get; set; }
    [DataMember]
    public long code { get; set; }
    [DataMember]
    public string name { get; set; }
    [DataMember]
    public bool accessdenied { get; set; }
    [DataMember]
    public string accessdeniedmessage { get; set; }
    [DataMember]
    public string companyname { get; set; }
    [DataMember]
    public string street { get; set; }
    [DataMember]
    public string phone { get; set; }
    [DataMember]
    public string place { get; set; }
    [DataMember]
    public string message { get; set; }
    [DataMember]
    public List<objWeborderMobileMenuList> MenuList { get; set; }
}
/// <summary>
/// wuc_mobile_position is a double, so positions may be fractional, for example 1.5 between 1 and
/// 2. wuc_mobile_parent_id is an int that refers to another menu entry by value only.
/// </summary>
[DataContract]
public class objWeborderMobileMenuList
{
    [DataMember]
    public string wuc_caption { get; set; }
    [DataMember]
    public double wuc_mobile_position { get; set; }
    [DataMember]
    public string wuc_mobile_url { get; set; }
    [DataMember]
    public string wuc_mobile_url_argument { get; set; }
    [DataMember]
    public bool wuc_mobile_home_screen { get; set; }
    [DataMember]
    public bool wuc_mobile_screen_landscape { get; set; }
    [DataMember]
    public int wuc_mobile_parent_id { get; set; }
}
