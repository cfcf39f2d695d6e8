/*
 * Lets the user pick old financial years and move their data out of the live SQL Server database
 * into a separate archive database, while logging each step into the on-screen log.
 * butRefresh_Click builds the year grid and the empty script table. lstvFinancialYear_ItemChecked
 * keeps the ticked years to the oldest allowed ones. chk_IAgree_CheckedChanged fills the ordered
 * script table and asks for a login. butArchive_Click stops services around ArchiveProcess and
 * then restarts them. ArchiveProcess copies the live database from a backup, runs the archive
 * scripts on the copy and the live scripts on the original, and restores the live database from
 * the backup if the live phase fails.
 */
using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.Data.SqlClient;
using Calleria.Tools.Common;
using Calleria.Activation;

namespace Calleria.ArchiveDatabase
{
    public partial class ArchiveDatabase : Form
    {
        /// <summary>
        /// Ordered list of cleaning scripts with the columns ProcessName, LiveQuery, ArchiveQuery,
        /// issp and ProcessOrder. butRefresh_Click rebuilds its columns, chk_IAgree_CheckedChanged
        /// fills its rows, and ArchiveProcess runs the rows in the order they were added.
        /// </summary>
        private DataTable dtLiveArchiveProcessQuery = new DataTable();
        /// <summary>
        /// While true, the KillAllConnection thread keeps looping. ArchiveProcess sets it to true
        /// when it starts that thread, and only butRefresh_Click sets it back to false, which ends
        /// the loop.
        /// </summary>
        private bool StopConnectionCheckThread = false;
        /// <summary>
        /// Remembers a successful login for the life of the form, so ticking the agreement box
        /// again later does not show the login screen a second time.
        /// </summary>
        private bool LoginCRMSuccess = false;
        /// <summary>
        /// ArchiveProcess fills these three from the ticked years. The year field holds a
        /// comma-separated list of quoted financial-year texts, and the dates are an April-1 start
        /// and a March-31 end.
        /// </summary>
        private string ArchiveTranYear = "";
        private string ArchiveFromDate = "";
        private string ArchiveToDate = "";
        /// <summary>
        /// Unticked years that are allowed for archiving and not yet archived. ArchiveProcess later
        /// merges them into the Live values, so their rows stay in the live database.
        /// </summary>
        private string NonArchiveTranYear = "";
        private string NonArchiveFromDate = "";
        private string NonArchiveToDate = "";
        /// <summary>
        /// Years that are not allowed for archiving (current and last year), plus any merged-in
        /// unarchived years. These are substituted into the live scripts and are deleted from the
        /// archive copy's FinancialYear_details.
        /// </summary>
        private string LiveTranYear = "";
        private string LiveFromDate = "";
        private string LiveToDate = "";
        /// <summary>
        /// From Year of the first ticked item and To Year of the last ticked item. Together they
        /// form the suffix that names the archive database and its backup folder.
        /// </summary>
        private string ArchiveStartYear="";
        private string ArchiveEndYear = "";

        public ArchiveDatabase()
        {
            InitializeComponent();
            // Runs the refresh logic once at startup, so the grid columns, the year rows and the
            // script table schema exist before the user interacts with the form.
            butRefresh_Click(butRefresh, new EventArgs());
        }

