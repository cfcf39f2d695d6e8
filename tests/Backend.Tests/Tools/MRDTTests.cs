using System;
using System.Data;
using System.IO;
using System.Windows.Forms;
using Calleria.MRDT;
using Xunit;

namespace Backend.Tests.Tools
{
    // The tools' forms and GlobalVariables are process-wide: these tests run one after another.
    [Collection("Tools forms")]
    public class MRDTTests
    {
        [Fact]
        public void CompanySettingSavesTheDistributorCodeOfACompany()
        {
            using (ToolsDatabase db = new ToolsDatabase())
            {
                db.Execute("insert into company_master (cmp_id, cmp_name, cmp_activemode) values (1, 'Ravi Pharma', 1)");
                db.Execute("insert into mrdt_company_master (mcm_id, mcm_name, mcm_short_name, mcm_delimiter) values (3, 'Market Research Co', 'MRC', '|')");

                using (MRCompanySetting form = new MRCompanySetting(3))
                using (new ToolsDatabase.DialogCloser(form))
                {
                    form.Show();
                    DataGridView companies = (DataGridView)ToolsDatabase.Field(form, "dgv_CompanySetting");
                    Assert.Equal(1, companies.Rows.Count);
                    companies.Rows[0].Cells["mcmrc_dist_regcode"].Value = "TN-0042";

                    ToolsDatabase.Call(form, "but_Save_Click", null, null);
                }

                DataTable saved = db.Query("select mcmrc_mcm_id, mcmrc_companyid, mcmrc_dist_regcode from mrdt_company_map_register_code");
                Assert.Equal(1, saved.Rows.Count);
                Assert.Equal(3, saved.Rows[0]["mcmrc_mcm_id"]);
                Assert.Equal(1, saved.Rows[0]["mcmrc_companyid"]);
                Assert.Equal("TN-0042", saved.Rows[0]["mcmrc_dist_regcode"]);
            }
        }

        [Fact]
        public void ColumnSettingArrowKeyMovesWithoutChangingVisible()
        {
            using (ToolsDatabase db = new ToolsDatabase())
            {
                db.Execute("insert into mrdt_company_master (mcm_id, mcm_name, mcm_short_name, mcm_delimiter) values (3, 'Market Research Co', 'MRC', '|')");
                db.Execute("insert into mrdt_report_name (mrn_id, mrn_mcm_id, mrn_name) values (7, 3, 'Manufacturers')");
                db.Execute("insert into mrdt_report_section_head (mrsh_id, mrsh_mcm_id, mrsh_mrn_id, mrsh_section, mrsh_row_order) values (1, 3, 7, 'Mfr', 1)");
                db.Execute("insert into mrdt_report_section_detail (mrsd_id, mrsd_mcm_id, mrsd_mrsh_id, mrsd_caption, mrsd_fieldname_type, mrsd_visible, mrsd_col_order) values (1, 3, 1, 'Code', 'F', 1, 1)");

                using (MRDReportColumnSetting form = new MRDReportColumnSetting(3))
                using (new ToolsDatabase.DialogCloser(form))
                {
                    form.Show();
                    DataGridView columns = (DataGridView)ToolsDatabase.Field(form, "dgv_ColumnSetting");
                    ToolsDatabase.Call(form, "dgv_ColumnSetting_KeyDown", columns, new KeyEventArgs(Keys.Down));
                    Assert.True(Convert.ToBoolean(columns.Rows[0].Cells["Visible"].Value));
                }
            }
        }

