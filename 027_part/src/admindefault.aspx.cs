/*
 * Guards the admin landing page: a request whose session has no adminpaneluserid is redirected to
 * login.aspx, and any error raised while redirecting is logged.
 */
using System;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class admindefault : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Session["adminpaneluserid"] == null)
        {
            try
            {                
                Response.Redirect("login.aspx");
            }
            catch (Exception x)
            {
                Log.writeLog(x);
            }
        }
        
    }
    
}
