namespace Calleria.StandbyServer
{
    partial class StandbyServer
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StandbyServer));
            this.sc_StandbyServer = new System.Windows.Forms.SplitContainer();
            this.chb_IAgree = new System.Windows.Forms.CheckBox();
            this.gb_Caution = new System.Windows.Forms.GroupBox();
            this.lbl_Caution = new System.Windows.Forms.Label();
            this.gb_RegisteredStandbyServer = new System.Windows.Forms.GroupBox();
            this.but_DBLockUnlock = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.dgv_RegisteredSystemDetail = new System.Windows.Forms.DataGridView();
            this.tsStandbyServerLicenseDetails = new System.Windows.Forms.ToolStrip();
            this.tsl_StandbyServer = new System.Windows.Forms.ToolStripLabel();
            this.tsl_StandbyServerClient = new System.Windows.Forms.ToolStripLabel();
            this.tsl_StandbyServerClientCount = new System.Windows.Forms.ToolStripLabel();
            this.tsl_StandbyServerViewMode = new System.Windows.Forms.ToolStripLabel();
            this.tsl_StandbyServerViewModeCount = new System.Windows.Forms.ToolStripLabel();
            this.gb_License = new System.Windows.Forms.GroupBox();
            this.txt_LicenseDetail = new System.Windows.Forms.TextBox();
            this.gb_PresentSystem = new System.Windows.Forms.GroupBox();
            this.lbl_PresentSystemIdentificationName = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.lbl_PresentSystemName = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.but_Close = new System.Windows.Forms.Button();
            this.but_RestoreDB = new System.Windows.Forms.Button();
            this.but_RegisterStandbyServer = new System.Windows.Forms.Button();
            this.but_TakeDB = new System.Windows.Forms.Button();
            this.sc_Main = new System.Windows.Forms.SplitContainer();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.cms_DBLockUnlock = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmi_Lock = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmi_Unlock = new System.Windows.Forms.ToolStripMenuItem();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.sc_StandbyServer)).BeginInit();
            this.sc_StandbyServer.Panel1.SuspendLayout();
            this.sc_StandbyServer.Panel2.SuspendLayout();
            this.sc_StandbyServer.SuspendLayout();
            this.gb_Caution.SuspendLayout();
            this.gb_RegisteredStandbyServer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_RegisteredSystemDetail)).BeginInit();
            this.tsStandbyServerLicenseDetails.SuspendLayout();
            this.gb_License.SuspendLayout();
            this.gb_PresentSystem.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sc_Main)).BeginInit();
            this.sc_Main.Panel1.SuspendLayout();
            this.sc_Main.Panel2.SuspendLayout();
            this.sc_Main.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.cms_DBLockUnlock.SuspendLayout();
            this.SuspendLayout();
            // 
            // sc_StandbyServer
            // 
            this.sc_StandbyServer.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.sc_StandbyServer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sc_StandbyServer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.sc_StandbyServer.IsSplitterFixed = true;
            this.sc_StandbyServer.Location = new System.Drawing.Point(0, 0);
            this.sc_StandbyServer.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.sc_StandbyServer.Name = "sc_StandbyServer";
            this.sc_StandbyServer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // sc_StandbyServer.Panel1
            // 
            this.sc_StandbyServer.Panel1.Controls.Add(this.chb_IAgree);
            this.sc_StandbyServer.Panel1.Controls.Add(this.gb_Caution);
            this.sc_StandbyServer.Panel1.Controls.Add(this.gb_RegisteredStandbyServer);
            this.sc_StandbyServer.Panel1.Controls.Add(this.gb_License);
            this.sc_StandbyServer.Panel1.Controls.Add(this.gb_PresentSystem);
            // 
            // sc_StandbyServer.Panel2
            // 
            this.sc_StandbyServer.Panel2.Controls.Add(this.but_Close);
            this.sc_StandbyServer.Panel2.Controls.Add(this.but_RestoreDB);
            this.sc_StandbyServer.Panel2.Controls.Add(this.but_RegisterStandbyServer);
            this.sc_StandbyServer.Panel2.Controls.Add(this.but_TakeDB);
            this.sc_StandbyServer.Size = new System.Drawing.Size(713, 472);
            this.sc_StandbyServer.SplitterDistance = 442;
            this.sc_StandbyServer.SplitterWidth = 1;
            this.sc_StandbyServer.TabIndex = 0;
            this.sc_StandbyServer.Resize += new System.EventHandler(this.sc_StandbyServer_Resize);
            // 
            // chb_IAgree
            // 
            this.chb_IAgree.AutoSize = true;
            this.chb_IAgree.BackColor = System.Drawing.Color.Red;
            this.chb_IAgree.Cursor = System.Windows.Forms.Cursors.Hand;
            this.chb_IAgree.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.chb_IAgree.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chb_IAgree.ForeColor = System.Drawing.Color.White;
            this.chb_IAgree.Location = new System.Drawing.Point(0, 419);
            this.chb_IAgree.Name = "chb_IAgree";
            this.chb_IAgree.Size = new System.Drawing.Size(711, 21);
            this.chb_IAgree.TabIndex = 7;
            this.chb_IAgree.Text = "I Agree Above The Caution";
            this.chb_IAgree.UseVisualStyleBackColor = false;
            this.chb_IAgree.CheckedChanged += new System.EventHandler(this.chb_IAgree_CheckedChanged);
            // 
            // gb_Caution
            // 
            this.gb_Caution.BackColor = System.Drawing.Color.SlateBlue;
            this.gb_Caution.Controls.Add(this.lbl_Caution);
            this.gb_Caution.Dock = System.Windows.Forms.DockStyle.Top;
            this.gb_Caution.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.gb_Caution.ForeColor = System.Drawing.Color.Black;
            this.gb_Caution.Location = new System.Drawing.Point(0, 320);
            this.gb_Caution.Name = "gb_Caution";
            this.gb_Caution.Size = new System.Drawing.Size(711, 166);
            this.gb_Caution.TabIndex = 6;
            this.gb_Caution.TabStop = false;
            this.gb_Caution.Text = "Caution";
            // 
            // lbl_Caution
            // 
            this.lbl_Caution.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbl_Caution.Font = new System.Drawing.Font("Verdana", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_Caution.ForeColor = System.Drawing.Color.White;
            this.lbl_Caution.Location = new System.Drawing.Point(3, 20);
            this.lbl_Caution.Name = "lbl_Caution";
            this.lbl_Caution.Size = new System.Drawing.Size(705, 143);
            this.lbl_Caution.TabIndex = 0;
            this.lbl_Caution.Text = resources.GetString("lbl_Caution.Text");
            // 
            // gb_RegisteredStandbyServer
            // 
            this.gb_RegisteredStandbyServer.Controls.Add(this.but_DBLockUnlock);
            this.gb_RegisteredStandbyServer.Controls.Add(this.dgv_RegisteredSystemDetail);
            this.gb_RegisteredStandbyServer.Controls.Add(this.tsStandbyServerLicenseDetails);
            this.gb_RegisteredStandbyServer.Dock = System.Windows.Forms.DockStyle.Top;
            this.gb_RegisteredStandbyServer.Location = new System.Drawing.Point(0, 159);
            this.gb_RegisteredStandbyServer.Name = "gb_RegisteredStandbyServer";
            this.gb_RegisteredStandbyServer.Size = new System.Drawing.Size(711, 161);
            this.gb_RegisteredStandbyServer.TabIndex = 5;
            this.gb_RegisteredStandbyServer.TabStop = false;
            this.gb_RegisteredStandbyServer.Text = "License Detail For Standby Server";
            // 
            // but_DBLockUnlock
            // 
            this.but_DBLockUnlock.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.but_DBLockUnlock.ImageKey = "DatabaseSetting.png";
            this.but_DBLockUnlock.ImageList = this.imageList1;
            this.but_DBLockUnlock.Location = new System.Drawing.Point(670, 18);
            this.but_DBLockUnlock.Name = "but_DBLockUnlock";
            this.but_DBLockUnlock.Size = new System.Drawing.Size(36, 30);
            this.but_DBLockUnlock.TabIndex = 9;
            this.but_DBLockUnlock.UseVisualStyleBackColor = true;
            this.but_DBLockUnlock.Click += new System.EventHandler(this.but_DBLockUnlock_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "DatabaseSetting.png");
            // 
            // dgv_RegisteredSystemDetail
            // 
            this.dgv_RegisteredSystemDetail.AllowUserToAddRows = false;
            this.dgv_RegisteredSystemDetail.AllowUserToDeleteRows = false;
            this.dgv_RegisteredSystemDetail.AllowUserToResizeColumns = false;
            this.dgv_RegisteredSystemDetail.AllowUserToResizeRows = false;
            this.dgv_RegisteredSystemDetail.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_RegisteredSystemDetail.Dock = System.Windows.Forms.DockStyle.Top;
            this.dgv_RegisteredSystemDetail.EnableHeadersVisualStyles = false;
            this.dgv_RegisteredSystemDetail.Location = new System.Drawing.Point(3, 50);
            this.dgv_RegisteredSystemDetail.Name = "dgv_RegisteredSystemDetail";
            this.dgv_RegisteredSystemDetail.RowHeadersVisible = false;
            this.dgv_RegisteredSystemDetail.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_RegisteredSystemDetail.ShowCellErrors = false;
            this.dgv_RegisteredSystemDetail.ShowEditingIcon = false;
            this.dgv_RegisteredSystemDetail.ShowRowErrors = false;
            this.dgv_RegisteredSystemDetail.Size = new System.Drawing.Size(705, 110);
            this.dgv_RegisteredSystemDetail.TabIndex = 15;
            // 
            // tsStandbyServerLicenseDetails
            // 
            this.tsStandbyServerLicenseDetails.AutoSize = false;
            this.tsStandbyServerLicenseDetails.BackColor = System.Drawing.Color.Silver;
            this.tsStandbyServerLicenseDetails.Font = new System.Drawing.Font("Arial", 10F);
            this.tsStandbyServerLicenseDetails.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tsStandbyServerLicenseDetails.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.tsStandbyServerLicenseDetails.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsl_StandbyServer,
            this.tsl_StandbyServerClient,
            this.tsl_StandbyServerClientCount,
            this.tsl_StandbyServerViewMode,
            this.tsl_StandbyServerViewModeCount});
            this.tsStandbyServerLicenseDetails.Location = new System.Drawing.Point(3, 18);
            this.tsStandbyServerLicenseDetails.Name = "tsStandbyServerLicenseDetails";
            this.tsStandbyServerLicenseDetails.ShowItemToolTips = false;
            this.tsStandbyServerLicenseDetails.Size = new System.Drawing.Size(705, 32);
            this.tsStandbyServerLicenseDetails.TabIndex = 14;
            this.tsStandbyServerLicenseDetails.Text = "toolStrip1";
            // 
            // tsl_StandbyServer
            // 
            this.tsl_StandbyServer.AutoSize = false;
            this.tsl_StandbyServer.ForeColor = System.Drawing.Color.Black;
            this.tsl_StandbyServer.Name = "tsl_StandbyServer";
            this.tsl_StandbyServer.Size = new System.Drawing.Size(150, 22);
            this.tsl_StandbyServer.Text = "Standby Server";
            // 
            // tsl_StandbyServerClient
            // 
            this.tsl_StandbyServerClient.AutoSize = false;
            this.tsl_StandbyServerClient.ForeColor = System.Drawing.Color.Black;
            this.tsl_StandbyServerClient.Name = "tsl_StandbyServerClient";
            this.tsl_StandbyServerClient.Size = new System.Drawing.Size(160, 22);
            this.tsl_StandbyServerClient.Text = "Standby Server Client";
            // 
            // tsl_StandbyServerClientCount
            // 
            this.tsl_StandbyServerClientCount.AutoSize = false;
            this.tsl_StandbyServerClientCount.ForeColor = System.Drawing.Color.Black;
            this.tsl_StandbyServerClientCount.Name = "tsl_StandbyServerClientCount";
            this.tsl_StandbyServerClientCount.Size = new System.Drawing.Size(50, 22);
            this.tsl_StandbyServerClientCount.Text = "0";
            // 
            // tsl_StandbyServerViewMode
            // 
            this.tsl_StandbyServerViewMode.AutoSize = false;
            this.tsl_StandbyServerViewMode.ForeColor = System.Drawing.Color.Black;
            this.tsl_StandbyServerViewMode.Name = "tsl_StandbyServerViewMode";
            this.tsl_StandbyServerViewMode.Size = new System.Drawing.Size(200, 22);
            this.tsl_StandbyServerViewMode.Text = "Standby Server View Mode";
            // 
            // tsl_StandbyServerViewModeCount
            // 
            this.tsl_StandbyServerViewModeCount.AutoSize = false;
            this.tsl_StandbyServerViewModeCount.ForeColor = System.Drawing.Color.Black;
            this.tsl_StandbyServerViewModeCount.Name = "tsl_StandbyServerViewModeCount";
            this.tsl_StandbyServerViewModeCount.Size = new System.Drawing.Size(50, 22);
            this.tsl_StandbyServerViewModeCount.Text = "0";
            // 
            // gb_License
            // 
            this.gb_License.Controls.Add(this.txt_LicenseDetail);
            this.gb_License.Dock = System.Windows.Forms.DockStyle.Top;
            this.gb_License.Location = new System.Drawing.Point(0, 42);
            this.gb_License.Name = "gb_License";
            this.gb_License.Size = new System.Drawing.Size(711, 117);
            this.gb_License.TabIndex = 3;
            this.gb_License.TabStop = false;
            this.gb_License.Text = "License Detail";
            // 
            // txt_LicenseDetail
            // 
            this.txt_LicenseDetail.BackColor = System.Drawing.Color.White;
            this.txt_LicenseDetail.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_LicenseDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txt_LicenseDetail.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txt_LicenseDetail.Location = new System.Drawing.Point(3, 18);
            this.txt_LicenseDetail.Multiline = true;
            this.txt_LicenseDetail.Name = "txt_LicenseDetail";
            this.txt_LicenseDetail.ReadOnly = true;
            this.txt_LicenseDetail.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txt_LicenseDetail.Size = new System.Drawing.Size(705, 96);
            this.txt_LicenseDetail.TabIndex = 0;
            // 
            // gb_PresentSystem
            // 
            this.gb_PresentSystem.Controls.Add(this.lbl_PresentSystemIdentificationName);
            this.gb_PresentSystem.Controls.Add(this.label6);
            this.gb_PresentSystem.Controls.Add(this.lbl_PresentSystemName);
            this.gb_PresentSystem.Controls.Add(this.label8);
            this.gb_PresentSystem.Dock = System.Windows.Forms.DockStyle.Top;
            this.gb_PresentSystem.Location = new System.Drawing.Point(0, 0);
            this.gb_PresentSystem.Name = "gb_PresentSystem";
            this.gb_PresentSystem.Size = new System.Drawing.Size(711, 42);
            this.gb_PresentSystem.TabIndex = 8;
            this.gb_PresentSystem.TabStop = false;
            this.gb_PresentSystem.Text = "Present System";
            // 
            // lbl_PresentSystemIdentificationName
            // 
            this.lbl_PresentSystemIdentificationName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbl_PresentSystemIdentificationName.Location = new System.Drawing.Point(428, 20);
            this.lbl_PresentSystemIdentificationName.Name = "lbl_PresentSystemIdentificationName";
            this.lbl_PresentSystemIdentificationName.Size = new System.Drawing.Size(264, 21);
            this.lbl_PresentSystemIdentificationName.TabIndex = 13;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(287, 20);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(135, 21);
            this.label6.TabIndex = 12;
            this.label6.Text = "Identification Name";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbl_PresentSystemName
            // 
            this.lbl_PresentSystemName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbl_PresentSystemName.Location = new System.Drawing.Point(58, 20);
            this.lbl_PresentSystemName.Name = "lbl_PresentSystemName";
            this.lbl_PresentSystemName.Size = new System.Drawing.Size(223, 21);
            this.lbl_PresentSystemName.TabIndex = 11;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(6, 20);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(46, 21);
            this.label8.TabIndex = 10;
            this.label8.Text = "Name";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // but_Close
            // 
            this.but_Close.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_Close.Dock = System.Windows.Forms.DockStyle.Left;
            this.but_Close.Location = new System.Drawing.Point(377, 0);
            this.but_Close.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.but_Close.Name = "but_Close";
            this.but_Close.Size = new System.Drawing.Size(82, 27);
            this.but_Close.TabIndex = 2;
            this.but_Close.Text = "&Close";
            this.but_Close.UseVisualStyleBackColor = true;
            this.but_Close.Click += new System.EventHandler(this.but_Close_Click);
            // 
            // but_RestoreDB
            // 
            this.but_RestoreDB.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_RestoreDB.Dock = System.Windows.Forms.DockStyle.Left;
            this.but_RestoreDB.Location = new System.Drawing.Point(225, 0);
            this.but_RestoreDB.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.but_RestoreDB.Name = "but_RestoreDB";
            this.but_RestoreDB.Size = new System.Drawing.Size(152, 27);
            this.but_RestoreDB.TabIndex = 1;
            this.but_RestoreDB.Text = "&Restore Database";
            this.but_RestoreDB.UseVisualStyleBackColor = true;
            this.but_RestoreDB.Click += new System.EventHandler(this.but_RestoreDB_Click);
            // 
            // but_RegisterStandbyServer
            // 
            this.but_RegisterStandbyServer.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_RegisterStandbyServer.Dock = System.Windows.Forms.DockStyle.Left;
            this.but_RegisterStandbyServer.Location = new System.Drawing.Point(94, 0);
            this.but_RegisterStandbyServer.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.but_RegisterStandbyServer.Name = "but_RegisterStandbyServer";
            this.but_RegisterStandbyServer.Size = new System.Drawing.Size(131, 27);
            this.but_RegisterStandbyServer.TabIndex = 3;
            this.but_RegisterStandbyServer.Text = "Register Standby Server";
            this.but_RegisterStandbyServer.UseVisualStyleBackColor = true;
            this.but_RegisterStandbyServer.Click += new System.EventHandler(this.but_RegisterStandbyServer_Click);
            // 
            // but_TakeDB
            // 
            this.but_TakeDB.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_TakeDB.Dock = System.Windows.Forms.DockStyle.Left;
            this.but_TakeDB.Location = new System.Drawing.Point(0, 0);
            this.but_TakeDB.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.but_TakeDB.Name = "but_TakeDB";
            this.but_TakeDB.Size = new System.Drawing.Size(94, 27);
            this.but_TakeDB.TabIndex = 0;
            this.but_TakeDB.Text = "&Take Database";
            this.but_TakeDB.UseVisualStyleBackColor = true;
            this.but_TakeDB.Click += new System.EventHandler(this.but_TakeDB_Click);
            // 
            // sc_Main
            // 
            this.sc_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sc_Main.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.sc_Main.IsSplitterFixed = true;
            this.sc_Main.Location = new System.Drawing.Point(0, 0);
            this.sc_Main.Name = "sc_Main";
            // 
            // sc_Main.Panel1
            // 
            this.sc_Main.Panel1.Controls.Add(this.pictureBox1);
            // 
            // sc_Main.Panel2
            // 
            this.sc_Main.Panel2.Controls.Add(this.sc_StandbyServer);
            this.sc_Main.Size = new System.Drawing.Size(794, 472);
            this.sc_Main.SplitterDistance = 80;
            this.sc_Main.SplitterWidth = 1;
            this.sc_Main.TabIndex = 1;
            // 
            // pictureBox1
            // 
            this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pictureBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(0, 0);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(80, 472);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // cms_DBLockUnlock
            // 
            this.cms_DBLockUnlock.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmi_Lock,
            this.tsmi_Unlock});
            this.cms_DBLockUnlock.Name = "cms_DBLockUnlock";
            this.cms_DBLockUnlock.Size = new System.Drawing.Size(112, 48);
            // 
            // tsmi_Lock
            // 
            this.tsmi_Lock.Name = "tsmi_Lock";
            this.tsmi_Lock.Size = new System.Drawing.Size(111, 22);
            this.tsmi_Lock.Text = "Lock";
            this.tsmi_Lock.Click += new System.EventHandler(this.tsmi_Lock_Click);
            // 
            // tsmi_Unlock
            // 
            this.tsmi_Unlock.Name = "tsmi_Unlock";
            this.tsmi_Unlock.Size = new System.Drawing.Size(111, 22);
            this.tsmi_Unlock.Text = "Unlock";
            this.tsmi_Unlock.Click += new System.EventHandler(this.tsmi_Unlock_Click);
            // 
            // timer1
            // 
            this.timer1.Enabled = true;
            this.timer1.Interval = 2000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // StandbyServer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 14F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(794, 472);
            this.Controls.Add(this.sc_Main);
            this.Font = new System.Drawing.Font("Verdana", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.Name = "StandbyServer";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Standby Server Database Utility";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.StandbyServer_FormClosing);
            this.Shown += new System.EventHandler(this.StandbyServer_Shown);
            this.Resize += new System.EventHandler(this.StandbyServer_Resize);
            this.sc_StandbyServer.Panel1.ResumeLayout(false);
            this.sc_StandbyServer.Panel1.PerformLayout();
            this.sc_StandbyServer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sc_StandbyServer)).EndInit();
            this.sc_StandbyServer.ResumeLayout(false);
            this.gb_Caution.ResumeLayout(false);
            this.gb_RegisteredStandbyServer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_RegisteredSystemDetail)).EndInit();
            this.tsStandbyServerLicenseDetails.ResumeLayout(false);
            this.tsStandbyServerLicenseDetails.PerformLayout();
            this.gb_License.ResumeLayout(false);
            this.gb_License.PerformLayout();
            this.gb_PresentSystem.ResumeLayout(false);
            this.sc_Main.Panel1.ResumeLayout(false);
            this.sc_Main.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sc_Main)).EndInit();
            this.sc_Main.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.cms_DBLockUnlock.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer sc_StandbyServer;
        private System.Windows.Forms.Button but_Close;
        private System.Windows.Forms.Button but_RestoreDB;
        private System.Windows.Forms.Button but_TakeDB;
        private System.Windows.Forms.Button but_RegisterStandbyServer;
        private System.Windows.Forms.GroupBox gb_License;
        private System.Windows.Forms.SplitContainer sc_Main;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.GroupBox gb_RegisteredStandbyServer;
        private System.Windows.Forms.TextBox txt_LicenseDetail;
        private System.Windows.Forms.Button but_DBLockUnlock;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ContextMenuStrip cms_DBLockUnlock;
        private System.Windows.Forms.ToolStripMenuItem tsmi_Lock;
        private System.Windows.Forms.ToolStripMenuItem tsmi_Unlock;
        private System.Windows.Forms.GroupBox gb_Caution;
        private System.Windows.Forms.Label lbl_Caution;
        private System.Windows.Forms.CheckBox chb_IAgree;
        private System.Windows.Forms.GroupBox gb_PresentSystem;
        private System.Windows.Forms.Label lbl_PresentSystemIdentificationName;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label lbl_PresentSystemName;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ToolStrip tsStandbyServerLicenseDetails;
        private System.Windows.Forms.ToolStripLabel tsl_StandbyServerClient;
        private System.Windows.Forms.ToolStripLabel tsl_StandbyServerClientCount;
        private System.Windows.Forms.ToolStripLabel tsl_StandbyServerViewMode;
        private System.Windows.Forms.DataGridView dgv_RegisteredSystemDetail;
        private System.Windows.Forms.ToolStripLabel tsl_StandbyServerViewModeCount;
        private System.Windows.Forms.ToolStripLabel tsl_StandbyServer;
    }
}
