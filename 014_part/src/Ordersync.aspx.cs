/*
 * Lists the sync status of web orders to the CRM for a chosen transaction year and resends order
 * groups. On first load the year dropdown is filled and the default open year is preselected, then
 * the grid is bound from ufn_get_sync_status_weborder_to_crm. A grid button supplies a month in
 * CommandArgument, and its ID picks the mode. Each order group sequence number that comes back is
 * sent through WebCommon.RequestWebOrderSummaryToCRM, and the grid is then rebound to show the new
 * status.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using System.Web.Security;
using System.Web.UI.HtmlControls;
using System.Web.Services;


public partial class Ordersync : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Response.Redirect ends the request by raising a thread abort; the catch logs it, and the
        // abort still continues past the catch.
        if (Session["adminpaneluserid"] == null)
        {
            try
            {
                Response.Redirect("login.aspx");
            }
            catch (Exception ex) { Log.writeLog(ex); }
        }
        if (!IsPostBack)
        {
            LoadTranyear();
            // LoadTranyear must run first so the dropdown has a selected item. If no default year
            // matched, the placeholder item is selected and its text is passed on.
            LoadGrid(ddltranyear.SelectedItem.Text);
        }
    }
    private void LoadGrid(string year)
    {
        try
        {
            // The query reads the year from the dropdown's selected text, so callers must keep
            // that selection in step with the year they pass.
            string strsql = "select * from dbo. ufn_get_sync_status_weborder_to_crm('" + ddltranyear.SelectedItem.Text + "')";
            DataTable dt = QueryExecuteObject.dataTable(strsql);
            gvdatasync.DataSource = dt;
            gvdatasync.DataBind();
            // The header is moved into thead only when rows exist, because an empty grid has no
            // HeaderRow.
            if (gvdatasync.Rows.Count > 0)
            {
                gvdatasync.UseAccessibleHeader = true;
                gvdatasync.HeaderRow.TableSection = TableRowSection.TableHeader;
            }
        }
        catch (Exception ex) { Log.writeLog(ex); }
    }
    private void LoadTranyear()
    {
        try
        {

            DataTable dt = QueryExecuteObject.dataTable("select * from FinancialYear_details where fyd_companyID=1");
            ddltranyear.DataSource = dt;
            ddltranyear.DataValueField = "fyd_tranyear";
            ddltranyear.DataTextField = "fyd_tranyear";
            ddltranyear.DataBind();
            // The placeholder with value "0" is inserted after DataBind so it stays first in the
            // list.
            ddltranyear.Items.Insert(0, new ListItem("--Select tranyear--", "0"));
            // Picks the year flagged default and not yet submitted; if several match, the first
            // one wins.
            DataRow[] foundRows = dt.Select("fyd_issubmitted=0 and fyd_isdefault=1");
            if (foundRows.Length > 0)
            {
                ddltranyear.SelectedValue = ddltranyear.Items.FindByText(foundRows[0]["fyd_tranyear"].ToString()).Value;
            }
        }
        catch (Exception exp)
        {
            Log.writeLog(exp);
        }
    }
    public void btnclose_click(object sender, EventArgs e)
    {
        Response.Redirect("admindefault.aspx");
    }
    public void btnsync_click(object sender, EventArgs e)
    {
        try
        {
            // The clicked LinkButton's ID gives the direction and its CommandArgument gives the
            // month. A sender that is not a LinkButton leaves lnkbtn null, and the resulting error
            // is logged.
            LinkButton lnkbtn = sender as LinkButton;
            string name = lnkbtn.ID;
            string value = lnkbtn.CommandArgument.ToString();
            if (name.Length > 0 && value.Length > 0)
            {
                Datasync(value, name);

            }
            
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }
    private void Datasync(string month,string text)
    {
        try
        {
            // "btn" is removed from the ID and the rest is lowercased, so "btnSend" gives false
            // and any other ID gives true. The bool is then concatenated into the SQL as True or
            // False.
            bool sendType = text.Replace("btn", "").ToLower() == "send" ? false : true;
            DataTable dt = QueryExecuteObject.dataTable("exec usp_get_web_order_group_seqno " + sendType + ",'"+ddltranyear.SelectedItem.Text +"','"+ month+"'");
            if (dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    Session["WOSkewCode"] ="WBOEO";
                    WebCommon.RequestWebOrderSummaryToCRM(row["soh_group_seqno"].ToString());
                }
                // The grid is reloaded only when at least one group was returned and sent.
                LoadGrid(ddltranyear.SelectedItem.Text);
            }
        }
        catch (Exception ex) { Log.writeLog(ex); }
        
    }
    public void ddtranyear_selectedindexchanged(object sender, EventArgs e)
    {
        try
        {
            if (ddltranyear.SelectedItem.Text.Length > 0)
            {
                LoadGrid(ddltranyear.SelectedItem.Text);
            }
        }
        catch (Exception exp) { Log.writeLog(exp); }
    }
}
