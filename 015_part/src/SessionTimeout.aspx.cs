/*
 * Abandons the current session whenever the page loads, so the next request from this browser
 * begins with a fresh session.
 */
using System;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Configuration;
using System.Security.Cryptography;

public partial class SessionTimeout : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        Session.Abandon();
    }
}
