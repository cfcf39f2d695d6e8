/*
 * Lets the user connect to a Tally server, see which company is open there, and link each local
 * company and financial year to it. When the form is shown, companyLoad reads the stored server
 * setting and builds a one-row grid holding the current Tally company name and GUID.
 * loadCompayMapping then fills a second grid with one row per company and financial year, showing
 * any existing mapping. The Connect button tests the server, saves the setting and reloads
 * everything. The grid buttons insert, update or delete mapping rows and then rebuild the grid,
 * using the one-row grid as the source of the Tally company.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using GarreDor.Common;
using Calleria.Tools.Common;

namespace Calleria.Tally
{
    public partial class TallyCompany : Form
    {
        public TallyCompany()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Disables the button while cleanup runs so the click cannot be repeated, and re-enables
        /// it in finally whether or not cleanup succeeded.
        /// </summary>
        private void butClose_Click(object sender, EventArgs e)
        {
            try
            {
                butClose.Enabled = false;
                // Runs before Close, so if deleteUnusedTallyGUID throws, Close is skipped, the
                // form stays open and the error is shown.
                TallyCommon.deleteUnusedTallyGUID();
                this.Close();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                butClose.Enabled = true;
            }
        }

        private void butConnectTally_Click(object sender, EventArgs e)
        {
            try
            {
                string connectionMessage = "";
                // Convert.ToInt32 throws on non-numeric port text; the catch below shows that
                // error. When the server cannot be reached, connectionMessage is shown and nothing
                // is stored.
                if(!TallyCommon.connectionRequest(txtTallyServer.Text, Convert.ToInt32(txtTallyPort.Text), out connectionMessage))
                {
                    MessageBox.Show(connectionMessage, "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    return;
                }

                #region "store server setting"
                    // tally_server_setting is used as a single row: insert when no server value is
                    // found, otherwise an update with no where clause, which changes every row.
                    // The server text has its quotes doubled; the port text goes into the SQL
                    // unquoted and has already passed Convert.ToInt32 above.
                    string tallyServer = SQLCMD.getFieldValue("select tss_server from tally_server_setting",
                        SQLConnection.getServerConnection());
                    if(tallyServer.Equals(""))
                    {
                        SQLCMD.executeNonQuery("insert into tally_server_setting(tss_server,tss_port,tss_createddate) values('" + this.txtTallyServer.Text.Replace("'", "''") + "'," + this.txtTallyPort.Text + ",getdate())",
                        SQLConnection.getServerConnection());
                    }
                    else
                    {
                        SQLCMD.executeNonQuery("update tally_server_setting set tss_createddate=getdate(), tss_server='" + this.txtTallyServer.Text.Replace("'", "''") + "', tss_port=" + this.txtTallyPort.Text,
                        SQLConnection.getServerConnection());
                    }
                #endregion

                // Reads the setting just saved back into the text boxes and rebuilds both grids
                // with the newly reachable server.
                companyLoad();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void companyLoad()
        {
            int timeOut = 0;
            string serverName = "";
            // The second out value fills the port box. An empty server falls back to localhost and
            // zero falls back to 9000, the same values the designer puts in the text boxes.
            TallyCommon.getTallyServerSetting(out serverName, out timeOut);

            if(serverName.Equals(""))
            {
                serverName = "localhost";
            }
            if(timeOut.Equals(0))
            {
                timeOut = 9000;
            }

            // Refreshes dtTally_Abstract_Voucher_Type, then colours the button by its row count: 0
            // rows keeps the default colours, 4 rows gives green, and any other count, such as 2,
            // gives yellow-green. Text turns white whenever there is at least one row. The
            // settings click handler repeats this rule, so change both together.
            TallyCommon.setTally_Abstract_Voucher_Type();
            this.but_Setting_For_Abstract_Voucher_Export_To_Tally.BackColor =
                    TallyCommon.dtTally_Abstract_Voucher_Type.Rows.Count.Equals(0) ? Control.DefaultBackColor :
                        TallyCommon.dtTally_Abstract_Voucher_Type.Rows.Count.Equals(4) ? Color.Green : Color.YellowGreen;

            this.but_Setting_For_Abstract_Voucher_Export_To_Tally.ForeColor =
                    TallyCommon.dtTally_Abstract_Voucher_Type.Rows.Count > 0 ? Color.White : Control.DefaultForeColor;

            this.txtTallyServer.Text = serverName;
            this.txtTallyPort.Text = timeOut.ToString();

            #region "Load Current Tally Company"

            // Clears the data source, rows and columns before building, so repeated calls (Shown,
            // then Connect) do not stack duplicate columns.
            this.dgv_TallyCompany.DataSource = null;
            this.dgv_TallyCompany.Rows.Clear();
            this.dgv_TallyCompany.Columns.Clear();

            dgv_TallyCompany.DefaultCellStyle.WrapMode = DataGridViewTriState.True;

            // Four unnamed-header columns form two caption/value pairs, "Tally Company" then its
            // name and "GUID" then its value, so the single row reads like a label line.
            DataGridViewTextBoxColumn tallyCmpNameCaption = new DataGridViewTextBoxColumn();
            tallyCmpNameCaption.Name = "TallyCmpCaption";
            tallyCmpNameCaption.Width = 70;
            tallyCmpNameCaption.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleLeft;
            this.dgv_TallyCompany.Columns.Add(tallyCmpNameCaption);

            DataGridViewTextBoxColumn tallyCmpName = new DataGridViewTextBoxColumn();
            tallyCmpName.Name = "TallyCmpName";
            tallyCmpName.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.dgv_TallyCompany.Columns.Add(tallyCmpName);

            DataGridViewTextBoxColumn tallyCmpGUIDCaption = new DataGridViewTextBoxColumn();
            tallyCmpGUIDCaption.Name = "TallyCmpGUIDCaption";
            tallyCmpGUIDCaption.Width = 40;
            tallyCmpGUIDCaption.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            this.dgv_TallyCompany.Columns.Add(tallyCmpGUIDCaption);

            DataGridViewTextBoxColumn tallyCmpGUID = new DataGridViewTextBoxColumn();
            tallyCmpGUID.Name = "TallyCmpGUID";
            tallyCmpGUID.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.dgv_TallyCompany.Columns.Add(tallyCmpGUID);

            this.dgv_TallyCompany.ColumnHeadersVisible = false;
            this.dgv_TallyCompany.RowHeadersVisible = false;
            this.dgv_TallyCompany.ReadOnly = true;
            this.dgv_TallyCompany.AllowUserToAddRows = false;
            this.dgv_TallyCompany.AllowUserToDeleteRows = false;
            this.dgv_TallyCompany.AllowUserToOrderColumns = false;
            this.dgv_TallyCompany.AllowUserToResizeColumns = false;
            this.dgv_TallyCompany.AllowUserToResizeRows = false;
            this.dgv_TallyCompany.RowTemplate.Height = 50;

            // Exactly one row is added. dgv_Company_CellClick reads Rows[0] as the current Tally
            // company. Its value cells start as "" so that a failed lookup leaves an empty GUID,
            // which the click handler treats as not loaded.
            int rowIndex = this.dgv_TallyCompany.Rows.Add();
            this.dgv_TallyCompany.Rows[rowIndex].Cells["TallyCmpCaption"].Value = "Tally Company";
            this.dgv_TallyCompany.Rows[rowIndex].Cells["TallyCmpName"].Value = "";
            this.dgv_TallyCompany.Rows[rowIndex].Cells["TallyCmpGUIDCaption"].Value = "GUID";
            this.dgv_TallyCompany.Rows[rowIndex].Cells["TallyCmpGUID"].Value = "";

            // Errors are swallowed so the form still works when Tally cannot be reached; the name
            // and GUID cells then keep "".
            try
            {
                this.dgv_TallyCompany.Rows[0].Cells["TallyCmpName"].Value = TallyCommon.getCurrentCompanyName();
                this.dgv_TallyCompany.Rows[0].Cells["TallyCmpGUID"].Value = TallyCommon.getCurrentCompanyNameGUID();
            }
            catch
            {
            }
            #endregion

            loadCompayMapping();
        }

        /// <summary>
        /// The query returns one row per company and financial year in financialyear_details for
        /// the current archive database name, left-joined to any mapping. When there is no mapping,
        /// year and company id fall back to their source values, tcm_id becomes 0, and the Tally
        /// fields become "". tallyposted comes from status-1 log rows that match the mapped GUID,
        /// company and year. The inner group by collapses repeated log entries so they cannot
        /// multiply company rows.
        /// </summary>
        private void loadCompayMapping()
        {
            #region "Load Calleria Company"
            DataTable dtbl = SQLDT.dataTable(
@"select case when isnull(tcm_financial_year,'')='' then fyd.fyd_tranyear else tcm_financial_year end as [Financial Year], cmp_name as [Company],
isnull(tcm_tally_company_name,'') as [Tally Company], isnull(tcm_tally_company_guid,'') as [Tally Company GUID], case when isnull(tcm_cmp_id,0)=0 then cmp_id else tcm_cmp_id end as [Company ID], isnull(tcm_id,0) as tcm_id,
isnull(trl.trl_responce_status,0) as tallyposted
from company_master as cm inner join financialyear_details as fyd on fyd.fyd_companyid = cm.cmp_id
left join tally_company_mapping as tcm on tcm.tcm_cmp_id=cm.cmp_id and tcm.tcm_financial_year=fyd.fyd_tranyear
left join (select trl_responce_status, trl_tally_guid, trl_companyid, trl_financial_year from tally_responce_log where trl_responce_status=1 group by trl_responce_status, trl_tally_guid, trl_companyid, trl_financial_year) as trl
on trl.trl_tally_guid=tcm.tcm_tally_company_guid and trl.trl_companyid=cm.cmp_id and trl.trl_financial_year=fyd.fyd_tranyear
where isnull(fyd_archive_database,'')='"+ GlobalVariables.archiveDatabaseName.Trim().Replace("'", "''") +"'",
 SQLConnection.getServerConnection());

            // Clears any earlier binding and columns before rebinding the fresh table, including
            // the two button columns added below.
            dgv_Company.DataSource = null;
            dgv_Company.Rows.Clear();
            dgv_Company.Columns.Clear();

            dgv_Company.DataSource = dtbl;
            // The grid as a whole stays editable, but each bound data column is made read-only
            // below, so no mapping value can be typed in place.
            dgv_Company.ReadOnly = false;
            dgv_Company.RowHeadersVisible = false;
            dgv_Company.AllowUserToAddRows = false;
            dgv_Company.AllowUserToDeleteRows = false;
            dgv_Company.AllowUserToOrderColumns = false;
            dgv_Company.AllowUserToResizeColumns = false;
            dgv_Company.AllowUserToResizeRows = false;
            dgv_Company.RowTemplate.Height = 40;
            dgv_Company.DefaultCellStyle.WrapMode = DataGridViewTriState.True;

            this.dgv_Company.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            this.dgv_Company.Columns["Financial Year"].Width = 90;
            this.dgv_Company.Columns["Financial Year"].SortMode = DataGridViewColumnSortMode.NotSortable;
            this.dgv_Company.Columns["Financial Year"].ReadOnly = true;
            this.dgv_Company.Columns["Company"].Width = 150;
            this.dgv_Company.Columns["Company"].SortMode = DataGridViewColumnSortMode.NotSortable;
            this.dgv_Company.Columns["Company"].ReadOnly = true;
            this.dgv_Company.Columns["Tally Company"].Width = 150;
            this.dgv_Company.Columns["Tally Company"].SortMode = DataGridViewColumnSortMode.NotSortable;
            this.dgv_Company.Columns["Tally Company"].ReadOnly = true;
            this.dgv_Company.Columns["Tally Company GUID"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            this.dgv_Company.Columns["Tally Company GUID"].SortMode = DataGridViewColumnSortMode.NotSortable;
            this.dgv_Company.Columns["Tally Company GUID"].ReadOnly = true;

            // Button columns come after the bound columns. Their Name values, LoadCompany and
            // DeleteCompany, are what the mouse-enter and click handlers match on.
            // UseColumnTextForButtonValue shows the same caption in every row.
            DataGridViewButtonColumn costCenterColumn = new DataGridViewButtonColumn();
            costCenterColumn.Name = "LoadCompany";
            costCenterColumn.HeaderText = "";
            costCenterColumn.HeaderCell.Value = "";
            costCenterColumn.Text = "Set Current Company";
            costCenterColumn.Width = 100;
            costCenterColumn.UseColumnTextForButtonValue = true;
            dgv_Company.Columns.Add(costCenterColumn);

            costCenterColumn = new DataGridViewButtonColumn();
            costCenterColumn.Name = "DeleteCompany";
            costCenterColumn.HeaderText = "";
            costCenterColumn.HeaderCell.Value = "";
            costCenterColumn.Text = "Delete";
            costCenterColumn.Width = 70;
            costCenterColumn.UseColumnTextForButtonValue = true;
            dgv_Company.Columns.Add(costCenterColumn);

            // These columns are hidden but still hold the ids and the posted flag that
            // dgv_Company_CellClick reads from the clicked row.
            dgv_Company.Columns["Company ID"].Visible = false;
            dgv_Company.Columns["tcm_id"].Visible = false;
            dgv_Company.Columns["tallyposted"].Visible = false;
            #endregion
        }

        /// <summary>
        /// Shows a hand cursor only over the two button columns. Header cells, which have a
        /// negative index, and all other cells reset it to the default.
        /// </summary>
        private void dgv_Company_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dgv = sender as DataGridView;

            if (e.ColumnIndex < 0 || e.RowIndex < 0)
            {
                dgv.Cursor = Cursors.Default;
                return;
            }

            if (dgv.Columns[e.ColumnIndex].Name.Equals("LoadCompany") || dgv.Columns[e.ColumnIndex].Name.Equals("DeleteCompany"))
            {
                dgv.Cursor = Cursors.Hand;
            }
            else
            {
                dgv.Cursor = Cursors.Default;
            }

        }

        private void dgv_Company_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks arrive with a -1 row or column index and are ignored.
            if (e.ColumnIndex < 0 || e.RowIndex < 0)
            {
                return;
            }
            // Both buttons, Delete included, require a GUID in the one-row Tally grid. It is empty
            // whenever the current company lookup failed.
            if (dgv_TallyCompany.Rows[0].Cells["TallyCmpGUID"].Value.ToString().Equals(""))
            {
                MessageBox.Show("Tally Company Information Not Loaded." + Environment.NewLine + "Please open and select the a company in Tally.",
                    "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            DataGridView dgv = sender as DataGridView;

            // Declared before the try blocks so the catch can put tallyCompany and tallyGUID into
            // its messages.
            string tallyCompany = "", tallyGUID = "", financialYear = "", cmp_id = "";
            int tcm_id = 0;
            bool tallyposted = false;

            if (dgv.Columns[e.ColumnIndex].Name.Equals("DeleteCompany"))
            {
                try
                {
                    tallyCompany = dgv.Rows[e.RowIndex].Cells["Tally Company"].Value.ToString();
                    tallyGUID = dgv.Rows[e.RowIndex].Cells["Tally Company GUID"].Value.ToString();
                    tcm_id = Convert.ToInt32(dgv.Rows[e.RowIndex].Cells["tcm_id"].Value.ToString());
                    cmp_id = dgv.Rows[e.RowIndex].Cells["Company ID"].Value.ToString();
                    financialYear = dgv.Rows[e.RowIndex].Cells["Financial Year"].Value.ToString();
                    // A mapping whose data has already been posted cannot be removed. The user is
                    // told to create and map a new Tally company instead.
                    tallyposted= Convert.ToBoolean( dgv.Rows[e.RowIndex].Cells["tallyposted"].Value.ToString());
                    if (tallyposted)
                    {
                        MessageBox.Show("Already data post to Tally.ERP 9." + Environment.NewLine + "Please create new company in tally then map new company.", "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Information);
                        return;
                    }

                    // A tcm_id of 0 is the query's marker for an unmapped row, so there is nothing
                    // to delete. Otherwise the row is deleted and the grid rebuilt.
                    if (tcm_id > 0)
                    {
                        string query = "delete from tally_company_mapping where tcm_id=" + tcm_id;
                        SQLCMD.executeNonQuery(query, SQLConnection.getServerConnection());
                        loadCompayMapping();
                    }
                    else if (tcm_id.Equals(0))
                    {
                        MessageBox.Show("Company not mapped", "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Information);

                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message, "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }
            else if (dgv.Columns[e.ColumnIndex].Name.Equals("LoadCompany"))
            {
                try
                {
                    // Name and GUID come from the one-row Tally grid, not from the clicked row, so
                    // the clicked company and year are linked to whichever company is currently
                    // open in Tally.
                    tallyCompany = dgv_TallyCompany.Rows[0].Cells["TallyCmpName"].Value.ToString();
                    tallyGUID = dgv_TallyCompany.Rows[0].Cells["TallyCmpGUID"].Value.ToString();
                    tcm_id = Convert.ToInt32(dgv.Rows[e.RowIndex].Cells["tcm_id"].Value.ToString());
                    cmp_id = dgv.Rows[e.RowIndex].Cells["Company ID"].Value.ToString();
                    financialYear = dgv.Rows[e.RowIndex].Cells["Financial Year"].Value.ToString();
                    tallyposted = Convert.ToBoolean(dgv.Rows[e.RowIndex].Cells["tallyposted"].Value.ToString());

                    string query = "";
                    // An unmapped row (tcm_id 0) gets a new mapping. An existing one only has its
                    // Tally name, GUID and date replaced, keeping its company and year.
                    if (tcm_id.Equals(0))
                    {
                        query =
                            "insert into tally_company_mapping(tcm_financial_year,tcm_cmp_id, tcm_tally_company_name, tcm_tally_company_guid, tcm_createddate) values('" + financialYear.Replace("'", "''") + "'," + cmp_id + ",'" + tallyCompany.Replace("'", "''") + "','" + tallyGUID.Replace("'", "''") + "', getdate())";

                    }
                    else
                    {
                        query =
                          "update tally_company_mapping set tcm_tally_company_name='" + tallyCompany.Replace("'", "''") + "', tcm_tally_company_guid='" + tallyGUID.Replace("'", "''") + "', tcm_createddate= getdate() where tcm_id=" + tcm_id;

                    }

                    SQLCMD.executeNonQuery(query, SQLConnection.getServerConnection());
                    loadCompayMapping();
                }
                catch (Exception ex)
                {
                    // Matches constraint names in the error text to turn duplicate-name or
                    // duplicate-GUID violations into readable messages. Any other error is shown
                    // as is.
                    if (ex.Message.ToLower().Contains("uc_tcm_tally_company_name"))
                    {
                        MessageBox.Show("Tally Company Name " + tallyCompany + " Already Mapped.",
                            "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else if (ex.Message.ToLower().Contains("uc_tcm_tally_company_guid"))
                    {
                        MessageBox.Show("Tally Company GUID " + tallyGUID + " Already Mapped.",
                            "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else
                    {
                        MessageBox.Show(ex.Message, "Calleria Soft", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
        }

        /// <summary>
        /// Loads both grids after the form is first displayed, reusing the stored server setting.
        /// </summary>
        private void TallyCompany_Shown(object sender, EventArgs e)
        {
            companyLoad();
            loadCompayMapping();
        }

        /// <summary>
        /// Every resize sets the size back to 907 by 535, so the form keeps one fixed size.
        /// </summary>
        private void TallyCompany_Resize(object sender, EventArgs e)
        {
            this.Width = 907;
            this.Height = 535;
        }

        /// <summary>
        /// Opens the settings dialog modally. After it closes, the button is recoloured with the
        /// same row-count rule as companyLoad, so settings changed in the dialog show at once.
        /// </summary>
        private void but_Setting_For_Abstract_Voucher_Export_To_Tally_Click(object sender, EventArgs e)
        {
            SettingForAbstractVoucherExportToTally frmSetting = new SettingForAbstractVoucherExportToTally(false);
            frmSetting.ShowDialog();

            TallyCommon.setTally_Abstract_Voucher_Type();
            this.but_Setting_For_Abstract_Voucher_Export_To_Tally.BackColor =
                TallyCommon.dtTally_Abstract_Voucher_Type.Rows.Count.Equals(0) ? Control.DefaultBackColor :
                    TallyCommon.dtTally_Abstract_Voucher_Type.Rows.Count.Equals(4) ? Color.Green : Color.YellowGreen;

            this.but_Setting_For_Abstract_Voucher_Export_To_Tally.ForeColor =
                TallyCommon.dtTally_Abstract_Voucher_Type.Rows.Count > 0 ? Color.White : Control.DefaultForeColor;
        }

       
    }
}
