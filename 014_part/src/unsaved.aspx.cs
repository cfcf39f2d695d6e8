/*
 * Lists a user's unsaved orders in a grid and lets them open one on the order page. Page_Load
 * first rebuilds the login values from a cookie when the session lacks them, then, on the first
 * request only, checks a maintenance switch and calls LoadData, which fills the customer panel and
 * grid straight away for customer logins. Other user types enter a customer code and press a
 * button whose handler runs BindGridview and then getCustData. Selecting a grid row writes the
 * order's items as JSON into a cookie and redirects to OrderPage.aspx. All lookups are keyed by
 * the Session entries UserID and uType.
 */
using System;
using System.Data;
using System.Configuration;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Newtonsoft.Json;

public partial class unsaved : System.Web.UI.Page
{
    dbDataContext db = new dbDataContext();

    protected void Page_Load(object sender, EventArgs e)
    {
        // When uType is missing from the session, the three login values are rebuilt from the
        // session cookie; an existing session is never overwritten here.
        if (Session["uType"] == null)
        {
            HttpCookie cookie = Request.Cookies[cookiesNameSetting.SessionValue];
            // Cookies that are absent, empty or hold the literal text "null" are skipped, leaving
            // the session empty.
            if (cookie != null && cookie.Value != "" && !string.IsNullOrEmpty(cookie.Value) && cookie.Value.ToString() != "null")
            {
                string sessionValue = cookiesNameSetting.UnprotectSessionValue(cookie.Value);
                if (sessionValue != null)
                {
                    // The unprotected value must hold at least three '~'-separated parts: user ID,
                    // user type, active flag. For example "C001~C~1" gives UserID C001, uType C
                    // and isactive 1, while fewer parts throw IndexOutOfRangeException.
                    string[] sessionValues = sessionValue.Split('~');
                    Session["UserID"] = sessionValues[0];
                    Session["uType"] = sessionValues[1];
                    Session["isactive"] = sessionValues[2];
                }

            }
        }

        // Only the first GET runs the maintenance check and LoadData; postbacks leave the grid to
        // the event handlers.
        if (!Page.IsPostBack)
        {
            string isTurnOffApp = WebConfigINI.value(WebConfigINI.SectionName.WebOrderConfig, WebConfigINI.SettingName.Maintenance);
            // Only the exact string "1" switches the page off, and Response.Redirect with one
            // argument ends the response, so LoadData is not reached.
            if (isTurnOffApp.Equals("1"))
            {
                Response.Redirect("Maintenance.aspx");
            }
            this.LoadData();
        }
    }

    /// <summary>
    /// Doubles each single quote so a value can sit inside a quoted SQL literal, e.g. a'b becomes
    /// a''b; null becomes an empty string.
    /// </summary>
    static string SqlText(string value)
    {
        return value == null ? "" : value.Replace("'", "''");
    }

    void LoadData()
    {
        // Everything customer-specific starts hidden, and only the customer branch below turns it
        // back on.
        lblOSAmtText.Visible = false;
        lblBillCountText.Visible = false;
        btnShowCustInfo.Visible = false;
        Panel1.Visible = false;
        ImageButton3.Visible = false;
        // Assumes both session entries exist, from login or the cookie restore in Page_Load;
        // ToString on a missing entry throws NullReferenceException.
        string customerCode = Session["UserID"].ToString();
        string uType = Session["uType"].ToString();

        if (uType.Equals("C"))
        {

            CustData();
            
            lblOSAmtText.Visible = true;
            lblBillCountText.Visible = true;
            btnShowCustInfo.Visible = true;
            Panel1.Visible = true;
            ImageButton3.Visible = false;

            // A customer code AB'1 gives the text usp_webOrderStatus '1','C','AB''1','','', so the
            // procedure gets a literal first argument '1' and two empty trailing arguments.
            string query = "usp_webOrderStatus '1','" + SqlText(uType) + "','" + SqlText(customerCode) + "','',''";
            DataTable dt = QueryExecuteObject.dataTable(query);
            this.GridView1.DataSource = dt;
            GridView1.DataBind();

            // With no unsaved orders the client popup is scheduled with no message argument and
            // the method stops, leaving the empty grid bound.
            if (dt.Rows.Count == 0)
            {
                ClientScript.RegisterStartupScript(this.GetType(), "Popup", "ShowPopupValidation();", true);
                return;
            }
        }
        else if(uType.Equals("RC"))
        {
            // Spaces anywhere are removed before the test, so a code of only spaces counts as
            // empty. Type R has no branch here, so nothing is loaded for it until the view button
            // is pressed.
            if (txtCustomerCode.Text.Trim().Replace(" ", "").Equals(""))
            {
                lblErrorMsg.Visible = true;
                lblErrorMsg.Text = " Please select the customer name.";
                ImageButton3.Visible = false;
                return;
            }
            else
            {
                lblErrorMsg.Visible = false;
            }
        }
    }

