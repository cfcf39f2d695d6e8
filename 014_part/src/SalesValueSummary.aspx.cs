/*
 * Lists orders for a date range chosen through the tag query value, for either the signed-in
 * customer or a customer code typed in by another user type, and shows that customer's address and
 * outstanding figures. Page_Load first restores the session values from a cookie, then sets the
 * dates for the tag and calls LoadData and then ShowData. ShowData reads the dates back from the
 * text boxes, runs usp_webOrderStatus with parameters picked by user type, and binds GridView1. An
 * order's items open in GridView2, and a billed order can be written as JSON into a cookie before
 * redirecting to OrderPage.aspx. pageCommonVariable keeps its values in HttpContext.Items, so
 * across postbacks only the control state carries the dates forward.
 */
using System;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using System.Security.Cryptography;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using AjaxControlToolkit;
using System.Text.RegularExpressions;
using System.Web.Hosting;
using System.Drawing;
using Newtonsoft.Json;
using GarreDor.Common;


public partial class Today : System.Web.UI.Page
{
    dbDataContext db = new dbDataContext();
    private string SearchString = "";
   
    /// <summary>
    /// Static properties whose values live in HttpContext.Current.Items. Each value lasts for one
    /// request only, and there is no sharing between users. Every property must be read during a
    /// request, because HttpContext.Current is dereferenced without a check.
    /// </summary>
    public static class pageCommonVariable
    {

        /// <summary>
        /// If the date is read before any assignment in the request, the fallback "01/01/1900" is
        /// stored and returned.
        /// </summary>
        public static string fromDate { get { return Get("fromDate", () => "01/01/1900"); } set { Set("fromDate", value); } }
        public static string toDate { get { return Get("toDate", () => "01/01/1900"); } set { Set("toDate", value); } }
        public static String jsonstring { get { return Get("jsonstring", () => ""); } set { Set("jsonstring", value); } }
        /// <summary>
        /// The getter stores a fresh empty DataTable on first read, so later reads in the same
        /// request return that same instance.
        /// </summary>
        public static DataTable dtHeader { get { return Get("dtHeader", () => new DataTable()); } set { Set("dtHeader", value); } }
        public static DataTable dtDetail { get { return Get("dtDetail", () => new DataTable()); } set { Set("dtDetail", value); } }

        /// <summary>
        /// Prefixing the key keeps these entries apart from other items that the request may put
        /// into HttpContext.Items.
        /// </summary>
        private const string KeyPrefix = "Today.pageCommonVariable.";

        /// <summary>
        /// A lazy get-or-create. The init delegate runs only when the key is absent, and its result
        /// is cached for the rest of the request. The cast to T throws if an earlier Set under the
        /// same name stored a value of a different type.
        /// </summary>
        private static T Get<T>(string name, Func<T> init)
        {
            var items = HttpContext.Current.Items;
            if (!items.Contains(KeyPrefix + name))
            {
                items[KeyPrefix + name] = init();
            }
            return (T)items[KeyPrefix + name];
        }

        private static void Set(string name, object value)
        {
            HttpContext.Current.Items[KeyPrefix + name] = value;
        }
    }

    /// <summary>
    /// Doubles every single quote, so a value such as O'Neil becomes O''Neil and stays inside the
    /// quoted literal of the SQL strings built below. A null value becomes an empty string through
    /// Convert.ToString.
    /// </summary>
    private static string SqlEscape(object value)
    {
        return Convert.ToString(value).Replace("'", "''");
    }

    /// <summary>
    /// Postbacks only restore the session and fix up the grid headers. The first load also chooses
    /// the date range from the tag and loads the data.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        bool showAlertPopup = true;
        #region Get session from cookies
        // The session is restored from the cookie only when uType is missing. The unprotected
        // value must hold at least three '~'-separated parts, in the order user id, user type and
        // active flag.
        if (Session["uType"] == null)
        {
            HttpCookie ckSession = Request.Cookies[cookiesNameSetting.SessionValue];
            if (ckSession != null)
            {
                if (ckSession.Value != "" && !string.IsNullOrEmpty(ckSession.Value) && ckSession.Value != "null")
                {
                    string sessionValue = cookiesNameSetting.UnprotectSessionValue(ckSession.Value);
                    if (sessionValue != null)
                    {
                        var CookieSplit = sessionValue.Split('~');
                        Session["UserID"] = CookieSplit[0];
                        Session["uType"] = CookieSplit[1];
                        Session["isactive"] = CookieSplit[2];
                    }
                }
            }
        }
        #endregion

        try
        {
            // Rows rebuilt from view state on a postback would otherwise render their header as an
            // ordinary row. Setting TableSection makes the header render inside a thead section
            // again. Any exception here is ignored.
            if (GridView2.Rows.Count > 0)
            {
                GridView2.UseAccessibleHeader = true;
                GridView2.HeaderRow.TableSection = TableRowSection.TableHeader;
            }

            if (GridView1.Rows.Count > 0)
            {
                GridView1.UseAccessibleHeader = true;
                GridView1.HeaderRow.TableSection = TableRowSection.TableHeader;
            }

        }
        catch (System.Exception ex)
        {

        }

