/*
 * Code-behind for a product list page whose load step does nothing; its only action sends the user
 * back to admindefault.aspx.
 */
using System;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
public class ProductList : System.Web.UI.Page
{
    protected HiddenField hfIsno;
    protected PlaceHolder ph;
    protected Button btnclose;
    protected UpdatePanel up;

    protected void Page_Load(object sender, EventArgs e)
    {
    }    
    public void close_click(object sender, EventArgs e)
    {
        Response.Redirect("admindefault.aspx");
    }
}
