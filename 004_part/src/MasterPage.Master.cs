/*
 * Fills the master layout's header with the default company's name, street, place line and phone
 * numbers. Before that, it rebuilds the user's session fields from the protected session cookie in
 * the same three-field '~' format that MainPage reads. The company id comes from the
 * "WOdefaultCompany" configuration row and falls back to 1 when that value is missing or not a
 * number.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Linq;

public partial class MasterPage : System.Web.UI.MasterPage
{
    dbDataContext db = new dbDataContext();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["uType"] == null)
        {
            HttpCookie SessionCookie = Request.Cookies[cookiesNameSetting.SessionValue];
            if (SessionCookie != null && SessionCookie.Value != "" && !string.IsNullOrEmpty(SessionCookie.Value) && SessionCookie.Value != "null")
            {
                string sessionValue = cookiesNameSetting.UnprotectSessionValue(SessionCookie.Value);
                if (sessionValue != null)
                {
                    string[] cookievalues = sessionValue.Split('~');
                    Session["UserID"] = cookievalues[0];
                    Session["uType"] = cookievalues[1];
                    Session["isactive"] = cookievalues[2];
                }
            }
        }
        try
        {
            var v = from a in db.configurations
                    where a.Conf_name == "WOdefaultCompany"
                    select a.conf_value;
            // FirstOrDefault gives null when the configuration row is missing, and converrtint
            // turns that into company 1.
            int wodefCmp = converrtint(v.FirstOrDefault());

            company_master cmp = (from a in db.company_masters
                                  where a.cmp_id == wodefCmp
                                  select a).FirstOrDefault();
            if (cmp != null)
            {
                lblCmpyName.Text = cmp.cmp_name;
                lblStreet.Text = cmp.cmp_street;
                // Joins place, city and pincode with " , ", e.g. "Town , City , 123456".
                lblPincode.Text = cmp.cmp_place + " , " + cmp.cmp_city + " , " + cmp.cmp_pincode;
                labPhonenumber.Text = "Ph:" + cmp.cmp_mobileno + " , " + cmp.cmp_OfficePhone1;


            }
            else
            {
                // When no company matches the id, all four header labels are cleared instead of
                // keeping earlier text.
                lblCmpyName.Text = "";
                lblStreet.Text = "";
                lblPincode.Text = "";
                labPhonenumber.Text = "";
            }

        }
        catch (Exception ex)
        {
        }


    }
    /// <summary>
    /// Returns the parsed integer, or 1 whenever int.Parse throws.
    /// </summary>
    private int converrtint(string value)
    {
        int val = 1;
        try
        {
            val = int.Parse(value);
        }
        catch
        {
            val = 1;
        }
        return val;
    }

    protected void Required_Function(object sender, EventArgs e)
    {
    }
}
