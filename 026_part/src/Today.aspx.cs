/*
 * Shows an order report for a date range: the range is taken from txtFrom and txtTo, falling back
 * to today, then sent to the usp_webOrderStatus procedure, and the resulting header table is bound
 * to gvOrderCount and GridView1. Each GridView1 data row then loads its own order lines into a
 * nested grid. The dates, the header table and the last detail table live in session through
 * pageCommonVariable, so they survive postbacks. A search filters that stored header table rather
 * than querying again, so it sees whatever the last range query left there.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;
using System.Data;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Drawing;
using System.Text.RegularExpressions;
using System.Text;
using System.Web;
using Microsoft.VisualBasic;

public partial class Today : System.Web.UI.Page
{
    dbDataContext db = new dbDataContext();
    string SearchString = "";

    /// <summary>
    /// Session-backed values keyed as "pageCommonVariable." plus the property name, so they need a
    /// current request with session state. Dates are kept as dd/MM/yyyy text and converted only
    /// when a query is built.
    /// </summary>
    public static class pageCommonVariable
    {
        public static string fromDate { get { return (string)Get("fromDate", "01/01/1900"); } set { Set("fromDate", value); } }
        public static string toDate { get { return (string)Get("toDate", "01/01/1900"); } set { Set("toDate", value); } }
        public static string jsonstring { get { return (string)Get("jsonstring", ""); } set { Set("jsonstring", value); } }
        public static DataTable dtHeader { get { return (DataTable)Get("dtHeader", new DataTable()); } set { Set("dtHeader", value); } }
        public static DataTable dtDetail { get { return (DataTable)Get("dtDetail", new DataTable()); } set { Set("dtDetail", value); } }

        /// <summary>
        /// A missing key yields the default without storing it, so before any Set fromDate reads
        /// "01/01/1900" and each dtHeader read returns a new empty table.
        /// </summary>
        private static object Get(string key, object def)
        {
            object v = HttpContext.Current.Session["pageCommonVariable." + key];
            return v ?? def;
        }

        private static void Set(string key, object value)
        {
            HttpContext.Current.Session["pageCommonVariable." + key] = value;
        }
    }

   

  
    /// <summary>
    /// Only the first request does work here; later requests change the grids through the button
    /// handlers. BindGrid runs before the dates are put into the boxes, so it falls back to today
    /// for any blank box. The dates are then set to today, overwriting what BindGrid stored, before
    /// ShowData fills GridView1.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {       
        Boolean showAlert = true;
        if (!Page.IsPostBack)
        {
            BindGrid();
            // Response.Redirect with one argument ends the response, so in maintenance mode
            // nothing after it runs.
            if(WebConfigINI.value(WebConfigINI.SectionName.MAINTENANCE, WebConfigINI.SettingName.Mode).Equals("1"))
            {                
                Response.Redirect("Maintenance.aspx");
            }
            // DateTime.Now and DateTime.Now.Date format to the same text in this pattern, so both
            // boxes show today.
            pageCommonVariable.fromDate = DateTime.Now.ToString("dd/MM/yyyy"); 
            txtFrom.Text = pageCommonVariable.fromDate;
            pageCommonVariable.toDate = DateTime.Now.Date.ToString("dd/MM/yyyy");
            txtTo.Text = pageCommonVariable.toDate;

            Label2.Text = "Order Report";
            ShowData(showAlert);
        }

    }
    public void MsgBox1(String msg, Page refP)
    {
        Label msgLbl = new Label();
        // Every call registers under the key "UniqueKey", so only the first message of a request
        // reaches the browser.
        string strScript = "window.alert('" + msg + "')";

        ScriptManager.RegisterClientScriptBlock(refP, this.GetType(), "UniqueKey", strScript, true);
        refP.Controls.Add(msgLbl);
    }
    /// <summary>
    /// Copies the boxes into session, filling blanks with today, and reads them back as
    /// day/month/year. A reversed range is rejected before any query; otherwise the procedure
    /// result replaces the header table and GridView1.
    /// </summary>
    protected void ShowData(Boolean showAlertPopup)
    {
        try
        {
                    if (!txtFrom.Text.Trim().Equals(""))
                    {
                        pageCommonVariable.fromDate = txtFrom.Text;
                    }
                    else
                    {
                        pageCommonVariable.fromDate = DateTime.Now.ToString("dd/MM/yyyy");
                        txtFrom.Text = pageCommonVariable.fromDate;
                    }
                    if (!txtTo.Text.Trim().Equals(""))
                    {
                        pageCommonVariable.toDate = txtTo.Text;
                    }
                    else
                    {
                        pageCommonVariable.toDate = DateTime.Now.Date.ToString("dd/MM/yyyy");
                        txtTo.Text = pageCommonVariable.toDate;
                    }
                    DateTime dt, dt1;
                    dt = WebCommon.DateStringToDate(pageCommonVariable.fromDate, WebCommon.givenDateFormat.d_m_y);
                    dt1 = WebCommon.DateStringToDate(pageCommonVariable.toDate, WebCommon.givenDateFormat.d_m_y);
                    // Cleared before the range check, so a rejected range leaves an empty header
                    // table for later searches.
                    pageCommonVariable.dtHeader = new DataTable();
                    if (dt1 < dt)
                    {
                        // On rejection the To box is reset to the From value, but session toDate
                        // keeps the rejected text, and GridView1 keeps its earlier rows.
                        ClientScript.RegisterStartupScript(this.GetType(), "Popup", "ShowEndDateValidate();", true);
                        txtTo.Text = txtFrom.Text;
                        return;
                    }
                    else
                    {
                        try
                        {
                            // Dates are rewritten from dd/MM/yyyy to yyyy-MM-dd; the first three
                            // procedure arguments are always '0' and two empty strings.
                            pageCommonVariable.dtHeader = QueryExecuteObject.dataTable("usp_webOrderStatus '0','" + "" + "','" +"" + "','" + dt.ToString("yyyy-MM-dd") + "','" + dt1.ToString("yyyy-MM-dd") + "'");
                           
                            GridView1.DataSource = pageCommonVariable.dtHeader;
                            GridView1.DataBind();
                            if (pageCommonVariable.dtHeader.Rows.Count == 0)
                            {
                                // Both callers pass true, so an empty result always calls the
                                // client function ShowLoading.
                                if (showAlertPopup == true)
                                { this.Page.ClientScript.RegisterStartupScript(this.GetType(), "Popup", "ShowLoading();", true); }
                            }
                        }
                        catch (Exception msgexc)
                        {
                            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('" + msgexc.Message + "')", true);
                        }
                    }
        }
        catch (Exception msgexc)
        {
            // The inner catch covers the query and binding; this one covers anything thrown
            // earlier, including the date conversion. Both use the key alertMessage, so at most
            // one alert is registered per request.
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('" + msgexc.Message + "')", true);
        }
    }
    /// <summary>
    /// Same range handling and query as ShowData but binds gvOrderCount, with no error handling and
    /// no empty-result popup. Whichever of the two runs last decides the header table that searches
    /// filter.
    /// </summary>
    public void BindGrid()
    {
        if (!txtFrom.Text.Trim().Equals(""))
        {
            pageCommonVariable.fromDate = txtFrom.Text;
        }
        else
        {
            pageCommonVariable.fromDate = DateTime.Now.ToString("dd/MM/yyyy");
            txtFrom.Text = pageCommonVariable.fromDate;
        }
        if (!txtTo.Text.Trim().Equals(""))
        {
            pageCommonVariable.toDate = txtTo.Text;
        }
        else
        {
            pageCommonVariable.toDate = DateTime.Now.Date.ToString("dd/MM/yyyy");
            txtTo.Text = pageCommonVariable.toDate;
        }
        DateTime dt, dt1;
        dt = WebCommon.DateStringToDate(pageCommonVariable.fromDate, WebCommon.givenDateFormat.d_m_y);
        dt1 = WebCommon.DateStringToDate(pageCommonVariable.toDate, WebCommon.givenDateFormat.d_m_y);
        pageCommonVariable.dtHeader = new DataTable();
        if (dt1 < dt)
        {
            // When called after ShowData with the same reversed range, this registration reuses
            // the type and key "Popup" and is ignored, so the browser gets one ShowEndDateValidate
            // call.
            ClientScript.RegisterStartupScript(this.GetType(), "Popup", "ShowEndDateValidate();", true);
            txtTo.Text = txtFrom.Text;
            return;
        }
        else
        {

            pageCommonVariable.dtHeader = QueryExecuteObject.dataTable("usp_webOrderStatus '0','" + "" + "','" + "" + "','" + dt.ToString("yyyy-MM-dd") + "','" + dt1.ToString("yyyy-MM-dd") + "'");
           
            gvOrderCount.DataSource = pageCommonVariable.dtHeader;
            gvOrderCount.DataBind();
        }
    }
    
    protected void ImageButton3_Click(object sender, EventArgs e)
    {
        Response.Redirect("OrderReport.aspx", true);
    }
    /// <summary>
    /// Each space-separated word is regex-escaped and joined with "|", so a match of any word,
    /// ignoring case, is wrapped in a highlight span and the text between matches is HTML-encoded.
    /// Example: search "ab cd" on "xAB cd" gives "x", a span around "AB", a space, then a span
    /// around "cd". An empty word, which comes from blank search text or from leading or doubled
    /// spaces, adds an empty alternative that can match with zero length and yield empty spans.
    /// </summary>
    public string HighlightText(string InputText)
    {
        string Search_Str = searchText.Text;
        // Setup the regular expression and add the Or operator. 
        string pattern = string.Join("|", Array.ConvertAll(Search_Str.Split(' '), Regex.Escape)).Trim();
        Regex RegExp = new Regex(pattern, RegexOptions.IgnoreCase);
        // Highlight keywords by calling the 
        //delegate each time a keyword is found.
        StringBuilder result = new StringBuilder();
        int last = 0;
        foreach (Match m in RegExp.Matches(InputText))
        {
            result.Append(HttpUtility.HtmlEncode(InputText.Substring(last, m.Index - last)));
            result.Append(ReplaceKeywords(m));
            // Advancing past each match keeps the encoded text in its original order, and
            // Substring(last) then appends the tail.
            last = m.Index + m.Length;
        }
        result.Append(HttpUtility.HtmlEncode(InputText.Substring(last)));
        return result.ToString();

    }
    public string ReplaceKeywords(Match m)
    {
        return "<span class=highlight>" + HttpUtility.HtmlEncode(m.Value) + "</span>";
    }
    protected void Refresh_Click(object sender, EventArgs e)
    {
        searchText.Text = " ";
        SearchString = "";
        // Setting SelectedValue requires "Please select..." to be a value in the list; otherwise
        // ASP.NET throws.
        DropDownList.SelectedValue = "Please select...";
        Response.Redirect("OrderReport.aspx", true);
    }
    protected void SearchButton_Click(object sender, EventArgs e)
    {
        // Registers a startup script that, once the returned page is ready, clicks every element
        // whose id contains SearchButton.
        string sFuncn = "$(document).ready(function () { $('[id*=SearchButton]').click(); });";
        ClientScript.RegisterStartupScript(this.GetType(), "load", sFuncn, true);
        // Filters the session header table by the selected column and typed text; rebinding
        // GridView1 triggers the detail lookups again for each remaining row.
        DataTable dt = WebCommon.searchDataTable(pageCommonVariable.dtHeader, DropDownList.SelectedValue, searchText.Text);
        GridView1.DataSource = dt;
        GridView1.DataBind();
    }
    protected void ButtonClear_Click(object sender, EventArgs e)
    {
        searchText.Text = " ";
        SearchString = "";
        DropDownList.SelectedValue = "Please select...";
    }
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        // Both calls query with the same range; the header table left afterwards is the one
        // BindGrid loaded.
        ShowData(true);
        BindGrid();
    }
    
    /// <summary>
    /// Exact, case-sensitive match on the status text; Pending and Partial Billed share orange, and
    /// any other value, including empty, is black.
    /// </summary>
    public static Color GetStatusColor(string orderstatus)
    {
        switch (orderstatus)
        {
            case "Cancel":
                return Color.Red;
            case "Partial Billed":
                return Color.Orange;
            case "Billed":
                return Color.Green;
            case "Pending":
                return Color.Orange;
            case "Saved":
                return Color.Blue;
            default:
                return Color.Black;
        }
    }
    protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if(e.Row.RowType== DataControlRowType.DataRow)
        {
            // Assumes the fourth column shows the status; the colour comes from the row's
            // orderstatus field, not from the cell text.
            TableCell cell = e.Row.Cells[3];
            string cellValue = cell.Text;
            cell.ForeColor = GetStatusColor(((DataRowView)e.Row.DataItem)["orderstatus"].ToString());

            Label soh_seqno = (Label)e.Row.FindControl("soh_seqno");
            Label soh_tranyear = (Label)e.Row.FindControl("soh_tranyear");
            Label soh_CompanyID = (Label)e.Row.FindControl("soh_CompanyID");

           // Detail Grid (Param(soh_seqno, soh_tranyear, COMPANIDID);
            pageCommonVariable.dtDetail = new DataTable();
            OrderItem orderitem = new OrderItem();
            // The key joins seqno, tranyear and company ID with semicolons, and this runs once per
            // bound data row, so each row costs one lookup.
            DataSet dataset = orderitem.getList(soh_seqno.Text + ";" + soh_tranyear.Text+";"+ soh_CompanyID.Text, WebConfigINI.DatabaseConnetion(WebConfigINI.SectionName.DatabaseConnection));            
            // Overwritten for every row, so after binding it holds the detail of the last row.
            pageCommonVariable.dtDetail = dataset.Tables[0];
            GridView GridView2 = e.Row.FindControl("GridView2") as GridView;
            // Binding a DataSet with no DataMember shows its first table, the same one kept in
            // dtDetail.
            GridView2.DataSource = dataset;
            GridView2.DataBind();
        }
    }
}
