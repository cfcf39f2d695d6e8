using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Backend.Tests.Tools;
using Calleria.Tally;
using Calleria.Tools.Common;
using Xunit;

namespace Backend.Tests.Tally
{
    [Collection("Tally and purchase import")]
    public class TallyTests
    {
        /// <summary>
        /// The server typed on the mapping screen is tried against Tally and saved.
        /// </summary>
        [Fact]
        public void TallyServerIsTestedAgainstTallyAndSaved()
        {
            using (ToolsDatabase db = new ToolsDatabase())
            using (TallyServer tally = new TallyServer())
            {
                using (TallyCompany form = new TallyCompany())
                {
                    TallyServer.MessagesOf(() => form.Show());
                    ((TextBox)ToolsDatabase.Field(form, "txtTallyServer")).Text = "127.0.0.1";
                    ((TextBox)ToolsDatabase.Field(form, "txtTallyPort")).Text = tally.Port.ToString();
                    List<string> messages = TallyServer.MessagesOf(() => ToolsDatabase.Call(form, "butConnectTally_Click", null, EventArgs.Empty));
                    Assert.Empty(messages);
                    Assert.Contains(tally.Requests, r => r.Contains("GET"));
                    DataTable setting = db.Query("select tss_server, tss_port from tally_server_setting");
                    Assert.Single(setting.Rows);
                    Assert.Equal("127.0.0.1", setting.Rows[0]["tss_server"]);
                    Assert.Equal(tally.Port, Convert.ToInt32(setting.Rows[0]["tss_port"]));
                }
            }
        }

        /// <summary>
        /// The mapping screen reads the company open in Tally (through the Tally ODBC driver), a company's year is
        /// mapped to it by its row's button, and the mapping is shown again when the screen is opened anew.
        /// </summary>
        [Fact]
        public void CompanyYearIsMappedToTheOpenTallyCompany()
        {
            using (ToolsDatabase db = new ToolsDatabase())
            using (TallyServer tally = new TallyServer("Demo Pharma 24-25"))
            {
                db.Execute("update tally_server_setting set tss_server='127.0.0.1', tss_port=" + tally.Port);
                db.Execute("insert into company_master (cmp_id, cmp_name) values (1, 'Demo Pharma'); insert into financialyear_details (fyd_companyid, fyd_tranyear) values (1, '2024')");
                string guid;
                using (TallyCompany form = new TallyCompany())
                {
                    TallyServer.MessagesOf(() => form.Show());
                    DataGridView tallyCompany = (DataGridView)ToolsDatabase.Field(form, "dgv_TallyCompany");
                    Assert.Equal("Demo Pharma 24-25", tallyCompany.Rows[0].Cells["TallyCmpName"].Value);
                    guid = (string)tallyCompany.Rows[0].Cells["TallyCmpGUID"].Value;
                    Assert.True(Guid.TryParse(guid, out _));
                    DataGridView grid = (DataGridView)ToolsDatabase.Field(form, "dgv_Company");
                    List<string> messages = TallyServer.MessagesOf(() => ToolsDatabase.Call(form, "dgv_Company_CellClick", grid, new DataGridViewCellEventArgs(grid.Columns["LoadCompany"].Index, 0)));
                    Assert.Empty(messages);
                }
                DataTable mapping = db.Query("select tcm_financial_year, tcm_cmp_id, tcm_tally_company_name, tcm_tally_company_guid from tally_company_mapping");
                Assert.Single(mapping.Rows);
                Assert.Equal("2024", mapping.Rows[0]["tcm_financial_year"]);
                Assert.Equal(1, Convert.ToInt32(mapping.Rows[0]["tcm_cmp_id"]));
                Assert.Equal("Demo Pharma 24-25", mapping.Rows[0]["tcm_tally_company_name"]);
                Assert.Equal(guid, mapping.Rows[0]["tcm_tally_company_guid"]);
                using (TallyCompany form = new TallyCompany())
                {
                    TallyServer.MessagesOf(() => form.Show());
                    DataGridView grid = (DataGridView)ToolsDatabase.Field(form, "dgv_Company");
                    Assert.Equal("Demo Pharma 24-25", grid.Rows[0].Cells["Tally Company"].Value);
                    Assert.Equal(guid, grid.Rows[0].Cells["Tally Company GUID"].Value);
                }
            }
        }

