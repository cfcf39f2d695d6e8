namespace Calleria.ServicePack
{
    partial class ServicePack
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ServicePack));
            this.spc_Main = new System.Windows.Forms.SplitContainer();
            this.pb_Logo = new System.Windows.Forms.PictureBox();
            this.spc_ScriptLog_Buttons = new System.Windows.Forms.SplitContainer();
            this.spc_ScriptLog_Version = new System.Windows.Forms.SplitContainer();
            this.spc_Information = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.but_System = new System.Windows.Forms.Button();
            this.but_CustomerCode = new System.Windows.Forms.Button();
            this.but_FromVersion = new System.Windows.Forms.Button();
            this.but_ToVersion = new System.Windows.Forms.Button();
            this.but_DiskSize = new System.Windows.Forms.Button();
            this.but_DatabaseSize = new System.Windows.Forms.Button();
            this.rtb_CustomerDetail = new System.Windows.Forms.RichTextBox();
            this.spc_DatabaseStatus_Title_Message = new System.Windows.Forms.SplitContainer();
            this.spc_DatabaseStatus_Title_DBDetails = new System.Windows.Forms.SplitContainer();
            this.but_HideDatabaseStatus = new System.Windows.Forms.Button();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.lbl_DatabaseStatusTitle = new System.Windows.Forms.Label();
            this.dgv_DatabaseStatusDetails = new System.Windows.Forms.DataGridView();
            this.lbl_DatabaseStatusMessage = new System.Windows.Forms.Label();
            this.spc_SPConfigSetting_Buttons = new System.Windows.Forms.SplitContainer();
            this.spc_SPConfigSetting_Title = new System.Windows.Forms.SplitContainer();
            this.but_HideDatabasePatchConfigSetting = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.dgv_SPConfigSetting = new System.Windows.Forms.DataGridView();
            this.but_SaveSPConfigSetting = new System.Windows.Forms.Button();
            this.txt_ScriptLog = new System.Windows.Forms.RichTextBox();
            this.spc_Buttons_SupportNumber = new System.Windows.Forms.SplitContainer();
            this.but_Setting = new System.Windows.Forms.Button();
            this.butClose = new System.Windows.Forms.Button();
            this.but_Apply = new System.Windows.Forms.Button();
            this.but_ReleaseNote = new System.Windows.Forms.Button();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.lbl_SupportNumber = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).BeginInit();
            this.spc_Main.Panel1.SuspendLayout();
            this.spc_Main.Panel2.SuspendLayout();
            this.spc_Main.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pb_Logo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spc_ScriptLog_Buttons)).BeginInit();
            this.spc_ScriptLog_Buttons.Panel1.SuspendLayout();
            this.spc_ScriptLog_Buttons.Panel2.SuspendLayout();
            this.spc_ScriptLog_Buttons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_ScriptLog_Version)).BeginInit();
            this.spc_ScriptLog_Version.Panel1.SuspendLayout();
            this.spc_ScriptLog_Version.Panel2.SuspendLayout();
            this.spc_ScriptLog_Version.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Information)).BeginInit();
            this.spc_Information.Panel1.SuspendLayout();
            this.spc_Information.Panel2.SuspendLayout();
            this.spc_Information.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_DatabaseStatus_Title_Message)).BeginInit();
            this.spc_DatabaseStatus_Title_Message.Panel1.SuspendLayout();
            this.spc_DatabaseStatus_Title_Message.Panel2.SuspendLayout();
            this.spc_DatabaseStatus_Title_Message.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_DatabaseStatus_Title_DBDetails)).BeginInit();
            this.spc_DatabaseStatus_Title_DBDetails.Panel1.SuspendLayout();
            this.spc_DatabaseStatus_Title_DBDetails.Panel2.SuspendLayout();
            this.spc_DatabaseStatus_Title_DBDetails.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_DatabaseStatusDetails)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spc_SPConfigSetting_Buttons)).BeginInit();
            this.spc_SPConfigSetting_Buttons.Panel1.SuspendLayout();
            this.spc_SPConfigSetting_Buttons.Panel2.SuspendLayout();
            this.spc_SPConfigSetting_Buttons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spc_SPConfigSetting_Title)).BeginInit();
            this.spc_SPConfigSetting_Title.Panel1.SuspendLayout();
            this.spc_SPConfigSetting_Title.Panel2.SuspendLayout();
            this.spc_SPConfigSetting_Title.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgv_SPConfigSetting)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spc_Buttons_SupportNumber)).BeginInit();
            this.spc_Buttons_SupportNumber.Panel1.SuspendLayout();
            this.spc_Buttons_SupportNumber.Panel2.SuspendLayout();
            this.spc_Buttons_SupportNumber.SuspendLayout();
            this.SuspendLayout();
            // 
            // spc_Main
            // 
            this.spc_Main.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.spc_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Main.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.spc_Main.IsSplitterFixed = true;
            this.spc_Main.Location = new System.Drawing.Point(0, 0);
            this.spc_Main.Name = "spc_Main";
            this.spc_Main.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spc_Main.Panel1
            // 
            this.spc_Main.Panel1.Controls.Add(this.pb_Logo);
            // 
            // spc_Main.Panel2
            // 
            this.spc_Main.Panel2.Controls.Add(this.spc_ScriptLog_Buttons);
            this.spc_Main.Size = new System.Drawing.Size(461, 405);
            this.spc_Main.SplitterDistance = 60;
            this.spc_Main.SplitterWidth = 1;
            this.spc_Main.TabIndex = 0;
            // 
            // pb_Logo
            // 
            this.pb_Logo.Dock = System.Windows.Forms.DockStyle.Top;
            this.pb_Logo.Image = global::Calleria.ServicePack.Properties.Resources.calleria;
            this.pb_Logo.Location = new System.Drawing.Point(0, 0);
            this.pb_Logo.Name = "pb_Logo";
            this.pb_Logo.Size = new System.Drawing.Size(459, 61);
            this.pb_Logo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pb_Logo.TabIndex = 0;
            this.pb_Logo.TabStop = false;
            // 
            // spc_ScriptLog_Buttons
            // 
            this.spc_ScriptLog_Buttons.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.spc_ScriptLog_Buttons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_ScriptLog_Buttons.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.spc_ScriptLog_Buttons.IsSplitterFixed = true;
            this.spc_ScriptLog_Buttons.Location = new System.Drawing.Point(0, 0);
            this.spc_ScriptLog_Buttons.Name = "spc_ScriptLog_Buttons";
            this.spc_ScriptLog_Buttons.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spc_ScriptLog_Buttons.Panel1
            // 
            this.spc_ScriptLog_Buttons.Panel1.Controls.Add(this.spc_ScriptLog_Version);
            // 
            // spc_ScriptLog_Buttons.Panel2
            // 
            this.spc_ScriptLog_Buttons.Panel2.Controls.Add(this.spc_Buttons_SupportNumber);
            this.spc_ScriptLog_Buttons.Panel2MinSize = 35;
            this.spc_ScriptLog_Buttons.Size = new System.Drawing.Size(461, 344);
            this.spc_ScriptLog_Buttons.SplitterDistance = 285;
            this.spc_ScriptLog_Buttons.SplitterWidth = 1;
            this.spc_ScriptLog_Buttons.TabIndex = 1;
            // 
            // spc_ScriptLog_Version
            // 
            this.spc_ScriptLog_Version.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.spc_ScriptLog_Version.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_ScriptLog_Version.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.spc_ScriptLog_Version.IsSplitterFixed = true;
            this.spc_ScriptLog_Version.Location = new System.Drawing.Point(0, 0);
            this.spc_ScriptLog_Version.Margin = new System.Windows.Forms.Padding(0);
            this.spc_ScriptLog_Version.Name = "spc_ScriptLog_Version";
            this.spc_ScriptLog_Version.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spc_ScriptLog_Version.Panel1
            // 
            this.spc_ScriptLog_Version.Panel1.Controls.Add(this.spc_Information);
            this.spc_ScriptLog_Version.Panel1MinSize = 0;
            // 
            // spc_ScriptLog_Version.Panel2
            // 
            this.spc_ScriptLog_Version.Panel2.Controls.Add(this.spc_DatabaseStatus_Title_Message);
            this.spc_ScriptLog_Version.Panel2.Controls.Add(this.spc_SPConfigSetting_Buttons);
            this.spc_ScriptLog_Version.Panel2.Controls.Add(this.txt_ScriptLog);
            this.spc_ScriptLog_Version.Panel2MinSize = 0;
            this.spc_ScriptLog_Version.Size = new System.Drawing.Size(461, 285);
            this.spc_ScriptLog_Version.SplitterDistance = 100;
            this.spc_ScriptLog_Version.SplitterWidth = 1;
            this.spc_ScriptLog_Version.TabIndex = 2;
            // 
            // spc_Information
            // 
            this.spc_Information.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Information.IsSplitterFixed = true;
            this.spc_Information.Location = new System.Drawing.Point(0, 0);
            this.spc_Information.Name = "spc_Information";
            // 
            // spc_Information.Panel1
            // 
            this.spc_Information.Panel1.Controls.Add(this.tableLayoutPanel1);
            // 
            // spc_Information.Panel2
            // 
            this.spc_Information.Panel2.Controls.Add(this.rtb_CustomerDetail);
            this.spc_Information.Size = new System.Drawing.Size(459, 98);
            this.spc_Information.SplitterDistance = 254;
            this.spc_Information.SplitterWidth = 1;
            this.spc_Information.TabIndex = 5;
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Controls.Add(this.but_System, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.but_CustomerCode, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.but_FromVersion, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.but_ToVersion, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.but_DiskSize, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.but_DatabaseSize, 1, 1);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 3;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 33F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 33F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 34F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(254, 98);
            this.tableLayoutPanel1.TabIndex = 4;
            // 
            // but_System
            // 
            this.but_System.Dock = System.Windows.Forms.DockStyle.Fill;
            this.but_System.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.but_System.FlatAppearance.BorderSize = 0;
            this.but_System.FlatAppearance.CheckedBackColor = System.Drawing.Color.White;
            this.but_System.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.but_System.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.but_System.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.but_System.Font = new System.Drawing.Font("Verdana", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.but_System.Location = new System.Drawing.Point(127, 0);
            this.but_System.Margin = new System.Windows.Forms.Padding(0);
            this.but_System.Name = "but_System";
            this.but_System.Size = new System.Drawing.Size(127, 33);
            this.but_System.TabIndex = 5;
            this.but_System.Text = "Is Server";
            this.but_System.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.but_System.UseVisualStyleBackColor = true;
            // 
            // but_CustomerCode
            // 
            this.but_CustomerCode.Dock = System.Windows.Forms.DockStyle.Fill;
            this.but_CustomerCode.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.but_CustomerCode.FlatAppearance.BorderSize = 0;
            this.but_CustomerCode.FlatAppearance.CheckedBackColor = System.Drawing.Color.White;
            this.but_CustomerCode.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.but_CustomerCode.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.but_CustomerCode.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.but_CustomerCode.Font = new System.Drawing.Font("Verdana", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.but_CustomerCode.Location = new System.Drawing.Point(0, 0);
            this.but_CustomerCode.Margin = new System.Windows.Forms.Padding(0);
            this.but_CustomerCode.Name = "but_CustomerCode";
            this.but_CustomerCode.Size = new System.Drawing.Size(127, 33);
            this.but_CustomerCode.TabIndex = 4;
            this.but_CustomerCode.Text = "ID";
            this.but_CustomerCode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.but_CustomerCode.UseVisualStyleBackColor = true;
            // 
            // but_FromVersion
            // 
            this.but_FromVersion.Dock = System.Windows.Forms.DockStyle.Fill;
            this.but_FromVersion.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.but_FromVersion.FlatAppearance.BorderSize = 0;
            this.but_FromVersion.FlatAppearance.CheckedBackColor = System.Drawing.Color.White;
            this.but_FromVersion.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.but_FromVersion.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.but_FromVersion.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.but_FromVersion.Font = new System.Drawing.Font("Verdana", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.but_FromVersion.Location = new System.Drawing.Point(0, 66);
            this.but_FromVersion.Margin = new System.Windows.Forms.Padding(0);
            this.but_FromVersion.Name = "but_FromVersion";
            this.but_FromVersion.Size = new System.Drawing.Size(127, 34);
            this.but_FromVersion.TabIndex = 0;
            this.but_FromVersion.Text = "DB Ver";
            this.but_FromVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.but_FromVersion.UseVisualStyleBackColor = true;
            // 
            // but_ToVersion
            // 
            this.but_ToVersion.Dock = System.Windows.Forms.DockStyle.Fill;
            this.but_ToVersion.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.but_ToVersion.FlatAppearance.BorderSize = 0;
            this.but_ToVersion.FlatAppearance.CheckedBackColor = System.Drawing.Color.White;
            this.but_ToVersion.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.but_ToVersion.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.but_ToVersion.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.but_ToVersion.Font = new System.Drawing.Font("Verdana", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.but_ToVersion.Location = new System.Drawing.Point(127, 66);
            this.but_ToVersion.Margin = new System.Windows.Forms.Padding(0);
            this.but_ToVersion.Name = "but_ToVersion";
            this.but_ToVersion.Size = new System.Drawing.Size(127, 34);
            this.but_ToVersion.TabIndex = 1;
            this.but_ToVersion.Text = "Patch Ver";
            this.but_ToVersion.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.but_ToVersion.UseVisualStyleBackColor = true;
            // 
            // but_DiskSize
            // 
            this.but_DiskSize.Dock = System.Windows.Forms.DockStyle.Fill;
            this.but_DiskSize.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.but_DiskSize.FlatAppearance.BorderSize = 0;
            this.but_DiskSize.FlatAppearance.CheckedBackColor = System.Drawing.Color.White;
            this.but_DiskSize.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.but_DiskSize.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.but_DiskSize.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.but_DiskSize.Font = new System.Drawing.Font("Verdana", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.but_DiskSize.Location = new System.Drawing.Point(0, 33);
            this.but_DiskSize.Margin = new System.Windows.Forms.Padding(0);
            this.but_DiskSize.Name = "but_DiskSize";
            this.but_DiskSize.Size = new System.Drawing.Size(127, 33);
            this.but_DiskSize.TabIndex = 3;
            this.but_DiskSize.Text = "Disk Free";
            this.but_DiskSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.but_DiskSize.UseVisualStyleBackColor = true;
            // 
            // but_DatabaseSize
            // 
            this.but_DatabaseSize.Dock = System.Windows.Forms.DockStyle.Fill;
            this.but_DatabaseSize.FlatAppearance.BorderColor = System.Drawing.Color.White;
            this.but_DatabaseSize.FlatAppearance.BorderSize = 0;
            this.but_DatabaseSize.FlatAppearance.CheckedBackColor = System.Drawing.Color.White;
            this.but_DatabaseSize.FlatAppearance.MouseDownBackColor = System.Drawing.Color.White;
            this.but_DatabaseSize.FlatAppearance.MouseOverBackColor = System.Drawing.Color.White;
            this.but_DatabaseSize.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.but_DatabaseSize.Font = new System.Drawing.Font("Verdana", 8F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.but_DatabaseSize.Location = new System.Drawing.Point(127, 33);
            this.but_DatabaseSize.Margin = new System.Windows.Forms.Padding(0);
            this.but_DatabaseSize.Name = "but_DatabaseSize";
            this.but_DatabaseSize.Size = new System.Drawing.Size(127, 33);
            this.but_DatabaseSize.TabIndex = 2;
            this.but_DatabaseSize.Text = "DB Size";
            this.but_DatabaseSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.but_DatabaseSize.UseVisualStyleBackColor = true;
            // 
            // rtb_CustomerDetail
            // 
            this.rtb_CustomerDetail.BackColor = System.Drawing.Color.White;
            this.rtb_CustomerDetail.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.rtb_CustomerDetail.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtb_CustomerDetail.Font = new System.Drawing.Font("Courier New", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.rtb_CustomerDetail.Location = new System.Drawing.Point(0, 0);
            this.rtb_CustomerDetail.Name = "rtb_CustomerDetail";
            this.rtb_CustomerDetail.ReadOnly = true;
            this.rtb_CustomerDetail.Size = new System.Drawing.Size(204, 98);
            this.rtb_CustomerDetail.TabIndex = 0;
            this.rtb_CustomerDetail.Text = "";
            // 
            // spc_DatabaseStatus_Title_Message
            // 
            this.spc_DatabaseStatus_Title_Message.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.spc_DatabaseStatus_Title_Message.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.spc_DatabaseStatus_Title_Message.IsSplitterFixed = true;
            this.spc_DatabaseStatus_Title_Message.Location = new System.Drawing.Point(104, 16);
            this.spc_DatabaseStatus_Title_Message.Name = "spc_DatabaseStatus_Title_Message";
            this.spc_DatabaseStatus_Title_Message.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spc_DatabaseStatus_Title_Message.Panel1
            // 
            this.spc_DatabaseStatus_Title_Message.Panel1.Controls.Add(this.spc_DatabaseStatus_Title_DBDetails);
            // 
            // spc_DatabaseStatus_Title_Message.Panel2
            // 
            this.spc_DatabaseStatus_Title_Message.Panel2.Controls.Add(this.lbl_DatabaseStatusMessage);
            this.spc_DatabaseStatus_Title_Message.Size = new System.Drawing.Size(94, 72);
            this.spc_DatabaseStatus_Title_Message.SplitterDistance = 46;
            this.spc_DatabaseStatus_Title_Message.SplitterWidth = 1;
            this.spc_DatabaseStatus_Title_Message.TabIndex = 3;
            this.spc_DatabaseStatus_Title_Message.Visible = false;
            // 
            // spc_DatabaseStatus_Title_DBDetails
            // 
            this.spc_DatabaseStatus_Title_DBDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_DatabaseStatus_Title_DBDetails.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.spc_DatabaseStatus_Title_DBDetails.IsSplitterFixed = true;
            this.spc_DatabaseStatus_Title_DBDetails.Location = new System.Drawing.Point(0, 0);
            this.spc_DatabaseStatus_Title_DBDetails.Name = "spc_DatabaseStatus_Title_DBDetails";
            this.spc_DatabaseStatus_Title_DBDetails.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spc_DatabaseStatus_Title_DBDetails.Panel1
            // 
            this.spc_DatabaseStatus_Title_DBDetails.Panel1.Controls.Add(this.but_HideDatabaseStatus);
            this.spc_DatabaseStatus_Title_DBDetails.Panel1.Controls.Add(this.lbl_DatabaseStatusTitle);
            // 
            // spc_DatabaseStatus_Title_DBDetails.Panel2
            // 
            this.spc_DatabaseStatus_Title_DBDetails.Panel2.Controls.Add(this.dgv_DatabaseStatusDetails);
            this.spc_DatabaseStatus_Title_DBDetails.Size = new System.Drawing.Size(92, 44);
            this.spc_DatabaseStatus_Title_DBDetails.SplitterDistance = 25;
            this.spc_DatabaseStatus_Title_DBDetails.SplitterWidth = 1;
            this.spc_DatabaseStatus_Title_DBDetails.TabIndex = 4;
            // 
            // but_HideDatabaseStatus
            // 
            this.but_HideDatabaseStatus.BackColor = System.Drawing.Color.SkyBlue;
            this.but_HideDatabaseStatus.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_HideDatabaseStatus.Dock = System.Windows.Forms.DockStyle.Right;
            this.but_HideDatabaseStatus.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.but_HideDatabaseStatus.ImageIndex = 1;
            this.but_HideDatabaseStatus.ImageList = this.imageList1;
            this.but_HideDatabaseStatus.Location = new System.Drawing.Point(49, 0);
            this.but_HideDatabaseStatus.Name = "but_HideDatabaseStatus";
            this.but_HideDatabaseStatus.Size = new System.Drawing.Size(43, 25);
            this.but_HideDatabaseStatus.TabIndex = 4;
            this.but_HideDatabaseStatus.UseVisualStyleBackColor = false;
            this.but_HideDatabaseStatus.Click += new System.EventHandler(this.but_HideDatabaseStatus_Click);
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "filegear.png");
            this.imageList1.Images.SetKeyName(1, "invisible.png");
            // 
            // lbl_DatabaseStatusTitle
            // 
            this.lbl_DatabaseStatusTitle.BackColor = System.Drawing.Color.OrangeRed;
            this.lbl_DatabaseStatusTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbl_DatabaseStatusTitle.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lbl_DatabaseStatusTitle.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_DatabaseStatusTitle.ForeColor = System.Drawing.Color.White;
            this.lbl_DatabaseStatusTitle.Location = new System.Drawing.Point(0, 0);
            this.lbl_DatabaseStatusTitle.Name = "lbl_DatabaseStatusTitle";
            this.lbl_DatabaseStatusTitle.Size = new System.Drawing.Size(92, 25);
            this.lbl_DatabaseStatusTitle.TabIndex = 0;
            this.lbl_DatabaseStatusTitle.Text = "Database Status";
            this.lbl_DatabaseStatusTitle.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // dgv_DatabaseStatusDetails
            // 
            this.dgv_DatabaseStatusDetails.AllowUserToAddRows = false;
            this.dgv_DatabaseStatusDetails.AllowUserToDeleteRows = false;
            this.dgv_DatabaseStatusDetails.AllowUserToResizeColumns = false;
            this.dgv_DatabaseStatusDetails.AllowUserToResizeRows = false;
            this.dgv_DatabaseStatusDetails.BackgroundColor = System.Drawing.Color.WhiteSmoke;
            this.dgv_DatabaseStatusDetails.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgv_DatabaseStatusDetails.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_DatabaseStatusDetails.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_DatabaseStatusDetails.Location = new System.Drawing.Point(0, 0);
            this.dgv_DatabaseStatusDetails.MultiSelect = false;
            this.dgv_DatabaseStatusDetails.Name = "dgv_DatabaseStatusDetails";
            this.dgv_DatabaseStatusDetails.ReadOnly = true;
            this.dgv_DatabaseStatusDetails.RowHeadersVisible = false;
            this.dgv_DatabaseStatusDetails.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgv_DatabaseStatusDetails.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_DatabaseStatusDetails.ShowCellErrors = false;
            this.dgv_DatabaseStatusDetails.ShowEditingIcon = false;
            this.dgv_DatabaseStatusDetails.ShowRowErrors = false;
            this.dgv_DatabaseStatusDetails.Size = new System.Drawing.Size(92, 28);
            this.dgv_DatabaseStatusDetails.TabIndex = 3;
            // 
            // lbl_DatabaseStatusMessage
            // 
            this.lbl_DatabaseStatusMessage.BackColor = System.Drawing.Color.OrangeRed;
            this.lbl_DatabaseStatusMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbl_DatabaseStatusMessage.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.lbl_DatabaseStatusMessage.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl_DatabaseStatusMessage.ForeColor = System.Drawing.Color.White;
            this.lbl_DatabaseStatusMessage.Location = new System.Drawing.Point(0, 0);
            this.lbl_DatabaseStatusMessage.Name = "lbl_DatabaseStatusMessage";
            this.lbl_DatabaseStatusMessage.Size = new System.Drawing.Size(92, 23);
            this.lbl_DatabaseStatusMessage.TabIndex = 1;
            this.lbl_DatabaseStatusMessage.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // spc_SPConfigSetting_Buttons
            // 
            this.spc_SPConfigSetting_Buttons.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.spc_SPConfigSetting_Buttons.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.spc_SPConfigSetting_Buttons.IsSplitterFixed = true;
            this.spc_SPConfigSetting_Buttons.Location = new System.Drawing.Point(287, 38);
            this.spc_SPConfigSetting_Buttons.Name = "spc_SPConfigSetting_Buttons";
            this.spc_SPConfigSetting_Buttons.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spc_SPConfigSetting_Buttons.Panel1
            // 
            this.spc_SPConfigSetting_Buttons.Panel1.Controls.Add(this.spc_SPConfigSetting_Title);
            // 
            // spc_SPConfigSetting_Buttons.Panel2
            // 
            this.spc_SPConfigSetting_Buttons.Panel2.Controls.Add(this.but_SaveSPConfigSetting);
            this.spc_SPConfigSetting_Buttons.Size = new System.Drawing.Size(83, 72);
            this.spc_SPConfigSetting_Buttons.SplitterDistance = 46;
            this.spc_SPConfigSetting_Buttons.SplitterWidth = 1;
            this.spc_SPConfigSetting_Buttons.TabIndex = 4;
            this.spc_SPConfigSetting_Buttons.Visible = false;
            // 
            // spc_SPConfigSetting_Title
            // 
            this.spc_SPConfigSetting_Title.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_SPConfigSetting_Title.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.spc_SPConfigSetting_Title.IsSplitterFixed = true;
            this.spc_SPConfigSetting_Title.Location = new System.Drawing.Point(0, 0);
            this.spc_SPConfigSetting_Title.Name = "spc_SPConfigSetting_Title";
            this.spc_SPConfigSetting_Title.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spc_SPConfigSetting_Title.Panel1
            // 
            this.spc_SPConfigSetting_Title.Panel1.Controls.Add(this.but_HideDatabasePatchConfigSetting);
            this.spc_SPConfigSetting_Title.Panel1.Controls.Add(this.label1);
            // 
            // spc_SPConfigSetting_Title.Panel2
            // 
            this.spc_SPConfigSetting_Title.Panel2.Controls.Add(this.dgv_SPConfigSetting);
            this.spc_SPConfigSetting_Title.Size = new System.Drawing.Size(81, 44);
            this.spc_SPConfigSetting_Title.SplitterDistance = 25;
            this.spc_SPConfigSetting_Title.SplitterWidth = 1;
            this.spc_SPConfigSetting_Title.TabIndex = 4;
            // 
            // but_HideDatabasePatchConfigSetting
            // 
            this.but_HideDatabasePatchConfigSetting.BackColor = System.Drawing.Color.SkyBlue;
            this.but_HideDatabasePatchConfigSetting.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_HideDatabasePatchConfigSetting.Dock = System.Windows.Forms.DockStyle.Right;
            this.but_HideDatabasePatchConfigSetting.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.but_HideDatabasePatchConfigSetting.ImageIndex = 1;
            this.but_HideDatabasePatchConfigSetting.ImageList = this.imageList1;
            this.but_HideDatabasePatchConfigSetting.Location = new System.Drawing.Point(38, 0);
            this.but_HideDatabasePatchConfigSetting.Name = "but_HideDatabasePatchConfigSetting";
            this.but_HideDatabasePatchConfigSetting.Size = new System.Drawing.Size(43, 25);
            this.but_HideDatabasePatchConfigSetting.TabIndex = 5;
            this.but_HideDatabasePatchConfigSetting.UseVisualStyleBackColor = false;
            this.but_HideDatabasePatchConfigSetting.Click += new System.EventHandler(this.but_HideDatabasePatchConfigSetting_Click);
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.DimGray;
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.label1.Font = new System.Drawing.Font("Verdana", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(81, 25);
            this.label1.TabIndex = 0;
            this.label1.Text = "Service Patch Config Setting";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // dgv_SPConfigSetting
            // 
            this.dgv_SPConfigSetting.AllowUserToAddRows = false;
            this.dgv_SPConfigSetting.AllowUserToDeleteRows = false;
            this.dgv_SPConfigSetting.AllowUserToResizeColumns = false;
            this.dgv_SPConfigSetting.AllowUserToResizeRows = false;
            this.dgv_SPConfigSetting.BackgroundColor = System.Drawing.Color.WhiteSmoke;
            this.dgv_SPConfigSetting.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.dgv_SPConfigSetting.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgv_SPConfigSetting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dgv_SPConfigSetting.Location = new System.Drawing.Point(0, 0);
            this.dgv_SPConfigSetting.MultiSelect = false;
            this.dgv_SPConfigSetting.Name = "dgv_SPConfigSetting";
            this.dgv_SPConfigSetting.RowHeadersVisible = false;
            this.dgv_SPConfigSetting.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgv_SPConfigSetting.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgv_SPConfigSetting.ShowCellErrors = false;
            this.dgv_SPConfigSetting.ShowEditingIcon = false;
            this.dgv_SPConfigSetting.ShowRowErrors = false;
            this.dgv_SPConfigSetting.Size = new System.Drawing.Size(81, 28);
            this.dgv_SPConfigSetting.TabIndex = 3;
            // 
            // but_SaveSPConfigSetting
            // 
            this.but_SaveSPConfigSetting.BackColor = System.Drawing.Color.Gray;
            this.but_SaveSPConfigSetting.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_SaveSPConfigSetting.Dock = System.Windows.Forms.DockStyle.Fill;
            this.but_SaveSPConfigSetting.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.but_SaveSPConfigSetting.Location = new System.Drawing.Point(0, 0);
            this.but_SaveSPConfigSetting.Name = "but_SaveSPConfigSetting";
            this.but_SaveSPConfigSetting.Size = new System.Drawing.Size(81, 23);
            this.but_SaveSPConfigSetting.TabIndex = 2;
            this.but_SaveSPConfigSetting.Text = "Save Setting";
            this.but_SaveSPConfigSetting.UseVisualStyleBackColor = false;
            this.but_SaveSPConfigSetting.Click += new System.EventHandler(this.but_SaveSPConfigSetting_Click);
            // 
            // txt_ScriptLog
            // 
            this.txt_ScriptLog.BackColor = System.Drawing.Color.WhiteSmoke;
            this.txt_ScriptLog.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txt_ScriptLog.ForeColor = System.Drawing.Color.Black;
            this.txt_ScriptLog.Location = new System.Drawing.Point(21, 86);
            this.txt_ScriptLog.Name = "txt_ScriptLog";
            this.txt_ScriptLog.ReadOnly = true;
            this.txt_ScriptLog.Size = new System.Drawing.Size(78, 54);
            this.txt_ScriptLog.TabIndex = 1;
            this.txt_ScriptLog.Text = "";
            this.txt_ScriptLog.TextChanged += new System.EventHandler(this.txt_ScriptLog_TextChanged);
            // 
            // spc_Buttons_SupportNumber
            // 
            this.spc_Buttons_SupportNumber.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spc_Buttons_SupportNumber.IsSplitterFixed = true;
            this.spc_Buttons_SupportNumber.Location = new System.Drawing.Point(0, 0);
            this.spc_Buttons_SupportNumber.Name = "spc_Buttons_SupportNumber";
            this.spc_Buttons_SupportNumber.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spc_Buttons_SupportNumber.Panel1
            // 
            this.spc_Buttons_SupportNumber.Panel1.Controls.Add(this.but_Setting);
            this.spc_Buttons_SupportNumber.Panel1.Controls.Add(this.butClose);
            this.spc_Buttons_SupportNumber.Panel1.Controls.Add(this.but_Apply);
            this.spc_Buttons_SupportNumber.Panel1.Controls.Add(this.but_ReleaseNote);
            this.spc_Buttons_SupportNumber.Panel1.Controls.Add(this.progressBar1);
            // 
            // spc_Buttons_SupportNumber.Panel2
            // 
            this.spc_Buttons_SupportNumber.Panel2.Controls.Add(this.lbl_SupportNumber);
            this.spc_Buttons_SupportNumber.Size = new System.Drawing.Size(459, 56);
            this.spc_Buttons_SupportNumber.SplitterDistance = 28;
            this.spc_Buttons_SupportNumber.SplitterWidth = 1;
            this.spc_Buttons_SupportNumber.TabIndex = 4;
            // 
            // but_Setting
            // 
            this.but_Setting.BackColor = System.Drawing.Color.SkyBlue;
            this.but_Setting.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_Setting.Dock = System.Windows.Forms.DockStyle.Left;
            this.but_Setting.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.but_Setting.ImageIndex = 0;
            this.but_Setting.ImageList = this.imageList1;
            this.but_Setting.Location = new System.Drawing.Point(414, 0);
            this.but_Setting.Name = "but_Setting";
            this.but_Setting.Size = new System.Drawing.Size(43, 28);
            this.but_Setting.TabIndex = 3;
            this.but_Setting.UseVisualStyleBackColor = false;
            this.but_Setting.Click += new System.EventHandler(this.but_Setting_Click);
            // 
            // butClose
            // 
            this.butClose.BackColor = System.Drawing.Color.SkyBlue;
            this.butClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.butClose.Dock = System.Windows.Forms.DockStyle.Left;
            this.butClose.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.butClose.Location = new System.Drawing.Point(339, 0);
            this.butClose.Name = "butClose";
            this.butClose.Size = new System.Drawing.Size(75, 28);
            this.butClose.TabIndex = 0;
            this.butClose.Text = "Close";
            this.butClose.UseVisualStyleBackColor = false;
            this.butClose.Click += new System.EventHandler(this.butClose_Click);
            // 
            // but_Apply
            // 
            this.but_Apply.BackColor = System.Drawing.Color.SkyBlue;
            this.but_Apply.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_Apply.Dock = System.Windows.Forms.DockStyle.Left;
            this.but_Apply.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.but_Apply.Location = new System.Drawing.Point(259, 0);
            this.but_Apply.Name = "but_Apply";
            this.but_Apply.Size = new System.Drawing.Size(80, 28);
            this.but_Apply.TabIndex = 1;
            this.but_Apply.Text = "Apply";
            this.but_Apply.UseVisualStyleBackColor = false;
            this.but_Apply.Click += new System.EventHandler(this.but_Apply_Click);
            // 
            // but_ReleaseNote
            // 
            this.but_ReleaseNote.BackColor = System.Drawing.Color.SkyBlue;
            this.but_ReleaseNote.Cursor = System.Windows.Forms.Cursors.Hand;
            this.but_ReleaseNote.Dock = System.Windows.Forms.DockStyle.Left;
            this.but_ReleaseNote.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
            this.but_ReleaseNote.Location = new System.Drawing.Point(155, 0);
            this.but_ReleaseNote.Name = "but_ReleaseNote";
            this.but_ReleaseNote.Size = new System.Drawing.Size(104, 28);
            this.but_ReleaseNote.TabIndex = 2;
            this.but_ReleaseNote.Text = "Release Note";
            this.but_ReleaseNote.UseVisualStyleBackColor = false;
            this.but_ReleaseNote.Click += new System.EventHandler(this.but_ReleaseNote_Click);
            // 
            // progressBar1
            // 
            this.progressBar1.BackColor = System.Drawing.Color.SkyBlue;
            this.progressBar1.Dock = System.Windows.Forms.DockStyle.Left;
            this.progressBar1.ForeColor = System.Drawing.Color.White;
            this.progressBar1.Location = new System.Drawing.Point(0, 0);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(155, 28);
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.progressBar1.TabIndex = 1;
            // 
            // lbl_SupportNumber
            // 
            this.lbl_SupportNumber.BackColor = System.Drawing.Color.WhiteSmoke;
            this.lbl_SupportNumber.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lbl_SupportNumber.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbl_SupportNumber.ForeColor = System.Drawing.Color.Navy;
            this.lbl_SupportNumber.Location = new System.Drawing.Point(0, 0);
            this.lbl_SupportNumber.Name = "lbl_SupportNumber";
            this.lbl_SupportNumber.Size = new System.Drawing.Size(459, 27);
            this.lbl_SupportNumber.TabIndex = 0;
            this.lbl_SupportNumber.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ServicePack
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(461, 405);
            this.Controls.Add(this.spc_Main);
            this.Font = new System.Drawing.Font("Verdana", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.Name = "ServicePack";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "CalleriaSoft Service Patch";
            this.TopMost = true;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ServicePack_FormClosing);
            this.Shown += new System.EventHandler(this.ServicePatch_Shown);
            this.Resize += new System.EventHandler(this.ServicePatch_Resize);
            this.spc_Main.Panel1.ResumeLayout(false);
            this.spc_Main.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Main)).EndInit();
            this.spc_Main.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pb_Logo)).EndInit();
            this.spc_ScriptLog_Buttons.Panel1.ResumeLayout(false);
            this.spc_ScriptLog_Buttons.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_ScriptLog_Buttons)).EndInit();
            this.spc_ScriptLog_Buttons.ResumeLayout(false);
            this.spc_ScriptLog_Version.Panel1.ResumeLayout(false);
            this.spc_ScriptLog_Version.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_ScriptLog_Version)).EndInit();
            this.spc_ScriptLog_Version.ResumeLayout(false);
            this.spc_Information.Panel1.ResumeLayout(false);
            this.spc_Information.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Information)).EndInit();
            this.spc_Information.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.spc_DatabaseStatus_Title_Message.Panel1.ResumeLayout(false);
            this.spc_DatabaseStatus_Title_Message.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_DatabaseStatus_Title_Message)).EndInit();
            this.spc_DatabaseStatus_Title_Message.ResumeLayout(false);
            this.spc_DatabaseStatus_Title_DBDetails.Panel1.ResumeLayout(false);
            this.spc_DatabaseStatus_Title_DBDetails.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_DatabaseStatus_Title_DBDetails)).EndInit();
            this.spc_DatabaseStatus_Title_DBDetails.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_DatabaseStatusDetails)).EndInit();
            this.spc_SPConfigSetting_Buttons.Panel1.ResumeLayout(false);
            this.spc_SPConfigSetting_Buttons.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_SPConfigSetting_Buttons)).EndInit();
            this.spc_SPConfigSetting_Buttons.ResumeLayout(false);
            this.spc_SPConfigSetting_Title.Panel1.ResumeLayout(false);
            this.spc_SPConfigSetting_Title.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_SPConfigSetting_Title)).EndInit();
            this.spc_SPConfigSetting_Title.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgv_SPConfigSetting)).EndInit();
            this.spc_Buttons_SupportNumber.Panel1.ResumeLayout(false);
            this.spc_Buttons_SupportNumber.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.spc_Buttons_SupportNumber)).EndInit();
            this.spc_Buttons_SupportNumber.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer spc_Main;
        private System.Windows.Forms.PictureBox pb_Logo;
        private System.Windows.Forms.SplitContainer spc_ScriptLog_Buttons;
        private System.Windows.Forms.SplitContainer spc_ScriptLog_Version;
        private System.Windows.Forms.Button but_DatabaseSize;
        private System.Windows.Forms.Button but_DiskSize;
        private System.Windows.Forms.Button but_FromVersion;
        private System.Windows.Forms.Button but_ToVersion;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Button but_Apply;
        private System.Windows.Forms.Button butClose;
        private System.Windows.Forms.Button but_ReleaseNote;
        private System.Windows.Forms.RichTextBox txt_ScriptLog;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.Button but_CustomerCode;
        private System.Windows.Forms.Button but_System;
        private System.Windows.Forms.SplitContainer spc_DatabaseStatus_Title_Message;
        private System.Windows.Forms.SplitContainer spc_DatabaseStatus_Title_DBDetails;
        private System.Windows.Forms.Label lbl_DatabaseStatusTitle;
        private System.Windows.Forms.Label lbl_DatabaseStatusMessage;
        private System.Windows.Forms.DataGridView dgv_DatabaseStatusDetails;
        private System.Windows.Forms.Button but_Setting;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.SplitContainer spc_SPConfigSetting_Buttons;
        private System.Windows.Forms.SplitContainer spc_SPConfigSetting_Title;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DataGridView dgv_SPConfigSetting;
        private System.Windows.Forms.Button but_SaveSPConfigSetting;
        private System.Windows.Forms.Button but_HideDatabaseStatus;
        private System.Windows.Forms.Button but_HideDatabasePatchConfigSetting;
        private System.Windows.Forms.SplitContainer spc_Information;
        private System.Windows.Forms.RichTextBox rtb_CustomerDetail;
        private System.Windows.Forms.SplitContainer spc_Buttons_SupportNumber;
        private System.Windows.Forms.Label lbl_SupportNumber;
    }
}
