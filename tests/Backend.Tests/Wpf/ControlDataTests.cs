using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Backend.Tests.Transactions;
using GarreDor.Common;
using Xunit;

namespace Backend.Tests.Wpf
{
    // WPF does not run here: each control's load is made the way the control makes it (the procedure
    // and parameters of its code, through GarreDor.Common) and its result read as the control reads it.
    [Collection("Transactions database")]
    public class ControlDataTests
    {
        private static readonly DatabaseUtil Db = new DatabaseUtil();

        private static List<KeyValuePair> Args(params object[] nameValues)
        {
            var list = new List<KeyValuePair>();
            for (int i = 0; i < nameValues.Length; i += 2)
            {
                list.Add(new KeyValuePair((string)nameValues[i], nameValues[i + 1]));
            }
            return list;
        }

        /// <summary>
        /// The entry grids (ExtGrid.loadData, TranGrid): the transaction's columns and rate format, then
        /// a product picked (getProductData, read as SetProductValue reads it), its batch taken as the
        /// grid's auto batch takes it, and the line's offer notes (the line itself as the table
        /// parameter).
        /// </summary>
        [Fact]
        public void EntryGridLoadsColumnsProductBatchAndOfferNotes()
        {
            Db.ExecuteStatement("insert into product_master (prod_code, prod_name, prod_pack, prod_recent_salrate, prod_recent_saltax, prod_baseunit, prod_mustmrp, prod_allowsales) values (71, 'Paracetamol', '10s', 20, 5, 1, 1, 1)");
            Db.ExecuteStatement("insert into batch_master (bat_batchid, bat_prodcode, bat_companyid, bat_batchno, bat_expiry, bat_mrp, bat_salerate, bat_qty, bat_saltax) values (9071, 71, 1, 'PX1', '2027-08-31', 25, 20, 30, 5)");

            DataTable columns = Db.ExecuteDataSetProcedure("getTranData", Args("@tranid", 1)).Tables[0];
            Assert.Equal("Product", columns.Rows[1]["langstring"]);
            Assert.Equal(220, int.Parse(columns.Rows[1]["td_column_width"].ToString()));
            Assert.Equal("00.00", Db.GetValue("Select dbo.Fn_GetDeciamlPoints(1)", "").ToString());
            // Every grid's columns ship with db/, numbered 0, 1, 2 ... as the grid steps through them, with the
            // columns its code looks up by name; the entry grids start with TranGrid's 14 in its order.
            string[] tranGrid = { "Action", "ProductName", "Packing", "Batch", "Tax", "STax", "Expiry", "Qty", "Free", "Rate", "PRate", "SRate", "MRPRate", "Discount" };
            var byName = new Dictionary<int, string[]>
            {
                { 1, new[] { "BatchSerial", "SchDiscount", "ProfitValue", "AccountName" } }, { 2, new[] { "OfferNetRate", "PurOfferName", "ManualCostRate", "Godown" } },
                { 3, new[] { "Godown" } }, { 9, new[] { "OrderNo", "DedutPerc" } }, { 13, new[] { "BatchSerial" } }, { 100, new[] { "Reason" } },
                { 206, new[] { "StartAmount", "EqualValue" } }, { 202, new[] { "ConditionName", "EgbleTo" } }, { 205, new[] { "OfferForName", "OfferValue1" } }
            };
            foreach (var grid in byName)
            {
                DataRow[] rows = Db.ExecuteDataSetProcedure("getTranData", Args("@tranid", grid.Key)).Tables[0].Rows.Cast<DataRow>().ToArray();
                Assert.Equal(Enumerable.Range(0, rows.Length), rows.Select(r => int.Parse(r["td_column_position"].ToString())));
                Assert.Subset(new HashSet<string>(rows.Select(r => r["td_column_name"].ToString())), new HashSet<string>(grid.Value));
                if (grid.Key < 200)
                {
                    Assert.Equal(tranGrid, rows.Take(14).Select(r => r["td_column_name"].ToString()));
                    // TranGrid shows its Edit / Remove column (it hides a width of 0); ExtGrid hides it by td_column_visible
                    Assert.Equal(new[] { "70", "0" }, new[] { rows[0]["td_column_width"].ToString(), rows[0]["td_column_visible"].ToString() });
                }
            }
            Assert.Equal("SetQuotationRate", Db.ExecuteProcedure("getSalesRateSetting").Rows[0]["SRS_Function"]);

            DataRow product = Db.ExecuteDataSetProcedure("getProductData", Args("@ProductCode", "71", "@companyCode", 1)).Tables[0].Rows[0];
            Assert.True((bool)product["Prdd_AllowRateEdit"] && (bool)product["Mfr_AllowBill"] && (bool)product["Rack_AllowBill"]);
            Assert.Equal("1", product["Prod_MustMRP"].ToString());
            Assert.Equal(30m, decimal.Parse(product["Currentstock"].ToString()));
            Assert.Equal("GST 12%", product["SalTax"]);

            string query = Db.ExecuteDataSetProcedure("getLovQuery", Args("@lovid", "batch"), false).Tables[0].Rows[0]["Query"].ToString();
            string str = "Select " + query.Replace("<<PRODUCTCODE>>", "71") + " and bat_allowsales=1 Order by bat_qty+bat_Fqty desc,bat_batchid desc ";
            DataRow batch = Db.ExecuteQuery(str.Replace("<<COMPANYCODE>>", "1").Replace("<<defaultcondition>>", "")).Rows[0];
            Assert.Equal("PX1", batch["bat_batchno"]);
            Assert.Equal(5, int.Parse(batch["tax_code"].ToString()));
            Assert.True(bool.Parse(batch["bat_allowsales"].ToString()));

            var line = new TransactionData { ProductCode = 71, BatchCode = 9071, Qty = "10", Free = "2", Rate = 24 };
            DataTable notes = Db.ExecuteRtnProcedure("GetSalesBatchAddData", null, Args("@detailinfo", line.CreateDataTable(1))).Tables[0];
            Assert.Equal(20m, decimal.Parse(notes.Rows[0]["OfferNetRate"].ToString()));
        }