        /// <summary>
        /// The export screen takes its screen lock, finds Tally running and then stops where it reads its
        /// encrypted XML templates (TallyXml\*.vxml, not in the tree), with export left disabled.
        /// </summary>
        [Fact]
        public void ExportScreenReachesTallyAndStopsAtTheMissingTemplates()
        {
            using (ToolsDatabase db = new ToolsDatabase())
            using (TallyServer tally = new TallyServer())
            {
                // the screen's "please wait" window, in the install's Bin as the host's build (the example's) lays it out
                ToolsDatabase.CopyProgramFile(db.InstallPath, "examples/TallyExample", "Bin/Calleria.ProcessWindow.exe");
                db.Execute("update tally_server_setting set tss_server='127.0.0.1', tss_port=" + tally.Port);
                using (TallyDataTransfer form = new TallyDataTransfer(1, "Demo Pharma"))
                {
                    List<string> messages = TallyServer.MessagesOf(() => form.Show());
                    Assert.Contains(tally.Requests, r => r.Contains("GET") && r.Contains("Server is Running"));
                    Assert.Single(messages);
                    Assert.Contains("TallyGroup.vxml", messages[0]);
                    Assert.False(((Button)ToolsDatabase.Field(form, "butExportToTally")).Enabled);
                }
            }
        }

        /// <summary>
        /// The group export (the export screen's group load, then its export of groups): a parent group not yet in Tally is
        /// created once, not sent again before each of its child groups.
        /// </summary>
        [Fact]
        public void GroupExportCreatesAParentGroupOnce()
        {
            using (ToolsDatabase db = new ToolsDatabase())
            using (TallyServer tally = new TallyServer("Demo Pharma 24-25"))
            {
                ToolsDatabase.CopyProgramFile(db.InstallPath, "examples/TallyExample", "Bin/Calleria.ProcessWindow.exe");
                db.Execute("update tally_server_setting set tss_server='127.0.0.1', tss_port=" + tally.Port);
                db.Execute("insert into group_master (gm_companyid, gm_groupcode, gm_groupname, gm_parentcode) values (1, 1, 'Trade Debtors', 0), (1, 2, 'Retail Debtors', 1), (1, 3, 'Wholesale Debtors', 1)");
                using (TallyDataTransfer form = new TallyDataTransfer(1, "Demo Pharma"))
                {
                    TallyServer.MessagesOf(() => form.Show());
                    TallyCommon.selectedCompanyId = "1";
                    TallyCommon.selectedFinancialYear = "2024";
                    TallyCommon.tallyConnectedCompany = TallyCommon.getCurrentCompanyName();
                    TallyCommon.tallyConnectedCompanyGUID = TallyCommon.getCurrentCompanyNameGUID();
                    TallyCommon.TallyGroupXML = "<ENVELOPE><HEADER><TALLYREQUEST>Import Data</TALLYREQUEST></HEADER><BODY><IMPORTDATA><REQUESTDESC><REPORTNAME>All Masters</REPORTNAME><STATICVARIABLES><SVCURRENTCOMPANY>TallyCompany</SVCURRENTCOMPANY>"
                        + "</STATICVARIABLES></REQUESTDESC><REQUESTDATA><TALLYMESSAGE><GROUP NAME=\"tgm_group_name\" ACTION=\"Create\"><PARENT>tgm_parent_group_name</PARENT></GROUP></TALLYMESSAGE></REQUESTDATA></IMPORTDATA></BODY></ENVELOPE>";
                    DataTable groups = SQLDT.dataTable("exec dbo.get_tally_group 1,'" + TallyCommon.tallyConnectedCompanyGUID + "','2024'", SQLConnection.getServerConnection(5000), 500);
                    groups.Columns.Add("ParentCreated", typeof(string));
                    groups.Columns.Add(new DataColumn("Transferred", typeof(bool)) { DefaultValue = false });
                    ToolsDatabase.SetField(form, "dtAccGrp", groups);
                    // no ledger to send, and the month's one voucher already sent
                    DataTable ledgers = new DataTable(), vouchers = new DataTable();
                    ledgers.Columns.Add("TallyStatus"); ledgers.Columns.Add("Transferred", typeof(bool));
                    vouchers.Columns.Add("TallyStatus"); vouchers.Columns.Add("Transferred", typeof(bool)); vouchers.Rows.Add("Success", false);
                    ToolsDatabase.SetField(form, "dtAccLedger", ledgers);
                    ToolsDatabase.SetField(form, "dtAccVoucherGroup", vouchers);
                    BackgroundWorker export = (BackgroundWorker)ToolsDatabase.Field(form, "bgWorker_Group");
                    ToolsDatabase.PostCompletionsToThisThread();
                    List<string> messages = TallyServer.MessagesOf(() =>
                    {
                        ToolsDatabase.Call(form, "loadAccountGroup");
                        ToolsDatabase.Call(form, "butExportToTally_Click", null, EventArgs.Empty);
                        while (export.IsBusy)
                        {
                            Application.DoEvents();
                        }
                    });
                    Assert.Single(messages);
                    Assert.Equal(3, db.Query("select trl_id from tally_responce_log where trl_type='group' and trl_responce_status=1").Rows.Count);
                    // the group view shows a child group's parent as not yet created
                    DataGridView view = (DataGridView)ToolsDatabase.Field(form, "dgv_GroupView");
                    Assert.Equal("New", view.Rows.Cast<DataGridViewRow>().Single(r => "Retail Debtors".Equals(r.Cells["tgm_group_name"].Value)).Cells["ParentCreated"].Value);
                }
                Thread.Sleep(1000);
                List<string> imports = tally.Requests.Where(r => r.Contains("<CREATED>")).ToList();
                Assert.Equal(3, imports.Count);
                Assert.All(imports, r => Assert.Contains("<CREATED>1</CREATED>", r));
            }
        }

