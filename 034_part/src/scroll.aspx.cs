/*
 * Lists every row of web_scroll_setting in a grid and edits one row at a time in a modal popup.
 * Edit_click fills the popup from a pipe-separated row argument, and Addnew_click opens it empty.
 * Both set the hidden field hfuserid, and Save_click reads it to choose between an insert (0) and
 * an update of that wss_id. Save_click validates the popup, runs one SQL statement through
 * QueryExecuteObject.BeginCommit and redirects back to the page. Delete only sets wss_active to 0,
 * so deleted rows stay in the table and in the grid.
 */
using AjaxControlToolkit;
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Web.UI;
using System.Web.UI.WebControls;
using GarreDor.Common;

public partial class frmscroll : System.Web.UI.Page
{
    /// <summary>
    /// The grid is bound only on the first request. Postbacks keep the bound rows, so handlers that
    /// change data must reload the grid themselves (Delete_click) or redirect (Save_click).
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!IsPostBack)
        {
            Scrollinfo_Load();
        }
    }
    private void Scrollinfo_Load()
    {
        try
        {
            // The query reads inactive rows too, because a delete only clears wss_active.
            string strQuery = "select * from web_scroll_setting";
            DataTable dtInfo = QueryExecuteObject.dataTable(strQuery);
            gvscrollinfogrid.DataSource = dtInfo;
            gvscrollinfogrid.DataBind();
            // This must run after DataBind, because HeaderRow only exists once the grid has been
            // bound.
            GridViewFreezeHeader(gvscrollinfogrid);
        }
        catch (Exception ex)
        {
            GarreDor.Common.Log.writeLog(ex);
        }
    }
    /// <summary>
    /// Moves the header row into a thead section so the page can keep it fixed. The row count guard
    /// skips this when the grid has no data rows.
    /// </summary>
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
        catch (Exception ex)
        {
            GarreDor.Common.Log.writeLog(ex);
        }
    }
    /// <summary>
    /// Focuses the box and adds a client onfocus handler that selects its whole text.
    /// </summary>
    private void textboxfocus(TextBox _txt)
    {
        _txt.Focus();
        _txt.Attributes.Add("onfocus", "this.select()");
    }
    /// <summary>
    /// Expects CommandArgument in the form id|title|message|order|from|to|active, for example
    /// "5|Notice|Text|2|&lt;from&gt;|&lt;to&gt;|True". Split always returns at least one element,
    /// so the length test always passes. A shorter argument throws at the indexing, and the catch
    /// logs it after the popup has already been told to show.
    /// </summary>
    public void Edit_click(object sender, EventArgs e)
    {
        try
        {
            // Clear empties hfuserid, which is then set from the first field.
            Clear();
            string EditValue = (sender as LinkButton).CommandArgument.ToString();
            string[] FullValue = EditValue.Split('|');
            if (FullValue.Length > 0)
            {
                mpscrollinfo.Show();
                hfuserid.Value = FullValue[0].ToString();
                txttitle.Text = FullValue[1].ToString();
                txtmessage.Text = FullValue[2].ToString();
                txtorderby.Text = FullValue[3].ToString();
                // The stored dates are reformatted to yyyy-MM-dd before they go into the text
                // boxes.
                txtfromdate.Text = (Convert.ToDateTime(FullValue[4].ToString())).ToString("yyyy-MM-dd");
                txttodate.Text = (Convert.ToDateTime(FullValue[5].ToString())).ToString("yyyy-MM-dd");
                // Boolean.Parse accepts "True" or "False" in any case and throws on anything else.
                chkwebscrollactive.Checked = Boolean.Parse(FullValue[6].ToString());

                // The grid is not rebound on this postback, so the thead placement is applied
                // again here.
                GridViewFreezeHeader(gvscrollinfogrid);
            }
        }
        catch (Exception ex)
        {
            GarreDor.Common.Log.writeLog(ex);
        }
    }

    public void Delete_click(object sender, EventArgs e)
    {
        try
        {
            // A non-numeric argument throws and is logged. An id of 0 or below is ignored.
            int ID = int.Parse((sender as LinkButton).CommandArgument.ToString());
            if (ID > 0)
            {
                string DeleteQuery = "update web_scroll_setting set wss_active=0 where wss_id=" + ID + "";
                List<string> queryList = new List<string>();
                queryList.Add(DeleteQuery);
                QueryExecuteObject.BeginCommit(queryList);
                Scrollinfo_Load();
            }
        }
        catch (Exception ex)
        {
            GarreDor.Common.Log.writeLog(ex);
        }
    }
    public void Addnew_click(object sender, EventArgs e)
    {
        try
        {
            Clear();
            // "0" tells Save_click to insert a new row instead of updating one.
            hfuserid.Value = "0";
            txttitle.Focus();
            mpscrollinfo.Show();
        }
        catch (Exception ex)
        {
            GarreDor.Common.Log.writeLog(ex);
        }
    }
    public void Save_click(object sender, EventArgs e)
    {
        if (Validation())
        {
            // 0 selects the insert statement. Any other value updates the row with that wss_id.
            int ID = int.Parse(hfuserid.Value);
            try
            {
                List<string> queryList = new List<string>();
                string FromdateConvert, TodateConvert;
                DateTime FromDate = Convert.ToDateTime(txtfromdate.Text);
                FromdateConvert = FromDate.ToString("yyyy-MM-dd");
                DateTime ToDate = Convert.ToDateTime(txttodate.Text);
                TodateConvert = ToDate.ToString("yyyy-MM-dd");
                // Single quotes are removed from the title and the message before they are
                // embedded. The checkbox is written as the text True or False inside quotes.
                string strupdateQuery = "update web_scroll_setting set wss_title='" + (txttitle.Text.Trim().Replace("'", "")) + "',wss_message='" + (txtmessage.Text.Trim().Replace("'", "")) + "',wss_order=" + int.Parse(txtorderby.Text) + ",wss_from_date='" + FromdateConvert + "',wss_to_date='" + TodateConvert + "',wss_active='" + chkwebscrollactive.Checked + "',wss_modified_date=GETDATE() where wss_id=" + ID + "";
                // The new id is max(wss_id)+1, and isnull makes it 1 when the table is empty. Both
                // statements are built, and only one is chosen on the next line.
                string strInsertQuery = "insert into web_scroll_setting(wss_id,wss_title,wss_message,wss_order,wss_from_date,wss_to_date,wss_active,wss_created_date,wss_modified_date)values((select isnull(max(wss_id),0)+1 from web_scroll_setting),'" + (txttitle.Text.Trim().Replace("'", "")) + "','" + (txtmessage.Text.Trim().Replace("'", "")) + "'," + (int.Parse(txtorderby.Text.Trim())) + ",'" + FromdateConvert + "','" + TodateConvert + "','" + chkwebscrollactive.Checked + "',GETDATE(),GETDATE())";
                string strQuery = ID == 0 ? strInsertQuery : strupdateQuery;
                queryList.Add(strQuery);
                QueryExecuteObject.BeginCommit(queryList);
                // The redirect reloads the page as a fresh GET, which rebinds the grid through
                // Page_Load.
                Response.Redirect("frmscroll.aspx", false);
            }
            catch (Exception ex)
            {
                GarreDor.Common.Log.writeLog(ex);
                // On failure the popup is reopened with a message, so the entered values are kept.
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
        txtorderby.Text = "0";
        txtfromdate.Text = "";
        txttodate.Text = "";
        chkwebscrollactive.Checked = false;
        hfuserid.Value = "";
    }
    /// <summary>
    /// Resets the borders, then marks each empty field red and appends a note. The notes are never
    /// shown; only the builder's length decides the result. The date-order check runs before that
    /// result, so a reversed range sets lbldateerror and returns false first. Any exception, such
    /// as one from date parsing, is logged and the method returns false.
    /// </summary>
    private bool Validation()
    {

        try
        {
            StringBuilder sbEnrtyVal = new StringBuilder();
            //Validation Reset
            txttitle.BorderColor = txtmessage.BorderColor = txtfromdate.BorderColor = txttodate.BorderColor = System.Drawing.ColorTranslator.FromHtml("#555");
            // Both tests check the same condition: empty text.
            if (txttitle.Text.Length == 0 || txttitle.Text == "")
            {
                txttitle.BorderColor = System.Drawing.Color.Red;
                sbEnrtyVal.AppendLine("Title Is Empty");
            }
            if (txtmessage.Text.Length == 0 || txtmessage.Text == "")
            {
                txtmessage.BorderColor = System.Drawing.Color.Red;
                sbEnrtyVal.AppendLine("Message Is Empty");
            }
            if (txtfromdate.Text.Length == 0 || txtfromdate.Text == "")
            {
                txtfromdate.BorderColor = System.Drawing.Color.Red;
                sbEnrtyVal.AppendLine("Fromdate Is Empty");
            }
            if (txttodate.Text.Length == 0 || txttodate.Text == "")
            {
                txttodate.BorderColor = System.Drawing.Color.Red;
                sbEnrtyVal.AppendLine("Todate Is Empty");
            }
            //Date Validation
            DateTime dtFromDateVal = WebCommon.DateStringToDate(txtfromdate.Text, WebCommon.givenDateFormat.MMddyyyy);
            DateTime dtToDateVal = WebCommon.DateStringToDate(txttodate.Text, WebCommon.givenDateFormat.MMddyyyy);
            if (dtToDateVal < dtFromDateVal)
            {
                lbldateerror.Text = "End Date Is Not Valid.";
                return false;
            }
            else
            {
                //Final Result
                if (sbEnrtyVal.Length > 0)
                {
                    return false;
                }
                return true;
            }
        }
        catch (Exception ex)
        {
            GarreDor.Common.Log.writeLog(ex);
        }
        return false;
    }

}
