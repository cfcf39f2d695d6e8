/*
 * Exports account groups, ledgers and one month's vouchers from the SQL database to the connected
 * Tally company, and records each outcome in tally_responce_log. loadSetting runs from Shown and
 * from the reconnect button. It checks the Tally connection and the company mapping, loads the XML
 * templates and the month menu, and fills the group and ledger tables. Each load gives every row a
 * New, Modified, Success or Failed status by comparing its timestamp with the response log. The
 * export button starts bgWorker_Group, which on its own thread exports groups, then ledgers, then
 * vouchers through DataExportToTally, saves each step with saveTallyResponceLogTable, and hands
 * grid work to the UI thread through RunOnUI. A database lock named after the exporting machine
 * marks a running export, and most handlers call CheckTallyExportProcess first and return while
 * that lock exists.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

using GarreDor.Common;
using Calleria.Tools.Common;
using Calleria.Tools.Config.UI;
using Calleria.Activation;
using System.Data.SqlClient;

namespace Calleria.Tally
{
    public partial class TallyDataTransfer : Form
    {
        /// <summary>
        /// Shared helper used in this class only for getInstallPath, which gives the folder that
        /// holds the TallyXml template files read in loadSetting.
        /// </summary>
        private static common pv_common = new common();
        /// <summary>
        /// Month-wise export summary that bgw_ExportSummary_DoWork fills and the summary button
        /// passes by ref to its dialog. It starts as an empty table, so until the worker has filled
        /// it, the button reports that there is no data.
        /// </summary>
        private DataTable dtTallyExportSummary = new DataTable();
        /// <summary>
        /// Pending rows cut into chunks by SplitDataRow in DataExportToTally, one list per
        /// category. Each category replaces its list when its export starts. The copies handed to
        /// the exporters are kept separately in the TallyCommon response-log lists.
        /// </summary>
        private List<DataRow[]> listDataRowAccountGroup;
        private List<DataRow[]> listDataRowAccountLedger;
        private List<DataRow[]> listDataRowAccountVoucherGroup;
        
        /// <summary>
        /// Connection returned by SQLDB.LockDB for the lock named "TallyExport-" plus the machine
        /// name. bgWorker_Group_DoWork takes it when an export starts and passes it to
        /// SQLDB.unLockDB when the run ends. It is static, so every instance of the form shares it.
        /// </summary>
        private static SqlConnection _dbLock = null;
        /// <summary>
        /// Lock taken in the Shown handler under a name built from "TallyExportScreenOpen-" and the
        /// machine name. FormClosed releases it.
        /// </summary>
        private static SqlConnection _dbScreenLock = null;

        /// <summary>
        /// Parent-group work table passed by ref to AccountGroupDataExportToTally. loadSetting
        /// rebuilds it with an auto-numbered Sno column starting at 1, so a reconnect starts from
        /// an empty table. It is static and shared across instances.
        /// </summary>
        private static DataTable dtParentGroupCreate = new DataTable();
        /// <summary>
        /// Working tables behind the three overlapping grids. The status counts and the search box
        /// filter them through their DefaultView, and saveTallyResponceLogTable rebuilds them after
        /// an export.
        /// </summary>
        private DataTable dtAccGrp = new DataTable();
        private DataTable dtAccLedger = new DataTable();
        /// <summary>
        /// Detail rows of a single voucher. loadAccountVoucher fills it and shows it in the
        /// VoucherDetails dialog.
        /// </summary>
        private DataTable dtAccVoucher = new DataTable();
        /// <summary>
        /// Vouchers of the selected month, with abstract rows merged in when abstract voucher types
        /// are configured. The Export button requires this table to have rows before it starts any
        /// export.
        /// </summary>
        private DataTable dtAccVoucherGroup = new DataTable();
        /// <summary>
        /// Rows from usp_tally_abstract_vouchergroup. When no abstract voucher types are
        /// configured, it is an empty clone of dtAccVoucherGroup.
        /// </summary>
        private DataTable dtAccVoucherGroupAbstract = new DataTable();
        private DataTable dtAccTallyStatus = new DataTable();

        /// <summary>
        /// Company code and name passed to the constructor. loadSetting refuses to go on unless the
        /// company mapped in Tally has this code, and uses the name in the error text.
        /// </summary>
        private static int _currentCompanyCode = 0;
        private static string _currentCompanyName = "";

        /// <summary>
        /// Status filters such as "tallystatus='Failed'" set by clicking a count in dgv_Status. The
        /// search box ANDs its own LIKE clause onto the filter of the grid in front, so a search
        /// stays inside the chosen status.
        /// </summary>
        private string dtAccGrpFilter;
        private string dtAccLedgerFilter;
        private string dtAccVoucherGroupFilter;

        /// <summary>
        /// Shared SELECT over the response log; callers append a WHERE clause. trl_transaction_date
        /// uses style 120, which gives yyyy-mm-dd, the format that re-export option 4 compares
        /// against. isnull turns a missing timestamp into 0, so Convert.ToInt64 can parse every
        /// row.
        /// </summary>
        private static string TallyResponceLogSelectQuery = "select trl_tally_guid, trl_type, trl_table_pk_value, trl_responce_data, trl_responce_status, trl_responce_date, trl_companyid, trl_financial_year, trl_xml_data, convert(varchar(10),trl_transaction_date,120) as trl_transaction_date, isnull(trl_timestamp_value,0) as trl_timestamp_value, trl_isabstract, trl_id from tally_responce_log ";
        private Calleria.Tools.Common.Log _log = new Calleria.Tools.Common.Log();
        /// <summary>
        /// Grid currently brought to the front. txt_Search_TextChanged uses it to choose which
        /// table's DefaultView to filter.
        /// </summary>
        private DataGridView CurrentDGVBringToFront;

        /// <summary>
        /// Builds the form for one company. It reads the INI settings, fills the re-export choices
        /// and stacks the three data grids in one panel. It wires the shared grid handlers and the
        /// worker's DoWork. No data is loaded here; that waits for the Shown event.
        /// </summary>
        public TallyDataTransfer(int currentCompanyCode, string currentCompanyName)
        {
            // Reads the INI settings first, because the lock and connection calls made later in
            // this class read their server, instance, port and credentials from GlobalVariables.
            GlobalVariables.ReadINI();

            _currentCompanyCode = currentCompanyCode;
            _currentCompanyName = currentCompanyName;

            InitializeComponent();

            // The summary toolbar button starts hidden. Its click handler is still wired and is
            // enabled with the other buttons by loadSetting.
            tsb_TallyExportSummary.Visible = false;
        
            // An empty Tag on the search label makes txt_Search_TextChanged return at once, so
            // typing does nothing until a grid sets a search column.
            dtAccGrpFilter = "";
            dtAccLedgerFilter = "";
            dtAccVoucherGroupFilter = "";
            lbl_SearchTitle.Tag = "";
           
            // Overrides the designer's splitter distances so the status area gets its working
            // height at run time.
            spc_View_Status.SplitterDistance = 58;
            spc_Status_TallyProcessStatus.SplitterDistance = 90;
             
            // Builds the re-export choices as a two-column table. The ID column goes to
            // loadAccountVoucherGroup as ReExportID: 0 is the prompt row and does nothing, 1 is
            // the whole month, 2 the selected voucher numbers, 3 the selected voucher types, and 4
            // the selected voucher dates.
            DataTable dt = new DataTable();
            DataColumn dc = new DataColumn();            
            
            dc.ColumnName = "Name";
            dc.DataType = Type.GetType("System.String");
            dt.Columns.Add(dc);

            dc = new DataColumn();
            dc.ColumnName = "ID";
            dc.DataType = Type.GetType("System.Int32");
            dt.Columns.Add(dc);

            dt.Rows.Add(new object[] { "Data resend choose here", 0 });
            dt.Rows.Add(new object[] { "Data resend all transactions for the selected month", 1 });
            dt.Rows.Add(new object[] { "Data resend for the selected voucher #", 2 });
            dt.Rows.Add(new object[] { "Data resend for the selected voucher type", 3});
            dt.Rows.Add(new object[] { "Data resend all transactions for the selected voucher date", 4 });
      
            // Clearing DataSource before binding drops any earlier binding, so the new
            // DisplayMember and ValueMember apply to this table.
            this.cbReExport.DataSource = null;
            this.cbReExport.DataSource = dt;
            this.cbReExport.DisplayMember = "Name";
            this.cbReExport.ValueMember = "ID";
            // Starts on the prompt row with the box disabled. displayStatusCount("voucher")
            // enables it only once the loaded month has Modified or Success vouchers, that is,
            // rows already present in the response log.
            this.cbReExport.SelectedIndex = 0;
            this.cbReExport.Enabled = false;
            
            // All three grids fill the same panel and lie on top of each other. Z-order decides
            // which one is visible, and GridView_SetBackFront switches between them.
            dgv_GroupView.Dock = DockStyle.Fill;
            dgv_LedgerView.Dock = DockStyle.Fill;
            dgv_VoucherView.Dock = DockStyle.Fill;
            dgv_GroupView.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dgv_LedgerView.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dgv_VoucherView.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            // The voucher grid starts in front, matching the voucher title set below.
            dgv_GroupView.SendToBack();
            dgv_LedgerView.SendToBack();
            dgv_VoucherView.BringToFront();

            // One RowEnter handler serves all three grids. It tells them apart by sender and shows
            // the selected row's response log and party details.
            dgv_GroupView.RowEnter += new DataGridViewCellEventHandler(DataGridView_RowEnter);
            dgv_LedgerView.RowEnter += new DataGridViewCellEventHandler(DataGridView_RowEnter);
            dgv_VoucherView.RowEnter += new DataGridViewCellEventHandler(DataGridView_RowEnter);

            // One CellClick handler serves all three grids. Clicking a searchable column makes it
            // the target of the search box.
            dgv_GroupView.CellClick += new DataGridViewCellEventHandler(DataGridView_CellClick);
            dgv_LedgerView.CellClick += new DataGridViewCellEventHandler(DataGridView_CellClick);
            dgv_VoucherView.CellClick += new DataGridViewCellEventHandler(DataGridView_CellClick);

            // The image indexes follow the key order set in the designer: 0 is the calendar, 1 the
            // ledger, 2 the group, 3 the refresh image.
            tssb_VoucherMonth.Image = imageList1.Images[0];
            tsb_AccountLedger.Image = imageList1.Images[1];
            tsb_AccountGroup.Image = imageList1.Images[2];
            tsb_ReconnectTally.Image = imageList1.Images[3];

            but_SelectionTitle.Text = tssb_VoucherMonth.Text;

            // Turns on progress reporting and cancellation for the export worker. Cancellation is
            // needed because DoWork calls CancelAsync when it ends and the Export button checks
            // CancellationPending. DoWork is wired here; RunWorkerCompleted is wired in the
            // designer.
            bgWorker_Group.WorkerReportsProgress = true;
            bgWorker_Group.WorkerSupportsCancellation = true;
            bgWorker_Group.DoWork += new System.ComponentModel.DoWorkEventHandler(bgWorker_Group_DoWork);
            cbReExport.Enabled = false;
            WinFormXButton.Disable(this);


        }

        /// <summary>
        /// Doubles single quotes so a value can be put inside a quoted SQL or DataTable filter
        /// literal. For example, O'Brien becomes O''Brien. A null value becomes an empty string.
        /// </summary>
        private static string SqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }

        /// <summary>
        /// Runs the action on the thread that owns this form's controls.
        /// </summary>
        private void RunOnUI(MethodInvoker action)
        {
            // Invoke blocks the calling thread until the action has run on the UI thread. The
            // export worker therefore sees the grid and table changes before it moves on to the
            // next step. A call already on the UI thread runs the action directly.
            if (InvokeRequired)
                Invoke(action);
            else
                action();
        }

        /// <summary>
        /// Counts the rows of one category by tallystatus and writes the counts into that
        /// category's row of dgv_Status: row 0 for "group", row 1 for "ledger", row 2 for
        /// "voucher". Any exception is swallowed, so a call made before loadSetting has built
        /// dgv_Status leaves the grid unchanged.
        /// </summary>
        private void displayStatusCount(string accountName)
        {
            try
            {
                int newRecordCount = 0;
                int modifiedRecordCount = 0;
                int successRecordCount = 0;
                int failedRecordCount = 0;
                int totalRecordCount = 0;
                int gridRow = 0;

                // The name is matched without regard to case. Callers pass only these three names;
                // any other name leaves gridRow at 0 and writes zeros into the Group row.
                if (accountName.ToLower().Equals("group"))
                {
                    gridRow = 0;
                    // Compute with count() over a filter returns a boxed int. For example, if 3 of
                    // 10 groups are 'New', newRecordCount is 3, and the Total cell later shows 10
                    // from Rows.Count.
                    newRecordCount = (int)dtAccGrp.Compute("count(tallystatus)", "tallystatus='New'");
                    modifiedRecordCount = (int)dtAccGrp.Compute("count(tallystatus)", "tallystatus='Modified'");
                    successRecordCount = (int)dtAccGrp.Compute("count(tallystatus)", "tallystatus='Success'");
                    failedRecordCount = (int)dtAccGrp.Compute("count(tallystatus)", "tallystatus='Failed'");
                    totalRecordCount = dtAccGrp.Rows.Count;

                }
                else if (accountName.ToLower().Equals("ledger"))
                {
                    gridRow = 1;
                    newRecordCount = (int)dtAccLedger.Compute("count(tallystatus)", "tallystatus='New'");
                    modifiedRecordCount = (int)dtAccLedger.Compute("count(tallystatus)", "tallystatus='Modified'");
                    successRecordCount = (int)dtAccLedger.Compute("count(tallystatus)", "tallystatus='Success'");
                    failedRecordCount = (int)dtAccLedger.Compute("count(tallystatus)", "tallystatus='Failed'");
                    totalRecordCount = dtAccLedger.Rows.Count;
                }
                else if (accountName.ToLower().Equals("voucher"))
                {
                    gridRow = 2;
                    newRecordCount = (int)dtAccVoucherGroup.Compute("count(tallystatus)", "tallystatus='New'");
                    modifiedRecordCount = (int)dtAccVoucherGroup.Compute("count(tallystatus)", "tallystatus='Modified'");
                    successRecordCount = (int)dtAccVoucherGroup.Compute("count(tallystatus)", "tallystatus='Success'");
                    failedRecordCount = (int)dtAccVoucherGroup.Compute("count(tallystatus)", "tallystatus='Failed'");
                    totalRecordCount = dtAccVoucherGroup.Rows.Count;

                    // Re-export only works on rows that the response log already holds. The
                    // choices are therefore enabled when at least one voucher is Modified or
                    // Success. For example, 0 Modified and 2 Success enables the box.
                    cbReExport.Enabled = modifiedRecordCount + successRecordCount > 0 ? true : false;
                }
                

                // A count above zero gets the link font, which marks the cell as clickable.
                // dgv_Status_CellMouseClick ignores clicks on cells whose value is 0.
                dgv_Status.Rows[gridRow].Cells["New"].Value = newRecordCount;
                dgv_Status.Rows[gridRow].Cells["New"].Style.Font = newRecordCount>0? TallyCommon.GridView_LinkFont: TallyCommon.GridView_NormalFont;
               
                dgv_Status.Rows[gridRow].Cells["Modified"].Value = modifiedRecordCount;
                dgv_Status.Rows[gridRow].Cells["Modified"].Style.Font = modifiedRecordCount > 0 ? TallyCommon.GridView_LinkFont : TallyCommon.GridView_NormalFont;

                
                dgv_Status.Rows[gridRow].Cells["Success"].Value = successRecordCount;
                dgv_Status.Rows[gridRow].Cells["Success"].Style.Font = successRecordCount > 0 ? TallyCommon.GridView_LinkFont : TallyCommon.GridView_NormalFont;

                dgv_Status.Rows[gridRow].Cells["Failed"].Value = failedRecordCount;
                dgv_Status.Rows[gridRow].Cells["Failed"].Style.Font = failedRecordCount > 0 ? TallyCommon.GridView_LinkFont : TallyCommon.GridView_NormalFont;
                
                dgv_Status.Rows[gridRow].Cells["Total"].Value = totalRecordCount;
                dgv_Status.Rows[gridRow].Cells["Total"].Style.Font = totalRecordCount > 0 ? TallyCommon.GridView_LinkFont : TallyCommon.GridView_NormalFont;



            }
            catch { }
        }

        /// <summary>
        /// Sets up all display grids, checks the Tally connection and the company mapping, loads
        /// the XML templates, the voucher months, the group and ledger tables, and an empty voucher
        /// view. A wait window is open for each stage. Any failure is shown in a message box, and
        /// the export and toolbar buttons are enabled only when every step succeeded. The return
        /// value is the same success flag.
        /// </summary>
        private bool loadSetting()
        {
            Boolean IsSuccess = true;
            string XMLFilePath = "";
            string exCompResponce = "";
            int messageBoxFormId = 0;

            try
            {
                #region Grid Objects Define.
                #region Data Export Company Configuration.
                // The company grid is rebuilt from nothing on every call, because the reconnect
                // button runs this method again on the same form.
                dgv_Company.DataSource = null;
                dgv_Company.Rows.Clear();
                dgv_Company.Columns.Clear();
                dgv_Company.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
                DataGridViewTextBoxColumn dgvtbc = new DataGridViewTextBoxColumn();

                dgvtbc = new DataGridViewTextBoxColumn();
                dgvtbc.Name = "Value";
                dgvtbc.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                dgvtbc.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                dgv_Company.Columns.Add(dgvtbc);

                // Rows are added in a fixed order. Later code writes to them by index: 0 is the
                // company id, 1 the name, 2 the financial year.
                int RowIndex = dgv_Company.Rows.Add();
                dgv_Company.Rows[RowIndex].HeaderCell.Value = "Company Id";
                dgv_Company.Rows[RowIndex].Cells["Value"].Value = "";

                RowIndex = dgv_Company.Rows.Add();
                dgv_Company.Rows[RowIndex].HeaderCell.Value = "Company Name";
                dgv_Company.Rows[RowIndex].Cells["Value"].Value = "";

                RowIndex = dgv_Company.Rows.Add();
                dgv_Company.Rows[RowIndex].HeaderCell.Value = "Financial Year";
                dgv_Company.Rows[RowIndex].Cells["Value"].Value = "";

                #endregion

                #region Data Export Tally Company Configuration.
                dgv_TallyCompanyInformation.DataSource = null;
                dgv_TallyCompanyInformation.Rows.Clear();
                dgv_TallyCompanyInformation.Columns.Clear();
                dgv_TallyCompanyInformation.DefaultCellStyle.WrapMode = DataGridViewTriState.True;

                dgvtbc = new DataGridViewTextBoxColumn();
                dgvtbc.Name = "Value";
                dgvtbc.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                dgvtbc.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                dgv_TallyCompanyInformation.Columns.Add(dgvtbc);

                RowIndex = dgv_TallyCompanyInformation.Rows.Add();
                // Row 0 is the GUID, 1 the company, 2 financial year from, 3 book beginning. Row 1
                // also shows the connection and mapping error texts.
                dgv_TallyCompanyInformation.Rows[RowIndex].HeaderCell.Value = "GUID";
                dgv_TallyCompanyInformation.Rows[RowIndex].Cells["Value"].Value = "";

                RowIndex = dgv_TallyCompanyInformation.Rows.Add();
                dgv_TallyCompanyInformation.Rows[RowIndex].HeaderCell.Value = "Company";
                dgv_TallyCompanyInformation.Rows[RowIndex].Cells["Value"].Value = "";

                RowIndex = dgv_TallyCompanyInformation.Rows.Add();
                dgv_TallyCompanyInformation.Rows[RowIndex].HeaderCell.Value = "Financial Year From";
                dgv_TallyCompanyInformation.Rows[RowIndex].Cells["Value"].Value = "";

                RowIndex = dgv_TallyCompanyInformation.Rows.Add();
                dgv_TallyCompanyInformation.Rows[RowIndex].HeaderCell.Value = "Book beginning from";
                dgv_TallyCompanyInformation.Rows[RowIndex].Cells["Value"].Value = "";
                // The book-beginning row is hidden but is still filled further down.
                dgv_TallyCompanyInformation.Rows[RowIndex].Visible = false;
                #endregion

                #region Data Export Status Configuration.
                dgv_Status.DataSource = null;
                dgv_Status.Rows.Clear();
                dgv_Status.Columns.Clear();
                dgv_Status.DefaultCellStyle.WrapMode = DataGridViewTriState.True;

                // The column names New, Modified, Success and Failed are also the tallystatus
                // values. dgv_Status_CellMouseClick builds its row filter directly from the
                // clicked column's name.
                dgvtbc = new DataGridViewTextBoxColumn();
                dgvtbc.Name = "New";
                dgvtbc.DefaultCellStyle.BackColor = TallyCommon.New_Color;
                dgvtbc.DefaultCellStyle.SelectionBackColor = dgvtbc.DefaultCellStyle.BackColor;
                dgvtbc.DefaultCellStyle.ForeColor = Color.White;
                dgvtbc.DefaultCellStyle.SelectionForeColor = dgvtbc.DefaultCellStyle.ForeColor;
                dgvtbc.SortMode = DataGridViewColumnSortMode.NotSortable;
                dgvtbc.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                dgvtbc.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                this.dgv_Status.Columns.Add(dgvtbc);
                
                dgvtbc = new DataGridViewTextBoxColumn();
                dgvtbc.Name = "Modified";
                dgvtbc.DefaultCellStyle.BackColor = TallyCommon.Modified_Color;
                dgvtbc.DefaultCellStyle.SelectionBackColor = dgvtbc.DefaultCellStyle.BackColor;
                dgvtbc.DefaultCellStyle.ForeColor = Color.White;
                dgvtbc.DefaultCellStyle.SelectionForeColor = dgvtbc.DefaultCellStyle.ForeColor;
                dgvtbc.SortMode = DataGridViewColumnSortMode.NotSortable;
                dgvtbc.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                dgvtbc.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                this.dgv_Status.Columns.Add(dgvtbc);

                dgvtbc = new DataGridViewTextBoxColumn();
                dgvtbc.Name = "Success";
                dgvtbc.DefaultCellStyle.BackColor = TallyCommon.Success_Color;
                dgvtbc.DefaultCellStyle.SelectionBackColor = dgvtbc.DefaultCellStyle.BackColor;
                dgvtbc.DefaultCellStyle.ForeColor = Color.White;
                dgvtbc.DefaultCellStyle.SelectionForeColor = dgvtbc.DefaultCellStyle.ForeColor;
                dgvtbc.SortMode = DataGridViewColumnSortMode.NotSortable;
                dgvtbc.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                dgvtbc.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                this.dgv_Status.Columns.Add(dgvtbc);

                dgvtbc = new DataGridViewTextBoxColumn();
                dgvtbc.Name = "Failed";
                dgvtbc.DefaultCellStyle.BackColor = TallyCommon.Failed_Color;
                dgvtbc.DefaultCellStyle.SelectionBackColor = dgvtbc.DefaultCellStyle.BackColor;
                dgvtbc.DefaultCellStyle.SelectionBackColor = dgvtbc.DefaultCellStyle.BackColor;
                dgvtbc.DefaultCellStyle.ForeColor = Color.White;
                dgvtbc.DefaultCellStyle.SelectionForeColor = dgvtbc.DefaultCellStyle.ForeColor;
                dgvtbc.SortMode = DataGridViewColumnSortMode.NotSortable;
                dgvtbc.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                dgvtbc.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                this.dgv_Status.Columns.Add(dgvtbc);

                dgvtbc = new DataGridViewTextBoxColumn();
                dgvtbc.Name = "Total";
                dgvtbc.DefaultCellStyle.BackColor = TallyCommon.Total_Color;
                dgvtbc.DefaultCellStyle.SelectionBackColor = dgvtbc.DefaultCellStyle.BackColor;
                dgvtbc.DefaultCellStyle.ForeColor = Color.White;
                dgvtbc.DefaultCellStyle.SelectionForeColor = dgvtbc.DefaultCellStyle.ForeColor;
                dgvtbc.SortMode = DataGridViewColumnSortMode.NotSortable;
                dgvtbc.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                dgvtbc.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                this.dgv_Status.Columns.Add(dgvtbc);

                dgv_Status.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

                // Exactly three rows, in the order Group, Ledger, Voucher. This matches the
                // gridRow indexes in displayStatusCount and the case numbers in
                // dgv_Status_CellMouseClick.
                dgv_Status.RowCount = 3;
                dgv_Status.Rows[0].HeaderCell.Value = "Group";
                dgv_Status.Rows[0].Cells["New"].Value = 0;
                dgv_Status.Rows[0].Cells["Modified"].Value = 0;
                dgv_Status.Rows[0].Cells["Success"].Value = 0;
                dgv_Status.Rows[0].Cells["Failed"].Value = 0;
                dgv_Status.Rows[0].Cells["Total"].Value = 0;
                
                dgv_Status.Rows[1].HeaderCell.Value = "Ledger";
                dgv_Status.Rows[1].Cells["New"].Value = 0;
                dgv_Status.Rows[1].Cells["Modified"].Value = 0;
                dgv_Status.Rows[1].Cells["Success"].Value = 0;
                dgv_Status.Rows[1].Cells["Failed"].Value = 0;
                dgv_Status.Rows[1].Cells["Total"].Value = 0;

                dgv_Status.Rows[2].HeaderCell.Value = "Voucher";
                dgv_Status.Rows[2].Cells["New"].Value = 0;
                dgv_Status.Rows[2].Cells["Modified"].Value = 0;
                dgv_Status.Rows[2].Cells["Success"].Value = 0;
                dgv_Status.Rows[2].Cells["Failed"].Value = 0;
                dgv_Status.Rows[2].Cells["Total"].Value = 0;
                #endregion

                #region Process Status.
                // Single-row progress grid. showProcessStatus rewrites it from the TallyCommon
                // counters on every timer tick during an export.
                dgv_TallyProcessStatus.DataSource = null;
                dgv_TallyProcessStatus.Rows.Clear();
                dgv_TallyProcessStatus.Columns.Clear();
                dgv_TallyProcessStatus.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
                
                dgvtbc = new DataGridViewTextBoxColumn();
                dgvtbc.Name = "Tally Export Status";
                dgvtbc.SortMode = DataGridViewColumnSortMode.NotSortable;
                dgvtbc.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                dgvtbc.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                this.dgv_TallyProcessStatus.Columns.Add(dgvtbc);

                dgvtbc = new DataGridViewTextBoxColumn();
                dgvtbc.Name = "Success";
                dgvtbc.DefaultCellStyle.BackColor = Color.Green;
                dgvtbc.DefaultCellStyle.SelectionBackColor = dgvtbc.DefaultCellStyle.BackColor;
                dgvtbc.DefaultCellStyle.ForeColor = Color.White;
                dgvtbc.DefaultCellStyle.SelectionForeColor = dgvtbc.DefaultCellStyle.ForeColor;
                dgvtbc.SortMode = DataGridViewColumnSortMode.NotSortable;
                dgvtbc.Width = 70;
                dgvtbc.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                this.dgv_TallyProcessStatus.Columns.Add(dgvtbc);

                dgvtbc = new DataGridViewTextBoxColumn();
                dgvtbc.Name = "Failed";
                dgvtbc.DefaultCellStyle.BackColor = Color.Red;
                dgvtbc.DefaultCellStyle.SelectionBackColor = dgvtbc.DefaultCellStyle.BackColor;
                dgvtbc.DefaultCellStyle.SelectionBackColor = dgvtbc.DefaultCellStyle.BackColor;
                dgvtbc.DefaultCellStyle.ForeColor = Color.White;
                dgvtbc.DefaultCellStyle.SelectionForeColor = dgvtbc.DefaultCellStyle.ForeColor;
                dgvtbc.SortMode = DataGridViewColumnSortMode.NotSortable;
                dgvtbc.Width = 70;
                dgvtbc.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                this.dgv_TallyProcessStatus.Columns.Add(dgvtbc);

                dgvtbc = new DataGridViewTextBoxColumn();
                dgvtbc.Name = "Total";
                dgvtbc.DefaultCellStyle.BackColor = Color.Blue;
                dgvtbc.DefaultCellStyle.SelectionBackColor = dgvtbc.DefaultCellStyle.BackColor;
                dgvtbc.DefaultCellStyle.ForeColor = Color.White;
                dgvtbc.DefaultCellStyle.SelectionForeColor = dgvtbc.DefaultCellStyle.ForeColor;
                dgvtbc.SortMode = DataGridViewColumnSortMode.NotSortable;
                dgvtbc.Width = 150;
                dgvtbc.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                this.dgv_TallyProcessStatus.Columns.Add(dgvtbc);

                dgv_TallyProcessStatus.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                dgv_TallyProcessStatus.RowCount = 1;
                dgv_TallyProcessStatus.RowHeadersVisible = false;
                dgv_TallyProcessStatus.Rows[0].Cells["Tally Export Status"].Value = "";
                dgv_TallyProcessStatus.Rows[0].Cells["Success"].Value = 0;
                dgv_TallyProcessStatus.Rows[0].Cells["Failed"].Value = 0;
                dgv_TallyProcessStatus.Rows[0].Cells["Total"].Value = 0;

                // Recreated on every call, so the parent-group table passed by ref to the group
                // export starts without rows left from an earlier connection. The Sno column
                // numbers rows 1, 2, 3 as they are added.
                dtParentGroupCreate = new DataTable();
                dtParentGroupCreate.Columns.Clear();
                dtParentGroupCreate.Clear();
                dtParentGroupCreate.Columns.Add("GroupName", typeof(string));
                dtParentGroupCreate.Columns.Add("GroupParentName", typeof(string));
                dtParentGroupCreate.Columns.Add("GroupCode", typeof(int));
                dtParentGroupCreate.Columns.Add("gm_trl_table_pk_value", typeof(string));
                dtParentGroupCreate.Columns.Add("LastTimeStampValue", typeof(long));

                DataColumn dc = new DataColumn();
                dc.ColumnName = "Sno";
                dc.DataType = typeof(int);
                dc.AutoIncrement = true;
                dc.AutoIncrementSeed = 1;
                dc.AutoIncrementStep = 1;
                dtParentGroupCreate.Columns.Add(dc);

                #endregion
                #endregion

                #region Connect To Tally.
                // Repaints the form before the wait window opens, so the newly built grids show
                // while the connection check runs.
                this.Refresh();
                // ShowWindow returns an id that KillTaskFileProcessByID later uses to close this
                // window. Each stage below closes the current id before opening the next one, and
                // the finally block closes the last id.
                messageBoxFormId = DORREZOExtendedMessage.ShowWindow("Connecting tally server. Please wait.....");

                // When the connection request fails, the message is put in the Tally company grid
                // and thrown. The outer catch then shows it and leaves the buttons disabled.
                if (!TallyCommon.connectionRequest())
                {
                    dgv_TallyCompanyInformation.Rows[1].Cells["value"].Value = "Tally Server Not Running.";

                    throw new Exception("Tally Server Not Running.");
                }
                this.Refresh();

                // The four templates are read from the TallyXml folder under the install path. A
                // missing file makes File.ReadAllText throw, and the outer catch reports it.
                XMLFilePath = pv_common.getInstallPath()+"\\TallyXml\\";
                

                // Each template is read and then passed through CryptoEngineForLicense.Decrypt
                // before it is stored on TallyCommon for the exporters.
                TallyCommon.TallyGroupXML = File.ReadAllText(XMLFilePath + "TallyGroup.vxml");
                TallyCommon.TallyGroupXML = CryptoEngineForLicense.Decrypt(TallyCommon.TallyGroupXML); 
                
                TallyCommon.TallyLedgerMasterXML = File.ReadAllText(XMLFilePath + "TallyLedgerMaster.vxml");
                TallyCommon.TallyLedgerMasterXML = CryptoEngineForLicense.Decrypt(TallyCommon.TallyLedgerMasterXML);
                
                TallyCommon.TallyVoucherXML = File.ReadAllText(XMLFilePath + "TallyVoucher.vxml");
                TallyCommon.TallyVoucherXML = CryptoEngineForLicense.Decrypt(TallyCommon.TallyVoucherXML);
                
                TallyCommon.TallyVoucherDetailsXML = File.ReadAllText(XMLFilePath + "TallyVoucherDetails.vxml");
                TallyCommon.TallyVoucherDetailsXML = CryptoEngineForLicense.Decrypt(TallyCommon.TallyVoucherDetailsXML);
                
                #region Tally Company Information Loading.
                try
                {
                    // Reads the company currently open in Tally and its GUID, then the mapped
                    // company detail. The mapping list is read by position: 0 is the company id, 1
                    // the name, 2 the financial year.
                    TallyCommon.tallyConnectedCompany = TallyCommon.getCurrentCompanyName();
                    TallyCommon.tallyConnectedCompanyGUID = TallyCommon.getCurrentCompanyNameGUID();
                    List<string> lstCompanyMapping = TallyCommon.getMappedCompanyDetail();
                    TallyCommon.selectedCompanyId = lstCompanyMapping[0].ToString();
                    TallyCommon.selectedCompanyName = lstCompanyMapping[1].ToString();
                    TallyCommon.selectedFinancialYear = lstCompanyMapping[2].ToString();

                    // The form was opened for one company code. Tally must have the company mapped
                    // to that same code open, otherwise loading stops with a request to select
                    // that company in Tally.
                    if (!TallyCommon.selectedCompanyId.Equals(_currentCompanyCode.ToString()))
                    {
                        throw new Exception("Please select the "+_currentCompanyName+" company from tally software.");
                    }

                    dgv_Company.Rows[0].Cells["value"].Value = TallyCommon.selectedCompanyId;
                    dgv_Company.Rows[1].Cells["value"].Value = TallyCommon.selectedCompanyName;
                    dgv_Company.Rows[2].Cells["value"].Value = TallyCommon.selectedFinancialYear;

                    // This makes a second call to getCurrentCompanyNameGUID instead of reusing the
                    // value stored a few lines above.
                    dgv_TallyCompanyInformation.Rows[0].Cells["value"].Value = TallyCommon.getCurrentCompanyNameGUID();
                    dgv_TallyCompanyInformation.Rows[1].Cells["value"].Value = TallyCommon.tallyConnectedCompany;
                    dgv_TallyCompanyInformation.Rows[2].Cells["value"].Value = TallyCommon.getCurrentCompanyFinancialYearFrom();
                    dgv_TallyCompanyInformation.Rows[3].Cells["value"].Value = TallyCommon.getCurrentCompanyBookBeginningFrom();

                    // This check runs after the grids are filled, so the empty mapping values are
                    // already on screen when the not-mapped message replaces row 1.
                    if (TallyCommon.selectedCompanyName.Equals("") && TallyCommon.selectedCompanyId.Equals(""))
                    {
                        dgv_TallyCompanyInformation.Rows[1].Cells["value"].Value = "Company vs Tally Company Not Mapped.";
                        throw new Exception("Company vs Tally Company Not Mapped.");
                    }

                }
                catch (Exception eeee)
                {
                    // This one message is replaced by a request to select the company in Tally;
                    // any other message is passed on as it is. The chosen text is written to the
                    // grid and thrown again, so the outer catch shows it and marks the load as
                    // failed.
                    if (eeee.Message.Equals("The connection has been disabled."))
                    {
                        exCompResponce = "Please select the company from tally. After try again.";
                    }
                    else
                        exCompResponce = eeee.Message;

                    dgv_TallyCompanyInformation.Rows[1].Cells["value"].Value = exCompResponce;
                    throw new Exception(exCompResponce);
                }
                #endregion
      
                // Closes the connecting window before the month-loading window opens.
                systemAPI.KillTaskFileProcessByID(messageBoxFormId, false);

                messageBoxFormId = DORREZOExtendedMessage.ShowWindow("Loading transaction month. Please wait.....");

                // Lists every month and year that has vouchers of type 1 for the mapped company
                // and year, leaving out the voucher type prefixed 'OP'. The rows are ordered by
                // year, then month. The company id is joined in as a number; the financial year is
                // escaped with SqlText.
                string query = "select month(vcd_voucherdt) as vcdmonth, year(vcd_voucherdt) as vcdyear, convert(varchar(10),min(vcd_voucherdt),103) as voucherdate, 3 as CategoryId from voucher_detail where vcd_vouchertype in(select vtm_prefix from vouchertype_master where vtm_prefix<>'OP') and vcd_actype=1 and vcd_companycode=" + TallyCommon.selectedCompanyId + " and vcd_tranyear='" + SqlText(TallyCommon.selectedFinancialYear) + "' group by month(vcd_voucherdt),year(vcd_voucherdt) order by year(vcd_voucherdt),month(vcd_voucherdt)";
                DataTable dtVouMonths = SQLDT.dataTable(query, SQLConnection.getServerConnection(500), 500);

                // Clears earlier menu items so a reconnect does not add the months twice.
                tssb_VoucherMonth.DropDownItems.Clear();

                ToolStripMenuItem tsmi;
                foreach (DataRow dr in dtVouMonths.Rows)
                {
                    tsmi = new ToolStripMenuItem();
                    // The menu text is the short month name, a dash and the year. The Tag holds
                    // "month,year" as numbers. The dropdown handler puts the text in front of this
                    // Tag to build the three-part tssb_VoucherMonth.Tag.
                    tsmi.Text = new DateTime(Convert.ToInt32(dr["vcdyear"].ToString()), Convert.ToInt32(dr["vcdmonth"].ToString()), 1).ToString("MMM") + "-" + dr["vcdyear"].ToString();
                    tsmi.Tag = dr["vcdmonth"].ToString() + "," + dr["vcdyear"].ToString();
                    tsmi.Checked = false;
                    this.tssb_VoucherMonth.DropDownItems.Add(tsmi);
                }

                // Loads the configured abstract voucher types. The button's colour reflects their
                // row count: with none it keeps the default colours, with exactly 4 rows it turns
                // Green, and with any other positive count it turns YellowGreen, with white text
                // whenever at least one type exists.
                TallyCommon.setTally_Abstract_Voucher_Type();
                tsb_AbstractVoucherSetting.BackColor = TallyCommon.dtTally_Abstract_Voucher_Type.Rows.Count<=0 ? Control.DefaultBackColor : TallyCommon.dtTally_Abstract_Voucher_Type.Rows.Count.Equals(4) ?  Color.Green : Color.YellowGreen;
                tsb_AbstractVoucherSetting.ForeColor = TallyCommon.dtTally_Abstract_Voucher_Type.Rows.Count > 0 ? Color.White : Control.DefaultForeColor;
                
                #region Data Load

                
                systemAPI.KillTaskFileProcessByID(messageBoxFormId, false);
                
                messageBoxFormId = DORREZOExtendedMessage.ShowWindow("Loading account group data." + Environment.NewLine + "Please wait.....");
                
                // Fetches groups for the mapped company, the connected Tally GUID and the
                // financial year.
                query = "exec dbo.get_tally_group " + TallyCommon.selectedCompanyId + ",'" + SqlText(TallyCommon.tallyConnectedCompanyGUID) + "','" + SqlText(TallyCommon.selectedFinancialYear) + "'";
                DataTable dt = SQLDT.dataTable(query, SQLConnection.getServerConnection(5000), 500);

                // CopyToDataTable throws on an empty row set, so an empty result is replaced by an
                // empty Clone that still has the columns later code expects.
                if (dt.Rows.Count > 0)
                    dtAccGrp = dt.Select().CopyToDataTable();
                else
                    dtAccGrp = dt.Clone();

                dt = null;

                // ParentCreated receives the parent group's created status in loadAccountGroup.
                // Transferred defaults to false, so every row qualifies for "Transferred=0" when
                // the export runs.
                dc = new DataColumn();
                dc.ColumnName = "ParentCreated";
                dc.DataType = typeof(string);
                dtAccGrp.Columns.Add(dc);

                dc = new DataColumn();
                dc.ColumnName = "Transferred";
                dc.DataType = typeof(bool);
                dc.DefaultValue = false;
                dtAccGrp.Columns.Add(dc);

                // Groups must be loaded before ledgers, because loadAccountLedger looks up each
                // ledger's parent group status in dtAccGrp.
                loadAccountGroup();

                systemAPI.KillTaskFileProcessByID(messageBoxFormId, false);
                messageBoxFormId = DORREZOExtendedMessage.ShowWindow("Loading account ledger data." + Environment.NewLine + "Please wait.....");
                query = "exec dbo.get_tally_ledger " + TallyCommon.selectedCompanyId + ",'" + SqlText(TallyCommon.tallyConnectedCompanyGUID) + "','" + SqlText(TallyCommon.selectedFinancialYear) + "'";
                dt = SQLDT.dataTable(query, SQLConnection.getServerConnection(5000), 500).Copy();

                if (dt.Rows.Count > 0)
                    dtAccLedger = dt.Select().CopyToDataTable();
                else
                    dtAccLedger = dt.Clone();

                dt = null;
                
                // Same two extra columns as for groups. Here ParentCreated has no default value,
                // so it stays empty for ledgers whose group name equals their parent group name.
                dc = new DataColumn();
                dc.ColumnName = "ParentCreated";
                dc.DataType = typeof(string);
                dtAccLedger.Columns.Add(dc);

                dc = new DataColumn();
                dc.ColumnName = "Transferred";
                dc.DataType = typeof(bool);
                dc.DefaultValue = false;
                dtAccLedger.Columns.Add(dc);

                loadAccountLedger();


                systemAPI.KillTaskFileProcessByID(messageBoxFormId, false);

                // Resets the voucher selection to the "None,0,0" Tag and clears the grid's Tag.
                // Because the two Tags now differ, the button-click call below loads the voucher
                // view with month 0 and year 0.
                tssb_VoucherMonth.Text = "Account Voucher From The Month Of [None]";
                tssb_VoucherMonth.Tag = "None,0,0";
                dgv_VoucherView.Tag = "";
                tssb_VoucherMonth_ButtonClick(tssb_VoucherMonth,new EventArgs());

                if (exCompResponce.Trim().Length > 0)
                    MessageBox.Show(exCompResponce, "GarreDor", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                runbgw_ExportSummary();

                #endregion
                #endregion


            }
            catch (Exception Ex)
            {
                // Any failure in the stages above ends here. The flag turns false, the open wait
                // window is closed, and the message is shown.
                IsSuccess = false;

                systemAPI.KillTaskFileProcessByID(messageBoxFormId, false);

                MessageBox.Show(Ex.Message, "GarreDor", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                // Closes the last wait window again. On success this is the id that was already
                // closed after the ledger load.
                systemAPI.KillTaskFileProcessByID(messageBoxFormId, false);

                // The export and navigation buttons follow the result, so after a failed
                // connection or mapping only Close and Reconnect remain usable.
                butExportToTally.Enabled = IsSuccess;
                tssb_VoucherMonth.Enabled = IsSuccess;
                tsb_AccountLedger.Enabled = IsSuccess;
                tsb_AccountGroup.Enabled = IsSuccess;
                tsb_AbstractVoucherSetting.Enabled = IsSuccess;
                tsb_TallyExportSummary.Enabled = IsSuccess;
            }
            return IsSuccess;
        }

        /// <summary>
        /// Runs when the form first appears. If an export lock exists on any machine, a message is
        /// shown and the application exits. Otherwise the screen lock is taken and loadSetting
        /// loads everything.
        /// </summary>
        private void TallyDataTransfer_Shown(object sender, EventArgs e)
        {
            if (CheckTallyExportProcess(false))
            {
                Application.Exit();
                Application.ExitThread();
                return;
            }

            _dbScreenLock = SQLDB.LockDB(GlobalVariables.ServerName, GlobalVariables.SqlInstanceName, GlobalVariables.SqlPort, GlobalVariables.SqlUserId, GlobalVariables.SqlPassword, "TallyExportScreenOpen-" + Environment.MachineName);
            
            loadSetting();
        }

        /// <summary>
        /// Reloads the group response log for this company, year and Tally GUID. It gives every
        /// dtAccGrp row its status, response details and parent-created status, then binds the
        /// table sorted by gm_tsdate and arranges the visible columns. Errors are shown as a
        /// group-loading message.
        /// </summary>
        private void loadAccountGroup()
        {
            TextBoxClear();
            
            try
            {
                // The shared log table is cleared and then replaced by a fresh query result, so
                // rows from an earlier load do not carry over.
                if (TallyCommon.dtTallyGroupResponceLog.Rows.Count > 0)
                {
                    TallyCommon.dtTallyGroupResponceLog.Clear();
                }
                TallyCommon.dtTallyGroupResponceLog = SQLDT.dataTable(TallyResponceLogSelectQuery + " where trl_type='group' and trl_companyid=" + TallyCommon.selectedCompanyId + " and trl_financial_year='" + SqlText(TallyCommon.selectedFinancialYear) + "' and trl_tally_guid='" + SqlText(TallyCommon.tallyConnectedCompanyGUID) + "'", SQLConnection.getServerConnection(500), 500);

                // saveTallyResponceLogTable later writes into rows of this table, so every column
                // is made writable first.
                foreach (DataColumn dc in TallyCommon.dtTallyGroupResponceLog.Columns)
                {
                    dc.ReadOnly = false;
                }

                // The title bar takes the colour of the Total column, which shows that no status
                // filter is active.
                but_SelectionTitle.BackColor = dgv_Status.Columns["Total"].DefaultCellStyle.BackColor;
                but_SelectionTitle.FlatAppearance.MouseDownBackColor = dgv_Status.Columns["Total"].DefaultCellStyle.BackColor;
                but_SelectionTitle.FlatAppearance.MouseOverBackColor = dgv_Status.Columns["Total"].DefaultCellStyle.BackColor;

                dgv_GroupView.DataSource = null;
                dgv_GroupView.Rows.Clear();
                dgv_GroupView.Columns.Clear();
                dgv_GroupView.RowHeadersVisible = false;
                dgv_GroupView.AllowUserToAddRows = false;
                dgv_GroupView.AllowUserToDeleteRows = false;
                dgv_GroupView.AllowUserToOrderColumns = true;
                dgv_GroupView.AllowUserToResizeColumns = false;
                dgv_GroupView.AllowUserToResizeRows = false;
                dgv_GroupView.RowTemplate.Height = 40;
                dgv_GroupView.ReadOnly = true;


                // Statuses are written to dtAccGrp, which the grid shows sorted by gm_tsdate, and
                // the parent lookup reads them once all are set.
                string grpTableValue, grpName, grpParentName;
                DataRow[] drTally;
                long transactionTimeStamp_timestampvalue, respTimeStamp_timestampvalue;
                bool trl_responce_status;
                DataRow[] drParent;

                // A row with no log entry stays New. For a row with log entries: a failed response
                // gives Failed, and a successful one gives Success when the logged timestamp
                // equals gm_timestampvalue, otherwise Modified. For example, current 105 and
                // logged 100 with success gives Modified. When several log rows match, the last
                // one decides.
                foreach (DataRow dr in dtAccGrp.Rows)
                {
                    grpTableValue = dr["gm_trl_table_pk_value"].ToString();

                    drTally = TallyCommon.dtTallyGroupResponceLog.Select("trl_table_pk_value='" + grpTableValue + "'");
                    dr["trl_responce_status"] = "New";
                    dr["TallyStatus"] = "New";
                    // "NA" is left for top-level groups, whose name equals their parent name,
                    // because the second loop skips them.
                    dr["ParentCreated"] = "NA";
                    if (drTally.Length > 0)
                    {
                        transactionTimeStamp_timestampvalue = Convert.ToInt64(dr["gm_timestampvalue"].ToString());
                        foreach (DataRow tally in drTally)
                        {
                            respTimeStamp_timestampvalue = Convert.ToInt64(tally["trl_timestamp_value"].ToString());
                            trl_responce_status = Convert.ToBoolean(tally["trl_responce_status"].ToString());

                            dr["trl_responce_status"] = trl_responce_status == false ? "Failed" : "Success";
                            dr["trl_responce_date"] = tally["trl_responce_date"].ToString();
                            dr["trl_responce_data"] = tally["trl_responce_data"].ToString();
                            dr["trl_xml_data"] = tally["trl_xml_data"].ToString();
                            dr["TallyStatus"] = trl_responce_status == false ? "Failed" : respTimeStamp_timestampvalue.Equals(transactionTimeStamp_timestampvalue) ? "Success" : "Modified";
                        }
                    }
                }

                foreach (DataRow dr in dtAccGrp.Rows)
                {
                    grpName = dr["tgm_group_name"].ToString();
                    grpParentName = dr["tgm_parent_group_name"].ToString();

                    if (!grpName.Equals(grpParentName))
                    {
                        // Every parent name must exist as a group name in dtAccGrp. If none
                        // matches, drParent[0] throws and the catch reports a group-loading error.
                        // The parent's created status is New, Failed or Success from the first
                        // loop.
                        drParent = dtAccGrp.Select("tgm_group_name='" + grpParentName + "'");
                        dr["ParentCreated"] = drParent[0]["trl_responce_status"].ToString();
                    }
                }

                // Commits the status edits, so the rows are in the Unchanged state when the table
                // is bound.
                dtAccGrp.AcceptChanges();
                // Sorting the DefaultView sets the row order the grid shows. Later filters on the
                // same view keep this sort.
                dtAccGrp.DefaultView.Sort = "gm_tsdate";
                dgv_GroupView.DataSource = dtAccGrp.DefaultView;

                foreach (DataColumn dc in dtAccGrp.Columns)
                {
                    dgv_GroupView.Columns[dc.ColumnName].SortMode = DataGridViewColumnSortMode.NotSortable;
                    // This is a substring test on the comma-separated text. A column is hidden
                    // whenever its name appears anywhere in the text; tgm_group_name, for example,
                    // is absent and stays visible.
                    if ("gm_companyid, tgm_gm_groupcode, gm_parentcode, gm_groupname, trl_responce_data, tsid, trl_companyid,  trl_tally_guid, accountcategorycode, gm_trl_table_pk_value, trl_responce_status, trl_xml_data, Transferred, gm_tsdate, gm_timestampvalue".Contains(dc.ColumnName))
                    {
                        dgv_GroupView.Columns[dc.ColumnName].Visible = false;
                    }
                }
                #region Set Visibility
                
                
                dgv_GroupView.Columns["tgm_group_name"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                dgv_GroupView.Columns["tgm_group_name"].HeaderText = "Group Name";
                
                dgv_GroupView.Columns["tgm_parent_group_name"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                dgv_GroupView.Columns["tgm_parent_group_name"].HeaderText = "Parent Group Name";

                dgv_GroupView.Columns["trl_responce_status"].Width = 100;
                dgv_GroupView.Columns["trl_responce_status"].HeaderText = "Created";

                dgv_GroupView.Columns["trl_responce_date"].Width = 100;
                dgv_GroupView.Columns["trl_responce_date"].HeaderText = "Import Date";

                dgv_GroupView.Columns["ParentCreated"].Width = 100;
                dgv_GroupView.Columns["ParentCreated"].HeaderText = "Parent Created";
                // Display indexes are set relative to each other, which places Parent Created
                // right after Parent Group Name and Tally Status right after that.
                dgv_GroupView.Columns["ParentCreated"].DisplayIndex = dgv_GroupView.Columns["tgm_parent_group_name"].DisplayIndex + 1;

                dgv_GroupView.Columns["TallyStatus"].HeaderText = "Tally Status";
                dgv_GroupView.Columns["TallyStatus"].DisplayIndex = dgv_GroupView.Columns["ParentCreated"].DisplayIndex + 1;
                #endregion


                displayStatusCount("group");
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error In Account Group Data Loading. Error is " + ex.Message, "GarreDor", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

        }

        /// <summary>
        /// Reloads the ledger response log and gives each ledger row its status with the same
        /// timestamp rule as groups. It copies the parent group's created status from dtAccGrp,
        /// binds the table and arranges the visible columns. It depends on dtAccGrp already being
        /// loaded.
        /// </summary>
        private void loadAccountLedger()
        {
            TextBoxClear();
            try
            {
                if (TallyCommon.dtTallyLedgerResponceLog.Rows.Count > 0)
                {
                    TallyCommon.dtTallyLedgerResponceLog.Clear();
                }
                // Same scope as the group log: type 'ledger', this company, the financial year and
                // the connected Tally GUID.
                TallyCommon.dtTallyLedgerResponceLog = SQLDT.dataTable(TallyResponceLogSelectQuery + " where trl_type='ledger' and trl_companyid=" + TallyCommon.selectedCompanyId + " and trl_financial_year='" + SqlText(TallyCommon.selectedFinancialYear) + "' and trl_tally_guid='" + SqlText(TallyCommon.tallyConnectedCompanyGUID) + "'", SQLConnection.getServerConnection(500), 500);

                foreach (DataColumn dc in TallyCommon.dtTallyLedgerResponceLog.Columns)
                {
                    dc.ReadOnly = false;
                }
                but_SelectionTitle.BackColor = dgv_Status.Columns["Total"].DefaultCellStyle.BackColor;
                but_SelectionTitle.FlatAppearance.MouseDownBackColor = dgv_Status.Columns["Total"].DefaultCellStyle.BackColor;
                but_SelectionTitle.FlatAppearance.MouseOverBackColor = dgv_Status.Columns["Total"].DefaultCellStyle.BackColor;

                dgv_LedgerView.DataSource = null;
                dgv_LedgerView.Rows.Clear();
                dgv_LedgerView.Columns.Clear();
                dgv_LedgerView.RowHeadersVisible = false;
                dgv_LedgerView.AllowUserToAddRows = false;
                dgv_LedgerView.AllowUserToDeleteRows = false;
                dgv_LedgerView.AllowUserToOrderColumns = true;
                dgv_LedgerView.AllowUserToResizeColumns = false;
                dgv_LedgerView.AllowUserToResizeRows = false;
                dgv_LedgerView.RowTemplate.Height = 40;
                dgv_LedgerView.ReadOnly = true;

                string lmTableValue, lmLedgerName, grpLedgerName, lm_trl_responce_status, grpName, grpParentName;
                DataRow[] drTally;
                long transactionTimeStamp_timestampvalue, respTimeStamp_timestampvalue;
                bool trl_responce_status;
                DataRow[] drParent;

                foreach (DataRow dr in dtAccLedger.Rows)
                {
                    lmTableValue = dr["lm_trl_table_pk_value"].ToString();
                    lmLedgerName = dr["lm_ledgername"].ToString();
                    grpLedgerName = dr["grouptallystatus"].ToString();
                    lm_trl_responce_status = dr["lm_trl_responce_status"].ToString();
                    grpName = dr["tgm_group_name"].ToString();
                    grpParentName = dr["tgm_parent_group_name"].ToString();

                    drTally = TallyCommon.dtTallyLedgerResponceLog.Select("trl_table_pk_value='" + lmTableValue + "'");
                    dr["lm_trl_responce_status"] = "New";
                    dr["TallyStatus"] = "New";
                    // A ledger with a log entry becomes Failed, Success or Modified by the same
                    // rule as groups. For example, logged 200 against lm_timestampvalue 200 with a
                    // success response gives Success.
                    if (drTally.Length > 0)
                    {
                        transactionTimeStamp_timestampvalue = Convert.ToInt64(dr["lm_timestampvalue"].ToString());
                        foreach (DataRow tally in drTally)
                        {
                            respTimeStamp_timestampvalue = Convert.ToInt64(tally["trl_timestamp_value"].ToString());
                            trl_responce_status = Convert.ToBoolean(tally["trl_responce_status"].ToString());

                            dr["lm_trl_responce_status"] = trl_responce_status == false ? "Failed" : "Success";
                            dr["lm_trl_responce_date"] = tally["trl_responce_date"].ToString();
                            dr["lm_trl_responce_data"] = tally["trl_responce_data"].ToString();
                            dr["trl_xml_data"] = tally["trl_xml_data"].ToString();
                            dr["TallyStatus"] = trl_responce_status == false ? "Failed" : respTimeStamp_timestampvalue.Equals(transactionTimeStamp_timestampvalue) ? "Success" : "Modified";
                        }
                    }

                    // The ledger's group row is compared by name. When it differs from its parent
                    // name, the parent's created status is copied from dtAccGrp, and a missing
                    // parent group throws into the catch below.
                    if (!grpName.Equals(grpParentName))
                    {
                        drParent = dtAccGrp.Select("tgm_group_name='" + grpParentName + "'");
                        dr["ParentCreated"] = drParent[0]["trl_responce_status"].ToString();
                    }
                }
                dtAccLedger.AcceptChanges();
                // Binding a DataTable shows its DefaultView, so the status and search filters
                // later set on dtAccLedger.DefaultView apply to this grid.
                dgv_LedgerView.DataSource = dtAccLedger;

                foreach (DataColumn dc in dtAccLedger.Columns)
                {
                    dgv_LedgerView.Columns[dc.ColumnName].SortMode = DataGridViewColumnSortMode.NotSortable;

                    // Same substring test as in the group grid. Many address and contact columns
                    // are hidden here, but the RowEnter handler still reads them from the row's
                    // cells.
                    if ("lm_companycode, lm_groupcode, grouptallystatus, gm_parentcode, tgm_parent_group_name, lm_ledgercode, lm_abbre, cus_tinno, lm_alternatecode, lm_street, lm_address, lm_place, lm_location, lm_landmark, lm_state, lm_country, lm_pin, lm_email, lm_mobile, lm_creditlimit, lm_creditdays, lm_status, lm_opebal, lm_opebaltype, lm_taxpercent, lm_taxtype, lm_billwiseoutstand, lm_refcode, lm_tsid, lm_trl_responce_data, lm_trl_companyid, lm_trl_tally_guid, grouptrl_tally_guid, accountcategorycode, lm_trl_table_pk_value, gm_trl_table_pk_value, tallyopeningbalance, lm_trl_responce_status, trl_xml_data, Transferred, opdata, lm_tsDate, lm_timestampvalue, gm_tsdate, op_vcd_ts, gm_timestampvalue, lm_gstno".Contains(dc.ColumnName))
                    {
                        dgv_LedgerView.Columns[dc.ColumnName].Visible = false;
                    }
                }

                #region Set Visibility

                dgv_LedgerView.Columns["lm_ledgername"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                dgv_LedgerView.Columns["lm_ledgername"].HeaderText = "Ledger Name";

                dgv_LedgerView.Columns["tgm_group_name"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                dgv_LedgerView.Columns["tgm_group_name"].HeaderText = "Group Name";

                dgv_LedgerView.Columns["lm_openingbalance"].Width = 100;
                dgv_LedgerView.Columns["lm_openingbalance"].HeaderText = "Opening Balance";
                dgv_LedgerView.Columns["lm_openingbalance"].DisplayIndex = dgv_LedgerView.Columns["tgm_group_name"].DisplayIndex + 1;

                dgv_LedgerView.Columns["lm_trl_responce_status"].Width = 100;

                dgv_LedgerView.Columns["lm_trl_responce_date"].HeaderText = "Import Date";

                dgv_LedgerView.Columns["TallyStatus"].HeaderText = "Tally Status";
                dgv_LedgerView.Columns["TallyStatus"].DisplayIndex = dgv_LedgerView.Columns["TallyStatus"].DisplayIndex + 1;

                // "Group Pending" comes from the stored procedure's result. Its header is renamed,
                // and it is placed after the import date.
                dgv_LedgerView.Columns["Group Pending"].HeaderText = "Account Group Tally Status";
                dgv_LedgerView.Columns["Group Pending"].DisplayIndex = dgv_LedgerView.Columns["lm_trl_responce_date"].DisplayIndex + 1;

                dgv_LedgerView.Columns["ParentCreated"].Width = 100;
                dgv_LedgerView.Columns["ParentCreated"].HeaderText = "Parent Created";
                dgv_LedgerView.Columns["ParentCreated"].DisplayIndex = dgv_LedgerView.Columns["Group Pending"].DisplayIndex + 1;
                #endregion

                displayStatusCount("ledger");

            }
            catch (Exception ex)
            {
                MessageBox.Show("Error In Account Ledger Data Loading. Error is " + ex.Message, "GarreDor", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }

        }

        /// <summary>
        /// Loads one month's vouchers into dtAccVoucherGroup and works out their statuses against
        /// the voucher response log. ReExportID 0 reloads the log from the database. Values 1 to 4
        /// instead delete rows from the log already in memory, for the whole month, the selected
        /// voucher numbers, the selected types or the selected dates, so those vouchers come back
        /// as New and are exported again.
        /// </summary>
        private void loadAccountVoucherGroup(string DisplayName, int month, int year,int ReExportID)
        {
            TextBoxClear();
            int formId = 0;
            try
            {
                if (ReExportID.Equals(0))
                {
                    if (TallyCommon.dtTallyVoucherResponceLog.Rows.Count > 0)
                    {
                        TallyCommon.dtTallyVoucherResponceLog.Clear();
                    }

                    TallyCommon.dtTallyVoucherResponceLog = SQLDT.dataTable(TallyResponceLogSelectQuery + " where trl_type='voucher' and trl_companyid=" + TallyCommon.selectedCompanyId + " and trl_financial_year='" + SqlText(TallyCommon.selectedFinancialYear) + "' and trl_tally_guid='" + SqlText(TallyCommon.tallyConnectedCompanyGUID) + "'", SQLConnection.getServerConnection(500), 500);
                }
                else if (ReExportID.Equals(1))
                {
                    // Option 1 empties the in-memory voucher log, so every voucher of the month
                    // becomes New.
                    TallyCommon.dtTallyVoucherResponceLog.Clear();
                }
                else if (ReExportID.Equals(2))
                {
                    // Option 2 deletes the log rows whose key equals that of a selected grid row.
                    // The AcceptChanges after the loop removes them from the table for good.
                    foreach (DataGridViewRow dr in dgv_VoucherView.SelectedRows)
                    {
                        DataRow[] l_dr = TallyCommon.dtTallyVoucherResponceLog.Select("trl_table_pk_value='" + dr.Cells["vcd_trl_table_pk_value"].Value.ToString() + "'");
                        foreach (DataRow drr in l_dr)
                        {
                            drr.Delete();
                        }
                    }
                    TallyCommon.dtTallyVoucherResponceLog.AcceptChanges();
                }
                else if(ReExportID.Equals(3))
                {
                    foreach (DataGridViewRow dr in dgv_VoucherView.SelectedRows)
                    {
                        string l_vouchertype = dr.Cells["vcd_vouchertype"].Value.ToString();
                        // Option 3 deletes every log row whose key starts with "VD-" followed by
                        // the selected voucher's type, across all dates held in the log.
                        DataRow[] l_dr = TallyCommon.dtTallyVoucherResponceLog.Select("trl_table_pk_value like ('VD-" + l_vouchertype + "%')");
                        foreach (DataRow drr in l_dr)
                        {
                            drr.Delete();
                        }
                    }
                    TallyCommon.dtTallyVoucherResponceLog.AcceptChanges();
                }
                else if(ReExportID.Equals(4))
                {
                    foreach (DataGridViewRow dr in dgv_VoucherView.SelectedRows)
                    {
                        // Option 4 formats the selected voucher's date as yyyy-MM-dd. That matches
                        // the style-120 text in trl_transaction_date, so every log row from that
                        // day is deleted.
                        DateTime l_voucherdate = Convert.ToDateTime(dr.Cells["vcd_voucherdt"].Value.ToString());
                        string l_dt = l_voucherdate.ToString("yyyy-MM-dd");
                        DataRow[] l_dr = TallyCommon.dtTallyVoucherResponceLog.Select("trl_transaction_date='" + l_dt + "'");
                        foreach (DataRow drr in l_dr)
                        {
                            drr.Delete();
                        }
                    }
                    TallyCommon.dtTallyVoucherResponceLog.AcceptChanges();
                }
                foreach (DataColumn dcr in TallyCommon.dtTallyVoucherResponceLog.Columns)
                {
                    dcr.ReadOnly = false;
                }
                but_SelectionTitle.BackColor = dgv_Status.Columns["Total"].DefaultCellStyle.BackColor;
                but_SelectionTitle.FlatAppearance.MouseDownBackColor = dgv_Status.Columns["Total"].DefaultCellStyle.BackColor;
                but_SelectionTitle.FlatAppearance.MouseOverBackColor = dgv_Status.Columns["Total"].DefaultCellStyle.BackColor;

                dgv_VoucherView.DataSource = null;
                dgv_VoucherView.Rows.Clear();
                dgv_VoucherView.Columns.Clear();
                dgv_VoucherView.RowHeadersVisible = false;
                dgv_VoucherView.AllowUserToAddRows = false;
                dgv_VoucherView.AllowUserToDeleteRows = false;
                dgv_VoucherView.AllowUserToOrderColumns = true;
                dgv_VoucherView.AllowUserToResizeColumns = false;
                dgv_VoucherView.AllowUserToResizeRows = false;
                dgv_VoucherView.RowTemplate.Height = 40;
                dgv_VoucherView.ReadOnly = true;


                // A wait window is shown only for a real month. The initial call with month 0 and
                // year 0 still runs the query, without the window.
                if (month > 0 && year > 0)
                {
                    formId = DORREZOExtendedMessage.ShowWindow("Loading Account Voucher From Month " + DisplayName + " data." + Environment.NewLine + "Please wait.....");
                }
                string query = "exec dbo.get_tally_voucherGroup " + month + "," + year + "," + TallyCommon.selectedCompanyId + ",'" + SqlText(TallyCommon.tallyConnectedCompanyGUID) + "','" + SqlText(TallyCommon.selectedFinancialYear) + "'";
                DataTable dt = SQLDT.dataTable(query, SQLConnection.getServerConnection(5000), 5000);

                if (dt.Rows.Count > 0)
                    dtAccVoucherGroup = dt.Select().CopyToDataTable();
                else
                    dtAccVoucherGroup = dt.Clone();

                // When abstract voucher types are configured, the ordinary rows of those types are
                // deleted, AcceptChanges removes them, and the rows from the abstract procedure
                // are merged in their place.
                if (TallyCommon.dtTally_Abstract_Voucher_Type.Rows.Count > 0)
                {
                    query = "exec dbo.usp_tally_abstract_vouchergroup " + month + "," + year + "," + TallyCommon.selectedCompanyId + ",'" + SqlText(TallyCommon.tallyConnectedCompanyGUID) + "','" + SqlText(TallyCommon.selectedFinancialYear) + "'";
                    dtAccVoucherGroupAbstract = SQLDT.dataTable(query, SQLConnection.getServerConnection(5000), 5000);

                    foreach (DataRow drAbs in TallyCommon.dtTally_Abstract_Voucher_Type.Rows)
                    {
                        DataRow[] drOrg = dtAccVoucherGroup.Select("vcd_vouchertype='" + drAbs["tavts_vtm_prefix"].ToString() + "'");
                        foreach (DataRow drDel in drOrg)
                        {
                            drDel.Delete();
                        }
                    }
                    dtAccVoucherGroup.AcceptChanges();
                    dtAccVoucherGroup.Merge(dtAccVoucherGroupAbstract);
                }
                else
                {
                    dtAccVoucherGroupAbstract = dtAccVoucherGroup.Clone();
                }


                dt = null;

                // The Transferred column is added after the merge, so the original rows and the
                // abstract rows all get the default false.
                DataColumn dc = new DataColumn();
                dc.ColumnName = "Transferred";
                dc.DataType = typeof(bool);
                dc.DefaultValue = false;
                dtAccVoucherGroup.Columns.Add(dc);

                string vcd_trl_table_pk_value;
                DataRow[] drTally;
                long transactionTimeStamp_timestampvalue, respTimeStamp_timestampvalue;
                bool responce_status;

                // Same status rule as groups and ledgers, keyed on vcd_trl_table_pk_value and
                // vcd_timestampvalue. A voucher with no log row, including one removed by a
                // re-export option, stays New.
                foreach (DataRow dr in dtAccVoucherGroup.Rows)
                {
                    vcd_trl_table_pk_value = dr["vcd_trl_table_pk_value"].ToString();

                    drTally = TallyCommon.dtTallyVoucherResponceLog.Select("trl_table_pk_value='" + vcd_trl_table_pk_value + "'");
                    dr["vcd_trl_responce_status"] = "New";
                    dr["TallyStatus"] = "New";
                    if (drTally.Length > 0)
                    {
                        transactionTimeStamp_timestampvalue = Convert.ToInt64(dr["vcd_timestampvalue"].ToString());
                        foreach (DataRow tally in drTally)
                        {
                            respTimeStamp_timestampvalue = Convert.ToInt64(tally["trl_timestamp_value"].ToString());
                            responce_status = Convert.ToBoolean(tally["trl_responce_status"].ToString());
                            dr["vcd_trl_responce_status"] = responce_status == false ? "Failed" : "Success";
                            dr["vcd_trl_responce_date"] = tally["trl_responce_date"].ToString();
                            dr["vcd_trl_responce_data"] = tally["trl_responce_data"].ToString();
                            dr["trl_xml_data"] = tally["trl_xml_data"].ToString();
                            dr["TallyStatus"] = responce_status == false ? "Failed" : respTimeStamp_timestampvalue.Equals(transactionTimeStamp_timestampvalue) ? "Success" : "Modified";
                        }
                    }
        
                }
                dtAccVoucherGroup.AcceptChanges();
                // Binding the table shows its DefaultView, which the status and search filters
                // change later.
                dgv_VoucherView.DataSource = dtAccVoucherGroup;
              
                #region Set Visibility
                
                string discrepancyQ = "";
                foreach (DataColumn dcc in dtAccVoucherGroup.Columns)
                {
                    if (!discrepancyQ.Equals(""))
                        discrepancyQ = discrepancyQ + ",";
                    discrepancyQ = discrepancyQ + dc.ColumnName;
                    
                    dgv_VoucherView.Columns[dcc.ColumnName].SortMode = DataGridViewColumnSortMode.NotSortable;
                    // Same substring test on a comma list. The hidden columns still hold the key,
                    // type and abstract flag that the handlers read.
                    if ("vcd_vouchertype, vcd_trl_table_pk_value, vcd_vouchertype, vcd_trl_tally_guid, accountcategorycode, vcd_tsid, tallyvoucherdate, vtm_tally_party_ledger_name_drcr, tallypartyledgercode, vcd_trl_responce_data, vcd_trl_responce_status, trl_xml_data, Transferred, trl_timestamp_value, companyid, tranyear, vcd_timestampvalue, vcd_companycode, vcd_tranyear, isabstract".Contains(dcc.ColumnName))
                    {
                        dgv_VoucherView.Columns[dcc.ColumnName].Visible = false;
                    }
                }
                
                dgv_VoucherView.Columns["vtm_type"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                dgv_VoucherView.Columns["vtm_type"].HeaderText = "Voucher Name";
                dgv_VoucherView.Columns["vtm_type"].DisplayIndex = 0;

                dgv_VoucherView.Columns["vtm_tally_vchtype"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                dgv_VoucherView.Columns["vtm_tally_vchtype"].HeaderText = "Tally Voucher Type";

                dgv_VoucherView.Columns["vcd_voucherdt"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                dgv_VoucherView.Columns["vcd_voucherdt"].HeaderText = "Vocher Date";

                dgv_VoucherView.Columns["vcd_voucherno"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                dgv_VoucherView.Columns["vcd_voucherno"].HeaderText = "Voucher No";
                // The voucher number is drawn like a link. Double-clicking it opens that voucher's
                // details through loadAccountVoucher.
                dgv_VoucherView.Columns["vcd_voucherno"].DefaultCellStyle.Font = new Font("Verdana", 11, FontStyle.Italic | FontStyle.Underline);

                dgv_VoucherView.Columns["Total"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                dgv_VoucherView.Columns["Total"].HeaderText = "Voucher Value";

                dgv_VoucherView.Columns["vcd_narration"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                dgv_VoucherView.Columns["vcd_narration"].HeaderText = "Narration";

                dgv_VoucherView.Columns["vcd_trl_responce_date"].Width = 80;
                dgv_VoucherView.Columns["vcd_trl_responce_date"].HeaderText = "Import Date";

                dgv_VoucherView.Columns["TallyStatus"].HeaderText = "Tally Status";
                dgv_VoucherView.Columns["TallyStatus"].DisplayIndex = dgv_VoucherView.Columns["vcd_trl_responce_date"].DisplayIndex + 1;
                #endregion

                displayStatusCount("voucher");
            }
            catch (Exception ex)
            {
                // Clearing the grid's Tag after a failed load makes the next click on the same
                // month load it again, instead of treating it as already loaded.
                dgv_VoucherView.Tag = "";
                systemAPI.KillTaskFileProcessByID(formId, false);
                MessageBox.Show("Error In Account Voucher Data Loading. Error is " + ex.Message, "GarreDor", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            }
            finally
            {
                systemAPI.KillTaskFileProcessByID(formId, false);

            }
        }

        /// <summary>
        /// Loads the detail rows of one voucher with the abstract or the ordinary procedure, adds a
        /// Transferred column and shows them in a modal VoucherDetails dialog. Any error is
        /// swallowed, and no dialog appears.
        /// </summary>
        private void loadAccountVoucher(string vcd_trl_table_pk_value,bool isabstract)
        {
            try
            {
                if (isabstract)
                {
                    dtAccVoucher = SQLDT.dataTable("exec dbo.get_tally_voucher_abstract '" + SqlText(vcd_trl_table_pk_value) + "'," + TallyCommon.selectedCompanyId + ",'" + SqlText(TallyCommon.selectedFinancialYear) + "'", SQLConnection.getServerConnection(5000), 500);
                }
                else
                {
                    dtAccVoucher = SQLDT.dataTable("exec dbo.get_tally_voucher '" + SqlText(vcd_trl_table_pk_value) + "'," + TallyCommon.selectedCompanyId + ",'" + SqlText(TallyCommon.selectedFinancialYear) + "'", SQLConnection.getServerConnection(5000), 500);               
                }
                
                DataColumn dc = new DataColumn();
                dc.ColumnName = "Transferred";
                dc.DataType = typeof(bool);
                dc.DefaultValue = false;
                dtAccVoucher.Columns.Add(dc);

                VoucherDetails frmvd = new VoucherDetails(dtAccVoucher);
                frmvd.ShowDialog();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Exports the pending rows of one category: 1 is groups, 2 ledgers, 3 vouchers. A row is
        /// pending when it has not been transferred and its status is not Success. Each chunk is
        /// copied to its own table, and those copies are registered in TallyCommon, where
        /// saveTallyResponceLogTable later reads the results. This runs on the worker thread, so UI
        /// changes go through RunOnUI.
        /// </summary>
        private void DataExportToTally(int accountCategoryCode)
        {
            List<Thread> workerList = new List<Thread>();
            
            // The progress counters are reset at the start of each category. The timer shows them
            // through showProcessStatus, so each category's progress starts from 0 of its own
            // total.
            TallyCommon.ProcessSuccessCount = 0;
            TallyCommon.ProcessFailedCount = 0;
            TallyCommon.TotalProcessRecordCount = 0;
            TallyCommon.RunningDispalyGroupLedgerVoucherName = "";

            try
            {
               
                if (accountCategoryCode == 1)
                {
                    TallyCommon.listDataRowAccountGroupResponceLog = new List<DataRow[]>();
                   // "Transferred=0 and TallyStatus<>'Success'" selects New, Modified and Failed
                   // rows.
                   DataRow[] drAccGrp = dtAccGrp.Select("Transferred=0 and TallyStatus<>'Success'");
                    TallyCommon.TotalProcessRecordCount = drAccGrp.Length;
                    if (drAccGrp.Length > 0)
                    {
                        RunOnUI(() => dgv_TallyProcessStatus.Columns["Tally Export Status"].HeaderText = "Tally Export Status For Group");

                        // A split count of 0 returns one chunk holding every pending row, so the
                        // group export is a single call.
                        listDataRowAccountGroup = SplitDataRow(drAccGrp, 0);

                        // The rows are copied into a new table, and this copy is registered in the
                        // response-log list. saveTallyResponceLogTable merges these copies back
                        // into dtAccGrp.
                        DataTable dtTemDatabase = listDataRowAccountGroup[0].CopyToDataTable();
                        DataRow[] drT = dtTemDatabase.Select();
                        TallyCommon.listDataRowAccountGroupResponceLog.Add(drT);

                        // Right before exporting, the company open in Tally is checked against the
                        // name and GUID recorded at load time. If the user switched companies, the
                        // export stops with both names in the message.
                        string _runningTallyCmpName = TallyCommon.getCurrentCompanyName();
                        string _runningTallyCmpGuid = TallyCommon.getCurrentCompanyNameGUID();

                        if (_runningTallyCmpGuid.Equals(TallyCommon.tallyConnectedCompanyGUID) && _runningTallyCmpName.Equals(TallyCommon.tallyConnectedCompany))
                        {
                            TallyExport objTallyExport = new TallyExport();
                            // Groups are exported in a single call on this thread. It gets the
                            // original pending rows, their copies and the shared parent-group
                            // table by ref.
                            objTallyExport.AccountGroupDataExportToTally(drAccGrp, drT, ref dtParentGroupCreate);
                        }
                        else
                        {
                            throw new Exception("Company Mismatch" + Environment.NewLine + "From Tally Currently Selected Company Name Is " + _runningTallyCmpName + Environment.NewLine + "Before Export From Tally Selected Company Name Is " + TallyCommon.tallyConnectedCompany + Environment.NewLine + "Please Change Company Name From Tally Then Try Again.");
                        }

                    }                   
                }

                if (accountCategoryCode == 2)
                {
                    TallyCommon.listDataRowAccountLedgerResponceLog = new List<DataRow[]>();
                    DataRow[] drAccLedger = dtAccLedger.Select("Transferred=0 and TallyStatus<>'Success'");
                     
                    TallyCommon.TotalProcessRecordCount = drAccLedger.Length;
                    if (drAccLedger.Length > 0)
                    {
                        RunOnUI(() => dgv_TallyProcessStatus.Columns["Tally Export Status"].HeaderText = "Tally Export Status For Ledger");

                        // A split count of 10 gives chunks of ceil(n/10) rows. For example, 25
                        // ledgers give chunks of 3, which makes 8 chunks of 3 and a last chunk of
                        // 1.
                        listDataRowAccountLedger = SplitDataRow(drAccLedger, 10);

                        workerList = new List<Thread>();
                        for (int i = 0; i < listDataRowAccountLedger.Count; i++)
                        {
                            DataTable dtTemDatabase = listDataRowAccountLedger[i].CopyToDataTable();
                            DataRow[] drT = dtTemDatabase.Select();
                            TallyCommon.listDataRowAccountLedgerResponceLog.Add(drT);

                            string _runningTallyCmpName = TallyCommon.getCurrentCompanyName();
                            string _runningTallyCmpGuid = TallyCommon.getCurrentCompanyNameGUID();

                            if (_runningTallyCmpGuid.Equals(TallyCommon.tallyConnectedCompanyGUID) && _runningTallyCmpName.Equals(TallyCommon.tallyConnectedCompany))
                            {
                                TallyExport _objTallyExport = new TallyExport();
                                // drT is declared inside the loop body, so every lambda captures
                                // its own chunk. Each thread works on a separate copied table.
                                Thread worker = new Thread(() => _objTallyExport.AccountLedgerDataExportToTally(drT));
                                worker.Start();
                                workerList.Add(worker);
                            }
                            else
                            {
                                // On a company mismatch, the threads already started are joined
                                // before the throw, so none is still writing results after the
                                // method exits.
                                foreach (Thread running in workerList)
                                {
                                    running.Join();
                                }
                                throw new Exception("Company Mismatch" + Environment.NewLine + "From Tally Currently Selected Company Name Is " + _runningTallyCmpName + Environment.NewLine + "Before Export From Tally Selected Company Name Is " + TallyCommon.tallyConnectedCompany + Environment.NewLine + "Please Change Company Name From Tally Then Try Again.");
                            }
                        }

                        // Waits for every ledger chunk to finish. The worker saves the ledger
                        // results only after this method returns.
                        foreach (Thread worker in workerList)
                        {
                            worker.Join();
                        }
                    }
                }

                // Vouchers follow the same chunked, threaded path as ledgers, over the loaded
                // month's rows.
                if (accountCategoryCode == 3)
                {
                    TallyCommon.listDataRowAccountVoucherGroupResponceLog = new List<DataRow[]>();
                    DataRow[] drAccVouGrp = dtAccVoucherGroup.Select("Transferred=0 and TallyStatus<>'Success'");
                    TallyCommon.TotalProcessRecordCount = drAccVouGrp.Length;
                    if (drAccVouGrp.Length > 0)
                    {
                        RunOnUI(() => dgv_TallyProcessStatus.Columns["Tally Export Status"].HeaderText = "Tally Export Status For Voucher");

                        listDataRowAccountVoucherGroup = SplitDataRow(drAccVouGrp, 10);
                        workerList = new List<Thread>();

                        for (int i = 0; i < listDataRowAccountVoucherGroup.Count; i++)
                        {
                            DataTable dtTemDatabase = listDataRowAccountVoucherGroup[i].CopyToDataTable();
                            DataRow[] drT = dtTemDatabase.Select();
                            TallyCommon.listDataRowAccountVoucherGroupResponceLog.Add(drT);

                            string _runningTallyCmpName = TallyCommon.getCurrentCompanyName();
                            string _runningTallyCmpGuid = TallyCommon.getCurrentCompanyNameGUID();

                            if (_runningTallyCmpGuid.Equals(TallyCommon.tallyConnectedCompanyGUID) && _runningTallyCmpName.Equals(TallyCommon.tallyConnectedCompany))
                            {
                                TallyExport _objTallyExport = new TallyExport();
                                Thread worker = new Thread(() => _objTallyExport.AccountVoucherDataExportToTally(drT));
                                worker.Start();
                                workerList.Add(worker);
                            }
                            else
                            {
                                foreach (Thread running in workerList)
                                {
                                    running.Join();
                                }
                                throw new Exception("Company Mismatch" + Environment.NewLine + "From Tally Currently Selected Company Name Is " + _runningTallyCmpName + Environment.NewLine + "Before Export From Tally Selected Company Name Is " + TallyCommon.tallyConnectedCompany + Environment.NewLine + "Please Change Company Name From Tally Then Try Again.");
                            }
                        }

                        foreach (Thread worker in workerList)
                        {
                            worker.Join();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Closes the whole application unless an export lock is present. In that case
        /// CheckTallyExportProcess shows a message and nothing closes.
        /// </summary>
        private void butClose_Click(object sender, EventArgs e)
        {
            try
            {
                if (CheckTallyExportProcess(false))
                    return;

                Application.Exit();
                Application.ExitThread();
            }
            catch { }
        }

        private void spc_Detail_Responce_Buttons_SizeChanged(object sender, EventArgs e)
        {
            SplitContainer parentcontainer = (SplitContainer)sender;

            but_DiscrepancyVoucherValue.Width = parentcontainer.Width / 3;
            butExportToTally.Width = but_DiscrepancyVoucherValue.Width;
            butClose.Width = but_DiscrepancyVoucherValue.Width; 
        }

        /// <summary>
        /// Starts a full export of groups, ledgers and vouchers on bgWorker_Group. It needs the
        /// voucher table to have rows, so a month with vouchers must be loaded first. The progress
        /// timer runs while the worker is active.
        /// </summary>
        private void butExportToTally_Click(object sender, EventArgs e)
        {
            if (CheckTallyExportProcess(false))
                return;
            Boolean openProcess = true;
            // The progress timer is stopped before the run and started again just before the
            // worker starts.
            timer_Ledger_Voucher_Count_Process.Enabled = false;
            timer_Ledger_Voucher_Count_Process.Stop();

            // Clearing the three log lists means saveTallyResponceLogTable skips any category that
            // this run does not reach.
            TallyCommon.listDataRowAccountGroupResponceLog = null;
            TallyCommon.listDataRowAccountLedgerResponceLog = null;
            TallyCommon.listDataRowAccountVoucherGroupResponceLog = null;
            try
            {
                // A missing or empty voucher table blocks the whole export, including groups and
                // ledgers, and asks for a month to be chosen.
                if (dtAccVoucherGroup == null)
                    openProcess = false;

                if (dtAccVoucherGroup != null)
                    if (dtAccVoucherGroup.Rows.Count.Equals(0))
                        openProcess = false;

                if (openProcess)
                {
                    
                    MessageBox.Show("Very Important." + Environment.NewLine + "Tally application need to running it is mandatory. Please don't close middle of process.",aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                
                    // A finished run leaves CancellationPending set through its CancelAsync call.
                    // RunWorkerAsync clears it on the next start, so this check stops a start only
                    // while that flag is still set.
                    if (bgWorker_Group.CancellationPending)
                    {
                        MessageBox.Show("Previouse process cancellation pending. Please try after some time, or close the form and try again.", "GarreDor", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }

                    if (dtAccVoucherGroup.Rows.Count>0)
                        timer_Ledger_Voucher_Count_Process.Enabled = true;
                    
                    timer_Ledger_Voucher_Count_Process.Start();
                    
                    // RunWorkerAsync throws while the worker is busy. The catch below then shows
                    // that message instead of starting a second export.
                    bgWorker_Group.RunWorkerAsync();
                }
                else
                {
                    MessageBox.Show("Please select the month of year voucher detail.", "GarreDor", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "GarreDor", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Fills the log box, and for ledgers the party box, from the row just entered. It returns
        /// quietly while an export lock exists. The XML text, when present, is added below a
        /// separator line.
        /// </summary>
        private void DataGridView_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (CheckTallyExportProcess(true))
                return;

            DataGridView currentDataGridView = (DataGridView)sender;
            string xmldata = "";
            string log = "";
            // Groups show only the response text and the XML; the party box is cleared.
            if (currentDataGridView == dgv_GroupView)
            {
                log = currentDataGridView.Rows[e.RowIndex].Cells["trl_responce_data"].Value.ToString();
                xmldata = currentDataGridView.Rows[e.RowIndex].Cells["trl_xml_data"].Value.ToString();

                if (xmldata.Trim().Length > 0)
                {
                    log = log + Environment.NewLine + "------XML Data-----" + Environment.NewLine + xmldata;
                }

                rtb_ResponceLog.Text = log;
                rtb_Information.Text = "";

                return;
            }

            if (currentDataGridView == dgv_LedgerView)
            {
                // Ledgers collect their code, tax number, contact and address fields, trimmed,
                // except email and mobile.
                string trl_a_refcode = currentDataGridView.Rows[e.RowIndex].Cells["lm_refcode"].Value.ToString().Trim(); ;
                string trl_a_tinno = currentDataGridView.Rows[e.RowIndex].Cells["cus_tinno"].Value.ToString().Trim(); ;
                string trl_b_ledgerphone = currentDataGridView.Rows[e.RowIndex].Cells["lm_alternatecode"].Value.ToString().Trim();
                string trl_b_contactperson = currentDataGridView.Rows[e.RowIndex].Cells["lm_street"].Value.ToString().Trim();
                string trl_b_address = currentDataGridView.Rows[e.RowIndex].Cells["lm_address"].Value.ToString().Trim();
                string trl_b_place = currentDataGridView.Rows[e.RowIndex].Cells["lm_place"].Value.ToString().Trim();
                string trl_b_location = currentDataGridView.Rows[e.RowIndex].Cells["lm_location"].Value.ToString().Trim();
                string trl_b_landmark = currentDataGridView.Rows[e.RowIndex].Cells["lm_landmark"].Value.ToString().Trim();
                string trl_b_state = currentDataGridView.Rows[e.RowIndex].Cells["lm_state"].Value.ToString().Trim();
                string trl_b_country = currentDataGridView.Rows[e.RowIndex].Cells["lm_country"].Value.ToString().Trim();
                string trl_b_pin = currentDataGridView.Rows[e.RowIndex].Cells["lm_pin"].Value.ToString().Trim();
                string trl_b_email = currentDataGridView.Rows[e.RowIndex].Cells["lm_email"].Value.ToString();
                string trl_b_mobileno = currentDataGridView.Rows[e.RowIndex].Cells["lm_mobile"].Value.ToString();
 
                string Information = "";
                // Only non-empty fields are added, each on its own line, and some get a label. For
                // example, a code of "L01" with everything else empty gives just "Code :: L01" and
                // a line break.
                if (trl_a_refcode.Length > 0)
                    Information = Information + "Code :: " + trl_a_refcode + Environment.NewLine;

                if (trl_a_tinno.Length > 0)
                    Information = Information + "Tin No :: " + trl_a_tinno + Environment.NewLine;

                if (trl_b_ledgerphone.Length > 0)
                    Information = Information + "Alternate Code :: " + trl_b_ledgerphone + Environment.NewLine;

                if (trl_b_contactperson.Length > 0)
                    Information = Information + trl_b_contactperson + Environment.NewLine;

                if (trl_b_address.Length > 0)
                    Information = Information + trl_b_address + Environment.NewLine;
                if (trl_b_place.Length > 0)
                    Information = Information + trl_b_place + Environment.NewLine;
                if (trl_b_location.Length > 0)
                    Information = Information + trl_b_location + Environment.NewLine;
                if (trl_b_landmark.Length > 0)
                    Information = Information + trl_b_landmark + Environment.NewLine;
                if (trl_b_state.Length > 0)
                    Information = Information + trl_b_state + Environment.NewLine;
                if (trl_b_country.Length > 0)
                    Information = Information + trl_b_country + Environment.NewLine;
                if (trl_b_pin.Length > 0)
                    Information = Information + trl_b_pin + Environment.NewLine;
                if (trl_b_email.Length > 0)
                    Information = Information + "Email :: " + trl_b_email + Environment.NewLine;
                if (trl_b_mobileno.Length > 0)
                    Information = Information + "Mobile :: " + trl_b_mobileno + Environment.NewLine;

                log = currentDataGridView.Rows[e.RowIndex].Cells["lm_trl_responce_data"].Value.ToString();
                xmldata = currentDataGridView.Rows[e.RowIndex].Cells["trl_xml_data"].Value.ToString();

                if (xmldata.Trim().Length > 0)
                {
                    log = log + Environment.NewLine + "------XML Data-----" + Environment.NewLine + xmldata;
                }
                rtb_ResponceLog.Text = log;
                rtb_Information.Text = Information;

                return;
            }

            if (currentDataGridView == dgv_VoucherView)
            {
                log = currentDataGridView.Rows[e.RowIndex].Cells["vcd_trl_responce_data"].Value.ToString();
                string vouchertablepkvalue = currentDataGridView.Rows[e.RowIndex].Cells["vcd_trl_table_pk_value"].Value.ToString(); ;
                xmldata = currentDataGridView.Rows[e.RowIndex].Cells["trl_xml_data"].Value.ToString();
                if (xmldata.Trim().Length > 0)
                {
                    // For vouchers, the voucher's key is written between the separator and the
                    // XML, which marks which voucher the XML belongs to.
                    log = log + Environment.NewLine + "------XML Data-----" + Environment.NewLine + vouchertablepkvalue + Environment.NewLine + xmldata;
                }
                rtb_ResponceLog.Text = log;
                rtb_Information.Text = "";

                return;
            }

        }

        /// <summary>
        /// Runs the export on the worker thread, in a fixed order: groups, ledgers, vouchers. For
        /// each category it brings the grid to the front, exports, then saves the results on the UI
        /// thread. The finally block saves any category that was not saved, releases the export
        /// lock and resets the progress display.
        /// </summary>
        private void bgWorker_Group_DoWork(object sender, DoWorkEventArgs e)
        {
            // Returns without taking the lock if cancellation is already pending.
            if (bgWorker_Group.CancellationPending)
            {
                return;
            }

            bool OpenGrp = false;
            bool OpenLed = false;
            bool OpenVou = false;

            try
            {
                // Takes the export lock for this machine. While it exists, CheckTallyExportProcess
                // makes other handlers, here and on other machines, refuse to act.
                _dbLock = SQLDB.LockDB(GlobalVariables.ServerName, GlobalVariables.SqlInstanceName, GlobalVariables.SqlPort, GlobalVariables.SqlUserId, GlobalVariables.SqlPassword, "TallyExport-" + Environment.MachineName);

                // Groups go first, so parent groups exist before ledgers are exported, and ledgers
                // before the vouchers of the month.
                RunOnUI(() => GridView_SetBackFront("group"));
                DataExportToTally(1);
                RunOnUI(() => saveTallyResponceLogTable("group"));
                OpenGrp = true;

                RunOnUI(() => GridView_SetBackFront("ledger"));
                DataExportToTally(2);
                RunOnUI(() => saveTallyResponceLogTable("ledger"));
                OpenLed = true;

                RunOnUI(() => GridView_SetBackFront("voucher"));
                DataExportToTally(3);
                RunOnUI(() => saveTallyResponceLogTable("voucher"));
                OpenVou = true;
            }
            catch (Exception ex)
            {

                // The first failure stops the remaining categories. The flags show which
                // categories were saved before the failure.
                MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Saves and recounts every category whose flag is still false. Results that a
                // failed export wrote into its chunk copies are still stored. A category that
                // never started has a null list, which saveTallyResponceLogTable skips.
                RunOnUI(() =>
                {
                    if (!OpenGrp)
                    {
                        saveTallyResponceLogTable("group");
                        displayStatusCount("group");
                    }

                    if (!OpenLed)
                    {
                        saveTallyResponceLogTable("ledger");
                        displayStatusCount("ledger");
                    }

                    if (!OpenVou)
                    {
                        saveTallyResponceLogTable("voucher");
                        displayStatusCount("voucher");
                    }

                    // An empty name resets the filters of all three grids to show every row.
                    dgvResetFilter("");
                });

                SQLDB.unLockDB(_dbLock, GlobalVariables.ServerName, GlobalVariables.SqlInstanceName, GlobalVariables.SqlPort, GlobalVariables.SqlUserId, GlobalVariables.SqlPassword);

                // Sets CancellationPending. The Export button checks this flag, and the next
                // RunWorkerAsync clears it.
                bgWorker_Group.CancelAsync();
                
                // Stops the progress timer and zeroes the counters, so the progress grid shows 0/0
                // with its generic header again.
                RunOnUI(() =>
                {
                    timer_Ledger_Voucher_Count_Process.Enabled = false;
                    timer_Ledger_Voucher_Count_Process.Stop();
                    dgv_TallyProcessStatus.Columns["Tally Export Status"].HeaderText = "Tally Export Status";
                    TallyCommon.RunningDispalyGroupLedgerVoucherName = "";
                    TallyCommon.ProcessSuccessCount = 0;
                    TallyCommon.ProcessFailedCount = 0;
                    TallyCommon.TotalProcessRecordCount = 0;
                    showProcessStatus();
                });
            }
        }

        /// <summary>
        /// Releases the screen lock taken in Shown. Any error is ignored so that closing always
        /// completes.
        /// </summary>
        private void TallyDataTransfer_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {
                SQLDB.unLockDB(_dbScreenLock, GlobalVariables.ServerName, GlobalVariables.SqlInstanceName, GlobalVariables.SqlPort, GlobalVariables.SqlUserId, GlobalVariables.SqlPassword);
            }
            catch { }
        }

        /// <summary>
        /// Returns true while an export lock exists anywhere, that is, when checkDBLock returns a
        /// non-empty machine name. Unless silent is set, it also tells the user whether the lock
        /// belongs to this machine or names the other one. Hover and click handlers call it with
        /// silent set, so they give up quietly.
        /// </summary>
        private Boolean CheckTallyExportProcess(Boolean silent)
        {
            Boolean bReturn = true;
            string dbCheckStatus = SQLDB.checkDBLock(GlobalVariables.ServerName, GlobalVariables.SqlInstanceName, GlobalVariables.SqlPort, GlobalVariables.SqlUserId, GlobalVariables.SqlPassword, "TallyExport-");
            if (!dbCheckStatus.Equals(""))
            {
                if (!silent)
                {
                    if (dbCheckStatus.Equals(Environment.MachineName))
                    {
                        MessageBox.Show("Already tally export process going on....", "GarreDor", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                    else
                    {
                        MessageBox.Show("Already tally export process going on from the system " + dbCheckStatus, "GarreDor", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                    }
                }
            }
            else
                bReturn = false;

            return bReturn;
        }

        /// <summary>
        /// Applies WinFormXButton.Disable again on every resize of the form.
        /// </summary>
        private void TallyDataTransfer_Resize(object sender, EventArgs e)
        {
            WinFormXButton.Disable(this);
        }

        /// <summary>
        /// Opens the voucher discrepancy dialog for the mapped company and year, unless an export
        /// is running.
        /// </summary>
        private void but_DiscrepancyVoucherValue_Click(object sender, EventArgs e)
        {
            if (CheckTallyExportProcess(false))
                return;

            AccountVoucherDataFix accountVoucherDataFix = new AccountVoucherDataFix(TallyCommon.selectedCompanyName, TallyCommon.selectedFinancialYear);
            accountVoucherDataFix.ShowDialog();
        }

        /// <summary>
        /// Cuts rows into chunks and returns them in order. A splitTotal of 0 or less returns one
        /// chunk with all rows. Otherwise the chunk size is ceil(n / splitTotal), and the last
        /// chunk is shortened to the rows left. For example, 25 rows with 10 give a size of 3, so 8
        /// chunks of 3 and 1 chunk of 1. 5 rows with 10 give a size of 1, so 5 single-row chunks.
        /// </summary>
        internal static List<DataRow[]> SplitDataRow(DataRow[] originalDataRow, int splitTotal)
        {
            int noOfSplitTotal = originalDataRow.Length;
            int RemainingRecords = 0;
            if (splitTotal > 0)
            {
                noOfSplitTotal = originalDataRow.Length / splitTotal;
                // DivRem supplies the remainder. Any remainder adds one to the size, which makes
                // the division round up: 25/10 gives 2 with remainder 5, so the size is 3.
                Math.DivRem(originalDataRow.Length, splitTotal, out RemainingRecords);
                if (RemainingRecords > 0)
                {
                    noOfSplitTotal = noOfSplitTotal + 1;
                }
            }
            List<DataRow[]> resultDataRow = new List<DataRow[]>();
            DataRow[] dataRows = null;
            int temp = 0;
            // When the array is no longer than the chunk size, it is returned as one chunk. For
            // example, 1 row with a size of 1, or any array when splitTotal is 0.
            if (originalDataRow.Length <= noOfSplitTotal)
            {
                resultDataRow.Add(originalDataRow);

            }
            else
            {
                int counter = 0;

                foreach (DataRow dr in originalDataRow)
                {
                    if (dataRows == null)
                    {
                        counter = 0;
                        // Before a new chunk starts, its size is cut to the rows left. At row 25
                        // of 25 with a size of 3, one row is left, so the last array has length 1
                        // and fills exactly.
                        int left = originalDataRow.Length - temp;
                        if (left < noOfSplitTotal)
                            noOfSplitTotal = left;

                        dataRows = new DataRow[noOfSplitTotal];
                    }

                    temp = temp + 1;
                    dataRows[counter] = dr;
                    counter = counter + 1;
                    if (counter == noOfSplitTotal)
                    {
                        resultDataRow.Add(dataRows);
                        dataRows = null;
                    }
                }
            }
            if (dataRows != null && dataRows.Length > 0)
            {
                resultDataRow.Add(dataRows);
            }
            return resultDataRow;
        }

        /// <summary>
        /// Refreshes the progress grid while an export runs. The exporters update the TallyCommon
        /// counters from the worker threads.
        /// </summary>
        private void timer_Ledger_Voucher_Count_Process_Tick(object sender, EventArgs e)
        {
            showProcessStatus();
        }

        /// <summary>
        /// Copies the shared counters into the progress row. Total shows done over total. For
        /// example, 7 successes and 2 failures of 20 give "9/20". Errors are ignored, because the
        /// timer may tick before the grid has its columns.
        /// </summary>
        private void showProcessStatus()
        {
            try
            {
                #region Process Status
                dgv_TallyProcessStatus.Rows[0].Cells["Tally Export Status"].Value = TallyCommon.RunningDispalyGroupLedgerVoucherName;
                dgv_TallyProcessStatus.Rows[0].Cells["Success"].Value = TallyCommon.ProcessSuccessCount.ToString();
                dgv_TallyProcessStatus.Rows[0].Cells["Failed"].Value = TallyCommon.ProcessFailedCount.ToString();
                dgv_TallyProcessStatus.Rows[0].Cells["Total"].Value = (TallyCommon.ProcessSuccessCount + TallyCommon.ProcessFailedCount).ToString() + "/" + TallyCommon.TotalProcessRecordCount.ToString();
                #endregion
            }
            catch (Exception)
            {
            }

        }

        private void ts_Menu_MouseEnter(object sender, EventArgs e)
        {
            ToolStrip ts = (ToolStrip)sender;
            ts.Cursor = Cursors.Hand;
        }

        /// <summary>
        /// Shows the group grid with its status filter reset, recounts its statuses and puts a
        /// message in the banner when no groups were loaded. It does nothing while an export is
        /// running.
        /// </summary>
        private void tsb_AccountGroup_Click(object sender, EventArgs e)
        {
            TextBoxClear();
            if (CheckTallyExportProcess(false))
                return;
            but_Message.Text = "";
            dgvResetFilter("group");
            if (dtAccGrp.Rows.Count.Equals(0))
                but_Message.Text = "Account Group Record Not Found";

            displayStatusCount("group");
            GridView_SetBackFront("group");
        }

        /// <summary>
        /// Same as the group button, for the ledger grid.
        /// </summary>
        private void tsb_AccountLedger_Click(object sender, EventArgs e)
        {
            TextBoxClear();
            if (CheckTallyExportProcess(false))
                return;
            but_Message.Text = "";
            dgvResetFilter("ledger");
            if (dtAccLedger.Rows.Count.Equals(0))
                but_Message.Text = "Ledger Group Record Not Found";
            displayStatusCount("ledger");
            GridView_SetBackFront("ledger");
        }

        /// <summary>
        /// Gives the buttons in the bottom strip fixed widths of 140, 280 and 105 pixels whenever
        /// the container is resized.
        /// </summary>
        private void spc_Status_Button_SizeChanged(object sender, EventArgs e)
        {
            SplitContainer parentcontainer = (SplitContainer)sender;

            butExportToTally.Width = 140;
            but_DiscrepancyVoucherValue.Width = 280;
            butClose.Width = 105;
        }

        /// <summary>
        /// After a Yes, runs the whole loadSetting sequence again. The grids, the connection, the
        /// templates, the months and the group and ledger data are all rebuilt. The default answer
        /// is No.
        /// </summary>
        private void tsb_ReconnectTally_Click(object sender, EventArgs e)
        {
            TextBoxClear();
            if (CheckTallyExportProcess(false))
                return;

            string confirmMessage = "Do you wish reconnect tally";
            DialogResult confirm = MessageBox.Show(confirmMessage, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);
            if (confirm == DialogResult.Yes)
                loadSetting();
        }

        /// <summary>
        /// Shows the voucher grid for the month held in tssb_VoucherMonth.Tag, loading it only if
        /// that Tag differs from the grid's Tag. The Tag has the form "display text,month,year",
        /// for example "None,0,0" at start. After a split, Timy holds the text, Timm the month and
        /// Timd the year.
        /// </summary>
        private void tssb_VoucherMonth_ButtonClick(object sender, EventArgs e)
        {
            TextBoxClear();
            if (CheckTallyExportProcess(false))
                return;

            string[] VouchMonth = tssb_VoucherMonth.Tag.ToString().Split(new char[] { ',' });
            but_Message.Text = "";
            // Clicking the same month again reuses the loaded table. Only a change of month, or a
            // Tag cleared after an error, queries the database.
            if (!tssb_VoucherMonth.Tag.ToString().Equals(dgv_VoucherView.Tag.ToString()))
            {
                string Timy = VouchMonth[0];
                int Timm = Convert.ToInt32(VouchMonth[1].ToString());
                int Timd = Convert.ToInt32(VouchMonth[2].ToString());

                dgv_VoucherView.Tag = tssb_VoucherMonth.Tag;
                loadAccountVoucherGroup(Timy, Timm, Timd,0);
            }
            displayStatusCount("voucher");
            if (dtAccVoucherGroup.Rows.Count.Equals(0))
                but_Message.Text = "Account Voucher Record Not Found";

            dgvResetFilter("voucher");
            GridView_SetBackFront("voucher");
        }

        /// <summary>
        /// Puts the clicked month into the button text and builds the three-part Tag from the item
        /// text and the item's "month,year" Tag. It then loads the month through the button-click
        /// handler.
        /// </summary>
        private void tssb_VoucherMonth_DropDownItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            if (CheckTallyExportProcess(false))
                return;
            tssb_VoucherMonth.Text = "Account Voucher From The Month Of [" + e.ClickedItem.Text + "]";
            tssb_VoucherMonth.Tag = e.ClickedItem.Text + "," + e.ClickedItem.Tag;
            tssb_VoucherMonth_ButtonClick(tssb_VoucherMonth, new EventArgs());
        }

        private void TextBoxClear()
        {
            rtb_ResponceLog.Clear();
            rtb_Information.Clear();
        }

        /// <summary>
        /// Shows a hand cursor and the italic link font over a status count above zero, which marks
        /// it as clickable. Header cells have index -1 and are skipped.
        /// </summary>
        private void dgv_Status_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (CheckTallyExportProcess(true))
                return;

            DataGridView gridView = (DataGridView)sender;

            gridView.Cursor = Cursors.Default;
            if (e.ColumnIndex > -1 && e.RowIndex > -1 && Convert.ToInt32(gridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString()) > 0)
            {
                gridView.Cursor = Cursors.Hand;
                gridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.Font = TallyCommon.GridView_LinkFontItalic;
            }
        }
        /// <summary>
        /// Restores the link font for counts above zero and the normal font for zero, matching what
        /// displayStatusCount set.
        /// </summary>
        private void dgv_Status_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            if (CheckTallyExportProcess(true))
                return;

            DataGridView gridView = (DataGridView)sender;

            gridView.Cursor = Cursors.Default;
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                if (Convert.ToInt32(gridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString()) > 0)
                    gridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.Font = TallyCommon.GridView_LinkFont;
                else
                    gridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Style.Font = TallyCommon.GridView_NormalFont;
            }
        }

        /// <summary>
        /// Filters the grid for the clicked status row by the clicked column. The Total column
        /// gives "tallystatus&lt;&gt;''", which matches every row with a status; any other column
        /// gives, for example, "tallystatus='Failed'". The filter is kept in the matching field so
        /// the search box can add to it. A count of 0 does nothing.
        /// </summary>
        private void dgv_Status_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {

            if (CheckTallyExportProcess(true))
                return;

            DataGridView gridView = (DataGridView)sender;

            if (e.ColumnIndex > -1 && e.RowIndex > -1 && Convert.ToInt32(gridView.Rows[e.RowIndex].Cells[e.ColumnIndex].Value.ToString()) > 0)
            {
                string contidion = "<>''";
                if (!gridView.Columns[e.ColumnIndex].Name.Equals("Total"))
                {
                    contidion = "='" + gridView.Columns[e.ColumnIndex].Name + "'";
                }

                switch (e.RowIndex)
                {
                    case 0:
                        {
                            dtAccGrpFilter = "tallystatus" + contidion;
                            DataView dv = dtAccGrp.DefaultView;
                            dv.RowFilter = dtAccGrpFilter;
                            dgv_GroupView.DataSource = dv;

                            GridView_SetBackFront("group");
                            cbReExport.SelectedIndex = 0;
                            cbReExport.Enabled = false;
                            break;
                        }
                    case 1:
                        {
                            dtAccLedgerFilter = "tallystatus" + contidion;
                            DataView dv = dtAccLedger.DefaultView;
                            dv.RowFilter = dtAccLedgerFilter;
                            dgv_LedgerView.DataSource = dv;

                            GridView_SetBackFront("ledger");
                            cbReExport.SelectedIndex = 0;
                            cbReExport.Enabled = false;
                            break;
                        }
                    case 2:
                        {
                            dtAccVoucherGroupFilter = "tallystatus" + contidion;
                            DataView dv = dtAccVoucherGroup.DefaultView;
                            dv.RowFilter = dtAccVoucherGroupFilter;
                            dgv_VoucherView.DataSource = dv;

                            GridView_SetBackFront("voucher");
                            cbReExport.SelectedIndex = 0;
                            // For vouchers, the re-export box is enabled again from the whole
                            // table's Modified and Success counts, not from the filtered view.
                            int modifyCount = (int)dtAccVoucherGroup.Compute("count(tallystatus)", "tallystatus='Modified'");
                            int successCount = (int)dtAccVoucherGroup.Compute("count(tallystatus)", "tallystatus='Success'");
                            cbReExport.Enabled = modifyCount + successCount > 0 ? true : false;
                            break;
                        }
                    default: break;
                }

                // The title bar takes the clicked column's colour, which shows which status filter
                // is active.
                but_SelectionTitle.BackColor = gridView.Columns[e.ColumnIndex].DefaultCellStyle.BackColor;
                but_SelectionTitle.FlatAppearance.MouseDownBackColor = gridView.Columns[e.ColumnIndex].DefaultCellStyle.BackColor;
                but_SelectionTitle.FlatAppearance.MouseOverBackColor = gridView.Columns[e.ColumnIndex].DefaultCellStyle.BackColor;
            }
        }

        /// <summary>
        /// Splits the top strip evenly between the two information boxes. For example, a width of
        /// 1254 gives 627 pixels each.
        /// </summary>
        private void spc_CompanySelectAndCreate_SizeChanged(object sender, EventArgs e)
        {
            SplitContainer parentcontainer = (SplitContainer)sender;
            gb_CompanyInformation.Width = parentcontainer.Width / 2;
            gb_TallyCompanyInformation.Width = gb_CompanyInformation.Width;
        }

        /// <summary>
        /// Writes one category's export results back. It keeps the rows already marked Success,
        /// replaces the rest with the exported chunk copies, then upserts a response-log row for
        /// each row whose Transferred flag is set. The log's pending changes go to
        /// usp_tally_responce_log. It does nothing when that category's list is null or empty, and
        /// errors are written to the export log.
        /// </summary>
        private void saveTallyResponceLogTable(string accountName)
        {
            try
            {
                DataTable dt = null;
                if (accountName.ToLower().Equals("group") && TallyCommon.listDataRowAccountGroupResponceLog != null)
                {
                    if (TallyCommon.listDataRowAccountGroupResponceLog.Count > 0)
                    {
                        DataTable dtDB = dtAccGrp.Clone();
                        // Rows with a Success response are kept, because the export skips them
                        // when their status is Success. Every other row is replaced below by its
                        // chunk copy, which carries the new results.
                        DataRow[] drSucccess = dtAccGrp.Select("trl_responce_status='Success'");
                        if (drSucccess.Length > 0)
                        {
                            dtDB = drSucccess.CopyToDataTable();
                            dtAccGrp.Rows.Clear();
                            dtAccGrp.Merge(dtDB);
                        }
                        else
                        {
                            dtAccGrp.Rows.Clear();
                        }

                        for (int i = 0; i < TallyCommon.listDataRowAccountGroupResponceLog.Count; i++)
                        {
                            // Each chunk copy is merged back in. Rows added by this merge carry
                            // the Transferred flag and the response fields that the export set.
                            dtAccGrp.Merge(TallyCommon.listDataRowAccountGroupResponceLog[i].CopyToDataTable());
                        }

                        DataRow[] drTransferred = dtAccGrp.Select("Transferred=1");
                        foreach (DataRow dr in drTransferred)
                        {
                            // A log row for the same key is reused and overwritten; if none
                            // exists, a new row is added. The log then holds one row per key.
                            DataRow[] dtRow = TallyCommon.dtTallyGroupResponceLog.Select("trl_table_pk_value='" + dr["gm_trl_table_pk_value"].ToString() + "'");
                            DataRow drIns = null;
                            bool exeInsert = false;
                            if (dtRow.Length.Equals(0))
                            {
                                exeInsert = true;
                                drIns = TallyCommon.dtTallyGroupResponceLog.NewRow();
                            }
                            else
                            {
                                drIns = dtRow[0];
                            }

                            drIns["trl_type"] = "group";
                            drIns["trl_table_pk_value"] = dr["gm_trl_table_pk_value"].ToString();
                            drIns["trl_responce_data"] = dr["trl_responce_data"].ToString();
                            // The status is stored as 1 for Success and 0 otherwise. The loaders
                            // read it back with Convert.ToBoolean.
                            drIns["trl_responce_status"] = dr["trl_responce_status"].ToString().Equals("Success") ? 1 : 0;
                            drIns["trl_responce_date"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                            drIns["trl_companyid"] = TallyCommon.selectedCompanyId;
                            drIns["trl_financial_year"] = TallyCommon.selectedFinancialYear;
                            drIns["trl_xml_data"] = dr["trl_xml_data"].ToString();
                            // The current record timestamp is stored. On the next load, a row
                            // whose timestamp is unchanged comes back as Success, and a changed
                            // one as Modified.
                            drIns["trl_timestamp_value"] = Convert.ToInt64(dr["gm_timestampvalue"].ToString());
                            drIns["trl_transaction_date"] = Convert.ToDateTime(dr["gm_tsdate"].ToString()).ToString("yyyy-MM-dd");
                            drIns["trl_tally_guid"] = TallyCommon.tallyConnectedCompanyGUID;
                            drIns["trl_isabstract"] = 0;

                            if (exeInsert)
                            {
                                TallyCommon.dtTallyGroupResponceLog.Rows.Add(drIns);
                            }
                        }
                        // GetChanges returns only the added and modified log rows, so the stored
                        // procedure gets just this run's updates. It returns null when nothing
                        // changed, and then no call is made.
                        dt = TallyCommon.dtTallyGroupResponceLog.GetChanges();
                        if (dt != null)
                        {
                            List<object> _listQueryAndParameter = new List<object>();
                            _listQueryAndParameter.Add(dt);
                            Calleria.Tools.Common.SQLCMD.executeStoreProcedure(ref _listQueryAndParameter, "usp_tally_responce_log", 500);
                        }

                    }
                }
                else if (accountName.ToLower().Equals("ledger") && TallyCommon.listDataRowAccountLedgerResponceLog != null)
                {
                    if (TallyCommon.listDataRowAccountLedgerResponceLog.Count > 0)
                    {
                        DataTable dtDB = dtAccLedger.Clone();
                        // Ledgers follow the same steps as groups, with the lm_ prefixed response
                        // columns, lm_timestampvalue and lm_tsDate.
                        DataRow[] drSucccess = dtAccLedger.Select("lm_trl_responce_status='Success'");
                        if (drSucccess.Length > 0)
                        {
                            dtDB = drSucccess.CopyToDataTable();
                            dtAccLedger.Rows.Clear();
                            dtAccLedger.Merge(dtDB);
                        }
                        else
                        {
                            dtAccLedger.Rows.Clear();
                        }

                        for (int i = 0; i < TallyCommon.listDataRowAccountLedgerResponceLog.Count; i++)
                        {
                            dtAccLedger.Merge(TallyCommon.listDataRowAccountLedgerResponceLog[i].CopyToDataTable());
                        }
                        DataRow[] drTransferred = dtAccLedger.Select("Transferred=1");
                        foreach (DataRow dr in drTransferred)
                        {
                            DataRow[] dtRow = TallyCommon.dtTallyLedgerResponceLog.Select("trl_table_pk_value='" + dr["lm_trl_table_pk_value"].ToString() + "'");
                            DataRow drIns = null;
                            bool exeInsert = false;
                            if (dtRow.Length.Equals(0))
                            {
                                exeInsert = true;
                                drIns = TallyCommon.dtTallyLedgerResponceLog.NewRow();
                            }
                            else
                            {
                                drIns = dtRow[0];
                            }


                            drIns["trl_type"] = "ledger";
                            drIns["trl_table_pk_value"] = dr["lm_trl_table_pk_value"].ToString();
                            drIns["trl_responce_data"] = dr["lm_trl_responce_data"].ToString();
                            drIns["trl_responce_status"] = dr["lm_trl_responce_status"].ToString().Equals("Success") ? 1 : 0;
                            drIns["trl_responce_date"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                            drIns["trl_companyid"] = TallyCommon.selectedCompanyId;
                            drIns["trl_financial_year"] = TallyCommon.selectedFinancialYear;
                            drIns["trl_xml_data"] = dr["trl_xml_data"].ToString();
                            drIns["trl_timestamp_value"] = Convert.ToInt64(dr["lm_timestampvalue"].ToString());
                            drIns["trl_transaction_date"] = Convert.ToDateTime(dr["lm_tsDate"].ToString()).ToString("yyyy-MM-dd");
                            drIns["trl_tally_guid"] = TallyCommon.tallyConnectedCompanyGUID;
                            drIns["trl_isabstract"] = 0;

                            if (exeInsert)
                            {
                                TallyCommon.dtTallyLedgerResponceLog.Rows.Add(drIns);
                            }

                        }
                        dt = TallyCommon.dtTallyLedgerResponceLog.GetChanges();
                        if (dt != null)
                        {
                            List<object> _listQueryAndParameter = new List<object>();
                            _listQueryAndParameter.Add(dt);
                            Calleria.Tools.Common.SQLCMD.executeStoreProcedure(ref _listQueryAndParameter, "usp_tally_responce_log", 500);
                        }

                    }

                }
                else if (accountName.ToLower().Equals("voucher") && TallyCommon.listDataRowAccountVoucherGroupResponceLog != null)
                {
                    if (TallyCommon.listDataRowAccountVoucherGroupResponceLog.Count > 0)
                    {
                        DataTable dtDB = dtAccVoucherGroup.Clone();
                        // Vouchers follow the same steps, with the vcd_ prefixed columns and the
                        // voucher date as transaction date.
                        DataRow[] drSucccess = dtAccVoucherGroup.Select("vcd_trl_responce_status='Success'");
                        if (drSucccess.Length > 0)
                        {
                            dtDB = drSucccess.CopyToDataTable();
                            dtAccVoucherGroup.Rows.Clear();
                            dtAccVoucherGroup.Merge(dtDB);
                        }
                        else
                        {
                            dtAccVoucherGroup.Rows.Clear();
                        }

                        for (int i = 0; i < TallyCommon.listDataRowAccountVoucherGroupResponceLog.Count; i++)
                        {
                            dtAccVoucherGroup.Merge(TallyCommon.listDataRowAccountVoucherGroupResponceLog[i].CopyToDataTable());
                        }

                        DataRow[] drTransferred = dtAccVoucherGroup.Select("Transferred=1");

                        foreach (DataRow dr in drTransferred)
                        {
                            DataRow[] dtRow = TallyCommon.dtTallyVoucherResponceLog.Select("trl_table_pk_value='" + dr["vcd_trl_table_pk_value"].ToString() + "'");
                            DataRow drIns = null;
                            bool exeInsert = false;
                            if (dtRow.Length.Equals(0))
                            {
                                exeInsert = true;
                                drIns = TallyCommon.dtTallyVoucherResponceLog.NewRow();
                            }
                            else
                            {
                                drIns = dtRow[0];
                            }


                            drIns["trl_type"] = "voucher";
                            drIns["trl_table_pk_value"] = dr["vcd_trl_table_pk_value"].ToString();
                            drIns["trl_responce_data"] = dr["vcd_trl_responce_data"].ToString();
                            drIns["trl_responce_status"] = dr["vcd_trl_responce_status"].ToString().Equals("Success") ? 1 : 0;
                            drIns["trl_responce_date"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                            drIns["trl_companyid"] = TallyCommon.selectedCompanyId;
                            drIns["trl_financial_year"] = TallyCommon.selectedFinancialYear;
                            drIns["trl_xml_data"] = dr["trl_xml_data"].ToString();
                            drIns["trl_timestamp_value"] = Convert.ToInt64(dr["vcd_timestampvalue"].ToString());
                            drIns["trl_transaction_date"] = Convert.ToDateTime(dr["vcd_voucherdt"].ToString()).ToString("yyyy-MM-dd");
                            drIns["trl_tally_guid"] = TallyCommon.tallyConnectedCompanyGUID;
                            // Only voucher log rows take the abstract flag from the row; groups
                            // and ledgers store 0.
                            drIns["trl_isabstract"] = dr["isabstract"].ToString();

                            if (exeInsert)
                            {
                                TallyCommon.dtTallyVoucherResponceLog.Rows.Add(drIns);
                            }
                        }
                        dt = TallyCommon.dtTallyVoucherResponceLog.GetChanges();
                        if (dt != null)
                        {
                            List<object> _listQueryAndParameter = new List<object>();
                            _listQueryAndParameter.Add(dt);
                            Calleria.Tools.Common.SQLCMD.executeStoreProcedure(ref _listQueryAndParameter, "usp_tally_responce_log", 500);
                        }

                    }

                }
            }
            catch (Exception ex)
            {
                _log.WriteTallyExportLog(ex, "saveTallyResponceLogTable");
            }

        }

        /// <summary>
        /// Sets the row filter "tallystatus&lt;&gt;''" on one named table, or on all three when the
        /// name matches none of them. It restores the title bar to the Total colour. The saved
        /// status filter fields are not touched here.
        /// </summary>
        private void dgvResetFilter(string accountName)
        {
            try
            {
                string defaultFilter = "tallystatus<>''";
                if (accountName.ToLower().Equals("group"))
                {
                    dtAccGrp.DefaultView.RowFilter = defaultFilter;
                }
                else if (accountName.ToLower().Equals("ledger"))
                {
                    dtAccLedger.DefaultView.RowFilter = defaultFilter;
                }
                else if (accountName.ToLower().Equals("voucher"))
                {
                    dtAccVoucherGroup.DefaultView.RowFilter = defaultFilter;
                }
                else
                {
                    dtAccGrp.DefaultView.RowFilter = defaultFilter;
                    dtAccLedger.DefaultView.RowFilter = defaultFilter;
                    dtAccVoucherGroup.DefaultView.RowFilter = defaultFilter;
                }
                but_SelectionTitle.BackColor = dgv_Status.Columns["Total"].DefaultCellStyle.BackColor;
                but_SelectionTitle.FlatAppearance.MouseDownBackColor = dgv_Status.Columns["Total"].DefaultCellStyle.BackColor;
                but_SelectionTitle.FlatAppearance.MouseOverBackColor = dgv_Status.Columns["Total"].DefaultCellStyle.BackColor;
            }
            catch { }
        }
       
        /// <summary>
        /// Double-clicking a voucher number opens that voucher's detail dialog. The hidden key and
        /// abstract flag decide which procedure loads it.
        /// </summary>
        private void dgv_VoucherView_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            if (CheckTallyExportProcess(true))
                return;

            DataGridView dgv = (DataGridView)sender;
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                if (dgv.Columns[e.ColumnIndex].Name.Equals("vcd_voucherno"))
                {
                    string vcd_trl_table_pk_value = dgv.Rows[e.RowIndex].Cells["vcd_trl_table_pk_value"].Value.ToString();
                    bool isabstract = Convert.ToBoolean(dgv.Rows[e.RowIndex].Cells["isabstract"].Value.ToString());

                    loadAccountVoucher(vcd_trl_table_pk_value, isabstract);
                }
            }
        }

        /// <summary>
        /// Shows the hand cursor only over the voucher number column, the one that responds to a
        /// double-click.
        /// </summary>
        private void dgv_VoucherView_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (CheckTallyExportProcess(true))
                return;

            DataGridView dgv = (DataGridView)sender;

            dgv.Cursor = Cursors.Default;
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                if (dgv.Columns[e.ColumnIndex].Name.Equals("vcd_voucherno"))
                {
                    dgv.Cursor = Cursors.Hand;
                }
            }
        }

        /// <summary>
        /// Brings the chosen grid to the front and aims the search box at that grid's main name
        /// column. The title is set from the matching toolbar button, and the search text is
        /// cleared. Each column lookup is wrapped in its own try, so a grid without its columns
        /// still switches.
        /// </summary>
        private void GridView_SetBackFront(string accountName)
        {
            try
            {
                try
                {
                    lbl_SearchTitle.Text = "Search";
                    lbl_SearchTitle.Tag = "";
                }
                catch { }

                if (accountName.ToLower().Equals("group"))
                {
                    try
                    {
                        lbl_SearchTitle.Text = "Search for " + dgv_GroupView.Columns["tgm_group_name"].HeaderText;
                        lbl_SearchTitle.Tag = "tgm_group_name";
                    }
                    catch { }
                    but_SelectionTitle.Text = tsb_AccountGroup.Text;
                    dgv_VoucherView.SendToBack();
                    dgv_LedgerView.SendToBack();
                    dgv_GroupView.BringToFront();
                    CurrentDGVBringToFront = dgv_GroupView;
                }
                else if (accountName.ToLower().Equals("ledger"))
                {
                    try
                    {
                        lbl_SearchTitle.Text = "Search for " + dgv_LedgerView.Columns["lm_ledgername"].HeaderText;
                        lbl_SearchTitle.Tag = "lm_ledgername";
                    }
                    catch { }
                    but_SelectionTitle.Text = tsb_AccountLedger.Text;
                    dgv_VoucherView.SendToBack();
                    dgv_GroupView.SendToBack();
                    dgv_LedgerView.BringToFront();
                    CurrentDGVBringToFront = dgv_LedgerView;
                }
                else if (accountName.ToLower().Equals("voucher"))
                {
                    try
                    {
                        lbl_SearchTitle.Text = "Search for " + dgv_VoucherView.Columns["vtm_type"].HeaderText;
                        lbl_SearchTitle.Tag = "vtm_type";
                    }
                    catch { }
                    but_SelectionTitle.Text = tssb_VoucherMonth.Text;
                    dgv_LedgerView.SendToBack();
                    dgv_GroupView.SendToBack();
                    dgv_VoucherView.BringToFront();
                    CurrentDGVBringToFront = dgv_VoucherView;
                }
                // Clearing the text raises TextChanged when the box had text. That applies the
                // stored status filter again with an empty prefix on the grid now in front.
                txt_Search.Text = "";
            }
            catch { }
        }

        /// <summary>
        /// Clicking one of the listed columns makes it the search column and names it in the search
        /// label. The list is checked with a substring test on the column name.
        /// </summary>
        private void DataGridView_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            if (CheckTallyExportProcess(true))
                return;

            DataGridView gridView = (DataGridView)sender;

            if (e.ColumnIndex > -1 && e.RowIndex > -1 && "tgm_parent_group_name, tgm_group_name, tgm_group_name, lm_ledgername, vtm_type, vtm_tally_vchtype, vcd_voucherno, vcd_voucherdt, Total".Contains(gridView.Columns[e.ColumnIndex].Name))
            {
                lbl_SearchTitle.Tag = gridView.Columns[e.ColumnIndex].Name;
                lbl_SearchTitle.Text = "Search for " + gridView.Columns[e.ColumnIndex].HeaderText;
            }
        }

        /// <summary>
        /// Filters the front grid by a prefix match on the search column, ANDed with its stored
        /// status filter. For example, "tallystatus='Failed'" with column lm_ledgername and text
        /// "Ab" gives "tallystatus='Failed' and lm_ledgername like ('Ab%')". Quotes in the text are
        /// doubled.
        /// </summary>
        private void txt_Search_TextChanged(object sender, EventArgs e)
        {
            try
            {
                if (CheckTallyExportProcess(true))
                    return;

                if (lbl_SearchTitle.Tag.ToString().Equals(""))
                    return;

                TextBox tb = (TextBox)sender;
                string contition = "";
                if (CurrentDGVBringToFront == dgv_GroupView)
                {
                    contition = (dtAccGrpFilter.Length > 0 ? dtAccGrpFilter + " and " : "") + lbl_SearchTitle.Tag.ToString() + " like ('" + tb.Text.Replace("'", "''") + "%')";
                    DataView dv = dtAccGrp.DefaultView;
                    dv.RowFilter = contition;
                    dgv_GroupView.DataSource = dv;
                }
                else if (CurrentDGVBringToFront == dgv_LedgerView)
                {
                    contition = (dtAccLedgerFilter.Length > 0 ? dtAccLedgerFilter + " and " : "") + lbl_SearchTitle.Tag.ToString() + " like ('" + tb.Text.Replace("'", "''") + "%')";
                    DataView dv = dtAccLedger.DefaultView;
                    dv.RowFilter = contition;
                    dgv_LedgerView.DataSource = dv;
                }
                else if (CurrentDGVBringToFront == dgv_VoucherView)
                {
                    // Voucher searches convert the column to a string first, so number, value and
                    // date columns can be matched by prefix too.
                    contition = (dtAccVoucherGroupFilter.Length > 0 ? dtAccVoucherGroupFilter + " and " : "") + " convert(" + lbl_SearchTitle.Tag.ToString() + ", 'System.String') like ('" + tb.Text.Replace("'", "''") + "%')";
                    DataView dv = dtAccVoucherGroup.DefaultView;
                    dv.RowFilter = contition;
                    dgv_VoucherView.DataSource = dv;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, "GarreDor", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// The search box fills the rest of the title row. For example, a width of 942 minus the
        /// label's 225 pixels at left 0 leaves 717.
        /// </summary>
        private void spc_View_Title_SizeChanged(object sender, EventArgs e)
        {
            SplitContainer sc = (SplitContainer)sender;
            txt_Search.Width = sc.Width - (lbl_SearchTitle.Width + lbl_SearchTitle.Left);
        }



        /// <summary>
        /// Opens the abstract voucher settings as a modal dialog.
        /// </summary>
        private void tsb_AbstractVoucherSetting_Click(object sender, EventArgs e)
        {
            if (CheckTallyExportProcess(false))
                return;

            SettingForAbstractVoucherExportToTally abstractVoucherSetting = new SettingForAbstractVoucherExportToTally(true);
            abstractVoucherSetting.ShowDialog();
        }

        private void runbgw_ExportSummary()
        {
        }



        /// <summary>
        /// Shows the month-wise export summary unless an export or the summary query is running or
        /// the summary has no rows. If the dialog returns a month, the matching menu item is found
        /// by its text and loaded as if it had been picked from the dropdown.
        /// </summary>
        private void tsb_TallyExportSummary_Click(object sender, EventArgs e)
        {
            if (CheckTallyExportProcess(false))
                return;


            if (bgw_ExportSummary.IsBusy)
            {
                MessageBox.Show("Data process going on please wait....", aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            if (dtTallyExportSummary == null)
            {
                runbgw_ExportSummary();
                return;
            }



            if (dtTallyExportSummary.Rows.Count.Equals(0))
            {
                MessageBox.Show("No Data.", aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }
            try
            {
                MonthWiseVoucherTallyExportCurrentStatus frmMonthWiseVoucherTallyExportCurrentStatus = new MonthWiseVoucherTallyExportCurrentStatus(ref dtTallyExportSummary);
                frmMonthWiseVoucherTallyExportCurrentStatus.ShowDialog();

                if (!frmMonthWiseVoucherTallyExportCurrentStatus.ReturnSelecteMonth.Trim().Equals(""))
                {
                    foreach (ToolStripMenuItem t in tssb_VoucherMonth.DropDown.Items)
                    {
                        if (t.Text.Equals(frmMonthWiseVoucherTallyExportCurrentStatus.ReturnSelecteMonth))
                        {
                            tssb_VoucherMonth.Text = "Account Voucher From The Month Of [" + t.Text + "]";
                            tssb_VoucherMonth.Tag = t.Text + "," + t.Tag;
                            tssb_VoucherMonth_ButtonClick(tssb_VoucherMonth, new EventArgs());
                            break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// With a handler attached, DataGridView does not show its default error dialog for
        /// formatting or parsing failures in the four grids wired here, and this handler records
        /// nothing.
        /// </summary>
        private void DataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;
        }

        /// <summary>
        /// Runs on the UI thread after DoWork returns. It recounts all three categories, releases
        /// the export lock again and resets the progress display, in a finally block so this
        /// happens even if a recount fails.
        /// </summary>
        private void bgWorker_Group_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                displayStatusCount("group");
                displayStatusCount("ledger");
                displayStatusCount("voucher");

                runbgw_ExportSummary();

            }
            catch (Exception)
            {
            }
            finally
            {
                SQLDB.unLockDB(_dbLock, GlobalVariables.ServerName, GlobalVariables.SqlInstanceName, GlobalVariables.SqlPort, GlobalVariables.SqlUserId, GlobalVariables.SqlPassword);

                timer_Ledger_Voucher_Count_Process.Enabled = false;
                timer_Ledger_Voucher_Count_Process.Stop();
                dgv_TallyProcessStatus.Columns["Tally Export Status"].HeaderText = "Tally Export Status";
                TallyCommon.RunningDispalyGroupLedgerVoucherName = "";
                TallyCommon.ProcessSuccessCount = 0;
                TallyCommon.ProcessFailedCount = 0;
                TallyCommon.TotalProcessRecordCount = 0;
                showProcessStatus();
            }
        }

        /// <summary>
        /// Queries the export summary for this company, year and Tally GUID into the shared summary
        /// table, on the worker thread.
        /// </summary>
        private void bgw_ExportSummary_DoWork(object sender, DoWorkEventArgs e)
        {
            dtTallyExportSummary = SQLDT.dataTable("usp_tally_export_current_status " + TallyCommon.selectedCompanyId + ",'" + SqlText(TallyCommon.selectedFinancialYear) + "','" + SqlText(TallyCommon.tallyConnectedCompanyGUID) + "'", SQLConnection.getServerConnection(500), 500);
        }

        /// <summary>
        /// Adds a long column named Total and makes every column writable, so the summary table can
        /// be changed after the query has filled it.
        /// </summary>
        private void bgw_ExportSummary_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            dtTallyExportSummary.Columns.Add("Total", typeof(long));
            foreach (DataColumn dc in dtTallyExportSummary.Columns)
            {
                dc.ReadOnly = false;
            }
        }

        /// <summary>
        /// Runs a re-export when a choice other than the prompt row is picked. It reloads the
        /// current month with that ReExportID, runs the Export button's handler, and sets the box
        /// back to the prompt. That reset fires this handler again with ID 0, which does nothing.
        /// </summary>
        private void cbReExport_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (CheckTallyExportProcess(false))
                return;

            try
            {
                DataRowView dv = (DataRowView)cbReExport.SelectedItem;
                int ID = Convert.ToInt32(dv.Row["ID"].ToString());
                if (ID > 0)
                {
                    // The current month comes from the voucher grid's Tag in "text,month,year"
                    // form, the same Tag the month button set when it last loaded data.
                    string[] VouchMonth = dgv_VoucherView.Tag.ToString().Split(new char[] { ',' });
                    string Timy = VouchMonth[0];
                    int Timm = Convert.ToInt32(VouchMonth[1].ToString());
                    int Timd = Convert.ToInt32(VouchMonth[2].ToString());
                    loadAccountVoucherGroup(Timy, Timm, Timd,ID);
                    butExportToTally_Click(sender,e);
                    cbReExport.SelectedIndex = 0;
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
