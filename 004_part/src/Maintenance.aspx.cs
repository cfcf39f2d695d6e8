/*
 * Shows a maintenance notice whose heading and body come from the MaintenanceTitle and
 * MaintenanceContent query values, HTML-encoded before display. When both are blank, it reads the
 * title and content from the WebOrderConfig settings and sets the cookie tag. It then fills the
 * company address labels from the company whose id is the first comma-separated part of the
 * WOdefaultCompany configuration value. Any exception is logged, and the labels keep whatever was
 * set before it.
 */
using System;
using System.Linq;
using System.Data.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class Maintenance : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            string MaintenancTitle = "";
            if (Request.QueryString["MaintenanceTitle"] != null)
            {
                // The query values are HTML-encoded because they go straight into label text; the
                // configuration fallback below is shown as stored.
                MaintenancTitle = HttpUtility.HtmlEncode(Request.QueryString["MaintenanceTitle"].ToString());
            }
            string MaintenanceContent = "";
            if (Request.QueryString["MaintenanceContent"] != null)
            {
                MaintenanceContent = HttpUtility.HtmlEncode(Request.QueryString["MaintenanceContent"].ToString());
            }
            // Whitespace-only values count as blank, so a title of "  " with no content still
            // takes the configuration fallback and loads the company details.
            if (MaintenancTitle.Trim().Equals("") && MaintenanceContent.Trim().Equals(""))
            {
                MaintenancTitle = WebConfigINI.value(WebConfigINI.SectionName.WebOrderConfig, WebConfigINI.SettingName.MaintenanceTitle);
                MaintenanceContent = WebConfigINI.value(WebConfigINI.SectionName.WebOrderConfig, WebConfigINI.SettingName.MaintenanceContent);
                cookiesNameSetting.setCookieTag();


                dbDataContext db = new dbDataContext();
                string wdefaultconfg = db.configurations.Where(a => a.Conf_name == "WOdefaultCompany").Select(a => a.conf_value).FirstOrDefault();
                // Only the first entry is used, so a value of "3,7" gives company id 3. A missing
                // setting or a non-numeric first part throws, and the catch below leaves the
                // labels unset.
                int cmpid = Convert.ToInt32(wdefaultconfg.Split(',')[0]);
                company_master company = db.company_masters.Where(a => a.cmp_id == cmpid).FirstOrDefault();
                if (company != null)
                {
                    lblCmpyName.Text = company.cmp_name;
                    lblStreet.Text = company.cmp_street;
                    lblPincode.Text = company.cmp_place + " , " + company.cmp_city + " , " + company.cmp_pincode;
                    labPhonenumber.Text = "Ph:" + company.cmp_mobileno + " , " + company.cmp_OfficePhone1;
                }
                else
                {
                    lblCmpyName.Text = "";
                    lblStreet.Text = "";
                    lblPincode.Text = "";
                    labPhonenumber.Text = "";
                }
            }

            lblHeading.Text = MaintenancTitle;
            lblContent.Text = MaintenanceContent;
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }
}
