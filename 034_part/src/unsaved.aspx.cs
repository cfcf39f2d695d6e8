using System;
using System.Data;
using System.Linq;
using System.Net.Configuration;
using System.Net.Mail;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

public partial class unsaved : System.Web.UI.Page
{
    dbDataContext db = new dbDataContext();

    /// <summary>
    /// Runs before any control event handler, so it first rebuilds the session from the login
    /// cookie. Every handler below reads Session["uType"] and assumes it is set.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // A session that already has a user type is left untouched. The cookie is decoded only
        // when the session has expired or is new.
        if (Session["uType"] == null)
        {
            HttpCookie myCookie = Request.Cookies[cookiesNameSetting.SessionValue];

            if (myCookie != null)
            {
                // Rejects a null value, an empty value and the literal text "null" before anything
                // is decoded.
                if ((!string.IsNullOrEmpty(myCookie.Value)) && (myCookie.Value != "") && (myCookie.Value != "null"))
                {
                    string strValue = cookiesNameSetting.UnprotectSessionValue(myCookie.Value.ToString());
                    string[] pair;


                    // When the decoded value is null, the session stays empty and the later
                    // Session["uType"].ToString() calls throw NullReferenceException.
                    if (strValue != null)
                    {
                        // The decoded value holds user id, user type and active flag in that
                        // order, separated by '~'. For example "A1~C~1" gives UserID "A1", uType
                        // "C" and isactive "1". A value with fewer than three parts throws
                        // IndexOutOfRangeException here.
                        pair = strValue.Split('~');
                        Session["UserID"] = pair[0];
                        Session["uType"] = pair[1];
                        Session["isactive"] = pair[2];
                    }

                }
            }
        }
        // Initial loading happens only on the first GET. Postbacks leave the grid as it is unless
        // a handler rebinds it.
        if (!this.Page.IsPostBack)
        {
            // When the maintenance setting is "1", Response.Redirect(url) ends the response, so
            // LoadData is not reached.
            if (WebConfigINI.value(WebConfigINI.SectionName.MainPage, WebConfigINI.SettingName.maintainance).Equals("1"))
            {
                Response.Redirect("Maintenance.aspx");
            }

            LoadData();
        }

    }

    /// <summary>
    /// Hides the customer widgets first, then shows them again only for user type "C". "RC" users
    /// get only the customer-code check. Any other type, such as "R", ends with everything hidden
    /// until btnViewData_Click runs.
    /// </summary>
    void LoadData()
    {
        lblOSAmtText.Visible = false;
        lblBillCountText.Visible = false;
        btnShowCustInfo.Visible = false;
        Panel1.Visible = false;
        ImageButton3.Visible = false;
        string CustomerCode = Session["UserID"].ToString();
        string userType = Session["uType"].ToString();
        if (userType.Equals("C"))
        {
            CustData();
            lblOSAmtText.Visible = true;
            lblBillCountText.Visible = true;
            btnShowCustInfo.Visible = true;
            Panel1.Visible = true;
            ImageButton3.Visible = false;
            // Passes '1' and the real user type to the procedure. Single quotes in the code are
            // doubled so the value stays inside its quoted literal, for example O'Neil becomes
            // O''Neil.
            string queryUnsavedOrders = "usp_webOrderStatus '1','" + userType + "','" + CustomerCode.Replace("'", "''") + "','',''";
            DataTable dt = QueryExecuteObject.dataTable(queryUnsavedOrders);

            GridView1.DataSource = dt;
            GridView1.DataBind();

            // With no rows, the popup function is called without a message argument, unlike in
            // BindGridview, which passes its own text.
            if (dt.Rows.Count == 0)
            {

                ClientScript.RegisterStartupScript(this.GetType(), "Popup", "ShowPopupValidation();", true);
            }

        }
        else if (userType.Equals("RC"))
        {
            // All spaces are removed before the test, so "   " counts as empty. On a first load
            // the box is normally blank, so "RC" users see the prompt and the grid stays unbound.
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
    /// Redirecting to the same page produces a fresh GET. That clears view state and runs the
    /// first-load path of Page_Load again.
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
    /// Always queries the procedure with type 'C', whatever the session type is. Customers use
    /// their own session id; everyone else uses the typed customer code. After binding, the
    /// controls are adjusted per user type.
    /// </summary>
    private void BindGridview()
    {
        Panel1.Visible = true;
        try
        {
            ImageButton3.Visible = true;
            // For example, uType "C" with UserID "A1" queries "A1". For uType "R", the text box
            // value is queried instead.
            string viewCustomerCode = Session["uType"].ToString() == "C" ? Session["UserID"].ToString() : txtCustomerCode.Text;
            string queryUnsavedOrders = "usp_webOrderStatus '1','C','" + viewCustomerCode.Replace("'", "''") + "','',''";
            DataTable dt = QueryExecuteObject.dataTable(queryUnsavedOrders);

            GridView1.DataSource = dt;
            GridView1.DataBind();

           
            // Customers have no customer picker, so the entry form and the refresh button are
            // hidden for them.
            if (Session["uType"].ToString() == "C")
            {
                Formtxt.Visible = false;
                ImageButton3.Visible = false;

            }

            else if (Session["uType"].ToString() == "R")
            {


                if (dt.Rows.Count == 0)
                {

                    string errMsg = "Unsaved Records not Found";
                    ClientScript.RegisterStartupScript(this.GetType(), "Popup", "ShowPopupValidation('" + errMsg + "');", true);
                }
                // The name lookup also requires cus_activemode=1 and a matching rep_master row. An
                // inactive code can therefore still list orders in the grid while showing no name.
                SetCustomerName.Text = (string)QueryExecuteObject.ExecuteScalar("select cus_name from Customer_Master inner join rep_master R on R.rep_code=Cus_repcode where cus_activemode=1 and cus_code='" + txtCustomerCode.Text.Replace("'", "''") + "'");
                ImageButton3.Visible = true;
            }
            else if (Session["uType"].ToString() == "RC")
            {

                if (dt.Rows.Count == 0)
                {

                    string errMsg = "Unsaved Records not Found";
                    ClientScript.RegisterStartupScript(this.GetType(), "Popup", "ShowPopupValidation('" + errMsg + "');", true);
                }
                SetCustomerName.Text = (string)QueryExecuteObject.ExecuteScalar("select cus_name from Customer_Master inner join rep_master R on R.rep_code=Cus_repcode where cus_activemode=1 and cus_code='" + txtCustomerCode.Text.Replace("'", "''") + "'");

                ImageButton3.Visible = true;
            }

        }
        catch (Exception ex)
        {
            // Any exception from the query, the binding or the name lookup is turned into a
            // browser alert showing the exception message.
            System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(),
    "alertMessage", "alert('" + ex.Message + "')", true);
        }
    }
    /// <summary>
    /// The labels are made visible before the empty-input check, so they show even when validation
    /// fails. The grid is bound before the customer panel is filled, and the error label is hidden
    /// last, only after both calls return.
    /// </summary>
    protected void btnViewData_Click(object sender, EventArgs e)
    {
        lblOSAmtText.Visible = true;
        lblBillCountText.Visible = true;
        btnShowCustInfo.Visible = true;
        if (txtCustomerCode.Text.Trim().Replace(" ", "").Equals(""))
        {
            lblErrorMsg.Visible = true;
            lblErrorMsg.Text = " Please select the customer name.";
            return;
        }
        BindGridview();
        getCustData();
        lblErrorMsg.Visible = false;
    }

    /// <summary>
    /// Acts only for user type "C". It fills the panel from the first row of the customer's master
    /// record, and a missing record leaves the labels unchanged.
    /// </summary>
    void CustData()
    {
        if (Session["uType"].ToString() == "C")
        {
            DataTable dtGetData = QueryExecuteObject.dataTable("select Cus_Address,Cus_Street,Cus_Place,Cus_Pin,Cus_Mobile,Cus_CrLimit,Cus_CrDays,Cus_DueDays,Cus_outstand_amount,Cus_outstand_bill_count,R.rep_name from Customer_Master inner join rep_master R on R.rep_code=Cus_repcode where cus_code='" + Convert.ToString(Session["UserId"]).Replace("'", "''") + "'");
            if (dtGetData.Rows.Count > 0)
            {
                lblAddress.Text = dtGetData.Rows[0]["Cus_Street"].ToString();
                lblMobile.Text = dtGetData.Rows[0]["Cus_Mobile"].ToString();
                lblArea.Text = dtGetData.Rows[0]["Cus_Address"].ToString();
                // The amount goes through its string form to a double and is printed with two
                // decimals. For example 1234.5 becomes "1234.50" and 0.456 becomes "0.46". A null
                // amount converts to an empty string, which throws FormatException.
                lblOutStandingAmt.Text = Convert.ToDouble(dtGetData.Rows[0]["Cus_outstand_amount"].ToString()).ToString("#0.00");
                lblBillCount.Text = dtGetData.Rows[0]["Cus_outstand_bill_count"].ToString();
                lblSalesMan.Text = dtGetData.Rows[0]["rep_name"].ToString();
                lblTotalQty.Text = "N/A";
                lblPlace.Text = dtGetData.Rows[0]["Cus_Place"].ToString();
                lblPincode.Text = dtGetData.Rows[0]["Cus_Pin"].ToString();
                // The outstanding amount and bill count are copied to a second pair of labels, so
                // both places show the same values.
                lblOSAmt.Text = lblOutStandingAmt.Text;
                lblBillCount1.Text = lblBillCount.Text;
            }
        }

    }
    /// <summary>
    /// Fills the same labels as CustData. "C" uses the session id, while "R" and "RC" use the typed
    /// customer code. Other user types change nothing.
    /// </summary>
    void getCustData()
    {
        if (Session["uType"].ToString() == "C")
        {
            DataTable dtGetData = QueryExecuteObject.dataTable("select Cus_Address,Cus_Street,Cus_Place,Cus_Pin,Cus_Mobile,Cus_CrLimit,Cus_CrDays,Cus_DueDays,Cus_outstand_amount,Cus_outstand_bill_count,R.rep_name from Customer_Master inner join rep_master R on R.rep_code=Cus_repcode where cus_code='" + Convert.ToString(Session["UserId"]).Replace("'", "''") + "'");
            if (dtGetData.Rows.Count > 0)
            {
                lblAddress.Text = dtGetData.Rows[0]["Cus_Street"].ToString();
                lblMobile.Text = dtGetData.Rows[0]["Cus_Mobile"].ToString();
                lblArea.Text = dtGetData.Rows[0]["Cus_Address"].ToString();
                lblOutStandingAmt.Text = Convert.ToDouble(dtGetData.Rows[0]["Cus_outstand_amount"].ToString()).ToString("#0.00");
                lblBillCount.Text = dtGetData.Rows[0]["Cus_outstand_bill_count"].ToString();
                lblSalesMan.Text = dtGetData.Rows[0]["rep_name"].ToString();
                lblTotalQty.Text = "N/A";
                lblPlace.Text = dtGetData.Rows[0]["Cus_Place"].ToString();
                lblPincode.Text = dtGetData.Rows[0]["Cus_Pin"].ToString();
                lblOSAmt.Text = lblOutStandingAmt.Text;
                lblBillCount1.Text = lblBillCount.Text;
            }
        }
        else if (Session["uType"].ToString() == "R")
        {
            DataTable dtGetData = QueryExecuteObject.dataTable("select Cus_Address,Cus_Street,Cus_Place,Cus_Pin,Cus_Mobile,Cus_CrLimit,Cus_CrDays,Cus_DueDays,Cus_outstand_amount,Cus_outstand_bill_count,R.rep_name from Customer_Master inner join rep_master R on R.rep_code=Cus_repcode where cus_code='" + txtCustomerCode.Text.Replace("'", "''") + "'");
            if (dtGetData.Rows.Count > 0)
            {
                lblAddress.Text = dtGetData.Rows[0]["Cus_Street"].ToString();
                lblMobile.Text = dtGetData.Rows[0]["Cus_Mobile"].ToString();
                lblArea.Text = dtGetData.Rows[0]["Cus_Address"].ToString();
                lblOutStandingAmt.Text = Convert.ToDouble(dtGetData.Rows[0]["Cus_outstand_amount"].ToString()).ToString("#0.00");
                lblBillCount.Text = dtGetData.Rows[0]["Cus_outstand_bill_count"].ToString();
                lblSalesMan.Text = dtGetData.Rows[0]["rep_name"].ToString();
                lblTotalQty.Text = "N/A";
                lblPlace.Text = dtGetData.Rows[0]["Cus_Place"].ToString();
                lblPincode.Text = dtGetData.Rows[0]["Cus_Pin"].ToString();
                lblOSAmt.Text = lblOutStandingAmt.Text;
                lblBillCount1.Text = lblBillCount.Text;
            }
        }
        else if (Session["uType"].ToString() == "RC")
        {
            DataTable dtGetData = QueryExecuteObject.dataTable("select Cus_Address,Cus_Street,Cus_Place,Cus_Pin,Cus_Mobile,Cus_CrLimit,Cus_CrDays,Cus_DueDays,Cus_outstand_amount,Cus_outstand_bill_count,R.rep_name from Customer_Master inner join rep_master R on R.rep_code=Cus_repcode where cus_code='" + txtCustomerCode.Text.Replace("'", "''") + "'");
            if (dtGetData.Rows.Count > 0)
            {
                lblAddress.Text = dtGetData.Rows[0]["Cus_Street"].ToString();
                lblMobile.Text = dtGetData.Rows[0]["Cus_Mobile"].ToString();
                lblArea.Text = dtGetData.Rows[0]["Cus_Address"].ToString();
                lblOutStandingAmt.Text = Convert.ToDouble(dtGetData.Rows[0]["Cus_outstand_amount"].ToString()).ToString("#0.00");
                lblBillCount.Text = dtGetData.Rows[0]["Cus_outstand_bill_count"].ToString();
                lblSalesMan.Text = dtGetData.Rows[0]["rep_name"].ToString();
                lblTotalQty.Text = "N/A";
                lblPlace.Text = dtGetData.Rows[0]["Cus_Place"].ToString();
                lblPincode.Text = dtGetData.Rows[0]["Cus_Pin"].ToString();
                lblOSAmt.Text = lblOutStandingAmt.Text;
                lblBillCount1.Text = lblBillCount.Text;
            }
        }

    }


    /// <summary>
    /// Handles only the "Select" command. The row's whole argument loads the order items, which
    /// pass through SetCAndQColumn and are serialized to JSON for OrderPage.aspx to read from a
    /// cookie.
    /// </summary>
    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName == "Select")
        {
            try
            {

                // The argument is split on ';', and only its first part is used, as the leading
                // field of the status cookie.
                string[] commandArgs = e.CommandArgument.ToString().Split((';'));
                OrderItem Ord = new OrderItem();
                DataSet dsList = Ord.getList(e.CommandArgument.ToString(), WebConfigINI.DatabaseConnetion(WebConfigINI.SectionName.ConnectionString));
                DataTable dt = Ord.SetCAndQColumn(dsList.Tables[0]);
                string json = Newtonsoft.Json.JsonConvert.SerializeObject(dt);

                HttpCookie OrderStatusCookie = new HttpCookie(cookiesNameSetting.placedOrderStatusCookieName);
                // The status value has the form "<first part>~0~failed~". For an argument "101;x"
                // it is "101~0~failed~".
                OrderStatusCookie.Value = commandArgs[0] + "~0~failed~";
                // Both cookies expire 20 days from the server's local time.
                OrderStatusCookie.Expires = System.DateTime.Now.AddDays(20);
                Response.Cookies.Add(OrderStatusCookie);

                HttpCookie myCookie = new HttpCookie(cookiesNameSetting.cookieName);
                myCookie.Value = json;
                myCookie.Expires = System.DateTime.Now.AddDays(20);
                Response.Cookies.Add(myCookie);
                // Non-customer users carry the customer name and code to the order page as
                // query-string values. Customers are redirected without them, since their code is
                // already in the session.
                if (Session["uType"].ToString() != "C")
                {

                    Response.Redirect("OrderPage.aspx?CustomerName=" + CustomerName.Text + "&CustomerCode=" + txtCustomerCode.Text);
                }
                else
                {
                    Response.Redirect("OrderPage.aspx", true);
                }

            }
            catch (Exception cx)
            {
                System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(),
    "alertMessage", "alert('" + cx.Message + "')", true);
            }
        }
    }
}
