/*
 * Keeps a hidden, tray-resident window of order-count tiles and refreshes them from data pushed in
 * by the caller. The caller fills objOOS before the form loads. Load parses its setting and detail
 * JSON into tables and shows the tray icon. Each call to setobjOnlineOrderDashboard then builds
 * the tiles once through loadControl and loadDashboardButtons, which register one grid per tile in
 * lstDGV. After that it matches every grid row against the latest poll by apiid and scriptid,
 * updates the counts and picks the tray icon. Clicking the tray icon toggles the window, and a
 * user close only hides it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;
using Calleria.Tools.Common;
using Calleria.DataSync;
using GarreDor.Common;
using Calleria.Activation;
using ObsaRen;

namespace Calleria.Shortcut
{
    public partial class OnlineOrderDashboard : Form
    {
        #region Local Variables

        /// <summary>
        /// Becomes true only after every active tile is built; while false, each update call
        /// retries loadControl before touching counts.
        /// </summary>
        private bool DashboardControlsLoaded = false;
        /// <summary>
        /// Read by Load for the JSON tables and by each update and tray click; ServerIISBGPStopped
        /// equal to 1 freezes the dashboard.
        /// </summary>
        public ObsaRen.objOnlineOrderSetting objOOS = new objOnlineOrderSetting();
        /// <summary>
        /// dtOODBJson holds the latest poll result and is set to null when the poll is missing or
        /// fails to parse, which leads to the error tray icon.
        /// </summary>
        private DataTable dtDashboard, dtDashboardDetail, dtOODBJson = new DataTable();
        /// <summary>
        /// One grid per built tile, in build order; the update loop walks these grids to refresh
        /// counts.
        /// </summary>
        private List<DataGridView> lstDGV = new List<DataGridView>();
        
        //Dashboard Button Align
        private int DBButtonRowRunningCount = -1;
        /// <summary>
        /// Both counters start at -1 so the first tile lands at column 0, row 0.
        /// </summary>
        private int DBButtonColumnRunningCount = -1;
        /// <summary>
        /// Tiles per row; the column counter wraps back to 0 after reaching 2.
        /// </summary>
        private readonly int EachRowDBButtonCount = 3;
        /// <summary>
        /// Subtracted from the tile width and height, which leaves a visible gap between
        /// neighbouring tiles.
        /// </summary>
        private readonly int EachDBButtonGap = 5;
        /// <summary>
        /// Recomputed in Load and loadControl as (panel width - 20) / 3; for example, a panel of
        /// 796 gives 776 / 3 = 258.
        /// </summary>
        private int EachDBButtonWidth = 310;
        private int EachDBButtonHeight = 166;
        /// <summary>
        /// Latches to true once any dashboard row is active and is never reset here.
        /// </summary>
        private bool onlineOrderActive = false;
        /// <summary>
        /// Disposed in FormClosed; until then it remains the only way to reopen the hidden window.
        /// </summary>
        public NotifyIcon noi_TrayIcon_oodd = new NotifyIcon();
        /// <summary>
        /// Left null until Load or loadControl creates it, so GetRandomColor falls back to the
        /// default colour before then.
        /// </summary>
        private Random random;
        /// <summary>
        /// Tracks which way the next tray click toggles the window; close and load reset it to
        /// hidden.
        /// </summary>
        private bool isShow = false;

        #endregion

        #region Construtor

        /// <summary>
        /// Only InitializeComponent can fail here, and any failure is written to the log box
        /// instead of being thrown.
        /// </summary>
        public OnlineOrderDashboard()
        {
            try
            {
                InitializeComponent();
                // Later code calls Tag.ToString() on this link, so it starts as an empty string
                // rather than null.
                this.llbl_CalleriaOnlineOrderReport.Tag = "";
            }
            catch (System.Exception ex)
            {
                // The log box keeps only the latest trace, because each catch in this form
                // replaces its text.
                this.txt_Log.Text = ExceptionTrace.Trace(ex);
            }
        }

        #endregion

        #region Local Function

        // One icon is made for each image and kept, so the polls reuse it instead of making a new
        // native icon handle each time.
        private Icon[] trayIcons = new Icon[7];

        /// <summary>
        /// Index follows imageList1: 0 Go, 1 Ready, 2 Stop, 3 Upload, 4 Download, 5 Error, 6
        /// StopLetter.
        /// </summary>
        private void SetTrayIcon(int index)
        {
            if (this.trayIcons[index] == null)
            {
                // GetHicon makes a native icon handle from the bitmap, and the result is cached in
                // this slot so the conversion happens once per image.
                this.trayIcons[index] = System.Drawing.Icon.FromHandle(((Bitmap)this.imageList1.Images[index]).GetHicon());
            }
            this.noi_TrayIcon_oodd.Icon = this.trayIcons[index];
        }

        /// <summary>
        /// Builds one tile: a bordered panel at the next grid slot, with a caption button on top
        /// and a grid whose hidden columns carry each row's metadata for updates and double-clicks.
        /// </summary>
        private void loadDashboardButtons(string DashboardButtonTitle, bool Enabled, string ApiID)
        {
            this.spc_Main.Refresh();

            // Advances the column and wraps after the third. Traced: -1→0, 0→1, 1→2, 2→0.
            DBButtonColumnRunningCount = (DBButtonColumnRunningCount < (EachRowDBButtonCount - 1)) ? DBButtonColumnRunningCount + 1 : 0;
            // The row grows only when the column wraps to 0. Tiles 1–3 get row 0 and tile 4 gets
            // row 1.
            DBButtonRowRunningCount = (DBButtonColumnRunningCount.Equals(0)) ? DBButtonRowRunningCount + 1 : DBButtonRowRunningCount;

            #region Panel
            Panel pnl_NewDashboardPanel = new Panel();
            pnl_NewDashboardPanel.Visible = true;
            // Row times tile height: the fourth tile gets Top = 1 * 166 = 166.
            pnl_NewDashboardPanel.Top = DBButtonRowRunningCount * (EachDBButtonHeight);
            // The extra 10 is a left margin. With width 258, column 2 gives Left = 526.
            pnl_NewDashboardPanel.Left = (DBButtonColumnRunningCount * EachDBButtonWidth) + 10;
            // Gap is taken off both sides, e.g. 258 - 5 by 166 - 5, giving 253 by 161.
            pnl_NewDashboardPanel.Size = new Size(EachDBButtonWidth - EachDBButtonGap, EachDBButtonHeight - EachDBButtonGap);
            pnl_NewDashboardPanel.BorderStyle = BorderStyle.FixedSingle;
            // loadControl only calls this for active rows, so Enabled arrives as true from there.
            pnl_NewDashboardPanel.Enabled = Enabled;
            #endregion

            #region Button Caption
            Button but_Caption = new Button();
            but_Caption.FlatStyle = FlatStyle.Flat;
            but_Caption.TextAlign = ContentAlignment.MiddleCenter;
            but_Caption.Dock = DockStyle.Top;
            but_Caption.Height = 30;
            // Enabled tiles get a blue caption, and disabled ones keep the default background.
            but_Caption.BackColor = (Enabled) ? Color.Blue : DefaultBackColor; ;
            but_Caption.ForeColor = Color.White;
            but_Caption.Text = DashboardButtonTitle;
            but_Caption.Enabled = Enabled;
            but_Caption.Font = new Font("Verdana", 10, FontStyle.Bold);
            #endregion

            #region Gridview

            DataGridView dgv_NewDashboardDataView = new DataGridView();
            dgv_NewDashboardDataView.CellDoubleClick -= new DataGridViewCellEventHandler(dataGridView_CellDoubleClick);
            dgv_NewDashboardDataView.CellDoubleClick += new DataGridViewCellEventHandler(dataGridView_CellDoubleClick);
            dgv_NewDashboardDataView.Dock = DockStyle.Top;
            // The grid fills the panel under the 30-pixel caption, e.g. 161 - 30 = 131 pixels
            // tall.
            dgv_NewDashboardDataView.Height = pnl_NewDashboardPanel.Height - but_Caption.Height;
            dgv_NewDashboardDataView.Enabled = Enabled;
            dgv_NewDashboardDataView.ColumnHeadersVisible = false;
            dgv_NewDashboardDataView.AllowUserToAddRows = false;
            dgv_NewDashboardDataView.AllowUserToDeleteRows = false;
            dgv_NewDashboardDataView.AllowUserToOrderColumns = false;
            dgv_NewDashboardDataView.AllowUserToResizeColumns = false;
            dgv_NewDashboardDataView.AllowUserToResizeRows = false;
            dgv_NewDashboardDataView.ShowCellErrors = false;
            dgv_NewDashboardDataView.ShowEditingIcon = false;
            dgv_NewDashboardDataView.ShowRowErrors = false;
            dgv_NewDashboardDataView.MultiSelect = false;
            dgv_NewDashboardDataView.ReadOnly = true;
            dgv_NewDashboardDataView.EditMode = DataGridViewEditMode.EditProgrammatically;

            dgv_NewDashboardDataView.RowHeadersVisible = true;
            dgv_NewDashboardDataView.RowHeadersWidthSizeMode = DataGridViewRowHeadersWidthSizeMode.AutoSizeToDisplayedHeaders;
            dgv_NewDashboardDataView.RowTemplate.Height = 25;
            // With no scroll bars, rows that do not fit the tile height cannot be scrolled into
            // view.
            dgv_NewDashboardDataView.ScrollBars = ScrollBars.None;
            dgv_NewDashboardDataView.Cursor = Cursors.Hand;
            // The tile's api id is also stored in each row's hidden apiid cell, which the update
            // and double-click code read.
            dgv_NewDashboardDataView.Tag = ApiID;//for store data while loading.

            // Only datacount is shown; the other six columns are looked up by name in
            // setobjOnlineOrderDashboard and dataGridView_CellDoubleClick.
            dgv_NewDashboardDataView.ColumnCount = 7;

            dgv_NewDashboardDataView.Columns[0].Name = "datacount";
            dgv_NewDashboardDataView.Columns[1].Name = "apiid";
            dgv_NewDashboardDataView.Columns[2].Name = "scriptid";
            dgv_NewDashboardDataView.Columns[3].Name = "previousedatacount";
            dgv_NewDashboardDataView.Columns[4].Name = "reportscript";
            dgv_NewDashboardDataView.Columns[5].Name = "wherecondition";
            dgv_NewDashboardDataView.Columns[6].Name = "crmcustomerid";

            dgv_NewDashboardDataView.Columns[0].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dgv_NewDashboardDataView.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

            dgv_NewDashboardDataView.Columns[1].Visible = false;
            dgv_NewDashboardDataView.Columns[2].Visible = false;
            dgv_NewDashboardDataView.Columns[3].Visible = false;
            dgv_NewDashboardDataView.Columns[4].Visible = false;
            dgv_NewDashboardDataView.Columns[5].Visible = false;
            dgv_NewDashboardDataView.Columns[6].Visible = false;

            bool addrow;
            string supportapiids;
            string[] apiids;
            string reportscript;
            // A detail row with blank supportapiids goes into every tile. Otherwise it goes only
            // into tiles whose ApiID exactly equals one comma-separated entry, so "2,4" matches
            // "4" but an entry " 4" with a space does not.
            foreach (DataRow dr in dtDashboardDetail.Rows)
            {
                addrow = true;

                supportapiids = dr["supportapiids"].ToString();

                if (supportapiids.Trim().Length > 0)
                {
                    addrow = false;
                    apiids = supportapiids.Split(',');
                    foreach (string val in apiids)
                    {
                        if (val.Equals(ApiID))
                        {
                            addrow = true;
                            break;
                        }
                    }
                }

                if (addrow)
                {
                    reportscript = dr["reportscript"].ToString();
                    // datacount and previousedatacount start empty, so the first poll for each row
                    // counts as a change.
                    dgv_NewDashboardDataView.Rows.Add("", ApiID, dr["scriptid"].ToString(), "", reportscript, dr["wherecondition"].ToString(), dr["crmcustomerid"].ToString());

                    // An italic underlined count marks a row that double-clicking can open as a
                    // report.
                    if (reportscript.Trim().Length > 0)
                    {
                        dgv_NewDashboardDataView.Rows[dgv_NewDashboardDataView.Rows.Count - 1].Cells["datacount"].Style.Font = new Font("Vardana", 10, FontStyle.Italic | FontStyle.Underline);
                    }

                    // The row header carries the caption, because the column headers are hidden.
                    dgv_NewDashboardDataView.Rows[dgv_NewDashboardDataView.Rows.Count - 1].HeaderCell.Value = dr["caption"].ToString();
                }
            }
            #endregion

            // Registered before display so that the next update call fills its counts.
            lstDGV.Add(dgv_NewDashboardDataView);

            pnl_NewDashboardPanel.Controls.Add(dgv_NewDashboardDataView);
            pnl_NewDashboardPanel.Controls.Add(but_Caption);
            // Tiles go into the upper pane of the inner splitter, above the status line and log.
            this.spc_DashboardData_ErrorLog.Panel1.Controls.Add(pnl_NewDashboardPanel);

            this.spc_DashboardData_ErrorLog.Refresh();
            this.spc_Main.Refresh();
        }

        /// <summary>
        /// This function returns color object which is sent to
        /// control which calls this to use as a color for that control..
        /// </summary>
        /// <returns></returns>
        private Color GetRandomColor()
        {
            // Stays the default colour if random is still null and Next throws.
            Color color = DefaultBackColor;
            try
            {
                // Random.Next(0, 255) excludes its upper bound, so each channel ranges from 0 to
                // 254.
                color = Color.FromArgb(random.Next(0, 255), random.Next(0, 255), random.Next(0, 255));
            }
            catch (Exception ex)
            {
                this.txt_Log.Text = ExceptionTrace.Trace(ex);
            }

            return color;
        }

        private void notifyIcon_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                // A second click hides the window again without disposing anything.
                if (isShow)
                {
                    isShow = false;
                    Hide();
                }
                else
                {
                    // While the background process is flagged as stopped, a click shows a balloon
                    // tip and the window stays hidden.
                    if(objOOS.ServerIISBGPStopped.Equals(1))
                    {
                        noi_TrayIcon_oodd.ShowBalloonTip(1000, "Online Order Dashboard", "Background Process Stopped In ServerIIS", ToolTipIcon.Info);
                        return;
                    }
                    
                    isShow = true;
                    this.spc_DashboardData_ErrorLog.Refresh();
                    this.spc_LogAndTitle.Refresh();
                    this.spc_Main.Refresh();

                    // Show and Maximize restore the window, and toggling TopMost on then off
                    // brings it in front of other windows without keeping it there.
                    Show();
                    WindowState = FormWindowState.Maximized;
                    TopMost = true;
                    TopMost = false;
                }
            }
            catch (System.Exception ex)
            {
                this.txt_Log.Text = ExceptionTrace.Trace(ex);
            }
        }

        #endregion

        #region Local Event

        /// <summary>
        /// The log is cleared on every close attempt, but only a user close is cancelled. Other
        /// close reasons go on to FormClosed, which removes the tray icon.
        /// </summary>
        private void OnlineOrderDashboard_FormClosing(object sender, FormClosingEventArgs e)
        {
            try
            {
                this.txt_Log.Clear();
                this.isShow = false;
                this.Hide();
                // A user close only hides the form, so it stays alive behind the tray icon.
                e.Cancel = e.CloseReason == CloseReason.UserClosing;
            }
            catch (Exception ex)
            {
                this.txt_Log.Text = ExceptionTrace.Trace(ex);
            }
        }

        /// <summary>
        /// Expects objOOS to be filled already, because both dashboard tables come from its JSON
        /// here and loadControl reads dtDashboard later.
        /// </summary>
        private void OnlineOrderDashboard_Load(object sender, EventArgs e)
        {
            try
            {
                this.txt_Log.Clear();
                this.isShow = false;
                this.Hide();
                this.noi_TrayIcon_oodd.Visible = true;

                this.dtDashboard = Convertion.nRowsJSONToDataTable(this.objOOS.SettingData);
                this.dtDashboardDetail = Convertion.nRowsJSONToDataTable(this.objOOS.DashboardDetail);

                this.isShow = false;
                // Removing before adding keeps exactly one tray click handler if Load runs more
                // than once.
                this.noi_TrayIcon_oodd.MouseClick -= new MouseEventHandler(notifyIcon_MouseClick);
                this.noi_TrayIcon_oodd.MouseClick += new MouseEventHandler(notifyIcon_MouseClick);

                GarreDor.Common.GlobalVariables.ReadINI();

                this.random = new Random();

                // This first width estimate is recomputed in loadControl before any tile is built.
                this.EachDBButtonWidth = (this.spc_Main.Panel2.Width - 20) / EachRowDBButtonCount;
            }
            catch (Exception ex)
            {
                this.txt_Log.Text = ExceptionTrace.Trace(ex);
            }
        }

        /// <summary>
        /// Called for each poll. It shows errors in the log, sets the report link, builds the tiles
        /// once, then refreshes counts and the tray icon. A stopped background flag in objOOS skips
        /// all of this.
        /// </summary>
        public void setobjOnlineOrderDashboard(ref objOnlineOrderDashboard ooodb, ref objWebServerSettingDetail owssd)
        {

            string logText = "";
            bool isInternetUp = true;
            int IISServerBGP = 0;

            // The stop check reads objOOS, while ooodb.ServerIISBGPStopped only changes the window
            // title below.
            if (this.objOOS.ServerIISBGPStopped.Equals(1))
            {
                this.noi_TrayIcon_oodd.Text = "CalleriaSoft OOD Background Process Stopped In ServerIIS.";
                SetTrayIcon(6);
                return;
            }


            if (ooodb != null)
            {
                try
                {
                    this.dtOODBJson = Convertion.nRowsJSONToDataTable(ooodb.OODBData);
                    // The first piece of log text is the poll's own exception message, if it has
                    // one.
                    logText = ((ooodb.ExceptionObj != null) ? ooodb.ExceptionObj.Message.ToString() : "");
                    isInternetUp = ooodb.Internet;
                    IISServerBGP = ooodb.ServerIISBGPStopped;
                }
                catch (Exception ex)
                {
                    this.dtOODBJson = null;
                    // A newline is added only when earlier text exists, so the log never starts
                    // with a blank line.
                    logText = logText + ((logText.Trim().Length > 0) ? Environment.NewLine : "") + ExceptionTrace.Trace(ex);
                }
            }
            else
            {
                this.dtOODBJson = null;
            }

            if (owssd != null)
            {
                try
                {
                    if (this.objOOS.CalleriaWOActivated)
                    {
                        if (owssd.ExceptionMessage == null)
                        {
                            // The report link becomes the server's main url plus
                            // "/OrderReport.aspx", and only when no settings error was reported.
                            this.llbl_CalleriaOnlineOrderReport.Tag = $"{owssd.ccwsd_main_url}/OrderReport.aspx";
                        }
                        else
                        {
                            logText += ((logText.Trim().Length > 0) ? Environment.NewLine : "") + owssd.ExceptionMessage.Message;
                        }
                    }
                }
                catch (Exception ex)
                {
                    logText = logText + ((logText.Trim().Length > 0) ? Environment.NewLine : "") + ExceptionTrace.Trace(ex);
                }
            }
            else
            {
                // A missing settings object clears the link, which hides it below whenever the web
                // order feature is activated.
                this.llbl_CalleriaOnlineOrderReport.Tag = "";
            }

            try
            {
                this.Text = "Online Order Dashboard" + ((IISServerBGP.Equals(1)) ? " In Server Background Process Stopped in ServerIIS" : "");

                this.lbl_CalleriaWODB_Status.Visible = this.objOOS.CalleriaWOActivated;

                // The label turns green when connected and red when not, and the word "Not" is
                // added only when not connected.
                this.lbl_CalleriaWODB_Status.Text = "Calleria Weborder Database " + (this.objOOS.CalleriaWODBConnected ? "" : " Not ") + " Connected";
                this.lbl_CalleriaWODB_Status.BackColor = this.objOOS.CalleriaWODBConnected ? Color.Green : Color.Red;

                this.txt_Log.Text = logText;

                // If building throws, the flag stays false and the build is tried again on the
                // next call.
                if (!DashboardControlsLoaded)
                {
                    loadControl();
                }

                if (this.objOOS.CalleriaWOActivated)
                {
                    this.llbl_CalleriaOnlineOrderReport.Visible = this.llbl_CalleriaOnlineOrderReport.Tag.ToString().Trim().Length > 0;
                }

                // Counts and icons change only after the tiles exist, so a poll that arrives
                // before a successful build updates just the status and log.
                if (DashboardControlsLoaded)
                {
                    this.noi_TrayIcon_oodd.Text = "CalleriaSoft Online Order Dashboard";

                    // No internet shows the Download image on the title and in the tray, and
                    // counts are left untouched.
                    if (!isInternetUp)
                    {
                        this.but_title.Image = this.imageList1.Images[4];
                        SetTrayIcon(4);
                        this.noi_TrayIcon_oodd.Text = "CalleriaSoft OOD [Internet down]";
                    }
                    else
                    {
                        this.but_title.Image = this.imageList1.Images[3];
                        // Stays true unless a row sets the Stop or Go icon; Ready is shown only
                        // when no row alerted.
                        bool noAlert = true;

                        if (dtOODBJson != null)
                        {
                            foreach (DataGridView dgv_Dwell in this.lstDGV)
                            {
                                foreach (DataGridViewRow DGRow in dgv_Dwell.Rows)
                                {

                                    // The hidden ids come from the detail rows; a non-numeric id
                                    // throws and the rest of the refresh ends in the outer catch.
                                    int scriptid = Convert.ToInt32(DGRow.Cells["scriptid"].Value.ToString());
                                    int apiid = Convert.ToInt32(DGRow.Cells["apiid"].Value.ToString());

                                    // For example, the filter "apiid=4 and scriptid=1" is applied,
                                    // and only the first matching poll row is used.
                                    DataRow[] dr = dtOODBJson.Select("apiid=" + apiid + " and scriptid=" + scriptid);
                                    if (dr.Length > 0)
                                    {
                                        string datacount = dr[0]["datacount"].ToString();
                                        string Currentdatacount = DGRow.Cells["datacount"].Value.ToString();
                                        string Previousdatacount = DGRow.Cells["previousedatacount"].Value.ToString();

                                        // Example: the cell shows "3" and the poll returns "5".
                                        // previousedatacount becomes "5", scriptid 1 sets the Go
                                        // icon and scriptid 4 sets Stop. The next poll of "5"
                                        // matches both cells and raises no alert.
                                        if (!Currentdatacount.Equals(datacount))
                                        {
                                            DGRow.Cells["previousedatacount"].Value = datacount;

                                            if (scriptid.Equals(4))
                                            {
                                                noAlert = false;
                                                // Icons are set as rows are visited, so the last
                                                // alerting row in grid order decides the tray icon.
                                                SetTrayIcon(2);
                                            }
                                            else if (scriptid.Equals(1))
                                            {
                                                noAlert = false;
                                                SetTrayIcon(0);
                                            }
                                        }
                                        else if (!Previousdatacount.Equals(datacount) && scriptid.Equals(1))
                                        {
                                            noAlert = false;
                                            SetTrayIcon(0);
                                        }

                                        // The visible count is overwritten on every matched poll,
                                        // whether it changed or not.
                                        DGRow.Cells["datacount"].Value = dr[0]["datacount"].ToString();
                                    }
                                }

                            }

                            if (noAlert)
                            {
                                SetTrayIcon(1);
                            }
                        }
                        else
                        {
                            // A null poll table means the data was missing or failed to parse, so
                            // the Error icon is shown.
                            this.noi_TrayIcon_oodd.Text = "CalleriaSoft OOD [Error in geting data.]";
                            SetTrayIcon(5);
                        }
                    }
                }



            }
            catch (Exception ex)
            {
                // Appended rather than replaced, so the poll errors written above stay visible.
                this.txt_Log.Text = this.txt_Log.Text + Environment.NewLine + ExceptionTrace.Trace(ex);
            }
        }

        /// <summary>
        /// Builds one tile for each active row in dtDashboard. On failure it clears the tile panels
        /// and leaves DashboardControlsLoaded false so the next update retries.
        /// </summary>
        private void loadControl()
        {
            this.DashboardControlsLoaded = false;
            try
            {
                this.isShow = false;
                this.Hide();
                this.noi_TrayIcon_oodd.Visible = true;

                GarreDor.Common.GlobalVariables.ReadINI();

                this.random = new Random();

                // Size, not Width: Mono's SplitterPanel.Width reads 0 while the form is hidden (as it is here).
                this.EachDBButtonWidth = (this.spc_Main.Panel2.Size.Width - 20) / EachRowDBButtonCount;

                // The update loop reads lstDGV, so it is emptied before the tiles are rebuilt.
                this.lstDGV.Clear();

                try
                {
                    foreach (DataRow dr in this.dtDashboard.Rows)
                    {
                        if (!this.onlineOrderActive)
                        {
                            this.onlineOrderActive = Convert.ToBoolean(dr["active"].ToString());
                        }

                        // The "active" text must parse as a boolean; any other value throws into
                        // the catch below.
                        if (Convert.ToBoolean(dr["active"].ToString()))
                        {
                            loadDashboardButtons(dr["name"].ToString(), Convert.ToBoolean(dr["active"].ToString()), dr["id"].ToString());
                        }
                    }

                    this.DashboardControlsLoaded = true;
                }
                catch (Exception ex)
                {
                    // Removing from the last index down keeps the remaining indexes valid while
                    // the collection shrinks.
                    for (int i = this.spc_DashboardData_ErrorLog.Panel1.Controls.Count - 1; i >= 0; i--)
                    {
                        this.spc_DashboardData_ErrorLog.Panel1.Controls.RemoveAt(i);
                    }

                    this.txt_Log.Text = ExceptionTrace.Trace(ex);
                }
            }
            catch (Exception ex)
            {
                this.txt_Log.Text = ExceptionTrace.Trace(ex);
            }
        }

        private void OnlineOrderDashboard_Resize(object sender, EventArgs e)
        {
            try
            {
                // Keeps about 150 pixels below the tiles for the status line and log.
                // SplitterDistance throws when the result is out of range, such as when the window
                // is very short or minimized, and that case is ignored.
                this.spc_DashboardData_ErrorLog.SplitterDistance = spc_Main.Panel2.Height - 150;
            }
            catch { }
        }

        private void OnlineOrderDashboard_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Runs only for closes that were not cancelled, and it removes the tray icon so it
            // does not stay in the notification area.
            this.noi_TrayIcon_oodd.Visible = false;
            this.noi_TrayIcon_oodd.Dispose();
        }

        private void dataGridView_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            try
            {
                DataGridView dgvNewDashboard = (DataGridView)sender;

                string customerid = dgvNewDashboard.CurrentRow.Cells["crmcustomerid"].Value.ToString();
                string apiid = dgvNewDashboard.CurrentRow.Cells["apiid"].Value.ToString();
                string rs = dgvNewDashboard.CurrentRow.Cells["reportscript"].Value.ToString();
                string ws = dgvNewDashboard.CurrentRow.Cells["wherecondition"].Value.ToString();
                string sql = rs + " " + ws.Replace("@apiid", apiid);
                sql = sql.Replace("$#", "[").Replace("#$", "]");

                // If both the script and the condition are blank, the SQL trims to nothing; apiid
                // "4" then falls back to the order report link.
                if (sql.Trim().Length > 0)
                {
                    // The same value, 500, is passed to both the connection call and the query
                    // call, and the result is shown in a modal detail report.
                    DataTable dtDashboardData = SQLDT.dataTable(sql, SQLConnection.getServerConnection(500, ""), 500);
                    new OnlineOrderDashboardDetailReport(dtDashboardData).ShowDialog();
                }
                else if (apiid.Equals("4") && this.llbl_CalleriaOnlineOrderReport.Tag.ToString().Length > 0)
                {
                    this.llbl_CalleriaOnlineOrderReport_LinkClicked(llbl_CalleriaOnlineOrderReport, null);
                }
            }
            catch (Exception ex)
            {
                this.txt_Log.Text = ExceptionTrace.Trace(ex);
            }
        }

        /// <summary>
        /// The URL comes from the Tag set in setobjOnlineOrderDashboard. Process.Start passes it to
        /// the shell, and errors here appear in a message box instead of the log.
        /// </summary>
        private void llbl_CalleriaOnlineOrderReport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                if (this.llbl_CalleriaOnlineOrderReport.Tag.ToString().Equals(""))
                {
                    MessageBox.Show(this.llbl_CalleriaOnlineOrderReport.Text + " URL empty.", aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                }
                else
                {
                    System.Diagnostics.Process.Start(this.llbl_CalleriaOnlineOrderReport.Tag.ToString());
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        #endregion

    }
}
