/*
 * Fills the dashboard counters for the signed-in customer on first load, after sending visitors to
 * Maintenance.aspx when the maintenance setting is "1". Each label is set to "0" and then
 * overwritten inside its own try block, so a failed query leaves only that label at zero and logs
 * the error while the other counters still load. The order counts are the number of rows that
 * usp_webOrderStatus returns for a date window. The invoice and outstanding figures come from
 * scalar queries keyed by the UserID session value.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data;
using System.Data.SqlClient;

public partial class Homepage : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {        
        // Only the exact string "1" turns maintenance on; any other value lets the page render.
        if (WebConfigINI.value(WebConfigINI.SectionName.WebOrderConfig, WebConfigINI.SettingName.Maintenance).Equals("1"))
        {
            Response.Redirect("Maintenance.aspx");
        }
        if (!Page.IsPostBack)
        {
            lbltoday.Text = "0";
            try
            {
                // The two date arguments are SQL expressions wrapped in quotes, so the procedure
                // receives them as text. A missing uType or UserID session value throws here, and
                // the label stays "0".
                DataTable dt = QueryExecuteObject.dataTable("usp_webOrderStatus '0','" + Session["uType"].ToString() + "','" + Session["UserID"].ToString() + "','convert(date,getdate())','convert(date,getdate())'");

                lbltoday.Text =  dt.Rows.Count.ToString();
               
            }
            catch (Exception ex) { Log.writeLog(ex); }
            
            lblyesterday.Text = "0";
            try
            {
                // The yesterday window is getdate()-1, formatted with style 111 for both the start
                // and the end.
                DataTable dt = QueryExecuteObject.dataTable("usp_webOrderStatus '0','" + Session["uType"].ToString() + "','" + Session["UserID"].ToString() + "',' convert(varchar(15),getdate()-1,111)',' convert(varchar(15),getdate()-1,111)'");
                lblyesterday.Text = dt.Rows.Count.ToString();
            }
            catch (Exception ex) { Log.writeLog(ex); }

            lblThisWeekcount.Text = "0";
            try
            {
                // DATEDIFF(wk,0,...) counts whole weeks from day 0, and adding that back with -1
                // gives the day before the week start. The end is six days later, so the window
                // spans seven days.
                DataTable dt = QueryExecuteObject.dataTable("usp_webOrderStatus '0','" + Session["uType"].ToString() + "','" + Session["UserID"].ToString() + "','convert(date,DATEADD(wk, DATEDIFF(wk, 0, getdate()), -1))','convert(date,DATEADD(day,6,DATEADD(wk, DATEDIFF(wk, 0, getdate()),-1)))'");
                lblThisWeekcount.Text = dt.Rows.Count.ToString();
            }
            catch (Exception ex) { Log.writeLog(ex); }


            lblFrmTocount.Text = "0";
            try
            {
                // Uses the same today-to-today window as the first counter, so both labels show
                // the same count at load.
                DataTable dt = QueryExecuteObject.dataTable("usp_webOrderStatus '0','" + Session["uType"].ToString() + "','" + Session["UserID"].ToString() + "','convert(date,getdate())','convert(date,getdate())'");
                lblFrmTocount.Text = dt.Rows.Count.ToString();
            }
            catch (Exception ex) { Log.writeLog(ex); }
            
            lblInvoice.Text = "0";
            try
            {
                int total = (int)(QueryExecuteObject.ExecuteScalar("select COUNT(*) from uvw_Sales_Invoice_Detail where flt_sid_billdate=convert(date,getdate()) and sid_cust_code='" + Session["UserID"] + "'"));
                // Convert.ToString of an int is never empty, so this always shows total.
                lblInvoice.Text = Convert.ToString(total) == "" ? "0" : total.ToString();
            }
            catch (Exception ex) { Log.writeLog(ex); }

            lbloutstand.Text = "0";
            try
            {
                object total = QueryExecuteObject.ExecuteScalar("select sum(osd_balance) from uvw_outstanding_detail where  osd_cus_code='" + Session["UserID"] + "'");
                // A null result, or one whose text is empty (as DBNull.Value gives), shows "0".
                // Otherwise "#.00" keeps two decimals, so 1234.5 becomes "1234.50" and 0.5 becomes
                // ".50".
                lbloutstand.Text = total == null ?"0": total.ToString() == "" ? "0" : Convert.ToDecimal(total).ToString("#.00");
                
            }
            catch (Exception ex) { Log.writeLog(ex); }
        }      
    }
}
