using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Calleria.Tally
{
    /// <summary>
    /// The lines of one voucher (get_tally_voucher / get_tally_voucher_abstract), shown read-only from the voucher grid.
    /// </summary>
    public partial class VoucherDetails : Form
    {
        private DataGridView dgv_VoucherDetails;
        private Button butClose;

        public VoucherDetails(DataTable dtVoucherDetails)
        {
            InitializeComponent();
            this.dgv_VoucherDetails.DataSource = dtVoucherDetails;
        }

        private void InitializeComponent()
        {
            this.dgv_VoucherDetails = new DataGridView();
            this.butClose = new Button();
            this.SuspendLayout();
            this.dgv_VoucherDetails.Dock = DockStyle.Fill;
            this.dgv_VoucherDetails.ReadOnly = true;
            this.dgv_VoucherDetails.AllowUserToAddRows = false;
            this.dgv_VoucherDetails.AllowUserToDeleteRows = false;
            this.dgv_VoucherDetails.RowHeadersVisible = false;
            this.dgv_VoucherDetails.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            this.butClose.Text = "Close";
            this.butClose.Dock = DockStyle.Bottom;
            this.butClose.Height = 30;
            this.butClose.Click += new EventHandler(this.butClose_Click);
            this.Controls.Add(this.dgv_VoucherDetails);
            this.Controls.Add(this.butClose);
            this.ClientSize = new Size(800, 400);
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Voucher Details";
            this.ResumeLayout(false);
        }

        private void butClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
