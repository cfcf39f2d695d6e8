/*
 * Reads lists from the server database and saves tender, stock-taking, item-picking and device
 * settings to it. List methods run a stored procedure through SQLDT and return its DataTable. Save
 * methods parse a JSON payload with Convertion.jsonToDataTable, take values from its first row and
 * pass them to stored procedures through SQLCMD. Text and numeric-string arguments spliced into
 * SQL go through SqlText and SqlNumber first. Errors are logged to a module-specific log and then
 * rethrown, turned into false, or returned in an ErrorMessage, depending on the method.
 */
using System;
using System.Data;
using System.Globalization;
using Calleria.Tools.Common;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using GarreDor.Common;
using GarreDor.Utilities;
using Calleria.DataSync;
using System.Linq;

namespace ObsaRen
{
    /// <summary>
    /// Has no fields, so an instance carries nothing between calls; every method fetches its
    /// connection from SQLConnection.getServerConnection when it runs.
    /// </summary>
    public class ASPCommon
    {
        /// <summary>
        /// Doubles every single quote so the value can sit between the quotes of a SQL string
        /// literal, e.g. it's becomes it''s; null becomes an empty string rather than failing.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
        /// <summary>
        /// Accepts only an optional leading sign, digits and one decimal point, with surrounding
        /// spaces, parsed with the invariant culture. Thousands separators, exponents, currency
        /// symbols and trailing signs are therefore rejected. For example " -12.5 " returns
        /// "-12.5", while "1,000" or null throws FormatException.
        /// </summary>
        private static string SqlNumber(string value)
        {
            decimal number;
            if (value == null || !decimal.TryParse(value, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite, CultureInfo.InvariantCulture, out number))
            {
                throw new FormatException("Invalid numeric value: " + value);
            }
            // The trimmed original text is returned rather than the parsed decimal, so the SQL
            // receives exactly the digits the caller sent.
            return value.Trim();
        }
        public DataTable GetCompanyList()
        {
            try
            {
                DataTable dt = SQLDT.dataTable("exec usp_company_list", SQLConnection.getServerConnection(), 500);
                // Keeps only active companies. If none match, Clone returns an empty table with
                // the same columns, because CopyToDataTable throws on an empty row array.
                DataRow[] drcompany = dt.Select("cmp_activemode=1");
                return (drcompany.Length > 0 ? drcompany.CopyToDataTable() : dt.Clone());
            }
            catch (Exception ex)
            {
                Log log = new Log();
                log.WriteErrorLog(Log.LogFileName.TenderModule, ex.Message);
                // The error is logged to the tender log and rethrown, so callers still see the
                // failure.
                throw ex;
            }
        }
        public DataTable GetCompanyRackList(objCompanyRackList ocrl)
        {
            try
            {
                // The device id is quoted as a SQL string literal, so it needs SqlText.
                return SQLDT.dataTable("exec usp_company_with_rack_list '" + SqlText(ocrl.DeviceId) + "'", SQLConnection.getServerConnection(), 500);
            }
            catch (Exception ex)
            {
                Log log = new Log();
                log.WriteErrorLog(Log.LogFileName.ItemPicking, ex.Message);
                throw ex;
            }
        }
        public DataTable GetRackListWithDeviceMappedStatus(string companyid, string deviceid)
        {
            try
            {
                // A non-numeric companyid makes SqlNumber throw FormatException before any SQL
                // runs; that is logged and rethrown like a database error.
                return SQLDT.dataTable("exec usp_rack_list_device_mapped_status " + SqlNumber(companyid) + ",'" + SqlText(deviceid) + "'", SQLConnection.getServerConnection(), 500);
            }
            catch (Exception ex)
            {
                Log log = new Log();
                log.WriteErrorLog(Log.LogFileName.ItemPicking, ex.Message);
                throw ex;
            }
        }
        public DataTable GetCounterUserList(int companyid, int moduleid)
        {
            try
            {
                // Both values are typed int, so they go into the text unquoted and unchecked, e.g.
                // exec usp_counter_user_list 3,7.
                return SQLDT.dataTable("exec usp_counter_user_list " + companyid + "," + moduleid, SQLConnection.getServerConnection(), 500);
            }
            catch (Exception ex)
            {
                Log log = new Log();
                log.WriteErrorLog(Log.LogFileName.TenderModule, ex.Message);
                throw ex;
            }
        }
        public DataTable GetLoginUser(string username)
        {
            try
            {
                // Returns the stored row(s) for the user name; the password comparison is left to
                // PasswordMatch.
                return SQLDT.dataTable("exec GetLogin '" + SqlText(username) + "'", SQLConnection.getServerConnection(), 500);
            }
            catch (Exception ex)
            {
                Log log = new Log();
                log.WriteErrorLog(Log.LogFileName.TenderModule, ex.Message);
                throw ex;
            }
        }
        /// <summary>
        /// check password match or not
        /// </summary>
        public bool PasswordMatch(string EncryptText, string NormalText)
        {
            try
            {
                // Encrypts the plain text with CryptoGraphy.EncryptText and compares the two
                // ciphertexts with ordinal, case-sensitive equality. A match therefore needs
                // EncryptText to produce the stored value for the same input. A null EncryptText
                // throws NullReferenceException, which is logged and rethrown.
                string normalCode = CryptoGraphy.EncryptText(NormalText);
                return EncryptText.Equals(normalCode);
            }
            catch (Exception ex)
            {
                Log log = new Log();
                log.WriteErrorLog(Log.LogFileName.TenderModule, ex.Message);
                throw ex;
            }
        }
        public DataTable ConfigurationList(int roleid, int companyid)
        {
            try
            {
                // Role and company ids are ints spliced directly into the procedure call.
                return SQLDT.dataTable("exec usp_get_web_configuration " + roleid + "," + companyid, SQLConnection.getServerConnection(), 500);
            }
            catch (Exception ex)
            {
                Log log = new Log();
                log.WriteErrorLog(Log.LogFileName.TenderModule, ex.Message);
                throw ex;
            }
        }
        /// <summary>
        /// Returns true only when every step succeeds. Any exception, including the
        /// already-tendered rejection, is logged to the tender log and becomes false, so the caller
        /// receives no reason text.
        /// </summary>
        public bool saveTender(string Tender)
        {
            try
            {
                // Refreshes the process-wide GlobalVariables.DateFormat from registration_master
                // before the save. Every other reader of that global in the process sees the new
                // value too.
                object convalue = SQLCMD.executeScalar("select rm_dateformat from registration_master", SQLConnection.getServerConnection());
                GlobalVariables.DateFormat = convalue.ToString();
                DataTable jsondt = Convertion.jsonToDataTable(Tender);
                // Only the first JSON row is used; an empty array throws on Rows[0] and the method
                // returns false.
                DataRow jsondr = jsondt.Rows[0];
                string seqno = jsondr["seqno"].ToString();
                string tranyear = jsondr["tranyear"].ToString();
                string companyid = jsondr["companyid"].ToString();
                string tenderuserid = jsondr["tenderuserid"].ToString();
                // Prevents a bill from being tendered twice. A sale whose header already has a
                // positive cashier id and a non-empty serial+number is rejected. The cashier id
                // written at the end of this method is what makes this check fire on a later call.
                DataTable dtcheck = SQLDT.dataTable("select (sh_billserial+cast(sh_billno as varchar)) as billno, sh_cashierid from sales_header with(nolock) where sh_seqno=" + SqlNumber(seqno) + " and sh_companyid=" + SqlNumber(companyid) + " and sh_tranyear='" + SqlText(tranyear) + "'", SQLConnection.getServerConnection());
                foreach (DataRow drsales_header in dtcheck.Rows)
                {
                    string billno = drsales_header["billno"].ToString();
                    int sh_cashierid = Convert.ToInt32(drsales_header["sh_cashierid"].ToString());
                    if (sh_cashierid > 0 && billno.Trim().Length > 0)
                    {
                        // The message is only logged; the caller just gets false.
                        throw new Exception("Bill # " + billno + " is already tendered by user ID " + sh_cashierid + ".");
                    }
                }
                TransactionHeaderData headerdata = new TransactionHeaderData();
                ObservableCollection<TransactionData> datahelper = new ObservableCollection<TransactionData>();
                datahelper.Clear();
                List<KeyValuePair> _keyvaluepairs = new List<KeyValuePair>();
                // Only seqno, company and year carry real values here; the bill serial is blank
                // and the bill number is 0.
                _keyvaluepairs.Add(new KeyValuePair("@BillSerial", ""));
                _keyvaluepairs.Add(new KeyValuePair("@billno", "0"));
                _keyvaluepairs.Add(new KeyValuePair("@seqno", jsondr["seqno"].ToString()));
                _keyvaluepairs.Add(new KeyValuePair("@companycode", jsondr["companyid"].ToString()));
                _keyvaluepairs.Add(new KeyValuePair("@tranyear", jsondr["tranyear"].ToString()));
                DataSet ds = new DatabaseUtil().ExecuteDataSetProcedure("GetSalesDetails", _keyvaluepairs, false);
                // Table 0 must hold the sale header; SetDataToObject reads it as the header and
                // table 1 as the detail lines.
                if (ds.Tables[0].Rows.Count < 1)
                {
                    throw new Exception("No records in sales header");
                }
                DataClass.SetDataToObject(ds.Tables[0], ds.Tables[1], headerdata, datahelper);
                // Header and lines come from the stored sale. Only the tender fields below come
                // from the JSON, and they overwrite whatever the stored sale held.
                headerdata.CashAmount = jsondr["CashAmount"].ToString();
                headerdata.CreditCardAmount = jsondr["CreditCardAmount"].ToString();
                headerdata.CreditAmount = jsondr["CreditAmount"].ToString();
                headerdata.ChequeAmount = jsondr["ChequeAmount"].ToString();
                headerdata.CouponAmount = jsondr["CouponAmount"].ToString();
                // Convert.ToDecimal and Convert.ToInt32 parse with the current culture and throw
                // on empty text. Every numeric tender field must therefore be present, e.g. "0"
                // for an unused tender.
                headerdata.CCServiceTaxPerc = Convert.ToDecimal(jsondr["CCServiceTaxPerc"].ToString());
                headerdata.CCServiceTaxAmt = Convert.ToDecimal(jsondr["CCServiceTaxAmt"].ToString());
                headerdata.CardNo = jsondr["CardNo"].ToString();
                headerdata.CreditCardNetAmount = Convert.ToDecimal(jsondr["CreditCardNetAmount"].ToString());
                headerdata.BankName = jsondr["BankName"].ToString();
                headerdata.ChequeNo = jsondr["ChequeNo"].ToString();
                headerdata.ChequeDate = jsondr["ChequeDate"].ToString();
                headerdata.OthTenderCode = Convert.ToInt32(jsondr["OthTenderCode"].ToString());
                headerdata.OthTenderAmount = jsondr["OthTenderAmount"].ToString();
                headerdata.ReturnTenderAmt = Convert.ToDecimal(jsondr["ReturnTenderAmt"].ToString());
                headerdata.LoyaltyAmount = jsondr["LoyaltyAmount"].ToString();
                int outLevel = 2;
                SaveData _SaveData = new SaveData(outLevel);
                new Log().WriteErrorLog(Log.LogFileName.TenderModule, "headerdata.BillDate:" + headerdata.BillDate);
                // Each date's '-' separators are swapped for GlobalVariables.DateSeperator, e.g.
                // dd-MM-yyyy text becomes dd/MM/yyyy when the separator is '/'. The before and
                // after values go to the tender log for tracing.
                headerdata.BillDate = headerdata.BillDate.Replace('-', GlobalVariables.DateSeperator);
                new Log().WriteErrorLog(Log.LogFileName.TenderModule, "headerdata.BillDate:" + headerdata.BillDate);
                new Log().WriteErrorLog(Log.LogFileName.TenderModule, "headerdata.ChequeDate:" + headerdata.ChequeDate);
                headerdata.ChequeDate = headerdata.ChequeDate.Replace('-', GlobalVariables.DateSeperator);
                new Log().WriteErrorLog(Log.LogFileName.TenderModule, "headerdata.ChequeDate:" + headerdata.ChequeDate);
                new Log().WriteErrorLog(Log.LogFileName.TenderModule, "headerdata.OrderDate:" + headerdata.OrderDate);
                headerdata.OrderDate = headerdata.OrderDate.Replace('-', GlobalVariables.DateSeperator);
                new Log().WriteErrorLog(Log.LogFileName.TenderModule, "headerdata.OrderDate:" + headerdata.OrderDate);
                new Log().WriteErrorLog(Log.LogFileName.TenderModule, "headerdata.DueDate:" + headerdata.DueDate);
                headerdata.DueDate = headerdata.DueDate.Replace('-', GlobalVariables.DateSeperator);
                new Log().WriteErrorLog(Log.LogFileName.TenderModule, "headerdata.DueDate:" + headerdata.DueDate);
                // SaveTransaction runs before the cashier update, so a failed save leaves
                // sh_cashierid unset and the bill can be tendered again.
                _SaveData.SaveTransaction((int)SaveData.CurrentModule.Sales, headerdata, datahelper, true);
                // Stamps the tendering user on the sale header, which is what the duplicate check
                // above looks for.
                SQLCMD.executeScalar("update sales_header set sh_cashierid=" + SqlNumber(tenderuserid) + " where sh_seqno=" + SqlNumber(seqno) + " and sh_companyid=" + SqlNumber(companyid) + " and sh_tranyear='" + SqlText(tranyear) + "'", SQLConnection.getServerConnection());
                return true;
            }
            catch (Exception ex)
            {
                Log log = new Log();
                log.WriteErrorLog(Log.LogFileName.TenderModule, ex.Message);
                return false;
            }
        }
        public object SaveStockTaking(string stocktakingdata)
        {
            try
            {
                DataTable jsondt = Convertion.jsonToDataTable(stocktakingdata);
                DataRow jsondr = jsondt.Rows[0];
                List<object> x = new List<object>();
                // The whole parsed table, every row, is passed as the single procedure argument.
                x.Add(jsondt);
                return SQLCMD.StoreProcedure("usp_save_web_stock_taking", x, SQLConnection.getServerConnection(), 5000);
            }
            catch (Exception ex)
            {
                Log log = new Log();
                log.WriteErrorLog(Log.LogFileName.StockTaking, ex.Message);
                // After logging to the stock-taking log, a new exception carrying only the message
                // is thrown.
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Never throws. The outcome comes back in the returned ErrorMessage: on success both
        /// fields come from the procedure's outputs, and on failure errormessage holds the
        /// exception text.
        /// </summary>
        public ErrorMessage SaveTrayAssign(string trayassigndata)
        {
            ErrorMessage oem = new ErrorMessage();
            try
            {
                DataTable jsondt = Convertion.jsonToDataTable(trayassigndata);
                DataRow jsondr = jsondt.Rows[0];
                List<object> x = new List<object>();
                // Values are added without names and all as strings, so their order must match the
                // order the procedure expects.
                x.Add(jsondr["mtr_id"].ToString());
                x.Add(jsondr["siph_sh_seqno"].ToString());
                x.Add(jsondr["siph_sh_companyid"].ToString());
                x.Add(jsondr["siph_sh_tranyear"].ToString());
                x.Add(jsondr["siph_sh_billserial_billno"].ToString());
                x.Add(jsondr["siph_barcode"].ToString());
                x.Add(jsondr["siph_bdm_id"].ToString());
                x.Add(jsondr["sipl_user_id"].ToString());
                x.Add(jsondr["sipl_start_date"].ToString());
                Tuple<object, object> result = SQLCMD.StoreProcedureReturnOutputWithException("usp_save_sales_item_picking_head", x, SQLConnection.getServerConnection(), 5000);
                // Item1 becomes the success text and Item2 the error text; a null in either throws
                // on ToString and is handled by the catch.
                oem.successmessage = result.Item1.ToString();
                oem.errormessage = result.Item2.ToString();
            }
            catch (Exception ex)
            {
                oem.successmessage = "";
                oem.errormessage = ex.Message;
                Log log = new Log();
                log.WriteErrorLog(Log.LogFileName.ItemPicking, ex.Message);
            }
            return oem;
        }
        public object SavePickerItems(string ItemData)
        {
            object result = "";
            try
            {
                DataTable jsondt = Convertion.jsonToDataTable(ItemData);
                // hold is read from the first row only. Its column is then dropped, so the table
                // passed on carries just the item columns. A payload without hold throws
                // ArgumentException from the row indexer.
                string hold = jsondt.Rows[0]["hold"].ToString();
                jsondt.Columns.Remove("hold");
                List<object> x = new List<object>();
                x.Add(jsondt);
                x.Add(hold);
                result = SQLCMD.StoreProcedure("usp_save_sales_item_picking_details", x, SQLConnection.getServerConnection(), 5000);
                return result;
            }
            catch (Exception ex)
            {
                Log log = new Log();
                log.WriteErrorLog(Log.LogFileName.ItemPicking, ex.Message);
                throw new Exception(ex.Message);
            }
        }
        public object SaveTempRackIDs(string ItemData)
        {
            object result = "";
            try
            {
                DataTable jsondt = Convertion.jsonToDataTable(ItemData);
                List<object> x = new List<object>();
                DataRow jsondr = jsondt.Rows[0];
                // Device id, rack ids and the packer-screen flag come from the first row and are
                // passed in this order.
                x.Add(jsondr["deviceid"].ToString());
                x.Add(jsondr["rackids"].ToString());
                x.Add(jsondr["ispackerscreen"].ToString());
                result = SQLCMD.StoreProcedure("usp_save_mobile_tablet_temp_rackids", x, SQLConnection.getServerConnection(), 5000);
                return result;
            }
            catch (Exception ex)
            {
                Log log = new Log();
                log.WriteErrorLog(Log.LogFileName.ItemPicking, ex.Message);
                throw new Exception(ex.Message);
            }
        }
        public object SavePrinterSettings(string ItemData)
        {
            object result = "";
            try
            {
                DataTable jsondt = Convertion.jsonToDataTable(ItemData);
                List<object> x = new List<object>();
                DataRow jsondr = jsondt.Rows[0];
                // Device id and printer name come from the first row and are passed in this order.
                x.Add(jsondr["deviceid"].ToString());
                x.Add(jsondr["printername"].ToString());
                result = SQLCMD.StoreProcedure("usp_save_device_print_system_name", x, SQLConnection.getServerConnection(), 5000);
                return result;
            }
            catch (Exception ex)
            {
                Log log = new Log();
                log.WriteErrorLog(Log.LogFileName.ItemPicking, ex.Message);
                throw new Exception(ex.Message);
            }
        }
    }
    public class Counteruserlist
    {
        public string label;
        public string value;
    }
    public class TenderScreenControlVisibleState
    {
        public string SCS_ControlName;
        public bool SCS_Show;
        public string SCS_ControlDesc;
        public string SCS_ControlID;
    }
    public class CompanyList
    {
        public int companyid;
        public string companyname;
        public string tranyear;
    }
    /// <summary>
    /// Only sh_billamount is numeric; ids, dates and names are all kept as text.
    /// </summary>
    public class BillList
    {
        public string sh_billno;
        public string sh_billdate;
        public decimal sh_billamount;
        public string sh_seqno;
        public string sh_tranyear;
        public string sh_companyid;
        public string um_id;
        public string um_name;
        public string countername;
        public string counterid;
        public string cashierid;
    }
    public class UPIList
    {
        public string TNH_Caption;
        public string TNH_ID;
    }
    public class ItemPickingMenu
    {
        public int bdm_id { get; set; }
        public string bdm_desc { get; set; }
        public int bdm_active { get; set; }
        public int bdm_processorder { get; set; }
        public string bdm_execute_usp_name { get; set; }
        public string bdm_allow_edit { get; set; }
        public string bdm_web_icon_script { get; set; }
        public string bdm_web_url { get; set; }
    }
    /// <summary>
    /// Every column is exposed as a string, whatever its database type.
    /// </summary>
    public class BillDetails
    {
        public string sh_billno { get; set; }
        public string sh_billdate { get; set; }
        public string cus_name { get; set; }
        public string cus_address { get; set; }
        public string itemcount { get; set; }
        public string sh_seqno { get; set; }
        public string sh_companyid { get; set; }
        public string sh_tranyear { get; set; }
        public string siph_barcode { get; set; }
        public string sd_product_code { get; set; }
        public string sd_batchid { get; set; }
        public string sd_totalqty { get; set; }
        public string sd_bat_batchno { get; set; }
        public string sd_bat_expiry { get; set; }
        public string sd_bat_mrp { get; set; }
        public string sd_product_name { get; set; }
        public string sd_rack_name { get; set; }
        public string sd_rack_id { get; set; }
        public string sd_sno { get; set; }
        public string psids_name { get; set; }
        public string psids_id { get; set; }
        public string sh_deliverymode { get; set; }
        public string godown_name { get; set; }
        public string sd_modified_qty { get; set; }
        public string siph_discrepancy_count { get; set; }
        public string sd_bat_totalstock { get; set; }
    }
    public class DiscrepancyStatus
    {
        public string sids_id { get; set; }
        public string sids_name { get; set; }
        public string sids_allow_batch_selection { get; set; }
        public string sids_allow_batch_qty { get; set; }
        public string sids_active { get; set; }
    }
    /// <summary>
    /// Result type of SaveTrayAssign.
    /// </summary>
    public class ErrorMessage
    {
        public string successmessage { get; set; }
        public string errormessage { get; set; }
    }
    public class Pickingscreenfiltersetting
    {
        public string pdsfs_bdm_id { get; set; }
        public string pdsfs_id { get; set; }
        public string pdsfs_name { get; set; }
        public string pdsfs_usp_name { get; set; }
        public bool pdsfs_active { get; set; }
        public string pdsfs_dest_search_field_name { get; set; }
    }
    public class PickingFilterValue
    {
        public string id { get; set; }
        public string idvalue { get; set; }
        public string message { get; set; }
    }
    public class ConfigurationList
    {
        public string conf_role_id { get; set; }
        public string conf_company_id { get; set; }
        public string conf_name { get; set; }
        public string conf_value { get; set; }
    }
    public class ReportRackList
    {
        public string rack_id { get; set; }
        public string rack_name { get; set; }
        public string rack_order { get; set; }
        public string rack_parentrackid { get; set; }
        public string prod_mapped { get; set; }
        public string device_mapped { get; set; }
        public string device_name { get; set; }
    }
    public class PrinterList
    {
        public string mtr_id { get; set; }
        public string mtr_name { get; set; }
        public string mtr_companyid { get; set; }
        public string cmp_name { get; set; }
        public string mtr_printer_system_name { get; set; }
    }
}
