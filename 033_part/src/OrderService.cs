/*
 * Exposes the order-taking service that mobile and web clients call to sync master data, read
 * reports, log in and submit orders and receipts. Most operations first call GlobalSetting to load
 * the connection string, company list and transaction year into shared state. They then query the
 * database through DatabaseUtil or QueryExecuteObject and map each DataRow into a contract object.
 * Sync reads take a last timestamp and cap rows at the DataSyncMaxRows setting, with 2000 used
 * when that setting is zero or less. Most failures are logged and rethrown as
 * FaultException<string>, but SavePlaceOrder and WOServicePackApply report errors inside their
 * returned object. SqlNumber and SqlText normalize values before they are joined into SQL text.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.ServiceModel;
using System.Data;
using GarreDor.Common;
using System.IO;
using System.Web.Configuration;
using ExcelLibrary.SpreadSheet;
using System.Net;
using Newtonsoft.Json;


/// <summary>
/// Each public method reads its inputs as strings from the client and converts them inside its own
/// try block, so a parse failure on any row aborts that whole call rather than skipping the row.
/// </summary>
public class OrderService : IOrderService
{
    private string MultiCompany = "1";
    /// <summary>
    /// Must run before any database access in a request. It loads config variables, then the
    /// connection string, then reads the default company and transaction year using that
    /// connection. Reordering these steps would run the year query before the connection string is
    /// set.
    /// </summary>
    public void GlobalSetting()
    {
        WebCommon.setConfigVariable();
        GlobalVariables.ConnectionString = WebConfigINI.DatabaseConnetion(WebConfigINI.SectionName.WebOrderConnection);
        // Takes the first entry of the company list as the default company, for example "3,5"
        // gives 3. A non-numeric first entry throws FormatException, which the calling method logs
        // and turns into a fault.
        GlobalVariables.companyCode = Convert.ToInt32(WebCommon.companyids.Split(',')[0]);
        // Picks the transaction year of the open, default financial year with the latest start
        // date, so when several rows qualify only the newest one is used.
        GlobalVariables.TranYear = new DatabaseUtil().GetValue("Select top 1 fyd_tranyear from FinancialYear_details with(nolock) where fyd_IsSubmitted=0 and fyd_isdefault=1 Order by fyd_startdate desc").ToString();
        MultiCompany = WebCommon.companyids;

    }

    /// <summary>
    /// Turns any client value into a plain integer literal. Null, non-numeric or out-of-range input
    /// becomes "0", for example "12abc" gives "0". Surrounding spaces are accepted by TryParse, so
    /// " 42" gives "42" and "-5" stays "-5".
    /// </summary>
    private static string SqlNumber(string value)
    {
        long lvalue = 0;
        long.TryParse(value, out lvalue);
        return lvalue.ToString();
    }

    /// <summary>
    /// Doubles every single quote so the value can sit inside a quoted SQL literal, for example
    /// O'Neil becomes O''Neil. Null becomes an empty string.
    /// </summary>
    private static string SqlText(string value)
    {
        return value == null ? "" : value.Replace("'", "''");
    }

    /// <summary>
    /// Always returns true without touching configuration or the database, so it only shows that
    /// the service endpoint answers.
    /// </summary>
    public bool GetSiteResponce()
    {
        return true;
    }
    /// <summary>
    /// Runs the GetUserDetails procedure with the given user id and the company list, and maps
    /// every returned row into a userMaster.
    /// </summary>
    public List<userMaster> GetUserDetails(string UserID)
    {
        DataTable dt = new DataTable();
        List<userMaster> ListUserMaster = new List<userMaster>();
        try
        {
            GlobalSetting();

            List<KeyValuePair> kp = new List<KeyValuePair>();
            kp.Add(new KeyValuePair("@userid", UserID));
            kp.Add(new KeyValuePair("@Companyid", MultiCompany));

            dt = new DatabaseUtil().ExecuteDataSetProcedure("GetUserDetails", kp).Tables[0];

            foreach (DataRow dr in dt.Rows)
            {
                userMaster objuserMaster = new userMaster();
                // int.Parse throws on an empty or non-numeric Uid, and so does Convert.ToBoolean
                // on rep_mapcustonly below when it is not "True" or "False" in any case. Either
                // error ends up in the catch block and fails the whole call.
                objuserMaster.Uid = int.Parse(dr["Uid"].ToString());
                objuserMaster.Name = dr["Name"].ToString();
                objuserMaster.Password = dr["Password"].ToString();
                objuserMaster.birthday = dr["birthday"].ToString();
                objuserMaster.AllowRatelessPre = CommonUtil.ConvertTodouble(dr["MaxAllowRatePre"].ToString());
                objuserMaster.RepName = dr["RepName"].ToString();
                objuserMaster.rep_accesscompany = dr["rep_accesscompany"].ToString();
                objuserMaster.rep_mapcustonly = Convert.ToBoolean(dr["rep_mapcustonly"].ToString());
                ListUserMaster.Add(objuserMaster);
            }
        }
        catch (Exception e)
        {
            Log.writeLog(e);
            // Only the exception message reaches the client as the fault detail. The full
            // exception goes to the log.
            throw new FaultException<string>(e.Message);
        }

        return ListUserMaster;
    }


    /// <summary>
    /// Lists the companies whose ids appear in MultiCompany. Each one carries the registration
    /// customer id and a flag that marks the default company.
    /// </summary>
    public List<CompanyMaster> GetCompanyDetails()
    {
        DataTable dt = new DataTable();
        List<CompanyMaster> ListCompanyMaster = new List<CompanyMaster>();
        try
        {
            GlobalSetting();
            // The registration customer id is read once and the same value is copied onto every
            // company in the result.
            object cid = QueryExecuteObject.ExecuteScalar("select rm_customerid from registration_master with(nolock)");
            dt = new DatabaseUtil().ExecuteQuery("Select Cmp_id, Cmp_Name, cmp_address, cmp_mobileno, cmp_email, cmp_shortname from Company_master where Cmp_id in (" + MultiCompany + ")   ");

            foreach (DataRow dr in dt.Rows)
            {
                CompanyMaster objCompanyMaster = new CompanyMaster();

                // A missing registration row gives null, which becomes "0". A non-numeric value
                // also ends as 0 because TryParse fails, so CRMID is never left unset.
                cid = cid == null ? "0" : cid;
                long cidlong = 0;
                long.TryParse(cid.ToString(), out cidlong);

                objCompanyMaster.CRMID = cidlong;
                objCompanyMaster.Compid = int.Parse(dr["Cmp_id"].ToString());
                objCompanyMaster.CompName = dr["Cmp_Name"].ToString();
                objCompanyMaster.CompShortName = dr["cmp_shortname"].ToString();

                objCompanyMaster.CompAddress = dr["cmp_address"].ToString();
                objCompanyMaster.CompMobile = dr["cmp_mobileno"].ToString();
                objCompanyMaster.CompMail = dr["cmp_email"].ToString();

                // CompDefault is 1 only for the company that matches WebCommon.IntDefaultCompany,
                // and 0 for all others. If no listed company matches, no entry is flagged.
                if (objCompanyMaster.Compid == WebCommon.IntDefaultCompany)
                {
                    objCompanyMaster.CompDefault = 1;
                }
                else
                {
                    objCompanyMaster.CompDefault = 0;
                }
                ListCompanyMaster.Add(objCompanyMaster);
            }
        }
        catch (Exception e)
        {
            Log.writeLog(e);
            throw new FaultException<string>(e.Message);
        }
        return ListCompanyMaster;
    }


    /// <summary>
    /// Returns configuration name, value and caption rows from usp_configration_list for changes
    /// after LastTS. A non-numeric LastTS is sent as 0.
    /// </summary>
    public List<ConfigurationData> GetConfigurationData(string LastTS)
    {
        DataTable dt = new DataTable();
        List<ConfigurationData> _lstc = new List<ConfigurationData>();
        try
        {
            GlobalSetting();

            dt = new DatabaseUtil().ExecuteQuery("exec usp_configration_list " + SqlNumber(LastTS));

            foreach (DataRow dr in dt.Rows)
            {

                ConfigurationData _c = new ConfigurationData();
                _c.Config_Key = dr["conf_name"].ToString();
                _c.Config_Value = dr["conf_value"].ToString();
                _c.Config_Caption = dr["cm_config_caption"].ToString();
                _lstc.Add(_c);
            }
        }
        catch (Exception e)
        {
            Log.writeLog(e);
            throw new FaultException<string>(e.Message);
        }
        return _lstc;
    }

    /// <summary>
    /// Returns customers changed since the timestamp passed in CustID, limited to MAX_COUNT rows.
    /// The list is filtered to one rep only when that rep is set to see mapped customers only.
    /// </summary>
    public List<CustomerMaster> GetCustomerDetails(string CustID, string UserID)
    {
        DataTable dt = new DataTable();
        List<CustomerMaster> ListCustomerMaster = new List<CustomerMaster>();
        try
        {

            GlobalSetting();
            // Convert.ToInt32 throws if the setting is not numeric. A zero or negative value is
            // replaced by 2000, so the procedure always gets a positive row limit.
            int MAX_COUNT = Convert.ToInt32(WebConfigINI.value(WebConfigINI.SectionName.WebOrderConfig, WebConfigINI.SettingName.DataSyncMaxRows).ToString());
            MAX_COUNT = MAX_COUNT <= 0 ? 2000 : MAX_COUNT;

            long lReplCode = 0;
            // A null or non-numeric UserID leaves lReplCode at 0, which skips the rep lookup below
            // and sends 0 as @RepCode.
            UserID = UserID == null ? "0" : UserID;
            long.TryParse(UserID, out lReplCode);

            if (lReplCode > 0)
            {
                // The lookup falls back to "0" when no value is found. Only a value reading "true"
                // in any case keeps the rep code. Anything else resets it to 0, so the procedure
                // gets no rep restriction.
                string sRepMapCustOnly = new DatabaseUtil().GetValue("Select rep_mapcustonly from rep_master  where rep_code='" + UserID + "'", "0").ToString();
                if (!sRepMapCustOnly.ToLower().Equals("true"))
                {
                    lReplCode = 0;
                }
            }

            List<KeyValuePair> kp = new List<KeyValuePair>();
            // @CustId is always 0 here. The CustID argument is passed as @custtimestamp, so the
            // client's value acts as the last-sync timestamp and not as a customer filter.
            kp.Add(new KeyValuePair("@CustId", 0));
            kp.Add(new KeyValuePair("@custtimestamp", CustID));
            kp.Add(new KeyValuePair("@Companyid", MultiCompany));
            kp.Add(new KeyValuePair("@RepCode", lReplCode.ToString()));
            kp.Add(new KeyValuePair("@getmaxtoprecordcount", MAX_COUNT));
            dt = new DatabaseUtil().ExecuteDataSetProcedure("getCustomerMasterData_WO", kp).Tables[0];

            foreach (DataRow dr in dt.Rows)
            {
                CustomerMaster objCustomerMaster = new CustomerMaster();
                objCustomerMaster.Cus_Address = dr["Cus_Address"].ToString();
                // Every numeric and boolean column is parsed strictly. A database NULL turns into
                // an empty string through ToString, so int.Parse, double.Parse or bool.Parse
                // throws and the whole call faults.
                objCustomerMaster.Cus_Code = int.Parse(dr["Cus_Code"].ToString());
                objCustomerMaster.Cus_CrLimit = double.Parse(dr["Cus_CrLimit"].ToString());
                objCustomerMaster.Cus_CrDays = int.Parse(dr["Cus_CrDays"].ToString());
                objCustomerMaster.cus_fifo_tran_crdays_count = int.Parse(dr["cus_fifo_tran_crdays_count"].ToString());
                objCustomerMaster.Cus_Mobile = dr["Cus_Mobile"].ToString();
                objCustomerMaster.Cus_Name = dr["Cus_Name"].ToString();
                objCustomerMaster.Cus_OfficePhone1 = dr["Cus_OfficePhone1"].ToString();
                objCustomerMaster.Cus_Place = dr["Cus_Place"].ToString();
                objCustomerMaster.Cus_Street = dr["Cus_Street"].ToString();
                objCustomerMaster.Custimestamp = int.Parse(dr["Custimestamp"].ToString());
                objCustomerMaster.Custcompanyid = int.Parse(dr["Cus_CompanyID"].ToString());
                objCustomerMaster.Outstanding = double.Parse(dr["Cus_outstand_amount"].ToString());
                objCustomerMaster.CStatus = int.Parse(dr["CStatus"].ToString());
                objCustomerMaster.cus_mfrcode = int.Parse(dr["cus_mfrcode"].ToString());
                objCustomerMaster.cus_repcode = int.Parse(dr["cus_repcode"].ToString());
                objCustomerMaster.cus_webshowoffer = bool.Parse(dr["cus_webshowoffer"].ToString());
                objCustomerMaster.Cus_Alternatecode = dr["cus_alternatecode"].ToString();
                ListCustomerMaster.Add(objCustomerMaster);
            }
        }
        catch (Exception e)
        {
            Log.writeLog(e);
            throw new FaultException<string>(e.Message);
        }

        return ListCustomerMaster;
    }
    /// <summary>
    /// Returns outstanding balances per customer and company changed after LastTS. A rep filter is
    /// applied only when no single customer is asked for and the rep is set to see mapped customers
    /// only.
    /// </summary>
    public List<OutstandingSummary> GetOutstandingSummary(string LastTS, string UserID, string CustCode)
    {
        DataTable dt = new DataTable();
        List<OutstandingSummary> ListOutstandingSummary = new List<OutstandingSummary>();
        try
        {
            GlobalSetting();
            int MAX_COUNT = Convert.ToInt32(WebConfigINI.value(WebConfigINI.SectionName.WebOrderConfig, WebConfigINI.SettingName.DataSyncMaxRows).ToString());
            MAX_COUNT = MAX_COUNT <= 0 ? 2000 : MAX_COUNT;
            // The rep flag is normalized from "true" or "false" to "1" or "0". Any other stored
            // text stays unchanged and so counts as not mapped in the check below.
            string REPMAPCUSTONLY = new DatabaseUtil().GetValue("Select rep_mapcustonly from rep_master  where rep_code='" + SqlText(UserID) + "'", "0").ToString();
            if (REPMAPCUSTONLY.ToLower().Equals("true"))
                REPMAPCUSTONLY = "1";
            if (REPMAPCUSTONLY.ToLower().Equals("false"))
                REPMAPCUSTONLY = "0";

            List<KeyValuePair> kp = new List<KeyValuePair>();
            kp.Add(new KeyValuePair("@CustId", CustCode));
            kp.Add(new KeyValuePair("@custtimestamp", LastTS));
            kp.Add(new KeyValuePair("@Companyid", MultiCompany));
            // Chooses @RepCode. For example, CustCode "0" with a mapped rep sends the caller's
            // UserID, and CustCode "15" sends "0" whatever the rep flag is, because the customer
            // id already narrows the result.
            if (CommonUtil.ConvertToInt(CustCode) == 0)
            {
                if (REPMAPCUSTONLY == "1")
                {
                    kp.Add(new KeyValuePair("@RepCode", UserID));
                }
                else
                {
                    kp.Add(new KeyValuePair("@RepCode", "0"));
                }
            }
            else
            {
                kp.Add(new KeyValuePair("@RepCode", "0"));
            }

            kp.Add(new KeyValuePair("@getmaxtoprecordcount", MAX_COUNT));
            dt = new DatabaseUtil().ExecuteDataSetProcedure("getOutstandingSummary", kp).Tables[0];

            foreach (DataRow dr in dt.Rows)
            {
                OutstandingSummary ObjOutstandingSummary = new OutstandingSummary();
                ObjOutstandingSummary.Os_Code = int.Parse(dr["osd_Cus_code"].ToString());
                ObjOutstandingSummary.Os_CompanyCode = int.Parse(dr["osd_companycode"].ToString());
                ObjOutstandingSummary.Outstanding = double.Parse(dr["Balance"].ToString());
                // osdmaxtimestamp is returned on each row, so the client can take the highest one
                // as the next LastTS.
                ObjOutstandingSummary.osdTS = Convert.ToInt32(dr["osdmaxtimestamp"].ToString());
                ListOutstandingSummary.Add(ObjOutstandingSummary);
            }
        }
        catch (Exception e)
        {
            Log.writeLog(e);
            throw new FaultException<string>(e.Message);
        }
        return ListOutstandingSummary;
    }

    /// <summary>
    /// Returns the outstanding bill lines for one customer in one company, one row per voucher,
    /// with age, amounts, dates and company names.
    /// </summary>
    public List<OutstandingDetail> GetOutstandingDetail(string CustCode, string CompanyID)
    {
        DataTable dt = new DataTable();
        List<OutstandingDetail> ListOutstandingDetail = new List<OutstandingDetail>();
        try
        {
            GlobalSetting();
            int MAX_COUNT = Convert.ToInt32(WebConfigINI.value(WebConfigINI.SectionName.WebOrderConfig, WebConfigINI.SettingName.DataSyncMaxRows).ToString());
            MAX_COUNT = MAX_COUNT <= 0 ? 2000 : MAX_COUNT;
            List<KeyValuePair> kp = new List<KeyValuePair>();
            kp.Add(new KeyValuePair("@CustId", CustCode));
            kp.Add(new KeyValuePair("@Companyid", CompanyID));
            kp.Add(new KeyValuePair("@getmaxtoprecordcount", "0"));
            dt = new DatabaseUtil().ExecuteDataSetProcedure("getOutstandingDetail", kp).Tables[0];

            foreach (DataRow dr in dt.Rows)
            {
                OutstandingDetail ObjOutstandingDetail = new OutstandingDetail();
                ObjOutstandingDetail.VoucherNo = dr["osd_voucherno"].ToString();
                ObjOutstandingDetail.Age = Convert.ToInt32(dr["Days"].ToString());
                ObjOutstandingDetail.BillAmount = Convert.ToDouble(dr["osd_billamount"].ToString());
                ObjOutstandingDetail.BalanceAmount = Convert.ToDouble(dr["osd_balance"].ToString());

                ObjOutstandingDetail.Vouchertype = dr["osd_TransType"].ToString();
                // Slashes in every date field are replaced with hyphens, so text shaped like
                // dd/MM/yyyy comes back as dd-MM-yyyy. Values that contain no slash pass through
                // unchanged.
                ObjOutstandingDetail.BillDate = dr["osd_voucherdate"].ToString().Replace('/', '-');
                ObjOutstandingDetail.minbilldate = dr["osd_minvoucherdate"].ToString().Replace('/', '-');
                ObjOutstandingDetail.maxbilldate = dr["osd_maxvoucherdate"].ToString().Replace('/', '-');
                ObjOutstandingDetail.DueDate = dr["osd_duedate"].ToString().Replace('/', '-');
                ObjOutstandingDetail.tranyear = dr["osd_tranyear"].ToString();

                ObjOutstandingDetail.customercode = Convert.ToInt64(dr["osd_cus_code"].ToString());
                ObjOutstandingDetail.companycode = Convert.ToInt32(dr["osd_companycode"].ToString());
                ObjOutstandingDetail.compuanyname = dr["cmp_name"].ToString();
                ObjOutstandingDetail.compuanyshortname = dr["cmp_shortname"].ToString();
                ObjOutstandingDetail.sequenceno = Convert.ToInt64(dr["osd_seqno"].ToString());

                ListOutstandingDetail.Add(ObjOutstandingDetail);
            }
        }
        catch (Exception e)
        {
            Log.writeLog(e);
            throw new FaultException<string>(e.Message);
        }
        return ListOutstandingDetail;
    }



    /// <summary>
    /// Returns one page of products from usp_web_product_list with MAX_COUNT as page size and the
    /// sanitized product id. Each entry carries the total record and page counts that the procedure
    /// reports.
    /// </summary>
    public List<ProductMaster> GetProductDetails(string ProdID)
    {
        DataTable dt = new DataTable();
        DataTable dtLinq = new DataTable();
        List<ProductMaster> ListProductMaster = new List<ProductMaster>();

        try
        {
            GlobalSetting();

            int MAX_COUNT = Convert.ToInt32(WebConfigINI.value(WebConfigINI.SectionName.WebOrderConfig, WebConfigINI.SettingName.DataSyncMaxRows).ToString());
            MAX_COUNT = MAX_COUNT <= 0 ? 2000 : MAX_COUNT;

            dtLinq = new DatabaseUtil().ExecuteQuery("usp_web_product_list 0,0,'', 0, " + MAX_COUNT + ",'',0," + SqlNumber(ProdID));

            // CopyToDataTable throws on an empty sequence. This check makes an empty result return
            // an empty list instead of a fault.
            if (dtLinq.Rows.Count > 0)
            {
                // Take(MAX_COUNT) trims the result to the page size even if the procedure returns
                // more rows than asked.
                dt = dtLinq.AsEnumerable().Take(MAX_COUNT).CopyToDataTable();
                    
                foreach (DataRow dr in dt.Rows)
                {
                    ProductMaster ObjProductMaster = new ProductMaster();
                    // incrementalcount repeats the page size on every product so the client knows
                    // how many rows one request may return.
                    ObjProductMaster.incrementalcount = MAX_COUNT;
                    ObjProductMaster.totalrecord = Convert.ToInt64(dr["totalrecord"].ToString());
                    ObjProductMaster.pagecount = Convert.ToInt32(dr["pagecount"].ToString());
                    ObjProductMaster.Prod_Code = int.Parse(dr["Prod_Code"].ToString());
                    ObjProductMaster.Prod_MfrShortName = dr["Prod_MfrShortName"].ToString();
                    ObjProductMaster.Prod_Name = dr["Prod_Name"].ToString();
                    ObjProductMaster.Prod_Recent_MRP = double.Parse(dr["Prod_Recent_MRP"].ToString());
                    ObjProductMaster.Prod_Recent_SalRate = double.Parse(dr["Prod_Recent_SalRate"].ToString());
                    ObjProductMaster.stock = double.Parse(dr["Qty"].ToString());
                    ObjProductMaster.Prodtimestamp = int.Parse(dr["Prodtimestamp"].ToString());
                    ObjProductMaster.PStatus = int.Parse(dr["PStatus"].ToString());
                    ObjProductMaster.prodcompanyid = int.Parse(dr["Prod_companyid"].ToString());
                    ObjProductMaster.Offer = dr["Offer"].ToString();
                    ObjProductMaster.prod_mfrcode = Convert.ToInt32(dr["prod_mfrcode"].ToString());
                    ObjProductMaster.prod_recent_expiry = dr["prod_recent_expiry"].ToString();
                    ObjProductMaster.Prod_NameAZ09 = dr["Prod_NameAZ09"].ToString();
                    ObjProductMaster.Prod_Alternatecode = dr["Prod_Alternatecode"].ToString();
                    ObjProductMaster.Prod_boxpack = dr["Prod_boxpack"].ToString();
                    ListProductMaster.Add(ObjProductMaster);
                }
            }
        }
        catch (Exception e)
        {
            Log.writeLog(e);
            throw new FaultException<string>(e.Message);
        }
        return ListProductMaster;
    }

    /// <summary>
    /// Saves each receipt in the list as a receipt transaction. It returns an empty string when all
    /// are saved, or a message that lists the receipt numbers that failed.
    /// </summary>
    public string PlaceReceipt(LReceipt Lrecpt)
    {
        bool iProcessStatus = true;
        string sProcessMess = "";
        try
        {

            // A null list returns "" at once, before configuration is loaded, so it looks the same
            // to the caller as a fully successful call.
            if (Lrecpt == null)
            {
                return "";
            }
            GlobalSetting();
            // One header object and one SaveData instance are reused for every receipt. ClearData
            // at the end of each pass stops values from one receipt leaking into the next.
            TransactionHeaderData tHD = new TransactionHeaderData();
            SaveData sD1 = new SaveData(1);
            foreach (Receipt rpt in Lrecpt.ListReceipt)
            {
                tHD.CompanyCode = rpt.MRcompanyid;
                // In a culture whose date separator is '-', the '/' in the format prints as '-'.
                // The Replace turns it back into dd/MM/yyyy whatever the server culture is.
                tHD.BillDate = DateTime.Now.ToString("dd/MM/yyyy").Replace("-", "/");
                tHD.Code = rpt.MRCustCode;
                tHD.ModifyUserid = rpt.UserId;
                tHD.CashAmount = rpt.MRamount.ToString();
                tHD.PurBilltypeCode = rpt.MRType;
                // Type 2 receipts take cheque number, date and bank from the request. All other
                // types get blank cheque fields and today's date as cheque date.
                if (rpt.MRType == 2)
                {
                    tHD.ChequeNo = rpt.MRChqno;
                    tHD.ChequeDate = DateTime.Now.ToString("dd/MM/yyyy").Replace("-", "/");

                    // The cheque date is split on '.' first and then on '-', and is used only when
                    // one of them gives three parts. For example "5.3.24" becomes "5/3/2024" and
                    // "05-03-2024" becomes "05/03/2024". Any other shape, such as one already
                    // using '/', keeps today's date.
                    string[] arChequeDate = rpt.MRChqDt.Split('.');
                    if (!arChequeDate.Length.Equals(3))
                    {
                        arChequeDate = rpt.MRChqDt.Split('-');
                    }

                    if (arChequeDate.Length.Equals(3))
                    {
                        // Part order is kept as sent. Only a year that is not four characters long
                        // gets "20" put in front.
                        tHD.ChequeDate = arChequeDate[0] + "/" + arChequeDate[1] + "/" + (arChequeDate[2].ToString().Length.Equals(4) ? arChequeDate[2] : "20" + arChequeDate[2]);
                    }
                    tHD.BankName = rpt.MRBankName;
                }
                else
                {
                    tHD.ChequeNo = "";
                    tHD.ChequeDate = DateTime.Now.ToString("dd/MM/yyyy").Replace("-", "/");
                    tHD.BankName = "";
                }
                tHD.Remarks = rpt.MRRemark;
                tHD.InvNo = rpt.MRRNo.ToString();
                tHD.OrderNo = "MB";

                // A failed save does not stop the loop. Its receipt number is added to the
                // message, for example "Receipt not saved: 12" and then "Receipt not saved:
                // 12,15".
                iProcessStatus = sD1.SaveTransaction((int)SaveData.CurrentModule.Receipt, tHD, null, true);
                if (!iProcessStatus)
                {
                    sProcessMess = sProcessMess + ((sProcessMess.Length > 0) ? "," : "Receipt not saved: ") + rpt.MRRNo.ToString();
                }

                tHD.ClearData();
            }
        }
        catch (Exception e)
        {
            // Any exception ends processing of the remaining receipts and is rethrown as a fault,
            // so receipts saved before it stay saved.
            sProcessMess = e.Message;
            Log.writeLog(e);
            throw new FaultException<string>(e.Message);
        }

        return sProcessMess;
    }


    /// <summary>
    /// Saves client orders grouped by unique order number. It skips numbers already stored, saves
    /// each new order line by line and then as a whole, and deletes the stored rows of any order
    /// that did not save fully. It never throws. The outcome comes back as one response that lists
    /// saved, duplicate and failed order numbers plus any exception message.
    /// </summary>
    public List<PlaseOrderResponce> SavePlaceOrder(LOrderContract Lorder)
    {
        PlaseOrderResponce PlaceOrderResponce = new PlaseOrderResponce();
        string sds_OrderNumber = "";
        string excepdup_records = "";
        string excep_records = "";
        string exceptionmessage = "";
        string transdeleteso = "";

        // These three hold the sequence number, company and order number of the order being
        // processed, so the finally block can still name and clean up that order if an exception
        // stops the loop.
        long iSeqNo = 0;
        string sUNIQUE_ORDER_NO = "";
        int iCustomerTransactionCompanyid = 0;

        try
        {
            #region Linq Transformation
            DataTable dtOrderContract = new DataTable();

            #region linq table structure
            // Builds the table columns from OrderContract's public properties, so column names and
            // types match the contract. The row assignments below rely on those names existing.
            System.Reflection.PropertyInfo[] propertyInfo = typeof(OrderContract).GetProperties(
            System.Reflection.BindingFlags.Instance |
            System.Reflection.BindingFlags.Public);
            for (int i = 0; i < propertyInfo.Length; i++)
            {
                DataColumn Column = new DataColumn();
                Column.ColumnName = propertyInfo[i].Name;
                Column.DataType = propertyInfo[i].PropertyType;
                dtOrderContract.Columns.Add(Column);
            }
            #endregion

            foreach (var _OrderContract in Lorder.ListOrderContract)
            {
                #region add to linq table

                DataRow dr_OrderContract = dtOrderContract.NewRow();
                dr_OrderContract["OrderDate"] = _OrderContract.OrderDate;
                dr_OrderContract["OrderRemark"] = _OrderContract.OrderRemark;
                dr_OrderContract["ProductMRP"] = _OrderContract.ProductMRP;
                dr_OrderContract["ProductSaleRate"] = _OrderContract.ProductSaleRate;
                dr_OrderContract["BillNo"] = _OrderContract.BillNo;
                dr_OrderContract["CustomerCode"] = _OrderContract.CustomerCode;
                dr_OrderContract["OrderCount"] = _OrderContract.OrderCount;
                dr_OrderContract["OrderNo"] = _OrderContract.OrderNo;
                dr_OrderContract["UniqueOrderNo"] = _OrderContract.UniqueOrderNo;
                dr_OrderContract["ProductCode"] = _OrderContract.ProductCode;
                dr_OrderContract["SyncStatus"] = _OrderContract.SyncStatus;
                dr_OrderContract["UserId"] = _OrderContract.UserId;
                dr_OrderContract["Visittype"] = _OrderContract.Visittype;
                dr_OrderContract["prodcompanyid"] = _OrderContract.prodcompanyid;
                dr_OrderContract["Custcompanyid"] = _OrderContract.Custcompanyid;
                dr_OrderContract["GeneratedBy"] = _OrderContract.GeneratedBy;

                dr_OrderContract["longitude"] = _OrderContract.longitude;
                dr_OrderContract["latitude"] = _OrderContract.latitude;
                dr_OrderContract["longitude_latitude_Address"] = _OrderContract.longitude_latitude_Address;

                dtOrderContract.Rows.Add(dr_OrderContract);
                // AcceptChanges is called after each row. Select later reads the table as
                // committed data.
                dtOrderContract.AcceptChanges();
                #endregion
            }

            // Keeps the first row of each UniqueOrderNo group, giving one row per distinct order
            // to drive the outer loop. If ListOrderContract is empty, CopyToDataTable throws and
            // the response carries that exception message with no order numbers.
            DataTable dtMulOrder = dtOrderContract.AsEnumerable().GroupBy(r => new { r1 = r["UniqueOrderNo"] }).Select(g => g.OrderBy(r => r["UniqueOrderNo"]).First()).CopyToDataTable();
            #endregion 

            // Configuration is loaded only after the incoming lines are in the table, so a bad or
            // empty request fails before any database access.
            GlobalSetting();
            foreach (DataRow dr in dtMulOrder.Rows)
            {
                sUNIQUE_ORDER_NO = dr["UniqueOrderNo"].ToString();
                // An order counts as a duplicate when a header with visit type 'VD' already stores
                // the same web order number. Its number is added to the duplicate list and nothing
                // is saved for it.
                object uRecordcount = QueryExecuteObject.ExecuteScalar("select soh_weborderno from SalesOrder_header with(nolock) where soh_visittype='VD' and soh_weborderno='" + SqlText(sUNIQUE_ORDER_NO) + "'");
                uRecordcount = uRecordcount == null ? "" : uRecordcount;
                if (uRecordcount.ToString().Equals(""))
                {
                    #region insert
                    // Collects every line of this order from the full table, not the grouped one,
                    // so every product line is saved.
                    DataRow[] drs_OrderContract = dtOrderContract.Select("UniqueOrderNo='" + SqlText(sUNIQUE_ORDER_NO) + "'");
                    SaveData sD1 = new SaveData(1);
                    TransactionHeaderData tHD = new TransactionHeaderData();
                    ObservableCollection<TransactionData> Trans = new ObservableCollection<TransactionData>();
                    int iRowNo = 0;
                    long iBillNo = 0;

                    #region insert for loop

                    foreach (DataRow _dr in drs_OrderContract)
                    {
                        iRowNo++;
                        // BillNo is read on every line, so the value from the last line is the one
                        // recorded by SaveUserOrderSeqNumber after the save.
                        iBillNo = Convert.ToInt64(_dr["BillNo"].ToString());

                        int Prod_Code = Convert.ToInt32(_dr["ProductCode"].ToString());


                        #region company

                        int prodcompanyid = Convert.ToInt32(_dr["prodcompanyid"].ToString());
                        int custcompanyid = Convert.ToInt32(_dr["custcompanyid"].ToString());
                        // The product's company wins unless it is 0. For example, prod 0 with cust
                        // 3 gives 3, and prod 2 with cust 3 gives 2. The header is rewritten on
                        // every line, so the last line's company and other header values are the
                        // ones saved.
                        custcompanyid = prodcompanyid.Equals(0) ? custcompanyid : prodcompanyid;

                        #endregion

                        #region header
                        TransactionData tD = new TransactionData();
                        tHD.TranYear = GlobalVariables.TranYear;
                        tHD.Code = Convert.ToInt32(_dr["CustomerCode"].ToString());
                        tHD.Remarks = _dr["OrderRemark"].ToString();
                        tHD.DrName = _dr["Visittype"].ToString();
                        tHD.Name = "";
                        tHD.BillDate = DateTime.Now.ToString("dd/MM/yyyy").Replace("-", "/");


                        tHD.CompanyCode = custcompanyid;
                        tHD.UserCode = Convert.ToInt32(_dr["UserId"].ToString());
                        // GeneratedBy is always "R" for orders saved here, and that same value is
                        // passed as the user type when the order sequence is recorded.
                        tHD.GeneratedBy = "R";

                        tHD.StrLatitude = _dr["latitude"].ToString();
                        tHD.StrLongitude = _dr["longitude"].ToString();
                        tHD.StrOrderLocation = _dr["longitude_latitude_Address"].ToString();

                        tHD.Weborderno = _dr["UniqueOrderNo"].ToString();
                        tHD.webOrderDate = Convert.ToDateTime(_dr["OrderDate"].ToString());
                        tHD.WeborderAPIId = 0;

                        #endregion

                        #region _temptransaction
                        tD.ProductCode = Prod_Code;
                        tD.Qty = _dr["OrderCount"].ToString();
                        tD.Free = "0";
                        tD.PRate = 0;
                        tD.Rate = Convert.ToDecimal(_dr["ProductSaleRate"].ToString());

                        tD.SRate = Convert.ToDecimal(_dr["ProductSaleRate"].ToString());
                        tD.MRPRate = Convert.ToDecimal(_dr["ProductMRP"].ToString());
                        
                        try
                        {
                            // Base unit and tax code come from product_master. A missing product
                            // row or any error in the lookup falls back to 1 for both, so one bad
                            // product does not stop the order.
                            var dt = new DatabaseUtil().ExecuteQuery("Select Prod_recent_saltax, prod_baseunit from product_master where Prod_code='" + Prod_Code + "'");
                            if (dt != null && dt.Rows.Count > 0)
                            {
                                tD.BaseUnit = int.Parse(dt.Rows[0]["prod_baseunit"].ToString());
                                tD.TaxCode = int.Parse(dt.Rows[0]["Prod_recent_saltax"].ToString());
                            }
                            else
                            {
                                tD.BaseUnit = 1;
                                tD.TaxCode = 1;
                            }
                        }
                        catch
                        {
                            tD.BaseUnit = 1;
                            tD.TaxCode = 1;
                        }
                        tD.Sno = iRowNo;
                        tD.RowSerial = iRowNo;


                        Trans.Add(tD);
                        // Each line is saved as soon as it is built. Seqno is read from the header
                        // after this call, and a value above 0 is what later counts as a stored
                        // order.
                        sD1.SaveCurrentRow((int)SaveData.CurrentModule.SalesOrder, tHD, tD, true, true);

                        iSeqNo = tHD.Seqno;
                        iCustomerTransactionCompanyid = tHD.CompanyCode;
                        sUNIQUE_ORDER_NO = tHD.Weborderno;
                        #endregion
                    }
                    #endregion

                    // Totals are worked out over all collected lines before the header and lines
                    // are saved together. The total step must run first so the saved transaction
                    // carries them.
                    sD1.CalculateTotal((int)SaveData.CurrentModule.SalesOrder, tHD, Trans, true, true);
                    bool result = sD1.SaveTransaction((int)SaveData.CurrentModule.SalesOrder, tHD, Trans, true);

                    #region Order Number 
                    try
                    {
                        // Records the user's latest bill number. Any failure here is ignored and
                        // does not affect whether the order counts as saved.
                        SaveUserOrderSeqNumber(tHD.GeneratedBy, tHD.UserCode, iBillNo);
                    }
                    catch
                    {
                    }

                    // An order counts as saved only when SaveTransaction succeeded and a sequence
                    // number was assigned. Otherwise its number goes to the exception list and
                    // "seq~company", for example "105~2", is queued for deletion.
                    if (result && iSeqNo > 0)
                    {
                        sds_OrderNumber = sds_OrderNumber + ((sds_OrderNumber.Trim().Length > 0) ? "," : "") + tHD.Weborderno;
                    }
                    else
                    {
                        excep_records = excep_records + ((excep_records.Trim().Length > 0) ? "," : "") + sUNIQUE_ORDER_NO;
                        transdeleteso = transdeleteso + ((transdeleteso.Trim().Length > 0) ? "," : "") + iSeqNo + "~" + iCustomerTransactionCompanyid;
                    }
                    // Resetting these after each order stops the finally block from naming or
                    // deleting an order that has already been handled.
                    iSeqNo = 0;
                    iCustomerTransactionCompanyid = 0;
                    sUNIQUE_ORDER_NO = "";
                    #endregion
                    #endregion
                }
                else
                    excepdup_records = excepdup_records + ((excepdup_records.Trim().Length > 0) ? "," : "") + uRecordcount.ToString();
            }
        }
        catch (Exception e)
        {
            // The exception is not rethrown. It is passed back through Exception_Message so the
            // client still gets the saved and duplicate lists built before the failure.
            Log.writeLog(e);
            exceptionmessage = e.Message;
        }
        finally
        {
            PlaceOrderResponce.Saved_OrderNumber = sds_OrderNumber;
            PlaceOrderResponce.Duplicate_OrderNumber = excepdup_records;

            // When an exception occurred and no order was yet listed as failed, the order in
            // progress, if any, is reported as failed.
            if (exceptionmessage.Trim().Length > 0)
            {
                if (excep_records.Trim().Length.Equals(0) && sUNIQUE_ORDER_NO.Trim().Length > 0)
                    excep_records = sUNIQUE_ORDER_NO;
            }

            PlaceOrderResponce.Exception_OrderNumber = excep_records;
            PlaceOrderResponce.Exception_Message = exceptionmessage;

            // In the same situation, the order in progress is queued for deletion if it already
            // has a sequence number, so its saved lines do not stay behind.
            if (exceptionmessage.Trim().Length > 0)
            {
                if (transdeleteso.Trim().Length.Equals(0) && iSeqNo > 0)
                    transdeleteso = transdeleteso + ((transdeleteso.Trim().Length > 0) ? "," : "") + iSeqNo + "~" + iCustomerTransactionCompanyid;
            }

            // Each "seq~company" pair produces two deletes, detail rows first and then the header,
            // run together through BeginCommit. A failure here is only logged, so the response
            // still goes back.
            if (transdeleteso.Trim().Length > 0)
            {
                try
                {
                    List<string> sprocqry = new List<string>();
                    string[] transdeletesplit = transdeleteso.Split(',');
                    for (int i = 0; i < transdeletesplit.Length; i++)
                    {
                        string[] transdeleteitem = transdeletesplit[i].Split('~');
                        sprocqry.Add("delete from salesorder_detail where sod_seqno=" + transdeleteitem[0] + " and sod_companyid=" + transdeleteitem[1]);
                        sprocqry.Add("delete from salesorder_header where soh_seqno=" + transdeleteitem[0] + " and soh_companyid=" + transdeleteitem[1]);
                    }
                    QueryExecuteObject.BeginCommit(sprocqry);
                }
                catch (Exception de)
                {
                    Log.writeLog(de);
                }

            }
        }
        // The response is always wrapped in a one-element list.
        return new List<PlaseOrderResponce>() { PlaceOrderResponce };
    }


    /// <summary>
    /// Downloads a service pack for the requested version from the configured CRM URL, runs it in
    /// the configuration folder and waits for it to finish. Any error is returned in the object
    /// rather than thrown.
    /// </summary>
    public ServicePackApply WOServicePackApply(ServicePackApply sp)
    {
        ServicePackApply lsp = new ServicePackApply() { Error = false, ErrorMessage = "", Version = sp.Version };
        try
        {
            // Spaces and dots are trimmed, so a version of only dots, such as "...", counts as
            // empty and is reported as an error.
            if (sp.Version.Trim().Trim('.').Equals(""))
            {
                throw new Exception("Download version is empty.");
            }

            // The URL is CrmUrl + "/downloads/" + the escaped version + "/WOServicePack.exe". For
            // example version "2.1" gives .../downloads/2.1/WOServicePack.exe.
            string url = WebConfigINI.value(WebConfigINI.SectionName.GeneralConfig, WebConfigINI.SettingName.CrmUrl);
            url = url + @"/downloads";
            url = url + @"/" + Uri.EscapeDataString(sp.Version);
            url = url + @"/WOServicePack.exe";

            string fileName = WebConfigINI.path + "\\" + "WOServicePack.exe";

            // Any earlier copy is deleted first so DownloadFile writes a fresh file under the same
            // name.
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }

            WebClient client = new WebClient();
            client.DownloadFile(url, fileName);

            if (File.Exists(fileName))
            {
                ProcessStartInfo ProcessInfo = new ProcessStartInfo() { WorkingDirectory = WebConfigINI.path, FileName = fileName, Arguments = "", CreateNoWindow = true };
                Process Proc = Process.Start(ProcessInfo);
                // WaitForExit blocks this call until the installer ends, so the response shows
                // only whether starting and running it raised an error.
                Proc.WaitForExit();
            }
        }
        catch (Exception e)
        {
            lsp.Error = true;
            lsp.ErrorMessage = e.Message;
            Log.writeLog(e);
        }
        return lsp;
    }
    /// <summary>
    /// Returns up to MAX_COUNT customer transaction rows with a timestamp above LastTS, in rising
    /// timestamp order, so the last row carries the highest timestamp returned.
    /// </summary>
    public List<CustomerTransactionHistory> GetCustomerTransactionHistory(string LastTS)
    {
        List<CustomerTransactionHistory> _lstcust = new List<CustomerTransactionHistory>();
        try
        {
            GlobalSetting();
            int MAX_COUNT = Convert.ToInt32(WebConfigINI.value(WebConfigINI.SectionName.WebOrderConfig, WebConfigINI.SettingName.DataSyncMaxRows).ToString());
            MAX_COUNT = MAX_COUNT <= 0 ? 2000 : MAX_COUNT;
            // SQL Server style 103 formats the dates as dd/mm/yyyy text, and a null reference date
            // stays null.
            DataTable dt = QueryExecuteObject.dataTable("select top " + MAX_COUNT + " ctth_pkid, ctth_customercode, ctth_customername, "
                + " ctth_trantype, ctth_trannumber, convert(varchar(10), ctth_trandate,103) as ctth_trandate, ctth_tranamount, "
                + " case when ctth_refdate is null then null else convert(varchar(10),ctth_refdate,103) end as ctth_refdate, "
                + " ctth_refnumber, ctth_remarks, ctth_companyid, ctth_timestamp, convert(varchar(10), ctth_sync_date,103) as ctth_sync_date from "
                + " customer_top_transaction_history with(nolock) where ctth_timestamp>" + SqlNumber(LastTS) + " order by ctth_timestamp");

            foreach (DataRow dr in dt.Rows)
            {
                CustomerTransactionHistory _c = new CustomerTransactionHistory();
                _c.ctth_pkid = dr["ctth_pkid"].ToString();
                _c.ctth_customercode = Convert.ToInt64(dr["ctth_customercode"].ToString()); // Customer Code
                _c.ctth_customername = dr["ctth_customername"].ToString();
                _c.ctth_trantype = dr["ctth_trantype"].ToString();
                _c.ctth_trannumber = dr["ctth_trannumber"].ToString();
                _c.ctth_trandate = dr["ctth_trandate"].ToString();
                _c.ctth_tranamount = Convert.ToDouble(dr["ctth_tranamount"].ToString());
                // A database NULL arrives as DBNull rather than null, and its ToString is empty,
                // so either path yields "".
                _c.ctth_refdate = dr["ctth_refdate"] == null ? "" : dr["ctth_refdate"].ToString();
                _c.ctth_refnumber = dr["ctth_refnumber"] == null ? "" : dr["ctth_refnumber"].ToString();
                _c.ctth_remarks = dr["ctth_remarks"].ToString();
                _c.ctth_companyid = Convert.ToInt32(dr["ctth_companyid"].ToString());
                _c.ctth_timestamp = Convert.ToInt64(dr["ctth_timestamp"].ToString());
                _c.ctth_sync_date = dr["ctth_sync_date"].ToString();
                _lstcust.Add(_c);
            }
        }
        catch (Exception e)
        {
            Log.writeLog(e);
            throw new FaultException<string>(e.Message);
        }
        return _lstcust;
    }

    /// <summary>
    /// Returns company-wise stock changes after LastTS, but only when at least one product has
    /// company id 0. Otherwise it returns an empty list without querying the stock table.
    /// </summary>
    public List<CompanyWiseTotalStock> GetCompanyWiseTotalStock(string LastTS)
    {
        List<CompanyWiseTotalStock> _lstcust = new List<CompanyWiseTotalStock>();
        try
        {
            GlobalSetting();

            object uobj = QueryExecuteObject.ExecuteScalar("select count(*) from product_master where prod_companyid=0");
            // A null count is treated as 0, which takes the empty-result path.
            uobj = uobj == null ? 0 : uobj;

            if (Convert.ToInt32(uobj) > 0)
            {
                int MAX_COUNT = Convert.ToInt32(WebConfigINI.value(WebConfigINI.SectionName.WebOrderConfig, WebConfigINI.SettingName.DataSyncMaxRows).ToString());
                MAX_COUNT = MAX_COUNT <= 0 ? 2000 : MAX_COUNT;
                // The same (cwts_timestamp+0) expression is used in the filter, the ordering and
                // the output column, so the value returned to the client is the one that LastTS is
                // compared with.
                DataTable dt = QueryExecuteObject.dataTable("select top " + MAX_COUNT + " cwts_product_code, cwts_company_code, cwts_total_stock,  cwts_changed_date, (cwts_timestamp+0) as cwts_timestamp from "
                   + " company_wise_total_stock with(nolock) where (cwts_timestamp+0)>" + SqlNumber(LastTS) + " order by (cwts_timestamp+0)");

                foreach (DataRow dr in dt.Rows)
                {
                    CompanyWiseTotalStock _c = new CompanyWiseTotalStock();
                    _c.cwts_product_code = Convert.ToInt64(dr["cwts_product_code"].ToString()); // Product Code
                    _c.cwts_company_code = Convert.ToInt32(dr["cwts_company_code"].ToString()); // Company Code
                    _c.cwts_total_stock = Convert.ToDouble(dr["cwts_total_stock"].ToString());//double Stock Quantity
                    _c.cwts_changed_date = dr["cwts_changed_date"].ToString();
                    _c.cwts_timestamp = Convert.ToInt64(dr["cwts_timestamp"].ToString());  // Time stamp Vershion Code
                    _lstcust.Add(_c);
                }
            }
        }
        catch (Exception e)
        {
            Log.writeLog(e);
            throw new FaultException<string>(e.Message);
        }
        return _lstcust;
    }


    /// <summary>
    /// Stores the user type, user id and sequence number through
    /// usp_save_user_order_sequence_master. The user type is quote-escaped, and the two numbers are
    /// written into the command as they are.
    /// </summary>
    private void SaveUserOrderSeqNumber(string usertype, long userid, long seqno)
    {
        QueryExecuteObject.ExecuteQuery("exec usp_save_user_order_sequence_master '" + SqlText(usertype) + "'," + userid + "," + seqno);
    }
    /// <summary>
    /// Saves the caller's sequence number first and then returns up to MAX_COUNT sequence rows
    /// changed after lastts. Because the save runs first, rows it changes can appear in the same
    /// response when their timestamps exceed lastts.
    /// </summary>
    public List<UserOrderSeqNumber> GetUserOrderSeqNumber(string usertype, string userid, string seqno, string lastts)
    {
        List<UserOrderSeqNumber> _lstusrordseqno = new List<UserOrderSeqNumber>();
        try
        {
            GlobalSetting();
            long luserid = 0;
            long lseqno = 0;

            // Non-numeric userid or seqno values become 0 before they are saved.
            long.TryParse(userid, out luserid);
            long.TryParse(seqno, out lseqno);

            SaveUserOrderSeqNumber(usertype, luserid, lseqno);

            int MAX_COUNT = Convert.ToInt32(WebConfigINI.value(WebConfigINI.SectionName.WebOrderConfig, WebConfigINI.SettingName.DataSyncMaxRows).ToString());
            MAX_COUNT = MAX_COUNT <= 0 ? 2000 : MAX_COUNT;

            DataTable dt = QueryExecuteObject.dataTable("select top " + MAX_COUNT + " uosm_user_type, uosm_user_id, uosm_seqno, (uosm_timestamp+0) as uosm_timestampvalue from "
                + " user_order_sequence_master with(nolock) where (uosm_timestamp+0)>" + SqlNumber(lastts) + " order by (uosm_timestamp+0)");

            foreach (DataRow dr in dt.Rows)
            {
                UserOrderSeqNumber _usrord = new UserOrderSeqNumber();
                _usrord.uosm_user_type = dr["uosm_user_type"].ToString();
                _usrord.uosm_user_id = Convert.ToInt64(dr["uosm_user_id"].ToString());
                _usrord.uosm_seqno = Convert.ToInt64(dr["uosm_seqno"].ToString());
                _usrord.uosm_timestampvalue = Convert.ToInt64(dr["uosm_timestampvalue"].ToString());
                _lstusrordseqno.Add(_usrord);
            }
        }
        catch (Exception e)
        {
            Log.writeLog(e);
            throw new FaultException<string>(e.Message);
        }
        return _lstusrordseqno;
    }



    /// <summary>
    /// Returns up to MAX_COUNT mobile sync settings changed after lastts, in rising timestamp
    /// order. Each setting says which endpoint to call, in what order, and whether it is mandatory
    /// or active.
    /// </summary>
    public List<MobileOfflineDataSyncSettings> GetMobileOfflineDataSyncSettings(string lastts)
    {
        List<MobileOfflineDataSyncSettings> _lstmdsas = new List<MobileOfflineDataSyncSettings>();
        try
        {
            GlobalSetting();
            int MAX_COUNT = Convert.ToInt32(WebConfigINI.value(WebConfigINI.SectionName.WebOrderConfig, WebConfigINI.SettingName.DataSyncMaxRows).ToString());
            MAX_COUNT = MAX_COUNT <= 0 ? 2000 : MAX_COUNT;

            DataTable dt = QueryExecuteObject.dataTable("select top " + MAX_COUNT + " mdsas_id, mdsas_name, mdsas_api_url_name, "
                + " mdsas_order, mdsas_ismandatory, mdsas_login_sync_ismandatory,mdsas_opp_mdsas_id, mdsas_allow_user_access, "
                + " mdsas_sync_active,  (mdsas_timestamp+0) as mdsas_timestampvalue from mobile_data_sync_api_setting with(nolock) where (mdsas_timestamp+0) > " + SqlNumber(lastts) + " order by (mdsas_timestamp+0)");

            foreach (DataRow dr in dt.Rows)
            {
                MobileOfflineDataSyncSettings _mdsas = new MobileOfflineDataSyncSettings();
                _mdsas.mdsas_id = Convert.ToInt32(dr["mdsas_id"].ToString());
                _mdsas.mdsas_name = dr["mdsas_name"].ToString();
                _mdsas.mdsas_api_url_name = dr["mdsas_api_url_name"].ToString();
                _mdsas.mdsas_order = Convert.ToInt32(dr["mdsas_order"].ToString());
                // Convert.ToBoolean on the text accepts only "True" or "False" in any case, so a
                // NULL flag makes the call fault.
                _mdsas.mdsas_ismandatory = Convert.ToBoolean(dr["mdsas_ismandatory"].ToString());
                _mdsas.mdsas_login_sync_ismandatory = Convert.ToBoolean(dr["mdsas_login_sync_ismandatory"].ToString());
                _mdsas.mdsas_opp_mdsas_id = Convert.ToInt32(dr["mdsas_opp_mdsas_id"].ToString());
                _mdsas.mdsas_allow_user_access = Convert.ToBoolean(dr["mdsas_allow_user_access"].ToString());
                _mdsas.mdsas_sync_active = Convert.ToBoolean(dr["mdsas_sync_active"].ToString());
                _mdsas.mdsas_timestampvalue = Convert.ToInt64(dr["mdsas_timestampvalue"].ToString());
                _lstmdsas.Add(_mdsas);
            }
        }
        catch (Exception e)
        {
            Log.writeLog(e);
            throw new FaultException<string>(e.Message);
        }
        return _lstmdsas;
    }

    /// <summary>
    /// Returns up to MAX_COUNT area rows changed after lastts, in rising timestamp order, with
    /// their city, district, state and country ids.
    /// </summary>
    public List<AreMaster> GetAreaDetails(string lastts)
    {
        List<AreMaster> _lstarea = new List<AreMaster>();
        try
        {
            GlobalSetting();
            int MAX_COUNT = Convert.ToInt32(WebConfigINI.value(WebConfigINI.SectionName.WebOrderConfig, WebConfigINI.SettingName.DataSyncMaxRows).ToString());
            MAX_COUNT = MAX_COUNT <= 0 ? 2000 : MAX_COUNT;

            DataTable dt = QueryExecuteObject.dataTable("select top " + MAX_COUNT + " area_code, area_name, area_pincode, "
                + " area_companyid, area_cityid, area_districtid, area_stateid, area_countryid, area_type, (area_timestamp+0) as area_timestampvalue "
                + " from area_master with(nolock) where (area_timestamp+0) > " + SqlNumber(lastts) + " order by (area_timestamp+0)");

            foreach (DataRow dr in dt.Rows)
            {
                AreMaster _area = new AreMaster();
                _area.area_code = Convert.ToInt32(dr["area_code"].ToString());
                _area.area_name = dr["area_name"].ToString();
                _area.area_pincode = dr["area_pincode"].ToString();
                _area.area_companyid = Convert.ToInt32(dr["area_companyid"].ToString());
                _area.area_cityid = Convert.ToInt32(dr["area_cityid"].ToString());
                _area.area_districtid = Convert.ToInt32(dr["area_districtid"].ToString());
                _area.area_stateid = Convert.ToInt32(dr["area_stateid"].ToString());
                _area.area_countryid = Convert.ToInt32(dr["area_countryid"].ToString());
                _area.area_type = Convert.ToInt32(dr["area_type"].ToString());
                _area.area_timestampvalue = Convert.ToInt64(dr["area_timestampvalue"].ToString());
                _lstarea.Add(_area);
            }
        }
        catch (Exception e)
        {
            Log.writeLog(e);
            throw new FaultException<string>(e.Message);
        }
        return _lstarea;
    }

    /// <summary>
    /// Lists orders for a user and date range through usp_webOrderStatus. For reps, the user type
    /// is first changed according to the rep's mapped-customers flag.
    /// </summary>
    public List<OrderList> GetOrderList(string usertype, string code, string fromdate, string todate)
    {
        List<OrderList> lorderlLIst = new List<OrderList>();
        try
        {
            GlobalSetting();

            // A trimmed usertype equal to "r" in any case becomes "RCM" when the rep's flag is
            // true, and stays "R" when it is false or missing. Other user types pass through
            // unchanged.
            if (usertype.Trim().ToLower().Equals("r"))
            {
                object uobj = QueryExecuteObject.ExecuteScalar("select rep_mapcustonly from rep_master with(nolock) where rep_code=" + SqlNumber(code));
                uobj = uobj == null ? false : Convert.ToBoolean(uobj);
                usertype = ((bool)uobj ? "RCM" : "R");
            }
            // Backslashes are stripped from the dates, so JSON-escaped text like dd\/MM\/yyyy
            // arrives as dd/MM/yyyy.
            fromdate = fromdate.Replace("\\", "");
            todate = todate.Replace("\\", "");
            DataTable dt = QueryExecuteObject.dataTable("usp_webOrderStatus '0', '" + SqlText(usertype) + "','" + SqlText(code) + "','" + SqlText(fromdate) + "','" + SqlText(todate) + "'");

            foreach (DataRow dr in dt.Rows)
            {
                OrderList lorder = new OrderList();
                lorder.cmp_name = dr["cmp_name"].ToString();
                lorder.cus_address = dr["cus_address"].ToString();
                lorder.cus_name = dr["cus_name"].ToString();
                lorder.cus_repcode = Convert.ToInt32(dr["cus_repcode"].ToString());
                lorder.generatedBy = dr["generatedBy"].ToString();
                lorder.generatedByName = dr["generatedByName"].ToString();
                lorder.soh_billno = Convert.ToInt64(dr["soh_billno"].ToString());
                lorder.soh_amount = Convert.ToDouble(dr["soh_amount"].ToString());

                lorder.soh_billdate = dr["soh_billdate"].ToString();
                lorder.soh_companyid = Convert.ToInt32(dr["soh_companyid"].ToString());
                lorder.soh_customercode = Convert.ToInt32(dr["soh_customercode"].ToString());
                lorder.soh_seqno = Convert.ToInt64(dr["soh_seqno"].ToString());
                lorder.soh_tranyear = dr["soh_tranyear"].ToString();
                lorder.soh_visittype = dr["soh_visittype"].ToString();
                lorder.orderstatus = dr["orderstatus"].ToString();

                lorderlLIst.Add(lorder);
            }
        }
        catch (Exception e)
        {
            Log.writeLog(e);
            throw new FaultException<string>(e.Message);
        }
        return lorderlLIst;
    }

    /// <summary>
    /// Returns the product lines of one order, read through OrderItem.getList with the connection
    /// string passed directly.
    /// </summary>
    public List<OrderItemList> GetOrderItemList(string soh_seqno, string soh_companyid, string soh_tranyear)
    {
        List<OrderItemList> lorderItemlLIst = new List<OrderItemList>();
        try
        {
            GlobalSetting();

            OrderItem objreport = new OrderItem();
            // The key is built as seqno;tranyear;companyid, which is not the order of the method's
            // parameters.
            DataSet ds = objreport.getList((soh_seqno + ";" + soh_tranyear + ";" + soh_companyid), WebConfigINI.DatabaseConnetion(WebConfigINI.SectionName.WebOrderConnection));
            DataTable dt = ds.Tables[0];

            foreach (DataRow dr in dt.Rows)
            {
                OrderItemList lorderitem = new OrderItemList();
                lorderitem.billed_free_qty = Convert.ToDouble(dr["billed_free_qty"].ToString());
                lorderitem.billed_qty = Convert.ToDouble(dr["billed_qty"].ToString());
                lorderitem.MRP = Convert.ToDouble(dr["MRP"].ToString());
                lorderitem.Offer = dr["Offer"].ToString();
                lorderitem.Price = Convert.ToDouble(dr["Price"].ToString());
                lorderitem.Product_Code = Convert.ToInt64(dr["Product_Code"].ToString());
                lorderitem.Product_Name = dr["Product_Name"].ToString();
                lorderitem.Quantity = Convert.ToDouble(dr["Quantity"].ToString());
                lorderitem.Row_Number = Convert.ToInt32(dr["Row_Number"].ToString());
                lorderitem.Tax = Convert.ToDouble(dr["Tax"].ToString());
                lorderitem.total = Convert.ToDouble(dr["total"].ToString());

                lorderItemlLIst.Add(lorderitem);
            }
        }
        catch (Exception e)
        {
            Log.writeLog(e);
            throw new FaultException<string>(e.Message);
        }
        return lorderItemlLIst;
    }

    /// <summary>
    /// Returns bill count and value per customer for a date range. The final argument 1 asks
    /// usp_Sales_Invoice_Detail for the summary form.
    /// </summary>
    public List<BillSummaryList> GetBillSummaryList(string usertype, string code, string fromdate, string todate)
    {
        List<BillSummaryList> lbillsumlLIst = new List<BillSummaryList>();
        try
        {
            GlobalSetting();
            int icustcode = 0;
            int irepcode = 0;

            // When usertype is "r", the code fills the first procedure argument and the second
            // stays 0. For any other type it fills the second. A non-numeric code sends 0.
            if (usertype.Trim().ToLower().Equals("r"))
            {
                int.TryParse(code, out icustcode);
            }
            else
            {
                int.TryParse(code, out irepcode);
            }
            fromdate = fromdate.Replace("\\", "");
            todate = todate.Replace("\\", "");

            DataTable dt = QueryExecuteObject.dataTable("usp_Sales_Invoice_Detail " + icustcode + "," + irepcode + ",'" + SqlText(fromdate) + "','" + SqlText(todate) + "',1");

            foreach (DataRow dr in dt.Rows)
            {
                BillSummaryList lbillsum = new BillSummaryList();
                lbillsum.billcount = Convert.ToInt32(dr["billcount"].ToString());
                lbillsum.billvalue = Convert.ToDouble(dr["billvalue"].ToString());
                lbillsum.cus_address = dr["cus_address"].ToString();
                lbillsum.cus_name = dr["cus_name"].ToString();
                lbillsum.sid_cust_code = Convert.ToInt64(dr["sid_cust_code"].ToString());
                lbillsumlLIst.Add(lbillsum);
            }
        }
        catch (Exception e)
        {
            Log.writeLog(e);
            throw new FaultException<string>(e.Message);
        }
        return lbillsumlLIst;
    }

    /// <summary>
    /// Returns the individual bills in a date range. The first argument is fixed at 0, the customer
    /// code fills the second, and the final 0 picks the bill-list form.
    /// </summary>
    public List<BillList> GetBillList(string customercode, string fromdate, string todate)
    {
        List<BillList> lbillLIst = new List<BillList>();
        try
        {
            GlobalSetting();

            fromdate = fromdate.Replace("\\", "");
            todate = todate.Replace("\\", "");

            DataTable dt = QueryExecuteObject.dataTable("usp_Sales_Invoice_Detail 0," + SqlNumber(customercode) + ",'" + SqlText(fromdate) + "','" + SqlText(todate) + "',0");

            foreach (DataRow dr in dt.Rows)
            {
                BillList lbill = new BillList();
                lbill.cmp_name = dr["cmp_name"].ToString();
                lbill.sid_billamount = Convert.ToDouble(dr["sid_billamount"].ToString());
                lbill.sid_billdate = dr["sid_billdate"].ToString();
                lbill.sid_billno = dr["sid_billno"].ToString();
                lbill.sid_cust_code = Convert.ToInt64(dr["sid_cust_code"].ToString());
                lbill.cus_repcode = Convert.ToInt64(dr["cus_repcode"].ToString());
                lbill.sid_companyid = Convert.ToInt32(dr["sid_companyid"].ToString());
                lbill.sid_ordertype = dr["sid_ordertype"].ToString();
                lbill.sid_seqno = Convert.ToInt64(dr["sid_seqno"].ToString());
                lbill.sid_tranyear = dr["sid_tranyear"].ToString();

                lbillLIst.Add(lbill);
            }
        }
        catch (Exception e)
        {
            Log.writeLog(e);
            throw new FaultException<string>(e.Message);
        }
        return lbillLIst;
    }

    /// <summary>
    /// Returns each invoice's item XML as a JSON string, one entry per row from the invoice
    /// function.
    /// </summary>
    public List<BillItemList> GetBillItemList(string companyid, string seqno, string tranyear)
    {
        List<BillItemList> lbillitemLIst = new List<BillItemList>();
        try
        {
            GlobalSetting();

            DataTable dt = QueryExecuteObject.dataTable("select sid_xml from dbo.ufn_xml_sales_invoice_detail(" + SqlNumber(seqno) + "," + SqlNumber(companyid) + ",'" + SqlText(tranyear) + "')");

            foreach (DataRow dr in dt.Rows)
            {
                DataTable tmpdt = XMLToDatatable.XMLDataToDataTable(dr["sid_xml"].ToString());
                // After serializing, double backslashes, escaped quotes and every '/' are removed
                // from the JSON text. For example, a value written as dd/MM/yyyy arrives as
                // ddMMyyyy, and quotes inside values disappear.
                string sJSONString = JsonConvert.SerializeObject(tmpdt);
                sJSONString = sJSONString.Replace(@"\\", "");
                sJSONString = sJSONString.Replace("\\\"", "");
                sJSONString = sJSONString.Replace("/", "");
                BillItemList lbillitem = new BillItemList();
                lbillitem.BillItemListData = sJSONString;
                lbillitemLIst.Add(lbillitem);
            }
        }
        catch (Exception e)
        {
            Log.writeLog(e);
            throw new FaultException<string>(e.Message);
        }
        return lbillitemLIst;
    }

    /// <summary>
    /// Returns the customers of a rep that have exceeded their credit days, with the most exceeded
    /// first by mincrdayscount.
    /// </summary>
    public List<CreditDaysExceedCustomers> GetCreditDaysExceedCustomers(string repcode)
    {
        List<CreditDaysExceedCustomers> _lstcredcust = new List<CreditDaysExceedCustomers>();
        try
        {
            GlobalSetting();

            DataTable dt = QueryExecuteObject.dataTable("select *  from dbo.ufn_CreditDaysExceedCustomers(" + SqlNumber(repcode) + ") order by mincrdayscount desc");

            foreach (DataRow dr in dt.Rows)
            {
                CreditDaysExceedCustomers _ccust = new CreditDaysExceedCustomers();
                _ccust.cus_address = dr["cus_address"].ToString();
                _ccust.cus_code = Convert.ToInt64(dr["cus_code"].ToString());
                _ccust.Cus_CrDays = Convert.ToInt32(dr["Cus_CrDays"].ToString());
                _ccust.Cus_Mobile = dr["Cus_Mobile"].ToString();
                _ccust.cus_name = dr["cus_name"].ToString();
                _ccust.Cus_outstand_amount = Convert.ToDouble(dr["Cus_outstand_amount"].ToString());
                _ccust.Cus_outstand_bill_count = Convert.ToInt32(dr["Cus_outstand_bill_count"].ToString());
                _ccust.mincrdayscount = Convert.ToInt32(dr["mincrdayscount"].ToString());
                _lstcredcust.Add(_ccust);
            }
        }
        catch (Exception e)
        {
            Log.writeLog(e);
            throw new FaultException<string>(e.Message);
        }
        return _lstcredcust;
    }

    /// <summary>
    /// Returns scroll messages newer than lastts, newest timestamp first.
    /// </summary>
    public List<ScrollMessage> GetScrollMessage(string lastts)
    {
        List<ScrollMessage> _lstScroll = new List<ScrollMessage>();
        try
        {
            GlobalSetting();

            DataTable dt = QueryExecuteObject.dataTable("select *  from dbo.ufn_web_scroll_setting(" + SqlNumber(lastts) + ") order by wss_timestamp_value desc");

            foreach (DataRow dr in dt.Rows)
            {
                ScrollMessage _ccust = new ScrollMessage();

                _ccust.wss_active = Convert.ToBoolean(dr["wss_active"].ToString());
                // From and to dates are parsed with the server culture and sent back as yyyy-MM-dd
                // text.
                _ccust.wss_from_date = Convert.ToDateTime(dr["wss_from_date"].ToString()).ToString("yyyy-MM-dd");
                _ccust.wss_id = Convert.ToInt32(dr["wss_id"].ToString());
                _ccust.wss_order = Convert.ToInt32(dr["wss_order"].ToString());
                _ccust.wss_timestamp_value = Convert.ToInt64(dr["wss_timestamp_value"].ToString());
                _ccust.wss_title = dr["wss_title"].ToString();
                _ccust.wss_message = dr["wss_message"].ToString();
                _ccust.wss_to_date = Convert.ToDateTime(dr["wss_to_date"].ToString()).ToString("yyyy-MM-dd");


                _lstScroll.Add(_ccust);
            }
        }
        catch (Exception e)
        {
            Log.writeLog(e);
            throw new FaultException<string>(e.Message);
        }
        return _lstScroll;
    }


    /// <summary>
    /// Checks a login against QryGetWebUser and fills the passed object with user type, companies,
    /// code, name and company details, then attaches the menu for the user type. It only loads
    /// config variables and does not call GlobalSetting.
    /// </summary>
    public ObjLoginCredentialsChecking LoginCredentialsChecking(ObjLoginCredentialsChecking olcc)
    {
        WebCommon.setConfigVariable();
        string sqry = "select qgwu.*,cus.cus_name as fullname,cus.cus_repcode as repcode from QryGetWebUser as qgwu " +
        "inner join customer_master as cus with(nolock) on cus.cus_code=qgwu.code where qgwu.Utype='C'";
        // Any logintype other than "C" is looked up among non-customer users, joined to the rep
        // table for the full name and rep code.
        if (!olcc.logintype.Equals("C"))
        {
            sqry = "select qgwu.*,rep.rep_name as fullname,rep.rep_code as repcode from QryGetWebUser as qgwu " +
            "inner join rep_master as rep with(nolock) on rep.rep_code=qgwu.code where qgwu.Utype<>'C'";
        }

        DataTable dt = QueryExecuteObject.dataTable(sqry);
        DataRow[] drUserData;
        // All users of the type are loaded, and the name is then matched in memory with a
        // DataTable filter in which quotes are doubled.
        drUserData = dt.Select("name='" + SqlText(olcc.user) + "'");
        if (drUserData.Length.Equals(0))
        {
            olcc.message = "Invalid user.";
        }
        else
        {
            // Deactivated and wrong-password cases only set a message. User details are still
            // filled in below, and on success message is left as the caller sent it, so callers
            // must check message.
            if (!Convert.ToBoolean(drUserData[0]["isactive"].ToString()))
            {
                olcc.message = "User deactivated.";
            }
            else if (!drUserData[0]["pwd"].Equals(olcc.password))
            {
                olcc.message = "Invalid password.";
            }

            olcc.usertype = drUserData[0]["Utype"].ToString();
            olcc.accesscompanyids = drUserData[0]["companyid"].ToString();
            olcc.code = Convert.ToInt64(drUserData[0]["code"].ToString());
            olcc.name = drUserData[0]["fullname"].ToString();
            long replcode = Convert.ToInt64(drUserData[0]["repcode"].ToString());

            CompanyInfo ci = WebCommon.CompanyName_Info(false);
            olcc.companyname = ci.lblCmpyNameCenter;
            olcc.street = ci.lblStreet;
            olcc.phone = ci.labPhonenumber;
            olcc.place = ci.lblPincode;

            // The credit-days check runs only for customer logins when WOShowalertMsg is 1. It
            // uses the customer's rep code to call the credit function and keeps the row for this
            // customer.
            if (WebCommon.WOShowalertMsg.Equals(1) && olcc.logintype.Equals("C"))
            {
                DataTable dtlgercddays = QueryExecuteObject.dataTable("select * from dbo.ufn_CreditDaysExceedCustomers(" + replcode.ToString() + ") where cus_code=" + olcc.code + "");
                foreach (DataRow dr in dtlgercddays.Rows)
                {
                    int custcreditdays = Convert.ToInt32(dr["cus_crdays"].ToString());
                    int customercreditdays = Convert.ToInt32(dr["mincrdayscount"].ToString());
                    // The excess is the function's day count minus the allowed credit days. For
                    // example 45 - 30 gives 15, which produces "Credit Days Exceeded." when the
                    // configuration value is "1", and a result of 0 or less gives an empty
                    // message.
                    int actualcrdays = customercreditdays - custcreditdays;
                    olcc.accessdenied = false;
                    object uobj = QueryExecuteObject.ExecuteScalar("select conf_value from configuration with(nolock) where conf_name = 'WOShowalertMsg' and conf_company_id=0 and conf_role_id=1");
                    uobj = uobj == null ? "0" : uobj;
                    olcc.accessdeniedmessage = (uobj.ToString().Equals("1") && actualcrdays > 0 ? "Credit Days Exceeded." : "");
                }
            }
        }

        // The menu is loaded even for an unknown user. In that case usertype is whatever the
        // caller sent.
        List<objWeborderMobileMenuList> menulist = WeborderMobileMenuList(olcc.usertype);
        olcc.MenuList = menulist;

        return olcc;
    }

    /// <summary>
    /// Returns the mobile menu entries for a user type from usp_mobile_menu_list, with caption,
    /// position, URL, argument, parent and screen flags.
    /// </summary>
    public List<objWeborderMobileMenuList> WeborderMobileMenuList(string usertype)
    {
        List<objWeborderMobileMenuList> lweborderlist = new List<objWeborderMobileMenuList>();
        DataTable dt = QueryExecuteObject.dataTable("exec usp_mobile_menu_list '" + SqlText(usertype) + "'");
        foreach (DataRow dr in dt.Rows)
        {
            objWeborderMobileMenuList olist = new objWeborderMobileMenuList();
            olist.wuc_caption = dr["wuc_caption"].ToString();
            olist.wuc_mobile_position = Convert.ToDouble(dr["wuc_mobile_position"].ToString());
            olist.wuc_mobile_url = dr["wuc_mobile_url"].ToString();
            olist.wuc_mobile_url_argument = dr["wuc_mobile_url_argument"].ToString();
            olist.wuc_mobile_home_screen = Convert.ToBoolean(dr["wuc_mobile_home_screen"].ToString());
            olist.wuc_mobile_screen_landscape = Convert.ToBoolean(dr["wuc_mobile_screen_landscape"].ToString());
            olist.wuc_mobile_parent_id = Convert.ToInt32(dr["wuc_mobile_parent_id"].ToString());
            lweborderlist.Add(olist);
        }

        return lweborderlist;
    }

    /// <summary>
    /// Returns the stored configuration value for the id, or "" when none exists. When redirectpage
    /// is "1" and the value is not empty, it is also passed to Process.Start on the machine hosting
    /// the service.
    /// </summary>
    public string GetConfigSettingURL(string configid, string redirectpage)
    {
        object obj = QueryExecuteObject.ExecuteScalar("select wuc_value from wo_user_configuration where wuc_id=" + SqlNumber(configid));
        obj = obj == null ? "" : obj;
        obj = (obj.ToString().Equals(string.Empty) ? "" : obj);
        if (redirectpage.Equals("1") && obj.ToString().Length > 0)
        {
            Process.Start(obj.ToString());
        }
        return obj.ToString();
    }

}
