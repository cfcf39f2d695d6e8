using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using GarreDor.Common;

namespace PrjPurchaseImport
{
    /// <summary>
    /// Bank statement (BRS) column mapping of one bank ledger (ClsBRSMapping.BRSMapping): the statement columns
    /// (BRSImt_Columns) with the sheet column mapped to each, the date format and the rows to skip; View shows
    /// the statement file, a double click on one of its columns puts it into the selected mapping row, and Save
    /// stores the mapping (SaveBRSImtMapping).
    /// </summary>
    public partial class FrmImportMap : Form
    {
        ClsBRSMapping objmain = ClsBRSMapping.Instance();

        private Label LabLedger, LabPath, LabDateFormat, LabStartRow;
        private TextBox TxtLedgerCode, TxtPath, TxtDateFormat;
        private NumericUpDown NUDStartRow;
        private Button CmdLoad, CmdBrowse, CmdView, CmdSave, CmdExit;
        private DataGridView DgvMapColumn, DgvStatement;
        private OpenFileDialog openFileDialog1;

        public FrmImportMap()
        {
            InitializeComponent();
            GlobalVariables.ReadINI();
        }

        private void InitializeComponent()
        {
            this.LabLedger = new Label() { Text = "Bank Ledger Code", Location = new Point(10, 14), AutoSize = true };
            this.TxtLedgerCode = new TextBox() { Location = new Point(130, 10), Width = 80 };
            this.CmdLoad = new Button() { Text = "Load", Location = new Point(220, 9), Width = 70 };
            this.LabDateFormat = new Label() { Text = "Date Format", Location = new Point(310, 14), AutoSize = true };
            this.TxtDateFormat = new TextBox() { Location = new Point(390, 10), Width = 100, Text = "dd/MM/yyyy" };
            this.LabStartRow = new Label() { Text = "Skip Rows", Location = new Point(510, 14), AutoSize = true };
            this.NUDStartRow = new NumericUpDown() { Location = new Point(580, 10), Width = 60 };
            this.LabPath = new Label() { Text = "Statement File", Location = new Point(10, 44), AutoSize = true };
            this.TxtPath = new TextBox() { Location = new Point(130, 40), Width = 360 };
            this.CmdBrowse = new Button() { Text = "...", Location = new Point(500, 39), Width = 30 };
            this.CmdView = new Button() { Text = "View", Location = new Point(540, 39), Width = 70 };
            this.DgvMapColumn = new DataGridView() { Location = new Point(10, 75), Size = new Size(300, 330), AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect };
            this.DgvStatement = new DataGridView() { Location = new Point(320, 75), Size = new Size(470, 330), ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false };
            this.CmdSave = new Button() { Text = "Save", Location = new Point(630, 415), Width = 75 };
            this.CmdExit = new Button() { Text = "Exit", Location = new Point(715, 415), Width = 75 };
            this.openFileDialog1 = new OpenFileDialog() { Filter = "Excel/CSV|*.xls;*.xlsx;*.csv|All files|*.*" };
            this.CmdLoad.Click += new EventHandler(this.CmdLoad_Click);
            this.CmdBrowse.Click += new EventHandler(this.CmdBrowse_Click);
            this.CmdView.Click += new EventHandler(this.CmdView_Click);
            this.CmdSave.Click += new EventHandler(this.CmdSave_Click);
            this.CmdExit.Click += new EventHandler(this.CmdExit_Click);
            this.DgvStatement.ColumnHeaderMouseDoubleClick += new DataGridViewCellMouseEventHandler(this.DgvStatement_ColumnHeaderMouseDoubleClick);
            this.Controls.AddRange(new Control[] { LabLedger, TxtLedgerCode, CmdLoad, LabDateFormat, TxtDateFormat, LabStartRow, NUDStartRow, LabPath, TxtPath, CmdBrowse, CmdView, DgvMapColumn, DgvStatement, CmdSave, CmdExit });
            this.ClientSize = new Size(800, 450);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Bank Statement Import Mapping";
        }

        private void CmdLoad_Click(object sender, EventArgs e)
        {
            objmain.LedgerCode = CommonUtil.ConvertToInt(TxtLedgerCode.Text);
            DataTable dt = objmain.GetColumnName(objmain.LedgerCode);
            DgvMapColumn.DataSource = dt;
            foreach (DataGridViewColumn dc in DgvMapColumn.Columns)
            {
                dc.ReadOnly = dc.Index != 1;
                dc.Visible = dc.Index < 2;
            }
            if (dt.Rows.Count > 0 && dt.Rows[0]["BIM_DateFormat"].ToString() != "")
            {
                TxtDateFormat.Text = dt.Rows[0]["BIM_DateFormat"].ToString();
                NUDStartRow.Value = CommonUtil.ConvertToInt(dt.Rows[0]["BIM_StartRow"]);
            }
        }

        private void CmdBrowse_Click(object sender, EventArgs e)
        {
            if (openFileDialog1.ShowDialog() == DialogResult.OK)
            {
                TxtPath.Text = openFileDialog1.FileName;
            }
        }

        private void CmdView_Click(object sender, EventArgs e)
        {
            if (TxtPath.Text == "")
            {
                MessageBox.Show("Please select the Excel File.");
                return;
            }
            DgvStatement.DataSource = ClsExcel.ImportExcelFile(TxtPath.Text, "", "", "", "");
        }

        private void DgvStatement_ColumnHeaderMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (DgvMapColumn.CurrentRow != null)
            {
                DgvMapColumn.CurrentRow.Cells[1].Value = DgvStatement.Columns[e.ColumnIndex].HeaderText;
            }
        }

        private void CmdSave_Click(object sender, EventArgs e)
        {
            DataTable dt = (DataTable)DgvMapColumn.DataSource;
            if (dt == null || !objmain.CheckDateFormat(TxtDateFormat.Text))
            {
                return;
            }
            DgvMapColumn.EndEdit();
            objmain.LedgerCode = CommonUtil.ConvertToInt(TxtLedgerCode.Text);
            objmain.DateFormat = TxtDateFormat.Text;
            objmain.StartRow = (int)NUDStartRow.Value;
            objmain.SaveMapdetails(dt);
            MessageBox.Show("Saved..!");
        }

        private void CmdExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