    /// <summary>
    /// Redirecting to this same page makes the next request a fresh GET that reruns LoadData and
    /// drops postback state such as the entered customer code.
    /// </summary>
    protected void ImageButton3_Click(object sender, EventArgs e)
    {
       
        Response.Redirect("unsaved.aspx", true);
               
    }

    protected void Refresh_Click(object sender, EventArgs e)
    {

        Response.Redirect("unsaved.aspx", true);
    }
    /// <summary>
    /// Binds the grid for the current customer: the session user for type C, otherwise the code
    /// typed in txtCustomerCode.
    /// </summary>
    void BindGridview()
    {
        Panel1.Visible = true;
        try
        {
            ImageButton3.Visible = true;
            // The second procedure argument is always 'C' here, whatever the session type; only
            // the customer code argument differs.
            string query = "usp_webOrderStatus '1','C','" + SqlText(Session["uType"].ToString() == "C" ? Session["UserID"].ToString() : txtCustomerCode.Text) + "','',''";
            DataTable dt = QueryExecuteObject.dataTable(query);
            this.GridView1.DataSource = dt;
            GridView1.DataBind();
            // For customers the entry form and ImageButton3 are hidden; types R and RC keep
            // ImageButton3 visible.
            if (Session["uType"].ToString() == "C")
            {
                Formtxt.Visible = false;
                ImageButton3.Visible = false;
            }
            else if (Session["uType"].ToString() == "R")
            {
                // The R and RC branches are identical. An empty result schedules the popup with
                // its message, and the customer name is then looked up only among active customers
                // (cus_activemode=1).
                if (dt.Rows.Count == 0)
                {
                    string errorString = "Unsaved Records not Found";
                    ClientScript.RegisterStartupScript(this.GetType(), "Popup", "ShowPopupValidation('"+ errorString + "');", true);
                }
                SetCustomerName.Text = (string)QueryExecuteObject.ExecuteScalar("select cus_name from Customer_Master inner join rep_master R on R.rep_code=Cus_repcode where cus_activemode=1 and cus_code='" + SqlText(txtCustomerCode.Text) + "'");
                ImageButton3.Visible = true;
            }
            else if (Session["uType"].ToString() == "RC")
            {
                if (dt.Rows.Count == 0)
                {
                    string  errorString = "Unsaved Records not Found";
                    ClientScript.RegisterStartupScript(this.GetType(), "Popup", "ShowPopupValidation('"+ errorString + "');", true);
                }
                SetCustomerName.Text = (string)QueryExecuteObject.ExecuteScalar("select cus_name from Customer_Master inner join rep_master R on R.rep_code=Cus_repcode where cus_activemode=1 and cus_code='" + SqlText(txtCustomerCode.Text) + "'");
                ImageButton3.Visible = true;
            }
            
        }
        catch (Exception err)
        {
            // Any failure in the query or binding is shown as a browser alert of the exception
            // message instead of an error page.
            ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('" + err.Message + "')", true);
        }
    }
    /// <summary>
    /// The summary labels are shown before validation, so they stay visible even when the code is
    /// missing. The grid is bound before the customer labels are filled, and the error label is
    /// hidden only after both calls return.
    /// </summary>
    protected void btnViewData_Click(object sender, EventArgs e)
    {
        lblOSAmtText.Visible = true;
        lblBillCountText.Visible = true;
        btnShowCustInfo.Visible = true;
        if (txtCustomerCode.Text.Trim().Replace(" ", "").Equals(""))
        {
            lblErrorMsg.Visible = true;
            lblErrorMsg.Text =" Please select the customer name.";
            return;
        }
        
        this.BindGridview();
        this.getCustData();
        lblErrorMsg.Visible = false;
    }

