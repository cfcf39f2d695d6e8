using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using GarreDor.Common;

namespace PrjPurchaseImport
{
    /// <summary>
    /// Order import mapping profiles (ClsOrderMap.OrderMapping): for a transaction (PurImt_Columns.PIC_ColumnFor)
    /// and a profile (0 = new), the columns with the sheet column mapped to each and the conditions rows must
    /// meet; View shows the order file, a double click on one of its columns puts it into the selected mapping
    /// row, and Save stores the mapping (dbo.SaveOrderImtMapping gives the profile id) and the conditions.
    /// </summary>
    public partial class FrmOrderMap : Form
    {
        ClsOrderMap objmain = ClsOrderMap.Instance();

        private Label LabTransaction, LabProfileID, LabProfileName, LabPath, LabSheet;
        private ComboBox CboTransaction;
        private TextBox TxtProfileID, TxtProfileName, TxtPath, TxtSheetName;
        private Button CmdLoad, CmdBrowse, CmdView, CmdSave, CmdExit;
        private DataGridView DgvMapColumn, DgvOrder, DgvCondition;
        private OpenFileDialog openFileDialog1;

        public FrmOrderMap()
        {
            InitializeComponent();
            GlobalVariables.ReadINI();
            CboTransaction.DataSource = new DatabaseUtil().ExecuteQuery("select distinct PIC_ColumnFor from PurImt_Columns where PIC_ColumnFor<>'PUR'", false);
            CboTransaction.DisplayMember = "PIC_ColumnFor";
            CboTransaction.ValueMember = "PIC_ColumnFor";
        }

        private void InitializeComponent()
        {
            this.LabTransaction = new Label() { Text = "Transaction", Location = new Point(10, 14), AutoSize = true };
            this.CboTransaction = new ComboBox() { Location = new Point(90, 10), Width = 80, DropDownStyle = ComboBoxStyle.DropDownList };
            this.LabProfileID = new Label() { Text = "Profile ID", Location = new Point(185, 14), AutoSize = true };
            this.TxtProfileID = new TextBox() { Location = new Point(250, 10), Width = 50, Text = "0" };
            this.LabProfileName = new Label() { Text = "Profile Name", Location = new Point(315, 14), AutoSize = true };
            this.TxtProfileName = new TextBox() { Location = new Point(395, 10), Width = 200 };
            this.CmdLoad = new Button() { Text = "Load", Location = new Point(605, 9), Width = 70 };
            this.LabPath = new Label() { Text = "Order File", Location = new Point(10, 44), AutoSize = true };
            this.TxtPath = new TextBox() { Location = new Point(90, 40), Width = 330 };
            this.CmdBrowse = new Button() { Text = "...", Location = new Point(425, 39), Width = 30 };
            this.LabSheet = new Label() { Text = "Sheet", Location = new Point(465, 44), AutoSize = true };
            this.TxtSheetName = new TextBox() { Location = new Point(505, 40), Width = 90 };
            this.CmdView = new Button() { Text = "View", Location = new Point(605, 39), Width = 70 };
            this.DgvMapColumn = new DataGridView() { Location = new Point(10, 75), Size = new Size(300, 250), AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect };
            this.DgvOrder = new DataGridView() { Location = new Point(320, 75), Size = new Size(470, 250), ReadOnly = true, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false };
            this.DgvCondition = new DataGridView() { Location = new Point(10, 335), Size = new Size(780, 110), RowHeadersVisible = false };
            this.CmdSave = new Button() { Text = "Save", Location = new Point(630, 455), Width = 75 };
            this.CmdExit = new Button() { Text = "Exit", Location = new Point(715, 455), Width = 75 };
            this.openFileDialog1 = new OpenFileDialog() { Filter = "Excel/CSV|*.xls;*.xlsx;*.csv|All files|*.*" };
            this.CmdLoad.Click += new EventHandler(this.CmdLoad_Click);
            this.CmdBrowse.Click += new EventHandler(this.CmdBrowse_Click);
            this.CmdView.Click += new EventHandler(this.CmdView_Click);
            this.CmdSave.Click += new EventHandler(this.CmdSave_Click);
            this.CmdExit.Click += new EventHandler(this.CmdExit_Click);
            this.DgvOrder.ColumnHeaderMouseDoubleClick += new DataGridViewCellMouseEventHandler(this.DgvOrder_ColumnHeaderMouseDoubleClick);
            this.Controls.AddRange(new Control[] { LabTransaction, CboTransaction, LabProfileID, TxtProfileID, LabProfileName, TxtProfileName, CmdLoad, LabPath, TxtPath, CmdBrowse, LabSheet, TxtSheetName, CmdView, DgvMapColumn, DgvOrder, DgvCondition, CmdSave, CmdExit });
            this.ClientSize = new Size(800, 490);
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Order Import Mapping";
        }

        private void CmdLoad_Click(object sender, EventArgs e)
        {
            string tranasation = Convert.ToString(CboTransaction.SelectedValue);
            objmain.ProfileID = CommonUtil.ConvertToInt(TxtProfileID.Text);
            DataTable dt = objmain.ProfileID == 0 ? (DataTable)objmain.GetColumnName(tranasation) : (DataTable)objmain.GetColumnName(objmain.ProfileID, tranasation);
            DgvMapColumn.DataSource = dt;
            foreach (DataGridViewColumn dc in DgvMapColumn.Columns)
            {
                dc.ReadOnly = dc.Index != 1;
                dc.Visible = dc.Index < 2;
            }
            // The conditions grid holds the columns Savecondition reads.
            DataTable dtCondition = new DataTable();
            dtCondition.Columns.Add("ColumnName", typeof(string));
            dtCondition.Columns.Add("Conditionid", typeof(string));
            dtCondition.Columns.Add("Value1", typeof(string));
            dtCondition.Columns.Add("Value2", typeof(string));
            dtCondition.Columns.Add("ConditionOrder", typeof(string));
            foreach (DataRow dr in objmain.Getcondition(objmain.ProfileID, tranasation).Rows)
            {
                dtCondition.Rows.Add(dr["OIH_ColumnName"], dr["OIH_conditionId"], dr["OIH_Value1"], dr["OIH_Value2"], dr["OIH_cndid"]);
            }
            DgvCondition.DataSource = dtCondition;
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
            DgvOrder.DataSource = ClsExcel.ImportExcelFile(TxtPath.Text, TxtSheetName.Text, "", "", "");
        }

        private void DgvOrder_ColumnHeaderMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (DgvMapColumn.CurrentRow != null)
            {
                DgvMapColumn.CurrentRow.Cells[1].Value = DgvOrder.Columns[e.ColumnIndex].HeaderText;
            }
        }

        private void CmdSave_Click(object sender, EventArgs e)
        {
            DataTable dt = (DataTable)DgvMapColumn.DataSource;
            if (dt == null)
            {
                return;
            }
            DgvMapColumn.EndEdit();
            DgvCondition.EndEdit();
            string tranasation = Convert.ToString(CboTransaction.SelectedValue);
            objmain.ProfileName = TxtProfileName.Text;
            objmain.SaveMapdetails(dt, tranasation, TxtSheetName.Text);
            objmain.Savecondition((DataTable)DgvCondition.DataSource, objmain.ProfileID, tranasation);
            TxtProfileID.Text = objmain.ProfileID.ToString();
            MessageBox.Show("Saved..!");
        }

        private void CmdExit_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
