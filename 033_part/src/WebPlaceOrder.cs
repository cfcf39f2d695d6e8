/*
 * Turns a web shopping cart, held as a DataTable of product rows, into sales orders, and keeps
 * that cart in step between cookies and the database. Save checks the session and customer inputs,
 * splits the cart by product company, and requires every company to share one open financial year.
 * It then saves one sales order per company through SaveData and links the saved headers under one
 * group key. Its ref parameters and the status cookie carry retry state into the next call.
 * CookiesSave writes the cart as compact JSON, and getProductListFromCookies reads it back,
 * re-prices it and rebuilds rows in the SetInitialRow schema.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json;

using GarreDor.Common;

/// <summary>
/// Reports each call's outcome through public fields, which the page reads after Save returns. Save
/// sets the redirect values in its finally block but does not clear the two exception fields or
/// placeOrderStatusCookie first.
/// </summary>
public class WebPlaceOrder
{
    /// <summary>
    /// Target page for the caller's redirect; Save's finally block always overwrites it before
    /// returning.
    /// </summary>
    public string ResponseRedirectPage = string.Empty;
    /// <summary>
    /// Holds failures raised on purpose by validation or the financial-year check; their messages
    /// are written for the user.
    /// </summary>
    public Exception GeneralException;
    public bool ResponseRedirectEndResponce = false;
    /// <summary>
    /// Cart rows still to be ordered: first an empty copy of the cart schema, then after each
    /// company the cart rows of companies not yet processed.
    /// </summary>
    public DataTable SessionDatatable;
    /// <summary>
    /// Set only when a failure did not come through GeneralException; a non-null value drives the
    /// cleanup and failed-status cookie in Save's finally block.
    /// </summary>
    public Exception orderProcessException;

    /// <summary>
    /// Created on first use by SavePleaceOrderStatusCookies and reused on later calls; this class
    /// never adds it to a response.
    /// </summary>
    public HttpCookie placeOrderStatusCookie;

    /// <summary>
    /// Places the order held in objdtCurrentTable. The ref page variables are read to resume a
    /// failed company under its old sequence number, and they receive this attempt's outcome.
    /// Exceptions never reach the caller; they end up in GeneralException or orderProcessException.
    /// </summary>
    public void Save(
            object Session_uType,
            object Sessiion_UserID,
            string CustomerCode,
            string CustomerName,
            ref object objdtCurrentTable,
            string sqlconnection,
            ref WebCommon.orderStatusLevel pageCommonVariable_orderStatus,
            ref long pageCommonVariable_orderSeqNo,
            ref long pageCommonVariable_OrderNo,
            ref int pageCommonVariable_companyid,
            ref HttpCookie myCookie,
            string OrderRemark,
            string visittype)
    {
        DataTable companyDatatable = null;
        TransactionHeaderData h = null;
        // Null session values become empty strings so the Trim checks below cannot throw on them.
        string uType = ((Session_uType == null) ? "" : Session_uType.ToString());
        string UserId = ((Sessiion_UserID == null) ? "" : Sessiion_UserID.ToString());
        sqlconnection = ((sqlconnection == null) ? "" : sqlconnection);

        try
        {
            // Each of these three session checks sets a login redirect and throws; the outer catch
            // then keeps the exception in GeneralException.
            if (sqlconnection.Trim().Length == 0)
            {
                ResponseRedirectPage = "login.aspx";
                ResponseRedirectEndResponce = true;
                GeneralException = new Exception("Sqlconnection string is null/empty");
                throw GeneralException;
            }

            if (uType.Trim().Length == 0)
            {
                ResponseRedirectPage = "login.aspx";
                ResponseRedirectEndResponce = true;
                GeneralException = new Exception("uType Sessioin is null/empty");
                throw GeneralException;
            }

            if (UserId.Trim().Length == 0)
            {
                ResponseRedirectPage = "login.aspx";
                ResponseRedirectEndResponce = true;
                GeneralException = new Exception("Userid Session is null/empty");
                throw GeneralException;
            }

            // Only blank codes are caught here; a non-numeric code is handled by the zero check
            // below.
            if (CustomerCode.Trim().Length == 0)
            {
                GeneralException = new Exception("Please select the customer.");
                throw GeneralException;
            }

            int CustCode = 0;
            // TryParse leaves 0 when parsing fails, so a code such as "12A" falls into the zero
            // branch just like "0".
            Int32.TryParse(CustomerCode, out CustCode);
            if (CustCode == 0)
            {
                // A customer login ("C") has no customer picker, so a zero code sends it back to
                // login; other user types are asked to choose a customer.
                if (Session_uType.ToString() == "C")
                {
                    ResponseRedirectPage = "login.aspx";
                    ResponseRedirectEndResponce = true;
                    GeneralException = new Exception("Customer Code is zero");
                    throw GeneralException;
                }
                else
                {
                    GeneralException = new Exception("Customer Code is zero. Please select the customer");
                    throw GeneralException;
                }
            }

            if (objdtCurrentTable == null)
            {
                GeneralException = new Exception("Order data [table] is null.");
                throw GeneralException;
            }
            DataTable dtCurrentTable = (DataTable)objdtCurrentTable;
            // Clone copies only the column schema, so the unsaved-rows table starts empty.
            SessionDatatable = dtCurrentTable.Clone();

            List<OrderContract> lstPlaceOrder = new List<OrderContract>();

            // Any user type other than "C" is recorded as "R" in GeneratedBy.
            string SESuType = uType;
            if (SESuType != "C")
            {
                SESuType = "R";
            }

            string SEUserId = UserId;
            // A non-numeric user id throws here; because GeneralException is not set, the outer
            // catch records it as orderProcessException.
            Int32 intuserid = Convert.ToInt32(SEUserId);

            // An empty filter returns every cart row, here ordered by the company column.
            DataRow[] drSels = dtCurrentTable.Select("", "companyid");
            foreach (DataRow drOrderItem in drSels)
            {
                // With a threshold of 30, an item with expiry age 45 passes and one with age 30 is
                // rejected; an unparsable age becomes 0 and is always rejected.
                if (WebCommon.AllowExpiryDaysSA > 0 && WebCommon.WODontAllowdExpiryItem.Equals(1))
                {
                    int _productExpDays = 0;
                    int.TryParse(drOrderItem["prod_expiry_age"].ToString(), out _productExpDays);
                    if (_productExpDays <= WebCommon.AllowExpiryDaysSA)
                    {
                        GeneralException = new Exception("Expiry product not allowed. Please delete and try again.");
                        throw GeneralException;
                    }
                }

                OrderContract objOrderItemDetail = new OrderContract();
                objOrderItemDetail.BillNo = 0;
                objOrderItemDetail.Custcompanyid = 0;
                objOrderItemDetail.CustomerCode = CustCode;
                objOrderItemDetail.OrderDate = DateTime.Now.ToString();
                objOrderItemDetail.OrderCount = Convert.ToInt32(drOrderItem["Quantity"]);
                // The OrderNo property carries the free quantity; a blank Free cell becomes 0. It
                // is copied into tblrow.Free further down.
                objOrderItemDetail.OrderNo = String.IsNullOrEmpty(drOrderItem["Free"].ToString()) ? 0 : Convert.ToInt32(drOrderItem["Free"]);
                objOrderItemDetail.OrderRemark = OrderRemark;
                objOrderItemDetail.ProductCode = Convert.ToInt32(drOrderItem["Product_Code"]);
                objOrderItemDetail.ProductMRP = Convert.ToDouble(drOrderItem["MRP"]);
                objOrderItemDetail.ProductSaleRate = Convert.ToDouble(drOrderItem["Price"]);
                objOrderItemDetail.prodcompanyid = Convert.ToInt32(drOrderItem["CompanyID"]);
                objOrderItemDetail.UserId = intuserid;
                objOrderItemDetail.Visittype = visittype;
                objOrderItemDetail.GeneratedBy = SESuType;
                lstPlaceOrder.Add(objOrderItemDetail);
            }
            dbDataContext DbContext = new dbDataContext();

            // Each inner list holds one company's items and becomes one sales order.
            List<List<OrderContract>> myOrder = lstPlaceOrder
                            .GroupBy(u => u.prodcompanyid)
                            .Select(grp => grp.ToList())
                            .ToList();

            // The configured value is placed directly inside the SQL IN list, so it must be a
            // comma-separated list of company ids.
            string woCompaniesCode = DbContext.configurations.Where(a => a.Conf_name == "WOCompanyid").Select(a => a.conf_value).FirstOrDefault();
            // One row per configured company with its open default financial year. The placeholder
            // columns Saved, soh_group_seqno and soh_group_seqno_condition record per-company save
            // results during this call.
            companyDatatable = QueryExecuteObject.dataTable("select fyd_companyid, cmp_name, cmp_shortname, max(fyd_tranyear) as fyd_tranyear, max(fyd_enddate) as fyd_enddate,  0 as Saved, '' as soh_group_seqno, '' as soh_group_seqno_condition from company_master as cmp inner join financialyear_details as fyd with(nolock)  on fyd.fyd_issubmitted=0 and fyd.fyd_isdefault=1 and fyd.fyd_companyid=cmp.cmp_id where cmp.cmp_id in(" + woCompaniesCode + ") group by fyd_companyid, cmp_name, cmp_shortname");
            // The placeholder columns are unlocked and widened so the save loop can write status,
            // the group key and condition text into them.
            companyDatatable.Columns["Saved"].ReadOnly = false;
            companyDatatable.Columns["Saved"].AllowDBNull = true;
            companyDatatable.Columns["soh_group_seqno"].ReadOnly = false;
            companyDatatable.Columns["soh_group_seqno"].AllowDBNull = true;
            companyDatatable.Columns["soh_group_seqno"].MaxLength = 250;
            companyDatatable.Columns["soh_group_seqno_condition"].ReadOnly = false;
            companyDatatable.Columns["soh_group_seqno_condition"].AllowDBNull = true;
            companyDatatable.Columns["soh_group_seqno_condition"].MaxLength = 250;
            // DefaultValue is used here as a stored template, the left half of a WHERE predicate.
            // The save loop appends the quoted key and the closing parenthesis.
            companyDatatable.Columns["soh_group_seqno_condition"].DefaultValue = "((cast(soh_seqno as varchar)+'~'+cast(soh_companyid as varchar)+'~'+soh_tranyear+'~'+cast(soh_customercode as varchar))=";

            // Highest transaction year across all configured companies, compared as text with each
            // ordered company's year below.
            object tranyearCheck = companyDatatable.Compute("max(fyd_tranyear)", String.Empty);
            
            // Every company in the cart is checked before anything is saved, so a missing or
            // mismatched year aborts the whole order with no rows written.
            foreach (List<OrderContract> tCompanies in myOrder)
            {
                try
                {
                    DataRow[] drCompanyDetails = companyDatatable.Select("fyd_companyid=" + tCompanies[0].prodcompanyid);
                    if (drCompanyDetails.Length == 0)
                    {
                        throw new Exception("Transaction year not found for the company of " + tCompanies[0].prodcompanyid);
                    }
                    object tranyear = drCompanyDetails[0]["fyd_tranyear"].ToString();
                    if (tranyear.ToString().Trim().Length == 0)
                    {
                        throw new Exception("Getting transaction year is empty for the company of " + tCompanies[0].prodcompanyid);
                    }
                    // For example, if the maximum is "B" and company 5 is on "A", the order is
                    // refused with both values named in the message.
                    if (!tranyearCheck.ToString().Equals(tranyear.ToString()))
                    {
                        throw new Exception("Multiple financial year not allowed for sales order. Current financial year is " + tranyearCheck.ToString() + ". Compare with company id " + tCompanies[0].prodcompanyid + " financial year is " + tranyear.ToString() + " not matched.");
                    }
                }
                catch (Exception exCompany)
                {
                    // The error is stored in GeneralException and rethrown. Because h is still
                    // null, the finally block neither rolls back nor writes a status cookie.
                    GeneralException = exCompany;
                    throw exCompany;
                }
            }


            bool saveResult = true;
            int totitems = 0;
            string orderGroup = "";
            string unsavedOrderFilter = "";
            foreach (List<OrderContract> myOrderItem in myOrder)
            {
                // All items in a group share prodcompanyid, so the first one identifies the
                // company.
                int companyid = myOrderItem[0].prodcompanyid;
                //SalesOrder                                           
                totitems = 0;
                h = new TransactionHeaderData();
                ObservableCollection<TransactionData> DocumentData = new ObservableCollection<TransactionData>();
                SaveData SaveToDatabase = null;
                long OrderNo = 0;

                // Resumes a failed attempt: if the previous call failed with a sequence number for
                // this same company, that number is reused and SaveData is built with 2; otherwise
                // it is built with 1 and Seqno starts at 0.
                if (pageCommonVariable_orderStatus == WebCommon.orderStatusLevel.failed && pageCommonVariable_orderSeqNo > 0 && pageCommonVariable_companyid == companyid)
                {
                    OrderNo = pageCommonVariable_orderSeqNo;
                    SaveToDatabase = new SaveData(2);
                }
                else
                {
                    SaveToDatabase = new SaveData(1);
                }
                h.ClearData();
                string logTextData = "";
                string logTextHGDHeaderData = "";
                // The "/" in the format string is the culture's date separator, so Replace turns a
                // culture that uses "-" back into slashes.
                h.BillDate = DateTime.Now.ToString("dd/MM/yyyy").Replace("-", "/");
                h.Seqno = OrderNo;
                foreach (OrderContract order in myOrderItem)
                {
                    totitems++;
                    TransactionData tblrow = new TransactionData();
                    // Sets shared static state before each row is saved; any code reading
                    // GlobalVariables.companyCode sees the company currently being saved.
                    GarreDor.Common.GlobalVariables.companyCode = order.prodcompanyid;
                    // TranYear is reset and then taken from the company's row; the pre-check above
                    // guarantees that row exists.
                    h.TranYear = "";
                    DataRow[] drCompanyDetails = companyDatatable.Select("fyd_companyid=" + order.prodcompanyid);
                    foreach (DataRow drtranyear in drCompanyDetails) { h.TranYear = drtranyear["fyd_tranyear"].ToString(); }

                    // These header fields are rewritten for every item, but the values are the
                    // same for the whole group.
                    h.Code = order.CustomerCode;
                    h.Remarks = order.OrderRemark;
                    // DrName is used to carry the visit type.
                    h.DrName = order.Visittype;
                    h.Name = "";
                    h.CompanyCode = order.prodcompanyid;
                    h.UserCode = order.UserId;
                    h.GeneratedBy = order.GeneratedBy;

                    tblrow.ProductCode = order.ProductCode;
                    tblrow.Qty = order.OrderCount.ToString();
                    tblrow.Free = order.OrderNo.ToString();
                    tblrow.PRate = 0;
                    // The sale rate and MRP go from double to text to decimal, so they are parsed
                    // in the current culture's number format.
                    tblrow.Rate = decimal.Parse(order.ProductSaleRate.ToString());
                    tblrow.SRate = decimal.Parse(order.ProductSaleRate.ToString());
                    tblrow.MRPRate = decimal.Parse(order.ProductMRP.ToString());
                    // Base unit and tax code are looked up per product; FirstOrDefault yields the
                    // default value when the product code is not found.
                    tblrow.BaseUnit = (from a in DbContext.Product_Masters where a.Prod_Code == order.ProductCode select a.Prod_BaseUnit).FirstOrDefault();
                    tblrow.TaxCode = (Int32)(from a in DbContext.Product_Masters where a.Prod_Code == order.ProductCode select a.Prod_Recent_SalTax).FirstOrDefault();
                    tblrow.Sno = totitems;
                    tblrow.RowSerial = totitems;
                    DocumentData.Add(tblrow);
                    // Each row is passed to SaveData as soon as it is built, before the totals and
                    // the transaction save below.
                    SaveToDatabase.SaveCurrentRow((short)SaveData.CurrentModule.SalesOrder, h, tblrow, true, true);

                    // When WriteLogDataCollection is "1", every public property of the row is
                    // written out as "Name = value," for the log.
                    if (WebConfigINI.value(WebConfigINI.SectionName.WebOrderConfig, WebConfigINI.SettingName.WriteLogDataCollection).Equals("1"))
                    {
                        var tval1 = "";
                        foreach (var propertyInfo in tblrow.GetType().GetProperties())
                        {
                            tval1 = tval1 + propertyInfo.Name + " = " + propertyInfo.GetValue(tblrow, null) + ",";
                        }
                        logTextData = logTextData + tval1 + Environment.NewLine;
                    }
                }
                if (DocumentData.Count > 0)
                {
                    if (WebConfigINI.value(WebConfigINI.SectionName.WebOrderConfig, WebConfigINI.SettingName.WriteLogDataCollection).Equals("1"))
                    {
                        foreach (var propertyInfo in h.GetType().GetProperties())
                        {
                            logTextHGDHeaderData = logTextHGDHeaderData + propertyInfo.Name + " = " + propertyInfo.GetValue(h, null) + ",";
                        }
                    }

                    // Totals must be calculated on the header and rows before SaveTransaction
                    // stores them.
                    SaveToDatabase.CalculateTotal((Int16)SaveData.CurrentModule.SalesOrder, h, DocumentData, true, true, false);
                    saveResult = SaveToDatabase.SaveTransaction((Int16)SaveData.CurrentModule.SalesOrder, h, DocumentData, true);

                    // Records the outcome in this company's status row; the header's Seqno as it
                    // stands after the save forms its key.
                    DataRow[] drCompanyDetails = companyDatatable.Select("fyd_companyid=" + h.CompanyCode);
                    foreach (DataRow drCompany in drCompanyDetails)
                    {
                        if (saveResult == true)
                        {
                            // Only the first saved company sets the group key. If company 3 saves
                            // as seqno 501 in year Y, every later company also gets "501~3~Y".
                            orderGroup = (orderGroup.Trim().Length == 0) ? h.Seqno + "~" + h.CompanyCode + "~" + h.TranYear : orderGroup;
                            drCompany["Saved"] = 1;
                            drCompany["soh_group_seqno"] = orderGroup;
                            // Completes the template: seqno 501, company 3, year Y and customer
                            // 1007 append "'501~3~Y~1007')", which matches that header's
                            // concatenated key.
                            String soh_group_seqno_condition = companyDatatable.Columns["soh_group_seqno_condition"].DefaultValue.ToString() + "'" + h.Seqno + "~" + h.CompanyCode + "~" + h.TranYear + "~" + h.Code + "')";
                            drCompany["soh_group_seqno_condition"] = soh_group_seqno_condition;
                        }
                    }
                    // Commits the status edits so the later Select("Saved=1") reads them as
                    // current values.
                    companyDatatable.AcceptChanges();

                    //update unsaved order with session
                    unsavedOrderFilter = unsavedOrderFilter + ((unsavedOrderFilter.Length > 0) ? " and " : "") + "CompanyID<>" + h.CompanyCode;
                    DataRow[] drUnsavedOrder = dtCurrentTable.Select(unsavedOrderFilter);
                    if (drUnsavedOrder.Length > 0)
                    {
                        // The caller can keep these remaining cart rows, so items of companies not
                        // yet reached can be re-ordered.
                        SessionDatatable = drUnsavedOrder.CopyToDataTable();
                    }
                    else
                    {
                        SessionDatatable = dtCurrentTable.Clone();
                    }

                    // Logging errors are swallowed so they cannot fail an order that is already
                    // saved.
                    if (WebConfigINI.value(WebConfigINI.SectionName.WebOrderConfig, WebConfigINI.SettingName.WriteLogDataCollection).Equals("1"))
                    {
                        try
                        {
                            Log.writeInformation(Environment.NewLine + "Sales Order Header" + Environment.NewLine + logTextHGDHeaderData + Environment.NewLine + "Sales Order Detail" + Environment.NewLine + logTextData);
                        }
                        catch { }
                    }
                }
            }

            // Links all saved headers of this order: each saved company adds one OR condition, and
            // all of them receive the first saved company's group key.
            try
            {
                string updateOrderGroupSeqno = "";
                string conditionSeqno = "";
                string finalQuery = "";
                var drSavedOrder = companyDatatable.Select("Saved=1");
                foreach (DataRow row in drSavedOrder)
                {
                    conditionSeqno = conditionSeqno + ((conditionSeqno.Trim().Length > 0) ? " or " : "") + row["soh_group_seqno_condition"].ToString();
                    updateOrderGroupSeqno = (updateOrderGroupSeqno.Trim().Length == 0) ? row["soh_group_seqno"].ToString() : updateOrderGroupSeqno;
                }

                // Also sets soh_data_uploaded_in_crm to 0 on the matched headers before the
                // summary request for the group is sent.
                finalQuery = "update salesorder_header set soh_data_uploaded_in_crm=0, soh_group_seqno='" + updateOrderGroupSeqno + "' where " + conditionSeqno;
                QueryExecuteObject.ExecuteQuery(finalQuery);
                
                // Errors in this block are swallowed, so saved orders stay saved even if grouping
                // or the summary request fails.
                WebCommon.RequestWebOrderSummaryToCRM(updateOrderGroupSeqno);
            }
            catch { }


            try
            {
                // Stores empty header and detail values under the "WO" tag for this user, so the
                // stored cart is not reloaded after ordering.
                QueryExecuteObject.ExecuteQuery("exec usp_save_cookies_data " + Sessiion_UserID + ",'','','WO'");
            }
            catch { }

            try
            {
                // Replaces the caller's cart cookie with an empty one; the caller must send it for
                // the browser copy to be cleared.
                myCookie = new HttpCookie(cookiesNameSetting.cookieName);
                myCookie.Value = "";
            }
            catch { }
        }
        catch (Exception ex)
        {
            // A set GeneralException marks a deliberate, user-facing failure; anything else counts
            // as an unexpected processing error.
            if (GeneralException == null)
            {
                orderProcessException = ex;
            }
            else
            {
                GeneralException = ex;
            }
        }
        finally
        {
            // Runs on every path. h refers to the header of the last company attempted, so success
            // and rollback both describe that company only.
            if (h != null)
            {
                // Success needs both a sequence number and a bill number for the last header and
                // no processing error.
                if (h.Seqno > 0 && h.Billno > 0 && orderProcessException == null)
                {
                    pageCommonVariable_orderStatus = WebCommon.orderStatusLevel.success;
                    pageCommonVariable_orderSeqNo = h.Seqno;
                    pageCommonVariable_OrderNo = h.Billno;
                    pageCommonVariable_companyid = h.CompanyCode;
                    SavePleaceOrderStatusCookies(ref pageCommonVariable_orderStatus, ref pageCommonVariable_orderSeqNo, ref pageCommonVariable_OrderNo, ref pageCommonVariable_companyid, "");
                }
                else if (orderProcessException != null)
                {
                    string companyname = "";
                    if (companyDatatable != null)
                    {
                        // Lists the short names of companies already marked Saved so the user
                        // knows which part of the order went through.
                        companyname = string.Join(",", companyDatatable.Select("Saved=1").AsEnumerable().Select(x => x.Field<string>("cmp_shortname").ToString()).ToArray());
                        if (companyname.Trim().Length > 0)
                        {
                            companyname = " Company name " + companyname + " saved successfuly. Remaining item not saved try again place order.";
                        }
                    }
                    string exceptionMessage = "Customer code " + h.Code + companyname + " *** Error message is " + orderProcessException.Message;
                    List<string> myErrorQuery = new List<string>();
                    // Removes the detail and header rows of the failed header, limited to
                    // soh_billmode 1 and to its year and company; details are deleted before their
                    // header.
                    myErrorQuery.Add("delete from SalesOrder_detail where sod_seqno in (select soh_seqno from SalesOrder_header where soh_billmode=1 and soh_seqno=" + h.Seqno + " and soh_tranyear='" + h.TranYear + "' and soh_companyid=" + h.CompanyCode + ") and sod_tranyear='" + h.TranYear + "' and sod_companyid=" + h.CompanyCode);
                    myErrorQuery.Add("delete from SalesOrder_header where soh_billmode=1 and soh_seqno=" + h.Seqno + " and soh_tranyear='" + h.TranYear + "' and soh_companyid=" + h.CompanyCode);
                    // Both statements are handed to BeginCommit together as one list.
                    QueryExecuteObject.BeginCommit(myErrorQuery);

                    // The failed status with this Seqno and company is what lets the next Save
                    // reuse the sequence number through the retry branch.
                    pageCommonVariable_orderStatus = WebCommon.orderStatusLevel.failed;
                    pageCommonVariable_orderSeqNo = h.Seqno;
                    pageCommonVariable_OrderNo = h.Billno;
                    pageCommonVariable_companyid = h.CompanyCode;
                    SavePleaceOrderStatusCookies(ref pageCommonVariable_orderStatus, ref pageCommonVariable_orderSeqNo, ref pageCommonVariable_OrderNo, ref pageCommonVariable_companyid, exceptionMessage);
                    Log.writeLog(orderProcessException);
                }
            }
            else if (orderProcessException != null)
            {
                // A failure before any header existed leaves nothing to resume, so all numbers are
                // reset to 0.
                pageCommonVariable_orderStatus = WebCommon.orderStatusLevel.failed;
                pageCommonVariable_orderSeqNo = 0;
                pageCommonVariable_OrderNo = 0;
                pageCommonVariable_companyid = 0;
                SavePleaceOrderStatusCookies(ref pageCommonVariable_orderStatus, ref pageCommonVariable_orderSeqNo, ref pageCommonVariable_OrderNo, ref pageCommonVariable_companyid, orderProcessException.Message);
                Log.writeLog(orderProcessException);
            }            


            // Non-customer users return to the order page with the chosen customer in the query
            // string; customer logins return to it without parameters. This runs last, so it
            // replaces any login redirect set by the checks above.
            if ((!(uType.Equals("C"))))
            {
                ResponseRedirectPage = "OrderPage.aspx?CustomerName=" + CustomerName + "&CustomerCode=" + CustomerCode;
                ResponseRedirectEndResponce = false;
            }
            else
            {
                ResponseRedirectPage = "OrderPage.aspx";
                ResponseRedirectEndResponce = false;
            }
        }
    }

    /// <summary>
    /// Writes the order outcome into placeOrderStatusCookie and gives it a 20-day lifetime; any
    /// error is logged rather than thrown.
    /// </summary>
    public void SavePleaceOrderStatusCookies(ref WebCommon.orderStatusLevel pageCommonVariable_orderStatus, ref long pageCommonVariable_orderSeqNo, ref long pageCommonVariable_OrderNo, ref int pageCommonVariable_companyid, string exceptionMessage)
    {
        try
        {
            if (placeOrderStatusCookie == null)
            {
                placeOrderStatusCookie = new HttpCookie(cookiesNameSetting.placedOrderStatusCookieName);
            }
            // Any status other than success or failed is written as "none".
            string endstatus = "none";
            if (pageCommonVariable_orderStatus == WebCommon.orderStatusLevel.success)
            {
                endstatus = "success";
            }
            else if (pageCommonVariable_orderStatus == WebCommon.orderStatusLevel.failed)
            {
                endstatus = "failed";
            }
            // Fields are joined with "~", for example "501~88~failed~message~3": sequence number,
            // order number, status, message, company id.
            placeOrderStatusCookie.Value = pageCommonVariable_orderSeqNo + "~" + pageCommonVariable_OrderNo + "~" + endstatus + "~" + exceptionMessage + "~" + pageCommonVariable_companyid;
            placeOrderStatusCookie.Expires = DateTime.Now.AddDays(20);
        }
        catch (Exception ex)
        {
            Log.writeLog(ex);
        }
    }

    /// <summary>
    /// Rebuilds the cart from the cart cookie or, failing that, from the user's saved "WO" row in
    /// cookies_data. It re-prices each product through usp_web_product_list and returns rows in the
    /// SetInitialRow schema. When no cart data is found it returns a DataTable with no columns.
    /// </summary>
    public DataTable getProductListFromCookies(
        object Session_uType,
        object Session_UserID,
        object Session_CustomerCompanyid,
        ref HttpCookie myCookie,
        ref HttpCookie custInfoCookie)
    {
        // Null session values become empty strings, so Session_UserID is never null in the checks
        // below.
        Session_uType = (Session_uType == null) ? "" : Session_uType;
        Session_UserID = (Session_UserID == null) ? "" : Session_UserID;
        Session_CustomerCompanyid = (Session_CustomerCompanyid == null) ? "" : Session_CustomerCompanyid;

        string myfreeformatVal = "";

        if (myCookie != null)
        {
            // A cookie whose value is empty or the text "null" counts as absent.
            if (myCookie.Value != "" && !string.IsNullOrEmpty(myCookie.Value) && myCookie.Value != "null")
            {
                myfreeformatVal = myCookie.Value;
            }
        }		

        // The database copy is used only when the cookie gave nothing.
        if (myfreeformatVal.Equals("") && Session_UserID != null)
        {
            try
            {
                string LogIDNo = Session_UserID.ToString();

                DataTable GetCookieData = QueryExecuteObject.dataTable("select * from cookies_data where cd_screen_tag='WO' and cd_loginid=" + LogIDNo);

                // If several rows match, the last one wins, both for the cart value and for the
                // customer-info cookie.
                foreach (DataRow getrecord in GetCookieData.Rows)
                {
                    myfreeformatVal = getrecord["cd_detail_value"].ToString();

                    // info cookie create
                    custInfoCookie = new HttpCookie(cookiesNameSetting.custoInfoCookieName);
                    // Customer logins ("C") get an empty info cookie; other users get the stored
                    // header value, which CookiesSave writes as code~name.
                    custInfoCookie.Value = "";
                    Session_uType = (Session_uType == null) ? "" : Session_uType;
                    if (Session_uType.ToString() != "C")
                    {
                        custInfoCookie.Value = getrecord["cd_header_value"].ToString();
                    }
                    custInfoCookie.Expires = DateTime.Now.AddDays(20);
                }
            }
            catch (Exception ex) { Log.writeLog(ex); }
        }

        DataTable dtCurrentTable = new DataTable();
        if (myfreeformatVal.Trim().Length > 0)
        {
            try
            {
                // The schema is created only when there is data to load.
                dtCurrentTable = SetInitialRow();
                DataTable dt = WebCommon.jsonToDataTable(myfreeformatVal);

                // The JSON holds objects with C (product code) and Q (quantity), as CookiesSave
                // writes them; the codes are joined into one comma list for the procedure.
                List<string> prodList = dt.AsEnumerable().Select(r => r.Field<string>("C")).ToList();
                string prodCodeList = String.Join(",", prodList);
                if (prodCodeList.Length > 0)
                {
                    // Product prices, tax, stock and expiry come from the procedure, not from the
                    // cookie, so a reloaded cart always shows the current values.
                    String SQLString = "usp_web_product_list " + WebCommon.WOCProductLOVShowStockItemOnly_14 + ",0,'', 0, 0,'" + prodCodeList.Replace("'", "''") + "',1,-1";

                    DataTable dtt = QueryExecuteObject.dataTable(SQLString);
                    int i = 0;
                    // Any conversion error stops the loop and is logged; rows added up to that
                    // point stay in the returned table.
                    foreach (DataRow r in dtt.Rows)
                    {
                        i++;
                        var prod_companyid = Convert.ToInt32(r["prod_companyid"].ToString());
                        var productcode = Convert.ToInt64(r["prod_code"].ToString());
                        var productname = r["prod_name"].ToString();
                        var offer = r["Offer"].ToString();
                        var productprice = Convert.ToDecimal(r["prod_recent_salrate"].ToString());
                        var productmrp = Convert.ToDecimal(r["prod_recent_mrp"].ToString());
                        var producttax = Convert.ToDecimal(r["tax"].ToString());
                        var stock = Convert.ToDecimal(r["qty"].ToString());
                        var prod_expiry_age = Convert.ToInt32(r["prod_expiry_age"].ToString());
                        var cmp_shortname = r["cmp_shortname"].ToString();
                        var prod_min_expiry = Convert.ToDateTime(r["prod_min_expiry"]).ToString("MM/yy");
                        var prod_alternatecode = r["prod_alternatecode"].ToString();
                        var prod_Boxpk = r["prod_Pack"].ToString();
                        var prod_Prod_minbillqty = r["Prod_minbillqty"].ToString();
                        var prod_Configqty = r["config_qty"].ToString();
                        var prod_MFR = r["prod_mfrshortname"].ToString();

                        //session qty
                        int qty1 = 0;
                        // Takes the quantity saved for this product; if no match is found or Q is
                        // not an integer, quantity and total stay 0.
                        DataRow[] dr = dt.Select("C='" + productcode + "'");
                        decimal tax = 0; 
                        if(dr.Length>0)
                        {
                            Int32.TryParse(dr[0]["Q"].ToString(), out qty1);
                            tax = TaxCalculation(qty1, productprice, producttax);
                        }

                        DataRow pdr = dtCurrentTable.NewRow();
                        // Row numbers follow the procedure's result order, starting at 1.
                        pdr["Row_Number"] = i;
                        pdr["Product_Code"] = productcode;
                        pdr["Product_Name"] = productname;
                        pdr["Quantity"] = qty1;
                        pdr["Free"] = 0;
                        pdr["Offer"] = offer;
                        pdr["Price"] = productprice;
                        pdr["MRP"] = productmrp;
                        pdr["Total"] = tax;
                        pdr["Tax"] = producttax;
                        pdr["CompanyID"] = prod_companyid;
                        pdr["Stock"] = stock;
                        pdr["prod_expiry_age"] = prod_expiry_age;
                        pdr["cmp_shortname"] = cmp_shortname;
                        pdr["prod_min_expiry"] = prod_min_expiry;
                        pdr["prod_alternatecode"] =prod_alternatecode;
                        pdr["Boxpk"] = prod_Boxpk;
                        pdr["Prod_minbillqty"] = prod_Prod_minbillqty;
                        pdr["ConfigQty"] = prod_Configqty;
                        pdr["MFR"] = prod_MFR;
                        dtCurrentTable.Rows.Add(pdr);
                        // Committing each new row keeps the table free of pending changes when it
                        // is returned.
                        dtCurrentTable.AcceptChanges();
                    }
                }
            }
            catch (Exception ex)
            {
                Log.writeLog(ex);
                
            }
        }
        return dtCurrentTable;
    }

    /// <summary>
    /// Returns qty × price plus tax percent, rounded to 2 places with Math.Round's default to-even
    /// rule. For example, 3 × 12.50 at 12% gives 37.50 + 4.50 = 42.00, and 1 × 10.05 at 5% gives
    /// 10.5525, which rounds to 10.55.
    /// </summary>
    public decimal TaxCalculation(int qty, decimal price, decimal tax)
    {
        decimal value = 0;

        decimal mainval = Convert.ToDecimal(qty) * price;
        value = (Math.Round(mainval + ((mainval * tax) / 100), 2));
        return value;
    }

    /// <summary>
    /// Column layout of the cart table. Save reads Product_Code, Quantity, Free, Price, MRP,
    /// CompanyID and prod_expiry_age from it, so those names must stay in step with that method.
    /// </summary>
    public DataTable SetInitialRow()
    {
        var dt = new DataTable { Columns = { new DataColumn("Row_Number", typeof(int)),
                                 new DataColumn("Product_Code", typeof(string)),
                                 new DataColumn("Product_Name", typeof(string)),
                                 new DataColumn("Quantity", typeof(decimal)),
                                 new DataColumn("Free", typeof(string)),
                                 new DataColumn("Offer", typeof(string)),
                                 new DataColumn("Price", typeof(decimal)),
                                 new DataColumn("MRP", typeof(decimal)),
                                 new DataColumn("Total", typeof(decimal)),
                                 new DataColumn("Tax", typeof(string)),
                                 new DataColumn("CompanyID", typeof(string)),
                                 new DataColumn("Stock", typeof(decimal)),
                                 new DataColumn("prod_expiry_age", typeof(string)),
                                 new DataColumn("cmp_shortname", typeof(string)),
                                 new DataColumn("prod_min_expiry", typeof(string)),
                                 new DataColumn("prod_alternatecode", typeof(string)),
                                 new DataColumn("Boxpk", typeof(string)),
                                 new DataColumn("Prod_minbillqty", typeof(string)), 
                                 new DataColumn("ConfigQty", typeof(string)), 
                                 new DataColumn("MFR", typeof(string))
                               }
                      };
        

        return dt;
    }

    /// <summary>
    /// Cookies Save
    /// </summary>
    public void CookiesSave(ref object objdtCurrentTable, ref HttpCookie JsonDataCookie, ref HttpCookie CustInfoCookie, ref object UserId, ref object uType, string CustomerCode, string CustomerName, bool addcart, string screentag)
    {
        // Saves the cart as JSON in JsonDataCookie for 60 days and rebuilds the customer-info
        // cookie for 20 days. When addcart is true it also stores both in cookies_data under
        // screentag. Errors are logged, not thrown.
        try
        {
            // The cookie is cleared first, so a failure before the end leaves it empty instead of
            // holding an old cart.
            JsonDataCookie.Value = "";
            string DataFormatString;

            string LogIDNo = "";
            string CustInfoData = "";
            string SQLString = "";

            DataTable dtCurrentTable = (DataTable)objdtCurrentTable;
            DataView view = new DataView(dtCurrentTable);
            // Only code and quantity are kept, renamed C and Q, which keeps the cookie short;
            // getProductListFromCookies reads these same two names.
            DataTable dtModifiy = view.ToTable("Selected", false, "Product_Code", "Quantity");
            dtModifiy.Columns["Product_Code"].ColumnName = "C";
            dtModifiy.Columns["Quantity"].ColumnName = "Q";

            // Json.NET serialises a DataTable as an array of objects, one per row, each with C and
            // Q.
            DataFormatString = Newtonsoft.Json.JsonConvert.SerializeObject(dtModifiy);

            try
            {
                if(addcart)
                {
                LogIDNo = UserId.ToString();
                CustInfoData = "";
                // Non-customer users store the selected customer's code and name; customer logins
                // store their own login id in its place.
                if ((uType.ToString() != "C"))
                {
                    CustInfoData = CustomerCode + "~" + CustomerName;
                }
                else
                {
                    CustInfoData = LogIDNo + "~" + CustomerName;
                }
                // Quotes inside each text value are doubled before the values are embedded in the
                // procedure call.
                SQLString = "exec usp_save_cookies_data " + LogIDNo + ",'" + CustInfoData.Replace("'", "''") + "','" + DataFormatString.Replace("'", "''") + "','" + (screentag ?? "").Replace("'", "''") + "'";
                QueryExecuteObject.ExecuteQuery(SQLString);
                }
            }
            catch(Exception ex) { Log.writeLog(ex,SQLString); }
            

            JsonDataCookie.Value = DataFormatString;
            JsonDataCookie.Expires = DateTime.Now.AddDays(60);

            // info cookie create
            CustInfoCookie = new HttpCookie(cookiesNameSetting.custoInfoCookieName);
            CustInfoCookie.Value = "";
            // Only non-customer users get customer details in the cookie; for customer logins it
            // stays empty.
            if ((uType.ToString() != "C"))
            {
                CustInfoCookie.Value = CustomerCode + "~" + CustomerName;
            }
            CustInfoCookie.Expires = DateTime.Now.AddDays(20);
        }
        catch(Exception ex) { Log.writeLog(ex); }
    }
}
