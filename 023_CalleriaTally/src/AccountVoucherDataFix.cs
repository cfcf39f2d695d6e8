using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Calleria.Tools.Common;

namespace Calleria.Tally
{
    /// <summary>
    /// The vouchers of the mapped company and year whose debit and credit totals differ (they cannot go to Tally
    /// as they are): usp_tally_voucher_discrepancy_list, shown read-only so they can be put right in the books.
    /// </summary>
    public partial class AccountVoucherDataFix : Form
    {
        private DataGridView dgv_Discrepancy;
        private Button butClose;

        public AccountVoucherDataFix(string companyName, string financialYear)
        {
            InitializeComponent();
            this.Text = "Discrepancy Voucher Value - " + companyName + " " + financialYear;
            try
            {
                List<SQLAddParameter> argument = new List<SQLAddParameter>();
                argument.Add(new SQLAddParameter("@company_name", companyName));
                argument.Add(new SQLAddParameter("@financial_year", financialYear));
                this.dgv_Discrepancy.DataSource = SQLDT.dataTable("usp_tally_voucher_discrepancy_list", argument, SQLConnection.getServerConnection());
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void InitializeComponent()
        {
            this.dgv_Discrepancy = new DataGridView();
            this.butClose = new Button();
            this.SuspendLayout();
            this.dgv_Discrepancy.Dock = DockStyle.Fill;
            this.dgv_Discrepancy.ReadOnly = true;
            this.dgv_Discrepancy.AllowUserToAddRows = false;
            this.dgv_Discrepancy.AllowUserToDeleteRows = false;
            this.dgv_Discrepancy.RowHeadersVisible = false;
            this.dgv_Discrepancy.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.butClose.Text = "Close";
            this.butClose.Dock = DockStyle.Bottom;
            this.butClose.Height = 30;
            this.butClose.Click += new EventHandler(this.butClose_Click);
            this.Controls.Add(this.dgv_Discrepancy);
            this.Controls.Add(this.butClose);
            this.ClientSize = new Size(700, 400);
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }

        private void butClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