    /// <summary>
    /// Fills the customer panel from the first matching row. Only type C has an effect, and no row
    /// leaves the labels as they were.
    /// </summary>
    void CustData()
    {
        if (Session["uType"].ToString() == "C")
        {
            DataTable dtCustomer = QueryExecuteObject.dataTable("select Cus_Address,Cus_Street,Cus_Place,Cus_Pin,Cus_Mobile,Cus_CrLimit,Cus_CrDays,Cus_DueDays,Cus_outstand_amount,Cus_outstand_bill_count,R.rep_name from Customer_Master inner join rep_master R on R.rep_code=Cus_repcode where cus_code='" + SqlText(Convert.ToString(Session["UserId"])) + "'");
            if (dtCustomer.Rows.Count > 0)
            {
                lblAddress.Text = dtCustomer.Rows[0]["Cus_Street"].ToString();
                lblMobile.Text = dtCustomer.Rows[0]["Cus_Mobile"].ToString();
                lblArea.Text = dtCustomer.Rows[0]["Cus_Address"].ToString();
                // Requires a numeric outstanding amount; "#0.00" keeps two decimals and at least
                // one integer digit, so 1234.5 shows 1234.50 and 0.5 shows 0.50.
                lblOutStandingAmt.Text = Convert.ToDouble(dtCustomer.Rows[0]["Cus_outstand_amount"].ToString()).ToString("#0.00");
                lblBillCount.Text = dtCustomer.Rows[0]["Cus_outstand_bill_count"].ToString();
                lblSalesMan.Text = dtCustomer.Rows[0]["rep_name"].ToString();
                lblTotalQty.Text = "N/A";
                lblPlace.Text = dtCustomer.Rows[0]["Cus_Place"].ToString();
                lblPincode.Text = dtCustomer.Rows[0]["Cus_Pin"].ToString();
                // lblOSAmt and lblBillCount1 repeat the same two figures in a second place on the
                // page.
                lblOSAmt.Text = lblOutStandingAmt.Text;
                lblBillCount1.Text = lblBillCount.Text;
            }
        }
    }

    /// <summary>
    /// Same label filling as CustData but for all three types: C uses the session user, while R and
    /// RC use the typed code.
    /// </summary>
    void getCustData()
    {
        if (Session["uType"].ToString() == "C")
        {
            // Session keys are case-insensitive, so "UserId" reads the value stored as "UserID".
            DataTable dtCustomer = QueryExecuteObject.dataTable("select Cus_Address,Cus_Street,Cus_Place,Cus_Pin,Cus_Mobile,Cus_CrLimit,Cus_CrDays,Cus_DueDays,Cus_outstand_amount,Cus_outstand_bill_count,R.rep_name from Customer_Master inner join rep_master R on R.rep_code=Cus_repcode where cus_code='" + SqlText(Convert.ToString(Session["UserId"])) + "'");
            if (dtCustomer.Rows.Count > 0)
            {
                lblAddress.Text = dtCustomer.Rows[0]["Cus_Street"].ToString();
                lblMobile.Text = dtCustomer.Rows[0]["Cus_Mobile"].ToString();
                lblArea.Text = dtCustomer.Rows[0]["Cus_Address"].ToString();
                lblOutStandingAmt.Text = Convert.ToDouble(dtCustomer.Rows[0]["Cus_outstand_amount"].ToString()).ToString("#0.00");
                lblBillCount.Text = dtCustomer.Rows[0]["Cus_outstand_bill_count"].ToString();
                lblSalesMan.Text = dtCustomer.Rows[0]["rep_name"].ToString();
                lblTotalQty.Text = "N/A";
                lblPlace.Text = dtCustomer.Rows[0]["Cus_Place"].ToString();
                lblPincode.Text = dtCustomer.Rows[0]["Cus_Pin"].ToString();
                lblOSAmt.Text = lblOutStandingAmt.Text;
                lblBillCount1.Text = lblBillCount.Text;
            }
        }
        else if (Session["uType"].ToString() == "R")
        {
            // Unlike the name lookup in BindGridview, this query does not filter on
            // cus_activemode, so an inactive customer's details still appear.
            DataTable dtCustomer = QueryExecuteObject.dataTable("select Cus_Address,Cus_Street,Cus_Place,Cus_Pin,Cus_Mobile,Cus_CrLimit,Cus_CrDays,Cus_DueDays,Cus_outstand_amount,Cus_outstand_bill_count,R.rep_name from Customer_Master inner join rep_master R on R.rep_code=Cus_repcode where cus_code='" + SqlText(txtCustomerCode.Text) + "'");
            if (dtCustomer.Rows.Count > 0)
            {
                lblAddress.Text = dtCustomer.Rows[0]["Cus_Street"].ToString();
                lblMobile.Text = dtCustomer.Rows[0]["Cus_Mobile"].ToString();
                lblArea.Text = dtCustomer.Rows[0]["Cus_Address"].ToString();
                lblOutStandingAmt.Text = Convert.ToDouble(dtCustomer.Rows[0]["Cus_outstand_amount"].ToString()).ToString("#0.00");
                lblBillCount.Text = dtCustomer.Rows[0]["Cus_outstand_bill_count"].ToString();
                lblSalesMan.Text = dtCustomer.Rows[0]["rep_name"].ToString();
                lblTotalQty.Text = "N/A";
                lblPlace.Text = dtCustomer.Rows[0]["Cus_Place"].ToString();
                lblPincode.Text = dtCustomer.Rows[0]["Cus_Pin"].ToString();
                lblOSAmt.Text = lblOutStandingAmt.Text;
                lblBillCount1.Text = lblBillCount.Text;
            }
        }
        else if (Session["uType"].ToString() == "RC")
        {
            DataTable dtCustomer = QueryExecuteObject.dataTable("select Cus_Address,Cus_Street,Cus_Place,Cus_Pin,Cus_Mobile,Cus_CrLimit,Cus_CrDays,Cus_DueDays,Cus_outstand_amount,Cus_outstand_bill_count,R.rep_name from Customer_Master inner join rep_master R on R.rep_code=Cus_repcode where cus_code='" + SqlText(txtCustomerCode.Text) + "'");
            if (dtCustomer.Rows.Count > 0)
            {
                lblAddress.Text = dtCustomer.Rows[0]["Cus_Street"].ToString();
                lblMobile.Text = dtCustomer.Rows[0]["Cus_Mobile"].ToString();
                lblArea.Text = dtCustomer.Rows[0]["Cus_Address"].ToString();
                lblOutStandingAmt.Text = Convert.ToDouble(dtCustomer.Rows[0]["Cus_outstand_amount"].ToString()).ToString("#0.00");
                lblBillCount.Text = dtCustomer.Rows[0]["Cus_outstand_bill_count"].ToString();
                lblSalesMan.Text = dtCustomer.Rows[0]["rep_name"].ToString();
                lblTotalQty.Text = "N/A";
                lblPlace.Text = dtCustomer.Rows[0]["Cus_Place"].ToString();
                lblPincode.Text = dtCustomer.Rows[0]["Cus_Pin"].ToString();
                lblOSAmt.Text = lblOutStandingAmt.Text;
                lblBillCount1.Text = lblBillCount.Text;
            }
        }
    }