        /// <summary>
        /// Past the templates: the export screen's data calls in its order, each read as the screen reads it: the
        /// groups (a primary group its own parent, every parent listed), the ledgers (group, parent group, opening balance,
        /// party details), the month's vouchers with an abstract voucher type's rows replaced by its day totals, and a
        /// voucher's lines, detailed as the voucher view asks and abstract as the post asks.
        /// </summary>
        [Fact]
        public void ExportScreenDataCallsListGroupsLedgersVouchersAndLines()
        {
            using (ToolsDatabase db = new ToolsDatabase())
            {
                db.Execute("insert into group_master (gm_companyid, gm_groupcode, gm_groupname, gm_parentcode) values (1, 1, 'Sundry Debtors', 0), (1, 2, 'Retail Debtors', 1), (1, 3, 'Sales Accounts', 0), (1, 4, 'Cash-in-Hand', 0)");
                db.Execute("insert into ledger_master (lm_companycode, lm_ledgercode, lm_ledgername, lm_groupcode, lm_place) values (1, 10, 'City Medicals', 2, 'Madurai'), (1, 11, 'Sales', 3, null), (1, 12, 'Cash', 4, null)");
                db.Execute("insert into vouchertype_master (vtm_prefix, vtm_name, vtm_tally_vchtype) values ('OP', 'Opening', 'Journal'), ('SA', 'Sales Bill', 'Sales'), ('RC', 'Receipt', 'Receipt')");
                db.Execute("insert into tally_abstract_voucher_type_setting (tavts_vtm_prefix, tavts_active) values ('SA', 1)");
                db.Execute("insert into voucher_detail (vcd_companycode, vcd_tranyear, vcd_vouchertype, vcd_voucherno, vcd_voucherdt, vcd_ledgercode, vcd_debit, vcd_credit, vcd_narration) values "
                    + "(1, '2024', 'OP', 1, '2024-04-01', 10, 500, 0, null), (1, '2024', 'SA', 1, '2024-05-02', 10, 1180, 0, null), (1, '2024', 'SA', 1, '2024-05-02', 11, 0, 1180, null), "
                    + "(1, '2024', 'SA', 2, '2024-05-02', 10, 200, 0, null), (1, '2024', 'SA', 2, '2024-05-02', 11, 0, 200, null), (1, '2024', 'RC', 1, '2024-05-03', 12, 700, 0, 'cash'), (1, '2024', 'RC', 1, '2024-05-03', 10, 0, 700, 'cash')");
                string connection = SQLConnection.getServerConnection(5000);

                DataTable groups = SQLDT.dataTable("exec dbo.get_tally_group 1,'tally-guid','2024'", connection, 500);
                Assert.All(new[] { "gm_groupcode", "gm_parentcode", "gm_trl_table_pk_value", "trl_responce_date", "trl_responce_data", "trl_xml_data" }, c => Assert.Contains(c, groups.Columns.Cast<DataColumn>().Select(d => d.ColumnName)));
                DataRow retail = groups.Select("tgm_group_name='Retail Debtors'")[0];
                Assert.Equal("Sundry Debtors", groups.Select("tgm_group_name='" + retail["tgm_parent_group_name"] + "'")[0]["tgm_parent_group_name"]);
                Assert.Equal("New", retail["TallyStatus"]);
                retail["trl_responce_status"] = "Modified";
                Assert.True(Convert.ToInt64(retail["gm_timestampvalue"].ToString()) > 0 && Convert.ToDateTime(retail["gm_tsdate"].ToString()).Year > 2000);

                DataTable ledgers = SQLDT.dataTable("exec dbo.get_tally_ledger 1,'tally-guid','2024'", connection, 500).Copy();
                DataRow party = ledgers.Select("lm_ledgername='City Medicals'")[0];
                Assert.Equal(new object[] { "Retail Debtors", "Sundry Debtors", 500m, "Madurai", "New", "New" }, new[] { party["tgm_group_name"], party["tgm_parent_group_name"], party["lm_openingbalance"], party["lm_place"], party["TallyStatus"], party["Group Pending"] });
                Assert.All(new[] { "lm_refcode", "cus_tinno", "lm_alternatecode", "lm_street", "lm_address", "lm_location", "lm_landmark", "lm_state", "lm_country", "lm_pin", "lm_email", "lm_mobile", "lm_ledgercode", "grouptallystatus", "lm_trl_table_pk_value", "lm_trl_responce_data", "trl_xml_data" }, c => Assert.True(ledgers.Columns.Contains(c), c));
                party["lm_trl_responce_status"] = "Failed";
                Assert.True(Convert.ToInt64(party["lm_timestampvalue"].ToString()) > 0 && Convert.ToDateTime(party["lm_tsDate"].ToString()).Year > 2000);

                DataTable vouchers = SQLDT.dataTable("exec dbo.get_tally_voucherGroup 5,2024,1,'tally-guid','2024'", connection, 5000);
                Assert.Equal(3, vouchers.Rows.Count);
                DataTable abstracts = SQLDT.dataTable("exec dbo.usp_tally_abstract_vouchergroup 5,2024,1,'tally-guid','2024'", connection, 5000);
                foreach (DataRow sales in vouchers.Select("vcd_vouchertype='SA'"))
                {
                    sales.Delete();
                }
                vouchers.AcceptChanges();
                vouchers.Merge(abstracts);
                Assert.Equal(2, vouchers.Rows.Count);
                DataRow receipt = vouchers.Select("isabstract=false")[0], day = vouchers.Select("isabstract=true")[0];
                Assert.Equal(new object[] { "RC", 1L, "Receipt", "Receipt", 700m, "cash", "New" }, new[] { receipt["vcd_vouchertype"], receipt["vcd_voucherno"], receipt["vtm_type"], receipt["vtm_tally_vchtype"], receipt["Total"], receipt["vcd_narration"], receipt["TallyStatus"] });
                Assert.Equal(new object[] { "Sales Bill", 1380m, new DateTime(2024, 5, 2) }, new[] { day["vtm_type"], day["Total"], day["vcd_voucherdt"] });
                Assert.StartsWith("VD-SA", day["vcd_trl_table_pk_value"].ToString());
                Assert.All(new[] { "companyid", "tranyear", "vcd_timestampvalue", "vcd_trl_responce_date", "vcd_trl_responce_data", "trl_xml_data" }, c => Assert.True(vouchers.Columns.Contains(c), c));
                receipt["vcd_trl_responce_status"] = "Success";

                DataTable lines = SQLDT.dataTable("exec dbo.get_tally_voucher '" + receipt["vcd_trl_table_pk_value"] + "',1,'2024'", connection, 500);
                Assert.Equal(new[] { "Cash 700.00 0.00", "City Medicals 0.00 700.00" }, lines.Select("", "tallypartyledgername").Select(r => r["tallypartyledgername"] + " " + r["vcd_debit"] + " " + r["vcd_credit"]));
                lines = SQLDT.dataTable("exec dbo.get_tally_voucher_abstract '" + day["vcd_trl_table_pk_value"] + "','1','2024'", connection, 500);
                Assert.Equal(new[] { "City Medicals 1380 0", "Sales 0 1380" }, lines.Select("", "tallypartyledgername").Select(r => r["tallypartyledgername"] + " " + Convert.ToDecimal(r["vcd_debit"].ToString()).ToString("0") + " " + Convert.ToDecimal(r["vcd_credit"].ToString()).ToString("0")));
            }
        }

