using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Calleria.Tally
{
    /// <summary>
    /// The month-wise voucher export summary (usp_tally_export_current_status: [Month] as the voucher-month menu
    /// text, then one count column per status). Fills the Total column the caller added; a double click on a row
    /// returns its month in ReturnSelecteMonth, which the caller opens.
    /// </summary>
    public partial class MonthWiseVoucherTallyExportCurrentStatus : Form
    {
        private DataGridView dgv_MonthStatus;
        private Button butClose;

        public string ReturnSelecteMonth = "";

        public MonthWiseVoucherTallyExportCurrentStatus(ref DataTable dtTallyExportSummary)
        {
            InitializeComponent();
            foreach (DataRow dr in dtTallyExportSummary.Rows)
            {
                long total = 0;
                foreach (DataColumn dc in dtTallyExportSummary.Columns)
                {
                    if (!dc.ColumnName.Equals("Month") && !dc.ColumnName.Equals("Total"))
                    {
                        total += Convert.ToInt64(dr[dc] == DBNull.Value ? 0 : dr[dc]);
                    }
                }
                dr["Total"] = total;
            }
            this.dgv_MonthStatus.DataSource = dtTallyExportSummary;
        }

        private void InitializeComponent()
        {
            this.dgv_MonthStatus = new DataGridView();
            this.butClose = new Button();
            this.SuspendLayout();
            this.dgv_MonthStatus.Dock = DockStyle.Fill;
            this.dgv_MonthStatus.ReadOnly = true;
            this.dgv_MonthStatus.AllowUserToAddRows = false;
            this.dgv_MonthStatus.AllowUserToDeleteRows = false;
            this.dgv_MonthStatus.RowHeadersVisible = false;
            this.dgv_MonthStatus.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            this.dgv_MonthStatus.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            this.dgv_MonthStatus.CellDoubleClick += new DataGridViewCellEventHandler(this.dgv_MonthStatus_CellDoubleClick);
            this.butClose.Text = "Close";
            this.butClose.Dock = DockStyle.Bottom;
            this.butClose.Height = 30;
            this.butClose.Click += new EventHandler(this.butClose_Click);
            this.Controls.Add(this.dgv_MonthStatus);
            this.Controls.Add(this.butClose);
            this.ClientSize = new Size(600, 350);
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Month Wise Voucher Tally Export Current Status";
            this.ResumeLayout(false);
        }

        private void dgv_MonthStatus_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0)
            {
                return;
            }
            ReturnSelecteMonth = dgv_MonthStatus.Rows[e.RowIndex].Cells["Month"].Value.ToString();
            this.Close();
        }

        private void butClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
