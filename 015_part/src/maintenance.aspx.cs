/*
 * Shows the maintenance notice. Title and content from the query string take priority and are
 * HTML-encoded. When both are blank, they are read from the ini Connection section, and the
 * default company's details are loaded as well. Any failure is only logged.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class Maintenance : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            string MaintenanceTitle = "";
            string MaintenanceContent = "";
            if (Request.QueryString["MaintenanceTitle"] != null)
            {
                // Label text is rendered as given, so the query values are HTML-encoded before
                // they reach lblHeading and lblContent.
                MaintenanceTitle = HttpUtility.HtmlEncode(Request.QueryString["MaintenanceTitle"].ToString());
            }
            if (Request.QueryString["MaintenanceContent"] != null)
            {
                MaintenanceContent = HttpUtility.HtmlEncode(Request.QueryString["MaintenanceContent"].ToString());
            }
            // Only when both values are blank after trimming does the page fall back to the ini
            // and fill the company labels. If either one was passed, that lookup is skipped
            // entirely.
            if (MaintenanceTitle.Trim().Equals("") && MaintenanceContent.Trim().Equals(""))
            {
                MaintenanceTitle = WebConfigINI.value(WebConfigINI.SectionName.Connection, WebConfigINI.SettingName.MaintenanceTitle);
                MaintenanceContent = WebConfigINI.value(WebConfigINI.SectionName.Connection, WebConfigINI.SettingName.MaintenanceContent);
                cookiesNameSetting.setCookieTag();
                dbDataContext db = new dbDataContext();
                var cmpData = db.configurations.Where(a => a.Conf_name == "WOdefaultCompany").Select(a => a.conf_value).FirstOrDefault();
                // Takes the text before the first comma, e.g. "3,5" gives company 3. A missing
                // setting or a non-numeric first part throws and jumps to the catch, which skips
                // setting the heading and content.
                int cmpid = Convert.ToInt32(cmpData.Split(',')[0]);
                var tmpCmp = db.company_masters.Where(a => a.cmp_id == cmpid).FirstOrDefault();
                if (tmpCmp != null)
                {
                    lblCmpyName.Text = tmpCmp.cmp_name;
                    lblStreet.Text = tmpCmp.cmp_street;
                    lblPincode.Text = tmpCmp.cmp_place + " , " + tmpCmp.cmp_city + " , " + tmpCmp.cmp_pincode;
                    labPhonenumber.Text = "Ph:" + tmpCmp.cmp_mobileno + " , " + tmpCmp.cmp_OfficePhone1;
                }
                else
                {
                    lblCmpyName.Text = "";
                    lblStreet.Text = "";
                    lblPincode.Text = "";
                    labPhonenumber.Text = "";
                }
            }
            lblHeading.Text = MaintenanceTitle;
            lblContent.Text = MaintenanceContent;
        }
        catch (Exception Ex)
        {
             // Errors are logged only, and the page renders without any message.
             Log.writeLog(Ex);
        }
    }
}
