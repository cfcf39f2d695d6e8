/*
 * Sends accounting groups, ledgers and vouchers from database rows to Tally as XML requests and
 * records each reply back onto the source row. Each public export method walks its rows and builds
 * two parallel lists. The first is a list of row arrays, with one master row at index 0 and detail
 * rows at index 1 for vouchers only. The second pairs each array with an XML template, and the
 * detail template also carries the placeholder it replaces. A requestToTally method fills the
 * templates, posts the text through TallyCommon.exportRequest and hands the reply to
 * TallyStatusLog, which writes status columns and moves shared TallyCommon progress counters.
 * Group export first sends missing ancestor groups, which parentGroupCreate collects.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Calleria.Tools.Common;

namespace Calleria.Tally
{
    public class TallyExport
    {
        /// <summary>
        /// Used by every catch block in the class; each logs under its own method name and then
        /// rethrows, except the inner catch in TallyStatusLog.
        /// </summary>
        Log _log = new Log();
        #region Account Group
        /// <summary>
        /// For each group row, sends its not-yet-successful ancestors and then the group itself.
        /// drParentsCreate is the pool of group rows searched for ancestors. dtParentGroupCreate is
        /// a caller-supplied scratch table that must have GroupName, GroupParentName, GroupCode,
        /// gm_trl_table_pk_value and Sno columns; it is cleared and refilled for each row that
        /// needs its parents. Any exception stops the remaining rows.
        /// </summary>
        public void AccountGroupDataExportToTally(DataRow[] drParentsCreate, DataRow[] drs, ref DataTable dtParentGroupCreate)
        {
            try
            {
                foreach (DataRow dr in drs)
                {
                    string GroupCode = dr["gm_groupcode"].ToString();
                    string ParentCode = dr["gm_parentcode"].ToString();
                    string GroupName = dr["tgm_group_name"].ToString();
                    string ParentGroupName = dr["tgm_parent_group_name"].ToString();
                    string ParentCreated = dr["ParentCreated"].ToString();
                    string gm_trl_table_pk_value = dr["gm_trl_table_pk_value"].ToString();
                    string trl_responce_status = dr["trl_responce_status"].ToString();
                    string accTransDate = dr["gm_tsdate"].ToString();
                    // A blank date falls back to today; any other text must parse as a date in the
                    // current culture, or the conversion throws and the batch stops.
                    string accTsDate = accTransDate.Trim().Length > 0 ? Convert.ToDateTime(accTransDate).ToString("yyyy-MM-dd") : DateTime.Now.ToString("yyyy-MM-dd");

                    // String.Contains asks whether ParentCreated is a substring of "Success,NA",
                    // so "Success", "NA" and an empty value all skip the ancestor walk, while a
                    // value such as "Failed" triggers it.
                    if (!"Success,NA".Contains(ParentCreated))
                    {
                        // parentGroupCreate only appends, so without clearing, the ancestors of
                        // the previous group would be exported again.
                        dtParentGroupCreate.Rows.Clear();
                        // The constructor fills dtParentGroupCreate with the ancestor chain,
                        // nearest parent first. It logs and swallows its own errors, so the table
                        // may hold only part of the chain.
                        parentGroupCreate parent = new parentGroupCreate(drParentsCreate, ref dtParentGroupCreate, ref ParentGroupName);
                        if (dtParentGroupCreate.Rows.Count > 0)
                        {
                            var dv = dtParentGroupCreate.DefaultView;
                            // Ancestors are visited by descending Sno, so the order in which the
                            // chain reaches Tally depends on how that column numbers the rows.
                            dv.Sort = "Sno desc";
                            foreach (DataRowView drV in dv)
                            {
                                // drs holds every row of the batch's own table, which the save merges
                                // back. drGrp[0] assumes the name and parent pair still matches a
                                // row; an empty result throws and aborts the whole batch through the
                                // outer catch.
                                DataRow[] drGrp = drs[0].Table.Select("tgm_group_name='" + drV["GroupName"].ToString().Replace("'", "''") + "' and tgm_parent_group_name='" + drV["GroupParentName"].ToString().Replace("'", "''")  + "'");
                                string GroupCodecs = drGrp[0]["gm_groupcode"].ToString();
                                string ParentCodecs = drGrp[0]["gm_parentcode"].ToString();
                                string GroupNamecs = drGrp[0]["tgm_group_name"].ToString();
                                string ParentGroupNamecs = drGrp[0]["tgm_parent_group_name"].ToString();
                                string ParentCreatedcs = drGrp[0]["ParentCreated"].ToString();
                                string gm_trl_table_pk_valuecs = drGrp[0]["gm_trl_table_pk_value"].ToString();
                                string trl_responce_statuscs = drGrp[0]["trl_responce_status"].ToString();
                                // As in the main group path, an empty gm_tsdate falls back to today.
                                string accTsDatecs = drGrp[0]["gm_tsdate"].ToString().Trim().Length > 0 ? Convert.ToDateTime(drGrp[0]["gm_tsdate"].ToString()).ToString("yyyy-MM-dd") : DateTime.Now.ToString("yyyy-MM-dd");

                                // drGrp[0] is a live row of the batch table, and TallyStatusLog
                                // writes trl_responce_status onto it. An ancestor sent for one
                                // group therefore reads "Success" and is skipped when a later
                                // group shares it, while a "Failed" ancestor is sent again.
                                if (!trl_responce_statuscs.Equals("Success"))
                                {
                                    // Passing true keeps ancestor exports out of the success and
                                    // failure counters and the running display name.
                                    GroupExportToTally(GroupNamecs, ParentGroupNamecs, gm_trl_table_pk_valuecs, accTsDatecs, drGrp[0], true);
                                }
                            }
                        }
                    }

                    // The group itself is always sent, whatever its own stored status or the
                    // outcome of its ancestors.
                    GroupExportToTally(GroupName, ParentGroupName, gm_trl_table_pk_value, accTsDate, dr, false);
                }
            }
            catch (Exception ex)
            {
                _log.WriteTallyExportLog(ex, "AccountGroupDataExportToTally");
                throw ex;
            }
        }

        /// <summary>
        /// Wraps one group row for requestToTallyForAccountGroup and returns its success flag.
        /// </summary>
        bool GroupExportToTally(string groupName, string parentGroupName, string tablePKValue, string accTsDate, DataRow drGroup, bool skipRowCount)
        {
            try
            {
                string groupFile = TallyCommon.TallyGroupXML;
                // When a group names itself as parent, the tgm_parent_group_name placeholder is
                // deleted from the template, so column substitution cannot write the group's own
                // name in as its parent.
                if (groupName.Equals(parentGroupName))
                {
                    groupFile = groupFile.Replace("tgm_parent_group_name", "");
                }
                // Only the master slot is filled and only one template is given, so the detail-row
                // branch of the request method does not run.
                List<DataRow[]> DrFPost = new List<DataRow[]>();
                DrFPost.Add(new DataRow[] { drGroup });

                List<string[]> XmlFileData = new List<string[]>();
                XmlFileData.Add(new string[] { groupFile, "" });
                return requestToTallyForAccountGroup(DrFPost, XmlFileData, "group", tablePKValue, accTsDate, groupName, skipRowCount);
            }
            catch (Exception ex)
            {
                _log.WriteTallyExportLog(ex, "GroupExportToTally");
                throw ex;
            }
        }
        #endregion

        /// <summary>
        /// Sends each ledger row on its own with the ledger template. A rejected reply is only
        /// recorded on the row, while an exception stops the rest of the batch.
        /// </summary>
        public void AccountLedgerDataExportToTally(DataRow[] drs)
        {
            try
            {
                foreach (DataRow dr in drs)
                {
                    string ledgerCode = dr["lm_ledgercode"].ToString();
                    string ledgerName = dr["lm_ledgername"].ToString();
                    string gm_trl_table_pk_value = dr["lm_trl_table_pk_value"].ToString();
                    string accTransDate = dr["lm_tsDate"].ToString();
                    string accTsDate = accTransDate.Trim().Length > 0 ? Convert.ToDateTime(accTransDate).ToString("yyyy-MM-dd") : DateTime.Now.ToString("yyyy-MM-dd");
                    LedgerExportToTally(ledgerCode, gm_trl_table_pk_value, accTsDate, dr, ledgerName);
                }
            }
            catch (Exception ex)
            {
                _log.WriteTallyExportLog(ex, "AccountLedgerDataExportToTally");
                throw ex;
            }
        }

        /// <summary>
        /// GroupLedgerVoucherName ends up as TallyCommon's running display name through
        /// TallyStatusLog.
        /// </summary>
        bool LedgerExportToTally(string ledgerCode, string tablePKValue, string accTsDate, DataRow drLedger, string GroupLedgerVoucherName)
        {
            try
            {
                string ledgerFile = TallyCommon.TallyLedgerMasterXML;
                List<DataRow[]> DrFPost = new List<DataRow[]>();
                DrFPost.Add(new DataRow[] { drLedger });

                List<string[]> XmlFileData = new List<string[]>();
                XmlFileData.Add(new string[] { ledgerFile, "" });
                return requestToTallyForAccountLedger(DrFPost, XmlFileData, "ledger", tablePKValue, accTsDate, GroupLedgerVoucherName);
            }
            catch (Exception ex)
            {
                _log.WriteTallyExportLog(ex, "LedgerExportToTally");
                throw ex;
            }
        }

        /// <summary>
        /// Wraps a value as a SQL string literal and doubles any embedded quote, so it's becomes
        /// 'it''s'.
        /// </summary>
        static string SqlQuote(string value)
        {
            return "'" + value.Replace("'", "''") + "'";
        }

        /// <summary>
        /// For each voucher header row, loads its ledger-entry lines with a stored procedure, then
        /// posts the header and its lines as one voucher.
        /// </summary>
        public void AccountVoucherDataExportToTally(DataRow[] drs)
        {
            // There is one retry counter per recognised connection failure. Each is reset to 1 for
            // every voucher, and a failure is retried while its counter is below 6, so each kind
            // gets at most five immediate retries per voucher.
            int retry1 = 0; int retry2 = 0; int retry3 = 0;
            try
            {
                foreach (DataRow dr in drs)
                {
                    string voucherNo = dr["vtm_type"].ToString();
                    string vch_type = dr["vtm_tally_vchtype"].ToString();
                    string voucherID = dr["vcd_trl_table_pk_value"].ToString();
                    string voucherDT = dr["vcd_voucherdt"].ToString();
                    string accTsDate = voucherDT.Trim().Length > 0 ? Convert.ToDateTime(voucherDT).ToString("yyyy-MM-dd") : DateTime.Now.ToString("yyyy-MM-dd");
                    string companyid = dr["companyid"].ToString();
                    string tranyear = dr["tranyear"].ToString();
                    // Convert.ToBoolean accepts only "True" or "False" text, in any case; a value
                    // such as "1" throws and stops the batch.
                    bool isabstract = Convert.ToBoolean(dr["isabstract"].ToString());
                    retry2 = 1;
                    retry3 = 1;
                    retry1 = 1;
                    DataTable dtDetails;
                    while (true)
                    {
                        try
                        {
                            // Abstract vouchers use a separate procedure. Both procedures take the
                            // voucher key, company and year as quoted literals.
                            if (isabstract)
                                dtDetails = SQLDT.dataTable("exec dbo.get_tally_voucher_abstract " + SqlQuote(voucherID) + "," + SqlQuote(companyid) + "," + SqlQuote(tranyear), SQLConnection.getServerConnection(5000), 500);
                            else
                                dtDetails = SQLDT.dataTable("exec dbo.get_tally_voucher " + SqlQuote(voucherID) + "," + SqlQuote(companyid) + "," + SqlQuote(tranyear), SQLConnection.getServerConnection(5000), 500);
                            break;
                        }
                        catch (Exception ex)
                        {
                            // The match is on lower-cased message text, so only messages
                            // containing these English phrases are retried, and the loop repeats
                            // with no wait between attempts.
                            if (ex.Message.ToLower().Contains("timeout expired.") && ex.Message.ToLower().Contains("the timeout period elapsed prior to completion of the operation or the server is not responding.") && retry1 < 6)
                            {
                                retry1 = retry1 + 1;
                                continue;
                            }
                            else if (ex.Message.ToLower().Contains("the login failed") && ex.Message.ToLower().Contains("login failed for user") && retry2 < 6)
                            {
                                retry2 = retry2 + 1;
                                continue;
                            }
                            else if (ex.Message.ToLower().Contains("a connection was successfully established with the server") && ex.Message.ToLower().Contains("but then an error occurred during the login process") && ex.Message.ToLower().Contains("provider: shared memory provider") && ex.Message.ToLower().Contains("error: 0 - no process is on the other end of the pipe") && retry3 < 6)
                            {
                                retry3 = retry3 + 1;
                                continue;
                            }
                            else
                            {
                                // Any other error leaves the loop and, through the outer catch,
                                // ends the whole batch.
                                throw ex;
                            }
                        }
                    }

                    // Select() with no filter returns every detail row. With no rows, the voucher
                    // is still sent, with an empty ledger-entry list.
                    DataRow[] drDetails = dtDetails.Select();

                    // Slot 0 holds the header row and slot 1 the detail lines. The second template
                    // entry pairs the line template with the placeholder that the joined lines
                    // replace in the header text.
                    List<DataRow[]> DrFPost = new List<DataRow[]>();
                    DrFPost.Add(new DataRow[] { dr });
                    DrFPost.Add(drDetails);

                    List<string[]> XmlFileData = new List<string[]>();
                    XmlFileData.Add(new string[] { TallyCommon.TallyVoucherXML, "" });
                    XmlFileData.Add(new string[] { TallyCommon.TallyVoucherDetailsXML, "<ALLLEDGERENTRIES.LIST/>" });

                    requestToTallyForAccountVoucher(DrFPost, XmlFileData, "voucher", voucherID, accTsDate);
                }
            }
            catch (Exception ex)
            {
                _log.WriteTallyExportLog(ex, "AccountVoucherDataExportToTally");
                throw ex;
            }
        }

        /// <summary>
        /// Placeholders are plain text. Every "TallyCompany" becomes the connected company, then
        /// every occurrence of each column name becomes that column's value, in column order, so a
        /// column name that appears elsewhere in the template is replaced there too.
        /// </summary>
        bool requestToTallyForAccountGroup(List<DataRow[]> drFilterPost, List<string[]> xmlFileData, string categoryType, string tablePKValue, string accTsDate, string GroupLedgerVoucherName, bool skipRowCount)
        {
            bool responceStatus = false;
            try
            {
                string Vouchers_FewItems = xmlFileData[0][0].Replace("TallyCompany", TallyCommon.tallyConnectedCompany);

                string Voucher_ItemAmt = "";
                if (xmlFileData.Count > 1)
                    Voucher_ItemAmt = xmlFileData[1][0].Replace("TallyCompany", TallyCommon.tallyConnectedCompany);

                // CopyToDataTable is used only to read the column list; it throws on an empty
                // array, so drFilterPost[0] must hold a row.
                DataTable dtItemDet = drFilterPost[0].CopyToDataTable();
                foreach (DataColumn dcItem in dtItemDet.Columns)
                {
                    Vouchers_FewItems = Vouchers_FewItems.Replace(dcItem.ColumnName, drFilterPost[0][0][dcItem.ColumnName].ToString());
                }
                string Vouchers_RData = Vouchers_FewItems;
                // This branch runs only when a second template was supplied, and takes its lines
                // from drFilterPost[1].
                if (!Voucher_ItemAmt.Equals(""))
                {
                    string ItemAmt = "";
                    int r = 0;
                    foreach (DataRow drItems in drFilterPost[1])
                    {
                        string itemXML = Voucher_ItemAmt;
                        decimal debitAmount = Convert.ToDecimal(drItems["vcd_debit"].ToString());
                        decimal creditAmount = Convert.ToDecimal(drItems["vcd_credit"].ToString());
                        decimal voucherAmount = 0;
                        r = r + 1;

                        if (debitAmount > 0)
                        {
                            itemXML = itemXML.Replace("<ISDEEMEDPOSITIVE>No</ISDEEMEDPOSITIVE>", "<ISDEEMEDPOSITIVE>Yes</ISDEEMEDPOSITIVE>");
                            voucherAmount = debitAmount * -1;
                        }
                        else if (creditAmount > 0)
                        {
                            voucherAmount = creditAmount;
                        }

                        itemXML = itemXML.Replace("voucheramout", voucherAmount.ToString());
                        dtItemDet = drFilterPost[1].CopyToDataTable();
                        foreach (DataColumn dcItem in dtItemDet.Columns)
                        {
                            itemXML = itemXML.Replace(dcItem.ColumnName, drItems[dcItem.ColumnName].ToString());
                        }

                        if (ItemAmt.Length > 0)
                            ItemAmt = ItemAmt + Environment.NewLine;

                        ItemAmt = ItemAmt + itemXML;
                    }
                    // Line fragments are joined with newlines and put where the placeholder from
                    // xmlFileData[1][1] sits.
                    Vouchers_RData = Vouchers_RData.Replace(xmlFileData[1][1], ItemAmt);
                }

                string responceData = "";
                // The returned flag and the reply text are both handed to TallyStatusLog, so a
                // rejected request is recorded rather than thrown.
                responceStatus = TallyCommon.exportRequest(Vouchers_RData, out responceData);

                // The master row drFilterPost[0][0] receives the status columns.
                TallyStatusLog(categoryType, tablePKValue, responceData, responceStatus, DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), Vouchers_RData, accTsDate, drFilterPost[0][0], GroupLedgerVoucherName, skipRowCount);
            }
            catch (Exception ex)
            {
                _log.WriteTallyExportLog(ex, "requestToTallyForAccountGroup");
                throw ex;
            }
            return responceStatus;
        }

        /// <summary>
        /// Same steps as the group request, but the result always counts toward the progress
        /// counters.
        /// </summary>
        bool requestToTallyForAccountLedger(List<DataRow[]> drFilterPost, List<string[]> xmlFileData, string categoryType, string tablePKValue, string accTsDate, string GroupLedgerVoucherName)
        {
            bool responceStatus = false;
            try
            {
                string Vouchers_FewItems = xmlFileData[0][0].Replace("TallyCompany", TallyCommon.tallyConnectedCompany);

                string Voucher_ItemAmt = "";
                if (xmlFileData.Count > 1)
                    Voucher_ItemAmt = xmlFileData[1][0].Replace("TallyCompany", TallyCommon.tallyConnectedCompany);

                DataTable dtItemDet = drFilterPost[0].CopyToDataTable();
                foreach (DataColumn dcItem in dtItemDet.Columns)
                {
                    Vouchers_FewItems = Vouchers_FewItems.Replace(dcItem.ColumnName, drFilterPost[0][0][dcItem.ColumnName].ToString());
                }
                string Vouchers_RData = Vouchers_FewItems;
                if (!Voucher_ItemAmt.Equals(""))
                {
                    string ItemAmt = "";
                    int r = 0;
                    foreach (DataRow drItems in drFilterPost[1])
                    {
                        string itemXML = Voucher_ItemAmt;
                        decimal debitAmount = Convert.ToDecimal(drItems["vcd_debit"].ToString());
                        decimal creditAmount = Convert.ToDecimal(drItems["vcd_credit"].ToString());
                        decimal voucherAmount = 0;
                        r = r + 1;

                        if (debitAmount > 0)
                        {
                            itemXML = itemXML.Replace("<ISDEEMEDPOSITIVE>No</ISDEEMEDPOSITIVE>", "<ISDEEMEDPOSITIVE>Yes</ISDEEMEDPOSITIVE>");
                            voucherAmount = debitAmount * -1;
                        }
                        else if (creditAmount > 0)
                        {
                            voucherAmount = creditAmount;
                        }

                        itemXML = itemXML.Replace("voucheramout", voucherAmount.ToString());
                        dtItemDet = drFilterPost[1].CopyToDataTable();
                        foreach (DataColumn dcItem in dtItemDet.Columns)
                        {
                            itemXML = itemXML.Replace(dcItem.ColumnName, drItems[dcItem.ColumnName].ToString());
                        }

                        if (ItemAmt.Length > 0)
                            ItemAmt = ItemAmt + Environment.NewLine;

                        ItemAmt = ItemAmt + itemXML;
                    }
                    Vouchers_RData = Vouchers_RData.Replace(xmlFileData[1][1], ItemAmt);
                }

                string responceData = "";
                responceStatus = TallyCommon.exportRequest(Vouchers_RData, out responceData);

                TallyStatusLog(categoryType, tablePKValue, responceData, responceStatus, DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), Vouchers_RData, accTsDate, drFilterPost[0][0], GroupLedgerVoucherName, false);
            }
            catch (Exception ex)
            {
                _log.WriteTallyExportLog(ex, "requestToTallyForAccountLedger");
                throw ex;
            }
            return responceStatus;
        }

        /// <summary>
        /// Voucher variant: besides building the line fragments, it lets the first detail line fill
        /// placeholders still left in the header template. It also reports that line's
        /// tallypartyledgername as the display name.
        /// </summary>
        bool requestToTallyForAccountVoucher(List<DataRow[]> drFilterPost, List<string[]> xmlFileData, string categoryType, string tablePKValue, string accTsDate)
        {
            bool responceStatus = false;
            try
            {
                string Vouchers_FewItems = xmlFileData[0][0].Replace("TallyCompany", TallyCommon.tallyConnectedCompany);

                string Voucher_ItemAmt = "";
                if (xmlFileData.Count > 1)
                    Voucher_ItemAmt = xmlFileData[1][0].Replace("TallyCompany", TallyCommon.tallyConnectedCompany);

                DataTable dtItemDet = drFilterPost[0].CopyToDataTable();
                foreach (DataColumn dcItem in dtItemDet.Columns)
                {
                    Vouchers_FewItems = Vouchers_FewItems.Replace(dcItem.ColumnName, drFilterPost[0][0][dcItem.ColumnName].ToString());
                }
                string Vouchers_RData = Vouchers_FewItems;
                string _PartyledgerName = "";
                if (!Voucher_ItemAmt.Equals(""))
                {
                    string ItemAmt = "";
                    int r = 0;
                    foreach (DataRow drItems in drFilterPost[1])
                    {
                        string itemXML = Voucher_ItemAmt;
                        decimal debitAmount = Convert.ToDecimal(drItems["vcd_debit"].ToString());
                        decimal creditAmount = Convert.ToDecimal(drItems["vcd_credit"].ToString());
                        decimal voucherAmount = 0;
                        r = r + 1;

                        // A debit line is flagged deemed-positive and sent negative, and a credit
                        // line is sent positive. A debit of 250 gives -250 and a credit of 100
                        // gives 100; a line with neither above zero sends 0.
                        if (debitAmount > 0)
                        {
                            itemXML = itemXML.Replace("<ISDEEMEDPOSITIVE>No</ISDEEMEDPOSITIVE>", "<ISDEEMEDPOSITIVE>Yes</ISDEEMEDPOSITIVE>");
                            voucherAmount = debitAmount * -1;
                        }
                        else if (creditAmount > 0)
                        {
                            voucherAmount = creditAmount;
                        }

                        // Only the first line supplies the party ledger name; with no lines it
                        // stays empty.
                        if (r.Equals(1))
                        {
                            _PartyledgerName = drItems["tallypartyledgername"].ToString();
                        }

                        itemXML = itemXML.Replace("voucheramout", voucherAmount.ToString());
                        dtItemDet = drFilterPost[1].CopyToDataTable();
                        foreach (DataColumn dcItem in dtItemDet.Columns)
                        {
                            // Header placeholders are filled from the first line only, after the
                            // header row's own columns were already substituted, so header values
                            // win where column names coincide.
                            if (r.Equals(1))
                            {
                                Vouchers_RData = Vouchers_RData.Replace(dcItem.ColumnName, drItems[dcItem.ColumnName].ToString());
                            }

                            itemXML = itemXML.Replace(dcItem.ColumnName, drItems[dcItem.ColumnName].ToString());
                        }

                        if (ItemAmt.Length > 0)
                            ItemAmt += Environment.NewLine;

                        ItemAmt += itemXML;
                    }
                    Vouchers_RData = Vouchers_RData.Replace(xmlFileData[1][1], ItemAmt);
                }

                string responceData = "";
                responceStatus = TallyCommon.exportRequest(Vouchers_RData, out responceData);

                TallyStatusLog(categoryType, tablePKValue, responceData, responceStatus, DateTime.Now.ToString("yyyy-MM-dd hh:mm:ss"), Vouchers_RData, accTsDate, drFilterPost[0][0], _PartyledgerName, false);
            }
            catch (Exception ex)
            {
                _log.WriteTallyExportLog(ex, "requestToTallyForAccountVoucher");
                throw ex;
            }
            return responceStatus;
        }

        /// <summary>
        /// Writes the reply onto drUpdate under column names chosen by trl_type: "group", "ledger"
        /// or "voucher", with any other value writing nothing. It then updates the shared progress
        /// state. Status columns hold "Success" or "Failed", and Transferred is set to true whether
        /// or not Tally accepted the row.
        /// </summary>
        public void TallyStatusLog(string trl_type, string trl_table_pk_value, string trl_responce_data, bool trl_responce_status, string trl_responce_date, string trl_xml_data, string trl_table_ts_value, DataRow drUpdate, string GroupLedgerVoucherName, bool skipRowCount)
        {
            try
            {
                try
                {
                    if (trl_type.Equals("group"))
                    {
                        drUpdate["trl_responce_data"] = trl_responce_data;
                        drUpdate["trl_responce_status"] = trl_responce_status ? "Success" : "Failed";
                        drUpdate["trl_xml_data"] = trl_xml_data;
                        drUpdate["tallystatus"] = trl_responce_status ? "Success" : "Failed";
                        drUpdate["Transferred"] = true;
                    }
                    else if (trl_type.Equals("ledger"))
                    {
                        drUpdate["lm_trl_responce_data"] = trl_responce_data;
                        drUpdate["lm_trl_responce_status"] = trl_responce_status ? "Success" : "Failed";
                        drUpdate["trl_xml_data"] = trl_xml_data;
                        drUpdate["tallystatus"] = trl_responce_status ? "Success" : "Failed";
                        drUpdate["Transferred"] = true;
                    }
                    else if (trl_type.Equals("voucher"))
                    {
                        drUpdate["vcd_trl_responce_data"] = trl_responce_data;
                        drUpdate["vcd_trl_responce_status"] = trl_responce_status ? "Success" : "Failed";
                        drUpdate["trl_xml_data"] = trl_xml_data;
                        drUpdate["tallystatus"] = trl_responce_status ? "Success" : "Failed";
                        drUpdate["Transferred"] = true;
                    }
                }
                catch (Exception ex)
                {
                    // A failure while writing columns, such as a missing column, is logged with
                    // the reply and XML and then ignored, so the counters below still update.
                    _log.WriteTallyExportLog(ex, "TallyStatusLog" + Environment.NewLine + "Responce Data " + Environment.NewLine + trl_responce_data + Environment.NewLine + "Responce Status : " + trl_responce_status.ToString() + Environment.NewLine + "Xml Data" + Environment.NewLine + trl_xml_data);
                }
                // Ancestor-group exports pass true here, so only rows the caller asked for move
                // the counters and the display name.
                if (!skipRowCount)
                {
                    // These are static TallyCommon members, shared by every export that runs
                    // through this class.
                    TallyCommon.RunningDispalyGroupLedgerVoucherName = GroupLedgerVoucherName;
                    if (trl_responce_status)
                    {
                        TallyCommon.ProcessSuccessCount++;
                    }
                    else
                    {
                        TallyCommon.ProcessFailedCount++;
                    }
                }
            }
            catch (Exception ex)
            {
                _log.WriteTallyExportLog(ex, "TallyStatusLog" + Environment.NewLine + "Responce Data " + Environment.NewLine + trl_responce_data + Environment.NewLine + "Responce Status : " + trl_responce_status.ToString() + Environment.NewLine + "Xml Data" + Environment.NewLine + trl_xml_data);
                throw ex;
            }
        }
    }
}
