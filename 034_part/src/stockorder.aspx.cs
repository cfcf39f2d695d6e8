/*
 * Runs a stock order page where a customer sees account details and a product list, enters
 * quantities, and places an order. The current order items travel in a browser cookie and are read
 * and written through WebPlaceOrder. A session table is used when a row is deleted. On first load,
 * Page_Load fills customer details first, because that sets the customer id that StockLoad needs.
 * It then fills the grid from the cookie or the full product list, reads the stock-check setting
 * and shows the previous order outcome. Saving sends the cookie's items to WebPlaceOrder.Save,
 * writes a status cookie and redirects back here, so the next load reports the result once.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using GarreDor.Common;

public partial class Stockorder : System.Web.UI.Page
{
    #region Declaration
    /// <summary>
    /// Session key for the order table that btndelete_click removes rows from and Cookiessave
    /// passes on to WebPlaceOrder.
    /// </summary>
    private string sessiontable = "CurrentStockOrderTable";
    /// <summary>
    /// A data context is created with each page instance, and it is used only for the configuration
    /// lookup in CustomerDetailsLoad.
    /// </summary>
    dbDataContext db = new dbDataContext();
    #endregion

    #region Event

    /// <summary>
    /// Holds the placed-order status cookie that is read from the request or rebuilt by
    /// WebPlaceOrder.SavePleaceOrderStatusCookies before being added to the response.
    /// </summary>
    HttpCookie _placeOrderStatusCookie;
    /// <summary>
    /// Order item cookie under cookiesNameSetting.cookieName. It is recreated empty on every
    /// request in Page_Load, and then filled by WebPlaceOrder calls or cleared by clear_click.
    /// </summary>
    HttpCookie myCookie;

    protected void Page_Load(object sender, EventArgs e)
    {
        #region Session-Resetting-for-INIT

        // When the session has expired, UserID, uType and isactive are rebuilt from the protected
        // session cookie. Later steps such as int.Parse of UserID and bool.Parse of isactive need
        // these values.
        if (Session["uType"] == null)
        {
            HttpCookie uCookies = Request.Cookies[cookiesNameSetting.SessionValue];
            if (uCookies != null)
            {
                if (uCookies.Value != "" && !string.IsNullOrEmpty(uCookies.Value) && uCookies.Value != "null")
                {
                    string CValue = cookiesNameSetting.UnprotectSessionValue(uCookies.Value.ToString());
                    string[] uCookiesArray;

                    if (CValue != null)
                    {
                        // The unprotected value is a '~'-separated list read by position: index 0
                        // is the user id, 1 is the user type, 2 is the active flag.
                        uCookiesArray = CValue.Split('~');
                        Session["UserID"] = uCookiesArray[0];
                        Session["uType"] = uCookiesArray[1];
                        Session["isactive"] = uCookiesArray[2];
                    }
                }
            }
        } 
        #endregion

        #region Maintenance
        // When the maintenance setting is "1", the request is redirected; with the default
        // endResponse the rest of the page does not run.
        if (GarreDor.Common.WebConfigINI.value(GarreDor.Common.WebConfigINI.SectionName.Maintenance,
                                          GarreDor.Common.WebConfigINI.SettingName.Enable).Equals("1"))
        {
            Response.Redirect("Maintenance.aspx");
        }
        #endregion

        // A fresh cookie object is made per request so Cookiessave and clear_click have something
        // to fill before adding it to the response.
        myCookie = new HttpCookie(cookiesNameSetting.cookieName);
        WebCommon.setConfigVariable();
        

        // The load order matters: CustomerDetailsLoad sets hfcustid, which StockLoad (reached
        // through CookiesLoad when the cookie holds no items) needs before it can query products.
        if (!Page.IsPostBack)
        {
            this.CustomerDetailsLoad(int.Parse(Session["UserID"].ToString()));
            this.CookiesLoad();
            this.DefaultCheckForStock();
            checkOrderStatusInCookies();
            #region Access profile
            // An inactive user still sees the page, but the save button is hidden and a popup
            // explains why.
            if (!bool.Parse(Session["isactive"].ToString()))
            {
                ShowMessage("Access Denied,Please Contact Adminstrator..!");
                this.btnsave.Visible = false;
            }
            #endregion

        }

        // This runs on every request, postbacks included, so the grid header keeps rendering as a
        // table header section.
        FreezeGrid(gvstockorder);

    }

    #endregion

    #region Procedure

    /// <summary>
    /// Loads the full product list for the current customer into the order grid, with empty
    /// Quantity and zero Total columns ready for input.
    /// </summary>
    private void StockLoad()
    {
        try
        {
            long custid;
            // If hfcustid is empty or not a number, for example because CustomerDetailsLoad found
            // no row or the user is not a "C" type user, nothing is bound.
            if (!long.TryParse(hfcustid.Value, out custid))
            {
                return;
            }
            String qry = "exec usp_web_product_list 1," + custid + ",'','0',0,'',0";
            DataTable dt = QueryExecuteObject.dataTable(qry);
            // Result columns come back read-only and are unlocked first so they can be renamed and
            // edited without errors.
            foreach (DataColumn col in dt.Columns)
            {
                col.ReadOnly = false;
            }
            // Renames the stored procedure's columns to the names the grid and the cookie-based
            // order table use, such as Product_Code and Price.
            dt.Columns["prod_code"].ColumnName = "Product_Code";
            dt.Columns["prod_companyid"].ColumnName = "CompanyID";
            dt.Columns["prod_name"].ColumnName = "Product_Name";
            dt.Columns["qty"].ColumnName = "Stock";
            dt.Columns["prod_recent_mrp"].ColumnName = "MRP";
            dt.Columns["Prod_Recent_SalRate"].ColumnName = "Price";

            // Quantity is a string column defaulting to "" so untouched rows show an empty box
            // rather than 0.
            DataColumn dc1 = new DataColumn();
            dc1.ColumnName = "Quantity";
            dc1.DataType = typeof(String);
            dc1.DefaultValue = "";
            dc1.AllowDBNull = true;
            dt.Columns.Add(dc1);
            // Total is a decimal column defaulting to 0, so every product row starts with a zero
            // line total.
            DataColumn dc = new DataColumn();
            dc.ColumnName = "Total";
            dc.DataType = typeof(Decimal);
            dc.DefaultValue = 0;
            dc.AllowDBNull = true;
            dt.Columns.Add(dc);
            gvstockorder.DataSource = dt;
            gvstockorder.DataBind();
            FreezeGrid(gvstockorder);

        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }
    /// <summary>
    /// Makes the header render as th cells inside a thead section. This only happens when the grid
    /// has rows, because HeaderRow may be null for an empty grid.
    /// </summary>
    private void FreezeGrid(GridView gv)
    {
        if (gv.Rows.Count > 0)
        {
            gv.UseAccessibleHeader = true;
            gv.HeaderRow.TableSection = TableRowSection.TableHeader;
        }
    }
    /// <summary>
    /// Fills the customer panel for customer-type users and, when alerts are enabled, warns if the
    /// oldest unpaid voucher is older than the customer's credit days.
    /// </summary>
    private void CustomerDetailsLoad(int custcode)
    {
        try
        {
            // Only a positive id with user type "C" does anything; other users get no labels,
            // hfcustid stays empty and StockLoad later binds nothing.
            if (custcode > 0 && Session["uType"].ToString() == "C")
            {
                // The configured value is placed inside an IN (...) list. The subquery keeps the
                // lowest matching cmp_id, and "on 1=1" attaches that one company to the customer
                // row.
                string qrycmp = db.configurations.Where(a => a.Conf_name == "WOCompanyid")
                    .Select(a => a.conf_value).FirstOrDefault();

                // The left join gives the age in days of the customer's oldest voucher with a
                // positive balance; isnull turns "no open vouchers" into 0. The filter uses the
                // session user id directly, which is the same value Page_Load passes as custcode.
                DataTable dt = QueryExecuteObject.dataTable("select " +
                    "cus_code,Cus_name, Cus_Address, Cus_Street, Cus_Place, Cus_Pin, Cus_Mobile, Cus_CrLimit, Cus_CrDays, Cus_DueDays, Cus_outstand_amount, Cus_outstand_bill_count, " +
                    "isnull(mincrdayscount,0) as mincrdayscount, " +
                    "R.rep_name, Cus_CompanyID, cmp.cmp_id, cmp.cmp_name, cus_mfrcode from " +
                    "Customer_Master inner join rep_master R on R.rep_code=Cus_repcode inner join (select top 1 cmp_id, cmp_name from company_master where cmp_id in(" + qrycmp + ") order by cmp_id)" +
                    " as cmp on 1=1 " +
                " left join (select datediff(day,min(osd_voucherdate),getdate()) as mincrdayscount, osd_cus_code from outstanding_detail with(nolock)" +
                " where osd_balance>0 group by osd_cus_code) as od on od.osd_cus_code= cus_code" +
                " where cus_code=" + Session["UserId"].ToString());

                if (dt.Rows.Count > 0)
                {
                    lblAddress.Text = dt.Rows[0]["Cus_Street"].ToString();
                    lblCompanyID.Text = dt.Rows[0]["Cus_CompanyID"].ToString();
                    lblcompany.Text = dt.Rows[0]["cmp_name"].ToString();
                    lblArea.Text = dt.Rows[0]["Cus_Address"].ToString();
                    lblMobile.Text = dt.Rows[0]["Cus_Mobile"].ToString();
                    // The outstanding amount is shown with two decimals, for example 1234.5
                    // becomes "1234.50".
                    lblOSAmt.Text = Convert.ToDouble(dt.Rows[0]["Cus_outstand_amount"].ToString()).ToString("#0.00");
                    lblbillcount.Text = dt.Rows[0]["Cus_outstand_bill_count"].ToString();
                    lblSalesMan.Text = dt.Rows[0]["rep_name"].ToString();
                    lblTotalQty.Text = "N/A";
                    lblPlace.Text = dt.Rows[0]["Cus_Place"].ToString();
                    lblPincode.Text = dt.Rows[0]["Cus_Pin"].ToString();
                    txtcustomername.Text = dt.Rows[0]["Cus_name"].ToString();
                    txtcustomername.Enabled = false;

                    // Only the first registration_master row is used. If the table is empty, the
                    // exception is logged and hfcustid below is never set, so StockLoad then
                    // returns without binding.
                    DataTable dtregistration = QueryExecuteObject.dataTable("select rm_customerid from registration_master");
                    hfcustomercode.Value = dtregistration.Rows[0]["rm_customerid"].ToString();
                    hfcustid.Value = dt.Rows[0]["cus_code"].ToString();

                    // When the alert setting is 0, the labels are filled but the credit-days check
                    // is skipped.
                    if (WebCommon.WOShowalertMsg.Equals(0))
                    {
                        return;
                    }

                    int dayscounter = 0;
                    // Worked example: the oldest open voucher is 45 days old and Cus_CrDays is 30,
                    // so dayscounter is 15 and the warning shows. At exactly 30 days the result is
                    // 0 and no warning is shown.
                    dayscounter = Convert.ToInt32(dt.Rows[0]["mincrdayscount"].ToString()) - Convert.ToInt32(dt.Rows[0]["Cus_CrDays"].ToString());
                    string creditdays = "Credit Days Exceed...";
                    if (dayscounter > 0)
                    {
                        lblCustomerInfoMessage.Text = creditdays;
                        lblCustomerInfoMessage.Visible = true;
                        ShowMessage(creditdays);
                    }
                }
            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }

    #endregion

    #region Buttons
    /// <summary>
    /// Removes one product from the order when its row has a positive quantity. It then clears the
    /// row's inputs, rewrites the cookies and recomputes the totals.
    /// </summary>
    public void btndelete_click(object sender, EventArgs e)
    {
        try
        {
            LinkButton lb = sender as LinkButton;
            // The clicked link button sits inside a grid row, so its naming container is used to
            // find that row's quantity box and total label.
            GridViewRow gvr = (GridViewRow)lb.NamingContainer;
            TextBox tb = (TextBox)gvr.FindControl("txtqty");
            Label lb1 = (Label)gvr.FindControl("txttotal");
            int qty = 0;
            // An empty or non-numeric quantity parses to 0, so clicking delete on a row that was
            // never ordered does nothing.
            int.TryParse(tb.Text, out qty);
            if (qty > 0)
            {
                string id = lb.CommandArgument;
                DataTable dt = (DataTable)Session[sessiontable];
                // The product code from CommandArgument is placed unquoted into the filter, so it
                // is compared as a number. Only the first match is removed.
                DataRow[] dr = dt.Select("Product_Code=" + id);
                if (dr.Length > 0)
                {
                    dt.Rows.Remove(dr[0]);
                    dt.AcceptChanges();
                }
                Session[sessiontable] = dt;
                tb.Text = "";
                lb1.Text = "0.0";
                this.Cookiessave();
                // With zero rows left, CalculateOrderTotal writes nothing, so the totals labels
                // keep their previous values.
                CalculateOrderTotal(dt);
            }

        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }
    /// <summary>
    /// Places the order from the items held in the request cookie and, on success, redirects to
    /// this page so the next load reports the outcome.
    /// </summary>
    protected void btnsave_click(object sender, EventArgs e)
    {
        // When the stock-limit setting is "1" and hfsavecheck is above 0, only a focus script is
        // sent and nothing is saved. hfsavecheck is parsed only in that case because of the &&
        // short-circuit.
        if(hfWODonotAllowOrderQtyGreaterThanTotalStock.Value.Equals("1") && int.Parse(hfsavecheck.Value) > 0)
        {
            ScriptManager.RegisterStartupScript(this, this.GetType(), "close", "focus();", false);
            return;
        }

        // The button is disabled while saving and enabled again at the end; the redirect uses
        // endResponse false, so that last line still runs.
        btnsave.Enabled = false;

        GlobalVariables.ConnectionString = GarreDor.Common.WebConfigINI.DatabaseConnetion(GarreDor.Common.WebConfigINI.SectionName.DEFAULT);
        WebPlaceOrder placeOrderObject = new WebPlaceOrder();
       
        HttpCookie custOrderTotalCookie = new HttpCookie(cookiesNameSetting.custoInfoCookieName);
        HttpCookie runningCookie = new HttpCookie(cookiesNameSetting.cookieName);
        // The new cookie object is immediately replaced by the one the browser sent, which may be
        // null if no order cookie exists.
        runningCookie = Request.Cookies[cookiesNameSetting.cookieName];


        // Rebuilds the order table from the cookie and fills custOrderTotalCookie by ref; that
        // cookie is sent back before saving.
        var productListOrder = new WebPlaceOrder().getProductListFromCookies(
                                                                                Session["uType"],
                                                                                Session["UserID"],
                                                                                Session["customercompanyid"],
                                                                                ref runningCookie,
                                                                                ref custOrderTotalCookie
                                                                            );

        Response.Cookies.Add(custOrderTotalCookie);
        object prodList = productListOrder;

        // The shared order-state fields are passed by ref, so Save can update status, sequence
        // number, order number and company id, and myCookie with them.
        placeOrderObject.Save(
                                Session["uType"],
                                Session["UserID"],
                                Session["UserID"].ToString(),
                                txtcustomername.Text,
                                ref prodList,
                                GlobalVariables.ConnectionString,
                                ref stockorderpageCommonVariable.orderStatus,
                                ref stockorderpageCommonVariable.orderSeqNo,
                                ref stockorderpageCommonVariable.OrderNo,
                                ref stockorderpageCommonVariable.companyid,
                                ref myCookie
                                );

        // Only GeneralException blocks the success path. An orderProcessException message, if any,
        // is instead stored in the status cookie for the next load to show.
        if (placeOrderObject.GeneralException == null)  //if success
        {
            Response.Cookies.Add(myCookie);
            placeOrderObject.SavePleaceOrderStatusCookies(
                                                            ref stockorderpageCommonVariable.orderStatus,
                                                            ref stockorderpageCommonVariable.orderSeqNo,
                                                            ref stockorderpageCommonVariable.OrderNo,
                                                            ref stockorderpageCommonVariable.companyid,
                                                            placeOrderObject.orderProcessException == null ? "" : placeOrderObject.orderProcessException.Message
                                                          );
            _placeOrderStatusCookie = placeOrderObject.placeOrderStatusCookie;
            Response.Cookies.Add(_placeOrderStatusCookie);
           
            // Redirecting back to this page makes the next request a fresh load, which runs
            // checkOrderStatusInCookies and shows the saved outcome.
            Response.Redirect("Stockorder.aspx", false);

        }
        else
        {
            ShowMessage(placeOrderObject.GeneralException.Message.ToString());
        }
        btnsave.Enabled = true;
    }
    /// <summary>
    /// Empties the order cookie in the browser and reloads the page, so the next load reads an
    /// empty order cookie.
    /// </summary>
    public void clear_click(object sender, EventArgs e)
    {
        myCookie.Value = "";
        Response.Cookies.Add(myCookie);
        Response.Redirect("stockorder.aspx", false);
    }

    /// <summary>
    /// Reads the status cookie left by a save, shows its message once, and writes a reset status
    /// cookie so a later reload does not repeat the message.
    /// </summary>
    private void checkOrderStatusInCookies()
    {
        string[] cookiesValuewouldelete = null;

        _placeOrderStatusCookie = Request.Cookies[cookiesNameSetting.placedOrderStatusCookieName];

        if (_placeOrderStatusCookie != null)
        {
            if (_placeOrderStatusCookie.Value != "" && !string.IsNullOrEmpty(_placeOrderStatusCookie.Value) && _placeOrderStatusCookie.Value != "null")
            {
                string CValue = _placeOrderStatusCookie.Value;
                //split cookie value
                cookiesValuewouldelete = CValue.Split('~');
            }
        }


        var obj = new WebPlaceOrder();

        if (cookiesValuewouldelete != null)
        {
            // Only a value with exactly five '~'-separated parts is interpreted; anything else
            // falls to the reset branch below.
            if (cookiesValuewouldelete.Length.Equals(5))
            {
                // Example: "123~456~Success~~1" has five parts, and part 2 matches "success"
                // case-insensitively, so the message shows order number 456 from part 1.
                if (cookiesValuewouldelete[2].ToLower().Equals("success"))
                {
                    DisplayError("Order placed successfully. Your Order Number is " + cookiesValuewouldelete[1] + ".", false);


                    // After success, all shared order state returns to NEW with zero ids before
                    // the status cookie is rewritten.
                    stockorderpageCommonVariable.orderStatus = WebCommon.orderStatusLevel.NEW;
                    stockorderpageCommonVariable.orderSeqNo = 0;
                    stockorderpageCommonVariable.OrderNo = 0;
                    stockorderpageCommonVariable.companyid = 0;
                    obj.SavePleaceOrderStatusCookies(
                                                        ref stockorderpageCommonVariable.orderStatus,
                                                        ref stockorderpageCommonVariable.orderSeqNo,
                                                        ref stockorderpageCommonVariable.OrderNo,
                                                        ref stockorderpageCommonVariable.companyid,
                                                        ""
                                                     );
                    _placeOrderStatusCookie = obj.placeOrderStatusCookie;
                    Response.Cookies.Add(_placeOrderStatusCookie);

                }
                else if(cookiesValuewouldelete[2].ToLower().Equals("failed") && !(cookiesValuewouldelete[3].Trim().Equals("")))
                {
                    // A failed save with a message keeps the temporary sequence number from part
                    // 0; if it does not parse, TryParse leaves it 0.
                    stockorderpageCommonVariable.orderSeqNo = 0;
                    long.TryParse(cookiesValuewouldelete[0].ToString(), out stockorderpageCommonVariable.orderSeqNo);

                    if(cookiesValuewouldelete[3].Trim().Equals("") && stockorderpageCommonVariable.orderSeqNo > 0)
                    {
                        DisplayError("Unsaved order items loaded. Temp Order Number is " + stockorderpageCommonVariable.orderSeqNo, true);
                    }
                    else
                    {
                        // The failure text from part 3 goes to the failure label through
                        // DisplayError.
                        DisplayError(cookiesValuewouldelete[3], true);
                    }
                    
                    // The status becomes FAILED and the order number is cleared, while the
                    // sequence number and company id are kept in the rewritten cookie.
                    stockorderpageCommonVariable.orderStatus = WebCommon.orderStatusLevel.FAILED;
                    stockorderpageCommonVariable.OrderNo = 0;
                    obj.SavePleaceOrderStatusCookies(
                                                        ref stockorderpageCommonVariable.orderStatus,
                                                        ref stockorderpageCommonVariable.orderSeqNo,
                                                        ref stockorderpageCommonVariable.OrderNo,
                                                        ref stockorderpageCommonVariable.companyid,
                                                        ""
                                                     );
                    _placeOrderStatusCookie = obj.placeOrderStatusCookie;
                    Response.Cookies.Add(_placeOrderStatusCookie);
                }
                else
                {
                    // A failed status with an empty message, or any other status text, resets the
                    // order state to NEW.
                    stockorderpageCommonVariable.orderStatus = WebCommon.orderStatusLevel.NEW;
                    stockorderpageCommonVariable.orderSeqNo = 0;
                    stockorderpageCommonVariable.OrderNo = 0;
                    stockorderpageCommonVariable.companyid = 0;

                    obj.SavePleaceOrderStatusCookies(
                                                        ref stockorderpageCommonVariable.orderStatus,
                                                        ref stockorderpageCommonVariable.orderSeqNo,
                                                        ref stockorderpageCommonVariable.OrderNo,
                                                        ref stockorderpageCommonVariable.companyid,
                                                        ""
                                                     );
                    _placeOrderStatusCookie = obj.placeOrderStatusCookie;
                    Response.Cookies.Add(_placeOrderStatusCookie);
                }
            }
            else
            {
                stockorderpageCommonVariable.orderStatus = WebCommon.orderStatusLevel.NEW;
                stockorderpageCommonVariable.orderSeqNo = 0;
                stockorderpageCommonVariable.OrderNo = 0;
                stockorderpageCommonVariable.companyid = 0;
                obj.SavePleaceOrderStatusCookies(
                                                    ref stockorderpageCommonVariable.orderStatus,
                                                    ref stockorderpageCommonVariable.orderSeqNo,
                                                    ref stockorderpageCommonVariable.OrderNo,
                                                    ref stockorderpageCommonVariable.companyid,
                                                    ""
                                                 );
                _placeOrderStatusCookie = obj.placeOrderStatusCookie;
                Response.Cookies.Add(_placeOrderStatusCookie);

            }
        }
        else
        {
            // No status cookie, or an empty or "null" value, also resets the state and writes a
            // fresh status cookie.
            stockorderpageCommonVariable.orderStatus = WebCommon.orderStatusLevel.NEW;
            stockorderpageCommonVariable.orderSeqNo = 0;
            stockorderpageCommonVariable.OrderNo = 0;
            stockorderpageCommonVariable.companyid = 0;
            obj.SavePleaceOrderStatusCookies(
                                                ref stockorderpageCommonVariable.orderStatus,
                                                ref stockorderpageCommonVariable.orderSeqNo,
                                                ref stockorderpageCommonVariable.OrderNo,
                                                ref stockorderpageCommonVariable.companyid,
                                                ""
                                             );
            _placeOrderStatusCookie = obj.placeOrderStatusCookie;
            Response.Cookies.Add(_placeOrderStatusCookie);
        }
    }
    /// <summary>
    /// Shows the popup through the client ShowPopup function. Both labels are cleared first so only
    /// one message is visible: failures go to lblPassErr, other messages to lblError.
    /// </summary>
    public void DisplayError(String sMsg, bool failed)
    {
        ClientScript.RegisterStartupScript(this.GetType(), "alert", "ShowPopup();", true);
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

    /// <summary>
    /// Shows the modal message popup and, after 100 ms, moves focus to its No button. Script
    /// registration under the same key happens only once per request, so a later "FocusScript" in
    /// the same request is ignored.
    /// </summary>
    private void ShowMessage(string msg)
    {
        lblMessage.Text = msg;
        mperrorpopup.Show();
        ScriptManager.RegisterStartupScript(this, this.GetType(), "FocusScript", "setTimeout(function(){$get('" + btnNo.ClientID + "').focus();}, 100);", true);
    }

    //this method using for cookies
    private void Cookiessave()
    {
        try
        {
            // Starts null; the cookie added to the response below is whatever CookiesSave leaves
            // in this variable.
            HttpCookie custOrderTotalCookie = null;

            object productListOrder = Session[sessiontable];
            object Utype = Session["uType"];
            object UserID = Session["UserID"];

            // Serializes the session order table into myCookie and the customer total cookie,
            // using the session user id both as an object and as its string form.
            new WebPlaceOrder().CookiesSave(
                                                ref productListOrder,
                                                ref myCookie,
                                                ref custOrderTotalCookie,
                                                ref UserID,
                                                ref Utype,
                                                UserID.ToString(),
                                                txtcustomername.Text
                                           );

          

            Response.Cookies.Add(myCookie);
            Response.Cookies.Add(custOrderTotalCookie);
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }

    }

    /// <summary>
    /// Fills the grid from the order cookie if it holds any items, otherwise from the full product
    /// list.
    /// </summary>
    public void CookiesLoad()
    {
        try
        {
            HttpCookie custOrderTotalCookie = new HttpCookie(cookiesNameSetting.custoInfoCookieName);

            // This local variable hides the myCookie field, so the field that Page_Load created
            // stays untouched here.
            HttpCookie myCookie = new HttpCookie(cookiesNameSetting.cookieName);
            myCookie = Request.Cookies[cookiesNameSetting.cookieName];

            var productListOrder = new WebPlaceOrder().getProductListFromCookies(
                                                                                    Session["uType"],
                                                                                    Session["UserID"],
                                                                                    Session["customercompanyid"],
                                                                                    ref myCookie,
                                                                                    ref custOrderTotalCookie
                                                                                );
            // The customer total cookie filled from the order cookie is sent back on every load.
            Response.Cookies.Add(custOrderTotalCookie);

            if (productListOrder.Rows.Count > 0)
            {
                gvstockorder.DataSource = productListOrder;
                gvstockorder.DataBind();
                FreezeGrid(gvstockorder);
                CalculateOrderTotal(productListOrder);
            }
            else
            {
                // An empty order cookie falls back to the full product list for the customer set
                // in hfcustid.
                StockLoad();
            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }
    /// <summary>
    /// Updates the item count, total quantity and total amount labels; for rows with quantities 2
    /// and 3 and totals 100 and 50 it shows 2, 5 and 150.
    /// </summary>
    private void CalculateOrderTotal(DataTable dt)
    {
        try
        {
            // An empty table writes nothing, so the labels keep their current text.
            if (dt.Rows.Count > 0)
            {
                lbltotalitems.Text = dt.Rows.Count.ToString();
                lblquantity.Text = dt.Compute("Sum(Quantity)", "").ToString();
                lblamount.Text = dt.Compute("Sum(Total)", "").ToString();
            }
        }
        catch (Exception ex)
        {

            Log.writeLog(ex);
        }
    }

    /// <summary>
    /// Shows a popup listing the order items held in the cookie, or reloads the product grid when
    /// there are none.
    /// </summary>
    public void view_click(object sender, EventArgs e)
    {
        try
        {
            HttpCookie custOrderTotalCookie = new HttpCookie(cookiesNameSetting.custoInfoCookieName);

            HttpCookie myCookie = new HttpCookie(cookiesNameSetting.cookieName);
            myCookie = Request.Cookies[cookiesNameSetting.cookieName];

            var productListOrder = new WebPlaceOrder().getProductListFromCookies(
                                                                                    Session["uType"],
                                                                                    Session["UserID"],
                                                                                    Session["customercompanyid"],
                                                                                    ref myCookie,
                                                                                    ref custOrderTotalCookie
                                                                                );
            Response.Cookies.Add(custOrderTotalCookie);

            if (productListOrder.Rows.Count > 0)
            {
                DataView dv = new DataView(productListOrder);
                // Projects only the columns the popup grid shows; false keeps duplicate rows.
                DataTable dt = dv.ToTable("Selected", false, "Row_Number", "Product_Name", "Quantity", "Price", "Total");

                gvvieworderitems.DataSource = dt;
                gvvieworderitems.DataBind();


                mporderdisplay.Show();
                this.CalculateOrderTotal(productListOrder);

                // Focus moves to the popup's close button after a short delay so it lands after
                // the popup is shown.
                ScriptManager.RegisterStartupScript(this, this.GetType(), "FocusScript", "setTimeout(function(){$get('" + btnmpclose.ClientID + "').focus();}, 100);", true);


            }
            else
            {
                StockLoad();
            }
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }

    /// <summary>
    /// Copies the stock-limit setting into a hidden field, which btnsave_click compares with "1".
    /// </summary>
    private void DefaultCheckForStock()
    {
        string qry = "select conf_value from configuration where conf_name in ('WODonotAllowOrderQtyGreaterThanTotalStock')";

        DataTable dt = QueryExecuteObject.dataTable(qry);
        // With no configuration row, the hidden field keeps whatever value it already had.
        if (dt.Rows.Count > 0)
        {
            hfWODonotAllowOrderQtyGreaterThanTotalStock.Value = dt.Rows[0][0].ToString();
        }
        
    }
    #endregion
}
