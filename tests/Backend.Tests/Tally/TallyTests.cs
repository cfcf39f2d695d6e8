using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Backend.Tests.Tools;
using Calleria.Tally;
using Xunit;

namespace Backend.Tests.Tally
{
    [Collection("Tally and purchase import")]
    public class TallyTests
    {
        /// <summary>
        /// D25: the server typed on the mapping screen is tried against Tally and saved.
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
        /// D25: the screen reads the company open in Tally (through the Tally ODBC driver), a company's year is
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
        /// D26: the export screen takes its screen lock, finds Tally running and then stops where it reads its
        /// encrypted XML templates (TallyXml\*.vxml, not in the tree), with export left disabled.
        /// </summary>
        [Fact]
        public void ExportScreenReachesTallyAndStopsAtTheMissingTemplates()
        {
            using (ToolsDatabase db = new ToolsDatabase())
            using (TallyServer tally = new TallyServer())
            {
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
