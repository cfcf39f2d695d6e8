/*
 * Shows the abstract voucher type settings in a grid where only the Active checkbox can be edited,
 * and writes changed Active flags back to the server database. The constructor loads the rows into
 * dtAbstractVoucher and binds the grid to it, so grid edits land in that table and its row states
 * record what changed. On Save, button_Click asks for a CRM login and confirms when some or all
 * rows are inactive. It then turns only the changed rows into update statements. In view mode the
 * grid is read-only, Save is hidden and the read-only notice shows instead.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using Calleria.Activation;

namespace Calleria.Tally
{
    public partial class SettingForAbstractVoucherExportToTally : Form
    {
        /// <summary>
        /// Bound to the grid, so its row states decide which rows Save writes.
        /// </summary>
        DataTable dtAbstractVoucher;
        public SettingForAbstractVoucherExportToTally(bool viewMode)
        {
            try
            {
                InitializeComponent();
                this.lbl_ReadOnlyMessage.Visible = viewMode;
                this.lbl_ReadOnlyMessage.Text = "This is read only. If you need changes goto Tally Company Mapping Setting in admin panel.";
                dtAbstractVoucher = Tools.Common.SQLDT.dataTable("exec usp_tally_voucher_type_abstract_list", Tools.Common.SQLConnection.getServerConnection());
               // Clearing ReadOnly on every loaded column lets the grid push checkbox edits into
               // the table.
               foreach(DataColumn dc in dtAbstractVoucher.Columns)
                {
                    dc.ReadOnly = false;
                }
                dgv_Abstract_Voucher_Type.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                dgv_Abstract_Voucher_Type.DataSource = dtAbstractVoucher;
                dgv_Abstract_Voucher_Type.Columns["tavts_id"].Visible = false;

                //setting Prefix 
                dgv_Abstract_Voucher_Type.Columns["Prefix"].AutoSizeMode = DataGridViewAutoSizeColumnMode.None; dgv_Abstract_Voucher_Type.Columns["Prefix"].Width = 50;
              
                // Locks every grid column, Prefix included, before Active is reopened below;
                // reversing the order would lock Active too.
                foreach (DataGridViewColumn dc in dgv_Abstract_Voucher_Type.Columns)
                {
                    dc.ReadOnly = true;
                }

                //setting Active
                dgv_Abstract_Voucher_Type.Columns["Active"].AutoSizeMode = DataGridViewAutoSizeColumnMode.None; dgv_Abstract_Voucher_Type.Columns["Active"].Width = 50;
                dgv_Abstract_Voucher_Type.Columns["Active"].ReadOnly = false;

                //setting Set Ledger
                DataGridViewLinkColumn dgvLinkColumn = new DataGridViewLinkColumn();
                // UseColumnTextForLinkValue makes every row show the same "Set Ledger" text; the
                // column is added hidden.
                dgvLinkColumn.Name = "Set Ledger"; dgvLinkColumn.Text = "Set Ledger"; dgvLinkColumn.ReadOnly = false;
                dgvLinkColumn.UseColumnTextForLinkValue = true; dgvLinkColumn.AutoSizeMode = DataGridViewAutoSizeColumnMode.None; dgvLinkColumn.Width = 90;
                dgvLinkColumn.Visible = false;
                
                dgv_Abstract_Voucher_Type.Columns.Add(dgvLinkColumn);
                  
               
                // When true, the grid-wide ReadOnly overrides the editable Active column set
                // above.
                this.dgv_Abstract_Voucher_Type.ReadOnly = viewMode;
                this.but_Save.Visible = viewMode ? false : true;
                if(viewMode)
                {
                    // Stretches the notice from the left edge to the Close button, filling the
                    // space the hidden Save button leaves.
                    this.lbl_ReadOnlyMessage.Width = this.but_Close.Left;
                }
            }
            catch (Exception ex)
            {
                // A load failure is only reported; the form still opens, possibly with the grid
                // not fully set up.
                MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName,MessageBoxButtons.OK,MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Shared click handler for Save and Close; the sender is compared by reference against
        /// each button.
        /// </summary>
        private void button_Click(object sender, EventArgs e)
        {
            Button button = (Button)sender;
          
            if (button == but_Close)
            {
                Close();
            }
            else if (button == but_Save)
            {
                // If the CRM login for the tally setting type is not accepted, nothing is written
                // and the form stays open.
                CRMLogin objCRM = new CRMLogin(Calleria.Activation.LoginCRM.loginType.tallySetting, "4", true);
                objCRM.ShowDialog();

                if (!objCRM.loginAccept)
                {
                    return;
                }

                // GetChanges returns null when no row was edited; then nothing is written and the
                // form just closes.
                DataTable dtChanges = dtAbstractVoucher.GetChanges();
                if (dtChanges != null)
                {
                   
                        // The check covers the whole table, not just changed rows. With 5 rows, 0
                        // active gives the stronger warning, 3 active gives the plain confirmation
                        // and 5 active gives no prompt. Both prompts default to No.
                        DataRow[] drVal = dtAbstractVoucher.Select("Active=1");
                        if (drVal.Length.Equals(0))
                        {
                            DialogResult result = MessageBox.Show("You have configured for inactive all data. Are you wish to save?", aboutCalleria.messageBoxCompanyName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                            if (result == DialogResult.No) { return; }
                        }
                        else if ((!drVal.Length.Equals(dtAbstractVoucher.Rows.Count)))
                        {
                            DialogResult result = MessageBox.Show("Are you wish to save", aboutCalleria.messageBoxCompanyName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
                            if (result == DialogResult.No)
                            {
                                return;
                            }
                        }
                 
              
                    List<string> sqlCommands = new List<string>();
                    foreach (DataRow row in dtChanges.Rows)
                    {
                        string ID = row["tavts_id"].ToString();
                        // A boolean cell's ToString gives "True" or "False", which
                        // Convert.ToBoolean parses back; the update writes 1 or 0 and stamps the
                        // modified date.
                        bool value = Convert.ToBoolean(row["Active"].ToString());
                        sqlCommands.Add("update tally_abstract_voucher_type_setting set tavts_active=" + (value == true ? 1 : 0) + ",tavts_modifed_date=getdate() where tavts_id=" + ID);
                    }
                    Tools.Common.SQLCMD.executeQueryBeginCommit(sqlCommands, Tools.Common.SQLConnection.getServerConnection());
                }

                Close();
            }
            else
            {
                dgv_Abstract_Voucher_Type.Enabled = true;
                but_Close.Enabled = true;
                but_Save.Enabled = true;
            }
        }
    }
}
