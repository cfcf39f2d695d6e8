/*
 * Fills the dashboard labels, on the first load only, with counts and a balance for the signed-in
 * user taken from the session's UserID and uType. Each figure has its own block: the label is set
 * to 0, a query runs, and any exception is logged, so that label stays 0 and the next block still
 * runs. Order counts are the row counts of usp_webOrderStatus called with different date
 * expressions, while the invoice count and the outstanding sum come from scalar queries.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;




public partial class Homepage : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Response.Redirect with one argument ends the response, so while the flag is "1" none of
        // the counting below runs.
        if (WebConfigINI.value(WebConfigINI.SectionName.Account, WebConfigINI.SettingName.MaintenanceMode).Equals("1"))
        {
            Response.Redirect("Maintenance.aspx");
        }

        if (!Page.IsPostBack)
        {

            /*To Calculate Today Order count*/
            lbltoday.Text = "0";
            try
            {
                // Single quotes in the session values are doubled so each stays inside its quoted
                // argument. A missing session key makes ToString throw, which leaves the label at
                // 0. The figure is the number of rows returned.
                DataTable dt = QueryExecuteObject.dataTable("usp_webOrderStatus '0','" + Session["uType"].ToString().Replace("'", "''") + "','" + Session["UserID"].ToString().Replace("'", "''") + "','convert(date,getdate())','convert(date,getdate())'");
                lbltoday.Text = dt.Rows.Count.ToString();
            }
            catch (Exception er)
            {
                Log.writeLog(er);
            }
            /*To Calculate Today Order count*/

            /*To Calculate Yesterday Order count*/
            lblyesterday.Text = "0";
            try
            {
                // Style 111 renders yesterday's date as yyyy/mm/dd text, placed after a leading
                // space inside each quoted argument.
                DataTable dt1 = QueryExecuteObject.dataTable("usp_webOrderStatus '0','" + Session["uType"].ToString().Replace("'", "''") + "','" + Session["UserID"].ToString().Replace("'", "''") + "',' convert(varchar(15),getdate()-1,111)',' convert(varchar(15),getdate()-1,111)'");
                lblyesterday.Text = dt1.Rows.Count.ToString();
            }
            catch (Exception er)
            {
                Log.writeLog(er);
            }
            /*To Calculate Yesterday Order count*and end*/


            /*To Calculate Current week Order count*/
            lblThisWeekcount.Text = "0";
            try
            {
                // In SQL Server, DATEADD(wk, DATEDIFF(wk, 0, getdate()), -1) is the Sunday that
                // opens the current week, and six days later is its Saturday; on a Wednesday the
                // 10th that gives the 7th to the 13th.
                DataTable dt2 = QueryExecuteObject.dataTable("usp_webOrderStatus '0','" + Session["uType"].ToString().Replace("'", "''") + "','" + Session["UserID"].ToString().Replace("'", "''") + "','convert(date,DATEADD(wk, DATEDIFF(wk, 0, getdate()), -1))'," +
                    "'convert(date,DATEADD(day,6,DATEADD(wk, DATEDIFF(wk, 0, getdate()),-1)))'");
                lblThisWeekcount.Text = dt2.Rows.Count.ToString();
            }
            catch (Exception er)
            {
                Log.writeLog(er);
            }
            /*To Calculate Current week and end Order count*/

            /*To Calculate From date and To date count*/
            lblFrmTocount.Text = "0";
            try
            {
                // The arguments match today's count, so this label shows the same number as
                // lbltoday.
                DataTable dt3 = QueryExecuteObject.dataTable("usp_webOrderStatus '0','" + Session["uType"].ToString().Replace("'", "''") + "','" + Session["UserID"].ToString().Replace("'", "''") + "','convert(date,getdate())','convert(date,getdate())'");
                lblFrmTocount.Text = dt3.Rows.Count.ToString();
            }
            catch (Exception er)
            {
                Log.writeLog(er);
            }
            /*To Calculate From date and To date count and end*/
            /*To Calculate Today Invoic count*/
            lblInvoice.Text = "0";
            try
            {
                // COUNT(*) returns an int, so the unboxing cast holds, and Convert.ToString turns
                // a missing UserID into an empty string.
                int invCount = (int)QueryExecuteObject.ExecuteScalar("select COUNT(*) from uvw_Sales_Invoice_Detail where flt_sid_billdate=convert(date,getdate()) and sid_cust_code='" + Convert.ToString(Session["UserID"]).Replace("'", "''") + "'");
                lblInvoice.Text = invCount.ToString() == "" ? "0" : invCount.ToString();
            }
            catch (Exception er)
            {
                Log.writeLog(er);
            }
            /*To Calculate Today Invoic count and end*/

            /*To Calculate customer outstand count*/
            lbloutstand.Text = "0";
            try
            {
                object outbalance = QueryExecuteObject.ExecuteScalar("select sum(osd_balance) from uvw_outstanding_detail where  osd_cus_code='" + Convert.ToString(Session["UserID"]).Replace("'", "''") + "'");
                // If the sum comes back as DBNull, as a SUM over no rows does, ToString is empty
                // and 0 is shown; otherwise "#.00" keeps two decimals, so 1234.5 shows 1234.50 and
                // 0.5 shows .50.
                lbloutstand.Text = outbalance == null ? "0" : outbalance.ToString() == "" ? "0" : Convert.ToDecimal(outbalance).ToString("#.00");
            }
            catch (Exception er)
            {
                Log.writeLog(er);
            }
            /*To Calculate customer outstand count and end*/   
        }   
    }
}
