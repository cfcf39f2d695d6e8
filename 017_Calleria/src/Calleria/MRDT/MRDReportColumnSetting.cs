/*
 * Lets a user pick a company and one of its reports, lists that report's section-detail columns in
 * a grid, and writes edits back to mrdt_report_section_detail. A double-click or the Space key
 * flips a column's Visible flag. Choosing a company reloads the report list, and choosing a report
 * reloads the grid. The constructor starts this chain by selecting the first company. The loaded
 * rows sit in the static dtRptDtl, which the save handler reads. The static cbLoading flag keeps
 * the combo handlers quiet while their lists are being rebound.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Calleria.Tools.Common;

namespace Calleria.MRDT
{
    public partial class MRDReportColumnSetting : Form
    {
        /// <summary>
        /// Set while a combo's DataSource is being replaced, so the SelectedIndexChanged events
        /// raised by rebinding return at once instead of querying against a half-bound list.
        /// </summary>
        private static Boolean cbLoading = false;
        /// <summary>
        /// Static, so once any save succeeds it stays true for every later instance of this form as
        /// well.
        /// </summary>
        private static Boolean _settingChanged = false;
        /// <summary>
        /// Rows shown in the grid. Null when the chosen company has no reports or the report has no
        /// section heads, and the save handler then reports no changes.
        /// </summary>
        private static DataTable dtRptDtl;

        public Boolean settingChanged
        {
            get { return _settingChanged; }
            set { _settingChanged = value; }
        }

        /// <summary>
        /// An MRC_ID above zero limits the company list to that one id; zero or less lists every
        /// company.
        /// </summary>
        public MRDReportColumnSetting(int MRC_ID)
        {
            InitializeComponent();
            try
            {
                cbLoading = true;
                String strSQL = "select mcm_id, mcm_name, mcm_short_name, mcm_dorrezo_skew, mcm_delimiter, mcm_folder_name, mcm_with_zip, mcm_ts_date " +
                                "from mrdt_company_master";
                if (MRC_ID > 0) { strSQL += " where mcm_id=" + MRC_ID; }

                DataTable dt = SQLDT.dataTable(strSQL, SQLConnection.getServerConnection(500, ""), 500);
                cb_CompanyName.DataSource = dt;
                cb_CompanyName.DisplayMember = "mcm_name";
                cb_CompanyName.ValueMember = "mcm_id";
                cbLoading = false;

                // Rebinding already leaves index 0 selected, and assigning the same index raises
                // no event, so the handler is called directly to load the reports. With no company
                // rows this assignment throws, and the catch shows the message.
                cb_CompanyName.SelectedIndex = 0;
                cb_CompanyName_SelectedIndexChanged(cb_CompanyName, new EventArgs());

                // Sizes the two label-combo pairs once at start, before any real resize happens.
                spc_Main_Resize(spc_Main, new EventArgs());
            }
            catch (Exception e) { MessageBox.Show(e.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void cb_CompanyName_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbLoading) { return; }
            // SelectedItem is a DataRowView because the combo is bound to a DataTable.
            DataRowView dataRow = (DataRowView)cb_CompanyName.SelectedItem;
            int CompanyId = Convert.ToInt32(dataRow["mcm_id"].ToString());

            cbLoading = true;
            DataTable dt = SQLDT.dataTable("select mrn_id, mrn_mcm_id, mrn_name from mrdt_report_name where mrn_mcm_id="+CompanyId, SQLConnection.getServerConnection(500, ""), 500);
            cb_ReportName.DataSource = dt;
            cb_ReportName.DisplayMember = "mrn_name";
            cb_ReportName.ValueMember = "mrn_id";
            cbLoading = false;

            // Clearing dtRptDtl here keeps the save button from writing rows loaded for the
            // previously selected company.
            if (dt.Rows.Count == 0) { dgv_ColumnSetting.DataSource = null; dtRptDtl = null; return; }
            cb_ReportName.SelectedIndex = 0;
            cb_ReportName_SelectedIndexChanged(cb_ReportName, new EventArgs());
        }

        private void cb_ReportName_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cbLoading) { return; }
            loadReportColumnDetails();
        }

        /// <summary>
        /// Joins the section head ids into a list for the IN clause, e.g. heads 4, 7 and 9 give
        /// "4,7,9". With no heads it clears the grid and dtRptDtl and returns early.
        /// </summary>
        private void loadReportColumnDetails()
        {
            try
            {
                DataRowView dataRow1 = (DataRowView)cb_CompanyName.SelectedItem;
                DataRowView dataRow2 = (DataRowView)cb_ReportName.SelectedItem;
                int CompanyId = Convert.ToInt32(dataRow1["mcm_id"].ToString());
                int ReportId = Convert.ToInt32(dataRow2["mrn_id"].ToString());

                // Section heads come back in mrsh_row_order; their ids feed the IN list of the
                // detail query below.
                DataTable dtRptHead = SQLDT.dataTable("select mrsh_id, mrsh_mcm_id, mrsh_section, mrsh_row_order, mrsh_execute_type, mrsh_execute_name, mrsh_arg_name_for_code_variable from mrdt_report_section_head " +
                                                        "where mrsh_mcm_id=" + CompanyId + " and mrsh_mrn_id=" + ReportId + " order by mrsh_row_order", SQLConnection.getServerConnection(500, ""), 500);
                String header_id = "";
                foreach (DataRow dr in dtRptHead.Rows)
                {
                    if (header_id.Length > 0) { header_id += ","; }
                    header_id += dr["mrsh_id"].ToString();
                }

                if (header_id.Equals("")) { dgv_ColumnSetting.DataSource = null; dtRptDtl = null; return; }

                // Column Type is decoded from mrsd_fieldname_type: Q gives Query, C gives Caption,
                // F gives Field, and anything else gives None. Rows are ordered by head, then by
                // mrsd_col_order.
                dtRptDtl = SQLDT.dataTable("select mrsd_caption as [Column Name], " +
                                            "case when mrsd_fieldname_type='Q' then 'Query' else case when mrsd_fieldname_type='C' then 'Caption' else case when mrsd_fieldname_type='F' then 'Field' else 'None' end end end as [Column Type], " +
                                            "mrsd_visible as Visible, mrsd_xml_json_key_name, mrsd_id, mrsd_mcm_id, mrsd_mrsh_id " +
                                            "from mrdt_report_section_detail where mrsd_mcm_id=" + CompanyId + 
                                            " and mrsd_mrsh_id in (" + header_id + ") order by mrsd_mrsh_id, mrsd_col_order", SQLConnection.getServerConnection(500, ""), 500);

                dgv_ColumnSetting.DataSource = dtRptDtl;
                foreach (DataGridViewColumn dgc in dgv_ColumnSetting.Columns)
                {
                    // Sorting is turned off so the grid keeps the head and column order from the
                    // query.
                    dgc.SortMode = DataGridViewColumnSortMode.NotSortable;
                    // This is a substring test against the text. The three id columns and the
                    // key-name column are hidden, while Column Name, Column Type and Visible stay
                    // shown.
                    if ("mrsd_id, mrsd_mcm_id, mrsd_mrsh_id, mrsd_xml_json_key_name".Contains(dgc.Name))
                    { dgc.Visible = false; }
                }

                dgv_ColumnSetting.Columns["Column Name"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                dgv_ColumnSetting.Columns["Column Type"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                dgv_ColumnSetting.Columns["Visible"].Width = 60;
            }
            catch (Exception e) { MessageBox.Show(e.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void but_Close_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void but_SaveSetting_Click(object sender, EventArgs e)
        {
            try
            {
                // GetChanges returns null when no row has been modified. An untouched grid and a
                // form with no loaded report therefore both end in the No changes message.
                DataTable dtChanges = dtRptDtl == null ? null : dtRptDtl.GetChanges();
                if (dtChanges != null)
                {
                    System.Data.SqlClient.SqlConnection strConnection = new System.Data.SqlClient.SqlConnection(SQLConnection.getServerConnection(500, ""));
                    strConnection.Open();
                    System.Data.SqlClient.SqlDataAdapter dataAdapter = new System.Data.SqlClient.SqlDataAdapter();
                    // The where 1=0 select returns no rows. It gives SqlCommandBuilder the column
                    // list it builds the UPDATE from, so the Fill below adds nothing to dtRptDtl.
                    dataAdapter.SelectCommand = new System.Data.SqlClient.SqlCommand("select mrsd_caption as [Column Name], " +
                                                "case when mrsd_fieldname_type='Q' then 'Query' else case when mrsd_fieldname_type='C' then 'Caption' else case when mrsd_fieldname_type='F' then 'Field' else 'None' end end end as [Column Type], " +
                                                "mrsd_visible as Visible, mrsd_xml_json_key_name, mrsd_id, mrsd_mcm_id, mrsd_mrsh_id from mrdt_report_section_detail where 1=0", strConnection);
                    System.Data.SqlClient.SqlCommandBuilder cmdBuilder = new System.Data.SqlClient.SqlCommandBuilder(dataAdapter);
                    dataAdapter.Fill(dtRptDtl);
                    dataAdapter.UpdateCommand = cmdBuilder.GetUpdateCommand();
                    // Update sends rows whose state is Modified. AcceptChanges then marks them
                    // unchanged, so pressing save again reports no changes.
                    dataAdapter.Update(dtRptDtl);
                    dtRptDtl.AcceptChanges();
                    dataAdapter.Dispose(); cmdBuilder.Dispose(); strConnection.Dispose(); dtRptDtl.Dispose();
                    settingChanged = true;
                    MessageBox.Show("Setting Saved.", aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                }
                else
                { MessageBox.Show("No changes.", aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Information); }
            }
            catch (Exception e2) { MessageBox.Show(e2.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error); }
        }

        private void spc_Main_Resize(object sender, EventArgs e)
        {
            SplitContainer sc = (SplitContainer)sender;
            // Each pair gets half of the panel's width. For 794 pixels that is 397 each, and
            // integer division drops any odd pixel.
            spc_Company_Label.Width = sc.Width / 2;
            spc_ReportList_Label.Width = sc.Width / 2;
        }

        private void dgv_ColumnSetting_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            ReportListStatusChanged();
        }

        private void dgv_ColumnSetting_KeyDown(object sender, KeyEventArgs e)
        {
            // Space toggles the current row, the same as a double-click.
            if (e.KeyCode.Equals(Keys.Space))
            {
                ReportListStatusChanged();
            }
        }

        /// <summary>
        /// Called for every double-click and every Space press, so each one flips Visible once. The
        /// value is parsed from its text, "True" or "False".
        /// </summary>
        private void ReportListStatusChanged()
        {
            // CurrentRow is null when the grid is empty or unbound.
            if (dgv_ColumnSetting.CurrentRow == null) { return; }
            if (Convert.ToBoolean(dgv_ColumnSetting.CurrentRow.Cells["Visible"].Value.ToString()))
                dgv_ColumnSetting.CurrentRow.Cells["Visible"].Value = false;
            else
                dgv_ColumnSetting.CurrentRow.Cells["Visible"].Value = true;
        }
    }
}