        private void lstvFinancialYear_ColumnWidthChanging(object sender, ColumnWidthChangingEventArgs e)
        { 
            try
            {
                // Every column-resize attempt is cancelled and the old width is kept. This keeps
                // the four zero-width columns (From Year, To Year, From Date, To Date) hidden from
                // the user.
                e.Cancel = true;
                e.NewWidth = lstvFinancialYear.Columns[e.ColumnIndex].Width;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Keeps the ticked years in chronological order. The list is ordered by end year, oldest
        /// first, so a year can only be ticked once the allowed, unarchived years above it are
        /// ticked, and unticking a year also unticks the later ticked years. Setting e.Item.Checked
        /// inside this handler raises the event again, so each rule also runs for those nested
        /// changes.
        /// </summary>
        private void lstvFinancialYear_ItemChecked(object sender, ItemCheckedEventArgs e)
        {
            try
            {
                if (e.Item.Checked)
                {
                    // A new tick starts with an empty log, so only the messages about this
                    // selection are shown.
                    rtb_Log.Clear();

                }

                // Already-archived years cannot be ticked again. Only rows with Allow Archive 1
                // can show "Yes" here, because butRefresh_Click writes "NA" for every other row.
                if (e.Item.Checked && lstvFinancialYear.Items[e.Item.Index].SubItems["Already Archived"].Text.Equals("Yes"))
                {
                    e.Item.Checked = false;

                    writeLog(lstvFinancialYear.Items[e.Item.Index].SubItems["Year Status"].Text + " " + lstvFinancialYear.Items[e.Item.Index].SubItems["Financial Year"].Text + " already archived.");
                    return;
                }

                // Allow Archive is "0" for the newest two years, as computed by the refresh query.
                // Those years must stay live and can never be ticked.
                if (e.Item.Checked && lstvFinancialYear.Items[e.Item.Index].SubItems["Allow Archive"].Text.Equals("0"))
                {
                    e.Item.Checked = false;

                    writeLog(lstvFinancialYear.Items[e.Item.Index].SubItems["Year Status"].Text + " " + lstvFinancialYear.Items[e.Item.Index].SubItems["Financial Year"].Text + " not allowed.");
                    return;
                }

                if (e.Item.Checked)
                {
                    // Scans every earlier row. Any allowed, unarchived, unticked row above the
                    // clicked one logs a request to tick that older year first, and the clicked
                    // row is set from that row's result.
                    for (int i = 0; i < e.Item.Index; i++)
                    {
                        bool canCheck = true;
                        if (!lstvFinancialYear.Items[i].Checked && lstvFinancialYear.Items[i].SubItems["Allow Archive"].Text.Equals("1") && !lstvFinancialYear.Items[i].SubItems["Already Archived"].Text.Equals("Yes"))
                        {
                            writeLog("Please select the  " + lstvFinancialYear.Items[i].SubItems["Financial Year"].Text + " financial year. After allowed for " + lstvFinancialYear.Items[e.Item.Index].SubItems["Financial Year"].Text + " financial year.");
                            canCheck = false;
                        }

                        e.Item.Checked = canCheck;
                    }
                }
                else if (!e.Item.Checked)
                {
                    // Unticking a year clears the ticks on the allowed rows that follow it. Each
                    // untick made here raises this handler again for that row.
                    for (int i = e.Item.Index; i < lstvFinancialYear.Items.Count - 1; i++)
                    {
                        if (lstvFinancialYear.Items[i].Checked && lstvFinancialYear.Items[i].SubItems["Allow Archive"].Text.Equals("1"))
                        {
                            writeLog(lstvFinancialYear.Items[e.Item.Index].SubItems["Financial Year"].Text + " not selected. I have removed " + lstvFinancialYear.Items[i].SubItems["Financial Year"].Text + "  financial year.");
                            lstvFinancialYear.Items[i].Checked = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void spc_Message_Buttons_SizeChanged(object sender, EventArgs e)
        {
            try
            {
                SplitContainer sc = (SplitContainer)sender;
                // Each of the four buttons gets a quarter of the container width. For example, a
                // width of 353 gives 88 pixels per button, because of integer division.
                butArchive.Width = sc.Width / 4;
                butClose.Width = butArchive.Width;
                butClearLog.Width = butArchive.Width;
                butRefresh.Width = butArchive.Width;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Ticking the agreement box is the step that prepares an archive run. It checks that
        /// enough years exist and that at least one allowed year is ticked, loads the script list,
        /// and makes sure the user has logged in. Any failure unticks the box and empties the
        /// script table.
        /// </summary>
        private void chk_IAgree_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // Runs on every change, including the untick. This way an unticked box never
                // leaves a stale script list behind for butArchive_Click.
                dtLiveArchiveProcessQuery.Rows.Clear();
                CheckBox checkBox = (CheckBox)sender;

                if (checkBox.Checked)
                {
                    rtb_Log.Clear();

                    // With two or fewer years, every row is current or last year, so nothing can
                    // be archived. The message names the oldest year that would be needed. For
                    // example, one row of 2023–2024 asks for 2021_2022, and two rows ending with
                    // 2023–2024 ask for 2022_2023.
                    if (lstvFinancialYear.Items.Count <= 2)
                    {
                        int fromyear = Convert.ToInt32(lstvFinancialYear.Items[lstvFinancialYear.Items.Count - 1].SubItems["From Year"].Text);
                        int toyear = Convert.ToInt32(lstvFinancialYear.Items[lstvFinancialYear.Items.Count - 1].SubItems["To Year"].Text);
                        int noItems = lstvFinancialYear.Items.Count;
                        if (noItems.Equals(1))
                        {
                            fromyear = fromyear - 2;
                            toyear = toyear - 2;
                        }
                        else
                        {
                            fromyear--;
                            toyear--;
                        }
                        throw new Exception("Need starting financial year " + fromyear + "_" + toyear + ". We are not accepted current and last year data for archive.");
                    }


                    // The loop stops at the first allowed, ticked row. Ticked rows with Allow
                    // Archive "0" do not count.
                    bool SelectedItem = false;

                    foreach (ListViewItem item in lstvFinancialYear.Items)
                    {
                        if (item.SubItems["Allow Archive"].Text.Equals("1") && item.Checked)
                        {
                            SelectedItem = item.Checked;
                            break;
                        }
                    }

                    if (!SelectedItem)
                    {
                        throw new Exception("Please select minimum one financial year.");
                    }

                    // Loads every script definition. Rows with atl_parent_id 0 act as group heads,
                    // and the other rows are their children, linked by atl_id.
                    DataTable dt = SQLDT.dataTable("select atl_id, atl_process_name, atl_live_db_script, atl_archive_db_script, atl_parent_id, atl_process_order, atl_issp from Archive_Table_list order by atl_parent_id, atl_process_order", ConfigIniSetting.SqlConnectionString, 500);
                    // CopyToDataTable throws when no row matches. In that case the catch below
                    // logs the message and unticks the box.
                    DataTable dtTableList = dt.Select("atl_parent_id>0", "atl_process_order").CopyToDataTable();
                    DataRow[] drRows = dt.Select("atl_parent_id=0");

                    // Each head row is added first, followed by its children in atl_process_order.
                    // ArchiveProcess relies on this order when it runs the scripts.
                    foreach (DataRow dr in drRows)
                    {
                        dtLiveArchiveProcessQuery.Rows.Add(new string[] { dr["atl_process_name"].ToString(), dr["atl_live_db_script"].ToString(), dr["atl_archive_db_script"].ToString(), dr["atl_issp"].ToString(), dr["atl_process_order"].ToString() });
                        DataRow[] drChild = dtTableList.Select("atl_parent_id=" + dr["atl_id"].ToString(), "atl_process_order");
                        foreach (DataRow d in drChild)
                        {
                            dtLiveArchiveProcessQuery.Rows.Add(new string[] { d["atl_process_name"].ToString(), d["atl_live_db_script"].ToString(), d["atl_archive_db_script"].ToString(), d["atl_issp"].ToString(), d["atl_process_order"].ToString() });
                        }
                    }

                    if (!LoginCRMSuccess)
                    {
                        // The login result is cached in the field, so later calls skip this step
                        // once it has succeeded.
                        LoginCRMSuccess = LoginCRM.LoginScreen(LoginCRM.loginType.DBConversion, "4", true);
                        if (!LoginCRMSuccess)
                        {
                            writeLog("Login failed.");
                            // Unticking here raises this handler again with Checked false, which
                            // clears the script rows that were just loaded.
                            checkBox.Checked = false;
                            return;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Unticking the box raises the handler again and clears the rows, and the explicit
                // Clear then covers the case where the box was already unticked.
                lstvFinancialYear.Focus();
                chk_IAgree.Checked = false;
                dtLiveArchiveProcessQuery.Rows.Clear();
                writeLog(ex.Message);
            }
        }

        /// <summary>
        /// Runs the whole archive job on the UI thread. It validates the selection, then disables
        /// the controls and checks that the files are closed. Next it kills the process, stops the
        /// services, runs ArchiveProcess and starts everything again. Last, it saves the log to
        /// disk. The finally block always reloads the form through butRefresh_Click.
        /// </summary>
        private void butArchive_Click(object sender, EventArgs e)
        {
            // Stays 0 unless the wait window is shown. It is passed to KillTaskFileProcessByID on
            // both the success and the error path.
            int ProcessID = 0;
            try
            {
                rtb_Log.Clear();
                if (!chk_IAgree.Checked)
                {
                    writeLog("Please select " + chk_IAgree.Text);
                    return;
                }

                // Checks the same rule the agreement box checks, because years can be unticked
                // after the box was ticked.
                if (!lstvFinancialYear.Items.Cast<ListViewItem>().Any(i => i.Checked && i.SubItems["Allow Archive"].Text.Equals("1")))
                {
                    writeLog("Please select minimum one financial year.");
                    return;
                }

                // writeLog calls Application.DoEvents, so clicks are handled during the run. The
                // controls stay disabled until the finally block below re-enables them.
                chk_IAgree.Enabled = false;
                lstvFinancialYear.Enabled = false;
                butArchive.Enabled = false;
                butClearLog.Enabled = false;
                butClose.Enabled = false;
                butRefresh.Enabled = false;

                PatchConfigINI PC = new PatchConfigINI(ConfigIniSetting.InstallPath + @"\Bin");
                writeLog("All files is closed checking process started.");
                // When this returns false, none of the service stop, archive or restart steps run.
                // Only the "completed" log lines are written, and the log file is still saved
                // below.
                if (PC.CheckFileisClosed("Calleria.ArchiveDatabase"))
                {
                    ProcessID = DORREZOExtendedMessage.ShowWindow("Please wait archive process going on.....");

                    writeLog("All files is closed checking process completed.");
                    writeLog("*******************************************************************************************");
                    writeLog("Fource kill process started.");
                    PC.fourceKillProcess("Calleria.ArchiveDatabase");
                    writeLog("Application fource kill process complted.");
                    writeLog("*******************************************************************************************");
                    writeLog("Stop service process started.");
                    // The false argument stops the services and the matching true call further
                    // down starts them again. The catch block below repeats the start so the
                    // services come back even after an error.
                    PC.StopStartServiceProcess(false);
                    writeLog("Stop service process completed.");
                    writeLog("*******************************************************************************************");

                    writeLog("Stop IIS service process started.");
                    systemAPI.IISService(systemAPI.serviceAction.stop);
                    writeLog("Stop IIS service process completed.");
                    writeLog("*******************************************************************************************");

                    // ArchiveProcess catches and logs its own exceptions. Control therefore
                    // returns here on both success and failure, and the restart steps below still
                    // run.
                    ArchiveProcess();

                    writeLog("Start IIS service process started.");
                    systemAPI.IISService(systemAPI.serviceAction.start);
                    writeLog("Start IIS service process completed.");
                    writeLog("*******************************************************************************************");

                    writeLog("Start service process started.");
                    PC.StopStartServiceProcess(true);
                    writeLog("Start service process completed.");
                    writeLog("*******************************************************************************************");
                    writeLog("Run executed files process started.");
                    PC.fileExecuteStartProcess("POST_EXECUTE_EXE", ConfigIniSetting.InstallPath);
                    writeLog("Run executed files process completed.");
                    writeLog("*******************************************************************************************");
                }
                else
                {
                    writeLog("All files is closed checking process completed.");
                    writeLog("*******************************************************************************************");
                }

                // The old log file is removed before the current log is written to the same path.
                // A failure to delete is only logged and does not stop the save.
                try
                {
                    writeLog("Old log file delete process started.");
                    if (File.Exists(ConfigIniSetting.InstallPath + @"\Log\DatabaseArchiveLog.txt"))
                    {
                        File.Delete(ConfigIniSetting.InstallPath + @"\Log\DatabaseArchiveLog.txt");
                    }
                    writeLog("Old log file delete process completed.");
                    writeLog("*******************************************************************************************");
                }
                catch (Exception exdel)
                {
                    writeLog("Old log file delete process error." + exdel.Message);
                    writeLog("*******************************************************************************************");
                }
                // Writes the plain text of the on-screen log. This includes every message that
                // writeLog added during the run.
                rtb_Log.SaveFile(ConfigIniSetting.InstallPath + @"\Log\DatabaseArchiveLog.txt", RichTextBoxStreamType.PlainText);

                systemAPI.KillTaskFileProcessByID(ProcessID, false);
            }
            catch (Exception ex)
            {
                // Reached when a step outside ArchiveProcess throws, such as the file check, a
                // service stop or the log save. It tries to start the IIS and other services again
                // and closes the wait window.
                writeLog(ex.Message);
                try
                {
                    systemAPI.IISService(systemAPI.serviceAction.start);
                    new PatchConfigINI(ConfigIniSetting.InstallPath + @"\Bin").StopStartServiceProcess(true);
                }
                catch (Exception exstart)
                {
                    writeLog("Start service process error. " + exstart.Message);
                }
                systemAPI.KillTaskFileProcessByID(ProcessID, false);
            }
            finally
            {
                // Re-enables the controls, unticks the agreement box and reloads the year grid.
                // Setting the flag to false there also ends the KillAllConnection thread started
                // by ArchiveProcess.
                butRefresh_Click(butRefresh, new EventArgs());
            }
        }

        /// <summary>
        /// Empties only the on-screen log. The file written by butArchive_Click is left untouched.
        /// </summary>
        private void butClearLog_Click(object sender, EventArgs e)
        {
            rtb_Log.Clear();
        }

        /// <summary>
        /// Resets the form to its starting state. It re-enables controls, recreates the schema of
        /// the script table, and reloads the year grid from FinancialYear_details. The constructor
        /// and the finally block of butArchive_Click both call it.
        /// </summary>
        private void butRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                // If the box was ticked, unticking it raises chk_IAgree_CheckedChanged, which
                // clears the script rows.
                chk_IAgree.Checked = false;
                chk_IAgree.Enabled = true;
                lstvFinancialYear.Enabled = true;
                butArchive.Enabled = true;
                // Ends the loop in KillAllConnection if it is still running from a previous
                // archive run.
                StopConnectionCheckThread = false;
                butClearLog.Enabled = true;
                butClose.Enabled = true;
                butRefresh.Enabled = true;

                // The columns are recreated on each refresh. The issp column is typed bool, and
                // ArchiveProcess compares its text with "true" in lower case.
                dtLiveArchiveProcessQuery.Columns.Clear();
                dtLiveArchiveProcessQuery.Rows.Clear();

                DataColumn dtColumn = new DataColumn();
                dtColumn.ColumnName = "ProcessName";
                dtColumn.DataType = typeof(string);
                dtLiveArchiveProcessQuery.Columns.Add(dtColumn);

                dtColumn = new DataColumn();
                dtColumn.ColumnName = "LiveQuery";
                dtColumn.DataType = typeof(string);
                dtLiveArchiveProcessQuery.Columns.Add(dtColumn);

                dtColumn = new DataColumn();
                dtColumn.ColumnName = "ArchiveQuery";
                dtColumn.DataType = typeof(string);
                dtLiveArchiveProcessQuery.Columns.Add(dtColumn);

                dtColumn = new DataColumn();
                dtColumn.ColumnName = "issp";
                dtColumn.DataType = typeof(bool);
                dtLiveArchiveProcessQuery.Columns.Add(dtColumn);

                dtColumn = new DataColumn();
                dtColumn.ColumnName = "ProcessOrder";
                dtColumn.DataType = typeof(double);
                dtLiveArchiveProcessQuery.Columns.Add(dtColumn);

                // ListView.Clear removes both the items and the columns, so all columns are added
                // again below.
                lstvFinancialYear.Clear();
                
                lstvFinancialYear.Columns.Add("#", 40, HorizontalAlignment.Center);
                lstvFinancialYear.Columns.Add("Financial Year", 104, HorizontalAlignment.Center);
                lstvFinancialYear.Columns.Add("Company Count", 116, HorizontalAlignment.Center);
                lstvFinancialYear.Columns.Add("Yearend Count", 110, HorizontalAlignment.Center);
                lstvFinancialYear.Columns.Add("Current Year Count", 140, HorizontalAlignment.Center);
                lstvFinancialYear.Columns.Add("Year Status", 99, HorizontalAlignment.Center);
                lstvFinancialYear.Columns.Add("Allow Archive", 100, HorizontalAlignment.Center);
                lstvFinancialYear.Columns.Add("Already Archived", 125, HorizontalAlignment.Center);
                // Zero width hides these four columns. lstvFinancialYear_ColumnWidthChanging keeps
                // them at that width, and the code still reads them through the sub-item names.
                lstvFinancialYear.Columns.Add("From Year", 0, HorizontalAlignment.Center);
                lstvFinancialYear.Columns.Add("To Year", 0, HorizontalAlignment.Center);
                lstvFinancialYear.Columns.Add("From Date", 0, HorizontalAlignment.Center);
                lstvFinancialYear.Columns.Add("To Date", 0, HorizontalAlignment.Center);


                // Called before the query, because the query reads
                // ConfigIniSetting.SqlConnectionString.
                ConfigIniSetting.setConfigIniSetting("DORREZODataArchive");
                // Groups the rows by tran year and by the start and end years, ordered oldest
                // first. A descending row number then labels the newest year "Current Year" and
                // the next one "Last Year", and only older years get Allow Archive 1. The dates
                // follow an April–March year, so start 2021 and end 2022 give 2021-04-01 to
                // 2022-03-31.
                DataTable dtArchive = SQLDT.dataTable("select row_number() over(order by year(fyd_enddate)) as RowId, fyd_tranyear as [Financial Year], count(fyd_CompanyID) as [Company Count], sum(fyd_issubmitted) as [Yearend Count], sum(fyd_isdefault) as [Current Year Count], case when row_number() over(order by year(fyd_enddate) desc)=1 then 'Current Year' else case when row_number() over(order by year(fyd_enddate) desc)=2 then 'Last Year' else 'Archive Year' end end as [Year Status], case when row_number() over(order by year(fyd_enddate) desc)>2 then 1 else 0 end as [Allow Archive], case when isnull(fyd_archive_database,'')='' then 'No' else 'Yes' end as [Already Archived], year(fyd_startdate) as [From Year], year(fyd_enddate)  as [To Year], cast(year(fyd_startdate) as varchar(4)) + '-04-01' as [From Date], cast(year(fyd_enddate) as varchar(4)) + '-03-31' as [To Date] from FinancialYear_details group by fyd_tranyear, year(fyd_startdate), year(fyd_enddate), fyd_archive_database  order by year(fyd_enddate)", ConfigIniSetting.SqlConnectionString, 500);

                foreach (DataRow drArchive in dtArchive.Rows)
                {
                    ListViewItem listviewitem = new ListViewItem();
                    listviewitem.Text = drArchive["RowId"].ToString();
                    // Every sub-item gets a Name. The SubItems["..."] lookups used throughout this
                    // form depend on these names.
                    listviewitem.SubItems.Add(drArchive["Financial Year"].ToString()).Name = "Financial Year";
                    listviewitem.SubItems.Add(drArchive["Company Count"].ToString()).Name = "Company Count";
                    listviewitem.SubItems.Add(drArchive["Yearend Count"].ToString()).Name = "Yearend Count";
                    listviewitem.SubItems.Add(drArchive["Current Year Count"].ToString()).Name = "Current Year Count";
                    listviewitem.SubItems.Add(drArchive["Year Status"].ToString()).Name = "Year Status";
                    listviewitem.SubItems.Add(drArchive["Allow Archive"].ToString()).Name = "Allow Archive";
                    // Rows that cannot be archived show "NA" instead of Yes/No. Because of this,
                    // the "Already Archived" checks elsewhere only ever see "Yes" on allowed rows.
                    listviewitem.SubItems.Add(drArchive["Allow Archive"].ToString().Equals("0") ? "NA" : drArchive["Already Archived"].ToString()).Name = "Already Archived";
                    listviewitem.SubItems.Add(drArchive["From Year"].ToString()).Name = "From Year";
                    listviewitem.SubItems.Add(drArchive["To Year"].ToString()).Name = "To Year";
                    listviewitem.SubItems.Add(drArchive["From Date"].ToString()).Name = "From Date";
                    listviewitem.SubItems.Add(drArchive["To Date"].ToString()).Name = "To Date";

                    lstvFinancialYear.Items.Add(listviewitem);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void butClose_Click(object sender, EventArgs e)
        {
            try
            {
                // Closes the form and then ends the message loop and the application.
                this.Close();
                Application.ExitThread();
                Application.Exit();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Does the database work of an archive run. The run stops early if client systems are
        /// still connected or if the consistency check reports error 8990. Otherwise the steps are:
        /// back up the live database; restore it under a new name; run archive scripts on the copy;
        /// run live scripts on the original. If the live phase fails, the original is restored from
        /// the backup. If it succeeds, both databases are shrunk and the archive copy is backed up.
        /// </summary>
        private void ArchiveProcess()
        {
            try
            {
                // These values are reset because they are built by appending. Without the reset, a
                // second run in the same session would add to the lists from the previous run.
                ArchiveTranYear = "";
                ArchiveFromDate = "";
                ArchiveToDate = "";
                NonArchiveTranYear = "";
                NonArchiveFromDate = "";
                NonArchiveToDate = "";
                LiveTranYear = "";
                LiveFromDate = "";
                LiveToDate = "";
                ArchiveStartYear = "";
                ArchiveEndYear = "";

                writeLog("Client system is running checking process started");
                DataTable dtWorkStation = SQLDB.accessedInClientSystem(ConfigIniSetting.ServerName, ConfigIniSetting.SqlInstanceName, ConfigIniSetting.SqlPort, ConfigIniSetting.SqlUserId, ConfigIniSetting.SqlPassword, ConfigIniSetting.SqlWorkstationId, ConfigIniSetting.SqlDatabaseName);
                // If any client system is connected, the run only lists those systems and ends. No
                // connection kill, backup or script runs in that case.
                if (dtWorkStation.Rows.Count > 0)
                {
                    writeLog("Client system is running. Please check below the list of system name.");
                    foreach (DataRow drSystem in dtWorkStation.Rows)
                    {
                        writeLog("System Name : " + drSystem["SystemName"].ToString() + " [" + drSystem["AliasName"].ToString() + "]");
                    }

                    writeLog("Client system is running checking process completed");
                    writeLog("*******************************************************************************************");
                }
                else
                {
                    writeLog("Client system is running checking process completed");
                    writeLog("*******************************************************************************************");

                    writeLog("Kill all sql connection checking process started");
                    try
                    {
                        // An empty filter is passed here, while KillAllConnection passes the
                        // quoted workstation id. A failure is logged and does not stop the run.
                        SQLDB.KillAllSPID(ConfigIniSetting.ServerName, ConfigIniSetting.SqlInstanceName, ConfigIniSetting.SqlPort, ConfigIniSetting.SqlUserId, ConfigIniSetting.SqlPassword, "");
                    }
                    catch (Exception exkillallspid)
                    {
                        writeLog("Kill all sql connection checking process exception " + exkillallspid.Message);
                    }

                    writeLog("Kill all sql connection checking process completed");
                    writeLog("*******************************************************************************************");

                    writeLog("Live database consistency checking process started.");
                    DataTable dtDBCCResult = SQLDBCC.CheckDB(ConfigIniSetting.ServerName, ConfigIniSetting.SqlInstanceName, ConfigIniSetting.SqlPort, ConfigIniSetting.SqlUserId, ConfigIniSetting.SqlPassword, ConfigIniSetting.SqlDatabaseName, SQLDBCCArgument.Type.NO_INFOMSGS, true, ConfigIniSetting.SqlWorkstationId);
                    if (dtDBCCResult.Rows.Count > 0)
                    {
                        foreach (DataRow dr in dtDBCCResult.Rows)
                        {
                            writeLog(dr["messagetext"].ToString());
                        }

                        // The run ends here before the kill thread starts, and no backup or
                        // scripts are run. The caller still restarts the services.
                        if (dtDBCCResult.Select("[Error]=8990").Length > 0)
                        {
                            return;
                        }
                    }
                    else
                    {
                        writeLog("No rows in checkdb.");
                    }
                    writeLog("Live database consistency checking process completed.");
                    writeLog("*******************************************************************");

                    // The flag is set before the thread starts, so the loop in KillAllConnection
                    // begins immediately. It keeps calling KillAllSPID until butRefresh_Click sets
                    // the flag to false.
                    StopConnectionCheckThread = true;
                    Thread thrdKillConnection = new Thread(KillAllConnection);
                    thrdKillConnection.Start();

                    // Sorts the allowed rows into two groups, ticked (archive) and
                    // unticked-unarchived (NonArchive). Since rows are oldest first, the first
                    // match gives the start and the last match gives the end. For example, if
                    // 2016–2017 and 2017–2018 are ticked, ArchiveStartYear is 2016, ArchiveEndYear
                    // is 2018, and ArchiveTranYear holds both financial-year texts, each in single
                    // quotes and separated by a comma.
                    foreach (ListViewItem item in lstvFinancialYear.Items)
                    {
                        if (item.SubItems["Allow Archive"].Text.Equals("1"))
                        {
                            if (item.Checked)
                            {
                                if (ArchiveStartYear.Equals(""))
                                {
                                    ArchiveStartYear = item.SubItems["From Year"].Text;
                                }
                                ArchiveEndYear = item.SubItems["To Year"].Text;

                                if (ArchiveTranYear.Trim().Length > 0)
                                {
                                    ArchiveTranYear = ArchiveTranYear + ",";
                                }
                                ArchiveTranYear = ArchiveTranYear + "'" + item.SubItems["Financial Year"].Text + "'";
                            }
                            else if (!item.SubItems["Already Archived"].Text.Equals("Yes"))
                            {
                                if (NonArchiveFromDate.Equals(""))
                                {
                                    NonArchiveFromDate = item.SubItems["From Year"].Text + "-04-01";
                                }

                                NonArchiveToDate = item.SubItems["To Year"].Text + "-03-31";

                                if (NonArchiveTranYear.Trim().Length > 0)
                                {
                                    NonArchiveTranYear = NonArchiveTranYear + ",";
                                }
                                NonArchiveTranYear = NonArchiveTranYear + "'" + item.SubItems["Financial Year"].Text + "'";
                            }
                        }
                    }

                    // Collects the two rows that cannot be archived (current and last year) into
                    // the Live values.
                    foreach (ListViewItem item in lstvFinancialYear.Items)
                    {
                        if (item.SubItems["Allow Archive"].Text.Equals("0") && !item.Checked)
                        {
                            if (LiveFromDate.Equals(""))
                            {
                                LiveFromDate = item.SubItems["From Year"].Text + "-04-01";
                            }

                            LiveToDate = item.SubItems["To Year"].Text + "-03-31";

                            if (LiveTranYear.Trim().Length > 0)
                            {
                                LiveTranYear = LiveTranYear + ",";
                            }
                            LiveTranYear = LiveTranYear + "'" + item.SubItems["Financial Year"].Text + "'";
                        }
                    }

                    // Unarchived allowed years that come before the live years are put in front of
                    // them. Their earlier start date becomes the live start date, so the live
                    // scripts keep those years as well.
                    if (!NonArchiveTranYear.Trim().Equals(""))
                    {
                        LiveTranYear = NonArchiveTranYear + "," + LiveTranYear;
                        LiveFromDate = NonArchiveFromDate;
                    }


                    // Example: "2018_2020". This names both the backup folder
                    // ArchiveProcess_2018_2020 and the database Calleria_Arch_2018_2020.
                    string fromtran_totran = ArchiveStartYear + "_" + ArchiveEndYear;


                    // Both dates use the April–March year, for example 2016-04-01 to 2018-03-31
                    // for the example above.
                    ArchiveFromDate = ArchiveStartYear + "-04-01";
                    ArchiveToDate = ArchiveEndYear + "-03-31";

                    string DBBackUp = ConfigIniSetting.InstallPath + @"\Database";
                    if (!Directory.Exists(DBBackUp))
                    {
                        Directory.CreateDirectory(DBBackUp);
                    }

                    DBBackUp = DBBackUp + @"\ArchiveDatabase";
                    if (!Directory.Exists(DBBackUp))
                    {
                        Directory.CreateDirectory(DBBackUp);
                    }

                    string DBBackUpProcess = DBBackUp + @"\ArchiveProcess_" + fromtran_totran;
                    if (!Directory.Exists(DBBackUpProcess))
                    {
                        Directory.CreateDirectory(DBBackUpProcess);
                    }

                    // Removes any files left in this range's folder, so the new backup does not
                    // sit next to files from an earlier run for the same years.
                    DirectoryInfo directory = new DirectoryInfo(DBBackUpProcess);
                    foreach (FileInfo file in directory.GetFiles())
                    {
                        file.Delete();
                    }

                    writeLog("Live database backup started.");
                    // The returned file name is used twice: as the source of the restore below,
                    // and for the revert if the live phase fails.
                    string backupfilename = SQLDB.NormalTakeBackup(ConfigIniSetting.ServerName, ConfigIniSetting.SqlInstanceName, ConfigIniSetting.SqlPort, ConfigIniSetting.SqlUserId, ConfigIniSetting.SqlPassword, ConfigIniSetting.SqlDatabaseName, DBBackUpProcess, "Before_Archive_Calleria", false, ConfigIniSetting.SqlWorkstationId);
                    writeLog("Live database backup completed.");
                    writeLog("*******************************************************************************************");

                    // The archive database, its data file and its log file are all named after the
                    // year range, so each range gets its own database.
                    string ArchiveDBName = "Calleria_Arch_" + fromtran_totran;
                    string ArchiveMDFFile = ArchiveDBName + ".mdf";
                    string ArchiveLDFFile = ArchiveDBName + "_log.ldf";

                    writeLog("Create database " + ArchiveDBName + " process started.");
                    writeLog("Check Physical File Name for " + ConfigIniSetting.SqlDatabaseName + " started.");
                    DataTable dtlogicalname = SQLDB.getDTLogical_PhysicalFileNames(ConfigIniSetting.ServerName, ConfigIniSetting.SqlInstanceName, ConfigIniSetting.SqlUserId, ConfigIniSetting.SqlPassword, ConfigIniSetting.SqlDatabaseName, ConfigIniSetting.SqlWorkstationId);
                    DataRow[] drPhysicalfilerows = dtlogicalname.Select("databasename='"+ConfigIniSetting.SqlDatabaseName+"'");

                    writeLog("Check Physical File Name for " + ConfigIniSetting.SqlDatabaseName + " completed.");
                    writeLog("Restore live backup file to " + ArchiveDBName + " started.");

                    // Takes the first row's logical name for the .mdf file and the second row's
                    // for the .ldf file. The file-name lookup must therefore return the data file
                    // before the log file.
                    SQLDB.RestoreDatabaseWithMove(ConfigIniSetting.ServerName, ConfigIniSetting.SqlInstanceName, ConfigIniSetting.SqlPort, ConfigIniSetting.SqlUserId, ConfigIniSetting.SqlPassword, ArchiveDBName, backupfilename, drPhysicalfilerows[0]["logicalname"].ToString(), ArchiveMDFFile, drPhysicalfilerows[1]["logicalname"].ToString(), ArchiveLDFFile, DBBackUp, ConfigIniSetting.SqlWorkstationId);
                    writeLog("Restore live backup file to " + ArchiveDBName + " completed.");

                    writeLog("Archive database create process completed.");
                    writeLog("*******************************************************************************************");

                    SqlConnectionStringBuilder sqlBuilderArchive = ConfigIniSetting.SQLConnectionStringBuilder;
                    sqlBuilderArchive.InitialCatalog = ArchiveDBName;
                    // For SqlConnectionStringBuilder this value is in seconds.
                    sqlBuilderArchive.ConnectTimeout = 50000;
                    sqlBuilderArchive.WorkstationID = ConfigIniSetting.SqlWorkstationId;
                    sqlBuilderArchive.ApplicationName = SQLConnection.getConnectionApplicationName();

                    string query = "";
                    try
                    {
                        writeLog("Archive database record cleaning process started.");
                        // Runs each archive script on the archive copy, in the order set by
                        // chk_IAgree_CheckedChanged. Empty scripts are skipped and logged. An
                        // exception here jumps to the outer catch, before any live script has run.
                        foreach (DataRow dr in dtLiveArchiveProcessQuery.Rows)
                        {
                            string issp = dr["issp"].ToString();
                            query = dr["ArchiveQuery"].ToString();
                            if (query.Trim().Length > 0)
                            {
                                // When issp is true, the single quotes are doubled, so the year
                                // list can sit inside a quoted SQL string literal in the script.
                                // Otherwise the list is inserted as is, for use in an IN (...)
                                // clause. The dates are always wrapped in single quotes.
                                query = query.Replace("@tranyear", (issp.ToLower().Equals("true") ? ArchiveTranYear.Replace("'", "''") : ArchiveTranYear));
                                query = query.Replace("@fromdate", "'" + ArchiveFromDate + "'");
                                query = query.Replace("@todate", "'" + ArchiveToDate + "'");
                                writeLog("Table Name : " + dr["ProcessName"].ToString());
                                SQLCMD.executeNonQuery(query, sqlBuilderArchive.ConnectionString, 0);
                                writeLog(query);
                            }
                            else
                            {
                                writeLog("Empty Script");
                            }
                        }

                        writeLog("Financial year database name update script started.");
                        // In the archive copy, the archived years are stamped with the archive
                        // database name and the live years' rows are deleted. The copy's
                        // FinancialYear_details then lists only the years it keeps.
                        SQLCMD.executeNonQuery("Update FinancialYear_details set fyd_archive_database='" + ArchiveDBName + "' where fyd_tranyear in (" + ArchiveTranYear + ")", sqlBuilderArchive.ConnectionString, 5000);
                        SQLCMD.executeNonQuery("delete from FinancialYear_details where fyd_tranyear in (" + LiveTranYear + ")", sqlBuilderArchive.ConnectionString, 5000);
                        writeLog("Financial year database name update script completed.");
                        writeLog("Archive database script ended");
                        writeLog("*******************************************************************************************");

                        bool isprocessrecordsuccess = true;
                        // From here the same connection settings point at the live database, so
                        // the live scripts and the update below run against the original.
                        sqlBuilderArchive.InitialCatalog = ConfigIniSetting.SqlDatabaseName;
                        try
                        {
                            writeLog("Live database record cleaning process started.");
                            foreach (DataRow dr in dtLiveArchiveProcessQuery.Rows)
                            {
                                string issp = dr["issp"].ToString();
                                query = dr["LiveQuery"].ToString();
                                if (query.Trim().Length > 0)
                                {

                                    // Uses the same placeholders as the archive phase, but with
                                    // the Live year list and dates. After the merge above, these
                                    // cover the unarchived and non-archivable years.
                                    query = query.Replace("@tranyear", (issp.ToLower().Equals("true") ? LiveTranYear.Replace("'", "''") : LiveTranYear));
                                    query = query.Replace("@fromdate", "'" + LiveFromDate + "'");
                                    query = query.Replace("@todate", "'" + LiveToDate + "'");
                                    writeLog("Table Name : " + dr["ProcessName"].ToString());
                                    SQLCMD.executeNonQuery(query, sqlBuilderArchive.ConnectionString, 0);
                                    writeLog(query);
                                }
                                else
                                {
                                    writeLog("Empty Script");
                                }
                            }

                            writeLog("Financial year database name update script started.");
                            // Stamps the archived years in the live database with the archive
                            // database name. butRefresh_Click shows "Yes" for these years, and the
                            // ItemChecked handler then refuses to tick them.
                            SQLCMD.executeNonQuery("Update FinancialYear_details set fyd_archive_database='" + ArchiveDBName + "' where fyd_tranyear in (" + ArchiveTranYear + ")", sqlBuilderArchive.ConnectionString, 5000);
                            writeLog("Financial year database name update script completed.");
                            writeLog("Live database script ended");
                            writeLog("*******************************************************************************************");

                            writeLog("Sucessfuly database archived.");
                            writeLog("*******************************************************************************************");

                            MessageBox.Show("Sucessfuly database archived.", aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                        }
                        catch (Exception exLDB)
                        {
                            writeLog("Live database record process failed : " + exLDB.Message);
                            writeLog("*******************************************************************************************");
                            isprocessrecordsuccess = false;
                        }

                        // The revert runs only when the live phase threw an exception. A failure
                        // in the archive phase is caught further out, and the live database has
                        // not been changed by then.
                        if (!isprocessrecordsuccess)
                        {
                            try
                            {
                                writeLog("Live database revert process started.");

                                // The service name is built from the configured instance name. The
                                // service is stopped and started, and each step waits up to 50
                                // seconds (50000 ms) before the restore.
                                System.ServiceProcess.ServiceController m_sCtl = new System.ServiceProcess.ServiceController("mssql$" + ConfigIniSetting.SqlInstanceName);
                                TimeSpan timeout = TimeSpan.FromMilliseconds(50000);

                                m_sCtl.Stop();
                                m_sCtl.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Stopped, timeout);

                                m_sCtl.Start();
                                m_sCtl.WaitForStatus(System.ServiceProcess.ServiceControllerStatus.Running, timeout);

                                writeLog("Live database backup restored process started.");
                                try
                                {
                                    // Restores the live database from the backup taken before the
                                    // archive, which undoes the live scripts that already ran.
                                    SQLDB.RestoreDatabase(ConfigIniSetting.ServerName, ConfigIniSetting.SqlInstanceName, ConfigIniSetting.SqlPort, ConfigIniSetting.SqlUserId, ConfigIniSetting.SqlPassword, ConfigIniSetting.SqlDatabaseName, backupfilename, ConfigIniSetting.SqlWorkstationId);
                                    writeLog("Live database backup restore process completed.");
                                    writeLog("*******************************************************************************************");
                                }
                                catch (Exception)
                                {
                                    writeLog("*******************************************************************************************");
                                    // Rethrows after the separator, so the outer catch logs the
                                    // restore error and the "revert process completed" line is not
                                    // written.
                                    throw;
                                }

                                writeLog("Live database revert process completed.");
                            }
                            catch (Exception exLDB)
                            {
                                writeLog("*******************************************************************************************");
                                writeLog("Live database revert process error. " + exLDB.Message);
                            }
                        }
                        else
                        {
                            // The shrink and backup steps each have their own try, so one failure
                            // is logged and does not stop the steps after it.
                            try
                            {
                                writeLog("Live and archive database shrink process started.");
                                // Both database names are passed together as one quoted,
                                // comma-separated list.
                                SQLSHRINKDATABASE.shrink(ConfigIniSetting.ServerName, ConfigIniSetting.SqlInstanceName, ConfigIniSetting.SqlUserId, ConfigIniSetting.SqlPassword, "'" + ConfigIniSetting.SqlDatabaseName + "','" + ArchiveDBName + "'", ConfigIniSetting.SqlWorkstationId);
                                writeLog("Live and archive database shrink process completed.");
                                writeLog("*******************************************************************************************");
                            }
                            catch (Exception exldbexception)
                            {
                                writeLog("Live and archive database shrink process failed : " + exldbexception.Message);
                            }

                            try
                            {
                                writeLog("Live database file shrink process started.");
                                SQLSHRINKFILE.shrink(ConfigIniSetting.ServerName, ConfigIniSetting.SqlInstanceName, ConfigIniSetting.SqlUserId, ConfigIniSetting.SqlPassword, ConfigIniSetting.SqlDatabaseName, ConfigIniSetting.SqlWorkstationId);
                                writeLog("Live database file shrink process completed.");
                                writeLog("*******************************************************************************************");
                            }
                            catch (Exception exshrinkfile)
                            {
                                writeLog("Live database file shrink process failed : " + exshrinkfile.Message);
                            }

                            try
                            {
                                writeLog("Archive database file shrink process started.");
                                SQLSHRINKFILE.shrink(ConfigIniSetting.ServerName, ConfigIniSetting.SqlInstanceName, ConfigIniSetting.SqlUserId, ConfigIniSetting.SqlPassword, ArchiveDBName, ConfigIniSetting.SqlWorkstationId);
                                writeLog("Archive database file shrink process completed.");
                                writeLog("*******************************************************************************************");
                            }
                            catch (Exception exshrinkfile)
                            {
                                writeLog("Archive database file shrink process failed : " + exshrinkfile.Message);
                            }

                            try
                            {
                                writeLog("Archive database backup process started");
                                // This backup goes into the same range folder as the "Before"
                                // backup, with a name prefix based on the archive database name.
                                SQLDB.NormalTakeBackup(ConfigIniSetting.ServerName, ConfigIniSetting.SqlInstanceName, ConfigIniSetting.SqlPort, ConfigIniSetting.SqlUserId, ConfigIniSetting.SqlPassword, ArchiveDBName, DBBackUpProcess, "After_Archive_" + ArchiveDBName, false, ConfigIniSetting.SqlWorkstationId);
                                writeLog("Archive database backup process completed.");
                                writeLog("*******************************************************************************************");
                            }
                            catch (Exception exldb)
                            {
                                writeLog("Archive database backup process failed : " + exldb.Message);
                            }
                        }
                    }
                    catch (Exception exDB)
                    {
                        writeLog("Archive database record process failed : " + exDB.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                writeLog(ex.Message);
            }

        }

        /// <summary>
        /// Appends the message and a newline to the log, moves the caret to the end so the newest
        /// line is visible, and repaints. Application.DoEvents lets the form process pending
        /// messages between the long synchronous steps.
        /// </summary>
        private void writeLog(string Message)
        {
            rtb_Log.AppendText(Message.ToString());
            rtb_Log.AppendText(System.Environment.NewLine);
            rtb_Log.SelectionStart = rtb_Log.Text.Length;
            rtb_Log.ScrollToCaret();
            rtb_Log.Refresh();
            Application.DoEvents();
        }

        /// <summary>
        /// Thread body started by ArchiveProcess. It repeatedly kills connections filtered by this
        /// workstation id, with no delay between calls. Every exception is swallowed, so the loop
        /// ends only when StopConnectionCheckThread becomes false.
        /// </summary>
        private void KillAllConnection()
        {
            while (StopConnectionCheckThread)
            {
                try
                {
                    SQLDB.KillAllSPID(ConfigIniSetting.ServerName, ConfigIniSetting.SqlInstanceName, ConfigIniSetting.SqlPort, ConfigIniSetting.SqlUserId, ConfigIniSetting.SqlPassword,"'"+ConfigIniSetting.SqlWorkstationId+"'");
                }
                catch
                {
                }
            }
        }
    }
}
