/*
 * Edits the maintenance settings in WebConfig.ini under WOConfig: the title, content and footer
 * text and the on/off flag. Visitors without an adminpaneluserid session are redirected to
 * login.aspx. On the first request the form is filled from the file. Submit writes all four keys
 * back, saves the file and sends the admin to the login page.
 */
using System;
using GarreDor.Common;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using Newtonsoft.Json;

public partial class serverconfiguration : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            if (Session["adminpaneluserid"] == null)
            {
                try
                {
                    Response.Redirect("login.aspx");
                }
                catch (Exception ex) { Log.writeLog(ex); }
            }
            if (!Page.IsPostBack)
            {
                // The path is WebConfigINI.path plus "\WebConfig.ini", the same file that submit
                // writes.
                IniParser ini = new IniParser(WebConfigINI.path + "\\WebConfig.ini");
                txtContentHead.Text = ini.GetSetting("WOConfig", "MaintenanceTitle");
                txtContentDtl.Text = ini.GetSetting("WOConfig", "MaintenanceContent");
                txtContentFooter.Text = ini.GetSetting("WOConfig", "MaintenanceFooter");
                string strMaintenence = ini.GetSetting("WOConfig", "Maintenance");
                // Only "1" ticks the box; any other value, including a missing one, leaves it
                // unchecked.
                if (strMaintenence.Equals("1"))
                {
                    chkAcInAc.Checked = true;
                }
            }
        }
        catch (Exception exp)
        {
            Log.writeLog(exp);
        }
    }
    protected void btnSubmit_Click(object sender, EventArgs e)
    {
        try
        {
            // The thrown exception goes to the catch, which only logs it, so an empty header or
            // content leaves the file unchanged and shows no message.
            if (txtContentHead.Text.Trim().Equals(""))
            {
                throw new Exception("Header Text is Empty");
            }
            if (txtContentDtl.Text.Trim().Equals(""))
            {
                throw new Exception("Content information is empty");
            }
            IniParser ini = new IniParser(WebConfigINI.path + "\\WebConfig.ini");
            // The checkbox is stored as "1" or "0", which is the form the load step compares
            // against.
            if (chkAcInAc.Checked)
            {
                ini.AddSetting("WOConfig", "Maintenance", "1");
            }
            else
            {
                ini.AddSetting("WOConfig", "Maintenance", "0");
            }
            ini.AddSetting("WOConfig", "MaintenanceTitle", txtContentHead.Text);
            ini.AddSetting("WOConfig", "MaintenanceContent", txtContentDtl.Text);
            // The footer may be empty; it is written exactly as entered.
            ini.AddSetting("WOConfig", "MaintenanceFooter", txtContentFooter.Text);
            ini.SaveSettings();
            // Redirect without false ends the request with a thread abort, so Response.Close is
            // not reached.
            Response.Redirect("login.aspx");
            Response.Close();
        }
        catch (Exception exp)
        {
            Log.writeLog(exp);
        }
    }
    protected void btnCancel_Click(object sender, EventArgs e)
    {
        try
        {
            // Passing false sends the redirect without ending the request by a thread abort.
            Response.Redirect("admindefault.aspx", false);
        }
        catch (Exception exp) { Log.writeLog(exp); }
    }
}
