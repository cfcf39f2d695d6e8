/*
 * A fixed-size dialog that sets up this workstation as a client of a SQL Server database for one
 * or more named server locations, and shows registration and license details read back from that
 * database. setGridSetting builds two grids row by row, keeping each row index in a RowIdx field,
 * and fills the location combo and the delete menu from mServer.loadServerLocationName. It then
 * selects a location, which makes the selection handler load that location's settings, connect,
 * check CRM registration and fill the detail grid. Install validates the editable cells, checks
 * license and version, registers the machine in node_master and in the CRM multi-server list,
 * writes INI files under a per-customer folder, records the location in mserver.ini and rebuilds
 * the dialog. Control Tags carry the install path, database version and download file path from
 * those handlers to the asynchronous service pack download and its completion handler.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Net;
using System.Windows.Forms;
using Calleria.Activation;
using Calleria.Tools.Common;
using GarreDor.Common;
using GarreDor.Utilities;

namespace Calleria.Shortcut
{
    public class MServerSetting : System.Windows.Forms.Form
    {
        #region Variables
        /// <summary>
        /// Corner points of the most recently painted settings cell, overwritten on every
        /// CellPainting call; the bottom-right point sets the height of the validation tooltip in
        /// but_Install_Click.
        /// </summary>
        private Point pv_celltopLeftPoint, pv_celltopRightPoint, pv_cellbottomRightPoint, pv_cellbottomleftPoint;
        /// <summary>
        /// Bounds of the last painted settings cell, kept alongside the corner points by
        /// dgv_mServerSetting_CellPainting.
        /// </summary>
        private int pv_celltop, pv_cellleft, pv_cellwidth, pv_cellheight;
        /// <summary>
        /// Row indices returned by Rows.Add in setGridSetting; every handler finds a setting or
        /// detail row through these instead of fixed positions, so the rows can be reordered only
        /// by moving their blocks in setGridSetting.
        /// </summary>
        int RowIdx_SystemName, RowIdx_SystemId, RowIdx_ClientSystemIdentificationName, RowIdx_ServerLocationName, RowIdx_ServerName, RowIdx_InstanceName, RowIdx_Port, RowIdx_UserId, RowIdx_Password, RowIdx_Database,
            RowIdx_CustomerId, RowIdx_SQLVersion, RowIdx_Vertical, RowIdx_Edition, RowIdx_License, RowIdx_InstallDate, RowIdx_ASAExpiryDate, RowIdx_ASAExpiryDays, RowIdx_TrialExpiryDate, RowIdx_TrialExpiryDays,
            RowIdx_Version, RowIdx_Company, RowIdx_Customer, RowIdx_Mobile, RowIdx_Phone;
        /// <summary>
        /// True while setGridSetting rebuilds the grids and rebinds the combo, so
        /// cb_ServerLocationName_SelectedIndexChanged returns at once instead of connecting to a
        /// server for each intermediate selection.
        /// </summary>
        bool DataInitiallize = false;
        /// <summary>
        /// Location name to preselect after each rebuild; but_Install_Click sets it to the name
        /// just installed before calling setGridSetting again.
        /// </summary>
        string _serverLocationName = "";
        /// <summary>
        /// Login ID written to nm_installedby_code in node_master, unless it equals the customer
        /// ID, in which case 0 is written.
        /// </summary>
        long _crmloginid = 0;
        /// <summary>
        /// When true the Install button and the settings grid are disabled, and a successful
        /// service pack install closes the dialog.
        /// </summary>
        bool _readOnly = false;
        /// <summary>
        /// Name used both as the last URL segment of the download and as the local file name inside
        /// the install folder.
        /// </summary>
        string downloadSolleliaServicePackFileName = "CalleriaServicePack.exe";
        #endregion

        #region Methods
        /// <summary>
        /// Takes the caller's login ID, the location to preselect (empty or unmatched falls back to
        /// the first combo entry) and the read-only flag, then lays out the form and builds the
        /// grids.
        /// </summary>
        public MServerSetting(long crmloginid, string serverLocationName, bool readOnly)
        {
            InitializeComponent();
            _crmloginid = crmloginid;
            _serverLocationName = serverLocationName;
            _readOnly = readOnly;

            // The form size is set in code, overriding the designer ClientSize, and the splitter
            // distance puts the two grids above the button strip.
            this.Width = 816; this.Height = 410;
            this.spc_Setting_Buttons.SplitterDistance = 300;
            // Install and Close share the left button panel evenly; both are docked left, so each
            // takes half of Panel1's width.
            this.but_Install.Width = this.spc_Buttons.Panel1.Width / 2; this.but_Close.Width = this.but_Install.Width;
            // These Tags are later read with ToString() by the download handlers, so they start as
            // empty strings rather than null.
            this.but_DownloadSP.Tag = ""; this.progBarPlus1.Tag = ""; this.spc_Buttons.Panel2.Tag = "";
            // The progress bar fills whatever width of Panel2 the download button leaves.
            this.progBarPlus1.Width = this.spc_Buttons.Panel2.Width - this.but_DownloadSP.Width;
            // Stretches the combo up to the Delete button so the header row has no gap.
            this.cb_ServerLocationName.Width = this.but_Delete.Left - this.cb_ServerLocationName.Left;

            setGridSetting();
        }
        /// <summary>
        /// Setting Data initialize start
        /// </summary>
        private void setGridSetting()
        {
            try
            {
                // Raised before the DataSource is assigned, because binding the combo changes its
                // selection and would otherwise run the connecting selection handler.
                this.DataInitiallize = true;
                // The service pack strip stays hidden until a selected or installed location has
                // an empty AppVersion.
                this.spc_Buttons.Panel2Collapsed = true;
                // The returned items are mServerIniSetting objects: ServerLocationName is shown,
                // InstallPath is the value, and Key identifies the entry in mserver.ini.
                this.cb_ServerLocationName.DataSource = mServer.loadServerLocationName();
                this.cb_ServerLocationName.DisplayMember = "ServerLocationName";
                this.cb_ServerLocationName.ValueMember = "InstallPath";
                // The delete menu is rebuilt from scratch on every call, since setGridSetting runs
                // again after each install and each delete.
                if (this.cms_ServerList.Items.Count > 0) { this.cms_ServerList.Items.Clear(); }
                for (int i = 0; i < this.cb_ServerLocationName.Items.Count; i++)
                {
                    mServerIniSetting ss = (mServerIniSetting)this.cb_ServerLocationName.Items[i];
                    System.Windows.Forms.ToolStripMenuItem tsmi = new ToolStripMenuItem();
                    // Entries whose Key is "0" get no delete item; every other entry becomes a
                    // menu item whose Tag is the mserver.ini key and whose tooltip text is the
                    // install folder removed by onClick.
                    if (!ss.Key.Equals("0"))
                    {
                        tsmi.Name = "tsmi_" + ss.Key;
                        tsmi.Text = ss.ServerLocationName;
                        tsmi.Tag = ss.Key;
                        tsmi.ToolTipText = ss.InstallPath;
                        this.cms_ServerList.Items.Add(tsmi);
                        // Removing before adding leaves exactly one onClick subscription on the
                        // item.
                        tsmi.Click -= new EventHandler(onClick);
                        tsmi.Click += new EventHandler(onClick);
                    }
                }
                // DataSource is cleared before rows and columns so the grid can be rebuilt by hand
                // on repeated calls.
                this.dgv_mServerSetting.DataSource = null;
                this.dgv_mServerSetting.Rows.Clear(); this.dgv_mServerSetting.Columns.Clear();
                System.Windows.Forms.DataGridViewColumn dgvc = new System.Windows.Forms.DataGridViewTextBoxColumn();
                // Only the "value" column is shown; the five hidden columns that follow hold
                // per-row metadata (field name, data type, decimal flag, digit and value limits).
                dgvc.Name = "value"; dgvc.HeaderText = "value"; this.dgv_mServerSetting.Columns.Add(dgvc);
                dgvc = new System.Windows.Forms.DataGridViewTextBoxColumn();
                dgvc.Name = "fieldname"; dgvc.HeaderText = "fieldname"; this.dgv_mServerSetting.Columns.Add(dgvc);
                dgvc = new System.Windows.Forms.DataGridViewTextBoxColumn();
                dgvc.Name = "dattype"; dgvc.HeaderText = "dattype"; this.dgv_mServerSetting.Columns.Add(dgvc);
                dgvc = new System.Windows.Forms.DataGridViewCheckBoxColumn();
                dgvc.Name = "allowdecimal"; dgvc.HeaderText = "allowdecimal"; this.dgv_mServerSetting.Columns.Add(dgvc);
                dgvc = new System.Windows.Forms.DataGridViewTextBoxColumn();
                dgvc.Name = "maximumdigits"; dgvc.HeaderText = "maximumdigits"; this.dgv_mServerSetting.Columns.Add(dgvc);
                dgvc = new System.Windows.Forms.DataGridViewTextBoxColumn();
                dgvc.Name = "maximumvalue"; dgvc.HeaderText = "maximumvalue"; this.dgv_mServerSetting.Columns.Add(dgvc);
                this.dgv_mServerSetting.Columns["fieldname"].Visible = false; this.dgv_mServerSetting.Columns["dattype"].Visible = false;
                this.dgv_mServerSetting.Columns["allowdecimal"].Visible = false;
                this.dgv_mServerSetting.Columns["maximumdigits"].Visible = false; this.dgv_mServerSetting.Columns["maximumvalue"].Visible = false;
                #region Setting Values
                // Each setting row follows the same pattern: add a row, build a fresh cell with
                // its value, length limit and Tag, put it into the "value" column, then fill the
                // hidden metadata. The Tag holds the default that the "<<New>>" selection
                // restores.
                RowIdx_SystemName = this.dgv_mServerSetting.Rows.Add();
                System.Windows.Forms.DataGridViewTextBoxCell dgvtc = new System.Windows.Forms.DataGridViewTextBoxCell();
                // Machine name and system ID are read-only, so the empty-value check in
                // but_Install_Click skips them.
                dgvtc.Value = Environment.MachineName;
                dgvtc.Tag = "";
                this.dgv_mServerSetting.Rows[RowIdx_SystemName].HeaderCell.Value = "System Name";
                this.dgv_mServerSetting.Rows[RowIdx_SystemName].Cells["value"] = dgvtc;
                this.dgv_mServerSetting.Rows[RowIdx_SystemName].Cells["value"].ReadOnly = true;
                this.dgv_mServerSetting.Rows[RowIdx_SystemName].Cells["fieldname"].Value = "systemname";
                this.dgv_mServerSetting.Rows[RowIdx_SystemName].Cells["dattype"].Value = "string";
                this.dgv_mServerSetting.Rows[RowIdx_SystemName].Cells["allowdecimal"].Value = false;
                this.dgv_mServerSetting.Rows[RowIdx_SystemName].Cells["maximumdigits"].Value = "0";
                this.dgv_mServerSetting.Rows[RowIdx_SystemName].Cells["maximumvalue"].Value = "0";

                RowIdx_SystemId = this.dgv_mServerSetting.Rows.Add();
                dgvtc = new System.Windows.Forms.DataGridViewTextBoxCell();
                // The same NewVersionSystemID.get() value is the secure ID looked up in
                // node_master and matched against the CRM multi-server list.
                dgvtc.Value = NewVersionSystemID.get();
                dgvtc.Tag = "";
                this.dgv_mServerSetting.Rows[RowIdx_SystemId].HeaderCell.Value = "System ID";
                this.dgv_mServerSetting.Rows[RowIdx_SystemId].Cells["value"] = dgvtc;
                this.dgv_mServerSetting.Rows[RowIdx_SystemId].Cells["value"].ReadOnly = true;
                this.dgv_mServerSetting.Rows[RowIdx_SystemId].Cells["fieldname"].Value = "systemid";
                this.dgv_mServerSetting.Rows[RowIdx_SystemId].Cells["dattype"].Value = "string";
                this.dgv_mServerSetting.Rows[RowIdx_SystemId].Cells["allowdecimal"].Value = false;
                this.dgv_mServerSetting.Rows[RowIdx_SystemId].Cells["maximumdigits"].Value = "0";
                this.dgv_mServerSetting.Rows[RowIdx_SystemId].Cells["maximumvalue"].Value = "0";

                RowIdx_ClientSystemIdentificationName = this.dgv_mServerSetting.Rows.Add();
                dgvtc = new System.Windows.Forms.DataGridViewTextBoxCell();
                // The identification name becomes nm_name in node_master and must be unique there
                // unless this machine already owns it.
                dgvtc.MaxInputLength = 20;
                dgvtc.Value = "";
                dgvtc.Tag = "";
                this.dgv_mServerSetting.Rows[RowIdx_ClientSystemIdentificationName].HeaderCell.Value = "Client System Identification Name";
                this.dgv_mServerSetting.Rows[RowIdx_ClientSystemIdentificationName].Cells["value"] = dgvtc;
                this.dgv_mServerSetting.Rows[RowIdx_ClientSystemIdentificationName].Cells["value"].ReadOnly = false;
                this.dgv_mServerSetting.Rows[RowIdx_ClientSystemIdentificationName].Cells["fieldname"].Value = "ClientSystemIdentificationName";
                this.dgv_mServerSetting.Rows[RowIdx_ClientSystemIdentificationName].Cells["dattype"].Value = "string";
                this.dgv_mServerSetting.Rows[RowIdx_ClientSystemIdentificationName].Cells["allowdecimal"].Value = false;
                this.dgv_mServerSetting.Rows[RowIdx_ClientSystemIdentificationName].Cells["maximumdigits"].Value = "0";
                this.dgv_mServerSetting.Rows[RowIdx_ClientSystemIdentificationName].Cells["maximumvalue"].Value = "0";

                RowIdx_ServerLocationName = this.dgv_mServerSetting.Rows.Add();
                dgvtc = new System.Windows.Forms.DataGridViewTextBoxCell();
                // but_Install_Click rejects a location name shorter than 10 characters after
                // trimming, on top of this 50-character input limit.
                dgvtc.MaxInputLength = 50;
                dgvtc.Value = "";
                dgvtc.Tag = "";
                this.dgv_mServerSetting.Rows[RowIdx_ServerLocationName].HeaderCell.Value = "Server Location Name";
                this.dgv_mServerSetting.Rows[RowIdx_ServerLocationName].Cells["value"] = dgvtc;
                this.dgv_mServerSetting.Rows[RowIdx_ServerLocationName].Cells["value"].ReadOnly = false;
                this.dgv_mServerSetting.Rows[RowIdx_ServerLocationName].Cells["fieldname"].Value = "ServerLocationName";
                this.dgv_mServerSetting.Rows[RowIdx_ServerLocationName].Cells["dattype"].Value = "string";
                this.dgv_mServerSetting.Rows[RowIdx_ServerLocationName].Cells["allowdecimal"].Value = false;
                this.dgv_mServerSetting.Rows[RowIdx_ServerLocationName].Cells["maximumdigits"].Value = "0";
                this.dgv_mServerSetting.Rows[RowIdx_ServerLocationName].Cells["maximumvalue"].Value = "0";

                RowIdx_ServerName = this.dgv_mServerSetting.Rows.Add();
                dgvtc = new System.Windows.Forms.DataGridViewTextBoxCell();
                dgvtc.MaxInputLength = 20;
                dgvtc.Value = "";
                dgvtc.Tag = "";
                // Shown as the server's static IP but stored under the field name ServerIP and
                // written to the config key ServerName.
                this.dgv_mServerSetting.Rows[RowIdx_ServerName].HeaderCell.Value = "Server Static IP";
                this.dgv_mServerSetting.Rows[RowIdx_ServerName].Cells["value"] = dgvtc;
                this.dgv_mServerSetting.Rows[RowIdx_ServerName].Cells["value"].ReadOnly = false;
                this.dgv_mServerSetting.Rows[RowIdx_ServerName].Cells["fieldname"].Value = "ServerIP";
                this.dgv_mServerSetting.Rows[RowIdx_ServerName].Cells["dattype"].Value = "string";
                this.dgv_mServerSetting.Rows[RowIdx_ServerName].Cells["allowdecimal"].Value = false;
                this.dgv_mServerSetting.Rows[RowIdx_ServerName].Cells["maximumdigits"].Value = "0";
                this.dgv_mServerSetting.Rows[RowIdx_ServerName].Cells["maximumvalue"].Value = "0";

                RowIdx_InstanceName = this.dgv_mServerSetting.Rows.Add();
                dgvtc = new System.Windows.Forms.DataGridViewTextBoxCell();
                dgvtc.MaxInputLength = 50;
                // Value and Tag start equal, so switching to "<<New>>" puts this default back.
                dgvtc.Value = "garbevan";
                dgvtc.Tag = "garbevan";
                this.dgv_mServerSetting.Rows[RowIdx_InstanceName].HeaderCell.Value = "Instance Name";
                this.dgv_mServerSetting.Rows[RowIdx_InstanceName].Cells["value"] = dgvtc;
                this.dgv_mServerSetting.Rows[RowIdx_InstanceName].Cells["value"].ReadOnly = false;
                this.dgv_mServerSetting.Rows[RowIdx_InstanceName].Cells["fieldname"].Value = "InstanceName";
                this.dgv_mServerSetting.Rows[RowIdx_InstanceName].Cells["dattype"].Value = "string";
                this.dgv_mServerSetting.Rows[RowIdx_InstanceName].Cells["allowdecimal"].Value = false;
                this.dgv_mServerSetting.Rows[RowIdx_InstanceName].Cells["maximumdigits"].Value = "0";
                this.dgv_mServerSetting.Rows[RowIdx_InstanceName].Cells["maximumvalue"].Value = "0";

                RowIdx_Port = this.dgv_mServerSetting.Rows.Add();
                dgvtc = new System.Windows.Forms.DataGridViewTextBoxCell();
                dgvtc.MaxInputLength = 10;
                dgvtc.Value = "0";
                dgvtc.Tag = "0";
                // The later assignment replaces the earlier limit, so the port cell accepts up to
                // 100 characters.
                dgvtc.MaxInputLength = 100;
                this.dgv_mServerSetting.Rows[RowIdx_Port].HeaderCell.Value = "Port";
                this.dgv_mServerSetting.Rows[RowIdx_Port].Cells["value"] = dgvtc;
                this.dgv_mServerSetting.Rows[RowIdx_Port].Cells["value"].ReadOnly = false;
                this.dgv_mServerSetting.Rows[RowIdx_Port].Cells["fieldname"].Value = "port";
                this.dgv_mServerSetting.Rows[RowIdx_Port].Cells["dattype"].Value = "int";
                this.dgv_mServerSetting.Rows[RowIdx_Port].Cells["allowdecimal"].Value = false;
                this.dgv_mServerSetting.Rows[RowIdx_Port].Cells["maximumdigits"].Value = "0";
                this.dgv_mServerSetting.Rows[RowIdx_Port].Cells["maximumvalue"].Value = "0";

                RowIdx_UserId = this.dgv_mServerSetting.Rows.Add();
                dgvtc = new System.Windows.Forms.DataGridViewTextBoxCell();
                // No ReadOnly assignment here, so the cell keeps the default editable state and
                // takes part in the empty-value check.
                dgvtc.Value = "sa";
                dgvtc.Tag = "sa";
                dgvtc.MaxInputLength = 10;
                this.dgv_mServerSetting.Rows[RowIdx_UserId].HeaderCell.Value = "User ID";
                this.dgv_mServerSetting.Rows[RowIdx_UserId].Cells["value"] = dgvtc;                
                this.dgv_mServerSetting.Rows[RowIdx_UserId].Cells["fieldname"].Value = "userid";
                this.dgv_mServerSetting.Rows[RowIdx_UserId].Cells["dattype"].Value = "string";
                this.dgv_mServerSetting.Rows[RowIdx_UserId].Cells["allowdecimal"].Value = false;
                this.dgv_mServerSetting.Rows[RowIdx_UserId].Cells["maximumdigits"].Value = "0";
                this.dgv_mServerSetting.Rows[RowIdx_UserId].Cells["maximumvalue"].Value = "0";

                RowIdx_Password = this.dgv_mServerSetting.Rows.Add();
                // PasswordTextboxCell is used for this row instead of a plain text cell, and its
                // dattype is "password"; value and Tag share the same default.
                PasswordTextboxCell ptc = new PasswordTextboxCell();
                ptc.Value = "<sql-password>";
                ptc.Tag = "<sql-password>";
                ptc.MaxInputLength = 100;
                this.dgv_mServerSetting.Rows[RowIdx_Password].HeaderCell.Value = "Password";
                this.dgv_mServerSetting.Rows[RowIdx_Password].Cells["value"] = ptc;
                this.dgv_mServerSetting.Rows[RowIdx_Password].Cells["value"].ReadOnly = false;
                this.dgv_mServerSetting.Rows[RowIdx_Password].Cells["fieldname"].Value = "password";
                this.dgv_mServerSetting.Rows[RowIdx_Password].Cells["dattype"].Value = "password";
                this.dgv_mServerSetting.Rows[RowIdx_Password].Cells["allowdecimal"].Value = false;
                this.dgv_mServerSetting.Rows[RowIdx_Password].Cells["maximumdigits"].Value = "0";
                this.dgv_mServerSetting.Rows[RowIdx_Password].Cells["maximumvalue"].Value = "0";

                RowIdx_Database = this.dgv_mServerSetting.Rows.Add();
                dgvtc = new System.Windows.Forms.DataGridViewTextBoxCell();
                dgvtc.Value = "calleria";
                dgvtc.Tag = "calleria";
                dgvtc.MaxInputLength = 50;
                this.dgv_mServerSetting.Rows[RowIdx_Database].HeaderCell.Value = "Database";
                this.dgv_mServerSetting.Rows[RowIdx_Database].Cells["value"] = dgvtc;
                this.dgv_mServerSetting.Rows[RowIdx_Database].Cells["fieldname"].Value = "database";
                this.dgv_mServerSetting.Rows[RowIdx_Database].Cells["dattype"].Value = "string";
                this.dgv_mServerSetting.Rows[RowIdx_Database].Cells["allowdecimal"].Value = false;
                this.dgv_mServerSetting.Rows[RowIdx_Database].Cells["maximumdigits"].Value = "0";
                this.dgv_mServerSetting.Rows[RowIdx_Database].Cells["maximumvalue"].Value = "0";
                // The visible value column fills the grid width left over after the auto-sized row
                // headers.
                this.dgv_mServerSetting.Columns["value"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;

                // Puts the cursor on the first row and clears any error text left from an earlier
                // validation, then hides a tooltip still showing from it.
                this.dgv_mServerSetting.CurrentCell = this.dgv_mServerSetting.Rows[0].Cells["value"];
                this.dgv_mServerSetting.Rows[this.dgv_mServerSetting.CurrentRow.Index].Cells["value"].ErrorText = "";
                this.toolTip1.Hide(this);

                #region Setting - Detail
                // The detail grid is read-only and has a single column; its cells are only filled
                // by the install and selection handlers and blanked for "<<New>>".
                this.dgv_mServerDetail.DataSource = null;
                this.dgv_mServerDetail.Rows.Clear(); this.dgv_mServerDetail.Columns.Clear();
                dgvc = new System.Windows.Forms.DataGridViewTextBoxColumn();
                dgvc.Name = "value"; dgvc.HeaderText = "value"; this.dgv_mServerDetail.Columns.Add(dgvc);
                RowIdx_CustomerId = this.dgv_mServerDetail.Rows.Add();
                dgvtc = new System.Windows.Forms.DataGridViewTextBoxCell();
                dgvtc.Value = "";
                dgvtc.Tag = "";
                this.dgv_mServerDetail.Rows[RowIdx_CustomerId].HeaderCell.Value = "Customer Id";
                this.dgv_mServerDetail.Rows[RowIdx_CustomerId].Cells["value"] = dgvtc;
                RowIdx_SQLVersion = this.dgv_mServerDetail.Rows.Add();
                dgvtc = new System.Windows.Forms.DataGridViewTextBoxCell();
                dgvtc.Value = "";
                dgvtc.Tag = "";
                this.dgv_mServerDetail.Rows[RowIdx_SQLVersion].HeaderCell.Value = "SQL Version";
                this.dgv_mServerDetail.Rows[RowIdx_SQLVersion].Cells["value"] = dgvtc;
                RowIdx_Vertical = this.dgv_mServerDetail.Rows.Add();
                dgvtc = new System.Windows.Forms.DataGridViewTextBoxCell();
                dgvtc.Value = "";
                dgvtc.Tag = "";
                this.dgv_mServerDetail.Rows[RowIdx_Vertical].HeaderCell.Value = "Vertical";
                this.dgv_mServerDetail.Rows[RowIdx_Vertical].Cells["value"] = dgvtc;
                RowIdx_Edition = this.dgv_mServerDetail.Rows.Add();
                dgvtc = new System.Windows.Forms.DataGridViewTextBoxCell();
                dgvtc.Value = "";
                dgvtc.Tag = "";
                this.dgv_mServerDetail.Rows[RowIdx_Edition].HeaderCell.Value = "Edition";
                this.dgv_mServerDetail.Rows[RowIdx_Edition].Cells["value"] = dgvtc;
                RowIdx_License = this.dgv_mServerDetail.Rows.Add();
                dgvtc = new System.Windows.Forms.DataGridViewTextBoxCell();
                dgvtc.Value = "";
                dgvtc.Tag = "";
                this.dgv_mServerDetail.Rows[RowIdx_License].HeaderCell.Value = "License";
                this.dgv_mServerDetail.Rows[RowIdx_License].Cells["value"] = dgvtc;
                RowIdx_InstallDate = this.dgv_mServerDetail.Rows.Add();
                dgvtc = new System.Windows.Forms.DataGridViewTextBoxCell();
                dgvtc.Value = "";
                dgvtc.Tag = "";
                this.dgv_mServerDetail.Rows[RowIdx_InstallDate].HeaderCell.Value = "Install Date";
                this.dgv_mServerDetail.Rows[RowIdx_InstallDate].Cells["value"] = dgvtc;
                RowIdx_ASAExpiryDate = this.dgv_mServerDetail.Rows.Add();
                dgvtc = new System.Windows.Forms.DataGridViewTextBoxCell();
                dgvtc.Value = "";
                dgvtc.Tag = "";
                this.dgv_mServerDetail.Rows[RowIdx_ASAExpiryDate].HeaderCell.Value = "ASA Expiry Date";
                this.dgv_mServerDetail.Rows[RowIdx_ASAExpiryDate].Cells["value"] = dgvtc;
                RowIdx_ASAExpiryDays = this.dgv_mServerDetail.Rows.Add();
                dgvtc = new System.Windows.Forms.DataGridViewTextBoxCell();
                dgvtc.Value = "";
                dgvtc.Tag = "";
                this.dgv_mServerDetail.Rows[RowIdx_ASAExpiryDays].HeaderCell.Value = "ASA Expiry Days";
                this.dgv_mServerDetail.Rows[RowIdx_ASAExpiryDays].Cells["value"] = dgvtc;
                RowIdx_TrialExpiryDate = this.dgv_mServerDetail.Rows.Add();
                dgvtc = new System.Windows.Forms.DataGridViewTextBoxCell();
                dgvtc.Value = "";
                dgvtc.Tag = "";
                this.dgv_mServerDetail.Rows[RowIdx_TrialExpiryDate].HeaderCell.Value = "Trial Expiry Date";
                this.dgv_mServerDetail.Rows[RowIdx_TrialExpiryDate].Cells["value"] = dgvtc;
                RowIdx_TrialExpiryDays = this.dgv_mServerDetail.Rows.Add();
                dgvtc = new System.Windows.Forms.DataGridViewTextBoxCell();
                dgvtc.Value = "";
                dgvtc.Tag = "";
                this.dgv_mServerDetail.Rows[RowIdx_TrialExpiryDays].HeaderCell.Value = "Trial Expiry Days";
                this.dgv_mServerDetail.Rows[RowIdx_TrialExpiryDays].Cells["value"] = dgvtc;
                RowIdx_Version = this.dgv_mServerDetail.Rows.Add();
                dgvtc = new System.Windows.Forms.DataGridViewTextBoxCell();
                dgvtc.Value = "";
                dgvtc.Tag = "";
                this.dgv_mServerDetail.Rows[RowIdx_Version].HeaderCell.Value = "Version";
                this.dgv_mServerDetail.Rows[RowIdx_Version].Cells["value"] = dgvtc;
                RowIdx_Company = this.dgv_mServerDetail.Rows.Add();
                dgvtc = new System.Windows.Forms.DataGridViewTextBoxCell();
                dgvtc.Value = "";
                dgvtc.Tag = "";
                this.dgv_mServerDetail.Rows[RowIdx_Company].HeaderCell.Value = "Company";
                this.dgv_mServerDetail.Rows[RowIdx_Company].Cells["value"] = dgvtc;
                RowIdx_Customer = this.dgv_mServerDetail.Rows.Add();
                dgvtc = new System.Windows.Forms.DataGridViewTextBoxCell();
                dgvtc.Value = "";
                dgvtc.Tag = "";
                this.dgv_mServerDetail.Rows[RowIdx_Customer].HeaderCell.Value = "Customer";
                this.dgv_mServerDetail.Rows[RowIdx_Customer].Cells["value"] = dgvtc;
                RowIdx_Mobile = this.dgv_mServerDetail.Rows.Add();
                dgvtc = new System.Windows.Forms.DataGridViewTextBoxCell();
                dgvtc.Value = "";
                dgvtc.Tag = "";
                this.dgv_mServerDetail.Rows[RowIdx_Mobile].HeaderCell.Value = "Mobile";
                this.dgv_mServerDetail.Rows[RowIdx_Mobile].Cells["value"] = dgvtc;
                RowIdx_Phone = this.dgv_mServerDetail.Rows.Add();
                dgvtc = new System.Windows.Forms.DataGridViewTextBoxCell();
                dgvtc.Value = "";
                dgvtc.Tag = "";
                this.dgv_mServerDetail.Rows[RowIdx_Phone].HeaderCell.Value = "Phone";
                this.dgv_mServerDetail.Rows[RowIdx_Phone].Cells["value"] = dgvtc;
                this.dgv_mServerDetail.Columns["value"].AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                #endregion

                #endregion
                // Cleared before choosing a location so that the selection below runs the handler
                // and loads that location.
                this.DataInitiallize = false;

                if (_serverLocationName.Trim().Length > 0)
                {
                    // FindStringExact returns -1 when no display text matches, and the ternary
                    // then falls back to the first entry.
                    int idx = this.cb_ServerLocationName.FindStringExact(_serverLocationName);
                    this.cb_ServerLocationName.SelectedIndex = idx < 0 ? 0 : idx;
                }
                else
                {
                    this.cb_ServerLocationName.SelectedIndex = 0;
                }

                // Read-only mode still leaves the combo, Delete, Close and the service pack
                // download usable.
                if (_readOnly)
                {
                    this.but_Install.Enabled = false;
                    this.dgv_mServerSetting.Enabled = false;
                }
            }
            catch (System.Exception ex)
            {
                // Any failure while building is shown as a message; the finally block below still
                // clears DataInitiallize so later selections are not suppressed.
                System.Windows.Forms.MessageBox.Show(ex.Message, "Calleria Soft", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            finally
            {
                this.DataInitiallize = false;
            }
        }
        #endregion

        #region EventHandler
        private void but_Close_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// Validates, connects, verifies license and CRM registration, then writes node_master, the
        /// INI files and mserver.ini; each step throws on failure and the catch shows the message,
        /// so nothing after a failing step runs.
        /// </summary>
        private void but_Install_Click(object sender, EventArgs e)
        {
            // Handle of the current "please wait" window; it is closed in the catch and finally
            // blocks, and explicitly before later steps so no dialog appears behind it.
            int ProcID = 0;
            try
            {
                bool ValidationNotFound = true;
                this.toolTip1.Hide(this);
                // Stops at the first editable cell whose trimmed value is empty, marking it with
                // error text, showing that text in a tooltip beside the grid and moving focus
                // there; read-only rows are never checked.
                foreach (System.Windows.Forms.DataGridViewRow dr in this.dgv_mServerSetting.Rows)
                {
                    if (!dr.Cells["value"].ReadOnly)
                    {
                        dr.Cells["value"].ErrorText = "";
                        if (dr.Cells["value"].Value.ToString().Trim().Length.Equals(0))
                        {
                            dr.Cells["value"].ErrorText = "Enter the " + dr.HeaderCell.Value.ToString();
                            this.toolTip1.ToolTipTitle = this.Text;
                            // The tooltip sits at the right edge of the settings panel, at a
                            // height made of the last painted cell's bottom edge plus the offsets
                            // of the nested containers holding the grid.
                            this.toolTip1.Show(dr.Cells["value"].ErrorText, this, new Point(this.spc_Settings.Panel1.Width, this.pv_cellbottomRightPoint.Y + this.spc_Main.Panel2.Top + this.spc_Setting_Buttons.Panel1.Top + this.spc_Settings.Panel1.Top));
                            this.dgv_mServerSetting.CurrentCell = dr.Cells["value"];
                            this.dgv_mServerSetting.Focus();
                            ValidationNotFound = false;
                            break;
                        }
                    }
                }
                if (ValidationNotFound)
                {
                    string systemname = "", systemid = "", ClientSystemIdentificationName = "", ServerLocationName = "", ServerName = "", InstanceName = "", Port = "", UserId = "", Password = "", Database = "";
                    systemname = this.dgv_mServerSetting.Rows[RowIdx_SystemName].Cells["value"].Value.ToString();
                    systemid = this.dgv_mServerSetting.Rows[RowIdx_SystemId].Cells["value"].Value.ToString();
                    ClientSystemIdentificationName = this.dgv_mServerSetting.Rows[RowIdx_ClientSystemIdentificationName].Cells["value"].Value.ToString();
                    ServerLocationName = this.dgv_mServerSetting.Rows[RowIdx_ServerLocationName].Cells["value"].Value.ToString();
                    ServerName = this.dgv_mServerSetting.Rows[RowIdx_ServerName].Cells["value"].Value.ToString();
                    InstanceName = this.dgv_mServerSetting.Rows[RowIdx_InstanceName].Cells["value"].Value.ToString();
                    Port = this.dgv_mServerSetting.Rows[RowIdx_Port].Cells["value"].Value.ToString();
                    UserId = this.dgv_mServerSetting.Rows[RowIdx_UserId].Cells["value"].Value.ToString();
                    Password = this.dgv_mServerSetting.Rows[RowIdx_Password].Cells["value"].Value.ToString();
                    Database = this.dgv_mServerSetting.Rows[RowIdx_Database].Cells["value"].Value.ToString();
                    // For example "Main Site" (9 characters) is refused, while "Main Office" (11)
                    // passes.
                    if (ServerLocationName.Trim().Length < 10)
                    {
                        throw new Exception("Server location name minimum 10 character mandatory.");
                    }
                    System.Data.SqlClient.SqlConnectionStringBuilder scsb = SQLConnection.GenerateSQLConnection(ServerName, InstanceName, Port, Database, UserId, Password, 500, "");
                    ProcID = DORREZOExtendedMessage.ShowWindow("Please wait connecting the server.......");
                    // The database's rm_version is shown as Version, passed to
                    // checkMinimumVersion, written to the Version setting and used as the service
                    // pack version in the download URL.
                    object cversion = SQLCMD.executeScalar("select rm_version from registration_master", scsb.ConnectionString, 500);
                    int sqlVersion = SQLDB.Version(ServerName, InstanceName, Port, UserId, Password);
                    objActivationResponce res = RegistrationLicenseData.getData(scsb.ConnectionString);
                    this.dgv_mServerDetail.Rows[RowIdx_CustomerId].Cells["value"].Value = res.CustomerId;
                    this.dgv_mServerDetail.Rows[RowIdx_SQLVersion].Cells["value"].Value = sqlVersion;
                    this.dgv_mServerDetail.Rows[RowIdx_Vertical].Cells["value"].Value = res.Vertical;
                    this.dgv_mServerDetail.Rows[RowIdx_Edition].Cells["value"].Value = res.Edition;
                    this.dgv_mServerDetail.Rows[RowIdx_Version].Cells["value"].Value = cversion.ToString();
                    this.dgv_mServerDetail.Rows[RowIdx_Company].Cells["value"].Value = res.CompanyName;
                    this.dgv_mServerDetail.Rows[RowIdx_Customer].Cells["value"].Value = res.OwnerName;
                    this.dgv_mServerDetail.Rows[RowIdx_Mobile].Cells["value"].Value = res.Mobile;
                    this.dgv_mServerDetail.Rows[RowIdx_Phone].Cells["value"].Value = res.Phone;
                    this.dgv_mServerDetail.Rows[RowIdx_License].Cells["value"].Value = res.License;
                    this.dgv_mServerDetail.Rows[RowIdx_InstallDate].Cells["value"].Value = res.InstallDate;
                    this.dgv_mServerDetail.Rows[RowIdx_ASAExpiryDate].Cells["value"].Value = res.ASAExpairy;
                    // If the string does not parse, dt stays DateTime.MinValue and the day count
                    // becomes a large negative number. Otherwise Ceiling rounds partial days up:
                    // an expiry 3.2 days ahead shows 4.
                    DateTime dt;
                    DateTime.TryParse(res.ASAExpairy, out dt);
                    int asaExpDays = (int)Math.Ceiling((dt - DateTime.Now).TotalDays);
                    this.dgv_mServerDetail.Rows[RowIdx_ASAExpiryDays].Cells["value"].Value = asaExpDays;
                    this.dgv_mServerDetail.Rows[RowIdx_TrialExpiryDate].Cells["value"].Value = res.TrialExpiryDate;
                    // The same dt variable is reused for the trial date; its previous value does
                    // not matter because TryParse always overwrites it.
                    DateTime.TryParse(res.TrialExpiryDate, out dt);
                    int tariaExpDays = (int)Math.Ceiling((dt - DateTime.Now).TotalDays);
                    // Starts at 0 for licensed installs; for any other License value the absolute
                    // day count is shown and turned red once the date has passed, so an expiry 2.5
                    // days ago gives Ceiling(-2.5) = -2 and shows 2 in red.
                    this.dgv_mServerDetail.Rows[RowIdx_TrialExpiryDays].Cells["value"].Value = 0;
                    if (!res.License.Equals("License"))
                    {
                        this.dgv_mServerDetail.Rows[RowIdx_TrialExpiryDays].Cells["value"].Value = (res.License.Equals("License") ? 0 : Math.Abs(tariaExpDays));
                        if (tariaExpDays < 0)
                        {
                            this.dgv_mServerDetail.Rows[RowIdx_TrialExpiryDays].Cells["value"].Style.ForeColor = Color.Red;
                        }
                    }
                    // The wait window is closed before license checks, which may show their own
                    // dialogs.
                    systemAPI.KillTaskFileProcessByID(ProcID);
                    // License checks run only for CRM category 1: a licensed install stops quietly
                    // when the ASA validation reports a lock or expiry, while a trial install
                    // throws when trailDateValidate fails.
                    if (res.CRMCategoryID.Equals(1))
                    {
                        if (res.License.Equals("License"))
                        {
                            LicenseVerification.ASAInformation objasa = LicenseVerification.ASALicenseValidate(false, true);
                            if (objasa.ApplicationLocked) { return; }
                            else if (objasa.Expiry) { return; }
                        }
                        else
                        {
                            if (!LicenseVerification.trailDateValidate(res, true))
                            {
                                throw new Exception("Trial expired.");
                            }
                        }
                    }
                    mServer.checkMinimumVersion(cversion.ToString());
                    ProcID = DORREZOExtendedMessage.ShowWindow("Please wait validate checking and client register process going on.......");
                    bool updatesystemid = false;
                    // Looks up this machine's secure ID; exactly one row means the machine is
                    // already registered and will be updated, while any other count leads to an
                    // insert.
                    System.Data.DataTable dtSource = SQLDT.dataTable("select * from node_master where nm_secureid='" + NewVersionSystemID.get() + "'", scsb.ConnectionString, 500);
                    if (dtSource.Rows.Count.Equals(1))
                    {
                        string foundclientIdentificationname = "";
                        foreach (System.Data.DataRow dr in dtSource.Rows)
                        {
                            foundclientIdentificationname = dr["nm_name"].ToString();
                        }
                        // When the entered name differs from the stored one (case- and
                        // space-insensitive), the new name must not belong to any node_master row;
                        // keeping the same name skips that check.
                        if (!foundclientIdentificationname.Trim().ToLower().Equals(ClientSystemIdentificationName.Trim().ToLower()))
                        {
                            dtSource = SQLDT.dataTable("select * from node_master where nm_name='" + ClientSystemIdentificationName.Replace("'", "''") + "'", scsb.ConnectionString, 500);
                            if (dtSource.Rows.Count > 0)
                            {
                                throw new Exception("Client System Identification Name Already Found. Please try new name.");
                            }
                        }
                        updatesystemid = true;
                    }
                    else
                    {
                        // A new machine must use a name that no existing node_master row has.
                        dtSource = SQLDT.dataTable("select * from node_master where nm_name='" + ClientSystemIdentificationName.Replace("'", "''") + "'", scsb.ConnectionString, 500);
                        if (dtSource.Rows.Count > 0)
                        {
                            throw new Exception("Client System Identification Name Already Found. Please try new name.");
                        }
                    }
                    objMultiServerClientListResponce mslRespond = new objMultiServerClientListResponce()
                    {
                        Error = false,
                        Message = ""
                    };
                    // The CRM list of client machines for this customer comes back as JSON text;
                    // an error flag aborts the install with the server's message.
                    mslRespond = CRMServerRequest.MultiServerClientList(res.CRMId, res.CustomerId);
                    if (mslRespond.Error) { throw new Exception(mslRespond.Message); }
                    if (mslRespond.MultiServerClientList == null) { mslRespond.MultiServerClientList = ""; }
                    bool registermulticlient = false;
                    // An empty list means nothing is registered yet, so registration is needed
                    // without parsing.
                    registermulticlient = mslRespond.MultiServerClientList.Equals("") ? true : false;
                    objMultiSeverClientProperties foundcp = new objMultiSeverClientProperties() { SecureId = "" };
                    objMultiServerClientList mscl = new objMultiServerClientList() { MultiServerClientList = null };
                    if (!registermulticlient)
                    {
                        mscl = CRMDataContract.json_To_objMultiServerClientList(mslRespond.MultiServerClientList);
                        // Registration is needed when the parsed list has no entry whose SecureId
                        // equals this machine's system ID.
                        foreach (objMultiSeverClientProperties ocp in mscl.MultiServerClientList)
                        {
                            if (ocp.SecureId.Equals(systemid))
                            {
                                foundcp = ocp;
                                break;
                            }
                        }
                        if (foundcp.SecureId.Equals("")) { registermulticlient = true; }
                    }
                    if (registermulticlient)
                    {
                        objMultiServerRegister msr = new objMultiServerRegister()
                        {
                            CRMID = res.CRMId,
                            CustomerID = res.CustomerId,
                            Error = false,
                            Message = "",
                            SecureId = systemid
                        };
                        // Registers this system ID with the CRM, then fetches the list again so
                        // the check below sees the new entry.
                        CRMServerRequest.RegisterMultiServer(ref msr);
                        if (msr.Error) { throw new Exception(msr.Message); }
                        mslRespond = CRMServerRequest.MultiServerClientList(res.CRMId, res.CustomerId);
                    }
                    mscl = CRMDataContract.json_To_objMultiServerClientList(mslRespond.MultiServerClientList);
                    foundcp = new objMultiSeverClientProperties() { SecureId = "" };
                    // Whether or not registration ran, the latest list must contain this system
                    // ID; otherwise the install stops before any local file or table is written.
                    foreach (objMultiSeverClientProperties ocp in mscl.MultiServerClientList)
                    {
                        if (ocp.SecureId.Equals(systemid))
                        {
                            foundcp = ocp;
                            break;
                        }
                    }
                    if (foundcp.SecureId == null) { foundcp.SecureId = ""; }
                    if (foundcp.SecureId.Equals(""))
                    {
                        throw new Exception("This client not register in CRM.");
                    }
                    // The installer code is 0 when the logged-in ID equals the customer ID,
                    // otherwise the login ID; quotes in text values are doubled before being
                    // placed in the SQL.
                    if (updatesystemid)
                    {
                        SQLCMD.executeNonQuery("update node_master set nm_name='" + ClientSystemIdentificationName.Replace("'", "''") + "', nm_system_name='" + systemname.Replace("'", "''") + "', nm_installedby_code=" + (_crmloginid.Equals(res.CustomerId) ? "0" : _crmloginid.ToString()) + " where nm_secureid='" + systemid.Replace("'", "''") + "'", scsb.ConnectionString, 500);
                    }
                    else
                    {
                        SQLCMD.executeNonQuery("insert into node_master(nm_name, nm_system_name, nm_secureid, nm_old_secureid, nm_crm_register, nm_installedby_code) values('" + ClientSystemIdentificationName.Replace("'", "''") + "','" + systemname.Replace("'", "''") + "','" + systemid.Replace("'", "''") + "','',0," + (_crmloginid.Equals(res.CustomerId) ? "0" : _crmloginid.ToString()) + ")", scsb.ConnectionString, 500);
                    }
                    // Rereads the global INI so installpath is current before building the
                    // per-customer folder install root\mServer\<CustomerId>.
                    GlobalVariables.ReadINI();
                    string installpath = GlobalVariables.installpath + "\\mServer\\" + res.CustomerId;
                    if (!System.IO.Directory.Exists(installpath))
                    {
                        System.IO.Directory.CreateDirectory(installpath);
                    }
                    // Connection settings go into the per-customer config; IsServer is 0 for this
                    // client setup, and the user ID and password are stored encrypted with
                    // EncryptText, matching the DecryptText calls in the selection handler.
                    Calleria.Activation.ConfigIni.writeConfigIniFile(installpath, "ServerName", ServerName, false);
                    Calleria.Activation.ConfigIni.writeConfigIniFile(installpath, "IsServer", "0", false);
                    Calleria.Activation.ConfigIni.writeConfigIniFile(installpath, "Instance", InstanceName, false);
                    Calleria.Activation.ConfigIni.writeConfigIniFile(installpath, "SqlPort", Port, false);
                    Calleria.Activation.ConfigIni.writeConfigIniFile(installpath, "SqlVersion", sqlVersion.ToString(), false);
                    Calleria.Activation.ConfigIni.writeConfigIniFile(installpath, "SqlDatabaseName", Database, false);
                    Calleria.Activation.ConfigIni.writeConfigIniFile(installpath, "SqlUserId", CryptoGraphy.EncryptText(UserId), false);
                    Calleria.Activation.ConfigIni.writeConfigIniFile(installpath, "SqlPassword", CryptoGraphy.EncryptText(Password), false);
                    // Setup values in the InstallSettings section; CrmUrl is the host that
                    // but_DownloadSP_Click later reads to build the service pack URL.
                    SetupConfigIni.write(installpath, "InstallType", "Client", "InstallSettings");
                    SetupConfigIni.write(installpath, "InstallPath", installpath, "InstallSettings");
                    SetupConfigIni.write(installpath, "CrmUrl", "crm.example", "InstallSettings");
                    SetupConfigIni.write(installpath, "WebHostServer", "0", "InstallSettings");
                    SetupConfigIni.write(installpath, "WebAppPort", "8283", "InstallSettings");
                    SetupConfigIni.write(installpath, "ServerIISPort", "9293", "InstallSettings");
                    SetupConfigIni.write(installpath, "ServerWebReport", "7273", "InstallSettings");
                    SetupConfigIni.write(installpath, "Version", cversion.ToString(), "InstallSettings");
                    // A missing or empty AppVersion is written back as empty and reveals the
                    // download strip; client_DownloadFileCompleted later sets it to the installed
                    // service pack version, so the strip stays hidden for that folder afterwards.
                    string ob = SetupConfigIni.read(installpath, "AppVersion", "InstallSettings");
                    if (ob == null) { ob = ""; }
                    if (ob.Equals(""))
                    {
                        SetupConfigIni.write(installpath, "AppVersion", ob, "InstallSettings");
                        this.spc_Buttons.Panel2Collapsed = false;
                    }
                    string mserverpath = GlobalVariables.installpath + "\\mserver.ini";
                    IniFile ini = new IniFile(mserverpath);
                    // Records the location in mserver.ini under the customer ID, as the location
                    // name and install folder joined by a tilde; the combo list and onClick's
                    // DeleteKey use this section.
                    ini.Write(res.CustomerId.ToString(), ServerLocationName + "~" + installpath, "ServerLocation");
                    systemAPI.KillTaskFileProcessByID(ProcID);
                    // Hands the database version and install folder to the download button through
                    // Tags, resets the progress bar, and rebuilds the dialog with the new location
                    // preselected.
                    this.but_DownloadSP.Tag = cversion.ToString();
                    this.but_DownloadSP.Text = "Download Service Pack " + cversion.ToString();
                    this.spc_Buttons.Panel2.Tag = installpath;
                    this.progBarPlus1.TextFormat = "";
                    this.progBarPlus1.Value = 0;
                    this._serverLocationName = ServerLocationName;
                    this.setGridSetting();
                }
            }
            catch (System.Exception ex)
            {
                systemAPI.KillTaskFileProcessByID(ProcID);
                System.Windows.Forms.MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            finally
            {
                systemAPI.KillTaskFileProcessByID(ProcID);
            }
        }
        /// <summary>
        /// Records the bounds of whichever cell is being painted; since cells paint in sequence,
        /// the fields hold the last one painted when the install handler reads them.
        /// </summary>
        private void dgv_mServerSetting_CellPainting(object sender, System.Windows.Forms.DataGridViewCellPaintingEventArgs e)
        {
            try
            {
                this.pv_celltopLeftPoint = new Point(e.CellBounds.Left, e.CellBounds.Top);
                this.pv_celltopRightPoint = new Point(e.CellBounds.Right - 1, e.CellBounds.Top);
                this.pv_cellbottomRightPoint = new Point(e.CellBounds.Right - 1, e.CellBounds.Bottom - 1);
                this.pv_cellbottomleftPoint = new Point(e.CellBounds.Left, e.CellBounds.Bottom - 1);
                this.pv_celltop = e.CellBounds.Top;
                this.pv_cellleft = e.CellBounds.Left;
                this.pv_cellwidth = e.CellBounds.Width;
                this.pv_cellheight = e.CellBounds.Height;
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Clicking any row clears its validation error and hides the tooltip; header clicks have a
        /// negative row index and are ignored.
        /// </summary>
        private void dgv_mServerSetting_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;
            if (e.RowIndex < 0) return;
            dgv.Rows[e.RowIndex].Cells["value"].ErrorText = "";
            this.toolTip1.Hide(this);
        }

        /// <summary>
        /// Loads the chosen location: "&lt;&lt;New&gt;&gt;" resets the editable cells to their Tag
        /// defaults and blanks the details, while any other entry reads the saved config from its
        /// install folder, connects, confirms CRM registration and fills the details.
        /// </summary>
        private void cb_ServerLocationName_SelectedIndexChanged(object sender, EventArgs e)
        {
            int ProcID = 0;
            try
            {
                // Skipped while setGridSetting is rebinding the combo.
                if (DataInitiallize) { return; }
                System.Windows.Forms.ComboBox cb = (System.Windows.Forms.ComboBox)sender;
                mServerIniSetting ss = (mServerIniSetting)cb.SelectedItem;
                // The download strip is hidden first and only shown again further down when this
                // location's AppVersion is empty.
                this.spc_Buttons.Panel2Collapsed = true;
                if (ss.ServerLocationName.Equals("<<New>>"))
                {
                    this.dgv_mServerSetting.Rows[RowIdx_ClientSystemIdentificationName].Cells["value"].Value = "";
                    this.dgv_mServerSetting.Rows[RowIdx_ServerLocationName].Cells["value"].Value = "";
                    this.dgv_mServerSetting.Rows[RowIdx_ServerName].Cells["value"].Value = "";
                    this.dgv_mServerSetting.Rows[RowIdx_InstanceName].Cells["value"].Value = this.dgv_mServerSetting.Rows[RowIdx_InstanceName].Cells["value"].Tag.ToString();
                    this.dgv_mServerSetting.Rows[RowIdx_Port].Cells["value"].Value = this.dgv_mServerSetting.Rows[RowIdx_Port].Cells["value"].Tag.ToString();
                    this.dgv_mServerSetting.Rows[RowIdx_UserId].Cells["value"].Value = this.dgv_mServerSetting.Rows[RowIdx_UserId].Cells["value"].Tag.ToString();
                    this.dgv_mServerSetting.Rows[RowIdx_Password].Cells["value"].Value = this.dgv_mServerSetting.Rows[RowIdx_Password].Cells["value"].Tag.ToString();
                    this.dgv_mServerSetting.Rows[RowIdx_Database].Cells["value"].Value = this.dgv_mServerSetting.Rows[RowIdx_Database].Cells["value"].Tag.ToString();

                    this.dgv_mServerDetail.Rows[RowIdx_CustomerId].Cells["value"].Value = "";
                    this.dgv_mServerDetail.Rows[RowIdx_SQLVersion].Cells["value"].Value = "";
                    this.dgv_mServerDetail.Rows[RowIdx_Vertical].Cells["value"].Value = "";
                    this.dgv_mServerDetail.Rows[RowIdx_Edition].Cells["value"].Value = "";
                    this.dgv_mServerDetail.Rows[RowIdx_Version].Cells["value"].Value = "";
                    this.dgv_mServerDetail.Rows[RowIdx_Company].Cells["value"].Value = "";
                    this.dgv_mServerDetail.Rows[RowIdx_Customer].Cells["value"].Value = "";
                    this.dgv_mServerDetail.Rows[RowIdx_Mobile].Cells["value"].Value = "";
                    this.dgv_mServerDetail.Rows[RowIdx_Phone].Cells["value"].Value = "";
                    this.dgv_mServerDetail.Rows[RowIdx_License].Cells["value"].Value = "";
                    this.dgv_mServerDetail.Rows[RowIdx_InstallDate].Cells["value"].Value = "";
                    this.dgv_mServerDetail.Rows[RowIdx_ASAExpiryDate].Cells["value"].Value = "";
                    this.dgv_mServerDetail.Rows[RowIdx_TrialExpiryDate].Cells["value"].Value = "";
                }
                else
                {
                    // A location whose folder no longer exists is refused before any config is
                    // read.
                    if (!System.IO.Directory.Exists(ss.InstallPath))
                    {
                        throw new System.Exception("Directory " + ss.InstallPath + " Not Found.");
                    }
                    string ServerLocationName = ss.ServerLocationName;
                    string ServerName = Calleria.Activation.ConfigIni.ConfigIniFileKeyValue(ss.InstallPath, "ServerName");
                    string InstanceName = Calleria.Activation.ConfigIni.ConfigIniFileKeyValue(ss.InstallPath, "Instance");
                    string Port = Calleria.Activation.ConfigIni.ConfigIniFileKeyValue(ss.InstallPath, "SqlPort");
                    // An empty saved port is shown as "0", the same default the port row's Tag
                    // holds.
                    Port = Port.Trim().Length > 0 ? Port : "0";
                    string UserId = Calleria.Activation.ConfigIni.ConfigIniFileKeyValue(ss.InstallPath, "SqlUserId");
                    // Stored credentials are decrypted for display, reversing the EncryptText
                    // calls made at install time.
                    UserId = CryptoGraphy.DecryptText(UserId);
                    string Password = Calleria.Activation.ConfigIni.ConfigIniFileKeyValue(ss.InstallPath, "SqlPassword");
                    Password = CryptoGraphy.DecryptText(Password);
                    string Database = Calleria.Activation.ConfigIni.ConfigIniFileKeyValue(ss.InstallPath, "SqlDatabaseName");

                    System.Data.SqlClient.SqlConnectionStringBuilder scsb = SQLConnection.GenerateSQLConnection(ServerName, InstanceName, Port, Database, UserId, Password, 500, "");
                    ProcID = DORREZOExtendedMessage.ShowWindow("Please wait connecting the server.......");
                    // The grid shows the node_master name registered for this machine's secure ID
                    // on the selected server.
                    object cclientidentificationname = SQLCMD.executeScalar("select nm_name from node_master where nm_secureid='" + NewVersionSystemID.get() + "'", scsb.ConnectionString, 500);
                    this.dgv_mServerSetting.Rows[RowIdx_ClientSystemIdentificationName].Cells["value"].Value = cclientidentificationname;
                    this.dgv_mServerSetting.Rows[RowIdx_ServerLocationName].Cells["value"].Value = ServerLocationName;
                    this.dgv_mServerSetting.Rows[RowIdx_ServerName].Cells["value"].Value = ServerName;
                    this.dgv_mServerSetting.Rows[RowIdx_InstanceName].Cells["value"].Value = InstanceName;
                    this.dgv_mServerSetting.Rows[RowIdx_Port].Cells["value"].Value = Port;
                    this.dgv_mServerSetting.Rows[RowIdx_UserId].Cells["value"].Value = UserId;
                    this.dgv_mServerSetting.Rows[RowIdx_Password].Cells["value"].Value = Password;
                    this.dgv_mServerSetting.Rows[RowIdx_Database].Cells["value"].Value = Database;
                    string systemid = NewVersionSystemID.get();
                    objActivationResponce res = RegistrationLicenseData.getData(scsb.ConnectionString);
                    objMultiServerClientListResponce mslRespond = CRMServerRequest.MultiServerClientList(res.CRMId, res.CustomerId);
                    if (mslRespond.Error) { throw new Exception(mslRespond.Message); }
                    if (mslRespond.MultiServerClientList == null) { mslRespond.MultiServerClientList = ""; }
                    // Registration happens here only when the CRM list is completely empty; a
                    // non-empty list without this system ID is not registered and the lookup below
                    // throws.
                    if (mslRespond.MultiServerClientList.Equals(""))
                    {
                        objMultiServerRegister msr = new objMultiServerRegister()
                        {
                            CRMID = res.CRMId,
                            CustomerID = res.CustomerId,
                            Error = false,
                            Message = "",
                            SecureId = systemid
                        };
                        CRMServerRequest.RegisterMultiServer(ref msr);
                        if (msr.Error) { throw new Exception(msr.Message); }
                        mslRespond = CRMServerRequest.MultiServerClientList(res.CRMId, res.CustomerId);
                    }
                    objMultiServerClientList mscl = CRMDataContract.json_To_objMultiServerClientList(mslRespond.MultiServerClientList);
                    objMultiSeverClientProperties foundcp = new objMultiSeverClientProperties() { SecureId = "" };
                    foreach (objMultiSeverClientProperties ocp in mscl.MultiServerClientList)
                    {
                        if (ocp.SecureId.Equals(systemid))
                        {
                            foundcp = ocp;
                            break;
                        }
                    }
                    if (foundcp.SecureId == null) { foundcp.SecureId = ""; }
                    if (foundcp.SecureId.Equals(""))
                    {
                        throw new Exception("This client not register in CRM.");
                    }


                    object cversion = SQLCMD.executeScalar("select rm_version from registration_master", scsb.ConnectionString, 500);
                    int sqlVersion = SQLDB.Version(ServerName, InstanceName, Port, UserId, Password);
                    this.dgv_mServerDetail.Rows[RowIdx_CustomerId].Cells["value"].Value = res.CustomerId;
                    this.dgv_mServerDetail.Rows[RowIdx_SQLVersion].Cells["value"].Value = sqlVersion;
                    this.dgv_mServerDetail.Rows[RowIdx_Vertical].Cells["value"].Value = res.Vertical;
                    this.dgv_mServerDetail.Rows[RowIdx_Edition].Cells["value"].Value = res.Edition;
                    this.dgv_mServerDetail.Rows[RowIdx_Version].Cells["value"].Value = cversion.ToString();
                    this.dgv_mServerDetail.Rows[RowIdx_Company].Cells["value"].Value = res.CompanyName;
                    this.dgv_mServerDetail.Rows[RowIdx_Customer].Cells["value"].Value = res.OwnerName;
                    this.dgv_mServerDetail.Rows[RowIdx_Mobile].Cells["value"].Value = res.Mobile;
                    this.dgv_mServerDetail.Rows[RowIdx_Phone].Cells["value"].Value = res.Phone;
                    this.dgv_mServerDetail.Rows[RowIdx_License].Cells["value"].Value = res.License;
                    this.dgv_mServerDetail.Rows[RowIdx_InstallDate].Cells["value"].Value = res.InstallDate;
                    this.dgv_mServerDetail.Rows[RowIdx_ASAExpiryDate].Cells["value"].Value = res.ASAExpairy;
                    DateTime dt;
                    // The date rules follow the install handler, with one difference: the trial
                    // days here keep their sign, so a trial that ended 2.5 days ago shows -2 and
                    // is not coloured.
                    DateTime.TryParse(res.ASAExpairy, out dt);
                    int asaExpDays = (int)Math.Ceiling((dt - DateTime.Now).TotalDays);
                    this.dgv_mServerDetail.Rows[RowIdx_ASAExpiryDays].Cells["value"].Value = asaExpDays;
                    this.dgv_mServerDetail.Rows[RowIdx_TrialExpiryDate].Cells["value"].Value = res.TrialExpiryDate;
                    DateTime.TryParse(res.TrialExpiryDate, out dt);
                    this.dgv_mServerDetail.Rows[RowIdx_TrialExpiryDays].Cells["value"].Value = (int)Math.Ceiling((dt - DateTime.Now).TotalDays);
                    // The wait window closes before the version check, which may show its own
                    // message.
                    systemAPI.KillTaskFileProcessByID(ProcID);

                    mServer.checkMinimumVersion(cversion.ToString());
                    string ob = SetupConfigIni.read(ss.InstallPath, "AppVersion", "InstallSettings");
                    if (ob == null) { ob = ""; }
                    // Same AppVersion check as after install: an empty value reveals the download
                    // strip for this location.
                    if (ob.Equals(""))
                    {
                        SetupConfigIni.write(ss.InstallPath, "AppVersion", ob, "InstallSettings");
                        this.spc_Buttons.Panel2Collapsed = false;
                    }
                    // The download button's Tag and the strip's Tag point to this location's
                    // version and folder, overwriting whatever the previous selection stored.
                    this.but_DownloadSP.Tag = cversion.ToString();
                    this.but_DownloadSP.Text = "Download Service Pack " + cversion.ToString();
                    this.spc_Buttons.Panel2.Tag = ss.InstallPath;
                    this.progBarPlus1.Value = 0;
                    this.progBarPlus1.TextFormat = "";
                }
                
            }
            catch (Exception ex)
            {
                systemAPI.KillTaskFileProcessByID(ProcID);
                System.Windows.Forms.MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
            finally
            {
                systemAPI.KillTaskFileProcessByID(ProcID);
            }
        }
        /// <summary>
        /// Opens the delete menu just below the Delete button; the menu items come from
        /// setGridSetting.
        /// </summary>
        private void but_Delete_Click(object sender, EventArgs e)
        {
            this.cms_ServerList.Show(this, this.but_Delete.Location.X, this.but_Delete.Location.Y + this.but_Delete.Height);
        }
        /// <summary>
        /// Runs when a delete menu item is chosen; after a confirmation that defaults to No, it
        /// removes the location's mserver.ini entry (item Tag) and its install folder (item tooltip
        /// text), then rebuilds the dialog.
        /// </summary>
        private void onClick(object sender, EventArgs e)
        {
            try
            {
                ToolStripMenuItem tsmi = (ToolStripMenuItem)sender;
                if (System.Windows.Forms.MessageBox.Show("Delete mServer Setting For " + tsmi.Text, aboutCalleria.messageBoxCompanyName, System.Windows.Forms.MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Question, System.Windows.Forms.MessageBoxDefaultButton.Button2).Equals(System.Windows.Forms.DialogResult.Yes))
                {
                    string mserverpath = GlobalVariables.installpath + "\\mserver.ini";
                    IniFile ini = new IniFile(mserverpath);
                    // The download strip is hidden since it may point to the folder being removed.
                    this.spc_Buttons.Panel2Collapsed = true;
                    ini.DeleteKey(tsmi.Tag.ToString(), "ServerLocation");
                    if (System.IO.Directory.Exists(tsmi.ToolTipText))
                    {
                        mServer.DeleteAllFolder(tsmi.ToolTipText);
                    }
                    this.setGridSetting();
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        /// <summary>
        /// Downloads the service pack for the version in the button's Tag into the install folder
        /// held by the strip's Tag; the progress bar's Tag keeps the local file path for the
        /// completion handler.
        /// </summary>
        private void but_DownloadSP_Click(object sender, EventArgs e)
        {
            // Cleared first so that a failure before the path is set leaves no stale path for the
            // completion handler.
            this.progBarPlus1.Tag = "";
            try
            {

                if (InternetCommon.IsInternetAvailable())
                {
                    string url = "http://" + SetupConfigIni.read(this.spc_Buttons.Panel2.Tag.ToString(), "CrmUrl", "InstallSettings") + "/Downloads/" + but_DownloadSP.Tag.ToString() + "/" + this.downloadSolleliaServicePackFileName;
                    this.progBarPlus1.Tag = this.spc_Buttons.Panel2.Tag.ToString() + "\\" + this.downloadSolleliaServicePackFileName;

                    // A leftover file from an earlier download is removed so the size check after
                    // completion reflects only this download.
                    if (System.IO.File.Exists(this.progBarPlus1.Tag.ToString()))
                    {
                        System.IO.File.Delete(this.progBarPlus1.Tag.ToString());
                    }
                    System.Net.WebClient wc = new System.Net.WebClient();
                    this.progBarPlus1.Max = 100;
                    this.progBarPlus1.TextFormat = this.downloadSolleliaServicePackFileName + " Downloaded {0}% Done";
                    wc.DownloadProgressChanged += new System.Net.DownloadProgressChangedEventHandler(client_DownloadProgressChanged);
                    wc.DownloadFileCompleted += new System.ComponentModel.AsyncCompletedEventHandler(client_DownloadFileCompleted);
                    // The call returns at once; progress and completion arrive through the two
                    // handlers wired just above.
                    wc.DownloadFileAsync(new System.Uri(url), this.progBarPlus1.Tag.ToString());
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("No Internet.", "Calleria Soft", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                }
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Converts received bytes to a whole percentage: 512 of 2048 bytes gives 25. When the
        /// total is unknown or zero the bar stays at 0 rather than dividing by it.
        /// </summary>
        private void client_DownloadProgressChanged(object sender, System.Net.DownloadProgressChangedEventArgs e)
        {
            double bytesIn = double.Parse(e.BytesReceived.ToString());
            double totalBytes = double.Parse(e.TotalBytesToReceive.ToString());
            double percentage = totalBytes > 0 ? bytesIn / totalBytes * 100 : 0;
            this.progBarPlus1.Value = int.Parse(Math.Truncate(percentage).ToString());
        }
        /// <summary>
        /// Extracts and records the service pack only when the file exists, is non-empty, and the
        /// download reported no error or cancellation; otherwise it shows a message.
        /// </summary>
        private void client_DownloadFileCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            this.progBarPlus1.TextFormat = "Completed";
            try
            {
                if (System.IO.File.Exists(this.progBarPlus1.Tag.ToString()))
                {
                    System.IO.FileInfo ifile = new System.IO.FileInfo(this.progBarPlus1.Tag.ToString());
                    if (ifile.Length > 0 && e.Error == null && !e.Cancelled)
                    {
                        Calleria.Tools.Common.mServer.ServicePackExtract(this.progBarPlus1.Tag.ToString(), this.spc_Buttons.Panel2.Tag.ToString());
                        // AppVersion is set to the downloaded version only after extraction, so
                        // the download strip stays hidden for this folder on later selections.
                        SetupConfigIni.write(this.spc_Buttons.Panel2.Tag.ToString(), "AppVersion", this.but_DownloadSP.Tag.ToString(), "InstallSettings");
                        // In read-only mode the dialog closes itself after a successful install.
                        if (this._readOnly)
                        {
                            this.but_Close_Click(this.but_Close, new EventArgs());
                        }
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show("File " + this.progBarPlus1.Tag.ToString() + " size is zero. Download file is interrupted or File not found in download URL.", aboutCalleria.messageBoxCompanyName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                    }
                    // The downloaded file is deleted whether or not it was used; a failure to
                    // delete is ignored.
                    try
                    {
                        ifile.Delete();
                    }
                    catch (System.Exception)
                    {
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show("Download file not found in " + this.progBarPlus1.Tag.ToString(), aboutCalleria.messageBoxCompanyName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                }
            }
            catch (System.Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Disposes the designer container holding the tooltip and context menu, then the form.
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
        /// Designer layout: a fixed header row with the location combo and Delete button above a
        /// split of the editable settings grid and the read-only detail grid, over a strip with
        /// Install and Close beside the service pack button and progress bar.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            ProgBar.cBlendItems cBlendItems1 = new ProgBar.cBlendItems();
            ProgBar.cFocalPoints cFocalPoints1 = new ProgBar.cFocalPoints();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MServerSetting));
            this.dgv_mServerSetting = new System.Windows.Forms.DataGridView();
            this.spc_Main = new System.Windows.Forms.SplitContainer();
            this.but_Delete = new System.Windows.Forms.Button();
            this.cb_ServerLocationName = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.spc_Setting_Buttons = new System.Windows.Forms.SplitContainer();
            this.spc_Settings = new System.Windows.Forms.SplitContainer();
            this.dgv_mServerDetail = new System.Windows.Forms.DataGridView();
            this.spc_Buttons = new System.Windows.Forms.SplitContainer();
            this.but_Close = new System.Windows.Forms.Button();
            this.but_Install = new System.Windows.Forms.Button();
            this.progBarPlus1 = new ProgBar.ProgBarPlus();
            this.but_DownloadSP = new System.Windows.Forms.Button();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.cms_ServerList = new System.Windows.Forms.ContextMenuStrip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_mServerSetting)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).BeginInit();
            this.spc_Main.Panel1.SuspendLayout();
            this.spc_Main.Panel2.SuspendLayout();
            this.spc_Main.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Setting_Buttons)).BeginInit();
            this.spc_Setting_Buttons.Panel1.SuspendLayout();
            this.spc_Setting_Buttons.Panel2.SuspendLayout();
            this.spc_Setting_Buttons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Settings)).BeginInit();
            this.spc_Settings.Panel1.SuspendLayout();
            this.spc_Settings.Panel2.SuspendLayout();
            this.spc_Settings.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_mServerDetail)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Buttons)).BeginInit();
            this.spc_Buttons.Panel1.SuspendLayout();
            this.spc_Buttons.Panel2.SuspendLayout();
            this.spc_Buttons.SuspendLayout();
            this.SuspendLayout();
            // 
            // dgv_mServerSetting
            // 
            this.dgv_mServerSetting.AllowUserToAddRows = false;
            this.dgv_mServerSetting.AllowUserToDeleteRows = false;
            this.dgv_mServerSetting.AllowUserToResizeColumns = false;
            this.dgv_mServerSetting.AllowUserToResizeRows = false;
            this.dgv_mServerSetting.BackgroundColor = System.Drawing.Color.PowderBlue;
            this.dgv_mServerSetting.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_mServerSetting.ColumnHeadersVisible = false;
            this.dgv_mServerSetting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_mServerSetting.Location = new System.Drawing.Point(0, 0);
            this.dgv_mServerSetting.MultiSelect = false;
            this.dgv_mServerSetting.Name = "dgv_mServerSetting";
            this.dgv_mServerSetting.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToDisplayedHeaders;
            this.dgv_mServerSetting.RowTemplate.Height = 29;
            this.dgv_mServerSetting.ShowEditingIcon = false;
            this.dgv_mServerSetting.ShowRowErrors = false;
            this.dgv_mServerSetting.Size = new System.Drawing.Size(430, 240);
            this.dgv_mServerSetting.TabIndex = 6;
            this.dgv_mServerSetting.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgv_mServerSetting_CellClick);
            this.dgv_mServerSetting.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.dgv_mServerSetting_CellPainting);
            // 
            // spc_Main
            // 
            this.spc_Main.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.spc_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Main.IsSplitterFixed = true;
            this.spc_Main.Location = new System.Drawing.Point(0, 0);
            this.spc_Main.Name = "spc_Main";
            this.spc_Main.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.spc_Main.Panel1.Controls.Add(this.but_Delete);
            this.spc_Main.Panel1.Controls.Add(this.cb_ServerLocationName);
            this.spc_Main.Panel1.Controls.Add(this.label1);
            this.spc_Main.Panel2.Controls.Add(this.spc_Setting_Buttons);
            this.spc_Main.Size = new System.Drawing.Size(742, 314);
            this.spc_Main.SplitterDistance = 25;
            this.spc_Main.SplitterWidth = 1;
            this.spc_Main.TabIndex = 7;
            // 
            // but_Delete
            // 
            this.but_Delete.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_Delete.Dock = System.Windows.Forms.DockStyle.Right;
            this.but_Delete.Location = new System.Drawing.Point(638, 0);
            this.but_Delete.Name = "but_Delete";
            this.but_Delete.Size = new System.Drawing.Size(102, 23);
            this.but_Delete.TabIndex = 4;
            this.but_Delete.Text = "Delete";
            this.but_Delete.UseVisualStyleBackColor = true;
            this.but_Delete.Click += new System.EventHandler(this.but_Delete_Click);
            // 
            // cb_ServerLocationName
            // 
            this.cb_ServerLocationName.Cursor = System.Windows.Forms.Cursors.Hand;
            this.cb_ServerLocationName.Dock = System.Windows.Forms.DockStyle.Left;
            this.cb_ServerLocationName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_ServerLocationName.FormattingEnabled = true;
            this.cb_ServerLocationName.Location = new System.Drawing.Point(194, 0);
            this.cb_ServerLocationName.Name = "cb_ServerLocationName";
            this.cb_ServerLocationName.Size = new System.Drawing.Size(470, 24);
            this.cb_ServerLocationName.TabIndex = 2;
            this.cb_ServerLocationName.SelectedIndexChanged += new System.EventHandler(this.cb_ServerLocationName_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.label1.Dock = System.Windows.Forms.DockStyle.Left;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(194, 23);
            this.label1.TabIndex = 1;
            this.label1.Text = "Server Location Name";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // spc_Setting_Buttons
            // 
            this.spc_Setting_Buttons.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.spc_Setting_Buttons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Setting_Buttons.IsSplitterFixed = true;
            this.spc_Setting_Buttons.Location = new System.Drawing.Point(0, 0);
            this.spc_Setting_Buttons.Name = "spc_Setting_Buttons";
            this.spc_Setting_Buttons.Orientation = System.Windows.Forms.Orientation.Horizontal;
            this.spc_Setting_Buttons.Panel1.Controls.Add(this.spc_Settings);
            this.spc_Setting_Buttons.Panel2.Controls.Add(this.spc_Buttons);
            this.spc_Setting_Buttons.Size = new System.Drawing.Size(742, 288);
            this.spc_Setting_Buttons.SplitterDistance = 242;
            this.spc_Setting_Buttons.SplitterWidth = 1;
            this.spc_Setting_Buttons.TabIndex = 8;
            // 
            // spc_Settings
            // 
            this.spc_Settings.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.spc_Settings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Settings.IsSplitterFixed = true;
            this.spc_Settings.Location = new System.Drawing.Point(0, 0);
            this.spc_Settings.Name = "spc_Settings";
            this.spc_Settings.Panel1.Controls.Add(this.dgv_mServerSetting);
            this.spc_Settings.Panel2.Controls.Add(this.dgv_mServerDetail);
            this.spc_Settings.Size = new System.Drawing.Size(742, 242);
            this.spc_Settings.SplitterDistance = 432;
            this.spc_Settings.SplitterWidth = 1;
            this.spc_Settings.TabIndex = 7;
            // 
            // dgv_mServerDetail
            // 
            this.dgv_mServerDetail.AllowUserToAddRows = false;
            this.dgv_mServerDetail.AllowUserToDeleteRows = false;
            this.dgv_mServerDetail.AllowUserToResizeColumns = false;
            this.dgv_mServerDetail.AllowUserToResizeRows = false;
            this.dgv_mServerDetail.BackgroundColor = System.Drawing.Color.PowderBlue;
            this.dgv_mServerDetail.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_mServerDetail.ColumnHeadersVisible = false;
            this.dgv_mServerDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_mServerDetail.Location = new System.Drawing.Point(0, 0);
            this.dgv_mServerDetail.MultiSelect = false;
            this.dgv_mServerDetail.Name = "dgv_mServerDetail";
            this.dgv_mServerDetail.ReadOnly = true;
            this.dgv_mServerDetail.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToDisplayedHeaders;
            this.dgv_mServerDetail.RowTemplate.Height = 29;
            this.dgv_mServerDetail.ShowCellErrors = false;
            this.dgv_mServerDetail.ShowEditingIcon = false;
            this.dgv_mServerDetail.ShowRowErrors = false;
            this.dgv_mServerDetail.Size = new System.Drawing.Size(307, 240);
            this.dgv_mServerDetail.TabIndex = 7;
            // 
            // spc_Buttons
            // 
            this.spc_Buttons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Buttons.IsSplitterFixed = true;
            this.spc_Buttons.Location = new System.Drawing.Point(0, 0);
            this.spc_Buttons.Name = "spc_Buttons";
            this.spc_Buttons.Panel1.Controls.Add(this.but_Close);
            this.spc_Buttons.Panel1.Controls.Add(this.but_Install);
            this.spc_Buttons.Panel2.Controls.Add(this.progBarPlus1);
            this.spc_Buttons.Panel2.Controls.Add(this.but_DownloadSP);
            this.spc_Buttons.Size = new System.Drawing.Size(740, 43);
            this.spc_Buttons.SplitterDistance = 237;
            this.spc_Buttons.SplitterWidth = 1;
            this.spc_Buttons.TabIndex = 4;
            // 
            // but_Close
            // 
            this.but_Close.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_Close.Dock = System.Windows.Forms.DockStyle.Left;
            this.but_Close.Location = new System.Drawing.Point(117, 0);
            this.but_Close.Name = "but_Close";
            this.but_Close.Size = new System.Drawing.Size(105, 43);
            this.but_Close.TabIndex = 1;
            this.but_Close.Text = "Close";
            this.but_Close.UseVisualStyleBackColor = true;
            this.but_Close.Click += new System.EventHandler(this.but_Close_Click);
            // 
            // but_Install
            // 
            this.but_Install.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_Install.Dock = System.Windows.Forms.DockStyle.Left;
            this.but_Install.Location = new System.Drawing.Point(0, 0);
            this.but_Install.Name = "but_Install";
            this.but_Install.Size = new System.Drawing.Size(117, 43);
            this.but_Install.TabIndex = 0;
            this.but_Install.Text = "Install";
            this.but_Install.UseVisualStyleBackColor = true;
            this.but_Install.Click += new System.EventHandler(this.but_Install_Click);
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
            this.progBarPlus1.BarColorSolid = System.Drawing.Color.Green;
            this.progBarPlus1.BarColorSolidB = System.Drawing.Color.White;
            this.progBarPlus1.BarLengthValue = ((short)(25));
            this.progBarPlus1.BarPadding = new System.Windows.Forms.Padding(0);
            this.progBarPlus1.BarStyleFill = ProgBar.ProgBarPlus.eBarStyle.Solid;
            this.progBarPlus1.BarStyleLinear = System.Drawing.Drawing2D.LinearGradientMode.Horizontal;
            this.progBarPlus1.BarStyleTexture = null;
            this.progBarPlus1.BorderWidth = ((short)(1));
            this.progBarPlus1.Corners.All = ((short)(0));
            this.progBarPlus1.Corners.LowerLeft = ((short)(0));
            this.progBarPlus1.Corners.LowerRight = ((short)(0));
            this.progBarPlus1.Corners.UpperLeft = ((short)(0));
            this.progBarPlus1.Corners.UpperRight = ((short)(0));
            this.progBarPlus1.CylonInterval = ((short)(1));
            this.progBarPlus1.CylonMove = 5F;
            this.progBarPlus1.Dock = System.Windows.Forms.DockStyle.Right;
            cFocalPoints1.CenterPoint = ((System.Drawing.PointF)(resources.GetObject("cFocalPoints1.CenterPoint")));
            cFocalPoints1.FocusScales = ((System.Drawing.PointF)(resources.GetObject("cFocalPoints1.FocusScales")));
            this.progBarPlus1.FocalPoints = cFocalPoints1;
            this.progBarPlus1.Location = new System.Drawing.Point(295, 0);
            this.progBarPlus1.Name = "progBarPlus1";
            this.progBarPlus1.ShapeTextFont = new System.Drawing.Font("Arial Black", 30F);
            this.progBarPlus1.Size = new System.Drawing.Size(207, 43);
            this.progBarPlus1.TabIndex = 0;
            this.progBarPlus1.TextFormat = "Process {1}% Done";
            this.progBarPlus1.TextShow = ProgBar.ProgBarPlus.eTextShow.FormatString;
            this.progBarPlus1.Value = 0;
            // 
            // but_DownloadSP
            // 
            this.but_DownloadSP.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_DownloadSP.Dock = System.Windows.Forms.DockStyle.Left;
            this.but_DownloadSP.Location = new System.Drawing.Point(0, 0);
            this.but_DownloadSP.Name = "but_DownloadSP";
            this.but_DownloadSP.Size = new System.Drawing.Size(294, 43);
            this.but_DownloadSP.TabIndex = 2;
            this.but_DownloadSP.Text = "Download Service Pack 3001.48";
            this.but_DownloadSP.UseVisualStyleBackColor = true;
            this.but_DownloadSP.Click += new System.EventHandler(this.but_DownloadSP_Click);
            // 
            // cms_ServerList
            // 
            this.cms_ServerList.Name = "cms_ServerList";
            this.cms_ServerList.Size = new System.Drawing.Size(61, 4);
            // 
            // MServerSetting
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.PowderBlue;
            this.ClientSize = new System.Drawing.Size(742, 314);
            this.ControlBox = false;
            this.Controls.Add(this.spc_Main);
            this.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MServerSetting";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "mServer Installation";
            ((System.ComponentModel.ISupportInitialize)(this.dgv_mServerSetting)).EndInit();
            this.spc_Main.Panel1.ResumeLayout(false);
            this.spc_Main.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).EndInit();
            this.spc_Main.ResumeLayout(false);
            this.spc_Setting_Buttons.Panel1.ResumeLayout(false);
            this.spc_Setting_Buttons.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Setting_Buttons)).EndInit();
            this.spc_Setting_Buttons.ResumeLayout(false);
            this.spc_Settings.Panel1.ResumeLayout(false);
            this.spc_Settings.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Settings)).EndInit();
            this.spc_Settings.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_mServerDetail)).EndInit();
            this.spc_Buttons.Panel1.ResumeLayout(false);
            this.spc_Buttons.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Buttons)).EndInit();
            this.spc_Buttons.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Owns the tooltip and context menu, and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Editable settings grid; its rows and columns are created in setGridSetting, not in the
        /// designer.
        /// </summary>
        private System.Windows.Forms.DataGridView dgv_mServerSetting;
        private System.Windows.Forms.SplitContainer spc_Main;
        private System.Windows.Forms.SplitContainer spc_Settings;
        /// <summary>
        /// Location selector bound to mServerIniSetting items; changing it runs the connecting
        /// handler.
        /// </summary>
        private System.Windows.Forms.ComboBox cb_ServerLocationName;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.SplitContainer spc_Setting_Buttons;
        private System.Windows.Forms.Button but_Close;
        private System.Windows.Forms.Button but_Install;
        /// <summary>
        /// Shows the first validation error beside the grid during Install; hidden again on cell
        /// click and on rebuild.
        /// </summary>
        private System.Windows.Forms.ToolTip toolTip1;
        /// <summary>
        /// Read-only grid of customer, license and version details filled after connecting.
        /// </summary>
        private System.Windows.Forms.DataGridView dgv_mServerDetail;
        /// <summary>
        /// Its Panel2 holds the service pack strip and its Tag carries the install folder used by
        /// the download handlers.
        /// </summary>
        private System.Windows.Forms.SplitContainer spc_Buttons;
        /// <summary>
        /// Its Tag carries the database version that names the service pack folder on the download
        /// host.
        /// </summary>
        private System.Windows.Forms.Button but_DownloadSP;
        private System.Windows.Forms.Button but_Delete;
        /// <summary>
        /// Delete menu with one item per saved location, rebuilt in setGridSetting.
        /// </summary>
        private System.Windows.Forms.ContextMenuStrip cms_ServerList;
        /// <summary>
        /// Shows download progress; its Tag carries the local path of the downloaded service pack
        /// between the click and completion handlers.
        /// </summary>
        private ProgBar.ProgBarPlus progBarPlus1;
        #endregion

    }
}
