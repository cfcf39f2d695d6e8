/*
 * Shows every row of hq_outlet_datasync_header in a grid, with each row's local record count, lets
 * the user filter rows by URI method and, when GarreDor.Common.GlobalVariables.IsServer is set,
 * adds buttons per row to run a sync, fetch the HQ record count or zero the stored timestamp.
 * Loading runs in a chain: Shown calls but_Reload_Click, which rebuilds the text columns and
 * starts bgw. bgw_DoWork then fills lstobjarray off the UI thread, and bgw_RunWorkerCompleted
 * copies those arrays into grid rows, appends the button columns and reapplies the filter. The
 * company fields set during loading are later read by HQServerRequestProcess, and the three column
 * index fields tie the button columns to the click and cursor handlers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Calleria.Shortcut
{
    /// <summary>
    /// The constructor only builds and lays out the controls; no data is read until the form is
    /// shown.
    /// </summary>
    public class HQOutletDatasyncList : Form
    {
        /// <summary>
        /// Taken from the first row of company_master on each load and passed to the HQ request in
        /// HQServerRequestProcess.
        /// </summary>
        private int cmp_id = 0;
        private DataTable dtCMP = new DataTable();
        private string cmp_name = "";
        private long cmp_outlet_registered_id = 0;
        private DataTable dtHODH = new DataTable();

        private BackgroundWorker bgw_progressbar = new BackgroundWorker();
        private BackgroundWorker bgw = new BackgroundWorker();
        /// <summary>
        /// Set by bgw_DoWork instead of letting the worker fault, read by bgw_RunWorkerCompleted
        /// and reset to null at the start of every reload.
        /// </summary>
        private Exception BackgroundWorkerException = null;
        /// <summary>
        /// One array per header row, in the same positional order as the text columns built in
        /// but_Reload_Click, because DataGridViewRowCollection.Add(object[]) fills cells by
        /// position.
        /// </summary>
        private List<object[]> lstobjarray = new List<object[]>();
        /// <summary>
        /// Positions of the button columns in dgv_DatasyncList.Columns. They stay -1 when the
        /// buttons are not added, so no real column index matches them.
        /// </summary>
        private int DataSyncManual_Index = -1, GetDataCountInHQ_Index = -1, ResetTimestampValue_Index = -1;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.SplitContainer spc_Main;
        private System.Windows.Forms.DataGridView dgv_DatasyncList;
        private System.Windows.Forms.Button but_Close;
        private ProgBar.ProgBarPlus progBarPlus1;
        private System.Windows.Forms.SplitContainer spc_DatasyncList_Log;
        private System.Windows.Forms.RichTextBox rtb_Log;
        private System.Windows.Forms.SplitContainer spc_Method_DatasyncList;
        private System.Windows.Forms.RadioButton rb_PostMethod;
        private System.Windows.Forms.RadioButton rb_GetMethod;
        private System.Windows.Forms.RadioButton rb_AllMethod;
        private System.Windows.Forms.Label lbl_FilterbyTitle;
        private System.Windows.Forms.Button but_Reload;

        /// <summary>
        /// Runs the size handler once so the progress bar width and log splitter are set before the
        /// first resize.
        /// </summary>
        public HQOutletDatasyncList()
        {
            InitializeComponent();
            HQOutletDatasyncList_SizeChanged(this, new EventArgs());
        }

        /// <summary>
        /// The close can still be cancelled by HQOutletDatasyncList_FormClosing while a load is
        /// running.
        /// </summary>
        private void but_Close_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Runs on the bgw worker thread and touches no controls; it only fills fields that the
        /// completed handler reads on the UI thread. An empty company_master or an unconvertible
        /// value throws, which aborts the whole load and ends up in BackgroundWorkerException.
        /// </summary>
        private void Load_HQ_Outlet_Datasync_List()
        {
            dtCMP = Tools.Common.SQLDT.dataTable("select * from company_master", Tools.Common.SQLConnection.getServerConnection(500));
            cmp_id = Convert.ToInt32(dtCMP.Rows[0]["cmp_id"].ToString());
            cmp_name = dtCMP.Rows[0]["cmp_name"].ToString();
            cmp_outlet_registered_id = Convert.ToInt64(dtCMP.Rows[0]["cmp_outlet_registered_id"].ToString());

            // rowno is numbered by hodh_id while the rows come back ordered by process order and
            // then method, so the # column need not run 1, 2, 3 down the grid. The date is built
            // as style 103 (dd/mm/yyyy) plus the first 8 characters of style 14 (hh:mi:ss). The
            // query column holds a ready count statement for each row's table.
            dtHODH = Tools.Common.SQLDT.dataTable("select row_number()over(order by hodh_id) as rowno, hodh_id, hodh_parent_hodh_id, hodh_name, hodh_hq_server_data_sync_process_id, hodh_process_order, hodh_uri_method, hodh_uri, (convert(varchar(10), hodh_datasync_date, 103) + ' ' + convert(varchar(8), hodh_datasync_date, 14)) as hodh_datasync_date, hodh_last_recived_timestamp_value, hodh_active, hodh_table_name, hodh_post_method_table_where_condition, 'select count(*) from ' + hodh_table_name + ' with(nolock)' as query from hq_outlet_datasync_header order by hodh_process_order, hodh_uri_method", Tools.Common.SQLConnection.getServerConnection(500));

            // Cleared first so a reload does not append a second copy of every row.
            lstobjarray.Clear();
            foreach (DataRow drHODH in dtHODH.Rows)
            {
                int rowno = Convert.ToInt32(drHODH["rowno"].ToString());
                int hodh_id = Convert.ToInt32(drHODH["hodh_id"].ToString());
                int hodh_parent_hodh_id = Convert.ToInt32(drHODH["hodh_parent_hodh_id"].ToString());
                string hodh_name = drHODH["hodh_name"].ToString();
                int hodh_hq_server_data_sync_process_id = Convert.ToInt32(drHODH["hodh_hq_server_data_sync_process_id"].ToString());
                int hodh_process_order = Convert.ToInt32(drHODH["hodh_process_order"].ToString());
                string hodh_uri_method = drHODH["hodh_uri_method"].ToString();
                string hodh_uri = drHODH["hodh_uri"].ToString();
                string hodh_datasync_date = drHODH["hodh_datasync_date"].ToString();
                // Convert.ToInt64 and Convert.ToBoolean fail on a NULL column, because
                // DBNull.ToString() gives an empty string, and that failure stops the load.
                long hodh_last_recived_timestamp_value = Convert.ToInt64(drHODH["hodh_last_recived_timestamp_value"].ToString());
                bool hodh_active = Convert.ToBoolean(drHODH["hodh_active"].ToString());
                string hodh_table_name = drHODH["hodh_table_name"].ToString();
                string hodh_post_method_table_where_condition = drHODH["hodh_post_method_table_where_condition"].ToString();

                // When hodh_table_name is NULL, SQL Server's default string concatenation makes
                // the query column NULL, so the string is empty, no count runs and the cell shows
                // an empty string.
                string query = drHODH["query"].ToString();
                // This runs one extra scalar query per header row, so load time grows with the
                // number of rows.
                object Record_Count_In_Local = query.Trim().Length > 0 ? Tools.Common.SQLCMD.executeScalar(query, Tools.Common.SQLConnection.getServerConnection(500)) : "";

                // Fourteen values whose order must match the fourteen text columns;
                // hodh_last_recived_timestamp_value lands in the column named TimestampValue.
                object[] objarr = new object[] { rowno, hodh_id, hodh_parent_hodh_id, hodh_name, hodh_datasync_date, hodh_last_recived_timestamp_value, hodh_hq_server_data_sync_process_id, hodh_process_order, hodh_uri_method, hodh_uri, hodh_active, hodh_table_name, hodh_post_method_table_where_condition, Record_Count_In_Local };
                lstobjarray.Add(objarr);
            }
        }

        /// <summary>
        /// The designer sets TopMost to true so the form opens in front; it is switched off here so
        /// it does not stay above other windows, and then the first load starts.
        /// </summary>
        private void HQOutletDatasyncList_Shown(object sender, EventArgs e)
        {
            TopMost = false;
            but_Reload_Click(but_Reload, new EventArgs());
        }

        /// <summary>
        /// The sender check lets this handler be shared, but only bgw does loading work.
        /// </summary>
        private void bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                if (sender == bgw)
                {
                    Load_HQ_Outlet_Datasync_List();
                }
            }
            catch (Exception ex)
            {
                BackgroundWorkerException = ex;
            }
        }

        /// <summary>
        /// Runs on the UI thread, so it is the only place where the loaded arrays touch the grid.
        /// The controls disabled by but_Reload_Click are re-enabled at the end whether or not the
        /// load failed.
        /// </summary>
        private void bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (BackgroundWorkerException == null)
            {
                if (sender == bgw)
                {
                    foreach (object[] objarr in lstobjarray)
                    {
                        // Refresh is called after each added row, so the grid repaints as it
                        // fills.
                        dgv_DatasyncList.Rows.Add(objarr);
                        dgv_DatasyncList.Refresh();
                    }

                    //Data Sync Manual

                    if (GarreDor.Common.GlobalVariables.IsServer)
                    {
                        // Button columns are added after the data rows, so they sit at the end of
                        // the Columns collection and their index is Count - 1 right after each
                        // Add. With the 14 text columns that gives indices 14, 15 and 16.
                        // DisplayIndex only moves them visually, to positions 1, 6 and 8.
                        DataGridViewButtonColumn dgvbtncol = new DataGridViewButtonColumn();
                        dgvbtncol.HeaderText = "Data Sync Manual";
                        dgvbtncol.Text = "Sync";
                        dgvbtncol.Name = "DataSyncManual";
                        dgvbtncol.DisplayIndex = 1;
                        dgvbtncol.UseColumnTextForButtonValue = true;
                        dgvbtncol.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                        dgvbtncol.Width = 100;
                        dgv_DatasyncList.Columns.Add(dgvbtncol);
                        DataSyncManual_Index = (dgv_DatasyncList.Columns.Count - 1);

                        //Get Data Count In HQ
                        dgvbtncol = new DataGridViewButtonColumn();
                        dgvbtncol.HeaderText = "Get Data Count In HQ";
                        dgvbtncol.Text = "Get";
                        dgvbtncol.Name = "GetDataCountInHQ";
                        dgvbtncol.DisplayIndex = 6;
                        dgvbtncol.UseColumnTextForButtonValue = true;
                        dgvbtncol.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                        dgvbtncol.Width = 100;
                        dgv_DatasyncList.Columns.Add(dgvbtncol);
                        GetDataCountInHQ_Index = (dgv_DatasyncList.Columns.Count - 1);

                        //Reset Timestamp Value
                        dgvbtncol = new DataGridViewButtonColumn();
                        dgvbtncol.HeaderText = "Reset Timestamp Value";
                        dgvbtncol.Text = "Reset";
                        dgvbtncol.Name = "ResetTimestampValue";
                        dgvbtncol.DisplayIndex = 8;
                        dgvbtncol.UseColumnTextForButtonValue = true;
                        dgvbtncol.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                        dgvbtncol.Width = 100;
                        dgv_DatasyncList.Columns.Add(dgvbtncol);
                        ResetTimestampValue_Index = (dgv_DatasyncList.Columns.Count - 1);
                    }

                    // Added rows start visible, so the handler is called directly to hide the rows
                    // that do not match the checked filter; no CheckedChanged event fires because
                    // the checked button has not changed.
                    if (rb_AllMethod.Checked)
                    {
                        RadioButton_CheckedChanged(rb_AllMethod, new EventArgs());
                    }
                    else if (rb_GetMethod.Checked)
                    {
                        RadioButton_CheckedChanged(rb_GetMethod, new EventArgs());
                    }
                    else if (rb_PostMethod.Checked)
                    {
                        RadioButton_CheckedChanged(rb_PostMethod, new EventArgs());
                    }
                }
            }
            else
            {
                // On failure the grid keeps its rebuilt columns but has no rows, and only the
                // message is shown in the log.
                writeRTBLog(BackgroundWorkerException.Message);
            }
            progBarPlus1.Visible = false;

            dgv_DatasyncList.Enabled = true;
            but_Close.Enabled = true;
            but_Reload.Enabled = true;

            rb_AllMethod.Enabled = true;
            rb_GetMethod.Enabled = true;
            rb_PostMethod.Enabled = true;

            Cursor = Cursors.Default;
            progBarPlus1.CylonRun = false;

        }

        /// <summary>
        /// The progress bar stretches from the left edge to the Reload button, and the list takes
        /// 75% of the split height. For example, 676 × 75 / 100 gives a splitter distance of 507;
        /// multiplying before dividing keeps the integer result from dropping to zero.
        /// </summary>
        private void HQOutletDatasyncList_SizeChanged(object sender, EventArgs e)
        {
            progBarPlus1.Width = but_Reload.Left;
            spc_DatasyncList_Log.SplitterDistance = (spc_DatasyncList_Log.Height * 75 / 100);
        }

        /// <summary>
        /// While bgw is still loading, closing is refused so the completed handler does not run
        /// against a closed form.
        /// </summary>
        private void HQOutletDatasyncList_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (bgw.IsBusy)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// The cursor is reset to the default on every cell and becomes a hand only over the three
        /// button columns.
        /// </summary>
        private void dgv_DatasyncList_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            dgv_DatasyncList.Cursor = Cursors.Default;

            if (e.ColumnIndex.Equals(DataSyncManual_Index))
            {
                dgv_DatasyncList.Cursor = Cursors.Hand;
            }
            else if (e.ColumnIndex.Equals(GetDataCountInHQ_Index))
            {
                dgv_DatasyncList.Cursor = Cursors.Hand;
            }
            else if (e.ColumnIndex.Equals(ResetTimestampValue_Index))
            {
                dgv_DatasyncList.Cursor = Cursors.Hand;
            }
        }

        /// <summary>
        /// All three actions run on the UI thread, and the window is minimized while they work. Any
        /// exception restores the window and is written to the log, so the grid is left unchanged.
        /// </summary>
        private void dgv_DatasyncList_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                // Header cells report RowIndex -1 and have no row values to read.
                if (e.RowIndex < 0)
                {
                    return;
                }

                if (e.ColumnIndex.Equals(DataSyncManual_Index))
                {
                    WindowState = FormWindowState.Minimized;
                    // hodh_id is read from its hidden column by name, so renaming that column in
                    // but_Reload_Click breaks these lookups.
                    int hodh_id = Convert.ToInt32(dgv_DatasyncList.Rows[e.RowIndex].Cells["hodh_id"].Value.ToString());
                    string hodh_uri_method = dgv_DatasyncList.Rows[e.RowIndex].Cells["hodh_uri_method"].Value.ToString();

                    long HQDataCount = 0;
                    HQServerRequestProcess(hodh_id, hodh_uri_method, false, out HQDataCount);

                    // A full reload follows the sync so the date, timestamp and local count shown
                    // for every row come from the database again.
                    but_Reload_Click(but_Reload, new EventArgs());
                    WindowState = FormWindowState.Normal;
                }
                else if (e.ColumnIndex.Equals(GetDataCountInHQ_Index))
                {
                    WindowState = FormWindowState.Minimized;
                    int hodh_id = Convert.ToInt32(dgv_DatasyncList.Rows[e.RowIndex].Cells["hodh_id"].Value.ToString());
                    string hodh_uri_method = dgv_DatasyncList.Rows[e.RowIndex].Cells["hodh_uri_method"].Value.ToString();

                    long HQDataCount = 0;
                    HQServerRequestProcess(hodh_id, hodh_uri_method, true, out HQDataCount);

                    // With UseColumnTextForButtonValue switched off, this one cell shows the
                    // returned number instead of the column's "Get" text; other rows keep "Get".
                    DataGridViewButtonCell dgvbtncell = (DataGridViewButtonCell)dgv_DatasyncList.Rows[e.RowIndex].Cells["GetDataCountInHQ"];
                    dgvbtncell.UseColumnTextForButtonValue = false;
                    dgvbtncell.Value = HQDataCount;
                    WindowState = FormWindowState.Normal;
                }
                else if (e.ColumnIndex.Equals(ResetTimestampValue_Index))
                {
                    WindowState = FormWindowState.Minimized;
                    int hodh_id = Convert.ToInt32(dgv_DatasyncList.Rows[e.RowIndex].Cells["hodh_id"].Value.ToString());

                    // Only the database row is changed here; the grid cell is set to 0 to match,
                    // without a reload.
                    Tools.Common.SQLCMD.executeNonQuery("update hq_outlet_datasync_header set hodh_last_recived_timestamp_value=0 where hodh_id=" + hodh_id, Tools.Common.SQLConnection.getServerConnection(500));
                    dgv_DatasyncList.Rows[e.RowIndex].Cells["TimestampValue"].Value = 0;
                    WindowState = FormWindowState.Normal;
                }
            }
            catch (Exception ex)
            {
                WindowState = FormWindowState.Normal;
                writeRTBLog(ex.Message);
            }
        }

        /// <summary>
        /// Builds a HQOutletDataSyncService.BaseSetting from the license data, the company fields
        /// loaded earlier, the chosen header row, the database version and the datasync settings,
        /// then hands it to HQOutletDataSyncProcess. GetDataCountOnly is passed through, and the
        /// process's out value becomes HQDataCount. It depends on cmp_id and
        /// cmp_outlet_registered_id having been loaded first.
        /// </summary>
        private void HQServerRequestProcess(int hodh_id, string hodh_uri_method, bool GetDataCountOnly, out long HQDataCount)
        {
            HQOutletDataSyncService.BaseSetting objbs = new HQOutletDataSyncService.BaseSetting();

            //License
            objbs.oar = Activation.RegistrationLicenseData.getData("");
            objbs.RegistrationMaster_CRMCustomerId = objbs.oar.CustomerId;

            //Company
            objbs.CompanyMaster_CompanyId = cmp_id;
            objbs.CompanyMaster_CRMCustomerId = cmp_outlet_registered_id;
            objbs.license_secureid = objbs.oar.SecureId;
            objbs.hodh_id = hodh_id;
            objbs.hodh_uri_method = hodh_uri_method;

            DataTable dtHODS = Tools.Common.SQLDT.dataTable("select * from hq_outlet_datasync_setting with(nolock)", Tools.Common.SQLConnection.getServerConnection(500));

            object rm_version = Tools.Common.SQLCMD.executeScalar("select rm_version from registration_master with(nolock)", Tools.Common.SQLConnection.getServerConnection(500));
            // A null result becomes 0, and any value TryParse cannot read leaves d at 0, so
            // DatabaseVersion falls back to 0.
            rm_version = rm_version == null ? 0 : rm_version;
            decimal d = 0;
            decimal.TryParse(rm_version.ToString(), out d);
            objbs.DatabaseVersion = d;

            // With no setting rows, the license is checked against the activation service only to
            // raise a specific message. The response must have no error, ServerType 1, a non-blank
            // HQServerURL and HQParentCustomerId 0.
            if (dtHODS.Rows.Count.Equals(0))
            {
                Activation.objActivationResponce objActivationResp = Activation.LicenseVerification.getObjLinceseData(objbs.CompanyMaster_CRMCustomerId, false);
                if (objActivationResp.Error)
                {
                    throw new Exception(objActivationResp.Message + " in CRM server.");
                }
                else if (!objActivationResp.ServerType.Equals(1))
                {
                    throw new Exception("Server type code not a validate HQ server. Please check in CRM server.");
                }
                else if (objActivationResp.HQServerURL.Trim().Length.Equals(0))
                {
                    throw new Exception("HQ API URL is empty. Please check in CRM server.");
                }
                else if (!objActivationResp.HQParentCustomerId.Equals(0L))
                {
                    throw new Exception("Not allowed for outlet registration due to HQ parent customer ID not equal to zero value. Please check CRM server.");
                } 
            }

            // This check still throws when the settings table is empty even if every activation
            // check above passed, so a request needs at least one setting row.
            if (dtHODS.Rows.Count.Equals(0))
            {
                throw new Exception("HQ Outlet Datasync setting no data.");
            }

            // Each row overwrites the same four settings, so when there are several rows the last
            // one returned is used.
            foreach (DataRow drHODS in dtHODS.Rows)
            {
                objbs.HQServer_CRMCustomerId = Convert.ToInt64(drHODS["hods_crm_customer_id"].ToString());
                objbs.hods_base_url = drHODS["hods_base_url"].ToString();
                objbs.hods_active = Convert.ToBoolean(drHODS["hods_active"].ToString());
                objbs.hods_datasync_max_records_count = Convert.ToInt32(drHODS["hods_datasync_max_records_count"].ToString());
            }

            HQOutletDataSyncService.HQOutletDataSyncProcess objHQOutletDataSyncService = new HQOutletDataSyncService.HQOutletDataSyncProcess(ref objbs, GetDataCountOnly, out HQDataCount);
        }

        /// <summary>
        /// CheckedChanged fires for both the button being unchecked and the one being checked; only
        /// the checked one filters. "Show All Method" leaves the filter empty, which makes every
        /// row visible. Otherwise a row is visible only when its hodh_uri_method text equals "Get"
        /// or "Post" exactly, case included. Rows are hidden, not removed, so switching filters
        /// needs no reload.
        /// </summary>
        private void RadioButton_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                RadioButton objradiobutton = (RadioButton)sender;

                if (objradiobutton.Checked)
                {
                    string methodfilter = "";

                    if (objradiobutton == rb_GetMethod)
                    {
                        methodfilter = "Get";
                    }
                    else if (objradiobutton == rb_PostMethod)
                    {
                        methodfilter = "Post";
                    }

                    foreach (DataGridViewRow dgvrow in dgv_DatasyncList.Rows)
                    {
                        dgvrow.Visible = methodfilter.Trim().Equals("") || dgvrow.Cells["hodh_uri_method"].Value.ToString().Equals(methodfilter);
                    }
                }
            }
            catch (Exception ex)
            {
                writeRTBLog(ex.Message);
            }
        }

        /// <summary>
        /// Clears and rebuilds the grid's columns, locks the controls, then starts the background
        /// load; bgw_RunWorkerCompleted undoes the locking. Both the Shown handler and the sync
        /// button call it as well as the Reload button.
        /// </summary>
        private void but_Reload_Click(object sender, EventArgs e)
        {
            try
            {
                GarreDor.Common.GlobalVariables.ReadINI();

                rtb_Log.Clear();

                progBarPlus1.Visible = false;
                // Cleared so a failure from an earlier load is not reported again for this one.
                BackgroundWorkerException = null;

                Cursor = Cursors.WaitCursor;
                but_Close.Enabled = false;
                but_Reload.Enabled = false;

                rb_AllMethod.Enabled = false;
                rb_GetMethod.Enabled = false;
                rb_PostMethod.Enabled = false;

                // DataSource is cleared before Rows.Clear, because a DataGridView refuses to clear
                // rows while it is data-bound. Clearing the columns also removes the button
                // columns, which the completed handler adds again.
                dgv_DatasyncList.DataSource = null;
                dgv_DatasyncList.Rows.Clear();
                dgv_DatasyncList.Columns.Clear();

                //row number
                DataGridViewTextBoxColumn dgvdgvtextboxcol = new DataGridViewTextBoxColumn();
                dgvdgvtextboxcol.Name = "rowno";
                dgvdgvtextboxcol.HeaderText = "#";
                dgvdgvtextboxcol.Visible = true;
                dgvdgvtextboxcol.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                dgvdgvtextboxcol.Width = 50;
                dgv_DatasyncList.Columns.Add(dgvdgvtextboxcol);

                //hodh_id
                dgvdgvtextboxcol = new DataGridViewTextBoxColumn();
                // Hidden columns still hold their values, so code can read them by name from each
                // row.
                dgvdgvtextboxcol.Name = "hodh_id";
                dgvdgvtextboxcol.Visible = false;
                dgv_DatasyncList.Columns.Add(dgvdgvtextboxcol);

                //hodh_parent_hodh_id
                dgvdgvtextboxcol = new DataGridViewTextBoxColumn();
                dgvdgvtextboxcol.Name = "hodh_parent_hodh_id";
                dgvdgvtextboxcol.Visible = false;
                dgv_DatasyncList.Columns.Add(dgvdgvtextboxcol);

                //hodh_name
                dgvdgvtextboxcol = new DataGridViewTextBoxColumn();
                dgvdgvtextboxcol.Name = "hodh_name";
                dgvdgvtextboxcol.HeaderText = "Name";
                dgvdgvtextboxcol.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                dgv_DatasyncList.Columns.Add(dgvdgvtextboxcol);

                //hodh_datasync_date
                dgvdgvtextboxcol = new DataGridViewTextBoxColumn();
                dgvdgvtextboxcol.Name = "hodh_datasync_date";
                dgvdgvtextboxcol.HeaderText = "Datasync Date";
                dgvdgvtextboxcol.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                dgvdgvtextboxcol.Width = 180;
                dgv_DatasyncList.Columns.Add(dgvdgvtextboxcol);

                //TimestampValue
                dgvdgvtextboxcol = new DataGridViewTextBoxColumn();
                // This column name differs from the database field name, and the reset action
                // writes to it by this name.
                dgvdgvtextboxcol.Name = "TimestampValue";
                dgvdgvtextboxcol.HeaderText = "Timestamp Value";
                dgvdgvtextboxcol.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                dgvdgvtextboxcol.Width = 110;
                dgv_DatasyncList.Columns.Add(dgvdgvtextboxcol);

                //hodh_hq_server_data_sync_process_id
                dgvdgvtextboxcol = new DataGridViewTextBoxColumn();
                dgvdgvtextboxcol.Name = "hodh_hq_server_data_sync_process_id";
                dgvdgvtextboxcol.Visible = false;
                dgv_DatasyncList.Columns.Add(dgvdgvtextboxcol);

                //hodh_process_order
                dgvdgvtextboxcol = new DataGridViewTextBoxColumn();
                dgvdgvtextboxcol.Name = "hodh_process_order";
                dgvdgvtextboxcol.HeaderText = "Sync Order";
                dgvdgvtextboxcol.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                dgvdgvtextboxcol.Width = 60;
                dgv_DatasyncList.Columns.Add(dgvdgvtextboxcol);

                //hodh_uri_method
                dgvdgvtextboxcol = new DataGridViewTextBoxColumn();
                // Both the method filter and the click handler read this column by name.
                dgvdgvtextboxcol.Name = "hodh_uri_method";
                dgvdgvtextboxcol.HeaderText = "Method";
                dgvdgvtextboxcol.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                dgvdgvtextboxcol.Width = 60;
                dgv_DatasyncList.Columns.Add(dgvdgvtextboxcol);

                //hodh_uri
                dgvdgvtextboxcol = new DataGridViewTextBoxColumn();
                dgvdgvtextboxcol.Name = "hodh_uri";
                dgvdgvtextboxcol.HeaderText = "URI";
                dgvdgvtextboxcol.Visible = false;
                dgv_DatasyncList.Columns.Add(dgvdgvtextboxcol);

                //hodh_active
                dgvdgvtextboxcol = new DataGridViewTextBoxColumn();
                dgvdgvtextboxcol.Name = "hodh_active";
                dgvdgvtextboxcol.HeaderText = "Active";
                dgvdgvtextboxcol.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                dgvdgvtextboxcol.Width = 50;
                dgv_DatasyncList.Columns.Add(dgvdgvtextboxcol);

                //hodh_table_name
                dgvdgvtextboxcol = new DataGridViewTextBoxColumn();
                dgvdgvtextboxcol.Name = "hodh_table_name";
                dgvdgvtextboxcol.HeaderText = "Table Name";
                dgvdgvtextboxcol.Visible = false;
                dgv_DatasyncList.Columns.Add(dgvdgvtextboxcol);

                //hodh_post_method_table_where_condition
                dgvdgvtextboxcol = new DataGridViewTextBoxColumn();
                dgvdgvtextboxcol.Name = "hodh_post_method_table_where_condition";
                dgvdgvtextboxcol.HeaderText = "Table Where Condition";
                dgvdgvtextboxcol.Visible = false;
                dgv_DatasyncList.Columns.Add(dgvdgvtextboxcol);

                //Record_Count_In_Local
                dgvdgvtextboxcol = new DataGridViewTextBoxColumn();
                dgvdgvtextboxcol.Name = "Record_Count_In_Local";
                dgvdgvtextboxcol.HeaderText = "Record Count In Local";
                dgvdgvtextboxcol.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                dgvdgvtextboxcol.Width = 80;
                dgv_DatasyncList.Columns.Add(dgvdgvtextboxcol);
                dgv_DatasyncList.Refresh();

                dgv_DatasyncList.Enabled = false;

                progBarPlus1.Visible = true;
                progBarPlus1.CylonRun = true;
                // The progress bar control is passed as the worker argument, and its animation is
                // driven by CylonRun.
                bgw_progressbar.RunWorkerAsync(progBarPlus1);

                // Removing each handler before adding it keeps exactly one subscription across
                // repeated reloads; otherwise every reload would add another handler and the rows
                // would be added more than once.
                bgw.DoWork -= new DoWorkEventHandler(bgw_DoWork);
                bgw.DoWork += new DoWorkEventHandler(bgw_DoWork);
                bgw.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(bgw_RunWorkerCompleted);
                bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_RunWorkerCompleted);
                bgw.WorkerReportsProgress = true;
                bgw.RunWorkerAsync();
            }
            catch (Exception ex)
            {
                // In this path only Close and the cursor are restored; Reload, the filter buttons
                // and the grid stay as set above.
                writeRTBLog(ex.Message);
                but_Close.Enabled = true;
                Cursor = Cursors.Default;
            }
        }

        //-----Function Related-----
        private void writeRTBLog(string message)
        {
            // Adds one line per message. The log is cleared at the start of each reload, so it
            // only shows messages since the last load.
            rtb_Log.AppendText(message + Environment.NewLine);
        }

        /// <summary>
        /// Releases the designer's component container, if one was created, before the base form is
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the three nested splitters: filter buttons above the grid, the grid above the
        /// log, and the bottom bar with the progress bar and the Reload and Close buttons. It also
        /// connects every event handler used above, starts with "Show All Method" checked so the
        /// first load shows every row, and sets TopMost, which the Shown handler turns off.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            ProgBar.cBlendItems cBlendItems1 = new ProgBar.cBlendItems();
            ProgBar.cFocalPoints cFocalPoints1 = new ProgBar.cFocalPoints();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HQOutletDatasyncList));
            this.spc_Main = new System.Windows.Forms.SplitContainer();
            this.spc_DatasyncList_Log = new System.Windows.Forms.SplitContainer();
            this.spc_Method_DatasyncList = new System.Windows.Forms.SplitContainer();
            this.rb_PostMethod = new System.Windows.Forms.RadioButton();
            this.rb_GetMethod = new System.Windows.Forms.RadioButton();
            this.rb_AllMethod = new System.Windows.Forms.RadioButton();
            this.lbl_FilterbyTitle = new System.Windows.Forms.Label();
            this.dgv_DatasyncList = new System.Windows.Forms.DataGridView();
            this.rtb_Log = new System.Windows.Forms.RichTextBox();
            this.but_Reload = new System.Windows.Forms.Button();
            this.progBarPlus1 = new ProgBar.ProgBarPlus();
            this.but_Close = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).BeginInit();
            this.spc_Main.Panel1.SuspendLayout();
            this.spc_Main.Panel2.SuspendLayout();
            this.spc_Main.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_DatasyncList_Log)).BeginInit();
            this.spc_DatasyncList_Log.Panel1.SuspendLayout();
            this.spc_DatasyncList_Log.Panel2.SuspendLayout();
            this.spc_DatasyncList_Log.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Method_DatasyncList)).BeginInit();
            this.spc_Method_DatasyncList.Panel1.SuspendLayout();
            this.spc_Method_DatasyncList.Panel2.SuspendLayout();
            this.spc_Method_DatasyncList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_DatasyncList)).BeginInit();
            this.SuspendLayout();
            // 
            // spc_Main
            // 
            this.spc_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Main.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.spc_Main.IsSplitterFixed = true;
            this.spc_Main.Location = new System.Drawing.Point(0, 0);
            this.spc_Main.Name = "spc_Main";
            this.spc_Main.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spc_Main.Panel1
            // 
            this.spc_Main.Panel1.Controls.Add(this.spc_DatasyncList_Log);
            // 
            // spc_Main.Panel2
            // 
            this.spc_Main.Panel2.Controls.Add(this.but_Reload);
            this.spc_Main.Panel2.Controls.Add(this.progBarPlus1);
            this.spc_Main.Panel2.Controls.Add(this.but_Close);
            this.spc_Main.Size = new System.Drawing.Size(1398, 712);
            this.spc_Main.SplitterDistance = 676;
            this.spc_Main.SplitterWidth = 1;
            this.spc_Main.TabIndex = 0;
            // 
            // spc_DatasyncList_Log
            // 
            this.spc_DatasyncList_Log.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_DatasyncList_Log.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.spc_DatasyncList_Log.IsSplitterFixed = true;
            this.spc_DatasyncList_Log.Location = new System.Drawing.Point(0, 0);
            this.spc_DatasyncList_Log.Name = "spc_DatasyncList_Log";
            this.spc_DatasyncList_Log.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spc_DatasyncList_Log.Panel1
            // 
            this.spc_DatasyncList_Log.Panel1.Controls.Add(this.spc_Method_DatasyncList);
            // 
            // spc_DatasyncList_Log.Panel2
            // 
            this.spc_DatasyncList_Log.Panel2.Controls.Add(this.rtb_Log);
            this.spc_DatasyncList_Log.Size = new System.Drawing.Size(1398, 676);
            this.spc_DatasyncList_Log.SplitterDistance = 543;
            this.spc_DatasyncList_Log.SplitterWidth = 1;
            this.spc_DatasyncList_Log.TabIndex = 1;
            // 
            // spc_Method_DatasyncList
            // 
            this.spc_Method_DatasyncList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Method_DatasyncList.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.spc_Method_DatasyncList.IsSplitterFixed = true;
            this.spc_Method_DatasyncList.Location = new System.Drawing.Point(0, 0);
            this.spc_Method_DatasyncList.Name = "spc_Method_DatasyncList";
            this.spc_Method_DatasyncList.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spc_Method_DatasyncList.Panel1
            // 
            this.spc_Method_DatasyncList.Panel1.Controls.Add(this.rb_PostMethod);
            this.spc_Method_DatasyncList.Panel1.Controls.Add(this.rb_GetMethod);
            this.spc_Method_DatasyncList.Panel1.Controls.Add(this.rb_AllMethod);
            this.spc_Method_DatasyncList.Panel1.Controls.Add(this.lbl_FilterbyTitle);
            // 
            // spc_Method_DatasyncList.Panel2
            // 
            this.spc_Method_DatasyncList.Panel2.Controls.Add(this.dgv_DatasyncList);
            this.spc_Method_DatasyncList.Size = new System.Drawing.Size(1398, 543);
            this.spc_Method_DatasyncList.SplitterDistance = 35;
            this.spc_Method_DatasyncList.SplitterWidth = 1;
            this.spc_Method_DatasyncList.TabIndex = 1;
            // 
            // rb_PostMethod
            // 
            this.rb_PostMethod.Appearance = System.Windows.Forms.Appearance.Button;
            this.rb_PostMethod.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rb_PostMethod.Dock = System.Windows.Forms.DockStyle.Left;
            this.rb_PostMethod.Location = new System.Drawing.Point(523, 0);
            this.rb_PostMethod.Name = "rb_PostMethod";
            this.rb_PostMethod.Size = new System.Drawing.Size(164, 35);
            this.rb_PostMethod.TabIndex = 5;
            this.rb_PostMethod.Text = "Post Method";
            this.rb_PostMethod.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rb_PostMethod.UseVisualStyleBackColor = true;
            this.rb_PostMethod.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
            // 
            // rb_GetMethod
            // 
            this.rb_GetMethod.Appearance = System.Windows.Forms.Appearance.Button;
            this.rb_GetMethod.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rb_GetMethod.Dock = System.Windows.Forms.DockStyle.Left;
            this.rb_GetMethod.Location = new System.Drawing.Point(359, 0);
            this.rb_GetMethod.Name = "rb_GetMethod";
            this.rb_GetMethod.Size = new System.Drawing.Size(164, 35);
            this.rb_GetMethod.TabIndex = 4;
            this.rb_GetMethod.Text = "Get Method";
            this.rb_GetMethod.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rb_GetMethod.UseVisualStyleBackColor = true;
            this.rb_GetMethod.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
            // 
            // rb_AllMethod
            // 
            this.rb_AllMethod.Appearance = System.Windows.Forms.Appearance.Button;
            this.rb_AllMethod.Checked = true;
            this.rb_AllMethod.Cursor = System.Windows.Forms.Cursors.Hand;
            this.rb_AllMethod.Dock = System.Windows.Forms.DockStyle.Left;
            this.rb_AllMethod.Location = new System.Drawing.Point(195, 0);
            this.rb_AllMethod.Name = "rb_AllMethod";
            this.rb_AllMethod.Size = new System.Drawing.Size(164, 35);
            this.rb_AllMethod.TabIndex = 3;
            this.rb_AllMethod.TabStop = true;
            this.rb_AllMethod.Text = "Show All Method";
            this.rb_AllMethod.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.rb_AllMethod.UseVisualStyleBackColor = true;
            this.rb_AllMethod.CheckedChanged += new System.EventHandler(this.RadioButton_CheckedChanged);
            // 
            // lbl_FilterbyTitle
            // 
            this.lbl_FilterbyTitle.Dock = System.Windows.Forms.DockStyle.Left;
            this.lbl_FilterbyTitle.Location = new System.Drawing.Point(0, 0);
            this.lbl_FilterbyTitle.Name = "lbl_FilterbyTitle";
            this.lbl_FilterbyTitle.Size = new System.Drawing.Size(195, 35);
            this.lbl_FilterbyTitle.TabIndex = 6;
            this.lbl_FilterbyTitle.Text = "Filter by URI Method";
            this.lbl_FilterbyTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // dgv_DatasyncList
            // 
            this.dgv_DatasyncList.AllowUserToAddRows = false;
            this.dgv_DatasyncList.AllowUserToDeleteRows = false;
            this.dgv_DatasyncList.AllowUserToResizeColumns = false;
            this.dgv_DatasyncList.AllowUserToResizeRows = false;
            this.dgv_DatasyncList.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgv_DatasyncList.BackgroundColor = System.Drawing.Color.White;
            this.dgv_DatasyncList.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Sienna;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Verdana", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgv_DatasyncList.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dgv_DatasyncList.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_DatasyncList.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_DatasyncList.EnableHeadersVisualStyles = false;
            this.dgv_DatasyncList.GridColor = System.Drawing.Color.Gray;
            this.dgv_DatasyncList.Location = new System.Drawing.Point(0, 0);
            this.dgv_DatasyncList.MultiSelect = false;
            this.dgv_DatasyncList.Name = "dgv_DatasyncList";
            this.dgv_DatasyncList.ReadOnly = true;
            this.dgv_DatasyncList.RowHeadersVisible = false;
            this.dgv_DatasyncList.RowTemplate.Height = 30;
            this.dgv_DatasyncList.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_DatasyncList.ShowCellErrors = false;
            this.dgv_DatasyncList.ShowEditingIcon = false;
            this.dgv_DatasyncList.ShowRowErrors = false;
            this.dgv_DatasyncList.Size = new System.Drawing.Size(1398, 507);
            this.dgv_DatasyncList.TabIndex = 0;
            this.dgv_DatasyncList.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_DatasyncList_CellClick);
            this.dgv_DatasyncList.CellMouseEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_DatasyncList_CellMouseEnter);
            // 
            // rtb_Log
            // 
            this.rtb_Log.BackColor = System.Drawing.Color.Snow;
            this.rtb_Log.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtb_Log.Location = new System.Drawing.Point(0, 0);
            this.rtb_Log.Name = "rtb_Log";
            this.rtb_Log.ReadOnly = true;
            this.rtb_Log.Size = new System.Drawing.Size(1398, 132);
            this.rtb_Log.TabIndex = 2;
            this.rtb_Log.Text = "";
            // 
            // but_Reload
            // 
            this.but_Reload.Dock = System.Windows.Forms.DockStyle.Right;
            this.but_Reload.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.but_Reload.Location = new System.Drawing.Point(1010, 0);
            this.but_Reload.Name = "but_Reload";
            this.but_Reload.Size = new System.Drawing.Size(194, 35);
            this.but_Reload.TabIndex = 2;
            this.but_Reload.Text = "Reload";
            this.but_Reload.UseVisualStyleBackColor = true;
            this.but_Reload.Click += new System.EventHandler(this.but_Reload_Click);
            // 
            // progBarPlus1
            // 
            cBlendItems1.iColor = new System.Drawing.Color[] {
        System.Drawing.Color.Navy,
        System.Drawing.Color.Blue};
            cBlendItems1.iPoint = new float[] {
        0F,
        1F};
            this.progBarPlus1.BarColorBlend = cBlendItems1;
            this.progBarPlus1.BarColorSolid = System.Drawing.Color.Blue;
            this.progBarPlus1.BarColorSolidB = System.Drawing.Color.White;
            this.progBarPlus1.BarLengthValue = ((short)(25));
            this.progBarPlus1.BarPadding = new System.Windows.Forms.Padding(0);
            this.progBarPlus1.BarStyleFill = ProgBar.ProgBarPlus.eBarStyle.Solid;
            this.progBarPlus1.BarStyleLinear = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.progBarPlus1.BarStyleTexture = null;
            this.progBarPlus1.BarType = ProgBar.ProgBarPlus.eBarType.CylonGlider;
            this.progBarPlus1.BorderWidth = ((short)(1));
            this.progBarPlus1.Corners.All = ((short)(0));
            this.progBarPlus1.Corners.LowerLeft = ((short)(0));
            this.progBarPlus1.Corners.LowerRight = ((short)(0));
            this.progBarPlus1.Corners.UpperLeft = ((short)(0));
            this.progBarPlus1.Corners.UpperRight = ((short)(0));
            this.progBarPlus1.CylonInterval = ((short)(1));
            this.progBarPlus1.CylonMove = 5F;
            this.progBarPlus1.Dock = System.Windows.Forms.DockStyle.Left;
            cFocalPoints1.CenterPoint = ((System.Drawing.PointF)(resources.GetObject("cFocalPoints1.CenterPoint")));
            cFocalPoints1.FocusScales = ((System.Drawing.PointF)(resources.GetObject("cFocalPoints1.FocusScales")));
            this.progBarPlus1.FocalPoints = cFocalPoints1;
            this.progBarPlus1.Location = new System.Drawing.Point(0, 0);
            this.progBarPlus1.Name = "progBarPlus1";
            this.progBarPlus1.ShapeTextFont = new System.Drawing.Font("Arial Black", 30F);
            this.progBarPlus1.Size = new System.Drawing.Size(925, 35);
            this.progBarPlus1.TabIndex = 1;
            this.progBarPlus1.TextFormat = "Process {1}% Done";
            // 
            // but_Close
            // 
            this.but_Close.Dock = System.Windows.Forms.DockStyle.Right;
            this.but_Close.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.but_Close.Location = new System.Drawing.Point(1204, 0);
            this.but_Close.Name = "but_Close";
            this.but_Close.Size = new System.Drawing.Size(194, 35);
            this.but_Close.TabIndex = 0;
            this.but_Close.Text = "Close";
            this.but_Close.UseVisualStyleBackColor = true;
            this.but_Close.Click += new System.EventHandler(this.but_Close_Click);
            // 
            // HQOutletDatasyncList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1398, 712);
            this.Controls.Add(this.spc_Main);
            this.Font = new System.Drawing.Font("Verdana", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "HQOutletDatasyncList";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "HQ Outlet Datasync List";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.HQOutletDatasyncList_FormClosing);
            this.Shown += new System.EventHandler(this.HQOutletDatasyncList_Shown);
            this.SizeChanged += new System.EventHandler(this.HQOutletDatasyncList_SizeChanged);
            this.spc_Main.Panel1.ResumeLayout(false);
            this.spc_Main.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).EndInit();
            this.spc_Main.ResumeLayout(false);
            this.spc_DatasyncList_Log.Panel1.ResumeLayout(false);
            this.spc_DatasyncList_Log.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_DatasyncList_Log)).EndInit();
            this.spc_DatasyncList_Log.ResumeLayout(false);
            this.spc_Method_DatasyncList.Panel1.ResumeLayout(false);
            this.spc_Method_DatasyncList.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Method_DatasyncList)).EndInit();
            this.spc_Method_DatasyncList.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_DatasyncList)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
