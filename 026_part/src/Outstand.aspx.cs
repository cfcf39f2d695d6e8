/*
 * Shows a customer's outstanding bills in GridView1, with a panel of that customer's details.
 * Page_Load rebuilds the session from a cookie if needed, then picks the customer from the query
 * string (InvoiceLoadData) or from the user's role (LoadData); rep-type users pick one later
 * through btnViewData_Click. Bills come from the stored procedure usp_outstanding_detail, called
 * with the customer code and a flag read from the configurations table. The result is kept in
 * pageCommonVariable.dtHeader and bound to the grid. Customer_Master joined with rep_master fills
 * the labels, and GridView1_RowDataBound colours rows whose voucher number is one of the session
 * user's 'OP' vouchers.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data;
using System.Data.SqlClient;
using System.Web.Security;
using System.Text.RegularExpressions;

public partial class Outstand : System.Web.UI.Page
{
    /// <summary>
    /// LINQ context used only to read the WOShowpenBills and WONegativeValues rows from the
    /// configurations table.
    /// </summary>
    dbDataContext db = new dbDataContext();
    /// <summary>
    /// dtHeader is [ThreadStatic], so each thread has its own copy and the initializer runs on one
    /// thread only; every reader in this page assigns it just before reading it.
    /// </summary>
    public static class pageCommonVariable
    {
        [ThreadStatic]
        public static DataTable dtHeader = new DataTable();
        public static DataTable dtDetail = new DataTable();
    }

    /// <summary>
    /// Wraps a value in single quotes and doubles any quote inside it, so A'B becomes 'A''B'.
    /// Convert.ToString turns a null object into an empty string, giving ''.
    /// </summary>
    private static string SqlQuote(object value)
    {
        return "'" + Convert.ToString(value).Replace("'", "''") + "'";
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        // Session values can expire while the cookie lives on, so the user is rebuilt from the
        // cookie before any role check.
        if (Session["uType"] == null)
        {
            HttpCookie cookies = Request.Cookies[cookiesNameSetting.SessionValue];

            // An empty cookie and the literal text "null" are both treated as no cookie.
            if (cookies != null && cookies.Value != "" && !String.IsNullOrEmpty(cookies.Value) && cookies.Value != "null")
            {
                // The unprotected value holds fields joined by '~'. For "C001~C~1", UserID is
                // C001, uType is C and isactive is 1; a value with fewer than three parts throws
                // here.
                string sessionValue = cookiesNameSetting.UnprotectSessionValue(cookies.Value.ToString());
                if (sessionValue != null)
                {
                    string[] dd = sessionValue.Split('~');
                    Session["UserID"] = dd[0];
                    Session["uType"] = dd[1];
                    Session["isactive"] = dd[2];
                }
            }
        }

        if (!Page.IsPostBack)
        {
            // If uType is still missing after the cookie step, the user goes to the login page,
            // and return stops any data loading.
            if (Session["uType"] == null)
            {
                FormsAuthentication.RedirectToLoginPage();
                return;
            }

            // cusid is read only when the query string has keys; a missing cusid becomes "0". For
            // ?cusid=C12 the invoice path runs; for ?x=1 LoadData runs.
            bool check = Request.QueryString.HasKeys();
            var custid = check == true ? (Request.QueryString["cusid"] ?? "0") : "0";


            if (custid.Equals("0"))
            {
                LoadData();
            }
            else
            {
                // A customer user ("C") always sees their own UserID, whatever cusid the URL
                // carries.
                InvoiceLoadData(Session["uType"].ToString() == "C" ? Session["UserID"].ToString() : custid);
            }


            ScriptManager.RegisterStartupScript(this, GetType(), "script", "hideprogress();", true);
        }
    }

    /// <summary>
    /// Loads grid and panel for one customer given explicitly. The totals labels stay hidden until
    /// the maintenance check passes. In maintenance mode the redirect ends the response, so they
    /// are never shown.
    /// </summary>
    private void InvoiceLoadData(string cus_code)
    {
        try
        {
            lblOSAmtText.Visible = false;
            lblBillCountText.Visible = false;
            btnShowCustInfo.Visible = false;
            if (WebConfigINI.value(WebConfigINI.SectionName.Sec1, WebConfigINI.SettingName.Maintenance).Equals("1"))
            { Response.Redirect("Maintenance.aspx"); }

            lblOSAmtText.Visible = true;
            lblBillCountText.Visible = true;
            btnShowCustInfo.Visible = true;
            // The grid is bound first, then the detail labels are filled; a failure in either is
            // handled inside that method.
            Invoice_ShowData(cus_code);
            Invoice_getCustData(cus_code);


            // The customer is fixed by the URL, so the name box is locked and ImageButton3 is
            // hidden.
            CustomerName.Enabled = false;
            ImageButton3.Visible = false;
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }
    private void Invoice_getCustData(string cust_code)
    {
        try
        {
            // The inner join means a customer whose Cus_repcode has no rep_master row returns
            // nothing, and the labels keep their earlier text.
            DataTable dt = QueryExecuteObject.dataTable(@"select Cus_Name,Cus_Address, Cus_Street, Cus_Place, Cus_Pin, Cus_Mobile, Cus_CrLimit, Cus_CrDays, Cus_DueDays, Cus_outstand_amount, Cus_outstand_bill_count, R.rep_name from Customer_Master inner join rep_master R on R.rep_code=Cus_repcode where cus_code=" + SqlQuote(cust_code));
            //From customer
            if (dt.Rows.Count > 0)
            {
                lblAddress.Text = dt.Rows[0]["Cus_Street"].ToString();
                lblMobile.Text = dt.Rows[0]["Cus_Mobile"].ToString();
                lblArea.Text = dt.Rows[0]["Cus_Address"].ToString();

                lblOutStandingAmt.Text = Convert.ToDouble(dt.Rows[0]["Cus_outstand_amount"].ToString()).ToString("#0.00");
                lblBillCount.Text = dt.Rows[0]["Cus_outstand_bill_count"].ToString(); ;
                lblSalesMan.Text = dt.Rows[0]["rep_name"].ToString();
                lblTotalQty.Text = "N/A";
                lblPlace.Text = dt.Rows[0]["Cus_Place"].ToString(); ;
                lblPincode.Text = dt.Rows[0]["Cus_Pin"].ToString(); ;

                // The amount and count are copied into a second pair of labels so both places show
                // the same values.
                lblOSAmt.Text = lblOutStandingAmt.Text;
                lblBillCount1.Text = lblBillCount.Text;
                // Shown as the name followed by the code in brackets, e.g. "Name [C12]".
                CustomerName.Text = dt.Rows[0]["Cus_Name"].ToString() + " [" + cust_code + "]";


            }

        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }
    private void Invoice_ShowData(string cust_code)
    {

        SqlConnection cn = null;

        try
        {

            // A missing or blank WOShowpenBills counts as "1"; any other value skips the grid
            // entirely.
            string displayOutStandBills = db.configurations.Where(a => a.Conf_name == @"WOShowpenBills").Select(a => a.conf_value).FirstOrDefault();
            displayOutStandBills = displayOutStandBills == null ? "1" : displayOutStandBills.Trim().Equals("") ? "1" : displayOutStandBills.Trim();
            if (displayOutStandBills.Equals("1"))
            {
                string myopvalueStatus = db.configurations.Where(a => a.Conf_name == "WONegativeValues").Select(a => a.conf_value).FirstOrDefault();
                // WONegativeValues is parsed as an int. Non-numeric text gives 0 and values above
                // 1 are capped at 1, so "5" gives 1, "abc" gives 0 and "-2" stays -2.
                myopvalueStatus = myopvalueStatus == null ? "0" : myopvalueStatus.Trim().Equals("") ? "0" : myopvalueStatus.Trim();
                int outstand_opval = 0;
                int.TryParse(myopvalueStatus, out outstand_opval);
                outstand_opval = outstand_opval > 1 ? 1 : outstand_opval;

                // Sent as a text batch such as usp_outstanding_detail 'C12',1, with the customer
                // code quoted and the flag passed as a bare number.
                pageCommonVariable.dtHeader = QueryExecuteObject.dataTable("usp_outstanding_detail " + SqlQuote(cust_code) + "," + outstand_opval);

                // With no rows the grid is not rebound at all.
                if (pageCommonVariable.dtHeader.Rows.Count > 0)
                {
                    GridView1.DataSource = pageCommonVariable.dtHeader;
                    GridView1.DataBind();
                    GridViewFixedHeader();
                }

            }
        }
        catch (Exception ex)
        {

            ScriptManager.RegisterClientScriptBlock(this, GetType(), "alertMessage", "alert('" + ex.Message + "')", true);

        }
        SQLConnection.close(cn);

    }

    /// <summary>
    /// Sets up the page by role. "C" users get their grid and details at once. "R" and "RC" users
    /// only get an enabled name box and must pick a customer through btnViewData_Click. Any other
    /// type sees just the hidden totals.
    /// </summary>
    private void LoadData()
    {

        lblOSAmtText.Visible = false;
        lblBillCountText.Visible = false;
        btnShowCustInfo.Visible = false;
        // Maintenance mode redirects before any data is read.
        if (WebConfigINI.value(WebConfigINI.SectionName.Sec1, WebConfigINI.SettingName.Maintenance).Equals("1"))
        { Response.Redirect("Maintenance.aspx"); }

        if (Session["uType"].ToString() == "C")
        {
            lblOSAmtText.Visible = true;
            lblBillCountText.Visible = true;
            btnShowCustInfo.Visible = true;
            ShowData();
            ////Show customer data
            getCustData();
            CustomerName.Enabled = false;
            ImageButton3.Visible = false;

        }
        else
        {
            if (Session["uType"].ToString() == "R")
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

    }

    /// <summary>
    /// The single space in the search box leaves HighlightText with no words to match. Passing
    /// false lets this request finish, and the browser then loads a fresh page.
    /// </summary>
    protected void Refresh_Click(object sender, EventArgs e)
    {
        searchText.Text = " ";
        Response.Redirect("Outstand.aspx", false);
    }

    /// <summary>
    /// Splits the search text on spaces, escapes each word and joins them with '|'. "ab c.d"
    /// becomes the pattern ab|c\.d, matched without regard to case.
    /// </summary>
    public string HighlightText(string InputText)
    {
        string Search_Str = searchText.Text;
        // Setup the regular expression and add the Or operator.
        string pattern = string.Join("|", Search_Str.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(Regex.Escape));
        // An empty pattern would match at every position and insert empty spans, so the input is
        // returned unchanged instead.
        if (pattern.Length == 0)
        {
            return InputText;
        }
        Regex RegExp = new Regex(pattern, RegexOptions.IgnoreCase);
        // Highlight keywords by calling the   delegate each time a keyword is found.
        return RegExp.Replace(InputText, new MatchEvaluator(ReplaceKeywords));
    }

    /// <summary>
    /// Puts the matched text, in its original case, inside a span with class highlight.
    /// </summary>
    public string ReplaceKeywords(Match m)
    {
        return "<span class=highlight>" + m.Value + "</span>";
    }
    protected void SearchButton_Click(object sender, EventArgs e)
    {

    }
    /// <summary>
    /// Clears the search terms to a single space, as Refresh_Click does, then rebinds the grid
    /// through ShowData.
    /// </summary>
    protected void ButtonClear_Click(object sender, EventArgs e)
    {
        searchText.Text = " ";

        ShowData();
    }
    /// <summary>
    /// Passing true ends the current request at once.
    /// </summary>
    protected void ImageButton3_Click(object sender, EventArgs e)
    {
        Response.Redirect("Outstand.aspx", true);
    }


    /// <summary>
    /// Loads the customer typed into txtCustomerCode. The name lookup only matches customers with
    /// cus_activemode=1, while getCustData does not filter on it.
    /// </summary>
    protected void btnViewData_Click(object sender, EventArgs e)
    {

        lblOSAmtText.Visible = true;
        lblBillCountText.Visible = true;
        btnShowCustInfo.Visible = true;
        SetCustomerName.Text = (string)QueryExecuteObject.ExecuteScalar("select cus_name from Customer_Master inner join rep_master R on R.rep_code=Cus_repcode where cus_activemode=1 and cus_code=" + SqlQuote(txtCustomerCode.Text));

        getCustData();
        // ImageButton3 is shown so the user can go back to Outstand.aspx and choose another
        // customer.
        ImageButton3.Visible = true;



        SqlConnection cn = null;
        try
        {

            // Same flag rule as in Invoice_ShowData. WOShowpenBills is not checked here, so this
            // button always queries the bills.
            string myopvalueStatus = db.configurations.Where(a => a.Conf_name == "WONegativeValues").Select(a => a.conf_value).FirstOrDefault();
            myopvalueStatus = myopvalueStatus == null ? "0" : myopvalueStatus.Trim().Equals("") ? "0" : myopvalueStatus.Trim();
            int outstand_opval = 0;
            int.TryParse(myopvalueStatus, out outstand_opval);
            outstand_opval = outstand_opval > 1 ? 1 : outstand_opval;

            // A "C" user always gets their own UserID; other roles use the typed code.
            pageCommonVariable.dtHeader = QueryExecuteObject.dataTable("usp_outstanding_detail " + SqlQuote(Convert.ToString(Session["uType"]) == "C" ? Session["UserID"] : (object)txtCustomerCode.Text) + "," + outstand_opval);

            if (pageCommonVariable.dtHeader.Rows.Count > 0)
            {
                GridView1.DataSource = pageCommonVariable.dtHeader;
                GridView1.DataBind();
                GridViewFixedHeader();
            }
            else
            {
                // An empty result opens a ShowPopupvalidate dialog instead of rebinding the grid.
                string queryNotFoundStr = "Records not Found";
                ClientScript.RegisterStartupScript(this.GetType(), "Popup", "ShowPopupvalidate('" + queryNotFoundStr + "');", true);
            }

        }
        catch (Exception ex)
        {

            ScriptManager.RegisterClientScriptBlock(this, GetType(), "alertMessage", "alert('" + ex.Message + "')", true);

        }
        SQLConnection.close(cn);

    }


    /// <summary>
    /// Puts the header row in a thead section with accessible header cells. It runs after each bind
    /// and in PreRender, and only when the grid has rows, since otherwise HeaderRow can be absent.
    /// </summary>
    private void GridViewFixedHeader()
    {
        if (GridView1.Rows.Count > 0)
        {
            GridView1.UseAccessibleHeader = true;
            GridView1.HeaderRow.TableSection = TableRowSection.TableHeader;
        }
    }

    /// <summary>
    /// Fills the detail labels for the current role: "C" uses the session UserId, while "R" and
    /// "RC" run the same query with the typed code. Unlike Invoice_getCustData there is no catch
    /// here, so a bad amount throws to the caller. CustomerName is not touched.
    /// </summary>
    private void getCustData()
    {
        //From customer
        if (Session["uType"].ToString() == "C")
        {
            DataTable dt = QueryExecuteObject.dataTable(@"select Cus_Address, Cus_Street, Cus_Place, Cus_Pin, Cus_Mobile, Cus_CrLimit, Cus_CrDays, Cus_DueDays, Cus_outstand_amount, Cus_outstand_bill_count, R.rep_name from Customer_Master inner join rep_master R on R.rep_code=Cus_repcode where cus_code=" + SqlQuote(Session["UserId"]));
            if (dt.Rows.Count > 0)
            {
                lblAddress.Text = dt.Rows[0]["Cus_Street"].ToString();
                lblMobile.Text = dt.Rows[0]["Cus_Mobile"].ToString();
                lblArea.Text = dt.Rows[0]["Cus_Address"].ToString();

                lblOutStandingAmt.Text = Convert.ToDouble(dt.Rows[0]["Cus_outstand_amount"].ToString()).ToString("#0.00");
                lblBillCount.Text = dt.Rows[0]["Cus_outstand_bill_count"].ToString(); ;
                lblSalesMan.Text = dt.Rows[0]["rep_name"].ToString();
                lblTotalQty.Text = "N/A";
                lblPlace.Text = dt.Rows[0]["Cus_Place"].ToString(); ;
                lblPincode.Text = dt.Rows[0]["Cus_Pin"].ToString(); ;

                lblOSAmt.Text = lblOutStandingAmt.Text;
                lblBillCount1.Text = lblBillCount.Text;


            }
        }
        else if (Session["uType"].ToString() == "R")
        {
            DataTable dt = QueryExecuteObject.dataTable(@"select Cus_Address, Cus_Street, Cus_Place, Cus_Pin, Cus_Mobile, Cus_CrLimit, Cus_CrDays, Cus_DueDays, Cus_outstand_amount, Cus_outstand_bill_count, R.rep_name from Customer_Master inner join rep_master R on R.rep_code=Cus_repcode where cus_code=" + SqlQuote(txtCustomerCode.Text));
            if (dt.Rows.Count > 0)
            {
                lblAddress.Text = dt.Rows[0]["Cus_Street"].ToString();
                lblMobile.Text = dt.Rows[0]["Cus_Mobile"].ToString();
                lblArea.Text = dt.Rows[0]["Cus_Address"].ToString();

                lblOutStandingAmt.Text = Convert.ToDouble(dt.Rows[0]["Cus_outstand_amount"].ToString()).ToString("#0.00");
                lblBillCount.Text = dt.Rows[0]["Cus_outstand_bill_count"].ToString(); ;
                lblSalesMan.Text = dt.Rows[0]["rep_name"].ToString();
                lblTotalQty.Text = "N/A";
                lblPlace.Text = dt.Rows[0]["Cus_Place"].ToString(); ;
                lblPincode.Text = dt.Rows[0]["Cus_Pin"].ToString(); ;

                lblOSAmt.Text = lblOutStandingAmt.Text;
                lblBillCount1.Text = lblBillCount.Text;
            }
        }
        else if (Session["uType"].ToString() == "RC")
        {
            DataTable dt = QueryExecuteObject.dataTable(@"select Cus_Address, Cus_Street, Cus_Place, Cus_Pin, Cus_Mobile, Cus_CrLimit, Cus_CrDays, Cus_DueDays, Cus_outstand_amount, Cus_outstand_bill_count, R.rep_name from Customer_Master inner join rep_master R on R.rep_code=Cus_repcode where cus_code=" + SqlQuote(txtCustomerCode.Text));
            if (dt.Rows.Count > 0)
            {
                lblAddress.Text = dt.Rows[0]["Cus_Street"].ToString();
                lblMobile.Text = dt.Rows[0]["Cus_Mobile"].ToString();
                lblArea.Text = dt.Rows[0]["Cus_Address"].ToString();

                lblOutStandingAmt.Text = Convert.ToDouble(dt.Rows[0]["Cus_outstand_amount"].ToString()).ToString("#0.00");
                lblBillCount.Text = dt.Rows[0]["Cus_outstand_bill_count"].ToString(); ;
                lblSalesMan.Text = dt.Rows[0]["rep_name"].ToString();
                lblTotalQty.Text = "N/A";
                lblPlace.Text = dt.Rows[0]["Cus_Place"].ToString(); ;
                lblPincode.Text = dt.Rows[0]["Cus_Pin"].ToString(); ;

                lblOSAmt.Text = lblOutStandingAmt.Text;
                lblBillCount1.Text = lblBillCount.Text;
            }
        }

    }

    protected void Button2_Click(object sender, EventArgs e)
    {
        GridView1.Visible = true;
    }

    /// <summary>
    /// RowDataBound is hooked up in code before base.OnInit, so it is in place before any binding
    /// in this request.
    /// </summary>
    protected override void OnInit(EventArgs e)
    {
        GridView1.RowDataBound += new GridViewRowEventHandler(GridView1_RowDataBound);
        base.OnInit(e);
    }
    /// <summary>
    /// Runs once for each row the grid creates. Header and footer rows have no lbl_osd_voucherno
    /// label and are skipped by the null check.
    /// </summary>
    void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
    {


        try
        {


            // The 'OP' voucher query runs again for every row, and it always uses the session
            // UserID, even when a rep is viewing another customer.
            DataTable dtInvoice = QueryExecuteObject.dataTable(@"select osd_voucherno from outstanding_detail where osd_vouchertype='OP' and osd_cus_code=" + SqlQuote(Session["UserID"].ToString()));
            Label lblStockName = (Label)e.Row.FindControl("lbl_osd_voucherno");
            if (lblStockName != null)
            {
                foreach (DataRow item in dtInvoice.Rows)
                {
                    if (lblStockName.Text == item["osd_voucherno"].ToString())
                    {
                        // Any row whose voucher number matches one of those vouchers is drawn in
                        // blue; the loop keeps going after a match.
                        e.Row.ForeColor = System.Drawing.Color.Blue;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            // A missing session UserID throws on ToString and is only logged, so no rows are
            // coloured.
            Log.writeLog(ex);
        }

    }


    /// <summary>
    /// Binds the grid for the customer chosen by role: the session UserID for "C", otherwise
    /// txtCustomerCode. Config handling matches Invoice_ShowData.
    /// </summary>
    protected void ShowData(string cus_code = "0")
    {
        // The displayed name always comes from the typed code, even for "C" users.
        SetCustomerName.Text = (string)QueryExecuteObject.ExecuteScalar("select cus_name from Customer_Master inner join rep_master R on R.rep_code=Cus_repcode where cus_activemode=1 and cus_code=" + SqlQuote(txtCustomerCode.Text));


        SqlConnection cn = null;
        try
        {

            string displayOutStandBills = db.configurations.Where(a => a.Conf_name == @"WOShowpenBills").Select(a => a.conf_value).FirstOrDefault();
            displayOutStandBills = displayOutStandBills == null ? "1" : displayOutStandBills.Trim().Equals("") ? "1" : displayOutStandBills.Trim();
            if (displayOutStandBills.Equals("1"))
            {
                string myopvalueStatus = db.configurations.Where(a => a.Conf_name == "WONegativeValues").Select(a => a.conf_value).FirstOrDefault();
                myopvalueStatus = myopvalueStatus == null ? "0" : myopvalueStatus.Trim().Equals("") ? "0" : myopvalueStatus.Trim();
                int outstand_opval = 0;
                int.TryParse(myopvalueStatus, out outstand_opval);
                outstand_opval = outstand_opval > 1 ? 1 : outstand_opval;

                pageCommonVariable.dtHeader = QueryExecuteObject.dataTable("usp_outstanding_detail " + SqlQuote(Convert.ToString(Session["uType"]) == "C" ? Session["UserID"] : (object)txtCustomerCode.Text) + "," + outstand_opval);

                if (pageCommonVariable.dtHeader.Rows.Count > 0)
                {
                    GridView1.DataSource = pageCommonVariable.dtHeader;
                    GridView1.DataBind();
                    GridViewFixedHeader();
                }

            }
        }
        catch (Exception ex)
        {

            ScriptManager.RegisterClientScriptBlock(this, GetType(), "alertMessage", "alert('" + ex.Message + "')", true);

        }
        SQLConnection.close(cn);

    }
    /// <summary>
    /// Setting EditIndex and rebinding makes the grid render that row with its edit template.
    /// </summary>
    protected void GridView1_RowEditing(object sender, GridViewEditEventArgs e)
    {
        GridView1.EditIndex = e.NewEditIndex;
        ShowData();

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
    /// -1 means no row is in edit mode; the rebind returns every row to its read-only template.
    /// </summary>
    protected void GridView1_RowCancelingEdit(object sender, GridViewCancelEditEventArgs e)
    {
        GridView1.EditIndex = -1;
        ShowData();
    }
    /// <summary>
    /// Locks four fields of the row being edited so they can't be changed. Each control ID must
    /// exist in the edit template, or the Enabled assignment throws.
    /// </summary>
    protected void GridView1_PreRender(object sender, EventArgs e)
    {
        if (GridView1.EditIndex != -1)
        {
            TextBox txtName2 = (TextBox)GridView1.Rows[GridView1.EditIndex].FindControl("txt_billno");
            txtName2.Enabled = false;
            TextBox txt_billdate = (TextBox)GridView1.Rows[GridView1.EditIndex].FindControl("txt_billdate");
            txt_billdate.Enabled = false;
            TextBox txt_status = (TextBox)GridView1.Rows[GridView1.EditIndex].FindControl("txt_status");
            txt_status.Enabled = false;
            TextBox txt_amount = (TextBox)GridView1.Rows[GridView1.EditIndex].FindControl("txt_amount");
            txt_amount.Enabled = false;
        }
        GridViewFixedHeader();
    }
    /// <summary>
    /// The thead section is applied again after mp2.Show, so the grid keeps its header markup on
    /// this postback.
    /// </summary>
    public void custoinfoshow(object sender, EventArgs e)
    {
        mp2.Show();
        GridViewFixedHeader();
    }
}
