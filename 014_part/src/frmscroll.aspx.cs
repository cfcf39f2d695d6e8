/*
 * Maintains the scrolling message rows in web_scroll_setting (title, message, order, date range,
 * active flag) through a grid and a modal popup. The admin check and the grid load run only on the
 * first GET. Edit copies a pipe-separated CommandArgument into the popup, and Addnew sets hfuserid
 * to "0". Save then inserts or updates by that id once Validation passes, and Delete only clears
 * wss_active. Dates go into the popup and the SQL as yyyy-MM-dd text, and Validation reads them
 * back in that ymd form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using System.Web.Security;
using System.Web.UI.HtmlControls;

public partial class frmscroll : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            // The session check sits inside the first-load branch, so postbacks are never
            // redirected by it.
            if (Session["adminpaneluserid"] == null)
            {
                try
                {
                    Response.Redirect("login.aspx");
                }
                catch (Exception ex) { Log.writeLog(ex); }
            }
            Scrollinfo_Load();

        }
    }
    private void Scrollinfo_Load()
    {
        try
        {
            string strSql = "select * from web_scroll_setting" ;
            DataTable dt = QueryExecuteObject.dataTable(strSql);
            gvscrollinfogrid.DataSource = dt;
            gvscrollinfogrid.DataBind();           
            GridViewFreezeHeader(gvscrollinfogrid);
        }
        catch (Exception exp) { Log.writeLog(exp); }
    }
    private void GridViewFreezeHeader(GridView gv)
    {
        try
        {
            if (gv.Rows.Count > 0)
            {
                gv.UseAccessibleHeader = true;
                gv.HeaderRow.TableSection = TableRowSection.TableHeader;
            }
        }
        catch (Exception err) { Log.writeLog(err); }
    }
    private void textboxfocus(TextBox _txt)
    {
        _txt.Focus();
        _txt.Attributes.Add("onfocus", "this.select()");
    }
    public void Edit_click(object sender, EventArgs e)
    {
        try
        {
            Clear();
            // Fields are read by position: 0 id, 1 title, 2 message, 3 order, 4 from date, 5 to
            // date, 6 active. The later positions hold only while no earlier field contains '|'.
            string[] values = (sender as LinkButton).CommandArgument.ToString().Split('|');
            if (values.Length > 0)
            {               
                mpscrollinfo.Show();
                hfuserid.Value = values[0].ToString();
                txttitle.Text = values[1].ToString();
                txtmessage.Text = values[2].ToString();
                txtorderby.Text = values[3].ToString();
                // Dates are rewritten as yyyy-MM-dd so the box matches the ymd format that
                // Validation parses.
                txtfromdate.Text = Convert.ToDateTime(values[4].ToString()).ToString("yyyy-MM-dd");
                txttodate.Text = Convert.ToDateTime(values[5].ToString()).ToString("yyyy-MM-dd");
                chkwebscrollactive.Checked = Boolean.Parse(values[6].ToString());               
                GridViewFreezeHeader(gvscrollinfogrid);
            }
        }
        catch (Exception exp) { Log.writeLog(exp); }
    }
    public void Delete_click(object sender, EventArgs e)
    {
        try
        {
            // A non-numeric argument throws and is logged; ids of 0 or less do nothing.
            int userid = int.Parse((sender as LinkButton).CommandArgument.ToString());
            if (userid > 0)
            {

               // The row is kept and only marked inactive, then the grid is reloaded.
               string strsql = "update web_scroll_setting set wss_active=0 where wss_id=" + userid;
               QueryExecuteObject.BeginCommit(new List<string> { strsql });
               Scrollinfo_Load();
            }
        }
        catch (Exception exp) { Log.writeLog(exp); }
    }
    public void Addnew_click(object sender, EventArgs e)
    {
        try
        {
            Clear();
            hfuserid.Value = "0";
            txttitle.Focus();
            mpscrollinfo.Show();
        }
        catch (Exception ex) { Log.writeLog(ex); }
    }
    public void Save_click(object sender, EventArgs e)
    {
        if (Validation())
        {
            // "0" means a new row, and any other number is the row being edited. An empty value
            // throws here, outside the try.
            int webuserid = int.Parse(hfuserid.Value);
            try
            {
                List<string> list = new List<string>();
                // Apostrophes are removed from the title and message rather than escaped, so
                // "Don't" is stored as "Dont". Checked is concatenated as 'True' or 'False'.
                string strsql = "update web_scroll_setting set wss_title='" + txttitle.Text.Trim().Replace("'", "") + "',wss_message='" + txtmessage.Text.Trim().Replace("'", "") + "',wss_order=" + int.Parse(txtorderby.Text) + ",wss_from_date='" + Convert.ToDateTime(txtfromdate.Text).ToString("yyyy-MM-dd") + "',wss_to_date='" + Convert.ToDateTime(txttodate.Text).ToString("yyyy-MM-dd") + "',wss_active='" + chkwebscrollactive.Checked + "',wss_modified_date=GETDATE() where wss_id=" + webuserid;
                // A new row's id is max(wss_id)+1, so an empty table starts at 1. Both statements
                // are built, but only the one chosen below runs.
                string strsqlcheck = "insert into web_scroll_setting(wss_id,wss_title,wss_message,wss_order,wss_from_date,wss_to_date,wss_active,wss_created_date,wss_modified_date)values((select isnull(max(wss_id),0)+1 from web_scroll_setting),'" + txttitle.Text.Trim().Replace("'", "") + "','" + txtmessage.Text.Trim().Replace("'", "") + "'," + int.Parse(txtorderby.Text.Trim()) + ",'" + Convert.ToDateTime(txtfromdate.Text).ToString("yyyy-MM-dd") + "','" + Convert.ToDateTime(txttodate.Text).ToString("yyyy-MM-dd") + "','" + chkwebscrollactive.Checked + "',GETDATE(),GETDATE())";
                string strsqlcmd = Convert.ToString(webuserid == 0 ? strsqlcheck : strsql);
                list.Add(strsqlcmd);              
                QueryExecuteObject.BeginCommit(list);
                // Passing false lets the request finish instead of ending it with a thread abort,
                // so the catch below sees only real failures.
                Response.Redirect("frmscroll.aspx", false);
            }
            catch (Exception ex)
            {
                // On a failed save the popup reopens with a message, and the entered values stay
                // in place for another try.
                Log.writeLog(ex);
                lbldateerror.Text = "Record Not Saved.";
                txttitle.Focus();
                mpscrollinfo.Show();
            }
        }
        else
        {
            txttitle.Focus();
            mpscrollinfo.Show();
        }
    }
    private void Clear()
    {
        txttitle.Text = "";
        txtmessage.Text = "";
        // The order box starts at "0" so int.Parse in Save gets a number when the box is left
        // untouched.
        txtorderby.Text = "0";        
        txtfromdate.Text = "";
        txttodate.Text = "";
        chkwebscrollactive.Checked = false;
        hfuserid.Value = "";
    }
    private bool Validation()
    {
        try
        {
            StringBuilder result = new StringBuilder();
            txttitle.BorderColor = txtmessage.BorderColor = txtfromdate.BorderColor = txttodate.BorderColor = ColorTranslator.FromHtml("#555");
            if (txttitle.Text.Length == 0 || txttitle.Text == "")
            {
                txttitle.BorderColor = System.Drawing.Color.Red;
                result.AppendLine("Title Is Empty");

            }
            if (txtmessage.Text.Length == 0 || txtmessage.Text == "")
            {
                txtmessage.BorderColor = System.Drawing.Color.Red;
                result.AppendLine("Message Is Empty");

            }
            if (txtfromdate.Text.Length == 0 || txtfromdate.Text == "")
            {
                txtfromdate.BorderColor = System.Drawing.Color.Red;
                result.AppendLine("Fromdate Is Empty");

            }
            if (txttodate.Text.Length == 0 || txttodate.Text == "")
            {
                txttodate.BorderColor = System.Drawing.Color.Red;
                result.AppendLine("Todate Is Empty");

            }
            // The ymd parse runs even when a date box is empty; if it throws, the catch logs the
            // error and returns false.
            DateTime dFrom = WebCommon.DateStringToDate(txtfromdate.Text, WebCommon.givenDateFormat.ymd);
            DateTime dTo = WebCommon.DateStringToDate(txttodate.Text, WebCommon.givenDateFormat.ymd);
            // The date-order check returns before the empty-field result is looked at, and equal
            // dates pass. For example, a from date of 2 and a to date of 1 sets lbldateerror.
            if (dTo < dFrom)
            {
                lbldateerror.Text = "End Date Is Not Valid.";
                return false;
            }
           
            if (result.Length > 0)
            {
                return false;
            }
        }
        catch (Exception ex) { Log.writeLog(ex); return false; }
        return true;

    }

}