        /// <summary>The pick list (LovGrid.LoadLovStructure): its settings, columns and footer columns, then its rows.</summary>
        [Fact]
        public void PickListLoadsItsSettingsColumnsAndRows()
        {
            Db.ExecuteStatement("insert into lov_hdr (lh_id, lh_title, lh_query, lh_orderby, lh_footermode, lh_footerquery, lh_footerfilterclm) values ('wpfgodown', 'Godowns', 'godown_code, godown_name from godown_master where godown_companyid in (<<COMPANYCODE>>) <<defaultcondition>>', 'godown_name', 'D', 'godown_name from godown_master where godown_code = <<godown_code>>', 'godown_code')");
            Db.ExecuteStatement("insert into lov_dtl (ld_id, ld_column_name, ld_column_caption, ld_column_order) values ('wpfgodown', 'godown_name', 'Godown', 1)");
            Db.ExecuteStatement("insert into lov_footer_columns (lfc_id, lfc_column_name, lfc_column_caption) values ('wpfgodown', 'godown_name', 'Name')");
            Db.ExecuteStatement("insert into godown_master (godown_code, godown_name, godown_companyid) values (81, 'Back store', 0)");

            DataSet structure = Db.ExecuteDataSetProcedure("getLovQuery", Args("@lovid", "wpfgodown"), false);
            DataRow head = structure.Tables[0].Rows[0];
            Assert.Equal("R", head["position"].ToString());
            Assert.Equal(0, GarreDor.Common.CommonUtil.ConvertToInt(head["IsProcedure"].ToString()));
            Assert.Equal("S", head["FilterMode"].ToString());
            Assert.Equal("D", head["FooterMode"].ToString());
            Assert.Equal("godown_code", head["FooterFilterClm"].ToString());
            Assert.Equal("Godown", structure.Tables[1].Rows[0]["langstring"]);
            Assert.Equal(0, int.Parse(structure.Tables[1].Rows[0]["rd_report_id"].ToString()));
            Assert.Equal("Name", structure.Tables[2].Rows[0]["langstring"]);

            string query = "Select   Top 100 " + head[0].ToString().Replace("<<COMPANYCODE>>", "0,1").Replace("<<defaultcondition>>", "") + "  Order by " + head[2];
            Assert.Equal("Back store", Db.ExecuteQuery(query).Rows[0]["godown_name"]);
        }