        if (!Page.IsPostBack)
        {

            #region Mobile View
            // The mobile layout takes its dates from the fromdate and todate query values instead
            // of the tag. It skips the maintenance check and LoadData, and it returns straight
            // after ShowData.
            if (CommonMobileView.CheckMobileView(Request))
            {
                //for make a hide all control, which are in mobileview layout
                mobileview.Visible = false;
                mobileheading.Visible = false;

                //Load Data
                string fromdate = Request.QueryString["fromdate"].ToString();
                string todate = Request.QueryString["todate"].ToString();
                // Both query values are required. Each is parsed with Convert.ToDateTime and
                // written back as yyyy-MM-dd, which is the format that ShowData parses.
                DateTime frmDt = Convert.ToDateTime(fromdate);
                pageCommonVariable.fromDate = frmDt.ToString("yyyy-MM-dd");
                DateTime toDt = Convert.ToDateTime(todate);
                pageCommonVariable.toDate = toDt.ToString("yyyy-MM-dd");
                txtFrom.Text = pageCommonVariable.fromDate;
                txtTo.Text = pageCommonVariable.toDate;

                //for make a hide old panel in mobilemode
                Panel2.Visible = false;
                ShowData(showAlertPopup);
                return;
            }
            #endregion
            // The redirect ends the response, so none of the tag handling below runs while
            // maintenance is set to "1".
            if (WebConfigINI.value(WebConfigINI.SectionName.WebOrderConfig, WebConfigINI.SettingName.Maintenance).Equals("1"))
            {
                // maintenence is on.
                Response.Redirect("Maintenance.aspx");
            }

            // Today is the default for both ends of the range. This stands for the "TD" tag and
            // for any tag value that is not matched below.
            DateTime Fromdate = System.DateTime.Now;
            pageCommonVariable.fromDate = Fromdate.ToString("yyyy-MM-dd");
            txtFrom.Text = pageCommonVariable.fromDate;

            DateTime todat = System.DateTime.Now;
            DateTime date = todat.Date;
            pageCommonVariable.toDate = date.ToString("yyyy-MM-dd");
            txtTo.Text = pageCommonVariable.toDate;

            // The tag query value is required. Without it, ToString on null throws before any data
            // loads.
            if (Request.QueryString["tag"].ToString().Equals("TD"))
            {
                Label2.Text = "Today Order Details";
                btnCompare.Visible = false;
                txtFrom.Enabled = false;
                txtTo.Enabled = false;
            }
            else if (Request.QueryString["tag"].ToString().Equals("YD"))
            {

                // For "YD" both ends are set to yesterday, giving a one-day range.
                DateTime FromdateA = System.DateTime.Now;
                DateTime FromAdd = FromdateA.AddDays(-1);
                pageCommonVariable.fromDate = FromAdd.ToString("yyyy-MM-dd");
                txtFrom.Text = pageCommonVariable.fromDate;

                DateTime todatA = System.DateTime.Now;
                DateTime todatAdd = todatA.AddDays(-1);
                pageCommonVariable.toDate = todatAdd.ToString("yyyy-MM-dd");
                txtTo.Text = pageCommonVariable.toDate;

                Label2.Text = "Yesterday Order Details";
                btnCompare.Visible = false;
                txtFrom.Enabled = false;
                txtTo.Enabled = false;
            }
            else if (Request.QueryString["tag"].ToString().Equals("TW"))
            {

                // For "TW" the range starts on the Sunday of the current week, because DayOfWeek
                // counts Sunday as 0. For example, on a Wednesday (3) the date moves back three
                // days to Sunday.
                DateTime datefrom = System.DateTime.Now;
                DateTime datefromto = System.DateTime.Now;
                DateTime fromdt = datefrom.AddDays(-(int)datefromto.DayOfWeek);
                pageCommonVariable.fromDate = fromdt.ToString("yyyy-MM-dd");
                txtFrom.Text = pageCommonVariable.fromDate;

                DateTime dateTo = System.DateTime.Now;
                DateTime date1 = System.DateTime.Now;
                DateTime toDT = dateTo.AddDays(-(int)date1.DayOfWeek);
                // Six days after that Sunday gives the Saturday. Taking one second off keeps the
                // time of day, so the date changes only when the current time is less than one
                // second past midnight.
                DateTime todate = toDT.AddDays(6);
                pageCommonVariable.toDate = todate.AddSeconds(-1).ToString("yyyy-MM-dd");
                txtTo.Text = pageCommonVariable.toDate;

                Label2.Text = "This Week Order Details";
                btnCompare.Visible = false;
                txtFrom.Enabled = false;
                txtTo.Enabled = false;
            }
            else if (Request.QueryString["tag"].ToString().Equals("FTD"))
            {
                // For "FTD" the date boxes stay editable and the empty-result popup is suppressed
                // on this first load.
                showAlertPopup = false;
                Label2.Text = "From To Date Based Order Details";
                btnCompare.Visible = true;

            }


            LoadData(showAlertPopup);
            ShowData(showAlertPopup);
        }

    }

    /// <summary>
    /// Runs only on the first non-mobile load. It hides the customer widgets and then turns on the
    /// widgets that fit the session's user type. For "R" and "RC" it only checks that a customer
    /// code has been entered and shows lblErrorMsg when it is empty.
    /// </summary>
    private void LoadData(bool showAlertPopup)
    {
        lblCustName.Visible = false;
        Panel2.Visible = false;
        ImageButton3.Visible = false;
        lblOSAmtText.Visible = false;
        lblBillCountText.Visible = false;
        lblonaccountext.Visible = false;
        btnShowCustInfo.Visible = false;


        // Session["uType"] must be set at this point, because ToString is called on it directly.
        if (Session["uType"].ToString() == "C")
        {
            lblOSAmtText.Visible = true;
            lblBillCountText.Visible = true;
            lblonaccount.Visible = true;
            btnShowCustInfo.Visible = true;
            // A customer sees their own name and details, looked up from the session UserID. The
            // scalar cast to string yields null when no active customer row matches.
            SetCustomerName.Text = (string)QueryExecuteObject.ExecuteScalar("select cus_name from Customer_Master inner join rep_master R on R.rep_code=Cus_repcode where cus_activemode=1 and cus_code='" + SqlEscape(Session["UserID"]) + "'");
            lblCustName.Text = SetCustomerName.Text;
            lblCustName.Visible = false;
            CustForm.Visible = true;
            CustomerName.Enabled = false;
            Formctrl.Visible = true;

            getCustData();
            ImageButton3.Visible = false;
        }
        else if (Session["uType"].ToString() == "RC")
        {

            // Removing the spaces means a code made only of blanks counts as empty.
            if (txtCustomerCode.Text.Trim().Replace(" ", "").Equals(""))
            {
                lblErrorMsg.Visible = true;
                ImageButton3.Visible = false;
                return;
            }
            else
            {
                lblErrorMsg.Visible = false;
            }
        }
        else if (Session["uType"].ToString() == "R")
        {

            if (txtCustomerCode.Text.Trim().Replace(" ", "").Equals(""))
            {
                lblErrorMsg.Visible = true;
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
    /// Places msg as is inside a single-quoted window.alert literal and registers it under the
    /// fixed key "UniqueKey". A further registration with the same type and key during the same
    /// request adds no second script. The empty Label is added to refP's controls.
    /// </summary>
    public void MsgBox1(string msg, Page refP)
    {
        Label lbl = new Label();

        string js = "window.alert('" + msg + "')";

        ScriptManager.RegisterClientScriptBlock(refP, this.GetType(), "UniqueKey", js, true);

        refP.Controls.Add(lbl);

    }


    /// <summary>
    /// The dates are taken from the text boxes, with today used for an empty box. The range is
    /// validated, and then one of four queries runs depending on user type and tag. Each query
    /// binds GridView1 and sets which customer panels and grid columns show. Errors are turned into
    /// a browser alert.
    /// </summary>
    protected void ShowData(bool showAlertPopup)
    {

        try
        {
            if (!txtFrom.Text.Trim().Equals(""))
            {

                // The text is kept exactly as typed and must parse in year-month-day form below. A
                // parse error lands in the outer catch as an alert.
                pageCommonVariable.fromDate = txtFrom.Text;

            }
            else
            {
                pageCommonVariable.fromDate = System.DateTime.Now.ToString("yyyy-MM-dd");
                txtFrom.Text = pageCommonVariable.fromDate;
            }

            if (!txtTo.Text.Trim().Equals(""))
            {

                pageCommonVariable.toDate = txtTo.Text;

            }
            else
            {
                pageCommonVariable.toDate = System.DateTime.Now.Date.ToString("yyyy-MM-dd");
                txtTo.Text = pageCommonVariable.toDate;
            }
            //Convert Date 
            DateTime FromDate = WebCommon.DateStringToDate(pageCommonVariable.fromDate + "", WebCommon.givenDateFormat.ymd);

            DateTime ToDate = WebCommon.DateStringToDate(pageCommonVariable.toDate + "", WebCommon.givenDateFormat.ymd);

            // Resetting the table here means that an inverted range, or a user type that no branch
            // matches, leaves dtHeader empty.
            pageCommonVariable.dtHeader = new DataTable();


            // For an inverted range such as 2024-05-10 to 2024-05-01, the end date box is set to
            // the start date and no query runs. The client script ShowEndDateValidate() shows the
            // message.
            if (ToDate < FromDate)
            {

                ClientScript.RegisterStartupScript(this.GetType(), "Popup", "ShowEndDateValidate();", true);
                txtTo.Text = txtFrom.Text;

            }
            else
            {

                // Both dates were parsed back into DateTime, so only yyyy-MM-dd strings reach the
                // SQL text. Unlike the ids, they are not passed through SqlEscape.
                String sFromDate = FromDate.ToString("yyyy-MM-dd");
                String dTodate = ToDate.ToString("yyyy-MM-dd");



                String UserId = Session["UserID"].ToString();
                String uType = Session["uType"].ToString();
                String rTag = Request.QueryString["tag"].ToString();

                try
                {
                    // For the "ROS" tag, any non-customer user type gets a summary of the session
                    // user's own orders. The customer details stay hidden, and columns 6 and 7 are
                    // shown instead of column 5.
                    if (!uType.Equals("C") && rTag.ToString().Equals("ROS"))
                    {
                        Label2.Text = "Order Summary:";
                        string strSQL = "usp_webOrderStatus '0','" + SqlEscape(uType) + "','" + SqlEscape(UserId) + "','" + sFromDate + "','" + dTodate + "'";
                        pageCommonVariable.dtHeader = QueryExecuteObject.dataTable(strSQL);
                        GridView1.DataSource = pageCommonVariable.dtHeader;
                        GridView1.DataBind();
                        if (GridView1.Rows.Count > 0)
                        {
                            GridView1.UseAccessibleHeader = true;
                            GridView1.HeaderRow.TableSection = TableRowSection.TableHeader;
                        }
                        // Passing false hides CustForm and custinfohide, because the helper sets
                        // visibility directly to its argument.
                        OrderSummary_CustomerDetails_Hide(false);
                        OrderSummary_GridView_Hide_Columns(false, true);

                        if (pageCommonVariable.dtHeader.Rows.Count == 0)
                        {
                            if (showAlertPopup)
                            {
                                Page.ClientScript.RegisterStartupScript(this.GetType(), "Popup", "ShowLoading();", true);
                            }
                        }

                    }
                    else if (uType.Equals("C"))
                    {
                        // A customer queries with their own session type and id. The customer
                        // panels and details are filled only outside the mobile layout.
                        string strSQL = "usp_webOrderStatus '0','" + SqlEscape(uType) + "','" + SqlEscape(UserId) + "','" + sFromDate + "','" + dTodate + "'";
                        pageCommonVariable.dtHeader = QueryExecuteObject.dataTable(strSQL);
                        GridView1.DataSource = pageCommonVariable.dtHeader;
                        GridView1.DataBind();
                        if (GridView1.Rows.Count > 0)
                        {
                            GridView1.UseAccessibleHeader = true;
                            GridView1.HeaderRow.TableSection = TableRowSection.TableHeader;
                        }
                        if (!CommonMobileView.CheckMobileView(Request))
                        {
                            OrderSummary_CustomerDetails_Hide(true);
                            OrderSummary_GridView_Hide_Columns(true, false);

                            getCustData();

                            CustForm.Visible = true;
                        }
                        Panel2.Visible = false;
                        if (pageCommonVariable.dtHeader.Rows.Count == 0)
                        {
                            if (showAlertPopup)
                            {
                                Page.ClientScript.RegisterStartupScript(this.GetType(), "Popup", "ShowLoading();", true);
                            }
                        }

                    }
                    else if (uType.Equals("R"))
                    {
                        // A representative queries for the customer code in the text box. An empty
                        // code or "0" returns silently, leaving GridView1 unbound in this call.
                        String UserId1 = txtCustomerCode.Text;
                        if (UserId1.Trim().Equals("") || UserId1.Trim().Equals("0"))
                        {
                            return;
                        }
                        string strSQL = "usp_webOrderStatus '0','" + SqlEscape(uType) + "','" + SqlEscape(UserId1) + "','" + sFromDate + "','" + dTodate + "'";
                        pageCommonVariable.dtHeader = QueryExecuteObject.dataTable(strSQL);
                        GridView1.DataSource = pageCommonVariable.dtHeader;
                        GridView1.DataBind();
                        if (GridView1.Rows.Count > 0)
                        {
                            GridView1.UseAccessibleHeader = true;
                            GridView1.HeaderRow.TableSection = TableRowSection.TableHeader;
                        }
                        OrderSummary_CustomerDetails_Hide(true);
                        OrderSummary_GridView_Hide_Columns(true, false);

                        SetCustomerName.Text = (string)QueryExecuteObject.ExecuteScalar("select cus_name from Customer_Master inner join rep_master R on R.rep_code=Cus_repcode where cus_activemode=1 and cus_code='" + SqlEscape(txtCustomerCode.Text) + "'");
                        getCustData();

                        lblCustName.Visible = false;

                        CustForm.Visible = true;
                        ImageButton3.Visible = true;

                        if (pageCommonVariable.dtHeader.Rows.Count == 0)
                        {
                            if (showAlertPopup)
                            {
                                String StrpopUpMSg = " Records not Found.";
                                // The message is passed to ShowLoading as a single-quoted script
                                // argument. The customer branch above calls ShowLoading() with no
                                // argument.
                                Page.ClientScript.RegisterStartupScript(this.GetType(), "Popup", "ShowLoading('" + StrpopUpMSg + "');", true);
                            }
                        }
                    }
                    else if (uType.Equals("RC"))
                    {
                        // "RC" runs the same customer lookup as "R", but sends the literal type
                        // 'C' to the procedure, so the rows come back as they would for that
                        // customer signing in.
                        String UserId1 = txtCustomerCode.Text;
                        if (UserId1.Trim().Equals("") || UserId1.Trim().Equals("0"))
                        {
                            return;
                        }
                        string strSQL = "usp_webOrderStatus '0','C','" + SqlEscape(UserId1) + "','" + sFromDate + "','" + dTodate + "'";
                        pageCommonVariable.dtHeader = QueryExecuteObject.dataTable(strSQL);
                        GridView1.DataSource = pageCommonVariable.dtHeader;
                        GridView1.DataBind();
                        if (GridView1.Rows.Count > 0)
                        {
                            GridView1.UseAccessibleHeader = true;
                            GridView1.HeaderRow.TableSection = TableRowSection.TableHeader;
                        }
                        OrderSummary_CustomerDetails_Hide(true);
                        OrderSummary_GridView_Hide_Columns(true, false);

                        SetCustomerName.Text = (string)QueryExecuteObject.ExecuteScalar("select cus_name from Customer_Master inner join rep_master R on R.rep_code=Cus_repcode where cus_activemode=1 and cus_code='" + SqlEscape(txtCustomerCode.Text) + "'");
                        lblCustName.Visible = false;
                        getCustData();

                        CustForm.Visible = true;
                        ImageButton3.Visible = true;

                        if (pageCommonVariable.dtHeader.Rows.Count == 0)
                        {
                            if (showAlertPopup)
                            {
                                string StrpopUpMSg = " Records not Found.";
                                ClientScript.RegisterStartupScript(this.GetType(), "Popup", "ShowLoading('" + StrpopUpMSg + "');", true);
                            }

                        }

                    }

                }
                catch (Exception ex)
                {
                    // Failures in a query or in binding are shown as an alert.
                    // JavaScriptStringEncode keeps quotes in the message from breaking the script
                    // literal.
                    ScriptManager.RegisterClientScriptBlock(this, GetType(), "alertMessage", "alert('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "')", true);
                }


            }
        }
        catch (Exception ex)
        {
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "alertMessage", "alert('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "')", true);
        }
    }



    /// <summary>
    /// Reloads the page with only the current tag. The form state is lost, including the customer
    /// code.
    /// </summary>
    protected void ImageButton3_Click(object sender, EventArgs e)
    {
        Response.Redirect("Today.aspx?tag=" + Request.QueryString["tag"].ToString(), true);
    }


    /// <summary>
    /// Loads the session user's orders with 'convert(date,getdate())' sent as both quoted date
    /// arguments. GridView1 is bound only when rows come back, so an empty result leaves whatever
    /// the grid showed before. The user type then decides which customer widgets appear.
    /// </summary>
    private void BindGridview()
    {
        try
        {
            ImageButton3.Visible = true;
            String UserId = Session["UserID"].ToString();
            String uType = Session["uType"].ToString();
            string strSQL = "usp_webOrderStatus '0','" + SqlEscape(uType) + "','" + SqlEscape(UserId) + "','convert(date,getdate())','convert(date,getdate())'";



            pageCommonVariable.dtHeader = QueryExecuteObject.dataTable(strSQL);

            if (pageCommonVariable.dtHeader.Rows.Count > 0)
            {
                GridView1.DataSource = pageCommonVariable.dtHeader;
                GridView1.DataBind();
            }

            // Unlike LoadData, the customer name here is looked up by the customer code text box
            // and not by the session UserID.
            if (Session["uType"].ToString() == "C")
            {
                SetCustomerName.Text = (string)QueryExecuteObject.ExecuteScalar("select cus_name from Customer_Master inner join rep_master R on R.rep_code=Cus_repcode where cus_activemode=1 and cus_code='" + SqlEscape(txtCustomerCode.Text) + "'");
                lblCustName.Text = SetCustomerName.Text;
                lblCustName.Visible = true;
                Formctrl.Visible = false;
                Formtxt.Visible = false;
                ImageButton3.Visible = false;

            }
            else if (Session["uType"].ToString() == "R")
            {
                SetCustomerName.Text = (string)QueryExecuteObject.ExecuteScalar("select cus_name from Customer_Master inner join rep_master R on R.rep_code=Cus_repcode where cus_activemode=1 and cus_code='" + SqlEscape(txtCustomerCode.Text) + "'");
                CustForm.Visible = true;
                ImageButton3.Visible = true;

            }
            else if (Session["uType"].ToString() == "RC")
            {
                SetCustomerName.Text = (string)QueryExecuteObject.ExecuteScalar("select cus_name from Customer_Master inner join rep_master R on R.rep_code=Cus_repcode where cus_activemode=1 and cus_code='" + SqlEscape(txtCustomerCode.Text) + "'");
                CustForm.Visible = true;
                ImageButton3.Visible = true;

            }
        }
        catch (Exception ex)
        {
            ScriptManager.RegisterClientScriptBlock(this, GetType(), "alertMessage", "alert('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "')", true);
        }
    }

    /// <summary>
    /// A customer code is required. After BindGridview, ShowData(true) binds GridView1 again for
    /// the range in the date boxes, so that range decides the final grid contents. The button then
    /// hides itself.
    /// </summary>
    protected void btnViewData_Click(object sender, EventArgs e)
    {
        if (txtCustomerCode.Text.Trim().Replace(" ", "").Equals(""))
        {
            lblErrorMsg.Visible = true;
            lblErrorMsg.Text = " Please refresh & select the customer name.";
            return;
        }
        else
        {
            lblOSAmtText.Visible = true;
            lblBillCountText.Visible = true;
            lblonaccountext.Visible = true;
            btnShowCustInfo.Visible = true;
            BindGridview();
            SetCustomerName.Text = (string)QueryExecuteObject.ExecuteScalar("select cus_name from Customer_Master inner join rep_master R on R.rep_code=Cus_repcode where cus_activemode=1 and cus_code='" + SqlEscape(txtCustomerCode.Text) + "'");
            getCustData();
            lblErrorMsg.Visible = false;
            btnViewData.Visible = false;
            ShowData(true);
        }
    }



    protected void GridView1_RowCommand(object sender, GridViewCommandEventArgs e)
    {
        if (e.CommandName == "Select")
        {
        }
    }
    /// <summary>
    /// Splits the search box on spaces, escapes each word, and joins the words with "|" into one
    /// case-insensitive pattern. For "ab cd" the pattern is "ab|cd", and "xABy" becomes "x&lt;span
    /// class=highlight&gt;AB&lt;/span&gt;y". Blank or space-only search text returns the input
    /// unchanged.
    /// </summary>
    public string HighlightText(string InputText)
    {
        // Setup the regular expression and add the Or operator.
        String SearchData = searchText.Text;
        if (SearchData.Trim().Length == 0)
            return InputText;
        Regex RegExp = new Regex(string.Join("|", SearchData.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(Regex.Escape)), RegexOptions.IgnoreCase);

        // Replace the original value with 
        // the found value highlighted

        return
            RegExp.Replace(InputText,
            new MatchEvaluator(ReplaceKeywords));

    }

    /// <summary>
    /// Only the matched text is HTML-encoded here. The text around each match is returned by
    /// Replace as it was given.
    /// </summary>
    public string ReplaceKeywords(Match m)
    {
        return "<span class=highlight>" + HttpUtility.HtmlEncode(m.Value) + "</span>";
    }


    /// <summary>
    /// A single space in searchText is treated as empty by HighlightText, because it trims the text
    /// first. The redirect keeps only the tag.
    /// </summary>
    protected void Refresh_Click(object sender, EventArgs e)
    {
        searchText.Text = " ";
        SearchString = "";
        Response.Redirect("Today.aspx?tag=" + Request.QueryString["tag"].ToString(), true);
    }
    protected void SearchButton_Click(object sender, EventArgs e)
    {
    }
    /// <summary>
    /// Clears the search the same way as Refresh, but without redirecting, so the current page
    /// state stays.
    /// </summary>
    protected void ButtonClear_Click(object sender, EventArgs e)
    {

        searchText.Text = " ";
        SearchString = "";
    }
    /// <summary>
    /// Fills the customer detail labels from the first row of usp_customer_detail. For a customer
    /// the id comes from the session, and for every other user type it comes from the customer code
    /// box. With no rows, every label keeps its previous text.
    /// </summary>
    private void getCustData()
    {
        string uType = Session["uType"].ToString();
        string UserID = uType.ToLower().Equals("c") ? Session["UserId"].ToString() : txtCustomerCode.Text;


        DataTable CustData = QueryExecuteObject.dataTable("exec usp_customer_detail '" + SqlEscape(UserID) + "'");
        if (CustData.Rows.Count > 0)
        {
            lblAddress.Text = CustData.Rows[0]["Cus_Street"].ToString();
            lblMobile.Text= CustData.Rows[0]["Cus_Mobile"].ToString();
            lblArea.Text= CustData.Rows[0]["Cus_Address"].ToString();
            // The amounts are parsed to double and shown with two decimals, so 1234.5 becomes
            // "1234.50" and 0.456 becomes "0.46".
            lblOutStandingAmt.Text= Convert.ToDouble(CustData.Rows[0]["totaloutstandingwithsalereturn"].ToString()).ToString("#0.00");
            lblBillCount.Text = CustData.Rows[0]["Cus_outstand_bill_count"].ToString();
            lblonaccount.Text = Convert.ToDouble(CustData.Rows[0]["onaccountamount"].ToString()).ToString("#0.00");
            lblSalesMan.Text = CustData.Rows[0]["rep_name"].ToString();
            lblTotalQty.Text = "N/A";
            lblPlace.Text = CustData.Rows[0]["Cus_Place"].ToString();
            lblPincode.Text = CustData.Rows[0]["Cus_Pin"].ToString();

            // The same values are copied into a second set of labels, which keeps both displays in
            // step.
            lblOSAmt.Text = lblOutStandingAmt.Text;
            lblBillCount1.Text = lblBillCount.Text;
            lblonaccounts.Text = lblonaccount.Text;

        }
    }
    /// <summary>
    /// Every user type reaches ShowData(true) except non-customers on a tag other than "ROS" who
    /// have left the customer code empty. For them the error label asks for a customer to be
    /// selected.
    /// </summary>
    protected void btnSearch_Click(object sender, EventArgs e)
    {
        if (Session["uType"].ToString() != "C" && !Request.QueryString["tag"].ToString().Equals("ROS"))
        {
            if (txtCustomerCode.Text.Trim().Replace(" ", "").Equals(""))
            {
                lblErrorMsg.Visible = true;
                lblErrorMsg.Text = "Please refresh & select the customer name.";
                return;
            }
            else
            {
                ShowData(true);
            }
        }
        else
        if (Session["uType"].ToString() == "C")
        {
            ShowData(true);
        }
        else
        if (Session["uType"].ToString() != "C" && Request.QueryString["tag"].ToString().Equals("ROS"))
        {
            ShowData(true);
        }


    }

    /// <summary>
    /// Exact, case-sensitive match on the status text. "Partial Billed" and "Pending" share orange,
    /// and any other value, including an empty one, is black.
    /// </summary>
    public static Color GetStatusColor(string orderstatus)
    {
        switch (orderstatus)
        {

            case "Cancel":
                return System.Drawing.Color.Red;
            case "Partial Billed":
                return System.Drawing.Color.Orange;
            case "Billed":
                return System.Drawing.Color.Green;
            case "Pending":
                return System.Drawing.Color.Orange;
            case "Saved":
                return System.Drawing.Color.Blue;

            default:
                return System.Drawing.Color.Black;
        }
    }
    /// <summary>
    /// Colours the fourth cell, index 3, from the row's orderstatus data column rather than from
    /// the cell's text. The data source must therefore contain an orderstatus column.
    /// </summary>
    protected void GridView1_RowDataBound(object sender, GridViewRowEventArgs e)
    {
        if (e.Row.RowType == DataControlRowType.DataRow)
        {
            TableCell ordercolor = e.Row.Cells[3];
            string order = ordercolor.Text;
            ordercolor.ForeColor = Today.GetStatusColor(((DataRowView)e.Row.DataItem)["orderstatus"].ToString());
        }
    }
    /// <summary>
    /// The selected row must contain labels with these four ids, or the as-cast gives null and
    /// reading Text throws.
    /// </summary>
    protected void OnSelectedIndexChanged(object sender, EventArgs e)
    {
        string b_BillNo = (GridView1.SelectedRow.FindControl("lbl_b_Billno") as Label).Text;
        string b_BillDate = (GridView1.SelectedRow.FindControl("lbl_billdate") as Label).Text;
        string b_BillAmount = (GridView1.SelectedRow.FindControl("lbl_amount") as Label).Text;
        string b_BillCompany = (GridView1.SelectedRow.FindControl("lbl_cmp_name") as Label).Text;


        // The values go into Label text with bold markup added, so the label renders them as HTML.
        lblBillno.Text = "<b>BillNo:</b> " + b_BillNo;
        lblCompValue.Text = "<b>Date:</b> " + b_BillDate;
        lblAmtValue.Text = "<b>Bill Amount:</b> " + b_BillAmount;
        lbCmpe.Text = "<b>Company:</b> " + b_BillCompany;

    }

    /// <summary>
    /// CommandArgument must hold "orderNo|status", for example "A1|Billed". The order number loads
    /// the item rows, and the status decides whether reorder is offered.
    /// </summary>
    public void View_Billdetails(object sender, EventArgs e)
    {

        string[] selectValue = (sender as ImageButton).CommandArgument.ToString().Split('|');

        pageCommonVariable.dtDetail = new DataTable();
        OrderItem oItem = new OrderItem();
        DataSet dsDetail = oItem.getList(selectValue[0], WebConfigINI.DatabaseConnetion(WebConfigINI.SectionName.WebOrderConnection));
        pageCommonVariable.dtDetail = dsDetail.Tables[0];
        GridView2.DataSource = dsDetail;
        GridView2.DataBind();

        // The heading reads sod_billno from the first detail row, so an order with no item rows
        // throws here before the popup is shown.
        lblgv2Heading.Text = "Order Details Info (OrderNo: " + pageCommonVariable.dtDetail.Rows[0]["sod_billno"].ToString() + ")";
        mp1.Show();
        
        if (GridView2.Rows.Count > 0)
        {
            
            // Reorder is offered only when the status is "billed" in any letter case. It is never
            // offered in the mobile layout. The order number is passed on to Reorder_click through
            // the button's CommandArgument.
            bool btnStatus = selectValue[1].ToString().ToLower() == "billed" ? true : false;
            if (CommonMobileView.CheckMobileView(Request))
            {
                btnStatus = false;
            }
            btndetailReorder.Visible = btnStatus;
            reorderbtn.Visible = btnStatus;
            btndetailReorder.CommandArgument = selectValue[0].ToString();
            GridView2.UseAccessibleHeader = true;
            GridView2.HeaderRow.TableSection = TableRowSection.TableHeader;
        }

    }

    /// <summary>
    /// Re-reads the order's items, adds the C and Q columns through SetCAndQColumn, and serialises
    /// the table to JSON. The JSON is stored in a cookie for OrderPage.aspx. An empty
    /// CommandArgument does nothing.
    /// </summary>
    public void Reorder_click(object sender, EventArgs e)
    {
        var itemId = (sender as Button).CommandArgument;

        if (itemId.Length > 0)
        {
            try
            {
                // Both branches refresh the customer name and details from the customer code box.
                // Only the label visibility and the back button differ by user type.
                if (Session["uType"].ToString() == "C")
                {
                    CustForm.Visible = true;
                    SetCustomerName.Text = (string)QueryExecuteObject.ExecuteScalar("select cus_name from Customer_Master inner join rep_master R on R.rep_code=Cus_repcode where cus_activemode=1 and cus_code='" + SqlEscape(txtCustomerCode.Text) + "'");
                    getCustData();

                    lblCustName.Text = SetCustomerName.Text;
                    lblCustName.Visible = true;

                }
                else if (Session["uType"].ToString() != "C")
                {
                    CustForm.Visible = true;
                    lblCustName.Visible = false;
                    SetCustomerName.Text = (string)QueryExecuteObject.ExecuteScalar("select cus_name from Customer_Master inner join rep_master R on R.rep_code=Cus_repcode where cus_activemode=1 and cus_code='" + SqlEscape(txtCustomerCode.Text) + "'");
                    getCustData();

                    ImageButton3.Visible = true;
                }



                Panel2.Visible = true;

                //again bind the details table for getting the all items

                pageCommonVariable.dtDetail = new DataTable();
                OrderItem oItem = new OrderItem();
                DataSet dsDetail = oItem.getList(itemId, WebConfigINI.DatabaseConnetion(WebConfigINI.SectionName.WebOrderConnection));
               
                //final the selected items
                pageCommonVariable.dtDetail = dsDetail.Tables[0];
                DataTable dtCQ = oItem.SetCAndQColumn(pageCommonVariable.dtDetail);
                

                pageCommonVariable.jsonstring = JsonConvert.SerializeObject(dtCQ);

            }
            catch (Exception ex)
            {
                // Any failure in the lookup or the serialisation hides the panel and returns
                // before any cookie is written.
                Panel2.Visible = false;
                ScriptManager.RegisterClientScriptBlock(this, GetType(), "alertMessage", "alert('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "')", true);
                return;
            }



            try
            {

                // The placed-order-status cookie is reset to "0~0~none~" alongside the new item
                // cookie. Both cookies expire 20 days from now.
                HttpCookie ckdeleteOrderstatus = new HttpCookie(cookiesNameSetting.placedOrderStatusCookieName);
                ckdeleteOrderstatus.Value = "0~0~none~";
                ckdeleteOrderstatus.Expires = DateTime.Now.AddDays(20);
                Response.Cookies.Add(ckdeleteOrderstatus);


                HttpCookie ck = new HttpCookie(cookiesNameSetting.cookieName);
                ck.Value = pageCommonVariable.jsonstring;
                ck.Expires = DateTime.Now.AddDays(20);
                Response.Cookies.Add(ck);
                // For non-customers, the customer name and code are passed to OrderPage.aspx
                // URL-encoded in the query string. Customers are redirected without them.
                if (Session["uType"].ToString() != "C")
                {
                    Response.Redirect("OrderPage.aspx?CustomerName=" + Server.UrlEncode(CustomerName.Text) + "&CustomerCode=" + Server.UrlEncode(txtCustomerCode.Text));
                }
                else
                {
                    Response.Redirect("OrderPage.aspx", true);
                }

                Response.Redirect("OrderPage.aspx", true);
            }
            catch (Exception ex)
            {
                ScriptManager.RegisterClientScriptBlock(this, GetType(), "alertMessage", "alert('" + HttpUtility.JavaScriptStringEncode(ex.Message) + "')", true);
            }
        }


    }
    /// <summary>
    /// Sets visibility to the argument itself, so passing true shows CustForm and custinfohide.
    /// </summary>
    private void OrderSummary_CustomerDetails_Hide(Boolean status)
    {
        CustForm.Visible = status;
        custinfohide.Visible = status;
    }

    /// <summary>
    /// GridView1 must have at least eight columns. Column 5 follows rstatus, and columns 6 and 7
    /// follow rosstatus. The callers pass (true, false) for the customer views and (false, true)
    /// for "ROS".
    /// </summary>
    private void OrderSummary_GridView_Hide_Columns(Boolean rstatus, Boolean rosstatus)
    {
        GridView1.Columns[5].Visible = rstatus;
        GridView1.Columns[6].Visible = rosstatus;
        GridView1.Columns[7].Visible = rosstatus;
    }
}
