/*
 * Reports an order save result as four strings: saved, duplicate and exception order numbers plus
 * an exception message; any member left unset serializes as null.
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
public class PlaseOrderResponce
{
    [DataMember]
    public string Saved_OrderNumber { get; set; }
    [DataMember]
    public string Duplicate_OrderNumber { get; set; }

    [DataMember]
    public string Exception_OrderNumber { get; set; }

    [DataMember]
    public string Exception_Message { get; set; }
}
