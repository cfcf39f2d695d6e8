/*
 * Runs an order-entry page whose working order is a DataTable kept in Session["CurrentTable"] and
 * bound to gvProducts. Products reach it as a ten-part '~' string in txtProductCode, which
 * AddRowWithData parses, checks and appends; totals and buttons are then recomputed, and
 * cookiessave writes the list to cookies through WebPlaceOrder. On a first load, the list is
 * rebuilt from the list cookie or from the cookies_data table, with prices and stock refreshed
 * through usp_web_product_list. Placing an order passes the table to WebPlaceOrder.Save and stores
 * the outcome in a status cookie, which checkOrderStatusInCookies reads on the next first load to
 * show a message and reset it. Session["uType"] ("C", "R", "RC" or other) chooses which customer
 * query, panels and focus apply.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class OrderPage : System.Web.UI.Page, System.Web.SessionState.IRequiresSessionState {

    /// <summary>
    /// Cookie for the saved item list, created empty on every request in Page_Load and then filled
    /// by reference inside WebPlaceOrder.CookiesSave or WebPlaceOrder.Save before it is added to
    /// the response.
    /// </summary>
    HttpCookie myCookie;
    /// <summary>
    /// Cookie for the last place-order outcome; each writer replaces it with the
    /// placeOrderStatusCookie that WebPlaceOrder builds and then adds it to the response.
    /// </summary>
    HttpCookie _placeOrderStatusCookie;

    /// <summary>
    /// Runs on every request in a fixed order: restore the session from its cookie, check
    /// maintenance mode, load settings, create the cookies, do the first-load work, then set focus.
    /// Settings are loaded before anything else because the steps after them read WebCommon values.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {

        // When the session has lost its user, it is rebuilt from the protected session cookie. The
        // decoded value is split on '~' into user id, user type and active flag, so a value such
        // as 15~R~True restores UserID "15", uType "R" and isactive "True".
        if (Session["uType"] == null)
        {
            HttpCookie uSessionCokieValue = Request.Cookies[cookiesNameSetting.SessionValue];

            if (uSessionCokieValue != null)
            {
                // An empty value and the literal text "null" are both treated as no cookie.
                if (uSessionCokieValue.Value != "" && !string.IsNullOrEmpty(uSessionCokieValue.Value) && uSessionCokieValue.Value != "null")
                {
                    // If unprotecting yields null, nothing is restored and the session keys stay
                    // unset.
                    string sessionValue = cookiesNameSetting.UnprotectSessionValue(uSessionCokieValue.Value.ToString());
                    if (sessionValue != null)
                    {
                        // The decoded value must hold at least three '~' parts, read here by
                        // position.
                        string[] uSessionValue = sessionValue.Split('~');
                        Session["UserID"] = uSessionValue[0];
                        Session["uType"] = uSessionValue[1];
                        Session["isactive"] = uSessionValue[2];
                    }
                }
            }
        }

        // If Maintainance Screen is enable, by default run the web site to maintainance window.
        if (WebConfigINI.value(WebConfigINI.SectionName.GENERAL, WebConfigINI.SettingName.Maintenance_Mode).Equals("1"))
        {
            // Response.Redirect with one argument ends the response, so none of the page setup
            // below runs while maintenance mode is "1".
            Response.Redirect("Maintenance.aspx");
        }

        WebCommon.setConfigVariable();
        // Reset to 0 before setuserconfigsettings runs, so any per-user value set by that call
        // takes effect after this. At 0, row indexes in the grid match row indexes in the session
        // table.
        WebCommon.WOProductEntryDescending = 0;

        // Session["UserID"] must be set by now, either from the session or from the cookie restore
        // above, and it must be numeric for int.Parse.
        WebCommon.setuserconfigsettings(int.Parse(Session["UserID"].ToString()));

        // Both cookies start empty on each request; cookiessave and btnPlaceOrder_Click fill
        // myCookie by reference before sending it.
        this.myCookie = new HttpCookie(cookiesNameSetting.cookieName);
        this._placeOrderStatusCookie = new HttpCookie(cookiesNameSetting.placedOrderStatusCookieName);

        // Called on postbacks too, because rows restored from view state need their header row
        // marked as a table header again.
        FixedGridviewHeader();
        // First-load only: rebuild the grid from the saved list, copy the stock settings into
        // hidden fields that then carry them across postbacks, and report any pending order
        // outcome.
        if (!Page.IsPostBack)
        {

            Loaddata();
            DefaultCheckForStock();
            checkOrderStatusInCookies();

        }

        // hfqtyfocusid holds a grid row index set by txtQuantity_TextChanged when a quantity
        // exceeded stock. This puts focus back on that row's quantity box after the postback.
        if (hfqtyfocusid.Value.ToString() != "")
        {
            try
            {
                DataTable dttbl = ((DataTable)Session["CurrentTable"]);
                if (dttbl.Rows.Count > 0)
                {
                    // The hidden value is a grid row index, not a table index. A stale index or a
                    // missing session table throws, and the catch below only logs it.
                    TextBox txtqty = (TextBox)gvProducts.Rows[Int32.Parse(hfqtyfocusid.Value)].Cells[4].FindControl("txtquantity");
                    txtqty.Focus();
                    txtqty.Attributes.Add("onfocus", "this.select()");
                }
                else
                {
                    // With no rows there is nothing to focus, so the pending index is dropped.
                    hfqtyfocusid.Value = "";
                }
            }
            catch (Exception uException)
            {
                Log.writeLog(uException);
            }
        }
        else
        {
            // With no pending row, customers (uType "C") start in the product box and all other
            // user types start in the customer box.
            if (Session["uType"].ToString() == "C")
            {
                Product.Focus();
            }
            else
            {
                Customer.Focus();
            }
        }
    }


    /// <summary>
    /// Sets up the first screen. It shows or hides the customer and stock labels by user type,
    /// rebuilds the grid from the saved list, then clears the entry boxes.
    /// </summary>
    private void Loaddata()
    {
        BindCustomer();

        if (Session["UserID"] != null && Session["uType"] != null)
        {
            // Null when the configuration row is missing. It is consulted only for user types
            // other than "C", "R" and "RC".
            string stockvaluecheck = (db.configurations.Where(a => a.Conf_name == "WOShowonlystockvalue").Select(a => a.conf_value).FirstOrDefault());

            customerosinfo.Visible = false;
            btnShowCustInfo.Visible = false;

            // Customers see their own information panel at once; getCustData looks them up by
            // their session user id, not by the customer box.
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
            else if (stockvaluecheck == "1")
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
            this.cookiesDataLoadInGrid();
        else
            cookiesDataLoadInGrid();
        // cookiesDataLoadInGrid fills these boxes item by item to reuse AddRowWithData, so the
        // last loaded item would otherwise stay in them.
        txtProductCode.Text = string.Empty;
        Product.Text = string.Empty;
        txtQuantity.Text = string.Empty;
    }

    /// <summary>
    /// To check order status is already in cookie?
    /// </summary>
    private void checkOrderStatusInCookies()
    {
        // The status cookie holds '~'-separated parts, and five are expected: part 0 is a
        // temporary order sequence number, part 1 the order number, part 2 "success" or "failed",
        // and part 3 a failure message.
        string[] orderStatusArr = null;
        
        _placeOrderStatusCookie = Request.Cookies[cookiesNameSetting.placedOrderStatusCookieName];

        if (_placeOrderStatusCookie != null)
        {
            // An empty value or the text "null" leaves orderStatusArr null, which leads to the
            // reset branch at the end.
            if (_placeOrderStatusCookie.Value != "" && !string.IsNullOrEmpty(_placeOrderStatusCookie.Value) && _placeOrderStatusCookie.Value != "null")
            {
                orderStatusArr = _placeOrderStatusCookie.Value.Split('~');
            }
        }

        WebPlaceOrder placeOrder = new WebPlaceOrder();
        if (orderStatusArr != null)
        {
            // Any part count other than five is treated like no status and reset.
            if (orderStatusArr.Length.Equals(5))
            {
                // The status is matched case-insensitively. On success the order number is shown
                // once, and the cookie is then overwritten with a reset status so the message does
                // not repeat on the next load.
                if (orderStatusArr[2].ToLower().Equals("success"))
                {
                    DisplayError("Order placed successfully. Your Order Number is " + orderStatusArr[1] + ".", false);

                    #region Clear Previous Place Order Status in Cookies

                    pageCommonVariable.orderStatus = WebCommon.orderStatusLevel.noOrderProcessed;
                    pageCommonVariable.orderSeqNo = 0;
                    pageCommonVariable.OrderNo = 0;
                    pageCommonVariable.companyid = 0;

                    // Each branch follows the same pattern: set the shared pageCommonVariable
                    // fields, let SavePleaceOrderStatusCookies build placeOrderStatusCookie from
                    // them, then add that cookie to the response.
                    placeOrder.SavePleaceOrderStatusCookies(ref pageCommonVariable.orderStatus, ref pageCommonVariable.orderSeqNo, ref pageCommonVariable.OrderNo, ref pageCommonVariable.companyid, "");

                    _placeOrderStatusCookie = placeOrder.placeOrderStatusCookie;
                    Response.Cookies.Add(_placeOrderStatusCookie);

                    #endregion Clear Previous Place Order Status in Cookies
                }
                else if (orderStatusArr[2].ToLower().Equals("failed"))
                {
                    // A failure that carries a message keeps the temporary sequence number and
                    // company id and marks the order as items saved but not yet final.
                    if (!orderStatusArr[3].Trim().Equals(""))
                    {
                        pageCommonVariable.orderSeqNo = 0;
                        // TryParse sets orderSeqNo to 0 when part 0 is not a number.
                        long.TryParse(orderStatusArr[0].ToString(), out pageCommonVariable.orderSeqNo);

                        if (orderStatusArr[3].Trim().Equals("") && pageCommonVariable.orderSeqNo > 0)
                        {
                            DisplayError("Unsaved order items loaded. Temp Order Number is " + pageCommonVariable.orderSeqNo, true);
                        }
                        else
                        {
                            // The failure message from part 3 is shown in the failure label of the
                            // popup.
                            DisplayError(orderStatusArr[3], true);
                        }

                        // OrderNo is cleared, but orderSeqNo and companyid are written back into
                        // the new status cookie.
                        pageCommonVariable.orderStatus = WebCommon.orderStatusLevel.items_saved_but_have_unable_to_saveAsFinal;
                        pageCommonVariable.OrderNo = 0;

                        placeOrder.SavePleaceOrderStatusCookies(ref pageCommonVariable.orderStatus, ref pageCommonVariable.orderSeqNo, ref pageCommonVariable.OrderNo, ref pageCommonVariable.companyid, "");

                        _placeOrderStatusCookie = placeOrder.placeOrderStatusCookie;
                        Response.Cookies.Add(_placeOrderStatusCookie);
                    }
                    else
                    {
                        // A failure with a blank message is treated like no order at all and every
                        // status field is reset.
                        pageCommonVariable.orderStatus = WebCommon.orderStatusLevel.noOrderProcessed;
                        pageCommonVariable.orderSeqNo = 0;
                        pageCommonVariable.OrderNo = 0;
                        pageCommonVariable.companyid = 0;

                        placeOrder.SavePleaceOrderStatusCookies(ref pageCommonVariable.orderStatus, ref pageCommonVariable.orderSeqNo, ref pageCommonVariable.OrderNo, ref pageCommonVariable.companyid, "");

                        _placeOrderStatusCookie = placeOrder.placeOrderStatusCookie;
                        Response.Cookies.Add(_placeOrderStatusCookie);
                    }
                }
                else
                {
                    // Any status word other than "success" or "failed" also resets.
                    pageCommonVariable.orderStatus = WebCommon.orderStatusLevel.noOrderProcessed;
                    pageCommonVariable.orderSeqNo = 0;
                    pageCommonVariable.OrderNo = 0;
                    pageCommonVariable.companyid = 0;

                    placeOrder.SavePleaceOrderStatusCookies(ref pageCommonVariable.orderStatus, ref pageCommonVariable.orderSeqNo, ref pageCommonVariable.OrderNo, ref pageCommonVariable.companyid, "");

                    _placeOrderStatusCookie = placeOrder.placeOrderStatusCookie;
                    Response.Cookies.Add(_placeOrderStatusCookie);
                }
            }
            else
            {
                pageCommonVariable.orderStatus = WebCommon.orderStatusLevel.noOrderProcessed;
                pageCommonVariable.orderSeqNo = 0;
                pageCommonVariable.OrderNo = 0;
                pageCommonVariable.companyid = 0;

                placeOrder.SavePleaceOrderStatusCookies(ref pageCommonVariable.orderStatus, ref pageCommonVariable.orderSeqNo, ref pageCommonVariable.OrderNo, ref pageCommonVariable.companyid, "");

                _placeOrderStatusCookie = placeOrder.placeOrderStatusCookie;
                Response.Cookies.Add(_placeOrderStatusCookie);
            }
        }
        else
        {
            // No usable cookie also writes a reset status cookie, so each first load leaves a
            // status cookie in the response.
            pageCommonVariable.orderStatus = WebCommon.orderStatusLevel.noOrderProcessed;
            pageCommonVariable.orderSeqNo = 0;
            pageCommonVariable.OrderNo = 0;
            pageCommonVariable.companyid = 0;

            placeOrder.SavePleaceOrderStatusCookies(ref pageCommonVariable.orderStatus, ref pageCommonVariable.orderSeqNo, ref pageCommonVariable.OrderNo, ref pageCommonVariable.companyid, "");

            _placeOrderStatusCookie = placeOrder.placeOrderStatusCookie;
            Response.Cookies.Add(_placeOrderStatusCookie);
        }


    }


    /// <summary>
    /// Load Customer, Customer Information and product and product information from cookies and also check the expire date.....
    /// </summary>
    private void cookiesDataLoadInGrid()
    {
        
        // The list is taken from the list cookie or, when that is empty, from the user's
        // cookies_data rows. It is parsed from JSON with column "C" as product code and "Q" as
        // quantity, joined to current product data, and each match is pushed through the entry
        // boxes into AddRowWithData(false). Any exception leaves an empty grid.
        try
        {

            string uCurrentListCookiesString = "";
            // Hidden until a loaded item is found within the allowed expiry days.
            btnExpDelete.Visible = false;

            HttpCookie uCurrentListCookie = new HttpCookie(cookiesNameSetting.cookieName);
            uCurrentListCookie = Request.Cookies[cookiesNameSetting.cookieName];
            if (uCurrentListCookie != null)
            {
                if (uCurrentListCookie.Value != "" && !string.IsNullOrEmpty(uCurrentListCookie.Value) && uCurrentListCookie.Value != "null")
                {
                    uCurrentListCookiesString = uCurrentListCookie.Value;
                }
            }


            // Inactive users get a message and nothing is loaded. A missing isactive value throws,
            // and the outer catch then resets the grid.
            string uIsactive = Session["isactive"].ToString().ToLower();
            if (uIsactive.Equals("false"))
            {
                MessageBox("Access denied. Please contact distributor.");
                return;
            }

            // If cookie is empty then load data from database
            if (uCurrentListCookiesString.Equals("") && Session["UserID"]!=null)
            {
                try
                {
                    // int.Parse throws on a non-numeric UserID; the catch below logs it and the
                    // list stays empty.
                    string uLoginID = int.Parse(Session["UserID"].ToString()).ToString();
                    DataTable tblCookies = QueryExecuteObject.dataTable("select * from cookies_data where cd_loginid=" + uLoginID);

                    // Each row overwrites the list string and the header cookie, so with several
                    // rows the last one is used.
                    foreach (DataRow dr in tblCookies.Rows)
                    {
                        uCurrentListCookiesString = dr["cd_detail_value"].ToString();

                        HttpCookie objCookie = new HttpCookie(cookiesNameSetting.custoInfoCookieName);
                        objCookie.Value = "";
                        // Non-customers get the saved header back, read later as customer code and
                        // name split on '~'. Customers get an empty value.
                        if (Session["uType"].ToString() != "C")
                        {
                            objCookie.Value = dr["cd_header_value"].ToString();
                        }
                        // The restored header cookie lasts 20 days.
                        objCookie.Expires = DateTime.Now.AddDays(20);
                        Response.Cookies.Add(objCookie);
                    }
                }
                catch (Exception ex)
                {
                    Log.writeLog(ex);
                }
            }

            if (!uCurrentListCookiesString.Equals(""))
            {
                try
                {
                    // SetInitialRow stores an empty table in the session and binds it.
                    // jsonToDataTable then replaces only the local variable, so AddRowWithData
                    // appends the loaded items to that empty session table.
                    DataTable uDt = SetInitialRow();
                    uDt = WebCommon.jsonToDataTable(uCurrentListCookiesString);
                    // An empty list gives an empty grid.
                    if (uDt.Rows.Count == 0 && uDt != null)
                    {
                        uDt = SetInitialRow();
                    }
                    else
                    {
                        // Codes are joined with commas, so rows with C values 101 and 205 give
                        // "101,205".
                        string codes = "";
                        foreach (DataRow dr in uDt.Rows)
                        {
                            if (!codes.Equals(""))
                                codes += ",";

                            codes += dr["C"].ToString();
                           
                        }

                        if (codes.Length > 0)
                        {
                            int iCompanyID = 0;
                            object csCompID = Session["customercompanyid"];

                            Int32.TryParse((csCompID == null ? "0" : csCompID.ToString()), out iCompanyID);

                            // The code list goes into the procedure call text as a quoted string
                            // with any single quote doubled.
                            string listProductQuery = "usp_web_product_list 0,0,'', 0, 0,'" + codes.Replace("'", "''") + "',1";
                            
                            DataTable tblProdList = QueryExecuteObject.dataTable(listProductQuery);

                            // The inner join drops saved codes that the procedure no longer
                            // returns. Order follows the saved list, and the price shows as "0"
                            // when WODontShowSaleRate is 1.
                            var productList =
                            (from e in uDt.AsEnumerable()
                             join t2 in tblProdList.AsEnumerable() on e["C"].ToString() equals t2["prod_code"].ToString()
                             where e["C"].ToString() == t2["prod_code"].ToString()
                             select new
                             {
                                 Code = e["C"],
                                 Name = t2["prod_name"],
                                 Price = (WebCommon.WODontShowSaleRate.Equals(1) ? "0" : t2["Prod_Recent_SalRate"]),
                                 MRP = t2["prod_recent_mrp"],
                                 Stock = t2["qty"],
                                 Mfr = t2["prod_mfrshortname"],
                                 Offer = t2["Offer"],
                                 Tax = t2["tax"],
                                 OrderQty = e["Q"],
                                 CompanyId = t2["Prod_CompanyID"],
                                 ExpAge = t2["prod_expiry_age"] 
                             }).ToList();

                            foreach (var item in productList)
                            {
                                // Builds the same ten-part string that product selection places in
                                // txtProductCode. AddRowWithData reads it by position: 0 code, 1
                                // name, 2 price, 3 MRP, 4 stock, 5 maker, 6 offer, 7 tax, 8
                                // company, 9 expiry age.
                                this.txtProductCode.Text = item.Code + "~" + item.Name + "~" + item.Price + "~" + item.MRP + "~" + item.Stock + "~" + item.Mfr + "~" + item.Offer + "~" + item.Tax + "~" + item.CompanyId + "~" +item.ExpAge;
                                this.Product.Text = item.Name.ToString();
                                this.txtQuantity.Text = item.OrderQty.ToString();

                                // Loaded items are not refused for expiry, because
                                // AddRowWithData(false) skips that test; the delete-expired button
                                // is shown instead. With AllowExpiryDaysSA 30, an item aged 12
                                // days shows the button.
                                if (WebCommon.AllowExpiryDaysSA > 0 && WebCommon.WODontAllowdExpiryItem.Equals(1))
                                {
                                    int itemExpAge = 0;
                                    
                                    Int32.TryParse(item.ExpAge.ToString(), out itemExpAge);
                                    if (itemExpAge <= WebCommon.AllowExpiryDaysSA)
                                    {
                                        btnExpDelete.Visible = true;
                                    }
                                }

                                // A false return skips that item, for example a zero price or a
                                // failed session check.
                                AddRowWithData(false);
                            }

                            if (Session["uType"].ToString() != "C")
                            {
                                HttpCookie objCookie = Request.Cookies[cookiesNameSetting.custoInfoCookieName];

                                if (objCookie.Value != "" && !string.IsNullOrEmpty(objCookie.Value) && objCookie.Value != "null")
                                {
                                    txtCustomerCode.Text = objCookie.Value.ToString().Split('~')[0].ToString();
                                    Customer.Text = objCookie.Value.ToString().Split('~')[1].ToString();
                                }
                            }
                            else
                            {
                                btnViewData.Visible = false;
                            }

                            // Writes the list back so the cookies match the rebuilt table.
                            cookiessave();

                            // Counts only the loaded rows, with no extra row and no alert, and
                            // hides Place Order when they already exceed the maximum.
                            checkMaximumItemAllowed(true, true);

                            // Called directly with null arguments to show the customer panel when
                            // a customer code was restored.
                            btnViewData_Click(null, null);
                        }
                    }  
                }
                catch
                {
                    // Any failure while rebuilding leaves an empty grid and an empty session
                    // table.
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
    /// Colors each product name by its expiry age. With WODontAllowdExpiryItem 1 and
    /// AllowExpiryDaysSA 30, an age of 30 shows red and 31 black. Unlike the add path, this has no
    /// AllowExpiryDaysSA &gt; 0 test, so at 0 an age of -2 still shows red.
    /// </summary>
    protected void gvProducts_DataBound(object sender, EventArgs e)
    {
        for (int i = 0; i <= gvProducts.Rows.Count - 1; i++)
        {
            Label lblExpAge = (Label)gvProducts.Rows[i].FindControl("lblExpage");
            Label lblprodCode = (Label)gvProducts.Rows[i].FindControl("lblProductName");

            // int.Parse throws when the expiry label is blank or not a number.
            int prodExpAge = int.Parse(lblExpAge.Text);
            if (prodExpAge <= WebCommon.AllowExpiryDaysSA && WebCommon.WODontAllowdExpiryItem.Equals(1))
            {
                gvProducts.Rows[i].Cells[1].BackColor = System.Drawing.Color.White;
                lblprodCode.ForeColor = System.Drawing.Color.Red;
            }
            else
            {
                gvProducts.Rows[i].Cells[1].BackColor = System.Drawing.Color.White;
                lblprodCode.ForeColor = System.Drawing.Color.Black;
            }
        }
    }

    /// <summary>
    /// Shows and fills the customer panel only when a customer code is present; also called from
    /// cookiesDataLoadInGrid with null arguments.
    /// </summary>
    protected void btnViewData_Click(object sender, EventArgs e)
    {
        if (txtCustomerCode.Text.Length > 0) {

            CustinfoControl(true);
            getCustData();
        }

        else CustinfoControl(false);
    }

    private void CustinfoControl(bool status)
    {
        btnShowCustInfo.Visible = status;
        customerosinfo.Visible = status;
    }

    /// <summary>
    /// Looks up the current customer and fills the panel labels. customerselected starts at "0" and
    /// becomes "1" only when a row is found; btnAdd_Click and OnProduct_Changed refuse to add items
    /// while it is "0".
    /// </summary>
    private void getCustData()
    {
        DataTable dt =new DataTable();

        Session["customerselected"] = "0";

        // The configured company id list is placed inside the IN list of the query. The subquery
        // picks the lowest matching id and joins it on 1=1, so each customer row carries that one
        // company.
        string companyids = (db.configurations.Where(a => a.Conf_name == "WOCompanyid").Select(a => a.conf_value).FirstOrDefault());

        long customerCode = 0;
        // TryParse leaves 0 for a blank or non-numeric code, so the query then looks for customer
        // code 0.
        long.TryParse(txtCustomerCode.Text.Trim(), out customerCode);

        if (Session["uType"].ToString() == "C")
        {
            // mincrdayscount is the number of days since the customer's oldest voucher with a
            // positive balance, or 0 when there is none; scrText compares it with Cus_CrDays.
            dt = QueryExecuteObject.dataTable("select cus_code,Cus_name, Cus_Address, Cus_Street, Cus_Place, Cus_Pin, Cus_Mobile, Cus_CrLimit, Cus_CrDays, Cus_DueDays, Cus_outstand_amount, Cus_outstand_bill_count, isnull(mincrdayscount,0) as mincrdayscount, R.rep_name, Cus_CompanyID, cmp.cmp_id, cmp.cmp_name, cus_mfrcode from Customer_Master inner join rep_master R on R.rep_code=Cus_repcode inner join (select top 1 cmp_id, cmp_name from company_master where cmp_id in("+ companyids +") order by cmp_id) as cmp on 1=1 left join (select datediff(day,min(osd_voucherdate),getdate()) as mincrdayscount, osd_cus_code from outstanding_detail with(nolock) where osd_balance>0 group by osd_cus_code) as od on od.osd_cus_code= cus_code where cus_code=" + Session["UserId"].ToString());

            if (dt.Rows.Count > 0)
            {
                Session["customerselected"] = "1";

                lblAddress.Text = dt.Rows[0]["Cus_Street"].ToString();
                lblCompanyID.Text = dt.Rows[0]["Cus_CompanyID"].ToString();
                lblcompany.Text = dt.Rows[0]["cmp_name"].ToString();

                // Kept in the session for the cookie reload, which reads customercompanyid.
                Session["customercompanyid"] = lblCompanyID.Text;
                Session["customermfrcode"] = dt.Rows[0]["cus_mfrcode"].ToString();

                lblArea.Text = dt.Rows[0]["Cus_Address"].ToString();
                lblMobile.Text = dt.Rows[0]["Cus_Mobile"].ToString();
                // Formatted to two decimals, so 1234.5 shows as 1234.50.
                lblOutStandingAmt.Text = Convert.ToDouble(dt.Rows[0]["Cus_outstand_amount"].ToString()).ToString("#0.00");
                lblBillCount.Text = dt.Rows[0]["Cus_outstand_bill_count"].ToString();
                lblSalesMan.Text = dt.Rows[0]["rep_name"].ToString();
                lblTotalQty.Text = "N/A";
                lblPlace.Text = dt.Rows[0]["Cus_Place"].ToString();
                lblPincode.Text = dt.Rows[0]["Cus_Pin"].ToString();
                lblOSAmt.Text = lblOutStandingAmt.Text;
                lblBillCount1.Text = lblBillCount.Text;
            }
        }
        else if (Session["uType"].ToString() == "R")
        {
            // True whenever the customer box has any text.
            if (txtCustomerCode.Text.Length > 0 || txtCustomerCode.Text != "")
            {
                dt = QueryExecuteObject.dataTable("select cus_code, Cus_Address, Cus_Street, Cus_Place, Cus_Pin, Cus_Mobile, Cus_CrLimit, Cus_CrDays, Cus_DueDays, Cus_outstand_amount, Cus_outstand_bill_count, isnull(mincrdayscount,0) as mincrdayscount, Cus_CompanyID, R.rep_name, cus_mfrcode, cmp.cmp_id, cmp.cmp_name from Customer_Master inner join rep_master R on R.rep_code=Cus_repcode inner join (select top 1 cmp_id, cmp_name from company_master where cmp_id in(" + companyids + ") order by cmp_id) as cmp on 1=1 left join (select datediff(day,min(osd_voucherdate),getdate()) as mincrdayscount, osd_cus_code from outstanding_detail with(nolock) where osd_balance>0 group by osd_cus_code) as od on od.osd_cus_code= cus_code  where cus_code="+customerCode);

                if (dt.Rows.Count > 0)
                {
                    Session["customerselected"] = "1";

                    lblAddress.Text = dt.Rows[0]["Cus_Street"].ToString();
                    lblCompanyID.Text = dt.Rows[0]["Cus_CompanyID"].ToString();
                    lblcompany.Text = dt.Rows[0]["cmp_name"].ToString();

                    Session["customercompanyid"] = lblCompanyID.Text;
                    Session["customermfrcode"] = dt.Rows[0]["cus_mfrcode"].ToString();

                    lblMobile.Text = dt.Rows[0]["Cus_Mobile"].ToString();
                    lblArea.Text = dt.Rows[0]["Cus_Address"].ToString();
                    lblOutStandingAmt.Text = Convert.ToDouble(dt.Rows[0]["Cus_outstand_amount"].ToString()).ToString("#0.00");
                    lblBillCount.Text = dt.Rows[0]["Cus_outstand_bill_count"].ToString();
                    lblSalesMan.Text = dt.Rows[0]["rep_name"].ToString();
                    lblTotalQty.Text = "N/A";
                    lblPlace.Text = dt.Rows[0]["Cus_Place"].ToString();
                    lblPincode.Text = dt.Rows[0]["Cus_Pin"].ToString();
                    lblOSAmt.Text = lblOutStandingAmt.Text;
                    lblBillCount1.Text = lblBillCount.Text;
                }
            }
        }
        else if (Session["uType"].ToString() == "RC")
        {
            if (txtCustomerCode.Text.Length > 0 || txtCustomerCode.Text != "")
            {
                dt = QueryExecuteObject.dataTable("select cus_code, Cus_Address, Cus_Street, Cus_Place, Cus_Pin, Cus_Mobile, Cus_CrLimit, Cus_CrDays, Cus_DueDays, Cus_outstand_amount, Cus_outstand_bill_count, isnull(mincrdayscount,0) as mincrdayscount, R.rep_name,Cus_CompanyID, cmp.cmp_id, cmp.cmp_name,cus_mfrcode from Customer_Master inner join rep_master R on R.rep_code=Cus_repcode inner join (select top 1 cmp_id, cmp_name from company_master where cmp_id in(" + companyids + ") order by cmp_id) as cmp on 1=1 left join (select datediff(day,min(osd_voucherdate),getdate()) as mincrdayscount, osd_cus_code from outstanding_detail with(nolock) where osd_balance>0 group by osd_cus_code) as od on od.osd_cus_code= cus_code where cus_code=" + customerCode);

                if (dt.Rows.Count > 0)
                {
                    Session["customerselected"] = "1";

                    lblAddress.Text = dt.Rows[0]["Cus_Street"].ToString();
                    lblCompanyID.Text = dt.Rows[0]["Cus_CompanyID"].ToString();
                    lblcompany.Text = dt.Rows[0]["cmp_name"].ToString();

                    Session["customercompanyid"] = lblCompanyID.Text;
                    Session["customermfrcode"] = dt.Rows[0]["cus_mfrcode"].ToString();

                    lblMobile.Text = dt.Rows[0]["Cus_Mobile"].ToString();
                    lblArea.Text = dt.Rows[0]["Cus_Address"].ToString();
                    lblOutStandingAmt.Text = Convert.ToDouble(dt.Rows[0]["Cus_outstand_amount"].ToString()).ToString("#0.00");
                    lblBillCount.Text = dt.Rows[0]["Cus_outstand_bill_count"].ToString();
                    lblSalesMan.Text = dt.Rows[0]["rep_name"].ToString();
                    lblTotalQty.Text = "N/A";
                    lblPlace.Text = dt.Rows[0]["Cus_Place"].ToString();
                    lblPincode.Text = dt.Rows[0]["Cus_Pin"].ToString();
                    lblOSAmt.Text = lblOutStandingAmt.Text;
                    lblBillCount1.Text = lblBillCount.Text;
                }
            }
        }

        // Settings and credit checks run only when a customer row was found.
        if (dt.Rows.Count > 0)
        {
            scrText(ref dt);
        }
    }

    /// <summary>
    /// Decides whether the outstanding-amount panels show and raises the credit-days alert. The
    /// panel setting falls back to "1" when it is missing or blank, values above 1 count as 1, and
    /// only 0 hides the panels, and only for customers. A non-numeric value parses to 0 and also
    /// hides them.
    /// </summary>
    private void scrText(ref DataTable dt)
    {
        string uTmpValue;

        try
        {
            uTmpValue = (db.configurations.Where(a => a.Conf_name == "WOShowOSAmountInOrderPage").Select(a => a.conf_value).FirstOrDefault());
            uTmpValue = uTmpValue == null ? "1" : uTmpValue.Trim().Equals("") ? "1" : uTmpValue.Trim();

            int i = 0;
            int.TryParse(uTmpValue, out i);
            if (i > 1) { i = 1; }
            if (i.Equals(0))
            {
                if (Session["uType"].ToString() == "C")
                {
                    customerosinfo.Visible = false;
                    osview.Visible = false;
                    billnoview.Visible = false;
                }
            }
        }
        catch (Exception)
        {
        }

        // With WOShowalertMsg 0, no credit alert is raised.
        if (WebCommon.WOShowalertMsg.Equals(0))
            return;

        int creditDays = 0;

        // With 45 days since the oldest open voucher and 30 credit days, the result is 15, which
        // is above 0 and triggers the label and popup. Equal values give 0 and no alert.
        creditDays = Convert.ToInt32(dt.Rows[0]["mincrdayscount"].ToString()) - Convert.ToInt32(dt.Rows[0]["Cus_CrDays"].ToString());

        lblCustomerInfoMessage.Text = ( creditDays > 0 )  ? "Credit Days Exceeded." : "";

        if (creditDays > 0)
        {
            lblCustomerInfoMessage.Text = "Credit Days Exceeded";
            lblCustomerInfoMessage.Visible = true;
        }

        if (creditDays > 0)
        {
            MessageBox("Credit Days Exceeded.");
        }

    }

    /// <summary>
    /// Only shows the confirmation text in the popup. Rows are removed in deleteRow, through
    /// DeleteModelRecord and DeleteModelExpRecord.
    /// </summary>
    protected void DeleteRecord(object sender, EventArgs e)
    {
        DisplayError("Do you want to Delete this all Record", true);



    }

    protected void DeleteExpRecord(object sender, EventArgs e)
    {
        DisplayError("Do you want to Delete this all Record", true);

    }



    /// <summary>
    /// Clears every row.
    /// </summary>
    protected void DeleteModelRecord(object sender, EventArgs e)
    {
        deleteRow(false);
    }

    /// <summary>
    /// Removes only rows at or within the allowed expiry days.
    /// </summary>
    protected void DeleteModelExpRecord(object sender, EventArgs e)
    {
        deleteRow(true);
    }

    /// <summary>
    /// Each pass scans from the top and deletes the first row that qualifies, then starts again,
    /// because GridView.DeleteRow raises gvProducts_RowDeleting, which rebinds and renumbers the
    /// grid. It stops after a pass that deletes nothing.
    /// </summary>
    private void deleteRow(bool deleteExpiryItem)
    {
       
        while (true)
        {
            bool rowDeleted = false;

            for (int i = 0; i < gvProducts.Rows.Count; i++)
            {
                bool deleteThis = true;
                // In expiry mode, with AllowExpiryDaysSA 30, ages 10 and 45 mean the first row
                // goes and the second stays. When the expiry settings are off, every row qualifies
                // even in expiry mode.
                if (deleteExpiryItem)
                {
                    if (WebCommon.AllowExpiryDaysSA > 0 && WebCommon.WODontAllowdExpiryItem.Equals(1))
                    {
                        int itemExpAge = 0;

                        Label lblExpage = (Label)gvProducts.Rows[i].FindControl("lblExpage");

                        Int32.TryParse(lblExpage.Text, out itemExpAge);
                        if (WebCommon.AllowExpiryDaysSA < itemExpAge)
                        {
                            deleteThis = false;
                        }

                    }
                }

                if (deleteThis)
                {
                    // Raises gvProducts_RowDeleting, which updates the session table, totals and
                    // cookies for this row.
                    gvProducts.DeleteRow(i);
                    rowDeleted = true;
                    break;
                }
            }

            if (!rowDeleted)
                break;

        }

        // Emptying the grid in expiry mode is then handled like delete-all.
        if (gvProducts.Rows.Count.Equals(0))
        {
            deleteExpiryItem = false;
        }

        // Delete-all resets the table, totals and order buttons.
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

        // Near-expiry rows are gone in either mode, so the button is hidden.
        btnExpDelete.Visible = false;
        cookiessave();

        // Any pending failed-order status is forgotten by writing a reset status cookie.
        WebPlaceOrder preOrder = new WebPlaceOrder();

        pageCommonVariable.orderStatus = WebCommon.orderStatusLevel.noOrderProcessed;
        pageCommonVariable.orderSeqNo = 0;
        pageCommonVariable.OrderNo = 0;
        pageCommonVariable.companyid = 0;

        preOrder.SavePleaceOrderStatusCookies(ref pageCommonVariable.orderStatus, ref pageCommonVariable.orderSeqNo, ref pageCommonVariable.OrderNo, ref pageCommonVariable.companyid, "");

        _placeOrderStatusCookie = preOrder.placeOrderStatusCookie;
        Response.Cookies.Add(_placeOrderStatusCookie);
    }
    protected void Refresh_Click(object sender, EventArgs e)
    {
        // A fresh GET request, so the first-load path runs again and rebuilds the grid from
        // cookies.
        Response.Redirect("OrderPage.aspx");
    }
    private void BindCustomer()
    {
        try
        {
            QueryExecuteObject.dataTable("Select Cus_Name, Cus_Mobile, Cus_Place, Cus_Code from customer_master where cus_activemode = 1 order by Cus_Name");
        }
        catch (Exception ex)
        {
            // A query failure is logged and shown in the failure label of the popup.
            Log.writeLog(ex);
            DisplayError(ex.Message, true);
        }
    }

    /// <summary>
    /// Reads customer data through the getCustomerMasterData_WO stored procedure. The CusID
    /// argument is replaced by the number in txtCustomerCode, and Convert.ToInt32 throws on empty
    /// or non-numeric text, which the catch logs and shows.
    /// </summary>
    public void GetCustomerData(int CusID)
    {
        try
        {
            SqlConnection conn = new SqlConnection(WebConfigINI.DatabaseConnetion(WebConfigINI.SectionName.ConnectionStrings));
            conn.Open();
            SqlCommand command = new SqlCommand("getCustomerMasterData_WO", conn);
            command.CommandType = CommandType.StoredProcedure;
            CusID = Convert.ToInt32(txtCustomerCode.Text);
            command.Parameters.Add(new SqlParameter("@CustId", Convert.ToInt32(CusID)));
            // The timestamp parameter is always passed as 0.
            command.Parameters.Add(new SqlParameter("@custtimestamp", Convert.ToInt64("0")));
            if (conn.State != ConnectionState.Open)
                conn.Open();
            using (SqlDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    // Address, place and mobile are joined with HTML line breaks, skipping empty
                    // ones.
                    string address = "";
                    if (reader["cus_address"].ToString() != "")
                    {
                        address = address + reader["cus_address"].ToString() + "</br>";
                    }

                    if (reader["cus_place"].ToString() != "")
                    {
                        address = address + reader["cus_place"].ToString() + "</br>";
                    }
                    if (reader["cus_mobile"].ToString() != "")
                    {
                        address = address + reader["cus_mobile"].ToString() + "</br>";
                    }
                }
            }
            
            if (conn.State != ConnectionState.Closed)
                conn.Close();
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
            QueryExecuteObject.dataTable("Select top 10 Prod_Code, Prod_Name from Product_Master order by Prod_Name");
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
            DisplayError(ex.Message, true);
        }
    }
    /// <summary>
    /// Set the initial row for gridview....
    /// </summary>
    /// <returns>Returns a DataTable...</returns>
    private DataTable SetInitialRow()
    {

        // Defines the order table columns. These are the names written by AddRowWithData and read
        // by the totals, company summary and deletion code. The empty table is stored in the
        // session and bound, and on failure null is returned after logging.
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
            // Expiry age is kept as text and parsed where it is compared.
            dt.Columns.Add(new DataColumn("prod_expiry_age", typeof(string)));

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
    /// Add a new row with data in to Gridview
    /// </summary>
    /// <returns></returns>
    private bool AddRowWithData(bool addNewItem)
    {

        // Validates the entry boxes and appends the product, or moves focus to its existing row,
        // then recomputes totals and rebinds. addNewItem is true for items typed in and false for
        // items reloaded from the saved list; only new items face the expiry refusal. Any
        // exception returns false without logging.
        try
        {
            lblError.Text = "";

            // Inactive users cannot add items; a missing isactive throws and returns false through
            // the catch.
            string uIsactive = Session["isactive"].ToString().ToLower();
            if (uIsactive.Equals("false"))
            {
                MessageBox("Access denied. Please contact distributor.");
                return false;
            }

            // Spaces are removed first, so a name made only of spaces counts as empty.
            if (Product.Text.Trim().Replace(" ", "").Equals(""))
            {
                MessageBox("Please select the product name.");
                return false;
            }

            int iQty = 0;

            // TryParse gives 0 for text such as "abc" or "2.5", so those are refused like zero.
            int.TryParse(txtQuantity.Text, out iQty);

            if (iQty < 1)
            {
                MessageBox("Please enter the quantity value greaterthan zero.");
                System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "myScript", "document.getElementById('" + txtQuantity.ClientID + "').value = '';", true);
                txtQuantity.Focus();
                return false;
            }

            // txtProductCode must hold the ten-part string; fewer parts throw when indexed below
            // and return false.
            string[] _productInfos = txtProductCode.Text.Split('~');

            int _productcode = Convert.ToInt32(_productInfos[0]);
            // Quantity 3 at price 12.50 gives 37.50 before tax.
            decimal _total = (iQty * Convert.ToDecimal(_productInfos[2]));

            // A zero total is refused unless sale rates are hidden, in which case prices are "0"
            // by design of the reload query.
            if (_total <= 0 && WebCommon.WODontShowSaleRate.Equals(0))
            {
                MessageBox("Unable to add row, Due to price value is zero.");
                Product.Text = "";
                System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "myScript", "document.getElementById('" + Product.ClientID + "').value = '';", true);
                System.Web.UI.ScriptManager.RegisterStartupScript(this.Page, this.Page.GetType(), "myScript", "document.getElementById('" + txtQuantity.ClientID + "').value = '';", true);
                txtQuantity.Focus();
                return false;
            }
            
            // With AllowExpiryDaysSA 30, an age of 25 gives "... expiry with in 25 days ..." and a
            // negative age gives "name expiry.". Either way the item is not added.
            if (WebCommon.AllowExpiryDaysSA > 0 && WebCommon.WODontAllowdExpiryItem.Equals(1))
            {
                if (addNewItem)
                {
                    int itemExpAge = 0;
                    Int32.TryParse(_productInfos[9], out itemExpAge);
                    if (itemExpAge <= WebCommon.AllowExpiryDaysSA)
                    {
                        string warningMessage = _productInfos[1] + " expiry with in " + itemExpAge + " days. Item allow only more than " + WebCommon.AllowExpiryDaysSA + " days.";

                        if (itemExpAge < 0)
                        {
                            warningMessage = _productInfos[1] + " expiry.";
                        }

                        System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('" + warningMessage  + "').value = '';", true);
                        txtProductCode.Focus();
                        return false;
                    }
                }
            }
            
            if (Session["CurrentTable"] != null)
            {
                DataTable dtCurrentTable = (DataTable)Session["CurrentTable"];
                // The product code is the duplicate key. An existing product is not added again
                // and its quantity is unchanged; only focus moves to its row.
                DataRow[] dtExistedRow = dtCurrentTable.Select("Product_Code='" + _productcode.ToString() + "'");
                if (int.Parse(dtExistedRow.Length.ToString()) == 0)
                {
                    // The item limit is checked only when a new row would be added.
                    if(checkMaximumItemAllowed(false, false) == false)
                    { return false; }
                    
                    int rowIndex = dtCurrentTable.Rows.Count;
                    DataRow drCurrentRow = null;
                    drCurrentRow = dtCurrentTable.NewRow();
                    // Row_Number is 1-based and equals position + 1. gvProducts_RowDeleting
                    // renumbers to keep this true, and the descending mappings rely on it.
                    drCurrentRow["Row_Number"] = rowIndex + 1;
                    drCurrentRow["Product_Code"] = _productcode;
                    drCurrentRow["Product_Name"] = _productInfos[1];
                    drCurrentRow["Quantity"] = iQty;
                    drCurrentRow["Free"] = "0";
                    drCurrentRow["MRP"] = _productInfos[3];
                    drCurrentRow["Price"] = _productInfos[2];
                    // Total includes tax: 37.50 with tax 5 gives 37.50 + 1.875 = 39.375, and
                    // Math.Round to two places gives 39.38.
                    drCurrentRow["Total"] = (Math.Round(_total + ((_total * Convert.ToDecimal(_productInfos[7]))/100),2));
                    drCurrentRow["Tax"] = _productInfos[7];
                    // The text "NA" is removed from the offer.
                    drCurrentRow["Offer"] = _productInfos[6].Replace("NA", "");
                    drCurrentRow["CompanyID"] = _productInfos[8];
                    drCurrentRow["Stock"] = _productInfos[4];
                    drCurrentRow["prod_expiry_age"] = _productInfos[9];
                   
                    dtCurrentTable.Rows.Add(drCurrentRow);
                    // In ascending order the focus index is the new row's index; in descending
                    // order the newest row shows first, at index 0.
                    hfFocusid.Value = (WebCommon.WOProductEntryDescending.Equals(0) ? dtCurrentTable.Rows.IndexOf(drCurrentRow).ToString() : "0" ) ;
                }
                else
                {

                    if (WebCommon.WOProductEntryDescending.Equals(0))
                    {
                        hfFocusid.Value = dtCurrentTable.Rows.IndexOf(dtExistedRow[0]).ToString();
                    }
                    else
                    {
                        // In descending order, with 5 rows, Row_Number 2 is shown at index 5 - 2 =
                        // 3.
                        int RowNo = int.Parse(dtExistedRow[0]["Row_Number"].ToString());
                        hfFocusid.Value = (dtCurrentTable.Rows.Count - RowNo).ToString();
                    }
                }
                // Marks all rows unchanged before the table is stored again.
                dtCurrentTable.AcceptChanges();
                Session["CurrentTable"] = dtCurrentTable;

                if (dtCurrentTable.Rows.Count > 0)
                {                    
                    // The stock-order figure sums Total only over rows with stock above 0, so
                    // totals of 39.38 with stock 10 and 20.00 with stock 0 give an order value of
                    // 59.38 and a stock order of 39.38.
                    lblOrderValue.Text = Convert.ToDecimal(dtCurrentTable.Compute("Sum(Total)", "")).ToString();
                    lblstockorder.Text =  dtCurrentTable.Compute("Sum(Total)", "stock>0").ToString();
                    IblTotalItem.Text = dtCurrentTable.Rows.Count.ToString();
                    IblTotalQty.Text = dtCurrentTable.Compute("sum(Quantity)", "").ToString();
                }

                // With sale rates hidden, the order value is 0, so the buttons are shown
                // regardless; otherwise they need a positive order value.
                if (WebCommon.WODontShowSaleRate.Equals(1))
                {
                    btnPlaceOrder.Visible = true;
                    btnDelete.Visible = true;
                }
                else
                if (decimal.Parse(lblOrderValue.Text) > 0)
                {
                    btnPlaceOrder.Visible = true;
                    btnDelete.Visible = true;
                }
                else
                {
                    btnPlaceOrder.Visible = false;
                    btnDelete.Visible = false;
                }

                if (WebCommon.WOProductEntryDescending.Equals(1))
                {
                    // Binding a DataTable uses its DefaultView, so this sort shows the newest row
                    // first.
                    dtCurrentTable.DefaultView.Sort = "Row_Number Desc";
                }

                gvProducts.DataSource = dtCurrentTable;
                gvProducts.DataBind();
                gvProducts.UseAccessibleHeader = true;
                // HeaderRow exists only after DataBind, so the header section is set here.
                gvProducts.HeaderRow.TableSection = TableRowSection.TableHeader;

                return true;
            }
            else
            {
                // A missing session table is reported as an expired session.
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
    /// Set the Previous Data in Gridview.... 
    /// </summary>
    private void SetPreviousData()
    {

        // Copies the session table into the grid's controls, table row i into grid row i. Each
        // cell may hold a label or a text box, so the label is tried first and the text box
        // second.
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
                        Label lbl_productcode = (Label)gvProducts.Rows[rowIndex].Cells[1].FindControl("lblProductCode");
                        Label prName = (Label)gvProducts.Rows[rowIndex].Cells[1].FindControl("lblProductName");
                        lbl_productcode.Text = dt.Rows[i]["Product_Code"].ToString();
                        prName.Text = dt.Rows[i]["Product_Name"].ToString();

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



                        Label lblFree = (Label)gvProducts.Rows[rowIndex].Cells[3].FindControl("lblFree");
                        if (lblFree == null)
                        {
                            TextBox txtFree = (TextBox)gvProducts.Rows[rowIndex].Cells[3].FindControl("txtFree");
                            txtFree.Text = dt.Rows[i]["Free"].ToString();
                        }
                        else
                        {
                            lblFree.Text = dt.Rows[i]["Free"].ToString();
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
    /// Enforces WebCommon.maxItemAllowed, where 0 or less means no limit. When adding, the new row
    /// is counted, so with a maximum of 20 and 20 rows the check sees 21, alerts and returns false.
    /// When loading, only existing rows count and no alert is shown when dontShowAlert is true.
    /// </summary>
    private bool checkMaximumItemAllowed(bool cookiesItemLoad, bool dontShowAlert)
    {
        bool canAddItem = true;

        if (WebCommon.maxItemAllowed > 0)
        {
            int checkCount = gvProducts.Rows.Count;

            if (!cookiesItemLoad)
            {
                checkCount++;
            }

            if (WebCommon.maxItemAllowed < checkCount)
            {
                string alertMessage = "Please Save. Maximum " + WebCommon.maxItemAllowed + " items allowed for each order.";

                if (cookiesItemLoad)
                {
                    alertMessage = "Maximum " + WebCommon.maxItemAllowed + " items allowed for each order. Please delete the above " + WebCommon.maxItemAllowed + " items.";
                }

                if (!dontShowAlert)
                {
                    System.Web.UI.ScriptManager.RegisterClientScriptBlock(this, this.GetType(), "alertMessage", "alert('" + alertMessage + "')", true);
                }

                // Place Order stays visible while the existing rows are within the limit: 20 rows
                // with a maximum of 20 keep it, 22 rows hide it.
                if (gvProducts.Rows.Count <= WebCommon.maxItemAllowed)
                {
                    btnPlaceOrder.Visible = true;
                }
                else
                {
                    btnPlaceOrder.Visible = false;
                }

                // Both branches return false when over the limit; non-customers without a customer
                // code also get a prompt to select one.
                if (Session["uType"].ToString() != "C" && txtCustomerCode.Text.Trim().Replace(" ", "").Equals(""))
                {
                    MessageBox("Please select the Customer.");
                    canAddItem = false;
                }
                else
                {
                    canAddItem = false;
                }
            }
            else if (gvProducts.Rows.Count > 0)
            {
                btnPlaceOrder.Enabled = true;
                btnPlaceOrder.Visible = true;
                lblErrorMsg.Visible = false;
            }
        }
        return canAddItem;
    }

    /// <summary>
    /// Clears the entry boxes on the server and also in the browser through startup scripts. Each
    /// script uses its own key so all of them run. When ValidateCustomer is true, the customer box
    /// is cleared and focused instead of the product box.
    /// </summary>
    private void clearInputBox(bool ValidateCustomer)
    {
        txtProductCode.Text = "";
        txtQuantity.Text = "";
        string set_focus_script1 = string.Format("javascript:document.getElementById('{0}').value='';", txtQuantity.ClientID);
        ScriptManager.RegisterStartupScript(this, typeof(string), "Qty", set_focus_script1, true);

        string set_focus_script2 = string.Format("javascript:document.getElementById('{0}').value='';", txtProductCode.ClientID);
        ScriptManager.RegisterStartupScript(this, typeof(string), "Prod", set_focus_script2, true);

        string set_focus_script3 = string.Format("javascript:document.getElementById('{0}').value='';", Product.ClientID);
        ScriptManager.RegisterStartupScript(this, typeof(string), "ProdVal", set_focus_script3, true);


        if (ValidateCustomer)
        {
            string set_focus_script3_2 = string.Format("javascript:document.getElementById('{0}').value='';", Customer.ClientID);
            ScriptManager.RegisterStartupScript(this, typeof(string), "Customer", set_focus_script3_2, true);

            Customer.Focus();
        }
        else
        {
            Product.Focus(); 
        }
    }

    /// <summary>
    /// Adds the chosen product with quantity 1, then focuses that row's quantity box. btnAdd is
    /// disabled during the work and re-enabled in finally, and exceptions are logged.
    /// </summary>
    protected void btnAdd_Click(object sender, EventArgs e)
    {
        try
        {
            // A product name must be longer than one character.
            if (Product.Text.Length > 1)
            {

                // With the zero-stock rule on, an item whose stock part is 0 or less, or is not a
                // number, clears the boxes silently and is not added.
                if (hfWODonotAllowZeroStock.Value.Equals("1"))
                {
                    string[] _productInfos = txtProductCode.Text.Split('~');
                    int _avlqty = 0;
                    Int32.TryParse(_productInfos[4].ToString(), out _avlqty);
                    if (_avlqty <= 0)
                    {
                        clearInputBox(false);
                        Product.Focus();
                        return;
                    }
                }

                txtQuantity.Text = "1";
                btnAdd.Enabled = false;
                // A missing flag counts as "0", meaning no customer has been found by getCustData.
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

                // A customer flag alone is not enough; the customer name box must also have text.
                if (Customer.Text.Length == 0)
                {
                    btnPlaceOrder.Visible = false;
                    MessageBox("Please select the customer name.");
                    clearInputBox(true);
                    return;
                }                

                if (!AddRowWithData(true))
                    return;

                clearInputBox(false);

                cookiessave();
                // hfFocusid was set by AddRowWithData to the grid index of the added or existing
                // row.
                int rowNo = Int32.Parse(hfFocusid.Value);
                TextBox txtqty = (TextBox)gvProducts.Rows[rowNo].Cells[4].FindControl("txtquantity");
                txtqty.Focus();
                txtqty.Attributes.Add("onfocus", "this.select()");

            }
        }
        catch (Exception uException)
        {
            Log.writeLog(uException);
        }
        finally
        {
            btnAdd.Enabled = true;
        }
    }

    /// <summary>
    /// Writes the session table, user id, user type, customer code and name into the list cookie
    /// and the outstanding-detail cookie through WebPlaceOrder.CookiesSave. The session values are
    /// copied into local objects because they are passed by reference. Failures are logged only.
    /// </summary>
    private void cookiessave()
    {
        try
        {
            HttpCookie showOSDetailCookie = null;
            
            WebPlaceOrder webPlaceOrder = new WebPlaceOrder();

            object uCurrentTableObj = Session["CurrentTable"];
            object uTypeObj = Session["uType"];
            object uUserIDObj = Session["UserID"];
            

            webPlaceOrder.CookiesSave(ref uCurrentTableObj, ref myCookie, ref showOSDetailCookie, ref uUserIDObj, ref uTypeObj, txtCustomerCode.Text, Customer.Text);

            //save custid and cust name as patr of cookies
            Response.Cookies.Add(myCookie);
            Response.Cookies.Add(showOSDetailCookie);
        }
        catch (Exception uException)
        {
            Log.writeLog(uException);
        }
    }

    /// <summary>
    /// To Delete row in Gridview and also calling cookiessave function.....
    /// </summary>
    protected void gvProducts_RowDeleting(object sender, GridViewDeleteEventArgs e)
    {
        // Removes the session table row that matches the grid row, renumbers, recomputes totals
        // and buttons, saves cookies and rebinds. When the order value drops to zero, the order
        // status cookie is reset as well.
        try
        {
            int index = Convert.ToInt32(e.RowIndex);
            // In descending order grid and table indexes differ, so the table index is read from
            // the row-number label: label 4 gives index 3.
            if (!WebCommon.WOProductEntryDescending.Equals(0))
            {
                index = int.Parse(((Label)gvProducts.Rows[e.RowIndex].FindControl("lblRowNo")).Text) - 1;
            }
            DataTable dt = (DataTable)Session["CurrentTable"];
            if (dt.Rows.Count > 0)
            {
                dt.Rows[index].Delete();
            }
            dt.AcceptChanges();

            // Renumbering keeps Row_Number equal to position + 1; deleting row 2 of 4 turns 1, 3,
            // 4 into 1, 2, 3.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                dt.Rows[i]["Row_Number"] = i + 1;
            }

            Session["CurrentTable"] = dt;
            if (dt.Rows.Count > 0)
            {
                lblOrderValue.Text = Convert.ToDecimal(dt.Compute("Sum(Total)", "")).ToString();
                lblstockorder.Text = dt.Compute("Sum(Total)", "stock>0").ToString();
                IblTotalItem.Text = dt.Rows.Count.ToString();
                IblTotalQty.Text = dt.Compute("sum(Quantity)", "").ToString();
            }
            else
            {
                lblOrderValue.Text = "0.00";
                lblstockorder.Text = "0.00";
                IblTotalItem.Text = "0.00";
                IblTotalQty.Text = "0.00";

            }
            if (decimal.Parse(lblOrderValue.Text) > 0)
            {
                btnPlaceOrder.Visible = true;
                btnDelete.Visible = true;
            }
            else
            {
                btnPlaceOrder.Visible = false;
                btnDelete.Visible = false;


                WebPlaceOrder preOrder = new WebPlaceOrder();

                pageCommonVariable.orderStatus = WebCommon.orderStatusLevel.noOrderProcessed;
                pageCommonVariable.orderSeqNo = 0;
                pageCommonVariable.OrderNo = 0;
                pageCommonVariable.companyid = 0;

                preOrder.SavePleaceOrderStatusCookies(ref pageCommonVariable.orderStatus, ref pageCommonVariable.orderSeqNo, ref pageCommonVariable.OrderNo, ref pageCommonVariable.companyid, "");

                _placeOrderStatusCookie = preOrder.placeOrderStatusCookie;
                Response.Cookies.Add(_placeOrderStatusCookie);
            }
            cookiessave();
            gvProducts.DataSource = dt;
            gvProducts.DataBind();

            // Rechecks the item limit without an alert, so Place Order reappears once the count is
            // back within the maximum.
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
    /// Shows the popup with a message. failed selects lblPassErr, otherwise lblError; both are
    /// cleared first so only one message shows.
    /// </summary>
    public void DisplayError(string sMsg, bool failed)
    {
        ClientScript.RegisterStartupScript(
                          this.GetType(),
                          "alert",
                          "ShowPopup();", true);

        lblError.Text = "";
        lblPassErr.Text = "";

        if (failed)
        {
            lblPassErr.Text = sMsg;
        }
        else
        {
            lblError.Text = sMsg;
        }
    }
    protected void ddlCustomer_SelectedIndexChanged(object sender, EventArgs e)
    {
        // The argument is ignored; GetCustomerData reads the code from txtCustomerCode.
        GetCustomerData(0);


    }

    /// <summary>
    /// With the quantity-over-stock rule on, each grid quantity is compared with its table row's
    /// stock, mapping indexes as in gvProducts_RowDeleting. Quantity 12 against stock 10 focuses
    /// that box and returns false. An exception is logged and the method returns true.
    /// </summary>
    private bool Stock_Check()
    {
        bool status = true;

        try
        {
            if (hfWODonotAllowOrderQtyGreaterThanTotalStock.Value.Equals("1"))
            {
                DataTable dt = (DataTable)Session["CurrentTable"];
                int irowcount = 0;
                foreach(DataRow dr in dt.Rows)
                {
                    TextBox txtqty = (TextBox)gvProducts.Rows[irowcount].Cells[4].FindControl("txtQuantity");
                    int _orderqty = Int32.Parse(txtqty.Text);
                    int idataindex = WebCommon.WOProductEntryDescending.Equals(0) ? irowcount : int.Parse(((Label)gvProducts.Rows[irowcount].FindControl("lblRowNo")).Text) - 1;
                    Decimal _totalstock = Decimal.Parse(dt.Rows[idataindex]["Stock"].ToString()); 
                    irowcount++;
                    if (_orderqty > _totalstock)
                    {
                        txtqty.Focus();
                        txtqty.Attributes.Add("onfocus", "this.select()");
                        return false;
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }

        return status;
    }

    /// <summary>
    /// Stops when any quantity exceeds stock. Otherwise the session table is passed to
    /// WebPlaceOrder.Save, which updates the shared status fields and myCookie by reference. The
    /// status cookie written here is the one checkOrderStatusInCookies reads after the redirect.
    /// </summary>
    protected void btnPlaceOrder_Click(object sender, EventArgs e)
    {
        btnPlaceOrder.Enabled = false;

        if (Stock_Check() == false)
        {
            btnPlaceOrder.Enabled = true;
            System.Web.UI.ScriptManager.RegisterStartupScript(this, this.GetType(), "close", "onhidepop();", true);
            return;
        }

        // WebPlaceOrder.Save receives the connection string both as an argument and through this
        // shared static setting.
        CalleriaSoft.Common.GlobalVariables.ConnectionString = WebConfigINI.DatabaseConnetion(WebConfigINI.SectionName.ConnectionStrings);

        WebPlaceOrder uWebPlaceOrder = new WebPlaceOrder();

        object uCurrentTableObj = Session["CurrentTable"];

        uWebPlaceOrder.Save(Session["uType"], Session["UserID"], txtCustomerCode.Text, Customer.Text, ref uCurrentTableObj, CalleriaSoft.Common.GlobalVariables.ConnectionString, ref pageCommonVariable.orderStatus, ref pageCommonVariable.orderSeqNo, ref pageCommonVariable.OrderNo, ref pageCommonVariable.companyid, ref myCookie);
        
        Response.Cookies.Add(myCookie);        
        // An order-processing exception's message is passed along; without one an empty string is
        // passed, as in the reset calls.
        uWebPlaceOrder.SavePleaceOrderStatusCookies(ref pageCommonVariable.orderStatus, ref pageCommonVariable.orderSeqNo, ref pageCommonVariable.OrderNo, ref pageCommonVariable.companyid, (uWebPlaceOrder.orderProcessException==null ? "" : uWebPlaceOrder.orderProcessException.Message));

        _placeOrderStatusCookie = uWebPlaceOrder.placeOrderStatusCookie;
        Response.Cookies.Add(_placeOrderStatusCookie);
        Response.Redirect(uWebPlaceOrder.ResponseRedirectPage);
        
        if (uWebPlaceOrder.GeneralException == null)
        {
            Response.Cookies.Add(myCookie);            
            uWebPlaceOrder.SavePleaceOrderStatusCookies(ref pageCommonVariable.orderStatus, ref pageCommonVariable.orderSeqNo, ref pageCommonVariable.OrderNo, ref pageCommonVariable.companyid, (uWebPlaceOrder.orderProcessException == null ? "" : uWebPlaceOrder.orderProcessException.Message));

            _placeOrderStatusCookie = uWebPlaceOrder.placeOrderStatusCookie;
            Response.Cookies.Add(_placeOrderStatusCookie);

        }
        else
        {
            MessageBox((uWebPlaceOrder.GeneralException.Message).ToString());            
        }
        btnPlaceOrder.Enabled = true;
    }
    /// <summary>
    /// Handles a quantity edit in a grid row. A value below 1 or not a whole number restores the
    /// stored quantity. A quantity above stock, with that rule on, marks the stock label and keeps
    /// focus without changing the table. Otherwise the row total is recomputed and the grid,
    /// cookies, totals and buttons are refreshed.
    /// </summary>
    protected void txtQuantity_TextChanged(object sender, EventArgs e)
    {
        decimal _tax = 0;
        int _Qty = 0;
        try
        {
            TextBox txtQuantity = sender as TextBox;
            GridViewRow gvRow = txtQuantity.NamingContainer as GridViewRow;
            Label _lblrowno = (Label)gvRow.FindControl("lblRowNo");
            string _strRowno = _lblrowno.Text;

            // The grid row maps to a table index as in gvProducts_RowDeleting: the same index in
            // ascending order, Row_Number - 1 in descending order.
            int irowno = WebCommon.WOProductEntryDescending.Equals(0) ? gvRow.RowIndex : int.Parse(_strRowno) - 1;

            if (Session["CurrentTable"] != null)
            {
                DataTable dt = (DataTable)Session["CurrentTable"];

                Int32.TryParse(txtQuantity.Text, out _Qty);

                if (_Qty < 1)
                {
                    txtQuantity.Text = dt.Rows[irowno]["Quantity"].ToString();
                    return;
                }

                if (hfWODonotAllowOrderQtyGreaterThanTotalStock.Value.Equals("1"))
                {
                    // DataRow lookup by column name ignores case when there is no exact match, so
                    // "stock" finds the Stock column.
                    decimal _totalstock = Decimal.Parse(dt.Rows[irowno]["stock"].ToString());
                    Label _stockstatus = (Label)gvProducts.Rows[Int32.Parse(gvRow.RowIndex.ToString())].Cells[3].FindControl("lblstockstatus");
                    
                    if (_Qty > _totalstock)
                    {
                        // The grid index is stored so Page_Load can refocus this box after the
                        // postback.
                        hfqtyfocusid.Value = gvRow.RowIndex.ToString();
                        TextBox txtqty = (TextBox)gvProducts.Rows[Int32.Parse(irowno.ToString())].Cells[4].FindControl("txtquantity");
                        txtqty.Focus();
                        txtqty.Attributes.Add("onfocus", "this.select()");
                        _stockstatus.ForeColor = System.Drawing.Color.Red;
                        _stockstatus.Attributes.Add("Class", "lblblink");
                        return;
                    }
                    else
                    {
                        _stockstatus.ForeColor = System.Drawing.Color.Blue;
                        _stockstatus.Attributes.Remove("Class");
                    }
                }

                hfqtyfocusid.Value = "";
                dt.Rows[irowno]["Quantity"] = _Qty;
                // Tax is a percentage: quantity 4 at price 10 with tax 12 gives 40 + 4.80 = 44.80.
                _tax = Convert.ToDecimal(dt.Rows[irowno]["tax"]) / 100;
                decimal _Amount = _Qty * Convert.ToDecimal(dt.Rows[irowno]["Price"]);
                dt.Rows[irowno]["Total"] = Math.Round(_Amount + _Amount * _tax, 2);
                gvProducts.Rows[irowno].Style.Remove("border");

                Session["CurrentTable"] = dt;
                gvProducts.DataSource = dt;
                gvProducts.DataBind();
                cookiessave();

                // Totals are recomputed as in AddRowWithData, including the stock-only sum.
                lblOrderValue.Text = Convert.ToDecimal(dt.Compute("Sum(Total)", "")).ToString();
                lblstockorder.Text = dt.Compute("Sum(Total)", "stock>0").ToString();

                IblTotalItem.Text = dt.Rows.Count.ToString();
                IblTotalQty.Text = dt.Compute("sum(Quantity)", "").ToString();

                decimal ordervalue = 0;
                decimal.TryParse(lblOrderValue.Text, out ordervalue);
                if (ordervalue > 0)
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
    #region GetAutoCompleteData
    /// <summary>
    /// Get AutoCompleate  text from database
    /// </summary>
    /// <param name="products"></param>
    /// <returns></returns>
    [System.Web.Services.WebMethod]
    public static List<string> GetAutoCompleteData(string products)
    {
        // Returns distinct product names containing the typed text anywhere, so "para" matches any
        // name with that substring. The text is sent as a query parameter.
        List<string> result = new List<string>();
        using (SqlConnection con = new SqlConnection(WebConfigINI.DatabaseConnetion(WebConfigINI.SectionName.ConnectionStrings)))
        {
            using (SqlCommand cmd = new SqlCommand("select DISTINCT Prod_Name from Product_Master where Prod_Name LIKE '%'+@SearchText+'%'", con))
            {
                con.Open();
                cmd.Parameters.AddWithValue("@SearchText", products);
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    result.Add(dr["Prod_Name"].ToString());
                }
                return result;
            }
        }
    }
    #endregion GetAutoCompleteData

    protected void btnAddExistsProd_Click(object sender, EventArgs e)
    {
        
    }

    /// <summary>
    /// Runs the same customer checks and add as btnAdd_Click, but without its name-length test,
    /// zero-stock rule and quantity-box focus.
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

                if (Customer.Text.Length == 0)
                {
                    btnPlaceOrder.Visible = false;
                    MessageBox("Please select the customer name.");
                    clearInputBox(true);
                    return;
                }

                if (!AddRowWithData(true))
                    return;

                clearInputBox(false);

                cookiessave();
            
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }

    /// <summary>
    /// Copies the zero-stock and quantity-over-stock settings into hidden fields, using "0" for a
    /// missing setting. Grid column 2 is hidden when the quantity rule is "0" or when neither
    /// setting exists.
    /// </summary>
    private void DefaultCheckForStock()
    {
        string query = @"select conf_name, conf_value from configuration where conf_name in ('WODonotAllowZeroStock','WODonotAllowOrderQtyGreaterThanTotalStock')";
        DataTable dt = QueryExecuteObject.dataTable(query);
        if (dt.Rows.Count > 0)
        {
            DataRow[] zeroStockRows = dt.Select("conf_name='WODonotAllowZeroStock'");
            DataRow[] qtyStockRows = dt.Select("conf_name='WODonotAllowOrderQtyGreaterThanTotalStock'");
            hfWODonotAllowZeroStock.Value = zeroStockRows.Length > 0 ? zeroStockRows[0]["conf_value"].ToString() : "0";
            hfWODonotAllowOrderQtyGreaterThanTotalStock.Value = qtyStockRows.Length > 0 ? qtyStockRows[0]["conf_value"].ToString() : "0";

            if (hfWODonotAllowOrderQtyGreaterThanTotalStock.Value.Equals("0"))
            {
                gvProducts.Columns[2].Visible = false;
            }
        }
        else
        {
            gvProducts.Columns[2].Visible = false;
        }
    }
    
    public void onfocus_click(object sender, EventArgs e)
    {
        // Needs at least five grid rows, since it focuses the quantity box in grid row index 4.
        TextBox txtqty = (TextBox)gvProducts.Rows[4].Cells[3].FindControl("txtquantity");
        txtqty.Focus();
        txtqty.Attributes.Add("onfocus", "this.select()");
    }

    /// <summary>
    /// Shows the message popup and focuses its No button after 100 ms. The script key "FocusScript"
    /// is also used by Company_click.
    /// </summary>
    private void MessageBox(string text)
    {
        lblMessage.Text = text;
        mperrorpopup.Show();

        ScriptManager.RegisterStartupScript(this.Page, this.GetType(),
                "FocusScript", "setTimeout(function(){$get('" + btnNo.ClientID + "').focus();}, 100);",
                true);
    }

    private void FixedGridviewHeader()
    {
        // HeaderRow is null for an empty grid, hence the row count test.
        if (gvProducts.Rows.Count > 0)
        {
            gvProducts.UseAccessibleHeader = true;
            gvProducts.HeaderRow.TableSection = TableRowSection.TableHeader;
        }
    }

    /// <summary>
    /// Fills the company summary before showing its popup, then focuses the close button.
    /// </summary>
    public void Company_click(object sender, EventArgs e)
    {
        CompanySummaryBill();
        mpcompany.Show();

        ScriptManager.RegisterStartupScript(this.Page, this.GetType(),
                "FocusScript", "setTimeout(function(){$get('" + btnclose.ClientID + "').focus();}, 100);",
                true);
    }

    /// <summary>
    /// Sums the order's Total per configured company. The amount column comes from a query literal,
    /// so it is made writable and nullable first. Compute returns DBNull for a company with no
    /// rows, and the Amount&gt;0 filter drops those: rows of 39.38 and 20.00 for company 1 give
    /// 59.38, while a company with no rows is not listed.
    /// </summary>
    private void CompanySummaryBill()
    {
        try
        {
            gvcompnaywisebillsummary.DataSource = null;
            gvcompnaywisebillsummary.DataBind();

            if (Session["CurrentTable"] != null)
            {
                string compIds = (db.configurations.Where(a => a.Conf_name == "WOCompanyid").Select(a => a.conf_value).FirstOrDefault());

                DataTable _dt = (DataTable)Session["CurrentTable"];
                DataTable dtcompany = QueryExecuteObject.dataTable("select cmp_id, cmp_name as name, 0.00 as amount from company_master with(nolock) where cmp_id in(" + compIds + ")");

                dtcompany.Columns["amount"].ReadOnly = false;
                dtcompany.Columns["amount"].AllowDBNull = true;
                foreach (DataRow dr in dtcompany.Rows)
                {
                    dr["Amount"] = _dt.Compute("Sum(Total)", "CompanyId=" + dr["cmp_id"].ToString());
                }
                dtcompany.AcceptChanges();
                {
                    DataRow[] result = dtcompany.Select("Amount>0");
                    if (result.Length > 0)
                    {
                        gvcompnaywisebillsummary.DataSource = result.CopyToDataTable();
                        gvcompnaywisebillsummary.DataBind();
                    }
                }
            }
        }
        catch(Exception ex)
        {
            Log.writeLog(ex);
        }
    }
/// <summary>
/// LINQ data context for the configuration lookups in Loaddata, getCustData, scrText and
/// CompanySummaryBill, created once per page instance.
/// </summary>
private dbDataContext db = new dbDataContext();
}
