/*
 * Carries a product's total stock for one company code as a data contract; the changed date is
 * plain text, so serialization does no date parsing or checking.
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
public class CompanyWiseTotalStock
{
        [DataMember]
        public long cwts_product_code { get; set; }
        [DataMember]
        public Int32 cwts_company_code { get; set; }
        [DataMember]
        public double cwts_total_stock { get; set; }
        [DataMember]
        public string cwts_changed_date { get; set; }
        [DataMember]
        public long cwts_timestamp { get; set; }
}
