/*
 * Runs an order-entry page: the user picks a customer, adds products with quantities to the
 * gvProducts grid and places the order. The cart is a DataTable kept in Session["CurrentTable"].
 * Its columns are defined by SetInitialRow. Each handler that changes the cart recomputes the
 * totals, rebinds the grid and writes the cart back through cookiessave into the cart and customer
 * cookies. On first load, Page_Load restores the session from a cookie, reports the last placement
 * from a status cookie, rebuilds the grid from the cart cookie or the cookies_data table, and
 * applies the stock and column settings. Postback handlers all read and rewrite the same session
 * table, so its column names must match the grid bindings and the Compute expressions.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Profile;
using System.Web.Configuration;
using AjaxControlToolkit;
using System.Data.SqlClient;
using Newtonsoft.Json;
using System.Linq;
using System.Web.Services;
using System.Collections.Generic;
using GarreDor.Common;
using System.Drawing;

public partial class OrderPage : System.Web.UI.Page
{
    /// <summary>
    /// LINQ data context used to read single values from the configuration table by Conf_name.
    /// </summary>
    dbDataContext db = new dbDataContext();
    /// <summary>
    /// Created fresh in every Page_Load. WebPlaceOrder.CookiesSave and Save fill it by ref before
    /// it is added to the response.
    /// </summary>
    HttpCookie myCookie;
    /// <summary>
    /// Holds the placement status cookie. Each reset or placement replaces it with
    /// WebPlaceOrder.placeOrderStatusCookie and adds it to Response.Cookies.
    /// </summary>
    HttpCookie _placeOrderStatusCookie;


    /// <summary>
    /// Runs on every request. It restores the session, checks maintenance mode, loads
    /// configuration, and on first load builds the page. On every request it then restores keyboard
    /// focus to the right input.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        // Restores a lost session from the session cookie. The unprotected value is split on '~'
        // into user id, user type and active flag. For example, a value of "105~R~true" gives
        // UserID 105, uType R and isactive true. The value must have at least three parts.
        if (Session["uType"] == null)
        {
            HttpCookie CookieUId = Request.Cookies[cookiesNameSetting.SessionValue];
            if (CookieUId != null)
            {
                // Treats an empty value and the literal text "null" as having no cookie.
                if (CookieUId.Value != "" && !string.IsNullOrEmpty(CookieUId.Value) && CookieUId.Value != "null")
                {
                    string sessionValue = cookiesNameSetting.UnprotectSessionValue(CookieUId.Value);
                    // If the value cannot be unprotected, the session stays empty. Later lines
                    // read Session["UserID"] and Session["uType"] without null checks, so they
                    // must already be set by login or by this restore.
                    if (sessionValue != null)
                    {
                        string[] arrVal = sessionValue.Split('~');
                        Session["UserID"] = arrVal[0];
                        Session["uType"] = arrVal[1];
                        Session["isactive"] = arrVal[2];
                    }
                }
            }
        }

        // A Maintenance value of exactly "1" sends the user to the maintenance page before any
        // data is loaded.
        if (WebConfigINI.value(WebConfigINI.SectionName.WebOrderConfig, WebConfigINI.SettingName.Maintenance).Equals("1"))
        {
            Response.Redirect("Maintenance.aspx");
        }

        // Global settings and then per-user settings must load before any WebCommon flag below is
        // read. The user id must be numeric.
        WebCommon.setConfigVariable();
        WebCommon.setuserconfigsettings(Convert.ToInt32(Session["UserID"].ToString()));

        // Copies the settings into hidden fields so client script and later postbacks can read
        // them without reloading configuration.
        hfWOProductLOVShowStockItemOnly.Value = WebCommon.WOCProductLOVShowStockItemOnly_14.ToString();
        hfshowdrugnameinlov.Value = WebCommon.WOShowDrugNameInLov_31.ToString();

        // New cookie objects are made on each request. cookiessave and the placement code fill
        // them in before they are sent.
        myCookie = new HttpCookie(cookiesNameSetting.cookieName);
        _placeOrderStatusCookie = new HttpCookie(cookiesNameSetting.placedOrderStatusCookieName);

        // When WOCDirectSaveCart_42 is 1 the cart button is disabled. In that case the handlers
        // save with addcart true on every change.
        if (WebCommon.WOCDirectSaveCart_42.Equals(1))
            btncart.Enabled = false;
        else
            btncart.Enabled = true;

        // First-load order matters. The status cookie is read first, which resets or keeps
        // pageCommonVariable. The LOV settings load before the grid. DefaultCheckForStock runs
        // last, so its hidden fields and column visibility apply from this render onward.
        if (!this.Page.IsPostBack)
        {
            string schmsg = string.Empty;
            bool schdisable = false;
            // If the schedule check disables ordering, only the schedule popup is shown and none
            // of the grid loading below runs.
            WebCommon.ScheduleChecking(ref schmsg, ref schdisable);
            if (schdisable)
            {
                lblschedulemessage.Text = schmsg;
                mpschedule.Show();
                return;
            }
            checkOrderStatusInCookies();
            LovColumns();
            Loaddata();
            DefaultCheckForStock();
        }
        // Runs on postbacks too, because rebinding drops the thead section that a fixed header
        // needs.
        FixedGridviewHeader();

        // When the LOV quantity format is not "2", hfqtyfocusid may hold a grid row index.
        // txtQuantity_TextChanged sets it when a quantity exceeds stock, and focus returns to that
        // row's quantity box.
        if (!hfWODisplayFormatOfQtyColumninLOV.Value.Equals("2"))
        {
            if (hfqtyfocusid.Value.ToString() != "")
            {
                try
                {
                    DataTable DtCurrentTable = (DataTable)Session["CurrentTable"];
                    if (DtCurrentTable.Rows.Count > 0)
                    {
                        // Cells[4] holds the quantity TextBox. The stored index must still be
                        // inside the grid.
                        TextBox txtQty = (TextBox)gvProducts.Rows[Convert.ToInt32(hfqtyfocusid.Value)].Cells[4].FindControl("txtquantity");
                        txtQty.Focus();
                        txtQty.Attributes.Add("onfocus", "this.select()");
                    }
                    else
                    {
                        hfqtyfocusid.Value = "";
                    }
                }
                catch (Exception ex)
                {
                    // A stale or out-of-range index only gets logged. Focus is then left unset.
                    Log.writeLog(ex);
                }
            }
            else
            {
                // With no pending stock row, focus goes through textfocus instead.
                textfocus();
            }

        }
        else
        {
            textfocus();
        }


    }

    /// <summary>
    /// Chooses the focus target in priority order. First the row flagged by the minimum-quantity
    /// check, then the product box once a customer is loaded, otherwise the customer box.
    /// </summary>
    private void textfocus()
    {
        // Commas are removed before the empty test. The remaining text is used as a grid row
        // index.
        if (hfprodminqtyvalidation.Value.ToString().Replace(",", "") != "")
        {
            TextBox txtQty = (TextBox)gvProducts.Rows[Convert.ToInt32(hfprodminqtyvalidation.Value)].Cells[4].FindControl("txtquantity");
            txtQty.Focus();
            txtQty.Attributes.Add("onfocus", "this.select()");
        }
        else
        {
            // getCustData sets hfcustid to "0", which has length 1. So after a customer loads,
            // focus goes to Product.
            if (hfcustid.Value.Length > 0)
                Product.Focus();
            else
                Customer.Focus();
        }
    }

    /// <summary>
    /// Sets which controls are visible for the user type, then rebuilds the cart grid and clears
    /// the entry boxes.
    /// </summary>
    private void Loaddata()
    {
        BindCustomer();

        if (Session["UserID"] != null && Session["uType"] != null)
        {

            // Reads WOShowonlystockvalue. FirstOrDefault gives null when the row is absent, which
            // falls through to the final else branch.
            var Context = db.configurations;
            var result = from a in Context
                         where a.Conf_name == "WOShowonlystockvalue"
                         select a.conf_value;

            string row = result.FirstOrDefault();
            customerosinfo.Visible = false;
            btnShowCustInfo.Visible = false;
            // Customer logins (C) see their own details panel and no stock-order labels. R and RC
            // logins always see the stock-order labels. Other types see them only when the setting
            // is "1".
            if (Session["uType"].ToString() == "C")
            {
                btnShowCustInfo.Visible = true;
                customerosinfo.Visible = true;
                lblstockorder.Visible = false;
                lblstockorder1.Visible = false;
                // For a customer login, getCustData uses the user id as the customer code.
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
            else if (row == "1")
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

        // Both user types load the grid from the stored cart. This line needs Session["uType"] to
        // be non-null.
        if (Session["uType"].ToString() != "C")
            cookiesDataLoadInGrid();
        else
            cookiesDataLoadInGrid();
        CommonHideOrderValue();
        // cookiesDataLoadInGrid reuses these entry boxes to feed each restored product through
        // AddRowWithData, so they are cleared afterwards.
        txtProductCode.Text = string.Empty;
        Product.Text = string.Empty;
        txtQuantity.Text = string.Empty;


    }

    /// <summary>
    /// Reads the placement status cookie left by btnPlaceOrder_Click. It sets pageCommonVariable
    /// from that cookie and writes a replacement cookie, so each result is reported once.
    /// </summary>
    private void checkOrderStatusInCookies()
    {
        string[] orderStatusCookie = null;

        // Replaces the empty cookie object made in Page_Load with the one the browser sent, if
        // any.
        _placeOrderStatusCookie = Request.Cookies[cookiesNameSetting.placedOrderStatusCookieName];

        if (_placeOrderStatusCookie != null)
        {
            if (_placeOrderStatusCookie.Value != "" && !string.IsNullOrEmpty(_placeOrderStatusCookie.Value) && _placeOrderStatusCookie.Value != "null")
            {
                orderStatusCookie = _placeOrderStatusCookie.Value.Split('~');
            }
        }

        // SavePleaceOrderStatusCookies builds the replacement cookie from the ref values passed to
        // it.
        WebPlaceOrder webPlaceOrder = new WebPlaceOrder();

        string msg = string.Empty;
        bool infoStatus = false;


        // Every path below ends by writing a new status cookie, including when no cookie came in.
        if (orderStatusCookie != null)
        {
            // Only a cookie with exactly five '~'-separated parts is read. Part 0 is parsed as the
            // sequence number, part 1 is shown as the order number, part 2 is the outcome and part
            // 3 is a message.
            if (orderStatusCookie.Length.Equals(5))
            {
                // The outcome is compared case-insensitively. On "success" all order values are
                // reset to none and zero, and a green message is shown.
                if (orderStatusCookie[2].ToLower().Equals("success"))
                {
                    msg = "Order placed successfully. Your Order Number is " + orderStatusCookie[1] + ".";
                    infoStatus = true;

                    pageCommonVariable.orderStatus = WebCommon.orderStatusLevel.none;
                    pageCommonVariable.orderSeqNo = 0;
                    pageCommonVariable.OrderNo = 0;
                    pageCommonVariable.companyid = 0;

                    // An empty message argument is passed, so the new cookie carries no message
                    // text.
                    webPlaceOrder.SavePleaceOrderStatusCookies(ref pageCommonVariable.orderStatus, ref pageCommonVariable.orderSeqNo, ref pageCommonVariable.OrderNo, ref pageCommonVariable.companyid, "");
                    _placeOrderStatusCookie = webPlaceOrder.placeOrderStatusCookie;
                    Response.Cookies.Add(_placeOrderStatusCookie);
                }
                else if (orderStatusCookie[2].ToLower().Equals("failed") && !orderStatusCookie[3].Trim().Equals(""))
                {
                    // On "failed" with a non-blank message, part 0 is parsed as the sequence
                    // number and kept. TryParse leaves 0 if it is not numeric. The status becomes
                    // failed, OrderNo becomes 0, and companyid keeps its current value.
                    pageCommonVariable.orderSeqNo = 0;
                    // Here part 3 is non-blank, so it becomes the message text.
                    Int64.TryParse(orderStatusCookie[0].ToString(), out pageCommonVariable.orderSeqNo);
                    if (orderStatusCookie[3].Trim().Equals("") && pageCommonVariable.orderSeqNo > 0)
                        msg = "Unsaved order items loaded. Temp Order Number is " + pageCommonVariable.orderSeqNo;
                    else
                        msg = orderStatusCookie[3];
                    // A false status makes SaveMessageInfo show the message in red.
                    infoStatus = false;
                    pageCommonVariable.orderStatus = WebCommon.orderStatusLevel.failed;
                    pageCommonVariable.OrderNo = 0;
                    webPlaceOrder.SavePleaceOrderStatusCookies(ref pageCommonVariable.orderStatus, ref pageCommonVariable.orderSeqNo, ref pageCommonVariable.OrderNo, ref pageCommonVariable.companyid, "");
                    _placeOrderStatusCookie = webPlaceOrder.placeOrderStatusCookie;
                    Response.Cookies.Add(_placeOrderStatusCookie);
                }
                else
                {
                    // Any other outcome text, or a failure with a blank message, resets the state
                    // to none without a message.
                    pageCommonVariable.orderStatus = WebCommon.orderStatusLevel.none;
                    pageCommonVariable.orderSeqNo = 0;
                    pageCommonVariable.OrderNo = 0;
                    pageCommonVariable.companyid = 0;

                    webPlaceOrder.SavePleaceOrderStatusCookies(ref pageCommonVariable.orderStatus, ref pageCommonVariable.orderSeqNo, ref pageCommonVariable.OrderNo, ref pageCommonVariable.companyid, "");
                    _placeOrderStatusCookie = webPlaceOrder.placeOrderStatusCookie;
                    Response.Cookies.Add(_placeOrderStatusCookie);
                }
            }
            else
            {
                // A cookie with a number of parts other than five is treated the same as no
                // cookie.
                pageCommonVariable.orderStatus = WebCommon.orderStatusLevel.none;
                pageCommonVariable.orderSeqNo = 0;
                pageCommonVariable.OrderNo = 0;
                pageCommonVariable.companyid = 0;

                webPlaceOrder.SavePleaceOrderStatusCookies(ref pageCommonVariable.orderStatus, ref pageCommonVariable.orderSeqNo, ref pageCommonVariable.OrderNo, ref pageCommonVariable.companyid, "");
                _placeOrderStatusCookie = webPlaceOrder.placeOrderStatusCookie;
                Response.Cookies.Add(_placeOrderStatusCookie);
            }


        }
        else
        {
            pageCommonVariable.orderStatus = WebCommon.orderStatusLevel.none;
            pageCommonVariable.orderSeqNo = 0;
            pageCommonVariable.OrderNo = 0;
            pageCommonVariable.companyid = 0;

            webPlaceOrder.SavePleaceOrderStatusCookies(ref pageCommonVariable.orderStatus, ref pageCommonVariable.orderSeqNo, ref pageCommonVariable.OrderNo, ref pageCommonVariable.companyid, "");
            _placeOrderStatusCookie = webPlaceOrder.placeOrderStatusCookie;
            Response.Cookies.Add(_placeOrderStatusCookie);
        }


        // The popup appears only when one of the branches above set a message.
        if (msg.Length > 0)
        {
            SaveMessageInfo(msg, infoStatus);
        }


    }

    /// <summary>
    /// Rebuilds the cart grid from stored data. It first tries the cart cookie's JSON, then the
    /// cookies_data table. It reloads current product details from the database, keeping only the
    /// code and quantity from storage. Any failure leaves an empty grid.
    /// </summary>
    private void cookiesDataLoadInGrid()
    {
        try
        {
            string cookiesJsonStr = "";
            btnExpDelete.Visible = false;
            HttpCookie cookie = new HttpCookie(cookiesNameSetting.cookieName);
            // Replaces the new cookie object with the one in the request. This may be null.
            cookie = Request.Cookies[cookiesNameSetting.cookieName];

            // An inactive account stops here with a message, before the grid is initialised.
            string isactive = Session["isactive"].ToString().ToLower();
            if (isactive.Equals("false"))
            {
                MessageBox("Access denied. Please contact distributor.");
                return;
            }

            if (cookie != null)
            {
                // Empty and literal "null" values count as no stored cart.
                if (cookie.Value != "" && !string.IsNullOrEmpty(cookie.Value) && cookie.Value != "null")
                {
                    cookiesJsonStr = cookie.Value;
                }
            }

            // && binds tighter than ||. So the database copy is read when the cookie cart is empty
            // or "[]" and a user id exists, or whenever WOCDirectSaveCart_42 is 1. In the second
            // case it can replace a non-empty cookie cart.
            if ((cookiesJsonStr.Equals("") || cookiesJsonStr.Equals("[]")) && Session["UserID"] != null || WebCommon.WOCDirectSaveCart_42.Equals(1))
            {
                try
                {
                    string Loginid = Session["UserID"].ToString();
                    // The login id is passed as a parameter. Each row holds a cart JSON and a
                    // customer header value.
                    DataTable dtLoadCart = ExecuteDataTable("select * from cookies_data where cd_loginid=@loginid", new SqlParameter("@loginid", Loginid));

                    foreach (DataRow dr in dtLoadCart.Rows)
                    {
                        // If several rows match, the last row's detail value is the one used.
                        cookiesJsonStr = dr["cd_detail_value"].ToString();

                        // Rewrites the customer info cookie for each row. Non-customer logins get
                        // the stored header value, customer logins get an empty value. The cookie
                        // expires 20 days out.
                        HttpCookie cookieCust = new HttpCookie(cookiesNameSetting.custoInfoCookieName);
                        cookieCust.Value = "";
                        if (Session["uType"].ToString() != "C")
                        {
                            cookieCust.Value = dr["cd_header_value"].ToString();
                        }
                        cookieCust.Expires = DateTime.Now.AddDays(20);
                        Response.Cookies.Add(cookieCust);

                    }
                }
                catch (Exception ex)
                {
                    Log.writeLog(ex);
                }
            }

            if (!cookiesJsonStr.Equals(""))
            {
                try
                {
                    // SetInitialRow also binds an empty grid and session table before the JSON is
                    // parsed.
                    DataTable DtCurrentTable = SetInitialRow();
                    // The stored JSON uses short column names: "C" for product code and "Q" for
                    // quantity.
                    DtCurrentTable = WebCommon.jsonToDataTable(cookiesJsonStr);

                    // A cart that parses to no rows just keeps the empty initial table.
                    if (DtCurrentTable.Rows.Count == 0 && DtCurrentTable != null)
                    {
                        DtCurrentTable = SetInitialRow();
                    }
                    else
                    {
                        // Builds a comma-separated code list. For example, codes 101 and 205 give
                        // "101,205", which is sent to the stored procedure as @productCodes.
                        string prodSet = "";

                        foreach (DataRow dr in DtCurrentTable.Rows)
                        {
                            if (!prodSet.Equals(""))
                                prodSet += ",";
                            prodSet += dr["C"].ToString();
                        }

                        if (prodSet.Length > 0)
                        {

                            #region Load products in Cookies
                            // Price, MRP, stock, offer, tax, company and expiry age come from this
                            // fresh product query, not from the stored cart.
                            string SQLCommand = "exec usp_web_product_list @stockItemOnly,0,'', 0, 0,@productCodes,1,-1";
                            DataTable dtGetProduct = ExecuteDataTable(SQLCommand, new SqlParameter("@stockItemOnly", hfWOProductLOVShowStockItemOnly.Value), new SqlParameter("@productCodes", prodSet));

                            // Inner join, so stored codes that the procedure does not return are
                            // dropped. The stock-item-only flag can filter them out, for example.
                            var prodCookie = from t1 in DtCurrentTable.AsEnumerable()
                                             join t2 in dtGetProduct.AsEnumerable() on t1["C"].ToString() equals t2["prod_code"].ToString()
                                             where t1["C"].ToString() == t2["prod_code"].ToString()
                                             select new
                                             {
                                                 Code = t1["C"],
                                                 Name = t2["prod_name"],
                                                 Price = t2["Prod_Recent_SalRate"],
                                                 MRP = t2["prod_recent_mrp"],
                                                 Stock = t2["qty"],
                                                 Mfr = t2["prod_mfrshortname"],
                                                 Offer = t2["Offer"],
                                                 Tax = t2["tax"],
                                                 OrderQty = t1["Q"],
                                                 CompanyId = t2["Prod_CompanyID"],
                                                 ExpAge = t2["prod_expiry_age"],
                                                 Company = t2["cmp_ShortName"],
                                                 Boxpk = t2["Prod_BoxPack"],
                                                 Prod_minbillqty = t2["Prod_minbillqty"],
                                             };

                            
                            // Each product is written into the entry controls in the same
                            // 'φ'-separated layout the product picker uses, then added through
                            // AddRowWithData(false). AddRowWithData reads index 0 code, 1 name, 2
                            // price, 3 MRP, 4 stock, 6 offer, 7 tax, 8 company id, 9 expiry age,
                            // 10 company short name, 11 box pack and 12 minimum bill quantity.
                            foreach (var cookieProd in prodCookie)
                            {
                                txtProductCode.Text = cookieProd.Code + "φ" + cookieProd.Name + "φ" + cookieProd.Price + "φ" + cookieProd.MRP + "φ" + cookieProd.Stock + "φ" + cookieProd.Mfr + "φ" + cookieProd.Offer + "φ" + cookieProd.Tax + "φ" + cookieProd.CompanyId + "φ" + cookieProd.ExpAge + "φ" + cookieProd.Company + "φ" + cookieProd.Boxpk + "φ" + cookieProd.Prod_minbillqty;
                                Product.Text = cookieProd.Name.ToString();
                                txtQuantity.Text = cookieProd.OrderQty.ToString();

                                // If expiry blocking is on, any restored item whose expiry age is
                                // at or below AllowExpiryDaysSA shows the delete-expired button.
                                // For example, with 30 allowed days an age of 25 shows it.
                                if (WebCommon.AllowExpiryDaysSA > 0 && WebCommon.WODontAllowdExpiryItem.Equals(1))
                                {
                                    int dayControl = 0;
                                    int.TryParse(cookieProd.ExpAge.ToString(), out dayControl);

                                    if (dayControl <= WebCommon.AllowExpiryDaysSA)
                                    {
                                        btnExpDelete.Visible = true;
                                    }
                                }

                                // With false, AddRowWithData skips its expiry rejection, so
                                // near-expiry items still load and can then be removed with the
                                // expiry delete.
                                AddRowWithData(false);
                            }
                            #endregion

                            // Non-customer logins get the customer code and name from the customer
                            // cookie, stored as "code~name".
                            if (Session["uType"].ToString() != "C")
                            {
                                #region Checking and setting customer Name and customer code
                                // If this cookie is missing, the dereference throws and the outer
                                // catch resets the grid.
                                HttpCookie cookieCust = Request.Cookies[cookiesNameSetting.custoInfoCookieName];
                                if (cookieCust.Value != "" && !string.IsNullOrEmpty(cookieCust.Value) && cookieCust.Value != "null")
                                {
                                    txtCustomerCode.Text = cookieCust.Value.ToString().Split('~')[0].ToString();
                                    Customer.Text = cookieCust.Value.ToString().Split('~')[1].ToString();
                                }
                                #endregion
                            }
                            else
                            {
                                btnViewData.Visible = false;
                            }


                            // True whenever WOCDirectSaveCart_42 is non-zero.
                            bool dcs = (WebCommon.WOCDirectSaveCart_42.Equals(0) ? false : true);
                            cookiessave(dcs);
                            // Reload mode with no alert. This only adjusts Place Order visibility
                            // when the restored cart is over the item limit.
                            checkMaximumItemAllowed(true, true);

                            // Called with null arguments to show or hide the customer panel based
                            // on hfcustid.
                            btnViewData_Click(null, null);
                        }
                    }
                }
                catch
                {
                    // Bad JSON, a failed query or a missing cookie all end with an empty grid.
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
    /// Colours product names after binding. When expiry blocking is on, red marks items whose
    /// expiry age is at or below AllowExpiryDaysSA and black marks the rest.
    /// </summary>
    protected void gvProducts_DataBound(object sender, EventArgs e)
    {

        for (int i = 0; i <= gvProducts.Rows.Count - 1; i++)
        {
            Label lblExpage = (Label)gvProducts.Rows[i].FindControl("lblExpage");
            Label lblProdName = (Label)gvProducts.Rows[i].FindControl("lblProductName");

            // lblExpage must hold an integer. int.Parse throws on blank or non-numeric text. For
            // example, with 30 allowed days an age of 12 shows red and 45 shows black.
            int expDayBal = int.Parse(lblExpage.Text);
            if (expDayBal <= WebCommon.AllowExpiryDaysSA && WebCommon.WODontAllowdExpiryItem.Equals(1))
            {
                gvProducts.Rows[i].Cells[1].BackColor = Color.White;
                lblProdName.ForeColor = Color.Red;
            }
            else
            {
                gvProducts.Rows[i].Cells[1].BackColor = Color.White;
                lblProdName.ForeColor = Color.Black;
            }
        }


    }

    /// <summary>
    /// hfcustid is "0" once getCustData has loaded a customer. Then the details panel is shown and
    /// refreshed. Any other value hides it.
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

    /// <summary>
    /// Shows or hides both the customer info button and the panel together.
    /// </summary>
    private void CustinfoControl(bool status)
    {
        btnShowCustInfo.Visible = status;
        customerosinfo.Visible = status;
    }

    /// <summary>
    /// Loads the selected customer's details into the info labels and session. It sets
    /// Session["customerselected"] to "1" only when a row comes back. The add handlers refuse
    /// products while it is "0".
    /// </summary>
    private void getCustData()
    {
        DataTable dt = new DataTable();
        // Reset first, so a failed or empty lookup leaves the customer unselected.
        Session["customerselected"] = "0";
        string loginType = Session["uType"].ToString();

        // A customer login looks up its own user id. Other logins use the code in txtCustomerCode.
        string cuscode = loginType.ToLower().Equals("c") ? Session["UserId"].ToString() : txtCustomerCode.Text;

        dt = ExecuteDataTable("exec usp_customer_detail @cuscode", new SqlParameter("@cuscode", cuscode));
        if (dt.Rows.Count > 0)
        {
            Session["customerselected"] = "1";
            lblAddress.Text = dt.Rows[0]["Cus_Street"].ToString();
            lblCompanyID.Text = dt.Rows[0]["Cus_CompanyID"].ToString();
            lblcompany.Text = dt.Rows[0]["cmp_name"].ToString();
            Session["customercompanyid"] = lblCompanyID.Text;
            Session["customermfrcode"] = dt.Rows[0]["cus_mfrcode"].ToString();
            lblArea.Text = dt.Rows[0]["Cus_Address"].ToString();
            lblMobile.Text = dt.Rows[0]["Cus_Mobile"].ToString();
            // Amounts are shown with two decimals. For example, 1234.5 becomes "1234.50". A
            // non-numeric value throws.
            lblOutStandingAmt.Text = Convert.ToDouble(dt.Rows[0]["totaloutstandingwithsalereturn"].ToString()).ToString("#0.00");
            lblBillCount.Text = dt.Rows[0]["Cus_outstand_bill_count"].ToString();
            lblonaccount.Text = Convert.ToDouble(dt.Rows[0]["onaccountamount"]).ToString("#0.00");
            lblSalesMan.Text = dt.Rows[0]["rep_name"].ToString();
            lblTotalQty.Text = "N/A";
            lblPlace.Text = dt.Rows[0]["Cus_Place"].ToString();
            lblPincode.Text = dt.Rows[0]["Cus_Pin"].ToString();
            lblOSAmt.Text = lblOutStandingAmt.Text;
            lblBillCount1.Text = lblBillCount.Text;
            lblonaccounts.Text = lblonaccount.Text;
            // Marks the customer as loaded for btnViewData_Click and textfocus.
            hfcustid.Value = "0";
            // Passes the same result row on for the outstanding-amount and credit-days checks.
            scrText(ref dt);
        }

    }

    /// <summary>
    /// Hides outstanding-amount details from customer logins when configured, reapplies the order
    /// value visibility rule, and can warn that credit days are exceeded.
    /// </summary>
    private void scrText(ref DataTable dt)
    {

        string getVal = "";
        try
        {
            var Context = db.configurations;
            var result = from a in Context
                         where a.Conf_name == "WOShowOSAmountInOrderPage"
                         select a.conf_value;

            getVal = result.FirstOrDefault();
            // A missing or blank WOShowOSAmountInOrderPage value counts as "1".
            getVal = getVal == null ? "1" : getVal.Trim().Equals("") ? "1" : getVal.Trim();


            int ival = 0;
            // Non-numeric text parses to 0 and values above 1 are capped at 1. For example, "5"
            // gives 1 and "abc" gives 0. So only a 0 result hides the outstanding panels, and only
            // for customer logins.
            int.TryParse(getVal, out ival);
            ival = ival > 1 ? 1 : ival;
            if (ival.Equals(0) && Session["uType"].ToString() == "C")
            {
                customerosinfo.Visible = false;
                osview.Visible = false;
                billnoview.Visible = false;
                onaccountview.Visible = false;
            }
            CommonHideOrderValue();
        }
        catch (Exception)
        {
        }

        // When WOShowalertMsg is 0 the credit-days warning is skipped.
        if (WebCommon.WOShowalertMsg.Equals(0))
            return;

        int CreditLimitValue = 0;
        int CreditDays = int.Parse(dt.Rows[0]["Cus_CrDays"].ToString());
        // Credit days minus mincrdayscount. For example, 30 − 45 = −15, which triggers the
        // warning. A customer with 0 credit days never triggers it.
        CreditLimitValue = Convert.ToInt32(dt.Rows[0]["Cus_CrDays"].ToString()) - Convert.ToInt32(dt.Rows[0]["mincrdayscount"].ToString());
        if (CreditLimitValue < 0 && CreditDays > 0)
        {
            lblCustomerInfoMessage.Text = "Credit Days Exceeded";
            lblCustomerInfoMessage.Visible = true;
            MessageBox("Credit Days Exceeded.");
        }

    }

    /// <summary>
    /// Only opens the confirm popup. The rows are cleared by DeleteModelRecord when the user
    /// confirms.
    /// </summary>
    protected void DeleteRecord(object sender, EventArgs e)
    {
        msgpopup.Show();
        // A 100 ms delay lets the popup render before focus moves to its button.
        ScriptManager.RegisterStartupScript(this, this.GetType(), "FocusScript", "setTimeout(function(){$get('" + btnclear.ClientID + "').focus();}, 100);", true);
    }

    /// <summary>
    /// Shows the expiry delete prompt through the error popup. The failed flag puts the text in
    /// lblPassErr.
    /// </summary>
    protected void DeleteExpRecord(object sender, EventArgs e)
    {
        DisplayError("Do you want to Delete this all Record", true);
    }

    /// <summary>
    /// Confirmed delete of every row, then the popup is closed.
    /// </summary>
    protected void DeleteModelRecord(object sender, EventArgs e)
    {
        deleteRow(false);
        btncart.Visible = false;
        msgpopup.Hide();


    }

    /// <summary>
    /// Confirmed removal of near-expiry rows only.
    /// </summary>
    protected void DeleteModelExpRecord(object sender, EventArgs e)
    {
        deleteRow(true);
        btncart.Visible = false;
    }

    /// <summary>
    /// Removes rows through the grid, so gvProducts_RowDeleting updates the session table, totals
    /// and cookies for each row. It then resets the status cookie. In expiry mode it keeps rows
    /// older than the allowed age. Otherwise it clears everything and zeroes the totals.
    /// </summary>
    private void deleteRow(bool deleteExpiryItem)
    {

        // Rows.Count is re-read each pass because every delete rebinds the grid with one row
        // fewer.
        for (int i = 0; i < gvProducts.Rows.Count; i++)
        {
            bool deleteitem = true;
            // If expiry blocking is off, deleteitem stays true, so expiry mode then removes every
            // row.
            if (deleteExpiryItem)
            {
                if (WebCommon.AllowExpiryDaysSA > 0 && WebCommon.WODontAllowdExpiryItem.Equals(1))
                {
                    int dayControl = 0;
                    Label lblExpage = (Label)gvProducts.Rows[i].FindControl("lblExpage");
                    int.TryParse(lblExpage.Text, out dayControl);

                    if (!WebCommon.AllowExpiryDaysSA.Equals(0))
                    {
                        // A row survives only when its age exceeds the limit. For example, with 30
                        // allowed days, 45 is kept and 10 is removed.
                        if (WebCommon.AllowExpiryDaysSA < dayControl)
                        {
                            deleteitem = false;
                        }
                    }
                }
            }
            if (deleteitem)
            {
                gvProducts.DeleteRow(i);
                // Steps back so the row that moved into position i is checked next.
                i--;
            }
        }

        // If expiry mode emptied the grid, the full reset below runs anyway.
        if (gvProducts.Rows.Count.Equals(0))
            deleteExpiryItem = false;

        // A full reset replaces the session table, zeroes the totals and hides the order buttons.
        if (!deleteExpiryItem)
        {
            SetInitialRow();
            lblOrderValue.Text = "0.00";
            lblstockorder.Text = "0";
            IblTotalItem.Text = "0";
            IblTotalQty.Text = "0.00";
            btnPlaceOrder.Visible = false;
            btnDelete.Visible = false;
            btnExpDelete.Visible = false;

        }

        // Delete Expiury button visible false.
        btnExpDelete.Visible = false;

        // Always saves with addcart true, so the stored cart matches the reduced grid.
        cookiessave(true);

        // Clears the placement state, so a later load shows no stale order message.
        WebPlaceOrder webPlaceOrder = new WebPlaceOrder();
        pageCommonVariable.orderStatus = WebCommon.orderStatusLevel.none;
        pageCommonVariable.orderSeqNo = 0;
        pageCommonVariable.OrderNo = 0;
        pageCommonVariable.companyid = 0;

        webPlaceOrder.SavePleaceOrderStatusCookies(ref pageCommonVariable.orderStatus, ref pageCommonVariable.orderSeqNo, ref pageCommonVariable.OrderNo, ref pageCommonVariable.companyid, "");
        _placeOrderStatusCookie = webPlaceOrder.placeOrderStatusCookie;
        Response.Cookies.Add(_placeOrderStatusCookie);

    }

    /// <summary>
    /// A redirect to the same page gives a fresh first load, which rebuilds the grid from the
    /// stored cart.
    /// </summary>
    protected void Refresh_Click(object sender, EventArgs e)
    {
        Response.Redirect("OrderPage.aspx");
    }

    private void BindCustomer()
    {
        try
        {
            DataTable dt = QueryExecuteObject.dataTable("Select Cus_Name, Cus_Mobile, Cus_Place, Cus_Code from customer_master where cus_activemode = 1 order by Cus_Name");
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
            DisplayError(ex.Message, true);
        }
    }

    /// <summary>
    /// Reads customer master data through a stored procedure. The id is taken from txtCustomerCode,
    /// not from the argument. A non-numeric code throws and is reported by DisplayError.
    /// </summary>
    public void GetCustomerData(int CusID)
    {
        try
        {
            SqlConnection cnn = new SqlConnection(WebConfigINI.DatabaseConnetion(WebConfigINI.SectionName.WebOrderConnection));

            cnn.Open();
            SqlCommand cmd = new SqlCommand("getCustomerMasterData_WO", cnn);
            cmd.CommandType = CommandType.StoredProcedure;
            // Convert.ToInt32 needs an integer code. A blank box throws.
            CusID = Convert.ToInt32(txtCustomerCode.Text);
            cmd.Parameters.Add(new SqlParameter("@CustId", Convert.ToInt32(CusID)));
            // Passes 0 as the customer timestamp.
            cmd.Parameters.Add(new SqlParameter("@custtimestamp", Convert.ToInt64("0")));

            if (cnn.State != ConnectionState.Open)
            {
                cnn.Open();
            }


            using (SqlDataReader dr = cmd.ExecuteReader())
            {
                while (dr.Read())
                {
                    // Builds address, place and mobile lines joined with "</br>", skipping blank
                    // values.
                    string tooltip = "";

                    if (dr["cus_address"].ToString() != "")
                    {
                        tooltip += dr["cus_address"].ToString() + "</br>";
                    }
                    if (dr["cus_place"].ToString() != "")
                    {
                        tooltip += dr["cus_place"].ToString() + "</br>";
                    }
                    if (dr["cus_mobile"].ToString() != "")
                    {
                        tooltip += dr["cus_mobile"].ToString() + "</br>";
                    }
                }

            }

            if (cnn.State != ConnectionState.Closed)
            {
                cnn.Close();
            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
            DisplayError(ex.Message, true);

        }
    }

    private void BindProduct()
    {
        try
        {
            DataTable dt = QueryExecuteObject.dataTable("Select top 10 Prod_Code, Prod_Name from Product_Master order by Prod_Name");
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
            DisplayError(ex.Message, true);

        }
    }

    /// <summary>
    /// Defines the cart schema. It puts a new empty table in Session["CurrentTable"] and binds the
    /// empty grid. AddRowWithData, the Compute filters and the grid templates all depend on these
    /// column names. DataTable lookups fall back to case-insensitive names, which is why "stock"
    /// and "tax" also resolve.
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

            // Replaces any existing cart, so callers that need the old rows must read them first.
            Session["CurrentTable"] = dt;

            gvProducts.DataSource = dt;
            gvProducts.DataBind();
            return dt;
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
            DisplayError(ex.Message, true);
            // Returns null on failure. Callers that use the result must be ready for that.
            return null;
        }
    }

    /// <summary>
    /// Validates the product held in the entry controls and appends it to the session table unless
    /// that code is already there. Then it recomputes the totals, rebinds the grid and sets
    /// hfFocusid to the grid row to focus. Returns false on any rejection or exception. Saving the
    /// cart to cookies is left to the caller.
    /// </summary>
    private bool AddRowWithData(bool addNewItem)
    {
        try
        {
            lblError.Text = "";
            string isactive = Session["isactive"].ToString().ToLower();
            if (isactive.Equals("false"))
            {
                MessageBox("Access denied. Please contact distributor.");
                return false;
            }
            // Spaces are removed, so a name of only spaces counts as empty.
            if (Product.Text.Trim().Replace(" ", "").Equals(""))
            {
                MessageBox("Please select the product name.");
                return false;
            }

            // The quantity must parse as an integer of 1 or more. "2.5" or "abc" parse to 0 and
            // are rejected.
            int ProductQty = 0;
            int.TryParse(txtQuantity.Text, out ProductQty);

            if (ProductQty < 1)
            {
                MessageBox("Please enter the quantity value greaterthan zero.");
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "myScript", "document.getElementById('" + txtQuantity.ClientID + "').value = '';", true);
                txtQuantity.Focus();

                return false;
            }

            // txtProductCode holds 13 'φ'-separated fields. Index 0 must be an integer code and
            // index 2 a decimal price.
            string[] prodDetails = txtProductCode.Text.Split('φ');
            int prodCode = Convert.ToInt32(prodDetails[0]);
            // Pre-tax line value. For example, 3 × 10.50 = 31.50.
            decimal ProductTotal = (decimal)ProductQty * Convert.ToDecimal(prodDetails[2]);

            // A zero or negative value is refused only while sale rates are shown
            // (WODontShowSaleRate 0).
            if (ProductTotal <= 0 && WebCommon.WODontShowSaleRate.Equals(0))
            {
                MessageBox("Unable to add row, Due to price value is zero.");
                Product.Text = "";
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "myScript", "document.getElementById('" + Product.ClientID + "').value = '';", true);
                ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "myScript", "document.getElementById('" + txtQuantity.ClientID + "').value = '';", true);
                txtQuantity.Focus();
                return false;
            }

            // Expiry rejection applies only to items added by the user, not to items restored from
            // storage. For example, with 30 allowed days an age of 20 gives "expiry with in 20
            // days". A negative age gives just "expiry.".
            if (WebCommon.AllowExpiryDaysSA > 0 && WebCommon.WODontAllowdExpiryItem.Equals(1))
            {
                if (addNewItem)
                {
                    int dayControl = 0;
                    int.TryParse(prodDetails[9], out dayControl);

                    if (dayControl <= WebCommon.AllowExpiryDaysSA)
                    {
                        string msg = prodDetails[1] + " expiry with in " + dayControl + " days. Item allow only more than " + WebCommon.AllowExpiryDaysSA + " days.";
                        if (dayControl < 0)
                            msg = prodDetails[1] + " expiry.";
                        MessageBox(msg.ToString());
                        txtProductCode.Focus();
                        return false;
                    }
                }
            }

            // A lost session table means the session expired, and the row is not added.
            if (Session["CurrentTable"] != null)
            {
                DataTable DtCurrentTable = (DataTable)Session["CurrentTable"];

                // The filter is built from the parsed integer code. An existing code adds nothing
                // and only moves focus to that row.
                DataRow[] drTotNew = DtCurrentTable.Select("Product_Code='" + prodCode.ToString() + "'");
                int drTot = drTotNew.Length;
                if (drTot.Equals(0))
                {
                    // The item limit is checked before a new row is created.
                    if (!checkMaximumItemAllowed(false, false))
                    {
                        return false;
                    }

                    // Row_Number is the current count plus one. RowDeleting renumbers rows 1..n,
                    // so numbers stay consecutive.
                    int rowIndex = DtCurrentTable.Rows.Count;
                    DataRow drCurrentRow = null;
                    drCurrentRow = DtCurrentTable.NewRow();
                    drCurrentRow["Row_Number"] = rowIndex + 1;
                    drCurrentRow["Product_Code"] = prodCode;
                    drCurrentRow["Product_Name"] = prodDetails[1];
                    drCurrentRow["Quantity"] = ProductQty;
                    drCurrentRow["Free"] = "0";
                    drCurrentRow["MRP"] = prodDetails[3];
                    drCurrentRow["Price"] = prodDetails[2];
                    // Total includes tax, rounded to 2 places. For example, 31.50 at 12% tax gives
                    // 31.50 + 3.78 = 35.28.
                    drCurrentRow["Total"] = Math.Round(ProductTotal + (ProductTotal * Convert.ToDecimal(prodDetails[7]) / 100), 2);
                    drCurrentRow["Tax"] = prodDetails[7];
                    // An "NA" offer is stored as blank.
                    drCurrentRow["Offer"] = prodDetails[6].Replace("NA", "");
                    drCurrentRow["CompanyID"] = prodDetails[8];
                    drCurrentRow["Stock"] = prodDetails[4];
                    drCurrentRow["prod_expiry_age"] = prodDetails[9];
                    drCurrentRow["CmpShortName"] = prodDetails[10];
                    drCurrentRow["Boxpk"] = prodDetails[11];
                    drCurrentRow["Prod_minbillqty"] = prodDetails[12];
                    DtCurrentTable.Rows.Add(drCurrentRow);

                    
                    // In ascending mode focus goes to the new row's position. In descending mode
                    // the newest row is shown first, so focus goes to grid row 0.
                    hfFocusid.Value = WebCommon.WOCProductEntryDescending_1.Equals(0) ? DtCurrentTable.Rows.IndexOf(drCurrentRow).ToString() : "0";
                }
                else
                {
                    // For an existing product, focus moves to the grid position of its row.
                    if (WebCommon.WOCProductEntryDescending_1.Equals(0))
                    {
                        hfFocusid.Value = DtCurrentTable.Rows.IndexOf(drTotNew[0]).ToString();
                    }
                    else
                    {
                        // In descending display the row with Row_Number r sits at grid index Count
                        // − r. For example, with 5 rows, Row_Number 2 is at index 3.
                        int rowValue = int.Parse(drTotNew[0]["Row_Number"].ToString());
                        hfFocusid.Value = (DtCurrentTable.Rows.Count - (Convert.ToInt32(rowValue))).ToString();
                    }
                }

                // Commits the new row so that later Delete and AcceptChanges calls in RowDeleting
                // work on clean state.
                DtCurrentTable.AcceptChanges();


                Session["CurrentTable"] = DtCurrentTable;

                if (DtCurrentTable.Rows.Count > 0)
                {
                    // The order value is the sum of all taxed totals.
                    lblOrderValue.Text = Convert.ToDecimal(DtCurrentTable.Compute("Sum(Total)", "")).ToString();
                    // Sums totals only for rows with positive stock, for the stock-order label.
                    lblstockorder.Text = (DtCurrentTable.Compute("Sum(Total)", "stock>0")).ToString();
                    IblTotalItem.Text = DtCurrentTable.Rows.Count.ToString();//Total No of Item count
                    IblTotalQty.Text = (DtCurrentTable.Compute("sum(Quantity)", "")).ToString();
                }
                // With sale rates hidden, the order buttons show even when the value is zero.
                // Otherwise the value must be above zero.
                if (WebCommon.WODontShowSaleRate.Equals(1))
                {
                    btnPlaceOrder.Visible = true;
                    btncart.Visible = true;
                    btnDelete.Visible = true;
                }
                else if (decimal.Parse(lblOrderValue.Text) > 0)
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

                // Sorting the DefaultView changes only the grid order, newest first. The session
                // table keeps insertion order, so other handlers map between grid indexes and
                // table indexes.
                if (WebCommon.WOCProductEntryDescending_1.Equals(1))
                {
                    DtCurrentTable.DefaultView.Sort = "Row_Number Desc";
                }

                gvProducts.DataSource = DtCurrentTable;
                gvProducts.DataBind();

                // Puts the header row in a thead, which the fixed-header display needs.
                gvProducts.UseAccessibleHeader = true;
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
            // Any exception, such as a short field list in txtProductCode, adds nothing and
            // returns false without a message.
            return false;

        }
    }

    /// <summary>
    /// Copies code, name, quantity and free values from the session table into the grid row by row.
    /// It uses the label when present, otherwise the matching TextBox. The grid must have at least
    /// as many rows as the table, in the same order.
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
                        // Row i of the table is written to grid row i. Errors are logged and shown
                        // by DisplayError.
                        Label lblProductCode = (Label)gvProducts.Rows[rowIndex].Cells[1].FindControl("lblProductCode");
                        Label lblProductName = (Label)gvProducts.Rows[rowIndex].Cells[1].FindControl("lblProductName");
                        lblProductCode.Text = dt.Rows[i]["Product_Code"].ToString();
                        lblProductName.Text = dt.Rows[i]["Product_Name"].ToString();
                        Label lblQuantity = (Label)gvProducts.Rows[rowIndex].Cells[2].FindControl("lblQuantity");
                        if (lblQuantity == null)
                        { TextBox txtQuantity = (TextBox)gvProducts.Rows[rowIndex].Cells[2].FindControl("txtQuantity"); txtQuantity.Text = dt.Rows[i]["Quantity"].ToString(); }
                        else { lblQuantity.Text = dt.Rows[i]["Quantity"].ToString(); }
                        Label lblFree = (Label)gvProducts.Rows[rowIndex].Cells[3].FindControl("lblFree");
                        if (lblFree == null)
                        { TextBox txtFree = (TextBox)gvProducts.Rows[rowIndex].Cells[3].FindControl("txtFree"); txtFree.Text = dt.Rows[i]["Free"].ToString(); }
                        else { lblFree.Text = dt.Rows[i]["Free"].ToString(); }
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
    /// Enforces WebCommon.maxItemAllowed. When adding (cookiesItemLoad false), it counts the
    /// current grid rows plus one. When reloading, it counts the current rows. Returns false
    /// whenever the count exceeds the limit.
    /// </summary>
    private bool checkMaximumItemAllowed(bool cookiesItemLoad, bool dontShowAlert)
    {
        bool returnStauts = true;

        // A limit of 0 or less means no limit, and the result is always true.
        if (WebCommon.maxItemAllowed > 0)
        {
            int itemCount = gvProducts.Rows.Count;
            if (!cookiesItemLoad)
            {
                itemCount += 1;
            }

            // For example, with a limit of 50 and 50 rows, adding makes 51 and is refused with the
            // "Please Save" alert. A reload with 52 rows gives the "delete" text and hides Place
            // Order.
            if (WebCommon.maxItemAllowed < itemCount)
            {
                string alertMsg = "Please Save. Maximum " + WebCommon.maxItemAllowed + " items allowed for each order.";

                if (cookiesItemLoad)
                {
                    alertMsg = "Maximum " + WebCommon.maxItemAllowed + " items allowed for each order. Please delete the above " + WebCommon.maxItemAllowed + " items.";
                }

                if (!dontShowAlert)
                {
                    ScriptManager.RegisterClientScriptBlock(this, GetType(), "alertMessage", "alert('" + alertMsg + "')", true);

                }

                // Place Order stays visible only while the existing rows are within the limit.
                if (gvProducts.Rows.Count <= WebCommon.maxItemAllowed)
                    btnPlaceOrder.Visible = true;
                else
                    btnPlaceOrder.Visible = false;

                // Both branches return false. A non-customer login without a customer code also
                // gets a prompt to pick one.
                if (Session["uType"].ToString() != "C" && txtCustomerCode.Text.Trim().Replace(" ", "").Equals(""))
                {
                    MessageBox("Please select the Customer.");
                    returnStauts = false;
                }
                else
                {
                    returnStauts = false;
                }

            }
            else if (gvProducts.Rows.Count > 0)
            {
                btnPlaceOrder.Enabled = true;
                btnPlaceOrder.Visible = true;
                lblErrorMsg.Visible = false;
            }
        }

        return returnStauts;
    }

    /// <summary>
    /// Clears the product code, quantity and product name both on the server and in the browser
    /// through startup scripts. Each script uses its own key so all of them register. With
    /// ValidateCustomer it also clears the customer box and focuses it. Otherwise it focuses the
    /// product box.
    /// </summary>
    private void clearInputBox(bool ValidateCustomer)
    {

        txtProductCode.Text = "";
        txtQuantity.Text = "";
        string jv = string.Format("javascript:document.getElementById('{0}').value='';", txtQuantity.ClientID);
        ScriptManager.RegisterStartupScript(this, typeof(string), "Qty", jv, true);
        string jv1 = string.Format("javascript:document.getElementById('{0}').value='';", txtProductCode.ClientID);
        ScriptManager.RegisterStartupScript(this, typeof(string), "Prod", jv1, true);
        string Product1 = string.Format("javascript:document.getElementById('{0}').value='';", Product.ClientID);
        ScriptManager.RegisterStartupScript(this, typeof(string), "ProdVal", Product1, true);
        if (ValidateCustomer)
        {
            string Customer1 = string.Format("javascript:document.getElementById('{0}').value='';", Customer.ClientID);
            ScriptManager.RegisterStartupScript(this, typeof(string), "Customer", Customer1, true);
            Customer.Focus();
        }
        else
            Product.Focus();
    }

    /// <summary>
    /// Adds the chosen product. It checks the zero-stock rule, presets the quantity, requires a
    /// loaded customer, then adds the row, saves the cart and focuses the row's quantity box.
    /// </summary>
    protected void btnAdd_Click(object sender, EventArgs e)
    {

        try
        {

            // Runs only when the product name has more than one character.
            if (Product.Text.Length > 1)
            {
                #region
                string[] prodDetails = txtProductCode.Text.Split('φ');
                // When the zero-stock setting is "1", a product whose stock (field 4) is 0,
                // negative or non-numeric is cleared without a message.
                if (hfWODonotAllowZeroStock.Value.Equals("1"))
                {
                    int stockval = 0;
                    int.TryParse(prodDetails[4].ToString(), out stockval);
                    if (stockval <= 0)
                    {
                        clearInputBox(false);
                        Product.Focus();
                        return;
                    }
                }
                int minqty = 0;
                // Field 12 is read as a decimal and truncated. For example, "2.5" gives 2.
                minqty = decimal.ToInt32(Convert.ToDecimal(prodDetails[12].ToString()));

                // The quantity added is the minimum bill quantity when it is above 1, otherwise 1.
                // For example, a minimum of 6 adds 6 and a minimum of 0 adds 1.
                if (minqty > 1)
                {
                    txtQuantity.Text = minqty.ToString();
                }
                else
                {
                    txtQuantity.Text = "1";
                }
                // The button is disabled for the duration of the handler and re-enabled in
                // finally, even on return or exception.
                btnAdd.Enabled = false;
                // A missing flag is normalised to "0", which counts as no customer loaded.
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
                else if (Customer.Text.Length == 0)
                {
                    btnPlaceOrder.Visible = false;
                    MessageBox("Please select the customer name.");
                    clearInputBox(true);
                    return;
                }
                else
                {
                    // On rejection AddRowWithData has already shown its message, so nothing is
                    // saved.
                    if (!AddRowWithData(true))
                        return;
                    clearInputBox(false);
                    bool dcs = (WebCommon.WOCDirectSaveCart_42.Equals(0) ? false : true);
                    cookiessave(dcs);


                    // hfFocusid was set by AddRowWithData to the grid row that holds this product.
                    int focussetid = int.Parse(hfFocusid.Value);
                    TextBox txtQty = (TextBox)gvProducts.Rows[focussetid].Cells[4].FindControl("txtquantity");
                    txtQty.Focus();
                    txtQty.Attributes.Add("onfocus", "this.select()");

                    #endregion
                }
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
    /// Sends the session cart and customer to WebPlaceOrder.CookiesSave. That call fills myCookie
    /// and a customer cookie, and both are added to the response. Callers pass addcart true when
    /// WOCDirectSaveCart_42 is set, and on the explicit cart and delete actions.
    /// </summary>
    private void cookiessave(bool addcart)
    {

        try
        {
            HttpCookie cookieCust = null;
            object obj_DtCurrentTable = Session["CurrentTable"];
            object obj_UserType = Session["uType"];
            object obj_UserId = Session["UserID"];

            WebPlaceOrder webPlaceOrder = new WebPlaceOrder();
            // Session values are copied into locals first because ref arguments need variables.
            webPlaceOrder.CookiesSave(ref obj_DtCurrentTable, ref myCookie, ref cookieCust, ref obj_UserId, ref obj_UserType, txtCustomerCode.Text, Customer.Text, addcart, "WO");
            // If CookiesSave leaves cookieCust null, the second Add throws, and the exception is
            // logged below.
            Response.Cookies.Add(myCookie);
            Response.Cookies.Add(cookieCust);
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }

    }

    /// <summary>
    /// Deletes the clicked row. In descending mode the grid index refers to a newest-first order,
    /// so the table is reordered to match, the row is deleted, the table is restored to ascending
    /// order and renumbered 1..n.
    /// </summary>
    protected void gvProducts_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        try
        {
            // e.RowIndex is the row's position in the grid as displayed.
            int rowIndex = Convert.ToInt32(e.RowIndex);
            DataTable dt = (DataTable)Session["CurrentTable"];

            // CopyToDataTable throws on an empty sequence, so each reorder is guarded by a row
            // count. For example, with 3 rows, grid index 0 in descending mode is Row_Number 3.
            if (WebCommon.WOCProductEntryDescending_1.Equals(1) && dt.Rows.Count > 0)
            {
                dt = dt.AsEnumerable().OrderByDescending(s => s.Field<int>("Row_Number")).CopyToDataTable();
            }

            if (dt.Rows.Count > 0)
            {
                // Delete only marks the row. AcceptChanges then removes it from Rows.
                dt.Rows[rowIndex].Delete();
            }

            dt.AcceptChanges();

            // Returns to ascending order so Row_Number again matches the table index, which
            // txtQuantity_TextChanged relies on.
            if (WebCommon.WOCProductEntryDescending_1.Equals(1) && dt.Rows.Count > 0)
            {
                dt = dt.AsEnumerable().OrderBy(s => s.Field<int>("Row_Number")).CopyToDataTable();
            }

            // Renumbering keeps Row_Number consecutive. For example, after deleting Row_Number 3
            // of 3, the rest remain 1 and 2. After deleting 1 of 3, they become 1 and 2.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                dt.Rows[i]["Row_Number"] = i + 1;
            }

            dt.AcceptChanges();

            Session["CurrentTable"] = dt;

            // An empty cart shows "0.00" for every total.
            if (dt.Rows.Count > 0)
            {
                lblOrderValue.Text = Convert.ToDecimal(dt.Compute("Sum(Total)", "")).ToString();
                lblstockorder.Text = (dt.Compute("Sum(Total)", "stock>0")).ToString();
                IblTotalItem.Text = dt.Rows.Count.ToString();//Total No of Item count
                IblTotalQty.Text = (dt.Compute("sum(Quantity)", "")).ToString();
            }
            else
            {
                lblOrderValue.Text = "0.00";
                lblstockorder.Text = "0.00";
                IblTotalItem.Text = "0.00";
                IblTotalQty.Text = "0.00";

            }
            // A zero value hides the order buttons and resets the placement state in the status
            // cookie.
            if (decimal.Parse(lblOrderValue.Text) > 0)
            {
                btnPlaceOrder.Visible = true;
                btnDelete.Visible = true;
            }
            else
            {
                btnPlaceOrder.Visible = false;
                btnDelete.Visible = false;
                btncart.Visible = false;

                WebPlaceOrder webPlaceOrder = new WebPlaceOrder();
                pageCommonVariable.orderStatus = WebCommon.orderStatusLevel.none;
                pageCommonVariable.orderSeqNo = 0;
                pageCommonVariable.OrderNo = 0;
                pageCommonVariable.companyid = 0;

                webPlaceOrder.SavePleaceOrderStatusCookies(ref pageCommonVariable.orderStatus, ref pageCommonVariable.orderSeqNo, ref pageCommonVariable.OrderNo, ref pageCommonVariable.companyid, "");
                _placeOrderStatusCookie = webPlaceOrder.placeOrderStatusCookie;
                Response.Cookies.Add(_placeOrderStatusCookie);
            }

            bool dcs = (WebCommon.WOCDirectSaveCart_42.Equals(0) ? false : true);
            cookiessave(dcs);

            // This sorted copy is only for binding. The session keeps the ascending table.
            if (WebCommon.WOCProductEntryDescending_1.Equals(1) && dt.Rows.Count > 0)
            {
                dt = dt.AsEnumerable().OrderByDescending(s => s.Field<int>("Row_Number")).CopyToDataTable();
            }

            gvProducts.DataSource = dt;
            gvProducts.DataBind();

            // Reload mode with no alert, so Place Order visibility follows the new row count.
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
    /// Always registers the ShowPopup script. failed routes the text to lblPassErr, otherwise to
    /// lblError. Both labels are cleared first so only one message shows.
    /// </summary>
    public void DisplayError(string sMsg, bool failed)
    {
        ClientScript.RegisterStartupScript(GetType(), "alert", "ShowPopup();", true);
        lblError.Text = "";
        lblPassErr.Text = "";

        if (failed)
        {
            lblPassErr.Text = sMsg;
            return;
        }
        lblError.Text = sMsg;

    }

    /// <summary>
    /// Shows the save or placement result popup, green for success and red otherwise. It then moves
    /// focus to the close button after 100 ms and sets the page focus through textfocus.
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
        ScriptManager.RegisterStartupScript(this, this.GetType(), "FocusScript", "setTimeout(function(){$get('" + btnsavemessageclose.ClientID + "').focus();}, 100);", true);
        textfocus();
    }

    /// <summary>
    /// GetCustomerData reads the customer id from txtCustomerCode. The argument passed here has no
    /// effect.
    /// </summary>
    protected void ddlCustomer_SelectedIndexChanged(object sender, EventArgs e)
    {
        GetCustomerData(0);
    }

    /// <summary>
    /// Runs before placing an order when the quantity-over-stock setting is "1". It compares each
    /// grid quantity box with the row's stored stock and returns false at the first row that
    /// exceeds it, focusing that box.
    /// </summary>
    private bool Stock_Check()
    {
        bool stockcheckstatus = true;
        try
        {
            if (hfWODonotAllowOrderQtyGreaterThanTotalStock.Value.Equals("1"))
            {
                DataTable dt = (DataTable)Session["CurrentTable"];
                // Reorders a copy newest-first, so table row i lines up with grid row i in
                // descending mode.
                if (WebCommon.WOCProductEntryDescending_1.Equals(1) && dt.Rows.Count > 0)
                {
                    dt = dt.AsEnumerable().OrderByDescending(s => s.Field<int>("Row_Number")).CopyToDataTable();
                }

                int rowIndex = 0;
                foreach (DataRow dr in dt.Rows)
                {
                    // Cells[4] holds the quantity TextBox. Its text must parse as an integer.
                    TextBox txtQty = (TextBox)gvProducts.Rows[rowIndex].Cells[4].FindControl("txtQuantity");
                    int qtyval = int.Parse(txtQty.Text);
                    decimal oldstock = decimal.Parse(dt.Rows[rowIndex]["Stock"].ToString());
                    rowIndex++;
                    // For example, a quantity of 12 against stock of 10 fails the check.
                    if (qtyval > oldstock)
                    {
                        txtQty.Focus();
                        txtQty.Attributes.Add("onfocus", "this.select()");
                        return false;
                    }

                }
            }
        }
        catch (Exception ex)
        {
            // If parsing throws, the error is logged and the check returns true.
            Log.writeLog(ex);
        }
        return stockcheckstatus;
    }

    /// <summary>
    /// Places the order. It blocks double clicks, runs the stock check, and passes the session cart
    /// to WebPlaceOrder.Save, which updates pageCommonVariable and myCookie. It then writes the
    /// status cookie with any process error message and redirects to the page that Save chose.
    /// </summary>
    protected void btnPlaceOrder_Click(object sender, EventArgs e)
    {
        btnPlaceOrder.Enabled = false;
        // On failure the button is re-enabled and client script hides the pop-up (onhidepop).
        if (!Stock_Check())
        {
            btnPlaceOrder.Enabled = true;
            ScriptManager.RegisterStartupScript(this, GetType(), "close", "onhidepop();", true);

            return;
        }

        // Sets the shared connection string before Save runs.
        GlobalVariables.ConnectionString = WebConfigINI.DatabaseConnetion(WebConfigINI.SectionName.WebOrderConnection);
        WebPlaceOrder webPlaceOrder = new WebPlaceOrder();

        object product = Session["CurrentTable"];
        // The cart table is passed by ref as an object. The order state fields are passed by ref
        // so Save can set the sequence number, order number and company.
        webPlaceOrder.Save(Session["uType"], Session["UserID"], txtCustomerCode.Text, Customer.Text,
            ref product, GlobalVariables.ConnectionString,
            ref pageCommonVariable.orderStatus, ref pageCommonVariable.orderSeqNo, ref pageCommonVariable.OrderNo, ref pageCommonVariable.companyid, ref myCookie, "", "W");
        // The updated cart cookie is sent only when placement raised no process exception.
        if (webPlaceOrder.orderProcessException == null)
            Response.Cookies.Add(myCookie);
        // The process error message, or an empty string, goes into the status cookie that
        // checkOrderStatusInCookies later reads.
        webPlaceOrder.SavePleaceOrderStatusCookies(ref pageCommonVariable.orderStatus, ref pageCommonVariable.orderSeqNo, ref pageCommonVariable.OrderNo, ref pageCommonVariable.companyid, webPlaceOrder.orderProcessException == null ? "" : webPlaceOrder.orderProcessException.Message);
        _placeOrderStatusCookie = webPlaceOrder.placeOrderStatusCookie;
        Response.Cookies.Add(_placeOrderStatusCookie);
        // When the target is this page, its first load turns the status cookie into the success or
        // failure popup.
        Response.Redirect(webPlaceOrder.ResponseRedirectPage);

        if (webPlaceOrder.GeneralException == null)
        {
            Response.Cookies.Add(myCookie);
            webPlaceOrder.SavePleaceOrderStatusCookies(ref pageCommonVariable.orderStatus, ref pageCommonVariable.orderSeqNo, ref pageCommonVariable.OrderNo, ref pageCommonVariable.companyid, webPlaceOrder.orderProcessException == null ? "" : webPlaceOrder.orderProcessException.Message);
            _placeOrderStatusCookie = webPlaceOrder.placeOrderStatusCookie;
            Response.Cookies.Add(_placeOrderStatusCookie);
        }
        else
            MessageBox(webPlaceOrder.GeneralException.Message.ToString());


        btnPlaceOrder.Enabled = true;
        ScriptManager.RegisterStartupScript(this, GetType(), "loadingshow", "$(.loading).hide();", true);
    }

    /// <summary>
    /// Handles a quantity edit in the grid. It maps the grid row to the session row, applies the
    /// minimum-multiple, positive-quantity and stock rules, then stores the quantity, recomputes
    /// the taxed total, rebinds, saves the cart and refreshes the totals.
    /// </summary>
    protected void txtQuantity_TextChanged(object sender, EventArgs e)
    {
        decimal dmTax = 0;
        int qty = 0;
        try
        {
            TextBox tb = sender as TextBox;
            GridViewRow row = tb.NamingContainer as GridViewRow;
            Label lblrowId = (Label)row.FindControl("lblRowNo");
            string rowValue = lblrowId.Text;
            // In ascending mode the grid index equals the table index. In descending mode the
            // table index is Row_Number − 1. For example, with 4 rows, grid row 0 shows Row_Number
            // 4, which is table index 3.
            int rowIndex = WebCommon.WOCProductEntryDescending_1 == 0 ? row.RowIndex : int.Parse(rowValue) - 1;
            int minqty = 0;

            if (Session["CurrentTable"] != null)
            {
                DataTable DtCurrentTable = (DataTable)Session["CurrentTable"];

                int.TryParse(tb.Text, out qty);

                // The minimum bill quantity is truncated to an integer.
                minqty = decimal.ToInt32(Convert.ToDecimal(DtCurrentTable.Rows[rowIndex]["Prod_minbillqty"].ToString()));
                if (minqty > 1)
                {
                    decimal minqtySetB = 0;

                    // The quantity must be a multiple of the minimum. For example, with a minimum
                    // of 6, 10 leaves 4 and is rejected with a popup, while 12 is accepted.
                    minqtySetB = (decimal)(qty % minqty);
                    if (minqtySetB > 0)
                    {
                        tb.Text = DtCurrentTable.Rows[rowIndex]["Quantity"].ToString();

                        lblcontent.Text = "Minimum Bill Quantity Is " + minqty + ",Multiply of " + minqty + " Quantities Will Be Allowed";
                        // Records the grid row so textfocus returns to it after the popup closes.
                        hfprodminqtyvalidation.Value = row.RowIndex.ToString();
                        mpprodminqty.Show();
                        ScriptManager.RegisterStartupScript(this, this.GetType(), "FocusScript", "setTimeout(function(){$get('" + btnmpclose.ClientID + "').focus();}, 100);", true);
                        return;
                    }
                    else
                    {
                        hfprodminqtyvalidation.Value = "";
                    }
                }

                // Zero, negative or non-numeric input puts the previous quantity back without
                // saving.
                if (qty < 1)
                {
                    tb.Text = DtCurrentTable.Rows[rowIndex]["Quantity"].ToString();
                    return;
                }


                // The stock limit applies only when the LOV quantity format is not "2" and the
                // setting is "1".
                if (!hfWODisplayFormatOfQtyColumninLOV.Value.Equals("2"))
                {
                    if (hfWODonotAllowOrderQtyGreaterThanTotalStock.Value.Equals("1"))
                    {
                        decimal stkval = decimal.Parse(DtCurrentTable.Rows[rowIndex]["stock"].ToString());
                        Label lblstock = (Label)gvProducts.Rows[int.Parse(row.RowIndex.ToString())].Cells[3].FindControl("lblstockstatus");
                        // An over-stock quantity is not saved. The stock label turns red with the
                        // blink class and hfqtyfocusid keeps the row for Page_Load's focus logic.
                        if (qty > stkval)
                        {
                            hfqtyfocusid.Value = row.RowIndex.ToString();
                            TextBox txtQty = (TextBox)gvProducts.Rows[int.Parse(rowIndex.ToString())].Cells[4].FindControl("txtquantity");
                            txtQty.Focus();
                            txtQty.Attributes.Add("onfocus", "this.select()");
                            lblstock.ForeColor = Color.Red;
                            lblstock.Attributes.Add("Class", "lblblink");

                            return;
                        }
                        else
                        {
                            lblstock.ForeColor = Color.Blue;
                            lblstock.Attributes.Remove("Class");
                        }
                    }
                }
                hfqtyfocusid.Value = "";
                // The quantity is accepted here and written to the session row.
                DtCurrentTable.Rows[rowIndex]["Quantity"] = qty;
                decimal prodRate = Convert.ToDecimal(DtCurrentTable.Rows[rowIndex]["Price"]);
                dmTax = Convert.ToDecimal(DtCurrentTable.Rows[rowIndex]["tax"]) / 100;
                decimal ProTotal = (decimal)qty * prodRate;

                // Total is quantity × price plus tax, rounded to 2 places. For example, 4 × 25.00
                // at 5% gives 100.00 + 5.00 = 105.00.
                DtCurrentTable.Rows[rowIndex]["Total"] = Math.Round(ProTotal + (ProTotal * dmTax), 2);                                

                gvProducts.Rows[rowIndex].Style.Remove("border");


                Session["CurrentTable"] = DtCurrentTable;
                //Rebind DataGrid with changed qty amount
                gvProducts.DataSource = DtCurrentTable;
                gvProducts.DataBind();

                // The cart is saved after the rebind, so the stored cart has the new quantity.
                bool dcs = (WebCommon.WOCDirectSaveCart_42.Equals(0) ? false : true);
                cookiessave(dcs);

                decimal tordervalue = 0;

                lblOrderValue.Text = Convert.ToDecimal(DtCurrentTable.Compute("Sum(Total)", "")).ToString();
                // Same totals as in AddRowWithData. The stock-order sum covers only rows with
                // positive stock.
                lblstockorder.Text = (DtCurrentTable.Compute("Sum(Total)", "stock>0")).ToString();
                IblTotalItem.Text = DtCurrentTable.Rows.Count.ToString();//Total No of Item count
                IblTotalQty.Text = (DtCurrentTable.Compute("sum(Quantity)", "")).ToString();

                decimal.TryParse(lblOrderValue.Text, out tordervalue);
                if (tordervalue > 0)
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
    /// Page method for client-side autocomplete. It returns distinct product names containing the
    /// typed text anywhere. For example, "para" matches any name with that substring. The search
    /// text is passed as a parameter.
    /// </summary>
    [WebMethod]
    public static List<string> GetAutoCompleteData(string products)
    {
        string strConnString = WebConfigINI.DatabaseConnetion(WebConfigINI.SectionName.WebOrderConnection);
        List<string> lstproducts = new List<string>();
        using (SqlConnection con = new SqlConnection(strConnString))
        {
            using (SqlCommand cmd = new SqlCommand("select DISTINCT Prod_Name from Product_Master where Prod_Name LIKE '%'+@SearchText+'%'", con))
            {
                con.Open();
                cmd.Parameters.AddWithValue("@SearchText", products);
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    lstproducts.Add(dr["Prod_Name"].ToString());
                }
                return lstproducts;
            }
        }
    }

    protected void btnAddExistsProd_Click(object sender, EventArgs e)
    {


    }

    /// <summary>
    /// Adds the chosen product when the product field changes. The quantity is fixed at 1, with
    /// none of the zero-stock or minimum-quantity presets that btnAdd_Click applies. It uses the
    /// same loaded-customer checks and cart save.
    /// </summary>
    protected void OnProduct_Changed(object sender, EventArgs e)
    {
        try
        {
            // A quantity of 1 is set before validation, so AddRowWithData's quantity check always
            // passes here.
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
            else if (Customer.Text.Length == 0)
            {
                btnPlaceOrder.Visible = false;
                MessageBox("Please select the customer name.");
                clearInputBox(true);
                return;
            }
            else
            {
                // AddRowWithData shows its own message on rejection.
                if (!AddRowWithData(true))
                    return;
                clearInputBox(false);
                bool dcs = (WebCommon.WOCDirectSaveCart_42.Equals(0) ? false : true);
                cookiessave(dcs);
            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }


    /// <summary>
    /// Loads the stock rules into hidden fields and sets grid column visibility. Column 3 holds the
    /// stock status label, column 7 is hidden from customer logins unless WOLOVPriceStatus is set,
    /// and column 2 follows WOLOVBoxpackStatus. Later checks override earlier ones for column 3.
    /// </summary>
    private void DefaultCheckForStock()
    {
        // Both configuration rows are fetched in one query. A missing row leaves that setting at
        // "0".
        string conQuery = "select * from configuration where conf_name in ('WODonotAllowZeroStock','WODonotAllowOrderQtyGreaterThanTotalStock')";
        DataTable dtStock = QueryExecuteObject.dataTable(conQuery);
        if (dtStock.Rows.Count > 0)
        {
            DataRow[] drZeroStock = dtStock.Select("conf_name='WODonotAllowZeroStock'");
            hfWODonotAllowZeroStock.Value = drZeroStock.Length > 0 ? drZeroStock[0]["conf_value"].ToString() : "0";

            DataRow[] drOrderQtyMorethenStock = dtStock.Select("conf_name='WODonotAllowOrderQtyGreaterThanTotalStock'");
            hfWODonotAllowOrderQtyGreaterThanTotalStock.Value = drOrderQtyMorethenStock.Length > 0 ? drOrderQtyMorethenStock[0]["conf_value"].ToString() : "0";


            // Column 3 is hidden unless the quantity-over-stock rule is on, or when no
            // configuration rows exist at all.
            if (hfWODonotAllowOrderQtyGreaterThanTotalStock.Value.Equals("0"))
            {
                gvProducts.Columns[3].Visible = false;
            }
        }
        else
        {
            gvProducts.Columns[3].Visible = false;
        }

        // Reads active user configuration rows 16 and 17. The code takes the first returned row as
        // the LOV quantity format and the second as the stock column switch.
        string myQuery = "Select wuc_value from Wo_user_Configuration where Wuc_id in(16,17) and wuc_Active=1";
        DataTable dtMyQuery = QueryExecuteObject.dataTable(myQuery);

        if (dtMyQuery.Rows.Count > 0)
        {
            // A format of "2" is stored in hfWODisplayFormatOfQtyColumninLOV, which turns off the
            // per-row stock check in txtQuantity_TextChanged, and hides column 3.
            if (dtMyQuery.Rows[0][0].ToString().Equals("2"))
            {
                hfWODisplayFormatOfQtyColumninLOV.Value = dtMyQuery.Rows[0][0].ToString();
                gvProducts.Columns[3].Visible = false;
            }
            // A second value of "1" shows column 3. A second value of "0" shows it only while the
            // quantity-over-stock rule is "1".
            if (dtMyQuery.Rows.Count > 1 && dtMyQuery.Rows[1][0].ToString().Equals("1"))
            {
                gvProducts.Columns[3].Visible = true;
            }
            else if (dtMyQuery.Rows.Count > 1 && dtMyQuery.Rows[1][0].ToString().Equals("0") && hfWODonotAllowOrderQtyGreaterThanTotalStock.Value.Equals("1"))
            {
                gvProducts.Columns[3].Visible = true;
            }

        }

        if (Session["uType"] != null)
        {
            if (Session["uType"].ToString().ToLower().Equals("c"))
            {
                // Customer logins lose column 7 when WOLOVPriceStatus is false.
                if (!WebCommon.WOLOVPriceStatus)
                {
                    gvProducts.Columns[7].Visible = false;
                }
            }
        }

        if (!WebCommon.WOLOVBoxpackStatus)
        {
            gvProducts.Columns[2].Visible = false;
        }
    }

    /// <summary>
    /// Focuses the quantity box in grid row index 4. With fewer than five rows this throws.
    /// </summary>
    public void onfocus_click(object sender, EventArgs e)
    {
        TextBox txtQty = (TextBox)gvProducts.Rows[4].Cells[3].FindControl("txtquantity");
        txtQty.Focus();
        txtQty.Attributes.Add("onfocus", "this.select()");
    }

    /// <summary>
    /// Shows text in the error popup and focuses its button after 100 ms so the popup is rendered
    /// first.
    /// </summary>
    private void MessageBox(string text)
    {
        lblMessage.Text = text;
        mperrorpopup.Show();
        ScriptManager.RegisterStartupScript(this, this.GetType(), "FocusScript", "setTimeout(function(){$get('" + btnNo.ClientID + "').focus();}, 100);", true);
    }

    /// <summary>
    /// HeaderRow exists only after rows are bound, so the thead is set only when the grid has rows.
    /// </summary>
    private void FixedGridviewHeader()
    {
        if (gvProducts.Rows.Count > 0)
        {
            gvProducts.UseAccessibleHeader = true;
            gvProducts.HeaderRow.TableSection = TableRowSection.TableHeader;
        }
    }

    public void Company_click(object sender, EventArgs e)
    {
        CompanySummaryBill();
    }

    /// <summary>
    /// Builds a per-company summary of the cart. It lists companies named in the WOCompanyid
    /// setting, sums each one's taxed totals and quantities from the session table, and shows only
    /// companies with an amount above zero in a popup.
    /// </summary>
    private void CompanySummaryBill()
    {
        try
        {
            // Clears any previous summary so a cart with no matching company shows an empty grid.
            this.gvcompnaywisebillsummary.DataSource = null;
            this.gvcompnaywisebillsummary.DataBind();

            if (Session["CurrentTable"] != null)
            {
                DataTable DtCurrentTable = (DataTable)Session["CurrentTable"];

                var Context = db.configurations;
                var result = from a in Context
                             where a.Conf_name == "WOCompanyid"
                             select a.conf_value;

                // The setting holds the company ids placed inside the IN list.
                string showTradersCompanyOnlyConfig = result.FirstOrDefault();

                DataTable dt_Company = QueryExecuteObject.dataTable("select cmp_id, cmp_name as name,0.00 as TotalItems, 0.00 as amount from company_master with(nolock) where cmp_id in(" + showTradersCompanyOnlyConfig + ")");
                if (dt_Company.Rows.Count > 0)
                {
                    // The amount and item columns are made writable and nullable because Compute
                    // returns DBNull for a company with no cart rows.
                    dt_Company.Columns["amount"].ReadOnly = false;
                    dt_Company.Columns["amount"].AllowDBNull = true;
                    dt_Company.Columns["TotalItems"].ReadOnly = false;
                    dt_Company.Columns["TotalItems"].AllowDBNull = true;

                    foreach (DataRow dr in dt_Company.Rows)
                    {
                        // Compute filters on CompanyID, which is a string column, by the company
                        // id. For example, two rows totalling 35.28 and 105.00 for one company
                        // give 140.28.
                        dr["Amount"] = DtCurrentTable.Compute("Sum(Total)", "CompanyId=" + dr["cmp_id"].ToString());
                        dr["TotalItems"] = DtCurrentTable.Compute("Sum(Quantity)", "CompanyId=" + dr["cmp_id"].ToString());
                    }
                    dt_Company.AcceptChanges();

                    // DBNull and zero amounts fail "Amount>0", so companies with no cart rows are
                    // left out.
                    var orderAmount = dt_Company.Select("Amount>0");

                    if (orderAmount.Length > 0)
                    {
                        this.gvcompnaywisebillsummary.DataSource = orderAmount.CopyToDataTable();
                        this.gvcompnaywisebillsummary.DataBind();
                    }

                    // The popup opens even when no company has an amount.
                    mpcompany.Show();
                    ScriptManager.RegisterStartupScript(this, this.GetType(), "FocusScript", "setTimeout(function(){$get('" + btnclose.ClientID + "').focus();}, 100);", true);
                }
            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }

    /// <summary>
    /// Explicit cart save with addcart true, regardless of WOCDirectSaveCart_42.
    /// </summary>
    public void addcart_click(object sender, EventArgs e)
    {
        try
        {
            cookiessave(true);
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }

    /// <summary>
    /// Stores the LOV column layout that the procedure returns for this user type in a hidden field
    /// for client script.
    /// </summary>
    private void LovColumns()
    {
        DataTable sub_dt = ExecuteDataTable("exec usp_get_lov_setting_json_format 1,@userType", new SqlParameter("@userType", Session["uType"].ToString()));
        // Reads row 0 without a check, so an empty result throws.
        string row = sub_dt.Rows[0][0].ToString();
        hflovcolumns.Value = row;
    }

    /// <summary>
    /// Shows or hides the order-value label, the value column (9) in the cart grid and the amount
    /// column (3) in the company summary together.
    /// </summary>
    public void HideOrderValue(bool status)
    {
        lblordervaluetext.Visible = status;
        lblOrderValue.Visible = status;
        gvProducts.Columns[9].Visible = status;
        gvcompnaywisebillsummary.Columns[3].Visible = status;
    }

    /// <summary>
    /// WODisplayOrderValue decides who sees order values: "C" customer logins only, "E"
    /// non-customer logins only, "B" everyone. Any other value hides them. For example, "E" hides
    /// them from a C login.
    /// </summary>
    public void CommonHideOrderValue()
    {
        string displayOrderValueStatus = WebCommon.WODisplayOrderValue;

        if (displayOrderValueStatus.Equals("C") && Session["uType"].ToString() == "C")
        {
            HideOrderValue(true);
        }
        else if (displayOrderValueStatus.Equals("E") && Session["uType"].ToString() != "C")
        {
            HideOrderValue(true);
        }
        else if (displayOrderValueStatus.Equals("B"))
        {
            HideOrderValue(true);
        }
        else
        {
            HideOrderValue(false);
        }
    }

    /// <summary>
    /// Runs a query or stored procedure call on its own connection and returns the filled table.
    /// Callers pass user values as SqlParameter objects.
    /// </summary>
    private static DataTable ExecuteDataTable(string query, params SqlParameter[] parameters)
    {
        DataTable dt = new DataTable();
        using (SqlConnection cnn = new SqlConnection(WebConfigINI.DatabaseConnetion(WebConfigINI.SectionName.WebOrderConnection)))
        using (SqlCommand cmd = new SqlCommand(query, cnn))
        {
            // Parameters are attached before the adapter is created, so they go with the command.
            cmd.Parameters.AddRange(parameters);
            using (SqlDataAdapter da = new SqlDataAdapter(cmd))
            {
                // Fill opens and closes the connection itself when it starts closed.
                da.Fill(dt);
            }
        }
        return dt;
    }

}
