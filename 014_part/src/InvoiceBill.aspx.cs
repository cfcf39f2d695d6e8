/*
 * Serves a date-ranged invoice page whose mode comes from the "tag" query string. "rbs" shows a
 * bill summary for the session user, "cbs" shows that customer's own bills beside an info panel,
 * and "rcs" lists customers whose credit days are exceeded. Page_Load restores the session from a
 * cookie, sets up either the mobile date range or the customer details, and then calls ShowData.
 * ShowData checks the range, runs the query for the mode and shows one of three grids through
 * GridviewBind and ControlsVisible. Row buttons then drill down into another customer's bills, a
 * bill's item popup, the outstanding page or a file download.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;
using System.Linq;
using System.Web.Services;
using Newtonsoft.Json;
using System.Xml.Serialization;
using AjaxControlToolkit;

public partial class InvoiceBill : System.Web.UI.Page
{
    #region Class Objects
    dbDataContext db = new dbDataContext();
    #endregion
    protected void Page_Load(object sender, EventArgs e)
    {
        // When the session has no user type, the protected cookie value is unprotected and split
        // on '~' into user id, user type and active flag. For example "1024~C~1" gives UserID
        // 1024, uType C and isactive 1. The decoded value must hold at least three parts, or the
        // indexing throws.
        if (Session["uType"] == null)
        {
            HttpCookie mycookies = Request.Cookies[cookiesNameSetting.SessionValue];
            if (mycookies != null)
            {
                // An empty cookie value or the literal text "null" is skipped, leaving the session
                // unset.
                if (mycookies.Value != "" && mycookies.Value != string.Empty && !string.IsNullOrEmpty(mycookies.Value) && mycookies.Value != "null")
                {
                    string sessionValue = cookiesNameSetting.UnprotectSessionValue(mycookies.Value);
                    if (sessionValue != null)
                    {
                        string[] s = sessionValue.Split('~');
                        Session["UserID"] = s[0];
                        Session["uType"] = s[1];
                        Session["isactive"] = s[2];
                    }
                }
            }
        }

        try
        {
            // The grid is rebuilt from view state on postback, so its header row is marked as a
            // thead section again; HeaderRow is touched only when rows exist.
            if (GridView1.Rows.Count > 0)
            {
                GridView1.UseAccessibleHeader = true;
                GridView1.HeaderRow.TableSection = TableRowSection.TableHeader;
            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }

        if (!this.IsPostBack)
        {
            // A maintenance setting of exactly "1" redirects before any data is loaded.
            if (WebConfigINI.value(WebConfigINI.SectionName.WebOrderConfig, WebConfigINI.SettingName.Maintenance).Equals("1"))
            {
                Response.Redirect("Maintenance.aspx");
            }

            WebCommon.setConfigVariable();

            // Mobile view requires fromdate and todate in the query string in a form
            // Convert.ToDateTime accepts, because a missing or bad value throws here outside any
            // try block. Columns 10 and 11 are hidden in this view and shown otherwise.
            if (CommonMobileView.CheckMobileView(Request))
            {
                mobileview.Visible = false;
                string lf = Request.QueryString["fromdate"].ToString();
                string lt = Request.QueryString["todate"].ToString();
                DateTime dt = Convert.ToDateTime(lf);
                pageCommonVariable.fromDate = dt.ToString("yyyy-MM-dd");
                pageCommonVariable.toDate = Convert.ToDateTime(lt).ToString("yyyy-MM-dd");
                txtFrom.Text = pageCommonVariable.fromDate;
                txtTo.Text = pageCommonVariable.toDate;
                GridView1.Columns[10].Visible = false;
                GridView1.Columns[11].Visible = false;
            }
            else
            {
                getCustData();
                lblCustName.Enabled = true;
                // The name lookup is followed by the id in brackets, e.g. "Name [1024]". SqlNumber
                // reduces the id to plain digits before it is put into the SQL text.
                lblCustName.Text = QueryExecuteObject.ExecuteScalar("select cus_name  from customer_master with(nolock) where cus_code=" + SqlNumber(Session["UserID"])) + " [" + Session["UserID"].ToString() + "]";

                GridView1.Columns[10].Visible = true;
                GridView1.Columns[11].Visible = true;
            }
            // Data is loaded only on first load; later searches reach ShowData through
            // btnSearch_Click.
            ShowData();
            orderitem.Visible = false;
        }
    }

    #region Search

    /// <summary>
    /// Splits the search box on spaces, escapes each word and joins them with '|', so any single
    /// word matches regardless of case. For example "abc 12" becomes the pattern abc|12.
    /// Whitespace-only search text, such as the " " set by Refresh_Click, returns the input
    /// unchanged.
    /// </summary>
    public string HighlightText(string InputText)
    {
        string Search_Str = searchText.Text;
        if (Search_Str.Trim().Length == 0)
            return InputText;
        // Setup the regular expression and add the Or operator.
        Regex RegExp = new Regex(string.Join("|", Search_Str.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(Regex.Escape)), RegexOptions.IgnoreCase);

        // Highlight keywords by calling the 
        //delegate each time a keyword is found.
        return RegExp.Replace(InputText, new MatchEvaluator(ReplaceKeywords));
    }

    public string ReplaceKeywords(Match m)
    {
        // Uses m.Value, so the highlighted text keeps the casing found in the input rather than
        // the search box's casing.
        return "<span class=highlight>" + m.Value + "</span>";
    }


    #endregion

    #region Class Variables
    /// <summary>
    /// The properties keep their values in HttpContext.Current.Items under an "InvoiceBill."
    /// prefix, so a value lasts only for the current request and must be set again on each
    /// postback.
    /// </summary>
    public static class pageCommonVariable
    {
        public static string fromDate { get { return (string)GetItem("fromDate", "01/01/1900"); } set { SetItem("fromDate", value); } }
        public static string toDate { get { return (string)GetItem("toDate", "01/01/1900"); } set { SetItem("toDate", value); } }
        public static DataTable dtHeader { get { return (DataTable)GetItem("dtHeader", new DataTable()); } set { SetItem("dtHeader", value); } }

        /// <summary>
        /// On the first read of a key the default is stored, so later reads in the same request
        /// return that same object. For example, repeated reads of dtHeader give one shared
        /// DataTable.
        /// </summary>
        private static object GetItem(string key, object defaultValue)
        {
            var items = HttpContext.Current.Items;
            if (!items.Contains("InvoiceBill." + key))
                items["InvoiceBill." + key] = defaultValue;
            return items["InvoiceBill." + key];
        }

        private static void SetItem(string key, object value)
        {
            HttpContext.Current.Items["InvoiceBill." + key] = value;
        }
        public static string jsonstring = "";
        public static string downloadFileName = "";
        public static DataTable dtDetail = null;
        public static DataTable dtBinary = null;
    }

    #endregion

    #region Events

    /// <summary>
    /// Redirects to the same page with the same tag, so the page loads fresh as a first visit with
    /// today's dates and no search text.
    /// </summary>
    protected void Refresh_Click(object sender, EventArgs e)
    {
        searchText.Text = " ";
        string reqpram = Request.QueryString["tag"].ToString();
        Response.Redirect("InvoiceBill.aspx?tag=" + reqpram);

        pageCommonVariable.fromDate = DateTime.Now.Date.ToString("yyyy-MM-dd");
        txtFrom.Text = pageCommonVariable.fromDate;
        pageCommonVariable.toDate = DateTime.Now.Date.ToString("yyyy-MM-dd");
        txtTo.Text = pageCommonVariable.toDate;
    }
    #endregion

    #region Methods

    /// <summary>
    /// Loads the bill summary, the customer bills or the credit days exceeded customers for the selected date range
    /// </summary>
    protected void ShowData()
    {
        try
        {
            // An empty From or To box defaults to today's date as yyyy-MM-dd, and that value is
            // written back to the box.
            if (!txtFrom.Text.Trim().Equals(""))
            { pageCommonVariable.fromDate = txtFrom.Text; }
            else
            {
                pageCommonVariable.fromDate = DateTime.Now.ToString("yyyy-MM-dd");
                txtFrom.Text = pageCommonVariable.fromDate;
            }

            if (!txtTo.Text.Trim().Equals(""))
            { pageCommonVariable.toDate = txtTo.Text; }
            else
            {
                pageCommonVariable.toDate = DateTime.Now.Date.ToString("yyyy-MM-dd");
                txtTo.Text = pageCommonVariable.toDate;
            }
            
            // Both strings are parsed by WebCommon.DateStringToDate with the dmy format setting
            // before any range check.
            DateTime fromdate = WebCommon.DateStringToDate(pageCommonVariable.fromDate, WebCommon.givenDateFormat.dmy);
            DateTime todate = WebCommon.DateStringToDate(pageCommonVariable.toDate, WebCommon.givenDateFormat.dmy);

            pageCommonVariable.dtHeader = new DataTable();
            // A range of more than 30 days shows the error popup, focuses btnNo after 100 ms and
            // returns without binding a grid. For example, the 1st to the 5th of the next month in
            // a 31-day month is 35 days and is refused, while exactly 30 days passes.
            double day = (todate - fromdate).TotalDays;
            if (day > 30)
            {
                lblMessage.ForeColor = System.Drawing.Color.Red;
                lblMessage.Text = "Please Select Date Range Between 30 Days...!";
                mperrorpopup.Show();
                ScriptManager.RegisterStartupScript(this, this.GetType(), "FocusScript", "setTimeout(function(){$get('" + btnNo.ClientID + "').focus();}, 100);", true);
                return;
            }
            // A reversed range gives a negative day count, so it passes the 30-day check and is
            // caught here. In that case To is reset to From and no grid is bound.
            if (todate < fromdate)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "Popup", "ShowPopup();", true);
                CustomValidator customeVal = new CustomValidator();
                txtTo.Text = txtFrom.Text;
            }
            else
            {
                pageCommonVariable.dtHeader = new DataTable();
                try
                {
                    string query = string.Empty;
                    string reqpram = reqpram = Request.QueryString["tag"].ToString();
                    // The tag is compared case-insensitively, and any other value binds nothing. A
                    // missing tag throws inside this try and is shown as an alert.
                    if (reqpram.ToLower().Equals("rbs"))
                    {
                        // The rbs call passes the user id first, 0 second and a final flag of 1.
                        // The cbs call below passes 0 first, the user id second and a flag of 0.
                        query = "usp_Sales_Invoice_Detail " + SqlNumber(Session["UserID"]) + ",0,'" + fromdate.ToString("yyyy-MM-dd") + "','" + todate.ToString("yyyy-MM-dd") + "',1";
                        pageCommonVariable.dtHeader = QueryExecuteObject.dataTable(query);
                        ControlsVisible(true, false, false);
                        lblpagetitle.Text = "Bill Summary";
                        GridviewBind(gvrepbillsummary, pageCommonVariable.dtHeader);
                        // hfgridvalue records the ID of the grid now showing; view_click clears
                        // it.
                        hfgridvalue.Value = gvrepbillsummary.ID;
                    }
                    else if (reqpram.ToLower().Equals("cbs"))
                    {
                        ControlsVisible(false, true, false);
                        query = "usp_Sales_Invoice_Detail 0," + SqlNumber(Session["UserID"]) + ",'" + fromdate.ToString("yyyy-MM-dd") + "','" + todate.ToString("yyyy-MM-dd") + "',0";
                        pageCommonVariable.dtHeader = QueryExecuteObject.dataTable(query);
                        GridviewBind(GridView1, pageCommonVariable.dtHeader);
                        hfgridvalue.Value = GridView1.ID;
                    }
                    else if (reqpram.ToLower().Equals("rcs"))
                    {
                        ControlsVisible(false, false, true);
                        lblpagetitle.Text = "Credit Days Exceed Customers";
                        // The rcs list takes no date range, is sorted by mincrdayscount
                        // descending, and its mode hides the date row through ControlsVisible.
                        string query1 = "select * from dbo.ufn_CreditDaysExceedCustomers(" + SqlNumber(Session["UserID"]) + ") order by mincrdayscount desc";
                        DataTable dt1 = QueryExecuteObject.dataTable(query1);
                        GridviewBind(gvcreditdayexceed, dt1);
                        hfgridvalue.Value = gvcreditdayexceed.ID;
                    }
                }
                catch (Exception ex)
                {
                    // The exception message is JavaScript-string-encoded so that quotes or line
                    // breaks in it cannot break the alert script.
                    ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "alertMessage", "alert('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "')", true);
                }
            }
        }
        catch (Exception ex)
        {
            ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "alertMessage", "alert('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "')", true);
        }
    }

    /// <summary>
    /// Binds the table and then either marks the header row for an accessible thead or, when the
    /// result is empty, registers the client ShowPopupValidation call.
    /// </summary>
    private void GridviewBind(GridView gv, DataTable _dt)
    {
        gv.DataSource = _dt;
        gv.DataBind();
        if (gv.Rows.Count > 0)
        {
            gv.UseAccessibleHeader = true;
            gv.HeaderRow.TableSection = TableRowSection.TableHeader;
        }
        else {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "popup",
                            "ShowPopupValidation();", true); 
        }
       
    }

    /// <summary>
    /// Parses the value as a long and returns its canonical digits, or "0" for null or non-numeric
    /// input. For example "00123" gives "123", " 7" gives "7", "-5" gives "-5", and "12a" gives
    /// "0".
    /// </summary>
    private static string SqlNumber(object value)
    {
        long number;
        return value != null && long.TryParse(value.ToString(), out number) ? number.ToString() : "0";
    }

    #endregion



    protected void btnSearch_Click(object sender, EventArgs e)
    {
        ShowData();
    }


    /// <summary>
    /// Handles RowCreated for the ordered-items grid that ViewData wires up. On a header row it
    /// builds an extra header row with one cell spanning eight columns.
    /// </summary>
    protected void Gridview3_RowCreated(object sender, GridViewRowEventArgs e)
    {
        try
        {
            if (e.Row.RowType == DataControlRowType.Header)
            {
                GridView orderditemgv = (GridView)sender;

                //Add First Row Of Merge Header.
                GridViewRow HeaderGridView = new GridViewRow(0, 0, DataControlRowType.Header, DataControlRowState.Insert);
                TableCell HeaderCell = new TableCell();
                HeaderCell.Text = "Your Order Details";
                HeaderCell.ColumnSpan = 8;
                HeaderGridView.Cells.Add(HeaderCell);

            }
        }
        catch (Exception ex)
        {
            ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "alertMessage", "alert('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "')", true);
        }
    }


    /// <summary>
    /// The default "0" means the session user; a passed id, such as one from view_click, loads that
    /// customer instead.
    /// </summary>
    private void getCustData(string custid = "0")
    {
        custid = custid == "0" ? Session["UserID"].ToString() : custid;
        DataTable dt = QueryExecuteObject.dataTable("exec usp_customer_detail " + SqlNumber(custid));
        if (dt.Rows.Count > 0)
        {
            lblAddress.Text = dt.Rows[0]["Cus_Street"].ToString();
            lblMobile.Text = dt.Rows[0]["Cus_Mobile"].ToString();
            lblArea.Text = dt.Rows[0]["Cus_Address"].ToString();

            lblOutStandingAmt.Text = Convert.ToDouble(dt.Rows[0]["totaloutstandingwithsalereturn"].ToString()).ToString("#0.00");
            lblonaccount.Text = Convert.ToDouble(dt.Rows[0]["onaccountamount"].ToString()).ToString("#0.00");
            lblBillCount.Text = dt.Rows[0]["Cus_outstand_bill_count"].ToString();
            lblSalesMan.Text = dt.Rows[0]["rep_name"].ToString();
            lblTotalQty.Text = "N/A";
            lblPlace.Text = dt.Rows[0]["Cus_Place"].ToString();
            lblPincode.Text = dt.Rows[0]["Cus_Pin"].ToString();

            // The same figures are copied into a second set of labels so both places on the page
            // agree.
            lblOSAmt.Text = lblOutStandingAmt.Text;
            lblBillCount1.Text = lblBillCount.Text;
           
            lblonaccounts.Text = lblonaccount.Text;
        }
    }

    /// <summary>
    /// Forwards the button's CommandArgument unchanged to the download handler with filetype=excel.
    /// Passing false to Response.Redirect lets the rest of the page lifecycle keep running.
    /// </summary>
    protected void lnkexecel_Click(object sender, EventArgs e)
    {
        var argument = (sender as ImageButton).CommandArgument.ToString();

        if (argument.Length > 0)
        {
            var arr = argument.Split('|');
            var st = Int32.Parse(WebCommon.WOIsPrintedExcelDownload_19.ToString());
            Response.Redirect("downloadhandler.ashx?invoice=" + argument + "&filetype=excel",false );

        }
    }

    private DataTable ExcelandCsv(string[] argument)
    {
        return new DataTable();
    }

    protected void lnkcsv_click(object sender, EventArgs e)
    {
        var argument = (sender as ImageButton).CommandArgument.ToString();
        if (argument.Length > 0)
        {
            var arr = argument.Split('|');
            var st = Int32.Parse(WebCommon.WOIsPrintedExcelDownload_19.ToString());
            // Uses the default Response.Redirect, which ends the response at once, unlike the
            // Excel button.
            Response.Redirect("downloadhandler.ashx?invoice=" + argument + "&filetype=csv");
        }
    }

    public override void VerifyRenderingInServerForm(Control control)
    {
        //*required to avoid the runtime error "  
        //Control 'GridView1' of type 'GridView' must be placed inside a form tag with runat=server."  
    }

    /// <summary>
    /// The CommandArgument must be a ';'-separated value with at least three parts, as ViewData
    /// expects.
    /// </summary>
    public void viewgriddata(object sender, EventArgs e)
    {
        var argument = (sender as ImageButton).CommandArgument.ToString();
        if (argument.Length > 0)
        {
            ViewData(argument);
        }
    }

    /// <summary>
    /// Shows the billed and ordered item details of a bill in a popup
    /// </summary>
    private void ViewData(string _value)
    {
        // The first two parts go through SqlNumber, and the third has its single quotes doubled
        // before it is placed in the quoted SQL literal. The query must return a row, because
        // Rows[0] is read without a check.
        var arr = _value.Split(';');
        string query = "select sid_xml,sid_ordertype,sid_billno from dbo.ufn_xml_sales_invoice_detail(" + SqlNumber(arr[0]) + "," + SqlNumber(arr[1]) + ",'" + arr[2].Replace("'", "''") + "')";
        DataTable dt = QueryExecuteObject.dataTable(query);

        // Child controls are found by their IDs in ViewBillItemDetails.ascx, so renaming them
        // there makes these lookups return null.
        ViewBillItemDetails childpage = (ViewBillItemDetails)this.LoadControl("ViewBillItemDetails.ascx");
        GridView gvBilledItems = (GridView)childpage.FindControl("GridView2");
        Label lblOrderedheadtitle = (Label)childpage.FindControl("lblOrderHeading");
        Label lblBilledhead = (Label)childpage.FindControl("lblBilledHeading");
        var gvOrderd = (GridView)childpage.FindControl("GridView3");
        ModalPopupExtender modalpopup = (ModalPopupExtender)childpage.FindControl("mp1");

        // The RowCreated handler is attached before binding so that it runs while GridView3
        // creates its rows.
        gvOrderd.RowCreated += new GridViewRowEventHandler(Gridview3_RowCreated);
        // The sid_xml column is loaded into a DataSet, and that DataSet is bound to the
        // billed-items grid.
        DataSet dt3 = ExportToExcel.LoadXml(dt.Rows[0]["sid_xml"].ToString());
        gvBilledItems.DataSource = dt3;
        gvBilledItems.DataBind();
        if (gvBilledItems.Rows.Count > 0)
        {
            gvBilledItems.UseAccessibleHeader = true;
            gvBilledItems.HeaderRow.TableSection = TableRowSection.TableHeader;
        }
        // An order type that contains "Direct" (case-sensitive) hides the ordered-items heading
        // and skips the ordered-items query below.
        if (dt.Rows[0]["sid_ordertype"].ToString().Contains("Direct"))
        {
            lblOrderedheadtitle.Visible = false;
        }
        else
        {
            lblOrderedheadtitle.Visible = true;
        }
        lblBilledhead.Text = "Billed Items Details Info (Bill No: " + dt.Rows[0]["sid_billno"].ToString() + ")";

        if (!dt.Rows[0]["sid_ordertype"].ToString().Contains("Direct"))
        {
            // The same three ';' parts are passed to refreshdata to fill @arg0, @arg1 and @arg2.
            // The heading is shown only if that query returns rows.
            DataSet ds = WebCommon.refreshdata("select sobd_seqno, sobd_billdate, sobd_sno, prod_name,  sobd_product_code, prod_pack, sobd_order_qty, sobd_billed_qty, sobd_salesseqno, sobd_companyid, sobd_tranyear from  salesorder_billed_detail as sbd  inner join product_master pm on pm.prod_code=sbd.sobd_product_code where sobd_tranyear='@arg2' and sobd_companyid=@arg1 and sobd_seqno in (select sobd_seqno from salesorder_billed_detail where sobd_salesseqno=@arg0 and sobd_tranyear='@arg2' and sobd_companyid=@arg1 group by sobd_seqno)", _value.Split(';'));
            gvOrderd.DataSource = ds.Tables[0];
            gvOrderd.DataBind();
            if (gvOrderd.Rows.Count > 0)
            {
                gvOrderd.UseAccessibleHeader = true;
                gvOrderd.HeaderRow.TableSection = TableRowSection.TableHeader;
            }
            if (ds.Tables[0].Rows.Count > 0)
                lblOrderedheadtitle.Visible = true;
            else
                lblOrderedheadtitle.Visible = false;
        }



        // The placeholder is cleared before the new popup control is added, so only one item popup
        // is in the page at a time.
        modalpopup.Show();
        ph.Controls.Clear();
        ph.Controls.Add(childpage);
    }

    /// <summary>
    /// Reloads the customer-bills grid for the clicked customer id using the dates in the text
    /// boxes as they are. It skips the empty-date defaults and the 30-day and reversed-range checks
    /// that ShowData applies. The name label here has no bracketed id, unlike the one set in
    /// Page_Load.
    /// </summary>
    public void view_click(object sender, EventArgs e)
    {
        var argument = (sender as LinkButton).CommandArgument.ToString(); //customer_id
        pageCommonVariable.fromDate = txtFrom.Text;
        pageCommonVariable.toDate = txtTo.Text;
        DateTime fromdate = WebCommon.DateStringToDate(pageCommonVariable.fromDate, WebCommon.givenDateFormat.dmy);
        DateTime todate = WebCommon.DateStringToDate(pageCommonVariable.toDate, WebCommon.givenDateFormat.dmy);

        string query = "usp_Sales_Invoice_Detail 0," + SqlNumber(argument) + ",'" + fromdate.ToString("yyyy-MM-dd") + "','" + todate.ToString("yyyy-MM-dd") + "',0";
        pageCommonVariable.dtHeader = QueryExecuteObject.dataTable(query);
        ControlsVisible(false, true, false);
        getCustData(argument);
        lblCustName.Enabled = true;
        lblCustName.Text = (string)QueryExecuteObject.ExecuteScalar("select cus_name from customer_master with(nolock) where cus_code=" + SqlNumber(argument));
        hfgridvalue.Value = "";
        GridviewBind(GridView1, pageCommonVariable.dtHeader); ;
    }

    public void creditview_click(object sender, EventArgs e)
    {
        var argument = (sender as LinkButton).CommandArgument.ToString(); //customer_id
        if (argument.Length > 0)
        {
            // The clicked customer id is passed to the outstanding page as its tag value.
            Response.Redirect("outstand.aspx?tag=" + argument);
        }
    }


    /// <summary>
    /// Each caller turns on exactly one grid. The info panel follows the customer-bills grid, the
    /// date row shows in the two bill modes, and the break div shows only in the credit-days mode.
    /// For example, (false, true, false) shows GridView1, the info panel and the date row.
    /// </summary>
    private void ControlsVisible(bool gv, bool gvrepbill, bool gvcreditdays)
    {
        gvrepbillsummary.Visible = gv;
        GridView1.Visible = gvrepbill;
        infohide.Visible = gvrepbill;
        gvcreditdayexceed.Visible = gvcreditdays;
        datehide.Visible = (gv || gvrepbill);
        divbreak.Visible = gvcreditdays;
    }
}
