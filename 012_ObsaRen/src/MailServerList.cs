/// <summary>
/// Summary description for MailServerList
/// </summary>
public class MailServerList
{
    public string msl_id { get; set; }
    public string msl_server { get; set; }
    public string msl_smtp { get; set; }
    public string msl_port { get; set; }
    /// <summary>
    /// The SSL and default flags are strings, not bools, so whoever reads them must parse them;
    /// mail_active is the only bool.
    /// </summary>
    public string msl_enablessl { get; set; }
    /// <summary>
    /// serverid, code, tsl and companyid are ints and default to 0 when unset.
    /// </summary>
    public int serverid { get; set; }
    public string email { get; set; }
    public string password { get; set; }
    public string ccmail { get; set; }
    public string displayname { get; set; }
    public string isdefault { get; set; }
    public int code { get; set; }
    public int tsl { get; set; }
    public int companyid { get; set; }
    public bool mail_active { get; set; }
}
