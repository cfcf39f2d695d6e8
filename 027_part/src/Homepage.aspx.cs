/*
 * Fills six dashboard labels on the first load, after sending visitors to Maintenance.aspx when
 * the MaintenanceMode setting in the WEB section is "1". Four labels show how many rows
 * usp_webOrderStatus returns for the session's user type and user id over a date range. The other
 * two show today's invoice-line count and the summed outstanding balance for the session user.
 * Each figure is set to "0" first and filled in its own try block, so a failed query logs its
 * error and leaves only that label at zero.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public class Homepage : System.Web.UI.Page
{
    protected Label lbltoday;
    protected Label lblyesterday;
    protected Label lblThisWeekcount;
    protected Label lblFrmTocount;
    protected Label lblInvoice;
    protected Label lbloutstand;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (WebConfigINI.value(WebConfigINI.SectionName.WEB, WebConfigINI.SettingName.MaintenanceMode).Equals("1"))
        {
            // Redirect ends the current response, so none of the counts below are computed in
            // maintenance mode.
            Response.Redirect("Maintenance.aspx");
        }

        if (!Page.IsPostBack)
        {
            lbltoday.Text = "0";
            try
            {
                // Session values have their single quotes doubled so they stay inside their quoted
                // arguments. The range bounds are passed as the quoted text of SQL expressions,
                // and the label shows the number of rows returned.
                DataTable dt = QueryExecuteObject.dataTable("usp_webOrderStatus '0','" + Session["uType"].ToString().Replace("'", "''") + "','" + Session["UserID"].ToString().Replace("'", "''") + "','convert(date,getdate())','convert(date,getdate())'");
                lbltoday.Text = dt.Rows.Count.ToString();
            }
            catch (Exception x)
            {
                Log.writeLog(x);
            }
            lblyesterday.Text = "0";
            try
            {
                DataTable dt = QueryExecuteObject.dataTable("usp_webOrderStatus '0','" + Session["uType"].ToString().Replace("'", "''") + "','" + Session["UserID"].ToString().Replace("'", "''") + "',' convert(varchar(15),getdate()-1,111)',' convert(varchar(15),getdate(),111)'");
                lblyesterday.Text = dt.Rows.Count.ToString();
            }
            catch (Exception x)
            {
                Log.writeLog(x);
            }
            lblThisWeekcount.Text = "0";
            try
            {
                // The week bounds follow SQL Server's week counting from day 0: adding the elapsed
                // weeks to day -1 lands on the Sunday that starts this week, and six days later is
                // its Saturday.
                DataTable dt = QueryExecuteObject.dataTable("usp_webOrderStatus '0','" + Session["uType"].ToString().Replace("'", "''") + "','" + Session["UserID"].ToString().Replace("'", "''") + "','convert(date,DATEADD(wk, DATEDIFF(wk, 0, getdate()), -1))','convert(date,DATEADD(day,6,DATEADD(wk, DATEDIFF(wk, 0, getdate()),-1)))'");
                lblThisWeekcount.Text = dt.Rows.Count.ToString();
            }
            catch (Exception x)
            {
                Log.writeLog(x);
            }



            lblFrmTocount.Text = "0";
            try
            {
                DataTable dt = QueryExecuteObject.dataTable("usp_webOrderStatus '0','" + Session["uType"].ToString().Replace("'", "''") + "','" + Session["UserID"].ToString().Replace("'", "''") + "','convert(date,getdate())','convert(date,getdate())'");
                lblFrmTocount.Text = dt.Rows.Count.ToString();
            }
            catch (Exception x)
            {
                Log.writeLog(x);
            }


            lblInvoice.Text = "0";
            try
            {
                int count = (int)QueryExecuteObject.ExecuteScalar("select COUNT(*) from uvw_Sales_Invoice_Detail where flt_sid_billdate=convert(date,getdate()) and sid_cust_code='" + Convert.ToString(Session["UserID"]).Replace("'", "''") + "'");
                lblInvoice.Text = count.ToString() == "" ? "0" : count.ToString();
            }
            catch (Exception x)
            {
                Log.writeLog(x);
            }


            lbloutstand.Text = "0";
            try
            {
                object ocount = QueryExecuteObject.ExecuteScalar("select sum(osd_balance) from uvw_outstanding_detail where  osd_cus_code='" + Convert.ToString(Session["UserID"]).Replace("'", "''") + "'");
                // SUM over no rows gives DBNull, whose text is empty, so the label falls back to
                // "0". Otherwise two decimals are forced, e.g. 1234.5 becomes "1234.50", and 0.5
                // becomes ".50" because "#" drops a leading zero.
                lbloutstand.Text = ocount == null ? "0" : ocount.ToString() == "" ? "0" : Convert.ToDecimal(ocount).ToString("#.00");
            }
            catch (Exception x)
            {
                Log.writeLog(x);
            }


        }
    }
}