        /// <summary>
        /// Generates the text report of manufacturer 11 (Cipla), one section run from sectionQuery with the given
        /// columns (each "caption, fieldname, length, datatype"), and returns the report file's path.
        /// </summary>
        private static string GenerateMfrReport(ToolsDatabase db, string sectionQuery, params string[] columns)
        {
            db.Execute("insert into company_master (cmp_id, cmp_name, cmp_activemode) values (1, 'Ravi Pharma', 1)");
            db.Execute("insert into financialyear_details (fyd_companyid, fyd_tranyear, fyd_startdate, fyd_enddate, fyd_isdefault) values (1, '2024-25', '2024-04-01', '2025-03-31', 1)");
            db.Execute("insert into mrdt_company_master (mcm_id, mcm_name, mcm_short_name, mcm_dorrezo_skew, mcm_delimiter, mcm_folder_name, mcm_from_to_date_format, mcm_with_zip) values (3, 'Market Research Co', 'MRC', 'MRC', '|', 'select ''MRC_#tranYear''', 'MM/yyyy', 1)");
            ToolsDatabase.CopyProgramFile(db.InstallPath, "017_Calleria/src/Calleria/MRDT", "Zip/7z.exe");
            db.Execute("insert into mrdt_key_word_setting (mkws_id, mkws_mcm_id, mkws_caption) values (1, 3, 'Manual Process ID')");
            db.Execute("insert into mrdt_company_map_register_code (mcmrc_mcm_id, mcmrc_companyid, mcmrc_dist_regcode) values (3, 1, 'TN-0042')");
            db.Execute("insert into mrdt_report_name (mrn_id, mrn_mcm_id, mrn_name, mrn_file_name_with_ext) values (7, 3, 'Manufacturers', 'select ''mfr.txt''')");
            db.Execute("insert into mrdt_report_section_head (mrsh_id, mrsh_mcm_id, mrsh_mrn_id, mrsh_section, mrsh_row_order, mrsh_execute_type, mrsh_execute_name) values (1, 3, 7, 'Mfr', 1, 'uvw', '" + sectionQuery + "')");
            for (int i = 0; i < columns.Length; i++)
            {
                string[] c = columns[i].Split(new[] { ", " }, StringSplitOptions.None);
                db.Execute("insert into mrdt_report_section_detail (mrsd_id, mrsd_mcm_id, mrsd_mrsh_id, mrsd_caption, mrsd_fieldname, mrsd_fieldname_type, mrsd_length, mrsd_datatype, mrsd_col_order) values (" + (i + 1) + ", 3, 1, '" + c[0] + "', '" + c[1] + "', 'F', '" + c[2] + "', '" + c[3] + "', " + (i + 1) + ")");
            }
            db.Execute("insert into mfr_master (mfr_code, mfr_name) values (11, 'Cipla')");
            db.Execute("insert into product_master (prod_code, prod_name, prod_mfrcode) values (101, 'Paracetamol', 11)");

            // As Program.Main does before the form opens: the licence's ASA check, which also sets the thread's
            // short date pattern to dd/MM/yyyy that the form's date handling reads.
            System.Globalization.CultureInfo culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            Assert.False(Calleria.Activation.LicenseVerification.ASALicenseValidate(false, false).Expiry);
            using (MRDT form = new MRDT(3))
            using (new ToolsDatabase.DialogCloser(form))
            {
                form.Show();
                // Generation needs the MR company's add-on in the licence (the CRM licence server refuses
                // here) and manufacturer selection the application login: the test is behind both.
                ((DataRowView)((ComboBox)ToolsDatabase.Field(form, "cb_MRName")).SelectedItem)["Activated"] = true;
                ToolsDatabase.SetField(form, "AppLoginLoginStatus", true);
                ((DateTimePicker)ToolsDatabase.Field(form, "dtp_FromDate")).Value = new DateTime(2024, 6, 15);
                ((ListView)ToolsDatabase.Field(form, "lv_MfrList")).Items[0].Checked = true;
                ((DataGridView)ToolsDatabase.Field(form, "dgv_ReportList")).Rows[0].Cells["status"].Value = true;

                ToolsDatabase.Call(form, "generateFile", ProcessType.text);
            }

            System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            return Path.Combine(db.InstallPath, "MRDT_Data", "MRC", "TN-0042", "MRC_2024-25", "mfr.txt");
        }

        [Fact]
        public void GenerateWritesTheReportFileOfTheSelectedManufacturers()
        {
            using (ToolsDatabase db = new ToolsDatabase())
            {
                string file = GenerateMfrReport(db, "select mfr_code, mfr_name from mfr_master order by mfr_code", "Code, mfr_code, 10, S", "Name, mfr_name, 50, S");
                Assert.True(File.Exists(file));
                Assert.Contains("11|Cipla", File.ReadAllText(file));
                Assert.True(File.Exists(Path.Combine(db.InstallPath, "MRDT_Data", "MRC", "MRC_2024-25.zip")));
            }
        }

        [Fact]
        public void GenerateKeepsTheDecimalsOfANumericColumn()
        {
            using (ToolsDatabase db = new ToolsDatabase())
            {
                // length "10,2": ten digits with two decimals
                string file = GenerateMfrReport(db, "select mfr_code, 0 as zero, 0.5 as half, 12.5 as rate from mfr_master", "Code, mfr_code, 10, S", "Zero, zero, 10,2, N", "Half, half, 10,2, N", "Rate, rate, 10,2, N");
                Assert.Contains("11|0.00|0.50|12.50", File.ReadAllText(file));
            }
        }
    }
}
