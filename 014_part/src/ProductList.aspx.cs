/*
 * Admin page with no load logic; its close button returns the user to admindefault.aspx.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using Newtonsoft.Json;

public partial class ProductList : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!this.IsPostBack)
        {
        }
    }
    public void close_click(object sender, EventArgs e)
    {
        Response.Redirect("admindefault.aspx");
    }        
}
