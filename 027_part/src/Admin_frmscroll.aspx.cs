/*
 * Code-behind for an admin page that manages scrolling message records in the web_scroll_setting
 * table. The first load fills a grid from that table. Row links open a popup for editing or do a
 * soft delete, and a New button opens the same popup empty. Save validates the popup fields and
 * then runs a single insert or update through QueryExecuteObject. After a save the page redirects
 * to itself, so the grid is rebuilt from the database.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Text;

public partial class frmscroll : System.Web.UI.Page
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // A session without an admin user id is sent to the login page, and any exception raised
        // by the redirect is only logged.
        if (Session["adminpaneluserid"] == null)
        {
            try
            {
                Response.Redirect("login.aspx");
            }
            catch(Exception ex)
            {
                Log.writeLog(ex);
            }
        }
        // The grid is bound only on the first request, because postbacks from the popup keep the
        // rendered rows.
        if (!IsPostBack)
        {
            Scrollinfo_Load();
        }
    }
    # region Procedures

    //loaded in to grid
    private void Scrollinfo_Load()
    {
        try
        {
            string strselect = "select * from web_scroll_setting";

            DataTable dt = QueryExecuteObject.dataTable(strselect);

            gvscrollinfogrid.DataSource = dt;
            gvscrollinfogrid.DataBind();

            // This runs after DataBind because the header row only exists once the grid has been
            // bound.
            GridViewFreezeHeader(gvscrollinfogrid);
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }

    //Grid Header Freeze
    private void GridViewFreezeHeader(GridView gv)
    {
        try
        {
            // The header is only touched when there are data rows; with zero rows the header is
            // left alone.
            if (gv.Rows.Count > 0)
            {
                gv.UseAccessibleHeader = true;
                // Marking the header as TableHeader makes the grid render it inside a thead
                // element.
                gv.HeaderRow.TableSection = TableRowSection.TableHeader;
            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }
    # endregion

    #region Event Handling
    //text onfocus select
    private void textboxfocus(TextBox _txt)
    {
        _txt.Focus();
        // Adds a client-side handler so focusing the box selects all of its current text.
        _txt.Attributes.Add("onfocus", "this.select()");
    }
   
    //Edit Click Coding
    public void Edit_click(object sender, EventArgs e)
    {
        try
        {
            // Clearing first means no values from a previously edited record remain in the popup.
            Clear();
            // The argument holds the fields in a fixed order separated by '|': id, title, message,
            // order, from date, to date, active flag.
            string[] data = (sender as LinkButton).CommandArgument.ToString().Split('|');
            if (data.Length > 0)
            {
                mpscrollinfo.Show();
                this.hfuserid.Value = data[0].ToString();
                this.txttitle.Text = data[1].ToString();
                this.txtmessage.Text = data[2].ToString();
                this.txtorderby.Text = data[3].ToString();
                // The dates are re-formatted as yyyy-MM-dd so they appear in the same form the
                // save code writes.
                this.txtfromdate.Text = Convert.ToDateTime(data[4].ToString()).ToString("yyyy-MM-dd");
                this.txttodate.Text = Convert.ToDateTime(data[5].ToString()).ToString("yyyy-MM-dd");
                this.chkwebscrollactive.Checked = Convert.ToBoolean(data[6].ToString());
                // The header section is set again on this postback so the grid keeps its thead.
                GridViewFreezeHeader(gvscrollinfogrid);
            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }

    //Delete Click Coding
    public void Delete_click(object sender, EventArgs e)
    {
        try
        {
            int ActId = Convert.ToInt32((sender as LinkButton).CommandArgument.ToString());
            if (ActId > 0)
            {
                // This is a soft delete: the row stays in the table and only its active flag is
                // set to 0.
                string strinactive = "update web_scroll_setting set wss_active=0 where wss_id=" + ActId;
                QueryExecuteObject.BeginCommit(new List<string>() { strinactive });
                Scrollinfo_Load();
            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }
    //New Click Coding
    public void Addnew_click(object sender, EventArgs e)
    {
        try
        {
            Clear();
            // An id of "0" tells Save_click to build an insert instead of an update.
            hfuserid.Value = "0";
            txttitle.Focus();
            mpscrollinfo.Show();
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }

    //Save Click Coding
    public void Save_click(object sender, EventArgs e)
    {
        if (Validation())
        {
            // This is the hidden id written by Edit_click or Addnew_click, for example 0 for a new
            // record.
            int userid = Convert.ToInt32(hfuserid.Value);
            try
            {
                List<string> sqllst = new List<string>();

                string fromdate = Convert.ToDateTime(this.txtfromdate.Text).ToString("yyyy-MM-dd");

                string todate = Convert.ToDateTime(this.txttodate.Text).ToString("yyyy-MM-dd");


                // Single quotes are stripped from the title and message so they cannot end the
                // quoted SQL literal early, and the checkbox value is written as the text True or
                // False.
                string strupdateuser = 
                    "update web_scroll_setting set wss_title='" + txttitle.Text.Trim().Replace("'","") + "'," +
                    "wss_message='" + txtmessage.Text.Trim().Replace("'","") + "',wss_order=" +
                    Convert.ToInt32(txtorderby.Text) + ",wss_from_date='" + fromdate + "'," +
                    "wss_to_date='" + todate + "',wss_active='" + chkwebscrollactive.Checked + "'," +
                    "wss_modified_date=GETDATE() where wss_id=" + userid;

                // The new id is the current maximum wss_id plus one, so an empty table gets id 1.
                string strnewuser = "insert into web_scroll_setting(wss_id,wss_title,wss_message,wss_order,wss_from_date,wss_to_date,wss_active,wss_created_date,wss_modified_date)" +
                    "values((select isnull(max(wss_id),0)+1 from web_scroll_setting),'" +
                    txttitle.Text.Trim().Replace("'","") + "','" +
                    txtmessage.Text.Trim().Replace("'","") + "'," +Convert.ToInt32(txtorderby.Text.Trim())+ ",'" +
                    fromdate + "','" +
                    todate + "','" +
                    chkwebscrollactive.Checked + "',GETDATE(),GETDATE())";

                string userinsertorupdate = userid == 0 ? strnewuser : strupdateuser;

                sqllst.Add(userinsertorupdate);
                QueryExecuteObject.BeginCommit(sqllst);
                // Passing false lets the current request finish instead of being ended at the
                // redirect, and the new request reloads the grid.
                Response.Redirect("frmscroll.aspx", false);
            }
            catch (Exception ex)
            {
                Log.writeLog(ex);
                // On failure the popup is shown again with its entered values and a message, so
                // the user can retry.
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

    //Clear
    private void Clear()
    {
        this.txttitle.Text = "";
        this.txtmessage.Text = "";
        // The order box is reset to "0", not left empty, because Save converts it to an integer.
        this.txtorderby.Text = "0";
        this.txtfromdate.Text = "";
        this.txttodate.Text = "";
        this.chkwebscrollactive.Checked = false;
        
        // The id is left empty here; Addnew_click and Edit_click each set it after calling this
        // method.
        this.hfuserid.Value = "";
    }

    //Validation Coding
    private bool Validation()
    {
        try
        {
            StringBuilder validation = new StringBuilder();

            //reset

            this.txttitle.BorderColor = this.txtmessage.BorderColor = this.txtfromdate.BorderColor = this.txttodate.BorderColor = System.Drawing.ColorTranslator.FromHtml("#555");


            //required validation
            if (this.txttitle.Text.Length == 0 || this.txttitle.Text == "")
            {
                this.txttitle.BorderColor = System.Drawing.Color.Red;
                validation.AppendLine("Title Is Empty");
            }

            if (this.txtmessage.Text.Length == 0 || this.txtmessage.Text == "")
            {
                this.txtmessage.BorderColor = System.Drawing.Color.Red;
                validation.AppendLine("Message Is Empty");
            }

            if (this.txtfromdate.Text.Length == 0 || this.txtfromdate.Text == "")
            {
                this.txtfromdate.BorderColor = System.Drawing.Color.Red;
                validation.AppendLine("Fromdate Is Empty");
            }

            if (this.txttodate.Text.Length == 0 || this.txttodate.Text == "")
            {
                this.txttodate.BorderColor = System.Drawing.Color.Red;
                validation.AppendLine("Todate Is Empty");
            }

            // The dates are compared before the collected empty-field messages are checked, so a
            // to-date earlier than the from-date sets only the date error label and returns at
            // once.
            DateTime fromdate = WebCommon.DateStringToDate(this.txtfromdate.Text);
            DateTime todate = WebCommon.DateStringToDate(this.txttodate.Text);

            // For example, a to-date one day before the from-date fails here, while equal dates
            // pass.
            if (todate < fromdate)
            {
                this.lbldateerror.Text = "End Date Is Not Valid.";
                return false;
            }

            // The collected messages are not shown anywhere; only the red borders mark which
            // fields are empty.
            if (validation.Length > 0)
            {
                return false;
            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
            // Any exception during validation, such as from the date conversion, counts as invalid
            // input.
            return false;
        }
        return true;
    }
    # endregion
}