        /// <summary>
        /// The export's log save (saveTallyResponceLogTable): the log rows as the screen's log query reads them, the ones
        /// it added sent to usp_tally_responce_log; sent again (the screen keeps them as changes), they update the logged
        /// row. The group then lists as Success, and as Modified once it changes.
        /// </summary>
        [Fact]
        public void ResponceLogSaveMarksTheGroupPostedThenModified()
        {
            using (ToolsDatabase db = new ToolsDatabase())
            {
                db.Execute("insert into group_master (gm_companyid, gm_groupcode, gm_groupname, gm_parentcode) values (1, 1, 'Sundry Debtors', 0)");
                string connection = SQLConnection.getServerConnection(500);
                DataRow group = SQLDT.dataTable("exec dbo.get_tally_group 1,'tally-guid','2024'", connection, 500).Rows[0];
                string query = (string)typeof(TallyDataTransfer).GetField("TallyResponceLogSelectQuery", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
                DataTable log = SQLDT.dataTable(query + " where trl_type='group' and trl_companyid=1 and trl_financial_year='2024' and trl_tally_guid='tally-guid'", connection, 500);
                foreach (DataColumn dc in log.Columns)
                {
                    dc.ReadOnly = false;
                }
                DataRow drIns = log.NewRow();
                drIns["trl_type"] = "group";
                drIns["trl_table_pk_value"] = group["gm_trl_table_pk_value"].ToString();
                drIns["trl_responce_data"] = "<CREATED>1</CREATED>";
                drIns["trl_responce_status"] = 1;
                drIns["trl_responce_date"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                drIns["trl_companyid"] = "1";
                drIns["trl_financial_year"] = "2024";
                drIns["trl_xml_data"] = "<ENVELOPE/>";
                drIns["trl_timestamp_value"] = Convert.ToInt64(group["gm_timestampvalue"].ToString());
                drIns["trl_transaction_date"] = Convert.ToDateTime(group["gm_tsdate"].ToString()).ToString("yyyy-MM-dd");
                drIns["trl_tally_guid"] = "tally-guid";
                drIns["trl_isabstract"] = 0;
                log.Rows.Add(drIns);
                for (int i = 0; i < 2; i++)
                {
                    List<object> parameters = new List<object> { log.GetChanges() };
                    SQLCMD.executeStoreProcedure(ref parameters, "usp_tally_responce_log", 500);
                }
                Assert.Single(db.Query("select trl_id from tally_responce_log").Rows);
                Assert.Equal("Success", SQLDT.dataTable("exec dbo.get_tally_group 1,'tally-guid','2024'", connection, 500).Rows[0]["TallyStatus"]);
                db.Execute("update group_master set gm_groupname = 'Sundry Debtors (Retail)'");
                Assert.Equal("Modified", SQLDT.dataTable("exec dbo.get_tally_group 1,'tally-guid','2024'", connection, 500).Rows[0]["TallyStatus"]);
            }
        }

        /// <summary>A reply of Tally's with a line error counts as a failed export, with the reply kept.</summary>
        [Fact]
        public void ExportRequestRejectedByTallyIsAFailure()
        {
            using (ToolsDatabase db = new ToolsDatabase())
            using (TallyServer tally = new TallyServer())
            {
                db.Execute("update tally_server_setting set tss_server='127.0.0.1', tss_port=" + tally.Port);
                string ledger = "<ENVELOPE><HEADER><TALLYREQUEST>Import Data</TALLYREQUEST></HEADER><BODY><IMPORTDATA><REQUESTDESC><REPORTNAME>All Masters</REPORTNAME>"
                    + "<STATICVARIABLES><SVCURRENTCOMPANY>Demo Pharma 24-25</SVCURRENTCOMPANY></STATICVARIABLES></REQUESTDESC><REQUESTDATA><TALLYMESSAGE>"
                    + "<LEDGER NAME=\"City Medicals\" ACTION=\"Create\"><PARENT>{0}</PARENT></LEDGER></TALLYMESSAGE></REQUESTDATA></IMPORTDATA></BODY></ENVELOPE>";
                string reply;
                Assert.False(TallyCommon.exportRequest(string.Format(ledger, "Retail Debtors"), out reply));
                Assert.Contains("<LINEERROR>", reply);
                Assert.True(TallyCommon.exportRequest(string.Format(ledger, "Sundry Debtors"), out reply));
                Assert.Contains("<CREATED>1</CREATED>", reply);
            }
        }
    }
}
