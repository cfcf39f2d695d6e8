/*
 * Server-side classes for the cashier page and a login page. Each holds only protected control
 * fields and an empty Page_Load, so nothing happens on the server when either page loads.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Calleria.Tools.Common;
using Calleria.DataSync;


namespace ObsaRen.CashierModule
{
    public class CashierPage : System.Web.UI.Page
    {
        /// <summary>
        /// ASP.NET assigns these fields to the markup controls with matching IDs. A renamed field
        /// no longer receives its control and stays null.
        /// </summary>
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.ScriptManager scr;
        protected System.Web.UI.WebControls.Button btnshow;
        protected AjaxControlToolkit.ModalPopupExtender mpe;
        protected System.Web.UI.HtmlControls.HtmlGenericControl divprogress;
        protected System.Web.UI.HtmlControls.HtmlSelect ddlOthTenderAmount;
        protected System.Web.UI.WebControls.Button btnalert;
        protected AjaxControlToolkit.ModalPopupExtender mpalert;
        protected System.Web.UI.UpdatePanel upalert;
        protected System.Web.UI.WebControls.Panel pnlalert;
        protected System.Web.UI.WebControls.Button btnalert2;
        protected AjaxControlToolkit.ModalPopupExtender mpalert2;
        protected System.Web.UI.UpdatePanel upalert2;
        protected System.Web.UI.WebControls.Panel pnlalert2;

        protected void Page_Load(object sender, EventArgs e)
        {


        }

        
    }

    /// <summary>
    /// Same pattern for the login page: three control fields and no load logic.
    /// </summary>
    public class login : System.Web.UI.Page {

        protected System.Web.UI.HtmlControls.HtmlForm form1;
        protected System.Web.UI.ScriptManager scr;
        protected System.Web.UI.UpdatePanel up;

        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
