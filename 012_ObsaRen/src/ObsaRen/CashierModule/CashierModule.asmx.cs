/*
 * Serves script-callable web methods for a cashier tender screen: listing counter users, companies
 * and active tender headers, checking passwords, rendering a user's bills as HTML cards, and
 * saving a tender. Login state lives in the ASP.NET session. PasswordMatch or SessionSave writes
 * roleid, companyid, userid and username, clears TenderDetails and calls ConfigurationSave to load
 * CardServiceTax. BindTenderDetails then reads companyid and roleid to fetch control settings, and
 * keeps the JSON in TenderDetails until the next login clears it. Each web method logs caught
 * exception messages to the tender log and returns whatever it had built before the failure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Services;
using System.Web.Script.Serialization;
using Calleria.DataSync;
using Calleria.Tools.Common;

namespace ObsaRen.CashierModule
{
    /// <summary>
    /// Summary description for CashierModule
    /// </summary>
    [System.Web.Services.WebServiceBinding(ConformsTo = WsiProfiles.BasicProfile1_1)]
    [System.Web.Script.Services.ScriptService]
    [System.ComponentModel.ToolboxItem(false)]
    [System.Web.Services.WebService(Namespace = "http://tempuri.org/")]
    public class CashierModule : System.Web.Services.WebService
    {
        /// <summary>
        /// One helper instance per service object, used for the counter-user, company, login,
        /// password, tender-save and configuration lookups.
        /// </summary>
        ASPCommon cls = new ASPCommon();

        /// <summary>
        /// Returns a JSON array of control visibility entries for the tender screen. The session
        /// cache is used first, and the stored procedure runs only when the cache is empty and both
        /// companyid and roleid are in session. If either is missing or the query fails, an empty
        /// string is returned and nothing is cached, so the next call tries again.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public string BindTenderDetails()
        {
            string rows = string.Empty;
            // Null and empty are treated alike, because PasswordMatch and SessionSave store an
            // empty string here to force a reload.
            if(HttpContext.Current.Session["TenderDetails"]!=null&&HttpContext.Current.Session["TenderDetails"].ToString()!="") 
            {
                rows = HttpContext.Current.Session["TenderDetails"].ToString();
            }
            if (rows == "")
            {          
                string cmpId = HttpContext.Current.Session["companyid"]?.ToString();
                string roleId = HttpContext.Current.Session["roleid"]?.ToString();
                if (cmpId != null && roleId != null)
                {
                    List<TenderScreenControlVisibleState> visibleStateList = new List<TenderScreenControlVisibleState>();
                    try
                    {
                        DataTable dtControlSetting = new DataTable();
                        // int.Parse on the session values throws for non-numeric text, and the
                        // catch then yields an empty result. The last two arguments are fixed for
                        // this screen.
                        string query = "exec getControlSetting " + int.Parse(cmpId) + "," + int.Parse(roleId) + ",201,'Tender'";
                        dtControlSetting = SQLDT.dataTable(query, SQLConnection.getServerConnection(500, ""), 500);

                        foreach (DataRow dr in dtControlSetting.Rows)
                        {
                            TenderScreenControlVisibleState columnDetail = new TenderScreenControlVisibleState();
                            // The row for txtcdiscperc is changed in memory before mapping, so the
                            // SCS_Show read below sees "0" and that control is always reported
                            // hidden.
                            if (dr["SCS_ControlName"].ToString().Equals("txtcdiscperc"))
                            {
                                dr["SCS_Show"] = "0";
                            }
                            columnDetail.SCS_ControlName = dr["SCS_ControlName"].ToString(); ;
                            columnDetail.SCS_ControlID = dr["SCS_ControlID"].ToString();
                            // Only the exact text "1" counts as shown, so "true", " 1" or DBNull
                            // all give false.
                            columnDetail.SCS_Show = (dr["SCS_Show"].ToString().Equals("1")) ? true : false;
                            columnDetail.SCS_ControlDesc = dr["SCS_ControlDesc"].ToString();
                            visibleStateList.Add(columnDetail);
                        }
                        JavaScriptSerializer js = new JavaScriptSerializer();
                        rows = js.Serialize(visibleStateList);
                        // The cache is written only after the whole list has serialized, so a
                        // failure partway leaves the session value unchanged.
                        HttpContext.Current.Session["TenderDetails"] = rows;

                    }
                    catch (Exception ex) { new Log().WriteErrorLog(Log.LogFileName.TenderModule, ex.Message); }

                }
            }
            return rows;
        }


        #region cashier login

        /// <summary>
        /// Builds label/value pairs from the counter user list. Each value joins the user id and
        /// role id with the character φ so the client can split them, for example um_id 7 and
        /// um_roleid 3 give "7φ3". An empty string comes back on failure.
        /// </summary>
        [WebMethod]
        public string GetCounterlist(int cmpid,int moduleid)
        {
            string rows = string.Empty;
            try
            {
                DataTable dt = cls.GetCounterUserList(cmpid, moduleid);
                List<Counteruserlist> lsttenderoption = new List<Counteruserlist>();
                foreach (DataRow dr in dt.Rows)
                {
                    Counteruserlist objtenderbill = new Counteruserlist();
                    objtenderbill.value = dr["um_id"].ToString() + "φ" + dr["um_roleid"].ToString();
                    objtenderbill.label = dr["um_name"].ToString();
                    lsttenderoption.Add(objtenderbill);
                }
                JavaScriptSerializer js = new JavaScriptSerializer();
                rows = js.Serialize(lsttenderoption);
            }
            catch (Exception ex) { new Log().WriteErrorLog(Log.LogFileName.TenderModule, ex.Message); }
            return rows;
        }

        /// <summary>
        /// Returns one entry per company row. cmp_id must parse as an int, otherwise the catch
        /// returns only the entries added before the bad row.
        /// </summary>
        [WebMethod]
        public List<CompanyList> GetCompanyList()
        {
            List<CompanyList> lstcmpnylist = new List<CompanyList>();
            try
            {
                DataTable dt = cls.GetCompanyList();
                foreach (DataRow dr in dt.Rows)
                {
                    CompanyList objloginModel = new CompanyList();
                    objloginModel.companyid = int.Parse(dr["cmp_id"].ToString());
                    objloginModel.tranyear = dr["fyd_tranyear"].ToString();
                    objloginModel.companyname = dr["cmp_name"].ToString();
                    lstcmpnylist.Add(objloginModel);
                }
            }
            catch (Exception ex) { new Log().WriteErrorLog(Log.LogFileName.TenderModule, ex.Message); }
            return lstcmpnylist;
        }

        /// <summary>
        /// Looks the user up by name, then requires the first row's um_id to equal userid as text
        /// and the stored password to pass cls.PasswordMatch. Because the comparison is textual,
        /// "07" does not match "7". The session is not touched.
        /// </summary>
        [WebMethod]
        public bool CommonPasswordMatch(string userid, string username, string password)
        {  
            bool rows = false;
            try
            {
                DataTable dt = cls.GetLoginUser(username);
                rows = dt.Rows.Count > 0 && dt.Rows[0]["um_id"].ToString().Equals(userid) && cls.PasswordMatch(dt.Rows[0]["um_password"].ToString(), password);  
            }
            catch (Exception ex) { new Log().WriteErrorLog(Log.LogFileName.TenderModule, ex.Message); }
            return rows;
        }

        /// <summary>
        /// Cashier login. The user must be in the counter list for the company with module id 1 and
        /// must also pass CommonPasswordMatch. The roleid argument is replaced by the role from the
        /// counter row. On success the session is rewritten and TenderDetails is cleared, so
        /// BindTenderDetails reloads for the new role.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public bool PasswordMatch(string password, string roleid,string companyid,string userid,string username)
        {
            bool rows = false;
            try
            {
                // Timestamps logged here and after the check bracket the time the lookup takes.
                new Log().WriteErrorLog(Log.LogFileName.TenderModule, DateTime.Now.ToString());

                // userid is parsed to an int before it goes into the DataTable filter expression.
                // A non-numeric id throws, and the method returns false.
                DataRow[] cashier = cls.GetCounterUserList(int.Parse(companyid), 1).Select("um_id=" + int.Parse(userid));
                // Short-circuit: the password is not checked when the user is absent from the
                // counter list.
                rows = cashier.Length > 0 && CommonPasswordMatch(userid, username, password);
                
                new Log().WriteErrorLog(Log.LogFileName.TenderModule, DateTime.Now.ToString());

                if (rows == true)
                {
                    roleid = cashier[0]["um_roleid"].ToString();
                    HttpContext.Current.Session["roleid"] = roleid;
                    HttpContext.Current.Session["companyid"] = companyid;
                    HttpContext.Current.Session["userid"] = userid;
                    HttpContext.Current.Session["username"] = username;
                    // "0" is the default, and ConfigurationSave overwrites it only when the
                    // configuration holds a CardServiceTax entry.
                    HttpContext.Current.Session["CardServiceTax"] = "0";
                    HttpContext.Current.Session["TenderDetails"] = "";
                    ConfigurationSave(int.Parse(roleid), int.Parse(companyid));
                }
            }
            catch (Exception ex) { new Log().WriteErrorLog(Log.LogFileName.TenderModule, ex.Message); }
            return rows;
        }

        #endregion

        #region cashier login with year

        /// <summary>
        /// Returns an HTML fragment with one card per bill for userid greater than zero. Zero or a
        /// negative id gives an empty string. Each card's onclick passes the bill, serialized as
        /// JSON, to TenderDetailShow. Because the builder sits outside the try, a failure partway
        /// returns the cards already built.
        /// </summary>
        [WebMethod]
        public string GetUserBillList(int userid)
        {
            System.Text.StringBuilder jstr = new System.Text.StringBuilder();
            if (userid > 0)
            {
                List<BillList> lsttenderbill = new List<BillList>();
                try
                {
                    string sqlstr = "exec usp_counter_bills_list " + userid;
                    DataTable dt = SQLDT.dataTable(sqlstr, SQLConnection.getServerConnection(500, ""), 500);
                    if (dt.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            BillList objtenderbill = new BillList();
                            objtenderbill.cashierid = dr["cashierid"].ToString();
                            objtenderbill.counterid = dr["counterid"].ToString();
                            objtenderbill.countername = dr["countername"].ToString();
                            // sh_billamount must parse as a decimal, otherwise the catch ends the
                            // loop at this row.
                            objtenderbill.sh_billamount = decimal.Parse(dr["sh_billamount"].ToString());
                            objtenderbill.sh_billdate = dr["sh_billdate"].ToString();
                            objtenderbill.sh_billno = dr["sh_billno"].ToString();
                            objtenderbill.sh_companyid = dr["sh_companyid"].ToString();
                            objtenderbill.sh_seqno = dr["sh_seqno"].ToString();
                            objtenderbill.sh_tranyear = dr["sh_tranyear"].ToString();
                            objtenderbill.um_id = dr["um_id"].ToString();
                            objtenderbill.um_name = dr["um_name"].ToString();
                            string billtimes = dr["billtimestyle"].ToString();
                            lsttenderbill.Add(objtenderbill);
                            string jsonsalesresult = string.Empty;
                            // "##.00" always prints two decimals and drops a leading zero: 0.5
                            // gives ".50", 125.456 gives "125.46".
                            string billAmount = objtenderbill.sh_billamount.ToString("##.00");
                            JavaScriptSerializer js = new JavaScriptSerializer();
                            string jsonBill = js.Serialize(objtenderbill);
                            string clickLink;
                            clickLink = " onclick='TenderDetailShow(" + jsonBill.ToString() + ");'";
                            // Bill number, user name and counter name are HTML-encoded below, and
                            // the time text from billtimestyle is appended as the procedure
                            // returns it.
                            jstr.AppendLine("<div class='shadow card mt-1 result' style='border-radius:0px !important;' " + clickLink + ">");
                            jstr.AppendLine("<div class='row row-cols-3  m-1'>");
                            jstr.AppendLine("<div class='col p-0' style='text-align:left;'>");
                            jstr.AppendLine("<span style='color:darkred;'>#:</span>");
                            jstr.AppendLine("<span style='color:blue;'>" + HttpUtility.HtmlEncode(objtenderbill.sh_billno) + "</span>");
                            jstr.AppendLine("</div>");
                            jstr.AppendLine("<div class='col p-0' style='text-align:left;'>");
                            jstr.AppendLine("<span style='color:darkred;'>Time:</span>");
                            jstr.AppendLine(billtimes);
                            jstr.AppendLine("</div>");
                            jstr.AppendLine("<div class='col p-0' style='text-align:right;'>");
                            jstr.AppendLine("<span style='color:darkred;'>Amt:</span>");
                            jstr.AppendLine("<span style='color:green;'>" + billAmount + "</span>");
                            jstr.AppendLine("</div>");
                            jstr.AppendLine("</div>");
                            jstr.AppendLine("<div class='row m-1'>");
                            jstr.AppendLine("<div class='col p-0' style='text-align:left;'>");
                            jstr.AppendLine("<span style=';color:darkred;'>User:</span>");
                            jstr.AppendLine("<span style='color:blue;'>" + HttpUtility.HtmlEncode(objtenderbill.um_name) + "</span>");
                            jstr.AppendLine("</div>");
                            jstr.AppendLine("<div class='col p-0' style='text-align:right;'>");
                            jstr.AppendLine("<span style='color:darkred;'>Counter:</span>");
                            jstr.AppendLine("<span style='color:blue;'>" + HttpUtility.HtmlEncode(objtenderbill.countername) + "</span>");
                            jstr.AppendLine("</div>");
                            jstr.AppendLine("</div>");
                            jstr.AppendLine("</div>");
                        }
                    }
                }
                catch (Exception ex) { new Log().WriteErrorLog(Log.LogFileName.TenderModule, ex.Message); }
            }
            return jstr.ToString();
        }
        /// <summary>
        /// Returns the caption and id of every active Tender_Hdr row, default headers first and
        /// then by TNH_Order. An empty list comes back when there are none or the query fails.
        /// </summary>
        [WebMethod]
        public List<UPIList> GetUPIList()
        {
            List<UPIList> lstupi = new List<UPIList>();
            try
            {
                string sqlstr = "Select TNH_Caption,TNH_ID from Tender_Hdr where TNH_Active=1 Order by TNH_Isdefault desc,TNH_Order";
                DataTable dt = SQLDT.dataTable(sqlstr, SQLConnection.getServerConnection(500, ""), 500);
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        UPIList objUPI = new UPIList();
                        objUPI.TNH_Caption = dr["TNH_Caption"].ToString();
                        objUPI.TNH_ID = dr["TNH_ID"].ToString();
                        lstupi.Add(objUPI);
                    }
                }
            }
            catch (Exception ex) { new Log().WriteErrorLog(Log.LogFileName.TenderModule, ex.Message); }
            return lstupi;
        }
        /// <summary>
        /// Removes every '[' and ']' in the text, not only an outer pair, so a one-element JSON
        /// array reaches saveTender as a single object. The method returns false on failure.
        /// </summary>
        [WebMethod]
        public bool SaveTenderDetails(string headerdata)
        {
            bool rows = false;
            try
            {
                rows = cls.saveTender(headerdata.Replace("[", "").Replace("]", ""));
            }
            catch (Exception ex) { new Log().WriteErrorLog(Log.LogFileName.TenderModule, ex.Message); }
            return rows;
        }

        #endregion

        #region session save to server
        /// <summary>
        /// Re-applies login values sent by the client, using only the first row of the parsed
        /// object. The comma-joined userid, roleid and companyid must equal the session's, for
        /// example "5,2,1" against "5,2,1", so within one login only username can change.
        /// Acceptance still resets TenderDetails and reloads CardServiceTax.
        /// </summary>
        [WebMethod(EnableSession = true)]
        public void SessionSave(string _object)
        {
            // Parsing sits outside the try, so malformed JSON throws to the caller instead of
            // being logged.
            DataTable dt = Convertion.jsonToDataTable(_object.Replace("[", "").Replace("]", ""));
            try
            {
                // only the user, role and company this session logged in with (PasswordMatch)
                if (dt.Rows.Count > 0 && HttpContext.Current.Session["userid"] != null && string.Join(",", dt.Rows[0]["userid"], dt.Rows[0]["roleid"], dt.Rows[0]["companyid"]).Equals(string.Join(",", HttpContext.Current.Session["userid"], HttpContext.Current.Session["roleid"], HttpContext.Current.Session["companyid"])))
                {
                    HttpContext.Current.Session["roleid"] = dt.Rows[0]["roleid"].ToString();
                    HttpContext.Current.Session["companyid"] = dt.Rows[0]["companyid"].ToString();
                    HttpContext.Current.Session["userid"] = dt.Rows[0]["userid"].ToString();
                    HttpContext.Current.Session["username"] = dt.Rows[0]["username"].ToString();
                    HttpContext.Current.Session["CardServiceTax"] = "0";
                    HttpContext.Current.Session["TenderDetails"] = "";
                    int roleid = int.Parse(dt.Rows[0]["roleid"].ToString());
                    int companyid = int.Parse(dt.Rows[0]["companyid"].ToString());
                    ConfigurationSave(roleid, companyid);
                }
            }
            catch (Exception ex) { new Log().WriteErrorLog(Log.LogFileName.TenderModule, ex.Message); }
        }

        /// <summary>
        /// Has no WebMethod attribute, so ASMX does not expose it and it runs only from the two
        /// login paths. It copies the conf_value of the CardServiceTax configuration row for this
        /// role and company into the session. When no such row exists, the session keeps the "0"
        /// both callers set just before.
        /// </summary>
        public void ConfigurationSave(int roleid, int companyid)
        {
            try
            {
                new Log().WriteErrorLog(Log.LogFileName.TenderModule,"ConfigurationSave:" + DateTime.Now.ToString());
                DataTable dt = cls.ConfigurationList(roleid, companyid);
                if (dt.Rows.Count > 0)
                {
                    // The filter matches by exact name, and if several rows match, the first one
                    // wins.
                    DataRow[] dr = dt.Select("conf_name='CardServiceTax'");
                    if (dr.Length > 0)
                    {
                        HttpContext.Current.Session["CardServiceTax"] = dr[0]["conf_value"].ToString();
                    }
                }
                new Log().WriteErrorLog(Log.LogFileName.TenderModule, "ConfigurationSave:" + DateTime.Now.ToString());
            }
            catch (Exception ex) { new Log().WriteErrorLog(Log.LogFileName.TenderModule, ex.Message); }
        }

        #endregion
    }
}
