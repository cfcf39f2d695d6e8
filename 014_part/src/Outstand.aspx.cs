/*
 * Renders a customer's outstanding bills. On first load it rebuilds the login session from a
 * protected cookie. It then picks a view from the "tag" query value (bill detail, summary, or one
 * customer's invoices), or from the mobile check. Detail views read configuration flags, fetch
 * rows through usp_outstanding_detail into pageCommonVariable.dtHeader and bind them to GridView1,
 * and the company totals and the date filter are derived from those rows. The summary view binds
 * getOutstandingSummary output to its own grid, and GridviewHide switches between the two grid
 * groups. Clicking a bill loads a user control into a modal that shows invoice items and billed
 * order lines.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using GarreDor.Common;
using System.Data.SqlClient;
using System.Data.Linq;
using System.Data;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

public partial class Outstand : System.Web.UI.Page
{
    /// <summary>
    /// Holds the most recently fetched bill rows for the handlers that bind or filter them;
    /// [ThreadStatic] applies only to dtHeader, giving each thread its own slot, while dtDetail is
    /// one static instance.
    /// </summary>
    public static class pageCommonVariable
	{
        [ThreadStatic]
        public static System.Data.DataTable dtHeader = new System.Data.DataTable();
        public static System.Data.DataTable dtDetail = new System.Data.DataTable();
    }


    /// <summary>
    /// LINQ to SQL context, used here only to read named values from the configurations table.
    /// </summary>
    dbDataContext db = new dbDataContext();

    protected void Page_Load(object sender, EventArgs e)
    {
        // When the session has no user type, it is rebuilt from the cookie; the unprotected value
        // holds three '~'-separated parts, so "1001~C~1" sets UserID "1001", uType "C" and
        // isactive "1".
        if (Session["uType"] == null)
        {
            HttpCookie httpCookie = Request.Cookies[cookiesNameSetting.SessionValue];
            if (httpCookie != null && httpCookie.Value != "" && !string.IsNullOrEmpty(httpCookie.Value) && httpCookie.Value != "null")
            {
                string sessionValue = cookiesNameSetting.UnprotectSessionValue(httpCookie.Value);
                // A null result leaves the session empty, so later checks send the user to the
                // login page.
                if (sessionValue != null)
                {
                    string[] hue = sessionValue.Split('~');
                    Session["UserID"] = hue[0];
                    Session["uType"] = hue[1];
                    Session["isactive"] = hue[2];
                }
            }
        }
        // Routing runs only on the first request; postbacks are handled by the event handlers
        // below.
        if (!Page.IsPostBack)
        {
            string mode = string.Empty;
            totaloutstanding.Visible = false;
            // The mobile path skips query-string routing; LoadData shows data at once only for
            // customer logins.
            if (CommonMobileView.CheckMobileView(Request) == true)
            {
                mobileview.Visible = false;
                LoadData();
            }
            else
            {
                bool hasKey = Request.QueryString.HasKeys();
                mode = hasKey == true ? Request.QueryString["tag"].ToString() : "0";
                if (mode.ToLower().Equals("outstanding"))
                {
                    LoadData();
                    GridviewHide(true, false);
                    Label2.Text = "Outstanding Details";
                    totaloutstanding.Visible = true;
                }
                else if (mode.ToLower().Equals("outstandingsummary"))
                {
                    OutstandingSummary();
                    GridviewHide(false, true);
                    Label2.Text = "Outstanding Summary Details";
                }
                else
                {
                    // Any other tag is taken as a customer code, but a customer login always sees
                    // its own code: tag=X01 with uType "C" and UserID "K1" loads K1.
                    if (Session["uType"] == null)
                    {
                        Response.Redirect("Login.aspx");
                        return;
                    }
                    InvoiceLoadData(Session["uType"].ToString() == "C" ? Session["UserID"].ToString() : mode);
                }
            }           
            // Hides the client-side progress indicator once the first render is ready.
            ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "script", "hideprogress();", true);
        }
    }
    
    /// <summary>
    /// Shows the summary labels and then loads one customer's bills and details; any exception is
    /// logged and the page renders without that data.
    /// </summary>
    private void InvoiceLoadData(string cus_code)
    {
        try
        {
            lblOSAmtText.Visible = false;
            lblBillCountText.Visible = false;
            lblonaccountext.Visible = false;
            btnShowCustInfo.Visible = false;
            // A maintenance value of "1" sends the user to the maintenance page before anything is
            // loaded.
            if (WebConfigINI.value(WebConfigINI.SectionName.WebOrderConfig, WebConfigINI.SettingName.Maintenance).Equals("1"))
                Response.Redirect("Maintenance.aspx");
            lblOSAmtText.Visible = true; lblBillCountText.Visible = true; lblonaccountext.Visible = true; btnShowCustInfo.Visible = true;
            Invoice_ShowData(cus_code);
            Invoice_getCustData(cus_code);
            CustomerName.Enabled = false;
            ImageButton3.Visible = false;
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }

    /// <summary>
    /// Turns a value into a T-SQL string literal by doubling single quotes, with null becoming '';
    /// for example O'Neil becomes 'O''Neil'. Every customer code placed into query text in this
    /// class goes through it.
    /// </summary>
    private static string SqlLiteral(string value)
    {
        return "'" + (value ?? string.Empty).Replace("'", "''") + "'";
    }

    private void Invoice_getCustData(string cust_code)
    {
        try
        {
            // Only the first returned row is used; if the procedure returns no rows, the labels
            // keep their previous text.
            DataTable dt = QueryExecuteObject.dataTable("exec usp_customer_detail " + SqlLiteral(cust_code));
            if (dt.Rows.Count > 0)
            {
                lblAddress.Text = dt.Rows[0]["Cus_Street"].ToString();
                lblMobile.Text = dt.Rows[0]["Cus_Mobile"].ToString();
                lblArea.Text = dt.Rows[0]["Cus_Address"].ToString();
                // Amounts are parsed as doubles and printed with two decimals, so 1234.5 shows as
                // "1234.50".
                lblOutStandingAmt.Text = Convert.ToDouble(dt.Rows[0]["totaloutstandingwithsalereturn"].ToString()).ToString("#0.00");
                lblonaccount.Text = Convert.ToDouble(dt.Rows[0]["onaccountamount"].ToString()).ToString("#0.00");
                lblBillCount.Text = dt.Rows[0]["Cus_outstand_bill_count"].ToString();
                lblSalesMan.Text = dt.Rows[0]["rep_name"].ToString();
                lblTotalQty.Text = "N/A";
                lblPlace.Text = dt.Rows[0]["Cus_Place"].ToString();
                lblPincode.Text = dt.Rows[0]["Cus_Pin"].ToString();
                // Copies the totals into the second set of summary labels.
                lblOSAmt.Text = lblOutStandingAmt.Text;
                lblBillCount1.Text = lblBillCount.Text;
                lblonaccounts.Text = lblonaccount.Text;
                // Shows the name followed by the code in brackets, for example "Name [C01]".
                CustomerName.Text = dt.Rows[0]["Cus_Name"].ToString() + " [" + cust_code + "]";
            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }

    }
    /// <summary>
    /// Binds a customer's outstanding bills to GridView1, but only while WOShowpenBills is on.
    /// </summary>
    private void Invoice_ShowData(string cust_code)
    {
        SqlConnection conn = null;
        try
        {
            string WOShowpenBills = db.configurations.Where(a => a.Conf_name == "WOShowpenBills").Select(a => a.conf_value).FirstOrDefault();
            // A missing or blank WOShowpenBills counts as "1"; any other value except "1" hides
            // the bills entirely.
            WOShowpenBills = WOShowpenBills == null ? "1" : (WOShowpenBills.Trim().Equals("")) ? "1" : WOShowpenBills.Trim();
            if (WOShowpenBills.Equals("1"))
            {
                string WONegativeValues = db.configurations.Where(a => a.Conf_name == "WONegativeValues").Select(a => a.conf_value).FirstOrDefault();
                // WONegativeValues falls back to 0 when missing, blank or not numeric, and
                // anything above 1 is capped, so "5" gives 1 and "abc" gives 0. The other views
                // get this flag from GetWONegativeValue instead.
                WONegativeValues = WONegativeValues == null ? "0" : (WONegativeValues.Trim().Equals("")) ? "0" : WONegativeValues.Trim();
                int WONegativeValue = 0;
                Int32.TryParse(WONegativeValues, out WONegativeValue);
                WONegativeValue = WONegativeValue > 1 ? 1 : WONegativeValue;
                // The procedure receives the quoted code and the flag, for example
                // usp_outstanding_detail 'C01',1; the rows are kept in dtHeader.
                pageCommonVariable.dtHeader = QueryExecuteObject.dataTable("usp_outstanding_detail " + SqlLiteral(cust_code) + "," + WONegativeValue + "");
                if (pageCommonVariable.dtHeader.Rows.Count > 0)
                {
                    GridView1.DataSource = pageCommonVariable.dtHeader;
                    GridView1.DataBind();
                    GridViewFixedHeader(GridView1);
                }
            }            
        }
        catch (Exception ex)
        {
            // The exception message is encoded for a JavaScript string and shown as a browser
            // alert.
            ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "alertMessage", "alert('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "')", true);
        }

        SQLConnection.close(conn);
    }
    /// <summary>
    /// Routes by user type. Type "C" gets its own details and bills at once, while "R" and "RC"
    /// only get the customer selector enabled and choose a customer later. Any other type leaves
    /// the page empty.
    /// </summary>
    private void LoadData()
    {
        lblOSAmtText.Visible = false;
        lblBillCountText.Visible = false;
        lblonaccountext.Visible = false;
        btnShowCustInfo.Visible = false;
        if (WebConfigINI.value(WebConfigINI.SectionName.WebOrderConfig, WebConfigINI.SettingName.Maintenance).Equals("1"))
            Response.Redirect("Maintenance.aspx");
        // If the session is still empty after the cookie restore, the user must log in.
        if (Session["uType"] == null)
        {
            Response.Redirect("Login.aspx");
            return;
        }
        if (Session["uType"].ToString() == "C")
        {
            lblOSAmtText.Visible = true;
            lblBillCountText.Visible = true;
            lblonaccountext.Visible = true;
            btnShowCustInfo.Visible = true;
            // getCustData and ShowData each take the customer code from the session for type "C".
            getCustData();            
            ShowData();
            CustomerName.Enabled = false;
            ImageButton3.Visible = false;
        }
        else if (Session["uType"].ToString() == "R")
        {
            ImageButton3.Visible = false;
            CustomerName.Enabled = true;
        }
        else if (Session["uType"].ToString() == "RC")
        {
            ImageButton3.Visible = false;
            CustomerName.Enabled = true;
        }
    }
    /// <summary>
    /// Reloads the page with the same tag; passing false to Redirect lets the current response
    /// finish. A single space counts as an empty search in HighlightText, because it trims the
    /// text.
    /// </summary>
    protected void Refresh_Click(object sender, EventArgs e)
    {
        searchText.Text = " ";
        string mode = Request.QueryString["tag"].ToString();
        Response.Redirect("Outstand.aspx?tag=" + mode, false);
    }

    /// <summary>
    /// Wraps every occurrence of any search word in a highlight span, ignoring case. The words are
    /// split on spaces, escaped and joined with '|', so a search for "ab c" turns "ABcd" into two
    /// spans, "AB" and "c", followed by "d". A blank search returns the input unchanged.
    /// </summary>
    public string HighlightText(string InputText)
    {
        string Search_Str = searchText.Text;
        // Setup the regular expression and add the Or operator.
        if (Search_Str.Trim().Length == 0)
            return InputText;
        Regex RegExp = new Regex(string.Join("|", Search_Str.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(Regex.Escape)), RegexOptions.IgnoreCase);

        // Highlight keywords by calling the 
        //delegate each time a keyword is found.
        return RegExp.Replace(InputText, new MatchEvaluator(ReplaceKeywords));
    }
    public string ReplaceKeywords(Match m)
    {
        // The matched text is inserted as found, keeping its original case.
        return "<span class=highlight>" + m.Value + "</span>";
    }
   
    protected void SearchButton_Click(object sender, EventArgs e)
    {
    }
    /// <summary>
    /// Clears the search and rebinds the bills for the customer that ShowData resolves.
    /// </summary>
    protected void ButtonClear_Click(object sender, EventArgs e)
    {
        searchText.Text = " ";
        ShowData();
    }
    protected void ImageButton3_Click(object sender, EventArgs e)
    {
        string mode = Request.QueryString["tag"].ToString();
        Response.Redirect("Outstand.aspx?tag=" + mode, false);
    }
    protected void btnViewData_Click(object sender, EventArgs e)
    {
        // Customer logins always view their own code; other users view the code in
        // txtCustomerCode.
        View(Session["uType"].ToString().ToLower().Equals("c") ? Session["UserId"].ToString() : txtCustomerCode.Text);
        GridViewFixedHeader(GridView1);
    }

    /// <summary>
    /// Moves the header row into a thead section. HeaderRow exists only after binding, so the code
    /// first checks that rows exist.
    /// </summary>
    private void GridViewFixedHeader(GridView gv)
    {
        if (gv.Rows.Count > 0)
        {
            gv.UseAccessibleHeader = true;
            gv.HeaderRow.TableSection = TableRowSection.TableHeader;
        }
    }
    /// <summary>
    /// Fills the same labels as Invoice_getCustData, but takes the code from the session or the
    /// text box and leaves CustomerName alone. It has no catch block, so errors reach the caller.
    /// </summary>
    private void getCustData()
    {
        string stype = Session["uType"].ToString();
        string cus_code = (stype.ToLower().Equals("c")) ? Session["UserId"].ToString() : txtCustomerCode.Text;
        DataTable dt = QueryExecuteObject.dataTable("exec usp_customer_detail " + SqlLiteral(cus_code));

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
            lblOSAmt.Text = lblOutStandingAmt.Text;
            lblBillCount1.Text = lblBillCount.Text;
            lblonaccounts.Text = lblonaccount.Text;
        }
    }
    protected void Button2_Click(object sender, EventArgs e)
    {
        GridView1.Visible = true;
    }

    /// <summary>
    /// Loads one chosen customer: the name from the active customer master joined to the rep table,
    /// then the labels, then the bills. ShowData runs only when bills exist; it refetches the rows
    /// and builds the company totals.
    /// </summary>
    private void View(string customercode)
    {
        lblOSAmtText.Visible = true;
        lblBillCountText.Visible = true;
        lblonaccountext.Visible = true;
        btnShowCustInfo.Visible = true;
        SetCustomerName.Text = (string)QueryExecuteObject.ExecuteScalar("select cus_name from Customer_Master inner join rep_master R on R.rep_code=Cus_repcode where cus_activemode=1 and cus_code=" + SqlLiteral(customercode));
        getCustData();
        ImageButton3.Visible = true;
        SqlConnection conn = null;
        try
        {
            string WOShowpenBills = db.configurations.Where(a => a.Conf_name == "WOShowpenBills").Select(a => a.conf_value).FirstOrDefault();
            WOShowpenBills = WOShowpenBills == null ? "1" : (WOShowpenBills.Trim().Equals("")) ? "1" : WOShowpenBills.Trim();
            if (WOShowpenBills.Equals("1"))
            {
                int WONegativeValue = GetWONegativeValue();            
                pageCommonVariable.dtHeader = QueryExecuteObject.dataTable("usp_outstanding_detail " + SqlLiteral(customercode) + "," + WONegativeValue +"");
                if (pageCommonVariable.dtHeader.Rows.Count > 0)
                {
                    GridView1.DataSource = pageCommonVariable.dtHeader;
                    GridView1.DataBind();
                    GridViewFixedHeader(GridView1);
                    GridviewHide(true, false);
                    ShowData(customercode);
                }
                else
                {                
                    string message = "Records not Found";
                    // When no bills are found, a client popup reports it and the grids keep their
                    // earlier content.
                    ClientScript.RegisterStartupScript(GetType(), "Popup", "ShowPopupvalidate('" + message + "');", true);
                }
            }
            
        }
        catch (Exception ex)
        {
            ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "alertMessage", "alert('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "')", true);
        }
        SQLConnection.close(conn);

    }
    /// <summary>
    /// Takes the customer from the session for type "C", otherwise from txtCustomerCode, so callers
    /// must set that text box first, as view_click does.
    /// </summary>
    protected void ShowData(string cus_code = "0")
    {
        string stype = Session["uType"].ToString();
        string customercode = (stype.ToLower().Equals("c")) ? Session["UserId"].ToString() : txtCustomerCode.Text;
        SetCustomerName.Text = (string)QueryExecuteObject.ExecuteScalar("select cus_name from Customer_Master inner join rep_master R on R.rep_code=Cus_repcode where cus_activemode=1 and cus_code=" + SqlLiteral(customercode));

        SqlConnection conn = null;
        try
        {
            string WOShowpenBills = db.configurations.Where(a => a.Conf_name == "WOShowpenBills").Select(a => a.conf_value).FirstOrDefault();
            WOShowpenBills = WOShowpenBills == null ? "1" : (WOShowpenBills.Trim().Equals("")) ? "1" : WOShowpenBills.Trim();
            if (WOShowpenBills.Equals("1"))
            {
                int WONegativeValue = GetWONegativeValue();
                pageCommonVariable.dtHeader = QueryExecuteObject.dataTable("usp_outstanding_detail " + SqlLiteral(customercode) + "," + WONegativeValue + "");
                if (pageCommonVariable.dtHeader.Rows.Count > 0)
                {
                    totaloutstanding.Visible = true;
                    GridView1.DataSource = pageCommonVariable.dtHeader;
                    GridView1.DataBind();
                    GridViewFixedHeader(GridView1);
                    GridviewHide(true, false);
                    DataTable dt = new DataTable();
                    // Groups the rows by cmp_name and sums osd_balance. For example, rows (A,100),
                    // (A,-20) and (B,50) give A 80 and B 50.
                    var results = from r in pageCommonVariable.dtHeader.AsEnumerable()
                                  group r by r.Field<string>("cmp_name")
                                into g
                                  select new
                                  {
                                      companyname = g.Key,
                                      price = g.Sum(s => s.Field<decimal>("osd_balance"))
                                  };
                    gvcompanyoutstanding.DataSource = results.ToArray();
                    gvcompanyoutstanding.DataBind();
                }
                else
                {
                    // Without rows, the company totals panel stays hidden.
                    totaloutstanding.Visible = false;
                }
            }
        }
        catch (Exception ex)
        {
            ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "alertMessage", "alert('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "')", true);
        }
        SQLConnection.close(conn);
    }

    protected void GridView1_RowUpdating(object sender, GridViewUpdateEventArgs e)
    {
        GridView1.Rows[e.RowIndex].FindControl("lbl_Num");
        GridView1.Rows[e.RowIndex].FindControl("txt_OrdType");
        GridView1.Rows[e.RowIndex].FindControl("txt_OrderDate");
        GridView1.Rows[e.RowIndex].FindControl("txt_Status");
        GridView1.Rows[e.RowIndex].FindControl("txt_OrdeBy");
    }

    /// <summary>
    /// While a row is in edit mode, the bill number, date, status and amount boxes are disabled, so
    /// those values are shown but cannot be changed. The thead is reapplied on every render.
    /// </summary>
    protected void GridView1_PreRender(object sender, EventArgs e)
    {
        if (GridView1.EditIndex != -1)
        {
            TextBox txt1 = (TextBox)GridView1.Rows[GridView1.EditIndex].FindControl("txt_billno");
            txt1.Enabled = false;
            TextBox txt2 = (TextBox)GridView1.Rows[GridView1.EditIndex].FindControl("txt_billdate");
            txt2.Enabled = false;
            TextBox txt3 = (TextBox)GridView1.Rows[GridView1.EditIndex].FindControl("txt_status");
            txt3.Enabled = false;
            TextBox txt4 = (TextBox)GridView1.Rows[GridView1.EditIndex].FindControl("txt_amount");
            txt4.Enabled = false;
        }
        GridViewFixedHeader(GridView1);
    }
    /// <summary>
    /// Opens the customer info modal and reapplies the grid header and visibility for this
    /// postback.
    /// </summary>
    public void custoinfoshow(Object sender, EventArgs e)
    {
        mp2.Show();
        GridViewFixedHeader(GridView1);
        GridviewHide(true, false);
    }

    private void OutstandingSummary()
    {
        // The logged-in user id is the fourth argument; the other arguments are fixed zeros and an
        // empty string.
        DataTable dtoutstandingsummary = QueryExecuteObject.dataTable("exec getOutstandingSummary 0 , 0, '', " + SqlLiteral(Session["UserId"].ToString()) + ", 0");
        gvoutstandingsummary.DataSource = dtoutstandingsummary;
        gvoutstandingsummary.DataBind();
        GridViewFixedHeader(gvoutstandingsummary);
        GridviewHide(false, true);
    }

    /// <summary>
    /// gv1 controls the detail grid, the search box and the customer panels, and gv2 controls the
    /// summary grid and its search text. Callers pass opposite values, so one group is shown at a
    /// time.
    /// </summary>
    private void GridviewHide(bool gv1, bool gv2)
    {
        gvoutstandingsummary.Visible = gv2;
        outstandingsearchtext.Visible = gv2;
        GridView1.Visible = gv1;
        custhide.Visible = gv1;
        custoutdetails.Visible = gv1;
        searchText.Visible = gv1;
    }
    public void view_click(object sender, EventArgs e)
    {
        // CommandArgument has the form "code|name", so "C01|Name" sets CustomerName to "Name
        // [C01]" and txtCustomerCode to "C01".
        string[] _value = (sender as LinkButton).CommandArgument.ToString().Split('|');
        if (_value.Length > 0)
        {
            Label2.Text = "Outstanding Details";
            CustomerName.Text = _value[1] + " [" + _value[0] + "]";
            txtCustomerCode.Text = _value[0].ToString();

            datehide.Visible = true;
            // Both dates start as today in yyyy-MM-dd form, the form that search_click puts into
            // its filter.
            txtfromdate.Text = DateTime.Now.ToString("yyyy-MM-dd");
            txttodate.Text = DateTime.Now.ToString("yyyy-MM-dd");

            GridView1.Columns[0].Visible = true;
            View(_value[0].ToString());
            GridViewFixedHeader(GridView1);
        }
    }
    /// <summary>
    /// Refetches the bills for txtCustomerCode and keeps rows whose flt_osd_voucherdate lies within
    /// the range, ends included, using a DataTable.Select expression with quotes doubled. It runs
    /// only when both dates are filled in, and the grid keeps its earlier rows if nothing matches.
    /// </summary>
    public void search_click(object sender, EventArgs e)
    {
        if (txtfromdate.Text.Length > 0 && txttodate.Text.Length > 0)
        {
            SqlConnection conn = null;
            try
            {
                string WOShowpenBills = db.configurations.Where(a => a.Conf_name == "WOShowpenBills").Select(a => a.conf_value).FirstOrDefault();
                WOShowpenBills = WOShowpenBills == null ? "1" : (WOShowpenBills.Trim().Equals("")) ? "1" : WOShowpenBills.Trim();
                if (WOShowpenBills.Equals("1"))
                {
                    int WONegativeValue = GetWONegativeValue();
                    pageCommonVariable.dtHeader = QueryExecuteObject.dataTable("usp_outstanding_detail " + SqlLiteral(txtCustomerCode.Text) + "," + WONegativeValue + "");
                    DataRow[] foundRows = pageCommonVariable.dtHeader.Select("flt_osd_voucherdate >= '" + txtfromdate.Text.Replace("'", "''") + "' " +
                        "AND flt_osd_voucherdate <= '" + txttodate.Text.Replace("'", "''") + "'");
                    if(foundRows.Length > 0)
                    {
                        GridView1.DataSource = foundRows.CopyToDataTable();
                        GridView1.DataBind();
                        GridViewFixedHeader(GridView1);
                        GridviewHide(true, false);
                    }
                       
                }               
            }
            catch (Exception ex)
            {
                ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "alertMessage", "alert('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "')", true);
            }
            SQLConnection.close(conn);
        }
    }
    public void viewgriddata(object sender, EventArgs e)
    {
        string _value = (sender as LinkButton).CommandArgument.ToString();
        GridViewRow row = (GridViewRow)(sender as LinkButton).NamingContainer;
        // The row's bill amount decides the action: a positive amount opens the invoice details,
        // while zero or a negative amount shows the error popup.
        decimal val = Decimal.Parse(((Label)row.FindControl("lbl_osd_billamount")).Text);
        if (val > 0)
        {
            if (_value.Length > 0)
            {
                ViewData(_value);
            }
        }
        else
        {
            mperrorpopup.Show();
            // Focus moves to btnNo after 100 ms, giving the popup time to appear.
            ScriptManager.RegisterStartupScript(this.Page, this.GetType(), "FocusScript", "setTimeout(function(){$get('" + btnNo.ClientID + "').focus();}, 100);", true);
        }
        GridViewFixedHeader(GridView1);
    }

    /// <summary>
    /// _value holds three ';'-separated parts that become the three arguments of the invoice
    /// function. Only the first result row is read. The loaded user control gets its XML items in
    /// GridView2 and its billed order lines in GridView3.
    /// </summary>
    private void ViewData(string _value)
    {
        string qrystr = "select sid_xml,sid_ordertype,sid_billno from dbo.ufn_xml_sales_invoice_detail(" + SqlLiteral(_value.Split(';')[0]) + "," + SqlLiteral(_value.Split(';')[1]) + "," + SqlLiteral(_value.Split(';')[2]) + ")";
        DataTable dt = QueryExecuteObject.dataTable(qrystr);
        ViewBillItemDetails UC = (ViewBillItemDetails)LoadControl("ViewBillItemDetails.ascx");
        GridView GridView2 = (GridView)UC.FindControl("GridView2");
        Label lblOrderHeading = (Label)UC.FindControl("lblOrderHeading");
        Label lblBilledHeading = (Label)UC.FindControl("lblBilledHeading");
        GridView GridView3 = (GridView)UC.FindControl("GridView3");
        AjaxControlToolkit.ModalPopupExtender mpu = (AjaxControlToolkit.ModalPopupExtender)UC.FindControl("mp1");
        GridView3.RowCreated += new GridViewRowEventHandler(Gridview3_RowCreated);

        DataSet dsxml = ExportToExcel.LoadXml(dt.Rows[0]["sid_xml"].ToString());
        GridView2.DataSource = dsxml;
        GridView2.DataBind();
        if (GridView2.Rows.Count > 0)
        {
            GridView2.UseAccessibleHeader = true;
            GridView2.HeaderRow.TableSection = TableRowSection.TableHeader;
        }

        // The heading first follows the order type, but the check on billed rows further down sets
        // its final visibility.
        if (dt.Rows[0]["sid_ordertype"].ToString().Contains("Direct"))
        {
            lblOrderHeading.Visible = false;
        }
        else
        {
            lblOrderHeading.Visible = true;
        }
        lblBilledHeading.Text = "Billed Items Details Info (Bill No: " + dt.Rows[0]["sid_billno"].ToString() + ")";
        // The query uses @arg0, @arg1 and @arg2 markers, and the same three split parts are passed
        // to WebCommon.refreshdata with it.
        string strqry = "select sobd_seqno, sobd_billdate, sobd_sno, prod_name,  sobd_product_code, prod_pack, sobd_order_qty, sobd_billed_qty, sobd_salesseqno, sobd_companyid, sobd_tranyear from  salesorder_billed_detail as sbd  inner join product_master pm on pm.prod_code=sbd.sobd_product_code where sobd_tranyear='@arg2' and sobd_companyid=@arg1 and sobd_seqno in (select sobd_seqno from salesorder_billed_detail where sobd_salesseqno=@arg0 group by sobd_seqno)";
        DataSet ds = WebCommon.refreshdata(strqry, _value.Split(';'));
        GridView3.DataSource = ds.Tables[0];
        GridView3.DataBind();
        if (GridView3.Rows.Count > 0)
        {
            GridView3.UseAccessibleHeader = true;
            GridView3.HeaderRow.TableSection = TableRowSection.TableHeader;
        }
        if (ds.Tables[0].Rows.Count > 0)
        {
            lblOrderHeading.Visible = true;
        }
        else
        {
            lblOrderHeading.Visible = false;
        }
        mpu.Show();
        // Clearing the placeholder first ensures that only one copy of the control is shown.
        ph.Controls.Clear();
        ph.Controls.Add(UC);  // now filling up the PlaceHolder control
    }
    protected void Gridview3_RowCreated(object sender, GridViewRowEventArgs e)
    {
        try
        {
            if (e.Row.RowType == DataControlRowType.Header)
            {
                GridView Gridview3 = (GridView)sender;
                GridViewRow HeaderGridRow = new GridViewRow(0, 0, DataControlRowType.Header, DataControlRowState.Insert);

                TableCell HeaderCell = new TableCell();
                HeaderCell.Text = "Your Order Details";
                HeaderCell.ColumnSpan = 8;
                HeaderGridRow.Cells.Add(HeaderCell);
            }
        }
        catch (Exception ex)
        {
            ScriptManager.RegisterClientScriptBlock(this.Page, this.GetType(), "alertMessage", "alert('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "')", true);
        }
    }

    /// <summary>
    /// Returns 1 when WebCommon.WOShowNegativeBalance_33 matches the login type: "C" for customers,
    /// "E" for any type containing "r" (R, RC), and "B" for everyone. Otherwise it returns 0. For
    /// example, uType "RC" with "E" gives 1, while uType "C" with "E" gives 0.
    /// </summary>
    private int GetWONegativeValue()
    {
        int WONegativeValue = 0;
        string stype = Session["uType"].ToString();
        if (stype != null)
        {
            string WOShowNegativeBalance_33 = WebCommon.WOShowNegativeBalance_33;
            WONegativeValue = (stype.ToLower() == "c" && WOShowNegativeBalance_33 == "C") ? 1 : (stype.ToLower().Contains("r") && WOShowNegativeBalance_33 == "E") ? 1 : (WOShowNegativeBalance_33 == "B") ? 1 : 0;

        }
        return WONegativeValue;
    }

}
