/*
 * A fixed-size Windows Forms dialog that reports on this machine's network setup and lets the user
 * toggle the firewall and change the SQL protocol settings. It shows the machine name, local and
 * internet IP, whether the internet IP is static, the firewall state, a grid of port details, and
 * the SQL protocol, browser and port settings. The constructor fills the header labels once and
 * then calls loadSetting, which fills everything else. Both link labels go through
 * LinkLabel_LinkClicked, which toggles the firewall or reloads. Apply writes the SQL settings and
 * then reloads through that same handler. txtLog is the shared output for errors and per-row
 * messages.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using Calleria.Tools.Common;
using Calleria.Activation;
using GarreDor.Common;

namespace Calleria.Shortcut
{
    public class PortListener : System.Windows.Forms.Form
    {
        /// <summary>
        /// The firewall state as last read by loadSetting. The toggle passes its inverse, so it
        /// must be re-read after every toggle, which loadSetting does.
        /// </summary>
        bool _FirewallStatus;
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.DataGridView dgv_Port;
        private System.Windows.Forms.SplitContainer spc_Main;
        private System.Windows.Forms.TextBox txtLog;
        private System.Windows.Forms.SplitContainer spc_FirewallStatus_PortList;
        private System.Windows.Forms.LinkLabel lnklbl_FirewallStatus;
        private System.Windows.Forms.LinkLabel lnk_Reload;
        private System.Windows.Forms.SplitContainer spc_SystemDetail_FirewallOnOff;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lbl_InternetIP;
        private System.Windows.Forms.Label lbl_LocalIP;
        private System.Windows.Forms.Label lbl_SystemName;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label lbl_InternetIPIsStatic;
        private System.Windows.Forms.SplitContainer spc_FirewallStatus_SQLConfiguration;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox chk_SQLNamedPipes;
        private System.Windows.Forms.ComboBox cb_SQLPort;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.CheckBox chk_SQLTCPIP;
        private System.Windows.Forms.Button but_ApplySQLConfig;
        private System.Windows.Forms.CheckBox chk_SQLSharedMemory;
        private System.Windows.Forms.ComboBox cb_SQLBrowser;
        private System.Windows.Forms.Label label6;

        public PortListener()
        {
            InitializeComponent();
            // Calls the resize handler directly to pin the size before the first show. The same
            // handler is also wired to Resize, so any later resize snaps back to 1100 by 500.
            PortListener_Resize(this, new EventArgs());

            spc_FirewallStatus_SQLConfiguration.SplitterDistance = 200;
            // Both links share one handler, which tells them apart by comparing the sender
            // reference.
            lnklbl_FirewallStatus.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(LinkLabel_LinkClicked);
            lnk_Reload.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(LinkLabel_LinkClicked);

            lbl_SystemName.Text = System.Environment.MachineName;
            // The header values are set only here and not in loadSetting, so Reload does not
            // refresh them.
            lbl_LocalIP.Text = new Tools.Common.common().getCurrentSystemPraimaryIP().ToString();
            lbl_InternetIP.Text = Tools.Common.InternetCommon.GetInternetIP();

            // Starts as "No" and becomes "Yes" only if the tester returns without throwing; any
            // exception leaves "No". This text later decides whether port-forwarding checks run in
            // dgv_Port_CellMouseClick.
            lbl_InternetIPIsStatic.Text = "No";
            try
            {
                CRMServerRequest.InternetStaticIPTester(lbl_InternetIP.Text);
                lbl_InternetIPIsStatic.Text = "Yes";
            }
            catch { }

            loadSetting();
        }
        /// <summary>
        /// Reloads the grid, the firewall link and the SQL controls. Any exception stops the load
        /// at that point and its trace goes to txtLog, so the controls after the failing step keep
        /// their old values.
        /// </summary>
        private void loadSetting()
        {
            // The links are disabled during the load to prevent re-entry, and the finally block
            // re-enables them even on failure.
            lnk_Reload.Enabled = false;
            lnklbl_FirewallStatus.Enabled = false;
            try
            {
                dgv_Port.DataSource = new Calleria.Tools.Common.WindowsFirewall().PortDetail();
                dgv_Port.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                // These column names must exist in the table returned by PortDetail. A missing
                // name throws into the catch below.
                dgv_Port.Columns["Firewall Rule Name TCP"].Visible = false;
                dgv_Port.Columns["Firewall Rule Name UDP"].Visible = false;
                dgv_Port.Columns["ErrorLog"].Visible = false;
                foreach (DataGridViewColumn col in dgv_Port.Columns)
                {
                    col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    col.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
                }
                dgv_Port.Columns["Port Forwarding"].DefaultCellStyle.ForeColor = Color.Blue;
                dgv_Port.Columns["Port Forwarding"].DefaultCellStyle.Font = new Font("Vardana", 10f, FontStyle.Underline | FontStyle.Italic);
                _FirewallStatus = new Calleria.Tools.Common.WindowsFirewall().FirewallStatus();
                if (_FirewallStatus)
                {
                    lnklbl_FirewallStatus.BackColor = Color.DarkGreen;
                    lnklbl_FirewallStatus.Text = "Firewall Current Status is ON";
                }
                else
                {
                    lnklbl_FirewallStatus.BackColor = Color.Red;
                    lnklbl_FirewallStatus.Text = "Firewall Current Status is OFF";
                }
                GarreDor.Common.GlobalVariables.ReadINI();
                // The tuple holds: Item1 shared memory, Item2 named pipes, Item3 TCP/IP, Item4 the
                // TCP port and Item5 the browser start mode. Each flag counts as on only when its
                // string form is exactly "1".
                Tuple<object, object, object, object, object> result = SQLDB.getSQLConfiguration("localhost", "garbevan", GlobalVariables.SqlUserId, GlobalVariables.SqlPassword);
                chk_SQLSharedMemory.Checked = (result.Item1.ToString().Equals("1")) ? true : false;
                // Once shared memory is on, its box is locked, so this form can enable it but
                // never disable it.
                chk_SQLSharedMemory.Enabled = (chk_SQLSharedMemory.Checked) ? false : true;
                chk_SQLNamedPipes.Checked = (result.Item2.ToString().Equals("1")) ? true : false;
                chk_SQLTCPIP.Checked = (result.Item3.ToString().Equals("1")) ? true : false;
                // A lookup of id to name for the browser combo. Ids 2, 3 and 4 match the values
                // tested on Item5, and 0 is the fallback.
                DataTable dt_SQLBrowser = new DataTable();
                DataColumn column;
                column = new DataColumn();
                column.ColumnName = "id";
                column.DataType = System.Type.GetType("System.Int32");
                dt_SQLBrowser.Columns.Add(column);
                column = new DataColumn();
                column.ColumnName = "name";
                column.DataType = System.Type.GetType("System.String");
                dt_SQLBrowser.Columns.Add(column);
                dt_SQLBrowser.Rows.Add(0, "Unavailable");
                dt_SQLBrowser.Rows.Add(2, "Autometic");
                dt_SQLBrowser.Rows.Add(3, "Manual");
                dt_SQLBrowser.Rows.Add(4, "Disable");
                cb_SQLBrowser.DataSource = dt_SQLBrowser;
                cb_SQLBrowser.DisplayMember = "name";
                cb_SQLBrowser.ValueMember = "id";
                cb_SQLBrowser.Enabled = false;
                // Tag holds whether the browser service is running. Defaulting it to false keeps
                // the bool cast below valid when Item5 is null.
                cb_SQLBrowser.Tag = false;
                string Selected = "Unavailable";
                if (result.Item5 != null)
                {
                    // Equals on a boxed value matches only a boxed Int32 with the same value. For
                    // example, Item5 = 3 selects "Manual", while any other numeric type or value
                    // leaves "Unavailable".
                    if (result.Item5.Equals(2))
                        Selected = "Autometic";
                    if (result.Item5.Equals(3))
                        Selected = "Manual";
                    if (result.Item5.Equals(4))
                        Selected = "Disable";
                    cb_SQLBrowser.Tag = systemAPI.SQLServiceIsRunning("SQLBrowser");
                }
                cb_SQLBrowser.SelectedIndex = cb_SQLBrowser.FindStringExact(Selected);
                label7.Text = "SQL Browser " + ((bool)cb_SQLBrowser.Tag ? "Running" : "Stop");
                cb_SQLPort.Items.Clear();
                // TcpPort ends up "0" when Item3's string form is empty, and otherwise is Item4's
                // string form.
                string TcpPort = (result.Item3 == null) ? "0" : result.Item4.ToString();
                TcpPort = (result.Item3.ToString().Equals("")) ? "0" : result.Item4.ToString();
                // The current port comes first and is selected at index 0. 6263 and 1433 are added
                // only when absent, so there are no duplicates. For example, TcpPort "1433" gives
                // the items "1433" and "6263".
                cb_SQLPort.Items.Add(TcpPort);
                if (!TcpPort.Equals("6263")) cb_SQLPort.Items.Add("6263");
                if (!TcpPort.Equals("1433")) cb_SQLPort.Items.Add("1433");
                cb_SQLPort.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                txtLog.Text = Tools.Common.ExceptionTrace.Trace(ex);
            }
            finally
            {
                lnk_Reload.Enabled = true;
                lnklbl_FirewallStatus.Enabled = true;
            }
        }


        /// <summary>
        /// Shows the row's ErrorLog value plus the port-forwarding message that
        /// dgv_Port_CellMouseClick stored in the cell Tag. A null or empty Tag adds no second line.
        /// </summary>
        private void dgv_Port_MouseClick(object sender, MouseEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;
            if (dgv.CurrentRow == null) return;
            string s_PortForwarding = (dgv.CurrentRow.Cells["Port Forwarding"].Tag == null) ? "" : dgv.CurrentRow.Cells["Port Forwarding"].Tag.ToString();
            txtLog.Text = dgv.CurrentRow.Cells["ErrorLog"].Value.ToString() + ((s_PortForwarding.Length > 0) ? System.Environment.NewLine + s_PortForwarding : "");
        }
        /// <summary>
        /// Keyboard navigation shows only ErrorLog, never the Tag message.
        /// </summary>
        private void dgv_Port_KeyDown(object sender, KeyEventArgs e)
        {
            DataGridView dgv = (DataGridView)sender;
            if (dgv.CurrentRow == null) return;
            txtLog.Text = dgv.CurrentRow.Cells["ErrorLog"].Value.ToString();
        }
        /// <summary>
        /// Colours any checkbox it is attached to: forest green when checked, red when unchecked.
        /// </summary>
        private void CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            CheckBox chk = (CheckBox)sender;
            if (chk.Checked)
                chk.BackColor = Color.ForestGreen;
            else
                chk.BackColor = Color.Red;
        }
        /// <summary>
        /// Exceptions from the firewall toggle are shown in a message box. loadSetting catches its
        /// own errors into txtLog, so those never reach this catch.
        /// </summary>
        private void LinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            lnk_Reload.Enabled = false;
            lnklbl_FirewallStatus.Enabled = false;
            try
            {
                LinkLabel lnk = (LinkLabel)sender;
                if (lnk == lnklbl_FirewallStatus)
                {
                    // Asks for the opposite of the last-read state; for example, a stored true
                    // sends false. loadSetting then re-reads the real state into _FirewallStatus.
                    new Tools.Common.WindowsFirewall().FirewallTurnOnOff(_FirewallStatus ? false : true);
                    loadSetting();
                }
                else if (lnk == lnk_Reload)
                {
                    loadSetting();
                }
            }
            catch (Exception ex)
            {
                System.Windows.Forms.MessageBox.Show(ex.Message, aboutCalleria.messageBoxCompanyName, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
            }
            finally
            {
                lnk_Reload.Enabled = true;
                lnklbl_FirewallStatus.Enabled = true;
            }
        }

        private void PortListener_Resize(object sender, EventArgs e)
        {
            this.Width = 1100;
            this.Height = 500;
        }

        /// <summary>
        /// The hand cursor appears only over the Port Forwarding column, and leaving any cell
        /// restores the default cursor.
        /// </summary>
        private void dgv_Port_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (dgv_Port.Columns[e.ColumnIndex].Name.Equals("Port Forwarding"))
            { dgv_Port.Cursor = System.Windows.Forms.Cursors.Hand; }
        }

        private void dgv_Port_CellMouseLeave(object sender, DataGridViewCellEventArgs e)
        {
            dgv_Port.Cursor = System.Windows.Forms.Cursors.Default;
        }

        private void dgv_Port_CellMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            // Acts only on data rows (a RowIndex of -1 is the header), only in the Port Forwarding
            // column, and only when the internet IP was judged static. It tests that IP with the
            // row's Assign Port.
            if (e.RowIndex >= 0 && dgv_Port.Columns[e.ColumnIndex].Name.Equals("Port Forwarding") && lbl_InternetIPIsStatic.Text.Equals("Yes"))
            {
                try
                {
                    CRMServerRequest.PortForwardingTester(lbl_InternetIP.Text, dgv_Port.Rows[e.RowIndex].Cells["Assign Port"].Value.ToString());
                    //All ok
                    dgv_Port.Rows[e.RowIndex].Cells["Port Forwarding"].Value = "Open";
                    // An empty Tag marks success, so a later row click shows no forwarding
                    // message.
                    dgv_Port.Rows[e.RowIndex].Cells["Port Forwarding"].Tag = "";
                }
                catch (Exception en)
                {
                    // On failure the message is stored in the Tag so later row clicks can show it
                    // again, and it is also shown now.
                    dgv_Port.Rows[e.RowIndex].Cells["Port Forwarding"].Value = "Close";
                    dgv_Port.Rows[e.RowIndex].Cells["Port Forwarding"].Tag = "Port Forwarding Checking return message is " + en.Message;
                    txtLog.Text = dgv_Port.Rows[e.RowIndex].Cells["Port Forwarding"].Tag.ToString();
                }
            }
        }

        /// <summary>
        /// Disables the form, opens a wait window whose id is kept so it can be closed later,
        /// writes the checkbox and port choices, then reloads. idleEmptyWindow stays 0 if
        /// ShowWindow throws.
        /// </summary>
        private void but_ApplySQLConfig_Click(object sender, EventArgs e)
        {
            int idleEmptyWindow = 0;
            try
            {
                this.Enabled = false;
                idleEmptyWindow = DORREZOExtendedMessage.ShowWindow("SQL Configuration Manager Setting Changes Going On. Please wait.....");
                SQLDB.setSQLConfiguration(chk_SQLSharedMemory.Checked, chk_SQLNamedPipes.Checked, chk_SQLTCPIP.Checked, cb_SQLPort.Text, true);
                // Goes through the link handler rather than loadSetting, so the links are disabled
                // as usual. Its first link is passed only to build the event args.
                LinkLabel_LinkClicked(lnk_Reload, new LinkLabelLinkClickedEventArgs(lnk_Reload.Links[0]));
            }
            catch (Exception en)
            {
                systemAPI.KillTaskFileProcessByID(idleEmptyWindow, false);
                txtLog.Text = Tools.Common.ExceptionTrace.Trace(en);
            }
            finally
            {
                // Runs on both paths, so the wait window is closed and the form re-enabled even
                // after an error.
                systemAPI.KillTaskFileProcessByID(idleEmptyWindow, false);
                this.Enabled = true;
            }
        }

        /// <summary>
        /// Disposes the container of components, then the form itself.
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
        /// Builds the control tree with layout suspended until the end. The outer split puts the
        /// panels above and the log below. The next split puts the links and system details above,
        /// and SQL settings beside the port grid below. Controls docked to Top stack in reverse
        /// order of their addition.
        /// </summary>
        private void InitializeComponent()
        {
            dgv_Port = new DataGridView();
            spc_Main = new SplitContainer();
            spc_FirewallStatus_PortList = new SplitContainer();
            spc_SystemDetail_FirewallOnOff = new SplitContainer();
            lnk_Reload = new LinkLabel();
            lnklbl_FirewallStatus = new LinkLabel();
            tableLayoutPanel1 = new TableLayoutPanel();
            label1 = new Label();
            label2 = new Label();
            label3 = new Label();
            lbl_InternetIP = new Label();
            lbl_LocalIP = new Label();
            lbl_SystemName = new Label();
            label4 = new Label();
            lbl_InternetIPIsStatic = new Label();
            spc_FirewallStatus_SQLConfiguration = new SplitContainer();
            cb_SQLPort = new ComboBox();
            label6 = new Label();
            but_ApplySQLConfig = new Button();
            cb_SQLBrowser = new ComboBox();
            label7 = new Label();
            chk_SQLTCPIP = new CheckBox();
            chk_SQLNamedPipes = new CheckBox();
            chk_SQLSharedMemory = new CheckBox();
            label5 = new Label();
            txtLog = new TextBox();
            ((System.ComponentModel.ISupportInitialize)(dgv_Port)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(spc_Main)).BeginInit();
            spc_Main.Panel1.SuspendLayout();
            spc_Main.Panel2.SuspendLayout();
            spc_Main.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(spc_FirewallStatus_PortList)).BeginInit();
            spc_FirewallStatus_PortList.Panel1.SuspendLayout();
            spc_FirewallStatus_PortList.Panel2.SuspendLayout();
            spc_FirewallStatus_PortList.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(spc_SystemDetail_FirewallOnOff)).BeginInit();
            spc_SystemDetail_FirewallOnOff.Panel1.SuspendLayout();
            spc_SystemDetail_FirewallOnOff.Panel2.SuspendLayout();
            spc_SystemDetail_FirewallOnOff.SuspendLayout();
            tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(spc_FirewallStatus_SQLConfiguration)).BeginInit();
            spc_FirewallStatus_SQLConfiguration.Panel1.SuspendLayout();
            spc_FirewallStatus_SQLConfiguration.Panel2.SuspendLayout();
            spc_FirewallStatus_SQLConfiguration.SuspendLayout();
            SuspendLayout();            
            dgv_Port.AllowUserToAddRows = false;
            dgv_Port.AllowUserToDeleteRows = false;
            dgv_Port.AllowUserToResizeColumns = false;
            dgv_Port.AllowUserToResizeRows = false;
            dgv_Port.ColumnHeadersHeightSizeMode = DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dgv_Port.Dock = DockStyle.Fill;
            dgv_Port.Location = new Point(0, 0);
            dgv_Port.Margin = new Padding(3, 4, 3, 4);
            dgv_Port.MultiSelect = false;
            dgv_Port.Name = "dgv_Port";
            dgv_Port.ReadOnly = true;
            dgv_Port.RowHeadersVisible = false;
            dgv_Port.ShowCellErrors = false;
            dgv_Port.ShowCellToolTips = false;
            dgv_Port.ShowEditingIcon = false;
            dgv_Port.ShowRowErrors = false;
            dgv_Port.Size = new Size(834, 267);
            dgv_Port.TabIndex = 0;
            dgv_Port.CellMouseClick += new DataGridViewCellMouseEventHandler(dgv_Port_CellMouseClick);
            dgv_Port.CellMouseEnter += new DataGridViewCellEventHandler(dgv_Port_CellMouseEnter);
            dgv_Port.CellMouseLeave += new DataGridViewCellEventHandler(dgv_Port_CellMouseLeave);
            dgv_Port.KeyDown += new KeyEventHandler(dgv_Port_KeyDown);
            dgv_Port.MouseClick += new MouseEventHandler(dgv_Port_MouseClick);
            spc_Main.Dock = DockStyle.Fill;
            spc_Main.FixedPanel = FixedPanel.Panel2;
            spc_Main.IsSplitterFixed = true;
            spc_Main.Location = new Point(0, 0);
            spc_Main.Name = "spc_Main";
            spc_Main.Orientation = Orientation.Horizontal;
            spc_Main.Panel1.Controls.Add(spc_FirewallStatus_PortList);
            spc_Main.Panel2.Controls.Add(txtLog);
            spc_Main.Size = new Size(1035, 472);
            spc_Main.SplitterDistance = 341;
            spc_Main.SplitterWidth = 1;
            spc_Main.TabIndex = 1;
            spc_FirewallStatus_PortList.Dock = DockStyle.Fill;
            spc_FirewallStatus_PortList.FixedPanel = FixedPanel.Panel1;
            spc_FirewallStatus_PortList.IsSplitterFixed = true;
            spc_FirewallStatus_PortList.Location = new Point(0, 0);
            spc_FirewallStatus_PortList.Name = "spc_FirewallStatus_PortList";
            spc_FirewallStatus_PortList.Orientation = Orientation.Horizontal;
            spc_FirewallStatus_PortList.Panel1.Controls.Add(spc_SystemDetail_FirewallOnOff);
            spc_FirewallStatus_PortList.Panel2.Controls.Add(spc_FirewallStatus_SQLConfiguration);
            spc_FirewallStatus_PortList.Size = new Size(1035, 341);
            spc_FirewallStatus_PortList.SplitterDistance = 70;
            spc_FirewallStatus_PortList.TabIndex = 1;
            spc_SystemDetail_FirewallOnOff.Dock = DockStyle.Fill;
            spc_SystemDetail_FirewallOnOff.FixedPanel = FixedPanel.Panel1;
            spc_SystemDetail_FirewallOnOff.IsSplitterFixed = true;
            spc_SystemDetail_FirewallOnOff.Location = new Point(0, 0);
            spc_SystemDetail_FirewallOnOff.Name = "spc_SystemDetail_FirewallOnOff";
            spc_SystemDetail_FirewallOnOff.Orientation = Orientation.Horizontal;
            spc_SystemDetail_FirewallOnOff.Panel1.Controls.Add(lnk_Reload);
            spc_SystemDetail_FirewallOnOff.Panel1.Controls.Add(lnklbl_FirewallStatus);
            spc_SystemDetail_FirewallOnOff.Panel2.Controls.Add(tableLayoutPanel1);
            spc_SystemDetail_FirewallOnOff.Size = new Size(1035, 70);
            spc_SystemDetail_FirewallOnOff.SplitterDistance = 30;
            spc_SystemDetail_FirewallOnOff.SplitterWidth = 1;
            spc_SystemDetail_FirewallOnOff.TabIndex = 3;
            lnk_Reload.ActiveLinkColor = Color.White;
            lnk_Reload.BackColor = Color.DarkSlateGray;
            lnk_Reload.Cursor = System.Windows.Forms.Cursors.Hand;
            lnk_Reload.Dock = DockStyle.Left;
            lnk_Reload.LinkColor = Color.White;
            lnk_Reload.Location = new Point(0, 0);
            lnk_Reload.Name = "lnk_Reload";
            lnk_Reload.Size = new Size(95, 30);
            lnk_Reload.TabIndex = 1;
            lnk_Reload.TabStop = true;
            lnk_Reload.Tag = "";
            lnk_Reload.Text = "Reload data";
            lnk_Reload.TextAlign = ContentAlignment.MiddleCenter;
            lnklbl_FirewallStatus.ActiveLinkColor = Color.White;
            lnklbl_FirewallStatus.BackColor = Color.Red;
            lnklbl_FirewallStatus.Cursor = System.Windows.Forms.Cursors.Hand;
            lnklbl_FirewallStatus.Dock = DockStyle.Right;
            lnklbl_FirewallStatus.LinkColor = Color.White;
            lnklbl_FirewallStatus.Location = new Point(799, 0);
            lnklbl_FirewallStatus.Name = "lnklbl_FirewallStatus";
            lnklbl_FirewallStatus.Size = new Size(236, 30);
            lnklbl_FirewallStatus.TabIndex = 0;
            lnklbl_FirewallStatus.TabStop = true;
            lnklbl_FirewallStatus.Tag = "";
            lnklbl_FirewallStatus.Text = "Firewall Current Status is OFF";
            lnklbl_FirewallStatus.TextAlign = ContentAlignment.MiddleCenter;
            tableLayoutPanel1.ColumnCount = 4;
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 233F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 48.80478F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 51.19522F));
            tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 204F));
            tableLayoutPanel1.Controls.Add(label1, 1, 0);
            tableLayoutPanel1.Controls.Add(label2, 0, 0);
            tableLayoutPanel1.Controls.Add(label3, 2, 0);
            tableLayoutPanel1.Controls.Add(lbl_InternetIP, 2, 1);
            tableLayoutPanel1.Controls.Add(lbl_LocalIP, 1, 1);
            tableLayoutPanel1.Controls.Add(lbl_SystemName, 0, 1);
            tableLayoutPanel1.Controls.Add(label4, 3, 0);
            tableLayoutPanel1.Controls.Add(lbl_InternetIPIsStatic, 3, 1);
            tableLayoutPanel1.Dock = DockStyle.Fill;
            tableLayoutPanel1.Location = new Point(0, 0);
            tableLayoutPanel1.Name = "tableLayoutPanel1";
            tableLayoutPanel1.RowCount = 2;
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            tableLayoutPanel1.Size = new Size(1035, 39);
            tableLayoutPanel1.TabIndex = 0;
            label1.BackColor = Color.LightSeaGreen;
            label1.Dock = DockStyle.Fill;
            label1.Location = new Point(236, 0);
            label1.Name = "label1";
            label1.Size = new Size(285, 19);
            label1.TabIndex = 0;
            label1.Text = "Local IP";
            label1.TextAlign = ContentAlignment.MiddleCenter;
            label2.BackColor = Color.LightSeaGreen;
            label2.Dock = DockStyle.Fill;
            label2.Location = new Point(3, 0);
            label2.Name = "label2";
            label2.Size = new Size(227, 19);
            label2.TabIndex = 1;
            label2.Text = "System Name";
            label2.TextAlign = ContentAlignment.MiddleCenter;
            label3.BackColor = Color.LightSeaGreen;
            label3.Dock = DockStyle.Fill;
            label3.Location = new Point(527, 0);
            label3.Name = "label3";
            label3.Size = new Size(300, 19);
            label3.TabIndex = 2;
            label3.Text = "Internet IP";
            label3.TextAlign = ContentAlignment.MiddleCenter;
            lbl_InternetIP.BorderStyle = BorderStyle.FixedSingle;
            lbl_InternetIP.Dock = DockStyle.Fill;
            lbl_InternetIP.Location = new Point(527, 19);
            lbl_InternetIP.Name = "lbl_InternetIP";
            lbl_InternetIP.Size = new Size(300, 20);
            lbl_InternetIP.TabIndex = 3;
            lbl_InternetIP.Text = "0.0.0.0";
            lbl_InternetIP.TextAlign = ContentAlignment.MiddleCenter;
            lbl_LocalIP.BorderStyle = BorderStyle.FixedSingle;
            lbl_LocalIP.Dock = DockStyle.Fill;
            lbl_LocalIP.Location = new Point(236, 19);
            lbl_LocalIP.Name = "lbl_LocalIP";
            lbl_LocalIP.Size = new Size(285, 20);
            lbl_LocalIP.TabIndex = 4;
            lbl_LocalIP.Text = "0.0.0.0";
            lbl_LocalIP.TextAlign = ContentAlignment.MiddleCenter;
            lbl_SystemName.BorderStyle = BorderStyle.FixedSingle;
            lbl_SystemName.Dock = DockStyle.Fill;
            lbl_SystemName.Location = new Point(3, 19);
            lbl_SystemName.Name = "lbl_SystemName";
            lbl_SystemName.Size = new Size(227, 20);
            lbl_SystemName.TabIndex = 5;
            lbl_SystemName.Text = "localhost";
            lbl_SystemName.TextAlign = ContentAlignment.MiddleCenter;
            label4.BackColor = Color.LightSeaGreen;
            label4.Dock = DockStyle.Fill;
            label4.Location = new Point(833, 0);
            label4.Name = "label4";
            label4.Size = new Size(199, 19);
            label4.TabIndex = 6;
            label4.Text = "Internet IP Is Static";
            label4.TextAlign = ContentAlignment.MiddleCenter;
            lbl_InternetIPIsStatic.BorderStyle = BorderStyle.FixedSingle;
            lbl_InternetIPIsStatic.Dock = DockStyle.Fill;
            lbl_InternetIPIsStatic.Location = new Point(833, 19);
            lbl_InternetIPIsStatic.Name = "lbl_InternetIPIsStatic";
            lbl_InternetIPIsStatic.Size = new Size(199, 20);
            lbl_InternetIPIsStatic.TabIndex = 7;
            lbl_InternetIPIsStatic.Text = "No";
            lbl_InternetIPIsStatic.TextAlign = ContentAlignment.MiddleCenter;
            spc_FirewallStatus_SQLConfiguration.Dock = DockStyle.Fill;
            spc_FirewallStatus_SQLConfiguration.FixedPanel = FixedPanel.Panel1;
            spc_FirewallStatus_SQLConfiguration.IsSplitterFixed = true;
            spc_FirewallStatus_SQLConfiguration.Location = new Point(0, 0);
            spc_FirewallStatus_SQLConfiguration.Name = "spc_FirewallStatus_SQLConfiguration";
            spc_FirewallStatus_SQLConfiguration.Panel1.Controls.Add(cb_SQLPort);
            spc_FirewallStatus_SQLConfiguration.Panel1.Controls.Add(label6);
            spc_FirewallStatus_SQLConfiguration.Panel1.Controls.Add(but_ApplySQLConfig);
            spc_FirewallStatus_SQLConfiguration.Panel1.Controls.Add(cb_SQLBrowser);
            spc_FirewallStatus_SQLConfiguration.Panel1.Controls.Add(label7);
            spc_FirewallStatus_SQLConfiguration.Panel1.Controls.Add(chk_SQLTCPIP);
            spc_FirewallStatus_SQLConfiguration.Panel1.Controls.Add(chk_SQLNamedPipes);
            spc_FirewallStatus_SQLConfiguration.Panel1.Controls.Add(chk_SQLSharedMemory);
            spc_FirewallStatus_SQLConfiguration.Panel1.Controls.Add(label5);
            spc_FirewallStatus_SQLConfiguration.Panel2.Controls.Add(dgv_Port);
            spc_FirewallStatus_SQLConfiguration.Size = new Size(1035, 267);
            spc_FirewallStatus_SQLConfiguration.SplitterDistance = 200;
            spc_FirewallStatus_SQLConfiguration.SplitterWidth = 1;
            spc_FirewallStatus_SQLConfiguration.TabIndex = 1;
            cb_SQLPort.Cursor = System.Windows.Forms.Cursors.Hand;
            cb_SQLPort.Dock = DockStyle.Top;
            cb_SQLPort.DropDownStyle = ComboBoxStyle.DropDownList;
            cb_SQLPort.FormattingEnabled = true;
            cb_SQLPort.Location = new Point(0, 210);
            cb_SQLPort.Name = "cb_SQLPort";
            cb_SQLPort.Size = new Size(200, 24);
            cb_SQLPort.TabIndex = 13;
            label6.BackColor = Color.DarkSeaGreen;
            label6.BorderStyle = BorderStyle.FixedSingle;
            label6.Dock = DockStyle.Top;
            label6.FlatStyle = FlatStyle.Flat;
            label6.Location = new Point(0, 180);
            label6.Name = "label6";
            label6.Size = new Size(200, 30);
            label6.TabIndex = 16;
            label6.Text = "PORT";
            label6.TextAlign = ContentAlignment.MiddleCenter;
            but_ApplySQLConfig.BackColor = Color.Khaki;
            but_ApplySQLConfig.Cursor = System.Windows.Forms.Cursors.Hand;
            but_ApplySQLConfig.Dock = DockStyle.Bottom;
            but_ApplySQLConfig.FlatAppearance.BorderColor = Color.DarkOrange;
            but_ApplySQLConfig.FlatAppearance.BorderSize = 2;
            but_ApplySQLConfig.FlatStyle = FlatStyle.Flat;
            but_ApplySQLConfig.Location = new Point(0, 238);
            but_ApplySQLConfig.Name = "but_ApplySQLConfig";
            but_ApplySQLConfig.Size = new Size(200, 29);
            but_ApplySQLConfig.TabIndex = 14;
            but_ApplySQLConfig.Text = "Apply";
            but_ApplySQLConfig.UseVisualStyleBackColor = false;
            but_ApplySQLConfig.Click += new EventHandler(but_ApplySQLConfig_Click);
            cb_SQLBrowser.Cursor = System.Windows.Forms.Cursors.Hand;
            cb_SQLBrowser.Dock = DockStyle.Top;
            cb_SQLBrowser.DropDownStyle = ComboBoxStyle.DropDownList;
            cb_SQLBrowser.FormattingEnabled = true;
            cb_SQLBrowser.Location = new Point(0, 156);
            cb_SQLBrowser.Name = "cb_SQLBrowser";
            cb_SQLBrowser.Size = new Size(200, 24);
            cb_SQLBrowser.TabIndex = 17;
            label7.BackColor = Color.DarkSeaGreen;
            label7.BorderStyle = BorderStyle.FixedSingle;
            label7.Dock = DockStyle.Top;
            label7.FlatStyle = FlatStyle.Flat;
            label7.Location = new Point(0, 126);
            label7.Name = "label7";
            label7.Size = new Size(200, 30);
            label7.TabIndex = 12;
            label7.Text = "SQL Browser";
            label7.TextAlign = ContentAlignment.MiddleCenter;
            chk_SQLTCPIP.BackColor = Color.SandyBrown;
            chk_SQLTCPIP.Cursor = System.Windows.Forms.Cursors.Hand;
            chk_SQLTCPIP.Dock = DockStyle.Top;
            chk_SQLTCPIP.FlatAppearance.BorderColor = Color.Black;
            chk_SQLTCPIP.FlatAppearance.BorderSize = 3;
            chk_SQLTCPIP.FlatAppearance.CheckedBackColor = Color.Green;
            chk_SQLTCPIP.FlatStyle = FlatStyle.Flat;
            chk_SQLTCPIP.Font = new Font("Verdana", 10F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            chk_SQLTCPIP.ForeColor = Color.White;
            chk_SQLTCPIP.Location = new Point(0, 97);
            chk_SQLTCPIP.Name = "chk_SQLTCPIP";
            chk_SQLTCPIP.Size = new Size(200, 29);
            chk_SQLTCPIP.TabIndex = 9;
            chk_SQLTCPIP.Text = "TCP/IP";
            chk_SQLTCPIP.UseVisualStyleBackColor = false;
            chk_SQLNamedPipes.BackColor = Color.SandyBrown;
            chk_SQLNamedPipes.Cursor = System.Windows.Forms.Cursors.Hand;
            chk_SQLNamedPipes.Dock = DockStyle.Top;
            chk_SQLNamedPipes.FlatAppearance.BorderColor = Color.Black;
            chk_SQLNamedPipes.FlatAppearance.BorderSize = 3;
            chk_SQLNamedPipes.FlatAppearance.CheckedBackColor = Color.Green;
            chk_SQLNamedPipes.FlatStyle = FlatStyle.Flat;
            chk_SQLNamedPipes.Font = new Font("Verdana", 10F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            chk_SQLNamedPipes.ForeColor = Color.White;
            chk_SQLNamedPipes.Location = new Point(0, 68);
            chk_SQLNamedPipes.Name = "chk_SQLNamedPipes";
            chk_SQLNamedPipes.Size = new Size(200, 29);
            chk_SQLNamedPipes.TabIndex = 8;
            chk_SQLNamedPipes.Text = "Named Pipes";
            chk_SQLNamedPipes.UseVisualStyleBackColor = false;
            chk_SQLSharedMemory.BackColor = Color.SandyBrown;
            chk_SQLSharedMemory.Cursor = System.Windows.Forms.Cursors.Hand;
            chk_SQLSharedMemory.Dock = DockStyle.Top;
            chk_SQLSharedMemory.FlatAppearance.BorderColor = Color.Black;
            chk_SQLSharedMemory.FlatAppearance.BorderSize = 3;
            chk_SQLSharedMemory.FlatAppearance.CheckedBackColor = Color.Green;
            chk_SQLSharedMemory.FlatStyle = FlatStyle.Flat;
            chk_SQLSharedMemory.Font = new Font("Verdana", 10F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            chk_SQLSharedMemory.ForeColor = Color.White;
            chk_SQLSharedMemory.Location = new Point(0, 39);
            chk_SQLSharedMemory.Name = "chk_SQLSharedMemory";
            chk_SQLSharedMemory.Size = new Size(200, 29);
            chk_SQLSharedMemory.TabIndex = 15;
            chk_SQLSharedMemory.Text = "Shared Memory";
            chk_SQLSharedMemory.UseVisualStyleBackColor = false;
            label5.BackColor = Color.LightSeaGreen;
            label5.BorderStyle = BorderStyle.FixedSingle;
            label5.Dock = DockStyle.Top;
            label5.FlatStyle = FlatStyle.Flat;
            label5.Location = new Point(0, 0);
            label5.Name = "label5";
            label5.Size = new Size(200, 39);
            label5.TabIndex = 7;
            label5.Text = "SQL Protocals For GARBEVAN";
            label5.TextAlign = ContentAlignment.MiddleCenter;
            txtLog.BackColor = Color.White;
            txtLog.Dock = DockStyle.Fill;
            txtLog.Location = new Point(0, 0);
            txtLog.Multiline = true;
            txtLog.Name = "txtLog";
            txtLog.ReadOnly = true;
            txtLog.Size = new Size(1035, 130);
            txtLog.TabIndex = 0;
            AutoScaleDimensions = new SizeF(8F, 16F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(1035, 472);
            Controls.Add(spc_Main);
            Font = new Font("Verdana", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            FormBorderStyle = FormBorderStyle.FixedSingle;
            Margin = new Padding(3, 4, 3, 4);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "PortListener";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = "Port Listener";
            Resize += new EventHandler(PortListener_Resize);
            ((System.ComponentModel.ISupportInitialize)(dgv_Port)).EndInit();
            spc_Main.Panel1.ResumeLayout(false);
            spc_Main.Panel2.ResumeLayout(false);
            spc_Main.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(spc_Main)).EndInit();
            spc_Main.ResumeLayout(false);
            spc_FirewallStatus_PortList.Panel1.ResumeLayout(false);
            spc_FirewallStatus_PortList.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(spc_FirewallStatus_PortList)).EndInit();
            spc_FirewallStatus_PortList.ResumeLayout(false);
            spc_SystemDetail_FirewallOnOff.Panel1.ResumeLayout(false);
            spc_SystemDetail_FirewallOnOff.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(spc_SystemDetail_FirewallOnOff)).EndInit();
            spc_SystemDetail_FirewallOnOff.ResumeLayout(false);
            tableLayoutPanel1.ResumeLayout(false);
            spc_FirewallStatus_SQLConfiguration.Panel1.ResumeLayout(false);
            spc_FirewallStatus_SQLConfiguration.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(spc_FirewallStatus_SQLConfiguration)).EndInit();
            spc_FirewallStatus_SQLConfiguration.ResumeLayout(false);
            ResumeLayout(false);
        }
    }
}