    /// <summary>
    /// Only the "Select" command is handled; other row commands do nothing.
    /// </summary>
    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName == "Select")
        {
            try
            {
                // The command argument is a ';'-separated string. Its first part goes into the
                // status cookie, while the whole string is passed to OrderItem.getList.
                string[] cellStr = e.CommandArgument.ToString().Split(';');

                OrderItem order = new OrderItem();
                DataSet ds = order.getList(e.CommandArgument.ToString(), WebConfigINI.DatabaseConnetion(WebConfigINI.SectionName.WebOrderConnection));
                // Only the first table of the returned DataSet is used.
                DataTable dt = order.SetCAndQColumn(ds.Tables[0]);

                string jsonData = JsonConvert.SerializeObject(dt);
                HttpCookie orderStatusCookie = new HttpCookie(cookiesNameSetting.placedOrderStatusCookieName);
                // The status value is the first part followed by "~0~failed~", e.g. argument
                // "15;x" gives "15~0~failed~". Both cookies expire 20 days from now.
                orderStatusCookie.Value = cellStr[0] + "~0~failed~";
                orderStatusCookie.Expires = DateTime.Now.AddDays(20);
                Response.Cookies.Add(orderStatusCookie);
                HttpCookie cookie = new HttpCookie(cookiesNameSetting.cookieName);
                // The whole item table is serialized as JSON into a single cookie.
                cookie.Value = jsonData;
                cookie.Expires = DateTime.Now.AddDays(20);
                Response.Cookies.Add(cookie);

                // Non-customers carry the CustomerName label and the typed code to the order page
                // in the query string, as they stand; customers get the bare URL.
                if (Session["uType"].ToString() != "C")
                {
                    Response.Redirect("OrderPage.aspx?CustomerName=" + CustomerName.Text + "&CustomerCode=" + txtCustomerCode.Text);
                }
                else
                {
                    Response.Redirect("OrderPage.aspx", true);
                }
            }
            catch (Exception err)
            {
                // Failures show the exception message in a browser alert and leave the user on
                // this page.
                ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('" + err.Message + "')", true);
            }
        }
    }
}
