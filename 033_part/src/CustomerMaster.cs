/*
 * Declares four data contracts: a customer record, a per-company outstanding total, a key, value
 * and caption configuration entry, and one outstanding bill line. They share no code and relate
 * only through matching values such as customer and company codes. Each sends only its DataMember
 * properties, under their own names.
 */
using ExcelLibrary.SpreadSheet;
using System;
using System.Data.Linq;
using System.Data.Linq.SqlClient;
using System.Data.SqlClient;
using System.Web;
using System.Web.Configuration;
using System.Web.Services;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;


[DataContract]
public class CustomerMaster
{
    [DataMember]
    public int Cus_Code { get; set; }
    [DataMember]
    public string Cus_Alternatecode { get; set; }
    [DataMember]
    public string Cus_Name { get; set; }
    [DataMember]
    public string Cus_Street { get; set; }
    [DataMember]
    public string Cus_Address { get; set; }
    [DataMember]
    public string Cus_Place { get; set; }
    [DataMember]
    public string Cus_Mobile { get; set; }
    [DataMember]
    public string Cus_OfficePhone1 { get; set; }
    [DataMember]
    public double Cus_CrLimit { get; set; }
    [DataMember]
    public int Cus_CrDays { get; set; }
    [DataMember]
    public int cus_fifo_tran_crdays_count { get; set; }
    /// <summary>
    /// An int, while timestamps on other contracts such as AreMaster are long, so values above
    /// Int32.MaxValue cannot be carried here.
    /// </summary>
    [DataMember]
    public int Custimestamp { get; set; }
    [DataMember]
    public int Custcompanyid { get; set; }
    [DataMember]
    public int CStatus { get; set; }
    /// <summary>
    /// Outstanding also appears on OutstandingSummary, where it is paired with Os_Code and
    /// Os_CompanyCode instead of a full customer record.
    /// </summary>
    [DataMember]
    public double Outstanding { get; set; }

    [DataMember]
    public int cus_mfrcode { get; set; }

    [DataMember]
    public int cus_repcode { get; set; }

    [DataMember]
    public Boolean cus_webshowoffer { get; set; }
}
[DataContract]
public class OutstandingSummary
{
    [DataMember]
    public int Os_Code { get; set; }
    [DataMember]
    public int Os_CompanyCode { get; set; }
    [DataMember]
    public double Outstanding { get; set; }
    [DataMember]
    public int osdTS { get; set; }
}

[DataContract]
public class ConfigurationData
{
    [DataMember]
    public string Config_Key { get; set; }
    [DataMember]
    public string Config_Value { get; set; }
    [DataMember]
    public string Config_Caption { get; set; }
}

[DataContract]
public class OutstandingDetail
{
    [DataMember]
    public string VoucherNo { get; set; }
    [DataMember]
    public int Age { get; set; }
    
    [DataMember]
    public double BillAmount { get; set; }

    [DataMember]
    public double BalanceAmount { get; set; }

    [DataMember]
    public string Vouchertype { get; set; }

    /// <summary>
    /// Bill and due dates are strings, so any date format is passed through unchecked.
    /// </summary>
    [DataMember]
    public string BillDate { get; set; }
    [DataMember]
    public string DueDate { get; set; }

    /// <summary>
    /// A long, whereas Cus_Code on CustomerMaster is an int; an int widens to long without loss,
    /// but not the reverse.
    /// </summary>
    [DataMember]
    public long customercode { get; set; }
    [DataMember]
    public string tranyear { get; set; }
    [DataMember]
    public int companycode { get; set; }
    [DataMember]
    public string minbilldate { get; set; }
    [DataMember]
    public string maxbilldate { get; set; }
    [DataMember]
    public string compuanyname { get; set; }
    [DataMember]
    public string compuanyshortname { get; set; }
    [DataMember]
    public long sequenceno { get; set; }
}
