/*
 * Fills the master page's header labels with the version, the release date, and the default
 * company's name, address and phones, found through the configuration row named WOdefaultCompany.
 * Loading runs only on the first request; on postbacks the labels keep their text through view
 * state.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Data;

public partial class adminpanel : System.Web.UI.MasterPage
{
    dbDataContext db = new dbDataContext();
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            FormLoad();
        }
    }

    #region[Company Name ]
    private void CompanyName_Loading()
    {
        lblVersion.Text = About.Version.ToString();
        lblReleaseDate.Text = About.ReleaseDate.ToString();



        string cmpid;
        company_master cm;
        try
        {
            var cmpidTxt = from a in db.configurations where a.Conf_name == "WOdefaultCompany" select a.conf_value;
            cmpid = cmpidTxt.FirstOrDefault();
            // int.Parse throws when the setting is missing or not a number; the catch logs it and
            // the company labels keep their markup text.
            int cmpidNew = int.Parse(cmpid);
            cm = db.company_masters.Where(a => a.cmp_id == cmpidNew).FirstOrDefault();
            if (cm != null)
            {
                lblCmpyName.Text = cm.cmp_name;
                lblmobilecmpname.Text = lblCmpyName.Text;
                lblStreet.Text = cm.cmp_street;
                // Joins place, city and pincode with " , ", for example "A , B , 123".
                lblPincode.Text = string.Concat(cm.cmp_place, " , ", cm.cmp_city, " , ", cm.cmp_pincode, "");
                labPhonenumber.Text = "Ph:" + cm.cmp_mobileno + " , " + cm.cmp_OfficePhone1;
                lblmobilePhonenumber.Text = labPhonenumber.Text;
                lblmobilePincode.Text = lblPincode.Text;
            }
            else
            {
                lblCmpyName.Text = "";
                lblStreet.Text = "";
                lblPincode.Text = "";
                labPhonenumber.Text = "";
                lblmobilePincode.Text = "";
                lblmobilecmpname.Text = "";
                lblmobilePhonenumber.Text = "";
            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }
    private void FormLoad()
    {
        CompanyName_Loading();
    }
    public  void Logout_click(object sender, EventArgs e)
    {
        // Sign-out is handed to LogOut.aspx; nothing in the session is cleared here.
        Response.Redirect("LogOut.aspx");
    }
    #endregion
}
