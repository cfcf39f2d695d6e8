/*
 * Runs a manual database backup from a dialog, either to a stored default folder or to a folder
 * picked for one run. The constructor lists the databases from the system catalogue and chooses
 * which rows the combo box shows. It also reads the default folder from backup_setting into a
 * label, keeping a copy in the label's Tag. Every button handler first checks the static
 * backupProcessGoingOn flag and refuses while it is set. A backup button sets BackupSavePath and
 * then calls TakeBackup, which starts a BackgroundWorker that constructs manualBackup. When the
 * worker completes it clears the flag, reports any error and closes the dialog.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using System.Data;
using System.ComponentModel;

using GarreDor.Common;
using Calleria.Tools.Common;
using Calleria.Activation;

namespace Calleria.Shortcut
{
    public class TakeManualBackup : Form
    {
        private IContainer components;
        /// <summary>
        /// Static, so it is shared by every instance of the dialog. It is set just before the
        /// worker starts and cleared only in bgw_RunWorkerCompleted.
        /// </summary>
        static bool backupProcessGoingOn = false;
        BackgroundWorker bgw = new BackgroundWorker();
        private Button but_SetDefaultLocation;
        private Label lbl_DefaultLocation;
        private Button but_SaveToCustomLocation;
        private Button but_BackupSaveToDefaultLocation;
        private Button but_Close;
        private Button butQuestion;
        private ProgressBar progressBar1;
        private ComboBox cb_DatabaseName;
        private Label label1;
        private SplitContainer spc_Database_Buttons;
        private RichTextBox rtb_Information;
        private CheckBox chk_BackupWithArchiveDB;
        private Panel panel1;
        /// <summary>
        /// The folder passed to manualBackup; each backup button must set it before calling
        /// TakeBackup.
        /// </summary>
        string BackupSavePath = "";

        public TakeManualBackup()
        {
            InitializeComponent();
            this.progressBar1.Visible = false;
            this.Width = 521;
            this.Height = 312;
            // Reset here because a static value survives from an earlier instance of the dialog.
            backupProcessGoingOn = false;
            GlobalVariables.ReadINI();
            bool archBackup = false;
            DataTable dtDatabase = new databaseConSetting().getDatabaseListFromSysDatabases(NewVersionSystemID.get());
            DataRow[] drsArchiveActive = dtDatabase.Select("dbtype='Arch'");
            // The checkbox is offered when any row has dbtype 'Arch'.
            archBackup = drsArchiveActive.Length > 0;

            DataRow[] drsDontBackup = dtDatabase.Select("dbtype='Arch' and dbarchbackupmonthcount<0");
            DataRow[] drsBackupLiveDaily = dtDatabase.Select("dbtype='Live' and dbarchbackupmonthcount=0");

            chk_BackupWithArchiveDB.Visible = archBackup;
            // For example, an Arch row with dbarchbackupmonthcount -1 hides the checkbox and
            // shrinks the form by the checkbox's height.
            if (drsDontBackup.Length > 0)
            {
                chk_BackupWithArchiveDB.Visible = false;
                this.Height -= chk_BackupWithArchiveDB.Height;
            }

            // Only the Live rows with count 0 are shown when no Arch row has a negative count.
            // Only those Arch rows are shown when no such Live row exists. If both kinds exist, or
            // neither does, the whole table is bound.
            if (drsBackupLiveDaily.Length > 0 && drsDontBackup.Length == 0)
            {
                cb_DatabaseName.DataSource = drsBackupLiveDaily.CopyToDataTable();
                rtb_Information.Text = "* The Live database takes backup every remainder of days." + Environment.NewLine +
                                          "* The file is saved to below the specified location.";
            }
            else if (drsBackupLiveDaily.Length == 0 && drsDontBackup.Length > 0)
            {
                cb_DatabaseName.DataSource = drsDontBackup.CopyToDataTable();
                rtb_Information.Text = "* Archive database takes backup monthly once." + Environment.NewLine +
                                         "* The file is saved to below the specified location.";
            }
            else
            {
                cb_DatabaseName.DataSource = dtDatabase;
                rtb_Information.Text = "* Archive database takes backup monthly once." + Environment.NewLine +
                                        "* The Live database takes backup every remainder of days. Live database and Archive database zip separate name." + Environment.NewLine +
                                        "* Both are saved to below the specified location.";
            }
            cb_DatabaseName.DisplayMember = "dbname";
            cb_DatabaseName.ValueMember = "dbname";
            // Index 0 must exist, so the bound table needs at least one row.
            cb_DatabaseName.SelectedIndex = 0;

            // Tag keeps the saved default so the label can be restored after a custom-folder
            // backup has shown its own path.
            lbl_DefaultLocation.Tag = string.Empty;
            // Reads the newest server row (highest bs_id) for this system id.
            lbl_DefaultLocation.Text = SQLCMD.getFieldValue("select top 1 bs_manual_backup_default_location from backup_setting where bs_isserver=1 and bs_system_id='" + NewVersionSystemID.get() + "' order by bs_id desc", SQLConnection.getServerConnection(500, ""), 500);
            lbl_DefaultLocation.Tag = lbl_DefaultLocation.Text;
        }
        /// <summary>
        /// Save to new location 
        /// Select One-time save location by this method
        /// </summary>
        private void but_SaveToCustomLocation_Click(object sender, EventArgs e)
        {
            if (backupProcessGoingOn == true)
            {
                MessageBox.Show("Please wait backup going on.", aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }

            FolderBrowserDialog diag_folderfind = new FolderBrowserDialog();
            diag_folderfind.ShowNewFolderButton = true;
            DialogResult res = diag_folderfind.ShowDialog();
            if (res == DialogResult.OK)
            {
                this.Text = "Manual Backup Taken Please Wait.......";
                BackupSavePath = diag_folderfind.SelectedPath;
                // The label shows the custom folder only briefly. RunWorkerAsync returns at once,
                // so the next line restores the default while the backup runs on with
                // BackupSavePath.
                lbl_DefaultLocation.Text = BackupSavePath;
                TakeBackup();
                lbl_DefaultLocation.Text = lbl_DefaultLocation.Tag.ToString();
            }
        }

        /// <summary>
        /// Default path is save
        /// </summary>
        private void but_SetDefaultLocation_Click(object sender, EventArgs e)
        {
            if (backupProcessGoingOn == true)
            {
                MessageBox.Show("Please wait backup going on.", aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            FolderBrowserDialog diag_folderfind = new FolderBrowserDialog();
            diag_folderfind.ShowNewFolderButton = true;
            DialogResult res = diag_folderfind.ShowDialog();
            if (res == DialogResult.OK)
            {
                // Updates every server row for this system id. Single quotes are doubled so the
                // path fits in the SQL string literal.
                GlobalVariables.ReadINI();
                lbl_DefaultLocation.Text = diag_folderfind.SelectedPath;
                SQLCMD.executeNonQuery("update backup_setting set bs_manual_backup_default_location='" + lbl_DefaultLocation.Text.Replace("'", "''") + "' where bs_isserver=1 and bs_system_id='" + NewVersionSystemID.get() + "'", SQLConnection.getServerConnection(500, ""), 500);
                // Updating Tag makes later restores after custom-folder backups show the new
                // default.
                lbl_DefaultLocation.Tag = lbl_DefaultLocation.Text;
            }
        }

        private void but_BackupSaveToDefaultLocation_Click(object sender, EventArgs e)
        {
            if (backupProcessGoingOn == true)
            {
                MessageBox.Show("Please wait backup going on.", aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // A missing or empty stored path falls back to choosing a default folder. That choice
            // only saves the folder; the user must click again to run the backup.
            if (Directory.Exists(lbl_DefaultLocation.Text))
            {
                BackupSavePath = lbl_DefaultLocation.Text;
                this.Text = "Manual Backup Taken Please Wait.......";
                TakeBackup();
            }
            else
            {
                but_SetDefaultLocation_Click(but_SetDefaultLocation, new EventArgs());
            }
        }

        private void but_Close_Click(object sender, EventArgs e)
        {
            if (backupProcessGoingOn == true)
            {
                MessageBox.Show("Please wait backup going on.", aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            this.Close();
        }

        /// <summary>
        /// Open default save path
        /// </summary>
        private void lbl_DefaultLocation_DoubleClick(object sender, EventArgs e)
        {
            if (backupProcessGoingOn == true)
            {
                MessageBox.Show("Please wait backup going on.", aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            // Only an existing folder is opened; otherwise the double-click does nothing.
            if (Directory.Exists(lbl_DefaultLocation.Text))
            {
                systemAPI.OpenFolder(lbl_DefaultLocation.Text);
            }
        }

        private void TakeBackup()
        {
            this.progressBar1.Visible = true;
            this.bgw.DoWork += new DoWorkEventHandler(bgw_DoWork);
            this.bgw.ProgressChanged += new ProgressChangedEventHandler(bgw_ProgressChanged);
            this.bgw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bgw_RunWorkerCompleted);
            bgw.WorkerReportsProgress = true;
            // Set on the UI thread before the worker starts, so a click that arrives while the
            // worker is starting up is refused.
            backupProcessGoingOn = true;
            bgw.RunWorkerAsync();
        }

        private void bgw_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                backupProcessGoingOn = true;
                // The manualBackup constructor does the whole backup. Errors are passed on to
                // completion, which still clears the flag and closes the dialog.
                new manualBackup(BackupSavePath, false, "", true, this.chk_BackupWithArchiveDB.Checked);
            }
            catch
            {
                throw;
            }
        }

        /// <summary>
        /// The marquee progress bar animates by itself, so this handler only repaints it.
        /// </summary>
        private void bgw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            backupProcessGoingOn = true;
            this.progressBar1.Refresh();
        }

        /// <summary>
        /// Runs on the UI thread after success or failure. A failure is shown using the exception
        /// message, and the dialog closes either way.
        /// </summary>
        private void bgw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            backupProcessGoingOn = false;
            if (e.Error != null)
            {
                MessageBox.Show("Backup failed: " + e.Error.Message, aboutCalleria.messageBoxCompanyName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            this.Close();
        }
        #region "Windows Form Designer generated code "

        /// <summary>
        /// Disposes the designer component container along with the form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (!(components == null))
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The layout places the database combo in the split container's top panel. The bottom
        /// panel holds the archive checkbox, the read-only information box and the button panel,
        /// whose hidden marquee bar appears when TakeBackup runs. The resource text of
        /// rtb_Information is overwritten by the constructor. ControlBox is false, so the dialog is
        /// closed only by the Close button or when a backup completes.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TakeManualBackup));
            this.but_SetDefaultLocation = new System.Windows.Forms.Button();
            this.lbl_DefaultLocation = new System.Windows.Forms.Label();
            this.but_SaveToCustomLocation = new System.Windows.Forms.Button();
            this.but_BackupSaveToDefaultLocation = new System.Windows.Forms.Button();
            this.but_Close = new System.Windows.Forms.Button();
            this.butQuestion = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.cb_DatabaseName = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.spc_Database_Buttons = new System.Windows.Forms.SplitContainer();
            this.panel1 = new System.Windows.Forms.Panel();
            this.rtb_Information = new System.Windows.Forms.RichTextBox();
            this.chk_BackupWithArchiveDB = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Database_Buttons)).BeginInit();
            this.spc_Database_Buttons.Panel1.SuspendLayout();
            this.spc_Database_Buttons.Panel2.SuspendLayout();
            this.spc_Database_Buttons.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // but_SetDefaultLocation
            // 
            this.but_SetDefaultLocation.BackColor = System.Drawing.Color.MintCream;
            this.but_SetDefaultLocation.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_SetDefaultLocation.Location = new System.Drawing.Point(4, 4);
            this.but_SetDefaultLocation.Margin = new System.Windows.Forms.Padding(4);
            this.but_SetDefaultLocation.Name = "but_SetDefaultLocation";
            this.but_SetDefaultLocation.Size = new System.Drawing.Size(126, 41);
            this.but_SetDefaultLocation.TabIndex = 0;
            this.but_SetDefaultLocation.Text = "Set default backup location";
            this.but_SetDefaultLocation.UseVisualStyleBackColor = false;
            this.but_SetDefaultLocation.Click += new System.EventHandler(this.but_SetDefaultLocation_Click);
            // 
            // lbl_DefaultLocation
            // 
            this.lbl_DefaultLocation.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbl_DefaultLocation.Cursor = System.Windows.Forms.Cursors.Hand;
            this.lbl_DefaultLocation.Location = new System.Drawing.Point(134, 5);
            this.lbl_DefaultLocation.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.lbl_DefaultLocation.Name = "lbl_DefaultLocation";
            this.lbl_DefaultLocation.Size = new System.Drawing.Size(371, 41);
            this.lbl_DefaultLocation.TabIndex = 1;
            this.lbl_DefaultLocation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lbl_DefaultLocation.DoubleClick += new System.EventHandler(this.lbl_DefaultLocation_DoubleClick);
            // 
            // but_SaveToCustomLocation
            // 
            this.but_SaveToCustomLocation.BackColor = System.Drawing.Color.MintCream;
            this.but_SaveToCustomLocation.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_SaveToCustomLocation.Location = new System.Drawing.Point(173, 48);
            this.but_SaveToCustomLocation.Margin = new System.Windows.Forms.Padding(4);
            this.but_SaveToCustomLocation.Name = "but_SaveToCustomLocation";
            this.but_SaveToCustomLocation.Size = new System.Drawing.Size(168, 45);
            this.but_SaveToCustomLocation.TabIndex = 2;
            this.but_SaveToCustomLocation.Text = "Backup Save To Custom Location";
            this.but_SaveToCustomLocation.UseVisualStyleBackColor = false;
            this.but_SaveToCustomLocation.Click += new System.EventHandler(this.but_SaveToCustomLocation_Click);
            // 
            // but_BackupSaveToDefaultLocation
            // 
            this.but_BackupSaveToDefaultLocation.BackColor = System.Drawing.Color.MintCream;
            this.but_BackupSaveToDefaultLocation.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_BackupSaveToDefaultLocation.Location = new System.Drawing.Point(4, 48);
            this.but_BackupSaveToDefaultLocation.Margin = new System.Windows.Forms.Padding(4);
            this.but_BackupSaveToDefaultLocation.Name = "but_BackupSaveToDefaultLocation";
            this.but_BackupSaveToDefaultLocation.Size = new System.Drawing.Size(169, 45);
            this.but_BackupSaveToDefaultLocation.TabIndex = 3;
            this.but_BackupSaveToDefaultLocation.Text = "Backup Save To Default Location";
            this.but_BackupSaveToDefaultLocation.UseVisualStyleBackColor = false;
            this.but_BackupSaveToDefaultLocation.Click += new System.EventHandler(this.but_BackupSaveToDefaultLocation_Click);
            // 
            // but_Close
            // 
            this.but_Close.BackColor = System.Drawing.Color.MintCream;
            this.but_Close.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_Close.Location = new System.Drawing.Point(341, 48);
            this.but_Close.Margin = new System.Windows.Forms.Padding(4);
            this.but_Close.Name = "but_Close";
            this.but_Close.Size = new System.Drawing.Size(168, 45);
            this.but_Close.TabIndex = 4;
            this.but_Close.Text = "Close";
            this.but_Close.UseVisualStyleBackColor = false;
            this.but_Close.Click += new System.EventHandler(this.but_Close_Click);
            // 
            // butQuestion
            // 
            this.butQuestion.BackColor = System.Drawing.Color.MediumTurquoise;
            this.butQuestion.Cursor = System.Windows.Forms.Cursors.Default;
            this.butQuestion.Dock = System.Windows.Forms.DockStyle.Top;
            this.butQuestion.FlatAppearance.BorderColor = System.Drawing.Color.Maroon;
            this.butQuestion.FlatAppearance.BorderSize = 2;
            this.butQuestion.FlatAppearance.MouseDownBackColor = System.Drawing.Color.MediumTurquoise;
            this.butQuestion.FlatAppearance.MouseOverBackColor = System.Drawing.Color.MediumTurquoise;
            this.butQuestion.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.butQuestion.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butQuestion.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.butQuestion.ImageIndex = 3;
            this.butQuestion.Location = new System.Drawing.Point(0, 0);
            this.butQuestion.Name = "butQuestion";
            this.butQuestion.Size = new System.Drawing.Size(510, 46);
            this.butQuestion.TabIndex = 5;
            this.butQuestion.Text = "Database backup is a very important part of your business.  Backup taken don\'t di" +
    "sturb the moment. Please wait a moment.";
            this.butQuestion.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.butQuestion.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            this.butQuestion.UseVisualStyleBackColor = false;
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(4, 94);
            this.progressBar1.MarqueeAnimationSpeed = 10;
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(504, 14);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            this.progressBar1.TabIndex = 6;
            // 
            // cb_DatabaseName
            // 
            this.cb_DatabaseName.Dock = System.Windows.Forms.DockStyle.Left;
            this.cb_DatabaseName.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cb_DatabaseName.FormattingEnabled = true;
            this.cb_DatabaseName.Location = new System.Drawing.Point(149, 0);
            this.cb_DatabaseName.Name = "cb_DatabaseName";
            this.cb_DatabaseName.Size = new System.Drawing.Size(359, 24);
            this.cb_DatabaseName.TabIndex = 7;
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Left;
            this.label1.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(149, 25);
            this.label1.TabIndex = 8;
            this.label1.Text = "Available Database";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // spc_Database_Buttons
            // 
            this.spc_Database_Buttons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Database_Buttons.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.spc_Database_Buttons.IsSplitterFixed = true;
            this.spc_Database_Buttons.Location = new System.Drawing.Point(0, 46);
            this.spc_Database_Buttons.Name = "spc_Database_Buttons";
            this.spc_Database_Buttons.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spc_Database_Buttons.Panel1
            // 
            this.spc_Database_Buttons.Panel1.Controls.Add(this.cb_DatabaseName);
            this.spc_Database_Buttons.Panel1.Controls.Add(this.label1);
            // 
            // spc_Database_Buttons.Panel2
            // 
            this.spc_Database_Buttons.Panel2.Controls.Add(this.panel1);
            this.spc_Database_Buttons.Panel2.Controls.Add(this.rtb_Information);
            this.spc_Database_Buttons.Panel2.Controls.Add(this.chk_BackupWithArchiveDB);
            this.spc_Database_Buttons.Size = new System.Drawing.Size(510, 233);
            this.spc_Database_Buttons.SplitterDistance = 25;
            this.spc_Database_Buttons.SplitterWidth = 1;
            this.spc_Database_Buttons.TabIndex = 9;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.but_SetDefaultLocation);
            this.panel1.Controls.Add(this.but_SaveToCustomLocation);
            this.panel1.Controls.Add(this.but_Close);
            this.panel1.Controls.Add(this.but_BackupSaveToDefaultLocation);
            this.panel1.Controls.Add(this.progressBar1);
            this.panel1.Controls.Add(this.lbl_DefaultLocation);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 97);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(510, 110);
            this.panel1.TabIndex = 9;
            // 
            // rtb_Information
            // 
            this.rtb_Information.Dock = System.Windows.Forms.DockStyle.Top;
            this.rtb_Information.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rtb_Information.Location = new System.Drawing.Point(0, 20);
            this.rtb_Information.Name = "rtb_Information";
            this.rtb_Information.ReadOnly = true;
            this.rtb_Information.Size = new System.Drawing.Size(510, 77);
            this.rtb_Information.TabIndex = 7;
            this.rtb_Information.Text = resources.GetString("rtb_Information.Text");
            // 
            // chk_BackupWithArchiveDB
            // 
            this.chk_BackupWithArchiveDB.AutoSize = true;
            this.chk_BackupWithArchiveDB.Cursor = System.Windows.Forms.Cursors.Hand;
            this.chk_BackupWithArchiveDB.Dock = System.Windows.Forms.DockStyle.Top;
            this.chk_BackupWithArchiveDB.Font = new System.Drawing.Font("Verdana", 9.75F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chk_BackupWithArchiveDB.ForeColor = System.Drawing.Color.White;
            this.chk_BackupWithArchiveDB.Location = new System.Drawing.Point(0, 0);
            this.chk_BackupWithArchiveDB.Name = "chk_BackupWithArchiveDB";
            this.chk_BackupWithArchiveDB.Size = new System.Drawing.Size(510, 20);
            this.chk_BackupWithArchiveDB.TabIndex = 8;
            this.chk_BackupWithArchiveDB.Text = "Take backup with  archive database";
            this.chk_BackupWithArchiveDB.UseVisualStyleBackColor = true;
            // 
            // TakeManualBackup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.DarkCyan;
            this.ClientSize = new System.Drawing.Size(510, 279);
            this.ControlBox = false;
            this.Controls.Add(this.spc_Database_Buttons);
            this.Controls.Add(this.butQuestion);
            this.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "TakeManualBackup";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Manual Backup Taken";
            this.spc_Database_Buttons.Panel1.ResumeLayout(false);
            this.spc_Database_Buttons.Panel2.ResumeLayout(false);
            this.spc_Database_Buttons.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Database_Buttons)).EndInit();
            this.spc_Database_Buttons.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion "Windows Form Designer generated code"
    }
}
