/*
 * Runs a stock ordering page. A saved login can be restored from a cookie, and customer details
 * and a product grid are loaded from stored procedures, with products already in the cart listed
 * first. The cart lives in cookies: WebPlaceOrder.getProductListFromCookies reads it from the
 * request and WebPlaceOrder.CookiesSave writes it back, and the delete, view, cart and save
 * handlers each follow that read-change-write pattern. Saving passes the cart to
 * WebPlaceOrder.Save, writes the result into a status cookie and redirects here, so the next first
 * load reports the outcome through checkOrderStatusInCookies. The static
 * stockorderpageCommonVariable carries the order status, sequence number, order number and company
 * id by ref between these calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using GarreDor.Common;
using System.Data;
using System.Web.SessionState;
using Newtonsoft.Json;
using System.Web.Services;



public partial class Stockorder : System.Web.UI.Page
{
    /// <summary>
    /// Session key for the cart table that btndelete_click reads and rewrites and that Cookiessave
    /// serialises into the cart cookie.
    /// </summary>
    private String sessiontable = "CurrentStockOrderTable";
    dbDataContext db = new dbDataContext();
    /// <summary>
    /// Holds the status cookie that WebPlaceOrder builds in btnsave_click and
    /// checkOrderStatusInCookies, just before it is added to the response.
    /// </summary>
    HttpCookie _placeOrderStatusCookie;

    /// <summary>
    /// Created fresh in every Page_Load under the cart cookie name. WebPlaceOrder.Save, clear_click
    /// and Cookiessave fill it and then add it to the response. CartSave uses its own copy instead.
    /// </summary>
    HttpCookie myCookie;
    #region Event

    #region PageLoad

    /// <summary>
    /// Order matters here. The session is restored first because the uType and isactive checks
    /// below, and CustomerDetailsLoad, read those session values. The maintenance redirect happens
    /// before any data is loaded.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
      
        if (Session["uType"] == null)
        {
            // Only consulted when the session has no user type. The protected cookie holds three
            // '~'-separated parts: user id, user type and active flag. For example, a value that
            // unprotects to "12~C~True" sets UserID 12, uType C and isactive True.
            HttpCookie myCookie3 = Request.Cookies[cookiesNameSetting.SessionValue];
            if (myCookie3 != null && myCookie3.Value != "" && !String.IsNullOrEmpty(myCookie3.Value) && myCookie3.Value != "null")
            {
                String sessionValue = cookiesNameSetting.UnprotectSessionValue(myCookie3.Value);
                if (sessionValue != null)
                {
                    String[] dummy = sessionValue.Split('~');
                    Session["UserID"] = dummy[0];
                    Session["uType"] = dummy[1];
                    Session["isactive"] = dummy[2];
                }
              
            }
        }

		// When the maintenance setting is "1", the request is sent to the maintenance page.
		// Response.Redirect with no second argument ends the response, so nothing below runs.
		if (WebConfigINI.value(WebConfigINI.SectionName.WebOrderConfig, WebConfigINI.SettingName.Maintenance).Equals("1"))
        {
            Response.Redirect("Maintenance.aspx");
        }
        // Starts each request with an empty cart cookie object, so handlers that add it to the
        // response send only what they put in it.
        myCookie = new HttpCookie(cookiesNameSetting.cookieName);

        // Called before any WebCommon setting is read, both here and in the methods this page
        // calls later.
        WebCommon.setConfigVariable();
       
        this.hfshowdrugname.Value = WebCommon.WOShowDrugNameInLov_31.ToString();
        // On first load the order is needed: CustomerDetailsLoad sets hfcustid, which StockLoad
        // puts into its query, and DefaultCheckForStock sets the stock-limit hidden field that
        // btnsave_click checks on a later postback.
        if (!IsPostBack)
        {

            CustomerDetailsLoad();
            this.StockLoad();
            DefaultCheckForStock();
            checkOrderStatusInCookies();
            // isactive is stored as text; bool.Parse accepts "True" or "False" in any case and
            // throws on anything else. An inactive user sees the denial popup and no save button.
            if (!bool.Parse(Session["isactive"].ToString()))
            {
                ShowMessage("Access Denied,Please Contact Adminstrator..!");
                btnsave.Visible = false;
            }
        }
        // Any user type other than "C" must choose a customer, so the customer name box gets
        // focus. This also happens on postbacks.
        if (!Session["uType"].ToString().Equals("C"))
        {
            txtcustomername.Focus();
        }
        // Re-applied on every request, because a postback that does not rebind the grid would
        // otherwise render its header without the thead section.
        this.FreezeGrid(gvstockorder);

    }
    #endregion

    #region Stock

    #region StockPageLoad

    /// <summary>
    /// Builds the product grid: it runs the product list procedure, renames and adds columns,
    /// copies quantities and totals from the cart cookie, and binds products that have a quantity
    /// ahead of the rest. Any exception is logged and leaves the grid unbound.
    /// </summary>
    private void StockLoad()
    {
        try
        {
            //-------------------------------------------------------------------------------------
            //----- Creating New DataTable. Append the product load with extra cloumns
            //-------------------------------------------------------------------------------------
            string productListShowStockOnly = WebCommon.WOCProductLOVShowStockItemOnly_14.ToString();
            // Stays 0 when hfcustid is empty or not a number, and 0 is then passed to the
            // procedure as the customer.
            int custID = 0;
            int.TryParse(this.hfcustid.Value, out custID);
            // The first two arguments are the show-stock-only setting and the customer id; the
            // remaining arguments are fixed for this page.
            string query = string.Concat("exec usp_web_product_list ", productListShowStockOnly,",",custID,",'','0',0,'',1,-1");
            DataTable dt = QueryExecuteObject.dataTable(query);
            // Columns are made writable so that the expiry reformatting and the cart copy below
            // can assign values.
            foreach (DataColumn dc in dt.Columns)
                dc.ReadOnly = false;
            // The renamed columns are the names used by the Select filters below, the grid
            // bindings and the cart tables that come back from the cookie helpers.
            dt.Columns["prod_code"].ColumnName = "Product_Code";
            dt.Columns["prod_companyid"].ColumnName = "CompanyID";
            dt.Columns["prod_name"].ColumnName = "Product_Name";
            dt.Columns["qty"].ColumnName = "Stock";
            dt.Columns["prod_recent_mrp"].ColumnName = "MRP";
            dt.Columns["Prod_Recent_SalRate"].ColumnName = "Price";

            DataRow[] earlier = null;
            

            // Quantity is a string that defaults to "", so the later filters can separate products
            // in the cart (non-empty) from the rest (empty).
            DataColumn dcQty = new DataColumn();
            dcQty.ColumnName = "Quantity";
            dcQty.DataType = typeof(System.String);
            dcQty.DefaultValue = "";
            dcQty.AllowDBNull = true;
            dt.Columns.Add(dcQty);

            // Total starts at 0 for products not in the cart, and is overwritten from the cookie
            // for products that are.
            DataColumn dcTotal = new DataColumn();
            dcTotal.ColumnName = "Total";
            dcTotal.DataType = typeof(decimal);
            dcTotal.DefaultValue = 0;
            dcTotal.AllowDBNull = true;
            dt.Columns.Add(dcTotal);

            // Rewrites every expiry value other than "0" as two-digit month and two-digit year.
            // ToList forces the lazy Select to run; without it, no row would change. Field<String>
            // requires the column to hold strings.
            dt.AsEnumerable().Where(row => row.Field<String>("prod_min_expiry") != "0")
                 .Select(b => b["prod_min_expiry"] = Convert.ToDateTime(b["prod_min_expiry"]).ToString("MM/yy")).ToList();

            dt.AcceptChanges();
            //-------------------------------------------------------------------------------------
            //----- Returned Order display
            //-------------------------------------------------------------------------------------
            
            DataTable cookies = CookiesLoad();
            if (cookies.Rows.Count > 0)
            {
                foreach (DataRow dr in cookies.Rows)
                {
                    // The product code is put into the filter without quotes, so it is compared as
                    // a number. Cart entries whose product is not in this list are skipped.
                    earlier = dt.Select("Product_code=" + dr["Product_code"].ToString());
                    if (earlier.Length == 0)
                        continue;
                    earlier[0]["Total"] = dr["Total"].ToString();
                    earlier[0]["Quantity"] = dr["Quantity"].ToString();
                    dt.AcceptChanges();
                }
                // The footer totals come from the cookie cart table, not from the grid rows.
                CalculateOrderTotal(cookies);
            }

            //-------------------------------------------------------------------------------------
            //----- Line up all products without quantity value
            //-------------------------------------------------------------------------------------
            DataRow[] ordered = null;
            // Puts products that are in the cart first. For example, if products 7 and 3 have
            // quantities, they come first in their original order, followed by every other
            // product. Clone is used for an empty set because CopyToDataTable throws on an empty
            // array.
            ordered = dt.Select("Quantity<>''");
            DataTable o = ordered.Length > 0 ? ordered.CopyToDataTable() : dt.Clone();
            ordered = dt.Select("Quantity=''");
            DataTable noOrder = ordered.Length > 0 ? ordered.CopyToDataTable() : dt.Clone();
            // o has no primary key, so Merge appends the rows without quantity after the ordered
            // rows instead of matching them.
            o.Merge(noOrder);

            gvstockorder.DataSource = o;
            gvstockorder.DataBind(); 
            string value = WebCommon.WOCLovSearchAlternateCodeProductName_18.ToString();
            // When the alternate-code search setting is "1", the column at index 5 is given the
            // same class text on its header and its cells. The index follows the column order in
            // the grid markup.
            if (value.Equals("1"))
            {
                gvstockorder.Columns[5].HeaderStyle.CssClass = "display:block";
                gvstockorder.Columns[5].ItemStyle.CssClass = "display:block";
            }
            this.FreezeGrid(gvstockorder);

        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }
    #endregion

    #region FreezeGrid

    /// <summary>
    /// HeaderRow exists only when the grid has rows, so the accessible-header and thead settings
    /// are applied only then.
    /// </summary>
    void FreezeGrid(GridView gv)
    {
        if (gv.Rows.Count > 0)
        {
            //This replaces <td> with <th> and adds the scope attribute  
            gv.UseAccessibleHeader = true;

            //This will add the <thead> and <tbody> elements  
            gv.HeaderRow.TableSection = TableRowSection.TableHeader;
        }
    }
    #endregion

    #endregion

    #region Customer Details

    #region CustomerDetailsLoad

    /// <summary>
    /// Fills the customer panel labels and hidden fields from usp_customer_detail. Any failure is
    /// logged and leaves the labels as they were.
    /// </summary>
    private void CustomerDetailsLoad()
    {
        try
        {
            var configCustomerDetails = (from a in db.configurations where a.Conf_name == "WOCompanyid" select a.conf_value).FirstOrDefault();
            String orderPageUtype = Session["uType"].ToString();
            // A user whose type is "c" (in any case) is the customer, so their own user id is
            // used. Other users use the customer id held in hfcustid.
            String customerID =  orderPageUtype.ToLower().Equals("c") ? Session["UserId"].ToString():this.hfcustid.Value;
            
            // Single quotes are doubled so the id stays inside the quoted procedure argument.
            DataTable dt = QueryExecuteObject.dataTable("exec usp_customer_detail '" + customerID.Replace("'", "''") + "'");
            if (dt.Rows.Count > 0)
            {
                lblAddress.Text = dt.Rows[0]["Cus_Street"].ToString();
               lblCompanyID.Text = dt.Rows[0]["Cus_CompanyID"].ToString();
               lblcompany.Text = dt.Rows[0]["cmp_name"].ToString();
               lblArea.Text = dt.Rows[0]["Cus_Address"].ToString();
               lblMobile.Text = dt.Rows[0]["Cus_Mobile"].ToString();
               // Shown with two decimals, so an outstanding amount of 1234.5 displays as
               // "1234.50".
               lblOSAmt.Text = Convert.ToDouble(dt.Rows[0]["Cus_outstand_amount"].ToString()).ToString("#0.00");
               lblbillcount.Text = dt.Rows[0]["Cus_outstand_bill_count"].ToString();
                lblSalesMan.Text = dt.Rows[0]["rep_name"].ToString();
                lblTotalQty.Text=  "N/A";
                lblPlace.Text = dt.Rows[0]["Cus_Place"].ToString();
                lblPincode.Text = dt.Rows[0]["Cus_Pin"].ToString();
                // Only the first row of registration_master is read. An empty result throws here,
                // and the exception is logged by the catch below.
                DataTable dtrm = QueryExecuteObject.dataTable("select rm_customerid from registration_master");

                hfcustomercode.Value = dtrm.Rows[0]["rm_customerid"].ToString();
                // Replaces hfcustid with the customer code returned by the procedure. StockLoad
                // uses this value for its product query.
                hfcustid.Value = dt.Rows[0]["cus_code"].ToString();
                if (!WebCommon.WOShowalertMsg.Equals(0))
                {
                int diff = 0;
                // The difference is mincrdayscount minus Cus_CrDays. For example, 45 and 30 give
                // 15, which shows the credit alert; 30 and 30 give 0, which shows nothing.
                diff += Convert.ToInt32(dt.Rows[0]["mincrdayscount"].ToString()) - Convert.ToInt32(dt.Rows[0]["Cus_CrDays"].ToString());
                string alertMsg = "Credit Days Exceed...";
                if (diff > 0)
                {
                    lblCustomerInfoMessage.Text = alertMsg;
                    lblCustomerInfoMessage.Visible = true;
                    ShowMessage(alertMsg);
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

    #endregion

    #region CartDeleteRemarkSave

    #region Delete
    /// <summary>
    /// Removes one product from the session cart. It finds the grid row through the button's
    /// NamingContainer and acts only when the row's quantity box holds a positive whole number.
    /// </summary>
    public void btndelete_click(Object sender, EventArgs e)
    {
        try
        {
            LinkButton id = sender as LinkButton;
            GridViewRow grow = (GridViewRow)id.NamingContainer;
            TextBox txtqty = (TextBox)grow.FindControl("txtqty");
            Label txttotal = (Label)grow.FindControl("txttotal");

            int qty = 0;
            int.TryParse(txtqty.Text, out qty);

            if (qty > 0)
            {
                string deleteitemcode = id.CommandArgument;
                DataTable dt = (DataTable)Session[sessiontable];
                // The product code from CommandArgument is put into the filter unquoted, as in
                // StockLoad. Only the first matching row is removed.
                DataRow[] dr = dt.Select("Product_Code=" + deleteitemcode);
                if (dr.Length > 0)
                {
                    dt.Rows.Remove(dr[0]);
                    dt.AcceptChanges();
                }
                Session[sessiontable] = dt;

                // Clears the row on screen, rewrites the cart cookie from the updated session
                // table, then refreshes the footer totals.
                txtqty.Text = "";
                txttotal.Text = "0.0";
                Cookiessave(false);

                CalculateOrderTotal(dt);
            }

        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }

    }
    #endregion

    #region Save

    /// <summary>
    /// Submits the cart taken from the request cookie. Success writes the cart and status cookies
    /// and redirects back here; failure shows the error in the popup. Exceptions, including
    /// int.Parse failing on an empty hfsavecheck, are logged.
    /// </summary>
    protected void btnsave_click(Object sender, EventArgs e)
    {
        try
        {
            // When the stock-limit flag is "1" and hfsavecheck is above zero, only a focus script
            // is registered and nothing is saved.
            if (this.hfWODonotAllowOrderQtyGreaterThanTotalStock.Value.Equals("1") && int.Parse(this.hfsavecheck.Value) > 0)
            {
                ScriptManager.RegisterStartupScript(this, this.GetType(), "close", "focus();", false);
                return;
            }

            btnsave.Enabled = false;
            // Sets the shared connection string from the web order configuration before the cart
            // is read and saved.
            GlobalVariables.ConnectionString = WebConfigINI.DatabaseConnetion(WebConfigINI.SectionName.WebOrderConnection);
            WebPlaceOrder saveorder = new WebPlaceOrder();
            HttpCookie custoInfoCookie = new HttpCookie(cookiesNameSetting.custoInfoCookieName);
            HttpCookie myCookie2 = new HttpCookie(cookiesNameSetting.cookieName); 
            myCookie2 = Request.Cookies[cookiesNameSetting.cookieName]; 
            DataTable dt = new WebPlaceOrder().getProductListFromCookies(Session["uType"], Session["UserID"], Session["customercompanyid"],  ref myCookie2, ref custoInfoCookie);
            Response.Cookies.Add(custoInfoCookie);

            object ot = dt;
            // Save receives the cart, the static status fields and myCookie by ref, and fills them
            // with the outcome. The last two arguments are fixed for this page.
            saveorder.Save(Session["uType"], Session["UserID"], Session["UserID"].ToString(), txtcustomername.Text, ref ot, GlobalVariables.ConnectionString, ref stockorderpageCommonVariable.orderStatus, ref stockorderpageCommonVariable.orderSeqNo, ref stockorderpageCommonVariable.OrderNo, ref stockorderpageCommonVariable.companyid, ref myCookie, "", "W");
            if (saveorder.GeneralException == null)
            {

                // Redirect with false does not end the request, so the cookies added here reach
                // the browser. The next GET runs checkOrderStatusInCookies to report the saved
                // order.
                Response.Cookies.Add(myCookie);

                // Any order-processing exception message is stored in the status cookie; otherwise
                // an empty message is stored.
                saveorder.SavePleaceOrderStatusCookies(ref stockorderpageCommonVariable.orderStatus, ref stockorderpageCommonVariable.orderSeqNo, ref stockorderpageCommonVariable.OrderNo, ref stockorderpageCommonVariable.companyid, saveorder.orderProcessException == null? "": saveorder.orderProcessException.Message);
                _placeOrderStatusCookie = saveorder.placeOrderStatusCookie;
                Response.Cookies.Add(_placeOrderStatusCookie);
           
                Response.Redirect("Stockorder.aspx", false);

            }
            else
            {
                ShowMessage(saveorder.GeneralException.Message.ToString());

            }
            btnsave.Enabled = true;
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }

    /// <summary>
    /// Overwrites the cart cookie with an empty value and reloads the page, so StockLoad finds no
    /// cart quantities.
    /// </summary>
    public void clear_click(object sender, EventArgs e)
    {
        myCookie.Value = "";
        Response.Cookies.Add(myCookie);
        Response.Redirect("stockorder.aspx", false);

    }
    #endregion

    #region CheckOrderStatus

    /// <summary>
    /// Reads the status cookie left by btnsave_click, shows its message once, and then always
    /// writes back a reset status cookie so the message does not repeat. A value is used only if it
    /// splits into exactly five '~' parts.
    /// </summary>
    private void checkOrderStatusInCookies()
    {
        String[] dummy = null;
        _placeOrderStatusCookie = Request.Cookies[cookiesNameSetting.placedOrderStatusCookieName];
        if (_placeOrderStatusCookie != null && _placeOrderStatusCookie.Value != "" && !String.IsNullOrEmpty(_placeOrderStatusCookie.Value) && _placeOrderStatusCookie.Value != "null")
        {
            dummy = _placeOrderStatusCookie.Value.Split('~');
        }
        WebPlaceOrder clsOrder = new WebPlaceOrder();
        String strMessage = String.Empty;
        bool status = false;
        if (dummy != null)
        {
            if (dummy.Length.Equals(5))
            {
                // Part 1 is the order number shown to the user. After a success, all four shared
                // fields are reset to none and zero.
                if (dummy[2].ToLower().Equals("success"))
                {
                    strMessage = "Order placed successfully. Your Order Number is " + dummy[1] + ".";

                    status = true;
                    stockorderpageCommonVariable.orderStatus = WebCommon.orderStatusLevel.none;
                    stockorderpageCommonVariable.orderSeqNo = 0;
                    stockorderpageCommonVariable.OrderNo = 0;
                    stockorderpageCommonVariable.companyid = 0;

                    clsOrder.SavePleaceOrderStatusCookies(ref stockorderpageCommonVariable.orderStatus, ref stockorderpageCommonVariable.orderSeqNo, ref stockorderpageCommonVariable.OrderNo, ref stockorderpageCommonVariable.companyid, "");
                    _placeOrderStatusCookie = clsOrder.placeOrderStatusCookie;
                    Response.Cookies.Add(_placeOrderStatusCookie);
                  
                }
                else if (dummy[2].ToLower().Equals("failed") && !dummy[3].Trim().Equals(""))
                {

                    stockorderpageCommonVariable.orderSeqNo = 0;
                    Int64.TryParse(dummy[0].ToString(), out stockorderpageCommonVariable.orderSeqNo);
                    if (dummy[3].Trim().Equals("") && stockorderpageCommonVariable.orderSeqNo > 0)
                    {
                        strMessage =
                        "Unsaved order items loaded. Temp Order Number is " + stockorderpageCommonVariable.orderSeqNo;
                        status = false;
                    }
                    else
                    {
                        strMessage = dummy[3];
                        status = false;
                    }
                    stockorderpageCommonVariable.orderStatus = WebCommon.orderStatusLevel.none;
                    stockorderpageCommonVariable.OrderNo = 0;

                    clsOrder.SavePleaceOrderStatusCookies(ref stockorderpageCommonVariable.orderStatus, ref stockorderpageCommonVariable.orderSeqNo, ref stockorderpageCommonVariable.OrderNo, ref stockorderpageCommonVariable.companyid, "");
                    _placeOrderStatusCookie = clsOrder.placeOrderStatusCookie;
                    Response.Cookies.Add(_placeOrderStatusCookie);
                    
                }
                else
                {
                    stockorderpageCommonVariable.orderStatus = WebCommon.orderStatusLevel.none;
                    stockorderpageCommonVariable.orderSeqNo = 0;
                    stockorderpageCommonVariable.OrderNo = 0;
                    stockorderpageCommonVariable.companyid = 0;

                    clsOrder.SavePleaceOrderStatusCookies(ref stockorderpageCommonVariable.orderStatus, ref stockorderpageCommonVariable.orderSeqNo, ref stockorderpageCommonVariable.OrderNo, ref stockorderpageCommonVariable.companyid, "");
                    _placeOrderStatusCookie = clsOrder.placeOrderStatusCookie;
                    Response.Cookies.Add(_placeOrderStatusCookie);
                    
                }
            }
            else
            {
                stockorderpageCommonVariable.orderStatus = WebCommon.orderStatusLevel.none;
                stockorderpageCommonVariable.orderSeqNo = 0;
                stockorderpageCommonVariable.OrderNo = 0;
                stockorderpageCommonVariable.companyid = 0;

                clsOrder.SavePleaceOrderStatusCookies(ref stockorderpageCommonVariable.orderStatus, ref stockorderpageCommonVariable.orderSeqNo, ref stockorderpageCommonVariable.OrderNo, ref stockorderpageCommonVariable.companyid, "");
                _placeOrderStatusCookie = clsOrder.placeOrderStatusCookie;
                Response.Cookies.Add(_placeOrderStatusCookie);
               
            }
        }
        else
        {
            stockorderpageCommonVariable.orderStatus = WebCommon.orderStatusLevel.none;
            stockorderpageCommonVariable.orderSeqNo = 0;
            stockorderpageCommonVariable.OrderNo = 0;
            stockorderpageCommonVariable.companyid = 0;

            clsOrder.SavePleaceOrderStatusCookies(ref stockorderpageCommonVariable.orderStatus, ref stockorderpageCommonVariable.orderSeqNo, ref stockorderpageCommonVariable.OrderNo, ref stockorderpageCommonVariable.companyid, "");
            _placeOrderStatusCookie = clsOrder.placeOrderStatusCookie;
            Response.Cookies.Add(_placeOrderStatusCookie);
            
        }
        // Only the success and the failed-with-text cases set a message, so every other case shows
        // no popup.
        if (strMessage.Length > 0)
        {
            SaveMessageInfo(strMessage, status);
        }

    }

    #region SaveMessageInfo

    /// <summary>
    /// Shows the result popup with green text for success and red otherwise. It focuses the close
    /// button after a 100 ms delay so the popup is visible first. It uses the same script key as
    /// ShowMessage, so if both run in one request, only the first focus script is registered.
    /// </summary>
    public void SaveMessageInfo(String msg, bool status)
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
        ScriptManager.RegisterStartupScript(this, GetType(), "FocusScript",
                                             "setTimeout(function(){$get('" + btnsavemessageclose.ClientID + "').focus();}, 100);",
                                            true);
    }
    #endregion

    #region DisplayError

    /// <summary>
    /// Clears both error labels, puts the message in the password error label when failed is true
    /// or in the general label otherwise, and registers the script that opens the popup.
    /// </summary>
    public void DisplayError(String sMsg, bool failed)
    {
        ClientScript.RegisterStartupScript(GetType(), "alert", "ShowPopup();", true);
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
    #endregion

    #endregion

   



    #region Getcustomerdetails
    /// <summary>
    /// Reloads the customer panel only when the hidden customer id parses as a positive number.
    /// </summary>
    public void getcustdetails_click(Object sender, EventArgs e)
    {
        int custid = 0;
        int.TryParse(this.hfcustid.Value, out custid);
        if (custid > 0)
            CustomerDetailsLoad();
    }

    /// <summary>
    /// Shows the text in the error popup and focuses its No button after a 100 ms delay.
    /// </summary>
    private void ShowMessage(string msg)
    {

        lblMessage.Text = msg;
        mperrorpopup.Show();
        ScriptManager.RegisterStartupScript(this, GetType(), "FocusScript","setTimeout(function(){$get('" + btnNo.ClientID + "').focus();}, 100);",true);
     }          
    #endregion

    #region cookiesave

    /// <summary>
    /// Serialises the session cart table through WebPlaceOrder.CookiesSave into myCookie and a
    /// customer info cookie, then adds both to the response. addcart is passed through unchanged.
    /// </summary>
    private void Cookiessave(Boolean addcart)
    {
        try
        {
            HttpCookie custoInfoCookie = null;
            object ot = Session[sessiontable];
            object otype = Session["uType"];
            object userid = Session["UserID"];

            new WebPlaceOrder().CookiesSave(ref ot, ref myCookie, ref custoInfoCookie, ref userid, ref otype, userid.ToString(), txtcustomername.Text, addcart, "WO");
            Response.Cookies.Add(myCookie);
            Response.Cookies.Add(custoInfoCookie);
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }

    #region CookiesLoad

    /// <summary>
    /// Returns the cart held in the request cookie. The refreshed customer info cookie is added to
    /// the response. On failure it returns an empty table, so callers can check Rows.Count.
    /// </summary>
    public DataTable CookiesLoad()
    {
        DataTable customerinfodetails = new DataTable();
        try
        {
            HttpCookie custoInfoCookie = new HttpCookie(cookiesNameSetting.custoInfoCookieName);
            HttpCookie myCookie2 = new HttpCookie(cookiesNameSetting.cookieName);
            myCookie2 = Request.Cookies[cookiesNameSetting.cookieName];
            customerinfodetails = new WebPlaceOrder().getProductListFromCookies(Session["uType"], Session["UserID"], Session["customercompanyid"], ref myCookie2, ref custoInfoCookie);
            Response.Cookies.Add(custoInfoCookie);
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);

        }
        return customerinfodetails;
    }

    #endregion

    #endregion

    #region CalculatetheOrderTotal
    /// <summary>
    /// Sets the item count, quantity sum and amount sum for a non-empty table; an empty table
    /// leaves the labels unchanged. For example, two rows with quantities 2 and 3 and totals 40 and
    /// 60 show 2 items, quantity 5 and amount 100.
    /// </summary>
    private void CalculateOrderTotal(DataTable dt)
    {
        try
        {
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
    #endregion

    #region View
    #region View
    /// <summary>
    /// Shows the cart from the cookie in a modal grid limited to the row number, name, quantity,
    /// price and total columns. When the cart is empty, the stock grid is rebound instead.
    /// </summary>
    public void view_click(Object sender, EventArgs e)
    {
        try
        {
            HttpCookie custoInfoCookie = new HttpCookie(cookiesNameSetting.custoInfoCookieName);
            HttpCookie myCookie2 = new HttpCookie(cookiesNameSetting.cookieName);
            myCookie2 = Request.Cookies[cookiesNameSetting.cookieName];
            DataTable dt = new WebPlaceOrder().getProductListFromCookies(Session["uType"], Session["UserID"], Session["customercompanyid"], ref myCookie2, ref custoInfoCookie);
            Response.Cookies.Add(custoInfoCookie);
           
            if (dt.Rows.Count > 0)
            {
                DataView dv = new DataView(dt);
                // false keeps duplicate rows; the new table is named "Selected".
                DataTable dt1 = dv.ToTable("Selected", false, "Row_Number", "Product_Name", "Quantity", "Price", "Total");
               
                gvvieworderitems.DataSource = dt1;
                gvvieworderitems.DataBind();
                mporderdisplay.Show();
                CalculateOrderTotal(dt);
                ScriptManager.RegisterStartupScript(this, GetType(), "FocusScript", "setTimeout(function(){$get('" + btnmpclose.ClientID + "').focus();}, 100);",true);
                if (gvvieworderitems.Rows.Count > 0)
                    this.FreezeGrid(gvvieworderitems);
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
    #endregion
    #endregion

    #region Cart
    public void cart_click(Object sender, EventArgs e)
    {
        try
        {
            CartSave();
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }

    }
    #region CartSave
    /// <summary>
    /// Reads the cart from the request cookie and writes it straight back through CookiesSave with
    /// addcart false. It then shows the cart action buttons and recomputes the footer from the same
    /// table.
    /// </summary>
    private void CartSave()
    {
        try
        {
            HttpCookie custoInfoCookie = new HttpCookie(cookiesNameSetting.custoInfoCookieName);
            HttpCookie myCookie2 = new HttpCookie(cookiesNameSetting.cookieName);
            myCookie2 = Request.Cookies[cookiesNameSetting.cookieName];
            DataTable dt = new WebPlaceOrder().getProductListFromCookies(Session["uType"], Session["UserID"], Session["customercompanyid"], ref myCookie2, ref custoInfoCookie);

            object ot = dt;
            object otype = Session["uType"];
            object userid = Session["UserID"];

            new WebPlaceOrder().CookiesSave(ref ot, ref myCookie2, ref custoInfoCookie, ref userid, ref otype, userid.ToString(), txtcustomername.Text,false, "WO");
            Response.Cookies.Add(myCookie2);
            Response.Cookies.Add(custoInfoCookie);
            
            btncart.Style.Add("display", "inline-block");
            btnsave.Style.Add("display", "inline-block");
            btndelete.Style.Add("display", "inline-block");
            btnview.Style.Add("display", "inline-block");

            lbltotalitems.Text = dt.Rows.Count.ToString();
            lblquantity.Text = dt.Compute("sum(Quantity)", "").ToString();
            // Unlike CalculateOrderTotal, this runs even for an empty cart; the amount is
            // converted to decimal before display.
            lblamount.Text = Convert.ToDecimal(dt.Compute("Sum(Total)", "")).ToString();

        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }
    #endregion
    #endregion
    #endregion

    #region DefaultCheckForStock

    /// <summary>
    /// Sets the stock column's visibility from two settings. The column at index 7 is hidden when
    /// the stock-limit flag is "0" or missing. It is shown when user configuration 17 is "1", or
    /// when that configuration is "0" and the flag is "1".
    /// </summary>
    private void DefaultCheckForStock()
    {
        string query = "select conf_value from configuration where conf_name in ('WODonotAllowOrderQtyGreaterThanTotalStock')";

        DataTable dt = QueryExecuteObject.dataTable(query);
        if (dt.Rows.Count > 0)
        {
            // Stored in a hidden field so that btnsave_click can read the flag on later postbacks.
            this.hfWODonotAllowOrderQtyGreaterThanTotalStock.Value = dt.Rows[0][0].ToString();
            if(dt.Rows[0][0].ToString().Equals("0"))
                this.Visiblestyle("colhidden");
        }
        else
            this.Visiblestyle("colhidden");

        string query2 = "Select wuc_value from Wo_user_Configuration where Wuc_id in(17)";

        DataTable dt2 = QueryExecuteObject.dataTable(query2);
        if (dt2.Rows.Count > 0)
        {
            if (dt2.Rows[0][0].ToString().Equals("1"))
                this.Visiblestyle("display:block;");
            else if (dt2.Rows[0][0].ToString().Equals("0") && this.hfWODonotAllowOrderQtyGreaterThanTotalStock.Value.Equals("1"))
                this.Visiblestyle("display:block;");
        }
    }

    #endregion

    #region Visiblestyle

    /// <summary>
    /// Applies the same class text to the header and the cells of the column at index 7, which
    /// follows the grid markup's column order.
    /// </summary>
    private void Visiblestyle(String style)
    {
        this.gvstockorder.Columns[7].HeaderStyle.CssClass = style;
        this.gvstockorder.Columns[7].ItemStyle.CssClass = style;
    }
    #endregion

    #endregion

}
/// <summary>
/// Holds the order status, sequence number, order number and company id that WebPlaceOrder fills
/// through ref parameters. Because these fields are static, one copy exists per application domain
/// and every request to this page reads and writes it.
/// </summary>
public static class stockorderpageCommonVariable
{
    public static WebCommon.orderStatusLevel orderStatus = WebCommon.orderStatusLevel.none;
    public static Int64 orderSeqNo = 0;
    public static Int64 OrderNo = 0;
    public static int companyid = 0;
   
}
