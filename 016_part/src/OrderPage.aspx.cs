/*
 * Runs an ASP.NET Web Forms order-entry page: it restores the user's session from a cookie,
 * rebuilds a draft order from a cookie or a saved database row, and lets the user add products,
 * change quantities, delete lines and place the order. The draft lives as a DataTable in
 * Session["CurrentTable"]; each add, edit and delete updates that table, rebinds gvProducts and
 * writes the draft back to cookies through cookiessave. A product picked on the client arrives in
 * txtProductCode as one string split by 'φ', and AddRowWithData and btnAdd_Click read its parts by
 * position. Order progress (status, sequence number, order number, company) is held in
 * pageCommonVariable and mirrored in a status cookie, which checkOrderStatusInCookies reads on the
 * first load to report the last placement. Settings from WebCommon, hidden fields and
 * configuration tables decide column visibility, expiry and stock rules, and whether new lines are
 * shown newest first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using System.Web.Profile;
using System.Data.SqlClient;
using Newtonsoft.Json;
using GarreDor.Common;
using System.Drawing;
using System.Data.Linq;
using System.Data.Linq.SqlClient;
using System.Linq.Expressions;
using System.Web.Services;
using AjaxControlToolkit;
using System.Web.SessionState;

public partial class OrderPage : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState
{
    #region Fields
    /// <summary>
    /// LINQ to SQL context made per page instance; in this page it is only used to read single
    /// configuration values by name.
    /// </summary>
    dbDataContext db = new dbDataContext();
    /// <summary>
    /// Draft-order cookie. It is rebuilt on every request in Page_Load, then passed by ref to
    /// CookiesSave and orderPlace.Save, which fill it before it is added to the response.
    /// </summary>
    private HttpCookie myCookie;
    /// <summary>
    /// Order-status cookie. It is taken from the request in checkOrderStatusInCookies and
    /// reassigned from orderPlace.placeOrderStatusCookie after each SavePleaceOrderStatusCookies
    /// call, just before being added to the response.
    /// </summary>
    private HttpCookie _placeOrderStatusCookie;
    #endregion
    #region Page Events

    /// <summary>
    /// Runs on every request in a fixed order: restore the session, check maintenance mode, load
    /// configuration, do first-load setup (unless a schedule window is active), then fix the grid
    /// header and move focus. Later steps read Session["UserID"] and Session["uType"], so the
    /// restore step must come first.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {

        // When the session has lost uType, UserID, uType and isactive are rebuilt from the auth
        // cookie. After UnprotectSessionValue the value holds at least three '~'-separated parts;
        // for example "25~C~True" gives UserID 25, uType C and isactive True.
        if (Session["uType"] == null)
        {
            HttpCookie authCookie = new HttpCookie(cookiesNameSetting.SessionValue);
            authCookie = HttpContext.Current.Request.Cookies[cookiesNameSetting.SessionValue];
            // Skips a missing cookie, an empty value and the literal text "null", which is what an
            // explicitly cleared cookie holds.
            if (authCookie != null && authCookie.Value != "" && !String.IsNullOrEmpty(authCookie.Value) && authCookie.Value != "null")
            {
                // If the value cannot be unprotected, the result is null and the session is left
                // untouched.
                string sessionValue = cookiesNameSetting.UnprotectSessionValue(authCookie.Value.ToString());
                if (sessionValue != null)
                {
                    string[] arrSessionKeys = sessionValue.Split('~');
                    Session["UserID"] = arrSessionKeys[0];
                    Session["uType"] = arrSessionKeys[1];
                    Session["isactive"] = arrSessionKeys[2];
                }
            }
        }
        // The maintenance check comes before any use of UserID; Response.Redirect ends the current
        // response.
        if (WebConfigINI.value(WebConfigINI.SectionName.MaintenanceMode, WebConfigINI.SettingName.MaintenanceStatus).Equals("1"))
        {
            Response.Redirect("Maintenance.aspx");
        }
        WebCommon.setConfigVariable();
        // Session["UserID"] must be set by now, either by login or by the cookie restore above; a
        // null or non-numeric value throws here.
        WebCommon.setuserconfigsettings(Int32.Parse(Session["UserID"].ToString()));
        // These WebCommon settings are copied into hidden fields, so they are rendered into the
        // page and posted back with it.
        hfWOProductLOVShowStockItemOnly.Value = WebCommon.WOCProductLOVShowStockItemOnly_14.ToString();
        hfshowdrugnameinlov.Value = WebCommon.WOShowDrugNameInLov_31.ToString();
        // Fresh cookie objects are needed on every request because the page instance, and with it
        // these fields, does not survive a postback.
        myCookie = new HttpCookie(cookiesNameSetting.cookieName);
        _placeOrderStatusCookie = new HttpCookie(cookiesNameSetting.placedOrderStatusCookieName);
        if (!this.Page.IsPostBack)
        {
            string message = string.Empty;
            bool isSchedulewindow = false;
            // ScheduleChecking fills message and isSchedulewindow through ref. Inside a schedule
            // window the popup is shown and the rest of page setup is skipped, including the
            // header fix and focus handling below.
            WebCommon.ScheduleChecking(ref message, ref isSchedulewindow);
            if (isSchedulewindow)
            {
                lblschedulemessage.Text = message;
                mpschedule.Show();
                return;
            }

            // Order matters: the status cookie is read first so its popup shows with the page, the
            // grid is rebuilt by Loaddata, and DefaultCheckForStock sets the stock hidden fields
            // and column visibility after the grid exists.
            checkOrderStatusInCookies();
            LovColumns();
            Loaddata();
            DefaultCheckForStock();
        }

        // Called on each request because the header section must be set again whenever the grid is
        // rebuilt from view state.
        FixedGridviewHeader();
        // Unless the quantity column format setting is "2", focus goes back to a quantity box that
        // failed the stock check; txtQuantity_TextChanged stores that row index in hfqtyfocusid.
        if (!hfWODisplayFormatOfQtyColumninLOV.Value.Equals("2"))
        {
            if (hfqtyfocusid.Value.ToString() != "")
            {
                try
                {
                    // The index comes from a hidden field; if it no longer matches a grid row, the
                    // exception is logged and focus is not moved.
                    DataTable dt = (DataTable)Session["CurrentTable"];
                    if (dt.Rows.Count > 0)
                    {
                        TextBox txtquantity = (TextBox)gvProducts.Rows[int.Parse(hfqtyfocusid.Value)].Cells[4].FindControl("txtquantity");
                        txtquantity.Focus();
                        txtquantity.Attributes.Add("onfocus", "this.select()");
                    }
                    else
                    {
                        // With an empty draft the stored index is cleared, so later requests do
                        // not try to focus a row that no longer exists.
                        hfqtyfocusid.Value = "";
                    }
                }
                catch (Exception ex)
                {
                    Log.writeLog(ex);
                }
            }
            else
            {
                textfocus();
            }
        }
        else
        {
            textfocus();
        }
    }

    /// <summary>
    /// Picks where the cursor goes: first the row marked by the minimum-quantity popup, then the
    /// product box once a customer is loaded, otherwise the customer box.
    /// </summary>
    private void textfocus()
    {

        // Commas are removed before the emptiness test, so a value made only of commas counts as
        // empty.
        if (hfprodminqtyvalidation.Value.ToString().Replace(",", "") != "")
        {
            TextBox txtquantity = (TextBox)gvProducts.Rows[int.Parse(hfprodminqtyvalidation.Value)].Cells[4].FindControl("txtquantity");
            txtquantity.Focus();
            txtquantity.Attributes.Add("onfocus", "this.select()");
        }
        else
        {
            // getCustData sets hfcustid to "0" after a customer loads, so any non-empty value here
            // means product entry can begin.
            if (hfcustid.Value.Length > 0)
            {
                Product.Focus();
            }
            else
            {
                Customer.Focus();
            }
        }
    }

    #endregion
    #region Methods
    /// <summary>
    /// Sets panel and label visibility by user type, then rebuilds the draft grid from cookies or
    /// the database, and finally clears the product entry boxes.
    /// </summary>
    private void Loaddata()
    {
        BindCustomer();

        if (Session["UserID"] != null && Session["uType"] != null)
        {
            string OSShowonlystockvalue;

            // FirstOrDefault gives null when the setting is missing; only the exact value "1"
            // shows the stock-order labels for user types other than C, R and RC.
            OSShowonlystockvalue = db.configurations.Where(a => a.Conf_name == "WOShowonlystockvalue").Select(a => a.conf_value).FirstOrDefault();


            customerosinfo.Visible = false;
            btnShowCustInfo.Visible = false;
            // A customer login (C) sees its own account panel, loaded at once from its UserID. R
            // and RC logins always see the stock-order labels; other types depend on the setting
            // read above.
            if (Session["uType"].ToString() == "C")
            {
                btnShowCustInfo.Visible = true;
                customerosinfo.Visible = true;
                lblstockorder.Visible = false;
                lblstockorder1.Visible = false;
                getCustData();
                btnViewData.Visible = false;
            }
            else if (Session["uType"].ToString() == "R")
            {
                lblstockorder.Visible = true;
                lblstockorder1.Visible = true;
            }
            else if (Session["uType"].ToString() == "RC")
            {
                lblstockorder.Visible = true;
                lblstockorder1.Visible = true;
            }
            else if (OSShowonlystockvalue == "1")
            {
                lblstockorder.Visible = true;
                lblstockorder1.Visible = true;
            }
            else
            {
                lblstockorder.Visible = false;
                lblstockorder1.Visible = false;
            }

        }

        if (Session["uType"].ToString() != "C")
        {
            cookiesDataLoadInGrid();
        }
        else
        {
             cookiesDataLoadInGrid();
        }
        // cookiesDataLoadInGrid fills these boxes while replaying each saved line, so they are
        // cleared afterwards to leave the entry row blank.
        txtProductCode.Text = string.Empty;
        Product.Text = string.Empty;
        txtQuantity.Text = string.Empty;
    }
    /// <summary>
    /// Reads the status cookie left by the last placement. A valid value has exactly five
    /// '~'-separated parts: part 0 is the sequence number, part 1 the order number, part 2
    /// "success" or "failed", and part 3 a message. Each branch rewrites the cookie, so the message
    /// appears only once.
    /// </summary>
    private void checkOrderStatusInCookies()
    {
        string[] orderStatusArray = null;
        _placeOrderStatusCookie = Request.Cookies[cookiesNameSetting.placedOrderStatusCookieName];
        if (_placeOrderStatusCookie != null && _placeOrderStatusCookie.Value != "" && !String.IsNullOrEmpty(_placeOrderStatusCookie.Value) && _placeOrderStatusCookie.Value != "null")
        {
            // For example "0~345~Success~~" splits into five parts (trailing empty parts count)
            // and leads to the success message for order 345.
            orderStatusArray = _placeOrderStatusCookie.Value.Split('~');
        }
        WebPlaceOrder orderPlace = new WebPlaceOrder();
        string infomessage = string.Empty;
        bool status = false;
        if (orderStatusArray != null)
        {
            if (orderStatusArray.Length.Equals(5))
            {
                // On success the state goes back to start with every number zeroed, so the next
                // order begins fresh.
                if (orderStatusArray[2].ToLower().Equals("success"))
                {
                    infomessage = "Order placed successfully. Your Order Number is " + orderStatusArray[1] + ".";
                    status = true;
                    pageCommonVariable.orderStatus = WebCommon.orderStatusLevel.start;
                    pageCommonVariable.orderSeqNo = 0;
                    pageCommonVariable.OrderNo = 0;
                    pageCommonVariable.companyid = 0;
                    orderPlace.SavePleaceOrderStatusCookies(ref pageCommonVariable.orderStatus, ref pageCommonVariable.orderSeqNo, ref pageCommonVariable.OrderNo, ref pageCommonVariable.companyid, "");
                    _placeOrderStatusCookie = orderPlace.placeOrderStatusCookie;
                    Response.Cookies.Add(_placeOrderStatusCookie);
                }
                else if (orderStatusArray[2].ToLower().Equals("failed") && !orderStatusArray[3].Trim().Equals(""))
                {
                    pageCommonVariable.orderSeqNo = 0;
                    // TryParse leaves 0 when part 0 is not a number.
                    long.TryParse(orderStatusArray[0].ToString(), out pageCommonVariable.orderSeqNo);
                    if (orderStatusArray[3].Trim().Equals("") && pageCommonVariable.orderSeqNo > 0)
                    {
                        infomessage = "Unsaved order items loaded. Temp Order Number is " + pageCommonVariable.orderSeqNo;
                    }
                    else
                    {
                        infomessage = orderStatusArray[3];
                    }
                    status = false;
                    pageCommonVariable.orderStatus = WebCommon.orderStatusLevel.neworder;
                    pageCommonVariable.OrderNo = 0;
                    orderPlace.SavePleaceOrderStatusCookies(ref pageCommonVariable.orderStatus, ref pageCommonVariable.orderSeqNo, ref pageCommonVariable.OrderNo, ref pageCommonVariable.companyid, "");
                    _placeOrderStatusCookie = orderPlace.placeOrderStatusCookie;
                    Response.Cookies.Add(_placeOrderStatusCookie);
                }
                else
                {
                    // Any other status text, and a cookie with other than five parts, resets to
                    // start just like the success case but without a message.
                    pageCommonVariable.orderStatus = WebCommon.orderStatusLevel.start;
                    pageCommonVariable.orderSeqNo = 0;
                    pageCommonVariable.OrderNo = 0;
                    pageCommonVariable.companyid = 0;
                    orderPlace.SavePleaceOrderStatusCookies(ref pageCommonVariable.orderStatus, ref pageCommonVariable.orderSeqNo, ref pageCommonVariable.OrderNo, ref pageCommonVariable.companyid, "");
                    _placeOrderStatusCookie = orderPlace.placeOrderStatusCookie;
                    Response.Cookies.Add(_placeOrderStatusCookie);
                }
            }
            else
            {
                pageCommonVariable.orderStatus = WebCommon.orderStatusLevel.start;
                pageCommonVariable.orderSeqNo = 0;
                pageCommonVariable.OrderNo = 0;
                pageCommonVariable.companyid = 0;
                orderPlace.SavePleaceOrderStatusCookies(ref pageCommonVariable.orderStatus, ref pageCommonVariable.orderSeqNo, ref pageCommonVariable.OrderNo, ref pageCommonVariable.companyid, "");
                _placeOrderStatusCookie = orderPlace.placeOrderStatusCookie;
                Response.Cookies.Add(_placeOrderStatusCookie);
            }
        }
        else
        {
            pageCommonVariable.orderStatus = WebCommon.orderStatusLevel.start;
            pageCommonVariable.orderSeqNo = 0;
            pageCommonVariable.OrderNo = 0;
            pageCommonVariable.companyid = 0;
            orderPlace.SavePleaceOrderStatusCookies(ref pageCommonVariable.orderStatus, ref pageCommonVariable.orderSeqNo, ref pageCommonVariable.OrderNo, ref pageCommonVariable.companyid, "");
            _placeOrderStatusCookie = orderPlace.placeOrderStatusCookie;
            Response.Cookies.Add(_placeOrderStatusCookie);
        }
        // The popup appears only when one of the branches above produced text.
        if (infomessage.Length > 0)
        {
            SaveMessageInfo(infomessage, status);
        }
    }
    /// <summary>
    /// Rebuilds the draft from the draft cookie or, failing that, from the cookies_data row saved
    /// for this login. Saved lines hold only product codes and quantities; current product data is
    /// fetched again and each line is replayed through AddRowWithData. Any exception leaves an
    /// empty grid.
    /// </summary>
    private void cookiesDataLoadInGrid()
    {
        try
        {
            string value = "";

            btnExpDelete.Visible = false;
            HttpCookie Cookie = new HttpCookie(cookiesNameSetting.cookieName);
            Cookie = HttpContext.Current.Request.Cookies[cookiesNameSetting.cookieName];

            // Same guard as for the auth cookie: a missing cookie, an empty value or the text
            // "null" leaves value empty.
            if (Cookie != null && Cookie.Value != "" && !String.IsNullOrEmpty(Cookie.Value) && Cookie.Value != "null")
            {
                value = Cookie.Value;

            }
            // Session["isactive"] must be set; it is compared case-insensitively with "false", and
            // an inactive account gets no grid at all.
            string custstatus = Session["isactive"].ToString().ToLower();
            if (custstatus.Equals("false"))
            {
                MessageBox("Access denied. Please contact distributor.");
                return;
            }

            // "[]" is an empty JSON array, so it is treated like a missing cookie and triggers the
            // database fallback.
            if (value.Equals("") || value.Equals("[]"))
            {
                if (Session["UserID"] != null)
                {
                    try
                    {
                        string CustCode = Session["UserID"].ToString();
                        int loginId = 0;
                        // A non-numeric UserID leaves loginId at 0.
                        int.TryParse(CustCode, out loginId);

                        // If several rows come back, value ends up holding the last one. Each row
                        // also rewrites the customer-info cookie with a 20-day expiry; for
                        // customer logins that cookie is left blank.
                        DataTable dtValue = QueryExecuteObject.dataTable("select * from cookies_data where cd_loginid=" + loginId);
                        foreach (DataRow row in dtValue.Rows)
                        {
                            value = row["cd_detail_value"].ToString();
                            HttpCookie newCustInfoCookie = new HttpCookie(cookiesNameSetting.custoInfoCookieName);
                            newCustInfoCookie.Value = "";
                            if (Session["uType"].ToString() != "C")
                            {
                                newCustInfoCookie.Value = row["cd_header_value"].ToString();
                            }
                            newCustInfoCookie.Expires = DateTime.Now.AddDays(20);
                            Response.Cookies.Add(newCustInfoCookie);

                        }
                    }
                    catch (Exception ex)
                    {
                        Log.writeLog(ex);

                    }
                }
            }
            if (!value.Equals(""))
            {

                try
                {
                    // The return value is replaced on the next line, but the call still matters:
                    // it resets Session["CurrentTable"] and the grid to empty, and AddRowWithData
                    // then appends the replayed lines to that table.
                    DataTable dt = this.SetInitialRow();
                    dt = WebCommon.jsonToDataTable(value);
                    if ((dt.Rows.Count == 0) && (dt != null))
                    {
                        dt = this.SetInitialRow();
                    }
                    else
                    {

                        if (dt != null && dt.Rows.Count > 0)
                        {
                            string prodCodes = "";
                            foreach (DataRow pc in dt.Rows)
                            {
                                // Builds a comma list of the saved codes, for example codes 101
                                // and 205 give "101,205".
                                prodCodes += (prodCodes.Equals("") ? "" : ",") + pc["C"].ToString();
                            }
                            if (prodCodes.Length > 0)
                            {
                                int CompanyId = 0;

                                int.TryParse(Session["customercompanyid"] == null ? "0" : Session["customercompanyid"].ToString(), out CompanyId);
                                // Single quotes in the code list are doubled because the list is
                                // placed inside a quoted SQL literal.
                                string query = "usp_web_product_list " + hfWOProductLOVShowStockItemOnly.Value.ToString() + ",0,'', 0, 0,'" + prodCodes.Replace("'", "''") + "',1,-1";
                                DataTable dtproducts = QueryExecuteObject.dataTable(query);

                                // Inner join on product code, so saved codes the procedure does
                                // not return are dropped. Rows keep the order of the saved draft.
                                var result = from t1 in dt.AsEnumerable()
                                             join t2 in dtproducts.AsEnumerable()
                                             on t1["C"].ToString() equals t2["prod_code"].ToString()
                                             where t1["C"].ToString() == t2["prod_code"].ToString()
                                             select new
                                             {
                                                 Code = t1["C"],
                                                 Prod_Name = t2["prod_name"],
                                                 Prod_Rate = t2["Prod_Recent_SalRate"],
                                                 Prod_MRP = t2["prod_recent_mrp"],
                                                 Prod_Stock = t2["qty"],
                                                 Prod_Mfr = t2["prod_mfrshortname"],
                                                 Prod_Offer = t2["Offer"],
                                                 Prod_Tax = t2["tax"],
                                                 OrderQty = t1["Q"],
                                                 Prod_Comp = t2["Prod_CompanyID"],
                                                 Prod_expage = t2["prod_expiry_age"],
                                                 compname = t2["cmp_ShortName"],
                                                 prod_boxpk = t2["Prod_BoxPack"],
                                                 prod_Minbillqty = t2["Prod_minbillqty"]
                                             };
                                foreach (var item in result.ToList())
                                {
                                    // Rebuilds the 'φ' string in the positional layout
                                    // AddRowWithData reads: 0 code, 1 name, 2 rate, 3 MRP, 4
                                    // stock, 5 manufacturer, 6 offer, 7 tax, 8 company id, 9
                                    // expiry age, 10 company short name, 11 box pack, 12 minimum
                                    // bill quantity.
                                    txtProductCode.Text = item.Code + "φ" + item.Prod_Name + "φ" + item.Prod_Rate + "φ" + item.Prod_MRP + "φ" + item.Prod_Stock + "φ" + item.Prod_Mfr + "φ" + item.Prod_Offer + "φ" + item.Prod_Tax + "φ" + item.Prod_Comp + "φ" + item.Prod_expage + "φ" + item.compname + "φ" + item.prod_boxpk + "φ" + item.prod_Minbillqty;
                                    Product.Text = item.Prod_Name.ToString();
                                    txtQuantity.Text = item.OrderQty.ToString();

                                    // With the expiry rule on, the bulk expiry-delete button
                                    // appears once any restored line is within the allowed days;
                                    // for example with 30 allowed days, an age of 20 shows it.
                                    if (WebCommon.AllowExpiryDaysSA > 0 && WebCommon.WODontAllowdExpiryItem.Equals(1))
                                    {
                                        int ExpiryItemCount = 0;

                                        int.TryParse(item.Prod_expage.ToString(), out ExpiryItemCount);
                                        if (ExpiryItemCount <= WebCommon.AllowExpiryDaysSA)
                                        {
                                            btnExpDelete.Visible = true;
                                        }
                                    }
                                    // addNewItem false skips the expiry rejection, so near-expiry
                                    // lines already in the draft are restored rather than refused.
                                    AddRowWithData(false);
                                }

                                if (Session["uType"].ToString() != "C")
                                {
                                    // For non-customer logins, part 0 of the customer-info cookie
                                    // fills the code box and part 1 the name box.
                                    HttpCookie CustInfocookie = Request.Cookies[cookiesNameSetting.custoInfoCookieName];

                                    if (CustInfocookie.Value != "" && !String.IsNullOrEmpty(CustInfocookie.Value) && CustInfocookie.Value != "null")
                                    {
                                        txtCustomerCode.Text = CustInfocookie.Value.ToString().Split('~')[0].ToString();
                                        Customer.Text = CustInfocookie.Value.ToString().Split('~')[1].ToString();
                                    }
                                }
                                else
                                {
                                    btnViewData.Visible = false;
                                }
                                // After replay the draft is saved again with fresh data, the item
                                // limit is checked without an alert, and btnViewData_Click is
                                // called with null arguments to load the customer panel.
                                cookiessave(false);
                                checkMaximumItemAllowed(true, true);
                                btnViewData_Click(null, null);
                            }
                        }
                    }
                }
                catch
                {
                    // A parse or query failure leaves an empty draft instead of a partly built
                    // one.
                    SetInitialRow();
                }
            }
            else
            {
                SetInitialRow();
            }
        }
        catch
        {
            SetInitialRow();
        }
    }
    /// <summary>
    /// Colors each line's product name after binding: red when the expiry rule is on and the expiry
    /// age is within the allowed days, black otherwise. For example with 30 allowed days, 12 is red
    /// and 45 is black. The age label must hold an integer or int.Parse throws.
    /// </summary>
    protected void gvProducts_DataBound(object sender, EventArgs e)
    {
        for (int r = 0; r <= gvProducts.Rows.Count - 1; r++)
        {
            Label lblexpage = (Label)gvProducts.Rows[r].FindControl("lblExpage");
            Label lblProductName = (Label)gvProducts.Rows[r].FindControl("lblProductName");
            int iLevel = int.Parse(lblexpage.Text);
            if (iLevel <= WebCommon.AllowExpiryDaysSA && WebCommon.WODontAllowdExpiryItem.Equals(1))
            {
                gvProducts.Rows[r].Cells[1].BackColor = Color.White;
                lblProductName.ForeColor = Color.Red;
            }
            else
            {
                gvProducts.Rows[r].Cells[1].BackColor = Color.White;
                lblProductName.ForeColor = Color.Black;
            }
        }
    }
    /// <summary>
    /// hfcustid is "0" once getCustData has loaded a customer, so that case reloads and shows the
    /// customer panel; any other value hides it.
    /// </summary>
    protected void btnViewData_Click(object sender, EventArgs e)
    {
        if (hfcustid.Value.Equals("0"))
        {
            CustinfoControl(true);
            getCustData();
        }
        else
        {
            CustinfoControl(false);
        }
    }
    private void CustinfoControl(bool status)
    {
        btnShowCustInfo.Visible = status;
        customerosinfo.Visible = status;
    }

    /// <summary>
    /// Loads the account panel for a customer: a customer login uses its own UserId, other logins
    /// use the code typed in txtCustomerCode. It sets Session["customerselected"] to "1" only when
    /// a row is found; product entry is refused while it is "0".
    /// </summary>
    private void getCustData()
    {
        
        DataTable custdt = new DataTable();

        Session["customerselected"] = "0";
        string Utype = Session["uType"].ToString();

        string cutinfoval=                        Utype.ToLower().Equals("c") ? Session["UserId"].ToString() : txtCustomerCode.Text;

        long custCode = 0;
        // A non-numeric code leaves custCode at 0 and the procedure is called with 0.
        long.TryParse(cutinfoval, out custCode);
        custdt = QueryExecuteObject.dataTable("exec usp_customer_detail " + custCode);

        if (custdt.Rows.Count > 0)
        {
            Session["customerselected"] = "1";
            lblAddress.Text = custdt.Rows[0]["Cus_Street"].ToString();
           
            lblCompanyID.Text = custdt.Rows[0]["Cus_CompanyID"].ToString();
            lblcompany.Text = custdt.Rows[0]["cmp_name"].ToString();
            // Company id and manufacturer code are kept in the session for later requests;
            // cookiesDataLoadInGrid reads customercompanyid.
            Session["customercompanyid"] = lblCompanyID.Text;
            Session["customermfrcode"] = custdt.Rows[0]["cus_mfrcode"].ToString();
            lblArea.Text = custdt.Rows[0]["Cus_Address"].ToString();
            lblMobile.Text = custdt.Rows[0]["Cus_Mobile"].ToString();
            // Formats the outstanding amount with at least one integer digit and two decimals, for
            // example 1234.5 becomes "1234.50"; an empty or non-numeric value throws.
            lblOutStandingAmt.Text = Convert.ToDouble(custdt.Rows[0]["Cus_outstand_amount"].ToString()).ToString("#0.00");
            lblBillCount.Text = custdt.Rows[0]["Cus_outstand_bill_count"].ToString();
            lblSalesMan.Text = custdt.Rows[0]["rep_name"].ToString();
            lblTotalQty.Text = "N/A";
            lblPlace.Text = custdt.Rows[0]["Cus_Place"].ToString();
            lblPincode.Text = custdt.Rows[0]["Cus_Pin"].ToString();
            lblOSAmt.Text = lblOutStandingAmt.Text;
            lblBillCount1.Text = lblBillCount.Text;
            // "0" tells btnViewData_Click and textfocus that a customer is loaded.
            hfcustid.Value = "0";
            scrText(ref custdt);

          

        }
    }
    /// <summary>
    /// Applies the outstanding-amount setting and the credit-days alert for the customer row just
    /// loaded; dt must hold at least one row.
    /// </summary>
    private void scrText(ref DataTable dt)
    {
        try
        {
            string flg;
            flg = db.configurations.Where(a => a.Conf_name == "WOShowOSAmountInOrderPage").Select(a => a.conf_value).FirstOrDefault();
            // A missing or blank setting counts as "1", values above 1 are cut to 1, and a
            // non-numeric value becomes 0. For example "5" keeps the panels visible, while "0"
            // hides them for customer logins.
            flg = flg == null ? "1" : (flg.Trim().Equals("")) ? "1" : flg.Trim();
            int flgval = 0;
            int.TryParse(flg, out flgval);
            flgval = flgval > 1 ? 1 : flgval;
            if (flgval.Equals(0) && Session["uType"].ToString() == "C")
            {
                customerosinfo.Visible = false;
                osview.Visible = false;
                billnoview.Visible = false;
            }
        }
        catch (Exception)
        {
        }

        // With the alert setting at 0, the credit-days check is skipped.
        if (WebCommon.WOShowalertMsg.Equals(0))
        {
            return;


        }

        int crdays = 0;
        // Positive when mincrdayscount is larger than Cus_CrDays; for example 45 and 30 give 15,
        // which shows the label and the popup.
        crdays = Convert.ToInt32(dt.Rows[0]["mincrdayscount"].ToString()) - Convert.ToInt32(dt.Rows[0]["Cus_CrDays"].ToString());

        lblCustomerInfoMessage.Text = crdays > 0 ? "Credit Days Exceeded." : "";
        if (crdays > 0)
        {
            lblCustomerInfoMessage.Text = "Credit Days Exceeded";
            lblCustomerInfoMessage.Visible = true;
        }
        if (crdays > 0)
        {
            MessageBox("Credit Days Exceeded.");
        }
    }
    /// <summary>
    /// Opens the delete-all confirmation popup and moves focus to its clear button after 100 ms.
    /// </summary>
    protected void DeleteRecord(object sender, EventArgs e)
    {
        msgpopup.Show();
        ScriptManager.RegisterStartupScript(this,
                    this.GetType(),
                    "FocusScript",
                    "setTimeout(function(){$get('" + btnclear.ClientID + "').focus();}, 100);",
        true);
    }


    /// <summary>
    /// Shows the confirmation text through DisplayError with failed true, so it lands in lblPassErr
    /// and the client ShowPopup function is called.
    /// </summary>
    protected void DeleteExpRecord(object sender, EventArgs e)
    {
        DisplayError("Do you want to Delete this all Record", true);
    }


    /// <summary>
    /// Confirmed delete-all: removes every line, hides the cart button and closes the popup.
    /// </summary>
    protected void DeleteModelRecord(object sender, EventArgs e)
    {

        deleteRow(false);
        btncart.Visible = false;
        msgpopup.Hide();

    }

    /// <summary>
    /// Confirmed expiry delete: removes only lines within the allowed expiry days.
    /// </summary>
    protected void DeleteModelExpRecord(object sender, EventArgs e)
    {
        deleteRow(true);
        btncart.Visible = false;
    }
    /// <summary>
    /// Removes grid lines one at a time. GridView.DeleteRow raises the grid's RowDeleting event,
    /// and the scan restarts from index 0 after each deletion because indexes change once the grid
    /// is rebound. It stops when a full pass deletes nothing.
    /// </summary>
    private void deleteRow(bool deleteExpiryItem)
    {


        bool rowDeleted = true;
        while (rowDeleted)
        {
            rowDeleted = false;
            for (int i = 0; i < gvProducts.Rows.Count; i++)
            {
                bool skipProcess = true;
                // In expiry mode a line is kept only when its age is above the allowed days; for
                // example with 30 allowed days, age 10 is deleted and age 60 kept. If the expiry
                // rule is off, every line is deleted even in expiry mode.
                if (deleteExpiryItem)
                {
                    if (WebCommon.AllowExpiryDaysSA > 0 && WebCommon.WODontAllowdExpiryItem.Equals(1))
                    {
                        int ExpiryItemCount = 0;
                        Label lblexpage = (Label)gvProducts.Rows[i].FindControl("lblExpage");
                        int.TryParse(lblexpage.Text, out ExpiryItemCount);

                        if (WebCommon.AllowExpiryDaysSA < ExpiryItemCount)
                        {
                            skipProcess = false;
                        }
                    }
                }

                if (skipProcess)
                {
                    gvProducts.DeleteRow(i);
                    rowDeleted = true;
                    break;
                }

            }

        }
        // When nothing is left, the expiry delete is handled like a full delete so totals and
        // buttons are reset too.
        if (gvProducts.Rows.Count.Equals(0))
        {
            deleteExpiryItem = false;
        }
        if (!deleteExpiryItem)
        {
            SetInitialRow();

            //to delete the cart
            lblOrderValue.Text = "0.00";
            lblstockorder.Text = "0";
            IblTotalItem.Text = "0";
            IblTotalQty.Text = "0.00";
            btnPlaceOrder.Visible = false;
            btnDelete.Visible = false;
            btnExpDelete.Visible = false;
        }

        // The draft cookie is saved with addcart true and the order status is reset to start with
        // all numbers zeroed.
        btnExpDelete.Visible = false;
        cookiessave(true);

        WebPlaceOrder orderPlace = new WebPlaceOrder();

        pageCommonVariable.orderStatus = WebCommon.orderStatusLevel.start;
        pageCommonVariable.orderSeqNo = 0;
        pageCommonVariable.OrderNo = 0;
        pageCommonVariable.companyid = 0;
        orderPlace.SavePleaceOrderStatusCookies(ref pageCommonVariable.orderStatus, ref pageCommonVariable.orderSeqNo, ref pageCommonVariable.OrderNo, ref pageCommonVariable.companyid, "");
        _placeOrderStatusCookie = orderPlace.placeOrderStatusCookie;
        Response.Cookies.Add(_placeOrderStatusCookie);

    }
    /// <summary>
    /// Redirecting makes a fresh GET, so Page_Load runs its first-load path again.
    /// </summary>
    protected void Refresh_Click(object sender, EventArgs e)
    {
        Response.Redirect("OrderPage.aspx");
    }

    /// <summary>
    /// Runs the active-customer query; errors are logged and shown in the error popup.
    /// </summary>
    private void BindCustomer()
    {
        try
        {
            QueryExecuteObject.dataTable("Select Cus_Name, Cus_Mobile, Cus_Place, Cus_Code " +
                                                "from customer_master where cus_activemode = 1 order by Cus_Name");
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
            DisplayError(ex.Message, true);
        }
    }
    /// <summary>
    /// The CusID argument is replaced by the number in txtCustomerCode; a non-numeric code throws
    /// and is logged and shown. For each row it joins address, place and mobile with "&lt;/br&gt;",
    /// skipping empty parts.
    /// </summary>
    public void GetCustomerData(int CusID)
    {
        try
        {

            SqlConnection Myconnection = new SqlConnection(WebConfigINI.DatabaseConnetion(WebConfigINI.SectionName.Database));
            Myconnection.Open();
            SqlCommand Mycommand = new SqlCommand("getCustomerMasterData_WO", Myconnection);
            Mycommand.CommandType = CommandType.StoredProcedure;
            CusID = Convert.ToInt32(txtCustomerCode.Text);
            Mycommand.Parameters.Add(new SqlParameter("@CustId", Convert.ToInt32(CusID)));
            Mycommand.Parameters.Add(new SqlParameter("@custtimestamp", Convert.ToInt64("0")));
            if (Myconnection.State != ConnectionState.Open)
                Myconnection.Open();

            using (var reader = Mycommand.ExecuteReader())
            {
                while (reader.Read())
                {
                    string CusAddress = "";

                    if (reader["cus_address"].ToString() != "")
                    {
                        CusAddress = CusAddress + reader["cus_address"].ToString() + "</br>";
                    }
                    if (reader["cus_place"].ToString() != "")
                    {
                        CusAddress = CusAddress + reader["cus_place"].ToString() + "</br>";
                    }
                    if (reader["cus_mobile"].ToString() != "")
                    {
                        CusAddress = CusAddress + reader["cus_mobile"].ToString() + "</br>";
                    }
                }
            }

            if(Myconnection.State!= ConnectionState.Closed)
                Myconnection.Close();

        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
            DisplayError(ex.Message, true);
        }
    }
    /// <summary>
    /// Runs the first-ten product query; errors are logged and shown.
    /// </summary>
    private void BindProduct()
    {
        try
        {
            QueryExecuteObject.dataTable("Select top 10 Prod_Code, Prod_Name " +
                                        "from Product_Master order by Prod_Name");
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
            DisplayError(ex.Message, true);
        }
    }
    /// <summary>
    /// Defines the draft table's columns and installs an empty table in the session and the grid,
    /// so calling it resets the draft. Later Compute filters such as "stock&gt;0" and "CompanyId="
    /// rely on the case-insensitive lookup of these column names. Returns null if anything fails.
    /// </summary>
    private DataTable SetInitialRow()
    {
        try
        {
            DataTable dt = new DataTable();
            dt.Columns.Add(new DataColumn("Row_Number", typeof(int)));
            dt.Columns.Add(new DataColumn("Product_Code", typeof(string)));
            dt.Columns.Add(new DataColumn("Product_Name", typeof(string)));
            dt.Columns.Add(new DataColumn("Quantity", typeof(decimal)));
            dt.Columns.Add(new DataColumn("Free", typeof(string)));
            dt.Columns.Add(new DataColumn("Offer", typeof(string)));
            dt.Columns.Add(new DataColumn("Price", typeof(decimal)));
            dt.Columns.Add(new DataColumn("MRP", typeof(decimal)));
            dt.Columns.Add(new DataColumn("Total", typeof(decimal)));
            dt.Columns.Add(new DataColumn("Tax", typeof(string)));
            dt.Columns.Add(new DataColumn("CompanyID", typeof(string)));
            dt.Columns.Add(new DataColumn("Stock", typeof(decimal)));
            dt.Columns.Add(new DataColumn("prod_expiry_age", typeof(string)));
            dt.Columns.Add(new DataColumn("CmpShortName", typeof(string)));
            dt.Columns.Add(new DataColumn("Boxpk", typeof(string)));
            dt.Columns.Add(new DataColumn("Prod_minbillqty", typeof(string)));
            dt.Columns.Add(new DataColumn("ConfigQty", typeof(string)));
            dt.Columns.Add(new DataColumn("MFR", typeof(string)));
            Session["CurrentTable"] = dt;

            gvProducts.DataSource = dt;
            gvProducts.DataBind();
            return dt;
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
            DisplayError(ex.Message, true);
            return null;
        }
    }
    /// <summary>
    /// Checks, in order: account active, product name given, quantity at least 1, price non-zero,
    /// and expiry (new items only). It then appends the line to the session table, or only moves
    /// focus if the code is already there, recomputes totals and rebinds. Returns false on any
    /// failed check or exception.
    /// </summary>
    private bool AddRowWithData(bool addNewItem)
    {
        try
        {
            lblError.Text = "";
            string cust_active_status = Session["isactive"].ToString().ToLower();
            if (cust_active_status.Equals("false"))
            {
                MessageBox("Access denied. Please contact distributor.");
                return false;
            }

            if (Product.Text.Trim().Replace(" ", "").Equals(""))
            {
                MessageBox("Please select the product name.");
                return false;
            }
            int iOrderQty = 0;
            // TryParse gives 0 for text like "2.5" or "", which the next check rejects.
            int.TryParse(txtQuantity.Text, out iOrderQty);

            if (iOrderQty < 1)
            {
                MessageBox("Please enter the quantity value greaterthan zero.");
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "myScript", "document.getElementById('" + txtQuantity.ClientID + "').value = '';", true);
                txtQuantity.Focus();
                return false;
            }

            string[] Items = txtProductCode.Text.Split('φ');
            int Code = Convert.ToInt32(Items[0]);
            // Line value before tax is quantity times rate (part 2); for example 3 × 12.50 =
            // 37.50.
            decimal price = Convert.ToDecimal(iOrderQty) * Convert.ToDecimal(Items[2]);

            // A zero price is refused only while sale rates are shown (WODontShowSaleRate 0).
            if (price <= 0 && WebCommon.WODontShowSaleRate.Equals(0))
            {
                MessageBox("Unable to add row, Due to price value is zero.");
                Product.Text = "";
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "myScript", "document.getElementById('" + Product.ClientID + "').value = '';", true);
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "myScript", "document.getElementById('" + txtQuantity.ClientID + "').value = '';", true);
                txtQuantity.Focus();
                return false;
            }



            if (WebCommon.AllowExpiryDaysSA > 0 && WebCommon.WODontAllowdExpiryItem.Equals(1))
            {
                if (addNewItem)
                {
                    int ExpiryItemCount = 0;
                    // Part 9 is the expiry age in days. For example with 30 allowed days, age 25
                    // gives "… expiry with in 25 days …" and age -3 gives "… expiry.".
                    int.TryParse(Items[9], out ExpiryItemCount);
                    if (ExpiryItemCount <= WebCommon.AllowExpiryDaysSA)
                    {
                        string message = Items[1] + " expiry with in " + ExpiryItemCount + " days. Item allow only more than " + WebCommon.AllowExpiryDaysSA + " days.";
                        if (ExpiryItemCount < 0)
                        {
                            message = Items[1] + " expiry.";
                        }
                        MessageBox(message.ToString());
                        txtProductCode.Focus();
                        return false;
                    }
                }
            }

            if (Session["CurrentTable"] != null)
            {
                DataTable dt = (DataTable)Session["CurrentTable"];

                // Code is an int, so the filter text never holds a quote.
                DataRow[] drs = dt.Select("Product_Code='" + Code.ToString() + "'");


                int xTotalRecord = drs.Length;
                if (xTotalRecord.Equals(0))
                {
                    //maximum product check
                    if (!checkMaximumItemAllowed(false, false))
                    {
                        return false;
                    }


                    // Row_Number is the count plus one, so lines are numbered 1..n in the order
                    // they were added; descending display and row lookups depend on this
                    // numbering.
                    int RowNumber = dt.Rows.Count;
                    DataRow dr = null;
                    dr = dt.NewRow();
                    dr["Row_Number"] = RowNumber + 1;
                    dr["Product_Code"] = Code;
                    dr["Product_Name"] = Items[1];
                    dr["Quantity"] = iOrderQty; ;
                    dr["Free"] = "0";
                    dr["MRP"] = Items[3];
                    dr["Price"] = Items[2];
                    // Total adds tax percent to the line value, rounded to 2 places; for example
                    // 37.50 with tax 12 gives 37.50 + 4.50 = 42.00.
                    dr["Total"] = Math.Round(price + (price * Convert.ToDecimal(Items[7]) / 100), 2);
                    dr["Tax"] = Items[7];
                    // The text "NA" is removed from the offer so lines with no offer show blank.
                    dr["Offer"] = Items[6].Replace("NA", "");
                    dr["CompanyID"] = Items[8];
                    dr["Stock"] = Items[4];
                    dr["prod_expiry_age"] = Items[9];
                    dr["CmpShortName"] = Items[10];
                    dr["Boxpk"] = Items[11];
                    dr["Prod_minbillqty"] = Items[12];
                    dt.Rows.Add(dr);
                    // Focus target: in ascending mode the new line's index; in descending mode 0,
                    // because the newest line is shown first.
                    hfFocusid.Value = WebCommon.WOCProductEntryDescending_1.Equals(0) ? dt.Rows.IndexOf(dr).ToString() : "0";
                }
                else
                {
                    // A product already in the draft is not added again and its quantity is not
                    // changed; only focus moves to its line.
                    if (WebCommon.WOCProductEntryDescending_1.Equals(0))
                    {
                        hfFocusid.Value = dt.Rows.IndexOf(drs[0]).ToString();
                    }
                    else
                    {
                        int rowcount = int.Parse(drs[0]["Row_Number"].ToString());
                        // In descending mode the grid position is count minus Row_Number; for
                        // example with 5 lines, Row_Number 2 sits at grid index 3.
                        hfFocusid.Value = (dt.Rows.Count - rowcount).ToString();
                    }

                }
                dt.AcceptChanges();
                Session["CurrentTable"] = dt;

                if (dt.Rows.Count > 0)
                {
                    lblOrderValue.Text = (Convert.ToDecimal(dt.Compute("Sum(Total)", ""))).ToString();
                    // The stock-order figure sums Total only over lines whose Stock is above 0.
                    lblstockorder.Text = dt.Compute("Sum(Total)", "stock>0").ToString();
                    IblTotalItem.Text = dt.Rows.Count.ToString();
                    IblTotalQty.Text = dt.Compute("sum(Quantity)", "").ToString();

                }
                // Place-order, cart and delete buttons show when sale rates are hidden or the
                // order value is positive.
                if (WebCommon.WODontShowSaleRate.Equals(1))
                {
                    btnPlaceOrder.Visible = true;
                    btncart.Visible = true;
                    btnDelete.Visible = true;
                }
                else if (Decimal.Parse(lblOrderValue.Text) > 0)
                {
                    btnPlaceOrder.Visible = true;
                    btncart.Visible = true;
                    btnDelete.Visible = true;
                }
                else
                {
                    btnPlaceOrder.Visible = false;
                    btncart.Visible = false;
                    btnDelete.Visible = false;
                }

                if (WebCommon.WOCProductEntryDescending_1.Equals(1))
                {
                    // Binding a DataTable goes through its DefaultView, so this sort puts the
                    // newest line at the top of the grid without reordering the session table.
                    dt.DefaultView.Sort = "Row_Number Desc";
                }



                gvProducts.DataSource = dt;
                gvProducts.DataBind();
                //fix header
                gvProducts.UseAccessibleHeader = true;
                // Puts the header row in a thead section so the fixed-header styling applies.
                gvProducts.HeaderRow.TableSection = TableRowSection.TableHeader;
                return true;
            }
            else
            {
                MessageBox("**Session Expired..");
                return false;
            }

        }
        catch (Exception)
        {
            return false;
        }
    }
    /// <summary>
    /// Copies code, name, quantity and free values from the session table into each grid row's
    /// controls, writing to a label when the template has one and to a textbox otherwise. Grid rows
    /// are matched to table rows by position.
    /// </summary>
    private void SetPreviousData()
    {
        try
        {
            int rowIndex = 0;
            if (Session["CurrentTable"] != null)
            {
                DataTable dt = (DataTable)Session["CurrentTable"];
                if (dt.Rows.Count > 0)
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        Label lblProductCode = (Label)gvProducts.Rows[rowIndex].Cells[1].FindControl("lblProductCode");
                        Label lblProductName = (Label)gvProducts.Rows[rowIndex].Cells[1].FindControl("lblProductName");
                        lblProductCode.Text = dt.Rows[i]["Product_Code"].ToString();
                        lblProductName.Text = dt.Rows[i]["Product_Name"].ToString();
                        Label lblQuantity = (Label)gvProducts.Rows[rowIndex].Cells[2].FindControl("lblQuantity");
                        if (lblQuantity == null)
                        {
                            TextBox txtQuantity = (TextBox)gvProducts.Rows[rowIndex].Cells[2].FindControl("txtQuantity");
                            txtQuantity.Text = dt.Rows[i]["Quantity"].ToString();
                        }
                        else
                        {
                            lblQuantity.Text = dt.Rows[i]["Quantity"].ToString();
                        }
                        Label lblfree = (Label)gvProducts.Rows[rowIndex].Cells[3].FindControl("lblFree");
                        if (lblfree == null)
                        {
                            TextBox txtFree = (TextBox)gvProducts.Rows[rowIndex].Cells[3].FindControl("txtFree");
                            txtFree.Text = dt.Rows[i]["Free"].ToString();
                        }
                        else
                        {
                            lblfree.Text = dt.Rows[i]["Free"].ToString();
                        }
                        rowIndex++;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
            DisplayError(ex.Message, true);
        }
    }
    /// <summary>
    /// Enforces WebCommon.maxItemAllowed; 0 or less disables the check. Returns false whenever the
    /// limit is exceeded, and hides place-order while the grid holds more lines than allowed.
    /// </summary>
    private bool checkMaximumItemAllowed(bool cookiesItemLoad, bool dontShowAlert)
    {
        bool retValue = true;
        if (WebCommon.maxItemAllowed > 0)
        {
            int MaxRower = gvProducts.Rows.Count;
            if (!cookiesItemLoad)
            {
                // When adding, the new line is counted in advance; for example with a limit of 50
                // and 50 lines, 51 exceeds it and the add is refused.
                MaxRower = MaxRower + 1;
            }
            if (WebCommon.maxItemAllowed < MaxRower)
            {
                string message = "Please Save. Maximum " + WebCommon.maxItemAllowed + " items allowed for each order.";
                // When loading saved lines, the message asks the user to delete lines instead of
                // save; for example 52 restored lines with a limit of 50 hide place-order.
                if (cookiesItemLoad)
                {
                    message = "Maximum " + WebCommon.maxItemAllowed + " items allowed for each order. Please delete the above " + WebCommon.maxItemAllowed + " items.";
                }
                if (!dontShowAlert)
                {
                    ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('" + message + "')", true);
                }
                if (gvProducts.Rows.Count <= WebCommon.maxItemAllowed)
                {
                    btnPlaceOrder.Visible = true;
                }
                else
                {
                    btnPlaceOrder.Visible = false;
                }

                // Non-customer logins without a customer code also get a prompt to select one; the
                // result is false either way.
                if (Session["uType"].ToString() != "C" && txtCustomerCode.Text.Trim().Replace(" ", "").Equals(""))
                {
                    MessageBox("Please select the Customer.");
                    retValue = false;

                }
                else
                {
                    retValue = false;
                }
            }
            else
            {
                // Within the limit, place-order is enabled and shown once the grid has any line.
                if (gvProducts.Rows.Count > 0)
                {
                    btnPlaceOrder.Enabled = true;
                    btnPlaceOrder.Visible = true;
                    lblErrorMsg.Visible = false;
                }
            }
        }
        return retValue;
    }

    /// <summary>
    /// Clears the entry boxes both on the server and, through startup scripts with separate keys so
    /// each one runs, in the browser. Focus then goes to the customer box when ValidateCustomer is
    /// true, otherwise to the product box.
    /// </summary>
    private void clearInputBox(bool ValidateCustomer)
    {
        txtProductCode.Text = "";
        txtQuantity.Text = "";
        string focusScript = string.Format("javascript:document.getElementById('{0}').value='';", txtQuantity.ClientID);
        System.Web.UI.ScriptManager.RegisterStartupScript(this, typeof(System.String), "Qty", focusScript, true);
        string focusScript2 = string.Format("javascript:document.getElementById('{0}').value='';", txtProductCode.ClientID);
        System.Web.UI.ScriptManager.RegisterStartupScript(this, typeof(System.String), "Prod", focusScript2, true);
        string focusScript3 = string.Format("javascript:document.getElementById('{0}').value='';", Product.ClientID);
        System.Web.UI.ScriptManager.RegisterStartupScript(this, typeof(System.String), "ProdVal", focusScript3, true);
        if (ValidateCustomer)
        {
            string focusScript1 = string.Format("javascript:document.getElementById('{0}').value='';", Customer.ClientID);
            System.Web.UI.ScriptManager.RegisterStartupScript(this, typeof(System.String), "Customer", focusScript1, true);
            Customer.Focus();
        }
        else
        {
            Product.Focus();
        }
    }

    /// <summary>
    /// Adds the picked product. It needs a product name longer than one character, refuses zero
    /// stock when that setting is on, sets the quantity to the minimum bill quantity, requires a
    /// loaded customer, then adds, clears, saves the draft and focuses the new line's quantity. The
    /// button is disabled while this runs and re-enabled in finally.
    /// </summary>
    protected void btnAdd_Click(object sender, EventArgs e)
    {

        try
        {
            if (Product.Text.Length > 1)
            {
                string[] Items = txtProductCode.Text.Split('φ');
                // Check product stock is 0 before adding the product

                if (hfWODonotAllowZeroStock.Value.Equals("1"))
                {
                    int stock = 0;
                    // Part 4 is stock; with the zero-stock rule on, a stock of 0 or less, or
                    // non-numeric text, clears the entry and stops.
                    int.TryParse(Items[4].ToString(), out stock);
                    if (stock <= 0)
                    {
                        clearInputBox(false);
                        Product.Focus();
                        return;
                    }
                }

                // Part 12 is the minimum bill quantity; for example "6.00" sets quantity 6, while
                // "0" or "1" sets 1.
                int voutOrderQty = decimal.ToInt32(Convert.ToDecimal(Items[12].ToString()));
                txtQuantity.Text = voutOrderQty > 1 ? voutOrderQty.ToString() : "1";

                btnAdd.Enabled = false;

                // A missing flag is stored as "0", so the check below treats it as no customer.
                Session["customerselected"] = (Session["customerselected"] == null ? "0" : Session["customerselected"].ToString());
                if (Session["customerselected"].ToString().Equals("0"))
                {
                    btnPlaceOrder.Visible = false;
                    if (Session["uType"].ToString() == "C")
                    {
                        MessageBox("Customername not loaded.");
                    }
                    else
                    {
                        MessageBox("Please select the customer name.");
                    }
                    clearInputBox(true);
                    return;
                }
                else
                {
                    if (Customer.Text.Length == 0)
                    {
                        btnPlaceOrder.Visible = false;
                        MessageBox("Please select the customer name.");
                        clearInputBox(true);
                        return;
                    }
                }


                if (!AddRowWithData(true))
                {
                    return;
                }

                clearInputBox(false);

                cookiessave(false);

                // hfFocusid is set by AddRowWithData to the grid index of the new or existing
                // line.
                int retRowIndex = int.Parse(hfFocusid.Value);

                TextBox txtquantity = (TextBox)gvProducts.Rows[retRowIndex].Cells[4].FindControl("txtquantity");
                txtquantity.Focus();
                txtquantity.Attributes.Add("onfocus", "this.select()");
            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
        finally
        {
            btnAdd.Enabled = true;
        }

    }
    /// <summary>
    /// Writes the draft cookie and the customer-remarks cookie from the session table, user type,
    /// login id and customer boxes; addcart is passed to CookiesSave. Errors are only logged.
    /// </summary>
    private void cookiessave(bool addcart)
    {
        try
        {
            HttpCookie CustomerRemarks = null;
            object retdt = Session["CurrentTable"];
            object Utype = Session["uType"];
            object LoginId = Session["UserID"];
            WebPlaceOrder orderPlace = new WebPlaceOrder();
            orderPlace.CookiesSave(ref retdt, ref myCookie, ref CustomerRemarks, ref LoginId, ref Utype, txtCustomerCode.Text, Customer.Text, addcart);

            Response.Cookies.Add(myCookie);
            Response.Cookies.Add(CustomerRemarks);
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);

        }
    }
    protected void gvProducts_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        try
        {
            int rowIndex = Convert.ToInt32(e.RowIndex);
            DataTable dt = (DataTable)Session["CurrentTable"];

            if (WebCommon.WOCProductEntryDescending_1.Equals(1) && dt.Rows.Count > 0)
            {
                dt = dt.AsEnumerable().OrderByDescending(s => s.Field<int>("Row_Number")).CopyToDataTable();
            }
            // Delete followed by AcceptChanges removes the row from the table instead of leaving
            // it marked as deleted.
            if (dt.Rows.Count > 0)
                dt.Rows[rowIndex].Delete();

            dt.AcceptChanges();

            if (WebCommon.WOCProductEntryDescending_1.Equals(1) && dt.Rows.Count > 0)
            {
                dt = dt.AsEnumerable().OrderBy(s => s.Field<int>("Row_Number")).CopyToDataTable();
            }

            int n;
            // Renumbering keeps Row_Number equal to table position plus one, which
            // txtQuantity_TextChanged and the descending lookups rely on.
            for (n = 0; n < dt.Rows.Count; n++)
            {
                dt.Rows[n]["Row_Number"] = n + 1;
            }

            dt.AcceptChanges();
            Session["CurrentTable"] = dt;

            if (dt.Rows.Count > 0)
            {

                lblOrderValue.Text = (Convert.ToDecimal(dt.Compute("Sum(Total)", ""))).ToString();
                lblstockorder.Text = dt.Compute("Sum(Total)", "stock>0").ToString();
                IblTotalItem.Text = dt.Rows.Count.ToString();
                IblTotalQty.Text = dt.Compute("sum(Quantity)", "").ToString();

            }
            else
            {
                // With no lines left, the totals show zero.
                lblOrderValue.Text = "0.00";
                lblstockorder.Text = "0.00";
                IblTotalItem.Text = "0.00";
                IblTotalQty.Text = "0.00";
            }
            // When the order value drops to zero, the order buttons hide and the status cookie
            // resets to start.
            if (Decimal.Parse(lblOrderValue.Text) > 0)
            {
                btnPlaceOrder.Visible = true;
                btnDelete.Visible = true;
            }
            else
            {
                btnPlaceOrder.Visible = false;
                btnDelete.Visible = false;
                btncart.Visible = false;
                WebPlaceOrder orderPlace = new WebPlaceOrder();

                pageCommonVariable.orderStatus = WebCommon.orderStatusLevel.start;
                pageCommonVariable.orderSeqNo = 0;
                pageCommonVariable.OrderNo = 0;
                pageCommonVariable.companyid = 0;
                orderPlace.SavePleaceOrderStatusCookies(ref pageCommonVariable.orderStatus, ref pageCommonVariable.orderSeqNo, ref pageCommonVariable.OrderNo, ref pageCommonVariable.companyid, "");
                _placeOrderStatusCookie = orderPlace.placeOrderStatusCookie;
                Response.Cookies.Add(_placeOrderStatusCookie);
            }
            cookiessave(false);

            // The session keeps the ascending table; only the bound copy is reversed so the newest
            // line appears first.
            if (WebCommon.WOCProductEntryDescending_1.Equals(1) && dt.Rows.Count > 0)
            {
                dt = dt.AsEnumerable().OrderByDescending(s => s.Field<int>("Row_Number")).CopyToDataTable();
            }



            gvProducts.DataSource = dt;
            gvProducts.DataBind();
            // The limit is checked again without an alert, so place-order reappears once the line
            // count is back within the limit.
            checkMaximumItemAllowed(true, true);
            Product.Focus();
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
            DisplayError(ex.Message, true);
        }
    }
    /// <summary>
    /// Asks the client to open its popup through ShowPopup() and puts the text in lblPassErr when
    /// failed, otherwise in lblError; both labels are cleared first.
    /// </summary>
    public void DisplayError(string sMsg, bool failed)
    {
        ClientScript.RegisterStartupScript(this.GetType(),
            "alert",
            "ShowPopup();",
            true);
        lblError.Text = "";
        lblPassErr.Text = "";
        if (failed)
            lblPassErr.Text = sMsg;
        else
            lblError.Text = sMsg;
    }
    /// <summary>
    /// Shows the save-result popup in green for success and red for failure, focuses its close
    /// button, then sets page focus through textfocus.
    /// </summary>
    public void SaveMessageInfo(string msg, bool status)
    {
        lblsaveinfomessage.Text = msg.ToString();
        if (status)
        {
            lblsaveinfomessage.ForeColor = System.Drawing.Color.Green;
        }
        else
        {
            lblsaveinfomessage.ForeColor = System.Drawing.Color.Red;
        }
        mpsaveimageinfo.Show();
        ScriptManager.RegisterStartupScript(this,
                          this.GetType(),
                          "FocusScript",
                          "setTimeout(function(){$get('" + btnsavemessageclose.ClientID + "').focus();}, 100);",
          true);
        textfocus();
    }
    protected void ddlCustomer_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The argument is ignored by GetCustomerData, which reads the customer code box itself.
        GetCustomerData(0);
    }
    /// <summary>
    /// Before placing, checks each line's typed quantity against its Stock when that rule is on,
    /// and returns false at the first line over stock with focus on its box. Any exception is
    /// logged and the method returns true.
    /// </summary>
    private bool Stock_Check()
    {
        bool ret_val = true;

        try
        {
            if (hfWODonotAllowOrderQtyGreaterThanTotalStock.Value.Equals("1"))
            {

                DataTable dt = (DataTable)Session["CurrentTable"];
                int r = 0;

                foreach (DataRow Rrow in dt.Rows)
                {
                    // In descending mode the grid is reversed, so table row r sits at grid index
                    // count − 1 − r; for example with 4 lines, r = 0 is grid row 3.
                    TextBox txtQuantity = (TextBox)gvProducts.Rows[WebCommon.WOCProductEntryDescending_1.Equals(1) ? dt.Rows.Count - 1 - r : r].Cells[4].FindControl("txtQuantity");
                    int iOrderQty = int.Parse(txtQuantity.Text);
                    decimal dtTotalStock = decimal.Parse(dt.Rows[r]["Stock"].ToString());


                    r++;

                    if (iOrderQty > dtTotalStock)
                    {
                        txtQuantity.Focus();
                        txtQuantity.Attributes.Add("onfocus", "this.select()");
                        return false;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
        return ret_val;
    }

    /// <summary>
    /// Places the order: checks stock, passes the session draft and order state to
    /// WebPlaceOrder.Save, writes the draft cookie when no processing error occurred, writes the
    /// status cookie with any error message, and redirects to the page orderPlace picks. After the
    /// redirect, checkOrderStatusInCookies reads that status cookie on the first load.
    /// </summary>
    protected void btnPlaceOrder_Click(object sender, EventArgs e)
    {
        btnPlaceOrder.Enabled = false;
        if (!Stock_Check())
        {
            // On a stock failure the button is enabled again and the client onhidepop function is
            // called before returning.
            btnPlaceOrder.Enabled = true;
            ScriptManager.RegisterStartupScript(this, GetType(), "close", "onhidepop();", true);
            return;
        }
        GlobalVariables.ConnectionString = WebConfigINI.DatabaseConnetion(WebConfigINI.SectionName.Database);
        WebPlaceOrder orderPlace = new WebPlaceOrder();
        object dtcCurret = Session["CurrentTable"];
        orderPlace.Save(Session["uType"], Session["UserID"], txtCustomerCode.Text, Customer.Text, ref dtcCurret, GlobalVariables.ConnectionString,
            ref pageCommonVariable.orderStatus, ref pageCommonVariable.orderSeqNo, ref pageCommonVariable.OrderNo, ref pageCommonVariable.companyid, ref myCookie, "", "W");
        if (orderPlace.orderProcessException == null)
        {
            Response.Cookies.Add(myCookie);
        }
        // An empty message means success; otherwise the processing error text is stored for the
        // next page load to show.
        orderPlace.SavePleaceOrderStatusCookies(ref pageCommonVariable.orderStatus, ref pageCommonVariable.orderSeqNo, ref pageCommonVariable.OrderNo, ref pageCommonVariable.companyid, orderPlace.orderProcessException == null ? "" : orderPlace.orderProcessException.Message);
        _placeOrderStatusCookie = orderPlace.placeOrderStatusCookie;
        Response.Cookies.Add(_placeOrderStatusCookie);

        Response.Redirect(orderPlace.ResponseRedirectPage);
        if (orderPlace.GeneralException == null)
        {
            Response.Cookies.Add(myCookie);
            orderPlace.SavePleaceOrderStatusCookies(ref pageCommonVariable.orderStatus, ref pageCommonVariable.orderSeqNo, ref pageCommonVariable.OrderNo, ref pageCommonVariable.companyid, orderPlace.orderProcessException == null ? "" : orderPlace.orderProcessException.Message);
            _placeOrderStatusCookie = orderPlace.placeOrderStatusCookie;
            Response.Cookies.Add(_placeOrderStatusCookie);
        }
        else
        {
            MessageBox(orderPlace.GeneralException.Message.ToString());
        }
        btnPlaceOrder.Enabled = true;
    }
    /// <summary>
    /// Handles a quantity edit in the grid. It checks the minimum bill multiple, a positive
    /// quantity and, when those settings apply, stock; then it stores the quantity, recomputes the
    /// line total and order totals, rebinds and saves the draft. A rejected value is reset to the
    /// stored quantity or left for the user to fix.
    /// </summary>
    protected void txtQuantity_TextChanged(object sender, EventArgs e)
    {
        decimal tax = 0;
        int Qty = 0;
        try
        {
            TextBox c = sender as TextBox;
            GridViewRow gvRow = (GridViewRow)c.NamingContainer;
            Label lblRowNo = (Label)gvRow.FindControl("lblRowNo");
            string RowNumber = lblRowNo.Text;
            // In descending mode the grid order differs from the table, so the row's own
            // Row_Number (minus 1) locates the table row; this holds because Row_Number is kept
            // equal to table position plus one.
            int rowIndex = WebCommon.WOCProductEntryDescending_1.Equals(0) ? gvRow.RowIndex : int.Parse(RowNumber) - 1;
            int Prod_minbillqty = 0;


            if (Session["CurrentTable"] != null)
            {
                DataTable dt = (DataTable)Session["CurrentTable"];
                int.TryParse(c.Text, out Qty);
                Prod_minbillqty = decimal.ToInt32(Convert.ToDecimal(dt.Rows[rowIndex]["Prod_minbillqty"].ToString()));
                if (Prod_minbillqty > 1)
                {
                    decimal retValue = 0;
                    // The quantity must be a multiple of the minimum bill quantity; for example
                    // with 6, quantity 10 leaves 4 and is rejected, while 12 is accepted.
                    retValue = (decimal)(Qty % Prod_minbillqty);
                    if (retValue > 0)
                    {
                        c.Text = dt.Rows[rowIndex]["Quantity"].ToString();
                        lblcontent.Text = "Minimum Bill Quantity Is " + Prod_minbillqty + ",Multiply of " + Prod_minbillqty + " Quantities Will Be Allowed";
                        // The grid row is remembered so textfocus returns to it after the popup
                        // closes.
                        hfprodminqtyvalidation.Value = gvRow.RowIndex.ToString();
                        mpprodminqty.Show();
                        ScriptManager.RegisterStartupScript(this,
                                              this.GetType(),
                                              "FocusScript",
                                              "setTimeout(function(){$get('" + btnmpclose.ClientID + "').focus();}, 100);",
                              true);
                        return;
                    }
                    else
                    {
                        hfprodminqtyvalidation.Value = "";
                    }
                }

                // Zero, negative or non-numeric input puts back the stored quantity without
                // saving.
                if (Qty < 1)
                {
                    c.Text = dt.Rows[rowIndex]["Quantity"].ToString();
                    return;
                }

                if (!hfWODisplayFormatOfQtyColumninLOV.Value.Equals("2") && hfWODonotAllowOrderQtyGreaterThanTotalStock.Value.Equals("1"))
                {
                    decimal Stock = decimal.Parse(dt.Rows[rowIndex]["stock"].ToString());
                    Label lblStockAlert = (Label)gvProducts.Rows[int.Parse(gvRow.RowIndex.ToString())].Cells[3].FindControl("lblstockstatus");

                    if (Qty > Stock)
                    {
                        // The row is remembered in hfqtyfocusid so Page_Load puts focus back on
                        // it. The stock label blinks red, and the quantity is not saved.
                        hfqtyfocusid.Value = gvRow.RowIndex.ToString();
                        TextBox txtquantity = (TextBox)gvProducts.Rows[int.Parse(rowIndex.ToString())].Cells[4].FindControl("txtquantity");
                        txtquantity.Focus();
                        txtquantity.Attributes.Add("onfocus", "this.select()");
                        lblStockAlert.ForeColor = System.Drawing.Color.Red;
                        lblStockAlert.Attributes.Add("Class", "lblblink");
                        return;
                    }
                    else
                    {
                        lblStockAlert.ForeColor = System.Drawing.Color.Blue;
                        lblStockAlert.Attributes.Remove("Class");
                    }
                }
                hfqtyfocusid.Value = "";
                dt.Rows[rowIndex]["Quantity"] = Qty;
                tax = Convert.ToDecimal(dt.Rows[rowIndex]["tax"]) / 100;

                decimal amt = Qty * Convert.ToDecimal(dt.Rows[rowIndex]["Price"]);

                // Total is quantity × price plus tax; for example 4 × 25 = 100 with tax 5 gives
                // 105.00.
                dt.Rows[rowIndex]["Total"] = Math.Round(amt + (amt * tax), 2);

                //deselect row
                gvProducts.Rows[rowIndex].Style.Remove("border");
                Session["CurrentTable"] = dt;
                gvProducts.DataSource = dt;
                gvProducts.DataBind();
                cookiessave(false);
                decimal orderValues = 0;
                lblOrderValue.Text = (Convert.ToDecimal(dt.Compute("Sum(Total)", ""))).ToString();
                lblstockorder.Text = dt.Compute("Sum(Total)", "stock>0").ToString();
                IblTotalItem.Text = dt.Rows.Count.ToString();
                IblTotalQty.Text = dt.Compute("sum(Quantity)", "").ToString();
                decimal.TryParse(lblOrderValue.Text, out orderValues);
                if (orderValues > 0)
                {
                    btnPlaceOrder.Visible = true;
                    btnDelete.Visible = true;
                }
                else
                {
                    btnPlaceOrder.Visible = false;
                    btnDelete.Visible = false;
                }
            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
            DisplayError(ex.Message, true);
        }
    }
    /// <summary>
    /// Page method used by the product autocomplete: returns distinct product names containing the
    /// typed text anywhere, for example "para" matches any name with "para" in it. The text is
    /// passed as a parameter and the % wildcards are added in SQL.
    /// </summary>
    [WebMethod]
    public static List<string> GetAutoCompleteData(string products)
    {
        List<string> result = new List<string>();
        using (SqlConnection con = new SqlConnection(WebConfigINI.DatabaseConnetion(WebConfigINI.SectionName.Database)))
        {
            using (SqlCommand cmd = new SqlCommand("select DISTINCT Prod_Name from Product_Master where Prod_Name LIKE '%'+@SearchText+'%'", con))
            {
                con.Open();
                cmd.Parameters.AddWithValue("@SearchText", products);
                SqlDataReader rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    result.Add(rdr["Prod_Name"].ToString());
                }
                return result;
            }
        }
    }

    protected void btnAddExistsProd_Click(object sender, EventArgs e)
    {

    }

    /// <summary>
    /// Adds the picked product with quantity 1 under the same customer checks as btnAdd_Click, but
    /// without the zero-stock check and without moving focus to the new line.
    /// </summary>
    protected void OnProduct_Changed(object sender, EventArgs e)
    {
        try
        {
            txtQuantity.Text = "1";
            btnAdd.Enabled = false;
            Session["customerselected"] = (Session["customerselected"] == null ? "0" : Session["customerselected"].ToString());
            if (Session["customerselected"].ToString().Equals("0"))
            {
                btnPlaceOrder.Visible = false;
                if (Session["uType"].ToString() == "C")
                {
                    MessageBox("Customer name not loaded.");
                }
                else
                {
                    MessageBox("Please select the customer name.");
                }
                clearInputBox(true);
                return;
            }
            else
            {
                if (Customer.Text.Length == 0)
                {
                    btnPlaceOrder.Visible = false;
                    MessageBox("Please select the customer name.");
                    clearInputBox(true);
                    return;
                }
            }
            if (!AddRowWithData(true))
            {
                return;
            }

            clearInputBox(false);
            cookiessave(false);

        }
        catch (Exception ex)
        {
            Log.writeLog(ex);

        }
    }

    /// <summary>
    /// Reads the stock rules into hidden fields and sets grid column visibility from configuration,
    /// user configuration and the LOV framework table. Later handlers read hfWODonotAllowZeroStock,
    /// hfWODonotAllowOrderQtyGreaterThanTotalStock and hfWODisplayFormatOfQtyColumninLOV.
    /// </summary>
    private void DefaultCheckForStock()
    {
        //Zero Stock/ Stock greater than order validation
        string DefualtSqlQuery = "select * from configuration where conf_name in " +
                                "('WODonotAllowZeroStock','WODonotAllowOrderQtyGreaterThanTotalStock')";

        DataTable dtDefault = QueryExecuteObject.dataTable(DefualtSqlQuery);
        if (dtDefault.Rows.Count > 0)
        {
            DataRow[] drs;
            drs = dtDefault.Select("conf_name='WODonotAllowZeroStock'");
            // Select returns the matching rows; both configuration names must be present, because
            // index 0 is read without a check.
            hfWODonotAllowZeroStock.Value = drs[0]["conf_value"].ToString();

            drs = dtDefault.Select("conf_name='WODonotAllowOrderQtyGreaterThanTotalStock'");
            hfWODonotAllowOrderQtyGreaterThanTotalStock.Value = drs[0]["conf_value"].ToString();

            if (dtDefault.Rows[1][0].ToString().Equals("0"))
            {
                gvProducts.Columns[3].Visible = false;
            }
        }
        else
        {
            // With no stock configuration rows, the fourth grid column is hidden.
            gvProducts.Columns[3].Visible = false;
        }

        string CustomerSqlQuery = "Select wuc_value from Wo_user_Configuration where Wuc_id in(16,17) and wuc_Active=1";

        DataTable dtCustomer = QueryExecuteObject.dataTable(CustomerSqlQuery);

        if (dtCustomer.Rows.Count > 0)
        {
            // A first value of "2" is stored as the quantity-column format and hides the fourth
            // column; Page_Load and txtQuantity_TextChanged then skip their stock focus and stock
            // check.
            if (dtCustomer.Rows[0][0].ToString().Equals("2"))
            {
                hfWODisplayFormatOfQtyColumninLOV.Value = dtCustomer.Rows[0][0].ToString();
                gvProducts.Columns[3].Visible = false;
            }
            // A second value of "1", or "0" while the over-stock rule is on, shows the fourth
            // column again, overriding the hides above.
            if (dtCustomer.Rows.Count > 1 && dtCustomer.Rows[1][0].ToString().Equals("1"))
            {
                gvProducts.Columns[3].Visible = true;
            }
            else if (dtCustomer.Rows.Count > 1 && dtCustomer.Rows[1][0].ToString().Equals("0") && hfWODonotAllowOrderQtyGreaterThanTotalStock.Value.Equals("1"))
            {
                gvProducts.Columns[3].Visible = true;
            }

        }
        // With sale rates hidden, the eighth grid column is hidden.
        if (WebCommon.WODontShowSaleRate.Equals(1))
        {
            gvProducts.Columns[7].Visible = false;
        }

        //LOV Column Visibility

        string viewRackvarify = "select wlfd_active from web_lov_framework_detail where wlfd_id=13";

        object resultRackvarify = QueryExecuteObject.ExecuteScalar(viewRackvarify);

        // The scalar is parsed as a boolean, so it must read "True" or "False"; False hides the
        // third grid column.
        if (!bool.Parse(resultRackvarify.ToString()))
        {
            gvProducts.Columns[2].Visible = false;
        }
    }

    /// <summary>
    /// Focuses the quantity box of the fifth grid row and selects its text on focus.
    /// </summary>
    public void onfocus_click(object sender, EventArgs e)
    {
        TextBox txtquantity = (TextBox)gvProducts.Rows[4].Cells[3].FindControl("txtquantity");
        txtquantity.Focus();
        txtquantity.Attributes.Add("onfocus", "this.select()");
    }
    #endregion
    /// <summary>
    /// Shows text in the error popup and focuses its No button after 100 ms. Other popups register
    /// their focus script under the same "FocusScript" key, and ScriptManager keeps only the first
    /// script registered per key and type in a request.
    /// </summary>
    private void MessageBox(string text)
    {
        lblMessage.Text = text;
        mperrorpopup.Show();
        ScriptManager.RegisterStartupScript(this,
                       this.GetType(),
                       "FocusScript",
                       "setTimeout(function(){$get('" + btnNo.ClientID + "').focus();}, 100);",
       true);
    }
    /// <summary>
    /// Only acts when the grid has lines, so HeaderRow is set before its section is changed.
    /// </summary>
    private void FixedGridviewHeader()
    {
        if (gvProducts.Rows.Count > 0)
        {
            //fix header
            gvProducts.UseAccessibleHeader = true;
            gvProducts.HeaderRow.TableSection = TableRowSection.TableHeader;
        }
    }
    public void Company_click(object sender, EventArgs e)
    {
        CompanySummaryBill();
    }
    /// <summary>
    /// Shows a per-company summary of the draft. Companies come from the WOCompanyid setting, whose
    /// value is placed inside an IN list; for each, Total and Quantity are summed over the draft
    /// lines with that CompanyId. Only companies with a positive amount are bound, but the popup
    /// opens whenever the company query returns rows.
    /// </summary>
    private void CompanySummaryBill()
    {
        try
        {
            gvcompnaywisebillsummary.DataSource = null;
            gvcompnaywisebillsummary.DataBind();
            if (Session["CurrentTable"] != null)
            {
                DataTable dt = (DataTable)Session["CurrentTable"];
                var dbValue = db.configurations.Where(a => a.Conf_name == "WOCompanyid").Select(a => a.conf_value).FirstOrDefault();
                DataTable dtCompany = QueryExecuteObject.dataTable("select cmp_id, cmp_name as name," +
                                                                    "0.00 as TotalItems," +
                                                                        " 0.00 as amount from company_master with(nolock) " +
                                                                    "where cmp_id in(" + dbValue + ")");
                if (dtCompany.Rows.Count > 0)
                {
                    // The amount and item columns are made writable and nullable before Compute
                    // results are stored, since Compute gives DBNull for a company with no lines.
                    dtCompany.Columns["amount"].ReadOnly = false;
                    dtCompany.Columns["amount"].AllowDBNull = true;
                    dtCompany.Columns["TotalItems"].ReadOnly = false;
                    dtCompany.Columns["TotalItems"].AllowDBNull = true;
                    foreach (DataRow dr in dtCompany.Rows)
                    {
                        // For example a company with lines totaling 42.00 and 105.00 gets Amount
                        // 147.00.
                        dr["Amount"] = dt.Compute("Sum(Total)", "CompanyId=" + dr["cmp_id"].ToString());
                        dr["TotalItems"] = dt.Compute("Sum(Quantity)", "CompanyId=" + dr["cmp_id"].ToString());
                    }
                    dtCompany.AcceptChanges();
                    // The filter "Amount>0" leaves out DBNull and zero amounts.
                    var result = dtCompany.Select("Amount>0");
                    if (result.Length > 0)
                    {
                        gvcompnaywisebillsummary.DataSource = result.CopyToDataTable();
                        gvcompnaywisebillsummary.DataBind();
                    }
                    mpcompany.Show();
                    ScriptManager.RegisterStartupScript(this,
                                this.GetType(),
                                "FocusScript",
                                "setTimeout(function(){$get('" + btnclose.ClientID + "').focus();}, 100);",
                true);
                }

            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }
    public void addcart_click(object sender, EventArgs e)
    {
        try
        {
            // Saves the draft cookies with addcart true; errors are only logged.
            cookiessave(true);
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }

    }
    /// <summary>
    /// Loads the LOV column layout for the current user type; single quotes in uType are doubled
    /// because it is placed inside a quoted SQL literal. The first cell of the first row is stored
    /// in hflovcolumns, so the procedure must return at least one row.
    /// </summary>
    private void LovColumns()
    {
        DataTable dt = QueryExecuteObject.dataTable("exec usp_get_lov_setting_json_format 1,'" + Session["uType"].ToString().Replace("'", "''") + "'");
        string value = dt.Rows[0][0].ToString();
        hflovcolumns.Value = value;
    }


}