        /// <summary>
        /// The bill adjustment window: its columns (getTranData) and the balance-transfer check it makes
        /// before adjusting a ledger edited in another year.
        /// </summary>
        [Fact]
        public void BillAdjustmentLoadsColumnsAndLedgerChecks()
        {
            Db.ExecuteStatement("insert into EditedLedgerList (companycode, tranyear, ledgercode) values (1, '2023', 310)");
            Db.ExecuteStatement("insert into Role_menu_map (rmm_role_id, rmm_menu_id, rmm_companycode) values (2, 4206, 1)");

            DataTable columns = Db.ExecuteDataSetProcedure("getTranData", Args("@tranid", 421)).Tables[0];
            Assert.Equal("AdjustAmount", columns.Rows[13]["td_column_name"]);
            Assert.Equal("right", columns.Rows[13]["td_column_align"]);
            Assert.Subset(new HashSet<string>(columns.Rows.Cast<DataRow>().Select(r => r["td_column_name"].ToString())), new HashSet<string> { "InvoiceNo", "PurNo", "Shortage", "Excess", "Discount" });
            Assert.Equal(1, GarreDor.Common.CommonUtil.ConvertToInt(Db.GetValue("SELECT count(l.ledgercode) FROM EditedLedgerList l  Where l.companycode='1' AND  tranyear!='2024' AND ledgercode='310'", "0").ToString()));
            Assert.Equal("2023", Db.GetValue("SELECT tranyear FROM EditedLedgerList l  Where   l.companycode='1'   AND ledgercode='310'").ToString());
            Assert.Equal(1, GarreDor.Common.CommonUtil.ConvertToInt(Db.GetValue("Select count(0) from Role_menu_map where rmm_menu_id=4206 and rmm_companycode='1'  and rmm_role_id='2'").ToString()));
        }

