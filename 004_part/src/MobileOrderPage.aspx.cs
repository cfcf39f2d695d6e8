/*
 * Sets up the mobile order page from the query string. On every load it copies two stock-rule
 * settings into hidden fields. When the request asks for the mobile view, it stores the user,
 * company and access-denied values in Session, shows a shortened customer label and any
 * access-denied message, and writes those Session values into a protected cookie. Any exception in
 * that mobile branch is logged rather than shown.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;


public partial class MobileOrderPage : System.Web.UI.Page
{

    protected void Page_Load(object sender, EventArgs e)
    {

        WebCommon.setConfigVariable();
        // The hidden fields carry the stock rules to the page as "True" or "False" strings.
        hfWODonotAllowZeroStock.Value = WebCommon.WODonotAllowZeroStock.ToString();
        hfWODonotAllowOrderQtyGreaterThanTotalStock.Value = WebCommon.WODonotAllowOrderQtyGreaterThanTotalStock.ToString();


        cookiesNameSetting.setCookieTag();
        // The Session and cookie setup below runs only for mobile-view requests.
        if (CommonMobileView())
        {
            try
            {
                //setting for order page starts
                string utype = Request.QueryString["utype"];
                string cmpid = Request.QueryString["cmpid"];
                string userid = Request.QueryString["code"];
                string username = Request.QueryString["name"];
                string accessdenied = Request.QueryString["acd"];
                string accessdeniedmessage = Request.QueryString["acdmsg"];

                Session["UserID"] = userid;
                Session["uType"] = utype.ToUpper();
                Session["isactive"] = "1";
                Session["accesscompanyid"] = cmpid;
                Session["mcusname"] = username.ToString();
                Session["accessdenied"] = accessdenied;
                Session["accessdeniedmessage"] = accessdeniedmessage;

                string test = Session["UserID"].ToString() + "-" + Session["mcusname"].ToString();
                // ToLower does not change the length, so this compares the raw length. For
                // example, a 33-character "C12-GREEN FIELD TRADING COMPANY" becomes its first 27
                // characters plus "..".
                lblcustomername.Text = test.ToLower().Length > 27 ? test.ToUpper().Substring(0, 27) + ".." : test.ToUpper();
                if (accessdeniedmessage.Length > 0)
                {
                    // Encoding makes the query-string text show literally instead of being parsed
                    // as markup.
                    lblcreditdayexceedmessage.Text = HttpUtility.HtmlEncode(accessdeniedmessage.ToString());
                    lblcreditdayexceedmessage.Visible = true;
                }
                else
                {
                    lblcreditdayexceedmessage.Visible = false;
                }
                //setting for order page ends

                setCookieForSessionValue();
            }
            catch (Exception ex)
            {
                Log.writeLog(ex);
            }


        }

    }

    public bool CommonMobileView()
    {
        string mobileview = string.Empty;
        bool containsItem = System.Web.HttpContext.Current.Request.QueryString.AllKeys.Contains("mview");
        // A missing "mview" key counts as "0", and only the exact value "1" turns the mobile view
        // on.
        mobileview = containsItem ? System.Web.HttpContext.Current.Request.QueryString["mview"].ToString() : "0";
        return mobileview.Equals("1");
    }

    private void setCookieForSessionValue()
    {

        // This must run after Page_Load has filled the seven Session values it reads.
        HttpCookie aCookiesetting = new HttpCookie(cookiesNameSetting.SessionValue);

        Session["logindatetime"] = DateTime.Now.ToString();
        // The seven values are joined with "~" in a fixed order, so reordering them changes the
        // cookie's layout.
        aCookiesetting.Value = cookiesNameSetting.ProtectSessionValue(Session["UserID"].ToString() + "~" + Session["uType"].ToString() + "~" + Session["isactive"].ToString() + "~" + Session["accesscompanyid"].ToString() + "~" + Session["mcusname"].ToString() + "~" + Session["accessdenied"].ToString() + "~" + Session["accessdeniedmessage"].ToString());

        aCookiesetting.Expires = DateTime.Now.AddDays(20);
        Response.Cookies.Add(aCookiesetting);
    }


}
