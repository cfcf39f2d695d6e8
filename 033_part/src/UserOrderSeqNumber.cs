/*
 * Holds one order sequence number for a user, named by a user type and a long user id, with a long
 * timestamp; all four members are serialized.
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
public class UserOrderSeqNumber
{
    [DataMember]
    public string uosm_user_type { get; set; }
    [DataMember]
    public long uosm_user_id { get; set; }
    [DataMember]
    public long uosm_seqno { get; set; }
    [DataMember]
    public long uosm_timestampvalue { get; set; }

}