        /// <summary>The paged report grid (DataGridExtension): the report's head and columns, then its rows.</summary>
        [Fact]
        public void ReportGridLoadsItsPropertyAndData()
        {
            Db.ExecuteStatement("insert into report_hdr (rh_report_id, rh_report_caption, rh_report_query, rh_orderby) values (8101, 'Godowns', 'select godown_code, godown_name from godown_master', 'godown_code')");
            Db.ExecuteStatement("insert into report_dtl (rd_report_id, rd_column_name, rd_column_caption, rd_column_width, rd_column_order) values (8101, 'godown_code', 'Code', 60, 1), (8101, 'godown_name', 'Name', 150, 2)");

            DataSet property = Db.ExecuteDataSetProcedure("getReportProperty", Args("@reportid", 8101, "@roleid", 1, "@companyid", 1), false);
            DataRow head = property.Tables[0].Rows[0];
            Assert.False(int.Parse(head["rh_isprocedure"].ToString()) == 1);
            Assert.Equal("Godowns", head["rh_report_caption"]);
            Assert.Equal(150, int.Parse(property.Tables[1].Rows[1]["rd_column_width"].ToString()));
            Assert.Equal("Name", property.Tables[1].Rows[1]["langstring"]);
            DataTable data = Db.ExecuteQuery(head["Query"].ToString() + " order by " + head["rh_orderby"]);
            Assert.Equal(property.Tables[1].Rows.Cast<DataRow>().Select(r => r["rd_column_name"].ToString()), data.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
        }

        /// <summary>
        /// The report viewer (ExtendedReportControl): the screen objects the role may not see, the
        /// report's columns with their filters, and the view logged and shown as "Last View On".
        /// </summary>
        [Fact]
        public void ReportViewerLoadsScreenColumnsAndViewLog()
        {
            Db.ExecuteStatement("insert into report_hdr (rh_report_id, rh_report_caption, rh_report_query) values (3109, 'Day book', 'select 1 as x')");
            Db.ExecuteStatement("insert into report_dtl (rd_report_id, rd_column_name, rd_lov_allowed, rd_lovname, rd_islovmandatory) values (3109, 'x', 1, 'customer', 1)");
            Db.ExecuteStatement("insert into menu_control_setting (mcs_menuid, mcs_roleid, mcs_so_name, mcs_status) values (3109, 2, 'btnMail', 'Hide')");

            DataRow control = Db.ExecuteDataSetProcedure("getMenuControlProperty", Args("@menuid", 3109, "@roleid", 2, "@companycode", 1, "@Vertical", 1), false).Tables[0].Rows[0];
            Assert.Equal("Hide", control["btnstatus"]);
            DataSet property = Db.ExecuteDataSetProcedure("getReportProperty", Args("@reportid", 3109, "@roleid", 2, "@companyid", 1), false);
            Assert.Equal(0, int.Parse(property.Tables[0].Rows[0]["rh_IsDynClm"].ToString()));
            DataRow column = property.Tables[1].Rows[0];
            Assert.True((bool)column["rd_lov_allowed"]);
            Assert.Equal(1, int.Parse(column["rd_islovmandatory"].ToString()));
            Assert.Equal("1", column["column_isvisible"].ToString());

            Db.ExecuteNonQueryProcedure("dbo.SavePrintReportlog", Args("@Reportid", 3109, "@companycode", 1, "@Mode", "V", "@Userid", 2, "@SystemName", "pc", "@Filter", "Date: today"), null, null);
            DataTable log = Db.ExecuteQuery("Select convert(varchar(20),RVL_ViewDate,0) ViewDate,convert(varchar(20),RVL_PrintDate,0) PrintDate,RVL_ViewFilter,RVL_PrintFilter from Report_Viewlog Where RVL_ReportID='3109' and RVL_Companyid='1'");
            Assert.Equal("Date: today", log.Rows[0]["RVL_ViewFilter"]);
            Assert.NotEqual("", log.Rows[0]["ViewDate"].ToString());
        }

        /// <summary>
        /// The detail view's offer window (030 OfferWindow): the batch's offer, rates and godowns load;
        /// a rate change is saved with its audit row (the audit as the table parameter).
        /// </summary>
        [Fact]
        public void DetailViewOfferWindowLoadsAndSavesBatchRates()
        {
            Db.ExecuteStatement("insert into product_master (prod_code, prod_name, prod_mustmrp) values (72, 'Bandage', 1)");
            Db.ExecuteStatement("insert into godown_master (godown_code, godown_name, godown_companyid) values (82, 'Front', 1)");
            Db.ExecuteStatement("insert into batch_master (bat_batchid, bat_prodcode, bat_companyid, bat_batchno, bat_mrp, bat_salerate, bat_purrate, bat_qty, bat_godownid) values (9072, 72, 1, 'BD1', 15, 12, 9, 40, 82)");
            new SaveData(1).SaveOffer(new OfferData { ProductCode = 72, BatchCode = 9072, Basedon = "B", BlnActive = true, frmDate = "01/05/2024", todate = "31/05/2024", off1Qty = "10", off1Free = "1" });

            DataRow offer = Db.ExecuteDataSetProcedure("GetOffer", Args("@off_batchid", 9072, "@off_prodCode", 72, "@Off_Basedon", "B")).Tables[0].Rows[0];
            Assert.Equal(1m, decimal.Parse(offer["off_offer1fqty"].ToString()));
            DataRow batch = Db.ExecuteDataSetProcedure("getBatchDtl", Args("@batchid", 9072)).Tables[0].Rows[0];
            Assert.Equal("True", batch["bat_allowsales"].ToString());
            Assert.Equal("1", batch["Prod_MustMRP"].ToString());
            Assert.Equal("Front", batch["Godown_Name"]);
            Assert.Contains(Db.ExecuteDataSetProcedure("getGodownMast", Args("@GodownID", "0", "@companyid", 1)).Tables[0].Rows.Cast<DataRow>(), r => r["Godown_Code"].ToString() == "82");

            DataTable audit = DataClass.CreateMasterAuditTable();
            audit.Rows.Add("1", "102", "72", "BatchSRate", "12", "13", "2", "pc", "9072", "BD1", "Edit", "102");
            Db.ExecuteNonQueryProcedure("dbo.UpdateMastersauditDtl", null, Args("@TranDt", audit, "@companyid", 1));
            Db.ExecuteNonQueryProcedure("dbo.SaveProdRate", Args("@batchid", 9072, "@mrp", 15m, "@Srate", 13m, "@Prate", 9m, "@allowsales", true, "@godownid", "82", "@PTR", 0m, "@PTS", 0m,
                "@SalDisc", 0m, "@blockedQty", 0m, "@tranyear", "2024", "@companycode", 1, "@SystemName", "pc", "@Userid", 2, "@InsertOPening", "1", "@OfferID", "0"));

            Assert.Equal(13m, decimal.Parse(Db.ExecuteDataSetProcedure("getBatchDtl", Args("@batchid", 9072)).Tables[0].Rows[0]["Bat_salerate"].ToString()));
            Assert.Equal("13", Db.GetValue("select mad_newvalue from masters_audit_dtl where mad_mastercode='72'"));
        }

        /// <summary>The detail view's serial window (030 PurserialCode): the batch's serials load, edits and new ones save (table parameter).</summary>
        [Fact]
        public void DetailViewSerialWindowSavesTheBatchSerials()
        {
            Db.ExecuteStatement("insert into batch_serial (bts_batchid, bts_prodcode, bts_serial) values (9073, 73, 'SN-1')");
            DataTable serials = Db.ExecuteDataSetProcedure("GetPurchaseSerial", Args("@CompanyCode", 1, "@TranYear", "2024", "@batchid", 9073, "@Seqno", "", "@Sno", "", "@trantype", ""), false).Tables[0];
            string id = serials.Rows[0]["Bts_serialID"].ToString();

            var table = new DataTable();
            table.Columns.Add("Bts_batchid", typeof(string));
            table.Columns.Add("Bts_Serial", typeof(string));
            table.Columns.Add("Bts_Pcode", typeof(string));
            table.Rows.Add("9073", "SN-1A", id);
            table.Rows.Add("9073", "SN-2", "0");
            object result = Db.ExecuteNonQueryProcedure("dbo.UpdatebatchSerial", Args("@companycode", 1, "@tranyear", "2024", "@PCode", 73), Args("@Serialinfo", table), "@returnresult");

            Assert.Equal("1", result.ToString());
            DataTable saved = Db.ExecuteDataSetProcedure("GetPurchaseSerial", Args("@CompanyCode", 1, "@TranYear", "2024", "@batchid", 9073, "@Seqno", "", "@Sno", "", "@trantype", ""), false).Tables[0];
            Assert.Equal(new[] { "SN-1A", "SN-2" }, saved.Rows.Cast<DataRow>().Select(r => r["Bts_serial"].ToString()));
        }

        /// <summary>
        /// The distribution board (MainWindow.RefreshData and Commonvariable.SaveData): a bill waits at
        /// the first stage, is started and completed there (JSON reply), then waits at the next.
        /// </summary>
        [Fact]
        public void DistributionBoardMovesABillThroughItsStages()
        {
            Db.ExecuteStatement("insert into user_master (um_id, um_name) values (91, 'Anu')");
            Db.ExecuteStatement("insert into sales_header (sh_seqno, sh_companyid, sh_tranyear, sh_billno, sh_billdate, sh_billmode, sh_custname, sh_billamount) values (9101, 1, '2024', 7101, '2024-05-09', 0, 'Kala Stores', 300)");
            Func<int, int, DataTable> board = (previous, current) => Db.ExecuteProcedure("GetBillDistributionData", Args("@CompanyCode", "1", "@TranYear", "2024", "@ProcessID", previous,
                "@GodownId", "0", "@BaseOn", "B", "@CurrentProcessID", current, "@BillDate", "2024-05-09"));
            Func<string, string> save = mode => Db.ExecuteNonQueryProcedure("dbo.SaveBillDistributionData", Args("@SeqNo", "9101", "@PackSlipNo", 0, "@companycode", "1", "@tranyear", "2024",
                "@GodownId", "0", "@ProcessID", "1", "@UserID", ",91,", "@BaseOn", "B", "@TranMode", mode, "@Dispatch", "0"), null, "@returnresult").ToString();

            Assert.Equal("", board(0, 1).Rows.Cast<DataRow>().Single(r => r["sh_seqno"].ToString() == "9101")["StartBy"].ToString());
            Assert.Contains("\"Success\"", save("S"));
            Assert.Equal("Anu", board(0, 1).Rows.Cast<DataRow>().Single(r => r["sh_seqno"].ToString() == "9101")["StartByName"]);
            Assert.Contains("\"Success\"", save("C"));

            Assert.DoesNotContain(board(0, 1).Rows.Cast<DataRow>(), r => r["sh_seqno"].ToString() == "9101");
            Assert.Contains(board(1, 2).Rows.Cast<DataRow>(), r => r["sh_seqno"].ToString() == "9101");
            DataRow summary = Db.ExecuteProcedure("GetBillDistributSummary", Args("@CompanyCode", 1, "@TranYear", "2024", "@packSlipNo", "", "@BillNo", "7101", "@BillDate", "")).Rows[0];
            Assert.Equal(1, int.Parse(summary["CurrentProcessID"].ToString()));
            Assert.Equal("Picking", summary["CurrentStatus"]);
        }
    }
}
